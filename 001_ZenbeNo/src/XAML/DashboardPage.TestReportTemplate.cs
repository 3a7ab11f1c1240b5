/*
 * Builds the row template for a list of tests and finds the font resources it uses.
 * CreateTestItemTemplate returns a DataTemplate whose factory makes a ViewCell: a thin grey
 * separator above a vertical stack of three labels, bound to the item's TestName, DateFormat and
 * DoctorFullName. The label fonts come from FindStaticResource, which looks in the page's
 * resources first and then in the application's, so a key defined on the page wins over the same
 * key defined for the app.
 */
using Xamarin.Forms;
using ZenbeNo.TranslateLanguage;
using ZenbeNo.Models;
using Plugin.Media;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ZenbeNo.XAML
{
    public partial class DashboardPage : ContentPage, INotifyPropertyChanged
    {
        private DataTemplate CreateTestItemTemplate()
        {
            // The factory runs once for each cell the list creates, so each row gets its own
            // views, and the bindings resolve against that row's BindingContext.
            return new DataTemplate(() =>
            {
                var separator = new BoxView
                {
                    StyleId = "box_viewe",
                    HeightRequest = 1,
                    Color = Color.FromHex("#E8E8E8")
                };

                // If no "Name" key exists, the (string) cast of null gives null and the label
                // keeps the default font; a non-string value under that key would make the cast
                // throw.
                var testNameLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#3F5E9B"),
                    FontFamily = (string)FindStaticResource("Name"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0)
                };
                testNameLabel.SetBinding(Label.TextProperty, "TestName");

                var dateLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#7A7A7A"),
                    FontFamily = (string)FindStaticResource("Normal"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0)
                };
                dateLabel.SetBinding(Label.TextProperty, "DateFormat");

                var doctorLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#7A7A7A"),
                    FontFamily = (string)FindStaticResource("Normal"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0)
                };
                doctorLabel.SetBinding(Label.TextProperty, "DoctorFullName");

                var details = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Children = { testNameLabel, dateLabel, doctorLabel }
                };

                // The separator sits at the top of each row, and the 10-unit bottom padding spaces
                // the rows apart.
                var content = new StackLayout
                {
                    Padding = new Thickness(0, 0, 0, 10),
                    Children = { separator, details }
                };

                return new ViewCell { View = content };
            });
        }

        private object FindStaticResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // Reached when neither dictionary holds the key, or when neither dictionary is
            // available.
            return null;
        }
    }
}
