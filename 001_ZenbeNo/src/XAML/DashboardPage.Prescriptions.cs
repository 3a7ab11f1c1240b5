/*
 * Keeps the dashboard's prescription lists in step between a remote service and the local
 * database, then shows them. Each fetch method picks a refresh timestamp (the patient's own row
 * first, then the API's shared row, else empty) and posts it with the user ID to the active or
 * inactive prescription endpoint. When the reply carries new, updated or deleted rows, the method
 * advances the patient's timestamp, inserts, applies updates and deletes, and reloads the list
 * from the local database. GetActivePrescfromDb sorts stored active prescriptions newest first,
 * shows up to five, selects one and binds its details, and ActivePresc_Selected rebinds them on
 * each later pick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using ZenbeNo.Utils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using Plugin.Connectivity;
using Plugin.Messaging;

namespace ZenbeNo.XAML
{
    public partial class DashboardPage : ContentPage, INotifyPropertyChanged

    {
       
       
        /// <summary>
        /// Fetches changes to the patient's active prescriptions since the last stored refresh and
        /// merges them into the local database. Returns the insert result when the reply has
        /// changes, and false when the reply is empty, the device is offline or any step throws. It
        /// does not reload the list up front, so the screen keeps showing what was there until the
        /// reply arrives.
        /// </summary>
        public async Task<bool> GetActivePrescrRefList(int id)
        {
            bool insertresult = false;
            string RefreshDateTime = "";
            try
            {
                // The same API ID 138 keys both the shared refresh row and the per-patient refresh
                // row, so both lookups must use it.
                List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(138);
                List<patientlastrefreshapi> objpatientlastrefresh = await LastRefreshDBServices.SelectPatientWithApiID(138, id);//ActivePresc Api Url ID
                // A per-patient timestamp wins over the shared one; with neither, an empty
                // RefreshDateTime is sent.
                if (objpatientlastrefresh.Count > 0 && objpatientlastrefresh != null)
                {
                    RefreshDateTime = objpatientlastrefresh[0].RefreshDateTime;
                }
                else
                {
                    if (ObjLastRefresh.Count > 0)
                    {
                        RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                    }
                    else
                    {
                        RefreshDateTime = "";
                    }
                }
                // The request body carries the user ID, a fixed language and the chosen timestamp,
                // which together tell the service which changes to return.
                JObject objuser_info = new JObject();
                objuser_info.Add("UserId", id);
                objuser_info.Add("languagetype", "English");
                objuser_info.Add("RefreshDateTime", RefreshDateTime);
                string uri = ApiConstants.GetPatientPrescriptionDetails_Active;
                // Offline, no request is made and only an alert is shown.
                bool isInternetConnected = CheckInternet.IsConnecttoNET();
                if (isInternetConnected == true)
                {
                    try
                    {
                        // The reply is kept in the page-level PatientPrescriptionDetailsApi field,
                        // which the three fetch methods overwrite in turn.
                        PatientPrescriptionDetailsApi = await PatientsinfoApiServices.GetUserPrescriptionsListAPI(objuser_info, uri);
                        // Any one of the three lists being non-empty counts as a change, so a
                        // reply with only updates or deletes still goes through the merge path.
                        if (PatientPrescriptionDetailsApi.ObjDoctorPatientPrescDetailsActiveList.Count > 0 || PatientPrescriptionDetailsApi.objPrescriptionDeleteList.Count > 0 || PatientPrescriptionDetailsApi.objPrescriptionUpdateList.Count > 0)
                        {
                            // The per-patient row reuses the ID and ApiName of the shared row and
                            // adds this patient's user ID.
                            patientlastrefreshapi objlstref = new patientlastrefreshapi();
                            objlstref.ID = ObjLastRefresh[0].ID;
                            objlstref.ApiName = ObjLastRefresh[0].ApiName;
                            objlstref.UserID = id;
                            // The new timestamp is taken from the first active row of the reply
                            // and saved only when that list has rows; a reply with only updates or
                            // deletes leaves the stored timestamp as it was.
                            if (PatientPrescriptionDetailsApi.ObjDoctorPatientPrescDetailsActiveList.Count > 0)
                            {
                                objlstref.RefreshDateTime = PatientPrescriptionDetailsApi.ObjDoctorPatientPrescDetailsActiveList[0].RefreshDateTime;
                                await LastRefreshDBServices.UpdatePatientLastRefreshApi(objlstref);
                            }
                            // New rows go in first, then updates, then deletes, so the reload
                            // below reflects all three.
                            insertresult = await PatientsinfoDBServices.InsertActivePrescriptionsAsync(PatientPrescriptionDetailsApi.ObjDoctorPatientPrescDetailsActiveList);
                            // Updates and deletes each sit in their own try so a failure in one
                            // does not stop the other or the reload.
                            try
                            {
                                if (PatientPrescriptionDetailsApi.objPrescriptionUpdateList.Count > 0)
                                {
                                    await UpdatePrescList(PatientPrescriptionDetailsApi.objPrescriptionUpdateList);
                                }
                            }
                            catch (Exception ex)
                            {
                                ex.Message.ToString();
                            }
                            try
                            {
                                if (PatientPrescriptionDetailsApi.objPrescriptionDeleteList.Count > 0)
                                {
                                    await DeletePrescList(PatientPrescriptionDetailsApi.objPrescriptionDeleteList);
                                }
                            }
                            catch (Exception ex)
                            {
                                ex.Message.ToString();
                            }
                            // GetActivePrescfromDb is async void and is not awaited: this method
                            // carries on and hides the indicators once the reload reaches its
                            // first await, not when the list is filled.
                            GetActivePrescfromDb(id);
                            // Hides both activity indicators and the overlay layers that cover the
                            // list while loading.
                            ai_pretabloa.IsRunning = false;
                            ai_pretabloa.IsEnabled = false;
                            ai_pretabloa.IsVisible = false;
                            ai_indicator.IsEnabled = false;
                            ai_indicator.IsVisible = false;
                            ai_indicator.IsRunning = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                        }
                        else
                        {
                            // With no changes the list is still rebuilt from the local database
                            // before the indicators are hidden.
                            GetActivePrescfromDb(id);
                            ai_pretabloa.IsRunning = false;
                            ai_pretabloa.IsEnabled = false;
                            ai_pretabloa.IsVisible = false;
                            ai_indicator.IsEnabled = false;
                            ai_indicator.IsVisible = false;
                            ai_indicator.IsRunning = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;

                            // Returning false here tells the caller nothing new was stored.
                            return false;
                        }


                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();

                    }
                }
                else
                {
                    // The alert is awaited, so the method returns false only after the user closes
                    // it.
                    await DisplayAlert(AppResources.alert,  AppResources.plscheckinter, AppResources.ok);

                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();

            }

            // Reached after an insert, after a swallowed exception, or after the offline alert; in
            // the last two cases the value is still false.
            return insertresult;
        }


        #region InActive Prescription list Api
        /// <summary>
        /// Same flow as GetActivePrescRefList but against the inactive endpoint and API ID 140. It
        /// first shows the cached inactive list so the screen is filled before the network call
        /// returns.
        /// </summary>
        public async Task<bool> GetInActivePrescriptionsList(int id)
        {
            bool insertresult = false;
            string RefreshDateTime = "";
            try
            {
                // Not awaited; the cached list appears while the refresh runs.
                GetInActivePrescFromDb(id);
                // API ID 140 keys the inactive prescription refresh rows, both shared and per
                // patient.
                List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(140);
                List<patientlastrefreshapi> objpatientlastrefresh = await LastRefreshDBServices.SelectPatientWithApiID(140, id);//InActivePres Api Url ID
                if (objpatientlastrefresh.Count > 0 && objpatientlastrefresh != null)
                {
                    RefreshDateTime = objpatientlastrefresh[0].RefreshDateTime;
                }
                else
                {
                    if (ObjLastRefresh.Count > 0)
                    {
                        RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                    }
                    else
                    {
                        RefreshDateTime = "";
                    }
                }
                JObject objuser_info = new JObject();
                objuser_info.Add("UserId", id);
                objuser_info.Add("languagetype", "English");
                objuser_info.Add("RefreshDateTime", RefreshDateTime);
                string uri = ApiConstants.GetPatientPrescriptionDetails_INActive;
                bool isInternetConnected = CheckInternet.IsConnecttoNET();
                if (isInternetConnected == true)
                {
                    try
                    {
                        PatientPrescriptionDetailsApi = await PatientsinfoApiServices.GetInActivePrescriptionsListAPI(objuser_info, uri);
                        // Checks the inactive list of the reply rather than the active one.
                        if (PatientPrescriptionDetailsApi.ObjDoctorPatientPrescDetailsInActiveList.Count > 0|| PatientPrescriptionDetailsApi.objPrescriptionDeleteList.Count > 0 || PatientPrescriptionDetailsApi.objPrescriptionUpdateList.Count > 0)
                        {
                            patientlastrefreshapi objlstref = new patientlastrefreshapi();
                            objlstref.ID = ObjLastRefresh[0].ID;
                            objlstref.ApiName = ObjLastRefresh[0].ApiName;
                            objlstref.UserID = id;
                            if (PatientPrescriptionDetailsApi.ObjDoctorPatientPrescDetailsInActiveList.Count > 0)
                            {
                                objlstref.RefreshDateTime = PatientPrescriptionDetailsApi.ObjDoctorPatientPrescDetailsInActiveList[0].RefreshDateTime;
                                await LastRefreshDBServices.UpdatePatientLastRefreshApi(objlstref);
                            }
 
                            // Inserts into the inactive table; updates and deletes below go
                            // through the same helpers as the active flow.
                            insertresult = await PatientsinfoDBServices.InsertInActivePrescriptionsAsync(PatientPrescriptionDetailsApi.ObjDoctorPatientPrescDetailsInActiveList);
                            try
                            {
                                if (PatientPrescriptionDetailsApi.objPrescriptionUpdateList.Count > 0)
                                {
                                    await UpdatePrescList(PatientPrescriptionDetailsApi.objPrescriptionUpdateList);
                                }
                            }
                            catch (Exception ex)
                            {
                                ex.Message.ToString();
                            }
                            try
                            {
                                if (PatientPrescriptionDetailsApi.objPrescriptionDeleteList.Count > 0)
                                {
                                    await DeletePrescList(PatientPrescriptionDetailsApi.objPrescriptionDeleteList);
                                }
                            }
                            catch (Exception ex)
                            {
                                ex.Message.ToString();
                            }
                            // Reloads so the merged rows replace the cached list shown at the
                            // start.
                            GetInActivePrescFromDb(id);
                            ai_pretabloa.IsRunning = false;
                            ai_pretabloa.IsEnabled = false;
                            ai_pretabloa.IsVisible = false;
                            ai_indicator.IsEnabled = false;
                            ai_indicator.IsVisible = false;
                            ai_indicator.IsRunning = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                         }//db insert
                        else
                        {
                            // No reload here because the cached inactive list was already bound at
                            // the start of the method.
                            ai_pretabloa.IsRunning = false;
                            ai_pretabloa.IsEnabled = false;
                            ai_pretabloa.IsVisible = false;
                            ai_indicator.IsEnabled = false;
                            ai_indicator.IsVisible = false;
                            ai_indicator.IsRunning = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                            // False signals that the reply held no changes.
                            return false;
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

            // False unless the insert call ran before any exception.
            return insertresult;
        }
        #endregion
        #region InActive Prescription refresh list Api
        /// <summary>
        /// Refresh variant of GetInActivePrescriptionsList: it skips the upfront cached display and
        /// instead reloads the inactive list from the database in both the changed and unchanged
        /// branches.
        /// </summary>
        public async Task<bool> GetInActivePresRefList(int id)
        {
            bool insertresult = false;
            string RefreshDateTime = "";
            try
            {
                // Uses the same API ID 140 rows as GetInActivePrescriptionsList, so both methods
                // advance one shared per-patient timestamp.
                List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(140);
                List<patientlastrefreshapi> objpatientlastrefresh = await LastRefreshDBServices.SelectPatientWithApiID(140, id);//InActivePres Api Url ID
                if (objpatientlastrefresh.Count > 0 && objpatientlastrefresh != null)
                {
                    RefreshDateTime = objpatientlastrefresh[0].RefreshDateTime;
                }
                else
                {
                    if (ObjLastRefresh.Count > 0)
                    {
                        RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                    }
                    else
                    {
                        RefreshDateTime = "";
                    }
                }
                JObject objuser_info = new JObject();
                 objuser_info.Add("UserId", id);
                objuser_info.Add("languagetype", "English");
                objuser_info.Add("RefreshDateTime", RefreshDateTime);
                string uri = ApiConstants.GetPatientPrescriptionDetails_INActive;
                bool isInternetConnected = CheckInternet.IsConnecttoNET();
                if (isInternetConnected == true)
                {
                    try
                    {
                        // Reuses the inactive endpoint from ApiConstants and stores the reply in
                        // the shared page field.
                        PatientPrescriptionDetailsApi = await PatientsinfoApiServices.GetInActivePrescriptionsListAPI(objuser_info, uri);
                        if (PatientPrescriptionDetailsApi.ObjDoctorPatientPrescDetailsInActiveList.Count > 0 || PatientPrescriptionDetailsApi.objPrescriptionDeleteList.Count > 0 || PatientPrescriptionDetailsApi.objPrescriptionUpdateList.Count > 0)
                        {
                            patientlastrefreshapi objlstref = new patientlastrefreshapi();
                            objlstref.ID = ObjLastRefresh[0].ID;
                            objlstref.ApiName = ObjLastRefresh[0].ApiName;
                            objlstref.UserID = id;
                            if (PatientPrescriptionDetailsApi.ObjDoctorPatientPrescDetailsInActiveList.Count > 0)
                            {
                                objlstref.RefreshDateTime = PatientPrescriptionDetailsApi.ObjDoctorPatientPrescDetailsInActiveList[0].RefreshDateTime;
                                await LastRefreshDBServices.UpdatePatientLastRefreshApi(objlstref);
                            }
                            // Inserted before updates and deletes so the later steps can act on
                            // rows that arrived in this same reply.
                            insertresult = await PatientsinfoDBServices.InsertInActivePrescriptionsAsync(PatientPrescriptionDetailsApi.ObjDoctorPatientPrescDetailsInActiveList);
                         
                            try
                            {
                                if (PatientPrescriptionDetailsApi.objPrescriptionUpdateList.Count > 0)
                                {
                                    await UpdatePrescList(PatientPrescriptionDetailsApi.objPrescriptionUpdateList);
                                }
                            }
                            catch (Exception ex)
                            {
                                ex.Message.ToString();
                            }
                            try
                            {
                                if (PatientPrescriptionDetailsApi.objPrescriptionDeleteList.Count > 0)
                                {
                                    await DeletePrescList(PatientPrescriptionDetailsApi.objPrescriptionDeleteList);
                                }
                            }
                            catch (Exception ex)
                            {
                                ex.Message.ToString();
                            }
                            // Not awaited, so the indicator lines below run once the reload
                            // reaches its first await.
                            GetInActivePrescFromDb(id);
                            ai_pretabloa.IsRunning = false;
                            ai_pretabloa.IsEnabled = false;
                            ai_pretabloa.IsVisible = false;
                            ai_indicator.IsEnabled = false;
                            ai_indicator.IsVisible = false;
                            ai_indicator.IsRunning = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;


                        }//db insert
                        else
                        {
                            // Rebuilding even without changes keeps the inactive view current
                            // after a manual refresh.
                            GetInActivePrescFromDb(id);
                            ai_pretabloa.IsRunning = false;
                            ai_pretabloa.IsEnabled = false;
                            ai_pretabloa.IsVisible = false;
                            ai_indicator.IsEnabled = false;
                            ai_indicator.IsVisible = false;
                            ai_indicator.IsRunning = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;

                            return false;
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


            // True only when the inactive insert reported success.
            return insertresult;
        }
        #endregion                 

        #region Get ActivePrescriptions from DB
        /// <summary>
        /// Loads the patient's active prescriptions from the local database, sorts them newest
        /// first, shows the first five, selects one and binds its details. As async void it cannot
        /// be awaited, and failures are caught here and only clear the busy flag.
        /// </summary>
        public async void GetActivePrescfromDb(int id)
        {
            try
            {
                // Raises change for the IsBusy_v property so bindings see the new backing value.
                isBusy_v = true;
                OnPropertyChanged("IsBusy_v");

                // Replaces the page-level ActivePrescriptions list that the sort and paging below
                // work on.
                ActivePrescriptions = await PatientsinfoDBServices.GetActivePrescriptions(id);

                if (ActivePrescriptions.Count > 0)
                {
                    lv_inactivepres.IsVisible = false;
                    lv_activepres.IsVisible = true;
                    lv_activepres.IsEnabled = true;

                    // Both list views get the same empty list first so neither keeps rows from a
                    // previous patient or tab.
                    List<patientprescriptionlist> lstptpresc = new List<patientprescriptionlist>();
                    lv_inactivepres.ItemsSource = lstptpresc;
                    lv_activepres.ItemsSource = lstptpresc;
                    gri_actipres.IsVisible = true;
                    gri_archpre.IsVisible = false;
                    try
                    {
                        // Sorts by prescription date, newest first, then by MyMedicineId; e.g.
                        // "05-03-2024" sorts above "01-03-2024". The sort runs inside ToList, so
                        // one date that fails to parse throws for the whole list and sends all
                        // rows to the next attempt.
                        ActivePrescriptions = ActivePrescriptions.OrderByDescending(x => DateTime.ParseExact(x.DateOfPrescription, "dd-MM-yyyy", null))
                                                                   .ThenByDescending(x => x.MyMedicineId).ToList();
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        // Second attempt uses slash-separated dates, for rows stored as
                        // "05/03/2024".
                        try
                        {
                            ActivePrescriptions = ActivePrescriptions.OrderByDescending(x => DateTime.ParseExact(x.DateOfPrescription, "dd/MM/yyyy", null))
                                                                      .ThenByDescending(x => x.MyMedicineId).ToList();
                        }
                        catch (Exception ex2)
                        {
                            ex2.Message.ToString();
                            // With neither date format parsing, the order falls back to
                            // MyMedicineId alone, highest first.
                            ActivePrescriptions = ActivePrescriptions.OrderByDescending(x => x.MyMedicineId).ToList();

                        }
                    }
                    int preposition = 0;
                    fr_prescview.IsVisible = true;

                    var count_pres = ActivePrescriptions.Count;
                    // More than five rows means later pages exist, so only the right arrow shows;
                    // e.g. 7 rows show the right arrow, 3 rows hide both.
                    if (count_pres > 5)
                    {
                        imv_preleft.IsVisible = false;
                        imv_preright.IsVisible = true;
                    }
                    else
                    {
                        imv_preleft.IsVisible = false;
                        imv_preright.IsVisible = false;
                    }

                    var FilteredActiveAppointments = new List<patientprescriptionlist>();

                    try
                    {
                        // First page holds at most five rows; if the call throws, the full list is
                        // used.
                        FilteredActiveAppointments = ActivePrescriptions.Take(5).ToList();
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        FilteredActiveAppointments = ActivePrescriptions;
                    }

                    // Static paging state starts at position 1 and records how many rows are
                    // shown; the label reads "1-5" for seven rows or "1-3" for three.
                    ApiConstants.PreCount = 1;
                    ApiConstants.AcInPreCount = FilteredActiveAppointments.Count;
                    lbl_prenumber.Text = "1-" + ApiConstants.AcInPreCount;

                    // Each row is given 90 units plus 10 for spacing, so five rows request 500 and
                    // three request 300.
                    lv_activepres.HeightRequest = (FilteredActiveAppointments.Count * 90) + (FilteredActiveAppointments.Count * 10);
                    lv_activepres.ItemsSource = FilteredActiveAppointments;
                    // PrescriptionID is the page's remembered selection; a positive value asks to
                    // reselect that prescription.
                    if (PrescriptionID > 0)
                    {
                        // Only the first page is searched, so a remembered prescription beyond row
                        // five is not found and the first row is selected instead.
                        var oAppointment = FilteredActiveAppointments.Where(x => x.MyMedicineId == PrescriptionID).ToList();
                        if (oAppointment.Count > 0)
                        {
                            preposition = oAppointment[0].MyMedicineId;
                            ApiConstants.PrescriptionID = oAppointment[0].MyMedicineId;
                            lv_activepres.SelectedItem = oAppointment != null ? oAppointment.FirstOrDefault() : null;
                        }
                        else
                        {
                            // Falls back to the newest prescription; the list is non-empty here
                            // because the outer branch required at least one row.
                            preposition = FilteredActiveAppointments[0].MyMedicineId;
                            ApiConstants.PrescriptionID = preposition;
                            lv_activepres.SelectedItem = FilteredActiveAppointments != null ? FilteredActiveAppointments.FirstOrDefault() : null;

                        }
                    }
                    else
                    {
                        // Both branches select the first row and store its ID in
                        // ApiConstants.PrescriptionID.
                        if (ApiConstants.PatientDBRefresh == 4)
                        {
                            preposition = FilteredActiveAppointments[0].MyMedicineId;
                            ApiConstants.PrescriptionID = preposition;
                            lv_activepres.SelectedItem = FilteredActiveAppointments != null ? FilteredActiveAppointments.FirstOrDefault() : null;


                        }
                        else
                        {
                            preposition = FilteredActiveAppointments[0].MyMedicineId;
                            ApiConstants.PrescriptionID = preposition;
                            lv_activepres.SelectedItem = FilteredActiveAppointments != null ? FilteredActiveAppointments.FirstOrDefault() : null;


                        }
                    }
                    // Details are bound for the chosen ID; preposition holds the MyMedicineId, not
                    // a row index.
                    BindPrescriptionDetails(preposition);
                    // Removing before adding keeps exactly one ItemSelected handler no matter how
                    // often this method runs.
                    lv_activepres.ItemSelected -= ActivePresc_Selected;
                    lv_activepres.ItemSelected += ActivePresc_Selected;
                  
                }
                else
                {
                    // With no active prescriptions, the grids and detail frame are hidden and the
                    // active list is left visible but empty.
                    gri_actipres.IsVisible = false;
                    gri_archpre.IsVisible = false;
                    lv_inactivepres.IsVisible = false;
                    fr_prescview.IsVisible = false;
                    lv_activepres.IsVisible = true;
                    lv_activepres.IsEnabled = true;
                    ActivePrescriptions = new List<patientprescriptionlist>();
                    lv_activepres.ItemsSource = ActivePrescriptions;
                }

                // Busy is cleared on both the filled and empty paths.
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
             
            }
            catch (Exception ex)
            {
                // Any failure, including a failed database read, ends here and only clears the
                // busy flag, so the views keep whatever state they had reached.
                ex.Message.ToString();
                isBusy_v = false;

                OnPropertyChanged("IsBusy_v");
              }
        }
        #endregion

       
        /// <summary>
        /// Handles a user picking a row in the active list by storing its ID in the shared
        /// ApiConstants.PrescriptionID and binding that prescription's details.
        /// </summary>
        void ActivePresc_Selected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as patientprescriptionlist;

            // SelectedItem is null when the selection is cleared, in which case nothing is
            // rebound.
            if (e.SelectedItem != null)
            {
                int preid = item.MyMedicineId;
                // The static ID lets other code read which prescription is on screen.
                ApiConstants.PrescriptionID = item.MyMedicineId;

                BindPrescriptionDetails(preid);
            }

        }
    }

}
