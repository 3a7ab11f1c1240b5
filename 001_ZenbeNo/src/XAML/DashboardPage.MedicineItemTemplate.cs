/*
 * Builds in code the list-row template for one medicine entry on the dashboard page: a thin grey
 * rule above three stacked labels bound to the item's name, values and dates. Font families come
 * from a resource lookup that checks the page's own resources first and then the application's.
 * The constructor only loads the compiled XAML layout.
 */
using Xamarin.Forms;
using ZenbeNo.Models;
using System.ComponentModel;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardPage : ContentPage, INotifyPropertyChanged
    {
        public DashboardPage()
        {
            InitializeComponent();
        }

        private DataTemplate CreateMedicineItemTemplate()
        {
            // The factory runs once for each cell the list creates, so every row gets its own
            // views and the font lookups happen then, not when the template is made.
            return new DataTemplate(() =>
            {
                var separator = new BoxView
                {
                    StyleId = "box_vieweight",
                    HeightRequest = 1,
                    Color = Color.FromHex("#E8E8E8")
                };

                var nameLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    TextColor = Color.FromHex("#3F5E9B"),
                    FontFamily = (string)FindResource("Name"),
                    Margin = new Thickness(0)
                };
                // The path is resolved against the cell's BindingContext, the list item, so the
                // item needs a MedicineName property for text to appear.
                nameLabel.SetBinding(Label.TextProperty, "MedicineName");

                var valuesLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    TextColor = Color.FromHex("#7A7A7A"),
                    FontFamily = (string)FindResource("Normal"),
                    Margin = new Thickness(0)
                };
                valuesLabel.SetBinding(Label.TextProperty, "Values");

                var datesLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#7A7A7A"),
                    FontFamily = (string)FindResource("Normal"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0)
                };
                datesLabel.SetBinding(Label.TextProperty, "MedDates");

                var details = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Children = { nameLabel, valuesLabel, datesLabel }
                };

                var container = new StackLayout
                {
                    Padding = new Thickness(0, 0, 0, 10),
                    Children = { separator, details }
                };

                return new ViewCell { View = container };
            });
        }

        private object FindResource(string key)
        {
            object value;
            // A page-level key shadows an application-level one with the same name.
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            // A missing key returns null instead of throwing.
            return null;
        }
    }
}
