/*
 * Builds, in code, the row template for a list of archived threads. Each cell shows a doctor name
 * and problem text side by side, a date, and an archive icon with a caption, with a thin divider
 * below. The icon group is shown and enabled per item by a bound flag, and tapping the icon raises
 * OnFAIMainArchiveClick. Text values come from string bindings against each item's BindingContext,
 * and fonts come from a lookup that checks the page's resources before the application's.
 */
using Xamarin.Forms;
using System.Net.Http;
using System.ComponentModel;

using Xamarin.Forms.Xaml;
using ZenbeNo;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardPage : ContentPage, INotifyPropertyChanged
    {
        private DataTemplate CreateArchiveThreadTemplate()
        {
            // The factory lambda runs for each cell the list creates, so every row gets its own
            // views and its own tap recognizer. Only the greyText colour value is reused within
            // one call.
            return new DataTemplate(() =>
            {
                var greyText = Color.FromHex("#7A7A7A");

                var doctorNameLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    FontFamily = FindFontResource("Name"),
                    TextColor = Color.FromHex("#3F5E9B"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0.0)
                };
                // Binding paths are plain strings, so if the item type has no such property the
                // label stays empty and no compile-time error is raised.
                doctorNameLabel.SetBinding(Label.TextProperty, "DoctorFullName");

                var problemLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = greyText,
                    FontFamily = FindFontResource("Normal"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0.0)
                };
                problemLabel.SetBinding(Label.TextProperty, "ProblemDetails");

                var nameRow = new StackLayout { Orientation = StackOrientation.Horizontal };
                nameRow.Children.Add(doctorNameLabel);
                nameRow.Children.Add(problemLabel);

                var dateLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    FontFamily = FindFontResource("Normal"),
                    TextColor = greyText,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0.0)
                };
                dateLabel.SetBinding(Label.TextProperty, "DateFormat");

                // On iOS and Android the bare file name is resolved from platform image resources;
                // on every other platform the "Assets/" path is used instead.
                var archiveImage = new Image
                {
                    StyleId = "imv_mainfaiarchive",
                    HeightRequest = 30.0,
                    WidthRequest = 25.0,
                    Margin = new Thickness(1.0, 0.0, 4.0, 0.0),
                    HorizontalOptions = LayoutOptions.Center,
                    Source = Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.Android
                        ? "archive_thread.png"
                        : "Assets/archive_thread.png"
                };
                var archiveTap = new TapGestureRecognizer();
                // The page's handler is subscribed once per created cell, because a new recognizer
                // is built each time the factory runs.
                archiveTap.Tapped += OnFAIMainArchiveClick;
                archiveImage.GestureRecognizers.Add(archiveTap);

                var archiveLabel = new Label
                {
                    Text = "Archive",
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = greyText,
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    FontFamily = FindFontResource("Normal"),
                    HorizontalOptions = LayoutOptions.Center
                };

                var archiveLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.End
                };
                // IsVisible and IsEnabled share the IsArchiveImage flag, so a false value both
                // hides the icon and caption and stops taps from reaching the handler.
                archiveLayout.SetBinding(VisualElement.IsVisibleProperty, "IsArchiveImage");
                archiveLayout.SetBinding(VisualElement.IsEnabledProperty, "IsArchiveImage");
                archiveLayout.Children.Add(archiveImage);
                archiveLayout.Children.Add(archiveLabel);

                // EndAndExpand takes the spare width in the row and pushes the date and archive
                // group toward its right edge.
                var dateRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.Start
                };
                dateRow.Children.Add(dateLabel);
                dateRow.Children.Add(archiveLayout);

                var detailsColumn = new StackLayout { Orientation = StackOrientation.Vertical };
                detailsColumn.Children.Add(nameRow);
                detailsColumn.Children.Add(dateRow);

                var paddedLayout = new StackLayout { Padding = new Thickness(0.0, 0.0, 0.0, 0.0) };
                paddedLayout.Children.Add(detailsColumn);

                var rowLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                rowLayout.Children.Add(paddedLayout);

                var divider = new BoxView
                {
                    StyleId = "box_viewt",
                    HeightRequest = 1.0,
                    Color = Color.FromHex("#E8E8E8")
                };

                // The 10-unit top padding separates consecutive rows, and the 1-unit BoxView added
                // after the content draws the divider beneath each one.
                var cellLayout = new StackLayout { Padding = new Thickness(0.0, 10.0, 0.0, 0.0) };
                cellLayout.Children.Add(rowLayout);
                cellLayout.Children.Add(divider);

                return new ViewCell { View = cellLayout };
            });
        }

        /// <summary>
        /// Resolves a font family by resource key. A key found in the page's resources wins over
        /// the same key in the application's.
        /// </summary>
        private string FindFontResource(string key)
        {
            object value;
            // If the stored value is not a string, "as" yields null and the application's
            // resources are not consulted.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value as string;
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value))
                return value as string;
            // A null FontFamily leaves the label on the platform's default font, so a missing key
            // does not throw.
            return null;
        }
    }
}
