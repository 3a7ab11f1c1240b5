/*
 * Builds the medicine schedule page at run time. __InitComponentRuntime loads the page's XAML and
 * then assigns each named element to a field, so those fields can be used only after that call.
 * The nested MedicineItemTemplate builds a medicine row's ViewCell in code, binding an image, a
 * name label and a timings label to properties of the row's item. It takes the font from the
 * page's resources first, then from the application's. Datetime, ScheduleId and RxRegularId are
 * static, so every instance of the page shares them.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    public partial class MedicineScheduleView : ContentPage
    {
        public static string Datetime = "";
        /// <summary>
        /// Both start at zero and, being static, hold whatever value was last written from any
        /// instance.
        /// </summary>
        public static int ScheduleId = 0, RxRegularId = 0;
        void __InitComponentRuntime()
        {
            // This must run before the lookups below, because FindByName searches the element tree
            // that LoadFromXaml builds. Called earlier, each lookup would return null.
            this.LoadFromXaml(typeof(MedicineScheduleView));
            imv_back = this.FindByName<ToolbarItem>("imv_back");
            st_faiviewmed = this.FindByName<StackLayout>("st_faiviewmed");
            fra_faipresclist = this.FindByName<Frame>("fra_faipresclist");
            lbl_faipatpresc = this.FindByName<Label>("lbl_faipatpresc");
            lv_faimediList = this.FindByName<ListView>("lv_faimediList");
            fr_faimedview = this.FindByName<Frame>("fr_faimedview");
            lbl_faiviewmed = this.FindByName<Label>("lbl_faiviewmed");
            lbl_faimeditype = this.FindByName<Label>("lbl_faimeditype");
            lbl_faimediName = this.FindByName<Label>("lbl_faimediName");
            imv_faimedicineimage = this.FindByName<Image>("imv_faimedicineimage");
            lbl_faimedipower = this.FindByName<Label>("lbl_faimedipower");
            lbl_faimedidosage = this.FindByName<Label>("lbl_faimedidosage");
            gri_faimedstdate = this.FindByName<Grid>("gri_faimedstdate");
            lbl_faimedistdate = this.FindByName<Label>("lbl_faimedistdate");
            st_faimedtimings = this.FindByName<StackLayout>("st_faimedtimings");
            lbl_faimeditimi = this.FindByName<Label>("lbl_faimeditimi");
            lv_faimeditimings = this.FindByName<ListView>("lv_faimeditimings");
        }

        private sealed class MedicineItemTemplate
        {
            /// <summary>
            /// FindFont searches this page's resources first. If it is null, only application
            /// resources are searched.
            /// </summary>
            internal MedicineScheduleView root;

            /// <summary>
            /// Each call builds a new cell. A container with 10 units of top padding holds a
            /// horizontal row, made of a 40 by 30 image and a vertical stack of two labels,
            /// followed by a 1-unit grey separator.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();

                var container = new StackLayout
                {
                    Padding = new Thickness(0, 10, 0, 0)
                };

                var row = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var medicineImage = new Image
                {
                    HeightRequest = 40,
                    WidthRequest = 30
                };
                // Binding paths are resolved against the item bound to the cell, so the row's item
                // must expose LocalFilePath, MedicineName and Timings for the row to show them.
                medicineImage.SetBinding(Image.SourceProperty, "LocalFilePath");
                row.Children.Add(medicineImage);

                var textStack = new StackLayout
                {
                    Orientation = StackOrientation.Vertical
                };

                var nameLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#3F5E9B"),
                    FontFamily = FindFont("Normal"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0)
                };
                nameLabel.SetBinding(Label.TextProperty, "MedicineName");
                textStack.Children.Add(nameLabel);

                var timingsLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#7A7A7A"),
                    FontFamily = FindFont("Normal"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0)
                };
                timingsLabel.SetBinding(Label.TextProperty, "Timings");
                textStack.Children.Add(timingsLabel);

                row.Children.Add(textStack);
                container.Children.Add(row);

                var separator = new BoxView
                {
                    StyleId = "box_view",
                    HeightRequest = 1,
                    Color = Color.FromHex("#E8E8E8")
                };
                container.Children.Add(separator);

                cell.View = container;
                return cell;
            }

            /// <summary>
            /// Page resources take precedence: if both the page and the application define the key,
            /// the page's value is used. Returns null when neither has it, which leaves the label's
            /// default font. A non-string value would throw InvalidCastException at the cast.
            /// </summary>
            private string FindFont(string key)
            {
                object value;
                if (root != null && root.Resources != null && root.Resources.TryGetValue(key, out value))
                    return (string)value;
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                    return (string)value;
                return null;
            }
        }
    }
}
