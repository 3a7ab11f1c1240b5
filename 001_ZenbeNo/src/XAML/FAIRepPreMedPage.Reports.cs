/*
 * Loads a patient's reports from the local database into a list view, sorts them newest first, and
 * marks which ones are checked against a shared selection. GetLatestReportList shows the local
 * copy first, then asks the web API for changes since the stored refresh time. It inserts new
 * reports, marks updated ones, deletes removed ones, records the new refresh time and reloads the
 * list. Toggling a row's switch adds it to or removes it from RepCheckedList; reaching five
 * checked rows disables the others, and unchecking one re-enables them. OnAppearing reloads
 * whichever list ApiConstants.FAINavig names, and the back button routes through GotoCancelPage by
 * NavigationName.
 */
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    public partial class FAIRepPreMedPage : ContentPage
    {
        /// <summary>
        /// Being async void, callers cannot await this load; any exception is swallowed by the
        /// outer catch, leaving the list as it was.
        /// </summary>
        public async void GetLatestReportsfromDb(int id)
        {
            try
            {
                LatestReportsDetails = await PatientsinfoDBServices.GetLatestReports(id);
                if (LatestReportsDetails.Count > 0)
                {
                    lv_reporList.IsEnabled = true;
                    try
                    {
                        // ToList evaluates every key, so one DateOfReport that does not match
                        // "dd-MM-yyyy" throws and the whole list is re-sorted with the slash
                        // format instead. Reports on the same date are ordered by higher ReportId
                        // first.
                        LatestReportsDetails = LatestReportsDetails.OrderByDescending(x =>
                        {
                            return DateTime.ParseExact(x.DateOfReport, "dd-MM-yyyy", null);
                        }).ThenByDescending(x => x.ReportId).ToList();
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            LatestReportsDetails = LatestReportsDetails.OrderByDescending(x =>
                            {
                                return DateTime.ParseExact(x.DateOfReport, "dd/MM/yyyy", null);
                            }).ThenByDescending(x => x.ReportId).ToList();
                        }
                        catch (Exception ex1)
                        {
                            ex1.Message.ToString();
                            // Last resort when dates fit neither format: order by ReportId alone,
                            // newest id first.
                            LatestReportsDetails = LatestReportsDetails.OrderByDescending(x => x.ReportId).ToList();
                        }
                    }
                    // FAIRepCheckList holds reports checked on an earlier visit. With exactly
                    // five, any row not among them is unchecked and disabled so no sixth can be
                    // picked. With fewer, every row is enabled and matching rows are checked;
                    // other rows keep the Ischecked value loaded from the database.
                    if (ApiConstants.FAIRepCheckList.Count > 0)
                    {
                        for (int i = 0; i < LatestReportsDetails.Count; i++)
                        {

                            if (ApiConstants.FAIRepCheckList.Count == 5)
                            {
                                if (!ApiConstants.FAIRepCheckList.Any(x => x.ReportId == LatestReportsDetails[i].ReportId))
                                {
                                    LatestReportsDetails[i].Ischecked = false;
                                    LatestReportsDetails[i].IsEnabled = false;
                                }
                                else
                                {
                                    LatestReportsDetails[i].Ischecked = true;
                                }
                            }
                            else
                            {
                                LatestReportsDetails[i].IsEnabled = true;
                                if (ApiConstants.FAIRepCheckList.Any(c => c.ReportId == LatestReportsDetails[i].ReportId))
                                {
                                    LatestReportsDetails[i].Ischecked = true;
                                }
                            }
                        }
                        // Copies the earlier selection into RepCheckedList by ReportId, so
                        // repeated loads do not add the same report twice and inflate the count
                        // that limits selection.
                        foreach (var checkedreport in ApiConstants.FAIRepCheckList)
                        {
                            if (!RepCheckedList.Any(c => c.ReportId == checkedreport.ReportId))
                                RepCheckedList.Add(checkedreport);
                        }
                    }
                        lv_reporList.ItemsSource = LatestReportsDetails;
                    // Detaching before attaching keeps exactly one handler on the list, however
                    // many times the list is reloaded.
                    lv_reporList.ItemSelected -= this.LatestReports_Selected;
                    lv_reporList.ItemSelected += this.LatestReports_Selected;
                }
                else
                {
                    // An empty list still replaces ItemsSource so rows from an earlier load
                    // disappear.
                    LatestReportsDetails = new List<patientreportslist>();
                    lv_reporList.ItemsSource = LatestReportsDetails;
                }
            }
            catch (Exception ex)
            { ex.Message.ToString(); }
        }
        /// <summary>
        /// Opens the report details page modally with the row's report and user ids and the
        /// "FAIViewRep" tag, then clears the selection.
        /// </summary>
        private void LatestReports_Selected(object sender, SelectedItemChangedEventArgs e)
        {
            var lstitem = e.SelectedItem as patientreportslist;

            // Clearing SelectedItem below raises ItemSelected again with a null item; this check
            // ignores that second event. Clearing also lets the same row be tapped again, because
            // ItemSelected fires only when the selection changes.
            if (e.SelectedItem != null)
            {
                int reportid = lstitem.ReportId;
                int userid = lstitem.UserId;
                string navigation = "FAIViewRep";
                Navigation.PushModalAsync(new NavigationPage(new PatientReportDetails(reportid, userid, navigation)), false);
                try
                {
                    ((ListView)sender).SelectedItem = null;
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }
            }
        }
        /// <summary>
        /// Wraps ReportList and raises a change notification so bindings see a replaced collection.
        /// </summary>
        public ObservableCollection<patientreportslist> Reports
        {
            get
            {
                return ReportList;
            }
            set
            {
                ReportList = value;
                OnPropertyChanged("Reports");
            }
        }
        /// <summary>
        /// Returns true only when the API sent new reports and they were inserted; offline,
        /// update-only or delete-only responses return false.
        /// </summary>
        public async Task<bool> GetLatestReportList(int id)
        {
            bool insertresult = false;
            string RefreshDateTime = "";
            try
            {
                // Not awaited: the cached rows are shown while the refresh time is looked up and
                // the API is called.
                GetLatestReportsfromDb(id);

                // The refresh time saved for this patient is preferred over the general entry for
                // the same API id; with neither, an empty string is sent.
                var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(136);
                var patientlastrefresh = await LastRefreshDBServices.SelectPatientWithApiID(136, id);
                if (patientlastrefresh.Count > 0 && patientlastrefresh != null)
                {
                    RefreshDateTime = patientlastrefresh[0].RefreshDateTime;
                }
                else if (ObjLastRefresh.Count > 0)
                {
                    RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                }
                JObject param = new JObject();
                param.Add("UserId", id);
                param.Add("languagetype", "English");
                param.Add("RefreshDateTime", RefreshDateTime);
                string url = ApiConstants.GetPatientLatestReports;
                // Offline, only an alert is shown and the local list stays as loaded above.
                if (CheckInternet.IsConnecttoNET())
                {
                    try
                    {
                        PatientReportDetailsApi = await PatientsinfoApiServices.GetUserReportsListAPI(param, url);
                        // Any non-empty list among new, updated and deleted reports starts a sync;
                        // when all three are empty, only the loader overlay is hidden.
                        if (PatientReportDetailsApi.ObjMyReportsList.Count > 0 || PatientReportDetailsApi.objReportUpdateList.Count > 0 || PatientReportDetailsApi.objReportDeleteList.Count > 0)
                        {
                            patientlastrefreshapi objlastrefresh = new patientlastrefreshapi();
                            // Copies the id and API name from the general refresh entry; if no
                            // such entry exists, indexing throws and the catch below skips the
                            // rest of the sync.
                            objlastrefresh.ID = ObjLastRefresh[0].ID;
                            objlastrefresh.ApiName = ObjLastRefresh[0].ApiName;
                            objlastrefresh.UserID = id;
                            insertresult = await PatientsinfoDBServices.InsertReportsAsync(PatientReportDetailsApi.ObjMyReportsList);
                            // The stored refresh time advances only after a successful insert, and
                            // it is taken from the first new report.
                            if (insertresult && PatientReportDetailsApi.ObjMyReportsList.Count > 0)
                            {
                                objlastrefresh.RefreshDateTime = PatientReportDetailsApi.ObjMyReportsList[0].RefreshDateTime;
                                await LastRefreshDBServices.UpdatePatientLastRefreshApi(objlastrefresh);
                            }
                            try
                            {
                                // Updates and deletes each have their own try, so a failure in one
                                // does not stop the other or the reload after them.
                                if (PatientReportDetailsApi.objReportUpdateList.Count > 0)
                                {
                                    UpdateReportsList(PatientReportDetailsApi.objReportUpdateList);
                                }
                            }
                            catch (Exception ex)
                            {
                                ex.Message.ToString();
                            }
                            try
                            {
                                if (PatientReportDetailsApi.objReportDeleteList.Count > 0)
                                {
                                    DeleteReportsList(PatientReportDetailsApi.objReportDeleteList);
                                }
                            }
                            catch (Exception ex)
                            {
                                ex.Message.ToString();
                            }
                            // Reloads from the database so inserted, updated and deleted rows all
                            // show.
                            GetLatestReportsfromDb(id);
                            ai_loader.IsVisible = false;
                            ai_loader.IsEnabled = false;
                            ai_loader.IsRunning = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgd.IsVisible = false;
                        }
                        else
                        {
                            ai_loader.IsVisible = false;
                            ai_loader.IsEnabled = false;
                            ai_loader.IsRunning = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgd.IsVisible = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                    }
                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return insertresult;
        }
        /// <summary>
        /// Marks each listed report as Old and stores its IsUpdated flag, waiting on each statement
        /// in turn. If any statement fails, every row is rewritten setting only the status. Returns
        /// true when the last pass wrote at least one row; an empty list returns false.
        /// </summary>
        public bool UpdateReportsList(IList<ObjReportUpdateList> myreports)
        {
            bool intresult = false;
            try
            {
                for (int i = 0; i < myreports.Count; i++)
                {
                    string query = "update patientreportslist set ReportStatus='Old', IsUpdated = ? where ReportId = ?";
                    // Wait blocks the calling thread until the statement finishes, and a failed
                    // statement surfaces here as an exception, which switches to the status-only
                    // pass.
                    App.Database.DBConnection().ExecuteAsync(query, myreports[i].IsUpdated.ToString(), myreports[i].ReportId).Wait();
                    intresult = true;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                intresult = false;
                try
                {
                    for (int i = 0; i < myreports.Count; i++)
                    {
                        string query1 = "update patientreportslist set ReportStatus='Old' where ReportId = ?";
                        App.Database.DBConnection().ExecuteAsync(query1, myreports[i].ReportId).Wait();
                        intresult = true;
                    }
                }
                catch (Exception ex1)
                {
                    ex1.Message.ToString();
                    intresult = false;
                }
            }
            return intresult;
        }
        /// <summary>
        /// Removes each listed report and then its photos by ReportId. Returns true once the loop
        /// ends, so an empty list also gives true. A failure midway leaves rows deleted earlier
        /// removed and returns false.
        /// </summary>
        public bool DeleteReportsList(IList<ObjReportDeleteList> myreports)
        {
            bool intresult = false;
            try
            {
                for (int i = 0; i < myreports.Count; i++)
                {
                    string query = "Delete from patientreportslist where ReportId = ?";
                    App.Database.DBConnection().ExecuteAsync(query, myreports[i].ReportId).Wait();
                    string query1 = "Delete from patientreportphotos where ReportId = ?";
                    App.Database.DBConnection().ExecuteAsync(query1, myreports[i].ReportId).Wait();
                }
                intresult = true;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                intresult = false;

            }
            return intresult;
        }
        /// <summary>
        /// Returning true stops the platform's default back navigation; the cancel logic is queued
        /// on the main thread because it changes controls.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                GotoCancelPage();
            });
            return true;
        }
        /// <summary>
        /// Disables the three cancel labels so repeated taps cannot start a second cancel;
        /// OnAppearing enables them again. A NavigationName other than the three handled leaves
        /// them disabled.
        /// </summary>
        public void GotoCancelPage()
        {
            lbl_recancel.IsEnabled = false;
            lbl_precancel.IsEnabled = false;
            lbl_medcancel.IsEnabled = false;
            if (NavigationName == "Reports")
            {
                GotoRepCancel();
            }
            else if (NavigationName == "Prescriptions")
            {
                GotoPresCancel();
            }
            else if (NavigationName == "Medicines")
            {
                GotoMedCancel();
            }
        }
        /// <summary>
        /// Each branch shows the loading overlay, starts a load and hides the overlay. The loaders
        /// are async void and not awaited, so the overlay is hidden as soon as they start, not when
        /// their data arrives.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            lbl_recancel.IsEnabled = true;
            lbl_precancel.IsEnabled = true;
            lbl_medcancel.IsEnabled = true;
            // The three Select values are left in FAINavig, so every reappearance reloads that
            // list; View and Cancel reset it to an empty string, so the next appearance changes
            // nothing.
            if (ApiConstants.FAINavig == "SelectRepList")
            {
                cnt_actBackgd.IsVisible = true;
                st_layer.IsVisible = true;
                ai_loader.IsVisible = true;
                ai_loader.IsEnabled = true;
                ai_loader.IsRunning = true;
                lbl_loatext.Text = AppResources.fetchdata;
                GetLatestReportsfromDb(UserID);
                ai_loader.IsVisible = false;
                ai_loader.IsEnabled = false;
                ai_loader.IsRunning = false;
                st_layer.IsVisible = false;
                cnt_actBackgd.IsVisible = false;
            }
            else if (ApiConstants.FAINavig == "SelectPrescList")
            {
                cnt_actBackgd.IsVisible = true;
                st_layer.IsVisible = true;
                ai_loader.IsVisible = true;
                ai_loader.IsEnabled = true;
                ai_loader.IsRunning = true;
                lbl_loatext.Text = AppResources.fetchdata;
                GetActivePrescfromDb(UserID);
                ai_loader.IsVisible = false;
                ai_loader.IsEnabled = false;
                ai_loader.IsRunning = false;
                st_layer.IsVisible = false;
                cnt_actBackgd.IsVisible = false;
            }
            else if (ApiConstants.FAINavig == "SelectMedList")
            {
                cnt_actBackgd.IsVisible = true;
                st_layer.IsVisible = true;
                ai_loader.IsVisible = true;
                ai_loader.IsEnabled = true;
                ai_loader.IsRunning = true;
                lbl_loatext.Text = AppResources.fetchdata;
                GetMedicinesFromDb(UserID);
                ai_loader.IsVisible = false;
                ai_loader.IsEnabled = false;
                ai_loader.IsRunning = false;
                st_layer.IsVisible = false;
                cnt_actBackgd.IsVisible = false;
            }
            else if (ApiConstants.FAINavig == "View")
            {
                cnt_actBackgd.IsVisible = true;
                st_layer.IsVisible = true;
                ai_loader.IsVisible = true;
                ai_loader.IsEnabled = true;
                ai_loader.IsRunning = true;
                ApiConstants.FAINavig = "";
                ai_loader.IsVisible = false;
                ai_loader.IsEnabled = false;
                ai_loader.IsRunning = false;
                st_layer.IsVisible = false;
                cnt_actBackgd.IsVisible = false;
            }
            else if (ApiConstants.FAINavig == "Cancel")
            {
                cnt_actBackgd.IsVisible = true;
                st_layer.IsVisible = true;
                ai_loader.IsVisible = true;
                ai_loader.IsEnabled = true;
                ai_loader.IsRunning = true;
                ApiConstants.FAINavig = "";
                ai_loader.IsVisible = false;
                ai_loader.IsEnabled = false;
                ai_loader.IsRunning = false;
                st_layer.IsVisible = false;
                cnt_actBackgd.IsVisible = false;
            }
        }
        /// <summary>
        /// Handles a row's switch; the row's report comes from the switch's BindingContext, and a
        /// non-report context is ignored.
        /// </summary>
        private void OnRepToggleClicked(object sender, ToggledEventArgs e)
        {
            Switch item = (Switch)sender;
            try
            {
                var objitem = item.BindingContext as patientreportslist;
                if (objitem != null)
                {
                    if (e.Value)
                    {
                        ISRepChecked = true;
                        // While fewer than six are held, the row is checked and added once by
                        // ReportId; otherwise the switch state is reset and the limit alert is
                        // shown without waiting for it.
                        if (RepCheckedList.Count < 6)
                        {
                            objitem.Ischecked = true;
                            if (!RepCheckedList.Any(c => c.ReportId == objitem.ReportId))
                            {
                                RepCheckedList.Add(objitem);
                                // The fifth addition reloads the list with every unchecked row
                                // disabled, so no more can be switched on.
                                if (RepCheckedList.Count == 5)
                                {
                                    GetReportsList(objitem);
                                }
                            }
                        }
                        else
                        {
                            objitem.Ischecked = false;
                            ISRepChecked = false;
                            DisplayAlert(AppResources.alert, AppResources.maxfivrep, AppResources.ok);
                        }
                    }
                    else
                    {
                        objitem.Ischecked = false;
                        ISRepChecked = false;
                        // Removes every entry with this ReportId; the Any check before each Add
                        // keeps this to one. The reload after it re-enables unchecked rows because
                        // the count has dropped below five.
                        for (int i = 0; i < RepCheckedList.Count; i++)
                        {
                            if (RepCheckedList[i].ReportId == objitem.ReportId)
                            {
                                RepCheckedList.RemoveAt(i);
                            }
                        }
                        GetEnReportsList(objitem);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }
        /// <summary>
        /// Reloads the user's reports and locks the selection: rows in RepCheckedList are checked,
        /// every other row is unchecked and disabled. Dates are parsed from DateFormat with the
        /// slash format only, falling back to ReportId order.
        /// </summary>
        public async void GetReportsList(patientreportslist objreport)
        {
            LatestReportsDetails = await PatientsinfoDBServices.GetLatestReports(UserID);
            foreach (var item in LatestReportsDetails)
            {
                if (!RepCheckedList.Any(x => x.ReportId == item.ReportId))
                {
                    item.Ischecked = false;
                    item.IsEnabled = false;
                }
                else
                {
                    item.Ischecked = true;
                }
            }
            try
            {
                LatestReportsDetails = LatestReportsDetails.OrderByDescending(x =>
                {
                    return DateTime.ParseExact(x.DateFormat, "dd/MM/yyyy", null);
                }).ThenByDescending(x => x.ReportId).ToList();
            }
            catch(Exception ex)
            {
                ex.Message.ToString();
                LatestReportsDetails = LatestReportsDetails.OrderByDescending(x => x.ReportId).ToList();
            }
            lv_reporList.ItemsSource = LatestReportsDetails;
            lv_reporList.ItemSelected -= this.LatestReports_Selected;
            lv_reporList.ItemSelected += this.LatestReports_Selected;
        }
        /// <summary>
        /// Same reload as GetReportsList, except that unchecked rows are enabled, reopening the
        /// selection after a report is unchecked.
        /// </summary>
        public async void GetEnReportsList(patientreportslist objreport)
        {
            LatestReportsDetails = await PatientsinfoDBServices.GetLatestReports(UserID);
            foreach (var item in LatestReportsDetails)
            {
                if (!RepCheckedList.Any(x => x.ReportId == item.ReportId))
                {
                    item.Ischecked = false;
                    item.IsEnabled = true;
                }
                else
                {
                    item.Ischecked = true;
                }
            }
            try
            {
                LatestReportsDetails = LatestReportsDetails.OrderByDescending(x =>
                {
                    return DateTime.ParseExact(x.DateFormat, "dd/MM/yyyy", null);
                }).ThenByDescending(x => x.ReportId).ToList();
            }
            catch(Exception ex)
            {
                ex.Message.ToString();
                LatestReportsDetails = LatestReportsDetails.OrderByDescending(x => x.ReportId).ToList();
            }
            lv_reporList.ItemsSource = LatestReportsDetails;
            lv_reporList.ItemSelected -= this.LatestReports_Selected;
            lv_reporList.ItemSelected += this.LatestReports_Selected;
        }
    }
}
