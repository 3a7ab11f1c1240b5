/*
 * Builds, in code, the list cell that shows one active discussion entry on the dashboard page,
 * with every label and image bound by property name to the cell's binding context.
 * LoadDataTemplate assembles a vertical stack made of a header grid (user name and last update
 * time), a body grid (title, message and content image beside a close control) and a thin divider.
 * Fonts are looked up by key through FindResource, which tries the page's resources first and then
 * the application's. The close image's tap is routed to root.OnCloseClicked, so the handler is
 * shared by every cell built here.
 */
namespace ZenbeNo.XAML {
    using System.ComponentModel;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;


    public partial class DashboardPage : global::Xamarin.Forms.ContentPage, global::System.ComponentModel.INotifyPropertyChanged {
        private sealed partial class ActiveDiscussionItemTemplate {
            /// <summary>
            /// Each call makes a new ViewCell with its own NameScope, so the names "imv_content"
            /// and "box_viewtw" registered below are unique per cell and many cells can coexist
            /// without name collisions.
            /// </summary>
            internal object LoadDataTemplate() {
                var cell = new ViewCell();
                var nameScope = new NameScope();
                NameScope.SetNameScope(cell, nameScope);

                var userNameLabel = new Label {
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    TextColor = new Color(0.24705882370471954D, 0.3686274588108063D, 0.6078431606292725D, 1D)
                };
                // The cast to string fails if the resource under "Name" holds a different type.
                userNameLabel.FontFamily = (string)FindResource("Name");
                userNameLabel.SetBinding(Label.TextProperty, "Username");
                Grid.SetRow(userNameLabel, 0);
                Grid.SetColumn(userNameLabel, 0);

                // NoWrap keeps the date on one line; together with the Auto second column of
                // headerGrid, this label takes exactly its text width and pushes to the right
                // edge.
                var lastUpdateLabel = new Label {
                    MinimumHeightRequest = 55D,
                    LineBreakMode = LineBreakMode.NoWrap,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    TextColor = new Color(0.47843137383461D, 0.47843137383461D, 0.47843137383461D, 1D)
                };
                lastUpdateLabel.SetBinding(Label.TextProperty, "LastUpdateDateTime");
                lastUpdateLabel.FontFamily = (string)FindResource("Normal");
                Grid.SetRow(lastUpdateLabel, 0);
                Grid.SetColumn(lastUpdateLabel, 1);

                var headerGrid = new Grid {
                    ColumnSpacing = 0D,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // One Auto row with a star column and an Auto column: the user name fills whatever
                // width the date label leaves over.
                headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                headerGrid.Children.Add(userNameLabel);
                headerGrid.Children.Add(lastUpdateLabel);

                var titleLabel = new Label {
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    TextColor = new Color(0.34117648005485535D, 0.5215686559677124D, 0.8196078538894653D, 1D)
                };
                titleLabel.SetBinding(Label.TextProperty, "TitleName");
                titleLabel.FontFamily = (string)FindResource("Normal");

                var messageLabel = new Label {
                    VerticalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.WordWrap,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    TextColor = new Color(0.47843137383461D, 0.47843137383461D, 0.47843137383461D, 1D)
                };
                messageLabel.SetBinding(Label.TextProperty, "TextMessage");
                messageLabel.FontFamily = (string)FindResource("Normal");

                var contentImage = new Image {
                    StyleId = "imv_content",
                    HorizontalOptions = LayoutOptions.Start,
                    HeightRequest = 25D
                };
                // The image source is bound to a local file path on the item, so an item without
                // content presumably leaves this 25-unit-high image blank while still reserving
                // its height.
                contentImage.SetBinding(Image.SourceProperty, "ContentLocalFilePath");
                nameScope.RegisterName("imv_content", contentImage);

                var contentStack = new StackLayout {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(contentStack, 0);
                Grid.SetRow(contentStack, 0);
                contentStack.Children.Add(titleLabel);
                contentStack.Children.Add(messageLabel);
                contentStack.Children.Add(contentImage);

                // iOS and Android load the image by bare file name, while WinPhone needs the
                // Assets folder prefix; the platform-specific value is chosen when assigned to
                // Source below.
                var closeSource = new OnPlatform<ImageSource> {
                    iOS = ImageSource.FromFile("Seek_close.png"),
                    Android = ImageSource.FromFile("Seek_close.png"),
                    WinPhone = ImageSource.FromFile("Assets/Seek_close.png")
                };

                var closeImage = new Image {
                    Scale = 1D,
                    HeightRequest = 25D,
                    WidthRequest = 25D,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                closeImage.Source = closeSource;
                var closeTap = new TapGestureRecognizer();
                // The handler lives on the page, not on the item; the tapped Image arrives as
                // sender and carries the cell's inherited binding context, which is how one
                // handler can tell items apart.
                closeTap.Tapped += root.OnCloseClicked;
                closeImage.GestureRecognizers.Add(closeTap);

                var closeLabel = new Label {
                    Text = "Close",
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = new Color(0.47843137383461D, 0.47843137383461D, 0.47843137383461D, 1D),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(0D)
                };
                // Micro is resolved against this label, giving the platform's smallest named text
                // size.
                closeLabel.FontSize = Device.GetNamedSize(NamedSize.Micro, closeLabel);
                closeLabel.FontFamily = (string)FindResource("Normal");

                var closeStack = new StackLayout {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End
                };
                Grid.SetColumn(closeStack, 1);
                Grid.SetRow(closeStack, 0);
                // Binding both visibility and enabled state to the same flag means that when
                // IsCloseVisible is false the close control is hidden and also cannot react to
                // taps.
                closeStack.SetBinding(VisualElement.IsVisibleProperty, "IsCloseVisible");
                closeStack.SetBinding(VisualElement.IsEnabledProperty, "IsCloseVisible");
                closeStack.Children.Add(closeImage);
                closeStack.Children.Add(closeLabel);

                var bodyGrid = new Grid();
                bodyGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                bodyGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                // Two equal star columns: the content stack and the close stack each get half the
                // body width, e.g. 160 units each on a 320-unit-wide cell.
                bodyGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                bodyGrid.Children.Add(contentStack);
                bodyGrid.Children.Add(closeStack);

                var entryStack = new StackLayout {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                entryStack.Children.Add(headerGrid);
                entryStack.Children.Add(bodyGrid);

                var divider = new BoxView {
                    StyleId = "box_viewtw",
                    HeightRequest = 1D,
                    Color = new Color(0.9098039269447327D, 0.9098039269447327D, 0.9098039269447327D, 1D)
                };
                nameScope.RegisterName("box_viewtw", divider);

                // Thickness(0, 0, 0, 10) is left, top, right, bottom, so only 10 units of space
                // are added below the divider, separating consecutive cells.
                var rootStack = new StackLayout {
                    Padding = new Thickness(0, 0, 0, 10)
                };
                rootStack.Children.Add(entryStack);
                rootStack.Children.Add(divider);

                cell.View = rootStack;
                return cell;
            }

            /// <summary>
            /// Page-level resources win over application-level ones with the same key; if root has
            /// no resources or lacks the key, the application dictionary's indexer is used without
            /// a presence check, so a key missing in both places fails there.
            /// </summary>
            private object FindResource(string key) {
                object value;
                if (root.Resources != null && root.Resources.TryGetValue(key, out value)) {
                    return value;
                }
                return Application.Current.Resources[key];
            }
        }
    }
}
