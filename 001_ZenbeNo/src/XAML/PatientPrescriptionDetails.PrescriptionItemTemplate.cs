/*
 * Builds, in code, two cell templates for the prescription details page and handles taps on image
 * cells. One template stacks a doctor name, a date and details text above a thin divider. The
 * other shows a tappable image, 60 units high, in a rotated container. A tap reads the image's
 * bound file path and passes it to the view model's ShowAltImage command. Both templates get fonts
 * from GetFontFamily, which checks page resources before application resources.
 */
using ZenbeNo.Class;
using ZenbeNo.CustomRenders;
using ZenbeNo.Helpers;
using Newtonsoft.Json;
using PCLStorage;
using Plugin.CrossPlacePicker.Abstractions;
using Plugin.Media.Abstractions;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientPrescriptionDetails : ContentPage, INotifyPropertyChanged
    {
        public PatientPrescriptionDetails()
        {
            InitializeComponent();
        }

        void OnFAIPreImageClick(object sender, EventArgs e)
        {
            // Assumes the sender is an Image whose first gesture recognizer is the tap recognizer
            // added in CreateImageItemTemplate; any other sender or recognizer order makes this
            // cast throw.
            TapGestureRecognizer gestureRecognizer = (TapGestureRecognizer)(((Image)sender).GestureRecognizers[0]);
            // The path comes from the CommandParameter binding to LocalFilePath, so it is the
            // tapped item's own file path.
            string sImagePath = (string)gestureRecognizer.CommandParameter;

            ((PatientPrescriptionDetailsViewModel)BindingContext).ShowAltImage.Execute(sImagePath);
        }

        DataTemplate CreatePrescriptionItemTemplate()
        {
            // The factory runs each time a new cell is needed, so every cell gets its own labels,
            // bindings and divider.
            return new DataTemplate(() =>
            {
                Label doctorNameLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#3F5E9B"),
                    FontFamily = GetFontFamily("Name"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0)
                };
                doctorNameLabel.SetBinding(Label.TextProperty, "DoctorFullName");

                Label dateLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#7A7A7A"),
                    FontFamily = GetFontFamily("Normal"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0)
                };
                dateLabel.SetBinding(Label.TextProperty, "DateFormat");

                Label detailsLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#7A7A7A"),
                    FontFamily = GetFontFamily("Normal"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0)
                };
                detailsLabel.SetBinding(Label.TextProperty, "Details");

                StackLayout rowLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Children = { doctorNameLabel, dateLabel, detailsLabel }
                };

                // A 1-unit-high BoxView is the grey divider line below each item's text.
                BoxView boxView = new BoxView
                {
                    StyleId = "box_view",
                    HeightRequest = 1,
                    Color = Color.FromHex("#E8E8E8")
                };

                // The 10-unit top padding spaces the items apart; with no bottom padding, the
                // divider sits at the bottom edge of the cell.
                StackLayout cellLayout = new StackLayout
                {
                    Padding = new Thickness(0, 10, 0, 0),
                    Children = { rowLayout, boxView }
                };

                return new ViewCell { View = cellLayout };
            });
        }

        DataTemplate CreateImageItemTemplate()
        {
            return new DataTemplate(() =>
            {
                Image image = new Image
                {
                    StyleId = "img",
                    Aspect = Aspect.Fill
                };
                image.SetBinding(Image.SourceProperty, "LocalFilePath");
                // Only width is proportional, so the bounds (0, 0, 1, 60) place the image at the
                // top-left corner. It fills the whole layout width and is 60 units high.
                AbsoluteLayout.SetLayoutBounds(image, new Rectangle(0, 0, 1, 60));
                AbsoluteLayout.SetLayoutFlags(image, AbsoluteLayoutFlags.WidthProportional);

                TapGestureRecognizer tapGesture = new TapGestureRecognizer();
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, "LocalFilePath");
                // The handler is attached once per created cell; OnFAIPreImageClick relies on this
                // recognizer being the image's first.
                tapGesture.Tapped += OnFAIPreImageClick;
                image.GestureRecognizers.Add(tapGesture);

                AbsoluteLayout imageLayout = new AbsoluteLayout
                {
                    HeightRequest = 60,
                    Children = { image }
                };

                // The wrapper rotates the image layout 90 degrees and adds a 5-unit right margin.
                ContentView contentView = new ContentView
                {
                    Rotation = 90,
                    BackgroundColor = Color.Transparent,
                    Margin = new Thickness(0, 0, 5, 0),
                    Content = imageLayout
                };

                return new ViewCell { View = contentView };
            });
        }

        /// <summary>
        /// Returns the string for key from page resources, falling back to application resources,
        /// or null when neither defines it; a non-string value makes the cast throw.
        /// </summary>
        string GetFontFamily(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return (string)value;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return (string)value;
            return null;
        }
    }
}
