/*
 * Builds the dashboard page and, in code, the row cell that shows one doctor request as a divider
 * above three data-bound labels. The labels take their font family names from resource keys, which
 * are looked up first in the page's own resources and then in the application's.
 */
using System.ComponentModel;
using ZenbeNo.CustomRenders.InstantMessanger;
using ZenbeNo.DataLogic;
using ZenbeNo.Model;
using ZenbeNo.Model.ToSend;
using ZenbeNo.TranslateLanguage;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardPage : ContentPage, INotifyPropertyChanged
    {
        public DashboardPage()
        {
            // Loads the compiled XAML, which fills the page-level Resources that
            // FindStaticResource checks first.
            InitializeComponent();
        }

        /// <summary>
        /// Returns a new, independent cell on every call, with no data of its own; the object that
        /// becomes the cell's BindingContext supplies the label texts.
        /// </summary>
        private ViewCell CreateRequestCell()
        {
            var divider = new BoxView
            {
                StyleId = "box_viewfive",
                HeightRequest = 1,
                Color = Color.FromHex("#E8E8E8")
            };

            var doctorNameLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#3F5E9B"),
                FontFamily = (string)FindStaticResource("Name"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0)
            };
            // Binding paths are plain property names on the BindingContext; a missing property
            // leaves the label empty rather than throwing.
            doctorNameLabel.SetBinding(Label.TextProperty, "DoctorName");

            var dateLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#7A7A7A"),
                FontFamily = (string)FindStaticResource("Normal"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0)
            };
            dateLabel.SetBinding(Label.TextProperty, "DateFormat");

            var problemLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#7A7A7A"),
                FontFamily = (string)FindStaticResource("Normal"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0)
            };
            problemLabel.SetBinding(Label.TextProperty, "ProblemDetails");

            var detailsLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            detailsLayout.Children.Add(doctorNameLabel);
            detailsLayout.Children.Add(dateLabel);
            detailsLayout.Children.Add(problemLabel);

            var rootLayout = new StackLayout
            {
                Padding = new Thickness(0, 0, 0, 10)
            };
            // Adding the divider first places the 1-unit grey line above each entry, and the root
            // layout's bottom padding of 10 spaces the entries apart.
            rootLayout.Children.Add(divider);
            rootLayout.Children.Add(detailsLayout);

            return new ViewCell { View = rootLayout };
        }

        private object FindStaticResource(string key)
        {
            object value;
            // Page resources take precedence, so a key defined on both the page and the
            // application resolves to the page's value.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // Returning null lets the string cast in CreateRequestCell succeed, leaving that
            // label's FontFamily null.
            return null;
        }
    }
}
