/*
 * Fills a shared medicine detail panel on the dashboard from local database records, and syncs a
 * user's active discussion threads with a web API. The three medicine binders each read a list for
 * an id, show only its first record, and pick which rows of the panel are visible; the two
 * registration binders then start a loader that fills the timings list view while toggling the
 * busy flag. The two discussion methods pick a last-refresh timestamp, post a JSON request when
 * the device is online, and store new threads locally. They then save a new refresh time, apply
 * deletions and updates, reload the local list and hide the loading overlays. State shared across
 * calls lives in page fields: OldMedicineDetailsByID, MedicineDetailsByID, MedicineTimingsByID,
 * PatientDiscussionDetailsApi and isBusy_v.
 */
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PCLStorage;
using ImageCircle.Forms.Plugin.Abstractions;
using ZenbeNo.Utils;
using ZenbeNo.Models;
using ZenbeNo.PCLUtils;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Services.DataBase.Tables;
using Plugin.Messaging;
using System.Threading.Tasks;
using ZenbeNo.Resx;
using System.ComponentModel;
using ZenbeNo.Models.WebAPIModelsAsync;
using Newtonsoft.Json.Linq;

namespace ZenbeNo.XAML
{
    public partial class DashboardPage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Shows the first record returned by the old-medicine query for this registration id, then
        /// starts loading that id's timings. With no records, every label and row keeps whatever it
        /// showed before. Being async void, callers cannot await it.
        /// </summary>
        public async void BindOldMedicineRegDetails(int id)
        {
            // The whole list is kept in the shared field, but only element 0 is displayed.
            OldMedicineDetailsByID = await PatientsinfoDBServices.GetOldMedicinesByRegID(id);
            if (OldMedicineDetailsByID.Count > 0)
            {
                // The SOS binder hides these rows, so the registration view turns them back on
                // before filling them.
                gri_medstdate.IsVisible = true;
                gri_duration.IsVisible = true;
                gri_frequency.IsVisible = true;
                gri_medstatus.IsVisible = true;
                st_medtimings.IsVisible = true;
                lbl_meditype.Text = OldMedicineDetailsByID[0].RxTypeSymbol;
                lbl_mediName.Text = OldMedicineDetailsByID[0].MedicineName;
                // Value and unit are joined with no separator; a power of 500 with unit mg shows
                // as "500mg". Dosage and duration use the same pattern.
                lbl_medipower.Text = OldMedicineDetailsByID[0].PowerValue + OldMedicineDetailsByID[0].PowerUomName;
                lbl_medidosage.Text = OldMedicineDetailsByID[0].Dosage + OldMedicineDetailsByID[0].DosageUOMname;
                lbl_mediusage.Text = OldMedicineDetailsByID[0].ModeOfType;
                // Both empty and null start dates are skipped, so the label keeps its earlier text
                // in that case.
                if (OldMedicineDetailsByID[0].MedicineStartDate != "" && OldMedicineDetailsByID[0].MedicineStartDate != null)
                {
                    try
                    {
                        // Stored dates are parsed as day-month-year separated by dashes and
                        // redisplayed with slashes. A null format provider makes ParseExact use
                        // the current culture.
                        DateTime dt = DateTime.ParseExact(OldMedicineDetailsByID[0].MedicineStartDate, "dd-MM-yyyy", null);
                        lbl_medistdate.Text = dt.ToString("dd/MM/yyyy");
                    }
                    catch (Exception exc)
                    {
                        exc.Message.ToString();
                        lbl_medistdate.Text = OldMedicineDetailsByID[0].MedicineStartDate;
                    }
                }
                lbl_mediduration.Text = OldMedicineDetailsByID[0].Duration + OldMedicineDetailsByID[0].DurationUomName;
                lbl_medifrequency.Text = OldMedicineDetailsByID[0].MedicineFrequencyName;
                lbl_medistatus.Text = OldMedicineDetailsByID[0].MedicineStatusname;

                // Only status IDs 3 and 6 reveal the reason row, and both show ReasonName. Every
                // other status hides it, so a reason left from a previously shown medicine does
                // not linger.
                if (OldMedicineDetailsByID[0].StatusID == 3)
                {
                    gri_medreason.IsVisible = true;
                    lbl_medireason.Text = OldMedicineDetailsByID[0].ReasonName;
                }
                else if (OldMedicineDetailsByID[0].StatusID == 6)
                {
                    gri_medreason.IsVisible = true;
                    lbl_medireason.Text = OldMedicineDetailsByID[0].ReasonName;
                }
                else
                {
                    gri_medreason.IsVisible = false;
                }

                // An empty image name selects a bundled placeholder. A null name is not equal to
                // "" and therefore takes the else branch.
                if (OldMedicineDetailsByID[0].MedicineImageName == "")
                {
                    String imagesource = "";
                    // Android and iOS resolve the bare file name from their own resources, while
                    // WPF and UWP need the Assets/ folder prefix. On any other platform the source
                    // stays an empty string.
                    if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
                    {
                        imagesource = "medicine_image.png";
                    }

                    if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")
                    {
                        imagesource = "Assets/medicine_image.png";
                    }

                    imv_medicineimage.Source = imagesource;
                    // The placeholder image is disabled; a real medicine image below is enabled.
                    imv_medicineimage.IsEnabled = false;
                }
                else
                {
                    imv_medicineimage.IsEnabled = true;
                    imv_medicineimage.Source = OldMedicineDetailsByID[0].LocalFilePath;
                }
                // Called without await, so this binder finishes while the timings are still
                // loading.
                GetOldMedicineTimingsByID(id);
            }
        }

        /// <summary>
        /// Loads the timing rows for the id into lv_meditimings, with the busy flag set for the
        /// duration. It runs the same query as GetMedicineTimingsByID, and both write the same
        /// field and list view.
        /// </summary>
        public async void GetOldMedicineTimingsByID(int id)
        {
            try
            {
                // Sets the backing field, then raises the change under the name "IsBusy_v" so
                // bound busy indicators update. Both the success path and the catch clear the flag
                // again.
                isBusy_v = true;
                OnPropertyChanged("IsBusy_v");
                MedicineTimingsByID = await PatientsinfoDBServices.GetPatientMedTimingsByID(id);
                if (MedicineTimingsByID.Count > 0)
                {
                    lv_meditimings.IsVisible = true;
                    // Each row is given 80 units of height: 70 for the row and 10 for spacing. For
                    // example, 3 timings request 3*70 + 3*10 = 240.
                    lv_meditimings.HeightRequest = (MedicineTimingsByID.Count * 70) + (MedicineTimingsByID.Count * 10);
                    lv_meditimings.ItemsSource = MedicineTimingsByID;
                    // Clears any selection left over from the previously bound list.
                    lv_meditimings.SelectedItem = null;
                }
                else
                {
                    // With no timings, the list stays visible but is bound to a new empty list so
                    // earlier rows disappear. HeightRequest keeps its previous value.
                    lv_meditimings.IsVisible = true;
                    MedicineTimingsByID = new List<patientmedicinetimings>();
                    lv_meditimings.ItemsSource = MedicineTimingsByID;
                }
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
            catch (Exception ex)
            {
                // The exception is swallowed; only the busy flag is reset.
                ex.Message.ToString();
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
        }
        /// <summary>
        /// Shows the first SOS medicine record for the id in the same panel: type, name, power,
        /// dosage, usage and image only. No timings are loaded.
        /// </summary>
        public async void BindMedicineSosDetails(int id)
        {
            MedicineDetailsByID = await PatientsinfoDBServices.GetMedicinesBySoSID(id);
            if (MedicineDetailsByID.Count > 0)
            {
                lbl_meditype.Text = MedicineDetailsByID[0].RxTypeSymbol;
                lbl_mediName.Text = MedicineDetailsByID[0].MedicineName;
                lbl_medipower.Text = MedicineDetailsByID[0].PowerValue + MedicineDetailsByID[0].PowerUomName;
                lbl_medidosage.Text = MedicineDetailsByID[0].Dosage + MedicineDetailsByID[0].DosageUOMname;
                lbl_mediusage.Text = MedicineDetailsByID[0].ModeOfType;
                if (MedicineDetailsByID[0].MedicineImageName == "")
                {
                    String imagesource = "";
                    if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
                    {
                        imagesource = "medicine_image.png";
                    }

                    if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")
                    {
                        imagesource = "Assets/medicine_image.png";
                    }

                    imv_medicineimage.Source = imagesource;
                    imv_medicineimage.IsEnabled = false;
                }
                else
                {
                    imv_medicineimage.IsEnabled = true;
                    imv_medicineimage.Source = MedicineDetailsByID[0].LocalFilePath;
                }

                // The start date, duration, frequency, status, reason and timings rows are hidden
                // for SOS entries. The registration binders show all but the reason row again,
                // which they set by status.
                gri_medstdate.IsVisible = false;
                gri_duration.IsVisible = false;
                gri_frequency.IsVisible = false;
                gri_medstatus.IsVisible = false;
                gri_medreason.IsVisible = false;
                st_medtimings.IsVisible = false;
            }
        }


        /// <summary>
        /// Follows the same flow as BindOldMedicineRegDetails, but reads current medicines by
        /// registration id into MedicineDetailsByID and hands off to GetMedicineTimingsByID.
        /// </summary>
        public async void BindMedicineRegDetails(int id)
        {
            MedicineDetailsByID = await PatientsinfoDBServices.GetMedicinesByRegID(id);
            if (MedicineDetailsByID.Count > 0)
            {
                gri_medstdate.IsVisible = true;
                gri_duration.IsVisible = true;
                gri_frequency.IsVisible = true;
                gri_medstatus.IsVisible = true;
                st_medtimings.IsVisible = true;
                lbl_meditype.Text = MedicineDetailsByID[0].RxTypeSymbol;
                lbl_mediName.Text = MedicineDetailsByID[0].MedicineName;
                lbl_medipower.Text = MedicineDetailsByID[0].PowerValue + MedicineDetailsByID[0].PowerUomName;
                lbl_medidosage.Text = MedicineDetailsByID[0].Dosage + MedicineDetailsByID[0].DosageUOMname;
                lbl_mediusage.Text = MedicineDetailsByID[0].ModeOfType;
                if (MedicineDetailsByID[0].MedicineStartDate != "" && MedicineDetailsByID[0].MedicineStartDate != null)
                {
                    try
                    {
                        // Same dash-to-slash conversion as the old-medicine binder, with the raw
                        // string shown when parsing fails.
                        DateTime dt = DateTime.ParseExact(MedicineDetailsByID[0].MedicineStartDate, "dd-MM-yyyy", null);
                        lbl_medistdate.Text = dt.ToString("dd/MM/yyyy");
                    }
                    catch (Exception exc) {
                        exc.Message.ToString();
                        lbl_medistdate.Text = MedicineDetailsByID[0].MedicineStartDate;
                    }
                }
                lbl_mediduration.Text = MedicineDetailsByID[0].Duration + MedicineDetailsByID[0].DurationUomName;
                lbl_medifrequency.Text = MedicineDetailsByID[0].MedicineFrequencyName;
                lbl_medistatus.Text = MedicineDetailsByID[0].MedicineStatusname;

                if (MedicineDetailsByID[0].StatusID == 3)
                {
                    gri_medreason.IsVisible = true;
                    lbl_medireason.Text = MedicineDetailsByID[0].ReasonName;
                }
                else if (MedicineDetailsByID[0].StatusID == 6)
                {
                    gri_medreason.IsVisible = true;
                    lbl_medireason.Text = MedicineDetailsByID[0].ReasonName;
                }
                else
                {
                    gri_medreason.IsVisible = false;
                }

                // Image choice follows the same rule: an empty name gives the platform-specific
                // placeholder; otherwise the stored local file path is used.
                if (MedicineDetailsByID[0].MedicineImageName == "")
                {
                    String imagesource = "";
                    if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
                    {
                        imagesource = "medicine_image.png";
                    }

                    if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")
                    {
                        imagesource = "Assets/medicine_image.png";
                    }

                    imv_medicineimage.Source = imagesource;
                    imv_medicineimage.IsEnabled = false;
                }
                else
                {
                    imv_medicineimage.IsEnabled = true;
                    imv_medicineimage.Source = MedicineDetailsByID[0].LocalFilePath;
                }
                // Not awaited, so the timings list fills in after this binder has returned.
                GetMedicineTimingsByID(id);
            }
        }
        /// <summary>
        /// Because both timing loaders write MedicineTimingsByID and lv_meditimings, the one that
        /// finishes last decides what the list shows.
        /// </summary>
        public async void GetMedicineTimingsByID(int id)
        {
            try {
                isBusy_v = true;
                OnPropertyChanged("IsBusy_v");
                MedicineTimingsByID = await PatientsinfoDBServices.GetPatientMedTimingsByID(id);
                if(MedicineTimingsByID.Count > 0)
                {
                    lv_meditimings.IsVisible = true;
                    lv_meditimings.HeightRequest = (MedicineTimingsByID.Count * 70) + (MedicineTimingsByID.Count * 10);
                    lv_meditimings.ItemsSource = MedicineTimingsByID;
                    lv_meditimings.SelectedItem = null;
                }
                else
                {
                    lv_meditimings.IsVisible = true;
                    MedicineTimingsByID = new List<patientmedicinetimings>();
                    lv_meditimings.ItemsSource = MedicineTimingsByID;
                }
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
        }

        /// <summary>
        /// Clearing SelectedItem on every selection keeps timing rows from staying highlighted.
        /// Setting it to null raises ItemSelected once more, and this handler then sets null again
        /// with no change.
        /// </summary>
        private void OnItemSelect(object sender, SelectedItemChangedEventArgs e)
        {
            lv_meditimings.SelectedItem = null;
        }

        /// <summary>
        /// Clearing the selection on tap as well keeps a repeated tap on the same row from leaving
        /// it highlighted.
        /// </summary>
        private void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            lv_meditimings.SelectedItem = null;
        }

        /// <summary>
        /// Reads the user's local discussion list, then asks the discussion API for changes since
        /// the last refresh and applies them locally. It works only when a doctor is logged in and
        /// id is positive; otherwise it returns false at once. The result is whatever
        /// InsertThreadDetailstoDB returned when new thread details arrived, and false on offline,
        /// no-change and error paths.
        /// </summary>
        public async Task<bool> GetActiveDiscussionList(int id)
        {
            bool insertresult = false;
            String RefreshDateTime = "";
            if (ApiConstants.LoginDoctorID > 0 && id>0)
            {
                // The local list is read before any network call.
                GetActiveDiscusfromDb(id);
                List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(144); //Discusison List Api ID -->144
                List<patientlastrefreshapi> ObjPatLastRefresh = await LastRefreshDBServices.SelectPatientWithApiID(144, id); //Discusison List Api ID -->144
                try
                {
                    // The patient-specific timestamp is preferred and the general one for the API
                    // is the fallback. With neither, the request sends an empty string.
                    if (ObjPatLastRefresh.Count > 0 && ObjPatLastRefresh != null)
                    {
                       RefreshDateTime = ObjPatLastRefresh[0].RefreshDateTime;
                    }
                    else if(ObjLastRefresh.Count > 0)
                    {
                        RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                    }
                    // The request body holds the user, active status 1, the logged-in doctor,
                    // starting thread id 0 and forward direction. The timestamp goes under
                    // "RefershDateTime", the same spelling the returned threads use for their own
                    // refresh field.
                    JObject ThreadListApiObj = new JObject();
                    ThreadListApiObj.Add("UserId",id);
                    ThreadListApiObj.Add("ActiveStatus", 1);
                    ThreadListApiObj.Add("DoctorId", ApiConstants.LoginDoctorID);
                    ThreadListApiObj.Add("LastThreadId", 0);
                    ThreadListApiObj.Add("ForwardStatus", true);
                    ThreadListApiObj.Add("RefershDateTime", RefreshDateTime);
                    string url = ApiConstants.GetPatientDiscussionList;
                    // Without a connection the user gets an alert and nothing is synced.
                    if (CheckInternet.IsConnecttoNET())
                    {
                        try
                        {
                            PatientDiscussionDetailsApi = await PatientsinfoApiServices.GetUserDiscussionListAPI(ThreadListApiObj, url);
                            // New threads, deletions or updates each count as a change. With none
                            // of them, only the loading overlays are hidden.
                            if (PatientDiscussionDetailsApi.objReportNowThreadDetailsList.Count > 0 || PatientDiscussionDetailsApi.objReportNowThreadDelete.Count > 0 || PatientDiscussionDetailsApi.objThreadUpdateList.Count > 0)
                            {
                                // The per-patient refresh record takes ID and ApiName from the
                                // general record for this API and is tied to this user.
                                patientlastrefreshapi lastrefreshobj = new patientlastrefreshapi();
                                lastrefreshobj.ID = ObjLastRefresh[0].ID;
                                lastrefreshobj.ApiName = ObjLastRefresh[0].ApiName;
                                lastrefreshobj.UserID = id;
                                if (PatientDiscussionDetailsApi.objReportNowThreadDetailsList.Count > 0)
                                {
                                    // New threads are inserted together with the folder returned
                                    // for "ThreadAPhotos". The last-thread numbers from the same
                                    // response are stored next.
                                    IFolder ObjThreadAFolder = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("ThreadAPhotos");
                                    insertresult = await PatientsinfoDBServices.InsertThreadDetailstoDB(PatientDiscussionDetailsApi.objReportNowThreadDetailsList, ObjThreadAFolder);
                                    bool lastThread = await PatientsinfoDBServices.InsertLastThreadstoDb(PatientDiscussionDetailsApi.objLastThreadNumberList);
                                }
                                if (PatientDiscussionDetailsApi.objReportNowThreadDetailsList.Count > 0)
                                {
                                    // The new refresh time is taken from the first returned thread
                                    // and saved only when threads arrived. A response with only
                                    // deletions or updates leaves the saved timestamp unchanged.
                                    lastrefreshobj.RefreshDateTime = PatientDiscussionDetailsApi.objReportNowThreadDetailsList[0].RefershDateTime;
                                    await LastRefreshDBServices.UpdatePatientLastRefreshApi(lastrefreshobj);
                                }
                                // Deletions and updates each have their own try, so a failure in
                                // one does not stop the other or the reload below.
                                try
                                {
                                    if (PatientDiscussionDetailsApi.objReportNowThreadDelete.Count > 0 && PatientDiscussionDetailsApi.objReportNowThreadDelete != null)
                                    {
                                        await DeleteDiscList(PatientDiscussionDetailsApi.objReportNowThreadDelete);
                                    }
                                }
                                catch (Exception dele)
                                {
                                    dele.Message.ToString();
                                }
                                try
                                {
                                    if (PatientDiscussionDetailsApi.objThreadUpdateList.Count > 0 && PatientDiscussionDetailsApi.objThreadUpdateList != null)
                                    {
                                        await UpdateDiscList(PatientDiscussionDetailsApi.objThreadUpdateList);
                                    }
                                }
                                catch (Exception upd)
                                {
                                    upd.Message.ToString();
                                }
                                // After all changes are applied, the local list is reloaded and
                                // every loading overlay and indicator is hidden.
                                GetActiveDiscussionfromDb(id);
                                ai_distabloa.IsRunning = false;
                                ai_distabloa.IsEnabled = false;
                                ai_distabloa.IsVisible = false;
                                ai_indicator.IsEnabled = false;
                                ai_indicator.IsVisible = false;
                                ai_indicator.IsRunning = false;
                                st_layer.IsVisible = false;
                                cnt_actBackgnd.IsVisible = false;
                            }
                            else
                            {
                                ai_distabloa.IsRunning = false;
                                ai_distabloa.IsEnabled = false;
                                ai_distabloa.IsVisible = false;
                                ai_indicator.IsEnabled = false;
                                ai_indicator.IsVisible = false;
                                ai_indicator.IsRunning = false;
                                st_layer.IsVisible = false;
                                cnt_actBackgnd.IsVisible = false;
                            }
                        }
                        catch (Exception thread)
                        {
                            // Errors from the API call or the local writes are swallowed, and the
                            // method returns the insert result reached so far.
                            thread.Message.ToString();
                        }
                    }
                    else
                    {
                        await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    }
                }
                catch (Exception last)
                {
                    last.Message.ToString();
                }
            }
            return insertresult;
        }
        /// <summary>
        /// Runs the same sync as GetActiveDiscussionList with two differences: it does not read the
        /// local list before the request, and it reloads the local list even when the API reports
        /// no changes. The guard and the return value follow the same rules.
        /// </summary>
        public async Task<bool> GetActiveDiscuRefList(int id)
        {
            bool insertresult = false;
            string RefreshDateTime = "";
            if (ApiConstants.LoginDoctorID > 0 && id>0)
            {
                // The same two refresh records are read, and the patient-specific one takes
                // priority when choosing the timestamp.
                List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(144); //Discusison List Api ID -->144
                List<patientlastrefreshapi> ObjPatLastRefresh = await LastRefreshDBServices.SelectPatientWithApiID(144, id); //Discusison List Api ID -->144
                try
                {
                    if (ObjPatLastRefresh.Count > 0 && ObjPatLastRefresh != null)
                    {
                        RefreshDateTime = ObjPatLastRefresh[0].RefreshDateTime;
                    }
                    else if (ObjLastRefresh.Count > 0)
                    {
                        RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                    }
                    JObject ThreadListApiObj = new JObject();
                    ThreadListApiObj.Add("UserId", id);
                    ThreadListApiObj.Add("ActiveStatus", 1);
                    ThreadListApiObj.Add("DoctorId", ApiConstants.LoginDoctorID);
                    ThreadListApiObj.Add("LastThreadId", 0);
                    ThreadListApiObj.Add("ForwardStatus", true);
                    ThreadListApiObj.Add("RefershDateTime", RefreshDateTime);
                    string url = ApiConstants.GetPatientDiscussionList;
                    if (CheckInternet.IsConnecttoNET())
                    {
                        try
                        {
                            // The response fills the shared PatientDiscussionDetailsApi field,
                            // which GetActiveDiscussionList also writes.
                            PatientDiscussionDetailsApi = await PatientsinfoApiServices.GetUserDiscussionListAPI(ThreadListApiObj, url);
                            if (PatientDiscussionDetailsApi.objReportNowThreadDetailsList.Count > 0 || PatientDiscussionDetailsApi.objReportNowThreadDelete.Count > 0 || PatientDiscussionDetailsApi.objThreadUpdateList.Count > 0)
                            {
                                patientlastrefreshapi lastrefreshobj = new patientlastrefreshapi();
                                lastrefreshobj.ID = ObjLastRefresh[0].ID;
                                lastrefreshobj.ApiName = ObjLastRefresh[0].ApiName;
                                lastrefreshobj.UserID = id;
                                if (PatientDiscussionDetailsApi.objReportNowThreadDetailsList.Count > 0)
                                {
                                    IFolder ObjThreadAFolder = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("ThreadAPhotos");
                                    insertresult = await PatientsinfoDBServices.InsertThreadDetailstoDB(PatientDiscussionDetailsApi.objReportNowThreadDetailsList, ObjThreadAFolder);
                                    bool lastThread = await PatientsinfoDBServices.InsertLastThreadstoDb(PatientDiscussionDetailsApi.objLastThreadNumberList);
                                }
                                if (PatientDiscussionDetailsApi.objReportNowThreadDetailsList.Count > 0)
                                {
                                    lastrefreshobj.RefreshDateTime = PatientDiscussionDetailsApi.objReportNowThreadDetailsList[0].RefershDateTime;
                                    await LastRefreshDBServices.UpdatePatientLastRefreshApi(lastrefreshobj);
                                }
                                try
                                {
                                    if (PatientDiscussionDetailsApi.objReportNowThreadDelete.Count > 0 && PatientDiscussionDetailsApi.objReportNowThreadDelete != null)
                                    {
                                        await DeleteDiscList(PatientDiscussionDetailsApi.objReportNowThreadDelete);
                                    }
                                }
                                catch (Exception dele)
                                {
                                    dele.Message.ToString();
                                }
                                try
                                {
                                    if (PatientDiscussionDetailsApi.objThreadUpdateList.Count > 0 && PatientDiscussionDetailsApi.objThreadUpdateList != null)
                                    {
                                        await UpdateDiscList(PatientDiscussionDetailsApi.objThreadUpdateList);
                                    }
                                }
                                catch (Exception upd)
                                {
                                    upd.Message.ToString();
                                }
                                GetActiveDiscussionfromDb(id);
                                ai_distabloa.IsRunning = false;
                                ai_distabloa.IsEnabled = false;
                                ai_distabloa.IsVisible = false;
                                ai_indicator.IsEnabled = false;
                                ai_indicator.IsVisible = false;
                                ai_indicator.IsRunning = false;
                                st_layer.IsVisible = false;
                                cnt_actBackgnd.IsVisible = false;
                            }
                            else
                            {
                                // Unlike the other sync method, this no-change branch still
                                // reloads the local list before hiding the overlays.
                                GetActiveDiscussionfromDb(id);
                                ai_distabloa.IsRunning = false;
                                ai_distabloa.IsEnabled = false;
                                ai_distabloa.IsVisible = false;
                                ai_indicator.IsEnabled = false;
                                ai_indicator.IsVisible = false;
                                ai_indicator.IsRunning = false;
                                st_layer.IsVisible = false;
                                cnt_actBackgnd.IsVisible = false;
                            }
                        }
                        catch (Exception thread)
                        {
                            thread.Message.ToString();
                        }
                    }
                    else
                    {
                        // When offline, only the alert appears; the local list is not reloaded
                        // here.
                        await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    }
                }
                catch (Exception last)
                {
                    last.Message.ToString();
                }
            }
            return insertresult;
        }
    }
}
