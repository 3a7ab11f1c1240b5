/*
 * Builds, in code, the list cell for one thread: a header row with the user name and a "new"
 * badge, and a body with the title, message text, an optional content image and the date. A close
 * control sits at the right of the body, and a thin divider runs underneath. The per-thread values
 * come from bindings on property names of the row's BindingContext, so one template serves every
 * item. PlatformImage chooses image paths per platform, and FindResource looks up font family
 * keys, first on the page and then on the application. Tapping the close icon routes to
 * OnCloseClicked.
 */
using ZenbeNo.TranslateLanguage;
using Xamarin.Forms;

namespace ZenbeNo.XAML
{
    public partial class MasterPageDetail : ContentPage
    {
        /// <summary>
        /// Returns a fresh ViewCell on each call. The outer rowStack holds contentStack and a
        /// divider. contentStack stacks headerGrid above bodyGrid. In bodyGrid, column 0 (star)
        /// holds messageGrid and column 1 (auto) holds closeGrid, so the close control keeps its
        /// natural width and the message area takes the rest.
        /// </summary>
        private ViewCell CreateThreadItemCell()
        {
            var headerGrid = new Grid
            {
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The star column takes whatever width the auto columns leave, so the user name fills
            // the left side and the badge sits at the right edge.
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var userNameLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(5, 0, 3, 0),
                FontFamily = (string)FindResource("Name"),
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                TextColor = Color.FromHex("#3F5E9B")
            };
            userNameLabel.SetBinding(Label.TextProperty, "Username");
            Grid.SetRow(userNameLabel, 0);
            Grid.SetColumn(userNameLabel, 0);
            headerGrid.Children.Add(userNameLabel);

            var newIcon = new Image
            {
                HeightRequest = 30,
                WidthRequest = 30,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End,
                Source = PlatformImage("new_icongreen.png")
            };
            // Visibility and enabled state both follow the same NewButtonVisible flag, so a hidden
            // badge is also disabled.
            newIcon.SetBinding(VisualElement.IsVisibleProperty, "NewButtonVisible");
            newIcon.SetBinding(VisualElement.IsEnabledProperty, "NewButtonVisible");
            Grid.SetRow(newIcon, 0);
            Grid.SetColumn(newIcon, 1);
            headerGrid.Children.Add(newIcon);

            // The negative top margin pulls the body five units up toward the header row.
            var bodyGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, -5, 0, 0)
            };
            bodyGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            bodyGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            bodyGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            // Has one auto column and four auto rows, used in order: title in row 0, message in
            // row 1, content image in row 2, date in row 3.
            var messageGrid = new Grid
            {
                VerticalOptions = LayoutOptions.Center
            };
            messageGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            messageGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            messageGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            messageGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            messageGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Grid.SetRow(messageGrid, 0);
            Grid.SetColumn(messageGrid, 0);

            var titleLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(5, 0, 3, 0),
                FontFamily = (string)FindResource("Normal"),
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                TextColor = Color.FromHex("#5780D1")
            };
            titleLabel.SetBinding(Label.TextProperty, "TitleName");
            Grid.SetColumn(titleLabel, 0);
            Grid.SetRow(titleLabel, 0);
            messageGrid.Children.Add(titleLabel);

            // Word wrap lets long messages grow to several lines, and the 50-unit minimum height
            // keeps short ones from collapsing the row.
            var messageLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Start,
                MinimumHeightRequest = 50,
                HorizontalOptions = LayoutOptions.Start,
                FontFamily = (string)FindResource("Normal"),
                Margin = new Thickness(5, 0, 3, 0),
                LineBreakMode = LineBreakMode.WordWrap,
                TextColor = Color.FromHex("#7A7A7A")
            };
            Grid.SetColumn(messageLabel, 0);
            Grid.SetRow(messageLabel, 1);
            messageLabel.SetBinding(Label.TextProperty, "TextMessage");
            messageGrid.Children.Add(messageLabel);

            var contentImage = new Image
            {
                HeightRequest = 25,
                Margin = new Thickness(5, 0, 3, 0),
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(contentImage, 0);
            Grid.SetRow(contentImage, 2);
            // Whether the image shows and which file it loads are bound separately, so an item can
            // carry a path while IsVisibleContentType hides it.
            contentImage.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleContentType");
            contentImage.SetBinding(Image.SourceProperty, "ContentLocalFilePath");
            messageGrid.Children.Add(contentImage);

            // The negative top margin draws the date row eight units closer to the content above
            // it.
            var dateGrid = new Grid
            {
                Margin = new Thickness(0, -8, 0, 0)
            };
            Grid.SetColumn(dateGrid, 0);
            Grid.SetRow(dateGrid, 3);
            dateGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var imv_threaddate = new Image
            {
                StyleId = "imv_threaddate",
                WidthRequest = 25,
                HeightRequest = 25,
                Margin = new Thickness(5, 5, 0, 3),
                Source = PlatformImage("calendar_icon.png")
            };
            Grid.SetRow(imv_threaddate, 0);
            Grid.SetColumn(imv_threaddate, 0);
            dateGrid.Children.Add(imv_threaddate);

            var lbl_threadate = new Label
            {
                StyleId = "lbl_threadate",
                FontFamily = (string)FindResource("Normal"),
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                LineBreakMode = LineBreakMode.WordWrap,
                Margin = new Thickness(1, 5, 0, 3),
                TextColor = Color.FromHex("#7A7A7A"),
                MinimumHeightRequest = 40,
                HorizontalTextAlignment = TextAlignment.Center
            };
            // Time is shown exactly as the item supplies it, since the cell applies no formatting
            // or converter.
            lbl_threadate.SetBinding(Label.TextProperty, "Time");
            Grid.SetRow(lbl_threadate, 0);
            Grid.SetColumn(lbl_threadate, 1);
            dateGrid.Children.Add(lbl_threadate);

            messageGrid.Children.Add(dateGrid);
            bodyGrid.Children.Add(messageGrid);

            var closeGrid = new Grid
            {
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(closeGrid, 0);
            Grid.SetColumn(closeGrid, 1);
            // The whole close area, icon and caption together, is shown and enabled from the
            // item's IsCloseVisible flag.
            closeGrid.SetBinding(VisualElement.IsVisibleProperty, "IsCloseVisible");
            closeGrid.SetBinding(VisualElement.IsEnabledProperty, "IsCloseVisible");
            closeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            closeGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            closeGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var btn_close = new Image
            {
                StyleId = "btn_close",
                Margin = new Thickness(1, 0, 1, 0),
                HeightRequest = 30,
                WidthRequest = 30,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = PlatformImage("Seek_close.png")
            };
            Grid.SetColumn(btn_close, 0);
            Grid.SetRow(btn_close, 0);
            // Each built cell gets its own recognizer. The tapped Image arrives as the handler's
            // sender, and its BindingContext is inherited from the cell's item, which identifies
            // the row.
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnCloseClicked;
            btn_close.GestureRecognizers.Add(closeTap);
            closeGrid.Children.Add(btn_close);

            // The caption is translated once, when the cell is built, by calling the markup
            // extension directly with the key "close". Because the result is assigned as fixed
            // text rather than bound, it stays the same for the life of the cell.
            var translateExtension = new TranslateExtension() { Text = "close" };
            var lbl_closete = new Label
            {
                StyleId = "lbl_closete",
                FontFamily = (string)FindResource("Normal"),
                Margin = new Thickness(1, 0, 1, 0),
                Text = (string)translateExtension.ProvideValue(null),
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                TextColor = Color.FromHex("#7A7A7A"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetColumn(lbl_closete, 0);
            Grid.SetRow(lbl_closete, 1);
            closeGrid.Children.Add(lbl_closete);

            bodyGrid.Children.Add(closeGrid);

            var contentStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            contentStack.Children.Add(headerGrid);
            contentStack.Children.Add(bodyGrid);

            // A one-unit-high light grey BoxView serves as the separator line below each row.
            var box_view = new BoxView
            {
                StyleId = "box_view",
                HeightRequest = 1,
                Color = Color.FromHex("#E8E8E8")
            };

            // The ten-unit top padding spaces each row from the divider of the row above.
            var rowStack = new StackLayout
            {
                Padding = new Thickness(0, 10, 0, 0)
            };
            rowStack.Children.Add(contentStack);
            rowStack.Children.Add(box_view);

            return new ViewCell { View = rowStack };
        }

        /// <summary>
        /// Wraps the file name in an OnPlatform value that is used as an ImageSource. iOS and
        /// Android get the bare name, and WinPhone gets it under the Assets folder. For example,
        /// "calendar_icon.png" becomes "Assets/calendar_icon.png" on WinPhone and stays
        /// "calendar_icon.png" elsewhere.
        /// </summary>
        private static ImageSource PlatformImage(string fileName)
        {
            return new OnPlatform<ImageSource>
            {
                iOS = fileName,
                Android = fileName,
                WinPhone = "Assets/" + fileName
            };
        }

        /// <summary>
        /// Looks a key up in the page's own Resources first, so a page-level entry overrides an
        /// application-level one with the same key. Returns null when the key is in neither
        /// dictionary or Application.Current is not set. Callers cast the result to string, so a
        /// non-string value stored under a font key would throw InvalidCastException.
        /// </summary>
        private object FindResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            // Each dictionary reference is checked for null before TryGetValue, so a page or
            // application without resources falls through to null instead of throwing.
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
