/*
 * Loads the logged-in doctor's patient list, first by syncing changes from the server into the
 * local SQLite store and then by reading that store back into the patient ListView.
 * GetPatientRefList posts the doctor id and the last saved refresh time to the server. It saves
 * the returned profiles and removals locally, stores the new refresh time, then calls
 * GetPatientListfromDB. Both store readers set per-row display fields (visibility, icons, button
 * and label text) from PatientStatus and ConnectionStatusID, sort by UserName and bind the result.
 * They share PatientsList, PatientsListO and the isBusy/isStatus flags with the rest of
 * MasterPageDetail.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using ZenbeNo.Models;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PCLStorage;
using System.Threading.Tasks;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using System.Security.Cryptography;
using ZenbeNo.Services.WebAPI;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using ZenbeNo.Services.DataBase;
using ZenbeNo.Services.DataBase.Tables;
using Newtonsoft.Json.Linq;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Resx;

namespace ZenbeNo.XAML
{
    public partial class MasterPageDetail : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Reads the doctor's patients from the local store, sets each row's display fields and
        /// binds the rows to lv_patientsList. Unlike GetPatientListfromDB, it drops rows with
        /// ConnectionStatusID 7 before binding and uses fixed English text for the Archive and
        /// Rejected labels. It also leaves the list and lbl_nopatients untouched when the store
        /// returns no rows. Being async void, it can't be awaited; completion shows only through
        /// the busy flags.
        /// </summary>
        public async void GetPatientLisfromDB() // Get PatientsList from SQLLite
        {
            try
            {
                // The busy flags are raised before any await so bound loading indicators show
                // while the store is read; every exit path below clears them again.
                isBusy = true;
                OnPropertyChanged("IsBusy");
                isStatus = true;
                OnPropertyChanged("IsBusy");

                // Without a logged-in doctor id (zero or less) no query is made and only the other
                // lists are hidden.
                if (ZenbeNo.PCLUtils.ApiConstants.LoginDoctorID > 0)
                {
                    // Only the main patient list stays visible; the check, inactive and
                    // no-patients views are hidden while it loads.
                    lv_patientsList.IsVisible = true; lv_checkpatList.IsVisible = false; lbl_nopatients.IsVisible = false;
                    lv_InActPatientList.IsVisible = false;
                    // PatientsList is replaced, not merged, so rows from an earlier load are
                    // dropped.
                    PatientsList = await PatientsinfoDBServices.GetPatientDetails(ApiConstants.LoginDoctorID);
                    if (PatientsList.Count > 0)
                    {
                        foreach (var s in PatientsList)
                        {
                            // PatientStatus splits rows into two groups: true rows get the action
                            // area (PatientStatusvisible, Buttonvisible) chosen by
                            // ConnectionStatusID, false rows hide it and can show only a status
                            // badge. IDs outside the handled values keep whatever display fields
                            // the store returned.
                            if (s.PatientStatus)
                            {
                                s.StatusVisible = false; s.StatusName = "";
                                // Status 1 rows show a single archive action, with the second
                                // button hidden.
                                if (s.ConnectionStatusID == 1)
                                {
                                    s.PatientStatusvisible = true; s.Buttonvisible = false;
                                    // Android and iOS load images by bare file name, while UWP and
                                    // WPF need the Assets/ prefix, so each status sets the same
                                    // image under two platform checks. Any other platform leaves
                                    // the image and text unset.
                                    if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                                    {
                                        s.ArchiveImage = "archive_thread.png"; s.ArchiveText = "Archive";
                                    }
                                    if (Device.RuntimePlatform == Device.UWP || Device.RuntimePlatform == "WPF")
                                    {
                                        s.ArchiveImage = "Assets/archive_thread.png"; s.ArchiveText = "Archive";
                                    }
                                }
                                else if (s.ConnectionStatusID == 8)
                                {
                                    // Status 8 rows show two actions: reconnect on the main button
                                    // and remove in the archive slot.
                                    s.PatientStatusvisible = true; s.Buttonvisible = true;
                                    if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                                    {
                                        s.ButtonImage = "reconnect_green.png"; s.ArchiveImage = "cancel_icon.png";
                                        s.ButtonText = AppResources.reconnect; s.ArchiveText = AppResources.remove;
                                    }
                                    if (Device.RuntimePlatform == Device.UWP || Device.RuntimePlatform == "WPF")
                                    {
                                        s.ButtonImage = "Assets/reconnect_green.png"; s.ArchiveImage = "Assets/cancel_icon.png";
                                        s.ButtonText = AppResources.reconnect; s.ArchiveText = AppResources.remove;
                                    }
                                }
                                else if (s.ConnectionStatusID == 2)
                                {
                                    // Status 2 rows show connect on the main button and reject in
                                    // the archive slot.
                                    s.PatientStatusvisible = true; s.Buttonvisible = true;
                                    if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                                    {
                                        s.ButtonImage = "connect_green.png"; s.ArchiveImage = "reject_red.png";
                                        s.ButtonText = AppResources.connect;
                                        s.ArchiveText = AppResources.reject;
                                    }
                                    if (Device.RuntimePlatform == Device.UWP || Device.RuntimePlatform == "WPF")
                                    {
                                        s.ButtonImage = "Assets/connect_green.png"; s.ArchiveImage = "Assets/reject_red.png";
                                        s.ButtonText = AppResources.connect;
                                        s.ArchiveText = AppResources.reject;
                                    }
                                }
                                else if (s.ConnectionStatusID == 7)
                                {
                                    // Status 7 rows hide both actions and show a rejected badge
                                    // instead; this method removes them from the list after the
                                    // loop.
                                    s.PatientStatusvisible = false; s.Buttonvisible = false; s.StatusVisible = true;
                                    if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                                    {
                                        s.ArchivedImage = "rejected_redicon.png"; s.ArchivedText = "Rejected";
                                    }
                                    if (Device.RuntimePlatform == Device.UWP || Device.RuntimePlatform == "WPF")
                                    {
                                        s.ArchivedImage = "Assets/rejected_redicon.png"; s.ArchivedText = "Rejected";
                                    }
                                }
                            }
                            else
                            {

                                // Rows with PatientStatus false clear the status name and hide the
                                // action area; only statuses 1 (archived badge) and 7 (rejected
                                // badge) get a badge.
                                s.PatientStatusName = ""; s.PatientStatusvisible = false;
                                if (s.ConnectionStatusID == 1)
                                {
                                    s.StatusVisible = true; s.Buttonvisible = false;
                                    if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                                    {
                                        s.ArchivedImage = "archived.png"; s.ArchivedText = "Archived";
                                    }
                                    if (Device.RuntimePlatform == Device.UWP || Device.RuntimePlatform == "WPF")
                                    {
                                        s.ArchivedImage = "Assets/archived.png"; s.ArchivedText = "Archived";
                                    }
                                }
                                else if (s.ConnectionStatusID == 7)
                                {
                                    s.StatusVisible = true; s.Buttonvisible = false;
                                    if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                                    {
                                        s.ArchivedImage = "rejected_redicon.png"; s.ArchivedText = "Rejected";
                                    }
                                    if (Device.RuntimePlatform == Device.UWP || Device.RuntimePlatform == "WPF")
                                    {
                                        s.ArchivedImage = "Assets/rejected_redicon.png"; s.ArchivedText = "Rejected";
                                    }
                                }
                            }
                        }

                        // Sorting comes before filtering, and Where keeps the sorted order.
                        // Example: Ann(1), Bob(7), Cal(8) sorts to the same order and filters to
                        // Ann, Cal.
                        PatientsList = PatientsList.OrderBy(x => x.UserName).ToList();
                        PatientsList = PatientsList.Where(x => x.ConnectionStatusID != 7).ToList();
                        // PatientsListO keeps only status 1 rows and supplies the count in the
                        // header label, e.g. two such rows give "(2 Active Connections)". With
                        // none, lbl_mypatients is not touched.
                        PatientsListO = PatientsList.Where(x => x.ConnectionStatusID == 1).ToList();
                        if (PatientsListO.Count > 0)
                        {
                            lbl_mypatients.Text = AppResources.mypatients + "  (" + PatientsListO.Count + " Active Connections) ";
                        }
                        // On phones the list height is 105 + 10 units per row, e.g. 4 patients
                        // give 460; tablets keep the layout's own sizing.
                        if (Device.Idiom == TargetIdiom.Phone)
                        {
                            lv_patientsList.HeightRequest = (PatientsList.Count * 105) + (PatientsList.Count * 10);
                        }
                        lv_patientsList.ItemsSource = PatientsList;
                        // Scrolls to the first row without animation; after the status 7 filter
                        // the list can be empty, and then FirstOrDefault yields null.
                        lv_patientsList.ScrollTo(PatientsList?.FirstOrDefault(), ScrollToPosition.Start, false);
                        // Removing the handler before adding it keeps one subscription, so
                        // repeated reloads don't make one tap fire PatientList_ItemSelected
                        // several times.
                        lv_patientsList.ItemSelected -= PatientList_ItemSelected;
                        lv_patientsList.ItemSelected += PatientList_ItemSelected;
                    }
                    isBusy = false;
                    OnPropertyChanged("IsBusy");
                    isStatus = false;
                    OnPropertyChanged("IsBusy");
                }
                else
                {
                    // No doctor id: hide the check and inactive lists and clear the busy flags;
                    // lv_patientsList and lbl_nopatients keep their current visibility.
                    lv_checkpatList.IsVisible = false; lv_InActPatientList.IsVisible = false;
                    isBusy = false;
                    OnPropertyChanged("IsBusy");
                    isStatus = false;
                    OnPropertyChanged("IsBusy");
                }
            }
            catch (Exception ex)
            {
                // Any failure in the read or the row loop ends here; the message is kept only in a
                // local, and the busy flags are cleared so the page leaves its loading state.
                string message = ex.Message.ToString();
                isBusy = false;
                OnPropertyChanged("IsBusy");
                isStatus = false;
                OnPropertyChanged("IsBusy");
            }
        }

        /// <summary>
        /// Same row handling and binding as GetPatientLisfromDB, with three differences. Labels
        /// come from AppResources, rows with ConnectionStatusID 7 stay in the bound list with their
        /// rejected badge, and an empty store result binds an empty list and shows lbl_nopatients.
        /// GetPatientRefList calls it without awaiting after each sync.
        /// </summary>
        public async void GetPatientListfromDB() // Get PatientsList from SQLLite
        {
            try
            {
                isBusy = true;
                OnPropertyChanged("IsBusy");
                isStatus = true;
                OnPropertyChanged("IsBusy");
                if (ZenbeNo.PCLUtils.ApiConstants.LoginDoctorID > 0)
                {
                    lv_patientsList.IsVisible = true; lbl_nopatients.IsVisible = false;
                    lv_InActPatientList.IsVisible = false; lv_checkpatList.IsVisible = false;
                    PatientsList = await PatientsinfoDBServices.GetPatientDetails(ApiConstants.LoginDoctorID);
                    if (PatientsList.Count > 0)
                    {
                        foreach (var s in PatientsList)
                        {
                            if (s.PatientStatus)
                            {
                                s.StatusVisible = false; s.StatusName = "";
                                if (s.ConnectionStatusID == 1)
                                {
                                    s.PatientStatusvisible = true; s.Buttonvisible = false;
                                    if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                                    {
                                        // Text here comes from AppResources, so the labels follow
                                        // the app's resource language.
                                        s.ArchiveImage = "archive_thread.png"; s.ArchiveText = AppResources.archive;
                                    }
                                    if (Device.RuntimePlatform == Device.UWP || Device.RuntimePlatform == "WPF")
                                    {
                                        s.ArchiveImage = "Assets/archive_thread.png"; s.ArchiveText = AppResources.archive;
                                    }
                                }
                                else if (s.ConnectionStatusID == 8)
                                {
                                    s.PatientStatusvisible = true; s.Buttonvisible = true;
                                    if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                                    {
                                        s.ButtonImage = "reconnect_green.png"; s.ArchiveImage = "cancel_icon.png";
                                        s.ButtonText = AppResources.reconnect; s.ArchiveText = AppResources.remove;
                                    }
                                    if (Device.RuntimePlatform == Device.UWP || Device.RuntimePlatform == "WPF")
                                    {
                                        s.ButtonImage = "Assets/reconnect_green.png"; s.ArchiveImage = "Assets/cancel_icon.png";
                                        s.ButtonText = AppResources.reconnect; s.ArchiveText = AppResources.remove;
                                    }
                                }
                                else if (s.ConnectionStatusID == 2)
                                {
                                    s.PatientStatusvisible = true; s.Buttonvisible = true;
                                    if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                                    {
                                        s.ButtonImage = "connect_green.png"; s.ArchiveImage = "reject_red.png";
                                        s.ButtonText = AppResources.connect; s.ArchiveText = AppResources.reject;
                                    }
                                    if (Device.RuntimePlatform == Device.UWP || Device.RuntimePlatform == "WPF")
                                    {
                                        s.ButtonImage = "Assets/connect_green.png"; s.ArchiveImage = "Assets/reject_red.png";
                                        s.ButtonText = AppResources.connect; s.ArchiveText = AppResources.reject;
                                    }
                                }
                                else if (s.ConnectionStatusID == 7)
                                {
                                    s.PatientStatusvisible = false; s.Buttonvisible = false; s.StatusVisible = true;
                                    if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                                    {
                                        s.ArchivedImage = "rejected_redicon.png"; s.ArchivedText = AppResources.rejected;
                                    }
                                    if (Device.RuntimePlatform == Device.UWP || Device.RuntimePlatform == "WPF")
                                    {
                                        s.ArchivedImage = "Assets/rejected_redicon.png"; s.ArchivedText = AppResources.rejected;
                                    }
                                }
                            }
                            else
                            {

                                s.PatientStatusName = ""; s.PatientStatusvisible = false;
                                if (s.ConnectionStatusID == 1)
                                {
                                    s.StatusVisible = true; s.Buttonvisible = false;
                                    if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                                    {
                                        s.ArchivedImage = "archived.png"; s.ArchivedText = AppResources.archived;
                                    }
                                    if (Device.RuntimePlatform == Device.UWP || Device.RuntimePlatform == "WPF")
                                    {
                                        s.ArchivedImage = "Assets/archived.png"; s.ArchivedText = AppResources.archived;
                                    }
                                }
                                else if (s.ConnectionStatusID == 7)
                                {
                                    s.StatusVisible = true; s.Buttonvisible = false;
                                    if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                                    {
                                        s.ArchivedImage = "rejected_redicon.png"; s.ArchivedText = AppResources.rejected;
                                    }
                                    if (Device.RuntimePlatform == Device.UWP || Device.RuntimePlatform == "WPF")
                                    {
                                        s.ArchivedImage = "Assets/rejected_redicon.png"; s.ArchivedText = AppResources.rejected;
                                    }
                                }
                            }
                        }
                        // There is no status 7 filter here, so rejected rows stay in PatientsList
                        // and count toward the phone height: 3 rows with one rejected still give
                        // 345.
                        PatientsList = PatientsList.OrderBy(x => x.UserName).ToList();
                        PatientsListO = PatientsList.Where(x => x.ConnectionStatusID == 1).ToList();
                        if (PatientsListO.Count > 0)
                        {
                            lbl_mypatients.Text = AppResources.mypatients + "  (" + PatientsListO.Count + " Active Connections) ";
                        }
                        if (Device.Idiom == TargetIdiom.Phone)
                        {
                            lv_patientsList.HeightRequest = (PatientsList.Count * 105) + (PatientsList.Count * 10);
                        }
                        lv_patientsList.ItemsSource = PatientsList;
                        lv_patientsList.ScrollTo(PatientsList?.FirstOrDefault(), ScrollToPosition.Start, false);
                        lv_patientsList.ItemSelected -= PatientList_ItemSelected;
                        lv_patientsList.ItemSelected += PatientList_ItemSelected;
                    }
                    else
                    {
                        // An empty result still swaps in a fresh empty ItemsSource, so rows from
                        // an earlier load disappear, and the search list is hidden so
                        // lbl_nopatients is what shows.
                        PatientsList = new List<patientslist>();
                        lv_InActPatientList.IsVisible = false;
                        lv_checkpatList.IsVisible = false;
                        lv_patientsList.IsVisible = true;
                        lv_patientsList.ItemsSource = PatientsList;
                        lv_searchpatiList.IsVisible = false;
                        lbl_nopatients.IsVisible = true;
                    }
                    isBusy = false;
                    OnPropertyChanged("IsBusy");
                    isStatus = false;
                    OnPropertyChanged("IsBusy");
                }
                else
                {
                    isBusy = false;
                    OnPropertyChanged("IsBusy");
                    isStatus = false;
                    OnPropertyChanged("IsBusy");
                }
            }
            catch (Exception ex)
            {
                string message = ex.Message.ToString();
                isBusy = false;
                OnPropertyChanged("IsBusy");
                isStatus = false;
                OnPropertyChanged("IsBusy");
            }
        }

        /// <summary>
        /// Pulls patient changes for the logged-in doctor from the server into the local store,
        /// then reloads the list from the store. Returns the result of the store insert. It returns
        /// false when offline, when the server sends neither profiles nor removals, or on any
        /// exception.
        /// </summary>
        public async Task<bool> GetPatientRefList() // Get PatientList from Server to Local SQLLite
        {
            bool InsertStatus = false;
            ApiConstants.IsFromPatInActTab = false;
            try
            {
                // Loads the last-refresh record stored under API id 113; its RefreshDateTime is
                // sent so the server can limit the reply to changes since then. If no record comes
                // back, indexing [0] throws and the outer catch returns false.
                var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(113);
                string URL = ApiConstants.GetMyPatients;

                JObject Parameters = new JObject();
                Parameters.Add("DoctorID", ApiConstants.LoginDoctorID);
                Parameters.Add("LanguageType", "English");
                // DoctorID and RefreshDateTime come from local state; LanguageType is always sent
                // as English.
                Parameters.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);
                // The connectivity check comes after the local read, so an offline call still
                // reads the store but makes no request.
                if (CheckInternet.IsConnecttoNET())
                {

                    PatientDetailsApi = await PatientsinfoApiServices.GetPatientDetailsFromAPI(Parameters, URL);
                    // Saving happens only if the response has at least one profile or one removal;
                    // otherwise the list is just reloaded from the store.
                    if ((PatientDetailsApi.ObjUsersProfileList != null && PatientDetailsApi.ObjUsersProfileList.Count > 0) || (PatientDetailsApi.ObjDeleteDoctorList != null && PatientDetailsApi.ObjDeleteDoctorList.Count > 0))
                    {
                        lastrefreshapi UpdateLastRefresh = new lastrefreshapi();
                        UpdateLastRefresh.ID = ObjLastRefresh[0].ID;
                        UpdateLastRefresh.ApiName = ObjLastRefresh[0].ApiName;
                        if (PatientDetailsApi.ObjUsersProfileList != null && PatientDetailsApi.ObjUsersProfileList.Count > 0)
                        {
                            // The new refresh time is taken from the first returned profile and
                            // saved only when profiles came back. A response with only removals
                            // leaves the stored time unchanged, so the next call asks from the
                            // same point.
                            UpdateLastRefresh.RefreshDateTime = PatientDetailsApi.ObjUsersProfileList[0].RefreshDateTime;
                            await LastRefreshDBServices.UpdateLastRefreshapi(UpdateLastRefresh);
                        }

                        // Obtains a PatientPhoto folder from PCLImageFilePath and passes it, with
                        // the profiles, to the insert whose result becomes the return value.
                        IFolder PatientPhotoFolder = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("PatientPhoto");
                        InsertStatus = await PatientsinfoDBServices.InsertPatientDetailstoDB(PatientDetailsApi.ObjUsersProfileList, PatientPhotoFolder);
                        // Removals run in their own try, so a failure there neither skips the
                        // reload and loader hiding below nor changes InsertStatus.
                        try
                        {
                            if (PatientDetailsApi.ObjDeleteDoctorList != null && PatientDetailsApi.ObjDeleteDoctorList.Count > 0)
                            {
                                await DeleteDoctorList(PatientDetailsApi.ObjDeleteDoctorList);
                            }
                        }
                        catch (Exception ex)
                        {
                            string message = ex.Message.ToString();
                        }
                        // GetPatientListfromDB is async void and not awaited, so the loaders below
                        // are hidden as soon as it reaches its first await, while the store read
                        // may still be running; its own busy flags cover the rest.
                        GetPatientListfromDB();
                        ai_patloader.IsRunning = false; ai_patloader.IsEnabled = false; ai_patloader.IsVisible = false;
                        actInd.IsEnabled = false; actInd.IsVisible = false; actInd.IsRunning = false; st_layer.IsVisible = false;
                        actIndBackground.IsVisible = false;
                    }
                    else
                    {
                        // Nothing new from the server: reload from the store and hide the same
                        // loaders.
                        GetPatientListfromDB();
                        ai_patloader.IsRunning = false; ai_patloader.IsEnabled = false; ai_patloader.IsVisible = false;
                        actInd.IsEnabled = false; actInd.IsVisible = false; actInd.IsRunning = false; st_layer.IsVisible = false;
                        actIndBackground.IsVisible = false;
                    }
                }
                else
                {
                    // Offline: alert the user and return false; the loaders and the list are left
                    // as they are.
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    InsertStatus = false;
                }
            }
            catch (Exception ex)
            {
                // Any other failure, including in the server call, returns false without hiding
                // the loaders.
                string message = ex.Message.ToString();
                InsertStatus = false;
            }
            return InsertStatus;
        }
    }
}
