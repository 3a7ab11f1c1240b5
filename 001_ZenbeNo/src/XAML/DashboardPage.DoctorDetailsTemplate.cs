/*
 * Builds the row template for a list of doctor entries. Each row is a ViewCell with a thin grey
 * divider above a vertical stack of three labels bound to DoctorFullName, DateFormat and Details
 * on the row's binding context. A local helper looks up the font families in resources. All the
 * views in a row share one name scope, so the divider can be found by name.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ZenbeNo.XAML
{
    public partial class DashboardPage : global::Xamarin.Forms.ContentPage, INotifyPropertyChanged
    {
        private DataTemplate LoadDataTemplate()
        {
            // Checks the page's own resources first and falls back to the application's resources;
            // the cast to string throws if the stored value is not a string.
            Func<string, string> staticFont = key =>
            {
                object value;
                if (Resources != null && Resources.TryGetValue(key, out value))
                {
                    return (string)value;
                }
                return (string)Application.Current.Resources[key];
            };

            // The factory runs once for each cell it creates, so every row gets its own views, and
            // the font lookups happen then rather than when the template is built.
            var createContent = new DataTemplate(() =>
            {
                var box_viewu = new BoxView
                {
                    HeightRequest = 1.0,
                    Color = new Color(0.9098039269447327, 0.9098039269447327, 0.9098039269447327, 1.0)
                };

                var label = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = new Color(0.24705882370471954, 0.3686274588108063, 0.6078431606292725, 1.0),
                    FontFamily = staticFont("Name"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0.0)
                };
                label.SetBinding(Label.TextProperty, "DoctorFullName");

                var label2 = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = new Color(0.47843137383461, 0.47843137383461, 0.47843137383461, 1.0),
                    FontFamily = staticFont("Normal"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0.0)
                };
                label2.SetBinding(Label.TextProperty, "DateFormat");

                var label3 = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = new Color(0.47843137383461, 0.47843137383461, 0.47843137383461, 1.0),
                    FontFamily = staticFont("Normal"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0.0)
                };
                label3.SetBinding(Label.TextProperty, "Details");

                var stacklayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Children = { label, label2, label3 }
                };

                // The divider comes before the text, so each row, the first included, starts with
                // a line; the 10-unit bottom padding spaces rows apart.
                var stacklayout2 = new StackLayout
                {
                    Padding = new Thickness(0.0, 0.0, 0.0, 10.0),
                    Children = { box_viewu, stacklayout }
                };

                var cell = new ViewCell { View = stacklayout2 };

                var nameScope = new NameScope();
                // Every element in the row gets the same scope, so a name lookup from any of them
                // resolves box_viewu.
                foreach (var element in new BindableObject[] { cell, stacklayout2, box_viewu, stacklayout, label, label2, label3 })
                {
                    NameScope.SetNameScope(element, nameScope);
                }
                ((INameScope)nameScope).RegisterName("box_viewu", box_viewu);
                // StyleId is only filled in when it is unset, so a value assigned earlier is kept.
                if (box_viewu.StyleId == null)
                {
                    box_viewu.StyleId = "box_viewu";
                }

                return cell;
            });
            return createContent;
        }
    }
}
