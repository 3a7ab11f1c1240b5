/*
 * Pages through a patient's stored blood-pressure history twenty rows at a time, fills the
 * health-comment picker from cached and downloaded masters, posts a new reading to the web API,
 * and handles closing and back navigation. GotoBPLeft and GotoBPRight each reload the history from
 * the local database, mark zero readings, sort newest first and cut a window whose start and end
 * offsets live in ApiConstants.bpCount and ApiConstants.LObpCount, so each method relies on the
 * offsets the other left behind. SaveBPDetails shows a busy overlay while the request runs and on
 * success hands the new ID to GoToDashboardPage, which pops the modal. The close paths set
 * ApiConstants.PatiDBRefName before popping when ApiConstants.PatientDBRefresh is 11.
 */
using ZenbeNo.PCLUtils;
using ZenbeNo.Models;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.MasterTables;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;

using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZenbeNo.XAML
{
    public partial class PatientBPPage : ContentPage
    {
        /// <summary>
        /// Moves the window one page back: the start offset drops by 20, up to 20 rows are taken
        /// from there, and the end offset becomes start plus rows taken. Example with 45 rows
        /// showing 21-40 (bpCount 20, LObpCount 40): bpCount becomes 0, rows 0-19 are taken,
        /// LObpCount becomes 20, the label reads "1-20" and the left arrow is hidden.
        /// </summary>
        public async void GotoBPLeft()
        {
            try
            {
                // The history is fetched again on every page turn, so the window reflects whatever
                // is stored now; any exception ends up in the outer catch because an async void
                // method has no caller to return it to.
                UserBPHistoryListDB = await PatientsinfoDBServices.GetBPHistoryListByID(UserID);
                if (UserBPHistoryListDB.Count > 0)
                {
                    lv_bpList.IsVisible = true;
                    gri_bpbut.IsVisible = true;
                    foreach (var bp in UserBPHistoryListDB)
                    {
                        try
                        {
                            // A systolic value of 0 gets a white colour code and a "-" category,
                            // so that row shows no classification.
                            if (bp.Systolic == 0)
                            {
                                string colourCode = "#ffffff";
                                bp.ColourCodes = colourCode.TrimEnd();
                                bp.Category = "-";
                            }
                        }
                        catch (Exception exBpSysColour)
                        {
                            Debug.WriteLine(exBpSysColour.Message);
                            string colourCode = "#ffffff";
                            bp.ColourCodes = colourCode.TrimEnd();
                            bp.Category = "-";
                        }
                        try
                        {
                            // Diastolic uses its own colour and category fields, so a row can be
                            // blank on one side and classified on the other.
                            if (bp.Diastolic == 0)
                            {
                                string colourCodeDia = "#ffffff";
                                bp.DiastolicColourCodes = colourCodeDia.TrimEnd();
                                bp.DiastolicCategory = "-";
                            }
                        }
                        catch (Exception exBpDiaColour)
                        {
                            Debug.WriteLine(exBpDiaColour.Message);
                            string colourCode = "#ffffff";
                            bp.DiastolicColourCodes = colourCode.TrimEnd();
                            bp.DiastolicCategory = "-";
                        }

                    }

                    // Newest observation date first, ties broken by the higher
                    // BloodPressureInfoID. ToList forces the lazy sort inside this try, so one
                    // unparsable date throws here and the whole list is sorted again with the next
                    // format.
                    try
                    {
                        UserBPHistoryListDB = UserBPHistoryListDB.OrderByDescending(x => DateTime.ParseExact(x.DateOfObservation, "dd-MM-yyyy", null)).
                        ThenByDescending(x => x.BloodPressureInfoID).ToList();
                    }
                    catch (Exception exchangeBpformat)
                    {
                        Debug.WriteLine(exchangeBpformat.Message);
                        try
                        {
                            // Because the format provider is null, the current culture is used and
                            // each "/" in this format stands for that culture's date separator.
                            UserBPHistoryListDB = UserBPHistoryListDB.OrderByDescending(x => DateTime.ParseExact(x.DateOfObservation, "dd/MM/yyyy", null)).
                                    ThenByDescending(x => x.BloodPressureInfoID).ToList();
                        }
                        catch (Exception exForLoopParse)
                        {
                            Debug.WriteLine(exForLoopParse.Message);
                            // If neither date format parses for every row, the order falls back to
                            // BloodPressureInfoID alone.
                            UserBPHistoryListDB = UserBPHistoryListDB.OrderByDescending(x => x.BloodPressureInfoID).ToList();
                        }

                    }
                    // The start offset moves back by one page size, before the new slice is taken.
                    ApiConstants.bpCount = ApiConstants.bpCount - 20;
                    var itemsSourceList = new List<bphistory>();
                    try
                    {
                        // Take stops at the end of the list, so a short last page returns fewer
                        // than 20 rows without error.
                        itemsSourceList = UserBPHistoryListDB.Skip(ApiConstants.bpCount).Take(20).ToList();
                    }
                    catch (Exception exbpListItemSource)
                    {
                        Debug.WriteLine(exbpListItemSource.Message);
                        // If slicing fails, the whole sorted list is shown and the end offset
                        // below becomes start plus its full count.
                        itemsSourceList = UserBPHistoryListDB;
                    }
                    // LObpCount holds the exclusive end offset, which also equals the one-based
                    // number of the last row shown.
                    ApiConstants.LObpCount = ApiConstants.bpCount + itemsSourceList.Count;
                    // The label is one-based: start 0 with 20 rows gives "1-20".
                    lbl_bpnumber.Text = (ApiConstants.bpCount + 1) + "-" + ApiConstants.LObpCount;
                    // The left arrow is hidden on the first page. Stepping back always leaves a
                    // later page, so the right arrow stays visible.
                    if (ApiConstants.bpCount == 0)
                    {
                        imv_bpleft.IsVisible = false;
                        imv_bpright.IsVisible = true;
                    }
                    else
                    {
                        imv_bpleft.IsVisible = true;
                        imv_bpright.IsVisible = true;
                    }
                    lv_bpList.ItemsSource = itemsSourceList;
                }
                else
                {
                    // With no history the list stays visible but empty, the navigation grid is
                    // hidden, and the field is replaced with a new empty list.
                    lv_bpList.IsVisible = true;
                    gri_bpbut.IsVisible = false;
                    UserBPHistoryListDB = new List<bphistory>();
                    lv_bpList.ItemsSource = UserBPHistoryListDB;
                }
            }
            catch (Exception exBPLeft)
            {
                Debug.WriteLine(exBPLeft.Message);
            }
        }
        /// <summary>
        /// Moves the window one page forward: the new start is the previous end. Example with 45
        /// rows showing 1-20: the start becomes 20, 20 rows are taken, the label reads "21-40". On
        /// the next press the start becomes 40, 5 rows are taken, LObpCount becomes 45 and the
        /// right arrow is hidden.
        /// </summary>
        public async void GotoBPRight()
        {
            try
            {
                // Reloads and re-marks the history on every press, the same way GotoBPLeft does,
                // so both directions page over the same ordering.
                UserBPHistoryListDB = await PatientsinfoDBServices.GetBPHistoryListByID(UserID);
                if (UserBPHistoryListDB.Count > 0)
                {
                    lv_bpList.IsVisible = true;
                    gri_bpbut.IsVisible = true;
                    foreach (var bp in UserBPHistoryListDB)
                    {
                        try
                        {
                            if (bp.Systolic == 0)
                            {
                                string colourCode = "#ffffff";
                                bp.ColourCodes = colourCode.TrimEnd();
                                bp.Category = "-";
                            }
                        }
                        catch (Exception exBpSysColour)
                        {
                            Debug.WriteLine(exBpSysColour.Message);
                            string colourCode = "#ffffff";
                            bp.ColourCodes = colourCode.TrimEnd();
                            bp.Category = "-";
                        }
                        try
                        {
                            if (bp.Diastolic == 0)
                            {
                                string colourCodeDia = "#ffffff";
                                bp.DiastolicColourCodes = colourCodeDia.TrimEnd();
                                bp.DiastolicCategory = "-";
                            }
                        }
                        catch (Exception exbpDiaColour)
                        {
                            Debug.WriteLine(exbpDiaColour.Message);
                            string colourCode = "#ffffff";
                            bp.DiastolicColourCodes = colourCode.TrimEnd();
                            bp.DiastolicCategory = "-";
                        }

                    }
                    try
                    {
                        UserBPHistoryListDB = UserBPHistoryListDB.OrderByDescending(x => DateTime.ParseExact(x.DateOfObservation, "dd-MM-yyyy", null)).
                        ThenByDescending(x => x.BloodPressureInfoID).ToList();
                    }
                    catch (Exception exchangeBpformat)
                    {
                        Debug.WriteLine(exchangeBpformat.Message);
                        try
                        {
                            UserBPHistoryListDB = UserBPHistoryListDB.OrderByDescending(x => DateTime.ParseExact(x.DateOfObservation, "dd/MM/yyyy", null)).
                                    ThenByDescending(x => x.BloodPressureInfoID).ToList();
                        }
                        catch (Exception exForLoopParse)
                        {
                            Debug.WriteLine(exForLoopParse.Message);
                            UserBPHistoryListDB = UserBPHistoryListDB.OrderByDescending(x => x.BloodPressureInfoID).ToList();
                        }
                    }

                    // This must run before LObpCount is overwritten below, because the old end is
                    // the new start.
                    ApiConstants.bpCount = ApiConstants.LObpCount;
                    var itemsSourceList = new List<bphistory>();
                    try
                    {
                        itemsSourceList = UserBPHistoryListDB.Skip(ApiConstants.LObpCount).Take(20).ToList();
                    }
                    catch (Exception exbpListItemSource)
                    {
                        Debug.WriteLine(exbpListItemSource.Message);
                        itemsSourceList = UserBPHistoryListDB;
                    }
                    ApiConstants.LObpCount = ApiConstants.bpCount + itemsSourceList.Count;
                    lbl_bpnumber.Text = (ApiConstants.bpCount + 1) + "-" + ApiConstants.LObpCount;
                    // When the end offset reaches the total count there is no later page, so only
                    // the left arrow is shown.
                    if (ApiConstants.LObpCount == UserBPHistoryListDB.Count)
                    {
                        imv_bpleft.IsVisible = true;
                        imv_bpright.IsVisible = false;
                    }
                    else
                    {
                        imv_bpleft.IsVisible = true;
                        imv_bpright.IsVisible = true;
                    }
                    lv_bpList.ItemsSource = itemsSourceList;
                }
                else
                {
                    lv_bpList.IsVisible = true;
                    gri_bpbut.IsVisible = false;
                    UserBPHistoryListDB = new List<bphistory>();
                    lv_bpList.ItemsSource = UserBPHistoryListDB;
                }

            }
            catch (Exception exBprightGo)
            {
                Debug.WriteLine(exBprightGo.Message);
            }
        }

        // heal comment masters start
        public async void GetCommentListfromDB()
        {
            try
            {
                // Reads the cached comment masters. When none are cached, nothing is cleared, so
                // the picker keeps its previous items.
                HealCommentListDB = await MasterDBServices.GetHealthCommentMasterDB();
                if (HealCommentListDB.Count > 0)
                {
                    // The picker and CommentMasterList are both emptied before the rebuild, so
                    // repeated calls do not duplicate entries.
                    cpic_comment.Items.Clear();
                    // The loop walks a ToList copy, because removing items from a collection while
                    // enumerating it directly would throw.
                    foreach (var lp in CommentMasterList.ToList())
                    {
                        CommentMasterList.Remove(lp);
                    }
                    // Picker titles and CommentMasterList entries are appended in the same order,
                    // so a picker index points to the same position in CommentMasterList.
                    foreach (healthcommentmasters dCom in HealCommentListDB)
                    {
                        // The picker is enabled only once at least one comment exists.
                        cpic_comment.IsEnabled = true;
                        MasterDataModel dataModel = new MasterDataModel();
                        dataModel.ID = dCom.HealthCommentMasterId;
                        dataModel.Title = dCom.HealthCommentName;
                        cpic_comment.Items.Add(dataModel.Title);
                        CommentMasterList.Add(dataModel);
                    }

                }
            }
            catch (Exception exGetComDBList)
            {
                Debug.WriteLine(exGetComDBList.Message);
            }
        }

        public async Task<bool> GetHealthCommentMaster()
        {
            var success = false;
            try
            {
                // The cached comments are shown first. This call is async void and not awaited, so
                // it runs alongside the remote fetch below.
                GetCommentListfromDB();
                // If no refresh record exists, indexing [0] throws and the outer catch logs it, so
                // no request is made.
                var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(121);
                var url = ApiConstants.GetHealthCommentMaster;
                JObject HealthCommentMaster = new JObject();
                HealthCommentMaster.Add("HealthCommentMasterId", 0);
                HealthCommentMaster.Add("LanguageType", "English");
                // The stored last-refresh time goes into the request body, next to a zero ID and
                // the English language type.
                HealthCommentMaster.Add("RefreshDatetime", ObjLastRefresh[0].RefreshDateTime);
                try
                {

                    var UomListapi = await MasterApiServices.GetUOMMastersAsync(HealthCommentMaster, url);
                    // Connectivity is checked after the request has returned. Storage is updated
                    // only when online and at least one comment came back.
                    if (CheckInternet.IsConnecttoNET() && UomListapi.objHealthCommentMasterList.Count > 0)
                    {
                        // The stored refresh time is replaced with the RefreshDatetime of the
                        // first returned comment, before the comments are inserted.
                        await LastRefreshDBServices.UpdateLastRefreshapi(new lastrefreshapi
                        {
                            ID = ObjLastRefresh[0].ID,
                            ApiName = ObjLastRefresh[0].ApiName,
                            RefreshDateTime = UomListapi.objHealthCommentMasterList[0].RefreshDatetime
                        });
                        await MasterDBServices.InsertHealthCommentMasters(UomListapi.objHealthCommentMasterList);
                        // The picker is rebuilt from the database after the insert, so it shows
                        // cached and new comments together.
                        GetCommentListfromDB();
                    }
                }
                catch (Exception exw)
                {
                    success = false;
                    Debug.WriteLine(exw.Message);
                }
            }
            catch (Exception ex)
            {
                success = false;
                Debug.WriteLine(ex.Message);
            }
            return success;
        }
        // heal comment masters end

        // date picker start
        public void OnCreateDialog()
        {
            // On Android and iOS the DatePicker replaces the cent_adddate entry, and Focus opens
            // it straight away.
            if (Device.RuntimePlatform == "Android")
            {
                dp_adddate.IsVisible = true;
                dp_adddate.IsEnabled = true;
                cent_adddate.IsVisible = false;
                cent_adddate.IsEnabled = false;
                dp_adddate.Focus();
            }
            else if (Device.RuntimePlatform == "iOS")
            {
                dp_adddate.IsEnabled = true;
                dp_adddate.IsVisible = true;
                cent_adddate.IsVisible = false;
                cent_adddate.IsEnabled = false;
                dp_adddate.Focus();
            }
            else
            {
                // On other platforms only the DatePicker is hidden, and cent_adddate keeps its
                // current state.
                dp_adddate.IsVisible = false;
                dp_adddate.IsEnabled = false;
            }
        }
        // date picker end
        public async void GoToClose()
        {
            // The cancel label stays disabled while the confirmation is open, so repeated taps
            // cannot stack dialogs. It is re-enabled only if the user answers no.
            lbl_cancel.IsEnabled = false;
            if (NavigationName == "AddBP")
            {
                // && binds tighter than ||, so the confirmation appears if a date was chosen, a
                // comment was chosen, or either reading field has text.
                if (cent_adddate.Text != "Select Date" || CommentID != 0 || ent_systvalue.Text != null && ent_systvalue.Text != "" || ent_diasvalu.Text != null && ent_diasvalu.Text != "")
                {
                    var answer = await DisplayAlert(AppResources.alert, AppResources.donyouclosealert, AppResources.yes, AppResources.no);
                    if (answer)
                    {
                        GoToCancel();
                    }
                    else
                        lbl_cancel.IsEnabled = true;
                }
                else
                    GoToCancel();
            }
            else
                GoToCancel();
        }
        public void GoToCancel()
        {
            // With PatientDBRefresh at 11, PatiDBRefName is set to "HealTabCancel" before the
            // modal is popped. Otherwise the modal is only popped.
            if (ApiConstants.PatientDBRefresh == 11)
            {
                ApiConstants.PatiDBRefName = "HealTabCancel";
                Navigation.PopModalAsync();
            }
            else
                Navigation.PopModalAsync();
        }
        public void GoToDashboardPage(int id)
        {
            // An ID of 0 shows the update message and any other ID shows the add message. The
            // alert is not awaited, so the pop below is requested right after it.
            if (id == 0)
                DisplayAlert(AppResources.success, AppResources.bpaupdtsucssalert, AppResources.ok);
            else
                DisplayAlert(AppResources.success, AppResources.bpaddsucssalsert, AppResources.ok);
            if (ApiConstants.PatientDBRefresh == 11)
            {
                // Marks the close as an add with "HealTabAdd" when PatientDBRefresh is 11,
                // matching the cancel path in GoToCancel.
                ApiConstants.PatiDBRefName = "HealTabAdd";
                Navigation.PopModalAsync();
            }
            else
                Navigation.PopModalAsync();
        }
        protected override void OnAppearing()
        {
            // The close controls are re-enabled each time the page appears, because the close
            // handlers disable them on tap.
            base.OnAppearing();
            btn_close.IsEnabled = true;
            lbl_cancel.IsEnabled = true;
            if (NavigationName == "AddBP")
            {
                var text = AppResources.addbp;
                try
                {
                    // The title is upper-cased with the current culture's rules. If that fails,
                    // the untouched resource text is used.
                    Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(text);
                }
                catch (Exception exbpAddText)
                {
                    Debug.WriteLine(exbpAddText.Message);
                    Title = text;
                }
                // Capping the picker at today keeps future observation dates from being chosen.
                dp_adddate.MaximumDate = DateTime.Today;
            }
            else if (NavigationName == "BPHistory")
            {
                var text = AppResources.bphistory;
                try
                {
                    Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(text);
                }
                catch (Exception exbpAddText)
                {
                    Debug.WriteLine(exbpAddText.Message);
                    Title = text;
                }
            }
        }
        public void GoToClosePage()
        {
            btn_close.IsEnabled = false;
            Navigation.PopModalAsync();
        }
        protected override bool OnBackButtonPressed()
        {
            // The close logic is queued on the main thread because it touches controls and may
            // show a dialog.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (NavigationName == "AddBP")
                    GoToClose();
                else if (NavigationName == "BPHistory")
                    GoToClosePage();

            });
            // Returning true consumes the hardware back press, so only GoToClose or GoToClosePage
            // closes the page.
            return true;
        }
        public async Task<bool> SaveBPDetails()
        {
            var success = false;
            try
            {
                // The overlay and spinner are shown before any work starts. Every exit path below
                // hides them again and re-enables save and cancel.
                cnt_actBackgnd.IsVisible = true;
                st_layer.IsVisible = true;
                ai_indicator.IsVisible = true;
                ai_indicator.IsEnabled = true;
                ai_indicator.IsRunning = true;
                lbl_loatext.Text = AppResources.savedatamsg;
                var dateObser = "";
                // A null field is turned into an empty string, so the JSON sends "" rather than
                // null.
                if (ent_diasvalu.Text == "" || ent_diasvalu.Text == null)
                {
                    ent_diasvalu.Text = "";
                }
                if (ent_systvalue.Text == "" || ent_systvalue.Text == null)
                {
                    ent_systvalue.Text = "";
                }
                try
                {
                    // The date is sent as yyyy-MM-dd. If formatting fails, dateObser stays an
                    // empty string and the request still goes out.
                    dateObser = dp_adddate.Date.ToString("yyyy-MM-dd");
                }
                catch (Exception exdpDateString)
                {
                    Debug.WriteLine(exdpDateString.Message);
                }

                var url = ApiConstants.SaveBPinfo;
                JObject bpInfoDetails = new JObject();
                // BPcategoryID and BloodPressureInfoID are sent as fixed values. The logged-in
                // doctor is recorded as both creator and updater.
                bpInfoDetails.Add("UserID", UserID);
                bpInfoDetails.Add("BPcategoryID", 1);
                bpInfoDetails.Add("Systolic", ent_systvalue.Text);
                bpInfoDetails.Add("Diastolic", ent_diasvalu.Text);
                bpInfoDetails.Add("DateOfObservation", dateObser);
                bpInfoDetails.Add("BloodPressureInfoID", 0);
                bpInfoDetails.Add("CreatedBy", ApiConstants.LoginDoctorID);
                bpInfoDetails.Add("UpdatedBy", ApiConstants.LoginDoctorID);
                bpInfoDetails.Add("CommentID",CommentID);
                // When offline, no request is sent and only the internet alert is shown.
                if (CheckInternet.IsConnecttoNET())
                {
                    try
                    {
                        var getResult = await PatientsinfoApiServices.SaveBPInfo(bpInfoDetails, url);
                        // On success the overlay is hidden before GoToDashboardPage shows its
                        // message and pops the page with the returned NewID.
                        if (getResult.IsSuccessful)
                        {
                            btn_save.IsEnabled = true;
                            lbl_cancel.IsEnabled = true;
                            success = true;
                            ai_indicator.IsVisible = false;
                            ai_indicator.IsEnabled = false;
                            ai_indicator.IsRunning = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                            var id = getResult.NewID;
                            GoToDashboardPage(id);
                        }
                        else
                        {
                            btn_save.IsEnabled = true;
                            lbl_cancel.IsEnabled = true;
                            success = false;
                            ai_indicator.IsVisible = false;
                            ai_indicator.IsEnabled = false;
                            ai_indicator.IsRunning = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                            // A failed response shows the server's error message text.
                            await DisplayAlert(AppResources.error, getResult.ErrorMessage.ToString(), AppResources.ok);
                        }

                    }
                    catch (Exception ex)
                    {
                        btn_save.IsEnabled = true;
                        lbl_cancel.IsEnabled = true;
                        success = false;
                        Debug.WriteLine(ex.Message);
                        ai_indicator.IsVisible = false;
                        ai_indicator.IsEnabled = false;
                        ai_indicator.IsRunning = false;
                        st_layer.IsVisible = false;
                        cnt_actBackgnd.IsVisible = false;
                        // Any exception from the request shows the generic try-again alert.
                        await DisplayAlert(AppResources.failed, AppResources.bpaddfailtryagnalert, AppResources.ok);
                    }
                }
                else
                {
                    btn_save.IsEnabled = true;
                    lbl_cancel.IsEnabled = true;
                    success = false;
                    ai_indicator.IsVisible = false;
                    ai_indicator.IsEnabled = false;
                    ai_indicator.IsRunning = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                    await DisplayAlert(AppResources.error, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                btn_save.IsEnabled = true;
                lbl_cancel.IsEnabled = true;
                success = false;
                Debug.WriteLine(ex.Message);
                ai_indicator.IsVisible = false;
                ai_indicator.IsEnabled = false;
                ai_indicator.IsRunning = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
                await DisplayAlert(AppResources.failed, AppResources.bpaddfailtryagnalert, AppResources.ok);
            }
            return success;
        }
        async void OnSaveClicked(object sender, EventArgs e)
        {
            // && binds tighter than ||, so a save needs at least one non-empty reading; a date
            // must also be chosen, which cent_adddate still reading "Select Date" shows it has not
            // been.
            if (ent_systvalue.Text != null && ent_systvalue.Text != "" || ent_diasvalu.Text != null && ent_diasvalu.Text != "")
            {
                if (cent_adddate.Text != "Select Date")
                {
                    // Save and cancel are disabled during the request to block duplicate
                    // submissions. SaveBPDetails re-enables them on every failure path.
                    lbl_cancel.IsEnabled = false;
                    btn_save.IsEnabled = false;
                    await SaveBPDetails();
                }
                else
                    await DisplayAlert(AppResources.alert, AppResources.plsselctdatealert, AppResources.ok);
            }
            else
            {
                await DisplayAlert(AppResources.alert, AppResources.plsselonevalalert, AppResources.ok);
            }
        }
        void OnCloseClicked(object sender, EventArgs e)
        {
            // Disables the button before popping, so a second tap cannot request another pop.
            btn_close.IsEnabled = false;
            Navigation.PopModalAsync();
        }
        void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Clearing the selection right after the tap leaves no row highlighted.
            lv_bpList.SelectedItem = null;
        }
    }
}
