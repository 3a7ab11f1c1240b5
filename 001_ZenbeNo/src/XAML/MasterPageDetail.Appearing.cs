/*
 * Refreshes the doctor's main page each time it appears and pulls the doctor profile from the web
 * API into the local database. OnAppearing loads the cached profile and the notifications, then
 * reads the shared one-shot flag ApiConstants.DoctorDBRefresh, set elsewhere. Each value from 1 to
 * 8 chooses which thread and patient lists to reload and which tab to highlight, then resets the
 * flag to 0. The tab choice is carried between visits by ApiConstants.IsFromInActiveTab for
 * threads and ApiConstants.IsFromPatInActTab for patients. GetDoctorProfile writes fetched profile
 * rows into the database and then reloads the static ProfileDetails list that the toolbar builders
 * read.
 */
using ZenbeNo.PCLUtils;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    public partial class MasterPageDetail : ContentPage
    {
        /// <summary>
        /// Runs on every appearance. The toolbar is drawn once from the cached profile, and most
        /// flag branches draw it again after their reloads. Any DoctorDBRefresh value outside 1 to
        /// 8, including 0, skips every branch and leaves the flag as it is, so a plain return to
        /// the page only reloads the profile and the notifications.
        /// </summary>
        protected override async void OnAppearing()
        {
            // The base call runs first so normal page-appearing handling happens before the awaits
            // below hand control back to the UI loop.
            base.OnAppearing();
            // ProfileDetails is loaded from the local database here, not from the API. Only its
            // first element is ever passed to the toolbar builders.
            ProfileDetails = await DoctorinfoDBServices.GetDoctorProfileDetails();
            // Notifications are awaited before the toolbar is drawn, so the toolbar is built only
            // after they have loaded.
            await GetNotifyListasync();
            // An empty profile list skips the toolbar. This guard protects the [0] index from
            // throwing on a fresh or empty database.
            if (ProfileDetails.Count > 0)
            {
                // Phones get the phone toolbar layout, and every other idiom (tablet, desktop and
                // so on) gets the tablet layout.
                if (Device.Idiom == TargetIdiom.Phone)
                {
                    PhoneToolbarV(ProfileDetails[0]);
                }
                else
                {
                    TabToolbarV(ProfileDetails[0]);
                }
            }
            // Case 1 only clears the search state and redraws the toolbar. It reloads no lists,
            // and it resets the thread tab to active for the next visit.
            if (ApiConstants.DoctorDBRefresh == 1)
            {
                // Hiding the search results and emptying the search box returns the page from
                // search mode, and the search icon is shown and enabled again. Every branch below
                // begins with these steps.
                lv_searchpatiList.IsVisible = false;
                ent_search.Text = "";
                imv_search.IsVisible = true;
                imv_search.IsEnabled = true;
                if (ProfileDetails.Count > 0)
                {
                    if (Device.Idiom == TargetIdiom.Phone)
                    {
                        PhoneToolbarV(ProfileDetails[0]);
                    }
                    else
                    {
                        TabToolbarV(ProfileDetails[0]);
                    }
                }
                // Clearing IsFromInActiveTab means the next branch that reads it opens the active
                // thread tab.
                ApiConstants.IsFromInActiveTab = false;
                // Resetting the flag makes it one-shot, so the next appearance does not repeat
                // this work unless other code sets it again.
                ApiConstants.DoctorDBRefresh = 0;
            }
            else if (ApiConstants.DoctorDBRefresh == 2)
            {
                ai_indicator.IsVisible = true;
                ai_indicator.IsRunning = true;
                ai_indicator.IsEnabled = true;
                lv_searchpatiList.IsVisible = false;
                ent_search.Text = "";
                imv_search.IsVisible = true;
                imv_search.IsEnabled = true;
                // When IsFromPatInActTab is false the active patient tab is restored. Its bar is
                // shown, and its button gets the 63,94,155 text colour while the other button gets
                // 122,122,122. The else branch mirrors this for the inactive tab.
                if (ApiConstants.IsFromPatInActTab == false)
                {
                    bv_active_arch.IsVisible = true;
                    bv_inactive_arch.IsVisible = false;
                    btn_inactive_arch.TextColor = Color.FromRgb(122, 122, 122);
                    btn_active_arch.TextColor = Color.FromRgb(63, 94, 155);
                    GetPatientListfromDB();
                    ApiConstants.IsFromPatInActTab = false;
                }
                else
                {
                    bv_inactive_arch.IsVisible = true;
                    bv_active_arch.IsVisible = false;
                    btn_inactive_arch.TextColor = Color.FromRgb(63, 94, 155);
                    btn_active_arch.TextColor = Color.FromRgb(122, 122, 122);
                    GetInActPatientListfromDB();
                    ApiConstants.IsFromPatInActTab = true;
                }
                if (ProfileDetails.Count > 0)
                {
                    if (Device.Idiom == TargetIdiom.Phone)
                    {
                        PhoneToolbarV(ProfileDetails[0]);
                    }
                    else
                    {
                        TabToolbarV(ProfileDetails[0]);
                    }
                }
                // Both arms clear DisNewMsg and reload the active thread list, so the value of
                // DisNewMsg does not change the result here.
                if (ApiConstants.DisNewMsg == 1)
                {
                    ApiConstants.DisNewMsg = 0;
                    GetThreadListfromDb();
                }
                else
                {
                    ApiConstants.DisNewMsg = 0;
                    GetThreadListfromDb();
                }
                ApiConstants.DoctorDBRefresh = 0;
                // Case 2 reloads only the active thread list, so the thread tab flag is reset to
                // active to match.
                ApiConstants.IsFromInActiveTab = false;
                // The indicator is switched off in the reverse order it was switched on: it stops
                // running, is disabled, and is hidden.
                ai_indicator.IsRunning = false;
                ai_indicator.IsEnabled = false;
                ai_indicator.IsVisible = false;
            }
            else if (ApiConstants.DoctorDBRefresh == 3)
            {
                lv_searchpatiList.IsVisible = false;
                ent_search.Text = "";
                imv_search.IsVisible = true;
                imv_search.IsEnabled = true;
                if (ApiConstants.PatientListRefresh != 0)
                {
                    // This case forces the active patient tab without reading or changing
                    // IsFromPatInActTab. The inactive list, the empty-list label and the check
                    // list are hidden so that only the active patient list remains.
                    bv_active_arch.IsVisible = true;
                    bv_inactive_arch.IsVisible = false;
                    btn_inactive_arch.TextColor = Color.FromRgb(122, 122, 122);
                    btn_active_arch.TextColor = Color.FromRgb(63, 94, 155);
                    lv_InActPatientList.IsVisible = false;
                    lbl_nopatients.IsVisible = false;
                    lv_checkpatList.IsVisible = false;
                    GetPatientListfromDB();
                    // The thread tab is restored from IsFromInActiveTab. The active arm sets only
                    // bar visibility and leaves the thread button colours as they were. The
                    // inactive arm also recolours the buttons.
                    if (ApiConstants.IsFromInActiveTab == false)
                    {
                        bv_active.IsVisible = true;
                        bv_inactive.IsVisible = false;
                        GetThreadListfromDb();
                        ApiConstants.IsFromInActiveTab = false;
                    }
                    else
                    {
                        bv_active.IsVisible = false;
                        bv_inactive.IsVisible = true;
                        btn_inactive.TextColor = Color.FromRgb(63, 94, 155);
                        btn_active.TextColor = Color.FromRgb(122, 122, 122);
                        GetThreadListfromDbInA();
                        ApiConstants.IsFromInActiveTab = true;
                    }
                    if (ProfileDetails.Count > 0)
                    {
                        if (Device.Idiom == TargetIdiom.Phone)
                        {
                            PhoneToolbarV(ProfileDetails[0]);
                        }
                        else
                        {
                            TabToolbarV(ProfileDetails[0]);
                        }
                    }
                }
                ApiConstants.DoctorDBRefresh = 0;
                // Clearing PatientListRefresh here, outside the inner if, makes a later case 3
                // with a zero PatientListRefresh a no-op apart from the search reset.
                ApiConstants.PatientListRefresh = 0;
            }
            else if (ApiConstants.DoctorDBRefresh == 4)
            {
                ai_indicator.IsVisible = true;
                ai_indicator.IsRunning = true;
                ai_indicator.IsEnabled = true;
                lv_searchpatiList.IsVisible = false;
                ent_search.Text = "";
                imv_search.IsVisible = true;
                imv_search.IsEnabled = true;
                // As in case 3, the active thread arm here does not recolour btn_active or
                // btn_inactive.
                if (ApiConstants.IsFromInActiveTab == false)
                {
                    bv_active.IsVisible = true;
                    bv_inactive.IsVisible = false;
                    GetThreadListfromDb();
                    ApiConstants.IsFromInActiveTab = false;
                }
                else
                {
                    bv_active.IsVisible = false;
                    bv_inactive.IsVisible = true;
                    btn_inactive.TextColor = Color.FromRgb(63, 94, 155);
                    btn_active.TextColor = Color.FromRgb(122, 122, 122);
                    GetThreadListfromDbInA();
                    ApiConstants.IsFromInActiveTab = true;
                }
                if (ApiConstants.IsFromPatInActTab == false)
                {
                    bv_active_arch.IsVisible = true;
                    bv_inactive_arch.IsVisible = false;
                    btn_inactive_arch.TextColor = Color.FromRgb(122, 122, 122);
                    btn_active_arch.TextColor = Color.FromRgb(63, 94, 155);
                    GetPatientListfromDB();
                    ApiConstants.IsFromPatInActTab = false;
                }
                else
                {
                    bv_active_arch.IsVisible = false;
                    bv_inactive_arch.IsVisible = true;
                    btn_inactive_arch.TextColor = Color.FromRgb(63, 94, 155);
                    btn_active_arch.TextColor = Color.FromRgb(122, 122, 122);
                    GetInActPatientListfromDB();
                    ApiConstants.IsFromPatInActTab = true;
                }
                // This is a second database read in the same appearance. The read at the top ran
                // before this case, so the toolbar is rebuilt from the newer data.
                ProfileDetails = await DoctorinfoDBServices.GetDoctorProfileDetails();
                if (ProfileDetails.Count > 0)
                {
                    if (Device.Idiom == TargetIdiom.Phone)
                    {
                        PhoneToolbarV(ProfileDetails[0]);
                    }
                    else
                    {
                        TabToolbarV(ProfileDetails[0]);
                    }
                }
                // Unlike cases 1 and 2, this case resets only DoctorDBRefresh and keeps both tab
                // flags. The tabs restored here are therefore restored again on the next flagged
                // visit.
                ApiConstants.DoctorDBRefresh = 0;
                ai_indicator.IsRunning = false;
                ai_indicator.IsEnabled = false;
                ai_indicator.IsVisible = false;
            }
            else if (ApiConstants.DoctorDBRefresh == 5)
            {
                ai_indicator.IsVisible = true;
                ai_indicator.IsRunning = true;
                ai_indicator.IsEnabled = true;
                lv_searchpatiList.IsVisible = false;
                ent_search.Text = "";
                imv_search.IsVisible = true;
                imv_search.IsEnabled = true;
                // The inactive patient list, the check list and the no-patients label are hidden
                // before the active list reloads, so stale rows from another patient view do not
                // stay on screen.
                lv_checkpatList.IsVisible = false;
                lv_InActPatientList.IsVisible = false;
                lbl_nopatients.IsVisible = false;
                bv_active_arch.IsVisible = true;
                bv_inactive_arch.IsVisible = false;
                btn_inactive_arch.TextColor = Color.FromRgb(122, 122, 122);
                btn_active_arch.TextColor = Color.FromRgb(63, 94, 155);
                GetPatientListfromDB();
                if (ApiConstants.IsFromInActiveTab == false)
                {
                    bv_active.IsVisible = true;
                    bv_inactive.IsVisible = false;
                    GetThreadListfromDb();
                    ApiConstants.IsFromInActiveTab = false;
                }
                else
                {
                    bv_active.IsVisible = false;
                    bv_inactive.IsVisible = true;
                    btn_inactive.TextColor = Color.FromRgb(63, 94, 155);
                    btn_active.TextColor = Color.FromRgb(122, 122, 122);
                    GetThreadListfromDbInA();
                    ApiConstants.IsFromInActiveTab = true;
                }
                ProfileDetails = await DoctorinfoDBServices.GetDoctorProfileDetails();
                if (ProfileDetails.Count > 0)
                {
                    if (Device.Idiom == TargetIdiom.Phone)
                    {
                        PhoneToolbarV(ProfileDetails[0]);
                    }
                    else
                    {
                        TabToolbarV(ProfileDetails[0]);
                    }
                }
                ApiConstants.DoctorDBRefresh = 0;
                ai_indicator.IsRunning = false;
                ai_indicator.IsEnabled = false;
                ai_indicator.IsVisible = false;
            }
            else if (ApiConstants.DoctorDBRefresh == 6)
            {
                lv_searchpatiList.IsVisible = false;
                ent_search.Text = "";
                imv_search.IsVisible = true;
                imv_search.IsEnabled = true;
                // Setting both the bar visibility and both button colours in each arm keeps the
                // thread tab header consistent with the list that is loaded.
                if (ApiConstants.IsFromInActiveTab == false)
                {
                    bv_active.IsVisible = true;
                    bv_inactive.IsVisible = false;
                    btn_active.TextColor = Color.FromRgb(63, 94, 155);
                    btn_inactive.TextColor = Color.FromRgb(122, 122, 122);
                    GetThreadListfromDb();
                    ApiConstants.IsFromInActiveTab = false;
                }
                else
                {
                    bv_active.IsVisible = false;
                    bv_inactive.IsVisible = true;
                    btn_inactive.TextColor = Color.FromRgb(63, 94, 155);
                    btn_active.TextColor = Color.FromRgb(122, 122, 122);
                    GetThreadListfromDbInA();
                    ApiConstants.IsFromInActiveTab = true;
                }
                if (ApiConstants.IsFromPatInActTab == false)
                {
                    bv_active_arch.IsVisible = true;
                    bv_inactive_arch.IsVisible = false;
                    btn_inactive_arch.TextColor = Color.FromRgb(122, 122, 122);
                    btn_active_arch.TextColor = Color.FromRgb(63, 94, 155);
                    GetPatientListfromDB();
                    ApiConstants.IsFromPatInActTab = false;
                }
                else
                {
                    bv_active_arch.IsVisible = false;
                    bv_inactive_arch.IsVisible = true;
                    btn_inactive_arch.TextColor = Color.FromRgb(63, 94, 155);
                    btn_active_arch.TextColor = Color.FromRgb(122, 122, 122);
                    GetInActPatientListfromDB();
                    ApiConstants.IsFromPatInActTab = true;
                }
                // The profile is read again after the list reloads so the toolbar reflects any
                // change saved before navigation back to this page.
                ProfileDetails = await DoctorinfoDBServices.GetDoctorProfileDetails();
                if (ProfileDetails.Count > 0)
                {
                    if (Device.Idiom == TargetIdiom.Phone)
                    {
                        PhoneToolbarV(ProfileDetails[0]);
                    }
                    else
                    {
                        TabToolbarV(ProfileDetails[0]);
                    }
                }
                ApiConstants.DoctorDBRefresh = 0;
                ai_indicator.IsRunning = false;
                ai_indicator.IsEnabled = false;
                ai_indicator.IsVisible = false;
            }
            else if (ApiConstants.DoctorDBRefresh == 7)
            {
                ai_indicator.IsVisible = true;
                ai_indicator.IsRunning = true;
                ai_indicator.IsEnabled = true;
                lv_searchpatiList.IsVisible = false;
                ent_search.Text = "";
                imv_search.IsVisible = true;
                imv_search.IsEnabled = true;
                if (ApiConstants.IsFromInActiveTab == false)
                {
                    bv_active.IsVisible = true;
                    bv_inactive.IsVisible = false;
                    btn_active.TextColor = Color.FromRgb(63, 94, 155);
                    btn_inactive.TextColor = Color.FromRgb(122, 122, 122);
                    GetThreadListfromDb();
                    ApiConstants.IsFromInActiveTab = false;
                }
                else
                {
                    bv_active.IsVisible = false;
                    bv_inactive.IsVisible = true;
                    btn_inactive.TextColor = Color.FromRgb(63, 94, 155);
                    btn_active.TextColor = Color.FromRgb(122, 122, 122);
                    GetThreadListfromDbInA();
                    ApiConstants.IsFromInActiveTab = true;
                }
                if (ApiConstants.IsFromPatInActTab == false)
                {
                    bv_active_arch.IsVisible = true;
                    bv_inactive_arch.IsVisible = false;
                    btn_inactive_arch.TextColor = Color.FromRgb(122, 122, 122);
                    btn_active_arch.TextColor = Color.FromRgb(63, 94, 155);
                    GetPatientListfromDB();
                    ApiConstants.IsFromPatInActTab = false;
                }
                else
                {
                    bv_active_arch.IsVisible = false;
                    bv_inactive_arch.IsVisible = true;
                    btn_inactive_arch.TextColor = Color.FromRgb(63, 94, 155);
                    btn_active_arch.TextColor = Color.FromRgb(122, 122, 122);
                    GetInActPatientListfromDB();
                    ApiConstants.IsFromPatInActTab = true;
                }
                ProfileDetails = await DoctorinfoDBServices.GetDoctorProfileDetails();
                if (ProfileDetails.Count > 0)
                {
                    if (Device.Idiom == TargetIdiom.Phone)
                    {
                        PhoneToolbarV(ProfileDetails[0]);
                    }
                    else
                    {
                        TabToolbarV(ProfileDetails[0]);
                    }
                }
                ApiConstants.DoctorDBRefresh = 0;
                ai_indicator.IsRunning = false;
                ai_indicator.IsEnabled = false;
                ai_indicator.IsVisible = false;
            }
            else if (ApiConstants.DoctorDBRefresh == 8)
            {
                ai_indicator.IsVisible = true;
                ai_indicator.IsRunning = true;
                ai_indicator.IsEnabled = true;
                lv_searchpatiList.IsVisible = false;
                ent_search.Text = "";
                imv_search.IsVisible = true;
                imv_search.IsEnabled = true;
                if (ApiConstants.IsFromInActiveTab == false)
                {
                    bv_active.IsVisible = true;
                    bv_inactive.IsVisible = false;
                    btn_active.TextColor = Color.FromRgb(63, 94, 155);
                    btn_inactive.TextColor = Color.FromRgb(122, 122, 122);
                    GetThreadListfromDb();
                    ApiConstants.IsFromInActiveTab = false;
                }
                else
                {
                    bv_active.IsVisible = false;
                    bv_inactive.IsVisible = true;
                    btn_inactive.TextColor = Color.FromRgb(63, 94, 155);
                    btn_active.TextColor = Color.FromRgb(122, 122, 122);
                    GetThreadListfromDbInA();
                    ApiConstants.IsFromInActiveTab = true;
                }
                if (ApiConstants.IsFromPatInActTab == false)
                {
                    bv_active_arch.IsVisible = true;
                    bv_inactive_arch.IsVisible = false;
                    btn_inactive_arch.TextColor = Color.FromRgb(122, 122, 122);
                    btn_active_arch.TextColor = Color.FromRgb(63, 94, 155);
                    GetPatientListfromDB();
                    ApiConstants.IsFromPatInActTab = false;
                }
                else
                {
                    bv_active_arch.IsVisible = false;
                    bv_inactive_arch.IsVisible = true;
                    btn_inactive_arch.TextColor = Color.FromRgb(63, 94, 155);
                    btn_active_arch.TextColor = Color.FromRgb(122, 122, 122);
                    GetInActPatientListfromDB();
                    ApiConstants.IsFromPatInActTab = true;
                }
                ProfileDetails = await DoctorinfoDBServices.GetDoctorProfileDetails();
                if (ProfileDetails.Count > 0)
                {
                    if (Device.Idiom == TargetIdiom.Phone)
                    {
                        PhoneToolbarV(ProfileDetails[0]);
                    }
                    else
                    {
                        TabToolbarV(ProfileDetails[0]);
                    }
                }
                // The flag is reset before the indicator is hidden, so all of this case's state
                // changes finish within this appearance.
                ApiConstants.DoctorDBRefresh = 0;
                ai_indicator.IsRunning = false;
                ai_indicator.IsEnabled = false;
                ai_indicator.IsVisible = false;
            }
        }

        /// <summary>
        /// Fetches the doctor profile from the web API in incremental form. It sends the time of
        /// the last successful refresh, then stores the result and moves that time forward. It
        /// returns true only when the database insert reports success. Being offline, an
        /// unsuccessful response, an empty profile list or any exception all leave the result
        /// false.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> GetDoctorProfile()
        {
            bool InsertStatus = false;
            try
            {
                // The last-refresh row stored under API ID 158 supplies the timestamp sent to the
                // server. If no such row exists, the [0] index below throws and the catch makes
                // the method return false.
                List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(158);
                string URLFormat = ApiConstants.GetDoctorProfile;
                // The request body holds three fields: the logged-in doctor ID, a fixed "English"
                // language type, and the stored RefreshDateTime.
                JObject Json = new JObject();
                Json.Add("DoctorID", ApiConstants.LoginDoctorID);
                Json.Add("LanguageType", "English");
                Json.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);
                // The API is called only when a connection is present. Offline, no request is made
                // and nothing in the database changes.
                if (CheckInternet.IsConnecttoNET())
                {
                    ObjDoctorDetails = await DoctorinfoApiServices.GetDoctorDetailsFromAPI(Json, URLFormat);
                    // A profile is stored only when the call succeeded and at least one profile
                    // row came back. The first row's RefreshDateTime becomes the new stored
                    // timestamp.
                    if (ObjDoctorDetails.IsSuccessful && ObjDoctorDetails.objDoctorProfileList.Count > 0 && ObjDoctorDetails.objDoctorProfileList != null)
                    {
                        // The DoctorPhoto image folder is created or fetched before the insert,
                        // and its handle is passed along so the insert can store profile images
                        // there.
                        var Ifolder = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("DoctorPhoto");
                        // The stored timestamp is advanced before the insert runs. It therefore
                        // stays advanced even when the insert returns false or throws, and the
                        // next call asks only for changes after the new time.
                        await LastRefreshDBServices.UpdateLastRefreshapi(new ZenbeNo.Services.DataBase.Tables.lastrefreshapi
                        {
                            ID = ObjLastRefresh[0].ID,
                            ApiName = ObjLastRefresh[0].ApiName,
                            RefreshDateTime = ObjDoctorDetails.objDoctorProfileList[0].RefreshDateTime
                        });
                        // The insert result becomes the method's return value.
                        InsertStatus = await DoctorinfoDBServices.InsertDoctorDetailstoDB(ObjDoctorDetails.objDoctorProfileList, Ifolder);
                        // This call is not awaited because GetDoctorDetailsFromDb is async void.
                        // GetDoctorProfile can therefore return before ProfileDetails has been
                        // reloaded.
                        GetDoctorDetailsFromDb();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is swallowed here, and the method falls through to return the
                // current value of InsertStatus.
                ex.Message.ToString();
            }
            return InsertStatus;
        }
        /// <summary>
        /// Reloads the static ProfileDetails list from the database. Callers cannot await it, so
        /// they cannot know when the list has been replaced.
        /// </summary>
        public static async void GetDoctorDetailsFromDb()
        {
            // With no logged-in doctor (ID 0 or less) the existing ProfileDetails list is kept
            // unchanged.
            if (ApiConstants.LoginDoctorID > 0)
            {
                ProfileDetails = await DoctorinfoDBServices.GetDoctorProfileDetails();
            }
        }
        /// <summary>
        /// Refreshes the thread list behind whichever thread tab bar is visible, from the API, with
        /// the activity indicator shown for each call. The bars are checked one after the other, so
        /// if both were visible both refreshes would run in turn. If neither is visible, nothing
        /// happens.
        /// </summary>
        public async void RefreshThreadList()
        {
            if (bv_active.IsVisible)
            {
                ai_indicator.IsVisible = true;
                ai_indicator.IsRunning = true;
                ai_indicator.IsEnabled = true;
                // The indicator is hidden only after the API refresh completes, so it covers the
                // whole network call.
                await GetThreadActRefreshListAPI();
                ai_indicator.IsRunning = false;
                ai_indicator.IsEnabled = false;
                ai_indicator.IsVisible = false;
            }
            if (bv_inactive.IsVisible)
            {
                ai_indicator.IsVisible = true;
                ai_indicator.IsRunning = true;
                ai_indicator.IsEnabled = true;
                // The inactive tab uses its own refresh call. The indicator is shown and hidden
                // the same way as for the active tab.
                await GetThreadInAcRefListAPI();
                ai_indicator.IsRunning = false;
                ai_indicator.IsEnabled = false;
                ai_indicator.IsVisible = false;
            }
        }
    }
}
