/*
 * Handles the server requests behind the doctor's master page: it rejects, connects or sends an
 * OTP to a patient, and it pulls patient and active-thread changes from the web API into the local
 * database. Each action asks the user to confirm, checks connectivity, shows the ai_patloader
 * spinner, posts a JObject and then reloads the affected list. The two sync methods first show
 * what the local database holds, then ask the server only for changes since a stored last-refresh
 * time (API IDs 113 and 128), write the result to the database and redraw the list from there.
 * State is shared through the page members Response, PatientDetailsApi, ThreadDetails and
 * ThreadList, and through static login values on ApiConstants.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System.ComponentModel;
using System.Net.Http;

using Plugin.Media;
using Plugin.Media.Abstractions;
using PCLStorage;
using Plugin.Connectivity;
using ZenbeNo.Utils;
using ZenbeNo.PCLUtils;
using Newtonsoft.Json.Linq;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.Services.DataBase;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.DataBase.DBServices;

namespace ZenbeNo.XAML
{
    public partial class MasterPageDetail : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Rejects a patient's connection after the user confirms. Being async void, callers cannot
        /// await it or see its exceptions, so every outcome is reported to the user through a
        /// dialog and the spinner is reset on each path.
        /// </summary>
        public async void UpdateConnectionStatoRejected(ObjSearchPatientsList objdetails)
        {

            try
            {
                // The dialog returns true only for the "yes" button; the "no" path at the else
                // branch just makes sure the spinner is hidden.
                if (await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.rejpatalert, Resx.AppResources.yes, Resx.AppResources.no))
                {
                    string URL = ApiConstants.UpdatePatientStatusToRejected;

                    JObject AddData = new JObject();

                    // With a MyDoctorsID of zero or less the method ends silently: no request, no
                    // alert and no change to the spinner.
                    if (objdetails.MyDoctorsID > 0)
                    {
                        AddData.Add("MyDoctorsID", objdetails.MyDoctorsID);
                        // Connectivity is checked before the spinner is shown, so the offline
                        // branch only needs to hide it and alert.
                        if (CheckInternet.IsConnecttoNET())
                        {
                            try
                            {
                                ai_patloader.IsRunning = true;
                                ai_patloader.IsVisible = true;
                                ai_patloader.IsEnabled = true;
                                // Response is a page member that AddPatient and SendOTPtoPatient
                                // also assign, so it holds whichever request finished last.
                                Response = await DoctorinfoApiServices.SaveDetails(AddData, URL);

                                if (Response.IsSuccessful)
                                {
                                    // The patient list is re-synced and awaited before the spinner
                                    // is hidden and the success alert appears, so the user sees
                                    // the list without the rejected patient.
                                    await GetPatientListAPI();

                                    ai_patloader.IsRunning = false;
                                    ai_patloader.IsVisible = false;
                                    ai_patloader.IsEnabled = false;
                                    await DisplayAlert(Resx.AppResources.success, Resx.AppResources.rejpatsualert, Resx.AppResources.ok);
                                }
                                else
                                {
                                    ai_patloader.IsRunning = false;
                                    ai_patloader.IsVisible = false;
                                    ai_patloader.IsEnabled = false;
                                    // On a server-side failure the server's own ErrorMessage is
                                    // shown instead of a resource string.
                                    await DisplayAlert(Resx.AppResources.error, Response.ErrorMessage.ToString(), Resx.AppResources.ok);
                                }
                            }
                            catch (Exception Ex)
                            {
                                // The exception detail is discarded; the user sees the generic
                                // rejection-failed text.
                                Ex.Message.ToString();
                                ai_patloader.IsRunning = false;
                                ai_patloader.IsVisible = false;
                                ai_patloader.IsEnabled = false;
                                await DisplayAlert(Resx.AppResources.failed, Resx.AppResources.rejpatfaalert, Resx.AppResources.ok);

                            }

                        }
                        else
                        {
                            ai_patloader.IsRunning = false;
                            ai_patloader.IsVisible = false;
                            ai_patloader.IsEnabled = false;
                            await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plscheckinter, Resx.AppResources.ok);

                        }
                    }

                }
                else
                {
                    // Declining the dialog only resets the spinner, which was never started on
                    // this path.
                    ai_patloader.IsRunning = false;
                    ai_patloader.IsVisible = false;
                    ai_patloader.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                // Catches errors thrown outside the inner try, such as from the confirmation
                // dialog itself, and reports them with the same rejection-failed text.
                ex.Message.ToString();
                ai_patloader.IsRunning = false;
                ai_patloader.IsVisible = false;
                ai_patloader.IsEnabled = false;
                await DisplayAlert(Resx.AppResources.error, Resx.AppResources.rejpatfaalert, Resx.AppResources.ok);

            }

        }

        /// <summary>
        /// Syncs the logged-in doctor's patients: it shows the local copy, fetches changes since
        /// the stored refresh time, stores them and redraws. It returns true only when new profiles
        /// were written and the insert reported success. It returns false when offline, when no
        /// doctor is logged in, when only deletions arrived, when nothing changed, or on any
        /// exception.
        /// </summary>
        public async Task<bool> GetPatientListAPI()
        {
            bool InsertStatus = false;

            // Clears the inactive-tab flag so other code treats this as the active patient list.
            ApiConstants.IsFromPatInActTab = false;
            try
            {
                // The cached list is drawn first, so the user sees data even if the network step
                // fails or is skipped.
                GetPatientListfromDB();
                if (ApiConstants.LoginDoctorID > 0)
                {
                    // API ID 113 selects this method's last-refresh row. Index [0] needs at least
                    // one row; an empty result throws and ends in the outer catch, returning
                    // false.
                    List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(113);
                    string URL = ApiConstants.GetMyPatients;

                    JObject ReqObj = new JObject();
                    ReqObj.Add("DoctorID", ApiConstants.LoginDoctorID);
                    // The language is always sent as English whatever the UI language.
                    ReqObj.Add("LanguageType", "English");
                    ReqObj.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);

                    // When offline the user is alerted, and the list stays as drawn from the
                    // database.
                    if (CheckInternet.IsConnecttoNET())
                    {
                        PatientDetailsApi = await PatientsinfoApiServices.GetPatientDetailsFromAPI(ReqObj, URL);

                        // Work starts only if the server sent profiles or doctor deletions. An
                        // empty response leaves both the timestamp and the database as they were.
                        if (PatientDetailsApi.ObjUsersProfileList != null && PatientDetailsApi.ObjUsersProfileList.Count > 0 ||
                            (PatientDetailsApi.ObjDeleteDoctorList.Count > 0 && PatientDetailsApi.ObjDeleteDoctorList != null))
                        {
                            lastrefreshapi objApi = new lastrefreshapi();
                            objApi.ID = ObjLastRefresh[0].ID;
                            objApi.ApiName = ObjLastRefresh[0].ApiName;
                            // The next request's RefreshDateTime is taken from the first returned
                            // profile. For example, if profiles come back stamped at time T, the
                            // stored row for API 113 becomes T and the next call asks only for
                            // changes after T. Deletions alone do not move the timestamp.
                            if (PatientDetailsApi.ObjUsersProfileList != null && PatientDetailsApi.ObjUsersProfileList.Count > 0)
                            {
                                objApi.RefreshDateTime = PatientDetailsApi.ObjUsersProfileList[0].RefreshDateTime;
                                // The timestamp is saved before the profiles are inserted below.
                                // An insert that throws therefore leaves it already advanced.
                                await LastRefreshDBServices.UpdateLastRefreshapi(objApi);
                            }

                            if (PatientDetailsApi.ObjUsersProfileList != null && PatientDetailsApi.ObjUsersProfileList.Count > 0)
                            {
                                // Profile photos are written as thumbnails into the PatientPhoto
                                // folder, which is passed to the insert.
                                IFolder rootFolder1 = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("PatientPhoto");
                                InsertStatus = await PatientsinfoDBServices.InsertPatientDetailstoDB(PatientDetailsApi.ObjUsersProfileList, rootFolder1);
                            }
                            // Deletions have their own try so that a failure there still reaches
                            // the reload below.
                            try
                            {
                                if (PatientDetailsApi.ObjDeleteDoctorList.Count > 0 && PatientDetailsApi.ObjDeleteDoctorList != null)
                                {
                                    await DeleteDoctorList(PatientDetailsApi.ObjDeleteDoctorList);
                                }

                            }
                            catch (Exception ex)
                            {
                                ex.Message.ToString();
                            }
                            // Redraws from the database so that inserts and deletions both show.
                            GetPatientListfromDB();
                        }

                    }
                    else
                    {
                        await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plscheckinter, Resx.AppResources.ok);
                        InsertStatus = false;
                    }
                }
                // InsertStatus is still false unless profiles were inserted above.
                return InsertStatus;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                return false;
            }

        }


        /// <summary>
        /// Connects a patient to the logged-in doctor after confirmation. Like the other handlers,
        /// it is async void and reports every result by dialog.
        /// </summary>
        public async void AddPatient(ObjSearchPatientsList objpatient)
        {

            try
            {
                if (await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.conpatalert, Resx.AppResources.yes, Resx.AppResources.no))
                {
                    // Without a logged-in doctor (ID of zero or less) the method ends silently,
                    // with no request and no alert.
                    if (ApiConstants.LoginDoctorID > 0)
                    {
                        string URL = ApiConstants.UpdatePatientConnectionStatusByDoctorID;

                        JObject AddData = new JObject();

                        // The payload ties the patient's UserID and MyDoctorsID to the logged-in
                        // doctor's ID.
                        AddData.Add("UserID", objpatient.UserID);
                        AddData.Add("DoctorID", ApiConstants.LoginDoctorID);
                        AddData.Add("MyDoctorsID", objpatient.MyDoctorsID);
                        if (CheckInternet.IsConnecttoNET())
                        {
                            try
                            {
                                ai_patloader.IsRunning = true;
                                ai_patloader.IsVisible = true;
                                ai_patloader.IsEnabled = true;
                                Response = await DoctorinfoApiServices.SaveDetails(AddData, URL);

                                if (Response.IsSuccessful)
                                {
                                    // Refreshes through GetPatientList rather than
                                    // GetPatientListAPI. It is awaited before the spinner is
                                    // hidden and the success alert appears.
                                    await GetPatientList();

                                    ai_patloader.IsRunning = false;
                                    ai_patloader.IsVisible = false;
                                    ai_patloader.IsEnabled = false;
                                    await DisplayAlert(Resx.AppResources.success, Resx.AppResources.pataddalert, Resx.AppResources.ok);
                                }
                                else
                                {
                                    ai_patloader.IsRunning = false;
                                    ai_patloader.IsVisible = false;
                                    ai_patloader.IsEnabled = false;
                                    // The server's ErrorMessage is shown as is on a reported
                                    // failure.
                                    await DisplayAlert(Resx.AppResources.error, Response.ErrorMessage.ToString(), Resx.AppResources.ok);
                                }
                            }
                            catch (Exception Ex)
                            {
                                Ex.Message.ToString();
                                ai_patloader.IsRunning = false;
                                ai_patloader.IsVisible = false;
                                ai_patloader.IsEnabled = false;
                                // Request exceptions and outer exceptions both show the same
                                // add-failed message.
                                await DisplayAlert(Resx.AppResources.failed, Resx.AppResources.patadfaialert, Resx.AppResources.ok);

                            }

                        }
                        else
                        {
                            ai_patloader.IsRunning = false;
                            ai_patloader.IsVisible = false;
                            ai_patloader.IsEnabled = false;
                            await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plscheckinter, Resx.AppResources.ok);

                        }

                    }


                }

            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                ai_patloader.IsRunning = false;
                ai_patloader.IsVisible = false;
                ai_patloader.IsEnabled = false;
                await DisplayAlert(Resx.AppResources.failed, Resx.AppResources.patadfaialert, Resx.AppResources.ok);

            }

        }
        /// <summary>
        /// Registers an OTP request for a patient and then opens SendOTPPopup with the same object.
        /// It is async void, so the caller cannot wait for the popup.
        /// </summary>
        public async void SendOTPtoPatient(ObjSearchPatientsList objsearch)
        {

            try
            {
                // Uses the same confirmation text as AddPatient.
                if (await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.conpatalert, Resx.AppResources.yes, Resx.AppResources.no))
                {
                    if (ApiConstants.LoginDoctorID > 0)
                    {
                        string URL = ApiConstants.SaveSendOtp;

                        JObject AddData = new JObject();
                        // OTP is sent as the object currently holds it; no code is generated here.
                        if (objsearch.OTP == 0)
                        {
                            objsearch.OTP = 0;
                        }
                        // The payload copies the patient's connection and communication fields and
                        // records the logged-in doctor as both DoctorID and createdBy.
                        AddData.Add("UserID", objsearch.UserID);
                        AddData.Add("DoctorID", ApiConstants.LoginDoctorID);
                        AddData.Add("MyDoctorsID", objsearch.MyDoctorsID);
                        AddData.Add("IsHS", objsearch.IsHS);
                        AddData.Add("ContactNumber", objsearch.ContactNumber);

                        AddData.Add("ConnectionStatusID", objsearch.ConnectionStatusID);
                        AddData.Add("CommunicationOfferingTypeID", objsearch.CommunicationOfferingTypeID);
                        AddData.Add("CommunicationTypeID", objsearch.CommunicationTypeID);
                        AddData.Add("createdBy", ApiConstants.LoginDoctorID);
                        AddData.Add("OTP", objsearch.OTP);

                        // The offline check comes after the payload is built, so going offline
                        // costs only the alert.
                        if (CheckInternet.IsConnecttoNET())
                        {
                            try
                            {
                                ai_patloader.IsRunning = true;
                                ai_patloader.IsVisible = true;
                                ai_patloader.IsEnabled = true;
                                Response = await DoctorinfoApiServices.SaveDetails(AddData, URL);

                                if (Response.IsSuccessful)
                                {
                                    // The list is refreshed before the popup opens, and
                                    // lv_patientsList is hidden so it stays out of view behind the
                                    // modal.
                                    await GetPatientList();
                                    lv_patientsList.IsVisible = false;
                                    ai_patloader.IsRunning = false;
                                    ai_patloader.IsVisible = false;
                                    ai_patloader.IsEnabled = false;

                                    // The popup gets the same ObjSearchPatientsList instance and
                                    // is pushed without animation (the false argument).
                                    await Navigation.PushModalAsync(new NavigationPage(new SendOTPPopup(objsearch)), false);
                                }
                                else
                                {
                                    ai_patloader.IsRunning = false;
                                    ai_patloader.IsVisible = false;
                                    ai_patloader.IsEnabled = false;
                                    // On a server-side failure no popup opens; only the server's
                                    // message is shown.
                                    await DisplayAlert(Resx.AppResources.error, Response.ErrorMessage.ToString(), Resx.AppResources.ok);
                                }
                            }
                            catch (Exception Ex)
                            {
                                Ex.Message.ToString();
                                ai_patloader.IsRunning = false;
                                ai_patloader.IsVisible = false;
                                ai_patloader.IsEnabled = false;
                                await DisplayAlert(Resx.AppResources.failed, Resx.AppResources.patadfaialert, Resx.AppResources.ok);

                            }

                        }
                        else
                        {
                            ai_patloader.IsRunning = false;
                            ai_patloader.IsVisible = false;
                            ai_patloader.IsEnabled = false;
                            await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plscheckinter, Resx.AppResources.ok);

                        }

                    }


                }

            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                ai_patloader.IsRunning = false;
                ai_patloader.IsVisible = false;
                ai_patloader.IsEnabled = false;
                await DisplayAlert(Resx.AppResources.failed, Resx.AppResources.patadfaialert, Resx.AppResources.ok);

            }

        }
        /// <summary>
        /// Loads the active discussion threads. If local threads exist, they are drawn and a cheap
        /// count request decides whether a full fetch is needed. If none exist, the full fetch runs
        /// at once. It hides the actInd overlay on most paths and returns false on every path,
        /// since InsertStatus is never assigned here.
        /// </summary>
        public async Task<bool> GetThreadActiveList()
        {
            bool InsertStatus = false;

            try
            {
                // Marks the active tab as current and swaps the two list views before any data
                // loads.
                ApiConstants.IsFromInActiveTab = false;
                lv_ActiveList.IsVisible = true;
                lv_InActiveList.IsVisible = false;
                // ThreadList is a page member, so other methods on the page see this local result.
                ThreadList = await ThreadinfoDBServices.GetThreadActiveDetails();

                // A non-empty local store means only a count check is needed before fetching; an
                // empty one goes straight to the full fetch in the else branch.
                if (ThreadList.Count > 0)
                {
                    GetActiveThreadListfromDb();
                    // API ID 128 is the thread list's refresh row. The count check and the full
                    // fetch share this timestamp. An empty result makes [0] throw, which is caught
                    // below.
                    List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(128);
                    string URL = ApiConstants.CheckThreadCount;

                    JObject ReqObj = new JObject();
                    ReqObj.Add("DoctorID", ApiConstants.LoginDoctorID);
                    ReqObj.Add("RoleID", ApiConstants.LoginDoctorRoleID);
                    ReqObj.Add("ActiveStatus", 1);
                    ReqObj.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);

                    if (CheckInternet.IsConnecttoNET())
                    {
                        // This local Response shadows the page's Response member. It holds only
                        // the count reply.
                        ThreadCountCommonResponse Response = await ThreadinfoApiServices.ThreadCountDetailsAPI(ReqObj, URL);

                        // A full fetch needs all three: a successful call, a true count status,
                        // and a count above zero. For example, a successful reply with ThreadCount
                        // 0 skips the fetch and only hides the overlay.
                        if (Response.IsSuccessful && Response.ThreadCountStatus && Response.ThreadCount > 0)
                        {
                            await GetThreadActiveListAPI(ObjLastRefresh[0]);


                        }
                        else
                        {
                            actIndBackground.IsVisible = false;
                            st_layer.IsVisible = false;
                            actInd.IsEnabled = false;
                            actInd.IsVisible = false;
                            actInd.IsRunning = false;
                        }

                    }
                    else
                    {

                        // Offline after drawing local threads, only the alert is shown; the
                        // overlay properties are not touched on this path.
                        await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plscheckinter, Resx.AppResources.ok);
                    }

                }
                else
                {
                    // With no local threads there is nothing to compare against, so the full fetch
                    // runs without a count check.
                    List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(128);

                    // GetThreadActiveListAPI returns true only when thread details were inserted.
                    if (await GetThreadActiveListAPI(ObjLastRefresh[0]))
                    {
                        actIndBackground.IsVisible = false;
                        st_layer.IsVisible = false;
                        actInd.IsEnabled = false;
                        actInd.IsVisible = false;
                        actInd.IsRunning = false;
                    }
                    else
                    {
                        // A false result redraws from the database and hides the overlay, whether
                        // the cause was no changes, offline or an error.
                        GetThreadListfromDb();
                        actIndBackground.IsVisible = false;
                        st_layer.IsVisible = false;
                        actInd.IsEnabled = false;
                        actInd.IsVisible = false;
                        actInd.IsRunning = false;
                    }
                }


            }
            catch (Exception ex)
            {
                // Any exception is dropped here, and the overlay is left in whatever state it had.
                ex.Message.ToString();
            }
            return InsertStatus;
        }

        /// <summary>
        /// Fetches active thread changes since the given refresh row and writes them locally. It
        /// applies inserts, deletions and updates, advances the timestamp and redraws. It returns
        /// true only when new thread details were inserted successfully.
        /// </summary>
        public async Task<bool> GetThreadActiveListAPI(lastrefreshapi ObjLastRefresh)
        {
            bool InsertStatus = false;

            try
            {

                string URL = ApiConstants.GetReportNowThreadsActive;

                JObject ReqObj = new JObject();
                ReqObj.Add("UserId", ApiConstants.LoginDoctorID);
                ReqObj.Add("ActiveStatus", 1);
                ReqObj.Add("RoleID", ApiConstants.LoginDoctorRoleID);

                // LastThreadId 0 and ForwardStatus true are fixed. The timestamp key is spelled
                // RefershDateTime, the same spelling as the field read back from the details list
                // below.
                ReqObj.Add("LastThreadId", 0);
                ReqObj.Add("ForwardStatus", true);
                ReqObj.Add("RefershDateTime", ObjLastRefresh.RefreshDateTime);

                if (CheckInternet.IsConnecttoNET())
                {
                    try
                    {
                        // ThreadDetails is a page member that keeps the last server reply.
                        ThreadDetails = await ThreadinfoApiServices.GetActiveThreadDetailsAPI(ReqObj, URL);

                        // Any of the three lists being non-empty triggers the sync. If all are
                        // empty, only the overlay is hidden.
                        if ((ThreadDetails.objReportNowThreadDetailsList.Count > 0 && ThreadDetails.objReportNowThreadDetailsList != null) ||
                            (ThreadDetails.objReportNowThreadDelete.Count > 0 && ThreadDetails.objReportNowThreadDelete != null) ||
                            (ThreadDetails.objThreadUpdateList.Count > 0 && ThreadDetails.objThreadUpdateList != null))
                        {
                            lastrefreshapi objApi = new lastrefreshapi();
                            objApi.ID = ObjLastRefresh.ID;
                            objApi.ApiName = ObjLastRefresh.ApiName;

                            // New threads are written with their photo thumbnails in the
                            // ThreadAPhotos folder, together with the last-thread-number list from
                            // the same reply.
                            if (ThreadDetails.objReportNowThreadDetailsList.Count > 0 && ThreadDetails.objReportNowThreadDetailsList != null)
                            {
                                IFolder rootFolder1 = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("ThreadAPhotos");
                                InsertStatus = await ThreadinfoDBServices.InsertThreadDetailstoDB(ThreadDetails.objReportNowThreadDetailsList, rootFolder1);
                                await ThreadinfoDBServices.InsertLastThreadstoDb(ThreadDetails.objLastThreadNumberList);

                            }
                            // The timestamp moves only after the insert succeeds, and only when
                            // details arrived. A failed insert throws to the catch below, so the
                            // next call asks again from the old time.
                            if (ThreadDetails.objReportNowThreadDetailsList.Count > 0 && ThreadDetails.objReportNowThreadDetailsList != null)
                            {
                                objApi.RefreshDateTime = ThreadDetails.objReportNowThreadDetailsList[0].RefershDateTime;
                                await LastRefreshDBServices.UpdateLastRefreshapi(objApi);
                            }
                            try
                            {
                                // Deletions and updates each have their own try, so one failing
                                // does not block the other or the redraw.
                                if (ThreadDetails.objReportNowThreadDelete.Count > 0 && ThreadDetails.objReportNowThreadDelete != null)
                                {
                                    await DeleteDiscList(ThreadDetails.objReportNowThreadDelete);
                                }

                            }
                            catch (Exception ex)
                            {
                                ex.Message.ToString();
                            }

                            try
                            {
                                if (ThreadDetails.objThreadUpdateList.Count > 0 && ThreadDetails.objThreadUpdateList != null)
                                {
                                    await UpdateDiscList(ThreadDetails.objThreadUpdateList);
                                }

                            }
                            catch (Exception ex)
                            {
                                ex.Message.ToString();
                            }


                            // Redraws from the database so that inserts, deletions and updates all
                            // show, then hides the overlay.
                            GetThreadListfromDb();
                            actIndBackground.IsVisible = false;
                            st_layer.IsVisible = false;
                            actInd.IsEnabled = false;
                            actInd.IsVisible = false;
                            actInd.IsRunning = false;

                        }
                        else
                        {
                            // No changes arrived, so only the overlay is hidden.
                            actIndBackground.IsVisible = false;
                            st_layer.IsVisible = false;
                            actInd.IsEnabled = false;
                            actInd.IsVisible = false;
                            actInd.IsRunning = false;
                        }

                    }
                    catch (Exception ex)
                    {
                        // A failing fetch or insert lands here. InsertStatus keeps whatever value
                        // it had, and the redraw below still runs.
                        ex.Message.ToString();
                        actIndBackground.IsVisible = false;
                        st_layer.IsVisible = false;
                        actInd.IsEnabled = false;
                        actInd.IsVisible = false;
                        actInd.IsRunning = false;
                    }

                }
                else
                {
                    // Offline, the user is alerted and the overlay is hidden; the database redraw
                    // below still runs.
                    await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plscheckinter, Resx.AppResources.ok);
                    actIndBackground.IsVisible = false;
                    st_layer.IsVisible = false;
                    actInd.IsEnabled = false;
                    actInd.IsVisible = false;
                    actInd.IsRunning = false;
                }

                // This runs after every branch of the connectivity check, so a successful sync
                // reads the database twice.
                GetThreadListfromDb();
                return InsertStatus;


            }
            catch (Exception ex)
            {
                // Errors outside the inner try skip the redraw above; only the overlay is hidden.
                ex.Message.ToString();
                actIndBackground.IsVisible = false;
                st_layer.IsVisible = false;
                actInd.IsEnabled = false;
                actInd.IsVisible = false;
                actInd.IsRunning = false;

                return InsertStatus;
            }

        }

    }
}
