/*
 * Builds a list row in code that shows a timing name and its timings side by side, split by a bar,
 * with a thin divider line below. FindResource looks up a named value in the page's own resources
 * first and then in the application's, and LoadDataTemplate uses it to set each label's font
 * family. The controls are created first, then configured, then nested: the grid goes into a
 * stack, and the stack becomes the cell's view. The two text labels bind to "RxTimingName" and
 * "Timings" on whatever object becomes the cell's binding context.
 */
using Xamarin.Forms;
namespace ZenbeNo.XAML {
    public partial class PatientMedicineDetails : global::Xamarin.Forms.ContentPage, global::System.ComponentModel.INotifyPropertyChanged {
        /// <summary>
        /// Page-level entries win over application-level ones. If the page has no dictionary or
        /// lacks the key, the application dictionary's indexer is used, and it throws when the key
        /// is missing there too.
        /// </summary>
        object FindResource(string key) {
            object value;
            if (Resources != null && Resources.TryGetValue (key, out value))
                return value;
            return global::Xamarin.Forms.Application.Current.Resources [key];
        }

        /// <summary>
        /// Returns a fresh ViewCell on each call, so every row gets its own controls.
        /// </summary>
        object LoadDataTemplate() {
            var __rowDefinition1 = new global::Xamarin.Forms.RowDefinition();
            var __columnDefinition1 = new global::Xamarin.Forms.ColumnDefinition();
            var __columnDefinition2 = new global::Xamarin.Forms.ColumnDefinition();
            var __columnDefinition3 = new global::Xamarin.Forms.ColumnDefinition();
            var vcl_txtRxTimingName = new global::Xamarin.Forms.Label();
            var vcl_sep1 = new global::Xamarin.Forms.Label();
            var vcl_txtTimings = new global::Xamarin.Forms.Label();
            var vcl_gridItem1 = new global::Xamarin.Forms.Grid();
            var __boxview1 = new global::Xamarin.Forms.BoxView();
            var vcl_stack_view = new global::Xamarin.Forms.StackLayout();
            var root = new global::Xamarin.Forms.ViewCell ();
            if (__boxview1.StyleId == null) __boxview1.StyleId = "box_view";
            // The top padding of 10 spaces consecutive rows apart, because the divider sits at the
            // bottom of each cell.
            vcl_stack_view.SetValue (global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness (0, 10, 0, 0));
            vcl_gridItem1.SetValue (global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness (5, 0, 5, 0));
            // The single Auto row takes the height of the tallest of the three labels.
            __rowDefinition1.SetValue (global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("Auto"));
            vcl_gridItem1.RowDefinitions.Add (__rowDefinition1);
            // Columns are star, 7 units, star, so the two text columns share equally whatever
            // width is left after the narrow separator column.
            __columnDefinition1.SetValue (global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("*"));
            vcl_gridItem1.ColumnDefinitions.Add (__columnDefinition1);
            __columnDefinition2.SetValue (global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("7"));
            vcl_gridItem1.ColumnDefinitions.Add (__columnDefinition2);
            __columnDefinition3.SetValue (global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("*"));
            vcl_gridItem1.ColumnDefinitions.Add (__columnDefinition3);
            // The path is resolved against the cell's binding context, so the text follows that
            // object's property.
            vcl_txtRxTimingName.SetBinding(global::Xamarin.Forms.Label.TextProperty, "RxTimingName");
            vcl_txtRxTimingName.SetValue (global::Xamarin.Forms.Grid.RowProperty, 0);
            vcl_txtRxTimingName.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 0);
            vcl_txtRxTimingName.SetValue (global::Xamarin.Forms.Label.TextColorProperty, new global::Xamarin.Forms.Color (0.34117648005485535, 0.501960813999176, 0.8196078538894653, 1));
            // The result is cast to string, so a "Normal" resource of another type fails here, as
            // does a missing key.
            vcl_txtRxTimingName.FontFamily = (string)FindResource ("Normal");
            vcl_txtRxTimingName.SetValue (global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.StartAndExpand);
            vcl_txtRxTimingName.SetValue (global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(0D));
            vcl_gridItem1.Children.Add (vcl_txtRxTimingName);
            // The bar is fixed text rather than bound, so it appears even when the bound values
            // are empty.
            vcl_sep1.SetValue (global::Xamarin.Forms.Label.TextProperty, "|");
            vcl_sep1.SetValue (global::Xamarin.Forms.Grid.RowProperty, 0);
            vcl_sep1.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 1);
            vcl_sep1.SetValue (global::Xamarin.Forms.Label.TextColorProperty, new global::Xamarin.Forms.Color (0.34117648005485535, 0.501960813999176, 0.8196078538894653, 1));
            vcl_sep1.FontFamily = (string)FindResource ("Normal");
            vcl_sep1.SetValue (global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.StartAndExpand);
            vcl_sep1.SetValue (global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(0D));
            vcl_gridItem1.Children.Add (vcl_sep1);
            vcl_txtTimings.SetBinding(global::Xamarin.Forms.Label.TextProperty, "Timings");
            vcl_txtTimings.SetValue (global::Xamarin.Forms.Grid.RowProperty, 0);
            vcl_txtTimings.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 2);
            vcl_txtTimings.SetValue (global::Xamarin.Forms.Label.TextColorProperty, new global::Xamarin.Forms.Color (0.34117648005485535, 0.501960813999176, 0.8196078538894653, 1));
            vcl_txtTimings.FontFamily = (string)FindResource ("Normal");
            vcl_txtTimings.SetValue (global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.StartAndExpand);
            vcl_txtTimings.SetValue (global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(0D));
            vcl_gridItem1.Children.Add (vcl_txtTimings);
            // The grid is added before the box view, which keeps the divider under the text.
            vcl_stack_view.Children.Add (vcl_gridItem1);
            // A height of 1 with a light fill turns the box view into a hairline rule across the
            // stack's width.
            __boxview1.SetValue (global::Xamarin.Forms.VisualElement.HeightRequestProperty, 1D);
            __boxview1.SetValue (global::Xamarin.Forms.BoxView.ColorProperty, new global::Xamarin.Forms.Color (0.9098039269447327, 0.9098039269447327, 0.9098039269447327, 1));
            vcl_stack_view.Children.Add (__boxview1);
            // The stack is the cell's whole visual content, so padding and divider travel with
            // each row.
            root.View = vcl_stack_view;
            return root;
        }
    }
}
