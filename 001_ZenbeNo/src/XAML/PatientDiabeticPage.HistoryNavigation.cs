/*
 * Closes this modal page and loads, sorts and pages the patient's diabetic readings, 20 rows at a
 * time. HistoryDetails shows a loading overlay and awaits GetUsesDiabHistoryDetails. That method
 * renders the locally stored rows through GetDiabeticHistoryfromDB, asks the web API for rows
 * newer than the saved refresh time, stores any it gets, and renders again. GoToDiaLeft and
 * GoToDiaRight reload and re-sort the same rows, then slice a page using ApiConstants.DbtCount as
 * the start offset and ApiConstants.LODbtCount as the end of the shown range. When
 * ApiConstants.PatientDBRefresh is 12, each close path records its outcome in
 * ApiConstants.PatiDBRefName before popping the modal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

using ZenbeNo.Models;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI;
using ZenbeNo.Utils;

using Newtonsoft.Json.Linq;

using Plugin.CrossPlacePicker;
using Plugin.Media.Abstractions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    public partial class PatientDiabeticPage : ContentPage
	{
        /// <summary>
        /// Shows the update message when id is 0 and the add message otherwise, then pops the
        /// modal. DisplayAlert is not awaited, so the pop starts without waiting for the alert to
        /// be dismissed. When PatientDBRefresh is 12, PatiDBRefName is set to "HealTabAdd" first to
        /// record that the page closed after a save.
        /// </summary>
        public void GoToDashboardPage(int id)
        {
            if (id == 0)
            {
                DisplayAlert(AppResources.success, AppResources.dibupdsucsalert, AppResources.ok);
            }
            else
            {
                DisplayAlert(AppResources.success, AppResources.dibaddsucsalert, AppResources.ok);
            }

            if (ApiConstants.PatientDBRefresh == 12)
            {
                ApiConstants.PatiDBRefName = "HealTabAdd";
                Navigation.PopModalAsync();
            }
            else
            {
                Navigation.PopModalAsync();
            }
        }

        /// <summary>
        /// The cancel label is disabled at once so repeated taps cannot start a second close. It is
        /// enabled again only when the user chooses to stay. On every other path the page is
        /// popped, so the label stays disabled.
        /// </summary>
        async void GoToClose()
        {
            lbl_cancel.IsEnabled = false;
            if (ViewName == "AddDiabetic")
            {
                // Treats the form as edited if either reading field has text, the date differs
                // from its "Select Date" placeholder, or a comment is chosen by ID or by name.
                // Only an edited form asks for confirmation.
                if (cent_fastbloodsugar.Text != null || cent_postprandialbloodsugar.Text != null || cent_adddate.Text != "Select Date" || CommentSelectID != 0 || CommentSelectName != "")
                {
                    var answer = await DisplayAlert(AppResources.alert, AppResources.donyouclosealert, AppResources.yes, AppResources.no);
                    if (answer)
                    {
                        GoToCancel();
                    }
                    else
                    {
                        lbl_cancel.IsEnabled = true;
                    }
                }
                else
                {
                    GoToCancel();
                }
            }
            else
            {
                GoToCancel();
            }
        }

        /// <summary>
        /// Pops the modal the same way GoToDashboardPage does, but records "HealTabCancel" so a
        /// cancel can be told apart from a save.
        /// </summary>
        public void GoToCancel()
        {
            if (ApiConstants.PatientDBRefresh == 12)
            {
                ApiConstants.PatiDBRefName = "HealTabCancel";
                Navigation.PopModalAsync();
            }
            else
            {
                Navigation.PopModalAsync();
            }
        }

        /// <summary>
        /// Wraps the history fetch in the loading overlay. The overlay is always hidden again
        /// afterwards, because GetUsesDiabHistoryDetails catches its own exceptions and returns
        /// false instead of throwing. The method is async void, so callers cannot await it.
        /// </summary>
        public async void HistoryDetails(int userid)
        {
            cnt_actBackgnd.IsVisible = true;
            st_layer.IsVisible = true;
            ai_loader.IsEnabled = true;
            ai_loader.IsVisible = true;
            ai_loader.IsRunning = true;
            lbl_loatext.Text = AppResources.fetchdata;
            await GetUsesDiabHistoryDetails(userid);
            ai_loader.IsEnabled = false;
            ai_loader.IsVisible = false;
            ai_loader.IsRunning = false;
            st_layer.IsVisible = false;
            cnt_actBackgnd.IsVisible = false;
        }

        /// <summary>
        /// Returns true only when the API returned rows and inserting them into the local database
        /// succeeded. It returns false when there are no new rows, when the device is offline, and
        /// when any step throws.
        /// </summary>
        public async Task<bool> GetUsesDiabHistoryDetails(int id)
        {
            bool InsertStatus = false;
            string RefreshDateTime = "";
            try
            {
                // This call is async void and is not awaited. The cached rows therefore start
                // rendering while the refresh lookups and the API call below run.
                GetDiabeticHistoryfromDB(id);

                // Both lookups use API ID 170. The first reads the general refresh record, and the
                // second reads the record for this patient.
                List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(170);
                List<patientlastrefreshapi> PatientDetails = await LastRefreshDBServices.SelectPatientWithApiID(170, id);
                // The patient's own refresh time is preferred. If there is none, the general
                // record's time is used. If neither list has rows, RefreshDateTime stays an empty
                // string and is sent as is.
                if (PatientDetails.Count > 0 && PatientDetails != null)
                {
                    RefreshDateTime = PatientDetails[0].RefreshDateTime;
                }
                else if(ObjLastRefresh.Count > 0)
                {
                    RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                }

                var APIUrl = ApiConstants.GetDiabeticHistoryInfo;
                JObject JObjBody = new JObject();
                // The request body holds the user ID, a fixed "English" language type and the
                // refresh time chosen above.
                JObjBody.Add("UserId", id);
                JObjBody.Add("LanguageType", "English");
                JObjBody.Add("RefreshDateTime", RefreshDateTime);

                // When offline, an alert is shown and false is returned. The cached rows already
                // rendered at the start of this method stay on screen.
                if (CheckInternet.IsConnecttoNET())
                {
                    try
                    {
                        var PatientDiabeticDetailsApi = await ZenbeNo.Services.WebAPI.WebApiServices.PatientsinfoApiServices.GetUserDiabeticListAPI(JObjBody, APIUrl);
                        // Only a non-empty API result updates the refresh record and the local
                        // table. An empty result leaves both unchanged and falls through to return
                        // false.
                        if (PatientDiabeticDetailsApi.ObjDiabeticHistoryInfoList.Count > 0)
                        {
                            patientlastrefreshapi LRD = new patientlastrefreshapi();
                            // The new per-patient record copies its ID and ApiName from the first
                            // general refresh row. If that list is empty, this index throws, the
                            // catch below returns false, and nothing is inserted.
                            LRD.ID = ObjLastRefresh[0].ID;
                            LRD.ApiName = ObjLastRefresh[0].ApiName;
                            LRD.UserID = id;
                            if (PatientDiabeticDetailsApi.ObjDiabeticHistoryInfoList.Count > 0)
                            {
                                // The refresh time saved for the next request comes from the first
                                // row the API returned.
                                LRD.RefreshDateTime = PatientDiabeticDetailsApi.ObjDiabeticHistoryInfoList[0].RefreshDateTime;
                                await LastRefreshDBServices.UpdatePatientLastRefreshApi(LRD);
                            }
                            // After the insert, the list is rebuilt from the database so it shows
                            // stored and new rows together.
                            InsertStatus = await PatientsinfoDBServices.InsertDiabeticHistoryListAsync(PatientDiabeticDetailsApi.ObjDiabeticHistoryInfoList);
                            GetDiabeticHistoryfromDB(id);
                        }
                        return InsertStatus;
                    }
                    catch(Exception exx)
                    {
                        // Any API or database failure in this block is reported only as false. The
                        // message is read and then discarded.
                        string exs = exx.Message.ToString();
                        InsertStatus = false;
                        return InsertStatus;
                    }
                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);

                    InsertStatus = false;
                    return InsertStatus;

                }
            }
            catch (Exception ex)
            {
                string sss = ex.Message.ToString();
                InsertStatus = false;
                return InsertStatus;
            }
        }

        /// <summary>
        /// Loads every stored reading for the user and blanks out missing values. It sorts the rows
        /// newest first and shows the first page of 20. Because the method is async void, all
        /// exceptions are swallowed in the outer catch and the list keeps whatever it showed
        /// before.
        /// </summary>
        async void GetDiabeticHistoryfromDB(int id)
        {
            try
            {
                DiabeticHistoryDetails = await PatientsinfoDBServices.GetDiabeticHistoryByID(id);

                if (DiabeticHistoryDetails.Count > 0)
                {
                    lv_diabeticList.IsVisible = true;
                    gri_diabut.IsVisible = true;
                    foreach (var item in DiabeticHistoryDetails)
                    {
                        try
                        {
                            // A fasting reading of 0 is shown as empty: a white colour and "-" as
                            // the level. The catch applies the same defaults if reading the item
                            // throws.
                            if (item.FastingReading == 0)
                            {
                                string strdata = "#ffffff";
                                item.ColorCodes = strdata.TrimEnd();
                                item.Level = "-";
                            }


                        }
                        catch (Exception ex)
                        {
                            string sss = ex.Message.ToString();
                            string strdata = "#ffffff";
                            item.ColorCodes = strdata.TrimEnd();
                            item.Level = "-";
                        }

                        try
                        {
                            // The post-prandial reading gets the same treatment as the fasting
                            // one, through its own PP colour and level fields.
                            if (item.PPReading == 0)
                            {
                                string strdata = "#ffffff";
                                item.PPColorCodes = strdata.TrimEnd();
                                item.PPLevel = "-";
                            }

                        }
                        catch (Exception ex)
                        {
                            string sss = ex.Message.ToString();
                            string strdata = "#ffffff";
                            item.PPColorCodes = strdata.TrimEnd();
                            item.PPLevel = "-";
                        }
                    }

                    try
                    {
                        // Sorts by observation date, descending, with ties broken by higher
                        // DiabeticInfoId. ToList forces every date to be parsed inside the try, so
                        // a single row that does not match "dd-MM-yyyy" makes the whole list retry
                        // with "dd/MM/yyyy". If that also fails, rows are ordered by
                        // DiabeticInfoId alone.
                        DiabeticHistoryDetails = DiabeticHistoryDetails.OrderByDescending(x => DateTime.ParseExact(x.DateofObservation, "dd-MM-yyyy", null)).ThenByDescending(x => x.DiabeticInfoId).ToList();
                    }
                    catch (Exception ex)
                    {
                        string sss = ex.Message.ToString();
                        try
                        {
                            DiabeticHistoryDetails = DiabeticHistoryDetails.OrderByDescending(x => DateTime.ParseExact(x.DateofObservation, "dd/MM/yyyy", null)).ThenByDescending(x => x.DiabeticInfoId).ToList();

                        }
                        catch (Exception xe)
                        {
                            string q = xe.Message.ToString();
                            DiabeticHistoryDetails = DiabeticHistoryDetails.OrderByDescending(x => x.DiabeticInfoId).ToList();

                        }
                    }

                    // On the first page the left arrow is always hidden. The right arrow appears
                    // only when more than 20 rows exist.
                    if (DiabeticHistoryDetails.Count > 20)
                    {
                        imv_dialeft.IsVisible = false;
                        imv_diaright.IsVisible = true;
                    }
                    else
                    {
                        imv_dialeft.IsVisible = false;
                        imv_diaright.IsVisible = false;
                    }

                    List<diabeticshistory> itemsSourceList = new List<diabeticshistory>();
                    try
                    {
                        // Take(20) returns every row when there are 20 or fewer, so a short
                        // history fits on one page.
                        itemsSourceList = DiabeticHistoryDetails.Take(20).ToList();
                    }
                    catch (Exception ex)
                    {
                        string qqq = ex.Message.ToString();
                        itemsSourceList = DiabeticHistoryDetails;
                    }

                    // Sets the paging state that GoToDiaLeft and GoToDiaRight continue from. With
                    // 45 rows, LODbtCount becomes 20 and the label reads "1-20".
                    ApiConstants.DbtCount = 1;
                    ApiConstants.LODbtCount = itemsSourceList.Count;

                    lbl_dianumber.Text = "1" + "-" + ApiConstants.LODbtCount;

                    lv_diabeticList.ItemsSource = itemsSourceList;

                    // The loader is hidden here as well, so the overlay also clears when this
                    // method runs without HistoryDetails.
                    ai_loader.IsVisible = false;
                    ai_loader.IsRunning = false;
                    ai_loader.IsEnabled = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                }
                else
                {
                    // With no rows, the paging controls are hidden but the list stays visible,
                    // bound to an empty list.
                    gri_diabut.IsVisible = false;
                    lv_diabeticList.IsVisible = true;
                    DiabeticHistoryDetails = new List<diabeticshistory>();
                    lv_diabeticList.ItemsSource = DiabeticHistoryDetails;
                }
            }
            catch (Exception ex)
            {
                string sss = ex.Message.ToString();
            }
        }

        /// <summary>
        /// Reloads and re-sorts the rows exactly as GetDiabeticHistoryfromDB does, so the offsets
        /// used for paging point at the same order. It then shows the page before the current one.
        /// </summary>
        async void GoToDiaLeft()
        {
            try
            {
                DiabeticHistoryDetails = await PatientsinfoDBServices.GetDiabeticHistoryByID(UserID);

                if (DiabeticHistoryDetails.Count > 0)
                {
                    lv_diabeticList.IsVisible = true;
                    gri_diabut.IsVisible = true;
                    foreach (var item in DiabeticHistoryDetails)
                    {

                        try
                        {
                            if (item.FastingReading == 0)
                            {
                                string strdata = "#ffffff";
                                item.ColorCodes = strdata.TrimEnd();
                                item.Level = "-";
                            }


                        }
                        catch (Exception ex)
                        {
                            string sss = ex.Message.ToString();
                            string strdata = "#ffffff";
                            item.ColorCodes = strdata.TrimEnd();
                            item.Level = "-";
                        }

                        try
                        {
                            if (item.PPReading == 0)
                            {
                                string strdata = "#ffffff";
                                item.PPColorCodes = strdata.TrimEnd();
                                item.PPLevel = "-";
                            }

                        }
                        catch (Exception ex)
                        {
                            string sss = ex.Message.ToString();
                            string strdata = "#ffffff";
                            item.PPColorCodes = strdata.TrimEnd();
                            item.PPLevel = "-";
                        }
                    }

                    try
                    {
                        DiabeticHistoryDetails = DiabeticHistoryDetails.OrderByDescending(x => DateTime.ParseExact(x.DateofObservation, "dd-MM-yyyy", null)).ThenByDescending(x => x.DiabeticInfoId).ToList();
                    }
                    catch (Exception ex)
                    {
                        string sss = ex.Message.ToString();
                        try
                        {
                            DiabeticHistoryDetails = DiabeticHistoryDetails.OrderByDescending(x => DateTime.ParseExact(x.DateofObservation, "dd/MM/yyyy", null)).ThenByDescending(x => x.DiabeticInfoId).ToList();

                        }
                        catch (Exception xe)
                        {
                            string q = xe.Message.ToString();
                            DiabeticHistoryDetails = DiabeticHistoryDetails.OrderByDescending(x => x.DiabeticInfoId).ToList();

                        }
                    }

                    // Moves the start offset back one page. For example, with 45 rows shown as
                    // "41-45", DbtCount goes from 40 to 20 and the label becomes "21-40". A
                    // further step gives DbtCount 0 and "1-20".
                    ApiConstants.DbtCount -= 20;

                    List<diabeticshistory> itemsSourceList = new List<diabeticshistory>();
                    try
                    {
                        // Skip and Take return an empty or shorter list rather than throwing when
                        // the offset runs past the end.
                        itemsSourceList = DiabeticHistoryDetails.Skip(ApiConstants.DbtCount).Take(20).ToList();
                    }
                    catch (Exception ex)
                    {
                        string qqq = ex.Message.ToString();
                        itemsSourceList = DiabeticHistoryDetails;
                    }

                    // The end of the range is the start plus the number of rows actually taken.
                    // This is what GoToDiaRight resumes from.
                    ApiConstants.LODbtCount = ApiConstants.DbtCount + itemsSourceList.Count;
                    
                    lbl_dianumber.Text = (ApiConstants.DbtCount + 1) + "-" + ApiConstants.LODbtCount;

                    // An offset of 0 means the first page is shown, so only the right arrow is
                    // offered there.
                    if (ApiConstants.DbtCount == 0)
                    {
                        imv_dialeft.IsVisible = false;
                        imv_diaright.IsVisible = true;
                    }
                    else
                    {
                        imv_dialeft.IsVisible = true;
                        imv_diaright.IsVisible = true;
                    }

                    lv_diabeticList.ItemsSource = itemsSourceList;

                    ai_loader.IsVisible = false;
                    ai_loader.IsRunning = false;
                    ai_loader.IsEnabled = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                }
                else
                {
                    gri_diabut.IsVisible = false;
                    lv_diabeticList.IsVisible = true;
                    DiabeticHistoryDetails = new List<diabeticshistory>();
                    lv_diabeticList.ItemsSource = DiabeticHistoryDetails;
                }
            }
            catch (Exception ex)
            {
                string sss = ex.Message.ToString();
            }
        }

        /// <summary>
        /// Reloads and re-sorts the rows the same way, then shows the page that starts where the
        /// current one ended.
        /// </summary>
        async void GoToDiaRight()
        {
            try
            {
                DiabeticHistoryDetails = await PatientsinfoDBServices.GetDiabeticHistoryByID(UserID);

                if (DiabeticHistoryDetails.Count > 0)
                {
                    lv_diabeticList.IsVisible = true;
                    gri_diabut.IsVisible = true;
                    foreach (var item in DiabeticHistoryDetails)
                    {

                        try
                        {
                            if (item.FastingReading == 0)
                            {
                                string strdata = "#ffffff";
                                item.ColorCodes = strdata.TrimEnd();
                                item.Level = "-";
                            }


                        }
                        catch (Exception ex)
                        {
                            string sss = ex.Message.ToString();
                            string strdata = "#ffffff";
                            item.ColorCodes = strdata.TrimEnd();
                            item.Level = "-";
                        }

                        try
                        {
                            if (item.PPReading == 0)
                            {
                                string strdata = "#ffffff";
                                item.PPColorCodes = strdata.TrimEnd();
                                item.PPLevel = "-";
                            }

                        }
                        catch (Exception ex)
                        {
                            string sss = ex.Message.ToString();
                            string strdata = "#ffffff";
                            item.PPColorCodes = strdata.TrimEnd();
                            item.PPLevel = "-";
                        }
                    }

                    try
                    {
                        DiabeticHistoryDetails = DiabeticHistoryDetails.OrderByDescending(x => DateTime.ParseExact(x.DateofObservation, "dd-MM-yyyy", null)).ThenByDescending(x => x.DiabeticInfoId).ToList();
                    }
                    catch (Exception ex)
                    {
                        string sss = ex.Message.ToString();
                        try
                        {
                            DiabeticHistoryDetails = DiabeticHistoryDetails.OrderByDescending(x => DateTime.ParseExact(x.DateofObservation, "dd/MM/yyyy", null)).ThenByDescending(x => x.DiabeticInfoId).ToList();

                        }
                        catch (Exception e)
                        {
                            string q = e.Message.ToString();
                            DiabeticHistoryDetails = DiabeticHistoryDetails.OrderByDescending(x => x.DiabeticInfoId).ToList();

                        }
                    }

                    // The new start is the previous end. With 45 rows and "1-20" shown, DbtCount
                    // becomes 20, 20 rows are taken, and the label reads "21-40". The next step
                    // takes the last 5 rows and shows "41-45".
                    ApiConstants.DbtCount = ApiConstants.LODbtCount;

                    List<diabeticshistory> itemsSourceList = new List<diabeticshistory>();
                    try
                    {
                        itemsSourceList = DiabeticHistoryDetails.Skip(ApiConstants.LODbtCount).Take(20).ToList();
                    }
                    catch (Exception ex)
                    {
                        string qqq = ex.Message.ToString();
                        itemsSourceList = DiabeticHistoryDetails;
                    }

                    ApiConstants.LODbtCount = ApiConstants.DbtCount + itemsSourceList.Count;
                    
                    lbl_dianumber.Text = (ApiConstants.DbtCount + 1) + "-" + ApiConstants.LODbtCount;

                    // When the range end reaches the total row count, this is the last page, so
                    // the right arrow is hidden.
                    if (ApiConstants.LODbtCount == DiabeticHistoryDetails.Count)
                    {
                        imv_dialeft.IsVisible = true;
                        imv_diaright.IsVisible = false;
                    }
                    else
                    {
                        imv_dialeft.IsVisible = true;
                        imv_diaright.IsVisible = true;
                    }

                    lv_diabeticList.ItemsSource = itemsSourceList;

                    ai_loader.IsVisible = false;
                    ai_loader.IsRunning = false;
                    ai_loader.IsEnabled = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                }
                else
                {
                    gri_diabut.IsVisible = false;
                    lv_diabeticList.IsVisible = true;
                    DiabeticHistoryDetails = new List<diabeticshistory>();
                    lv_diabeticList.ItemsSource = DiabeticHistoryDetails;
                }
            }
            catch (Exception ex)
            {
                string sss = ex.Message.ToString();
            }
        }

        /// <summary>
        /// Disables the button before popping so a second tap cannot pop again. Unlike GoToCancel,
        /// this path does not set PatiDBRefName.
        /// </summary>
        void OnCloseClicked(object sender, EventArgs e)
        {
            btn_close.IsEnabled = false;
            Navigation.PopModalAsync();
        }

        void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Clears the selection right away so tapped rows never stay highlighted.
            lv_diabeticList.SelectedItem = null;
        }

        void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            lv_diabeticList.SelectedItem = null;
        }

        /// <summary>
        /// Always returns true, so the system back action never pops the page directly. In
        /// AddDiabetic mode it goes through the unsaved-changes check in GoToClose. In DiabHistory
        /// mode it calls GoToClosePage. Any other ViewName leaves the page open.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (ViewName == "AddDiabetic")
                {
                    GoToClose();
                }
                else if (ViewName == "DiabHistory")
                {
                    GoToClosePage();
                }
            });
            return true;
        }
    }
}
