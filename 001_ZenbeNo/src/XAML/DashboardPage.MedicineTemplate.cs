/*
 * Builds in code the row template for a medicine list on the dashboard page. Each row is a
 * ViewCell that stacks the medicine name, its values and dates, a status line and a thin divider.
 * Label fonts come from a resource lookup that checks the page's resources before the
 * application's. Texts and the status visibility are bound by property name to each row's binding
 * context.
 */
namespace ZenbeNo.XAML
{
    using Newtonsoft.Json;
    using System.ComponentModel;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    using ZenbeNo.CustomRenders;

    public partial class DashboardPage : ContentPage, INotifyPropertyChanged
    {
        private DataTemplate CreateMedicineTemplate()
        {
            // The factory runs once for every cell the list creates, so each row gets its own
            // labels instead of sharing view instances.
            return new DataTemplate(() =>
            {
                // Because the lookup result is cast with as, a missing key or a non-string
                // resource leaves FontFamily null, and the label uses the default font.
                var nameLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#3F5E9B"),
                    FontFamily = LookupResource("Name") as string,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0)
                };
                nameLabel.SetBinding(Label.TextProperty, "MedicineName");

                var valuesLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#7A7A7A"),
                    FontFamily = LookupResource("Normal") as string,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0)
                };
                valuesLabel.SetBinding(Label.TextProperty, "Values");

                var datesLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#7A7A7A"),
                    FontFamily = LookupResource("Normal") as string,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0)
                };
                datesLabel.SetBinding(Label.TextProperty, "MedDates");

                // Name, values and dates sit together in a vertical stack so they form one block
                // above the status line.
                var detailsLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.Center
                };
                detailsLayout.Children.Add(nameLabel);
                detailsLayout.Children.Add(valuesLabel);
                detailsLayout.Children.Add(datesLabel);

                var statusLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#7A7A7A"),
                    FontFamily = LookupResource("Normal") as string,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0)
                };
                statusLabel.SetBinding(Label.TextProperty, "Statusname");
                // MedStatus drives both visibility and enabled state, so hiding the status line
                // also disables it.
                statusLabel.SetBinding(VisualElement.IsVisibleProperty, "MedStatus");
                statusLabel.SetBinding(VisualElement.IsEnabledProperty, "MedStatus");

                var separator = new BoxView
                {
                    StyleId = "box_viewthr",
                    HeightRequest = 1d,
                    Color = Color.FromHex("#E8E8E8")
                };

                // The top padding of 10 spaces the rows apart, and the separator added last closes
                // each row.
                var rowLayout = new StackLayout
                {
                    Padding = new Thickness(0, 10, 0, 0)
                };
                rowLayout.Children.Add(detailsLayout);
                rowLayout.Children.Add(statusLabel);
                rowLayout.Children.Add(separator);

                return new ViewCell { View = rowLayout };
            });
        }

        private object LookupResource(string key)
        {
            object value;
            // The page dictionary is checked first, so a key defined there overrides the same key
            // in the application's resources.
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return value;
            }

            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            // Null when neither dictionary has the key, which callers turn into no font.
            return null;
        }
    }
}
