/*
 * Builds the row template for a list of report entries: each row stacks a test name, a formatted
 * date and a doctor's name on the left, with a switch on the right bound to the item's Ischecked
 * and IsEnabled values. Label fonts come from LookupResource, which checks the page's resources
 * before the application's. Every row's switch raises OnRepToggleClicked on this page. Each row
 * also registers its thin bottom separator under the name box_view in a name scope of its own.
 */
using System.ComponentModel;
using System.Linq.Expressions;
using System.Net.Http;
using ZenbeNo.Behaviors;
using ZenbeNo.TranslateLanguage;
using Newtonsoft.Json;
using PCLStorage;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FAIRepPreMedPage : ContentPage, INotifyPropertyChanged
    {
        private DataTemplate CreateRepItemTemplate()
        {
            // The factory runs for each cell the list creates, so each row gets fresh controls,
            // its own name scope and its own Toggled subscription.
            return new DataTemplate(() =>
            {
                // If neither resource dictionary holds the key, LookupResource returns null and
                // the string cast yields null, so the label keeps the platform's default font
                // instead of failing.
                var testNameLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    FontFamily = (string)LookupResource("Name"),
                    TextColor = Color.FromHex("#3F5E9B"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0)
                };
                testNameLabel.SetBinding(Label.TextProperty, "TestName");

                var dateLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#7A7A7A"),
                    FontFamily = (string)LookupResource("Normal"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0)
                };
                dateLabel.SetBinding(Label.TextProperty, "DateFormat");

                var doctorLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#7A7A7A"),
                    FontFamily = (string)LookupResource("Normal"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0)
                };
                doctorLabel.SetBinding(Label.TextProperty, "DoctorFullName");

                var textStack = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };
                // Column 0 has Star width, so the text stack takes whatever width the switch in
                // the Auto-sized column 1 leaves.
                Grid.SetRow(textStack, 0);
                Grid.SetColumn(textStack, 0);
                textStack.Children.Add(testNameLabel);
                textStack.Children.Add(dateLabel);
                textStack.Children.Add(doctorLabel);

                var repSwitch = new Switch
                {
                    HeightRequest = 55,
                    WidthRequest = 150,
                    Margin = new Thickness(2, 3, 1, 3),
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                // Toggled is raised whenever IsToggled changes, so a value pushed in by this
                // binding, and not only a user tap, also reaches OnRepToggleClicked.
                repSwitch.SetBinding(Switch.IsToggledProperty, "Ischecked");
                repSwitch.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled");
                Grid.SetRow(repSwitch, 0);
                Grid.SetColumn(repSwitch, 1);
                repSwitch.Toggled += OnRepToggleClicked;

                var grid = new Grid
                {
                    Margin = new Thickness(5, 0, 5, 0),
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto }
                    }
                };
                grid.Children.Add(textStack);
                grid.Children.Add(repSwitch);

                var boxView = new BoxView
                {
                    StyleId = "box_view",
                    HeightRequest = 1,
                    Color = Color.FromHex("#E8E8E8")
                };

                var content = new StackLayout
                {
                    Padding = new Thickness(0, 10, 0, 0)
                };
                content.Children.Add(grid);
                content.Children.Add(boxView);

                var cell = new ViewCell { View = content };

                // A separate scope per cell keeps every row's box_view name apart, because
                // registering one name twice in a single scope is rejected.
                var nameScope = new NameScope();
                NameScope.SetNameScope(cell, nameScope);
                nameScope.RegisterName("box_view", boxView);

                return cell;
            });
        }

        /// <summary>
        /// Returns the value for the key from the page's Resources, or else from the application's
        /// Resources, or null when neither has it or neither exists.
        /// </summary>
        private object LookupResource(string key)
        {
            object value;
            // Checked first, so a page entry overrides an application entry with the same key.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
