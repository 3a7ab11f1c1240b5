/*
 * Fills the doctor profile page, either from the local database or by awaiting the section
 * loaders, and switches the page between its view and edit layouts. GetProfileDetails is the entry
 * point. It takes the edit path when the shared ApiConstants.IsEditProfile flag is set. Otherwise
 * it loads once, when DoctorProfileRefresh is 0, choosing by the row's ProfileUpdate flag. Static
 * ApiConstants fields hold edited form values across the modal hop to the large image view and
 * back. GetSpecializationMasters shows the cached specialization picker, then pulls newer master
 * rows and rebuilds it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Globalization;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenbeNo.Resx;
using Plugin.Media.Abstractions;
using Plugin.Media;
using Plugin.Connectivity;
using ZenbeNo.PCLUtils;
using ZenbeNo.Utils;
using Newtonsoft.Json.Linq;
using ZenbeNo.Models;
using ZenbeNo.Services;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.CustomRenders;
using ZenbeNo.Services.WebAPI;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Services.DataBase.MasterTables;
using Plugin.CrossPlacePicker.Abstractions;

namespace ZenbeNo.XAML
{
    public partial class DoctorProfile : ContentPage, INotifyPropertyChanged
    {
        #region Methods

        #region RefreshMethod
        /// <summary>
        /// Shows the loading overlay (background, layer and spinner), runs the six section loads
        /// one after another in this order, then hides the overlay. Being async void, callers
        /// cannot await it or observe its exceptions.
        /// </summary>
        public async void GotoRefresh()
        {
            actIndBackground.IsVisible = true;
            st_layer.IsVisible = true;
            ai_loader.IsEnabled = true;
            ai_loader.IsRunning = true;
            ai_loader.IsVisible = true;

            await GetDoctorProfile();
            await GetDoctorSpeciDetails();
            await GetDoctorPracticeDetails();
            await GetDoctorQualiDetails();
            await GetDocSocialNetworkDetails();
            await GetDoctorAssitantDetails();

            actIndBackground.IsVisible = false;
            st_layer.IsVisible = false;
            ai_loader.IsEnabled = false;
            ai_loader.IsRunning = false;
            ai_loader.IsVisible = false;
        }

        #endregion

        #region GetProfileDetailsFromDB
        /// <summary>
        /// Switches the page into edit mode and fills the edit form. Name, registration,
        /// specialization, location and description come from ApiConstants, while the social URLs
        /// and photo come from the first stored profile row.
        /// </summary>
        public async void GetProfileDetailsFromDB()
        {
            try
            {
                // Each pair hides a view-mode control and shows its edit-mode counterpart, so the
                // layout changes before any data is read.
                st_viewdetails.IsVisible = false;
                st_editdetails.IsVisible = true;
                clab_aboutme.IsVisible = false;
                cent_eaboutme.IsVisible = true;
                btn_cancel.IsVisible = true;
                btn_close.IsVisible = false;
                btn_edit.IsVisible = false;
                btn_update.IsVisible = true;
                imv_profile.IsVisible = false;
                imv_editprofile.IsVisible = true;

                ProfileDetails = await DoctorinfoDBServices.GetDoctorProfileDetails();
                // With no stored profile rows the edit layout stays visible but none of the fields
                // or tap handlers are set.
                if (ProfileDetails.Count > 0)
                {
                    cent_efirstname.Text = ApiConstants.FirstName;
                    cent_elastname.Text = ApiConstants.LastName;
                    cent_eregnumber.Text = ApiConstants.DoctorRegNo;
                    // The free-text specialization entry is shown and enabled only when a
                    // non-empty text value exists; its Text is assigned either way below.
                    if (ApiConstants.DSpecailizationText != "" && ApiConstants.DSpecailizationText != null)
                    {

                        cent_specialization.IsVisible = true;
                        cent_specialization.IsEnabled = true;
                    }
                    else
                    {
                        cent_specialization.IsVisible = false;
                        cent_specialization.IsEnabled = false;
                    }
                    cent_specialization.Text = ApiConstants.DSpecailizationText;
                    cpic_special.Title = ApiConstants.DSpecailizationName;
                    clab_elocaname.Text = ApiConstants.DoctorLocation;
                    SpecializationID = ApiConstants.DSpecializationID;
                    SpecializationName = ApiConstants.DSpecailizationName;
                    GooglePlaceId = ApiConstants.DGooglePlaceID;
                    Result_Latitude = ApiConstants.DLatitude;
                    Result_Longitude = ApiConstants.DLongitude;
                    cent_eaboutme.Text = ApiConstants.Description;
                    cent_efaceurlname.Text = ProfileDetails[0].FacebookUrl;
                    cent_etwiurlname.Text = ProfileDetails[0].TwitterUrl;
                    cent_eliinurlname.Text = ProfileDetails[0].LinkedinUrl;

                    // A stored local image path is shown only on Android and iOS; on other
                    // platforms the edit image keeps its existing source.
                    if (ProfileDetails[0].LocalFilePath != null && ProfileDetails[0].LocalFilePath != "")
                    {
                        if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android || Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS)
                        {
                            imv_editprofile.Source = ProfileDetails[0].LocalFilePath;
                        }
                    }
                    // Clearing first stops repeated calls from stacking several tap handlers on
                    // the same image.
                    imv_editprofile.GestureRecognizers.Clear();
                    // With an empty PhotoPath, a tap opens the photo picker. Any other value,
                    // including null, takes the else branch and opens the large image view
                    // instead.
                    if (ProfileDetails[0].PhotoPath == "")
                    {
                        imv_editprofile.IsEnabled = true;
                        var tapGestureRecognizer = new TapGestureRecognizer();
                        tapGestureRecognizer.Tapped += (s, e) =>
                        {
                            AddPhotoscamgal();
                        };
                        imv_editprofile.GestureRecognizers.Add(tapGestureRecognizer);
                    }
                    else
                    {
                        imv_editprofile.IsEnabled = true;
                        var tapGestureRecognizer = new TapGestureRecognizer();
                        tapGestureRecognizer.Tapped += (s, e) =>
                        {
                            const string doctor = "Doctor";
                            // Copies the current form values into ApiConstants so that, when this
                            // page is shown again with IsEditProfile set, GetProfileDetailsFromDB
                            // refills the form with the unsaved edits instead of losing them.
                            ApiConstants.IsEditProfile = true;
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
                            // Neither navigation call is awaited, so closing this modal and
                            // pushing the large image view are only started here, not completed.
                            Navigation.PopModalAsync();
                            Navigation.PushModalAsync(new NavigationPage(new LargeImageView(ProfileDetails[0].PhotoPath, ProfileDetails[0].DoctorID, doctor)), false);
                        };
                        imv_editprofile.GestureRecognizers.Add(tapGestureRecognizer);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the method here and is discarded, leaving whatever layout and
                // fields were already set.
                ex.Message.ToString();
            }

        }
        #endregion

        #region GetSpecializationList
        /// <summary>
        /// Rebuilds the specialization picker and SpecializationMastersList from the local master
        /// table in the same order. Picker item i and list entry i therefore describe the same
        /// specialization, so a picker index can be mapped back to its ID.
        /// </summary>
        public async void GetSpecializationListFromDB()
        {
            List<specializationmasters> SpecializationMastersListResult = await MasterDBServices.GetSpecializationMastersDb();
            cpic_special.Items.Clear();
            // Iterating over a ToList copy lets items be removed from SpecializationMastersList
            // without changing the collection being enumerated; the net effect is emptying the
            // list.
            foreach (var item in SpecializationMastersList.ToList())
            {
                SpecializationMastersList.Remove(item);
            }
            foreach (specializationmasters user in SpecializationMastersListResult)
            {
                // The picker is enabled only when at least one master row exists; with an empty
                // table it keeps its previous enabled state.
                cpic_special.IsEnabled = true;
                MasterDataModel _objuserdata = new MasterDataModel();
                _objuserdata.ID = user.SpecilizationID;
                _objuserdata.Title = user.SpecilizationName;
                cpic_special.Items.Add(_objuserdata.Title);

                SpecializationMastersList.Add(_objuserdata);
            }
        }
        #endregion

        #region GetAllMasters
        public async void GetSpecializationMasters()
        {
            // Reads the stored last-refresh record; index 0 is used below without a count check,
            // so an empty result throws before the try block.
            List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(105);

            // Not awaited, so the cached specializations fill the picker while the network request
            // below is prepared and sent.
            GetSpecializationListFromDB();
            string SpecializationURI = ApiConstants.GetSpcializationMaster;


            var postData = new JObject();

            postData.Add("SpecilizationID", 0);
            postData.Add("LanguageType", "English");
            // The request carries the stored refresh time alongside a zero ID and the language.
            postData.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);
            if (CheckInternet.IsConnecttoNET())
            {
                var SpecializationMastersApi = await MasterApiServices.GetAllMasterDataStatic(postData, SpecializationURI);
                try
                {
                    // Only a non-empty response advances the stored refresh time, taken from the
                    // first returned item, and inserts the rows. The picker is then rebuilt from
                    // the database, so it reflects the merged table rather than just the response.
                    if (SpecializationMastersApi.objSpecializationMasterList.Count > 0)
                    {
                        await LastRefreshDBServices.UpdateLastRefreshapi(new lastrefreshapi()
                        {
                            ID = ObjLastRefresh[0].ID,
                            ApiName = ObjLastRefresh[0].ApiName,
                            RefreshDateTime = SpecializationMastersApi.objSpecializationMasterList[0].RefreshDateTime
                        });
                        await MasterDBServices.InsertSpecializationMasterAsync(SpecializationMastersApi.objSpecializationMasterList);
                        GetSpecializationListFromDB();
                    }
                }
                catch (Exception e)
                {
                    e.Message.ToString();
                }
            }
            else
            {
                // When offline, only this alert is shown; the picker keeps the cached list already
                // loaded above.
                await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
            }
        }

        #endregion

        #region GetProfileDetails
        /// <summary>
        /// Chooses how to fill the page: the edit layout when IsEditProfile is set, otherwise a
        /// view-mode load only when DoctorProfileRefresh is 0. Any other refresh value leaves the
        /// page untouched.
        /// </summary>
        public async void GetProfileDetails()
        {
            if (ApiConstants.IsEditProfile == true)
            {
                actIndBackground.IsVisible = true;
                st_layer.IsVisible = true;
                ai_loader.IsEnabled = true;
                ai_loader.IsVisible = true;
                ai_loader.IsRunning = true;
                clab_aboutme.HorizontalOptions = LayoutOptions.FillAndExpand;
                const string editProfile = "Edit Profile";
                try
                {
                    // Uppercases the title using the current culture, falling back to the
                    // unchanged text if that throws.
                    Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(editProfile);
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                    Title = editProfile;
                }
                // Toolbar items are removed in edit mode, so view-mode toolbar actions are not
                // available while editing.
                ToolbarItems.Clear();
                // GetProfileDetailsFromDB is async void, so control returns here at its first
                // await. The overlay below can therefore be hidden before the form has actually
                // been filled.
                GetProfileDetailsFromDB();

                GetSpecializationDetailsfromDB();
                GetAssitantDetailsfromDB();
                GetDoctorNetworkDetailsDb();
                GetQualificationDetailsfromDB();
                GetPlaceofPracticeDetailsfromDB();

                imv_addspec.IsEnabled = true;
                imv_addquali.IsEnabled = true;
                imv_addassi.IsEnabled = true;
                imv_addpractice.IsEnabled = true;
                imv_editsocial.IsEnabled = true;
                actIndBackground.IsVisible = false;
                st_layer.IsVisible = false;
                ai_loader.IsEnabled = false;
                ai_loader.IsVisible = false;
                ai_loader.IsRunning = false;
            }
            else
            {
                if (ApiConstants.DoctorProfileRefresh == 0)
                {
                    actIndBackground.IsVisible = true;
                    st_layer.IsVisible = true;
                    ai_loader.IsEnabled = true;
                    ai_loader.IsVisible = true;
                    ai_loader.IsRunning = true;
                    clab_aboutme.HorizontalOptions = LayoutOptions.FillAndExpand;
                    ProfileDetails = await DoctorinfoDBServices.GetDoctorProfileDetails();
                    if (ProfileDetails.Count > 0)
                    {
                        // A ProfileUpdate of 0 means the sections are loaded by awaiting each Get
                        // method in turn. UpdateProfileUpdateStatus is then called with the
                        // doctor's ID so that later visits take the else branch, which binds from
                        // the local tables.
                        if (ProfileDetails[0].ProfileUpdate == 0)
                        {
                            BindProfileDetails();
                            await GetDoctorSpeciDetails();
                            await GetDoctorPracticeDetails();
                            await GetDoctorQualiDetails();
                            await GetDocSocialNetworkDetails();
                            await GetDoctorAssitantDetails();
                            UpdateProfileUpdateStatus(ProfileDetails[0].DoctorID);
                            imv_addspec.IsEnabled = true;
                            imv_addquali.IsEnabled = true;
                            imv_addassi.IsEnabled = true;
                            imv_addpractice.IsEnabled = true;
                            imv_editsocial.IsEnabled = true;
                        }
                        else
                        {
                            clab_aboutme.HorizontalOptions = LayoutOptions.FillAndExpand;
                            BindProfileDetails();
                            GetSpecializationDetailsfromDB();
                            GetAssitantDetailsfromDB();
                            GetDoctorNetworkDetailsDb();
                            GetPlaceofPracticeDetailsfromDB();
                            GetQualificationDetailsfromDB();
                            imv_addspec.IsEnabled = true;
                            imv_addquali.IsEnabled = true;
                            imv_addassi.IsEnabled = true;
                            imv_addpractice.IsEnabled = true;
                            imv_editsocial.IsEnabled = true;
                        }
                    }
                    // The overlay is hidden whether or not any profile row was found.
                    actIndBackground.IsVisible = false;
                    st_layer.IsVisible = false;
                    ai_loader.IsEnabled = false;
                    ai_loader.IsVisible = false;
                    ai_loader.IsRunning = false;
                }
            }
        }
        #endregion

        #endregion
    }
}
