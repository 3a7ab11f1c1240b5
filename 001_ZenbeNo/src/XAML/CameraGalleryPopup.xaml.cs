using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenbeNo.PCLUtils;

namespace ZenbeNo.XAML
{
    /// <summary>
    /// Method to opening the camera or opening the gallery to pic the image
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CameraGalleryPopup : ContentPage
    {
        public CameraGalleryPopup()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            /**************Click CameraGalleryPopup Page, tap recognizer to 
            * Open gallery and camera***********/
            var tapGestureRecognizer = new TapGestureRecognizer();

            tapGestureRecognizer.Tapped += (s, e) =>
            {

                FromGallery();

            };
            imv_gallery.GestureRecognizers.Add(tapGestureRecognizer);

            var tapGestureRecognizer1 = new TapGestureRecognizer();

            tapGestureRecognizer1.Tapped += (s, e) =>
            {

                TakePhoto();


            };
            imv_camera.GestureRecognizers.Add(tapGestureRecognizer1);
        }

        /// <summary>
        /// Method to take the photo from camera
        /// </summary>
        private async void TakePhoto()
        {
            ApiConstants.Take = true;

            await Navigation.PopModalAsync(false);

        }

        /// <summary>
        /// Method to get the photo from Gallery
        /// </summary>
        private async void FromGallery()
        {
            ApiConstants.Pick = true;

            await Navigation.PopModalAsync(false);
        }

        /// <summary>
        /// Method to close the Camera Gallery Popup
        /// </summary>
        void OnCloseCamClick(object sender, EventArgs e)
        {

            Navigation.PopModalAsync();
        }
    }
}
