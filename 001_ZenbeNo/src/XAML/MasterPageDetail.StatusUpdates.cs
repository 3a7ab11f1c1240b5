/*
 * Handles the doctor's status changes on this page: switching to the inactive discussion and
 * inactive patient tabs, closing a discussion, and archiving, rejecting or deleting a patient
 * link. Each confirmation flow follows the same path: a yes/no dialog, a connectivity check, a web
 * API call, and then, only after the server reports success, a matching change to the local
 * database tables and a reload of the list from the database. The confirmation flows all write the
 * shared Response field and hide their loader on every exit path. The inactive patient tab shows
 * cached rows first, then fetches changes since the stored refresh time, writes them and any
 * server deletions locally, and reloads the list. Size changes rebuild the toolbar from the stored
 * doctor profile.
 */
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using Newtonsoft.Json.Linq;
using PCLStorage;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZenbeNo.XAML
{
    public partial class MasterPageDetail : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Tab handler for inactive discussions. It moves the selection underline and text colors
        /// to the inactive tab, swaps which list is visible, and covers the page with the loading
        /// layer while the inactive list is fetched.
        /// </summary>
        private async void OnInActiveClicked(object sender, EventArgs e)
        {
            bv_active.IsVisible = false;
            bv_inactive.IsVisible = true;
            // The selected tab gets the highlight color and the other tab gets the grey color.
            btn_inactive.TextColor = Color.FromRgb(63, 94, 155);
            btn_active.TextColor = Color.FromRgb(122, 122, 122);

            // The "no discussions" label is hidden up front, so a message left over from the
            // active tab does not sit over the inactive list while it loads.
            lbl_nodiscu.IsVisible = false;
            lv_ActiveList.IsVisible = false;
            lv_InActiveList.IsVisible = true;
            actIndBackground.IsVisible = true;
            st_layer.IsVisible = true;
            actInd.IsEnabled = true;
            actInd.IsVisible = true;
            actInd.IsRunning = true;
            lbl_loatext.Text = AppResources.fetchdata;
            // The overlay is only removed after the fetch finishes, so the user cannot use the
            // list while it is being replaced.
            await GetThreadInAcRefListAPI();
            actInd.IsEnabled = false;
            actInd.IsVisible = false;
            actInd.IsRunning = false;
            st_layer.IsVisible = false;
            actIndBackground.IsVisible = false;
        }

        /// <summary>
        /// Marks one discussion row as pending closure locally and returns whether the statement
        /// ran without throwing. It is called only after the server has accepted the close request.
        /// </summary>
        public bool UpdateStatustoPendingClosure(int threadid)
        {
            bool UpdateStatus = false;
            try
            {
                // ActiveStatus 4 and the name 'Pending Closure' are written in the same statement,
                // so the numeric code and its display text cannot drift apart. Wait blocks until
                // the row is written, so a caller that reloads the list straight afterwards sees
                // the new status. The thread id is passed as a bound parameter.
                App.Database.DBConnection().ExecuteAsync("update threadslist set ActiveStatus ='" + 4 + "', ActiveStatusName = 'Pending Closure' where ThreadID = ? ", threadid).Wait();
                UpdateStatus = true;
            }
            catch (Exception ex)
            {
                // A failure from Wait arrives as an AggregateException, which this catch also
                // takes, so the method returns false instead of throwing.
                ex.Message.ToString();
                UpdateStatus = false;
            }
            return UpdateStatus;
        }

        /// <summary>
        /// Closes a discussion after the user confirms. The server is told first, using ThreadID
        /// and the logged-in RoleID. Only on success is the local row set to pending closure and
        /// the discussion list reloaded from the database, so the local state never runs ahead of
        /// the server.
        /// </summary>
        public async void UpdateStatustoClose(threadslist objthread)
        {
            try
            {
                var answer = await DisplayAlert(AppResources.alert, AppResources.clodisalert, AppResources.yes, AppResources.no);
                // Answering "no" just makes sure the indicator is hidden and changes nothing.
                if (answer)
                {
                    string apiurl = ApiConstants.UpdateThreadasClose;
                    JObject payload = new JObject();

                    // If either id is not positive, nothing is sent and no message is shown; the
                    // method simply ends.
                    if (ApiConstants.LoginDoctorRoleID > 0 && objthread.ThreadID > 0)
                    {
                        payload.Add("ThreadID", objthread.ThreadID);
                        payload.Add("RoleID", ApiConstants.LoginDoctorRoleID);
                        if (CheckInternet.IsConnecttoNET())
                        {
                            // The indicator starts only after the connectivity check passes, so an
                            // offline tap never shows a spinner.
                            ai_indicator.IsRunning = true;
                            ai_indicator.IsVisible = true;
                            ai_indicator.IsEnabled = true;
                            Response = await DoctorinfoApiServices.SaveDoctorDetails(payload, apiurl);
                            if (Response.IsSuccessful)
                            {
                                // This order matters: the local update must finish before the
                                // reload, or the reloaded list would still show the old status.
                                UpdateStatustoPendingClosure(objthread.ThreadID);
                                GetThreadListfromDb();
                                ai_indicator.IsRunning = false;
                                ai_indicator.IsVisible = false;
                                ai_indicator.IsEnabled = false;
                                await DisplayAlert(AppResources.success, AppResources.closdissucale, AppResources.ok);
                            }
                            else
                            {
                                ai_indicator.IsRunning = false;
                                ai_indicator.IsVisible = false;
                                ai_indicator.IsEnabled = false;
                                // The server's own error text is shown, and the local row stays
                                // untouched.
                                await DisplayAlert(AppResources.error, Response.ErrorMessage.ToString(), AppResources.ok);
                            }
                        }
                        else
                        {
                            ai_indicator.IsRunning = false;
                            ai_indicator.IsVisible = false;
                            ai_indicator.IsEnabled = false;
                            await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                        }
                    }
                }
                else
                {
                    ai_indicator.IsRunning = false;
                    ai_indicator.IsVisible = false;
                    ai_indicator.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                // Any exception in the dialog, the API call or the local update ends here: the
                // indicator is hidden and a generic failure alert is shown.
                ex.Message.ToString();
                ai_indicator.IsRunning = false;
                ai_indicator.IsVisible = false;
                ai_indicator.IsEnabled = false;
                await DisplayAlert(AppResources.failed, AppResources.closdisfaiale, AppResources.ok);
            }
        }

        /// <summary>
        /// Rebuilds the toolbar each time the page is given a new size. Width greater than height
        /// selects the horizontal layout (the H methods), anything else the vertical one (the V
        /// methods), and the device idiom picks the phone or tablet variant. For example, a phone
        /// at 800x400 gets PhoneToolbarH, and a tablet at 768x1024 gets TabToolbarV.
        /// </summary>
        protected override async void OnSizeAllocated(double width, double height)
        {
            // The base call runs before the awaited database read, because code after an await in
            // this async void override runs only after layout has moved on.
            base.OnSizeAllocated(width, height);

            if (width > height)
            {

                if (Device.Idiom == TargetIdiom.Phone)
                {
                    // The profile is read again on every size change. When the table is empty, the
                    // toolbar is left as it is.
                    ProfileDetails = await DoctorinfoDBServices.GetDoctorProfileDetails();
                    if (ProfileDetails.Count > 0)
                    {
                        PhoneToolbarH(ProfileDetails[0]);
                    }
                }
                else
                {
                    ProfileDetails = await DoctorinfoDBServices.GetDoctorProfileDetails();
                    if (ProfileDetails.Count > 0)
                    {
                        TabToolbarH(ProfileDetails[0]);
                    }
                }
            }
            else if (Device.Idiom == TargetIdiom.Phone)
            {
                ProfileDetails = await DoctorinfoDBServices.GetDoctorProfileDetails();
                if (ProfileDetails.Count > 0)
                {
                    PhoneToolbarV(ProfileDetails[0]);
                }
            }
            else
            {
                ProfileDetails = await DoctorinfoDBServices.GetDoctorProfileDetails();
                if (ProfileDetails.Count > 0)
                {
                    TabToolbarV(ProfileDetails[0]);
                }
            }
        }
        /// <summary>
        /// Tap handler on a patient row's image. It routes by the row's ConnectionStatusID: 2 goes
        /// to the reject flow, 8 to deleting the record, and 1 to archiving. Any other value does
        /// nothing.
        /// </summary>
        private void OnArchiveClicked(object sender, EventArgs e)
        {
            var objresult = ((Image)sender).BindingContext as patientslist;
            if (objresult.ConnectionStatusID == 2)
            {
                UpdateConnectionStatustoRejected(objresult);
            }
            else if (objresult.ConnectionStatusID == 8)
            {
                DeletePatientRecord(objresult);
            }
            else if (objresult.ConnectionStatusID == 1)
            {
                UpdatePatientStatustoArchive(objresult);
            }
        }
        /// <summary>
        /// Archives one patient row locally by setting PatientStatus to the string form of false.
        /// It returns whether the statement ran without throwing.
        /// </summary>
        public bool UpdateStatustoArchive(int mydoctorsid)
        {
            bool Status = false;
            try
            {
                // false.ToString() gives "False", so the column is compared as that text wherever
                // it is read. Wait makes sure the row is changed before the caller reloads the
                // patient list.
                App.Database.DBConnection().ExecuteAsync("update patientslist set PatientStatus = '" + false.ToString() + "' where MyDoctorsID = ? ", mydoctorsid).Wait();
                Status = true;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                Status = false;
            }
            return Status;
        }

        /// <summary>
        /// Archives a patient link after the user confirms. It sends MyDoctorsID, UserID and
        /// DoctorID to the server, and only on success marks the local row archived, reloads the
        /// patient list and shows the success alert.
        /// </summary>
        public async void UpdatePatientStatustoArchive(patientslist objdetails)
        {
            try
            {
                var answer = await DisplayAlert(AppResources.alert, AppResources.arcpatalert, AppResources.yes, AppResources.no);
                if (answer)
                {
                    string apiurl = ApiConstants.UpdatePatientStatus;
                    JObject payload = new JObject();
                    // A non-positive MyDoctorsID skips the whole request without any message.
                    if (objdetails.MyDoctorsID > 0)
                    {
                        payload.Add("MyDoctorsID", objdetails.MyDoctorsID);
                        payload.Add("UserID", objdetails.UserID);
                        payload.Add("DoctorID", objdetails.DoctorID);
                        if (CheckInternet.IsConnecttoNET())
                        {
                            // The inner try catches failures of the API call and the local update,
                            // so the specific archive-failure alert is shown while the loader is
                            // still visible.
                            try
                            {
                                ai_patloader.IsRunning = true;
                                ai_patloader.IsVisible = true;
                                ai_patloader.IsEnabled = true;
                                Response = await DoctorinfoApiServices.SaveDoctorDetails(payload, apiurl);
                                if (Response.IsSuccessful)
                                {
                                    // The local update runs to completion before
                                    // GetPatientListfromDB, so the archived patient is no longer
                                    // listed as active.
                                    UpdateStatustoArchive(objdetails.MyDoctorsID);
                                    GetPatientListfromDB();
                                    ai_patloader.IsRunning = false;
                                    ai_patloader.IsVisible = false;
                                    ai_patloader.IsEnabled = false;
                                    await DisplayAlert(AppResources.success, AppResources.arcpatsucale, AppResources.ok);
                                }
                                else
                                {
                                    ai_patloader.IsRunning = false;
                                    ai_patloader.IsVisible = false;
                                    ai_patloader.IsEnabled = false;
                                    await DisplayAlert(AppResources.error, Response.ErrorMessage.ToString(), AppResources.ok);
                                }
                            }
                            catch (Exception ex)
                            {
                                ex.Message.ToString();
                                // The alert is awaited before the loader is hidden, so the spinner
                                // keeps running until the user dismisses the message.
                                await DisplayAlert(AppResources.failed, AppResources.arcpatfaialer, AppResources.ok);
                                ai_patloader.IsRunning = false;
                                ai_patloader.IsVisible = false;
                                ai_patloader.IsEnabled = false;
                            }
                        }
                        else
                        {
                            ai_patloader.IsRunning = false;
                            ai_patloader.IsVisible = false;
                            ai_patloader.IsEnabled = false;
                            await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                        }
                    }
                }
                else
                {
                    // Declining the confirmation leaves both the server and the local data
                    // untouched.
                    ai_patloader.IsRunning = false;
                    ai_patloader.IsVisible = false;
                    ai_patloader.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                ai_patloader.IsRunning = false;
                ai_patloader.IsVisible = false;
                ai_patloader.IsEnabled = false;
                await DisplayAlert(AppResources.failed, AppResources.arcpatfaialer, AppResources.ok);
            }
        }

        //Delete Record in patient Info DB
        public bool DeletePatientRecordinDB(int mydoctorsid)
        {
            bool DeleteStatus = false;
            try
            {
                App.Database.DBConnection().ExecuteAsync("Delete from patientslist where MyDoctorsID = ? ", mydoctorsid).Wait();
                DeleteStatus = true;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                DeleteStatus = false;
            }
            return DeleteStatus;
        }

        //Delete Record as a patient
        public async void DeletePatientRecord(patientslist objdetails)
        {
            try
            {
                var answer = await DisplayAlert(AppResources.alert, AppResources.patremoalert, AppResources.yes, AppResources.no);
                if (answer)
                {
                    string apiurl = ApiConstants.DeletePatientByDoctorID;
                    JObject payload = new JObject();

                    if (objdetails.MyDoctorsID > 0)
                    {

                        payload.Add("MyDoctorsID", objdetails.MyDoctorsID);
                        if (CheckInternet.IsConnecttoNET())
                        {
                            try
                            {
                                ai_patloader.IsRunning = true;
                                ai_patloader.IsVisible = true;
                                ai_patloader.IsEnabled = true;
                                // If this call throws, the local row is kept, because the database
                                // delete below only runs once a successful response has come back.
                                Response = await DoctorinfoApiServices.SaveDetails(payload, apiurl);
                                if (Response.IsSuccessful)
                                {
                                    // The row is deleted before the reload, so the removed patient
                                    // does not appear again in the refreshed list.
                                    DeletePatientRecordinDB(objdetails.MyDoctorsID);
                                    GetPatientListfromDB();
                                    ai_patloader.IsRunning = false;
                                    ai_patloader.IsVisible = false;
                                    ai_patloader.IsEnabled = false;
                                    await DisplayAlert(AppResources.success, AppResources.repatsualer, AppResources.ok);
                                }
                                else
                                {
                                    ai_patloader.IsRunning = false;
                                    ai_patloader.IsVisible = false;
                                    ai_patloader.IsEnabled = false;
                                    // When the server refuses the delete, its error text is shown
                                    // and the local row stays as it was.
                                    await DisplayAlert(AppResources.error, Response.ErrorMessage.ToString(), AppResources.ok);
                                }
                            }
                            catch (Exception ex)
                            {
                                ex.Message.ToString();
                                await DisplayAlert(AppResources.failed, AppResources.repatfaler, AppResources.ok);
                                ai_patloader.IsRunning = false;
                                ai_patloader.IsVisible = false;
                                ai_patloader.IsEnabled = false;
                            }
                        }
                        else
                        {
                            ai_patloader.IsRunning = false;
                            ai_patloader.IsVisible = false;
                            ai_patloader.IsEnabled = false;
                            await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                        }
                    }
                }
                else
                {
                    // Declining the confirmation leaves everything as it was and just makes sure
                    // the loader is hidden.
                    ai_patloader.IsRunning = false;
                    ai_patloader.IsVisible = false;
                    ai_patloader.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                ai_patloader.IsRunning = false;
                ai_patloader.IsVisible = false;
                ai_patloader.IsEnabled = false;
                await DisplayAlert(AppResources.failed, AppResources.repatfaler, AppResources.ok);
            }
        }
        // Update Connectionstatusid as Rejected Method
        public bool UpdatePatientRecordinDB(int mydoctorsid)
        {
            bool UpdateStatus = false;
            try
            {
                App.Database.DBConnection().ExecuteAsync("update patientslist set PatientStatus = '" + false.ToString() + "' , ConnectionStatusID ='" + 7 + "' where MyDoctorsID = ? ", mydoctorsid).Wait();
                UpdateStatus = true;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                UpdateStatus = false;
            }
            return UpdateStatus;
        }

        /// <summary>
        /// Rejects a pending patient connection after the user confirms. It posts MyDoctorsID and,
        /// on success, applies the local rejected status, reloads the patient list and shows the
        /// success alert.
        /// </summary>
        public async void UpdateConnectionStatustoRejected(patientslist objdetails)
        {
            try
            {
                var answer = await DisplayAlert(AppResources.alert, AppResources.rejpatalert, AppResources.yes, AppResources.no);
                if (answer)
                {
                    string apiurl = ApiConstants.UpdatePatientStatusToRejected;
                    JObject payload = new JObject();
                    if (objdetails.MyDoctorsID > 0)
                    {
                        payload.Add("MyDoctorsID", objdetails.MyDoctorsID);
                        if (CheckInternet.IsConnecttoNET())
                        {
                            try
                            {
                                ai_patloader.IsRunning = true;
                                ai_patloader.IsVisible = true;
                                ai_patloader.IsEnabled = true;
                                // The response goes into the shared Response field, which the
                                // other status flows on this page also overwrite.
                                Response = await DoctorinfoApiServices.SaveDetails(payload, apiurl);
                                if (Response.IsSuccessful)
                                {
                                    // The local update only happens after the server succeeds, so
                                    // a failed request leaves the row in its status-2 state and it
                                    // can be tried again.
                                    UpdatePatientRecordinDB(objdetails.MyDoctorsID);
                                    GetPatientListfromDB();
                                    ai_patloader.IsRunning = false;
                                    ai_patloader.IsVisible = false;
                                    ai_patloader.IsEnabled = false;
                                    await DisplayAlert(AppResources.success, AppResources.rejpatsualert, AppResources.ok);
                                }
                                else
                                {
                                    ai_patloader.IsRunning = false;
                                    ai_patloader.IsVisible = false;
                                    ai_patloader.IsEnabled = false;
                                    await DisplayAlert(AppResources.error, Response.ErrorMessage.ToString(), AppResources.ok);
                                }
                            }
                            catch (Exception ex)
                            {
                                ex.Message.ToString();
                                // This catch covers only the network call and the local update;
                                // failures in the dialog or the payload fall through to the outer
                                // catch, which shows the same message.
                                await DisplayAlert(AppResources.failed, AppResources.rejpatfaalert, AppResources.ok);
                                ai_patloader.IsRunning = false;
                                ai_patloader.IsVisible = false;
                                ai_patloader.IsEnabled = false;
                            }
                        }
                        else
                        {
                            ai_patloader.IsRunning = false;
                            ai_patloader.IsVisible = false;
                            ai_patloader.IsEnabled = false;
                            await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                        }
                    }
                }
                else
                {
                    ai_patloader.IsRunning = false;
                    ai_patloader.IsVisible = false;
                    ai_patloader.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                ai_patloader.IsRunning = false;
                ai_patloader.IsVisible = false;
                ai_patloader.IsEnabled = false;
                await DisplayAlert(AppResources.failed, AppResources.rejpatfaalert, AppResources.ok);
            }
        }

        //---Active InActive Archieved----------


        private async void OnInActiveArchClick(object sender, EventArgs e)
        {
            bv_inactive_arch.IsVisible = true;
            btn_inactive_arch.TextColor = Color.FromRgb(63, 94, 155);
            btn_active_arch.TextColor = Color.FromRgb(122, 122, 122);

            bv_active_arch.IsVisible = false;
            // One empty list is assigned to three list views, so no rows from the active tab or
            // from a search stay visible while the inactive data loads.
            List<patientslist> InActPatlist = new List<patientslist>();
            lv_patientsList.ItemsSource = InActPatlist;
            lv_patientsList.IsVisible = false;
            lbl_nopatients.IsVisible = false;
            // Clearing the search text here means a previous query cannot filter or show the
            // search list on the inactive tab.
            ent_search.Text = "";
            lv_searchpatiList.IsVisible = false;
            lv_checkpatList.IsVisible = false;
            lv_checkpatList.ItemsSource = InActPatlist;
            lv_InActPatientList.ItemsSource = InActPatlist;
            lv_InActPatientList.IsVisible = true;
            actIndBackground.IsVisible = true;
            st_layer.IsVisible = true;
            actInd.IsEnabled = true;
            actInd.IsVisible = true;
            actInd.IsRunning = true;
            lbl_loatext.Text = AppResources.fetchdata;
            // GetInActivePatientListAPI catches its own exceptions, so the overlay-hiding steps
            // below always run after it returns.
            await GetInActivePatientListAPI();
            actInd.IsEnabled = false;
            actInd.IsVisible = false;
            actInd.IsRunning = false;
            st_layer.IsVisible = false;
            actIndBackground.IsVisible = false;
        }

        /// <summary>
        /// Loads inactive patients: it shows the cached rows, requests changes since the stored
        /// refresh time, stores new profiles and removes deleted links, then reloads the list. It
        /// returns the insert result. False means no connection, an error, or a response with no
        /// profiles or deletions, because the insert is never reached in that case.
        /// </summary>
        private async Task<bool> GetInActivePatientListAPI()
        {
            bool InsertStatus = false;
            // The shared flag is set before any other step and is not reset here, so code
            // elsewhere that reads it sees the inactive patient tab as the source from now on.
            ApiConstants.IsFromPatInActTab = true;
            try
            {
                // The refresh row stored under id 171 supplies the timestamp that is sent. If no
                // row exists, indexing [0] throws, the catch takes over, and the method returns
                // false.
                List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(171);
                // The cached inactive list is shown before the network call, so the user sees
                // stored data even when offline.
                GetInActPatListfromDB();
                string apiurl = ApiConstants.GetMyPatientsInActive;
                JObject payload = new JObject();
                payload.Add("DoctorID", ApiConstants.LoginDoctorID);
                payload.Add("LanguageType", "English");
                payload.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);

                if (CheckInternet.IsConnecttoNET())
                {
                    PatientDetailsApi = await PatientsinfoApiServices.GetPatientDetailsFromAPI(payload, apiurl);
                    // Because && binds tighter than ||, this is true when either the profile list
                    // or the deletion list is non-null and non-empty.
                    if (PatientDetailsApi.ObjUsersProfileList != null && PatientDetailsApi.ObjUsersProfileList.Count > 0 || PatientDetailsApi.ObjDeleteDoctorList != null && PatientDetailsApi.ObjDeleteDoctorList.Count > 0)
                    {
                        // The new refresh record reuses the stored ID and ApiName, so the update
                        // overwrites the same row instead of adding one.
                        var objtime = new lastrefreshapi();
                        objtime.ID = ObjLastRefresh[0].ID;
                        objtime.ApiName = ObjLastRefresh[0].ApiName;
                        if (PatientDetailsApi.ObjUsersProfileList != null && PatientDetailsApi.ObjUsersProfileList.Count > 0)
                        {
                            // The first profile's RefreshDateTime becomes the stored time sent on
                            // the next call. A response that carries only deletions leaves the
                            // stored time unchanged.
                            objtime.RefreshDateTime = PatientDetailsApi.ObjUsersProfileList[0].RefreshDateTime;
                            await LastRefreshDBServices.UpdateLastRefreshapi(objtime);
                        }

                        // The photo folder is passed to the insert so that profile images can be
                        // written next to the rows; phones and tablets use different insert
                        // routines.
                        IFolder PatInosaveFolder = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("PatientPhoto");
                        if (Device.Idiom == TargetIdiom.Phone)
                        {
                            InsertStatus = await PatientsinfoDBServices.InsertPatientDetailstoDB_Ph(PatientDetailsApi.ObjUsersProfileList, PatInosaveFolder);
                        }
                        else
                        {
                            InsertStatus = await PatientsinfoDBServices.InsertPatientDetailstoDB(PatientDetailsApi.ObjUsersProfileList, PatInosaveFolder);
                        }

                        // Deletions have their own try, so a failure while removing links still
                        // lets the list reload and the loader reset below run.
                        try
                        {
                            if (PatientDetailsApi.ObjDeleteDoctorList != null && PatientDetailsApi.ObjDeleteDoctorList.Count > 0)
                            {
                                await DeleteDoctorList(PatientDetailsApi.ObjDeleteDoctorList);
                            }
                        }
                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                        }
                        // This reload runs after both the inserts and the deletions, so the list
                        // reflects the response as a whole.
                        GetInActPatientListfromDB();
                        ai_patloader.IsEnabled = false;
                        ai_patloader.IsVisible = false;
                        ai_patloader.IsRunning = false;

                    }
                    else
                    {
                        GetInActPatientListfromDB();
                        ai_patloader.IsEnabled = false;
                        ai_patloader.IsVisible = false;
                        ai_patloader.IsRunning = false;
                    }

                }
                else
                {
                    // Offline, the cached rows from the earlier database load stay on screen and
                    // only the connectivity alert is added.
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    InsertStatus = false;
                    ai_patloader.IsEnabled = false;
                    ai_patloader.IsVisible = false;
                    ai_patloader.IsRunning = false;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                InsertStatus = false;
                ai_patloader.IsEnabled = false;
                ai_patloader.IsVisible = false;
                ai_patloader.IsRunning = false;
            }
            return InsertStatus;
        }

        /// <summary>
        /// Deletes each local patient row whose MyDoctorsID appears in the server's deletion list,
        /// one at a time and in order. An empty list deletes nothing and returns true. If a delete
        /// throws partway through, rows removed before it stay deleted and the result is false.
        /// </summary>
        public async Task<bool> DeleteDoctorList(IList<ObjDeleteDoctorList> objDeleteDoctorList)
        {
            bool DeleteStatus = false;
            try
            {
                for (int i = 0; i < objDeleteDoctorList.Count; i++)
                {
                    // Phones await each delete, while tablets block on it with Wait. Both paths
                    // delete the rows one after another, and both throw into the same catch.
                    if (Device.Idiom == TargetIdiom.Phone)
                    {
                        await App.Database.DBConnection().ExecuteAsync("delete from patientslist where MyDoctorsID = ? ", objDeleteDoctorList[i].MyDoctorsID);
                    }
                    else
                    {
                        App.Database.DBConnection().ExecuteAsync("delete from patientslist where MyDoctorsID = ? ", objDeleteDoctorList[i].MyDoctorsID).Wait();
                    }
                }
                DeleteStatus = true;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                DeleteStatus = false;
            }
            return DeleteStatus;
        }
    }
}
