/*
 * Builds each row of the allergies list in code. The constructor loads the XAML, then sets a
 * template whose factory builds a fresh cell for each row. Each cell stacks bound allergy and
 * severity labels over a one-unit-high grey separator, using fonts looked up in resource
 * dictionaries.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
	public partial class PatientAllergiesPage : ContentPage
	{
		public PatientAllergiesPage()
		{
			InitializeComponent();
			// This must follow InitializeComponent, which creates lv_allergieslist from the XAML.
			lv_allergieslist.ItemTemplate = new DataTemplate(CreateAllergyCell);
		}

		private object CreateAllergyCell()
		{
			var allergyName = new Label
			{
				FontFamily = FindFontFamily("Name"),
				VerticalTextAlignment = TextAlignment.Center,
				TextColor = Color.FromHex("#3F5E9B"),
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			// Binds to the AllergyName property of the row item that the list sets as the cell's
			// binding context.
			allergyName.SetBinding(Label.TextProperty, "AllergyName");
			Grid.SetColumn(allergyName, 0);
			Grid.SetRow(allergyName, 0);

			var severityName = new Label
			{
				TextColor = Color.FromHex("#7A7A7A"),
				FontFamily = FindFontFamily("Normal"),
				VerticalTextAlignment = TextAlignment.Center,
				LineBreakMode = LineBreakMode.WordWrap,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			severityName.SetBinding(Label.TextProperty, "SeverityName");
			Grid.SetColumn(severityName, 0);
			Grid.SetRow(severityName, 1);

			var details = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(5, 5, 5, 5)
			};
			details.Children.Add(allergyName);
			details.Children.Add(severityName);

			var separator = new BoxView
			{
				StyleId = "box_view",
				HeightRequest = 1,
				Color = Color.FromHex("#E8E8E8")
			};

			var container = new StackLayout
			{
				Padding = new Thickness(0, 10, 0, 0)
			};
			container.Children.Add(details);
			container.Children.Add(separator);

			return new ViewCell { View = container };
		}

		private string FindFontFamily(string key)
		{
			object value;
			// Page resources are checked before application resources, so a page-level key
			// overrides an app-wide one; a value that is not a string yields null.
			if (Resources != null && Resources.TryGetValue(key, out value))
				return value as string;
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return value as string;
			return null;
		}
	}
}
