/*
 * Builds, in code, the cell shown for each list row: a thin divider above a row with the bound
 * doctor name, date and problem text on the left and an archive icon with a translated caption on
 * the right. Bindings resolve against each row's binding context, so row items must expose
 * DoctorName, DateFormat, ProblemDetails and IsArchiveImage. Font families come from
 * GetStaticResource, which checks the page's resources before the application's.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using ZenbeNo.TranslateLanguage;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    public partial class DashboardPage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Each call creates new controls and a new tap recognizer, so no views or handlers are
        /// shared between cells.
        /// </summary>
        private ViewCell LoadThreadCellTemplate()
        {
            var separator = new BoxView
            {
                StyleId = "box_viewfour",
                HeightRequest = 1,
                Color = Color.FromHex("#E8E8E8")
            };

            var doctorNameLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#3F5E9B"),
                FontFamily = GetStaticResource("Name"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0)
            };
            // Binding paths are plain strings; if the item lacks this property the label stays
            // empty instead of throwing.
            doctorNameLabel.SetBinding(Label.TextProperty, "DoctorName");

            var dateLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#7A7A7A"),
                FontFamily = GetStaticResource("Normal"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0)
            };
            dateLabel.SetBinding(Label.TextProperty, "DateFormat");

            var problemLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#7A7A7A"),
                FontFamily = GetStaticResource("Normal"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0)
            };
            problemLabel.SetBinding(Label.TextProperty, "ProblemDetails");

            var detailsLayout = new StackLayout { Orientation = StackOrientation.Vertical };
            detailsLayout.Children.Add(doctorNameLabel);
            detailsLayout.Children.Add(dateLabel);
            detailsLayout.Children.Add(problemLabel);

            var archiveLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            // Visibility and enablement follow the same boolean, so a hidden archive area cannot
            // receive taps either.
            archiveLayout.SetBinding(VisualElement.IsVisibleProperty, "IsArchiveImage");
            archiveLayout.SetBinding(VisualElement.IsEnabledProperty, "IsArchiveImage");

            string archiveIcon = null;
            // iOS and Android use a bare file name, while WinPhone needs the Assets folder prefix;
            // on any other platform archiveIcon stays null and the image has no source.
            if (Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.Android)
                archiveIcon = "archive_thread.png";
            else if (Device.RuntimePlatform == Device.WinPhone)
                archiveIcon = "Assets/archive_thread.png";

            var archiveImage = new Image
            {
                StyleId = "imv_faiarchive",
                Scale = 1,
                HeightRequest = 30,
                WidthRequest = 30,
                Margin = new Thickness(2, 3, 1, 0),
                HorizontalOptions = LayoutOptions.Center,
                Source = archiveIcon != null ? ImageSource.FromFile(archiveIcon) : null
            };
            var archiveTap = new TapGestureRecognizer();
            // Only the icon carries the tap recognizer, so tapping the caption below it does
            // nothing.
            archiveTap.Tapped += OnFAIArchiveClick;
            archiveImage.GestureRecognizers.Add(archiveTap);
            archiveLayout.Children.Add(archiveImage);

            var archiveLabel = new Label
            {
                Text = (string)new TranslateExtension { Text = "archive" }.ProvideValue(null),
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#7A7A7A"),
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                Scale = 1,
                FontFamily = GetStaticResource("Normal"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(2, 3, 1, 0)
            };
            archiveLayout.Children.Add(archiveLabel);

            var rowLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            rowLayout.Children.Add(detailsLayout);
            rowLayout.Children.Add(archiveLayout);

            var contentLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            contentLayout.Children.Add(rowLayout);

            // Bottom padding of 10 separates consecutive rows, while the 1-unit divider sits at
            // the top of each cell.
            var cellLayout = new StackLayout { Padding = new Thickness(0, 0, 0, 10) };
            cellLayout.Children.Add(separator);
            cellLayout.Children.Add(contentLayout);

            return new ViewCell { View = cellLayout };
        }

        /// <summary>
        /// A key found in the page's resources wins over the same key in the application's; a key
        /// found in neither returns null, which leaves the label on its default font. The cast
        /// throws if the stored value is not a string.
        /// </summary>
        private string GetStaticResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return (string)value;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return (string)value;
            return null;
        }
    }
}
