/*
 * Builds the row template used to show one report in a list, and looks up font names from
 * resources for it. CreateReportCell puts three data-bound labels side by side, puts a tappable
 * delete icon below them, and adds a thin separator line under the whole row. FindStringResource
 * supplies the font family strings for the labels.
 */
using Xamarin.Forms;

namespace ZenbeNo.XAML
{
    public partial class AddFinanInvePage : ContentPage
    {
        /// <summary>
        /// Each cell fills its labels from the item it is bound to, so that item must expose
        /// TestName, DateFormat and DoctorFullName properties.
        /// </summary>
        private ViewCell CreateReportCell()
        {
            var testNameLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                FontFamily = FindStringResource("Name"),
                TextColor = Color.FromRgb(63, 94, 155),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0)
            };
            testNameLabel.SetBinding(Label.TextProperty, "TestName");

            var dateLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromRgb(122, 122, 122),
                FontFamily = FindStringResource("Normal"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0)
            };
            dateLabel.SetBinding(Label.TextProperty, "DateFormat");

            var doctorLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromRgb(122, 122, 122),
                FontFamily = FindStringResource("Normal"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0)
            };
            doctorLabel.SetBinding(Label.TextProperty, "DoctorFullName");

            var textRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // All three labels use StartAndExpand, so any spare width in the row is shared among
            // them.
            textRow.Children.Add(testNameLabel);
            textRow.Children.Add(dateLabel);
            textRow.Children.Add(doctorLabel);

            // Windows Phone looks for the image under the Assets folder, while iOS and Android use
            // the bare file name.
            var deleteIcon = new OnPlatform<ImageSource>
            {
                iOS = ImageSource.FromFile("delete_icon.png"),
                Android = ImageSource.FromFile("delete_icon.png"),
                WinPhone = ImageSource.FromFile("Assets/delete_icon.png")
            };

            var deleteImage = new Image
            {
                Scale = 1,
                HeightRequest = 30,
                WidthRequest = 30,
                Margin = new Thickness(5, 0, 2, 0),
                HorizontalOptions = LayoutOptions.End,
                Source = deleteIcon
            };
            var deleteTap = new TapGestureRecognizer();
            // Every cell built here wires its icon to the same OnRepDelClicked handler, which
            // receives the tapped image as sender.
            deleteTap.Tapped += OnRepDelClicked;
            deleteImage.GestureRecognizers.Add(deleteTap);

            var contentColumn = new StackLayout
            {
                Orientation = StackOrientation.Vertical
            };
            contentColumn.Children.Add(textRow);
            // The vertical column puts the delete icon below the text row, aligned to the end
            // edge.
            contentColumn.Children.Add(deleteImage);

            var rowLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(10, 0, 10, 0)
            };
            rowLayout.Children.Add(contentColumn);

            // A one-unit-high light grey box draws the divider between rows.
            var boxView = new BoxView
            {
                StyleId = "box_view",
                HeightRequest = 1,
                Color = Color.FromRgb(232, 232, 232)
            };

            // The 10-unit top padding separates each row from the divider above it.
            var cellLayout = new StackLayout
            {
                Padding = new Thickness(0, 10, 0, 0)
            };
            cellLayout.Children.Add(rowLayout);
            cellLayout.Children.Add(boxView);

            return new ViewCell { View = cellLayout };
        }

        private string FindStringResource(string key)
        {
            object value;
            // Resources on this page are checked before application-wide ones, so a page entry
            // overrides an app entry with the same key. A stored value that is not a string throws
            // on the cast.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return (string)value;
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value))
                return (string)value;
            // When neither dictionary has the key, null is returned and the label's FontFamily is
            // set to null.
            return null;
        }
    }
}
