/*
 * Loads a patient's prescriptions from the local database into a short dashboard list. Tapping one
 * opens the active or inactive prescription view. The other methods keep the local prescription
 * and report tables in step with the server. The report methods send a JSON request with the
 * patient id and the last stored refresh time, then receive new, changed and deleted reports. They
 * insert, mark and delete rows through the local database and then reload the list with
 * GetUserReportsfromDb. The refresh time is kept in a per-patient last-refresh row whose ID and
 * ApiName come from the general row for the reports API.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Utils;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    public partial class DashboardPage : ContentPage
    {
        /// <summary>
        /// Fills the prescription card with at most three of the patient's prescriptions, newest
        /// first, and shows the more button when there are more. It is async void, so callers can't
        /// await it. IsBusy is raised before the load and lowered on both the normal and the
        /// failure path.
        /// </summary>
        public async void GetUserPrescriptionsFromDb(int id)
        {
            try
            {
                // The backing field is set and the change is raised by name so that bindings to
                // IsBusy update.
                isBusy = true;
                OnPropertyChanged("IsBusy");
                // The result is kept in the page field UserPrescriptionDetails and reordered
                // there, so that field holds the sorted order afterwards.
                UserPrescriptionDetails = await PatientsinfoDBServices.GetPatientPrescriptions(id);
                if (UserPrescriptionDetails.Count > 0)
                {
                    lv_prescrList.IsVisible = true;

                    List<patientprescriptionlist> ObjLatest = new List<patientprescriptionlist>();
                    try
                    {
                        // Sorts by prescription date parsed as day-month-year with hyphens, with
                        // ties broken by the higher MyMedicineId. ToList runs the sort right here,
                        // so a single date in another format throws inside this try and sends the
                        // whole list to the next attempt.
                        UserPrescriptionDetails = UserPrescriptionDetails.OrderByDescending(x => DateTime.ParseExact(x.DateOfPrescription, "dd-MM-yyyy", null)).ThenByDescending(x => x.MyMedicineId).ToList();

                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            // Second attempt, using slashes as separators. The list still has the
                            // database order because the failed assignment above never completed.
                            UserPrescriptionDetails = UserPrescriptionDetails.OrderByDescending(x => DateTime.ParseExact(x.DateOfPrescription, "dd/MM/yyyy", null)).ThenByDescending(x => x.MyMedicineId).ToList();

                        }
                        catch (Exception exx)
                        {
                            exx.Message.ToString();
                            // Used when dates fit neither format: orders only by MyMedicineId,
                            // highest first.
                            UserPrescriptionDetails = UserPrescriptionDetails.OrderByDescending(x => x.MyMedicineId).ToList();

                        }
                    }

                    // With four or more rows, only the first three of the sorted list are shown
                    // and the more button appears. With one to three rows, the whole list is shown
                    // and the button is hidden.
                    if (UserPrescriptionDetails.Count > 3)
                    {
                        btn_presmore.IsVisible = true;
                        try
                        {
                            ObjLatest = UserPrescriptionDetails.Take(3).ToList();
                        }
                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                        }


                    }
                    else
                    {
                        btn_presmore.IsVisible = false;
                        ObjLatest = UserPrescriptionDetails;
                    }
                    // Heights grow with the row count: the list gets 100 per row and the card 105
                    // per row. For example, three rows give a 300-high list inside a 315-high
                    // card.
                    lv_prescrList.HeightRequest = (ObjLatest.Count * 90) + (ObjLatest.Count * 10);
                    fra_prescr.HeightRequest = (ObjLatest.Count * 90) + (ObjLatest.Count * 15);
                    lv_prescrList.ItemsSource = ObjLatest;
                    // Removing the handler before adding it keeps exactly one subscription when
                    // this method runs again on the same page.
                    lv_prescrList.ItemSelected -= PrescList_ItemSelected;
                    lv_prescrList.ItemSelected += PrescList_ItemSelected;
                }
                else
                {
                    // An empty result still shows the list, bound to a new empty list, in a card
                    // fixed at 130 high.
                    fra_prescr.HeightRequest = 130;
                    btn_presmore.IsVisible = false;
                    UserPrescriptionDetails = new List<patientprescriptionlist>();
                    lv_prescrList.IsVisible = true;
                    lv_prescrList.ItemsSource = UserPrescriptionDetails;
                }
                isBusy = false;
                OnPropertyChanged("IsBusy");
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                isBusy = false;
                OnPropertyChanged("IsBusy");

            }
        }


        /// <summary>
        /// /////////// Onclick Presctiption List and showing Medicines
        /// </summary>
        private async void PrescList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem at the end raises this event again with a null item, which the
            // check below ignores.
            var item = e.SelectedItem as patientprescriptionlist;
            if (e.SelectedItem != null)
            {
                int id = item.MyMedicineId;
                UserID = item.UserId;
                PrescriptionID = item.MyMedicineId;
                // The chosen prescription id is stored both in the page's PrescriptionID and in
                // ApiConstants.
                ApiConstants.PrescriptionID = item.MyMedicineId;
                // Hides every dashboard card and every section except st_prescri, so only the
                // prescription view remains.
                fra_healthp.IsVisible = false;
                fra_prescr.IsVisible = false;
                fra_reports.IsVisible = false;
                fra_medicines.IsVisible = false;
                fra_discus.IsVisible = false;
                fra_fiandinv.IsVisible = false;

                st_fiandinv.IsVisible = false;
                st_discussion.IsVisible = false;
                st_reports.IsVisible = false;
                st_prescri.IsVisible = true;
                st_medicines.IsVisible = false;
                st_health.IsVisible = false;
                frame_prescr.IsVisible = false;

                // An overlay with a running indicator and the fetch text stays up while the
                // prescription list loads.
                cnt_actBackgnd.IsVisible = true;
                st_layer.IsVisible = true;
                ai_indicator.IsVisible = true;
                ai_indicator.IsEnabled = true;
                ai_indicator.IsRunning = true;
                lbl_loatext.Text = AppResources.fetchdata;

                // StatusID 1 opens the active tab: its label turns blue (63, 94, 155), the other
                // label turns grey (122, 122, 122), its underline shows and the add icon appears.
                // Any other status opens the inactive tab without the add icon.
                if (item.StatusID == 1)
                {
                    imv_addprescri.IsVisible = true;
                    btn_active.TextColor = Color.FromRgb(63, 94, 155);
                    btn_inactive.TextColor = Color.FromRgb(122, 122, 122);
                    bv_active.IsVisible = true;
                    bv_inactive.IsVisible = false;
                    // Both lists are loaded for the tapped item's UserId, not for the single
                    // prescription that was tapped.
                    await GetActivePrescriptionsList(UserID);
                }
                else
                {
                    imv_addprescri.IsVisible = false;
                    btn_active.TextColor = Color.FromRgb(122, 122, 122);
                    btn_inactive.TextColor = Color.FromRgb(63, 94, 155);
                    bv_active.IsVisible = false;
                    bv_inactive.IsVisible = true;
                    await GetInActivePrescriptionsList(UserID);
                }

                ai_indicator.IsVisible = false;
                ai_indicator.IsEnabled = false;
                ai_indicator.IsRunning = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
                // Clearing the selection lets the same row be tapped again, since ItemSelected
                // fires only when the selection changes.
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
        /// ///// Patient Prescription List Sync OFF-LINE to ON-LINE
        /// </summary>
        public async Task<bool> UpdatePrescList(IList<Models.WebAPIModelsAsync.ObjPrescriptionUpdateList> preslist)
        {
            // Applies server status changes to local prescription rows matched by MyMedicineId.
            // result becomes true only after a row is updated, so an empty list returns false. If
            // any update throws, the whole list is run again from the first row, and false is
            // returned if that pass also fails.
            bool result = false;
            try
            {
                for (int i = 0; i < preslist.Count; i++)
                {
                    string strquery = "update patientprescriptionlist set PrescriptionStatusName= ?, StatusID = ? where MyMedicineId = ?";
                    await App.Database.DBConnection().ExecuteAsync(strquery, preslist[i].PrescriptionStatusName, preslist[i].StatusID, preslist[i].MyMedicineId);
                    result = true;
                }
            }
            catch (Exception e)
            {
                e.Message.ToString();
                result = false;
                try
                {
                    for (int i = 0; i < preslist.Count; i++)
                    {
                        // The same update with the two SET columns in the other order. Rows
                        // changed before the failure are written again with the same values.
                        string strquery = "update patientprescriptionlist set StatusID = ?, PrescriptionStatusName= ? where MyMedicineId = ?";
                        await App.Database.DBConnection().ExecuteAsync(strquery, preslist[i].StatusID, preslist[i].PrescriptionStatusName, preslist[i].MyMedicineId);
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
        /// ///// Delete prescriptions list
        /// </summary>
        public async Task<bool> DeletePrescList(IList<Models.WebAPIModelsAsync.ObjPrescriptionDeleteList> preslist)
        {
            // Removes each prescription row and its image rows by MyMedicineId. An empty list
            // returns false. A failure part way returns false, and rows deleted before it stay
            // deleted.
            bool result = false;
            try
            {
                for (int i = 0; i < preslist.Count; i++)
                {
                    string strquery = "Delete from patientprescriptionlist where MyMedicineId = ?";
                    await App.Database.DBConnection().ExecuteAsync(strquery, preslist[i].MyMedicineId);
                    string strquery2 = "Delete from patientprescriptionimages where MyMedicineID = ?";
                    await App.Database.DBConnection().ExecuteAsync(strquery2, preslist[i].MyMedicineId);
                    result = true;
                }
            }
            catch (Exception e)
            {
                e.Message.ToString();
                result = false;
            }
            return result;
        }


        /// <summary>
        /// /////Getting Report List FOR SYNC ////////////////////
        /// </summary>
        public async Task<bool> GetUserReportsList(int id)
        {
            // Syncs reports with the server: requests the stored list, asks for changes since the
            // last refresh time, applies them and reloads. The return value is only the result of
            // inserting new reports; update and delete outcomes don't affect it.
            bool insertresult = false;
            string RefreshDateTime = "";
            try
            {
                // The stored list is requested before any network work, including when the device
                // turns out to be offline.
                GetUserReportsfromDb(id);
                var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID((int)PCLUtils.APIType.GetUserReportsApi);
                var patientprescdetails = await LastRefreshDBServices.SelectPatientWithApiID((int)PCLUtils.APIType.GetUserReportsApi, id);
                // The refresh time comes from the patient's own row for this API if one exists,
                // otherwise from the general row. With neither, RefreshDateTime stays empty and is
                // sent that way.
                if (patientprescdetails.Count > 0 && patientprescdetails != null)
                {
                    RefreshDateTime = patientprescdetails[0].RefreshDateTime;
                }
                else
                if (ObjLastRefresh.Count > 0)
                {
                    RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                }

                // The request body holds UserId, languagetype fixed to English, and
                // RefreshDateTime.
                JObject obj = new JObject();
                obj.Add("UserId", id);
                obj.Add("languagetype", "English");
                obj.Add("RefreshDateTime", RefreshDateTime);
                var url = ApiConstants.GetPatientReports;
                if (CheckInternet.IsConnecttoNET())
                {
                    try
                    {
                        // The response replaces the shared PatientReportDetailsApi field, which
                        // the later steps read.
                        PatientReportDetailsApi = await Services.WebAPI.WebApiServices.PatientsinfoApiServices.GetUserReportsListAPI(obj, url);
                        // Nothing is written or reloaded unless at least one of the three returned
                        // lists has entries.
                        if (PatientReportDetailsApi.ObjDoctorPatientReportsList.Count > 0 || PatientReportDetailsApi.objReportUpdateList.Count > 0 || PatientReportDetailsApi.objReportDeleteList.Count > 0)
                        {

                            patientlastrefreshapi plr = new patientlastrefreshapi();
                            // The per-patient row reuses the ID and ApiName of the first general
                            // row for this API, with UserID set to this patient.
                            plr.ID = ObjLastRefresh[0].ID;
                            plr.ApiName = ObjLastRefresh[0].ApiName;
                            plr.UserID = id;
                            // The stored time moves forward only when new reports arrived, taking
                            // the RefreshDateTime of the first one. Updates or deletes alone leave
                            // it unchanged, so the next call asks from the same point.
                            if (PatientReportDetailsApi.ObjDoctorPatientReportsList.Count > 0)
                            {
                                plr.RefreshDateTime = PatientReportDetailsApi.ObjDoctorPatientReportsList[0].RefreshDateTime;
                                await LastRefreshDBServices.UpdatePatientLastRefreshApi(plr);
                            }
                            // Insert runs first, then updates, then deletes. The last two each sit
                            // in their own try, so a failure in one does not skip the other or the
                            // reload.
                            insertresult = await PatientsinfoDBServices.InsertPatientReportsAsync(PatientReportDetailsApi.ObjDoctorPatientReportsList);

                            try
                            {
                                if (PatientReportDetailsApi.objReportUpdateList.Count > 0)
                                {
                                    await UpdateReportsList(PatientReportDetailsApi.objReportUpdateList);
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
                                    await DeleteReportsList(PatientReportDetailsApi.objReportDeleteList);
                                }

                            }
                            catch (Exception ex)
                            {
                                ex.Message.ToString();
                            }

                            GetUserReportsfromDb(id);
                        }


                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                    }
                    
                }
                else
                {
                    // When offline, the alert is awaited and false is returned without touching
                    // the database.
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
        /// /////Getting Report List FOR SYNC ////////////////////
        /// </summary>
        public async Task<bool> GetUserReportsRefrList(int id)
        {
            // The same sync as GetUserReportsList, but it does not request the stored list first.
            // After reloading, it stops ai_mainreport whether or not the server sent changes. On
            // the offline and failure paths, the indicator is left as it is.
            bool insertresult = false;
            string RefreshDateTime = "";
            try
            {
                var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID((int)PCLUtils.APIType.GetUserReportsApi);
                var patientprescdetails = await LastRefreshDBServices.SelectPatientWithApiID((int)PCLUtils.APIType.GetUserReportsApi, id);
                if (patientprescdetails.Count > 0 && patientprescdetails != null)
                {
                    RefreshDateTime = patientprescdetails[0].RefreshDateTime;
                }
                else
                if (ObjLastRefresh.Count > 0)
                {
                    RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                }

                JObject obj = new JObject();
                obj.Add("UserId", id);
                obj.Add("languagetype", "English");
                obj.Add("RefreshDateTime", RefreshDateTime);
                var url = ApiConstants.GetPatientReports;
                if (CheckInternet.IsConnecttoNET())
                {
                    try
                    {
                        PatientReportDetailsApi = await Services.WebAPI.WebApiServices.PatientsinfoApiServices.GetUserReportsListAPI(obj, url);
                        if (PatientReportDetailsApi.ObjDoctorPatientReportsList.Count > 0 || PatientReportDetailsApi.objReportUpdateList.Count > 0 || PatientReportDetailsApi.objReportDeleteList.Count > 0)
                        {

                            patientlastrefreshapi plr = new patientlastrefreshapi();
                            plr.ID = ObjLastRefresh[0].ID;
                            plr.ApiName = ObjLastRefresh[0].ApiName;
                            plr.UserID = id;
                            if (PatientReportDetailsApi.ObjDoctorPatientReportsList.Count > 0)
                            {
                                plr.RefreshDateTime = PatientReportDetailsApi.ObjDoctorPatientReportsList[0].RefreshDateTime;
                                await LastRefreshDBServices.UpdatePatientLastRefreshApi(plr);
                            }
                            insertresult = await PatientsinfoDBServices.InsertPatientReportsAsync(PatientReportDetailsApi.ObjDoctorPatientReportsList);

                            try
                            {
                                if (PatientReportDetailsApi.objReportUpdateList.Count > 0)
                                {
                                    await UpdateReportsList(PatientReportDetailsApi.objReportUpdateList);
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
                                    await DeleteReportsList(PatientReportDetailsApi.objReportDeleteList);
                                }

                            }
                            catch (Exception ex)
                            {
                                ex.Message.ToString();
                            }

                            GetUserReportsfromDb(id);
                            ai_mainreport.IsRunning = false;
                            ai_mainreport.IsEnabled = false;
                            ai_mainreport.IsVisible = false;


                        }
                        else
                        {
                            // When no changes came back, the stored list is still reloaded and the
                            // indicator is stopped.
                            GetUserReportsfromDb(id);
                            ai_mainreport.IsRunning = false;
                            ai_mainreport.IsEnabled = false;
                            ai_mainreport.IsVisible = false;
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
        /// ///// Patient Report List Sync OFF-LINE to ON-LINE
        /// </summary>
        public async Task<bool> UpdateReportsList(IList<Models.WebAPIModelsAsync.ObjReportUpdateList> myreports)
        {
            // Marks each listed report as Old by ReportId and writes IsUpdated. An empty list
            // returns false. If any update throws, every listed row is marked again with only
            // ReportStatus. Rows not reached before the failure then keep their previous
            // IsUpdated.
            bool result = false;
            try
            {
                for (int i = 0; i < myreports.Count; i++)
                {
                    string strquery = "update patientreportslist set ReportStatus='Old', " +
                                      "IsUpdated = ? " +
                                      "where ReportId = ?";
                    // IsUpdated is passed through ToString, so the column receives its text form.
                    await App.Database.DBConnection().ExecuteAsync(strquery, myreports[i].IsUpdated.ToString(), myreports[i].ReportId);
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
                        string strquery = "update patientreportslist set ReportStatus='Old' " +
                                          "where ReportId = ?";
                        await App.Database.DBConnection().ExecuteAsync(strquery, myreports[i].ReportId);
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
        /// ///// Delete Report List
        /// </summary>
        public async Task<bool> DeleteReportsList(IList<Models.WebAPIModelsAsync.ObjReportDeleteList> myreports)
        {
            // Deletes each report and its photo rows by ReportId. Unlike DeletePrescList, result
            // is set after the loop, so an empty list returns true. A failure returns false, and
            // deletions made before it are kept.
            bool result = false;
            try
            {
                for (int i = 0; i < myreports.Count; i++)
                {
                    string strquery = "Delete from patientreportslist where ReportId = ?";
                    await App.Database.DBConnection().ExecuteAsync(strquery, myreports[i].ReportId);
                    string strquery1 = "Delete from patientreportphotos where ReportId = ?";
                    await App.Database.DBConnection().ExecuteAsync(strquery1, myreports[i].ReportId);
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


        /// <summary>
        /// Get Latest OFFLINE SYNC LIST Here
        /// </summary>
        public async Task<bool> GetUserLatestReportsAPI(int id, string RefreshDate, lastrefreshapi ObjLastRefresh)
        {
            // The same sync, with the refresh time and the general last-refresh row supplied by
            // the caller, so no lookup happens here. A null ObjLastRefresh makes the inner catch
            // end the sync before anything is written once the server returns changes.
            bool insertresult = false;
            try
            {
                JObject obj = new JObject();
                obj.Add("UserId", id);
                obj.Add("languagetype", "English");
                obj.Add("RefreshDateTime", RefreshDate);
                var url = ApiConstants.GetPatientReports;
                if (CheckInternet.IsConnecttoNET())
                {

                    try
                    {
                        PatientReportDetailsApi = await Services.WebAPI.WebApiServices.PatientsinfoApiServices.GetUserReportsListAPI(obj, url);
                        if (PatientReportDetailsApi.ObjDoctorPatientReportsList.Count > 0 || PatientReportDetailsApi.objReportUpdateList.Count > 0 || PatientReportDetailsApi.objReportDeleteList.Count > 0)
                        {

                            patientlastrefreshapi plr = new patientlastrefreshapi();
                            plr.ID = ObjLastRefresh.ID;
                            plr.ApiName = ObjLastRefresh.ApiName;
                            plr.UserID = id;
                            if (PatientReportDetailsApi.ObjDoctorPatientReportsList.Count > 0)
                            {
                                plr.RefreshDateTime = PatientReportDetailsApi.ObjDoctorPatientReportsList[0].RefreshDateTime;
                                await LastRefreshDBServices.UpdatePatientLastRefreshApi(plr);
                            }
                            insertresult = await PatientsinfoDBServices.InsertPatientReportsAsync(PatientReportDetailsApi.ObjDoctorPatientReportsList);

                            try
                            {
                                if (PatientReportDetailsApi.objReportUpdateList.Count > 0)
                                {
                                    await UpdateReportsList(PatientReportDetailsApi.objReportUpdateList);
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
                                    await DeleteReportsList(PatientReportDetailsApi.objReportDeleteList);
                                }

                            }
                            catch (Exception ex)
                            {
                                ex.Message.ToString();
                            }
                            // The reload runs only when the server returned changes. Unlike
                            // GetUserReportsList, no stored list is requested beforehand.
                            GetUserReportsfromDb(id);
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
    }
}
