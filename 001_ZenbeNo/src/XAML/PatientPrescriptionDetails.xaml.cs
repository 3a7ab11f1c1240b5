/*
 * Code-behind constructor for a Xamarin.Forms page that shows, adds or edits prescription details.
 * It stores the ids and the navigation name, then wires tap and click handlers for adding photos,
 * picking a date, cancelling and closing. The navigation name then picks one load path: edit, add,
 * FAI details, thread details, or a default detail view. The static fields are shared by every
 * instance of the page.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;
using ZenbeNo.Models;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using ZenbeNo.Services.DataBase.Tables;
using Xamarin.Forms;

namespace ZenbeNo.XAML
{
    //The constructor and the fields of PatientPrescriptionDetails, which no other part holds.
    public partial class PatientPrescriptionDetails : ContentPage
    {
        /// <summary>
        /// Static, so the value persists across page instances. Only the edit branch ("Edit") and
        /// the add branch ("") set it; the FAI, thread and default branches keep whatever an
        /// earlier page left.
        /// </summary>
        public static string IsNavigation = "";
        public static DoctorDetailsModel hospitalListApi = new DoctorDetailsModel();
        public static JArray JArrUploadPrescriptionPhotoList = new JArray();

        public int UserID, PrescriptionID, ThreadID, PostID;
        public string NavigationName = "";
        public int SelectedHospitalNameID = 0;
        public string SelectedHospitalName = "";
        byte[] ProfileBytes;
        WebAPICommonResponse Response = new WebAPICommonResponse();
        PatientHealthDetailModel PrescriptionPhotosApi = new PatientHealthDetailModel();
        List<doctorhospitallist> HospitallistFromDB = new List<doctorhospitallist>();
        List<MasterDataModel> HospitalNamesList = new List<MasterDataModel>();
        List<doctorprofiledetails> ProfileDetails = new List<doctorprofiledetails>();
        List<AddImages> ObjAddImages = new List<AddImages>();
        ObservableCollection<AddImages> AddPhotos = new ObservableCollection<AddImages>();
        ObservableCollection<patientprescriptionimages> Images = new ObservableCollection<patientprescriptionimages>();
        List<patientprescriptionimages> PrescriptionsPhotos = new List<patientprescriptionimages>();
        List<patientprescriptionlist> PrescriptionsListByID = new List<patientprescriptionlist>();
        List<pafaiprescriptiondetails> FAIPresListById = new List<pafaiprescriptiondetails>();
        List<pafaiprescriptiondetails> FAIPrescListDB = new List<pafaiprescriptiondetails>();
        List<threadprescriptionslist> ThreadPresListById = new List<threadprescriptionslist>();
        List<threadprescriptionslist> ThreadPrescListDB = new List<threadprescriptionslist>();

        /// <summary>
        /// The id becomes PrescriptionID and goes to the edit and default loaders, userid goes to
        /// GetFAIPrescFromDB, and name selects the branch below.
        /// </summary>
        public PatientPrescriptionDetails(int id, int userid, string name)
        {
            InitializeComponent();
            // Makes the page its own binding source, so XAML bindings resolve against its public
            // members.
            BindingContext = this;
            PrescriptionID = id;
            UserID = userid;
            NavigationName = name;

            var tapAddPhoto = new TapGestureRecognizer();
            tapAddPhoto.Tapped += (s, e) =>
            {
                AddPhotoscamgal();
            };
            imv_addprescrphoto.GestureRecognizers.Add(tapAddPhoto);

            var tapDate = new TapGestureRecognizer();
            tapDate.Tapped += (s, e) =>
            {
                OnCreateDialog();
            };
            cent_addprescrdate.GestureRecognizers.Add(tapDate);
            // Copies the picked date into the entry as two-digit day, two-digit month and
            // four-digit year joined by dashes.
            dp_addprescrdate.DateSelected += (s, e) =>
            {
                cent_addprescrdate.Text = dp_addprescrdate.Date.ToString("dd-MM-yyyy");
            };

            var tapCancel = new TapGestureRecognizer();
            tapCancel.Tapped += (s, e) =>
            {
                GotoDashboard();
            };
            lbl_cancel.GestureRecognizers.Add(tapCancel);
            btn_close.Clicked += (s, e) =>
            {
                GoToClose();
            };
            btn_thclose.Clicked += (s, e) =>
            {
                GotoViewClose();
            };

            // Matching is exact and case-sensitive, so any name not listed, including null or
            // empty, falls through to BindPrescriptionDetails(id).
            if (NavigationName == "EditPrescription")
            {
                IsNavigation = "Edit";
                // ImagesBinding runs only on the edit and add paths, and always before their
                // detail loaders.
                ImagesBinding();
                BindPrescrDetails(id);
            }
            else if (NavigationName == "AddPrescription" || NavigationName == "ScheduleAddPres" || NavigationName == "FAIAddPres")
            {
                IsNavigation = "";
                ImagesBinding();
                AddPrescriptionDetails();
            }
            else if (NavigationName == "FAIPrescDetails")
            {
                GetFAIPrescFromDB(userid);
            }
            else if (NavigationName == "ThreadPrescDetails")
            {
                // This is the only loader called without an argument, so it relies on no
                // constructor parameter.
                GetThreadPrescFromDB();
            }
            else
            {
                BindPrescriptionDetails(id);
            }
        }
    }
}
