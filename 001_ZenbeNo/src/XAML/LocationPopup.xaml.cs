/*
 * Runs a modal page where the user picks a location and passes the result to other pages through
 * static fields on ApiConstants. The constructor shows any given address and wires two taps: the
 * address label opens the place picker, and the cancel label closes the page. A pick stores the
 * place id, coordinates and label text. OK then builds the final location string, sets LocNav and
 * opens the page named by the static Nav.
 */
using ZenbeNo.PCLUtils;
using ZenbeNo.Utils;
using Plugin.CrossPlacePicker;
using Plugin.CrossPlacePicker.Abstractions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LocationPopup : ContentPage
    {
        /// <summary>
        /// These are static, so each successful pick overwrites them and the values outlast the
        /// page.
        /// </summary>
        public static string  Result_Latitude ="", Result_Longitude = "";
        public static string GooglePlaceId = "";
        public static string Nav = "";
        public LocationPopup(string Address,string nav)
        {
            InitializeComponent();
            // Nav is static and read later by btn_ok_Clicked: "DPF" and "POP" choose the next
            // page, and any other value saves the location but navigates nowhere.
            Nav = nav;
            NavigationPage.SetHasNavigationBar(this, false);
            // A null or empty address keeps the label text set in the XAML.
            if (Address != null && Address != "")
            {
                clab_locaname.Text = Address.ToString();
            }



            // Entry Connect to Google

            var locationTap = new TapGestureRecognizer();
            locationTap.Tapped += async (s, e) =>
            {
                await GetgeoLocation();

            };
            clab_locaname.GestureRecognizers.Add(locationTap);


            var lbl_Goback = new TapGestureRecognizer();
            lbl_Goback.Tapped += (s, e) =>
            {
                GoBack();
            };
            lbl_cancel.GestureRecognizers.Add(lbl_Goback);
        }

        private void GoBack()
        {
            Navigation.PopModalAsync();
        }

        private void btn_ok_Clicked(object sender, EventArgs e)
        {
            if (cent_addrnum.Text != null && cent_addrnum.Text != "")
            {
                // With "12" in the entry and "Main St" on the label, both fields become "12 \n
                // Main St".
                ApiConstants.FullLocation = ApiConstants.DoctorLocation = cent_addrnum.Text.ToString() + " \n " + clab_locaname.Text.ToString();
            }
            else
            {

                ApiConstants.FullLocation = ApiConstants.DoctorLocation = clab_locaname.Text.ToString();

            }
            ApiConstants.LocNav = true;

            // Navigating to corresponding page

              if(Nav== "DPF")
              { 
            // Neither call is awaited, so the pop and the push start back to back.
            Navigation.PopModalAsync();
            Navigation.PushModalAsync(new NavigationPage(new DoctorProfile()), false);
              }
            if (Nav == "POP")
            {
                int i = 0;
                string str = "";
                Navigation.PopModalAsync();
                Navigation.PushModalAsync(new NavigationPage(new AddPlaceofPracticeDetails(i, str)), false);

            }
        }
        // BackButton press override events
        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }


        // Import Location through Google API

        public async Task<bool> GetgeoLocation()
        {
            bool results = false;

            // When offline, no picker is shown and nothing changes.
            if (CheckInternet.IsConnecttoNET())
            {
               
                Places results1 = await CrossPlacePicker.Current.Display(); // with out bounding
                // A null result leaves the label and all stored values as they were.
                if (results1 != null)
                {
                    // Name and Address are joined with no separator.
                    clab_locaname.Text = results1.Name + results1.Address;
                    GooglePlaceId = results1.PlaceId; // Set google place id
                    Result_Latitude = results1.Coordinates.Latitude.ToString(); // Set Latitude for google center postion
                    Result_Longitude = results1.Coordinates.Longitude.ToString(); // Set Longitude for google center postion

                    ApiConstants.DGooglePlaceID = GooglePlaceId;
                    ApiConstants.DLatitude = Result_Latitude;
                    ApiConstants.DLongitude = Result_Longitude;


                    // Only DoctorLocation is updated here; FullLocation is set only when OK is
                    // pressed.
                    ApiConstants.DoctorLocation = clab_locaname.Text;
                }
            }
            return results;
        }

    }
}
