/*
 * Handles a doctor's selection of a row in the patient list, and the adding of a patient to the
 * doctor's list without a booking. When a row is tapped, its connection status picks the path.
 * Status 1 resets the six section frames and their lists and shows a loading overlay. It then
 * fills the lists, either by awaiting the fetch methods one after another, or from stored data
 * followed by a server count check against saved refresh timestamps. Statuses 2, 7 and 8 clear the
 * selection and show an alert. Both flows share the page's overlay controls (cnt_actBackgnd,
 * st_layer, ai_indicator, lbl_loatext): they show them before remote work and hide them again on
 * every path that showed them.
 */
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    public partial class DashboardPage : ContentPage
    {
        #region lvitem selected method
        /// <summary>
        /// Runs on the UI thread as the ListView's selection handler; because it is async void, the
        /// awaited calls below resume on that thread, so control properties can be set directly
        /// after each await.
        /// </summary>
        async void PatientList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // The patient profile panel is hidden before any other check, so it is also hidden
            // when the selection is cleared or belongs to a status that only shows an alert.
            st_patientpro.IsVisible = false;
            var ObjProfile = e.SelectedItem as patientslist;
            // Setting SelectedItem to null in the status 2, 7 and 8 branches raises this event
            // again with a null item; this check makes that second call do nothing.
            if (e.SelectedItem != null)
            {
                // Only status 1 loads data; 2, 7 and 8 show an alert, and any other value leaves
                // the selection in place without doing anything.
                if (ObjProfile.ConnectionStatusID == 1)
                {
                    // Stored in the page's UserID field, which the ProfileStatus 0 branch passes
                    // to every fetch call below.
                    UserID = ObjProfile.UserID;
                    // Shows the overlay with the fetching text so the user sees progress while the
                    // sections load.
                    cnt_actBackgnd.IsVisible = true;
                    st_layer.IsVisible = true;
                    ai_indicator.IsVisible = true;
                    ai_indicator.IsRunning = true;
                    ai_indicator.IsEnabled = true;
                    lbl_loatext.Text = AppResources.fetchdata;
                    // All six section frames are shown, but their st_ content panels are
                    // collapsed, so every section opens closed for the newly chosen patient.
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

                    // ProfileStatus 0 awaits the six fetch methods directly; any other value first
                    // loads stored data and then asks the server which categories have newer
                    // entries.
                    if (ObjProfile.ProfileStatus == 0)
                    {
                        lv_prescrList.IsVisible = true;
                        lv_reporList.IsVisible = true;
                        lv_medicineList.IsVisible = true;
                        lv_discusList.IsVisible = true;
                        // New empty lists are bound before anything is fetched, so rows of the
                        // previously selected patient are not shown while loading; the page fields
                        // are replaced, not cleared, so other methods reading them see the new
                        // lists.
                        UserPrescriptionDetails = new List<patientprescriptionlist>();
                        lv_prescrList.ItemsSource = UserPrescriptionDetails;

                        UserReportsDetails = new List<patientreportslist>();
                        lv_reporList.ItemsSource = UserReportsDetails;

                        UserMedicineDetails = new List<patientmedicineslist>();
                        lv_medicineList.ItemsSource = UserMedicineDetails;

                        ThreadList = new List<patientthreadslist>();
                        lv_discusList.ItemsSource = ThreadList;                        

                        // The fetches run one after another in the order profile, FAI,
                        // prescriptions, reports, medicines, discussion, each awaited before the
                        // next starts, and each returns a bool.
                        bool IsProfileDone = await GetPatientProfileByID(UserID);
                        bool IsFaiDone = await GetUserFIAINAPI(UserID);

                        bool IsPrescDone = await GetUserPrescriptionsAsync(UserID);

                        bool IsReportDone = await GetUserReportsList(UserID);

                        bool IsMedDone = await GetUserMedicinesAsync(UserID);

                        bool IsThreadDone = await GetUserDiscussionAsync(UserID);

                        // Called without await, so the overlay code below does not wait for it.
                        UpdatePatientstatus(UserID);
                        // Both of these if/else pairs hide the overlay whatever the six results
                        // are, so a failed fetch still leaves the page usable.
                        if (IsProfileDone == true || IsPrescDone == true || IsFaiDone == true)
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
                        if (IsReportDone == true || IsMedDone == true || IsThreadDone == true)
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
                        // Each date stays an empty string when neither the per-patient nor the
                        // global timestamp table has a row for its API, and is sent to the server
                        // that way.
                        string RepRefreshDate = "";
                        string PresRefreshDate = "";
                        string DisRefreshDate = "";
                        string MedRefreshDate = "";
                        string FAIRefreshDate = "";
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
                        // The overlay is shown again here because this branch can be reached
                        // without passing through the status 1 setup's overlay state being hidden
                        // elsewhere.
                        cnt_actBackgnd.IsVisible = true;
                        st_layer.IsVisible = true;
                        ai_indicator.IsVisible = true;
                        ai_indicator.IsRunning = true;
                        ai_indicator.IsEnabled = true;
                        lbl_loatext.Text = AppResources.fetchdata;

                        // Same list reset as the other branch, so the stored data loaded below
                        // fills fresh lists.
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

                        // Only the profile call is awaited; the five stored-data loaders that
                        // follow are called plainly, so the lists are filled from local data
                        // before the server check.
                        await GetPatientProfileByID(ObjProfile.UserID);

                       
                        GetUserFAIfromDb(ObjProfile.UserID);
                       
                        GetUserReportsfromDb(ObjProfile.UserID);
                        GetUserPrescriptionsFromDb(ObjProfile.UserID);
                        GetUserMedicinesFromDb(ObjProfile.UserID);
                        GetUserDiscussionfromDb(ObjProfile.UserID);

                        // Prescription timestamp: the per-patient row wins, otherwise the first
                        // global row for the API. Example: no per-patient row and one global row
                        // with RefreshDateTime T gives PresRefreshDate = T. With no rows in either
                        // table it stays empty. ObjPLastRefresh is also kept for the latest-fetch
                        // call below.
                        List<lastrefreshapi> ObjPLastRefresh = await LastRefreshDBServices.SelectWithApiID((int)PCLUtils.APIType.GetUserPrescriptionsAsyncApi);
                        List<patientlastrefreshapi> PListTimeStamp = await LastRefreshDBServices.SelectPatientWithApiID((int)PCLUtils.APIType.GetUserPrescriptionsAsyncApi, ObjProfile.UserID);
                        if (PListTimeStamp.Count > 0 && PListTimeStamp != null)
                        {
                            PresRefreshDate = PListTimeStamp[0].RefreshDateTime;
                        }
                        else
                        {
                            if (ObjPLastRefresh.Count > 0)
                            {
                                PresRefreshDate = ObjPLastRefresh[0].RefreshDateTime;
                            }
                        }


                        // Reports follow the same per-patient-then-global rule; ObjRLastRefresh is
                        // kept for GetUserLatestReportsAPI.
                        List<lastrefreshapi> ObjRLastRefresh = await LastRefreshDBServices.SelectWithApiID((int)PCLUtils.APIType.GetUserReportsApi);
                        List<patientlastrefreshapi> list = await LastRefreshDBServices.SelectPatientWithApiID((int)PCLUtils.APIType.GetUserReportsApi, ObjProfile.UserID);
                        if (list.Count > 0 && list != null)
                        {
                            RepRefreshDate = list[0].RefreshDateTime;
                        }
                        else
                        {
                            if (ObjRLastRefresh.Count > 0)
                            {
                                RepRefreshDate = ObjRLastRefresh[0].RefreshDateTime;
                            }
                        }


                        // Medicines use the same rule; ObjMLastRefresh is passed on to
                        // GetUserLatestMedicinesAsync.
                        List<lastrefreshapi> ObjMLastRefresh = await LastRefreshDBServices.SelectWithApiID((int)PCLUtils.APIType.GetUserMedicinesAsyncApi);
                        List<patientlastrefreshapi> Mlist = await LastRefreshDBServices.SelectPatientWithApiID((int)PCLUtils.APIType.GetUserMedicinesAsyncApi, ObjProfile.UserID);
                        if (Mlist.Count > 0 && Mlist != null)
                        {
                            MedRefreshDate = Mlist[0].RefreshDateTime;
                        }
                        else
                        {
                            if (ObjMLastRefresh.Count > 0)
                            {
                                MedRefreshDate = ObjMLastRefresh[0].RefreshDateTime;
                            }
                        }


                        // Discussion timestamp; this check and the FAI one test only Count, not
                        // null.
                        List<lastrefreshapi> ObjDLastRefresh = await LastRefreshDBServices.SelectWithApiID((int)PCLUtils.APIType.GetUserDiscussionAsyncApi);
                        List<patientlastrefreshapi> Dlist = await LastRefreshDBServices.SelectPatientWithApiID((int)PCLUtils.APIType.GetUserDiscussionAsyncApi, ObjProfile.UserID);
                        if (Dlist.Count > 0)
                        {
                            DisRefreshDate = Dlist[0].RefreshDateTime;
                        }
                        else
                        {
                            if (ObjDLastRefresh.Count > 0)
                            {
                                DisRefreshDate = ObjDLastRefresh[0].RefreshDateTime;
                            }
                        }

                        // FAI timestamp; the same fallback as the other four, with
                        // ObjFAILastRefresh passed to GetUserLatestFAIAPI.
                        List<lastrefreshapi> ObjFAILastRefresh = await LastRefreshDBServices.SelectWithApiID((int)PCLUtils.APIType.GetUserFAIAsyncApi);
                        List<patientlastrefreshapi> Flist = await LastRefreshDBServices.SelectPatientWithApiID((int)PCLUtils.APIType.GetUserFAIAsyncApi, ObjProfile.UserID);
                        if (Flist.Count > 0)
                        {
                            FAIRefreshDate = Flist[0].RefreshDateTime;
                        }
                        else
                        {
                            if (ObjFAILastRefresh.Count > 0)
                            {
                                FAIRefreshDate = ObjFAILastRefresh[0].RefreshDateTime;
                            }
                        }


                        /*------------------Method for update report etc without pull refresh--------------*/
                        string url = ApiConstants.CheckPatientProfileCount;
                        // Request body for the count check: the patient, the logged-in doctor, and
                        // the five refresh dates, so the server can report which categories
                        // changed after them.
                        Newtonsoft.Json.Linq.JObject BookingJsonObject = new Newtonsoft.Json.Linq.JObject();
                        BookingJsonObject.Add("UserID", ObjProfile.UserID);
                        BookingJsonObject.Add("DoctorID", ApiConstants.LoginDoctorID);
                        BookingJsonObject.Add("ReportRefreshDateTime", RepRefreshDate);
                        BookingJsonObject.Add("PrescriptionRefreshDateTime", PresRefreshDate);
                        BookingJsonObject.Add("MedicineRefreshDateTime", MedRefreshDate);
                        BookingJsonObject.Add("ThreadRefreshDateTime", DisRefreshDate);
                        BookingJsonObject.Add("FAIRefreshDateTime", FAIRefreshDate); 

                        try
                        {
                            // The count check and any newer-data fetches need a connection;
                            // offline, the stored data loaded above stays on screen.
                            if (CheckInternet.IsConnecttoNET() == true)
                            {
                                PatientProfileRepsonse response = await ThreadinfoApiServices.ProfileCountDetailsAPI(BookingJsonObject, url);
                                // Proceeds only when the call succeeded and at least one category
                                // list is non-empty; otherwise the lists keep the stored data
                                // loaded above.
                                if (response.IsSuccessful && (response.ObjReport.Count > 0 || response.ObjPrescription.Count > 0 || response.ObjMedicine.Count > 0 || response.ObjThread.Count > 0 || response.ObjFAI.Count > 0))
                                {
                                    if (response.ObjReport.Count > 0)
                                    {
                                        // Passes both the date sent in the count request and the
                                        // first global timestamp row for reports; in the
                                        // latest-fetch calls that follow, index 0 of the global
                                        // list is read.
                                        await GetUserLatestReportsAPI(ObjProfile.UserID, RepRefreshDate, ObjRLastRefresh[0]);
                                    }
                                    else
                                    {
                                        // No newer reports, so the reports list is reloaded from
                                        // stored data.
                                        GetUserReportsfromDb(ObjProfile.UserID);
                                    }

                                    // Prescriptions: either newer entries are fetched with
                                    // PresRefreshDate, or the list is reloaded from storage.
                                    if (response.ObjPrescription.Count > 0)
                                    {
                                        await GetUserLatestPrescriptionsAsync(ObjProfile.UserID, PresRefreshDate, ObjPLastRefresh[0]);
                                    }
                                    else
                                    {
                                        GetUserPrescriptionsFromDb(ObjProfile.UserID);
                                    }

                                    // Medicines follow the same fetch-or-reload choice.
                                    if (response.ObjMedicine.Count > 0)
                                    {
                                        await GetUserLatestMedicinesAsync(ObjProfile.UserID, MedRefreshDate, ObjMLastRefresh[0]);
                                    }
                                    else
                                    {
                                        GetUserMedicinesFromDb(ObjProfile.UserID);
                                    }

                                    // Discussion threads follow the same fetch-or-reload choice.
                                    if (response.ObjThread.Count > 0)
                                    {
                                        await GetUserLatestDiscussionAsync(ObjProfile.UserID, DisRefreshDate, ObjDLastRefresh[0]);
                                    }
                                    else
                                    {
                                        GetUserDiscussionfromDb(ObjProfile.UserID);
                                    }

                                    // FAI follows the same choice; it is the last category
                                    // checked.
                                    if (response.ObjFAI.Count > 0)
                                    {
                                        await GetUserLatestFAIAPI(ObjProfile.UserID, FAIRefreshDate, ObjFAILastRefresh[0]);
                                    }
                                    else
                                    {
                                        GetUserFAIfromDb(ObjProfile.UserID);
                                    }
                                }
                            }
                            else
                            {
                                // Offline alert; nothing else changes, and the overlay is hidden
                                // after the try block.
                                await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                            }

                        }
                        catch (Exception ex) { string msg = ex.Message.ToString(); }
                    }
                    // Reached after either ProfileStatus branch, including when the try above
                    // caught an exception, so the overlay is hidden once loading ends.
                    ai_indicator.IsVisible = false;
                    ai_indicator.IsRunning = false;
                    ai_indicator.IsEnabled = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                }
                else if (ObjProfile.ConnectionStatusID == 2)
                {
                    // Clearing the selection lets the same row raise ItemSelected again on a later
                    // tap; the cast assumes the sender is a ListView, and the try keeps a failure
                    // here from skipping the alert.
                    try { ((ListView)sender).SelectedItem = null; } catch (Exception ex) { string err = ex.Message.ToString(); }
                    // Statuses 2 and 8 share this message.
                    await DisplayAlert(AppResources.alert, AppResources.patcondealert, AppResources.ok);
                }
                else if (ObjProfile.ConnectionStatusID == 7)
                {
                    try { ((ListView)sender).SelectedItem = null; } catch (Exception ex) { string err = ex.Message.ToString(); }
                    // Status 7 uses a different message from 2 and 8.
                    await DisplayAlert(AppResources.alert, AppResources.parrejealert, AppResources.ok);
                }
                else if (ObjProfile.ConnectionStatusID == 8)
                {
                    try { ((ListView)sender).SelectedItem = null; } catch (Exception ex) { string err = ex.Message.ToString(); }
                    await DisplayAlert(AppResources.alert, AppResources.patcondealert, AppResources.ok);
                }
            }
        }
        #endregion

        #region addpatientwithoutbooking
        /// <summary>
        /// Takes a patient row and asks the server to update its connection to the logged-in
        /// doctor; on success it reloads the patient list and confirms with an alert.
        /// </summary>
        public async void AddPatientwithoutOTP(patientslist objpatient)
        {
            try
            {
                // With no logged-in doctor ID above zero, the method returns without a request or
                // an alert.
                if (ApiConstants.LoginDoctorID > 0)
                {
                    string url = ApiConstants.UpdatePatientConnectionStatusByDoctorID;
                    // Sends the patient's UserID, the doctor's ID and the row's MyDoctorsID.
                    Newtonsoft.Json.Linq.JObject BookingJsonObject = new Newtonsoft.Json.Linq.JObject();
                    BookingJsonObject.Add("UserID", objpatient.UserID);
                    BookingJsonObject.Add("DoctorID", ApiConstants.LoginDoctorID);
                    BookingJsonObject.Add("MyDoctorsID", objpatient.MyDoctorsID);
                    // Offline goes to the else branch, which hides the overlay and asks the user
                    // to check the connection.
                    if (CheckInternet.IsConnecttoNET() == true)
                    {
                        try
                        {
                            // The overlay uses the add-patient text instead of the fetching text
                            // used on selection.
                            cnt_actBackgnd.IsVisible = true;
                            st_layer.IsVisible = true;
                            ai_indicator.IsRunning = true;
                            ai_indicator.IsVisible = true;
                            ai_indicator.IsEnabled = true;
                            lbl_loatext.Text = AppResources.addpatmsg;
                            // The result is kept in the page-level Response field, and its success
                            // flag selects the branch below.
                            Response = await DoctorinfoApiServices.SaveDetails(BookingJsonObject, url);
                            if (Response.IsSuccessful == true)
                            {//patient get list
                                // The patient list is reloaded before the overlay is hidden, and
                                // ApiConstants.PatientListRefresh is set to 1 only after that
                                // reload finishes.
                                await GetPatientList();
                                ApiConstants.PatientListRefresh = 1;

                                cnt_actBackgnd.IsVisible = false;
                                st_layer.IsVisible = false;
                                ai_indicator.IsRunning = false;
                                ai_indicator.IsVisible = false;
                                ai_indicator.IsEnabled = false;
                                await DisplayAlert(AppResources.success, AppResources.pataddalert, AppResources.ok);

                            }
                            else
                            {
                                // Server reported failure: its ErrorMessage is shown; if
                                // ErrorMessage is null, the ToString call throws into the catch
                                // below, which shows the generic failure alert.
                                cnt_actBackgnd.IsVisible = false;
                                st_layer.IsVisible = false;
                                ai_indicator.IsRunning = false;
                                ai_indicator.IsVisible = false;
                                ai_indicator.IsEnabled = false;
                                await DisplayAlert(AppResources.error, Response.ErrorMessage.ToString(), AppResources.ok);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any exception during the request, reload or alerts lands here; the
                            // overlay is hidden and a generic failure alert replaces the server
                            // message.
                            string message = ex.Message.ToString();
                            ai_indicator.IsRunning = false;
                            ai_indicator.IsVisible = false;
                            ai_indicator.IsEnabled = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                            await DisplayAlert(AppResources.failed, AppResources.patadfaialert, AppResources.ok);
                        }
                    }
                    else
                    {
                        // These hides are harmless when the overlay was never shown on this path.
                        ai_indicator.IsRunning = false;
                        ai_indicator.IsVisible = false;
                        ai_indicator.IsEnabled = false;
                        st_layer.IsVisible = false;
                        cnt_actBackgnd.IsVisible = false;
                        await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches exceptions thrown before the inner try, for example a null objpatient at
                // the first JSON field, and shows the same failure alert as the inner catch.
                string msg = ex.Message.ToString();
                ai_indicator.IsRunning = false;
                ai_indicator.IsVisible = false;
                ai_indicator.IsEnabled = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
                await DisplayAlert(AppResources.failed, AppResources.patadfaialert, AppResources.ok);
            }
        }
        #endregion
    }
}
