/*
 * Builds the list cell for Rx timing rows: a thin grey rule above a one-row grid that shows a
 * name, a pipe and the timings. The name and timings text are bound to RxTimingName and Timings on
 * each row's binding context. Font families come from GetFontFamily, which checks the page's
 * resources before the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenbeNo.TranslateLanguage;
using ZenbeNo.ZenbeNoApp.Pages;
using Newtonsoft.Json;
using System.Net.Http;
using Plugin.Connectivity;
using ZenbeNo.NetworkCall;
using PCLStorage;
using ImageCircle.Forms.Plugin.Abstractions;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardPage : ContentPage
    {
        public DashboardPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Expression-bodied, so each read returns a new DataTemplate. Its factory runs once for
        /// every cell the list creates, so each row gets its own views.
        /// </summary>
        DataTemplate RxTimingTemplate => new DataTemplate(() =>
        {
            var boxView = new BoxView
            {
                StyleId = "box_view",
                HeightRequest = 1,
                Color = Color.FromHex("#E8E8E8")
            };

            // The two star columns split the width left after the fixed 7-unit pipe column
            // equally, so a 307-wide row gives each 150.
            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(7) },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            var nameLabel = new Label
            {
                FontFamily = GetFontFamily("Name"),
                TextColor = Color.FromHex("#3F5E9B"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(10, 0, 0, 0)
            };
            // Resolved against the row item that the list sets as the cell's BindingContext.
            nameLabel.SetBinding(Label.TextProperty, "RxTimingName");
            grid.Children.Add(nameLabel, 0, 0);

            var separatorLabel = new Label
            {
                Text = "|",
                TextColor = Color.Black,
                FontFamily = GetFontFamily("Normal"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0)
            };
            grid.Children.Add(separatorLabel, 1, 0);

            var timingsLabel = new Label
            {
                FontFamily = GetFontFamily("Normal"),
                TextColor = Color.FromHex("#5780D1"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0)
            };
            timingsLabel.SetBinding(Label.TextProperty, "Timings");
            grid.Children.Add(timingsLabel, 2, 0);

            // A bottom padding of 10 spaces the rows apart, and the rule at the top of each row
            // acts as its divider.
            var stack = new StackLayout
            {
                Padding = new Thickness(0, 0, 0, 10),
                Children = { boxView, grid }
            };

            return new ViewCell { View = stack };
        });

        /// <summary>
        /// Page resources win over application resources for the same key. A missing key or a
        /// non-string value yields null, which leaves the label on its default font.
        /// </summary>
        string GetFontFamily(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value as string;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as string;
            return null;
        }
    }
}
