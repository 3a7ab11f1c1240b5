/*
 * Builds, in code, the cell templates for this page's lists: one cell for a report, one for an
 * image. The report cell stacks four labels bound to the row item's properties and draws a thin
 * divider line under them. The image cell shows a 60-unit-high image, bound to the item's file
 * path, that reacts to taps, all turned a quarter turn. Label fonts come from FindStaticResource,
 * which checks the page's resources before the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientReportDetails : ContentPage
    {
        public PatientReportDetails()
        {
            InitializeComponent();
        }

        private DataTemplate CreateReportTemplate()
        {
            // The factory runs once for each cell, so every row gets its own views, and each
            // binding resolves against that row's item.
            return new DataTemplate(() =>
            {
                var details = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Margin = new Thickness(5, 0, 5, 0),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // The labels appear top to bottom in the order they are added. Only the first uses
                // the accent color, which marks the report name as the heading.
                details.Children.Add(CreateReportLabel("UserDefinedReportName", Color.FromHex("#3F5E9B")));
                details.Children.Add(CreateReportLabel("DateOfReportFormat", Color.FromHex("#7A7A7A")));
                details.Children.Add(CreateReportLabel("DoctorFullName", Color.FromHex("#7A7A7A")));
                details.Children.Add(CreateReportLabel("DiagnosticUserDefinedName", Color.FromHex("#7A7A7A")));

                // With a height of 1, this box draws a horizontal divider below the details.
                var boxView = new BoxView
                {
                    StyleId = "box_view",
                    HeightRequest = 1,
                    Color = Color.FromHex("#E8E8E8")
                };

                // The top padding of 10 puts space between one row's divider and the next row's
                // text.
                var container = new StackLayout
                {
                    Padding = new Thickness(0, 10, 0, 0)
                };
                container.Children.Add(details);
                container.Children.Add(boxView);

                return new ViewCell { View = container };
            });
        }

        private Label CreateReportLabel(string bindingPath, Color textColor)
        {
            var label = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = textColor,
                FontFamily = FindStaticResource("Normal") as string,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0)
            };
            label.SetBinding(Label.TextProperty, bindingPath);
            return label;
        }

        private DataTemplate CreateImageTemplate()
        {
            return new DataTemplate(() =>
            {
                var image = new Image
                {
                    StyleId = "img",
                    Aspect = Aspect.Fill
                };
                image.SetBinding(Image.SourceProperty, "LocalFilePath");
                // Only width is flagged as proportional, so 1 means full width while 60 stays an
                // absolute height, matching the layout's HeightRequest.
                AbsoluteLayout.SetLayoutBounds(image, new Rectangle(0, 0, 1, 60));
                AbsoluteLayout.SetLayoutFlags(image, AbsoluteLayoutFlags.WidthProportional);

                var tapGesture = new TapGestureRecognizer();
                // A new recognizer is made for each cell, so a tap on any row's image raises
                // OnImageClick.
                tapGesture.Tapped += OnImageClick;
                image.GestureRecognizers.Add(tapGesture);

                var imageLayout = new AbsoluteLayout
                {
                    HeightRequest = 60
                };
                imageLayout.Children.Add(image);

                var content = new ContentView
                {
                    Rotation = 90,
                    BackgroundColor = Color.Transparent,
                    Margin = new Thickness(0, 0, 5, 0),
                    Content = imageLayout
                };

                return new ViewCell { View = content };
            });
        }

        private object FindStaticResource(string key)
        {
            object value;
            // Page resources are checked first, so a page key overrides an application key of the
            // same name. If neither has the key, the method returns null.
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }
    }
}
