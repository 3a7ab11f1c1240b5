/*
 * Handles the dashboard's patient list and its add buttons. Tapping a patient acts on its
 * connection status: for status 1 the detail grid is expanded and that patient's profile,
 * prescriptions, reports, medicines, discussions and FAI entries are loaded; for status 2, 7 or 8
 * an alert is shown instead. A loaded patient with ProfileStatus 0 is fetched entirely from the
 * web API. Any other ProfileStatus value first shows locally stored rows, then sends the
 * last-refresh timestamps to the server and refetches only the categories it reports as changed.
 * The Add* methods reset shared ApiConstants form state, set a PatientDBRefresh code and open an
 * add page modally for the patient stored in UserID by the last selection.
 */
namespace ZenbeNo.XAML
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ZenbeNo.Models.WebAPIModelsAsync;
    using ZenbeNo.PCLUtils;
    using ZenbeNo.Resx;
    using ZenbeNo.Services.DataBase;
    using ZenbeNo.Services.DataBase.DBServices;
    using ZenbeNo.Services.DataBase.Tables;
    using ZenbeNo.Services.WebAPI;
    using ZenbeNo.Utils;
    using MvvmHelpers;
    using Newtonsoft.Json.Linq;
    using PCLStorage;
    using Plugin.Media;
    using Plugin.Media.Abstractions;
    using Xamarin.Forms;

    /// <summary>
    /// DashboardPage class
    /// </summary>
    public partial class DashboardPage : ContentPage
    {
        /// <summary>
        /// Check patient_item selected.
        /// </summary>
        /// <param name="sender">sender as object</param>
        /// <param name="e">e as SelectedItemChangedEventArgs</param>
        private async void CheckPatient_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // The 'as' cast yields null rather than throwing when the selected item is not a
            // patientslist.
            var ObjProfile = e.SelectedItem as patientslist;
            // Clearing the selection further down raises ItemSelected again with a null item, and
            // this guard makes that second event do nothing.
            if (e.SelectedItem != null)
            {
                // Only status 1 loads patient data. Statuses 2, 7 and 8 only clear the selection
                // and show an alert, and any other status does nothing.
                if (ObjProfile.ConnectionStatusID == 1)
                {
                    // The page-level UserID is set here because AddMedicine, AddReports and the
                    // other add methods open their pages for whichever patient was selected last.
                    UserID = ObjProfile.UserID;
                    int userId = ObjProfile.UserID;
                    // The loading overlay and its text are shown before any await, so they stay on
                    // screen while the data loads.
                    cnt_actBackgnd.IsVisible = true;
                    st_layer.IsVisible = true;
                    ai_indicator.IsVisible = true;
                    ai_indicator.IsRunning = true;
                    ai_indicator.IsEnabled = true;
                    lbl_loatext.Text = AppResources.fetchdata;
                    this.GotoExpandGrid();

                    // ProfileStatus 0 takes the full-fetch path, where every section comes from
                    // the web API. Any other value takes the cached path in the else branch.
                    if (ObjProfile.ProfileStatus == 0)
                    {
                        // Every section frame is shown and every matching stack is hidden, so the
                        // detail grid starts from the same layout for each selected patient.
                        fra_healthp.IsVisible = true;
                        fra_prescr.IsVisible = true;
                        fra_reports.IsVisible = true;
                        fra_medicines.IsVisible = true;
                        fra_discus.IsVisible = true;
                        fra_fiandinv.IsVisible = true;

                        st_fiandinv.IsVisible = false;
                        st_discussion.IsVisible = false;
                        st_reports.IsVisible = false;
                        st_prescri.IsVisible = false;
                        st_medicines.IsVisible = false;
                        st_health.IsVisible = false;

                        lv_prescrList.IsVisible = true;
                        lv_reporList.IsVisible = true;
                        lv_medicineList.IsVisible = true;
                        lv_discusList.IsVisible = true;

                        // Each list view is bound to a new empty list before the awaits, so rows
                        // from the previously selected patient are not shown while the new ones
                        // load.
                        UserPrescriptionDetails = new List<patientprescriptionlist>();
                        lv_prescrList.ItemsSource = UserPrescriptionDetails;

                        UserReportsDetails = new List<patientreportslist>();
                        lv_reporList.ItemsSource = UserReportsDetails;

                        UserMedicineDetails = new List<patientmedicineslist>();
                        lv_medicineList.ItemsSource = UserMedicineDetails;

                        ThreadList = new List<patientthreadslist>();
                        lv_discusList.ItemsSource = ThreadList;

                        // The profile and the five section loads run one after another, each
                        // awaited and each returning a bool flag.
                        bool results = await this.GetPatientProfileByID(UserID);

                        bool resultPresc = await this.GetUserPrescriptionsAsync(UserID);
                        bool resultReport = await this.GetUserReportsList(UserID);
                        bool resultFAI = await this.GetUserFIAINAPI(UserID);
                        bool resultDis = await this.GetUserDiscussionAsync(UserID);
                        bool resultMed = await this.GetUserMedicinesAsync(UserID);

                        // This call runs only after all six loads have returned, so it always
                        // follows the section fetches.
                        this.UpdatePatientstatus(UserID);

                        // Both branches of this check and of the next one hide the overlay.
                        // Whatever the flags hold, the loading indicator is removed once all six
                        // loads have finished.
                        if (results || resultPresc || resultFAI)
                        {
                            ai_indicator.IsRunning = false;
                            ai_indicator.IsEnabled = false;
                            ai_indicator.IsVisible = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                        }
                        else
                        {
                            ai_indicator.IsRunning = false;
                            ai_indicator.IsEnabled = false;
                            ai_indicator.IsVisible = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                        }

                        if (resultReport || resultMed || resultDis)
                        {
                            ai_indicator.IsRunning = false;
                            ai_indicator.IsEnabled = false;
                            ai_indicator.IsVisible = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                        }
                        else
                        {
                            ai_indicator.IsRunning = false;
                            ai_indicator.IsEnabled = false;
                            ai_indicator.IsVisible = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                        }
                    }
                    else
                    {
                        // Each refresh date starts as an empty string. If no last-refresh record
                        // exists for a section, an empty string is what gets sent to the server
                        // for it.
                        var RepRefreshDate = "";
                        var PresRefreshDate = "";
                        var DisRefreshDate = "";
                        var MedRefreshDate = "";
                        var FAIRefreshDate = "";
                        fra_healthp.IsVisible = true;
                        fra_prescr.IsVisible = true;
                        fra_reports.IsVisible = true;
                        fra_medicines.IsVisible = true;
                        fra_discus.IsVisible = true;
                        fra_fiandinv.IsVisible = true;

                        st_fiandinv.IsVisible = false;
                        st_discussion.IsVisible = false;
                        st_reports.IsVisible = false;
                        st_prescri.IsVisible = false;
                        st_medicines.IsVisible = false;
                        st_health.IsVisible = false;
                        cnt_actBackgnd.IsVisible = true;
                        st_layer.IsVisible = true;
                        ai_indicator.IsVisible = true;
                        ai_indicator.IsRunning = true;
                        ai_indicator.IsEnabled = true;
                        lbl_loatext.Text = AppResources.fetchdata;

                        lv_prescrList.IsVisible = true;
                        lv_reporList.IsVisible = true;
                        lv_medicineList.IsVisible = true;
                        lv_discusList.IsVisible = true;

                        UserPrescriptionDetails = new List<patientprescriptionlist>();
                        lv_prescrList.ItemsSource = UserPrescriptionDetails;

                        UserReportsDetails = new List<patientreportslist>();
                        lv_reporList.ItemsSource = UserReportsDetails;

                        UserMedicineDetails = new List<patientmedicineslist>();
                        lv_medicineList.ItemsSource = UserMedicineDetails;

                        ThreadList = new List<patientthreadslist>();
                        lv_discusList.ItemsSource = ThreadList;

                        // The profile is still awaited from the API, but the five sections are
                        // first filled from the local database. The stored rows appear before the
                        // server is asked for changes.
                        await this.GetPatientProfileByID(ObjProfile.UserID);

                        this.GetUserReportsfromDb(ObjProfile.UserID);
                        this.GetUserPrescriptionsFromDb(ObjProfile.UserID);
                        this.GetUserMedicinesFromDb(ObjProfile.UserID);
                        this.GetUserDiscussionfromDb(ObjProfile.UserID);
                        this.GetUserFAIfromDb(ObjProfile.UserID);

                        //Getting Last Refresh Date & Time
                        var ObjPLastRefresh = await LastRefreshDBServices.SelectWithApiID((int)PCLUtils.APIType.GetUserPrescriptionsAsyncApi);
                        // The patient-specific refresh record is preferred, then the first record
                        // for the API regardless of patient, otherwise the date stays empty. For
                        // example, if this patient has no prescription record but a global one
                        // exists, PresRefreshDate takes the global record's RefreshDateTime.
                        var PatientlastPatient = await LastRefreshDBServices.SelectPatientWithApiID((int)PCLUtils.APIType.GetUserPrescriptionsAsyncApi, ObjProfile.UserID);
                        if (PatientlastPatient.Count > 0 && PatientlastPatient != null)
                        {
                            PresRefreshDate = PatientlastPatient[0].RefreshDateTime;
                        }
                        else if (ObjPLastRefresh.Count > 0)
                        {
                            PresRefreshDate = ObjPLastRefresh[0].RefreshDateTime;
                        }

                        //Getting Last Refresh Date & Time
                        var ObjRLastRefresh = await LastRefreshDBServices.SelectWithApiID((int)PCLUtils.APIType.GetUserReportsApi);
                        // Reports use the same fallback: the patient record first, then the global
                        // record, otherwise an empty string.
                        var Patientlastrefresh = await LastRefreshDBServices.SelectPatientWithApiID((int)PCLUtils.APIType.GetUserReportsApi, ObjProfile.UserID);
                        if (Patientlastrefresh.Count > 0 && Patientlastrefresh != null)
                        {
                            RepRefreshDate = Patientlastrefresh[0].RefreshDateTime;
                        }
                        else if (ObjRLastRefresh.Count > 0)
                        {
                            RepRefreshDate = ObjRLastRefresh[0].RefreshDateTime;
                        }

                        //Getting Last Refresh Date & Time
                        var ObjMLastRefresh = await LastRefreshDBServices.SelectWithApiID((int)PCLUtils.APIType.GetUserMedicinesAsyncApi);
                        // Medicines resolve their refresh date in the same way as prescriptions
                        // and reports.
                        var Patientlastmedirefresh = await LastRefreshDBServices.SelectPatientWithApiID((int)PCLUtils.APIType.GetUserMedicinesAsyncApi, ObjProfile.UserID);
                        if (Patientlastmedirefresh.Count > 0 && Patientlastmedirefresh != null)
                        {
                            MedRefreshDate = Patientlastmedirefresh[0].RefreshDateTime;
                        }
                        else if (ObjMLastRefresh.Count > 0)
                        {
                            MedRefreshDate = ObjMLastRefresh[0].RefreshDateTime;
                        }

                        //Getting Last Refresh Date & Time
                        var ObjDLastRefresh = await LastRefreshDBServices.SelectWithApiID((int)PCLUtils.APIType.GetUserDiscussionAsyncApi);
                        // Discussions resolve their date from the patient record first and then
                        // the global record, the same order as above.
                        var Patientlastrefreshdis = await LastRefreshDBServices.SelectPatientWithApiID((int)PCLUtils.APIType.GetUserDiscussionAsyncApi, ObjProfile.UserID);
                        if (Patientlastrefreshdis.Count > 0)
                        {
                            DisRefreshDate = Patientlastrefreshdis[0].RefreshDateTime;
                        }
                        else if (ObjDLastRefresh.Count > 0)
                        {
                            DisRefreshDate = ObjDLastRefresh[0].RefreshDateTime;
                        }

                        //Getting Last Refresh Date & Time
                        var ObjFAILastRefresh = await LastRefreshDBServices.SelectWithApiID((int)PCLUtils.APIType.GetUserFAIAsyncApi);
                        // FAI entries use the same fallback order as the other four sections.
                        var Patientlastrefreshfai = await LastRefreshDBServices.SelectPatientWithApiID((int)PCLUtils.APIType.GetUserFAIAsyncApi, ObjProfile.UserID);
                        if (Patientlastrefreshfai.Count > 0)
                        {
                            FAIRefreshDate = Patientlastrefreshfai[0].RefreshDateTime;
                        }
                        else if (ObjFAILastRefresh.Count > 0)
                        {
                            FAIRefreshDate = ObjFAILastRefresh[0].RefreshDateTime;
                        }

                        // The request body holds the patient, the logged-in doctor and the five
                        // resolved timestamps, so the server can report which sections have
                        // changed since then.
                        var apirouteurlcpp = ApiConstants.CheckPatientProfileCount;
                        var jsonobjectpp = new JObject();
                        jsonobjectpp.Add("UserID", ObjProfile.UserID);
                        jsonobjectpp.Add("DoctorID", ApiConstants.LoginDoctorID);
                        jsonobjectpp.Add("ReportRefreshDateTime", RepRefreshDate);
                        jsonobjectpp.Add("PrescriptionRefreshDateTime", PresRefreshDate);
                        jsonobjectpp.Add("MedicineRefreshDateTime", MedRefreshDate);
                        jsonobjectpp.Add("ThreadRefreshDateTime", DisRefreshDate);
                        jsonobjectpp.Add("FAIRefreshDateTime", FAIRefreshDate);

                        try
                        {
                            // Without a connection no request is made. The sections keep the rows
                            // already loaded from the database, and the overlay is still hidden
                            // below.
                            if (CheckInternet.IsConnecttoNET())
                            {
                                // The response holds one list per section. A non-empty list means
                                // that section has changes on the server.
                                PatientProfileRepsonse response = await Services.WebAPI.WebApiServices.ThreadinfoApiServices.ProfileCountDetailsAPI(jsonobjectpp, apirouteurlcpp);

                                if (response.IsSuccessful)
                                {
                                    // The sections are revisited only when at least one list is
                                    // non-empty. Otherwise the database rows loaded earlier are
                                    // left as they are.
                                    if (response.ObjReport.Count > 0 || response.ObjPrescription.Count > 0 || response.ObjMedicine.Count > 0 || response.ObjThread.Count > 0 || response.ObjFAI.Count > 0)
                                    {
                                        if (response.ObjReport.Count > 0)
                                        {
                                            // The latest-reports load receives the timestamp that
                                            // was sent and the global report refresh record read
                                            // earlier.
                                            await this.GetUserLatestReportsAPI(ObjProfile.UserID, RepRefreshDate, ObjRLastRefresh[0]);
                                        }
                                        else
                                        {
                                            // A section without server changes is reloaded from
                                            // the local database instead of the API.
                                            this.GetUserReportsfromDb(ObjProfile.UserID);
                                        }

                                        if (response.ObjPrescription.Count > 0)
                                        {
                                            // Prescriptions follow the same rule: fetch from the
                                            // API with the timestamp sent and the global record,
                                            // or reload from the database.
                                            await this.GetUserLatestPrescriptionsAsync(ObjProfile.UserID, PresRefreshDate, ObjPLastRefresh[0]);
                                        }
                                        else
                                        {
                                            this.GetUserPrescriptionsFromDb(ObjProfile.UserID);
                                        }

                                        if (response.ObjMedicine.Count > 0)
                                        {
                                            // Medicines are fetched from the API only when the
                                            // server reported medicine changes.
                                            await this.GetUserLatestMedicinesAsync(ObjProfile.UserID, MedRefreshDate, ObjMLastRefresh[0]);
                                        }
                                        else
                                        {
                                            this.GetUserMedicinesFromDb(ObjProfile.UserID);
                                        }

                                        if (response.ObjThread.Count > 0)
                                        {
                                            // Discussion threads are refetched only when ObjThread
                                            // is non-empty. Otherwise the local database is used.
                                            await this.GetUserLatestDiscussionAsync(ObjProfile.UserID, DisRefreshDate, ObjDLastRefresh[0]);
                                        }
                                        else
                                        {
                                            this.GetUserDiscussionfromDb(ObjProfile.UserID);
                                        }

                                        if (response.ObjFAI.Count > 0)
                                        {
                                            // FAI entries are refetched only when ObjFAI is
                                            // non-empty, using the FAI timestamp and global
                                            // record.
                                            await this.GetUserLatestFAIAPI(ObjProfile.UserID, FAIRefreshDate, ObjFAILastRefresh[0]);
                                        }
                                        else
                                        {
                                            this.GetUserFAIfromDb(ObjProfile.UserID);
                                        }
                                    }
                                }
                            }

                            // The overlay is hidden after a successful or skipped server check,
                            // and the catch below hides it after a failure, so the indicator never
                            // stays on.
                            ai_indicator.IsRunning = false;
                            ai_indicator.IsEnabled = false;
                            ai_indicator.IsVisible = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                        }
                        catch (Exception ex)
                        {
                            // The exception message is only stored in a local. The handler's real
                            // effect is hiding the overlay after a failed request.
                            var message = ex.Message.ToString();
                            ai_indicator.IsRunning = false;
                            ai_indicator.IsEnabled = false;
                            ai_indicator.IsVisible = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                        }

                        // Clearing the selection lets the same row be tapped again. The cast
                        // throws if the sender is not a ListView, and the catch swallows that.
                        try
                        {
                            ((ListView)sender).SelectedItem = null;
                        }
                        catch (Exception ex)
                        {
                            var message = ex.Message.ToString();
                        }
                    }
                }
                else if (ObjProfile.ConnectionStatusID == 2)
                {
                    // Status 2 clears the selection before showing the patcondealert alert, so the
                    // row can be tapped again afterwards.
                    try
                    {
                        ((ListView)sender).SelectedItem = null;
                    }
                    catch (Exception ex)
                    {
                        var message = ex.Message.ToString();
                    }

                    // Statuses 2 and 8 show the same patcondealert message.
                    await DisplayAlert(AppResources.alert, AppResources.patcondealert, AppResources.ok);
                }
                else if (ObjProfile.ConnectionStatusID == 7)
                {
                    try
                    {
                        ((ListView)sender).SelectedItem = null;
                    }
                    catch (Exception ex)
                    {
                        var message = ex.Message.ToString();
                    }

                    // Status 7 is the only status that shows the parrejealert message.
                    await DisplayAlert(AppResources.alert, AppResources.parrejealert, AppResources.ok);
                }
                else if (ObjProfile.ConnectionStatusID == 8)
                {
                    try
                    {
                        ((ListView)sender).SelectedItem = null;
                    }
                    catch (Exception ex)
                    {
                        var message = ex.Message.ToString();
                    }

                    await DisplayAlert(AppResources.alert, AppResources.patcondealert, AppResources.ok);
                }
            }
        }

        /// <summary>
        /// Add medicine
        /// </summary>
        public void AddMedicine()
        {
            // The button is disabled before the push, so a repeated tap cannot open a second page.
            // This method does not re-enable it.
            imv_addmedi.IsEnabled = false;
            NavigationName = "AddMedTabMedicine";
            ApiConstants.PatiDBRefName = string.Empty;
            // Each add method writes its own PatientDBRefresh code into shared static state: 6
            // here, 5 for the main medicine tab, 4 and 3 for prescriptions, 2 and 1 for reports,
            // and 16 and 17 for FAI.
            ApiConstants.PatientDBRefresh = 6;
            ApiConstants.ScheduleNavig = string.Empty;
            // The modal push is not awaited, so the method returns as soon as navigation starts,
            // with the patient taken from the UserID stored at selection.
            this.Navigation.PushModalAsync(new NavigationPage(new AddNewSchedulePage(UserID)), false);
        }

        /// <summary>
        /// On Main Tab Add Medicine
        /// </summary>
        public void AddMainTabMedicine()
        {
            // This works like AddMedicine but uses the main-tab button, the AddHTabMedicine
            // navigation name and refresh code 5.
            imv_mainaddmedi.IsEnabled = false;
            NavigationName = "AddHTabMedicine";
            ApiConstants.PatiDBRefName = string.Empty;
            ApiConstants.PatientDBRefresh = 5;
            ApiConstants.ScheduleNavig = string.Empty;
            this.Navigation.PushModalAsync(new NavigationPage(new AddNewSchedulePage(UserID)), false);
        }

        /// <summary>
        /// Navigate to Add Fai
        /// </summary>
        public void AddMainFiandInv()
        {
            // The main-tab FAI entry disables its own button and opens the add page in
            // AddFinandInv mode with refresh code 16.
            imv_mainaddfininv.IsEnabled = false;
            var submitname = "AddFinandInv";
            NavigationName = string.Empty;
            ApiConstants.PatiDBRefName = string.Empty;
            ApiConstants.PatientDBRefresh = 16;
            // The medicine, prescription and report checklists and their selected IDs are cleared,
            // so the FAI page starts with nothing preselected.
            ApiConstants.FAIMedCheckList.Clear();
            ApiConstants.FAIMedID = 0;
            ApiConstants.FAINavig = string.Empty;
            ApiConstants.FAIPreCheckList.Clear();
            ApiConstants.FAIPreID = 0;
            ApiConstants.FAIRepCheckList.Clear();
            ApiConstants.FAIRepID = 0;
            ApiConstants.FIANINID = 0;
            // The modal push is not awaited, and the page receives the stored UserID and the
            // AddFinandInv submit name.
            this.Navigation.PushModalAsync(new NavigationPage(new AddFinanInvePage(UserID, submitname)), false);
        }

        /// <summary>
        /// Navigate to Add Fai
        /// </summary>
        public void AddFiandInv()
        {
            // This is identical to AddMainFiandInv except for the button it disables and refresh
            // code 17.
            imv_addfiain.IsEnabled = false;
            var submitname = "AddFinandInv";
            NavigationName = string.Empty;
            ApiConstants.PatiDBRefName = string.Empty;
            ApiConstants.PatientDBRefresh = 17;
            ApiConstants.FAIMedCheckList.Clear();
            ApiConstants.FAIMedID = 0;
            ApiConstants.FAINavig = string.Empty;
            ApiConstants.FAIPreCheckList.Clear();
            ApiConstants.FAIPreID = 0;
            ApiConstants.FAIRepCheckList.Clear();
            ApiConstants.FAIRepID = 0;
            ApiConstants.FIANINID = 0;
            this.Navigation.PushModalAsync(new NavigationPage(new AddFinanInvePage(UserID, submitname)), false);
        }

        /// <summary>
        /// Add Prescriptions
        /// </summary>
        public void AddPrescriptions()
        {
            // Prescription id 0 with the AddPrescription submit name opens the details page for a
            // new entry rather than an existing one.
            imv_addprescri.IsEnabled = false;
            var presscriptionid = 0;
            var submitname = "AddPrescription";
            // The shared prescription form fields are reset, so values left from an earlier entry
            // do not prefill the new one.
            ApiConstants.DateofPrescription = string.Empty;
            ApiConstants.HospitalNameID = 0;
            ApiConstants.HospitalName = string.Empty;
            ApiConstants.ProblemDetails = string.Empty;
            // Photos are removed through a ToList snapshot, because removing from the collection
            // while enumerating it directly would throw.
            foreach (var item in ApiConstants.AddPrescrptPhotos.ToList())
            {
                ApiConstants.AddPrescrptPhotos.Remove(item);
            }

            // The AddPrTabPresc name and code 4 distinguish this entry point from the main-tab
            // one, which uses AddHTabPres and 3.
            NavigationName = "AddPrTabPresc";
            ApiConstants.PatiDBRefName = string.Empty;
            ApiConstants.PatientDBRefresh = 4;
            this.Navigation.PushModalAsync(new NavigationPage(new PatientPrescriptionDetails(presscriptionid, UserID, submitname)), false);
        }

        /// <summary>
        /// Add Reports
        /// </summary>
        public void AddReports()
        {
            // Report id 0 with the AddReport submit name opens the report page for a new report.
            imv_addrert.IsEnabled = false;
            var reportid = 0;
            var submitname = "AddReport";
            // The shared report date, type and diagnostic fields are reset, so the new report
            // starts blank.
            ApiConstants.DateofReport = string.Empty;
            ApiConstants.ReportTypeID = 0;
            ApiConstants.ReportType = string.Empty;
            ApiConstants.UserReportType = string.Empty;
            ApiConstants.ReDiagonsticType = string.Empty;
            ApiConstants.UserReDiagonsticType = string.Empty;
            ApiConstants.ReDiagonsticTypeID = 0;
            // Report photos are cleared through a snapshot copy for the same reason as
            // prescription photos.
            foreach (var item in ApiConstants.AddReportPhotos.ToList())
            {
                ApiConstants.AddReportPhotos.Remove(item);
            }

            ApiConstants.PatiDBRefName = string.Empty;
            ApiConstants.PatientDBRefresh = 2;
            // Unlike AddMainReports, this entry point clears NavigationName instead of setting a
            // tab name.
            NavigationName = string.Empty;
            this.Navigation.PushModalAsync(new NavigationPage(new PatientReportDetails(reportid, UserID, submitname)), false);
        }

        /// <summary>
        /// Add main tab Prescriptions.
        /// </summary>
        public void AddMainPrescriptions()
        {
            // This works like AddPrescriptions but is triggered from the main tab and uses its own
            // button.
            imv_mainaddprescri.IsEnabled = false;
            var presscriptionid = 0;
            var submitname = "AddPrescription";
            ApiConstants.DateofPrescription = string.Empty;
            ApiConstants.HospitalNameID = 0;
            ApiConstants.HospitalName = string.Empty;
            ApiConstants.ProblemDetails = string.Empty;
            // Pending prescription photos are removed through a snapshot copy so the collection is
            // not changed while it is being enumerated.
            foreach (var item in ApiConstants.AddPrescrptPhotos.ToList())
            {
                ApiConstants.AddPrescrptPhotos.Remove(item);
            }

            // The main-tab name AddHTabPres and refresh code 3 are what separate this from the
            // prescription-tab entry.
            NavigationName = "AddHTabPres";
            ApiConstants.PatiDBRefName = string.Empty;
            ApiConstants.PatientDBRefresh = 3;
            this.Navigation.PushModalAsync(new NavigationPage(new PatientPrescriptionDetails(presscriptionid, UserID, submitname)), false);
        }

        /// <summary>
        /// Add main tab Reports.
        /// </summary>
        public void AddMainReports()
        {
            // This works like AddReports but disables the main-tab report button instead.
            imv_mainaddrert.IsEnabled = false;
            var reportid = 0;
            var submitname = "AddReport";
            ApiConstants.DateofReport = string.Empty;
            ApiConstants.ReportTypeID = 0;
            ApiConstants.ReportType = string.Empty;
            ApiConstants.UserReportType = string.Empty;
            ApiConstants.ReDiagonsticType = string.Empty;
            ApiConstants.UserReDiagonsticType = string.Empty;
            ApiConstants.ReDiagonsticTypeID = 0;
            // Pending report photos are cleared through a snapshot copy before the page opens.
            foreach (var item in ApiConstants.AddReportPhotos.ToList())
            {
                ApiConstants.AddReportPhotos.Remove(item);
            }

            // The main-tab report entry sets NavigationName to AddHTabRep and refresh code 1.
            NavigationName = "AddHTabRep";
            ApiConstants.PatiDBRefName = string.Empty;
            ApiConstants.PatientDBRefresh = 1;
            this.Navigation.PushModalAsync(new NavigationPage(new PatientReportDetails(reportid, UserID, submitname)), false);
        }

        /// <summary>
        /// Goto expand grid.
        /// </summary>
        public void GotoExpandGrid()
        {
            // The shared GridIsExpand flag records the expanded state outside this page.
            ApiConstants.GridIsExpand = true;
            // In the expanded layout the previous arrow, the patient header and search grid and
            // the search icon are hidden, and only the next arrow is shown and enabled.
            imv_previous.IsVisible = false;
            imv_next.IsVisible = true;
            imv_next.IsEnabled = true;
            st_columnone.IsVisible = true;
            st_mypatients.IsVisible = false;
            gri_searchpatient.IsVisible = false;
            // The first column is narrowed to a width of 20 so it holds just the next arrow, which
            // is centred vertically and aligned to the start.
            st_columnone.WidthRequest = 20;
            imv_search.IsVisible = false;

            imv_next.VerticalOptions = LayoutOptions.Center;
            imv_next.HorizontalOptions = LayoutOptions.Start;
        }
    }
}
