/*
 * Shows one user's medication timing list, in which the shared master timings are merged with that
 * user's own timing rows, and opens AddMedTimingPage to add a custom timing or edit a selected
 * one. The constructor loads the list from the local database. OnAppearing checks the shared
 * ApiConstants.ISTimingAdded flag and, when it is set, pulls the user's timings from the web API,
 * stores them and rebuilds the list. GoToclose reads that same flag, resets it and raises
 * ApiConstants.IsFromMedEdit before popping the modal.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenbeNo.PCLUtils;
using ZenbeNo.Enums;
using System.Threading.Tasks;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Utils;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Resx;
using Newtonsoft.Json.Linq;
using ZenbeNo.Services.DataBase.MasterTables;
using ZenbeNo.Services.DataBase.Tables;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatMedEditTimeListPage : ContentPage
    {
        #region Variables
        /// <summary>
        /// Id of the user whose timings are listed; it is passed to every AddMedTimingPage this
        /// page opens.
        /// </summary>
        public int UserID;
        public string NavigationName = "";
        /// <summary>
        /// The list bound to lv_timingslist: master timings, with each one the user has overridden
        /// replaced by the user's version, sorted by RxMasterTime.
        /// </summary>
        public List<rxtimingmasters> RxTimingsListDB = new List<rxtimingmasters>();
        public List<userrxtimingmasters> UserRxTimingsListDB = new List<userrxtimingmasters>();
        public List<rxtimingmasters> UserTimingsListDB = new List<rxtimingmasters>();
        #endregion

        #region Constructor
        public PatMedEditTimeListPage(int userid, string name)
        {
            InitializeComponent();
            // Binds the page to itself so the XAML can use its public fields.
            this.BindingContext = this;
            UserID = userid;
            NavigationName = name;
            string title = AppResources.editcusttime;
            try
            {
                // Upper-cases the title with the current culture's rules; if that throws, the
                // title is shown unchanged.
                Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(title);
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                Title = title;
            }
            // Not awaited; the list fills in once the database reads complete.
            GetUserRxTimingsListFromDB(UserID);
            imv_back.Clicked += (s, e) =>
            {
                GoToclose();
            };
            var TapGestureRecognizer = new TapGestureRecognizer();
            TapGestureRecognizer.Tapped += (s, e) =>
            {
                GotoCustomTime();
            };
            // Tapping the custom-timings label opens the add-custom-timing page.
            lbl_customtimings.GestureRecognizers.Add(TapGestureRecognizer);
        }
        #endregion

        #region UserDefined Methods
        public void GotoCustomTime()
        {
            var FromPageid = UserID;
            var PageActionid = 0;
            var UserRxTimingsid = 0;
            var fromPage = "AddCustomTimingEdit";
            // Both ids after the user id are 0, and the mode string tells AddMedTimingPage to
            // create a new custom timing.
            Navigation.PushModalAsync(new NavigationPage(new AddMedTimingPage(FromPageid, PageActionid, UserRxTimingsid, fromPage)), false);
        }

        public void GoToclose()
        {
            // Blocks repeated taps while the modal closes; OnAppearing turns the button back on.
            btn_close.IsEnabled = false;
            // When a timing was added, IsFromMedEdit is raised so the page below can react. Both
            // branches clear ISTimingAdded so it does not carry over to the next visit.
            if (ApiConstants.ISTimingAdded == true)
            {
                ApiConstants.IsFromMedEdit = true;
                ApiConstants.ISTimingAdded = false;
                Navigation.PopModalAsync();
            }
            else
            {
                ApiConstants.ISTimingAdded = false;
                ApiConstants.IsFromMedEdit = false;
                Navigation.PopModalAsync();
            }
        }
        #endregion

        #region Async methods
        /// <summary>
        /// Declared async void, so callers cannot await it or see its exceptions; any failure is
        /// swallowed by the catch below.
        /// </summary>
        public async void GetUserRxTimingsListFromDB(int userid)
        {
            try
            {
                RxTimingsListDB = await MasterDBServices.GetRxTimingsMasterDB();
                // Copies the reference, not the list, so UserTimingsListDB and RxTimingsListDB are
                // the same object here.
                UserTimingsListDB = RxTimingsListDB;
                UserRxTimingsListDB = await MasterDBServices.GetUserRxTimingsMasterDB(userid);
                if (UserRxTimingsListDB.Count > 0)
                {
                    lv_timingslist.IsVisible = true;
                    // For each user row, removes the first master entry with the same RxTimingId.
                    // Example: masters 1, 2, 3 and a user row for 2 leave 1, 3; the loop below
                    // then adds the user's 2, giving three rows again.
                    for (int i = 0; i < UserRxTimingsListDB.Count; i++)
                    {
                        var FilterRxMasterTime = RxTimingsListDB.Where(x => x.RxTimingId == UserRxTimingsListDB[i].RxTimingID).ToList();
                        if (FilterRxMasterTime.Count > 0)
                        {
                            RxTimingsListDB.Remove(FilterRxMasterTime[0]);
                        }
                    }
                    UserTimingsListDB = RxTimingsListDB;
                    foreach (var value in UserRxTimingsListDB)
                    {
                        // Builds a list item from a user row so it can sit beside the master
                        // items; ischecked starts false.
                        rxtimingmasters timings = new rxtimingmasters();
                        timings.RxTimingIdP = value.RxTimingID;
                        timings.RxTimingId = value.RxTimingID;
                        timings.UserRxTimingsID = value.UserRxTimingsID;
                        timings.RxTimingName = value.UserRxTimingName;
                        timings.RxTimingSymbol = value.UserRxTimingName;
                        timings.RxMasterTime = value.UserTiming;
                        timings.TimeFormat = value.TimeFormat;
                        timings.CreatedBy = value.UserID;
                        timings.MasterType = value.MasterType;
                        try { timings.LanguageType = value.LanguageType; } catch (Exception ex) { ex.Message.ToString(); }
                        timings.UpdatedBy = value.UserID;
                        timings.IsCustom = value.IsCustom;
                        timings.RefreshDateTime = value.RefreshDateTime;
                        timings.ischecked = false;
                        RxTimingsListDB.Add(timings);
                    }
                    // ToList makes a new list, which breaks the sharing with UserTimingsListDB.
                    RxTimingsListDB = RxTimingsListDB.OrderBy(x => x.RxMasterTime).ToList();
                    this.lv_timingslist.ItemsSource = RxTimingsListDB;
                    // Removing before adding keeps the handler attached once, even though this
                    // method runs again after every API refresh.
                    this.lv_timingslist.ItemSelected -= TimingsItemSelected;
                    this.lv_timingslist.ItemSelected += TimingsItemSelected;
                }
                else
                {
                    // With no user rows, the masters are shown as they are, sorted by
                    // RxMasterTime.
                    RxTimingsListDB = UserTimingsListDB;
                    lv_timingslist.IsVisible = true;
                    RxTimingsListDB = RxTimingsListDB.OrderBy(x => x.RxMasterTime).ToList();
                    this.lv_timingslist.ItemsSource = RxTimingsListDB;
                    this.lv_timingslist.ItemSelected -= TimingsItemSelected;
                    this.lv_timingslist.ItemSelected += TimingsItemSelected;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }
        private void TimingsItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var seletedTiming = e.SelectedItem as rxtimingmasters;
            // Clearing the selection below raises this event again with a null item, which this
            // check skips; clearing it lets the same row be tapped twice.
            if (e.SelectedItem != null)
            {
                // Master timings are opened in master-edit mode with 0 as the last id, while
                // custom timings also pass their UserRxTimingsID.
                if (seletedTiming.IsCustom == false)
                {
                    var FromPageid = UserID;
                    var fromPage = "EditMasterTimeEdit";
                    var RxTimingid = seletedTiming.RxTimingId;
                    var PageActionid = 0;
                    Navigation.PushModalAsync(new NavigationPage(new AddMedTimingPage(FromPageid, RxTimingid, PageActionid, fromPage)), false);
                }
                else if (seletedTiming.IsCustom == true)
                {
                    var FromPageid = UserID;
                    var fromPage = "EditCustomTimeEdit";
                    var RxTimingid = seletedTiming.RxTimingId;
                    var UserRxTimingsid = seletedTiming.UserRxTimingsID;
                    Navigation.PushModalAsync(new NavigationPage(new AddMedTimingPage(FromPageid, RxTimingid, UserRxTimingsid, fromPage)), false);
                }
                try
                {
                    ((ListView)sender).SelectedItem = null;
                }
                catch (Exception ex) { ex.Message.ToString(); }
            }
        }
        #endregion

        #region EventHandlers
        void OnCloseClicked(object sender, EventArgs e)
        {
            GoToclose();
        }
        #endregion

        #region Back Handled Methods
        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press; the page then closes through
            // GoToclose, which keeps the flag handling in one place.
            Device.BeginInvokeOnMainThread(() =>
            {
                GoToclose();
            });
            return true;
        }
        #endregion

        #region To Get user Rx Timings from Api
        /// <summary>
        /// Returns true only when API rows were received and InsertUserRxTimingsMasters reports
        /// success; it is false when offline, when no rows came back, or when any step throws.
        /// </summary>
        public async Task<bool> GetUserRxTimingsMasters(int userid)
        {
            bool fbResult = false;
            try
            {
                // Shows the local list at once; the call is not awaited and overlaps the API
                // request.
                GetUserRxTimingsListFromDB(userid);
                var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(155);
                var ObjPatLastRefresh = await LastRefreshDBServices.SelectPatientWithApiID(155, userid);
                string RefreshDateTime = "";
                // The patient-specific refresh time is preferred, then the general one, and an
                // empty string is sent when neither exists.
                if (ObjPatLastRefresh.Count > 0 && ObjPatLastRefresh != null)
                {
                    RefreshDateTime = ObjPatLastRefresh[0].RefreshDateTime;
                }
                else if (ObjLastRefresh.Count > 0)
                {
                    RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                }
                var WebAPI_Url = ApiConstants.GetUserRxTimings;
                JObject jsonObjModel = new JObject();
                jsonObjModel.Add("UserID", userid);
                // The language sent is always English, whatever the current culture.
                jsonObjModel.Add("LanguageType", "English");
                jsonObjModel.Add("RefreshDateTime", RefreshDateTime);
                AllMasterDataModel UserrxtimingsList = new AllMasterDataModel();
                try
                {
                    if (CheckInternet.IsConnecttoNET())
                    {
                        UserrxtimingsList = await MasterApiServices.GetUserRxTimingsMaster(jsonObjModel, WebAPI_Url);
                    }
                    else
                    {
                        fbResult = false;
                        // With no connection, UserrxtimingsList stays a new empty model, so the
                        // block below stores nothing.
                        await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    }
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }
                try
                {
                    if (UserrxtimingsList.objUserRxTimingsList.Count > 0)
                    {
                        // The ID and ApiName come from the general refresh record, so when there
                        // is none the indexing throws and the catch returns false. The new refresh
                        // time is taken from the first returned row.
                        await LastRefreshDBServices.UpdatePatientLastRefreshApi(new patientlastrefreshapi
                        {
                            ID = ObjLastRefresh[0].ID,
                            ApiName = ObjLastRefresh[0].ApiName,
                            UserID = userid,
                            RefreshDateTime = UserrxtimingsList.objUserRxTimingsList[0].RefreshDateTime
                        });
                        fbResult = await MasterDBServices.InsertUserRxTimingsMasters(UserrxtimingsList.objUserRxTimingsList);
                        // Rebuilds the list from the database, which now holds the rows just
                        // inserted.
                        GetUserRxTimingsListFromDB(userid);
                    }
                }
                catch (Exception ex)
                {
                    fbResult = false;
                    ex.Message.ToString();
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return fbResult;
        }
        #endregion

        #region Overrides methods
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // Undoes the disable done in GoToclose in case the page is shown again.
            btn_close.IsEnabled = true;
            // The flag is not cleared here, so every return to this page refetches from the API
            // until GoToclose resets the flag.
            if (ApiConstants.ISTimingAdded == true)
            {
                // Covers the page with the loading overlay while the fetch runs; the overlay is
                // hidden afterwards whatever the result.
                cnt_actBackgnd.IsVisible = true;
                st_layer.IsVisible = true;
                ai_loader.IsEnabled = true;
                ai_loader.IsRunning = true;
                ai_loader.IsVisible = true;
                lbl_loatext.Text = AppResources.fetchdata;
                await GetUserRxTimingsMasters(UserID);
                ai_loader.IsEnabled = false;
                ai_loader.IsRunning = false;
                ai_loader.IsVisible = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            }
        }
        #endregion
    }
}
