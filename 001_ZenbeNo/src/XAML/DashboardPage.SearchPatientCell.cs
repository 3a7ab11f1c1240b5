/*
 * Builds, in code, the ViewCell template for one request row: a thin divider, then the person's
 * name and mobile number on the left, with an add button and a reject button on the right. Every
 * shown value comes from a binding, so the cell displays whatever object becomes its
 * BindingContext. Taps on either image go to this page's OnAddClicked or OnRejectClicked handlers.
 * Fonts are looked up by resource key through FindFontFamily, which checks the page's resources
 * before the application's.
 */
using ZenbeNo.TranslateLanguage;
using Newtonsoft.Json;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    public partial class DashboardPage : ContentPage, INotifyPropertyChanged
    {
        public DashboardPage()
        {
            // Loads the XAML half of this partial page; this must run before anything reads
            // elements or page resources defined there.
            InitializeComponent();
        }

        private ViewCell CreateRequestCell()
        {
            // Each call creates a fresh cell and view tree, so no views or gesture recognizers are
            // shared between rows; nothing shows data until a BindingContext is assigned.
            var cell = new ViewCell();

            var container = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 0, 0, 10)
            };

            // A gray bar one unit high drawn at the top of each row, which acts as the divider
            // between consecutive cells.
            var separator = new BoxView
            {
                StyleId = "box_viewone",
                HeightRequest = 1,
                Color = Color.FromHex("#E8E8E8")
            };
            container.Children.Add(separator);

            var outer = new StackLayout
            {
                Orientation = StackOrientation.Vertical
            };

            var row = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var details = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var nameLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#3F5E9B"),
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                FontFamily = FindFontFamily("Name"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0)
            };
            // The path resolves against the cell's BindingContext; if the bound object has no
            // UserName property, the label stays empty rather than throwing.
            nameLabel.SetBinding(Label.TextProperty, "UserName");
            details.Children.Add(nameLabel);

            var phoneLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#5780D1"),
                FontFamily = FindFontFamily("Phone"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0)
            };
            phoneLabel.SetBinding(Label.TextProperty, "MobileNumber");
            details.Children.Add(phoneLabel);

            row.Children.Add(details);

            var actions = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var addPanel = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetRow(addPanel, 0);
            Grid.SetColumn(addPanel, 0);

            var addImage = new Image
            {
                StyleId = "btn_addi",
                Margin = new Thickness(1, 0, 0, 0),
                HeightRequest = 30,
                WidthRequest = 35,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            addImage.SetBinding(Image.SourceProperty, "ButtonImage");
            // One flag drives both visibility and enablement, so a hidden add image can never
            // receive a tap; the image source and caption come from separate properties.
            addImage.SetBinding(VisualElement.IsVisibleProperty, "Buttonvisible");
            addImage.SetBinding(VisualElement.IsEnabledProperty, "Buttonvisible");
            var addTap = new TapGestureRecognizer();
            // The recognizer passes the tapped Image as the sender, and that Image inherits the
            // row's BindingContext, so one shared handler can tell which item was tapped.
            addTap.Tapped += OnAddClicked;
            addImage.GestureRecognizers.Add(addTap);
            addPanel.Children.Add(addImage);

            var addLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                FontFamily = FindFontFamily("Normal"),
                TextColor = Color.FromHex("#7A7A7A"),
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            addLabel.SetBinding(Label.TextProperty, "ButtonText");
            addPanel.Children.Add(addLabel);

            actions.Children.Add(addPanel);

            var rejectPanel = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetRow(rejectPanel, 0);
            Grid.SetColumn(rejectPanel, 1);
            // Binding the panel rather than the image hides the reject image and its caption
            // together.
            rejectPanel.SetBinding(VisualElement.IsVisibleProperty, "Rejectvisible");
            rejectPanel.SetBinding(VisualElement.IsEnabledProperty, "Rejectvisible");

            var rejectImage = new Image
            {
                StyleId = "btn_searem",
                Margin = new Thickness(1, 0, 0, 0),
                HeightRequest = 30,
                WidthRequest = 35,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            rejectImage.SetBinding(Image.SourceProperty, "RejectImage");
            var rejectTap = new TapGestureRecognizer();
            rejectTap.Tapped += OnRejectClicked;
            rejectImage.GestureRecognizers.Add(rejectTap);
            rejectPanel.Children.Add(rejectImage);

            var rejectLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                FontFamily = FindFontFamily("Normal"),
                TextColor = Color.FromHex("#7A7A7A"),
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            rejectLabel.SetBinding(Label.TextProperty, "RejectText");
            rejectPanel.Children.Add(rejectLabel);

            actions.Children.Add(rejectPanel);

            row.Children.Add(actions);
            outer.Children.Add(row);
            container.Children.Add(outer);

            cell.View = container;
            return cell;
        }

        /// <summary>
        /// Returns the string stored under the key, or null if the key is in neither dictionary or
        /// maps to a non-string value; a null FontFamily leaves the label on the default font. For
        /// example, if "Phone" is defined only at application level, the page lookup misses and the
        /// application lookup returns that value.
        /// </summary>
        private string FindFontFamily(string key)
        {
            object value;
            // Page-level resources are checked first, so a page entry overrides an application
            // entry with the same key.
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return value as string;
            }
            // Both Application.Current and its Resources are null-checked before the lookup, so a
            // missing application never causes an exception here.
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value as string;
            }
            return null;
        }
    }
}
