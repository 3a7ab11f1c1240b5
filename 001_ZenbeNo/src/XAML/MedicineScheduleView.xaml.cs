/*
 * Shows the medicines scheduled for one date and the details and timings of the selected one. The
 * constructor stores the date string and ids, then starts GetScheduleMedicineDetailsList. That
 * method keeps one row per MyRxRegularId, builds each row's timings text, fills the left list and
 * selects a row. It then calls BindFAIMedRegDetails, which fills the labels and image and passes
 * the id on to GetMedicineTimingsByID for the timings list. Both the toolbar back item and the
 * hardware back button pop this modal page through GoToPage.
 */
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MedicineScheduleView : ContentPage
    {
        #region Variable Declaration
        /// <summary>
        /// Each of these lists is replaced with a new list on every load rather than changed in
        /// place, and the replacement is then assigned as a list view's ItemsSource.
        /// </summary>
        List<medicineschedule> SchedulemedicinedataList = new List<medicineschedule>();
        List<medicineschedule> SchedulemedicineListbyID = new List<medicineschedule>();
        List<medicineschedule> ScheduleMedicinelist = new List<medicineschedule>();
        List<medicineschedule> ScheduleMedicineTiminglist = new List<medicineschedule>();
        List<medicineschedule> MedicineTimings = new List<medicineschedule>();
        List<medicineschedule> Medicinelist = new List<medicineschedule>();
        #endregion

        #region Constructor
        public MedicineScheduleView(string datetime, int scheduleid, int rxregularid)
        {
            InitializeComponent();
            // The page is its own binding context, so bindings resolve against its own properties.
            this.BindingContext = this;
            Datetime = datetime;
            ScheduleId = scheduleid;
            RxRegularId = rxregularid;
            imv_back.Clicked += (s, e) =>
              {
                  GoToPage();
              };
            // The title comes from the resource text, upper-cased with the current culture's
            // rules; if that throws, the unchanged text is used.
            string viewconsultation = Resx.AppResources.viewmedicine;
            try
            {
                Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(viewconsultation);
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                Title = viewconsultation;
            }
            // The loading work is async void, so the constructor returns before any data arrives
            // and the lists fill in later.
            GetScheduleView();
        }
        #endregion

        #region Get Scheduled View Related Methods
        public void GetScheduleView()
        {
            GetScheduleMedicineDetailsList();
        }
        public async void GetScheduleMedicineDetailsList()
        {
            try
            {
                SchedulemedicinedataList = await MedScheduleinfoDBServices.GetSchedulemedicinedataListbydatetime(Datetime);
                // Sorts by status time, then keeps the first row of each MyRxRegularId group. For
                // example, rows for ids 5, 7 and 5 become one row for 5 and one for 7, each the
                // earliest for its id. GroupBy keeps the order of first appearance, so the list
                // stays ordered by those earliest times.
                SchedulemedicinedataList = SchedulemedicinedataList.OrderBy(x => x.MedicineStatusDateTime).GroupBy(test => test.MyRxRegularId)
                                                      .Select(grp => grp.First()).ToList();
                if (SchedulemedicinedataList.Count > 0)
                {
                    lv_faimediList.IsVisible = true;
                    for (int i = 0; i < SchedulemedicinedataList.Count; i++)
                    {
                        // A null or empty image name gets a per-platform placeholder path. On any
                        // platform other than the four named, LocalFilePath is left as it was.
                        if (SchedulemedicinedataList[i].MedicineImagename == "" || SchedulemedicinedataList[i].MedicineImagename == null)
                        {
                            if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
                            {
                                string imgeImage = "medicine_image.png";
                                SchedulemedicinedataList[i].LocalFilePath = imgeImage;
                            }
                            if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")

                            {
                                string imgeImage = "Assets/medicine_image.png";
                                SchedulemedicinedataList[i].LocalFilePath = imgeImage;
                            }
                        }
                        // The timings text uses every row for this id that shares the kept row's
                        // schedule date, ordered by time and joined with commas. Two rows whose
                        // TimeFormat values are A and B give "A,B".
                        ScheduleMedicinelist = await MedScheduleinfoDBServices.GetSchedulemedicinetimingsList(SchedulemedicinedataList[i].MyRxRegularId);
                        string Timing = "";
                        ScheduleMedicineTiminglist = ScheduleMedicinelist.Where(y => y.MedicineScheduleDate == SchedulemedicinedataList[i].MedicineScheduleDate).ToList();
                        ScheduleMedicineTiminglist = ScheduleMedicineTiminglist.OrderBy(x => x.MedicineScheduleTime).ToList();
                        for (int j = 0; j < ScheduleMedicineTiminglist.Count; j++)
                        {
                            if (Timing == "")
                            {
                                Timing = ScheduleMedicineTiminglist[j].TimeFormat;
                            }
                            else
                            {
                                Timing = Timing + "," + ScheduleMedicineTiminglist[j].TimeFormat;
                            }
                        }
                        SchedulemedicinedataList[i].Timings = Timing;
                    }
                    lv_faimediList.ItemsSource = SchedulemedicinedataList;
                    int RxRegID = 0;

                    // Selection rule: select the row matching the requested RxRegularId if it is
                    // in the list. Otherwise select the first row, but only when its id is
                    // positive; if neither applies, RxRegID stays 0. With no requested id, the
                    // first row is always chosen.
                    if (RxRegularId > 0)
                    {
                        var recordExist = SchedulemedicinedataList.Where(x => x.MyRxRegularId == RxRegularId).ToList();
                        if (recordExist.Count > 0)
                        {
                            RxRegID = recordExist[0].MyRxRegularId;
                            lv_faimediList.SelectedItem = recordExist?.FirstOrDefault();
                        }
                        else
                        {
                            if (SchedulemedicinedataList[0].MyRxRegularId > 0)
                            {
                                RxRegID = SchedulemedicinedataList[0].MyRxRegularId;
                                lv_faimediList.SelectedItem = SchedulemedicinedataList?.FirstOrDefault();
                            }
                        }
                    }
                    else
                    {
                        RxRegID = SchedulemedicinedataList[0].MyRxRegularId;
                        lv_faimediList.SelectedItem = SchedulemedicinedataList?.FirstOrDefault();
                    }
                    // The details are bound directly because the selection above was made before
                    // the handler was attached, so it raised no handled event. Removing the
                    // handler before adding it keeps one subscription if this method runs again.
                    BindFAIMedRegDetails(RxRegID);
                    lv_faimediList.ItemSelected -= medlist_ItemSelected;
                    lv_faimediList.ItemSelected += medlist_ItemSelected;
                }
                else
                {
                    // With no schedules, the list is still shown but given an empty source, which
                    // clears any earlier rows.
                    lv_faimediList.IsVisible = true;
                    SchedulemedicinedataList = new List<medicineschedule>();
                    lv_faimediList.ItemsSource = SchedulemedicinedataList;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }
        /// <summary>
        /// Only selections with a positive MyRxRegularId rebind the details panel.
        /// </summary>
        private void medlist_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            medicineschedule lclschedulier = e.SelectedItem as medicineschedule;
            int myscheduleid = lclschedulier.MyRxRegularId;
            if (lclschedulier.MyRxRegularId > 0)
            {
                BindFAIMedRegDetails(lclschedulier.MyRxRegularId);
            }
        }

        public async void BindFAIMedRegDetails(int id)
        {
            // The labels use the first row of all the rows for this id, without filtering by date.
            SchedulemedicineListbyID = await MedScheduleinfoDBServices.GetSchedulemedicinetimingsList(id);
            if (SchedulemedicineListbyID.Count > 0)
            {
                lbl_faimeditype.Text = SchedulemedicineListbyID[0].RxTypeSymbol;
                lbl_faimediName.Text = SchedulemedicineListbyID[0].MedicineName;
                // The value and unit are concatenated with no separator, so 500 and "mg" display
                // as "500mg".
                lbl_faimedipower.Text = SchedulemedicineListbyID[0].PowerValue + SchedulemedicineListbyID[0].PowerUOMName;
                lbl_faimedidosage.Text = SchedulemedicineListbyID[0].Dosage + SchedulemedicineListbyID[0].DosageUOMname;
                lbl_faimedistdate.Text = SchedulemedicineListbyID[0].DateFormat;
                // Only an empty image name selects the placeholder and disables the image; any
                // other value takes the else branch and uses LocalFilePath.
                if (SchedulemedicineListbyID[0].MedicineImagename == "")
                {
                    string imageclinic = "";
                    if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
                    {
                        imageclinic = "medicine_image.png";
                    }
                    if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")
                    {
                        imageclinic = "Assets/medicine_image.png";
                    }
                    imv_faimedicineimage.Source = imageclinic;
                    imv_faimedicineimage.IsEnabled = false;
                }
                else
                {
                     imv_faimedicineimage.IsEnabled = true;
                    imv_faimedicineimage.Source = SchedulemedicineListbyID[0].LocalFilePath;

                    var tapimagegesture = new TapGestureRecognizer();
                    tapimagegesture.Tapped += (s, e) =>
                    {
                        string pagename = "ScheMedView";
                        string imagename = SchedulemedicineListbyID[0].MedicineImagename;
                        // The id passed to the viewer is built by putting a leading 1 before the
                        // regular id's digits, so id 42 becomes 142.
                        int medicineid = int.Parse("1" + SchedulemedicineListbyID[0].MyRxRegularId);
                        Navigation.PushModalAsync(new NavigationPage(new LargeImageView(imagename, medicineid, pagename)), false);
                    };
                    // Existing recognizers are cleared before adding the new one, so re-binding
                    // does not stack handlers and a tap opens one viewer.
                    imv_faimedicineimage.GestureRecognizers.Clear();
                    imv_faimedicineimage.GestureRecognizers.Add(tapimagegesture);
                }
                // Timings load after the labels are set, using the same id.
                GetMedicineTimingsByID(id);
            }
        }
        public async void GetMedicineTimingsByID(int id)
        {
            try
            {
                Medicinelist = await MedScheduleinfoDBServices.GetSchedulemedicinetimingsList(id);
                // Keeps only rows whose DateFormat string equals the page's Datetime string
                // exactly, then orders them by schedule time.
                MedicineTimings = Medicinelist.Where(y => y.DateFormat == Datetime).ToList();
                MedicineTimings = MedicineTimings.OrderBy(x => x.MedicineScheduleTime).ToList();
                if (MedicineTimings.Count > 0)
                {
                    lv_faimeditimings.IsVisible = true;
                    // The height allows 80 units per row (70 plus 10), so 3 timings request 240.
                    lv_faimeditimings.HeightRequest = ((MedicineTimings.Count * 70) + (MedicineTimings.Count * 10));
                    lv_faimeditimings.ItemsSource = MedicineTimings;

                    lv_faimeditimings.ItemSelected -= FAITiming_Selected;
                    lv_faimeditimings.ItemSelected += FAITiming_Selected;
                }
                else
                {
                    // An empty result still shows the list with an empty source, which replaces
                    // the previous medicine's timings.
                    lv_faimeditimings.IsVisible = true;
                    MedicineTimings = new List<medicineschedule>();
                    lv_faimeditimings.ItemsSource = MedicineTimings;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }
        private void FAITiming_Selected(object sender, SelectedItemChangedEventArgs e)
        {
            var selectedIrqy = e.SelectedItem;
            // Selection is cleared at once, so timing rows act as non-selectable. Setting it to
            // null raises ItemSelected again with a null item, and this check ignores that event.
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
        #endregion
        #region Go to Back Page Related Methods
        private void GoToPage()
        {
            // Toolbar items are cleared before the modal is popped. The pop is not awaited.
            ToolbarItems.Clear();
            Navigation.PopModalAsync();
        }
        #endregion

        #region Mobile button back navigation related method
        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, and the modal pop runs on the main
            // thread through the same GoToPage path as the toolbar item.
            Device.BeginInvokeOnMainThread(() =>
            {
                GoToPage();
            });
            return true;
        }
        #endregion
    }
}
