/*
 * Syncs the logged-in doctor's patient list from the web API into the local database, and turns
 * taps on patient rows into add, reject, delete, archive or OTP requests. Tap handlers read the
 * tapped Image's BindingContext, branch on ConnectionStatusID and hand the row to one of the
 * request routines. Each request routine posts through DoctorinfoApiServices.SaveDetails. Around
 * that post it follows the same sequence: ask for confirmation where needed, check connectivity,
 * show the overlay, post, hide the overlay and report through an alert. After a successful post
 * the patient list is fetched again, and ApiConstants.PatientListRefresh is set to 1.
 * GetPatientListAPI sends the stored refresh timestamp for API id 113. It then stores the returned
 * rows, advances the timestamp, applies deletions and reloads the list from the database.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ZenbeNo.Models;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using Newtonsoft.Json.Linq;
using PCLStorage;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace ZenbeNo.XAML
{
    public partial class DashboardPage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Returns true only when rows came back and the database insert reported success. It
        /// returns false when no doctor is logged in, when offline, when neither list in the
        /// response has entries, or when any exception is thrown.
        /// </summary>
        public async Task<bool> GetPatientListAPI()
        {
            bool InsertStatus = false;
            try
            {
                // A non-positive LoginDoctorID skips the whole sync and falls through to return
                // false without any alert.
                if (ApiConstants.LoginDoctorID > 0)
                {
                    List<lastrefreshapi> ObjLastRefresh = new List<lastrefreshapi>();
                    // Reads the stored refresh row for API id 113. Index [0] is read below, so a
                    // row for this id must already exist. An empty result throws and ends in the
                    // outer catch, which returns false.
                    ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(113);

                    string geturi = ApiConstants.GetMyPatients;
                    JObject getparameters = new JObject();
                    getparameters.Add("DoctorID", ApiConstants.LoginDoctorID);
                    getparameters.Add("LanguageType", "English");
                    // The request carries the timestamp of the last stored sync. That timestamp is
                    // only advanced further down when profile rows are returned.
                    getparameters.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);
                    // Connectivity is checked after the parameters are built but before any
                    // network call. Offline, the user gets an alert and the method returns false.
                    var IsInternetAvailable = CheckInternet.IsConnecttoNET();

                    if (IsInternetAvailable)
                    {
                        //Getting Patients List API
                        PatientDetailsApi = await PatientsinfoApiServices.GetPatientDetailsFromAPI(getparameters, geturi);
                        // Processing continues if either profiles or deleted-doctor entries
                        // arrived. If both are null or empty, the method returns false without
                        // touching the database or the loading indicators.
                        if (((PatientDetailsApi.ObjUsersProfileList != null) && (PatientDetailsApi.ObjUsersProfileList.Count > 0))
                            || ((PatientDetailsApi.ObjDeleteDoctorList != null) && (PatientDetailsApi.ObjDeleteDoctorList.Count > 0)))
                        {
                            // Reuses the existing ID and ApiName so that UpdateLastRefreshapi
                            // writes over the same row instead of describing a different record.
                            lastrefreshapi lsredt = new lastrefreshapi();
                            lsredt.ID = ObjLastRefresh[0].ID;
                            lsredt.ApiName = ObjLastRefresh[0].ApiName;

                            if ((PatientDetailsApi.ObjUsersProfileList != null) && (PatientDetailsApi.ObjUsersProfileList.Count > 0))
                            {
                                // The new timestamp comes from the first profile row. For example,
                                // if that row carries time T, the next call sends T. A response
                                // holding only deletions leaves the old timestamp in place.
                                lsredt.RefreshDateTime = PatientDetailsApi.ObjUsersProfileList[0].RefreshDateTime;
                                await LastRefreshDBServices.UpdateLastRefreshapi(lsredt);
                            }

                            // The photo folder is created or obtained before the insert and handed
                            // to it together with the profile rows.
                            IFolder dirPhotos = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("PatientPhoto");
                            //Inserting the Data into DB
                            InsertStatus = await PatientsinfoDBServices.InsertPatientDetailstoDB(PatientDetailsApi.ObjUsersProfileList, dirPhotos);

                            // Deletions get their own try block so that a failure in them does not
                            // skip the list reload and indicator hiding below.
                            try
                            {
                                if ((PatientDetailsApi.ObjDeleteDoctorList.Count > 0) && (PatientDetailsApi.ObjDeleteDoctorList != null))
                                {
                                    await DeleteDoctorList(PatientDetailsApi.ObjDeleteDoctorList);
                                }
                            }
                            catch (Exception e)
                            {
                                // The exception is swallowed; its message is read and discarded.
                                e.Message.ToString();
                            }

                            // Rebuilds the displayed list from the local database after both the
                            // insert and the deletions.
                            GetPatientListfromDB();
                            // Hides ai_mainpatloa, ai_indicator, st_layer and cnt_actBackgnd. This
                            // happens only on the branch where data was received.
                            ai_mainpatloa.IsRunning = false;
                            ai_mainpatloa.IsEnabled = false;
                            ai_mainpatloa.IsVisible = false;
                            ai_indicator.IsRunning = false;
                            ai_indicator.IsVisible = false;
                            ai_indicator.IsEnabled = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;

                            // Returns the insert result even if the deletion step threw.
                            return InsertStatus;
                        }
                        else
                        {
                            return InsertStatus;
                        }
                    }
                    else
                    {
                        await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                        InsertStatus = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from reading the refresh row, becomes a false
                // result.
                ex.Message.ToString();
                InsertStatus = false;
            }

            return InsertStatus;
        }

        /// <summary>
        /// Returning true consumes the hardware back press, so the default navigation does not pop
        /// this page. CheckGotoBack decides what happens instead.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // Queues CheckGotoBack on the main thread instead of running it inline, so the
            // override returns its value immediately.
            Device.BeginInvokeOnMainThread(() =>
            {
                CheckGotoBack();
            });
            return true;
        }

        /// <summary>
        /// Handles taps on search result rows. The sender must be an Image whose BindingContext is
        /// an ObjSearchPatientsList, or objsearch is null and the first property read throws.
        /// </summary>
        public void OnAddClicked(object sender, EventArgs e)
        {
            var objsearch = ((sender as Image).BindingContext as ObjSearchPatientsList);

            // Rows with status pending or patconsentpending go to AddPatient. Rows with
            // doctorconsentpending, and every other status, go to SendOTPtoPatient. For example,
            // an active row also starts the OTP flow.
            if (objsearch.ConnectionStatusID == (int)Constants.patientconnectiontypes.pending)
            {
                AddPatient(objsearch);
            }
            else if (objsearch.ConnectionStatusID == (int)Constants.patientconnectiontypes.patconsentpending)
            {
                AddPatient(objsearch);
            }
            else if (objsearch.ConnectionStatusID == (int)Constants.patientconnectiontypes.doctorconsentpending)
            {
                SendOTPtoPatient(objsearch);
            }
            else
            {         
                SendOTPtoPatient(objsearch);
            }
        }

        /// <summary>
        /// Rejects pending and patconsentpending search rows, and deletes the link for
        /// doctorconsentpending. Any other status falls through to the OTP flow, the same as in
        /// OnAddClicked.
        /// </summary>
        void OnRejectClicked(object sender, EventArgs e)
        {
            var objsearch = ((sender as Image).BindingContext as ObjSearchPatientsList);

            if (objsearch.ConnectionStatusID == (int)Constants.patientconnectiontypes.pending)
            {
                UpdateConnectionStatoRejected(objsearch);
            }
            else if (objsearch.ConnectionStatusID == (int)Constants.patientconnectiontypes.patconsentpending)
            {
                UpdateConnectionStatoRejected(objsearch);
            }
            else if (objsearch.ConnectionStatusID == (int)Constants.patientconnectiontypes.doctorconsentpending)
            {
                DeletePatientRecordInSearch(objsearch);
            }
            else
            {
                SendOTPtoPatient(objsearch);
            }
        }

        /// <summary>
        /// Runs as async void, so callers start it and do not wait. All its exceptions are caught
        /// here and shown as a failure alert. The confirmation dialog comes first, so nothing is
        /// posted unless the user agrees.
        /// </summary>
        public async void DeletePatientRecordInSearch(Models.WebAPIModelsAsync.ObjSearchPatientsList objdetails)
        {
            try
            {
                var Isalert = await DisplayAlert(AppResources.alert, AppResources.patremoalert, AppResources.yes, AppResources.no);

                if (Isalert)
                {
                    string geturi = ApiConstants.DeletePatientByDoctorID;
                    JObject postparameters = new JObject();

                    // MyDoctorsID is the only value posted. A non-positive value ends the method
                    // silently: no alert, and the overlay is never shown.
                    if (objdetails.MyDoctorsID > 0)
                    {
                        postparameters.Add("MyDoctorsID", objdetails.MyDoctorsID);
                        var IsInternetAvailable = CheckInternet.IsConnecttoNET();
                        if (IsInternetAvailable)
                        {
                            try
                            {
                                // The overlay is shown only after connectivity is confirmed, and
                                // every later path in this block hides it again.
                                cnt_actBackgnd.IsVisible = true;
                                st_layer.IsVisible = true;
                                ai_indicator.IsRunning = true;                          
                                ai_indicator.IsVisible = true;
                                ai_indicator.IsEnabled = true;
                                lbl_loatext.Text = AppResources.rempatmsg;

                                //Delete Patient from API
                                Response = await DoctorinfoApiServices.SaveDetails(postparameters, geturi);
                                // On success the list is fetched again before the overlay is
                                // hidden. GetPatientListAPI hides the indicators itself only when
                                // it received data, so the hiding here covers its early-return
                                // paths.
                                if (Response.IsSuccessful)
                                {
                                    await GetPatientListAPI();
                                    ApiConstants.PatientListRefresh = 1;

                                    ai_indicator.IsRunning = false;                              
                                    ai_indicator.IsVisible = false;
                                    ai_indicator.IsEnabled = false;
                                    st_layer.IsVisible = false;
                                    cnt_actBackgnd.IsVisible = false;
                                    await DisplayAlert(AppResources.success, AppResources.repatsualer, AppResources.ok);
                                }
                                else
                                {                               
                                    ai_indicator.IsRunning = false;                                   
                                    ai_indicator.IsVisible = false;
                                    ai_indicator.IsEnabled = false;
                                    st_layer.IsVisible = false;
                                    cnt_actBackgnd.IsVisible = false;
                                    // Shows the server-supplied ErrorMessage as the alert text.
                                    await DisplayAlert(AppResources.error, Response.ErrorMessage.ToString(), AppResources.ok);
                                }
                            }
                            catch (Exception e)
                            {
                                // Covers failures in the post and in the re-sync that follows it,
                                // with a generic removal-failed message.
                                e.Message.ToString();

                                ai_indicator.IsRunning = false;                              
                                ai_indicator.IsVisible = false;
                                ai_indicator.IsEnabled = false;
                                st_layer.IsVisible = false;
                                cnt_actBackgnd.IsVisible = false;
                                await DisplayAlert(AppResources.failed, AppResources.repatfaler, AppResources.ok);
                            }
                        }
                        else
                        {
                            ai_indicator.IsRunning = false;                          
                            ai_indicator.IsVisible = false;
                            ai_indicator.IsEnabled = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                            await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                        }
                    }
                }
                else
                {
                    // The user declined. The overlay has not been shown yet, so these calls only
                    // reset it to hidden.
                    ai_indicator.IsRunning = false;
                    ai_indicator.IsVisible = false;
                    ai_indicator.IsEnabled = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                // Covers exceptions from the confirmation dialog and from building the parameters,
                // using the same failure alert as the inner catch.
                ex.Message.ToString();

                ai_indicator.IsRunning = false;                           
                ai_indicator.IsVisible = false;
                ai_indicator.IsEnabled = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
                await DisplayAlert(AppResources.failed, AppResources.repatfaler, AppResources.ok);
            }
        }

        /// <summary>
        /// Follows the same confirm, post, re-sync and alert sequence as
        /// DeletePatientRecordInSearch. It posts MyDoctorsID to UpdatePatientStatusToRejected and
        /// uses its own reject messages.
        /// </summary>
        public async void UpdateConnectionStatoRejected(Models.WebAPIModelsAsync.ObjSearchPatientsList objdetails)
        {
            try
            {
                var Isalert = await DisplayAlert(AppResources.alert, AppResources.rejpatalert, AppResources.yes, AppResources.no);

                if (Isalert)
                {
                    string geturi = ApiConstants.UpdatePatientStatusToRejected;
                    JObject postparameters = new JObject();

                    // A non-positive MyDoctorsID skips the request without feedback, as in the
                    // delete routine.
                    if (objdetails.MyDoctorsID > 0)
                    {
                        postparameters.Add("MyDoctorsID", objdetails.MyDoctorsID);
                        var IsInternetAvailable = CheckInternet.IsConnecttoNET();
                        if (IsInternetAvailable)
                        {
                            try
                            {
                                cnt_actBackgnd.IsVisible = true;
                                st_layer.IsVisible = true;
                                ai_indicator.IsRunning = true;                                
                                ai_indicator.IsVisible = true;
                                ai_indicator.IsEnabled = true;
                                lbl_loatext.Text = AppResources.updpatmsg;

                                //Update Patient from API
                                Response = await DoctorinfoApiServices.SaveDetails(postparameters, geturi);
                                if (Response.IsSuccessful)
                                {
                                    // Here the refresh flag is set before the re-sync is awaited,
                                    // while the delete routine sets it after.
                                    ApiConstants.PatientListRefresh = 1;
                                    await GetPatientListAPI();
                                    ai_indicator.IsRunning = false;                                  
                                    ai_indicator.IsVisible = false;
                                    ai_indicator.IsEnabled = false;
                                    st_layer.IsVisible = false;
                                    cnt_actBackgnd.IsVisible = false;
                                    await DisplayAlert(AppResources.success, AppResources.rejpatsualert, AppResources.ok);
                                }
                                else
                                {
                                    ai_indicator.IsRunning = false;                                 
                                    ai_indicator.IsVisible = false;
                                    ai_indicator.IsEnabled = false;
                                    st_layer.IsVisible = false;
                                    cnt_actBackgnd.IsVisible = false;
                                    // Shows the server's ErrorMessage when the status update is
                                    // refused.
                                    await DisplayAlert(AppResources.error, Response.ErrorMessage.ToString(), AppResources.ok);
                                }
                            }
                            catch (Exception e)
                            {
                                e.Message.ToString();

                                ai_indicator.IsRunning = false;                               
                                ai_indicator.IsVisible = false;
                                ai_indicator.IsEnabled = false;
                                st_layer.IsVisible = false;
                                cnt_actBackgnd.IsVisible = false;
                                // A failure during the post or the re-sync shows the reject-failed
                                // message and leaves the local list as it was.
                                await DisplayAlert(AppResources.failed, AppResources.rejpatfaalert, AppResources.ok);
                            }
                        }
                        else
                        {
                            ai_indicator.IsRunning = false;                          
                            ai_indicator.IsVisible = false;
                            ai_indicator.IsEnabled = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                            await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                        }
                    }
                }
                else
                {
                    // The user declined the rejection; only the overlay state is reset.
                    ai_indicator.IsRunning = false;
                    ai_indicator.IsVisible = false;
                    ai_indicator.IsEnabled = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();

                ai_indicator.IsRunning = false;                              
                ai_indicator.IsVisible = false;
                ai_indicator.IsEnabled = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
                // The outer catch uses the same reject-failed message as the inner one.
                await DisplayAlert(AppResources.failed, AppResources.rejpatfaalert, AppResources.ok);
            }
        }

        /// <summary>
        /// Handles taps on rows bound to patientslist rather than search results. Pending and
        /// patconsentpending rows are added without OTP, and doctorconsentpending rows go to
        /// SendOTPPatient. Other statuses, such as active, do nothing.
        /// </summary>
        public void OnButtonClicked(object sender, EventArgs e)
        {
            var objdetails = ((sender as Image).BindingContext as patientslist);

            if (objdetails.ConnectionStatusID == (int)Constants.patientconnectiontypes.pending)
            {
                AddPatientwithoutOTP(objdetails);
            }
            // This is a separate if, not an else-if. A pending row still reaches
            // AddPatientwithoutOTP only once, because its status fails this test and the one after
            // it.
            if (objdetails.ConnectionStatusID == (int)Constants.patientconnectiontypes.patconsentpending)
            {
                AddPatientwithoutOTP(objdetails);
            }
            else if (objdetails.ConnectionStatusID == (int)Constants.patientconnectiontypes.doctorconsentpending)
            {
                SendOTPPatient(objdetails);
            }
        }

        /// <summary>
        /// Maps statuses the same way as OnButtonClicked, written as one else-if chain. Unmatched
        /// statuses are ignored.
        /// </summary>
        public void OnCheckButtonClicked(object sender, EventArgs e)
        {
            var objdetails = ((sender as Image).BindingContext as patientslist);

            if (objdetails.ConnectionStatusID == (int)Constants.patientconnectiontypes.pending)
            {
                AddPatientwithoutOTP(objdetails);
            }
            else if (objdetails.ConnectionStatusID == (int)Constants.patientconnectiontypes.doctorconsentpending)
            {
                SendOTPPatient(objdetails);
            }
            else if (objdetails.ConnectionStatusID == (int)Constants.patientconnectiontypes.patconsentpending)
            {
                AddPatientwithoutOTP(objdetails);
            }
        }

        /// <summary>
        /// Pending and patconsentpending rows are rejected, and doctorconsentpending rows are
        /// deleted. Active rows are archived, and this is the only handler here that reaches
        /// UpdatePatientStatustoArchive. Any other status does nothing.
        /// </summary>
        public void OnCheckArchiveClicked(object sender, EventArgs e)
        {
            var objdetails = ((sender as Image).BindingContext as patientslist);

            if (objdetails.ConnectionStatusID == (int)Constants.patientconnectiontypes.pending)
            {
                UpdateConnectionStatustoRejected(objdetails);
            }
            else if (objdetails.ConnectionStatusID == (int)Constants.patientconnectiontypes.doctorconsentpending)
            {
                DeletePatientRecord(objdetails);
            }
            else if (objdetails.ConnectionStatusID == (int)Constants.patientconnectiontypes.patconsentpending)
            {
                UpdateConnectionStatustoRejected(objdetails);
            }
            else if (objdetails.ConnectionStatusID == (int)Constants.patientconnectiontypes.active)
            {
                UpdatePatientStatustoArchive(objdetails);
            }
        }

        /// <summary>
        /// Posts the tapped search row to SaveSendOtp. On success it refreshes the list and opens
        /// SendOTPPopup with the same row object. With no logged-in doctor it does nothing and
        /// shows no alert.
        /// </summary>
        public async void SendOTPtoPatient(Models.WebAPIModelsAsync.ObjSearchPatientsList objsearch)
        {
            try
            {
                if (ApiConstants.LoginDoctorID > 0)
                {
                    string geturi = ApiConstants.SaveSendOtp;
                    JObject postparameters = new JObject();

                    if (objsearch.OTP == 0)
                    {
                        objsearch.OTP = 0;
                    }

                    // The payload is the row's user, link, contact and communication fields plus
                    // its current OTP value. LoginDoctorID is sent as both DoctorID and createdBy.
                    postparameters.Add("UserID", objsearch.UserID);
                    postparameters.Add("DoctorID", ApiConstants.LoginDoctorID);
                    postparameters.Add("MyDoctorsID", objsearch.MyDoctorsID);
                    postparameters.Add("IsHS", objsearch.IsHS);
                    postparameters.Add("ContactNumber", objsearch.ContactNumber);
                    postparameters.Add("ConnectionStatusID", objsearch.ConnectionStatusID);
                    postparameters.Add("CommunicationOfferingTypeID", objsearch.CommunicationOfferingTypeID);
                    postparameters.Add("CommunicationTypeID", objsearch.CommunicationTypeID);
                    postparameters.Add("createdBy", ApiConstants.LoginDoctorID);
                    postparameters.Add("OTP", objsearch.OTP);

                    // Connectivity is checked only after the payload is built. Offline, the user
                    // gets an alert and no request is made.
                    var IsInternetAvailable = CheckInternet.IsConnecttoNET();

                    if (IsInternetAvailable)
                    {
                        try
                        {
                            cnt_actBackgnd.IsVisible = true;
                            st_layer.IsVisible = true;
                            ai_indicator.IsRunning = true;
                            ai_indicator.IsVisible = true;
                            ai_indicator.IsEnabled = true;
                            // The loading text uses the add-patient message, because this flow is
                            // reached from the add and reject handlers.
                            lbl_loatext.Text = AppResources.addpatmsg;

                            Response = await DoctorinfoApiServices.SaveDetails(postparameters, geturi);
                            if (Response.IsSuccessful)
                            {
                                // Uses GetPatientList here rather than GetPatientListAPI, and
                                // awaits it before setting the refresh flag.
                                await GetPatientList();
                                ApiConstants.PatientListRefresh = 1;

                                // Both patient lists are hidden and the overlay is cleared before
                                // the popup is pushed, so the page underneath shows neither list.
                                lv_patientsList.IsVisible = false;
                                lv_patdetaiList.IsVisible = false;
                                ai_indicator.IsRunning = false;
                                ai_indicator.IsVisible = false;
                                ai_indicator.IsEnabled = false;
                                st_layer.IsVisible = false;
                                cnt_actBackgnd.IsVisible = false;

                                // The popup is pushed modally inside a NavigationPage, without
                                // animation. It receives objsearch, so it has the same ids that
                                // were just posted.
                                await Navigation.PushModalAsync(new NavigationPage(new SendOTPPopup(objsearch)), false);
                            }
                            else
                            {
                                ai_indicator.IsRunning = false;
                                ai_indicator.IsVisible = false;
                                ai_indicator.IsEnabled = false;
                                st_layer.IsVisible = false;
                                cnt_actBackgnd.IsVisible = false;
                                // The server's ErrorMessage is shown when the OTP request is
                                // refused; the popup is not opened.
                                await DisplayAlert(AppResources.error, Response.ErrorMessage.ToString(), AppResources.ok);
                            }
                        }
                        catch (Exception e)
                        {
                            e.Message.ToString();

                            ai_indicator.IsRunning = false;
                            ai_indicator.IsVisible = false;
                            ai_indicator.IsEnabled = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                            // A failure during the post, the refresh or the popup push shows the
                            // add-failed message.
                            await DisplayAlert(AppResources.failed, AppResources.patadfaialert, AppResources.ok);
                        }
                    }
                    else
                    {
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
                // The outer catch covers exceptions raised while building the payload. It shows
                // the same add-failed alert.
                ex.Message.ToString();

                ai_indicator.IsRunning = false;
                ai_indicator.IsVisible = false;
                ai_indicator.IsEnabled = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
                await DisplayAlert(AppResources.failed, AppResources.patadfaialert, AppResources.ok);
            }
        }
    }

}
