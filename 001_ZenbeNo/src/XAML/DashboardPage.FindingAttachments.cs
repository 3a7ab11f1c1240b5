/*
 * This partial page class fills the dashboard's FAI prescription and medicine lists from the local
 * database, opens a detail page when a row is tapped, archives an FAI through the web API after
 * the user confirms, and syncs the patient's latest reports with the server. The two list loaders
 * each keep their rows in a page field (FAIPrescDetails, FAIMedicineDetails) that is also the
 * list's ItemsSource. The report sync methods build a request from a stored refresh timestamp,
 * fetch the changes, apply inserts, updates and deletes to the local database, then reload the
 * list from that database. Activity indicators shared with the rest of the page are switched off
 * once the archive or sync work ends.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Utils;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenbeNo.Resx;
using ZenbeNo.Services.WebAPI.WebApiServices;

namespace ZenbeNo.XAML
{
	public partial class DashboardPage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Reads the prescriptions for the given id from the local database, sorts them and binds
        /// them to lv_faipreslist. It is async void, so callers cannot await it, and any exception
        /// stops here in the outer catch.
        /// </summary>
        public async void GetFAIPrescriptionsDB(int id)
        {
            try
            {
                FAIPrescDetails = await PatientsinfoDBServices.GetFAIPrescDB(id);
                if (FAIPrescDetails.Count > 0)
                {
                    fr_faipre.IsVisible = true;
                    // Assigning an empty list first drops any rows left from an earlier load
                    // before the sorted list is bound below.
                    var data = new List<pafaiprescriptiondetails>();
                    lv_faipreslist.ItemsSource = data;
                    lv_faipreslist.IsVisible = true;
                    lv_faipreslist.IsEnabled = true;
                    try
                    {
                        // The highest FAIRepPresMedId comes first, so ids 3, 7, 5 are shown as 7,
                        // 5, 3; ToList replaces the field with the sorted copy.
                        FAIPrescDetails = FAIPrescDetails.OrderByDescending(x => x.FAIRepPresMedId).ToList();
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                    }
                    fr_rpmview.IsVisible = true;
                    // Each row is given 100 units of height (90 for the row plus 10 for spacing),
                    // so 3 prescriptions give a list 300 high, which is enough to show every row.
                    lv_faipreslist.HeightRequest = (FAIPrescDetails.Count * 90) + (FAIPrescDetails.Count * 10);
                    lv_faipreslist.ItemsSource = FAIPrescDetails;
                    // The handler is removed before it is added so that repeated loads leave one
                    // subscription; without this, one tap would push the detail page once for each
                    // earlier load.
                    lv_faipreslist.ItemSelected -= FAIPresc_Selected;
                    lv_faipreslist.ItemSelected += FAIPresc_Selected;
                }
                else
                {
                    // With no rows, the frame is hidden and the field is reset to an empty list,
                    // so the list and the field never keep an earlier patient's prescriptions.
                    fr_faipre.IsVisible = false;
                    lv_faipreslist.IsVisible = true;
                    FAIPrescDetails = new List<pafaiprescriptiondetails>();
                    lv_faipreslist.ItemsSource = FAIPrescDetails;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Opens PatientPrescriptionDetails for the tapped row, passing its FAIRepPresMedId, its
        /// FAIID and the origin tag "FAIPrescDetails".
        /// </summary>
        private void FAIPresc_Selected(object sender, SelectedItemChangedEventArgs e)
        {
            var selecteditem = e.SelectedItem as pafaiprescriptiondetails;
            // Setting SelectedItem back to null below raises ItemSelected again with a null item;
            // this check makes that second call do nothing.
            if (e.SelectedItem != null)
            {
                var _rxregid = selecteditem.FAIRepPresMedId;
                var _userid = selecteditem.UserId;
                var _fai_id = selecteditem.FAIID;
                ApiConstants.BackNavigation = true;
                string _from = "FAIPrescDetails";
                // The detail page is wrapped in its own NavigationPage and pushed modally without
                // animation.
                Navigation.PushModalAsync(new NavigationPage(new PatientPrescriptionDetails(_rxregid, _fai_id, _from)), false);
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
        /// Loads the medicines for the given id the same way the prescriptions are loaded, and also
        /// sets the image path each row shows.
        /// </summary>
        public async void GetFAIMedicineDB(int id)
        {
            try
            {
                FAIMedicineDetails = await PatientsinfoDBServices.GetFAIMedicineDB(id);
                if (FAIMedicineDetails.Count > 0)
                {
                    fr_faimed.IsVisible = true;
                    lv_faimedilist.IsVisible = true;
                    lv_faimedilist.IsEnabled = true;
                    var data = new List<pafaimedicinedetails>();
                    lv_faimedilist.ItemsSource = data;
                    // The image path depends on the platform: Android and iOS find the bundled
                    // image by file name alone, while UWP and WPF use the Assets folder prefix. On
                    // any other platform LocalFilePath stays as the database returned it.
                    foreach (var medicine in FAIMedicineDetails)
                    {
                        if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                        {
                            medicine.LocalFilePath = "medicine_image.png";
                        }
                        else if (Device.RuntimePlatform == Device.UWP || Device.RuntimePlatform == Device.WPF)
                        {
                            medicine.LocalFilePath = "Assets/medicine_image.png";
                        }
                    }
                    try
                    {
                        // The highest FAIRepPresMedId comes first, as in the prescription list.
                        FAIMedicineDetails = FAIMedicineDetails.OrderByDescending(x => x.FAIRepPresMedId).ToList();
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                    }
                    fr_rpmview.IsVisible = true;
                    // Medicine rows get 95 units each (85 plus 10 spacing), so 4 medicines give a
                    // list 380 high.
                    lv_faimedilist.HeightRequest = (FAIMedicineDetails.Count * 85) + (FAIMedicineDetails.Count * 10);
                    lv_faimedilist.ItemsSource = FAIMedicineDetails;
                    // Removing the handler before adding it keeps one subscription across repeated
                    // loads.
                    lv_faimedilist.ItemSelected -= FAIMedici_Selected;
                    lv_faimedilist.ItemSelected += FAIMedici_Selected;
                }
                else
                {
                    // With no medicines the frame is hidden and the field becomes an empty list
                    // bound to the list.
                    fr_faimed.IsVisible = false;
                    lv_faimedilist.IsVisible = true;
                    FAIMedicineDetails = new List<pafaimedicinedetails>();
                    lv_faimedilist.ItemsSource = FAIMedicineDetails;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Opens PatientMedicineDetails with five ids from the tapped row and the origin tag
        /// "FAIMedDetails". The selection is cleared afterwards, as in the prescription handler.
        /// </summary>
        private void FAIMedici_Selected(object sender, SelectedItemChangedEventArgs e)
        {
            var selecteditem = e.SelectedItem as pafaimedicinedetails;
            if (e.SelectedItem != null)
            {
                var _rxlocalid = selecteditem.FAIRepPresMedId;
                var _faiid = selecteditem.FAIID;
                var _rxregid = selecteditem.MyRxRegularId;
                var _sosregid = selecteditem.MyRegSosId;
                var _myrxmedid = selecteditem.MyMedicineId;
                ApiConstants.BackNavigation = true;
                string _from = "FAIMedDetails";
                Navigation.PushModalAsync(new NavigationPage(new PatientMedicineDetails(_rxregid, _sosregid, _rxlocalid, _myrxmedid,
                                                             _faiid, _from)), false);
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

        private void OnFAIArchiveClick(object sender, EventArgs e)
        {
            // The tapped archive image sits inside a row template, so its BindingContext is that
            // row's patientfinindetails.
            var selecteditem = ((Image)sender).BindingContext as patientfinindetails;
            FAIArchValidation(selecteditem);
        }

        /// <summary>
        /// Asks the user to confirm archiving the FAI; if they answer no, nothing is sent and
        /// nothing changes.
        /// </summary>
        public async void FAIArchValidation(patientfinindetails objitem)
        {
            var ans = await DisplayAlert(AppResources.alert, AppResources.faiarcalert, AppResources.yes, AppResources.no);
            if (ans)
            {
                try
                {
                    var url = ApiConstants.UpdateFAIActiveToInActive;
                    var jsonObj = new JObject();
                    // FAIID, UserId and DoctorId must all be positive; if any is zero or negative,
                    // no request is sent and no message is shown.
                    if (objitem.UserId > 0 && objitem.DoctorId > 0 && objitem.FAIID > 0)
                    {
                        jsonObj.Add("FAIID", objitem.FAIID);
                        jsonObj.Add("UserID", objitem.UserId);
                        jsonObj.Add("DoctorID", objitem.DoctorId);
                        // The request is sent only when a connection is found; otherwise the user
                        // is told to check the internet.
                        if (CheckInternet.IsConnecttoNET())
                        {
                            try
                            {
                                ai_faitabloa.IsRunning = true;
                                ai_faitabloa.IsVisible = true;
                                ai_faitabloa.IsEnabled = true;
                                // The reply is kept in the page's Response field, and the
                                // indicator runs while the request is pending.
                                Response = await DoctorinfoApiServices.SaveFAIDetails(jsonObj, url);
                                //After responce....
                                if (Response.IsSuccessful == true)
                                {
                                    // On success the FAI is marked inactive in the local database
                                    // and the active FAI list for the user is reloaded. Both calls
                                    // run before the indicator is hidden and the success alert is
                                    // shown.
                                    UpdateFAIActivetoInActive(objitem.FAIID);
                                    GetActiveFAIfromDb(objitem.UserId);//Get Active FAI If any
                                    ai_faitabloa.IsRunning = false;
                                    ai_faitabloa.IsVisible = false;
                                    ai_faitabloa.IsEnabled = false;
                                    await DisplayAlert(AppResources.alert, AppResources.faiarcsucalert, AppResources.ok);
                                }
                                else
                                {
                                    ai_faitabloa.IsRunning = false;
                                    ai_faitabloa.IsVisible = false;
                                    ai_faitabloa.IsEnabled = false;
                                    // A failed reply shows the server's ErrorMessage text to the
                                    // user.
                                    await DisplayAlert(AppResources.error, Response.ErrorMessage.ToString(), AppResources.ok);
                                }
                            }
                            catch (Exception ex)
                            {
                                // Any exception during the request hides the indicator and shows
                                // the generic archive failure message.
                                ex.Message.ToString();
                                ai_faitabloa.IsRunning = false;
                                ai_faitabloa.IsVisible = false;
                                ai_faitabloa.IsEnabled = false;
                                await DisplayAlert(AppResources.failed, AppResources.faiarcfaialert, AppResources.ok);
                            }
                        }
                        else
                        {
                            ai_faitabloa.IsRunning = false;
                            ai_faitabloa.IsVisible = false;
                            ai_faitabloa.IsEnabled = false;
                            await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                        }
                    }
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                    ai_faitabloa.IsRunning = false;
                    ai_faitabloa.IsVisible = false;
                    ai_faitabloa.IsEnabled = false;
                    await DisplayAlert(AppResources.failed, AppResources.faiarcfaialert, AppResources.ok);
                }
            }
        }

        /// <summary>
        /// Shows the cached reports for the patient at once, then asks the server for changes since
        /// the last refresh, applies them and reloads the list. It returns true only when inserting
        /// the new reports succeeded; a reply with only updates or deletes, no connection, or an
        /// exception all return false.
        /// </summary>
        public async Task<bool> GetLatestReportsList(int id)
        {
            bool insertresult = false;
            var RefreshDateTime = "";
            try
            {
                GetLatestReportsfromDb(id);
                // Both lookups use API id 136. The patient's own refresh entry is preferred; when
                // there is none, the general entry's timestamp is used, and with neither an empty
                // string is sent.
                var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(136);
                var ObjPatLastRefresh = await LastRefreshDBServices.SelectPatientWithApiID(136, id);
                if (ObjPatLastRefresh.Count > 0 && ObjPatLastRefresh != null)
                {
                    RefreshDateTime = ObjPatLastRefresh[0].RefreshDateTime;
                }
                else if (ObjLastRefresh.Count > 0)
                {
                    RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                }
                var jsonObj = new JObject();
                jsonObj.Add("UserId", id);
                // The language is always sent as "English", whatever the app's culture.
                jsonObj.Add("languagetype", "English");
                jsonObj.Add("RefreshDateTime", RefreshDateTime);
                var url = ApiConstants.GetPatientLatestReports;

                if (CheckInternet.IsConnecttoNET())
                {
                    try
                    {
                        PatientReportDetailsApi = await PatientsinfoApiServices.GetUserReportsListAPI(jsonObj, url);
                        // Local data changes only when at least one of the three lists in the
                        // reply has items; otherwise only the indicators are hidden.
                        if (PatientReportDetailsApi.ObjMyReportsList.Count > 0 || PatientReportDetailsApi.objReportUpdateList.Count > 0 || PatientReportDetailsApi.objReportDeleteList.Count > 0)
                        {
                            //IMPORTANT: Inserting/Updating/Deleting LAST UPDATED DATETIME in LAST REFRESH FOR PATIENT API
                            var objPatLastRefApi = new patientlastrefreshapi();
                            objPatLastRefApi.ID = ObjLastRefresh[0].ID;
                            objPatLastRefApi.ApiName = ObjLastRefresh[0].ApiName;
                            objPatLastRefApi.UserID = id;
                            insertresult = await PatientsinfoDBServices.InsertReportsAsync(PatientReportDetailsApi.ObjMyReportsList);
                            // The stored timestamp is taken from the first new report, and only
                            // after a successful insert of at least one report. A reply with only
                            // updates or deletes leaves the stored timestamp unchanged, so the
                            // next call asks from the same point.
                            if (insertresult && PatientReportDetailsApi.ObjMyReportsList.Count > 0)
                            {
                                objPatLastRefApi.RefreshDateTime = PatientReportDetailsApi.ObjMyReportsList[0].RefreshDateTime;
                                await LastRefreshDBServices.UpdatePatientLastRefreshApi(objPatLastRefApi);
                            }

                            // Updates and deletes each have their own try, so a failed update does
                            // not stop the deletes from running.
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

                            // The list is read again from the local database so it shows the rows
                            // that were just inserted, updated or deleted.
                            GetLatestReportsfromDb(id);
                            //End login url,hide indicator
                            ai_retabloa.IsRunning = false;
                            ai_retabloa.IsEnabled = false;
                            ai_retabloa.IsVisible = false;
                            //End login url,hide indicator
                            ai_indicator.IsEnabled = false;
                            ai_indicator.IsVisible = false;
                            ai_indicator.IsRunning = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                        }
                        else
                        {
                            //End login url,hide indicator
                            ai_retabloa.IsRunning = false;
                            ai_retabloa.IsEnabled = false;
                            ai_retabloa.IsVisible = false;
                            //End login url,hide indicator
                            ai_indicator.IsEnabled = false;
                            ai_indicator.IsVisible = false;
                            ai_indicator.IsRunning = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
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
        /// Runs the same server sync as GetLatestReportsList but does not show the cached reports
        /// first. Instead it reads the local database after the reply, in both the changed and
        /// unchanged branches, and returns true only when the insert succeeded.
        /// </summary>
        public async Task<bool> GetLatestReportsRefList(int id)
        {
            bool insertresult = false;
            var RefreshDateTime = "";
            try
            {
                // As above, the patient's refresh entry for API 136 takes precedence over the
                // general entry.
                var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(136);
                var ObjPatLastRefresh = await LastRefreshDBServices.SelectPatientWithApiID(136, id);
                if (ObjPatLastRefresh.Count > 0 && ObjPatLastRefresh != null)
                {
                    RefreshDateTime = ObjPatLastRefresh[0].RefreshDateTime;
                }
                else if (ObjLastRefresh.Count > 0)
                {
                    RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                }
                var jsonObj = new JObject();
                jsonObj.Add("UserId", id);
                jsonObj.Add("languagetype", "English");
                jsonObj.Add("RefreshDateTime", RefreshDateTime);
                var url = ApiConstants.GetPatientLatestReports;

                if (CheckInternet.IsConnecttoNET())
                {
                    try
                    {
                        PatientReportDetailsApi = await PatientsinfoApiServices.GetUserReportsListAPI(jsonObj, url);
                        if (PatientReportDetailsApi.ObjMyReportsList.Count > 0 || PatientReportDetailsApi.objReportUpdateList.Count > 0 || PatientReportDetailsApi.objReportDeleteList.Count > 0)
                        {
                            //IMPORTANT: Inserting/Updating/Deleting LAST UPDATED DATETIME in LAST REFRESH FOR PATIENT API
                            var objPatLastRefApi = new patientlastrefreshapi();
                            objPatLastRefApi.ID = ObjLastRefresh[0].ID;
                            objPatLastRefApi.ApiName = ObjLastRefresh[0].ApiName;
                            objPatLastRefApi.UserID = id;
                            // Inserts the new reports, then stores the first report's
                            // RefreshDateTime as the patient's refresh point, only when the insert
                            // succeeded and the list was not empty.
                            insertresult = await PatientsinfoDBServices.InsertReportsAsync(PatientReportDetailsApi.ObjMyReportsList);
                            if (insertresult && PatientReportDetailsApi.ObjMyReportsList.Count > 0)
                            {
                                objPatLastRefApi.RefreshDateTime = PatientReportDetailsApi.ObjMyReportsList[0].RefreshDateTime;
                                await LastRefreshDBServices.UpdatePatientLastRefreshApi(objPatLastRefApi);
                            }

                            // Updates and deletes are applied in separate try blocks so that one
                            // failing does not block the other.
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

                            GetLatestReportsfromDb(id);
                            //End login url,hide indicator
                            ai_retabloa.IsRunning = false;
                            ai_retabloa.IsEnabled = false;
                            ai_retabloa.IsVisible = false;
                            //End login url,hide indicator
                            ai_indicator.IsEnabled = false;
                            ai_indicator.IsVisible = false;
                            ai_indicator.IsRunning = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                        }
                        else
                        {
                            // Because this method did not show the cached list first, it reloads
                            // from the database even when the server reports no changes, so the
                            // list is still filled.
                            GetLatestReportsfromDb(id);
                            //End login url,hide indicator
                            ai_retabloa.IsRunning = false;
                            ai_retabloa.IsEnabled = false;
                            ai_retabloa.IsVisible = false;
                            //End login url,hide indicator
                            ai_indicator.IsEnabled = false;
                            ai_indicator.IsVisible = false;
                            ai_indicator.IsRunning = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                    }
                }
                else
                {
                    // With no connection the user is alerted and insertresult stays false.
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
