using System;
using ZenbeNo.xClass;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Net;
using System.Linq;
using Xamarin.Forms.Xaml;
using System.ComponentModel;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.Services.DataBase.Tables;
using Plugin.Connectivity;
using Newtonsoft.Json.Linq;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System.IO;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientPrescriptionDetails : ContentPage, INotifyPropertyChanged
    {
        public static string IsNavigation = "";
        public static List<doctorprofiledetails> ProfileDetails = new List<doctorprofiledetails>();
        public static DoctorDetailsModel hospitalListApi = new DoctorDetailsModel();
        public static JArray JArrUploadPrescriptionPhotoList = new JArray();
        //********************Constructor*****************
        public PatientPrescriptionDetails()
		{
            InitializeComponent();
        }
        //********************End*****************
        //********************Bind Ongoing Prescription List*****************
        async void OnGetPrescriptionAPI()
        {

            try
            {
                JObject jObj = new JObject();

                if (PatHistoryProfileDetails.IsNavigation == "1")
                {
                    jObj = await HCUserService.GetPatientOngoingPresListUnhandledPromise(PatProfileDetails.patientid, PatProfileDetails.patdoctorid, PatProfileDetails.clinicid);



                    if (jObj == null)
                    {
                        lv_prescrList.ItemsSource = null;

                        fra_presclist.IsVisible = true;
                        fr_prescview.IsVisible = false;
                        lbl_patpresc.IsVisible = false;

                    }
                    else
                    {
                        var Jsondata = jObj.ToString();

                        var response = jObj.ToObject<OngoingPatientListResponse>();
                        if (response.patientProfileList == null)
                        {
                            lv_prescrList.ItemsSource = null;

                            fra_presclist.IsVisible = true;
                            fr_prescview.IsVisible = false;
                            lbl_patpresc.IsVisible = false;

                        }
                        else
                        {
                            fra_presclist.IsVisible = false;
                            fr_prescview.IsVisible = true;
                            lbl_patpresc.IsVisible = true;
                            lv_prescrList.ItemsSource = response.patientProfileList;
                        }

                    }
                }
                else
                {
                        jObj = await HCUserService.GetPatientOngoingPresList(PatHistoryProfileDetails.phno, LVariables.ipaddressurlpres);
                    if (jObj == null)
                    {

                        lv_prescrList.ItemsSource = null;

                        fra_presclist.IsVisible = true;
                        fr_prescview.IsVisible = false;
                        lbl_patpresc.IsVisible = false;

                    }
                    else
                    {
                        var Jsondata = jObj.ToString();

                        var response = jObj.ToObject<OngoingPatientListResponse>();
                        if (response.patientProfileList == null)
                        {
                            lv_prescrList.ItemsSource = null;

                            fra_presclist.IsVisible = true;
                            fr_prescview.IsVisible = false;
                            lbl_patpresc.IsVisible = false;

                        }
                        else
                        {
                            fra_presclist.IsVisible = false;
                            fr_prescview.IsVisible = true;
                            lbl_patpresc.IsVisible = true;
                            lv_prescrList.ItemsSource = response.patientProfileList;
                        }

                    }
                }

            }
            catch (WebException webEx)
            {
                var webResponse = webEx.Response;
                webResponse?.Dispose();
                await PopUps.ShowSimplePopup("Error", LVariables.server_popup, "OK");
                dbmethod.InsertSentStatusToTable(1);
            }

        }
        //********************End*****************
        //********************Bind Fulfilled Prescription List*****************
        async void OnGetFulfilledPrescriptionAPI()
        {

            try
            {
                JObject jObj = new JObject();
                if (PatHistoryProfileDetails.IsNavigation == "1")
                {
                        jObj = await HCUserService.GetPatientOngoingPresListUnhandledPromise(PatProfileDetails.patientid, PatProfileDetails.patdoctorid, PatProfileDetails.clinicid);


                    if (jObj == null)
                    {
                        lv_faiprescrList.ItemsSource = null;

                        fra_faipresclist.IsVisible = true;
                        fr_faiprescview.IsVisible = false;
                        lbl_faipatpresc.IsVisible = false;

                    }
                    else
                    {
                        var Jsondata = jObj.ToString();

                        var response = jObj.ToObject<OngoingPatientListResponse>();
                        if (response.patientProfileList == null)
                        {
                            lv_faiprescrList.ItemsSource = null;

                            fra_faipresclist.IsVisible = true;
                            fr_faiprescview.IsVisible = false;
                            lbl_faipatpresc.IsVisible = false;

                        }
                        else
                        {
                            fra_faipresclist.IsVisible = false;
                            fr_faiprescview.IsVisible = true;
                            lbl_faipatpresc.IsVisible = true;
                            lv_faiprescrList.ItemsSource = response.patientProfileList;
                        }

                    }
                }
                else
                {
                        jObj = await HCUserService.GetPatientOngoingPresList(PatHistoryProfileDetails.phno, LVariables.ipaddressurlpres);

                    if (jObj == null)
                    {

                        lv_faiprescrList.ItemsSource = null;
                        fra_faipresclist.IsVisible = true;
                        fr_faiprescview.IsVisible = false;
                        lbl_faipatpresc.IsVisible = false;
                    }
                    else
                    {

                        var Jsondata = jObj.ToString();

                        var response = jObj.ToObject<OngoingPatientListResponse>();
                        if (response.patientProfileList == null)
                        {
                            lv_faiprescrList.ItemsSource = null;

                            fra_faipresclist.IsVisible = true;
                            fr_faiprescview.IsVisible = false;
                            lbl_faipatpresc.IsVisible = false;

                        }
                        else
                        {
                            fra_faipresclist.IsVisible = false;
                            fr_faiprescview.IsVisible = true;
                            lbl_faipatpresc.IsVisible = true;
                            lv_faiprescrList.ItemsSource = response.patientProfileList;
                        }

                    }
                }

            }
            catch (WebException webEx)
            {
                var webResponse = webEx.Response;
                webResponse?.Dispose();
                await PopUps.ShowSimplePopup("Error", LVariables.server_popup, "OK");
                dbmethod.InsertSentStatusToTable(1);
            }

        }
        //********************End*****************
        //********************Bind Profile Webservice*****************
        async void OnGetDoctorDetailsWebAPI()
        {

            JObject jObj = await HCUserService.getdoctorprofiledetails(LVariables.ipaddressurlpat);


            if (jObj == null)
            {
                var profilelst = from c in App.Database.GetContactsAsync_doctorprofiledetails()


                                 select c;
                ProfileDetails = profilelst.ToList();


            }
            else
            {
                var Jsondata = jObj.ToString();

                hospitalListApi = jObj.ToObject<DoctorDetailsModel>();
                var profiledetaillist = hospitalListApi.doctorProfile.ToList();
                ProfileDetails = profiledetaillist;

            }
        }
        //********************End*****************
        //********************Bind Canned search*****************
        async void OnGetCannedSearchList()
        {

            try
            {
                JObject jObj = await HCUserService.GetMedicationSearchGenerics(cedt_addprescrmedname.Text, LVariables.ipaddressurlpres);
                if (jObj == null)
                    return;

                var Jsondata = jObj.ToString();

                var response = jObj.ToObject<PrescriptionListResponse>();

                presctd_add_lv.ItemsSource = response.prescriptionList;
            }
            catch (WebException webEx)
            {
                var webResponse = webEx.Response;
                webResponse?.Dispose();
                await PopUps.ShowSimplePopup("Error", LVariables.server_popup, "OK");
                dbmethod.InsertSentStatusToTable(1);
            }

        }
        //********************End*****************
        //********************Insert Or Save Prescription*****************
        async void OnInserPrescriptionAPI()
        {

            try
            {
                JObject jObj = await HCUserService.InserPrescriptionAsync(json, LVariables.ipaddressurlpres);

                if (jObj == null)
                    return;
                var Jsondata = jObj.ToString();

                string strResult = (string)jObj["result"];

                if (strResult != "0")
                {
                    st_addprescription.IsVisible = false;
                    st_viewprescription.IsVisible = false;
                    cl_editview.IsVisible = false;
                    st_threadviewpresc.IsVisible = false;
                    cl_addview.IsVisible = true;
                    if (PatHistoryProfileDetails.IsNavigation == "1")
                    {
                        OnGetPrescriptionAPI();
                    }
                    else
                    {
                        OnGetFulfilledPrescriptionAPI();
                    }
                }
            }
            catch (WebException webEx)
            {
                var webResponse = webEx.Response;
                webResponse?.Dispose();
                await PopUps.ShowSimplePopup("Error", LVariables.server_popup, "OK");
                dbmethod.InsertSentStatusToTable(1);
            }
        }
        //********************End*****************
        //********************Indivdual Presription view details*****************
        async void OnPresIndividual(int selectedItem)
        {

            try
            {
                JObject jObj2 = await HCUserService.GetOngoingPatientPrescriptionDetailsPromise(selectedItem);
                st_threadviewpresc.IsVisible = true;
                st_viewprescription.IsVisible = false;
                cl_addview.IsVisible = false;
                if (jObj2 == null)
                    return;
                var Jsondata2 = jObj2.ToString();
                var response2 = jObj2.ToObject<PatPresDetails>();


                foreach (var individual in response2.patientPrescription)
                {
                    DateTime dt1 = Convert.ToDateTime(individual.dateOfPrescription);

                    string tyu = dt1.ToString("dd-MM-yyyy");

                    string assigneddocname = doctorName(individual.doctorName);
                    string doctorName1 = "Dr." + " " + assigneddocname;


                    lbl_thdocName.Text = doctorName1;

                    lbl_thprescrdate.Text = tyu;
                    lbl_thhosname.Text = individual.hospitalName;
                    OnHospotalClinicName(individual.clinicId, lbl_thhosname);

                    lbl_thprodetails.Text = individual.remarks;
                    et_presimages.Text = individual.imagepath;
                }
                var IndividualList = response2.patientPrescription.ToList();

                #region PrescriptionLogic

                List<PatientPrescription> lst_prescrip = new List<PatientPrescription>();
                medication = "";
                medicationGenericName = "";

                if (IndividualList.Count != 0)
                {

                    int id = IndividualList[0].patPresId;

                    for (int a = 0; a < IndividualList.Count; a++)
                    {


                        if (id != IndividualList[a].patPresId)
                        {
                            id = IndividualList[a].patPresId;


                            lst_prescrip.Add(new PatientPrescription { medicineName = medicationGenericName + medication + "<br/>" });




                            DateTime dt1 = Convert.ToDateTime(IndividualList[a].dateOfPrescription);

                            string tyu = dt1.ToString("dd-MM-yyyy");
                            lbl_thdocName.Text = IndividualList[a].doctorName;
                            lbl_thprescrdate.Text = tyu;
                            lbl_thhosname.Text = IndividualList[a].hospitalName;
                            OnHospotalClinicName(IndividualList[a].clinicId, lbl_thhosname);

                            lbl_thprodetails.Text = medicationGenericName + medication;

                            medication = "";
                            medicationGenericName = "";
                            int qty = (int)IndividualList[a].prescribedQuantity;
                            string medGenericName = IndividualList[a].medicineName + " - " + qty + " " + "numbers" + "<br/>";

                            medication += medGenericName;



                        }


                        else
                        {
                            int qty = (int)IndividualList[a].prescribedQuantity;
                            string medGenericName = IndividualList[a].medicineName + " - " + qty + " " + "numbers" + "<br/>";

                            medication += medGenericName;
                        }

                    }
                    lst_prescrip.Add(new PatientPrescription { medicineName = medicationGenericName + medication + "<br/>" });
                    lbl_thprodetails.Text = medicationGenericName + medication;


                }

                #endregion

                lbl_prescriptionArrow.IsVisible = false;




            }
            catch (WebException webEx)
            {
                var webResponse = webEx.Response;
                webResponse?.Dispose();
                await PopUps.ShowSimplePopup("Error", LVariables.server_popup, "OK");
                dbmethod.InsertSentStatusToTable(1);
            }

        }
        //********************End*****************
        //********************Indivdual fulfilled presription view details*****************
        async void OnFullfilledPresIndividual(int selectedItem)
        {

            try
            {
                JObject jObj2 = await HCUserService.GetOngoingPatientPrescriptionDetailsPromise(selectedItem);
                st_faiviewpresc.IsVisible = true;
                st_viewprescription.IsVisible = false;
                cl_addview.IsVisible = false;
                if (jObj2 == null)
                    return;
                var Jsondata2 = jObj2.ToString();
                var response2 = jObj2.ToObject<PatPresDetails>();


                foreach (var individual in response2.patientPrescription)
                {
                    DateTime dt1 = Convert.ToDateTime(individual.dateOfPrescription);

                    string tyu = dt1.ToString("dd-MM-yyyy");

                    string assigneddocname = doctorName(individual.doctorName);
                    string doctorName1 = "Dr." + " " + assigneddocname;
                    lbl_faidocName.Text = doctorName1;
                    lbl_faiprescrdate.Text = tyu;
                    lbl_faihosname.Text = individual.hospitalName;
                    OnHospotalClinicName(individual.clinicId, lbl_faihosname);

                    lbl_faiprodetails.Text = individual.remarks;
                    et_faipresimages.Text = individual.imagepath;
                }
                var IndividualList = response2.patientPrescription.ToList();
                medication = "";
                medicationGenericName = "";

                #region PrescriptionLogic

                if (IndividualList.Count != 0)
                {

                    int id = IndividualList[0].patPresId;

                    for (int a = 0; a < IndividualList.Count; a++)
                    {


                        if (id != IndividualList[a].patPresId)
                        {
                            id = IndividualList[a].patPresId;

                            DateTime dt1 = Convert.ToDateTime(IndividualList[a].dateOfPrescription);

                            string tyu = dt1.ToString("dd-MM-yyyy");
                            lbl_faidocName.Text = IndividualList[a].doctorName;
                            lbl_faiprescrdate.Text = tyu;
                            lbl_faihosname.Text = IndividualList[a].hospitalName;
                            OnHospotalClinicName(IndividualList[a].clinicId, lbl_faihosname);
                            medication = "";

                            int qty = (int)IndividualList[a].prescribedQuantity;
                            string medGenericName = IndividualList[a].medicineName + " - " + qty + " " + "numbers" + "<br/>";

                            medication += medGenericName;
                            lbl_faiprodetails.Text = medicationGenericName + medication;


                        }


                        else
                        {
                            int qty = (int)IndividualList[a].prescribedQuantity;
                            string medGenericName = IndividualList[a].medicineName + " - " + qty + " " + "numbers" + "<br/>";

                            medication += medGenericName;
                            lbl_faiprodetails.Text = medicationGenericName + medication;
                        }

                    }


                }

                #endregion




            }
            catch (WebException webEx)
            {
                var webResponse = webEx.Response;
                webResponse?.Dispose();
                await PopUps.ShowSimplePopup("Error", LVariables.server_popup, "OK");
                dbmethod.InsertSentStatusToTable(1);
            }

        }
        //********************End*****************
        //********************Hospital and Clinic Name View*****************
        async void OnHospotalClinicName(int hospitalId, Label lbl_hosname)
        {




            JObject jObj = await HCUserService.GetHospitalDetails(hospitalId.ToString(), LVariables.ipaddressurlpat);

            if (jObj == null)
            {
                var profilelst = from c in App.Database.GetContactsAsync_doctorprofiledetails()


                                 select c;
                var profile = profilelst.FirstOrDefault();
                if (profile != null)
                    lbl_hosname.Text = profile.hospitalName;
                return;
            }

            var Jsondata = jObj.ToString();

            var response = jObj.ToObject<HospitalListResponse>();
        }
        //********************end*************

        //********************start*************
        async void OnGetPrescriptionImages(string strStoreId)
        {


            try
            {

                JObject jObj = await HCUserService.GetPatientPrescriptionImage(strStoreId);
                if (jObj == null)
                    return;



                var Jsondata = jObj.ToString();

                var response = jObj.ToObject<PrescriptionPhotosResponse>();

                aliimagelist.Clear();


                if (response.PhotoList == null)
                {

                    return;
                }


                for (int i = 0; i < response.PhotoList.Count(); i++)
                {
                    namingimages name = new namingimages();
                    string strConvertedImage = response.PhotoList[i];
                    name.ImagePath = ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(strConvertedImage)));
                    aliimagelist.Add(name);
                }

                BindableLayout.SetItemsSource(lv_viewpresimage, aliimagelist);
            }
            catch (WebException webEx)
            {
                var webResponse = webEx.Response;
                webResponse?.Dispose();
                await PopUps.ShowSimplePopup("Error", LVariables.server_popup, "OK");
                dbmethod.InsertSentStatusToTable(1);
            }


        }

        async void OnAddImageClick(object sender, EventArgs e)
        {
            try
            {
                await CrossMedia.Current.Initialize();

                if (CrossMedia.Current.IsPickPhotoSupported)
                {
                    MediaFile file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                    {
                        PhotoSize = PhotoSize.Small,
                        CompressionQuality = 50
                    });

                    if (file != null)
                    {
                        var mSteam = file.GetStream();

                        JArrUploadPrescriptionPhotoList.Add(file.Path);

                        string json = JArrUploadPrescriptionPhotoList.ToString();

                        byte[] byteArray;
                        using (var memoryStream = new MemoryStream())
                        {
                            mSteam.CopyTo(memoryStream);
                            byteArray = memoryStream.ToArray();
                        }

                        LVariables.base64String = PatientCreationLocalStorage.returnbase64ForImage(byteArray);

                        namingimages listnames = new namingimages();
                        var addImages = file;
                        listnames.ImagePath = file.Path;
                        listnames.LocalFilePath = file.Path;
                        aliimagelist.Add(listnames);
                        lv_add_presimage.ItemsSource = aliimagelist;
                    }
                    return;
                }
                else
                {
                    await PopUps.ShowSimplePopup("Error", "Photos Not Supported!", "OK");
                }
            }
            catch (Exception y)
            {
                await PopUps.ShowSimplePopup("Error", LVariables.generalerror, "OK");
            }
        }

        async void OnEditAddImageClick(object sender, EventArgs e)
        {
            try
            {
                await CrossMedia.Current.Initialize();

                if (CrossMedia.Current.IsPickPhotoSupported)
                {
                    MediaFile file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                    {
                        PhotoSize = PhotoSize.Small,
                        CompressionQuality = 50
                    });

                    if (file != null)
                    {
                        var mSteam = file.GetStream();

                        var supportedstatus = false;

                        supportedstatus = dependency.CheckFileTypeToUpload(mSteam);

                        if (supportedstatus == false)
                        {
                            PopUps.ShowSuccessPopup(LVariables.alert, "File type not supported. Please upload any PNG, JPEG file");
                            return;
                        }

                        LVariables.base64String = dependency.returnbase64ForImage(mSteam);

                        JArrUploadPrescriptionPhotoList.Add(file.Path);

                        string json = JArrUploadPrescriptionPhotoList.ToString();

                        namingimages listnames = new namingimages();
                        var addImages = file;
                        listnames.LocalFilePath = file.Path;
                        aliimagelist.Add(listnames);
                        LaliImagePathEditList.Add(file.Path);
                        lv_editaddprescrimage.ItemsSource = aliimagelist;
                    }
                }
                else
                {
                    await PopUps.ShowSimplePopup("Error", "Photos Not Supported!", "OK");
                }
            }
            catch (Exception y)
            {
                await PopUps.ShowSimplePopup("Error", LVariables.generalerror, "OK");
            }
        }
        //********************end*****************
        //********************start*****************
        async void OnAddEditImageClick(object sender, EventArgs e)
        {
            try
            {
                await CrossMedia.Current.Initialize();

                if (CrossMedia.Current.IsPickPhotoSupported)
                {
                    MediaFile file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                    {
                        PhotoSize = PhotoSize.Small,
                        CompressionQuality = 50
                    });

                    if (file != null)
                    {
                        var mSteam = file.GetStream();

                        var supportedstatus = false;

                        supportedstatus = dependency.CheckFileTypeToUpload(mSteam);

                        if (supportedstatus == false)
                        {
                            PopUps.ShowSuccessPopup(LVariables.alert, "File type not supported. Please upload any PNG, JPEG file");
                            return;
                        }

                        LVariables.base64String = dependency.returnbase64ForImage(mSteam);

                        JArrUploadPrescriptionPhotoList.Add(file.Path);

                        string json = JArrUploadPrescriptionPhotoList.ToString();

                        namingimages listnames = new namingimages();
                        var addImages = file;
                        listnames.LocalFilePath = file.Path;
                        aliimagelist.Add(listnames);
                        LaliImagePathEditList.Add(file.Path);
                        lv_presimage.ItemsSource = aliimagelist;
                    }
                }
                else
                {
                    await PopUps.ShowSimplePopup("Error", "Photos Not Supported!", "OK");
                }
            }
            catch (Exception y)
            {
                await PopUps.ShowSimplePopup("Error", LVariables.generalerror, "OK");
            }
        }
        //********************End*****************
        //********************Prescription Image Templates*****************
        DataTemplate AddImageTemplate()
        {
            return new DataTemplate(() => PrescriptionImageCell("ImagePath", OnAddImageClick));
        }

        DataTemplate EditAddImageTemplate()
        {
            return new DataTemplate(() => PrescriptionImageCell("LocalFilePath", OnEditAddImageClick));
        }

        DataTemplate AddEditImageTemplate()
        {
            return new DataTemplate(() => PrescriptionImageCell("ImagePath", OnAddEditImageClick));
        }

        ViewCell PrescriptionImageCell(string imageBindingPath, EventHandler tappedHandler)
        {
            Image img = new Image
            {
                StyleId = "img",
                Aspect = Aspect.Fill
            };
            img.SetBinding(Image.SourceProperty, new Binding(imageBindingPath));
            AbsoluteLayout.SetLayoutBounds(img, new Rectangle(0, 0, 1, 60));
            AbsoluteLayout.SetLayoutFlags(img, AbsoluteLayoutFlags.WidthProportional);

            TapGestureRecognizer tapImage = new TapGestureRecognizer();
            tapImage.Tapped += tappedHandler;
            img.GestureRecognizers.Add(tapImage);

            AbsoluteLayout imageLayout = new AbsoluteLayout
            {
                HeightRequest = 60
            };
            imageLayout.Children.Add(img);

            return new ViewCell
            {
                View = new ContentView
                {
                    Rotation = 90,
                    BackgroundColor = Color.Transparent,
                    Margin = new Thickness(0, 0, 5, 0),
                    Content = imageLayout
                }
            };
        }
        //********************End*****************
        //********************Doctor Name*****************
        public string doctorName(string param)
        {
            if (param == null)
                return null;

            if (param == "")
                return "";

            if (param.Contains("Dr."))
                param = param.Split(new string[] { "Dr." }, StringSplitOptions.None)[1].Trim();
            else
                param = param.Trim();
            return param;
        }
        //********************End*****************
    }
}
