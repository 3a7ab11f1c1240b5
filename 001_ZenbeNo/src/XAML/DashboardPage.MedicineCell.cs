/*
 * Builds in code a list cell whose labels are bound to properties of each row's BindingContext: a
 * thin divider on top, then a horizontal row holding a stack of three text labels on the left and
 * a status label on the right. Each label's font family is read once, when the cell is built,
 * through GetFontResource, which looks in the page's resources before the application's.
 */
using Xamarin.Forms;
using ZenbeNo.TranslateLanguage;
using System.ComponentModel;
using ZenbeNo;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;

namespace ZenbeNo.XAML
{
    /// <summary>
    /// Dashboard Page
    /// </summary>
    public partial class DashboardPage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Returns a new cell on each call; binding paths are plain strings, so a misspelled
        /// property name is not caught at compile time and only leaves that label unfilled.
        /// </summary>
        private ViewCell CreateMedicineCell()
        {
            // Added first to the container, so this one-unit line sits above each row and
            // separates it from the previous one.
            var divider = new BoxView
            {
                StyleId = "box_viewk",
                HeightRequest = 1,
                Color = Color.FromHex("#E8E8E8")
            };

            var nameLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#3F5E9B"),
                FontFamily = GetFontResource("Name"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0)
            };
            nameLabel.SetBinding(Label.TextProperty, "MedicineName");

            var valuesLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#7A7A7A"),
                FontFamily = GetFontResource("Normal"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0)
            };
            valuesLabel.SetBinding(Label.TextProperty, "Values");

            var datesLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#7A7A7A"),
                FontFamily = GetFontResource("Normal"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0)
            };
            datesLabel.SetBinding(Label.TextProperty, "MedDates");

            var detailsLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical
            };
            detailsLayout.Children.Add(nameLabel);
            detailsLayout.Children.Add(valuesLabel);
            detailsLayout.Children.Add(datesLabel);

            var statusLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                FontFamily = GetFontResource("Normal"),
                TextColor = Color.FromHex("#7A7A7A"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0)
            };
            statusLabel.SetBinding(Label.TextProperty, "Statusname");
            // MedStatus drives both visibility and enabled state, so a false value hides the
            // status label and disables it together.
            statusLabel.SetBinding(VisualElement.IsVisibleProperty, "MedStatus");
            statusLabel.SetBinding(VisualElement.IsEnabledProperty, "MedStatus");

            var rowLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            rowLayout.Children.Add(detailsLayout);
            // EndAndExpand on the status label takes the spare width and pushes the label to the
            // row's right edge.
            rowLayout.Children.Add(statusLabel);

            // The 10-unit bottom padding spaces consecutive rows apart.
            var container = new StackLayout
            {
                Padding = new Thickness(0, 0, 0, 10)
            };
            container.Children.Add(divider);
            container.Children.Add(rowLayout);

            return new ViewCell { View = container };
        }

        /// <summary>
        /// Page resources win over application resources for the same key; an absent key at
        /// application level makes the indexer throw, and a non-string value fails the cast.
        /// </summary>
        private string GetFontResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return (string)value;
            return (string)Application.Current.Resources[key];
        }
    }
}
