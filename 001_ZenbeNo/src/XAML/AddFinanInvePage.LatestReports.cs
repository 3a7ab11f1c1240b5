/*
 * Restores the add-financial-investigation form each time the page appears. It refills the fields
 * from values kept in static ApiConstants fields and uses ApiConstants.FAINavig to decide which
 * checked lists to rebuild and which data to fetch. For reports, it first loads rows from the
 * local database into ApiConstants.FAIRepCheckList. It then asks the web API for anything that
 * changed since the last refresh time, inserts new rows, marks updated rows as old, deletes
 * removed rows and reloads the list. Most failures are caught and dropped where they happen, so
 * the form keeps whatever state it had reached.
 */
#region NameSpaces
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Globalization;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.PCLUtils;
using ZenbeNo.Utils;
using Newtonsoft.Json.Linq;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Models;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.Resx;
#endregion
namespace ZenbeNo.XAML
{
    /// <summary>
    /// AddFinanInvePage  class to make the logic
    /// </summary>
    public partial class AddFinanInvePage : ContentPage
    {
        /// <summary>
        /// Picks one branch from the value of ApiConstants.FAINavig. The three "Add…" branches
        /// rebuild two checked lists and then fetch the third kind of data. The three "Checked…"
        /// branches only rebuild all three lists from existing state. The two cancel branches only
        /// clear FAINavig. Because the method is async void, the page cannot await it. Awaiting the
        /// fetch inside a branch keeps the loading overlay up until the fetch returns.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            var NavTitleTexts = AppResources.addfinandinve;
            try
            {
                // Upper-cases the title with the current culture's rules. If that throws, the
                // resource text is used unchanged.
                this.Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(NavTitleTexts);
            }
            catch (Exception e)
            {
                e.Message.ToString();
                this.Title = NavTitleTexts;
            }
            // Re-enables these controls on every appearance so they respond again when the user
            // returns to the page.
            imv_mainaddprescri.IsEnabled = true;
            imv_mainaddmedi.IsEnabled = true;
            imv_mainaddrert.IsEnabled = true;
            lbl_cancel.IsEnabled = true;
            // Each "Add…" branch first shows the loading overlay and sets the status text. It then
            // restores the date and the four text fields from ApiConstants.
            if (ApiConstants.FAINavig == "AddRepList")
            {
                cnt_actBackgd.IsVisible = true;
                st_layer.IsVisible = true;
                ai_loader.IsVisible = true;
                ai_loader.IsEnabled = true;
                ai_loader.IsRunning = true;
                lbl_loatext.Text = AppResources.fetchdata;
                try
                {
                    // FAIDate must match dd/MM/yyyy exactly. If it is null or in any other format,
                    // ParseExact throws and the catch sets the picker to today.
                    dp_adddate.Date = DateTime.ParseExact(ApiConstants.FAIDate, "dd/MM/yyyy", null);

                }
                catch (Exception e)
                {
					e.Message.ToString();
                    // Formatting today's date and parsing it back gives today at midnight. The
                    // time part is dropped, so the value cannot exceed the picker's MaximumDate of
                    // DateTime.Today.
                    dp_adddate.Date = DateTime.ParseExact( DateTime.Now.ToString("dd/MM/yyyy"), "dd/MM/yyyy", null);
                }
                clab_adddocname.Text = ApiConstants.FAIDoctorName;
                cent_addproname.Text = ApiConstants.FAIProblemDetails;
                cent_addfaidesc.Text = ApiConstants.FAIDescription;
                cent_adddiadesc.Text = ApiConstants.FAIDiagonDescription;
                // Prescriptions and medicines are rebuilt from stored state. The reports list is
                // filled by the awaited fetch below.
                GetPrescCheckedList();
                GetMedChekedList();
                // The report sync is awaited so the overlay stays visible until the network call
                // and database writes have finished.
                await GetLatestReportList(UserID);
                ai_loader.IsVisible = false;
                ai_loader.IsEnabled = false;
                ai_loader.IsRunning = false;
                st_layer.IsVisible = false;
                cnt_actBackgd.IsVisible = false;
            }
            else if (ApiConstants.FAINavig == "AddPrescList")
            {
                cnt_actBackgd.IsVisible = true;
                st_layer.IsVisible = true;
                ai_loader.IsVisible = true;
                ai_loader.IsEnabled = true;
                ai_loader.IsRunning = true;
                lbl_loatext.Text = AppResources.fetchdata;
                try
                {
                    dp_adddate.Date = DateTime.ParseExact(ApiConstants.FAIDate, "dd/MM/yyyy", null);
                }
                catch (Exception e)
                {
					e.Message.ToString();
                    dp_adddate.Date = DateTime.ParseExact(DateTime.Now.ToString("dd/MM/yyyy"), "dd/MM/yyyy", null);
                }
                clab_adddocname.Text = ApiConstants.FAIDoctorName;
                cent_addproname.Text = ApiConstants.FAIProblemDetails;
                cent_addfaidesc.Text = ApiConstants.FAIDescription;
                cent_adddiadesc.Text = ApiConstants.FAIDiagonDescription;

                // Mirrors the report branch: reports and medicines are rebuilt from stored state,
                // and prescriptions are fetched.
                GetReportCheckedList();
                GetMedChekedList();
                await GetActivePrescriptionsList(UserID);
                ai_loader.IsVisible = false;
                ai_loader.IsEnabled = false;
                ai_loader.IsRunning = false;
                st_layer.IsVisible = false;
                cnt_actBackgd.IsVisible = false;
            }
            else if (ApiConstants.FAINavig == "AddMedList")
            {
                cnt_actBackgd.IsVisible = true;
                st_layer.IsVisible = true;
                ai_loader.IsVisible = true;
                ai_loader.IsEnabled = true;
                ai_loader.IsRunning = true;
                lbl_loatext.Text = AppResources.fetchdata;
                try
                {
                    dp_adddate.Date = DateTime.ParseExact(ApiConstants.FAIDate, "dd/MM/yyyy", null);
                }
                catch (Exception e)
                {
					e.Message.ToString();
                    dp_adddate.Date = DateTime.ParseExact(DateTime.Now.ToString("dd/MM/yyyy"), "dd/MM/yyyy", null);
                }
                clab_adddocname.Text = ApiConstants.FAIDoctorName;
                cent_addproname.Text = ApiConstants.FAIProblemDetails;
                cent_addfaidesc.Text = ApiConstants.FAIDescription;
                cent_adddiadesc.Text = ApiConstants.FAIDiagonDescription;
                GetReportCheckedList();
                GetPrescCheckedList();
                // The schedule is fetched only when a medicine id has been stored. Zero or a
                // negative value skips the call and leaves that part empty.
                if (ApiConstants.FAIMedID > 0)
                {
                    await GetScheduleMedicineListAsync(ApiConstants.FAIMedID);
                }
                ai_loader.IsVisible = false;
                ai_loader.IsEnabled = false;
                ai_loader.IsRunning = false;
                st_layer.IsVisible = false;
                cnt_actBackgd.IsVisible = false;
            }
            else if (ApiConstants.FAINavig == "CheckedRepList")
            {
                cnt_actBackgd.IsVisible = true;
                st_layer.IsVisible = true;
                ai_loader.IsVisible = true;
                ai_loader.IsEnabled = true;
                ai_loader.IsRunning = true;
                lbl_loatext.Text = AppResources.fetchdata;
                try
                {
                    dp_adddate.Date = DateTime.ParseExact(ApiConstants.FAIDate, "dd/MM/yyyy", null);

                }
                catch (Exception e)
                {
					e.Message.ToString();
                    dp_adddate.Date = DateTime.ParseExact(DateTime.Now.ToString("dd/MM/yyyy"), "dd/MM/yyyy", null);
                }
                clab_adddocname.Text = ApiConstants.FAIDoctorName;
                cent_addproname.Text = ApiConstants.FAIProblemDetails;
                cent_addfaidesc.Text = ApiConstants.FAIDescription;
                cent_adddiadesc.Text = ApiConstants.FAIDiagonDescription;
                // Makes no network call. All three checked lists are rebuilt from what is already
                // kept, so this branch is quick.
                GetReportCheckedList();
                GetPrescCheckedList();
                GetMedChekedList();
                ai_loader.IsVisible = false;
                ai_loader.IsEnabled = false;
                ai_loader.IsRunning = false;
                st_layer.IsVisible = false;
                cnt_actBackgd.IsVisible = false;
            }
            else if (ApiConstants.FAINavig == "CheckedPresList")
            {
                cnt_actBackgd.IsVisible = true;
                st_layer.IsVisible = true;
                ai_loader.IsVisible = true;
                ai_loader.IsEnabled = true;
                ai_loader.IsRunning = true;
                lbl_loatext.Text = AppResources.fetchdata;
                try
                {
                    dp_adddate.Date = DateTime.ParseExact(ApiConstants.FAIDate, "dd/MM/yyyy", null);

                }
                catch (Exception e)
                {
                    e.Message.ToString();
                    dp_adddate.Date = DateTime.ParseExact(DateTime.Now.ToString("dd/MM/yyyy"), "dd/MM/yyyy", null);
                }
                clab_adddocname.Text = ApiConstants.FAIDoctorName;
                cent_addproname.Text = ApiConstants.FAIProblemDetails;
                cent_addfaidesc.Text = ApiConstants.FAIDescription;
                cent_adddiadesc.Text = ApiConstants.FAIDiagonDescription;
                GetPrescCheckedList();
                GetMedChekedList();
                GetReportCheckedList();
                ai_loader.IsVisible = false;
                ai_loader.IsEnabled = false;
                ai_loader.IsRunning = false;
                st_layer.IsVisible = false;
                cnt_actBackgd.IsVisible = false;
            }
            else if (ApiConstants.FAINavig == "CheckedMedList")
            {
                cnt_actBackgd.IsVisible = true;
                st_layer.IsVisible = true;
                ai_loader.IsVisible = true;
                ai_loader.IsEnabled = true;
                ai_loader.IsRunning = true;
                lbl_loatext.Text = AppResources.fetchdata;
                try
                {
                    dp_adddate.Date = DateTime.ParseExact(ApiConstants.FAIDate, "dd/MM/yyyy", null);

                }
                catch (Exception e)
                {
					e.Message.ToString();
                    dp_adddate.Date = DateTime.ParseExact(DateTime.Now.ToString("dd/MM/yyyy"), "dd/MM/yyyy", null);
                }
                clab_adddocname.Text = ApiConstants.FAIDoctorName;
                cent_addproname.Text = ApiConstants.FAIProblemDetails;
                cent_addfaidesc.Text = ApiConstants.FAIDescription;
                cent_adddiadesc.Text = ApiConstants.FAIDiagonDescription;
                GetMedChekedList();
                GetPrescCheckedList();
                GetReportCheckedList();
                ai_loader.IsVisible = false;
                ai_loader.IsEnabled = false;
                ai_loader.IsRunning = false;
                st_layer.IsVisible = false;
                cnt_actBackgd.IsVisible = false;
            }
            else if (ApiConstants.FAINavig == "MedCancelFAI")
            {
                cnt_actBackgd.IsVisible = true;
                st_layer.IsVisible = true;
                ai_loader.IsVisible = true;
                ai_loader.IsEnabled = true;
                ai_loader.IsRunning = true;
                // Clearing FAINavig means the next appearance matches no branch and leaves the
                // form as it is.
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
                // Same as the branch above: the navigation marker is reset so no branch is taken
                // on the next appearance.
                ApiConstants.FAINavig = "";
                ai_loader.IsVisible = false;
                ai_loader.IsEnabled = false;
                ai_loader.IsRunning = false;
                st_layer.IsVisible = false;
                cnt_actBackgd.IsVisible = false;
            }
            // Runs after any branch, and also when FAINavig matches none of them. It stops future
            // dates from being picked and makes sure the overlay is hidden.
            dp_adddate.MaximumDate = DateTime.Today;
            ai_loader.IsVisible = false;
            ai_loader.IsEnabled = false;
            ai_loader.IsRunning = false;
            st_layer.IsVisible = false;
            cnt_actBackgd.IsVisible = false;
        }
        /// <summary>
        /// Reads reports by ApiConstants.FAIRepID (not by the id argument) and merges them into the
        /// shared FAIRepCheckList. It then sorts the list and binds it to the list view. Because it
        /// is async void, callers cannot await it. The database read can still be running when the
        /// caller moves on.
        /// </summary>
        public async void GetLatestReportsfromDb(int id)
        {
            try
            {
                LatestReportsDetails = await PatientsinfoDBServices.GetReportsBYID(ApiConstants.FAIRepID);
                if (LatestReportsDetails.Count > 0)
                {
                    lv_reporList.IsVisible = true;
                    foreach (var item in LatestReportsDetails)
                    {
                        // A report is added only if its ReportId is not already in the shared
                        // list. This stops repeated loads, such as the second call after a sync,
                        // from duplicating entries.
                        if (!ApiConstants.FAIRepCheckList.Any(x => x.ReportId == item.ReportId))
                        {
                            ApiConstants.FAIRepCheckList.Add(item);
                        }
                    }
                    try
                    {
                        // Sorts newest first by DateOfReport, then by ReportId, highest first.
                        // ToList forces every date to be parsed now, so a single date in another
                        // format makes the whole sort throw. The code then retries with
                        // dd/MM/yyyy. If that also fails, it falls back to sorting by ReportId
                        // only, for example when the list mixes both formats.
                        ApiConstants.FAIRepCheckList = ApiConstants.FAIRepCheckList.OrderByDescending(x => DateTime.ParseExact(x.DateOfReport, "dd-MM-yyyy", null)
                    ).ThenByDescending(x => x.ReportId).ToList();
                    }
                    catch (Exception e)
                    {
						e.Message.ToString();
                        try
                        {
                            ApiConstants.FAIRepCheckList = ApiConstants.FAIRepCheckList.OrderByDescending(x => DateTime.ParseExact(x.DateOfReport, "dd/MM/yyyy", null)
                        ).ThenByDescending(x => x.ReportId).ToList();
                        }
                        catch (Exception f)
                        {
							f.Message.ToString();
                            ApiConstants.FAIRepCheckList = ApiConstants.FAIRepCheckList.OrderByDescending(x => x.ReportId).ToList();
                        }

                    }
                    // Each row is given 105 units of height plus 10 units of spacing. Three
                    // reports give 3 × 105 + 3 × 10 = 345.
                    lv_reporList.HeightRequest = (ApiConstants.FAIRepCheckList.Count * 105) + (ApiConstants.FAIRepCheckList.Count * 10);
                    lv_reporList.ItemsSource = ApiConstants.FAIRepCheckList;
                    // The handler is removed before it is added, so repeated loads leave it
                    // attached exactly once.
                    lv_reporList.ItemSelected -= LatestReports_Selected;
                    lv_reporList.ItemSelected += LatestReports_Selected;
                }
                else
                {
                    // When the query returns nothing, the list stays visible and is bound to the
                    // shared list. That list may still hold reports from earlier loads.
                    lv_reporList.IsVisible = true;
                    lv_reporList.ItemsSource = ApiConstants.FAIRepCheckList;
                }
            }
            catch (Exception e)
            {
				e.Message.ToString();
            }
        }

        /// <summary> 
        /// Event Handler for the reports list Item Selected. 
        /// Clears the selection of the list.
        /// </summary> 
        /// <param name="sender">sender object reference</param>
        /// <param name="e">event argument for the event click</param>
        void LatestReports_Selected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null raises ItemSelected again with a null item. This check
            // makes that second call do nothing, so rows never stay highlighted.
            if (e.SelectedItem != null)
            {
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
        /// Shows local reports straight away and then syncs them with the server. It returns true
        /// only when new reports were fetched and inserted. An offline device, a response with no
        /// changes, or any caught failure all return false.
        /// </summary>
        public async Task<bool> GetLatestReportList(int id)
        {
            bool insertresult = false;
            string RefreshDateTime = "";
            try
            {
                // This call is not awaited, so the cached list can appear while the refresh
                // lookups and network call continue.
                GetLatestReportsfromDb(id);
                // Both lookups use the same API id. A per-patient record is preferred below, and
                // the general record is used only when no per-patient one exists.
                List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(136);
                List<patientlastrefreshapi> ObjUserLastRefresh = await LastRefreshDBServices.SelectPatientWithApiID(136, id);
                if (ObjUserLastRefresh.Count > 0 && ObjUserLastRefresh != null)
                {
                    // If neither record exists, RefreshDateTime keeps its initial value and is
                    // sent as it is.
                    RefreshDateTime = ObjUserLastRefresh[0].RefreshDateTime;
                }
                else if (ObjLastRefresh.Count > 0)
                {
                    RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                }
                var jObject = new JObject();
                jObject.Add("UserId", id);
                jObject.Add("languagetype", "English");
                jObject.Add("RefreshDateTime", RefreshDateTime);
                string url = ApiConstants.GetPatientLatestReports;
                // When offline, the user gets an alert and no sync happens. The cached list loaded
                // above stays on screen.
                if (CheckInternet.IsConnecttoNET())
                {
                    try
                    {
                        PatientHealthDetailModel PatientReportDetailsApi = await PatientsinfoApiServices.GetUserReportsListAPI(jObject, url);
                        // Nothing is written unless at least one of the new, updated or deleted
                        // lists has entries.
                        if (PatientReportDetailsApi.ObjMyReportsList.Count > 0 || PatientReportDetailsApi.objReportUpdateList.Count > 0 || PatientReportDetailsApi.objReportDeleteList.Count > 0)
                        {
                            patientlastrefreshapi store = new patientlastrefreshapi();
                            // ID and ApiName are copied from the first general record, so this
                            // path expects that record to exist. If it is missing, the exception
                            // is caught below and the sync stops here.
                            store.ID = ObjLastRefresh[0].ID;
                            store.ApiName = ObjLastRefresh[0].ApiName;
                            store.UserID = id;
                            insertresult = await PatientsinfoDBServices.InsertReportsAsync(PatientReportDetailsApi.ObjMyReportsList);
                            if (insertresult && PatientReportDetailsApi.ObjMyReportsList.Count > 0)
                            {
                                // The new timestamp comes from the first inserted report. It is
                                // saved only after a successful insert of at least one report, so
                                // a response with only updates or deletes does not move the
                                // timestamp.
                                store.RefreshDateTime = PatientReportDetailsApi.ObjMyReportsList[0].RefreshDateTime;
                                await LastRefreshDBServices.UpdatePatientLastRefreshApi(store);
                            }
                            try
                            {
                                // Updates and deletes each have their own try block, so a failure
                                // in one does not skip the other or the reload.
                                if (PatientReportDetailsApi.objReportUpdateList.Count > 0)
                                {
                                    await UpdateReportsList(PatientReportDetailsApi.objReportUpdateList);
                                }
                            }
                            catch (Exception e)
                            {
								e.Message.ToString();
                            }
                            try
                            {
                                if (PatientReportDetailsApi.objReportDeleteList.Count > 0)
                                {
                                    await DeleteReportsList(PatientReportDetailsApi.objReportDeleteList);
                                }
                            }
                            catch (Exception e)
                            {
								e.Message.ToString();
                            }

                            // Reloads from the database so the list shows the rows just inserted.
                            // Like the first call, it is not awaited.
                            GetLatestReportsfromDb(id);
                        }

                    }
                    catch (Exception e)
                    {
						e.Message.ToString();
                    }
                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception e)
            {
				e.Message.ToString();
            }
            return insertresult;
        }

        /// <summary>
        /// Marks each listed report as 'Old' and stores its IsUpdated flag as text. If any
        /// statement throws, it runs again over all reports, setting only ReportStatus. Rows
        /// updated before the failure are updated a second time. An empty list returns false
        /// because result is never set.
        /// </summary>
        public async Task<bool> UpdateReportsList(IList<ObjReportUpdateList> myreports)
        {
            bool result = false;
            try
            {
                for (int i = 0; i < myreports.Count; i++)
                {
                    // The placeholders are bound in order: IsUpdated first, then ReportId.
                    string query = "update patientreportslist set ReportStatus='Old', IsUpdated = ? where ReportId = ?";
                    await App.Database.DBConnection().ExecuteAsync(query, myreports[i].IsUpdated.ToString(), myreports[i].ReportId);
                    result = true;
                }
            }
            catch (Exception e)
            {
				e.Message.ToString();
                result = false;
                try
                {
                    for (int i = 0; i < myreports.Count; i++)
                    {
                        string query = "update patientreportslist set ReportStatus='Old' where ReportId = ?";
                        await App.Database.DBConnection().ExecuteAsync(query, myreports[i].ReportId);
                        // The result ends true only when this fallback loop finishes without
                        // throwing.
                        result = true;
                    }
                }
                catch (Exception ex)
                {
					ex.Message.ToString();
                    result = false;
                }
            }
            return result;
        }
        /// <summary>
        /// Deletes each report row along with its photo rows. An empty list still returns true. If
        /// a statement fails partway, the deletions already done stay in place and false is
        /// returned.
        /// </summary>
        public async Task<bool> DeleteReportsList(IList<ObjReportDeleteList> myreports)
        {
            bool result;
            try
            {
                for (int i = 0; i < myreports.Count; i++)
                {
                    string query = "Delete from patientreportslist where ReportId = ?";
                    await App.Database.DBConnection().ExecuteAsync(query, myreports[i].ReportId);
                    // Photos are matched by the same ReportId, so a report's photo rows are
                    // removed along with it.
                    string query1 = "Delete from patientreportphotos where ReportId = ?";
                    await App.Database.DBConnection().ExecuteAsync(query1, myreports[i].ReportId);
                }
                result = true;
            }
            catch (Exception e)
            {
				e.Message.ToString();
                result = false;
            }
            return result;
        }
    }
}
