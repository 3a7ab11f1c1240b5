/*
 * Shows the details of a patient's medicines. It reads medicine lists and timings through
 * PatientsinfoDBServices, fills the page's labels, image and list views, and opens related pages.
 * GetFAIMedFromDB loads a list, picks a first item and passes its regular or SOS id to
 * BindFAIMedRegDetails or BindFAIMedSOSDetails; picking another row in the list binds that row the
 * same way. BindMedRegDetails shows the schedule rows and then loads timings through
 * GetMedicineTimingsByID, while BindMedSosDetails hides those rows. The add-medicine helpers load
 * master data behind a busy overlay and copy form values into static ApiConstants fields, which
 * GoToclose later resets.
 */
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using MvvmHelpers;
using PCLStorage;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    public partial class PatientMedicineDetails : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Loads the list for id, sorts it by FAIRepPresMedId from highest to lowest, binds it and
        /// chooses one row to show in detail. An empty result does nothing, so the list view keeps
        /// whatever it showed before. The method is async void, so callers cannot await it or see
        /// its exceptions.
        /// </summary>
        public async void GetFAIMedFromDB(int id)
        {
            FAIMediListDB = await PatientsinfoDBServices.GetFAIMedicineDB(id);
            if (FAIMediListDB.Count > 0)
            {
                lv_faimediList.IsVisible = true;
                foreach (pafaimedicinedetails myo in FAIMediListDB)
                {
                    // Every row's LocalFilePath is replaced with a bundled placeholder image.
                    // Android and iOS use the bare file name, while WPF and UWP need the Assets/
                    // prefix. Rows on any other platform keep their stored path.
                    if (Xamarin.Forms.Device.RuntimePlatform == "Android" || Xamarin.Forms.Device.RuntimePlatform == "iOS")
                    {
                        myo.LocalFilePath = "medicine_image.png";
                    }

                    if (Xamarin.Forms.Device.RuntimePlatform == "WPF" || Xamarin.Forms.Device.RuntimePlatform == "UWP")
                    {
                        myo.LocalFilePath = "Assets/medicine_image.png";
                    }
                }

                // If sorting throws, the exception is swallowed and the list is bound in the order
                // the service returned it.
                try
                {
                    FAIMediListDB = FAIMediListDB.OrderByDescending(x => x.FAIRepPresMedId).ToList();
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }
                lv_faimediList.ItemsSource = FAIMediListDB;

                // The row whose FAIRepPresMedId equals ScheuleID is preferred, otherwise the first
                // row after sorting. For example, with ScheuleID 12 and rows 15, 12 and 9, row 12
                // is chosen. With ScheuleID 20 the search finds nothing and row 15, first after
                // the descending sort, is chosen.
                if (ScheuleID > 0)
                {
                    List<pafaimedicinedetails> schenewMed = FAIMediListDB.Where(x => x.FAIRepPresMedId == ScheuleID).ToList();
                    if (schenewMed.Count > 0)
                    {
                        // A row with both a positive regular id and a positive SOS id runs both
                        // bind calls, regular first.
                        if (schenewMed[0].MyRxRegularId > 0)
                        {
                            var Regtemp = schenewMed[0].MyRxRegularId;
                            // The ItemSelected handler is attached only after this block. On a
                            // first load this selection change does not reach
                            // FAIMedList_ItSelected, so the bind call below does the binding
                            // directly.
                            lv_faimediList.SelectedItem = schenewMed != null ? schenewMed.FirstOrDefault() : null;
                            BindFAIMedRegDetails(Regtemp);
                        }

                        if (schenewMed[0].MyRxSosId > 0)
                        {
                            var SOStemp = schenewMed[0].MyRxSosId;
                            lv_faimediList.SelectedItem = schenewMed != null ? schenewMed.FirstOrDefault() : null;
                            BindFAIMedSOSDetails(SOStemp);
                        }
                    }
                    else
                    {
                        if (FAIMediListDB[0].MyRxRegularId > 0)
                        {
                            var Regtemp = FAIMediListDB[0].MyRxRegularId;
                            lv_faimediList.SelectedItem = FAIMediListDB == null ? null : FAIMediListDB.FirstOrDefault();
                            BindFAIMedRegDetails(Regtemp);
                        }

                        if (FAIMediListDB[0].MyRxSosId > 0)
                        {
                            var SOStemp = FAIMediListDB[0].MyRxSosId;
                            lv_faimediList.SelectedItem = FAIMediListDB == null ? null : FAIMediListDB.FirstOrDefault();
                            BindFAIMedSOSDetails(SOStemp);
                        }
                    }
                }
                else
                {
                    if (FAIMediListDB[0].MyRxRegularId > 0)
                    {
                        var Regtemp = FAIMediListDB[0].MyRxRegularId;
                        lv_faimediList.SelectedItem = FAIMediListDB == null ? null : FAIMediListDB.FirstOrDefault();
                        BindFAIMedRegDetails(Regtemp);
                    }

                    if (FAIMediListDB[0].MyRxSosId > 0)
                    {
                        var SOStemp = FAIMediListDB[0].MyRxSosId;
                        lv_faimediList.SelectedItem = FAIMediListDB == null ? null : FAIMediListDB.FirstOrDefault();
                        BindFAIMedSOSDetails(SOStemp);
                    }
                }

                // Removing the handler before adding it keeps exactly one subscription, however
                // many times this method runs.
                lv_faimediList.ItemSelected -= FAIMedList_ItSelected;
                lv_faimediList.ItemSelected += FAIMedList_ItSelected;
            }
        }

        /// <summary>
        /// Binds details for the row the user picked, choosing the regular or SOS binder by which
        /// id is positive. It reads the regular id first, so a row with both ids binds both.
        /// </summary>
        private void FAIMedList_ItSelected(object sender, SelectedItemChangedEventArgs e)
        {
            pafaimedicinedetails paifaiitem = e.SelectedItem as pafaimedicinedetails;
            var temp = paifaiitem.FAIRepPresMedId;
            if (paifaiitem.MyRxRegularId > 0)
            {
                BindFAIMedRegDetails(paifaiitem.MyRxRegularId);
            }
            if (paifaiitem.MyRxSosId > 0)
            {
                BindFAIMedSOSDetails(paifaiitem.MyRxSosId);

            }
        }

        /// <summary>
        /// Loads timings for id and sizes the list at 80 units per row (70 plus 10). For example, 3
        /// rows request a height of 240. Any exception is swallowed and the list keeps its previous
        /// contents.
        /// </summary>
        public async void GetFAIMedicineTimingsByID(int id)
        {
            try
            {
                FAIMeTimeiListDB = await PatientsinfoDBServices.GetFAIMediTimeBYID(id);
                if (FAIMeTimeiListDB.Count > 0)
                {
                    lv_faimeditimings.IsVisible = true;
                    lv_faimeditimings.HeightRequest = ((FAIMeTimeiListDB.Count * 70) + (FAIMeTimeiListDB.Count * 10));
                    lv_faimeditimings.ItemsSource = FAIMeTimeiListDB;
                    lv_faimeditimings.ItemSelected -= FAITiming_Selected;
                    lv_faimeditimings.ItemSelected += FAITiming_Selected;
                }
                else
                {
                    // An empty result still shows the list but binds a new empty list, which
                    // clears rows left over from an earlier medicine.
                    lv_faimeditimings.IsVisible = true;
                    FAIMeTimeiListDB = new List<pafaimedicinetimings>();
                    lv_faimeditimings.ItemsSource = FAIMeTimeiListDB;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Clearing SelectedItem straight after a selection stops rows from staying highlighted.
        /// Clearing raises ItemSelected again with a null item, and the null check ends that second
        /// call without doing anything.
        /// </summary>
        private void FAITiming_Selected(object sender, SelectedItemChangedEventArgs e)
        {
            pafaimedicinetimings medtimeitem = e.SelectedItem as pafaimedicinetimings;
            if (e.SelectedItem != null)
            {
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
        /// Closes this modal page without awaiting the pop.
        /// </summary>
        private void OnFAICloseClicked(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }

        // SOS
        public async void BindMedSosDetails(int id)
        {
            // Loads the SOS record and fills the same labels that BindMedRegDetails uses, taking
            // only the first record returned. It then hides the start date, duration, frequency,
            // status and timing rows, which BindMedRegDetails shows again.
            MedicineDetailsByID = await PatientsinfoDBServices.GetMedicinesBySoSID(id);
            if (MedicineDetailsByID.Count > 0)
            {
                lbl_meditype.Text = MedicineDetailsByID[0].RxTypeSymbol;
                lbl_mediName.Text = MedicineDetailsByID[0].MedicineName;
                // Value and unit are joined with no separator, so a power of 500 with unit "mg"
                // shows as "500mg".
                lbl_medipower.Text = MedicineDetailsByID[0].PowerValue + MedicineDetailsByID[0].PowerUomName;
                lbl_medidosage.Text = MedicineDetailsByID[0].Dosage + MedicineDetailsByID[0].DosageUOMname;
                lbl_mediusage.Text = MedicineDetailsByID[0].ModeOfType;
                // Only an image name that is exactly empty gets the placeholder, which also
                // disables the image. A null name is not equal to "", so it takes the else branch.
                if (MedicineDetailsByID[0].MedicineImageName == "")
                {
                    string imgmed = "";
                    if (Xamarin.Forms.Device.RuntimePlatform == "Android" || Xamarin.Forms.Device.RuntimePlatform == "iOS")
                    {
                        imgmed = "medicine_image.png";
                    }
                    if (Xamarin.Forms.Device.RuntimePlatform == "WPF" || Xamarin.Forms.Device.RuntimePlatform == "UWP")
                    {
                        imgmed = "Assets/medicine_image.png";
                    }
                    imv_medicineimage.Source = imgmed;
                    imv_medicineimage.IsEnabled = false;
                }
                else
                {
                    imv_medicineimage.IsEnabled = true;
                    imv_medicineimage.Source = MedicineDetailsByID[0].LocalFilePath;
                    // Tapping the image sets the static ApiConstants.UserID to the record's user
                    // and then opens LargeImageView modally with the image name and record id. The
                    // lambda reads the MedicineDetailsByID field when the tap happens, so it uses
                    // whatever record was bound most recently.
                    TapGestureRecognizer mylargmg = new TapGestureRecognizer();
                    mylargmg.Tapped += (s, e) =>
                    {
                        string FromPageName = "ScheMedView";
                        string ImageName = MedicineDetailsByID[0].MedicineImageName;
                        int ImageRecId = MedicineDetailsByID[0].Id;
                        ApiConstants.UserID = MedicineDetailsByID[0].UserId;
                        Navigation.PushModalAsync(new NavigationPage(new LargeImageView(ImageName, ImageRecId, FromPageName)), false);
                    };
                    // Clearing the recognizers first keeps a single tap handler when details are
                    // bound again for another medicine.
                    imv_medicineimage.GestureRecognizers.Clear();
                    imv_medicineimage.GestureRecognizers.Add(mylargmg);
                }
                //Start Date
                gri_medstdate.IsVisible = false;
                //Duration
                gri_duration.IsVisible = false;
                //Frequency
                gri_frequency.IsVisible = false;
                //Status
                gri_medstatus.IsVisible = false;
                //MedTimings
                st_medtimings.IsVisible = false;
            }
        }

        // Regular
        public async void BindMedRegDetails(int id)
        {
            // Loads the regular record, makes the schedule rows visible and fills the labels from
            // the first record. It then starts the timing load with the same id.
            MedicineDetailsByID = await PatientsinfoDBServices.GetMedicinesByRegID(id);
            if (MedicineDetailsByID.Count > 0)
            {
                //Start Date
                gri_medstdate.IsVisible = true;
                //Duration
                gri_duration.IsVisible = true;
                //Frequency
                gri_frequency.IsVisible = true;
                //Status
                gri_medstatus.IsVisible = true;
                //MedTimings
                st_medtimings.IsVisible = true;
                lbl_meditype.Text = MedicineDetailsByID[0].RxTypeSymbol;
                lbl_mediName.Text = MedicineDetailsByID[0].MedicineName;
                lbl_medipower.Text = MedicineDetailsByID[0].PowerValue + MedicineDetailsByID[0].PowerUomName;
                lbl_medidosage.Text = MedicineDetailsByID[0].Dosage + MedicineDetailsByID[0].DosageUOMname;
                lbl_mediusage.Text = MedicineDetailsByID[0].ModeOfType;
                // The start date label is set only for a non-empty start date. When the start date
                // is empty or null, the label keeps the text from the previously bound medicine.
                if (MedicineDetailsByID[0].MedicineStartDate != "" && MedicineDetailsByID[0].MedicineStartDate != null)
                {
                    try
                    {
                        // The stored text must match day-month-year with dashes. When parsing
                        // fails, the raw stored text is shown instead. In the output format, "/"
                        // is the current culture's date separator, so the separator shown follows
                        // the device culture.
                        DateTime StartDate = DateTime.ParseExact(MedicineDetailsByID[0].MedicineStartDate, "dd-MM-yyyy", null);
                        lbl_medistdate.Text = StartDate.ToString("dd/MM/yyyy");
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        lbl_medistdate.Text = MedicineDetailsByID[0].MedicineStartDate;
                    }
                }
                // Duration number and unit are joined directly, so 5 and "Days" show as "5Days".
                lbl_mediduration.Text = MedicineDetailsByID[0].Duration + MedicineDetailsByID[0].DurationUomName;
                lbl_medifrequency.Text = MedicineDetailsByID[0].MedicineFrequencyName;
                lbl_medistatus.Text = MedicineDetailsByID[0].MedicineStatusname;
                // Chooses the image in the same way as the SOS binding: the placeholder and a
                // disabled image when the name is exactly empty, otherwise the local file with a
                // tap that opens the large view.
                if (MedicineDetailsByID[0].MedicineImageName == "")
                {
                    string imgmed = "";
                    if (Xamarin.Forms.Device.RuntimePlatform == "Android" || Xamarin.Forms.Device.RuntimePlatform == "iOS")
                    {
                        imgmed = "medicine_image.png";
                    }
                    if (Xamarin.Forms.Device.RuntimePlatform == "WPF" || Xamarin.Forms.Device.RuntimePlatform == "UWP")
                    {
                        imgmed = "Assets/medicine_image.png";
                    }
                    imv_medicineimage.Source = imgmed;
                    imv_medicineimage.IsEnabled = false;
                }
                else
                {
                    imv_medicineimage.IsEnabled = true;
                    imv_medicineimage.Source = MedicineDetailsByID[0].LocalFilePath;
                    TapGestureRecognizer mylargmg = new TapGestureRecognizer();
                    mylargmg.Tapped += (s, e) =>
                    {
                        string FromPageName = "ScheMedView";
                        string ImageName = MedicineDetailsByID[0].MedicineImageName;
                        int ImageRecId = MedicineDetailsByID[0].Id;
                        ApiConstants.UserID = MedicineDetailsByID[0].UserId;
                        Navigation.PushModalAsync(new NavigationPage(new LargeImageView(ImageName, ImageRecId, FromPageName)), false);
                    };
                    imv_medicineimage.GestureRecognizers.Clear();
                    imv_medicineimage.GestureRecognizers.Add(mylargmg);
                }
                // Timings are started only after a record was found, and are not awaited. The
                // labels above may therefore show before the timing list fills.
                GetMedicineTimingsByID(id);
            }
        }

        /// <summary>
        /// Loads the regular timings for id into lv_meditimings, at 80 units of height per row. An
        /// empty result binds an empty list to clear old rows, and exceptions are swallowed.
        /// </summary>
        public async void GetMedicineTimingsByID(int id)
        {
            try
            {
                MedicineTimingsByID = await PatientsinfoDBServices.GetPatientMedTimingsByID(id);
                if (MedicineTimingsByID.Count > 0)
                {
                    lv_meditimings.IsVisible = true;
                    lv_meditimings.HeightRequest = ((MedicineTimingsByID.Count * 70) + (MedicineTimingsByID.Count * 10));
                    lv_meditimings.ItemsSource = MedicineTimingsByID;
                    lv_meditimings.ItemSelected -= Timing_Selected;
                    lv_meditimings.ItemSelected += Timing_Selected;
                }
                else
                {
                    lv_meditimings.IsVisible = true;
                    MedicineTimingsByID = new List<patientmedicinetimings>();
                    lv_meditimings.ItemsSource = MedicineTimingsByID;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Clears the selection at once so timing rows act as display-only. The null check stops
        /// the resulting second ItemSelected call from doing anything.
        /// </summary>
        private void Timing_Selected(object sender, SelectedItemChangedEventArgs e)
        {
            patientmedicinetimings medtimeitem = e.SelectedItem as patientmedicinetimings;
            if (e.SelectedItem != null)
            {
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
        /// Clears lv_meditimings' selection whichever view raised the event.
        /// </summary>
        private void OnItemSelect(object sender, SelectedItemChangedEventArgs e)
        {
            lv_meditimings.SelectedItem = null;
        }

        /// <summary>
        /// Tapping a row clears lv_meditimings' selection in the same way.
        /// </summary>
        void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            lv_meditimings.SelectedItem = null;
        }

        /// <summary>
        /// Rebuilds the toolbar with a single Back item. Clearing first stops items from piling up
        /// on repeated calls. The icon path follows the same platform rule as the medicine images,
        /// and a click calls GotoViewClose.
        /// </summary>
        public void ViewToolbar()
        {
            ToolbarItems.Clear();
            var tooitem = new ToolbarItem
            {
                Text = "Back",
                Priority = 2,
                Order = ToolbarItemOrder.Primary
            };

            if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
            {
                tooitem.Icon = "back_icon.png";
            }

            if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")
            {
                tooitem.Icon = "Assets/back_icon.png";
            }

            ToolbarItems.Add(tooitem);

            tooitem.Clicked += (s, e) =>
            {
                GotoViewClose();
            };
        }

        /// <summary>
        /// Shows the loading overlay and text, then awaits each master-data load one after another.
        /// User-specific Rx timings load only for a positive UserId. The overlay is hidden once
        /// every load has finished.
        /// </summary>
        public async void GoToRefresh()
        {
            cnt_actBackgnd.IsVisible = true;
            st_layer.IsVisible = true;
            ai_indicator.IsVisible = true;
            ai_indicator.IsEnabled = true;
            ai_indicator.IsRunning = true;
            lbl_loatext.Text = AppResources.fetchdata;
            await GetMedicineTypeMasters();
            await GetPowerUOMMaster();
            await GetDosageUOMMasters();
            await GetRxTimingsMasters();
            await GetMedicineFrequencyMasters();
            await GetDurationUOMMaster();
            if (UserId > 0)
            {
                await GetUserRxTimingsMasters(UserId);
            }
            ai_indicator.IsVisible = false;
            ai_indicator.IsEnabled = false;
            ai_indicator.IsRunning = false;
            st_layer.IsVisible = false;
            cnt_actBackgnd.IsVisible = false;
        }

        /// <summary>
        /// Runs the same overlay and master-data loading sequence as GoToRefresh, before the user
        /// adds a medicine.
        /// </summary>
        public async void AddMedicines()
        {
            cnt_actBackgnd.IsVisible = true;
            st_layer.IsVisible = true;
            ai_indicator.IsEnabled = true;
            ai_indicator.IsRunning = true;
            ai_indicator.IsVisible = true;
            lbl_loatext.Text = AppResources.fetchdata;
            await GetMedicineTypeMasters();
            await GetPowerUOMMaster();
            await GetDosageUOMMasters();
            await GetRxTimingsMasters();
            await GetMedicineFrequencyMasters();
            await GetDurationUOMMaster();
            if (UserId > 0)
            {
                await GetUserRxTimingsMasters(UserId);
            }
            ai_indicator.IsEnabled = false;
            ai_indicator.IsRunning = false;
            ai_indicator.IsVisible = false;
            st_layer.IsVisible = false;
            cnt_actBackgnd.IsVisible = false;
        }

        /// <summary>
        /// Copies the current add-medicine form into static ApiConstants fields so the values
        /// outlast navigation away from this page. GoToclose clears most of them again.
        /// </summary>
        public void GoToImage()
        {
            if (clab_addpower.Text == null || clab_addpower.Text == "")
                clab_addpower.Text = "";
            if (clab_adddosage.Text == null || clab_adddosage.Text == "")
                clab_adddosage.Text = "";
            if (clab_adddura.Text == null || clab_adddura.Text == "")
                clab_adddura.Text = "";
            if (cpic_adddosunit.Title == "Select")
                cpic_adddosunit.Title = "Select";
            if (cpic_addduraunit.Title == "Select")
                cpic_addduraunit.Title = "Select";
            if (cpic_addfrequ.Title == "Select")
                cpic_addfrequ.Title = "Select";
            if (cpic_addmedtype.Title == "Select")
                cpic_addmedtype.Title = "Select";
            if (cpic_addpoweunit.Title == "Select")
                cpic_addpoweunit.Title = "Select";
            if (cent_addmedname.Text == "" || cent_addmedname.Text == null)
                cent_addmedname.Text = "";
            if (clab_addpower.Text == "" || clab_addpower.Text == null)
                clab_addpower.Text = "";
            if (clab_adddura.Text == "" || clab_adddura.Text == null)
                clab_adddura.Text = "";
            if (clab_adddosage.Text == "" || clab_adddosage.Text == null)
                clab_adddosage.Text = "";
            // Pickers contribute their Title text rather than a selected index, so an untouched
            // picker stores its title, such as "Select".
            ApiConstants.MedicineType = cpic_addmedtype.Title;
            ApiConstants.MedicineName = cent_addmedname.Text;
            ApiConstants.PowerUOMID = cpic_addpoweunit.Title;
            ApiConstants.PowerValue = clab_addpower.Text;
            ApiConstants.DosageValue = clab_adddosage.Text;
            ApiConstants.DosageUOMID = cpic_adddosunit.Title;
            ApiConstants.DurationUOMID = cpic_addduraunit.Title;
            ApiConstants.DurationValue = clab_adddura.Text;

            // The entry still reading "Select Date" means no date was picked, which stores an
            // empty start date. Otherwise the date picker's date is stored as day/month/year.
            if (cent_addstdate.Text == "Select Date")
            {
                ApiConstants.MedStartDate = "";
            }
            else
            {
                try
                {
                    ApiConstants.MedStartDate = dp_addstdate.Date.ToString("dd/MM/yyyy");
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                    cent_addmedname.IsVisible = false;
                    cent_addmedname.IsEnabled = false;
                    cent_addstdate.Text = dp_addstdate.Date.ToString("dd/MM/yyyy");
                    ApiConstants.MedStartDate = cent_addmedname.Text;
                }
            }
            ApiConstants.MedFrequencyID = cpic_addfrequ.Title;
        }

        /// <summary>
        /// Offers gallery or camera and waits for the chosen picture action. Cancel or dismissing
        /// the sheet skips both. The PatiDBRefName update below runs whatever the choice was,
        /// setting a name for PatientDBRefresh values 5 and 6 and leaving other values alone.
        /// </summary>
        public async void AddPhoto()
        {
            var res = await DisplayActionSheet("Select", "Cancel", "", "From Gallery", "Take Photo");
            if (res == "From Gallery")
            {
                await PickPictureAsync();
            }
            else if (res == "Take Photo")
            {
                await TakePictureAsync();
            }

            if (ApiConstants.PatientDBRefresh == 5)
            {
                ApiConstants.PatiDBRefName = "HTabCancel";
            }
            if (ApiConstants.PatientDBRefresh == 6)
            {
                ApiConstants.PatiDBRefName = "MedTabCancel";
            }
        }

        /// <summary>
        /// On Android and iOS, hides the text entry and focuses the native date picker, which opens
        /// its dialog. Every other platform hides the picker and leaves the entry as it is.
        /// </summary>
        public void OnCreateDialog()
        {
            if (Device.RuntimePlatform == "Android")
            {
                dp_addstdate.IsVisible = true;
                dp_addstdate.IsEnabled = true;
                cent_addstdate.IsVisible = false;
                cent_addstdate.IsEnabled = false;
                dp_addstdate.Focus();
            }
            else if (Device.RuntimePlatform == "iOS")
            {
                dp_addstdate.IsEnabled = true;
                dp_addstdate.IsVisible = true;
                cent_addstdate.IsVisible = false;
                cent_addstdate.IsEnabled = false;
                dp_addstdate.Focus();
            }
            else
            {
                dp_addstdate.IsVisible = false;
                dp_addstdate.IsEnabled = false;
            }
        }

        /// <summary>
        /// Opens AddMedTimingPage modally for UserId, with both flags 0 and page name
        /// "AddCustomTiming". The push is not awaited.
        /// </summary>
        public void GoToAddTiming()
        {
            var appid = UserId;
            int isfrompage = 0;
            int islistpage = 0;
            string pagename = "AddCustomTiming";
            Navigation.PushModalAsync(new NavigationPage(new AddMedTimingPage(appid, isfrompage, islistpage, pagename)), false);

        }
        /// <summary>
        /// Clears ISTimingAdded before opening the edit list for UserId, so any true value seen
        /// afterwards was set after this call.
        /// </summary>
        public void GoToEditTiming()
        {
            var appid = UserId;
            string pagename = "EditTimingList";
            ApiConstants.ISTimingAdded = false;
            Navigation.PushModalAsync(new NavigationPage(new PatMedEditTimeListPage(appid, pagename)), false);
        }

        /// <summary>
        /// Resets the static form values that GoToImage writes, clears the RxTimings list and the
        /// timing, edit and image flags, then closes the page. MedStartDate and MedFrequencyID,
        /// also written by GoToImage, are left as they are.
        /// </summary>
        public void GoToclose()
        {
            var userid = UserId;
            ApiConstants.MedicineType = "";
            ApiConstants.MedicineName = "";
            ApiConstants.PowerUOMID = "";
            ApiConstants.PowerValue = "";
            ApiConstants.DosageValue = "";
            ApiConstants.DosageUOMID = "";
            ApiConstants.DurationUOMID = "";
            ApiConstants.DurationValue = "";
            ApiConstants.RxTimings.Clear();
            ApiConstants.ISTimingAdded = false;
            ApiConstants.IsFromMedEdit = false;
            ApiConstants.IsMedicineImage = false;
            Navigation.PopModalAsync();
        }

        /// <summary>
        /// Starts a success alert without awaiting it, pops two modal pages and pushes a fresh
        /// PatMedicineListPage built from ScheuleID, PrescID and UserId. None of the three
        /// navigation calls is awaited, so each starts before the one before it finishes.
        /// </summary>
        public void GoToDasclose()
        {
            var userid = UserId;
            DisplayAlert(AppResources.success, AppResources.medaddsucsalert, AppResources.ok);
            Navigation.PopModalAsync();
            Navigation.PopModalAsync();
            Navigation.PushModalAsync(new NavigationPage(new PatMedicineListPage(ScheuleID, PrescID, userid)), false);
        }
    }
}
