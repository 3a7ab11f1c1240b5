/*
 * Saves and reloads the logged-in doctor's social network links for this page, and handles what
 * happens when the page appears, when Back is pressed and when the page is closed. A save puts
 * JarrSocialConnects into a JSON request and posts it. On success it pulls the doctor profile and
 * the social network list back from the API into the local database, then closes the modal page.
 * Each fetch reads a last-refresh record from the local database and sends that record's
 * RefreshDateTime with the request. On a non-empty answer it writes the returned RefreshDateTime
 * back into the record before inserting the rows. The loading overlay (actIndview, st_layer,
 * ai_loader) is shown before each long step and hidden again, with the save button re-enabled, on
 * the success, failure, offline and exception paths.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Models;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using ZenbeNo.Utils;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZenbeNo.XAML
{
    public partial class AddSocialNetworkDetails : ContentPage
    {
        /// <summary>
        /// Runs as async void from OnSaveClicked, so its exceptions are caught here rather than by
        /// the caller. A failure outside the network block lands in the outer catch, which shows a
        /// generic update-failed alert and resets the overlay. Nothing at all happens when
        /// LoginDoctorID is zero or less.
        /// </summary>
        public async void SaveSocialNetworkDetails()
        {
            try
            {
                string APIURL = ZenbeNo.PCLUtils.ApiConstants.SaveDoctorSocialNetworksDetails;

                JObject JObj = new JObject();

                if (ZenbeNo.PCLUtils.ApiConstants.LoginDoctorID > 0)
                {
                    // A null entry text becomes an empty string, so later reads of this entry see
                    // "" instead of null. An entry that is already empty is simply given the same
                    // value again.
                    if (cent_fburl.Text == null || cent_fburl.Text == "")
                    {
                        cent_fburl.Text = "";                        
                    }
                  
                    if (cent_linkurl.Text == null || cent_linkurl.Text == "")
                    {
                        cent_linkurl.Text = "";                       
                    }
                  
                    if (cent_twiurl.Text == null || cent_twiurl.Text == "")
                    {
                        cent_twiurl.Text = "";                       
                    }     

                    // SaveSocialNetworks runs to completion before JarrSocialConnects is attached,
                    // so the array sent is the array as it stands after that call.
                    await SaveSocialNetworks();

                    JObj.Add("objDoctorSocialConnectsList", JarrSocialConnects);

                    // The connection is checked only after the request is built. When offline the
                    // request is never sent, and the user is asked to check the connection.
                    if (CheckInternet.IsConnecttoNET())
                    {
                        try
                        {
                            actIndview.IsVisible = true;
                            st_layer.IsVisible = true;
                            ai_loader.IsRunning = true;
                            ai_loader.IsVisible = true;
                            ai_loader.IsEnabled = true;
                            lbl_loatext.Text = AppResources.savedatamsg;

                            // The save button stays disabled while the request is in flight, and
                            // each branch below turns it back on.
                            btn_addnew.IsEnabled = false;
                                              
                            // Response is a page field, so the failure branch reads its
                            // ErrorMessage after this call returns.
                            Response = await DoctorinfoApiServices.SaveDoctorDetails(JObj,APIURL);

                            if (Response.IsSuccessful == true)
                            {
                                // On success the local profile tables are refreshed from the API
                                // first and the social-network tables second. Both are awaited
                                // before the overlay is hidden and the modal closes.
                                await GetDoctorProfile();
                                await GetDocSocialNetworkDetails();

                                actIndview.IsVisible = false;
                                st_layer.IsVisible = false;
                                ai_loader.IsRunning = false;
                                ai_loader.IsVisible = false;
                                ai_loader.IsEnabled = false;

                                btn_addnew.IsEnabled = true;
                                // Clearing IsNavigation makes a later OnAppearing take the
                                // add-title branch rather than the View or Edit branch.
                                IsNavigation = "";  

                                // The alert is awaited, so the modal closes only after the user
                                // dismisses it.
                                await DisplayAlert(AppResources.success, AppResources.socntkupdsucalert, AppResources.ok);
                                GotoDoctorPage();
                            }
                            else
                            {
                                actIndview.IsVisible = false;
                                st_layer.IsVisible = false;
                                ai_loader.IsRunning = false;
                                ai_loader.IsVisible = false;
                                ai_loader.IsEnabled = false;

                                btn_addnew.IsEnabled = true;

                                await DisplayAlert(AppResources.failed, Response.ErrorMessage.ToString(), AppResources.ok);
                            }
                        }
                        catch (Exception ex)
                        {
                            System.Diagnostics.Debug.WriteLine("Error " + ex.Message);
                            actIndview.IsVisible = false;
                            st_layer.IsVisible = false;
                            ai_loader.IsRunning = false;
                            ai_loader.IsVisible = false;
                            ai_loader.IsEnabled = false;

                            btn_addnew.IsEnabled = true;
                        }
                    }
                    else
                    {
                        actIndview.IsVisible = false;
                        st_layer.IsVisible = false;
                        ai_loader.IsRunning = false;
                        ai_loader.IsVisible = false;
                        ai_loader.IsEnabled = false;

                        btn_addnew.IsEnabled = true;

                        await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    }

                }

            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("Error " + ex.Message);
                await DisplayAlert(AppResources.error, AppResources.socntkupdfailalert, AppResources.ok);

                actIndview.IsVisible = false;
                st_layer.IsVisible = false;
                ai_loader.IsRunning = false;
                ai_loader.IsVisible = false;
                ai_loader.IsEnabled = false;

                btn_addnew.IsEnabled = true;
            }
        }

        /// <summary>
        /// Static, so it touches no page state. It reads the refresh record selected with id 158,
        /// then sends the doctor id, a fixed English language type and that record's
        /// RefreshDateTime. When the API succeeds with at least one profile, it copies the first
        /// profile's RefreshDateTime into the record and inserts all returned profiles together
        /// with a DoctorPhoto thumbnail folder. It returns the insert result. It returns false when
        /// offline, when the API reports failure, when no profiles come back, or when any step
        /// throws, including an empty refresh-record list where [0] throws.
        /// </summary>
        public static async Task<bool> GetDoctorProfile()
        {
            bool InsertStatus = false;
            try
            {             
                List<lastrefreshapi> ObjLastRefresh = new List<lastrefreshapi>();
                ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(158);

                string APIURL = ApiConstants.GetDoctorProfile;

                JObject JObj = new JObject();
                JObj.Add("DoctorID", ApiConstants.LoginDoctorID);
                JObj.Add("LanguageType", "English");
                JObj.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);

                if (CheckInternet.IsConnecttoNET())
                {                  
                    DoctorDetailsModel ObjDoctorDetails = await DoctorinfoApiServices.GetDoctorDetailsFromAPI(JObj, APIURL);
                   
                    if (ObjDoctorDetails.IsSuccessful == true)
                    {
                        if (ObjDoctorDetails.objDoctorProfileList.Count > 0)
                        {
                            // The folder is obtained first because the insert below takes it as an
                            // argument.
                            var Ifolder = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("DoctorPhoto");

                            // The record keeps its ID and ApiName and only takes the new
                            // RefreshDateTime. This update happens before the rows are inserted.
                            await LastRefreshDBServices.UpdateLastRefreshapi(new lastrefreshapi
                            {
                                ID = ObjLastRefresh[0].ID,
                                ApiName = ObjLastRefresh[0].ApiName,
                                RefreshDateTime = ObjDoctorDetails.objDoctorProfileList[0].RefreshDateTime
                            });
                            
                            InsertStatus = await DoctorinfoDBServices.InsertDoctorDetailstoDB(ObjDoctorDetails.objDoctorProfileList, Ifolder);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("Error " + ex.Message);
            }
            return InsertStatus;
        }

        /// <summary>
        /// Shows the loading overlay and re-enables lbl_cancel, which GoToBackPage disables. It
        /// then picks an upper-cased title from IsNavigation: "View", "Edit", or any other value
        /// for add. st_main fills the height in View mode and is centred otherwise. Finally it
        /// awaits the master-data refresh and hides the overlay.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            lbl_cancel.IsEnabled = true;
            btn_close.IsEnabled = true;

            actIndview.IsVisible = true;
            st_layer.IsVisible = true;
            ai_loader.IsEnabled = true;
            ai_loader.IsVisible = true;
            ai_loader.IsRunning = true;
            lbl_loatext.Text = AppResources.fetchdata;

            if (IsNavigation == "View")
            {
                st_main.VerticalOptions = LayoutOptions.FillAndExpand;

                string ptitle = AppResources.viewnetwork;

                try
                {
                    // Upper-cases the title using the current culture's casing rules. If that
                    // throws, the resource text is used unchanged.
                    this.Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(ptitle);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine("Error " + ex.Message);
                    this.Title = ptitle;
                }
            }
            else if (IsNavigation == "Edit")
            {
                st_main.VerticalOptions = LayoutOptions.CenterAndExpand;

                string ptitle = AppResources.editnetwork;

                try
                {
                    this.Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(ptitle);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine("Error " + ex.Message);
                    this.Title = ptitle;
                }
            }
            else
            {
                st_main.VerticalOptions = LayoutOptions.CenterAndExpand;

                string ptitle = AppResources.addnetwork;

                try
                {
                    this.Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(ptitle);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine("Error " + ex.Message);
                    this.Title = ptitle;
                }
            }

            // Awaited so that the overlay below is hidden only after the local and remote master
            // lookups have been started and the API step has finished.
            await GetSocialNetworkMasters();

            actIndview.IsVisible = false;
            ai_loader.IsEnabled = false;
            ai_loader.IsRunning = false;
            ai_loader.IsVisible = false;
            st_layer.IsVisible = false;
        }

        /// <summary>
        /// First loads the doctor's rows from the local database, so DoctorSocialNetwork holds
        /// local data even when offline or when the API returns nothing. It then asks the API for
        /// changes since the refresh record selected with id 132. A non-empty answer moves that
        /// record's RefreshDateTime to the first returned row's value, inserts the rows and reloads
        /// DoctorSocialNetwork from the database. When offline it shows an alert. It returns the
        /// insert result, or false on every other path, including exceptions.
        /// </summary>
        public async Task<bool> GetDocSocialNetworkDetails()
        {
            bool InsertStatus = false;
            try
            {               
                List<lastrefreshapi> ObjLastRefresh = new List<lastrefreshapi>();
                ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(132);

                DoctorSocialNetwork = await DoctorinfoDBServices.GetDocSociDetails(ApiConstants.LoginDoctorID);

                string APIURL = ApiConstants.GetDoctorSocialNetworks;

                JObject JObj = new JObject();
                JObj.Add("DoctorID", ApiConstants.LoginDoctorID);
                JObj.Add("LanguageType", "English");
                JObj.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);

                if (CheckInternet.IsConnecttoNET())
                {                   
                    objDoctorDetails = await DoctorinfoApiServices.GetDoctorDetailsAsyncAPI(JObj, APIURL);

                    if (objDoctorDetails.objDoctorSocialConnectsList.Count > 0)
                    {
                        await LastRefreshDBServices.UpdateLastRefreshapi(new lastrefreshapi
                        {
                            ID = ObjLastRefresh[0].ID,
                            ApiName = ObjLastRefresh[0].ApiName,
                            RefreshDateTime = objDoctorDetails.objDoctorSocialConnectsList[0].RefreshDateTime
                        });

                        if (objDoctorDetails.objDoctorSocialConnectsList.Count > 0)
                        {                           
                            InsertStatus = await DoctorinfoDBServices.InsertDocSocconnDetailstoDB(objDoctorDetails.objDoctorSocialConnectsList);
                            DoctorSocialNetwork = await DoctorinfoDBServices.GetDocSociDetails(ApiConstants.LoginDoctorID);
                        }
                    }
                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("Error " + ex.Message);
            }

            return InsertStatus;
        }

        /// <summary>
        /// Returning true stops the platform's default back navigation. GoToBackPage is queued on
        /// the main thread because it shows an alert and closes the modal, while this override has
        /// to return synchronously.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(() => {
                GoToBackPage();
            });
            return true;
        }

        /// <summary>
        /// Shared exit for a successful save and for confirmed back or cancel actions. It sets the
        /// shared ApiConstants.DoctorProfileRefresh value to 5, then closes this modal page.
        /// </summary>
        public void GotoDoctorPage()
        {
            ApiConstants.DoctorProfileRefresh = 5;
            Navigation.PopModalAsync();
        }

        void OnDeleteClicked(object sender, EventArgs e) {}

        /// <summary>
        /// Closes directly, without the unsaved-text confirmation and without setting
        /// DoctorProfileRefresh, unlike GotoDoctorPage.
        /// </summary>
        void OnCloseClicked(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }
    }
}
