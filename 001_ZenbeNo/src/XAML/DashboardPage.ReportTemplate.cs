/*
 * Builds the row template for a report list and resolves the fonts it uses. Each row is a 1-unit
 * gray separator above a vertical stack of three labels, bound to a report's name, date text and
 * doctor name. Fonts are looked up by key, first in the page's resources and then in the
 * application's.
 */
using Xamarin.Forms;

namespace ZenbeNo.XAML {
	public partial class DashboardPage : ContentPage {
		/// <summary>
		/// The lambda runs once per created cell, so each row gets its own views rather than
		/// sharing one set.
		/// </summary>
		private DataTemplate CreateReportItemTemplate() {
			return new DataTemplate(() => {
				var separator = new BoxView {
					StyleId = "box_viewsix",
					HeightRequest = 1d,
					Color = Color.FromHex("#E8E8E8")
				};

				var reportNameLabel = new Label {
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.FromHex("#3F5E9B"),
					FontFamily = FindFontResource("Name"),
					HorizontalOptions = LayoutOptions.StartAndExpand,
					Margin = new Thickness(0d)
				};
				reportNameLabel.SetBinding(Label.TextProperty, "UserDefinedReportName");

				var dateLabel = new Label {
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.FromHex("#7A7A7A"),
					FontFamily = FindFontResource("Normal"),
					HorizontalOptions = LayoutOptions.StartAndExpand,
					Margin = new Thickness(0d)
				};
				dateLabel.SetBinding(Label.TextProperty, "DateFormat");

				var doctorNameLabel = new Label {
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.FromHex("#7A7A7A"),
					FontFamily = FindFontResource("Normal"),
					HorizontalOptions = LayoutOptions.StartAndExpand,
					Margin = new Thickness(0d)
				};
				doctorNameLabel.SetBinding(Label.TextProperty, "DoctorFullName");

				var detailsLayout = new StackLayout {
					Orientation = StackOrientation.Vertical,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				detailsLayout.Children.Add(reportNameLabel);
				detailsLayout.Children.Add(dateLabel);
				detailsLayout.Children.Add(doctorNameLabel);

				// The separator is added first so it sits above the details, and the 10-unit
				// bottom padding spaces consecutive rows.
				var rowLayout = new StackLayout {
					Padding = new Thickness(0d, 0d, 0d, 10d)
				};
				rowLayout.Children.Add(separator);
				rowLayout.Children.Add(detailsLayout);

				return new ViewCell {
					View = rowLayout
				};
			});
		}

		/// <summary>
		/// A page-level key wins over an application-level one. A missing key gives null. A value
		/// that isn't a string throws on the cast.
		/// </summary>
		private string FindFontResource(string key) {
			object value;
			if (Resources != null && Resources.TryGetValue(key, out value)) {
				return (string)value;
			}
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value)) {
				return (string)value;
			}
			return null;
		}
	}
}
