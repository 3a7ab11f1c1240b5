/*
 * Builds the list-row template for doctor qualifications. CreateQualificationCell makes a two-row
 * grid: the top label is bound to DoctorQualification in blue and the lower, wrapping label is
 * bound to College in gray. The grid is stacked above a one-unit-high light separator and wrapped
 * in a ViewCell. Each label's font family comes from FindFontResource, which checks the page's
 * resources before the application's.
 */
using ZenbeNo.TranslateLanguage;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
	public partial class AddQualificationDetails : ContentPage
	{
		public AddQualificationDetails ()
		{		
			InitializeComponent ();
		}

		private DataTemplate QualificationTemplate
		{
			// Each read returns a new DataTemplate. The template calls CreateQualificationCell
			// every time it creates a cell, so no two rows share view instances.
			get { return new DataTemplate (CreateQualificationCell); }
		}

		private object CreateQualificationCell ()
		{
			var grid = new Grid {
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			grid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
			grid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			grid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });

			var qualificationLabel = new Label {
				VerticalTextAlignment = TextAlignment.Center,
				Margin = new Thickness (5, 0, 5, 0),
				FontFamily = FindFontResource ("Name"),
				TextColor = Color.FromHex ("#3F5E9B"),
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			// The path is resolved against each row's BindingContext, so list items are expected
			// to expose DoctorQualification and College.
			qualificationLabel.SetBinding (Label.TextProperty, "DoctorQualification");
			Grid.SetColumn (qualificationLabel, 0);
			Grid.SetRow (qualificationLabel, 0);
			grid.Children.Add (qualificationLabel);

			var collegeLabel = new Label {
				FontFamily = FindFontResource ("Normal"),
				Margin = new Thickness (5, 0, 5, 0),
				TextColor = Color.FromHex ("#7A7A7A"),
				VerticalTextAlignment = TextAlignment.Center,
				LineBreakMode = LineBreakMode.WordWrap,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			collegeLabel.SetBinding (Label.TextProperty, "College");
			Grid.SetColumn (collegeLabel, 0);
			Grid.SetRow (collegeLabel, 1);
			grid.Children.Add (collegeLabel);

			var boxView = new BoxView {
				StyleId = "box_view",
				HeightRequest = 1,
				Color = Color.FromHex ("#E8E8E8")
			};

			var layout = new StackLayout {
				Padding = new Thickness (0, 10, 0, 0)
			};
			layout.Children.Add (grid);
			layout.Children.Add (boxView);

			return new ViewCell { View = layout };
		}

		/// <summary>
		/// Page resources are checked first, so a key defined on the page overrides the
		/// application-wide one. A missing key or a non-string value yields null, which leaves the
		/// label on its default font.
		/// </summary>
		private string FindFontResource (string key)
		{
			object value;
			if (Resources != null && Resources.TryGetValue (key, out value))
				return value as string;
			if (Application.Current != null && Application.Current.Resources != null
				&& Application.Current.Resources.TryGetValue (key, out value))
				return value as string;
			return null;
		}
	}
}
