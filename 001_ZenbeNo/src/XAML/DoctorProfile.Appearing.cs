/*
 * Lets a doctor view and edit their profile and keeps it in step with the server. Each time the
 * page appears, OnAppearing reads flags in the shared ApiConstants to decide which sections to
 * reload from the local database, applies any location picked elsewhere, and starts any pending
 * photo capture. The Get…Details methods each read a stored refresh time and show local data
 * first. They then ask the web API only for changes since that time, write inserts and deletions
 * into the local tables, and redisplay the section. The Delete… helpers remove the rows the server
 * reports as deleted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Threading.Tasks;
using ZenbeNo.CustomRenders;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Utils;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    public partial class DoctorProfile : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Records whether the location label already has its tap handler, because OnAppearing runs
        /// on every appearance and would otherwise stack one more handler each time.
        /// </summary>
        private bool locationTapAdded;

        /// <summary>
        /// Runs on every appearance, and its order of steps matters. It applies a pending location
        /// first, then reloads sections, then handles photo capture. The shared ApiConstants flags
        /// it reads are reset here, so each request is acted on only once. An unrecognised
        /// DoctorProfileRefresh value, such as 0, reloads no section.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Called on every appearance before any branch, so the specialization master data is
            // requested even when no section reload is pending.
            GetSpecializationMasters();

            // A location chosen elsewhere is handed over through ApiConstants. Setting
            // IsEditLocation forces the edit branch below, and clearing LocNav stops the same
            // location from being applied again on the next appearance.
            if (ApiConstants.LocNav)
            {
                IsEditLocation = true;
                GooglePlaceId = ApiConstants.DGooglePlaceID;
                Result_Latitude = ApiConstants.DLatitude;
                Result_Longitude = ApiConstants.DLongitude;
                clab_elocaname.Text = ApiConstants.DoctorLocation;
                ApiConstants.LocNav = false;
            }
            // A new recognizer is built on each appearance, but it is attached only the first
            // time, which the flag below guards.
            var gesturerecog = new TapGestureRecognizer();

            gesturerecog.Tapped += async (s, e) =>
            {
                await GetGeoLocation();
            };
            if (!locationTapAdded)
            {
                clab_elocaname.GestureRecognizers.Add(gesturerecog);
                locationTapAdded = true;
            }
            // These buttons and icons are re-enabled on every appearance, whichever branch runs
            // next.
            btn_close.IsEnabled = true;
            btn_cancel.IsEnabled = true;
            clab_aboutme.HorizontalOptions = LayoutOptions.FillAndExpand;
            imv_addspec.IsEnabled = true;
            imv_addquali.IsEnabled = true;
            imv_addassi.IsEnabled = true;
            imv_addpractice.IsEnabled = true;
            imv_editsocial.IsEnabled = true;
            // The edit branch reloads the profile and specialization lists, then resets
            // IsEditLocation. A later appearance without a new location then takes the refresh
            // path instead.
            if (IsEditLocation)
            {
                string ResultData = "Edit Profile";
                try
                {
                    // Upper-cases the title with the current culture, so "Edit Profile" becomes
                    // "EDIT PROFILE". If that throws, the catch keeps the text unchanged.
                    this.Title = CultureInfo.CurrentCulture.TextInfo.ToUpper($"{ResultData}");
                }
                catch (Exception ex)
                {
                    Title = $"{ResultData}";
                    $"{ex.Message}".ToString();
                }

                // Clears the toolbar so no actions from the view mode remain while editing.
                ToolbarItems.Clear();

                GetSpecializationListFromDB();
                GetProfileDetailsFromDB();

                imv_addspec.IsEnabled = true;
                imv_addquali.IsEnabled = true;
                imv_addassi.IsEnabled = true;
                imv_addpractice.IsEnabled = true;
                imv_editsocial.IsEnabled = true;
                IsEditLocation = false;
                clab_elocaname.IsEnabled = true;
            }
            else
            {
                // Values 1 to 5 each show the loader and reload every section in a different
                // order, then hide it again. Each branch resets DoctorProfileRefresh to 0, so a
                // later appearance reloads nothing unless another page sets it again.
                if (ApiConstants.DoctorProfileRefresh == 1)
                {
                    actIndBackground.IsVisible = true;
                    st_layer.IsVisible = true;
                    ai_loader.IsEnabled = true;
                    ai_loader.IsVisible = true;
                    ai_loader.IsRunning = true;
                    imv_addspec.IsEnabled = true;
                    imv_addquali.IsEnabled = true;
                    imv_addassi.IsEnabled = true;
                    imv_addpractice.IsEnabled = true;
                    imv_editsocial.IsEnabled = true;
                    // IsEditProfile chooses between GetProfileDetailsFromDB and
                    // BindProfileDetails. The same choice is repeated in every branch from 1 to 6.
                    if (ApiConstants.IsEditProfile)
                    {
                        GetProfileDetailsFromDB();
                    }
                    else
                    {
                        BindProfileDetails();
                    }
                    GetSpecializationDetailsfromDB();
                    GetAssitantDetailsfromDB();
                    GetDoctorNetworkDetailsDb();
                    GetPlaceofPracticeDetailsfromDB();
                    GetQualificationDetailsfromDB();
                    ApiConstants.DoctorProfileRefresh = 0;
                    actIndBackground.IsVisible = false;
                    st_layer.IsVisible = false;
                    ai_loader.IsRunning = false;
                    ai_loader.IsEnabled = false;
                    ai_loader.IsVisible = false;
                }
                else if (ApiConstants.DoctorProfileRefresh == 2)
                {
                    actIndBackground.IsVisible = true;
                    st_layer.IsVisible = true;
                    ai_loader.IsVisible = true;
                    ai_loader.IsRunning = true;
                    ai_loader.IsEnabled = true;
                    if (ApiConstants.IsEditProfile)
                    {
                        GetProfileDetailsFromDB();
                    }
                    else
                    {
                        BindProfileDetails();
                    }
                    GetAssitantDetailsfromDB();
                    GetDoctorNetworkDetailsDb();
                    GetQualificationDetailsfromDB();
                    GetPlaceofPracticeDetailsfromDB();
                    GetSpecializationDetailsfromDB();
                    imv_addspec.IsEnabled = true;
                    imv_addquali.IsEnabled = true;
                    imv_addassi.IsEnabled = true;
                    imv_addpractice.IsEnabled = true;
                    imv_editsocial.IsEnabled = true;
                    ApiConstants.DoctorProfileRefresh = 0;
                    actIndBackground.IsVisible = false;
                    st_layer.IsVisible = false;
                    ai_loader.IsRunning = false;
                    ai_loader.IsEnabled = false;
                    ai_loader.IsVisible = false;
                }
                else if (ApiConstants.DoctorProfileRefresh == 3)
                {
                    actIndBackground.IsVisible = true;
                    st_layer.IsVisible = true;
                    ai_loader.IsEnabled = true;
                    ai_loader.IsVisible = true;
                    ai_loader.IsRunning = true;
                    if (ApiConstants.IsEditProfile)
                    {
                        GetProfileDetailsFromDB();
                    }
                    else
                    {
                        BindProfileDetails();
                    }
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
                    ApiConstants.DoctorProfileRefresh = 0;
                    actIndBackground.IsVisible = false;
                    st_layer.IsVisible = false;
                    ai_loader.IsRunning = false;
                    ai_loader.IsEnabled = false;
                    ai_loader.IsVisible = false;
                }
                else if (ApiConstants.DoctorProfileRefresh == 4)
                {
                    actIndBackground.IsVisible = true;
                    st_layer.IsVisible = true;
                    ai_loader.IsEnabled = true;
                    ai_loader.IsVisible = true;
                    ai_loader.IsRunning = true;
                    if (ApiConstants.IsEditProfile)
                    {
                        GetProfileDetailsFromDB();
                    }
                    else
                    {
                        BindProfileDetails();
                    }
                    GetSpecializationDetailsfromDB();
                    GetDoctorNetworkDetailsDb();
                    GetQualificationDetailsfromDB();
                    GetPlaceofPracticeDetailsfromDB();
                    GetAssitantDetailsfromDB();
                    imv_addspec.IsEnabled = true;
                    imv_addquali.IsEnabled = true;
                    imv_addassi.IsEnabled = true;
                    imv_addpractice.IsEnabled = true;
                    imv_editsocial.IsEnabled = true;
                    ApiConstants.DoctorProfileRefresh = 0;
                    actIndBackground.IsVisible = false;
                    st_layer.IsVisible = false;
                    ai_loader.IsRunning = false;
                    ai_loader.IsEnabled = false;
                    ai_loader.IsVisible = false;
                }
                else if (ApiConstants.DoctorProfileRefresh == 5)
                {
                    actIndBackground.IsVisible = true;
                    st_layer.IsVisible = true;
                    ai_loader.IsEnabled = true;
                    ai_loader.IsVisible = true;
                    ai_loader.IsRunning = true;
                    if (ApiConstants.IsEditProfile)
                    {
                        GetProfileDetailsFromDB();
                    }
                    else
                    {
                        BindProfileDetails();
                    }

                    GetSpecializationDetailsfromDB();
                    GetAssitantDetailsfromDB();
                    GetQualificationDetailsfromDB();
                    GetPlaceofPracticeDetailsfromDB();
                    GetDoctorNetworkDetailsDb();
                    imv_addspec.IsEnabled = true;
                    imv_addquali.IsEnabled = true;
                    imv_addassi.IsEnabled = true;
                    imv_addpractice.IsEnabled = true;
                    imv_editsocial.IsEnabled = true;
                    ApiConstants.DoctorProfileRefresh = 0;
                    actIndBackground.IsVisible = false;
                    ai_loader.IsRunning = false;
                    ai_loader.IsEnabled = false;
                    ai_loader.IsVisible = false;
                    st_layer.IsVisible = false;
                }
                else if (ApiConstants.DoctorProfileRefresh == 6)
                {
                    // Value 6 reloads the same sections as the others but never shows or hides the
                    // loader overlay.
                    if (ApiConstants.IsEditProfile)
                    {
                        GetProfileDetailsFromDB();
                    }
                    else
                    {
                        BindProfileDetails();
                    }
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
                    ApiConstants.DoctorProfileRefresh = 0;
                }
                else if (ApiConstants.DoctorProfileRefresh == 7)
                {
                    actIndBackground.IsVisible = true;
                    st_layer.IsVisible = true;
                    ai_loader.IsEnabled = true;
                    ai_loader.IsVisible = true;
                    ai_loader.IsRunning = true;
                    // Value 7 always calls BindProfileDetails and ignores IsEditProfile, unlike
                    // values 1 to 6.
                    BindProfileDetails();
                    GetSpecializationDetailsfromDB();
                    GetAssitantDetailsfromDB();
                    GetDoctorNetworkDetailsDb();
                    GetQualificationDetailsfromDB();
                    GetPlaceofPracticeDetailsfromDB();
                    
                    actIndBackground.IsVisible = false;
                    st_layer.IsVisible = false;
                    ai_loader.IsRunning = false;
                    ai_loader.IsEnabled = false;
                    ai_loader.IsVisible = false;
                    imv_addspec.IsEnabled = true;
                    imv_addquali.IsEnabled = true;
                    imv_addassi.IsEnabled = true;
                    imv_addpractice.IsEnabled = true;
                    imv_editsocial.IsEnabled = true;
                    ApiConstants.DoctorProfileRefresh = 0;
                }

            }

            // The flag is cleared before the await. If OnAppearing runs again while the camera is
            // open, it then does not start a second capture.
            if (ApiConstants.Take)
            {
                ApiConstants.Take = false;
                await TakePictureAsync();
            }

            // Cleared before awaiting for the same reason as Take, so a repeat appearance does not
            // open the picker twice.
            if (ApiConstants.Pick)
            {
                ApiConstants.Pick = false;
                await PickPictureAsync();
            }

            // On Android the captured image comes back through the shared ImageDetailList. Only
            // the first entry's bytes are used, so with two images only the first becomes the
            // profile photo.
            if (Device.RuntimePlatform == "Android")
            {
                if (ApiConstants.ImageDetailList.Count > 0)
                {
                    ProfileBytes = ApiConstants.ImageDetailList[0].Bytes;
                    // Replacing the list with an empty one means the same image is not applied
                    // again on the next appearance.
                    ApiConstants.ImageDetailList = new List<ImageDetails>();
                }
            }
        }

        /// <summary>
        /// Marks the doctor's profile row as updated by setting ProfileUpdate to 1. It returns true
        /// once the update is issued without a synchronous exception. The ExecuteAsync task is not
        /// awaited here, so a failure inside it does not change the result.
        /// </summary>
        public bool UpdateProfileUpdateStatus(int doctorid)
        {
            bool InsertStatus = false;
            try
            {
                App.Database.DBConnection().ExecuteAsync("update doctorprofiledetails set ProfileUpdate = ? where DoctorID = ?", 1, doctorid);
                InsertStatus = true;
            }
            catch (Exception ex)
            {
                $"{ex.Message}".ToString();
            }
            return InsertStatus;
        }


        /// <summary>
        /// Syncs places of practice and their days for the logged-in doctor. The return value is
        /// the result of the last insert that ran, so it is false when the server sent no rows, the
        /// device is offline, or any step threw. If the refresh lookup returns no rows, indexing
        /// [0] throws and the outer catch returns false.
        /// </summary>
        public async Task<bool> GetDoctorPracticeDetails()
        {
            bool InsertStatus = false;

            try
            {
                //for each function we need to get the lastrefreshdatetime for that function
                var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(135
                    );
                // Shows the locally stored places first, so the page has content before the
                // network call finishes or if it fails.
                GetPlaceofPracticeDetailsfromDB();

                var serviceURL = ApiConstants.GetDoctorPlaceOfPracticeDetails;
                var inputjson = new JObject();
                inputjson.Add("DoctorID", ApiConstants.LoginDoctorID);
                inputjson.Add("LanguageType", "English");
                // The server returns only changes made after this stored time, which is why the
                // time must be advanced after a successful sync below.
                inputjson.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);

                // When offline, the sync is skipped and an alert is shown instead. Local data
                // already shown stays on screen.
                if (CheckInternet.IsConnecttoNET())
                {
                    var objDoctorPracDetails = await ZenbeNo.Services.WebAPI.WebApiServices.DoctorinfoApiServices.GetDoctorDetailsAsyncAPI(inputjson, serviceURL);

                    // Work is done if any of the three lists has items, so a response carrying
                    // only deletions is still applied.
                    if (objDoctorPracDetails.objDoctorPlaceOfPracticeList.Count > 0 || objDoctorPracDetails.objDoctorPlaceOfPracticeDaysList.Count > 0 || objDoctorPracDetails.objPlaceofPracticeDeleteList.Count>0)
                    {
                        //UPDATE THE LASTREFRESH API WITH THE REFRESH TIME OF THE LIST RETURNED
                        ZenbeNo.Services.DataBase.Tables.lastrefreshapi objrefresh = new Services.DataBase.Tables.lastrefreshapi()
                        {
                            ID = ObjLastRefresh[0].ID,
                            ApiName = ObjLastRefresh[0].ApiName,
                        };
                        // The refresh time advances only when practice rows arrived, taken from
                        // the first row. A response with only days or deletions leaves it
                        // unchanged, so the next call asks for the same window again.
                        if (objDoctorPracDetails.objDoctorPlaceOfPracticeList.Count > 0)
                        {
                            objrefresh.RefreshDateTime = objDoctorPracDetails.objDoctorPlaceOfPracticeList[0].RefreshDateTime;
                            await LastRefreshDBServices.UpdateLastRefreshapi(objrefresh);
                        }

                        //INSERT THE DATA INTO THE TABLE
                        if (objDoctorPracDetails.objDoctorPlaceOfPracticeList.Count > 0)
                            InsertStatus = await ZenbeNo.Services.DataBase.DBServices.DoctorinfoDBServices.InsertDocPractDetailstoDB(objDoctorPracDetails.objDoctorPlaceOfPracticeList);

                        // This overwrites InsertStatus from the practice insert. When both lists
                        // are present, the days insert decides the result.
                        if (objDoctorPracDetails.objDoctorPlaceOfPracticeDaysList.Count > 0)
                            InsertStatus = await ZenbeNo.Services.DataBase.DBServices.DoctorinfoDBServices.InsertDocPractDaystoDB(objDoctorPracDetails.objDoctorPlaceOfPracticeDaysList);

                        // Deletion has its own try, so a failure there still lets the list below
                        // be redisplayed with whatever was written.
                        try
                        {
                            if (objDoctorPracDetails.objPlaceofPracticeDeleteList.Count > 0)
                            {
                                DeletePOPList(objDoctorPracDetails.objPlaceofPracticeDeleteList);
                            }
                        }
                        catch(Exception ex)
                        {
                            $"{ex.Message}".ToString();
                        }

                        // Redisplays from the database so inserts and deletions both show.
                        GetPlaceofPracticeDetailsfromDB();
                    }
                }
                else
                {
                        // Reached only when there is no connection. Errors from the API call
                        // itself go to the catch below without an alert.
                        await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                $"{ex.Message}".ToString();
            }
            return InsertStatus;
        }
         /// <summary>
         /// Removes each reported place of practice and its day rows, blocking on each statement in
         /// turn. An empty list returns false. If a later item throws, rows deleted before it stay
         /// deleted, and status stays true if any earlier item finished.
         /// </summary>
         public bool DeletePOPList(IList<ObjPlaceofPracticeDeleteList> poplist)
    {
            bool status = false;
        try
        {
            for(int i=0;i<poplist.Count;i++)
            {
                    // The practice row and its days share DocplaceOfPracticeId, so both tables are
                    // cleared by the same key.
                    App.Database.DBConnection().ExecuteAsync("delete from doctorplaceofpractice where DocplaceOfPracticeId = ?", poplist[i].DocplaceOfPracticeId).Wait();
                    App.Database.DBConnection().ExecuteAsync("delete from doctorplaceofpracticedays where DocplaceOfPracticeId = ?", poplist[i].DocplaceOfPracticeId).Wait();
                    status = true;
            }
        }
            catch(Exception ex)
            {
                $"{ex.Message}".ToString();
            }
            
            return status;
    }
        /// <summary>
        /// Syncs qualifications the same way as places of practice: local data first, then changes
        /// since the stored refresh time, then inserts, deletions and a redisplay. It returns the
        /// insert result, false when nothing was inserted or an error occurred.
        /// </summary>
        public async Task<bool> GetDoctorQualiDetails()
        {
            bool InsertStatus = false;

            try
            {
                //for each function we need to get the lastrefreshdatetime for that function
                var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(109);
                // Displays cached qualifications before the request, so the list is filled even if
                // the call fails.
                GetQualificationDetailsfromDB();

                var serviceURL = ApiConstants.GetDoctorQualification;
                var inputjson = new JObject();
                inputjson.Add("DoctorID", ApiConstants.LoginDoctorID);
                inputjson.Add("LanguageType", "English");
                inputjson.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);

                if (CheckInternet.IsConnecttoNET())
                {
                    var objDoctorDetails = await ZenbeNo.Services.WebAPI.WebApiServices.DoctorinfoApiServices.GetDoctorDetailsAsyncAPI(inputjson, serviceURL);

                    // A response with only deletions still counts as work to do.
                    if (objDoctorDetails.objDoctorQualificationList.Count > 0 || objDoctorDetails.objDocQualificationDeleteList.Count > 0)
                    {
                        //UPDATE THE LASTREFRESH API WITH THE REFRESH TIME OF THE LIST RETURNED
                        ZenbeNo.Services.DataBase.Tables.lastrefreshapi objrefresh = new Services.DataBase.Tables.lastrefreshapi()
                        {
                            ID = ObjLastRefresh[0].ID,
                            ApiName = ObjLastRefresh[0].ApiName,
                        };
                        // The refresh time moves forward only when qualification rows came back,
                        // using the first row's time. A deletion-only response leaves it as it
                        // was.
                        if (objDoctorDetails.objDoctorQualificationList.Count > 0)
                        {
                            objrefresh.RefreshDateTime = objDoctorDetails.objDoctorQualificationList[0].RefreshDateTime;
                            await LastRefreshDBServices.UpdateLastRefreshapi(objrefresh);
                        }

                        //INSERT THE DATA INTO THE TABLE
                        if (objDoctorDetails.objDoctorQualificationList.Count > 0)
                            InsertStatus = await ZenbeNo.Services.DataBase.DBServices.DoctorinfoDBServices.InsertDocQualiDetailstoDB(objDoctorDetails.objDoctorQualificationList);

                        // Deletion failures are caught here so the redisplay below still runs.
                        try
                        {
                            if (objDoctorDetails.objDocQualificationDeleteList.Count > 0)
                            {
                                await DeleteQualiList(objDoctorDetails.objDocQualificationDeleteList);
                            }
                        }

                        catch(Exception ex)
                        {
                            $"{ex .Message}".ToString();
                        }
                        // Reloads from the database to show both the new rows and the removals.
                        GetQualificationDetailsfromDB();
                    }
                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                $"{ex.Message}".ToString();
            }
            return InsertStatus;
        }
         /// <summary>
         /// Deletes each reported qualification by DoctorQualificationID, waiting on each
         /// statement. There is no await in the body, so the work is done before the task is
         /// returned. An empty list gives false, and so does any exception.
         /// </summary>
         public async Task<bool> DeleteQualiList(IList<ObjDocQualificationDeleteList> qualilist )
    {
            bool InsertStatus = false;
             
        try
        {
            for(int i=0;i<qualilist.Count;i++)
            {

                    App.Database.DBConnection().ExecuteAsync("delete from doctorqualificationdetails where DoctorQualificationID = ?", qualilist[i].DoctorQualificationID).Wait();
                    InsertStatus = true;
            }
        }


        catch(Exception ex)
        {
            $"{ex.Message}".ToString();
                // Unlike DeletePOPList, a failure resets the result to false even when earlier
                // rows were already deleted.
                InsertStatus = false;
        }
            return InsertStatus;
    }
        /// <summary>
        /// Syncs the doctor's social network links. It follows the same steps as the other syncs,
        /// but it handles no deletion list, so links removed on the server stay in the local table.
        /// It returns the insert result, false when offline, when nothing came back, or on error.
        /// </summary>
        public async Task<bool> GetDocSocialNetworkDetails()
        {
            bool InsertStatus = false;

            try
            {
                //for each function we need to get the lastrefreshdatetime for that function
                var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(132);
                // Shows stored links before the request so the section is not empty while waiting.
                GetDoctorNetworkDetailsDb();

                var serviceURL = ApiConstants.GetDoctorSocialNetworks;
                var inputjson = new JObject();
                inputjson.Add("DoctorID", ApiConstants.LoginDoctorID);
                inputjson.Add("LanguageType", "English");
                inputjson.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);

                if (CheckInternet.IsConnecttoNET())
                {
                    var objDoctorDetails = await ZenbeNo.Services.WebAPI.WebApiServices.DoctorinfoApiServices.GetDoctorDetailsAsyncAPI(inputjson, serviceURL);

                    // With no rows returned, neither the refresh time nor the table changes.
                    if (objDoctorDetails.objDoctorSocialConnectsList.Count > 0)
                    {
                        //UPDATE THE LASTREFRESH API WITH THE REFRESH TIME OF THE LIST RETURNED
                        ZenbeNo.Services.DataBase.Tables.lastrefreshapi objrefresh = new Services.DataBase.Tables.lastrefreshapi()
                        {
                            ID = ObjLastRefresh[0].ID,
                            ApiName = ObjLastRefresh[0].ApiName,
                            RefreshDateTime = objDoctorDetails.objDoctorSocialConnectsList[0].RefreshDateTime
                        };
                        // The first returned row's RefreshDateTime becomes the new starting point,
                        // so the next call asks only for changes after it.
                        await LastRefreshDBServices.UpdateLastRefreshapi(objrefresh);

                        //INSERT THE DATA INTO THE TABLE
                        if (objDoctorDetails.objDoctorSocialConnectsList.Count > 0)
                            InsertStatus = await ZenbeNo.Services.DataBase.DBServices.DoctorinfoDBServices.InsertDocSocconnDetailstoDB(objDoctorDetails.objDoctorSocialConnectsList);

                        // Redisplays from the database so the inserted links appear.
                        GetDoctorNetworkDetailsDb();
                    }
                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                $"{ex.Message}".ToString();
            }
            // False unless the insert ran and reported success.
            return InsertStatus;
        }
    }
}
