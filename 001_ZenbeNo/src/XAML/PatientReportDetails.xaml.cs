using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using ZenbeNo.Models;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase.MasterTables;
using ZenbeNo.Services.DataBase.Tables;

namespace ZenbeNo.XAML
{
    //The constructor, fields and the helpers of PatientReportDetails that no other part holds.
    public partial class PatientReportDetails : ContentPage
    {
        public static string IsNavigation = "";
        public int ReportID, UserID, ThreadID, PostID;
        public string NavigationName = "";
        bool isBusy;
        int ReportTypeID = 0;
        string ReportTypeName = "";
        int DiagonsticCenterID = 0;
        string DiagonsticCenterName = "";
        byte[] ProfileBytes;
        JArray JArrReportPhotos = new JArray();
        List<doctorprofiledetails> ProfileDetails = new List<doctorprofiledetails>();
        AllMasterDataModel ReportTypeMasterApi = new AllMasterDataModel();
        AllMasterDataModel DiagonsticTypeMasterApi = new AllMasterDataModel();
        List<reporttypetestmasters> ReportTypeListDB = new List<reporttypetestmasters>();
        List<diagnosticcentermasters> DiagonsticTypeListDB = new List<diagnosticcentermasters>();
        List<MasterDataModel> ReportTypeMasters = new List<MasterDataModel>();
        List<MasterDataModel> DiagonsticTypeMasters = new List<MasterDataModel>();
        PatientHealthDetailModel ReportPhotosApi = new PatientHealthDetailModel();
        List<patientreportphotos> ReportPhotos = new List<patientreportphotos>();
        List<patientreportslist> ReportListByID = new List<patientreportslist>();
        List<threadreportlist> ThreadReportsListDB = new List<threadreportlist>();
        List<threadreportlist> ThreadRepListById = new List<threadreportlist>();
        List<pafaireportdetails> FAIReportsListDB = new List<pafaireportdetails>();
        List<pafaireportdetails> FAIRepListById = new List<pafaireportdetails>();
        List<AddReportImages> ObjAddImages = new List<AddReportImages>();
        ObservableCollection<AddReportImages> AddPhotos = new ObservableCollection<AddReportImages>();
        ObservableCollection<patientreportphotos> Images = new ObservableCollection<patientreportphotos>();

        public ObservableCollection<AddReportImages> AddReportsPhotos
        {
            get
            {
                return AddPhotos;
            }
            set
            {
                AddPhotos = value;
                OnPropertyChanged(nameof(AddReportsPhotos));
            }
        }

        public ObservableCollection<patientreportphotos> ReportImages
        {
            get
            {
                return Images;
            }
            set
            {
                Images = value;
                OnPropertyChanged(nameof(ReportImages));
            }
        }

        private sealed partial class ReportItemTemplate
        {
            internal object[] parentValues;
        }

        public PatientReportDetails(int id, int userid, string name)
        {
            InitializeComponent();
            BindingContext = this;
            ReportID = id;
            UserID = userid;
            NavigationName = name;

            var tapAddPhoto = new TapGestureRecognizer();
            tapAddPhoto.Tapped += (s, e) =>
            {
                AddPhotoscamgal();
            };
            imv_addrepphoto.GestureRecognizers.Add(tapAddPhoto);
            dp_addrepdate.DateSelected += (s, e) =>
            {
                cent_addrepdate.Text = dp_addrepdate.Date.ToString("dd/MM/yyyy");
            };
            var tapCancel = new TapGestureRecognizer();
            tapCancel.Tapped += (s, e) =>
            {
                GotoDashboard();
            };
            lbl_cancel.GestureRecognizers.Add(tapCancel);

            if (NavigationName == "AddReport" || NavigationName == "FAIAddReport" || NavigationName == "EditReport")
            {
                IsNavigation = "";
                for (int i = 0; i < ApiConstants.AddReportPhotos.Count; i++)
                {
                    var objp = new AddReportImages();
                    objp.ImagePath = ApiConstants.AddReportPhotos[i].ImagePath;
                    objp.ImageBytes = ApiConstants.AddReportPhotos[i].ImageBytes;
                    objp.Position = i;
                    ObjAddImages.Add(objp);
                    AddPhotos.Add(new AddReportImages() { ImagePath = objp.ImagePath, ImageBytes = objp.ImageBytes, Position = objp.Position });
                }
                if (AddPhotos.Count > 0)
                {
                    lv_addreports.IsVisible = true;
                }
                AddReportDetails();
            }
            else if (NavigationName == "FAIReportDetails")
            {
                GetFAIReportsFromDB(userid);
            }
            else if (NavigationName == "ThreadReportDetails")
            {
                GetThreadReportsFromDB();
            }
            else
            {
                GetReportPhotosFromDb(id);
            }
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            if (ApiConstants.Take)
            {
                ApiConstants.Take = false;
                if (AddPhotos.Count < 10)
                {
                    await TakePictureAsync();
                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.yucnaddtenphtoalert, AppResources.ok);
                }
            }
            if (ApiConstants.Pick)
            {
                ApiConstants.Pick = false;
                if (AddPhotos.Count < 10)
                {
                    await PickPictureAsync();
                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.yucnaddtenphtoalert, AppResources.ok);
                }
            }
            if (Device.RuntimePlatform == "Android" && ApiConstants.ImageDetailList.Count > 0)
            {
                AddReportImages objaddimages = new AddReportImages();
                objaddimages.ImagePath = ApiConstants.ImageDetailList[0].Cropimage_path;
                ProfileBytes = ApiConstants.ImageDetailList[0].Bytes;
                objaddimages.ImageBytes = ProfileBytes;
                ObjAddImages.Add(objaddimages);
                for (int i = 0; i < ObjAddImages.Count; i++)
                {
                    objaddimages.Position = i;
                }
                AddPhotos.Add(new AddReportImages { ImagePath = objaddimages.ImagePath, ImageBytes = ProfileBytes, Position = objaddimages.Position });
                lv_addreports.IsVisible = true;
                imv_addrepphoto.IsEnabled = true;
                ApiConstants.ImageDetailList = new List<ImageDetails>();
            }
        }

        void Cpic_addreptypename_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cpic_addreptypename.SelectedIndex != -1)
            {
                ReportTypeID = ReportTypeMasters[cpic_addreptypename.SelectedIndex].ID;
                ReportTypeName = ReportTypeMasters[cpic_addreptypename.SelectedIndex].Title;
                cent_addreptypename.IsVisible = ReportTypeName.StartsWith("Others");
                cent_addreptypename.IsEnabled = ReportTypeName.StartsWith("Others");
            }
        }

        void Cpic_adddiagon_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cpic_adddiagon.SelectedIndex != -1)
            {
                DiagonsticCenterID = DiagonsticTypeMasters[cpic_adddiagon.SelectedIndex].ID;
                DiagonsticCenterName = DiagonsticTypeMasters[cpic_adddiagon.SelectedIndex].Title;
                cent_adddiagon.IsVisible = DiagonsticCenterName.StartsWith("Others");
                cent_adddiagon.IsEnabled = DiagonsticCenterName.StartsWith("Others");
            }
        }

        //The report photos of SaveMyReports.
        public Task<bool> PhotosAttachment()
        {
            JArrReportPhotos = new JArray();
            for (int i = 0; i < AddPhotos.Count; i++)
            {
                JObject jphoto = new JObject();
                jphoto.Add("ByteStream", AddPhotos[i].ImageBytes);
                jphoto.Add("Caption", "");
                JArrReportPhotos.Add(jphoto);
            }
            return Task.FromResult(JArrReportPhotos.Count > 0);
        }

        void OnImageClick(object sender, EventArgs e)
        {
            var tappedPhoto = (sender as Image).BindingContext as patientreportphotos;
            Navigation.PushModalAsync(new NavigationPage(new LargeImageSliderPreview(tappedPhoto.ImagePosition, int.Parse(tappedPhoto.UserId), tappedPhoto.ReportId, "ReportView")), false);
        }

        //on cancel, back to the page the report was started from
        public void GotoBackPage()
        {
            if (ApiConstants.PatientDBRefresh == 1)
            {
                ApiConstants.PatiDBRefName = "HTabCancel";
                Navigation.PopModalAsync();
            }
            else if (ApiConstants.PatientDBRefresh == 2)
            {
                ApiConstants.PatiDBRefName = "RepTabCancel";
                Navigation.PopModalAsync();
            }
            else if (NavigationName == "FAIAddReport")
            {
                ApiConstants.FAINavig = "Cancel";
                Navigation.PopModalAsync();
            }
            else
            {
                Navigation.PopModalAsync();
            }
        }

        //after the save, back to the dashboard or to the findings and investigation page
        public void GotoDashBackPage()
        {
            var UID = UserID;
            if (NavigationName == "FAIAddReport")
            {
                ApiConstants.FAINavig = "AddRepList";
                Navigation.PopModalAsync();
                Navigation.PopModalAsync();
                Navigation.PushModalAsync(new NavigationPage(new AddFinanInvePage(UID, "AddFinandInv")), false);
            }
            else if (ApiConstants.PatientDBRefresh == 1)
            {
                ApiConstants.PatiDBRefName = "HTabAdd";
                Navigation.PopModalAsync();
                Navigation.PopModalAsync();
                Navigation.PushModalAsync(new NavigationPage(new DashboardPage(UID, "HTabAdd")), false);
            }
            else if (ApiConstants.PatientDBRefresh == 2)
            {
                ApiConstants.PatiDBRefName = "RepTabAdd";
                Navigation.PopModalAsync();
                Navigation.PopModalAsync();
                Navigation.PushModalAsync(new NavigationPage(new DashboardPage(UID, "RepTabAdd")), false);
            }
            else
            {
                Navigation.PopModalAsync();
            }
        }
    }
}
