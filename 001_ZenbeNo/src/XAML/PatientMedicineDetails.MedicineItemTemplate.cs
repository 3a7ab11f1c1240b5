/*
 * Builds in code the row template for a list of a patient's medicines. Each row stacks three
 * labels, bound to MedicineName, Values and MedDates, above a thin grey separator. The label fonts
 * come from a resource lookup that checks the page's own dictionary before the application's.
 */
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
	public partial class PatientMedicineDetails : ContentPage, INotifyPropertyChanged
	{
		public PatientMedicineDetails ()
		{
			InitializeComponent ();
		}

		/// <summary>
		/// A key defined on the page shadows the same key in the application. Returns null if
		/// neither dictionary holds the key, or if a dictionary is null.
		/// </summary>
		private object FindStaticResource (string key)
		{
			object value;
			if (Resources != null && Resources.TryGetValue (key, out value))
				return value;
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue (key, out value))
				return value;
			return null;
		}

		private DataTemplate CreateMedicineItemTemplate ()
		{
			// The factory lambda runs for each cell the list creates, so each row gets its own
			// views. The bindings resolve against that row's item.
			return new DataTemplate (() =>
			{
				// If the "Name" resource is missing, the lookup gives null and the label keeps the
				// platform's default font.
				var nameLabel = new Label
				{
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.FromHex ("#3F5E9B"),
					FontFamily = (string)FindStaticResource ("Name"),
					FontSize = Device.GetNamedSize (NamedSize.Medium, typeof (Label)),
					HorizontalOptions = LayoutOptions.StartAndExpand,
					Margin = new Thickness (0)
				};
				nameLabel.SetBinding (Label.TextProperty, "MedicineName");

				var valuesLabel = new Label
				{
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.FromHex ("#7A7A7A"),
					FontFamily = (string)FindStaticResource ("Normal"),
					HorizontalOptions = LayoutOptions.StartAndExpand,
					Margin = new Thickness (0)
				};
				valuesLabel.SetBinding (Label.TextProperty, "Values");

				var datesLabel = new Label
				{
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.FromHex ("#7A7A7A"),
					FontFamily = (string)FindStaticResource ("Normal"),
					HorizontalOptions = LayoutOptions.StartAndExpand,
					Margin = new Thickness (0)
				};
				datesLabel.SetBinding (Label.TextProperty, "MedDates");

				var textStack = new StackLayout
				{
					Orientation = StackOrientation.Vertical
				};
				textStack.Children.Add (nameLabel);
				textStack.Children.Add (valuesLabel);
				textStack.Children.Add (datesLabel);

				var rowStack = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				rowStack.Children.Add (textStack);

				var separator = new BoxView
				{
					StyleId = "box_view",
					HeightRequest = 1,
					Color = Color.FromHex ("#E8E8E8")
				};

				// The 10-unit top padding spaces the rows apart, and the separator closes each
				// cell at its bottom.
				var cellStack = new StackLayout
				{
					Padding = new Thickness (0, 10, 0, 0)
				};
				cellStack.Children.Add (rowStack);
				cellStack.Children.Add (separator);

				return new ViewCell
				{
					View = cellStack
				};
			});
		}
	}
}
