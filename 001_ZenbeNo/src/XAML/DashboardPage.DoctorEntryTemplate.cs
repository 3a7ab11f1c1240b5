/*
 * Builds the row template for the dashboard's doctor list and finds the font names it uses. Each
 * row is a thin separator line above a vertical stack of three labels, showing doctor name, date
 * and details. Each label's text is bound by property name to the row's item. Font names come from
 * `FindFontResource`, which checks the page's resources and then the application's.
 */
using ZenbeNo.ViewModels;
using Xamarin.Forms;

namespace ZenbeNo.XAML
{
    public partial class DashboardPage : ContentPage
    {
        private DataTemplate CreateDoctorEntryTemplate()
        {
            // The lambda runs each time the list makes a cell, so every row gets its own views,
            // bound to that row's item.
            return new DataTemplate(() =>
            {
                // This one-unit-high line above the text is what visually splits one entry from
                // the next.
                var separator = new BoxView
                {
                    StyleId = "box_viewsixo",
                    HeightRequest = 1,
                    Color = Color.FromHex("#E8E8E8")
                };

                var nameLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#3F5E9B"),
                    FontFamily = FindFontResource("Name"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0)
                };
                // Binding paths are plain strings checked only at runtime, so a renamed property
                // leaves the label blank without an error.
                nameLabel.SetBinding(Label.TextProperty, "DoctorFullName");

                var dateLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#7A7A7A"),
                    FontFamily = FindFontResource("Normal"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0)
                };
                dateLabel.SetBinding(Label.TextProperty, "DateFormat");

                var detailsLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#7A7A7A"),
                    FontFamily = FindFontResource("Normal"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0)
                };
                detailsLabel.SetBinding(Label.TextProperty, "Details");

                var textStack = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Children = { nameLabel, dateLabel, detailsLabel }
                };

                // The bottom padding of 10 leaves space under the text before the next row's
                // separator.
                var container = new StackLayout
                {
                    Padding = new Thickness(0, 0, 0, 10),
                    Children = { separator, textStack }
                };

                return new ViewCell { View = container };
            });
        }

        /// <summary>
        /// A key found in the page's resources wins over the same key in the application's.
        /// </summary>
        private string FindFontResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value as string;
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value))
                return value as string;
            // Reached when neither dictionary has the key, or either resource dictionary is
            // missing.
            return null;
        }
    }
}
