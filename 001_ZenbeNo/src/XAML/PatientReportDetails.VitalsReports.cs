/*
 * Shows a patient's report details, keeping its loading and image-editing state in static fields
 * so it outlives any single page instance. On appearing, it loads the report for ReportID once,
 * guarded by IsRepcon, and passes any pending report JSON left in PatientVitalsPage.AddReports to
 * run. run fetches reports on the main thread under the shared isrepcts token, then fills
 * lv_reporList or opens a network failure page. The hardware back button resets all of this static
 * state, cancels isrepcts and replaces the main page with a new DashBoard.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using ZenbeNo.Utils;
using ZenbeNo.CustomRenders;

using Plugin.Media;
using Plugin.Media.Abstractions;
using System.Threading;
using Plugin.Connectivity;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientReportDetails : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Report that OnAppearing loads; OnBackButtonPressed resets it to 0.
        /// </summary>
        public static int ReportID;
        public static bool ReportImageUpdate;
        public static bool ReportEditImageUpdate;
        public static bool ReportEditAddImageUpdate;
        public static string QuesImage = "";
        public static bool TimeOutStop;
        public static string IsNavigation = "";

        public static bool IsWebAccess;
        /// <summary>
        /// These three image lists persist across page instances and are cleared together when the
        /// user goes back to the dashboard.
        /// </summary>
        public static List<ImageList> imglist = new List<ImageList>();
        public static List<ImageList> editimglist = new List<ImageList>();
        public static List<ImageList> editaddimglist = new List<ImageList>();
        public static bool IsImageLoading;

        public static string NetworkErrorPage;
        public static bool IsReportLoading;
        /// <summary>
        /// Passed to CommonData.LoadingShow and checked in run after the fetch; OnBackButtonPressed
        /// cancels it, so a fetch that finishes after the user has left does not touch the list.
        /// </summary>
        public static CancellationTokenSource isrepcts = new CancellationTokenSource();
        /// <summary>
        /// True once LoadData has run, so later appearances of the page (for example after a modal
        /// closes) skip reloading; cleared on back.
        /// </summary>
        public static bool IsRepcon;
        public PatientReportDetails()
        {
            InitializeComponent(); 
        }

        private DataTemplate AddImageTemplate
        {
            get { return CreateImageTemplate("ImagePath", OnAddImageClick); }
        }

        private DataTemplate EditImageTemplate
        {
            get { return CreateImageTemplate("LocalFilePath", OnEditImageClick); }
        }

        private DataTemplate EditAddImageTemplate
        {
            get { return CreateImageTemplate("ImagePath", OnEditAddImageClick); }
        }

        private DataTemplate ViewImageTemplate
        {
            get { return CreateImageTemplate("LocalFilePath", OnViewImageClick); }
        }

        /// <summary>
        /// Each cell shows an Image bound to the given property path and calls imageTapped when
        /// tapped. The image fills the full width of its AbsoluteLayout, because width 1 is
        /// proportional under WidthProportional, and has a fixed height of 60, because height is
        /// not among the flags.
        /// </summary>
        private DataTemplate CreateImageTemplate(string imagePath, EventHandler imageTapped)
        {
            return new DataTemplate(() =>
            {
                Image img = new Image { Aspect = Aspect.Fill };
                img.SetBinding(Image.SourceProperty, imagePath);
                AbsoluteLayout.SetLayoutBounds(img, new Rectangle(0, 0, 1, 60));
                AbsoluteLayout.SetLayoutFlags(img, AbsoluteLayoutFlags.WidthProportional);
                TapGestureRecognizer tap = new TapGestureRecognizer();
                tap.Tapped += imageTapped;
                img.GestureRecognizers.Add(tap);
                AbsoluteLayout layout = new AbsoluteLayout { HeightRequest = 60 };
                layout.Children.Add(img);
                // The cell content is rotated 90 degrees with a 5-unit right margin; the four
                // template properties above differ only in binding path (ImagePath or
                // LocalFilePath) and tap handler.
                return new ViewCell
                {
                    View = new ContentView
                    {
                        Rotation = 90,
                        BackgroundColor = Color.Transparent,
                        Margin = new Thickness(0, 0, 5, 0),
                        Content = layout
                    }
                };
            });
        }

        protected override void OnAppearing()
        {
            if (!IsRepcon)
            {
                LoadData(ReportID);
                IsRepcon = true;
            }
            IsUpdatable = true;
            // AddReports and Immunizations are cleared only after run starts, so the same JSON is
            // not processed again on the next appearance; if an exception is swallowed here, both
            // stay set.
            if (!string.IsNullOrEmpty(PatientVitalsPage.AddReports))
            {
                try
                {
                    lv_addreports.IsVisible = true;
                    run(PatientVitalsPage.AddReports);
                    PatientVitalsPage.AddReports = "";
                    PatientVitalsPage.Immunizations = "";
                }
                catch
                {

                }
            }
            if (IsReportLoading)
            {
                run("");
            }

            base.OnAppearing();
        }
        private async void run(string vl)
        {
            try
            {
                // Null or empty input returns without showing the loader or changing
                // IsReportLoading.
                if (!string.IsNullOrEmpty(vl))
                {
                    var selval = JsonArray.Parse(vl);
                    if (selval != null)
                    {
                        IsReportLoading = true;
                        ReportListView ListView = new ReportListView();
                        int index = 0;
                        // Task.Run only queues the work back onto the main thread through
                        // BeginInvokeOnMainThread, so this await ends before GetPatientReports
                        // completes, and the fetch and UI updates run on the UI thread.
                        await Task.Run(() =>
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                try
                                {
                                TimeOutStop = false;
                                CommonData.LoadingShow(this, isrepcts);
                                bool IsSendEmail = await GetPatientReports(selval);
                                // If back was pressed during the fetch, isrepcts is cancelled and
                                // the result is dropped without updating the list.
                                if (!isrepcts.Token.IsCancellationRequested)
                                {
                                    if (IsSendEmail)
                                    {
                                        lv_reporList.BeginRefresh();
                                        // Load fills ReportDetails and returns an index through
                                        // ref, which becomes ReportListView.ItemCurIndex; setting
                                        // ItemsSource to null first forces the list to rebind even
                                        // when ReportDetails is the same instance.
                                        ListView.Load(ReportDetails, ref index);
                                        lv_reporList.ItemsSource = null;
                                        lv_reporList.ItemsSource = ReportDetails;
                                        lv_reporList.EndRefresh();
                                        ReportListView.ItemCurIndex = index;
                                        IsReportLoading = false;
                                        CommonData.LoadingHide(this);
                                    }
                                    else
                                    {
                                        IsReportLoading = false;
                                        CommonData.LoadingHide(this);
                                        // Tells NetworkFailPage which page the failure came from.
                                        NetworkErrorPage = "PatientReports";
                                        App.Current.MainPage.Navigation.PushModalAsync(new NetworkFailPage());
                                    }
                                }
                                }
                                catch
                                {
                                    // Any exception during the fetch clears the loading flag and
                                    // hides the loader.
                                    IsReportLoading = false;
                                    CommonData.LoadingHide(this);
                                }
                            });
                        });
                    }
                }
            }
            catch
            {
                CommonData.LoadingHide(this);
            }
        }
        private void VitalsPicker(string Page, List<string> nameList)
        {
            // Only the "PatientReportDetails" page fills the pickers; both are cleared and then
            // receive the same non-empty names in order, so ["A", "", "B"] gives A and B in each.
            if (Page.Equals("PatientReportDetails"))
            {
                cpic_addreptypename.Items.Clear();
                cpic_adddiagon.Items.Clear();
                foreach (string itname in nameList)
                {
                    if (!string.IsNullOrEmpty(itname))
                    {
                        cpic_addreptypename.Items.Add(itname);
                        cpic_adddiagon.Items.Add(itname);
                    }
                }
            }
        }
        protected override bool OnBackButtonPressed()
        {
            try
            {
                // Back is handled only when IsNavigation matches DashBoard.mdilnav; otherwise
                // nothing happens, and a null IsNavigation throws into the empty catch.
                if (IsNavigation.Equals(DashBoard.mdilnav))
                {
                    ReportID = 0;
                    IsRepcon = false;
                    IsWebAccess = false;
                    IsReportLoading = false;
                    QuesImage = "";
                    ReportImageUpdate = false;
                    ReportEditImageUpdate = false;
                    ReportEditAddImageUpdate = false;
                    imglist.Clear();
                    editimglist.Clear();
                    editaddimglist.Clear();
                    TimeOutStop = true;
                    isrepcts.Cancel();
                    IsNavigation = "";
                    DashBoard.mdilnav = "";
                    MlDashBoard.medic_check = 0;
                    // OnBackbtnclicked is async void and not awaited, so MainPage is replaced
                    // right after the pop starts.
                    OnBackbtnclicked(null, null);
                    App.Current.MainPage = new DashBoard();
                }
            }
            catch
            {

            }
            // Always returns true, so the platform's default back navigation never runs.
            return true;
        }
        private async void OnBackbtnclicked(object sender, EventArgs e)
        {
            try
            {
                // Pops the page just below the top of PatientReport.myPagesList; with fewer than
                // two entries the index is out of range, and the catch pops from
                // MlDashBoard.myPagesList instead.
                await PatientReport.myPagesList[PatientReport.myPagesList.Count - 2].Navigation.PopModalAsync();
            }
            catch
            {
                await MlDashBoard.myPagesList[MlDashBoard.myPagesList.Count - 2].Navigation.PopModalAsync();
            }
        }
        public List<String> CustValue = new List<String>();
        /// <summary>
        /// Set to true each time the page appears.
        /// </summary>
        public bool IsUpdatable;
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
