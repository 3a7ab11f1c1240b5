/*
 * Drives a patient prescription page that fills two photo slots, Preimage and Postimage, from the
 * camera or the gallery, and builds the list cell templates for comments and image thumbnails.
 * Each capture handler waits for the media plugin, shows the slot and its edit button, animates
 * that slot's progress bar to full, then sets the image source from the captured file. Navigation
 * handlers write 1 or 2 under the PrescriptionPhotoFrom key in App.Current.Properties and pass the
 * same number to PatientDietViewPage. The constructor must run InitializeComponent before the
 * other setup calls, because they all touch controls that the XAML creates.
 */
using ZenbeNo.Helpers;
using ZenbeNo.TranslateLanguage;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using System.Threading.Tasks;
using System.Net.Http;
using System.Runtime.CompilerServices;
using ZenbeNo.Models;
using Plugin.Media;
using Plugin.Media.Abstractions;
using ZenbeNo.UserDialogs;
using Plugin.Connectivity;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientPrescriptionDetails : ContentPage
    {
        const string from = "ViewComments";

        string prescriptionToken = "";

        public PatientPrescriptionDetails()
        {
            // Controls named in XAML, such as lbl_header and Preimage, are only assigned here, so
            // each later call in this constructor depends on this one running first.
            InitializeComponent();
            ChangeLabelText();
            SetRefreshBack();
            // ClearPicture hides both slots and zeroes their progress bars, so the page opens with
            // only the camera and gallery buttons visible.
            ClearPicture(); StartCamerButtons();
        }

        void ChangeLabelText()
        {
            Title = AppResources.Title_PatientPrescription;
            lbl_header.Text = AppResources.Label_PatientPrescription;
        }


        #region List Templates

        /// <summary>
        /// Builds one comment row: three labels stacked vertically and bound by property name to
        /// DoctorFullName, DateOfPrescription and Details, followed by a grey divider. Because the
        /// bindings are strings, renaming a model property is not caught at compile time and leaves
        /// that label blank.
        /// </summary>
        DataTemplate CommentsItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var lbl_Name = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#3F5E9B"),
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0)
                };
                lbl_Name.SetBinding(Label.TextProperty, "DoctorFullName");
                // A dynamic resource is looked up by key in the resource dictionaries at run time,
                // and the label updates if the "Name" resource is later replaced.
                lbl_Name.SetDynamicResource(Label.FontFamilyProperty, "Name");

                var lbl_Date = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#7A7A7A"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0)
                };
                lbl_Date.SetBinding(Label.TextProperty, "DateOfPrescription");
                lbl_Date.SetDynamicResource(Label.FontFamilyProperty, "Normal");

                var lbl_Details = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#7A7A7A"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0)
                };
                lbl_Details.SetBinding(Label.TextProperty, "Details");
                lbl_Details.SetDynamicResource(Label.FontFamilyProperty, "Normal");

                var textStack = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(5, 0, 5, 0)
                };
                textStack.Children.Add(lbl_Name);
                textStack.Children.Add(lbl_Date);
                textStack.Children.Add(lbl_Details);

                // A 1-unit-high BoxView draws the separator line under each row.
                var box_view = new BoxView
                {
                    StyleId = "box_view",
                    HeightRequest = 1,
                    Color = Color.FromHex("#E8E8E8")
                };

                var rowStack = new StackLayout
                {
                    Padding = new Thickness(0, 10, 0, 0)
                };
                rowStack.Children.Add(textStack);
                rowStack.Children.Add(box_view);

                return new ViewCell { View = rowStack };
            });
        }

        /// <summary>
        /// The two image templates build identical cells and differ only in the tap handler
        /// attached to each image.
        /// </summary>
        DataTemplate PrescriptionImageTemplate()
        {
            return CreateImageTemplate(OnPrescImageClick);
        }

        DataTemplate PreImageTemplate()
        {
            return CreateImageTemplate(OnPreImageClick);
        }

        /// <summary>
        /// Each cell is an Image bound to LocalFilePath inside a 60-unit-high AbsoluteLayout,
        /// wrapped in a ContentView that is rotated 90 degrees.
        /// </summary>
        DataTemplate CreateImageTemplate(EventHandler onTapped)
        {
            return new DataTemplate(() =>
            {
                var img = new Image
                {
                    StyleId = "img",
                    Aspect = Aspect.Fill
                };
                img.SetBinding(Image.SourceProperty, "LocalFilePath");
                // With only WidthProportional set, the width 1 means the full layout width, while
                // x, y and the height of 60 stay in absolute units.
                AbsoluteLayout.SetLayoutBounds(img, new Rectangle(0, 0, 1, 60));
                AbsoluteLayout.SetLayoutFlags(img, AbsoluteLayoutFlags.WidthProportional);

                var tap = new TapGestureRecognizer();
                // The factory runs once per realised cell, so each image gets its own recognizer,
                // all calling the same handler.
                tap.Tapped += onTapped;
                img.GestureRecognizers.Add(tap);

                var layout = new AbsoluteLayout { HeightRequest = 60 };
                layout.Children.Add(img);

                var content = new ContentView
                {
                    Rotation = 90,
                    BackgroundColor = Color.Transparent,
                    Margin = new Thickness(0, 0, 5, 0),
                    Content = layout
                };

                return new ViewCell { View = content };
            });
        }

        #endregion


        #region Camera Upload Files

        /// <summary>
        /// Field initializers run before the constructor body, so these texts are already set when
        /// StartCamerButtons reads them.
        /// </summary>
        string Label_FromCamera = AppResources.Button_FromCamera;
        string Label_FromGallery = AppResources.Button_FromGallery;


        /// <summary>
        /// Camera capture for the Pre slot; it returns early when no camera is available or the
        /// user cancels, and it swallows any exception so that a failure leaves the page unchanged.
        /// </summary>
        private async void OnCameraClickButtonPre_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Initialize has to finish before the plugin's availability flags are read.
                await CrossMedia.Current.Initialize();

                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await DisplayAlert("No Camera", ":( No camera available.", "OK");
                    return;
                }
                // With PhotoSize.MaxWidthHeight, the saved photo's longer side is capped at 2000
                // pixels, and it is stored with JPEG quality 75.
                var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    Directory = "Sample",
                    SaveToAlbum = true,
                    CompressionQuality = 75,
                    CustomPhotoSize = 50,
                    PhotoSize = PhotoSize.MaxWidthHeight,
                    MaxWidthHeight = 2000,
                    DefaultCamera = CameraDevice.Rear
                });


                // TakePhotoAsync yields null when the user backs out of the camera, so nothing on
                // the page changes.
                if (file == null)
                {
                    return;
                }

                Preimage.IsVisible = true; btn_EditM.IsVisible = true;
                // Fills the progress bar in ten 10 ms steps, setting 0.1, 0.2 and so on up to 1.0,
                // which takes about 100 ms in total regardless of how large the file is.
                for (int i = 10; i <= 100;)
                {
                    await Task.Delay(10);
                    PreProgress.Progress = i / 100.0; i += 10;
                }
                // FromStream takes a factory, so file.GetStream is called whenever the image loads
                // its source, opening a fresh stream from the captured file each time.
                Preimage.Source = ImageSource.FromStream(() =>
                {
                    var stream = file.GetStream();
                    return stream;
                });
                await Task.Delay(10);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Same flow as the Pre camera handler, but it writes to Postimage, btn_EditP and
        /// PostProgress.
        /// </summary>
        private async void OnCameraClickButtonPost_Clicked(object sender, EventArgs e)
        {
            try
            {
                await CrossMedia.Current.Initialize();

                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await DisplayAlert("No Camera", ":( No camera available.", "OK");
                    return;
                }
                var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    Directory = "Sample",
                    SaveToAlbum = true,
                    CompressionQuality = 75,
                    CustomPhotoSize = 50,
                    PhotoSize = PhotoSize.MaxWidthHeight,
                    MaxWidthHeight = 2000,
                    DefaultCamera = CameraDevice.Rear
                });


                if (file == null)
                {
                    return;
                }

                Postimage.IsVisible = true; btn_EditP.IsVisible = true;
                for (int i = 10; i <= 100;)
                {
                    await Task.Delay(10);
                    PostProgress.Progress = i / 100.0; i += 10;
                }
                Postimage.Source = ImageSource.FromStream(() =>
                {
                    var stream = file.GetStream();
                    return stream;
                });
                await Task.Delay(10);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Gallery pick for the Pre slot; it performs no camera check, returns silently when
        /// picking is unsupported, and uses quality 20 rather than the camera's 75.
        /// </summary>
        private async void OnGalleryClickButtonPre_Clicked(object sender, EventArgs e)
        {
            try
            {
                await CrossMedia.Current.Initialize();

                if (!CrossMedia.Current.IsPickPhotoSupported)
                {
                    return;
                }
                var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions { CompressionQuality = 20 });

                if (file == null)
                {
                    return;
                }

                Preimage.IsVisible = true; btn_EditM.IsVisible = true;
                for (int i = 10; i <= 100;)
                {
                    await Task.Delay(10);
                    PreProgress.Progress = i / 100.0; i += 10;
                }
                Preimage.Source = ImageSource.FromStream(() =>
                {
                    var stream = file.GetStream();
                    return stream;
                });
                await Task.Delay(10);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Gallery counterpart for the Post slot, updating Postimage, btn_EditP and PostProgress.
        /// </summary>
        private async void OnGalleryClickButtonPost_Clicked(object sender, EventArgs e)
        {
            try
            {
                await CrossMedia.Current.Initialize();

                if (!CrossMedia.Current.IsPickPhotoSupported)
                {
                    return;
                }
                var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions { CompressionQuality = 20 });

                if (file == null)
                {
                    return;
                }

                Postimage.IsVisible = true; btn_EditP.IsVisible = true;
                for (int i = 10; i <= 100;)
                {
                    await Task.Delay(10);
                    PostProgress.Progress = i / 100.0; i += 10;
                }
                Postimage.Source = ImageSource.FromStream(() =>
                {
                    var stream = file.GetStream();
                    return stream;
                });
                await Task.Delay(10);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Both slots share the same camera and gallery captions, and each slot's edit button uses
        /// the Button_EditImage resource.
        /// </summary>
        void StartCamerButtons()
        {
            btn_CameraP.Text = Label_FromCamera;
            btn_GallaryP.Text = Label_FromGallery;
            btn_CameraM.Text = Label_FromCamera;
            btn_GallaryM.Text = Label_FromGallery;
            btn_EditM.Text = AppResources.Button_EditImage;
            btn_EditP.Text = AppResources.Button_EditImage;

        }


        /// <summary>
        /// Resets both slots to the hidden state and replaces any previous image with a stream
        /// source whose factory returns null.
        /// </summary>
        void ClearPicture()
        {
            Preimage.IsVisible = false; btn_EditM.IsVisible = false;
            Postimage.IsVisible = false; btn_EditP.IsVisible = false;

            PreProgress.Progress = 0;
            PostProgress.Progress = 0;
            Preimage.Source = ImageSource.FromStream(() =>
            {
                return null;
            });
            Postimage.Source = ImageSource.FromStream(() =>
            {
                return null;
            });
        }

        #endregion

        /// <summary>
        /// Records slot 1 under the PrescriptionPhotoFrom key in the app's Properties dictionary
        /// and also passes 1 to the new page before pushing it.
        /// </summary>
        async void OnPrePressed(object sender, EventArgs args)
        {
            App.Current.Properties[PrescriptionPhotoFrom] = 1;
            await Navigation.PushAsync(new PatientDietViewPage(1));
        }

        /// <summary>
        /// Same as OnPrePressed but for slot 2.
        /// </summary>
        async void OnPostPressed(object sender, EventArgs args)
        {
            App.Current.Properties[PrescriptionPhotoFrom] = 2;
            await Navigation.PushAsync(new PatientDietViewPage(2));
        }


        /// <summary>
        /// Attached to cells built by PrescriptionImageTemplate, it checks img_Pre rather than the
        /// tapped sender, and it navigates only when img_Pre has a source and its StyleId is not
        /// "img_Pre".
        /// </summary>
        async void OnPrescImageClick(object sender, System.EventArgs e)
        {
            if (img_Pre.Source != null && img_Pre.StyleId != "img_Pre")
            {
                App.Current.Properties[PrescriptionPhotoFrom] = 1;
                await Navigation.PushAsync(new PatientDietViewPage(1));
            }
        }

        /// <summary>
        /// Attached to cells built by PreImageTemplate, it applies the same test to img_Post and
        /// navigates with slot 2.
        /// </summary>
        async void OnPreImageClick(object sender, System.EventArgs e)
        {
            if (img_Post.Source != null && img_Post.StyleId != "img_Post")
            {
                App.Current.Properties[PrescriptionPhotoFrom] = 2;
                await Navigation.PushAsync(new PatientDietViewPage(2));
            }
        }
    }
}
