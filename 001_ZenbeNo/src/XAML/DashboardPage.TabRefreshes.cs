/*
 * Refreshes each dashboard tab by showing that tab's activity indicator, reloading its data, and
 * then hiding the indicator. Tabs with an active and an inactive list decide which list to show
 * and reload by checking which of two marker views is visible. The health profile tab runs seven
 * loaders one after another. Shared state is read or reset along the way: UserID gates every
 * per-user load, ApiConstants supplies the selected record IDs, and the selection IDs are cleared
 * before their lists reload. Two helpers write a fixed read-status value into local thread tables,
 * and one method decorates a patient search list with per-status icons and labels before binding
 * it sorted by name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services;
using ZenbeNo.Services.DataBase.Tables;
using Xamarin.Forms;

namespace ZenbeNo.XAML
{
    public partial class DashboardPage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Declared async void, so callers cannot await it or observe its exceptions. The indicator
        /// is hidden only after GetReportPhotos returns normally, so an exception from the loader
        /// leaves the indicator showing. The other Go*Refresh methods follow the same pattern.
        /// </summary>
        public async void GoReportsViewRefresh()
        {
            // Visible, running and enabled are switched on together before the await so the
            // spinner shows for the whole load. They are switched off as a trio once the load
            // ends.
            ai_repviewloader.IsVisible = true;
            ai_repviewloader.IsRunning = true;
            ai_repviewloader.IsEnabled = true;
            // A ReportID of 0 or below means no report is selected. The load is skipped and the
            // indicator only flashes on and off.
            if (ApiConstants.ReportID > 0)
            {
                await GetReportPhotos(ApiConstants.ReportID);
            }
            ai_repviewloader.IsRunning = false;
            ai_repviewloader.IsEnabled = false;
            ai_repviewloader.IsVisible = false;
        }

        /// <summary>
        /// The visible marker view picks the branch: bv_activefai gives the active list and loader,
        /// bv_inactfai gives the inactive ones. If neither marker is visible, no list is toggled
        /// and nothing is reloaded.
        /// </summary>
        public async void GoFAIRefresh()
        {
            ai_faitabloa.IsVisible = true;
            ai_faitabloa.IsRunning = true;
            ai_faitabloa.IsEnabled = true;
            // The active marker is checked first, so if both markers were visible only the active
            // list would be shown and reloaded.
            if (bv_activefai.IsVisible)
            {
                lv_inactfai.IsVisible = false;
                lv_actifai.IsVisible = true;
                // With UserID 0, the list visibility still switches but no data is fetched, so the
                // list keeps whatever ItemsSource it already had.
                if (UserID > 0)
                {
                    await GetActiveFAIRefList(UserID);
                }
            }
            else if (bv_inactfai.IsVisible)
            {
                lv_actifai.IsVisible = false;
                lv_inactfai.IsVisible = true;
                if (UserID > 0)
                {
                    await GetInActiveFAIRefList(UserID);
                }
            }
            ai_faitabloa.IsRunning = false;
            ai_faitabloa.IsEnabled = false;
            ai_faitabloa.IsVisible = false;
        }

        /// <summary>
        /// Reloads the currently selected FAI record through GetFAIRPMAPI. A FIANINID of 0 or below
        /// skips the call.
        /// </summary>
        public async void GoFAIViewRefresh()
        {
            ai_faiviewloader.IsVisible = true;
            ai_faiviewloader.IsRunning = true;
            ai_faiviewloader.IsEnabled = true;
            if (ApiConstants.FIANINID > 0)
            {
                await GetFAIRPMAPI(ApiConstants.FIANINID);
            }
            ai_faiviewloader.IsRunning = false;
            ai_faiviewloader.IsEnabled = false;
            ai_faiviewloader.IsVisible = false;
        }

        /// <summary>
        /// Reloads the photos of the prescription chosen in ApiConstants.PrescriptionID.
        /// Non-positive IDs skip the fetch.
        /// </summary>
        public async void GoPresViewRefresh()
        {
            ai_presviewloader.IsVisible = true;
            ai_presviewloader.IsRunning = true;
            ai_presviewloader.IsEnabled = true;
            if (ApiConstants.PrescriptionID > 0)
            {
                await GetPrescriptionPhotos(ApiConstants.PrescriptionID);
            }
            ai_presviewloader.IsRunning = false;
            ai_presviewloader.IsEnabled = false;
            ai_presviewloader.IsVisible = false;
        }

        /// <summary>
        /// Works the same way as the FAI tab, using the bv_active and bv_inactive markers and the
        /// two prescription lists.
        /// </summary>
        public async void GoPrescripRefresh()
        {
            ai_pretabloa.IsVisible = true;
            ai_pretabloa.IsRunning = true;
            ai_pretabloa.IsEnabled = true;
            if (bv_active.IsVisible)
            {
                lv_inactivepres.IsVisible = false;
                lv_activepres.IsVisible = true;
                if (UserID > 0)
                {
                    // Clearing PrescriptionID before the reload drops any earlier selection, so
                    // nothing stays marked as chosen while the rows are rebuilt.
                    PrescriptionID = 0;
                    await GetActivePrescrRefList(UserID);
                }
            }
            else if (bv_inactive.IsVisible)
            {
                lv_activepres.IsVisible = false;
                lv_inactivepres.IsVisible = true;
                if (UserID > 0)
                {
                    PrescriptionID = 0;
                    await GetInActivePresRefList(UserID);
                }
            }
            ai_pretabloa.IsRunning = false;
            ai_pretabloa.IsEnabled = false;
            ai_pretabloa.IsVisible = false;
        }

        /// <summary>
        /// Reloads the active or inactive medicine list, chosen by whichever of bv_medactive and
        /// bv_medinactive is visible.
        /// </summary>
        public async void GoMedicineRefresh()
        {
            ai_medtabloa.IsVisible = true;
            ai_medtabloa.IsRunning = true;
            ai_medtabloa.IsEnabled = true;
            if (bv_medactive.IsVisible)
            {
                lv_medinactList.IsVisible = false;
                lv_mediList.IsVisible = true;
                if (UserID > 0)
                {
                    // Both IDs are reset to 0 before loading. Because the medicine-image tap
                    // handler in the constructor acts only on IDs above 0, a tap after this
                    // refresh no longer opens the previously selected regular or SOS medicine
                    // image.
                    MedicineRxID = 0;
                    MedicineSosID = 0;
                    await GetMedicRefAsync(UserID);
                }
            }
            else if (bv_medinactive.IsVisible)
            {
                lv_mediList.IsVisible = false;
                lv_medinactList.IsVisible = true;
                if (UserID > 0)
                {
                    MedicineRxID = 0;
                    MedicineSosID = 0;
                    await GetInActMedRefAsync(UserID);
                }
            }
            ai_medtabloa.IsRunning = false;
            ai_medtabloa.IsEnabled = false;
            ai_medtabloa.IsVisible = false;
        }

        /// <summary>
        /// Refreshes the active or inactive discussion list, selected by the bv_activedisc and
        /// bv_inactivedis markers.
        /// </summary>
        public async void GoDiscussRefresh()
        {
            ai_distabloa.IsVisible = true;
            ai_distabloa.IsRunning = true;
            ai_distabloa.IsEnabled = true;
            if (bv_activedisc.IsVisible)
            {
                lv_inactdiscussionList.IsVisible = false;
                lv_actdiscussionList.IsVisible = true;
                if (UserID > 0)
                {
                    await GetActiveDiscuRefList(UserID);
                }
            }
            else if (bv_inactivedis.IsVisible)
            {
                lv_actdiscussionList.IsVisible = false;
                lv_inactdiscussionList.IsVisible = true;
                if (UserID > 0)
                {
                    await GetInActiveDisRefList(UserID);
                }
            }
            ai_distabloa.IsRunning = false;
            ai_distabloa.IsEnabled = false;
            ai_distabloa.IsVisible = false;
        }

        /// <summary>
        /// All loads here are awaited in sequence, so each call finishes before the next starts. An
        /// exception from one of them skips the rest and leaves the indicator running.
        /// </summary>
        public async void GoHealthProfileRefresh()
        {
            ai_healtabloa.IsVisible = true;
            ai_healtabloa.IsRunning = true;
            ai_healtabloa.IsEnabled = true;
            if (UserID > 0)
            {
                // The profile is fetched first, then BMI, BP, cholesterol, diabetic, habits and
                // allergies details. Keep this order if a later loader relies on earlier results.
                await GetPatientProfileByID(UserID);
                await GetUserBMIDetails(UserID);
                await GetUserBPDetails(UserID);
                await GetUserCholesterolDetails(UserID);
                await GetUserDiabeticDetails(UserID);
                await GetUserHabitsDetailsAsync(UserID);
                await GetUserAllergiesDetails(UserID);
            }
            ai_healtabloa.IsRunning = false;
            ai_healtabloa.IsEnabled = false;
            ai_healtabloa.IsVisible = false;
        }

        /// <summary>
        /// Resets the patient screen before refetching. Every patient list gets an empty source,
        /// only lv_patientsList stays visible, and the search box is cleared, so stale rows and
        /// search results disappear before GetPatientList fills the data again.
        /// </summary>
        public async void MyPatientRefreshList()
        {
            ai_mainpatloa.IsVisible = true;
            ai_mainpatloa.IsRunning = true;
            ai_mainpatloa.IsEnabled = true;
            // One empty list instance is bound to three list views (patients, details, search). A
            // separate empty list goes to the check list.
            List<patientslist> myPatientList = new List<patientslist>();
            lv_patientsList.ItemsSource = myPatientList;
            List<patientslist> SearchList = new List<patientslist>();
            lv_patdetaiList.ItemsSource = myPatientList;
            lv_patdetaiList.IsVisible = false;
            lv_checkpatienList.ItemsSource = SearchList;
            lv_checkpatienList.IsVisible = false;
            lv_patdetaiList.IsVisible = false;
            lv_patientsList.IsVisible = true;
            ent_search.Text = "";
            lv_searchpatiList.ItemsSource = myPatientList;
            lv_searchpatiList.IsVisible = false;
            // Awaited so the loading indicator stays up until the patient list has been fetched.
            await GetPatientList();
            ai_mainpatloa.IsRunning = false;
            ai_mainpatloa.IsEnabled = false;
            ai_mainpatloa.IsVisible = false;
        }

        /// <summary>
        /// Sets Readstatus to 2 for the given ThreadID in the local patientthreadslist table.
        /// ExecuteAsync is started but not awaited, so a true result only means the call did not
        /// throw synchronously; it does not confirm that the row was updated.
        /// </summary>
        public bool UpdateReadstatus(int threadid)
        {
            bool UpdateRStatus = false;
            try
            {
                // The ? placeholders take the parameters in order: 2 becomes the new Readstatus
                // and threadid picks the row. If no row has that ThreadID, nothing changes and the
                // method still returns true.
                App.Database.DBConnection().ExecuteAsync("update patientthreadslist set Readstatus = ? where ThreadID = ? ", Convert.ToInt32(2), threadid);
                UpdateRStatus = true;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                UpdateRStatus = false;
            }
            return UpdateRStatus;
        }

        /// <summary>
        /// Same write as UpdateReadstatus, but against the threadslist table. The result has the
        /// same meaning: true only says the statement was issued without a synchronous exception.
        /// </summary>
        public bool UpdateDoctorReadstatus(int threadid)
        {
            bool UpdateRStatus = false;
            try
            {
                App.Database.DBConnection().ExecuteAsync("update threadslist set Readstatus = ? where ThreadID = ? ", Convert.ToInt32(2), threadid);
                UpdateRStatus = true;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                UpdateRStatus = false;
            }
            return UpdateRStatus;
        }

        /// <summary>
        /// Sets the display fields of each search result from its PatientStatus and
        /// ConnectionStatusID, then binds the results sorted by UserName to lv_checkpatienList,
        /// which becomes the only visible patient list. IsBusy is raised around the work, and the
        /// catch also resets it so the busy state cannot stick.
        /// </summary>
        public void CheckPatientsfromDB(List<patientslist> SearchList)
        {
            try
            {
                // The notification name IsBusy differs from the field name isBusy, so the bindings
                // are told about the public property that the field backs.
                isBusy = true;
                OnPropertyChanged("IsBusy");
                // A null SearchList throws here, and the catch block clears the busy flag. An
                // empty list goes to the else branch.
                if (SearchList.Count > 0)
                {
                    lv_searchpatiList.IsVisible = false;
                    lv_patdetaiList.IsVisible = false;
                    lv_patientsList.IsVisible = false;
                    lv_checkpatienList.IsVisible = true;
                    foreach (patientslist item in SearchList)
                    {
                        // When PatientStatus is true, the action row is used for IDs 1, 8 and 2,
                        // while ID 7 hides the actions and shows a status badge instead. Any other
                        // ID only has StatusVisible and StatusName cleared.
                        if (item.PatientStatus)
                        {
                            item.StatusVisible = false;
                            item.StatusName = "";
                            if (item.ConnectionStatusID == 1)
                            {
                                item.PatientStatusvisible = true;
                                item.Buttonvisible = (false);
                                // Android and iOS use bare image file names, while WPF and UWP
                                // need the "Assets/" prefix. On any other RuntimePlatform, no
                                // image or text is set for the item.
                                if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
                                {
                                    string ArchiveImage = "archive_thread.png";
                                    item.ArchiveImage = ArchiveImage;
                                    item.ArchiveText = AppResources.archive;
                                }
                                if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")
                                {
                                    string ArchiveImage = "Assets/archive_thread.png";
                                    item.ArchiveImage = ArchiveImage;
                                    item.ArchiveText = AppResources.archive;
                                }
                            }
                            else if (item.ConnectionStatusID == 8)
                            {
                                // ID 8 shows both controls: the button is labelled reconnect and
                                // the archive slot becomes a remove action with a cancel icon.
                                item.PatientStatusvisible = true;
                                item.Buttonvisible = (true);
                                if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
                                {
                                    string ArchiveImage = "cancel_icon.png";
                                    string ButtonImage = "reconnect_green.png";
                                    item.ButtonImage = ButtonImage;
                                    item.ArchiveImage = ArchiveImage;
                                    item.ButtonText = AppResources.reconnect;
                                    item.ArchiveText = AppResources.remove;
                                }
                                if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")
                                {
                                    string ArchiveImage = "Assets/cancel_icon.png";
                                    string ButtonImage = "Assets/reconnect_green.png";
                                    item.ButtonImage = ButtonImage;
                                    item.ArchiveImage = ArchiveImage;
                                    item.ButtonText = AppResources.reconnect;
                                    item.ArchiveText = AppResources.remove;
                                }
                            }
                            else if (item.ConnectionStatusID == 2)
                            {
                                // ID 2 shows a connect button, and the archive slot becomes a
                                // reject action.
                                item.PatientStatusvisible = true;
                                item.Buttonvisible = (true);
                                if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
                                {
                                    string ArchiveImage = "reject_red.png";
                                    string ButtonImage = "connect_green.png";
                                    item.ButtonImage = ButtonImage;
                                    item.ArchiveImage = ArchiveImage;
                                    item.ButtonText = AppResources.connect;
                                    item.ArchiveText = AppResources.reject;
                                }
                                if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")
                                {
                                    string ArchiveImage = "Assets/reject_red.png";
                                    string ButtonImage = "Assets/connect_green.png";
                                    item.ButtonImage = ButtonImage;
                                    item.ArchiveImage = ArchiveImage;
                                    item.ButtonText = AppResources.connect;
                                    item.ArchiveText = AppResources.reject;
                                }
                            }
                            else if (item.ConnectionStatusID == 7)
                            {
                                // ID 7 hides the action row and button and shows the read-only
                                // status badge through ArchivedImage and ArchivedText, not
                                // ArchiveImage and ArchiveText.
                                item.PatientStatusvisible = false;
                                item.Buttonvisible = (false);
                                item.StatusVisible = true;
                                if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
                                {
                                    string ArchiveImage = "rejected_redicon.png";
                                    item.ArchivedImage = ArchiveImage;
                                    item.ArchivedText = AppResources.rejected;
                                }
                                if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")
                                {
                                    string ArchiveImage = "Assets/rejected_redicon.png";
                                    item.ArchivedImage = ArchiveImage;
                                    item.ArchivedText = AppResources.rejected;
                                }
                            }
                        }
                        else
                        {
                            // When PatientStatus is false, only IDs 1 (archived badge) and 7
                            // (rejected badge) are handled. Items with other IDs keep their
                            // previous StatusVisible, Buttonvisible and image values.
                            item.PatientStatusName = "";
                            item.PatientStatusvisible = false;
                            if (item.ConnectionStatusID == 1)
                            {
                                item.StatusVisible = true;
                                item.Buttonvisible = (false);
                                if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
                                {
                                    string ArchiveImage = "archived.png";
                                    item.ArchivedImage = ArchiveImage;
                                    item.ArchivedText = AppResources.archived;
                                }
                                if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")
                                {
                                    string ArchiveImage = "Assets/archived.png";
                                    item.ArchivedImage = ArchiveImage;
                                    item.ArchivedText = AppResources.archived;
                                }
                            }
                            else if (item.ConnectionStatusID == 7)
                            {
                                item.StatusVisible = true;
                                item.Buttonvisible = (false);
                                if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
                                {
                                    string ArchiveImage = "rejected_redicon.png";
                                    item.ArchivedImage = ArchiveImage;
                                    item.ArchivedText = AppResources.rejected;
                                }
                                if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")
                                {
                                    string ArchiveImage = "Assets/rejected_redicon.png";
                                    item.ArchivedImage = ArchiveImage;
                                    item.ArchivedText = AppResources.rejected;
                                }
                            }
                        }
                    }
                    // Sorting happens after decoration and builds a new list, so the caller's list
                    // keeps its original order. OrderBy is stable, so items with equal UserName
                    // keep their relative order.
                    SearchList = SearchList.OrderBy(x => x.UserName).ToList();
                    lv_checkpatienList.ItemsSource = SearchList;
                    // Removing the handler before adding it keeps exactly one subscription, even
                    // when this method runs on every search.
                    lv_checkpatienList.ItemSelected -= CheckPatient_ItemSelected;
                    lv_checkpatienList.ItemSelected += CheckPatient_ItemSelected;
                }
                else
                {
                    // Binding a fresh empty list clears any earlier results. List visibilities are
                    // left as they were.
                    SearchList = new List<patientslist>();
                    lv_checkpatienList.ItemsSource = SearchList;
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
    }
}
