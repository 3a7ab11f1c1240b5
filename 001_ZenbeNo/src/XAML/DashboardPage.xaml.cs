/*
 * Builds the patient dashboard page and holds the state its tabs share: API response models,
 * local-table lists for each section (reports, prescriptions, medicines, FAI, threads), and JSON
 * arrays plus path lists used when composing thread posts. The constructor must run
 * InitializeComponent first, then binds the page to itself, stores the user ID and navigation
 * name, chooses a phone or large-screen tab layout with matching stack orientation, and then fills
 * labels, images and patient data before attaching tap handlers. The pull-to-refresh properties
 * start RefreshView in the background when IsRefreshing turns true. Both grid methods rebuild the
 * tab strip as thirteen columns in a fixed order, seven tab columns separated by six separator
 * columns.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services;
using ZenbeNo.Services.DataBase;
using ZenbeNo.Services.DataBase.MasterTables;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Utils;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using Plugin.CrossPlacePicker;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardPage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Cached rows from local tables and API responses that the tab loaders fill and the list
        /// views bind to. They start empty, not null, so code can read Count before the first load.
        /// </summary>
        List<patientslist> PatientsListDB = new List<patientslist>();
        List<patientslist> PatientsListByUser = new List<patientslist>();
        List<patientprofiledetails> PatientProfile = new List<patientprofiledetails>();
        List<doctorlogindetails> LoginDetails = new List<doctorlogindetails>();
        WebAPICommonResponse Response = new WebAPICommonResponse();
        PatientDetailsModel PatientDetailsApi = new PatientDetailsModel();

        #region PatientHealthDetailsApi and Objects
        //API
        PatientHealthDetailModel PatientBMIDetailsApi = new PatientHealthDetailModel();
        PatientHealthDetailModel PatientBPDetailsApi = new PatientHealthDetailModel();
        PatientHealthDetailModel PatientCholesterolDetailsApi = new PatientHealthDetailModel();
        PatientHealthDetailModel PatientDiabeticDetailsApi = new PatientHealthDetailModel();
        PatientHealthDetailModel PatientPrescriptionDetailsApi = new PatientHealthDetailModel();
        PatientHealthDetailModel PatientReportDetailsApi = new PatientHealthDetailModel();
        PatientHealthDetailModel PatientMedicinesDetailsApi = new PatientHealthDetailModel();
        PatientHealthDetailModel PatientDiscussionDetailsApi = new PatientHealthDetailModel();
        PatientHealthDetailModel PatientAllergiesDetailsApi = new PatientHealthDetailModel();
        PatientHealthDetailModel PatientHabitsDetailsApi = new PatientHealthDetailModel();

        //Database
        List<patienthealthdetails> UserBMIDetails = new List<patienthealthdetails>();
        List<userbpdetails> UserBPDetails = new List<userbpdetails>();
        List<usercholesteroldetails> UserCholesterolDetails = new List<usercholesteroldetails>();
        List<userdiabeticdetails> UserDiabeticDetails = new List<userdiabeticdetails>();
        List<userallergiesdetails> UserAllergiesDetails = new List<userallergiesdetails>();
        List<userhabitsdetails> UserHabitsDetails = new List<userhabitsdetails>();
        List<patientprescriptionlist> UserPrescriptionDetails = new List<patientprescriptionlist>();
        List<patientreportslist> UserReportsDetails = new List<patientreportslist>();
        List<patientmedicineslist> UserMedicineDetails = new List<patientmedicineslist>();
        List<patientmedicinetimings> UserMedicineTimings = new List<patientmedicinetimings>();

        List<patientfinindetails> UserFAIDetails = new List<patientfinindetails>();
        List<patientfinindetails> ActiveFAIDetails = new List<patientfinindetails>();
        List<patientfinindetails> InActiveFAIDetails = new List<patientfinindetails>();
        List<patientfinindetails> FAIListByID = new List<patientfinindetails>();
        /// <summary>
        /// Public, so code outside the page can read the FAI report, prescription and medicine rows
        /// once they are loaded.
        /// </summary>
        public List<pafaireportdetails> FAIReportDetails = new List<pafaireportdetails>();
        public List<pafaiprescriptiondetails> FAIPrescDetails = new List<pafaiprescriptiondetails>();
        public List<pafaimedicinedetails> FAIMedicineDetails = new List<pafaimedicinedetails>();
        #endregion

        bool isPullToRefreshEnabled;
        /// <summary>
        /// The equality check means OnPropertyChanged fires only on a real change, so setting the
        /// same value again does not trigger binding updates.
        /// </summary>
        public bool IsPullToRefreshEnabled
        {
            get { return isPullToRefreshEnabled; }
            set
            {
                if (isPullToRefreshEnabled != value)
                {
                    isPullToRefreshEnabled = value;
                    OnPropertyChanged("IsPullToRefreshEnabled");
                }
            }
        }

        bool isRefreshing;
        /// <summary>
        /// Turning this true starts RefreshView on a thread-pool task that nothing awaits, so the
        /// setter returns at once and RefreshView runs off the UI thread. Because of the equality
        /// guard, a second true does nothing until the value has been set back to false, so only
        /// one refresh starts per false-to-true change.
        /// </summary>
        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set
            {
                if (isRefreshing != value)
                {
                    isRefreshing = value;
                    OnPropertyChanged("IsRefreshing");

                    if (isRefreshing)
                    {
                        //Task open when we refresh the page
                        Task.Run(() => RefreshView());
                    }
                }
            }
        }

        ICommand refreshCommand;
        /// <summary>
        /// Plain storage with no change notification, so a binding that has already read this
        /// property will not see a later assignment.
        /// </summary>
        public ICommand RefreshCommand
        {
            get
            {
                return refreshCommand;
            }
            set
            {
                refreshCommand = value;
            }
        }

        #region ..Report..
        List<patientreportslist> LatestReportsDetails = new List<patientreportslist>();
        List<patientreportslist> PastReportsDetails = new List<patientreportslist>();
        List<patientreportslist> ReportListByID = new List<patientreportslist>();
        /// <summary>
        /// Public photo rows of the selected report. ReImages holds the collection the UI binds for
        /// report images.
        /// </summary>
        public List<patientreportphotos> ReportPhotos = new List<patientreportphotos>();
        PatientHealthDetailModel ReportPhotosApi = new PatientHealthDetailModel();
        /// <summary>
        /// ImagesBinding may replace this instance with ApiConstants.ReportImages, after which both
        /// names refer to the same collection.
        /// </summary>
        ObservableCollection<patientreportphotos> ReImages = new ObservableCollection<patientreportphotos>();
        #endregion

        #region ..Prescriptions..
        List<patientprescriptionlist> ActivePrescriptions = new List<patientprescriptionlist>();
        List<patientprescriptionlist> InActivePrescriptions = new List<patientprescriptionlist>();
        List<patientprescriptionlist> PrescriptionsListByID = new List<patientprescriptionlist>();
        public List<patientprescriptionimages> PrescriptionsPhotos = new List<patientprescriptionimages>();
        PatientHealthDetailModel PrescriptionPhotosApi = new PatientHealthDetailModel();
        ObservableCollection<patientprescriptionimages> PrescImages = new ObservableCollection<patientprescriptionimages>();
        #endregion

        #region ..Medicines..
        List<patientmedicineslist> MedicineDetails = new List<patientmedicineslist>();
        List<patientmedicineslist> MedicineDetailsByID = new List<patientmedicineslist>();
        List<patientmedicinetimings> MedicineTimings = new List<patientmedicinetimings>();
        List<patientmedicinetimings> MedicineTimingsByID = new List<patientmedicinetimings>();
        PatientHealthDetailModel MedicinesApi = new PatientHealthDetailModel();

        List<patientoldmedicineslist> OldMedicineDetails = new List<patientoldmedicineslist>();
        List<patientoldmedicineslist> OldMedicineDetailsByID = new List<patientoldmedicineslist>();
        #endregion

        #region ..MasterData..
        AllMasterDataModel MasterDetailsApi = new AllMasterDataModel();
        List<medifrequencymasters> FrequencyMasterDb = new List<medifrequencymasters>();
        #endregion

        #region ..Threads..
        /// <summary>
        /// Thread rows split into all, by-ID, active and inactive lists. DoctorThreadList holds
        /// rows of the separate threadslist table that UpdateDoctorReadstatus writes to.
        /// </summary>
        public List<patientthreadslist> ThreadList = new List<patientthreadslist>();
        public List<patientthreadslist> ThreadDetailsBYID = new List<patientthreadslist>();
        public List<patientthreadslist> ActiveThreadList = new List<patientthreadslist>();
        public List<patientthreadslist> InActiveThreadList = new List<patientthreadslist>();
        public List<threadslist> DoctorThreadList = new List<threadslist>();
        ThreadDetailsModel ThreadDetails = new ThreadDetailsModel();

        public List<patientthreadaudiopostlist> ThreadAudioDetailsDB = new List<patientthreadaudiopostlist>();
        public List<patientthreadphotopostlist> ThreadPhotoDetaisDB = new List<patientthreadphotopostlist>();
        public List<patientthreadprescriptionslist> ThreadPrescriDetailsDB = new List<patientthreadprescriptionslist>();
        public List<patientthreadreportlist> ThreadReportDetailsDB = new List<patientthreadreportlist>();
        public List<patientthreadtextpostlist> ThreadTextDetailsDB = new List<patientthreadtextpostlist>();
        public List<patientthreadvideopostlist> ThreadVideoDetailsDB = new List<patientthreadvideopostlist>();

        public List<patientthreaddetails> ThreadDetailsDB = new List<patientthreaddetails>();
        public List<patientthreadphotopostlist> ThreadPhotoBYID = new List<patientthreadphotopostlist>();
        public ObservableCollection<patientthreaddetails> PostDetails = new ObservableCollection<patientthreaddetails>();
        /// <summary>
        /// Set from the constructor's name argument. Starts as "" so it is never null before
        /// construction finishes.
        /// </summary>
        public string NavigationName = "";
        public string Ttitlename = "";

        JArray JArrTextList = new JArray();
        JArray JArrAudioList = new JArray();
        JArray JArrVideoList = new JArray();
        JArray JArrPhotoList = new JArray();
        JArray JArrReportsList = new JArray();
        JArray JArrPrescriptionList = new JArray();
        JObject JObjReplyPostThread = new JObject();
        List<string> PhotoPathList = new List<string>();
        List<string> AudioPathList = new List<string>();
        List<string> VideoPathList = new List<string>();
        List<int> ReportsList = new List<int>();
        List<int> PrescriptionsList = new List<int>();
        #endregion


        /// <summary>
        /// InitializeComponent has to come first because it creates the named XAML elements used
        /// below. Setting BindingContext to the page lets the XAML bind directly to page properties
        /// such as IsRefreshing and RefreshCommand.
        /// </summary>
        public DashboardPage(int id, string name)
        {
            InitializeComponent();
            BindingContext = this;
            UserID = id;
            NavigationName = name;

            //Adding images bynding in List
            ReImages = new ObservableCollection<patientreportphotos>();

            //Adding images bynding in PrescList
            PrescImages = new ObservableCollection<patientprescriptionimages>();

            //check screen size we print
            if (Device.Idiom == TargetIdiom.Phone)
            {
                //Grids Row And Column Defnitions according to screen size that we print
                PhoneGrid();

                // Phones stack the BMI/BP, diabetic/cholesterol and habits/allergies panels
                // vertically. Larger screens place them side by side.
                st_bmibplay.Orientation = StackOrientation.Vertical;
                st_diachollay.Orientation = StackOrientation.Vertical;
                st_haballelay.Orientation = StackOrientation.Vertical;
            }
            else
            {
                //Grids Row And Column Defnitions according to screen size that we print
                LargeScreenGrid();

                st_bmibplay.Orientation = StackOrientation.Horizontal;
                st_diachollay.Orientation = StackOrientation.Horizontal;
                st_haballelay.Orientation = StackOrientation.Horizontal;
            }

            // The loading label text is set before GotoExpandGrid and the data loaders run, so it
            // is ready when loading starts.
            lbl_loatext.Text = AppResources.fetchdata;
            GotoExpandGrid();

            // ImagesBinding runs before the data loads so report images already held in
            // ApiConstants appear at once.
            ImagesBinding();
            InitializeLabels();
            GetPatientLDB();

            TapGestureRecognizer tap2 = new TapGestureRecognizer();
            // The lambda reads UserID when the tap happens, so it opens the profile image for the
            // current UserID, not the value at construction.
            tap2.Tapped += (s, e) => {
                ProfileImageView(UserID);
            };
            imv_patientphoto.GestureRecognizers.Add(tap2);

            TapGestureRecognizer tap3 = new TapGestureRecognizer();
            // The four IDs are checked independently rather than as else-if. If several are above
            // 0, each matching image method runs in the order regular, SOS, old regular, old SOS.
            // If all are 0, the tap does nothing.
            tap3.Tapped += (s, e) => {
                if (MedicineRxID > 0)
                {
                    MedicineRegImage(MedicineRxID);
                }
                if (MedicineSosID > 0)
                {
                    MedicineSOSImage(MedicineSosID);
                }
                if (OldMedicineRxID > 0)
                {
                    OldMedicineRegImage(OldMedicineRxID);
                }
                if (OldMedicineSosID > 0)
                {
                    OldMedicineSOSImage(OldMedicineSosID);
                }
            };
            imv_medicineimage.GestureRecognizers.Add(tap3);
        }

        /// <summary>
        /// Replaces ReImages only when the shared collection has items. Otherwise the empty
        /// collection created in the constructor stays bound.
        /// </summary>
        public void ImagesBinding()
        {
            //Get Image Binding
            if (ApiConstants.ReportImages.Count > 0)
            {
                ReImages = ApiConstants.ReportImages;
            }
        }

        #region ..Grid Assign Rows According to LargeScreen..
        /// <summary>
        /// Each tab column gets one star of width, so the seven tabs share the space left after the
        /// Auto separators equally. For example, 700 units of free width gives each tab 100.
        /// </summary>
        public void LargeScreenGrid()
        {
            //Remove all Column
            gri_tabs.ColumnDefinitions.Clear();

            // A fresh ColumnDefinition is assigned to each named field, so these fields refer to
            // the columns added below and not to the ones removed by Clear.
            gri_home = new ColumnDefinition();
            gri_home.Width = new GridLength(1, GridUnitType.Star);

            gri_linehome = new ColumnDefinition();
            gri_linehome.Width = GridLength.Auto;

            gri_findin = new ColumnDefinition();
            gri_findin.Width = new GridLength(1, GridUnitType.Star);

            gri_linefindin = new ColumnDefinition();
            gri_linefindin.Width = GridLength.Auto;

            gri_rep = new ColumnDefinition();
            gri_rep.Width = new GridLength(1, GridUnitType.Star);

            gri_linerep = new ColumnDefinition();
            gri_linerep.Width = GridLength.Auto;

            gri_pres = new ColumnDefinition();
            gri_pres.Width = new GridLength(1, GridUnitType.Star);

            gri_linepres = new ColumnDefinition();
            gri_linepres.Width = GridLength.Auto;

            gri_discussion = new ColumnDefinition();
            gri_discussion.Width = new GridLength(1, GridUnitType.Star);

            gri_linediscussion = new ColumnDefinition();
            gri_linediscussion.Width = GridLength.Auto;

            gri_medicine = new ColumnDefinition();
            gri_medicine.Width = new GridLength(1, GridUnitType.Star);

            gri_linemedicine = new ColumnDefinition();
            gri_linemedicine.Width = GridLength.Auto;

            gri_myheal = new ColumnDefinition();
            gri_myheal.Width = new GridLength(1, GridUnitType.Star);

            // The order of the Add calls sets the column indexes: home 0, separators at odd
            // indexes, findin 2, reports 4, prescriptions 6, discussion 8, medicine 10, health 12.
            // Tab content placed by column index depends on this order.
            gri_tabs.ColumnDefinitions.Add(gri_home);
            gri_tabs.ColumnDefinitions.Add(gri_linehome);

            gri_tabs.ColumnDefinitions.Add(gri_findin);
            gri_tabs.ColumnDefinitions.Add(gri_linefindin);

            gri_tabs.ColumnDefinitions.Add(gri_rep);
            gri_tabs.ColumnDefinitions.Add(gri_linerep);

            gri_tabs.ColumnDefinitions.Add(gri_pres);
            gri_tabs.ColumnDefinitions.Add(gri_linepres);

            gri_tabs.ColumnDefinitions.Add(gri_discussion);
            gri_tabs.ColumnDefinitions.Add(gri_linediscussion);

            gri_tabs.ColumnDefinitions.Add(gri_medicine);
            gri_tabs.ColumnDefinitions.Add(gri_linemedicine);

            gri_tabs.ColumnDefinitions.Add(gri_myheal);
        }
        #endregion

        #region ..Grid Assign Rows According to Phone..
        /// <summary>
        /// Same thirteen columns in the same order as LargeScreenGrid, but every column is
        /// Auto-sized, so each tab is only as wide as its content instead of sharing the width
        /// equally.
        /// </summary>
        public void PhoneGrid()
        {
            //Remove all Column
            gri_tabs.ColumnDefinitions.Clear();

            gri_home = new ColumnDefinition();
            gri_home.Width = GridLength.Auto;

            gri_linehome = new ColumnDefinition();
            gri_linehome.Width = GridLength.Auto;

            gri_findin = new ColumnDefinition();
            gri_findin.Width = GridLength.Auto;

            gri_linefindin = new ColumnDefinition();
            gri_linefindin.Width = GridLength.Auto;

            gri_rep = new ColumnDefinition();
            gri_rep.Width = GridLength.Auto;

            gri_linerep = new ColumnDefinition();
            gri_linerep.Width = GridLength.Auto;

            gri_pres = new ColumnDefinition();
            gri_pres.Width = GridLength.Auto;

            gri_linepres = new ColumnDefinition();
            gri_linepres.Width = GridLength.Auto;

            gri_discussion = new ColumnDefinition();
            gri_discussion.Width = GridLength.Auto;

            gri_linediscussion = new ColumnDefinition();
            gri_linediscussion.Width = GridLength.Auto;

            gri_medicine = new ColumnDefinition();
            gri_medicine.Width = GridLength.Auto;

            gri_linemedicine = new ColumnDefinition();
            gri_linemedicine.Width = GridLength.Auto;

            gri_myheal = new ColumnDefinition();
            gri_myheal.Width = GridLength.Auto;

            // The Add order matches LargeScreenGrid, so column indexes do not change between phone
            // and large-screen layouts.
            gri_tabs.ColumnDefinitions.Add(gri_home);
            gri_tabs.ColumnDefinitions.Add(gri_linehome);

            gri_tabs.ColumnDefinitions.Add(gri_findin);
            gri_tabs.ColumnDefinitions.Add(gri_linefindin);

            gri_tabs.ColumnDefinitions.Add(gri_rep);
            gri_tabs.ColumnDefinitions.Add(gri_linerep);

            gri_tabs.ColumnDefinitions.Add(gri_pres);
            gri_tabs.ColumnDefinitions.Add(gri_linepres);

            gri_tabs.ColumnDefinitions.Add(gri_discussion);
            gri_tabs.ColumnDefinitions.Add(gri_linediscussion);

            gri_tabs.ColumnDefinitions.Add(gri_medicine);
            gri_tabs.ColumnDefinitions.Add(gri_linemedicine);

            gri_tabs.ColumnDefinitions.Add(gri_myheal);
        }
        #endregion
    }
}
