/*
 * Keeps the dashboard's patient list in step with the server and the local database, and draws it.
 * GetPatientDetList and GetPatientList first show whatever is cached. They then post the doctor's
 * ID and the refresh stamp stored under API ID 113 to the patients endpoint, write new profiles to
 * the database with a photo folder, delete removed doctor links through DeleteDoctorList and read
 * the cache again. GetPatientDetailListDB turns each cached row into display state, binds
 * connected patients sorted by name to lv_patdetaiList and selects one. The page field UserID
 * records the selected patient and is shared by the loader and PatiDetaList_ItemSelected.
 */
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using MvvmHelpers;
using Newtonsoft.Json.Linq;
using PCLStorage;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZenbeNo.XAML
{
    public partial class DashboardPage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Syncs patients for the logged-in doctor and returns true only when
        /// InsertPatientDetailstoDB reports success for a nonempty reply. It returns false when no
        /// doctor is logged in, when offline, when the reply holds nothing new, or when any step
        /// throws. Example: a reply with 2 profiles and no deletions saves the new stamp, inserts
        /// the rows and returns the insert's flag.
        /// </summary>
        public async Task<bool> GetPatientDetList()
        {
            bool InsertStatus = false;
            try
            {
                // A doctor ID of zero or below means no one is logged in, so nothing runs and the
                // result stays false.
                if (ApiConstants.LoginDoctorID > 0)
                {
                    // GetPatientDetailListDB is async void, so this call is not awaited. The
                    // cached rows are drawn while the request below is built and sent, and that
                    // method's own catch keeps its errors from reaching here.
                    GetPatientDetailListDB();

                    // Reads the stored refresh record for API ID 113. Only its first entry is
                    // used, and if none exists the indexing below throws and the outer catch
                    // returns false.
                    var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(113);

                    var baseuri = ApiConstants.GetMyPatients;
                    // Sending the last refresh stamp lets the server reply with only what changed
                    // since then.
                    Newtonsoft.Json.Linq.JObject jobj = new Newtonsoft.Json.Linq.JObject();
                    jobj.Add("DoctorID", ApiConstants.LoginDoctorID);
                    jobj.Add("LanguageType", "English");
                    jobj.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);

                    // When offline, no request is made, the user is asked to check the connection
                    // and the cached list stays on screen.
                    if (CheckInternet.IsConnecttoNET())
                    {
                        PatientDetailsApi = await PatientsinfoApiServices.GetPatientDetailsFromAPI(jobj, baseuri);
                        // Work continues only if the reply has new profiles or doctor links to
                        // delete. An empty reply leaves the database and the stored stamp
                        // untouched.
                        if (PatientDetailsApi.ObjUsersProfileList != null && PatientDetailsApi.ObjUsersProfileList.Count > 0 || PatientDetailsApi.ObjDeleteDoctorList != null && PatientDetailsApi.ObjDeleteDoctorList.Count > 0)
                        {
                            // Reuses the stored ID and ApiName so the update below is keyed to the
                            // same refresh record.
                            var LastRefresh = new lastrefreshapi
                            {
                                ID = ObjLastRefresh[0].ID,
                                ApiName = ObjLastRefresh[0].ApiName
                            };
                            // The stamp moves forward only when profiles arrived, and it is taken
                            // from the first profile. A reply carrying only deletions keeps the
                            // old stamp, so the next call asks from the same point again.
                            if (PatientDetailsApi.ObjUsersProfileList != null && PatientDetailsApi.ObjUsersProfileList.Count > 0)
                            {
                                LastRefresh.RefreshDateTime = PatientDetailsApi.ObjUsersProfileList[0].RefreshDateTime;
                                await LastRefreshDBServices.UpdateLastRefreshapi(LastRefresh);
                            }
                            // The folder is obtained before the insert and handed to it with the
                            // profiles. The profile list may be null here when the reply carried
                            // only deletions.
                            IFolder imagedest = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("PatientPhoto");
                            InsertStatus = await PatientsinfoDBServices.InsertPatientDetailstoDB(PatientDetailsApi.ObjUsersProfileList, imagedest);

                            // Deletions sit in their own try so that a failure there still lets
                            // the list reload and the indicators hide below. The result flag stays
                            // as the insert set it.
                            try
                            {
                                // Count is read before the null check, so a null deletion list
                                // throws here, and the catch below absorbs it and skips the step.
                                if (PatientDetailsApi.ObjDeleteDoctorList.Count > 0 && PatientDetailsApi.ObjDeleteDoctorList != null)
                                {
                                    await DeleteDoctorList(PatientDetailsApi.ObjDeleteDoctorList);
                                }
                            }
                            catch (Exception Ex)
                            {
                                // The exception is discarded. DeleteDoctorList's return value is
                                // not read either, so deletion failures never change the result.
                                Ex.Message.ToString();
                            }

                            // Re-reads the cache so the list shows the rows just written and
                            // deleted, then hides the full-page loader, the small indicator and
                            // the overlay.
                            GetPatientDetailListDB();
                            ai_mainpatloa.IsRunning = false;
                            ai_mainpatloa.IsEnabled = false;
                            ai_mainpatloa.IsVisible = false;
                            ai_indicator.IsRunning = false;
                            ai_indicator.IsVisible = false;
                            ai_indicator.IsEnabled = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                        }
                    }
                    else
                    {
                        await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                        InsertStatus = false;
                    }
                }
            }
            catch (Exception Ex)
            {
                // Any failure is swallowed and reported only as false, including a null reply or a
                // missing refresh record.
                Ex.Message.ToString();
                InsertStatus = false;
            }
            return InsertStatus;
        }


        /// <summary>
        /// Loads the logged-in doctor's cached patients, sets per-row display state and binds the
        /// connected ones to lv_patdetaiList. Being async void, it cannot be awaited and its errors
        /// never reach callers. IsBusy is raised at the start and cleared on every exit path,
        /// including the catch.
        /// </summary>
        public async void GetPatientDetailListDB()
        {
            try
            {
                // The backing field is set and the change raised by hand so that bindings to
                // IsBusy update.
                isBusy = true;
                OnPropertyChanged(nameof(IsBusy));

                if (ApiConstants.LoginDoctorID > 0)
                {
                    // Rows come from the local database only; no network call is made here.
                    PatientsListDB = await PatientsinfoDBServices.GetPatiDetails(ApiConstants.LoginDoctorID);
                    if (PatientsListDB.Count > 0)
                    {
                        // Whenever cached rows exist, only the detail list stays visible and the
                        // other three list views are hidden.
                        lv_checkpatienList.IsVisible = false;
                        lv_patientsList.IsVisible = false;
                        lv_searchpatiList.IsVisible = false;
                        lv_patdetaiList.IsVisible = true;

                        // Each row gets its image, text and visibility values from two keys,
                        // PatientStatus and ConnectionStatusID. Rows with any other ID keep their
                        // earlier action values, apart from those set before the ID check.
                        foreach (var item in PatientsListDB)
                        {
                            // Rows with PatientStatus true get action buttons, with the status
                            // badge hidden except for ID 7.
                            if (item.PatientStatus)
                            {
                                item.StatusVisible = false;
                                item.StatusName = "";
                                // ID 1 is a connected patient: one archive action and no second
                                // button.
                                if (item.ConnectionStatusID == 1)
                                {
                                    item.PatientStatusvisible = true;
                                    item.Buttonvisible = false;
                                    // Android and iOS use bare image names, while WPF and UWP use
                                    // the same names under Assets/. On any other platform the
                                    // image and text are left unset.
                                    if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
                                    {
                                        string ArchieveImage = "archive_thread.png";
                                        item.ArchiveImage = ArchieveImage;
                                        item.ArchiveText = AppResources.archive;
                                    }
                                    if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")
                                    {
                                        string ArchieveImage = "Assets/archive_thread.png";
                                        item.ArchiveImage = ArchieveImage;
                                        item.ArchiveText = AppResources.archive;
                                    }
                                }
                                else if (item.ConnectionStatusID == 8)
                                {
                                    // ID 8 shows two actions, reconnect and remove.
                                    item.PatientStatusvisible = true;
                                    item.Buttonvisible = true;
                                    if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
                                    {
                                        string ArchieveImage = "cancel_icon.png";
                                        string ReconnectImage = "reconnect_green.png";
                                        item.ButtonImage = ReconnectImage;
                                        item.ArchiveImage = ArchieveImage;
                                        item.ButtonText = AppResources.reconnect;
                                        item.ArchiveText = AppResources.remove;
                                    }
                                    if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")
                                    {
                                        string ArchieveImage = "Assets/cancel_icon.png";
                                        string ReconnectImage = "Assets/reconnect_green.png";
                                        item.ButtonImage = ReconnectImage;
                                        item.ArchiveImage = ArchieveImage;
                                        item.ButtonText = AppResources.reconnect;
                                        item.ArchiveText = AppResources.remove;
                                    }
                                }
                                else if (item.ConnectionStatusID == 2)
                                {
                                    // ID 2 shows two actions, connect and reject.
                                    item.PatientStatusvisible = true;
                                    item.Buttonvisible = true;
                                    if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
                                    {
                                        string ArchieveImage = "reject_red.png";
                                        string ConnectImage = "connect_green.png";
                                        item.ButtonImage = ConnectImage;
                                        item.ArchiveImage = ArchieveImage;
                                        item.ButtonText = AppResources.connect;
                                        item.ArchiveText = AppResources.reject;
                                    }
                                    if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")
                                    {
                                        string ArchieveImage = "Assets/reject_red.png";
                                        string ConnectImage = "Assets/connect_green.png";
                                        item.ButtonImage = ConnectImage;
                                        item.ArchiveImage = ArchieveImage;
                                        item.ButtonText = AppResources.connect;
                                        item.ArchiveText = AppResources.reject;
                                    }
                                }
                                else if (item.ConnectionStatusID == 7)
                                {
                                    // ID 7 shows no actions, only a rejected badge.
                                    item.PatientStatusvisible = false;
                                    item.Buttonvisible = false;
                                    item.StatusVisible = true;
                                    if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
                                    {
                                        string ArchieveImage = "rejected_redicon.png";
                                        item.ArchivedImage = ArchieveImage;
                                        item.ArchivedText = AppResources.rejected;
                                    }
                                    if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")
                                    {
                                        string ArchieveImage = "Assets/rejected_redicon.png";
                                        item.ArchivedImage = ArchieveImage;
                                        item.ArchivedText = AppResources.rejected;
                                    }
                                }
                            }
                            else
                            {
                                // Rows with PatientStatus false never show the action area. ID 1
                                // gets an archived badge, ID 7 a rejected badge, and other IDs get
                                // no badge set here.
                                item.PatientStatusName = "";
                                item.PatientStatusvisible = false;
                                if (item.ConnectionStatusID == 1)
                                {
                                    item.StatusVisible = true;
                                    item.Buttonvisible = false;
                                    if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
                                    {
                                        string ArchieveImage = "archived.png";
                                        item.ArchivedImage = ArchieveImage;
                                        item.ArchivedText = AppResources.archived;
                                    }
                                    if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")
                                    {
                                        string ArchieveImage = "Assets/archived.png";
                                        item.ArchivedImage = ArchieveImage;
                                        item.ArchivedText = AppResources.archived;
                                    }
                                }
                                else if (item.ConnectionStatusID == 7)
                                {
                                    item.StatusVisible = true;
                                    item.Buttonvisible = false;
                                    if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
                                    {
                                        string ArchieveImage = "rejected_redicon.png";
                                        item.ArchivedImage = ArchieveImage;
                                        item.ArchivedText = AppResources.rejected;
                                    }
                                    if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")
                                    {
                                        string ArchieveImage = "Assets/rejected_redicon.png";
                                        item.ArchivedImage = ArchieveImage;
                                        item.ArchivedText = AppResources.rejected;
                                    }
                                }
                            }
                        }

                        // Only rows with ID 1 are listed. Rows with IDs 2, 7 or 8 get display
                        // state above but are not bound to this view.
                        var patdetails = PatientsListDB.Where(x => x.ConnectionStatusID == 1).ToList();
                        // The heading shows the count only when it is above zero. For example, 3
                        // rows give mypatients followed by "  ( 3 ) ", and with none the heading
                        // keeps its earlier text.
                        if (patdetails.Count > 0)
                        {
                            lbl_mypatients.Text = AppResources.mypatients + "  ( " + patdetails.Count + " ) ";
                        }

                        // Sorting by UserName means each fallback selection below lands on the
                        // alphabetically first patient.
                        patdetails = patdetails.OrderBy(x => x.UserName).ToList();
                        lv_patdetaiList.ItemsSource = patdetails;
                        // A positive UserID means a patient was selected earlier. That patient
                        // stays selected if still among the connected rows; otherwise the first
                        // patient by name takes its place.
                        if (UserID > 0)
                        {
                            var SelUser = patdetails.Where(x => x.UserID == UserID && x.ConnectionStatusID == 1).ToList();
                            if (SelUser.Count > 0)
                            {
                                lv_patdetaiList.SelectedItem = SelUser != null ? SelUser.FirstOrDefault() : null;
                            }
                            else
                            {
                                SelUser = patdetails.OrderBy(x => x.UserName).ToList();
                                if (SelUser.Count > 0)
                                {
                                    // UserID is changed before SelectedItem is set. If
                                    // PatiDetaList_ItemSelected is already subscribed from an
                                    // earlier call, it then sees a matching ID and does not start
                                    // a reload.
                                    UserID = SelUser[0].UserID;
                                    lv_patdetaiList.SelectedItem = SelUser != null ? SelUser.FirstOrDefault() : null;
                                }
                            }
                        }
                        else
                        {
                            // With no earlier selection, the first patient by name is selected and
                            // recorded in UserID, again before SelectedItem is set.
                            var SelUser = patdetails.OrderBy(x => x.UserName).ToList();
                            if (SelUser.Count > 0)
                            {
                                UserID = SelUser[0].UserID;
                                lv_patdetaiList.SelectedItem = SelUser != null ? SelUser.FirstOrDefault() : null;
                            }
                        }
                        // Removing before adding keeps exactly one subscription however often this
                        // method runs.
                        lv_patdetaiList.ItemSelected -= PatiDetaList_ItemSelected;
                        lv_patdetaiList.ItemSelected += PatiDetaList_ItemSelected;
                        ai_mainpatloa.IsVisible = false;
                        ai_mainpatloa.IsEnabled = false;
                        ai_mainpatloa.IsRunning = false;
                        ai_indicator.IsRunning = false;
                        ai_indicator.IsEnabled = false;
                        ai_indicator.IsVisible = false;
                        st_layer.IsVisible = false;
                        cnt_actBackgnd.IsVisible = false;
                    }
                    else
                    {
                        // With no cached rows, the detail view is shown bound to an empty list.
                        lv_checkpatienList.IsVisible = false;
                        lv_patientsList.IsVisible = false;
                        lv_searchpatiList.IsVisible = false;
                        lv_patdetaiList.IsVisible = true;
                        List<patientslist> patdetails = new List<patientslist>();
                        lv_patdetaiList.ItemsSource = patdetails;
                    }
                    isBusy = false;
                    OnPropertyChanged(nameof(IsBusy));
                }
                else
                {
                    // Without a logged-in doctor nothing is loaded; the loaders and overlay are
                    // hidden and busy is cleared.
                    ai_mainpatloa.IsVisible = false;
                    ai_mainpatloa.IsEnabled = false;
                    ai_mainpatloa.IsRunning = false;
                    ai_indicator.IsRunning = false;
                    ai_indicator.IsEnabled = false;
                    ai_indicator.IsVisible = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                    isBusy = false;
                    OnPropertyChanged(nameof(IsBusy));
                }
            }
            catch (Exception ex)
            {
                // A failure while loading or decorating rows is swallowed, and the same cleanup
                // runs so the page is not left behind the overlay.
                ex.Message.ToString();
                ai_mainpatloa.IsVisible = false;
                ai_mainpatloa.IsEnabled = false;
                ai_mainpatloa.IsRunning = false;
                ai_indicator.IsRunning = false;
                ai_indicator.IsEnabled = false;
                ai_indicator.IsVisible = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
                isBusy = false;
                OnPropertyChanged(nameof(IsBusy));
            }
        }

        /// <summary>
        /// Handles a pick in lv_patdetaiList. Picking the already-selected connected patient only
        /// hides the indicator and overlay. Picking another patient empties the list, shows the
        /// fetch overlay and calls GetPatientListfromDB.
        /// </summary>
        private async void PatiDetaList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as patientslist;
            // A null selection is ignored, including the one raised when the selection is cleared
            // below.
            if (e.SelectedItem != null)
            {
                // This match also lets selections made by GetPatientDetailListDB pass through
                // without a reload, because that method sets UserID first.
                if (item.UserID == UserID)
                {
                    if (item.ConnectionStatusID == 1)
                    {
                        UserID = item.UserID;
                        ai_indicator.IsVisible = false;
                        ai_indicator.IsRunning = false;
                        ai_indicator.IsEnabled = false;
                        st_layer.IsVisible = false;
                        cnt_actBackgnd.IsVisible = false;
                    }
                }
                else
                {
                    if (e.SelectedItem != null)
                    {
                        if (item.UserID != UserID)
                        {
                            st_patientpro.IsVisible = false;
                            try
                            {
                                // Clearing the selection through the sender raises ItemSelected
                                // again with a null item, which the check above ignores. A sender
                                // that is not a ListView throws, and the catch swallows it.
                                var obj = (Xamarin.Forms.ListView)sender;
                                obj.SelectedItem = null;
                            }
                            catch (Exception Ex)
                            {
                                Ex.Message.ToString();
                            }

                            // UserID now records the chosen patient. The list is emptied and the
                            // overlay is shown with the fetch text before GetPatientListfromDB is
                            // called.
                            UserID = item.UserID;
                            List<patientslist> patdetails = new List<patientslist>();
                            lv_patdetaiList.ItemsSource = patdetails;
                            st_layer.IsVisible = true;
                            cnt_actBackgnd.IsVisible = true;
                            ai_indicator.IsVisible = true;
                            ai_indicator.IsRunning = true;
                            ai_indicator.IsEnabled = true;
                            lbl_loatext.Text = AppResources.fetchdata;
                            GetPatientListfromDB();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the same sync as GetPatientDetList, with the same request, stamp handling and
        /// result rules. The difference is that the cached list is read through
        /// GetPatientListfromDB before the request and after the writes.
        /// </summary>
        public async Task<bool> GetPatientList()
        {
            bool InsertStatus = false;
            try
            {
                if (ApiConstants.LoginDoctorID > 0)
                {
                    // Cached data is shown first, without waiting for the server.
                    GetPatientListfromDB();

                    // A missing refresh record makes the indexing below throw, and the method
                    // returns false.
                    var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(113);

                    var baseuri = ApiConstants.GetMyPatients;
                    Newtonsoft.Json.Linq.JObject jobj = new Newtonsoft.Json.Linq.JObject();
                    jobj.Add("DoctorID", ApiConstants.LoginDoctorID);
                    jobj.Add("LanguageType", "English");
                    jobj.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);

                    if (CheckInternet.IsConnecttoNET())
                    {
                        PatientDetailsApi = await PatientsinfoApiServices.GetPatientDetailsFromAPI(jobj, baseuri);
                        // Continues only when the reply carries new profiles or deletions.
                        if (PatientDetailsApi.ObjUsersProfileList != null && PatientDetailsApi.ObjUsersProfileList.Count > 0 || PatientDetailsApi.ObjDeleteDoctorList != null && PatientDetailsApi.ObjDeleteDoctorList.Count > 0)
                        {
                            var LastRefresh = new lastrefreshapi
                            {
                                ID = ObjLastRefresh[0].ID,
                                ApiName = ObjLastRefresh[0].ApiName
                            };
                            // As in the other sync, only arriving profiles move the stored stamp
                            // forward.
                            if (PatientDetailsApi.ObjUsersProfileList != null && PatientDetailsApi.ObjUsersProfileList.Count > 0)
                            {
                                LastRefresh.RefreshDateTime = PatientDetailsApi.ObjUsersProfileList[0].RefreshDateTime;
                                await LastRefreshDBServices.UpdateLastRefreshapi(LastRefresh);
                            }

                            IFolder imagedest = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("PatientPhoto");
                            InsertStatus = await PatientsinfoDBServices.InsertPatientDetailstoDB(PatientDetailsApi.ObjUsersProfileList, imagedest);
                            // The deletion step is isolated so that its failure, or a null
                            // deletion list, still lets the reload and cleanup run.
                            try
                            {
                                if (PatientDetailsApi.ObjDeleteDoctorList.Count > 0 && PatientDetailsApi.ObjDeleteDoctorList != null)
                                {
                                    await DeleteDoctorList(PatientDetailsApi.ObjDeleteDoctorList);
                                }
                            }
                            catch (Exception Ex)
                            {
                                Ex.Message.ToString();
                            }

                            // Reloads from the cache after the writes, then hides every loader and
                            // the overlay.
                            GetPatientListfromDB();
                            ai_mainpatloa.IsRunning = false;
                            ai_mainpatloa.IsEnabled = false;
                            ai_mainpatloa.IsVisible = false;
                            ai_indicator.IsRunning = false;
                            ai_indicator.IsVisible = false;
                            ai_indicator.IsEnabled = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                        }
                    }
                    else
                    {
                        await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                        InsertStatus = false;
                    }
                }
            }
            catch (Exception Ex)
            {
                // Failures are swallowed and reported only as false.
                Ex.Message.ToString();
                InsertStatus = false;
            }
            return InsertStatus;
        }

        /// <summary>
        /// Deletes the cached patient rows for each MyDoctorsID in the list, one statement per
        /// entry, in order. Returns true once all have run, including for an empty list. A null
        /// list or a failing statement returns false, and the statements already run are not undone
        /// here.
        /// </summary>
        public async Task<bool> DeleteDoctorList(IList<Models.WebAPIModelsAsync.ObjDeleteDoctorList> objDeleteDoctorList)
        {
            bool DeleteStatus = false;
            try
            {
                for (int i = 0; i < objDeleteDoctorList.Count; i++)
                {
                    // The ID is bound to the ? placeholder rather than pasted into the SQL text,
                    // and every patientslist row with that MyDoctorsID is removed.
                    await App.Database.DBConnection().ExecuteAsync("Delete from patientslist where MyDoctorsID = ?", objDeleteDoctorList[i].MyDoctorsID);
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
