/*
 * Builds, in code, the view cell for one patient row of a list, and looks up font family names
 * from resources. LoadDataTemplate assembles a fixed tree: the name and mobile number on the left,
 * a row of up to three icon-and-caption groups on the right, and a thin separator line underneath.
 * Every text, image and visibility value comes from a binding without a Source, so it is read from
 * the cell's BindingContext. Taps on two of the icons go to handlers on root. GetResourceString
 * reads root's resources before the application's resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    public partial class MasterPageDetail : ContentPage
    {
        private sealed partial class PatientItemTemplate
        {
            #region DataTemplate
            /// <summary>
            /// Returns a new, unshared ViewCell each time it is called, so every row gets its own
            /// controls and its own name scope. The nesting is itemLayout, then contentLayout, then
            /// itemGridLayout, which holds patientGrid and actionsLayout. box_view is a sibling of
            /// contentLayout inside itemLayout.
            /// </summary>
            internal object LoadDataTemplate()
            {
                ViewCell viewCell = new ViewCell();
                // The name scope is per cell, so the same element names registered below can
                // repeat in every row without clashing. Registering one name twice in a single
                // scope would throw, so each name used here appears once.
                INameScope view_masterScope = new NameScope();
                NameScope.SetNameScope(viewCell, view_masterScope);

                // The default vertical StackLayout puts the content above the separator. The top
                // padding of 10 spaces consecutive rows.
                StackLayout itemLayout = new StackLayout
                {
                    Padding = new Thickness(0, 10, 0, 0)
                };

                StackLayout contentLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                // One auto-height row and two columns. The star column takes whatever width the
                // auto column, sized to the action icons, leaves over. Long patient details
                // therefore get squeezed rather than pushing the icons off screen.
                Grid itemGridLayout = new Grid
                {
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    RowDefinitions =
                    {
                         new RowDefinition { Height = new GridLength (1, GridUnitType.Auto) }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star)},
                        new ColumnDefinition { Width = new GridLength (1, GridUnitType.Auto)}
                    }
                };

                // A single auto-width column with two auto rows stacks the name directly above the
                // mobile number.
                Grid patientGrid = new Grid
                {
                    VerticalOptions = LayoutOptions.Center,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength (1, GridUnitType.Auto)}
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength (1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength (1, GridUnitType.Auto) }
                    }
                };
                // These attached values place patientGrid in the left, star-sized cell of
                // itemGridLayout.
                patientGrid.SetValue(Grid.RowProperty, 0);
                patientGrid.SetValue(Grid.ColumnProperty, 0);

                // The font family is looked up by key through GetResourceString. A missing key in
                // both dictionaries makes this constructor call fail, and so does a value that is
                // not a string.
                Label lbl_name = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    FontFamily = GetResourceString("Name"),
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromRgb(63, 94, 155),
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };
                // UserName is read from the row's BindingContext. If the property is absent, the
                // label stays empty and no exception is raised.
                lbl_name.SetBinding(Label.TextProperty, new Binding("UserName"));
                lbl_name.SetValue(Grid.ColumnProperty, 0);
                lbl_name.SetValue(Grid.RowProperty, 0);
                patientGrid.Children.Add(lbl_name);

                // The negative top margin of 4 pulls the number up, closer to the name in the row
                // above it.
                Label lbl_mobile = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    VerticalOptions = LayoutOptions.Center,
                    FontFamily = GetResourceString("Phone"),
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    TextColor = Color.FromRgb(87, 128, 209),
                    Margin = new Thickness(0, -4, 1, 0)
                };
                lbl_mobile.SetBinding(Label.TextProperty, new Binding("MobileNumber"));
                lbl_mobile.SetValue(Grid.ColumnProperty, 0);
                lbl_mobile.SetValue(Grid.RowProperty, 1);
                patientGrid.Children.Add(lbl_mobile);

                itemGridLayout.Children.Add(patientGrid);

                // Placed in the auto column, so its width is the combined width of whichever of
                // the three groups are visible.
                StackLayout actionsLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                actionsLayout.SetValue(Grid.RowProperty, 0);
                actionsLayout.SetValue(Grid.ColumnProperty, 1);

                // Shows an image and caption only, with no tap recognizer, so this group is
                // display-only.
                StackLayout getCriticalLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.End
                };
                // Visibility and enabled state come from the same property, so a hidden group also
                // cannot receive input.
                getCriticalLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("StatusVisible"));
                getCriticalLayout.SetBinding(VisualElement.IsEnabledProperty, new Binding("StatusVisible"));

                // The size request of 30 by 35 is shared by all three icons, which keeps the
                // groups aligned in the horizontal row.
                Image btn_rejected = new Image
                {
                    StyleId = "btn_rejected",
                    Margin = new Thickness(1, 0, 4, 0),
                    HeightRequest = 35,
                    WidthRequest = 30,
                    HorizontalOptions = LayoutOptions.Center
                };
                btn_rejected.SetBinding(Image.SourceProperty, new Binding("ArchivedImage"));
                // The registered name lets the element be found within this cell through the
                // cell's name scope.
                view_masterScope.RegisterName("btn_rejected", btn_rejected);
                getCriticalLayout.Children.Add(btn_rejected);

                Label lbl_rejected = new Label
                {
                    StyleId = "lbl_rejected",
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    FontFamily = GetResourceString("Normal"),
                    TextColor = Color.FromRgb(122, 122, 122),
                    HorizontalOptions = LayoutOptions.Center
                };
                lbl_rejected.SetBinding(Label.TextProperty, new Binding("ArchivedText"));
                view_masterScope.RegisterName("lbl_rejected", lbl_rejected);
                getCriticalLayout.Children.Add(lbl_rejected);

                actionsLayout.Children.Add(getCriticalLayout);

                // Shown while Buttonvisible is true. Its icon is the only element wired to
                // root.OnButtonClicked.
                StackLayout acceptedLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.End
                };
                acceptedLayout.SetValue(Grid.RowProperty, 0);
                acceptedLayout.SetValue(Grid.ColumnProperty, 0);
                acceptedLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("Buttonvisible"));
                acceptedLayout.SetBinding(VisualElement.IsEnabledProperty, new Binding("Buttonvisible"));

                Image btn_add = new Image
                {
                    StyleId = "btn_add",
                    Margin = new Thickness(1, 0, 4, 0),
                    HeightRequest = 35,
                    WidthRequest = 30,
                    HorizontalOptions = LayoutOptions.Center
                };
                btn_add.SetBinding(Image.SourceProperty, new Binding("ButtonImage"));
                // Images have no click event, so a tap recognizer is what makes the icon respond
                // to touch.
                TapGestureRecognizer addTap = new TapGestureRecognizer();
                // Subscribes an instance method of root. Every cell built from this template
                // routes taps to that same page object.
                addTap.Tapped += root.OnButtonClicked;
                btn_add.GestureRecognizers.Add(addTap);
                view_masterScope.RegisterName("btn_add", btn_add);
                acceptedLayout.Children.Add(btn_add);

                Label lbl_add = new Label
                {
                    StyleId = "lbl_add",
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    FontFamily = GetResourceString("Normal"),
                    TextColor = Color.FromRgb(122, 122, 122),
                    HorizontalOptions = LayoutOptions.Center
                };
                lbl_add.SetBinding(Label.TextProperty, new Binding("ButtonText"));
                view_masterScope.RegisterName("lbl_add", lbl_add);
                acceptedLayout.Children.Add(lbl_add);

                actionsLayout.Children.Add(acceptedLayout);

                // Shown while PatientStatusvisible is true. Its icon is wired to
                // root.OnArchiveClicked.
                StackLayout archiveLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.End
                };
                archiveLayout.SetValue(Grid.RowProperty, 0);
                archiveLayout.SetValue(Grid.ColumnProperty, 1);
                archiveLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("PatientStatusvisible"));
                archiveLayout.SetBinding(VisualElement.IsEnabledProperty, new Binding("PatientStatusvisible"));

                // This icon's right margin is 0 rather than 4, because it is the last group in the
                // row.
                Image btn_archive = new Image
                {
                    StyleId = "btn_archive",
                    Margin = new Thickness(1, 0, 0, 0),
                    HeightRequest = 35,
                    WidthRequest = 30,
                    HorizontalOptions = LayoutOptions.Center
                };
                btn_archive.SetValue(Grid.RowProperty, 0);
                btn_archive.SetValue(Grid.ColumnProperty, 1);
                btn_archive.SetBinding(Image.SourceProperty, new Binding("ArchiveImage"));
                // A separate recognizer per icon lets the two taps reach different handlers.
                TapGestureRecognizer archiveTap = new TapGestureRecognizer();
                archiveTap.Tapped += root.OnArchiveClicked;
                btn_archive.GestureRecognizers.Add(archiveTap);
                view_masterScope.RegisterName("btn_archive", btn_archive);
                archiveLayout.Children.Add(btn_archive);

                Label lbl_archive = new Label
                {
                    StyleId = "lbl_archive",
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    FontFamily = GetResourceString("Normal"),
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    TextColor = Color.FromRgb(122, 122, 122)
                };
                lbl_archive.SetBinding(Label.TextProperty, new Binding("ArchiveText"));
                view_masterScope.RegisterName("lbl_archive", lbl_archive);
                archiveLayout.Children.Add(lbl_archive);

                actionsLayout.Children.Add(archiveLayout);

                // Children are attached bottom-up, and the order of Add calls fixes the
                // left-to-right order of the groups: status, then add, then archive.
                itemGridLayout.Children.Add(actionsLayout);
                contentLayout.Children.Add(itemGridLayout);
                itemLayout.Children.Add(contentLayout);

                // A 1-unit-high light box placed after contentLayout acts as a divider between
                // rows.
                BoxView box_view = new BoxView
                {
                    StyleId = "box_view",
                    HeightRequest = 1,
                    Color = Color.FromRgb(232, 232, 232)
                };
                view_masterScope.RegisterName("box_view", box_view);
                itemLayout.Children.Add(box_view);

                // The whole tree becomes the cell's single root view.
                viewCell.View = itemLayout;
                return viewCell;
            }
            #endregion

            /// <summary>
            /// Looks up a resource by key, trying the page's dictionary first so that page-level
            /// entries win over application-wide ones. For example, a "Name" key defined on root is
            /// used even when the application defines "Name" too.
            /// </summary>
            private string GetResourceString(string key)
            {
                object value;
                // Checks Resources for null before calling TryGetValue, so a page without its own
                // dictionary falls through to the application.
                if (root.Resources != null && root.Resources.TryGetValue(key, out value))
                    return (string)value;
                // Unlike the page lookup, the indexer does not test for the key. A key missing
                // here throws, and a value that is not a string fails the cast.
                return (string)Application.Current.Resources[key];
            }
        }
    }
}
