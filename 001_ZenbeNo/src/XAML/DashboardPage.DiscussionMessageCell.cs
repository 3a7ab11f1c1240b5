/*
 * Builds, in code rather than markup, the list cell that shows one discussion message on the
 * dashboard. The cell stacks a thin separator above three rows, each a grid split into two equal
 * columns: user name beside status, title beside date, and message text beside an image. All
 * display values come from bindings by property path with no explicit source, so they resolve
 * against whatever binding context the cell ends up with. Font families are read from resource
 * keys, looking at the page's resources first and then the application's.
 */
using System.ComponentModel;
using ZenbeNo.Controller;
using ZenbeNo.Helpers;
using ZenbeNo.Interfaces;
using ZenbeNo.Models;
using ZenbeNo.TranslateLanguage;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardPage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Returns the font family stored under a resource key, preferring the page's dictionary
        /// over the application's. The value is cast to string, so an entry of another type throws
        /// instead of being skipped. If the key is missing from both dictionaries, the application
        /// indexer is used with no check, so nothing here handles that case.
        /// </summary>
        private string GetFontResource(string key)
        {
            object value;
            // The page may have no resource dictionary of its own, so the null check lets lookup
            // fall through to the application dictionary.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return (string)value;
            return (string)Application.Current.Resources[key];
        }

        /// <summary>
        /// Each call builds a new, separate view tree with its own labels and bindings. This keeps
        /// the result usable as a per-row template, where every row needs its own instance.
        /// </summary>
        private ViewCell CreateMessageCell()
        {
            var cell = new ViewCell();

            // The bottom padding of 10 puts space between one message cell and the next.
            var outer = new StackLayout
            {
                Padding = new Thickness(0, 0, 0, 10)
            };

            // A line one unit high in a light grey sits above the content and marks where each
            // message starts.
            var separator = new BoxView
            {
                StyleId = "box_viewa",
                HeightRequest = 1,
                Color = Color.FromHex("#E8E8E8")
            };
            outer.Children.Add(separator);

            var content = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var headerGrid = new Grid
            {
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // With two star columns of equal weight, each column gets half the row width, so user
            // name and status each have half the cell.
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var userLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                FontFamily = GetFontResource("Name"),
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(10, 3, 3, 3),
                TextColor = Color.FromHex("#3F5E9B")
            };
            // Binding paths are plain strings. A misspelled property name is not caught when
            // compiling; the label simply stays empty.
            userLabel.SetBinding(Label.TextProperty, "Username");
            Grid.SetRow(userLabel, 0);
            Grid.SetColumn(userLabel, 0);
            headerGrid.Children.Add(userLabel);

            var statusLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(10, 3, 3, 3),
                FontFamily = GetFontResource("Normal"),
                TextColor = Color.FromHex("#7A7A7A")
            };
            statusLabel.SetBinding(Label.TextProperty, "ActiveStatusName");
            Grid.SetRow(statusLabel, 0);
            Grid.SetColumn(statusLabel, 1);
            headerGrid.Children.Add(statusLabel);

            content.Children.Add(headerGrid);

            var titleGrid = new Grid();
            titleGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Title and date both ask for a minimum height of 55, so this row keeps the same
            // height even when both texts are short.
            var titleLabel = new Label
            {
                MinimumHeightRequest = 55,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontFamily = GetFontResource("Normal"),
                Margin = new Thickness(10, 3, 0, 3),
                TextColor = Color.FromHex("#5780D1")
            };
            // Title text wraps within its half-width column, so a long title makes the row taller
            // rather than being cut off.
            titleLabel.SetBinding(Label.TextProperty, "TitleName");
            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 0);
            titleGrid.Children.Add(titleLabel);

            // NoWrap keeps the date on a single line, and EndAndExpand pushes it against the right
            // edge.
            var dateLabel = new Label
            {
                MinimumHeightRequest = 55,
                LineBreakMode = LineBreakMode.NoWrap,
                FontFamily = GetFontResource("Normal"),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0, 3, 3, 3),
                TextColor = Color.FromHex("#7A7A7A")
            };
            dateLabel.SetBinding(Label.TextProperty, "LastUpdateDateTime");
            Grid.SetRow(dateLabel, 0);
            Grid.SetColumn(dateLabel, 1);
            titleGrid.Children.Add(dateLabel);

            content.Children.Add(titleGrid);

            var messageGrid = new Grid
            {
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // A star row height lets this row take the remaining vertical space instead of sizing
            // to its content.
            messageGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            messageGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            messageGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var messageLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(10, 3, 3, 3),
                FontFamily = GetFontResource("Normal"),
                LineBreakMode = LineBreakMode.WordWrap,
                TextColor = Color.FromHex("#7A7A7A")
            };
            messageLabel.SetBinding(Label.TextProperty, "TextMessage");
            Grid.SetRow(messageLabel, 0);
            Grid.SetColumn(messageLabel, 0);
            messageGrid.Children.Add(messageLabel);

            // The image is held at a height of 30 and anchored to the bottom-right, next to the
            // message text.
            var contentImage = new Image
            {
                StyleId = "imv_content",
                Margin = new Thickness(0, 3, 3, 3),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                HeightRequest = 30
            };
            contentImage.SetBinding(Image.SourceProperty, "ContentLocalFilePath");
            Grid.SetRow(contentImage, 0);
            Grid.SetColumn(contentImage, 1);
            messageGrid.Children.Add(contentImage);

            content.Children.Add(messageGrid);

            outer.Children.Add(content);
            // The outer stack, which holds the separator and the content, becomes the cell's
            // single root view.
            cell.View = outer;
            return cell;
        }
    }
}
