/*
 * Runs the edit mode of the doctor profile page. GoToEdit loads the first locally stored profile
 * record into the edit controls and switches the view controls off and the edit controls on.
 * OnUpdateClicked checks the required fields, then SaveUpdateDoctorDetailsNew sends them as JSON
 * to the update endpoint. GotoCancel goes back to view mode. Unsaved form values are copied into
 * static ApiConstants fields before the photo viewer or place picker is opened, and are cleared
 * again on save, cancel or return to the master page. The page's Title marks which mode it is in,
 * and the back button handler reads it.
 */
using Plugin.CrossPlacePicker;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using System.ComponentModel;
using PCLStorage;
using System.Globalization;
using Loader = Xamarin.Forms.ControlTemplate;
using Plugin.Messaging;
using Plugin.Media.Abstractions;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Net.Http;
using Plugin.Media;
using Plugin.Connectivity;
using ZenbeNo.XAML;
using ZenbeNo.Utils;
using ZenbeNo.Resx;
using ImageCircle.Forms.Plugin.Abstractions;
using ZenbeNo.PCLUtils;
using ZenbeNo.Services.DataBase;
using ZenbeNo.Services.WebAPI;
using WebApiServices = ZenbeNo.Services.WebAPI.WebApiServices;
using DBServices = ZenbeNo.Services.DataBase.DBServices;

namespace ZenbeNo.XAML
{
    public partial class DoctorProfile : ContentPage, INotifyPropertyChanged
    {
        #region Public Methods adn Events

        public async void GoToEdit()
        {
            // Clears the view-mode toolbar so its items don't stay on screen while editing.
            ToolbarItems.Clear();

            //Edit Profile Visible set is true
            #region Profile Loader.
            string strTitletxts = AppResources.editprofile;
            // Uppercasing the title is guarded so that a culture failure still leaves a readable
            // title. OnBackButtonPressed compares the title against the uppercased form, so if
            // this fallback is used, back goes to GoToClose.
            try
            {
                Title = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToUpper(strTitletxts);
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                Title = strTitletxts;
            }
            // Shows the loading overlay before the database read below. It is switched off again
            // only at the end of the non-empty branch.
            actIndBackground.IsVisible = true;
            st_layer.IsVisible = true;
            ai_loader.IsVisible = true;
           
            ai_loader.IsEnabled = true;
            ai_loader.IsRunning = true;

            // Called without being awaited, before the profile record is fetched.
            GetSpecializationMasters();
            st_viewdetails.IsVisible = false;
            st_editdetails.IsVisible = true;
            clab_aboutme.IsVisible = false;
            cent_eaboutme.IsVisible = true;
            cent_eaboutme.IsEnabled = true;
            btn_cancel.IsVisible = true;
            btn_cancel.IsEnabled = true;
            btn_close.IsVisible = false;
            btn_edit.IsVisible = false;
            btn_update.IsVisible = true;
            imv_profile.IsVisible = false;
            imv_editprofile.IsVisible = true;
            #endregion
            // Only the first record is used. With no stored record the edit form stays empty and
            // the overlay switched on above stays visible.
            ProfileDetails = await DBServices.DoctorinfoDBServices.GetDoctorProfileDetails();
            if (ProfileDetails.Count > 0)
            {
                cent_efirstname.Text = ProfileDetails[0].DocFirstName;
                cent_elastname.Text = ProfileDetails[0].DocLastName;
                cent_eregnumber.Text = ProfileDetails[0].GovtRegNo;
                cent_specialization.Text = ProfileDetails[0].SpecializationText;
                SpecializationID = ProfileDetails[0].SpecializationID;
                SpecializationName = ProfileDetails[0].SpecilizationName;
                cpic_special.Title = ProfileDetails[0].SpecilizationName;
                // The free-text specialization entry is shown only when the stored specialization
                // name is exactly "Others". For any other name it is hidden and disabled.
                if(cpic_special.Title == "Others")
                {
                    cent_specialization.IsVisible = true;
                    cent_specialization.IsEnabled = true;
                }else
                {
                    cent_specialization.IsVisible = false;
                    cent_specialization.IsEnabled = false;
                }
                if (ProfileDetails[0].Privacy == "All")
                {
                    IsPrivacy = ProfileDetails[0].Privacy.ToString();
                }
                else
                {
                    IsPrivacy = ProfileDetails[0].Privacy.ToString();
                }
                cent_eaboutme.Text = ProfileDetails[0].DoctorDescription;
                if (cent_eaboutme.Text != null && cent_eaboutme.Text != "")
                {
                    
                        cent_eaboutme.Text = cent_eaboutme.Text;
                   
                }

                cent_efaceurlname.Text = ProfileDetails[0].FacebookUrl;
                cent_etwiurlname.Text = ProfileDetails[0].TwitterUrl;
                cent_eliinurlname.Text = ProfileDetails[0].LinkedinUrl;
                clab_elocaname.Text = ProfileDetails[0].Location;
                GooglePlaceId = ProfileDetails[0].GooglePlaceID;
                // Coordinates are kept as strings and are sent back in that form when the profile
                // is saved.
                Result_Longitude = ProfileDetails[0].Longitude.ToString();
                Result_Latitude = ProfileDetails[0].Lattitude.ToString();

                ApiConstants.IsEditProfile = true;
                // The local photo path is applied only on Android and iOS, and only when it is
                // non-empty.
                if (ProfileDetails[0].LocalFilePath != null && ProfileDetails[0].LocalFilePath != "")
                    if ((Device.RuntimePlatform == "Android") || (Device.RuntimePlatform == "iOS"))
                    {
                        imv_editprofile.Source = ProfileDetails[0].LocalFilePath;
                    }
                // Removes the earlier tap handlers first, so that calling GoToEdit again doesn't
                // stack a second handler on the image.
                imv_editprofile.GestureRecognizers.Clear();
                // An empty PhotoPath means there is no server photo, so a tap starts
                // AddPhotoscamgal. A null PhotoPath doesn't equal "" and takes the viewer branch
                // below.
                if (ProfileDetails[0].PhotoPath == "")
                {
                    ApiConstants.IsEditProfile = true;
                    if ((Device.RuntimePlatform == "Android") || (Device.RuntimePlatform == "iOS"))
                    {
                        imv_editprofile.Source = ProfileDetails[0].LocalFilePath;
                    }
                    imv_editprofile.IsEnabled = true;
                    TapGestureRecognizer tblanktap = new TapGestureRecognizer();
                    tblanktap.Tapped += (s, e) =>
                    {

                        AddPhotoscamgal();
                    };
                    imv_editprofile.GestureRecognizers.Add(tblanktap);
                }
                else
                {
                    imv_editprofile.IsEnabled = true;
                    TapGestureRecognizer tap = new TapGestureRecognizer();
                    // Copies the current, unsaved edits into static ApiConstants fields, which
                    // outlive this page once it is popped. It then replaces the page with
                    // LargeImageView for the stored photo. Neither navigation call is awaited.
                    tap.Tapped += (s, e) =>
                    {
                        string strType = "Doctor";
                        ApiConstants.IsEditProfile = true;
                        ApiConstants.FirstName = cent_efirstname.Text;
                        ApiConstants.LastName = cent_elastname.Text;
                        ApiConstants.Description = cent_eaboutme.Text;
                        ApiConstants.DoctorRegNo = cent_eregnumber.Text;
                        ApiConstants.DSpecializationID = SpecializationID;
                        ApiConstants.DoctorLocation = clab_elocaname.Text;
                        ApiConstants.DSpecailizationName = SpecializationName;
                        ApiConstants.DSpecailizationText = cent_specialization.Text;
                        ApiConstants.DGooglePlaceID = GooglePlaceId;
                        ApiConstants.DLongitude = Result_Longitude;
                        ApiConstants.DLatitude = Result_Latitude;
                        Navigation.PopModalAsync();
                        Navigation.PushModalAsync(new NavigationPage(new LargeImageView(ProfileDetails[0].PhotoPath, ProfileDetails[0].DoctorID, strType)), false);

                    };
                    imv_editprofile.GestureRecognizers.Add(tap);
                }

                // The overlay is hidden only after the fields and the tap handler are set up.
                actIndBackground.IsVisible = false;
                st_layer.IsVisible = false;
                ai_loader.IsEnabled = false;
                ai_loader.IsVisible = false;
                ai_loader.IsRunning = false;
            }

        }

        /// <summary>
        /// Clears every edit value held in ApiConstants and resets DoctorProfileRefresh to 0. Then
        /// it pops this modal and pushes a new MasterPage. Each of the three DoctorDBRefresh
        /// branches runs the same pop and push.
        /// </summary>
        public void GotoMasterPage()
        {
            ApiConstants.IsEditProfile = false;
            ApiConstants.FirstName = "";
            ApiConstants.LastName = "";
            ApiConstants.Description = "";
            ApiConstants.DoctorRegNo = "";
            ApiConstants.DSpecializationID = 0;
            ApiConstants.DoctorLocation = "";
            ApiConstants.DSpecailizationName = "";
            ApiConstants.DSpecailizationText = "";
            ApiConstants.IsPrivacy = false;
            ApiConstants.DoctorProfileRefresh = 0;
            if (ApiConstants.DoctorDBRefresh == 4)
            {
                Navigation.PopModalAsync();
                Navigation.PushModalAsync(new MasterPage(), false);
            }
            else if (ApiConstants.DoctorDBRefresh == 6)
            {
                Navigation.PopModalAsync();
                Navigation.PushModalAsync(new MasterPage(), false);
            }
            else
            {

                Navigation.PopModalAsync();
                Navigation.PushModalAsync(new MasterPage(), false);
            }
        }
        /// <summary>
        /// Always returns true, so the platform never handles back itself. The action is posted to
        /// the main thread and picked by mode: the edit title leads to GotoCancel, and any other
        /// title leads to GoToClose.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(() =>
            {

                if (Title == System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToUpper(AppResources.editprofile))
                {
                    GotoCancel();
                }
                else
                {
                    GoToClose();
                }
            });
            return true;
        }

        /// <summary>
        /// Does nothing unless a doctor is logged in (LoginDoctorID &gt; 0). Any exception raised
        /// while building the payload, such as from a null text field reaching TrimEnd, lands in
        /// the outer catch. That catch shows the add-failed alert and hides the loader.
        /// </summary>
        public async void SaveUpdateDoctorDetailsNew()
        {
            try
            {
                string URI = ApiConstants.UpdateDoctorDetails;
                JObject json = new JObject();
                if (ApiConstants.LoginDoctorID > 0)
                {
                    // The social-connect list is always sent empty from here.
                    JarrSocialConnects = new JArray();
                    
                    // Leading and trailing spaces are trimmed in place, so the controls show the
                    // trimmed text as well. For example, " Smith " becomes "Smith".
                    if (cent_elastname.Text != null && cent_elastname.Text != "")
                    {
                        cent_elastname.Text = cent_elastname.Text.Trim(' ').ToString();
                    }
                    if (cent_eaboutme.Text != null && cent_eaboutme.Text != "")
                    {
                        cent_eaboutme.Text = cent_eaboutme.Text.Trim(' ').ToString();
                    }
                    if (clab_elocaname.Text != null && clab_elocaname.Text != "")
                    {
                        clab_elocaname.Text = clab_elocaname.Text.Trim(' ').ToString();
                    }
                    if (cent_specialization.Text != null && cent_specialization.Text != "")
                    {
                        cent_specialization.Text = cent_specialization.Text.Trim(' ').ToString();
                    }
                    #region JS
                    // The payload keys, including the spellings "Lattitude" and
                    // "SpecilizationName", are sent exactly as written. SpecilizationName carries
                    // the free-text entry, not the picker name.
                    json = new JObject();
                    json.Add("DoctorID", ApiConstants.LoginDoctorID);
                    json.Add("DocFirstName", cent_efirstname.Text.TrimEnd(' '));
                    json.Add("DocLastName", cent_elastname.Text.TrimEnd(' '));
                    json.Add("Privacy", IsPrivacy);
                    json.Add("DoctorDetails", cent_eaboutme.Text.TrimEnd(' '));
                    json.Add("GooglePlaceID", GooglePlaceId.TrimEnd(' '));
                    json.Add("Location", clab_elocaname.Text.TrimEnd(' '));
                    json.Add("Lattitude", Result_Latitude);
                    json.Add("Longitude", Result_Longitude);
                    json.Add("FacebookUrl", cent_efaceurlname.Text.TrimEnd(' '));
                    json.Add("TwitterUrl", cent_etwiurlname.Text.TrimEnd(' '));
                    json.Add("LinkedinUrl", cent_eliinurlname.Text.TrimEnd(' '));
                    json.Add("GovtRegNo", cent_eregnumber.Text.TrimEnd(' '));
                    json.Add("SpecializationID", SpecializationID);
                    json.Add("SpecilizationName", cent_specialization.Text);
                    json.Add("objDoctorSocialNetworkConnectList", JarrSocialConnects);
                    #endregion
                    #region API Parsing
                    // Connectivity is checked only after the payload is built. When offline, the
                    // loader is reset and an alert is shown without calling the API.
                    if (CheckInternet.IsConnecttoNET())
                    {
                        try
                        {
                            actIndBackground.IsVisible = true;
                            st_layer.IsVisible = true;
                            ai_loader.IsRunning = true;
                            ai_loader.IsVisible = true;
                            ai_loader.IsEnabled = true;
                            // Edit and close are disabled while the request is in flight, so the
                            // page can't be left or re-edited until it completes.
                            btn_edit.IsEnabled = false;
                            btn_close.IsEnabled = false;
                            lbl_loatext.Text = AppResources.updatamsg;

                            Response = await WebApiServices.DoctorinfoApiServices.SaveDoctorDetails(json, URI);
                            if (Response.IsSuccessful)
                            {
                                // The profile is refreshed through MasterPageDetail before any
                                // local fields are cleared.
                                await MasterPageDetail.GetDoctorProfile();


                                actIndBackground.IsVisible = false;
                                st_layer.IsVisible = false;
                                ai_loader.IsRunning = false;
                                ai_loader.IsVisible = false;
                                ai_loader.IsEnabled = false;
                                btn_close.IsEnabled = true;
                                btn_edit.IsEnabled = true;
                                // Clears every edit field and the ApiConstants edit values, so the
                                // next edit session starts from the stored record and not from
                                // stale input.
                                cent_efirstname.Text = "";
                                cent_eregnumber.Text = "";
                                cent_elastname.Text = "";
                                cent_eliinurlname.Text = "";
                                cent_etwiurlname.Text = "";
                                cent_efaceurlname.Text = "";
                                SpecializationID = 0;
                                SpecializationName = "";
                                cpic_special.Title = SpecializationName;
                                cent_specialization.Text = "";
                                cent_eaboutme.Text = "";
                                clab_elocaname.Text = "";
                                GooglePlaceId = "";
                                Result_Longitude = "";
                                Result_Latitude = "";
                                st_viewdetails.IsVisible = true;
                                st_editdetails.IsVisible = false;
                                clab_aboutme.IsVisible = true;
                                cent_eaboutme.IsVisible = false;
                                ApiConstants.IsEditProfile = false;
                                ApiConstants.FirstName = "";
                                ApiConstants.LastName = "";
                                ApiConstants.Description = "";
                                ApiConstants.DoctorRegNo = "";
                                ApiConstants.DSpecializationID = 0;
                                ApiConstants.DoctorLocation = "";
                                ApiConstants.DSpecailizationName = "";
                                ApiConstants.DSpecailizationText = "";
                                ApiConstants.IsPrivacy = false;
                                GoToProfile();

                            }
                            else
                            {
                                actIndBackground.IsVisible = false;
                                st_layer.IsVisible = false;
                                ai_loader.IsRunning = false;
                                ai_loader.IsVisible = false;
                                ai_loader.IsEnabled = false;
                                btn_close.IsEnabled = true;
                                btn_edit.IsEnabled = true;
                                // On a failed response the form keeps its values, so the user can
                                // correct them and submit again.
                                await DisplayAlert(AppResources.failed, Response.ErrorMessage.ToString(), AppResources.ok);
                            }
                        }
                        catch (Exception ex)
                        {
                            // An exception from the request re-enables the buttons and hides the
                            // loader, but shows no alert.
                            ex.Message.ToString();
                            actIndBackground.IsVisible = false;
                            st_layer.IsVisible = false;
                            ai_loader.IsRunning = false;
                            ai_loader.IsVisible = false;
                            ai_loader.IsEnabled = false;
                            btn_close.IsEnabled = true;
                            btn_edit.IsEnabled = true;
                        }


                    }
                    else
                    {
                        actIndBackground.IsVisible = false;
                        st_layer.IsVisible = false;
                        ai_loader.IsRunning = false;
                        ai_loader.IsVisible = false;
                        ai_loader.IsEnabled = false;
                        btn_edit.IsEnabled = true;
                        btn_close.IsEnabled = true;
                        await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                await DisplayAlert(AppResources.error, AppResources.doctoraddfailalert, AppResources.ok);
                actIndBackground.IsVisible = false;
                st_layer.IsVisible = false;
                ai_loader.IsRunning = false;
                ai_loader.IsVisible = false;
                ai_loader.IsEnabled = false;
                btn_close.IsEnabled = true;
                btn_edit.IsEnabled = true;
            }

        }

        /// <summary>
        /// The success alert is not awaited, so the page is popped while the alert is being shown.
        /// DoctorProfileRefresh is set to 7 before the new DoctorProfile is built, so the value is
        /// already in place while that page is created.
        /// </summary>
        public void GoToProfile()
        {
            DisplayAlert(AppResources.success, AppResources.prflupdtsucsalert, AppResources.ok);
            Navigation.PopModalAsync();
            ApiConstants.DoctorProfileRefresh = 7;
            Navigation.PushModalAsync(new NavigationPage(new DoctorProfile()), false);

        }

        /// <summary>
        /// Sets IsEditProfile to true and swaps this modal for a new DoctorProfile page.
        /// </summary>
        public void GoToDocProfile()
        {
            ApiConstants.IsEditProfile = true;
            Navigation.PopModalAsync();
            Navigation.PushModalAsync(new NavigationPage(new DoctorProfile()), false);
        }

        void OnEditClicked(object sender, EventArgs e)
        {
            GoToEdit();
        }

        #region Google LOcation

        /// <summary>
        /// The location label is disabled for the whole call and re-enabled on every path,
        /// including errors. The returned value stays false on every path.
        /// </summary>
        public async Task<bool> GetGeoLocation()
        {
            clab_elocaname.IsEnabled = false;
            bool result = false;

            try
            {
                // Saves the current form into ApiConstants before the picker and popup take over
                // the screen, so unsaved edits are kept in static state.
                ApiConstants.FirstName = cent_efirstname.Text;
                ApiConstants.LastName = cent_elastname.Text;
                ApiConstants.Description = cent_eaboutme.Text;
                ApiConstants.DoctorRegNo = cent_eregnumber.Text;
                ApiConstants.DoctorLocation = clab_elocaname.Text;
                ApiConstants.DSpecializationID = SpecializationID;
                ApiConstants.DSpecailizationName = cpic_special.Title;
                ApiConstants.DSpecailizationText = cent_specialization.Text;
                ApiConstants.DGooglePlaceID = GooglePlaceId;
                ApiConstants.DLatitude = Result_Latitude;
                ApiConstants.DLongitude = Result_Longitude;

                if (CheckInternet.IsConnecttoNET())
                {
                    // Opens the place picker with no bounds. A null result means the user backed
                    // out, and the location is left as it was.
                    var section = await CrossPlacePicker.Current.Display(null);

                    if (section != null)
                    {
                        clab_elocaname.IsEnabled = true;

                        // Name and address are joined with no separator. For example, "Clinic" and
                        // "Main St" become "ClinicMain St". Page code "DPF" tells LocationPopup
                        // which page opened it.
                        string Doctorlocationname = section.Name + section.Address;
                        string strpage = "DPF";

                        await Navigation.PushModalAsync(new NavigationPage(new LocationPopup(Doctorlocationname,strpage)), false);
                        // Set once the popup has been pushed, not when it is closed.
                        IsEditLocation = true;
                    }
                    else
                    {

                        clab_elocaname.IsEnabled = true;
                    }
                }
                else
                {
                    clab_elocaname.IsEnabled = true;
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                clab_elocaname.IsEnabled = true;
                await DisplayAlert(AppResources.error, ex.Message.ToString(), AppResources.ok);
            }

            return result;
        }
        #endregion
        /// <summary>
        /// Null text in the reg number, names, specialization and location fields is first replaced
        /// with "", so the TrimEnd checks below can't throw. The about-me field is not normalised
        /// and checks for null itself.
        /// </summary>
        async void OnUpdateClicked(object sender, EventArgs e)
        {
            if (cent_eregnumber.Text == null || cent_eregnumber.Text == "")
            {
                cent_eregnumber.Text = "";
            }
            if (cent_efirstname.Text == null || cent_efirstname.Text == "")
            {
                cent_efirstname.Text = "";
            }
            if (cent_elastname.Text == null || cent_elastname.Text == "")
            {
                cent_elastname.Text = "";
            }
            if (cent_specialization.Text == null || cent_specialization.Text == "")
            {
                cent_specialization.Text = "";
            }
            if (clab_elocaname.Text == null || clab_elocaname.Text == "")
            {
                clab_elocaname.Text = "";
            }
            // Required fields are checked in order: first name, last name, description, location,
            // the free-text specialization when "Others" is chosen, then the government
            // registration number. The first gap shows its alert and stops. For example, a first
            // name of "   " trims to "" and gives the first-name alert.
            if (cent_efirstname.Text.TrimEnd(' ') != "" && cent_efirstname.Text != null)
            {
                if (cent_elastname.Text.TrimEnd(' ') != "" && cent_elastname.Text != null)
                {
                    if (cent_eaboutme.Text != null && cent_eaboutme.Text.TrimEnd(' ') != "")
                    {
                        if (clab_elocaname.Text != null && clab_elocaname.Text.TrimEnd(' ') != "")
                        {
                            // This checks SpecializationName, not the picker title. With "Others",
                            // the free-text entry must be non-empty before the registration number
                            // is checked.
                            if (SpecializationName == "Others")
                            {
                                if (cent_specialization.Text != null && cent_specialization.Text != "")
                                {

                                    if (cent_eregnumber.Text != null && cent_eregnumber.Text != "" && cent_eregnumber.Text.Trim(' ').ToString() != "")
                                    {
                                        // Not awaited: this handler returns at once, and the save
                                        // shows its own loader and alerts.
                                        SaveUpdateDoctorDetailsNew();
                                    }
                                    else
                                    {

                                        await DisplayAlert(AppResources.alert, AppResources.plsentgovregnumalrt, AppResources.ok);
                                    }
                                }
                                else
                                {
                                    await DisplayAlert(AppResources.alert, AppResources.plssplcalert, AppResources.ok);
                                }
                            }
                            else
                            {
                                if (cent_eregnumber.Text != null && cent_eregnumber.Text != "" && cent_eregnumber.Text.Trim(' ').ToString() != "")
                                {
                                    SaveUpdateDoctorDetailsNew();
                                }
                                else
                                {

                                    await DisplayAlert(AppResources.alert, AppResources.plsentgovregnumalrt, AppResources.ok);
                                }
                            }

                        }
                        else
                        {
                            await DisplayAlert(AppResources.alert, AppResources.plslocationalert, AppResources.ok);

                        }
                    }
                    else
                    {
                        await DisplayAlert(AppResources.alert, AppResources.plsdescrpalert, AppResources.ok);
                    }
                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.plslastnamealert, AppResources.ok);
                }
            }
            else
            {
                await DisplayAlert(AppResources.alert, AppResources.plsfrstnamealert, AppResources.ok);
            }
        }

        /// <summary>
        /// DoctorsView runs first. The title is then set to the fixed uppercased text "My Profile",
        /// which doesn't match the edit title, so a later back press goes to GoToClose.
        /// </summary>
        public void GotoCancel()
        {
            DoctorsView();
            #region ProfileLoader

            
            string strTitletxt = "My Profile";
            // Close and cancel are disabled while the reset runs. Close is re-enabled and cancel
            // is hidden further down.
            btn_close.IsEnabled = false;
            btn_cancel.IsEnabled = false;
            try
            {
                Title = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToUpper(strTitletxt);
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                Title = strTitletxt;
            }
            #endregion
            clab_aboutme.HorizontalOptions = LayoutOptions.FillAndExpand;
            // Clears every edit field, the specialization and location values, and the
            // ApiConstants edit values, so nothing from this session is carried into the next
            // GoToEdit.
            cent_efirstname.Text = ""; cent_elastname.Text = ""; cent_eregnumber.Text = ""; cent_eliinurlname.Text = ""; cent_etwiurlname.Text = ""; cent_efaceurlname.Text = "";
            cent_specialization.Text = "";  SpecializationID = 0; SpecializationName = "";
            clab_elocaname.Text = ""; GooglePlaceId = ""; Result_Latitude = ""; Result_Longitude = "";
            cpic_special.Title = ""; cent_eaboutme.Text = "";
            clab_elocaname.Text = ""; btn_close.IsVisible = true; btn_close.IsEnabled = true;
            btn_cancel.IsVisible = false; btn_edit.IsVisible = true; btn_update.IsVisible = false;
            imv_profile.IsVisible = true; imv_editprofile.IsVisible = false;
            clab_aboutme.IsVisible = true; cent_eaboutme.IsVisible = false;
            ApiConstants.IsEditProfile = false; ApiConstants.FirstName = "";
            ApiConstants.LastName = ""; ApiConstants.Description = ""; ApiConstants.DoctorRegNo = ""; ApiConstants.DSpecializationID = 0; ApiConstants.DoctorLocation = ""; ApiConstants.DSpecailizationName = "";
            ApiConstants.DSpecailizationText = ""; ApiConstants.DGooglePlaceID = ""; ApiConstants.DLatitude = ""; ApiConstants.DLongitude = ""; ApiConstants.IsPrivacy = false;
            st_editdetails.IsVisible = false; st_viewdetails.IsVisible = true;
            // Runs after the view-mode controls are made visible again.
            BindProfileDetails();
        }


        /// <summary>
        /// Same reset as the back button uses in edit mode.
        /// </summary>
        void OnCancelClicked(object sender, EventArgs e)
        {
            GotoCancel();
        }

        /// <summary>
        /// Leaves through GoToClose, which the back button also uses outside edit mode.
        /// </summary>
        void OnCloseClicked(object sender, EventArgs e)
        {
            GoToClose();
        }

        #endregion

        #region GO TO DETAILS


        /// <summary>
        /// Opens the practice-place page in "View" mode with ID 0, on top of this page. The push is
        /// not awaited, so the catch only covers exceptions thrown before it returns, such as from
        /// the page constructor.
        /// </summary>
        void OnPracticeMoreClick(object sender, EventArgs e)
        {
            try
            {
                int WIntID = 0;
                string strPage = "View";
                Navigation.PushModalAsync(new NavigationPage(new AddPlaceofPracticeDetails(WIntID, strPage)), false);
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Opens the qualification page in "View" mode with ID 0. The same not-awaited push applies
        /// as for the practice page.
        /// </summary>
        void OnQualiMoreClicked(object sender, EventArgs e)
        {
            try
            {
                int WIntID = 0;
                string strPage = "View";
                Navigation.PushModalAsync(new NavigationPage(new AddQualificationDetails(WIntID, strPage)), false);
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Opens the specialization page in "View" mode with ID 0. The same not-awaited push
        /// applies as for the practice page.
        /// </summary>
        void OnSpeciMoreClicked(object sender, EventArgs e)
        {
            try
            {
                int WIntID = 0;
                string strPage = "View";
                Navigation.PushModalAsync(new NavigationPage(new AddSpecializationDetails(WIntID, strPage)), false);
               
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        #endregion
    }
}
