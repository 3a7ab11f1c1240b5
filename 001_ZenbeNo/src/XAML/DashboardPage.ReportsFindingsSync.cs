/*
 * Loads a patient's reports and top findings and investigations from the local database into
 * dashboard lists, and syncs the findings from a web API. The list loaders sort rows newest first,
 * show at most three rows with a "more" button for the rest, and size the list and its frame from
 * the row count. Each sync method sends the user id, language and a last-refresh timestamp, stores
 * new rows, applies updates and deletions, saves the newest refresh time and reloads from the
 * database. Selecting a report switches the dashboard to the reports section. Page fields such as
 * isBusy, UserReportsDetails, UserFAIDetails and PatientReportDetailsApi are shared across these
 * methods, and exceptions are caught and dropped.
 */
using ZenbeNo.PCLUtils;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZenbeNo.XAML
{
    public partial class DashboardPage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Async void, so callers cannot await it; the list on screen changes only after the
        /// database read completes. It fills UserReportsDetails, sorts it, trims it to three rows
        /// for display and wires the selection handler.
        /// </summary>
        public async void GetUserReportsfromDb(int id)
        {
            try
            {
                // The isBusy field is raised through the IsBusy notification so bound indicators
                // update; it is reset on both the success path and the catch path.
                isBusy = true;
                OnPropertyChanged("IsBusy");
                UserReportsDetails = await PatientsinfoDBServices.GetPatientReports(id);
                if (UserReportsDetails.Count > 0)
                {
                    lv_reporList.IsVisible = true;
                    try
                    {
                        // Sorts newest first by DateOfReport read as dd-MM-yyyy, with ties broken
                        // by the higher ReportId. ToList forces every date to parse, so one row in
                        // another format throws. For example, "05/03/2021" fails here and is
                        // retried below as dd/MM/yyyy.
                        UserReportsDetails = UserReportsDetails.OrderByDescending(x => DateTime.ParseExact(x.DateOfReport, "dd-MM-yyyy", null)).ThenByDescending(x => x.ReportId).ToList();
                    }
                    catch (Exception ex)
                    {
                        string _exeption = ex.Message.ToString();
                        try
                        {
                            // Second attempt with slashes. If the rows mix both formats, both
                            // attempts throw and the list is ordered by ReportId alone.
                            UserReportsDetails = UserReportsDetails.OrderByDescending(x => DateTime.ParseExact(x.DateOfReport, "dd/MM/yyyy", null)).ThenByDescending(x => x.ReportId).ToList();
                        }
                        catch (Exception exx)
                        {
                            string Exception1 = exx.Message.ToString();
                            UserReportsDetails = UserReportsDetails.OrderByDescending(x => x.ReportId).ToList();
                        }
                    }
                    // Holds only the rows shown on the dashboard; UserReportsDetails keeps the
                    // full sorted list.
                    List<patientreportslist> NewUserReportsDetails = new List<patientreportslist>();
                    // With more than three reports the "more" button appears and only the three
                    // newest are bound. With three or fewer, all rows are shown and the same list
                    // instance is reused.
                    if (UserReportsDetails.Count > 3)
                    {
                        btn_repomore.IsVisible = true;
                        try
                        {
                            NewUserReportsDetails = (UserReportsDetails.Take(3)).ToList();
                        }
                        catch (Exception exx)
                        {
                            string Exception1 = exx.Message.ToString();
                        }
                    }
                    else
                    {
                        btn_repomore.IsVisible = false;
                        NewUserReportsDetails = UserReportsDetails;
                    }
                    // Row heights are fixed, so the height grows linearly. Three rows give
                    // 3*90+3*10 = 300 for the list and 3*90+3*15 = 315 for the frame.
                    lv_reporList.HeightRequest = (NewUserReportsDetails.Count * 90) + (NewUserReportsDetails.Count * 10);
                    fra_reports.HeightRequest = (NewUserReportsDetails.Count * 90) + (NewUserReportsDetails.Count * 15);
                    lv_reporList.ItemsSource = NewUserReportsDetails;

                    // Removing before adding keeps exactly one handler attached however often this
                    // loader runs, so one tap opens the report only once.
                    lv_reporList.ItemSelected -= ReportsList_ItemSelected;
                    lv_reporList.ItemSelected += ReportsList_ItemSelected;
                }
                else
                {
                    // With no reports the frame gets a fixed height of 130. An empty list is still
                    // bound so rows from an earlier patient are cleared.
                    fra_reports.HeightRequest = 130;
                    btn_repomore.IsVisible = false;
                    UserReportsDetails = new List<patientreportslist>();
                    lv_reporList.IsVisible = true;
                    lv_reporList.ItemsSource = UserReportsDetails;
                }
                isBusy = false;
                OnPropertyChanged("IsBusy");
            }
            catch (Exception ex)
            {
                string Exception1 = ex.Message.ToString();
                isBusy = false;
                OnPropertyChanged("IsBusy");
            }
        }

        /// <summary>
        /// Opens the reports section for the tapped report. It stores its ids, hides the other
        /// dashboard sections, shows a loading overlay while the latest or past list loads, then
        /// hides the overlay and clears the selection.
        /// </summary>
        async void ReportsList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // The as cast yields null for items that are not reports. The null check is made on
            // e.SelectedItem, which also filters out the null event raised when the selection is
            // cleared at the end.
            patientreportslist _userReport = (e.SelectedItem as patientreportslist);
            if (e.SelectedItem != null)
            {
                int _uReportID = _userReport.ReportId;
                UserID = _userReport.UserId;
                ReportID = _userReport.ReportId;
                int _uPatientID = _userReport.UserId;
                // ApiConstants.ReportID is static, so the chosen report id stays visible to other
                // code after this page moves on.
                ApiConstants.ReportID = _userReport.ReportId;
                // Only the reports stack (st_reports) is left visible; every other section frame
                // and stack is hidden.
                fra_healthp.IsVisible = false;
                fra_prescr.IsVisible = false;
                fra_reports.IsVisible = false;
                fra_medicines.IsVisible = false;
                fra_discus.IsVisible = false;
                fra_fiandinv.IsVisible = false;
                st_fiandinv.IsVisible = false;
                st_discussion.IsVisible = false;
                st_reports.IsVisible = true;
                st_prescri.IsVisible = false;
                st_medicines.IsVisible = false;
                st_health.IsVisible = false;
                frame_reports.IsVisible = false;
                // The background, layer and spinner form the loading overlay that covers the page
                // until the awaited list load finishes.
                cnt_actBackgnd.IsVisible = true;
                st_layer.IsVisible = true;
                ai_indicator.IsVisible = true;
                ai_indicator.IsEnabled = true;
                ai_indicator.IsRunning = true;
                lbl_loatext.Text = Resx.AppResources.fetchdata;
                // A status of exactly "Latest" shows the add-report icon, colours the latest tab
                // (63,94,155) and greys the past tab (122,122,122), then loads latest reports. Any
                // other status, including null, takes the past-reports branch with the colours
                // swapped.
                if (_userReport.ReportStatus == "Latest")
                {
                    imv_addrert.IsVisible = true;
                    btn_latestre.TextColor = Color.FromRgb(63, 94, 155);
                    btn_pastre.TextColor = Color.FromRgb(122, 122, 122);
                    bv_latestre.IsVisible = true;
                    bv_pastre.IsVisible = false;
                    await GetLatestReportsList(this.UserID);
                }
                else
                {
                    imv_addrert.IsVisible = false;
                    btn_latestre.TextColor = Color.FromRgb(122, 122, 122);
                    btn_pastre.TextColor = Color.FromRgb(63, 94, 155);
                    bv_latestre.IsVisible = false;
                    bv_pastre.IsVisible = true;
                    await GetPastReportsList(this.UserID);
                }
                // Runs after either awaited load, so the overlay is removed only once the list has
                // been fetched.
                ai_indicator.IsVisible = false;
                ai_indicator.IsEnabled = false;
                ai_indicator.IsRunning = false;
                this.st_layer.IsVisible = false;
                this.cnt_actBackgnd.IsVisible = false;

                // Clearing SelectedItem lets the same row be tapped again. The ItemSelected event
                // it raises carries a null item, which the check at the top ignores.
                try
                {
                    ((ListView)sender).SelectedItem = null;
                }
                catch (Exception ex)
                {
                    string Exception1 = ex.Message.ToString();
                }
            }
        }

        #region FIANIN Section
        /// <summary>
        /// Method to get user FI and IN updates from API
        /// </summary>
        /// <param name="id">patient ID</param>
        /// <returns>bool</returns>
        public async Task<bool> GetUserFIAINAPI(int id)
        {
            // True only when inserting new findings reported success. It stays false when offline,
            // when the server reports no changes, when only updates or deletions came back, or
            // when anything throws.
            bool insertresult = false;
            // Stays empty when neither a per-patient nor a global refresh record exists, and is
            // sent that way in the request.
            string RefreshDateTime = "";
            try
            {
                //get patients previously loaded data.
                GetUserFAIfromDb(id);
                // The cached load started just above is async void and not awaited, so it runs
                // alongside these lookups and cached rows can appear before the sync.
                List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID((int)PCLUtils.APIType.GetUserFAIAsyncApi);
                List<patientlastrefreshapi> _userLastRefresh = await LastRefreshDBServices.SelectPatientWithApiID((int)PCLUtils.APIType.GetUserFAIAsyncApi, id);
                // The patient's own last refresh time takes precedence; the API-wide record is the
                // fallback.
                if (_userLastRefresh.Count > 0 && _userLastRefresh != null)
                {
                    RefreshDateTime = _userLastRefresh[0].RefreshDateTime;
                }
                else if (ObjLastRefresh.Count > 0)
                {
                    RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                }
                // Example body for patient 12:
                // {"UserId":12,"languagetype":"English","RefreshDateTime":"<stored value>"}.
                JObject jsonbj = new JObject();
                jsonbj.Add("UserId", id);
                jsonbj.Add("languagetype", "English");
                jsonbj.Add("RefreshDateTime", RefreshDateTime);
                string _URL = ApiConstants.GetTopFindingAndInvestigation;
                // When offline, an alert is shown and false is returned without any sync.
                if (CheckInternet.IsConnecttoNET())
                {
                    try
                    {
                        // PatientReportDetailsApi is a page field that GetUserFIAINRefrAPI also
                        // overwrites, so it holds whichever response arrived last.
                        PatientReportDetailsApi = await PatientsinfoApiServices.GetUserFAIListAPI(jsonbj, _URL);
                        // Database work happens only if at least one of the new, deleted or
                        // updated lists has entries.
                        if (PatientReportDetailsApi.ObjFindingandInvestigationList.Count > 0 || PatientReportDetailsApi.ObjFaIDeleteList.Count > 0 || PatientReportDetailsApi.ObjFaIUpdateList.Count > 0)
                        {
                            patientlastrefreshapi objLastRefreshPatient = new patientlastrefreshapi();
                            // Copies the id and name of the API-wide record into the per-patient
                            // record. When the global list is empty this indexing throws, the
                            // catch below swallows it and nothing is stored.
                            objLastRefreshPatient.ID = ObjLastRefresh[0].ID;
                            objLastRefreshPatient.ApiName = ObjLastRefresh[0].ApiName;
                            objLastRefreshPatient.UserID = id;
                            // The timestamp advances only when the insert succeeded and there is
                            // at least one new row; the first row's RefreshDateTime is taken.
                            // Responses with only updates or deletions leave the stored time
                            // unchanged, so the next call sends the same value.
                            insertresult = await PatientsinfoDBServices.InsertPatientTopFAIAsync(PatientReportDetailsApi.ObjFindingandInvestigationList);
                            if (insertresult && PatientReportDetailsApi.ObjFindingandInvestigationList.Count > 0)
                            {
                                objLastRefreshPatient.RefreshDateTime = PatientReportDetailsApi.ObjFindingandInvestigationList[0].RefreshDateTime;
                                await LastRefreshDBServices.UpdatePatientLastRefreshApi(objLastRefreshPatient);
                            }
                            //insert FI and IN Updates for patient to database
                            try
                            {
                                // Updates and deletions each sit in their own try, so a failure in
                                // one still lets the other and the reload run.
                                if (PatientReportDetailsApi.ObjFaIUpdateList.Count > 0)
                                {
                                    await UpdateFAIList(PatientReportDetailsApi.ObjFaIUpdateList);
                                }
                            }
                            catch (Exception ex)
                            {
                                string Exception1 = ex.Message.ToString();
                            }
                            //delete FI and IN for patient in database
                            try
                            {
                                if (PatientReportDetailsApi.ObjFaIDeleteList.Count > 0)
                                {
                                    await DeleteFAIList(PatientReportDetailsApi.ObjFaIDeleteList);
                                }
                            }
                            catch (Exception ex)
                            {
                                string Exception1 = ex.Message.ToString();
                            }
                            // Reloads from the database so the lists show the merged result of
                            // inserts, updates and deletions.
                            GetUserFAIfromDb(id);
                        }
                    }
                    catch (Exception ex)
                    {
                        string Exception1 = ex.Message.ToString();
                    }
                }
                else
                {
                    await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plscheckinter, Resx.AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                string Exception1 = ex.Message.ToString();
            }
            return insertresult;
        }

        /// <summary>
        /// Method to get user FI and IN updates from API
        /// </summary>
        /// <param name="id">patient ID</param>
        /// <returns>bool</returns>
        public async Task<bool> GetUserLatestFAIAPI(int id, string RefreshDate, lastrefreshapi ObjLastRefresh)
        {
            // Same sync as GetUserFIAINAPI, except the caller supplies the refresh time and the
            // API-wide record. There is no cached preload, and the response stays in a local
            // variable instead of the shared field.
            bool insertresult = false;
            try
            {
                JObject jsonbj = new JObject();
                jsonbj.Add("UserId", id);
                jsonbj.Add("languagetype", "English");
                jsonbj.Add("RefreshDateTime", RefreshDate);
                string _URL = ApiConstants.GetTopFindingAndInvestigation;
                if (CheckInternet.IsConnecttoNET())
                {
                    try
                    {
                        // Kept local, so concurrent calls for other patients do not overwrite
                        // PatientReportDetailsApi.
                        Models.WebAPIModelsAsync.PatientHealthDetailModel PatientFAIDetailsApi = await PatientsinfoApiServices.GetUserFAIListAPI(jsonbj, _URL);
                        if (PatientFAIDetailsApi.ObjFindingandInvestigationList.Count > 0 || PatientFAIDetailsApi.ObjFaIDeleteList.Count > 0 || PatientFAIDetailsApi.ObjFaIUpdateList.Count > 0)
                        {
                            patientlastrefreshapi objLastRefreshPatient = new patientlastrefreshapi();
                            // A null ObjLastRefresh throws here, and the surrounding catch skips
                            // the rest of the sync.
                            objLastRefreshPatient.ID = ObjLastRefresh.ID;
                            objLastRefreshPatient.ApiName = ObjLastRefresh.ApiName;
                            objLastRefreshPatient.UserID = id;
                            insertresult = await PatientsinfoDBServices.InsertPatientTopFAIAsync(PatientFAIDetailsApi.ObjFindingandInvestigationList);
                            // As in GetUserFIAINAPI, the patient's refresh time is saved only
                            // after a successful insert of at least one new row.
                            if (insertresult && PatientFAIDetailsApi.ObjFindingandInvestigationList.Count > 0)
                            {
                                objLastRefreshPatient.RefreshDateTime = PatientFAIDetailsApi.ObjFindingandInvestigationList[0].RefreshDateTime;
                                await LastRefreshDBServices.UpdatePatientLastRefreshApi(objLastRefreshPatient);
                            }
                            //insert FI and IN Updates for patient to database
                            try
                            {
                                if (PatientFAIDetailsApi.ObjFaIUpdateList.Count > 0)
                                {
                                    await UpdateFAIList(PatientFAIDetailsApi.ObjFaIUpdateList);
                                }
                            }
                            catch (Exception ex)
                            {
                                string Exception1 = ex.Message.ToString();
                            }
                            //delete FI and IN for patient in database
                            try
                            {
                                if (PatientFAIDetailsApi.ObjFaIDeleteList.Count > 0)
                                {
                                    await DeleteFAIList(PatientFAIDetailsApi.ObjFaIDeleteList);
                                }
                            }
                            catch (Exception ex)
                            {
                                string Exception1 = ex.Message.ToString();
                            }
                            // Reloads the lists from the database after the changes are applied.
                            GetUserFAIfromDb(id);
                        }
                    }
                    catch (Exception ex)
                    {
                        string Exception1 = ex.Message.ToString();
                    }
                }
                else
                {
                    await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plscheckinter, Resx.AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                string Exception1 = ex.Message.ToString();
            }
            return insertresult;
        }

        /// <summary>
        /// Method to get user FI and IN updates from API
        /// </summary>
        /// <param name="id">patient ID</param>
        /// <returns>bool</returns>
        public async Task<bool> GetUserFIAINRefrAPI(int id)
        {
            // Refresh variant of GetUserFIAINAPI. It skips the cached preload and, once the server
            // answers, reloads the lists and stops the ai_mainfiandin spinner whether or not
            // anything changed.
            bool insertresult = false;
            string RefreshDateTime = "";
            try
            {
                // Refresh time is chosen as in GetUserFIAINAPI: the per-patient record first, then
                // the API-wide one.
                List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID((int)PCLUtils.APIType.GetUserFAIAsyncApi);
                List<patientlastrefreshapi> _userLastRefresh = await LastRefreshDBServices.SelectPatientWithApiID((int)PCLUtils.APIType.GetUserFAIAsyncApi, id);
                if (_userLastRefresh.Count > 0 && _userLastRefresh != null)
                {
                    RefreshDateTime = _userLastRefresh[0].RefreshDateTime;
                }
                else if (ObjLastRefresh.Count > 0)
                {
                    RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                }
                JObject jsonbj = new JObject();
                jsonbj.Add("UserId", id);
                jsonbj.Add("languagetype", "English");
                jsonbj.Add("RefreshDateTime", RefreshDateTime);
                string _URL = ApiConstants.GetTopFindingAndInvestigation;
                if (CheckInternet.IsConnecttoNET())
                {
                    try
                    {
                        // Writes the shared PatientReportDetailsApi field that GetUserFIAINAPI
                        // also uses.
                        PatientReportDetailsApi = await PatientsinfoApiServices.GetUserFAIListAPI(jsonbj, _URL);
                        if (PatientReportDetailsApi.ObjFindingandInvestigationList.Count > 0 || PatientReportDetailsApi.ObjFaIDeleteList.Count > 0 || PatientReportDetailsApi.ObjFaIUpdateList.Count > 0)
                        {
                            patientlastrefreshapi objLastRefreshPatient = new patientlastrefreshapi();
                            // Same indexing as the other sync methods, so an empty API-wide list
                            // ends the sync in the catch below.
                            objLastRefreshPatient.ID = ObjLastRefresh[0].ID;
                            objLastRefreshPatient.ApiName = ObjLastRefresh[0].ApiName;
                            objLastRefreshPatient.UserID = id;
                            insertresult = await PatientsinfoDBServices.InsertPatientTopFAIAsync(PatientReportDetailsApi.ObjFindingandInvestigationList);
                            if (insertresult && PatientReportDetailsApi.ObjFindingandInvestigationList.Count > 0)
                            {
                                objLastRefreshPatient.RefreshDateTime = PatientReportDetailsApi.ObjFindingandInvestigationList[0].RefreshDateTime;
                                await LastRefreshDBServices.UpdatePatientLastRefreshApi(objLastRefreshPatient);
                            }
                            //insert FI and IN Updates for patient to database
                            try
                            {
                                if (PatientReportDetailsApi.ObjFaIUpdateList.Count > 0)
                                {
                                    await UpdateFAIList(PatientReportDetailsApi.ObjFaIUpdateList);
                                }
                            }
                            catch (Exception ex)
                            {
                                string Exception1 = ex.Message.ToString();
                            }
                            //delete FI and IN for patient in database
                            try
                            {
                                if (PatientReportDetailsApi.ObjFaIDeleteList.Count > 0)
                                {
                                    await DeleteFAIList(PatientReportDetailsApi.ObjFaIDeleteList);
                                }
                            }
                            catch (Exception ex)
                            {
                                string Exception1 = ex.Message.ToString();
                            }
                            // The spinner is stopped right after starting the reload, not after
                            // the reload's database read completes.
                            GetUserFAIfromDb(id);
                            ai_mainfiandin.IsRunning = false;
                            ai_mainfiandin.IsEnabled = false;
                            ai_mainfiandin.IsVisible = false;
                        }
                        else
                        {
                            // No changes came back, but the lists are still reloaded and the
                            // spinner stopped so the pull-to-refresh state ends.
                            GetUserFAIfromDb(id);
                            ai_mainfiandin.IsRunning = false;
                            ai_mainfiandin.IsEnabled = false;
                            ai_mainfiandin.IsVisible = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        // When this catch or the offline branch is taken, the ai_mainfiandin
                        // spinner is left in whatever state it was.
                        string Exception1 = ex.Message.ToString();
                    }
                }
                else
                {
                    await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plscheckinter, Resx.AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                string Exception1 = ex.Message.ToString();
            }
            return insertresult;
        }

        /// <summary>
        /// Method to get user Top FI and IN from Database
        /// </summary>
        /// <param name="id">UserID</param>
        public async void GetUserFAIfromDb(int id)
        {
            // Async void loader for the findings list. It marks rows created by the logged-in
            // doctor, sorts them newest first, binds at most three and sizes the list and frame.
            try
            {
                isBusy = true;
                OnPropertyChanged("IsBusy");
                // UserFAIDetails keeps the full list; only the trimmed copy below is bound.
                UserFAIDetails = await PatientsinfoDBServices.GetPatientTopFAI(id);
                if (UserFAIDetails.Count > 0)
                {
                    lv_fiandinList.IsVisible = true;
                    foreach (patientfinindetails ObjFAI in UserFAIDetails)
                    {
                        // IsArchiveImage is true only for entries whose createdby equals
                        // ApiConstants.LoginDoctorID, and it is reset to false for all others on
                        // every reload.
                        if (ObjFAI.createdby == ApiConstants.LoginDoctorID)
                        {
                            ObjFAI.IsArchiveImage = true;
                        }
                        else
                        {
                            ObjFAI.IsArchiveImage = false;
                        }
                    }
                    try
                    {
                        // Same scheme as the reports list: FAIDate as dd-MM-yyyy, then dd/MM/yyyy,
                        // then FAIID alone if either format fails on any row. Ties go to the
                        // higher FAIID.
                        UserFAIDetails = UserFAIDetails.OrderByDescending(x => DateTime.ParseExact(x.FAIDate, "dd-MM-yyyy", null)).ThenByDescending(x => x.FAIID).ToList();
                    }
                    catch (Exception ex)
                    {
                        string _exeption = ex.Message.ToString();
                        try
                        {
                            UserFAIDetails = UserFAIDetails.OrderByDescending(x => DateTime.ParseExact(x.FAIDate, "dd/MM/yyyy", null)).ThenByDescending(x => x.FAIID).ToList();
                        }
                        catch (Exception exx)
                        {
                            string Exception1 = exx.Message.ToString();
                            UserFAIDetails = UserFAIDetails.OrderByDescending(x => x.FAIID).ToList();
                        }
                    }
                    List<patientfinindetails> NewUserFAIDetails = new List<patientfinindetails>();
                    // More than three findings shows the "more" button and binds the three newest;
                    // otherwise all rows are bound.
                    if (UserFAIDetails.Count > 3)
                    {
                        btn_faimore.IsVisible = true;
                        try
                        {
                            NewUserFAIDetails = (UserFAIDetails.Take(3)).ToList();
                        }
                        catch (Exception exx)
                        {
                            string Exception1 = exx.Message.ToString();
                        }
                    }
                    else
                    {
                        btn_faimore.IsVisible = false;
                        NewUserFAIDetails = UserFAIDetails;
                    }
                    // Three rows give 3*93+3*10 = 309 for the list and 3*94+3*25 = 357 for the
                    // frame.
                    lv_fiandinList.HeightRequest = (NewUserFAIDetails.Count * 93) + (NewUserFAIDetails.Count * 10);
                    fra_fiandinv.HeightRequest = (NewUserFAIDetails.Count * 94) + (NewUserFAIDetails.Count * 25);
                    lv_fiandinList.ItemsSource = NewUserFAIDetails;

                    // Re-subscribing after removal keeps a single FAIList_ItemSelected handler
                    // across reloads.
                    lv_fiandinList.ItemSelected -= FAIList_ItemSelected;
                    lv_fiandinList.ItemSelected += FAIList_ItemSelected;
                }
                else
                {
                    // No findings: fixed frame height of 130, and an empty list is bound so
                    // earlier rows disappear.
                    fra_fiandinv.HeightRequest = 130;
                    btn_faimore.IsVisible = false;
                    UserFAIDetails = new List<patientfinindetails>();
                    lv_fiandinList.IsVisible = true;
                    lv_fiandinList.ItemsSource = UserFAIDetails;
                }
                // Busy is cleared here and in the catch below, so a failed read does not leave the
                // indicator on.
                isBusy = false;
                OnPropertyChanged("IsBusy");
            }
            catch (Exception ex)
            {
                string Exception1 = ex.Message.ToString();
                isBusy = false;
                OnPropertyChanged("IsBusy");
            }
        }
        #endregion
    }
}
