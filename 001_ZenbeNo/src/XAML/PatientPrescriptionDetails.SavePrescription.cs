/*
 * Lets a doctor build and save a prescription record on this page: choose a hospital, enter
 * problem details and a date, attach up to five photos, then send everything to the web API.
 * Hospital choices are read from the local database into the cpic_adddhsptlname picker and
 * HospitalNamesList, and a selection is mapped back to an ID by matching its display text. Photos
 * come from the gallery or camera through CrossMedia; on non-Android platforms they are read into
 * bytes and appended to AddPhotos, which the save step turns into a JSON array. Static
 * ApiConstants fields carry the draft hospital, problem, date and photo lists between pages, and a
 * successful save clears them. Each long step shows the shared loader overlay (cnt_actBackgnd,
 * st_layer, ai_loader) and hides it again afterwards.
 */
using ZenbeNo.CustomRenders;
using ZenbeNo.Models;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase;
using ZenbeNo.Services.DataBase.DBInterfaces;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI;
using WebApiServices = ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using Newtonsoft.Json.Linq;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    public partial class PatientPrescriptionDetails : ContentPage
    {
        /// <summary>
        /// Reloads the hospital picker from the local database and shows an alert when the doctor
        /// has no hospitals saved yet. HospitalNamesList is emptied one item at a time from a
        /// ToList snapshot, so the live collection is never changed while it is being enumerated.
        /// The picker's Items and HospitalNamesList are filled in the same order, so picker index N
        /// matches HospitalNamesList[N]. Any exception is caught and ignored.
        /// </summary>
        public async void GetDocHosptlListFrmDB()
        {
            try
            {
                HospitallistFromDB = await DoctorinfoDBServices.GetDoctorHsptlList();
                foreach (var obj in HospitalNamesList.ToList())
                {
                    HospitalNamesList.Remove(obj);
                }
                // When the database returns no rows, the picker keeps its old Items and enabled
                // state; only HospitalNamesList has been emptied.
                if (HospitallistFromDB.Count > 0)
                {
                    cpic_adddhsptlname.Items.Clear();
                    foreach (var obj in HospitallistFromDB)
                    {
                        // Enabling inside the loop means the picker becomes usable only when at
                        // least one hospital exists.
                        cpic_adddhsptlname.IsEnabled = true;
                        MasterDataModel objModel = new MasterDataModel();
                        objModel.ID = obj.HospitalId;
                        objModel.Title = obj.DoctorDefinedHospital;
                        cpic_adddhsptlname.Items.Add(objModel.Title);
                        HospitalNamesList.Add(objModel);
                    }
                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.plsaddpopalert, AppResources.ok);
                }
            }
            catch(Exception ex)
            {
                ex.Message.ToString();
            }
          
        }

        /// <summary>
        /// Does the same reload as GetDocHosptlListFrmDB, except that an empty database result
        /// shows no alert. Use this one where an empty list should stay silent.
        /// </summary>
        public async void GetDocHoslListFrmDB()
        {
            try
            {
                HospitallistFromDB = await DoctorinfoDBServices.GetDoctorHsptlList();
                foreach (var obj in HospitalNamesList.ToList())
                {
                    HospitalNamesList.Remove(obj);
                }
                if (HospitallistFromDB.Count > 0)
                {
                    cpic_adddhsptlname.Items.Clear();
                    foreach (var obj in HospitallistFromDB)
                    {
                        cpic_adddhsptlname.IsEnabled = true;
                        MasterDataModel objModel = new MasterDataModel();
                        objModel.ID = obj.HospitalId;
                        objModel.Title = obj.DoctorDefinedHospital;
                        cpic_adddhsptlname.Items.Add(objModel.Title);
                        HospitalNamesList.Add(objModel);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }


        /// <summary>
        /// Opens a Gallery/Camera action sheet and starts the chosen capture, keeping the page
        /// total at five photos or fewer. In "EditPrescription" mode, the photos already on the
        /// prescription (ApiConstants.PrescrptImages) count toward the limit along with new ones in
        /// AddPhotos. For example, 3 existing plus 2 new makes 5, and the next request shows the
        /// limit alert instead. The add button is disabled while the picker or camera is open and
        /// re-enabled at the end, so a second tap cannot start a second capture.
        /// </summary>
        public async void AddPrescriptionPhotos()
        {
            if (NavigationName == "EditPrescription")
            {
                string action = await DisplayActionSheet("Select", "Cancel", "", "From Gallery", "Take Photo");
                if (action == "From Gallery")
                {
                    imv_addprescrphoto.IsEnabled = false;
                    if (ApiConstants.PrescrptImages.Count + AddPhotos.Count < 5)
                    {
                        await PickPictureAsync();
                    }
                    else
                    {
                        await DisplayAlert(AppResources.alert, AppResources.yucnaddfivephtoalert, AppResources.ok);
                    }
                }
                else if (action == "Take Photo")
                {
                    imv_addprescrphoto.IsEnabled = false;
                    if (ApiConstants.PrescrptImages.Count + AddPhotos.Count < 5)
                    {
                        await TakePictureAsync();
                    }
                    else
                    {
                        await DisplayAlert(AppResources.alert, AppResources.yucnaddfivephtoalert, AppResources.ok);
                    }
                }
                // This runs whatever the user picked, including Cancel. It sets PatiDBRefName from
                // the shared PatientDBRefresh value, where 3 maps to "HTabCancel" and 4 maps to
                // "PreTabCancel".
                if (ApiConstants.PatientDBRefresh == 3)//Here we have 2 reference for history page prescriptions schedule
                {
                    ApiConstants.PatiDBRefName = "HTabCancel";
                }
                else if (ApiConstants.PatientDBRefresh == 4)
                {
                    ApiConstants.PatiDBRefName = "PreTabCancel";
                }
                imv_addprescrphoto.IsEnabled = true;
            }
            else
            {
                // Outside edit mode only the new photos in AddPhotos count toward the five-photo
                // limit.
                string action = await DisplayActionSheet("Select", "Cancel", "", "From Gallery", "Take Photo");
                if (action == "From Gallery")
                {
                    imv_addprescrphoto.IsEnabled = false;
                    if (AddPhotos.Count < 5)
                    {
                        await PickPictureAsync();
                    }
                    else
                    {
                        await DisplayAlert(AppResources.alert, AppResources.yucnaddfivephtoalert, AppResources.ok);
                    }
                }
                else if (action == "Take Photo")
                {
                    imv_addprescrphoto.IsEnabled = false;
                    if (AddPhotos.Count < 5)
                    {
                        await TakePictureAsync();
                    }
                    else
                    {
                        await DisplayAlert(AppResources.alert, AppResources.yucnaddfivephtoalert, AppResources.ok);
                    }
                }
                if (ApiConstants.PatientDBRefresh == 3)//Here we have 2 reference for history page prescriptions schedule
                {
                    ApiConstants.PatiDBRefName = "HTabCancel";
                }
                else if (ApiConstants.PatientDBRefresh == 4)
                {
                    ApiConstants.PatiDBRefName = "PreTabCancel";
                }
                imv_addprescrphoto.IsEnabled = true;
            }
        }
        /// <summary>
        /// Lets the user pick one gallery photo and returns null on cancel or on any exception, or
        /// an empty string on success. On Android the photo is not added to AddPhotos here: its
        /// path is queued in ApiConstants.ImageDetailList and a native crop activity is started
        /// through the IAndroidToast dependency service. On other platforms the file bytes are read
        /// at once and the photo is appended to ObjAddImages and AddPhotos. The MediaFile is
        /// disposed in finally, after the bytes have been read.
        /// </summary>
        public async Task<string> PickPictureAsync()
        {
            MediaFile file = null;
            string originalFilePath = string.Empty;
            string imagename = string.Empty;

            try
            {
                file = await CrossMedia.Current.PickPhotoAsync();
                if (file == null)
                    return null;
                originalFilePath = file.Path;

                // Both paths start out as the original file, and "DoctorProfile" with Scale = true
                // tells the crop activity how to handle the image.
                if (Device.RuntimePlatform == "Android")
                {
                    ImageDetails obj = new ImageDetails();
                    obj.Image_path = originalFilePath.ToString();
                    obj.Cropimage_path = originalFilePath.ToString();
                    obj.Navigation = "DoctorProfile";
                    obj.Scale = true;
                    ApiConstants.ImageDetailList.Add(obj);
                    DependencyService.Get<IAndroidToast>().StartCropActivity();
                }
                else
                {
                    AddImages objimage = new AddImages();
                    objimage.ImagePath = originalFilePath;

                    ProfileBytes = await PCLImageFilePath.GetBytesFromImagePath(objimage.ImagePath);

                    objimage.ImageBytes = ProfileBytes;
                    ObjAddImages.Add(objimage);

                    // After this loop, Position equals ObjAddImages.Count - 1. For example, the
                    // third image added gets Position 2.
                    for (int i = 0; i < ObjAddImages.Count; i++)
                    {
                        objimage.Position = i;
                    }

                    // A separate AddImages copy goes into the bound AddPhotos collection; it
                    // shares the path, bytes and position with the entry in ObjAddImages.
                    AddPhotos.Add(new AddImages { ImagePath = objimage.ImagePath, ImageBytes = ProfileBytes, Position = objimage.Position });
                    imv_addprescrphoto.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                // Re-enables the add button so the user can try again after a failure.
                imv_addprescrphoto.IsEnabled = true;
                ex.Message.ToString();
                return null;
            }
            finally
            {
                if (file != null)
                    file.Dispose();
            }
            return imagename;
        }
        /// <summary>
        /// Works like PickPictureAsync but takes a new photo with the rear camera, with cropping
        /// allowed and JPEG quality 92. The return values (null on cancel or error, otherwise an
        /// empty string) and the Android crop hand-off are the same.
        /// </summary>
        public async Task<string> TakePictureAsync()
        {
            MediaFile file = null;
            string originalFilePath = string.Empty;
            string imageName = string.Empty;

            try
            {
                file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    DefaultCamera = CameraDevice.Rear,
                    AllowCropping = true,
                    CompressionQuality = 92
                });
                if (file == null)
                    return null;
                originalFilePath = file.Path;

                if (Device.RuntimePlatform == "Android")
                {
                    ImageDetails obj = new ImageDetails();
                    obj.Image_path = originalFilePath.ToString();
                    obj.Cropimage_path = originalFilePath.ToString();
                    obj.Navigation = "DoctorProfile";
                    obj.Scale = true;
                    ApiConstants.ImageDetailList.Add(obj);
                    DependencyService.Get<IAndroidToast>().StartCropActivity();
                }
                else
                {
                    AddImages objimage = new AddImages();
                    objimage.ImagePath = originalFilePath;

                    ProfileBytes = await PCLImageFilePath.GetBytesFromImagePath(objimage.ImagePath);

                    objimage.ImageBytes = ProfileBytes;
                    ObjAddImages.Add(objimage);

                    // As in PickPictureAsync, the new image gets Position = ObjAddImages.Count -
                    // 1.
                    for (int i = 0; i < ObjAddImages.Count; i++)
                    {
                        objimage.Position = i;
                    }
                    AddPhotos.Add(new AddImages { ImagePath = objimage.ImagePath, ImageBytes = ProfileBytes, Position = objimage.Position });
                    imv_addprescrphoto.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                imv_addprescrphoto.IsEnabled = true;
                ex.Message.ToString();
                return null;
            }
            finally
            {
                if (file != null)
                    file.Dispose();
            }
            return imageName;
        }

        /// <summary>
        /// Exposes AddPhotos for binding and raises a property-change notification when the whole
        /// collection is replaced. Getting it returns the same AddPhotos instance.
        /// </summary>
        public ObservableCollection<AddImages> AddPrescriptionImages
        {
            get
            {
                return AddPhotos;
            }
            set
            {
                AddPhotos = value;
                OnPropertyChanged(nameof(AddPrescriptionImages));
            }
        }

        /// <summary>
        /// Maps the picker's current text back to a hospital record, after reloading the list from
        /// the database. Matching is by DoctorDefinedHospital text, so if two hospitals share a
        /// name the first one wins. The stored ID is DocplaceOfPracticeId, not the HospitalId used
        /// to build HospitalNamesList. If nothing is selected (-1) or no name matches,
        /// SelectedHospitalNameID and SelectedHospitalName keep their previous values.
        /// </summary>
        private async void Cpic_adddhsptlname_SelectedIndexChanged(object sender, EventArgs e)
        {
            HospitallistFromDB = await DoctorinfoDBServices.GetDoctorHsptlList();
            int selectId = cpic_adddhsptlname.SelectedIndex;
            string itemText = selectId != -1 ? cpic_adddhsptlname.Items[selectId] : null;
            if (cpic_adddhsptlname.SelectedIndex != -1)
            {
                foreach (var item in HospitallistFromDB)
                {
                    if (item.DoctorDefinedHospital == itemText)
                    {
                        SelectedHospitalNameID = item.DocplaceOfPracticeId;
                        SelectedHospitalName = item.DoctorDefinedHospital;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Prepares the page for a new prescription while the loader overlay is shown. It awaits
        /// the hospital list from the API, fills the doctor name from the first stored profile,
        /// then restores any draft hospital, problem and date kept in ApiConstants. The draft
        /// values are applied after the hospital list is loaded, so that IndexOf can find the saved
        /// name among the picker items.
        /// </summary>
        public async void AddPrescriptionDetails()
        {
            cnt_actBackgnd.IsVisible = true;
            st_layer.IsVisible = true;
            ai_loader.IsVisible = true;
            ai_loader.IsRunning = true;
            ai_loader.IsEnabled = true;
            lbl_loatext.Text = AppResources.fetchdata;
            await GetDoctorHospitalApiList();
            ProfileDetails = await DoctorinfoDBServices.GetDoctorProfileDetails();
            if (ProfileDetails.Count > 0)
            {
                cpic_addprescrDocname.Text = ProfileDetails[0].DoctorFullName;
            }

            // A draft hospital is restored only when both its ID is non-zero and its name is
            // non-empty. If the name is not among the picker Items, IndexOf returns -1 and the
            // picker is left with no selection, though the title still shows the name.
            if (ApiConstants.HospitalNameID != 0 && ApiConstants.HospitalName != null && ApiConstants.HospitalName != "")
            {
                SelectedHospitalNameID = ApiConstants.HospitalNameID;
                SelectedHospitalName = ApiConstants.HospitalName;
                cpic_adddhsptlname.SelectedIndex = cpic_adddhsptlname.Items.IndexOf(ApiConstants.HospitalName);
                cpic_adddhsptlname.Title = ApiConstants.HospitalName;
            }
            if (ApiConstants.ProblemDetails != null && ApiConstants.ProblemDetails != "")
            {
                cedt_adddprblmname.Text = ApiConstants.ProblemDetails;
            }
            if (ApiConstants.DateofPrescription != null && ApiConstants.DateofPrescription != "")
            {
                cent_addprescrdate.IsVisible = true;
                cent_addprescrdate.IsEnabled = true;
                cent_addprescrdate.Text = ApiConstants.DateofPrescription;
                // The draft date is stored as dd-MM-yyyy text. ParseExact throws if the text is in
                // any other form.
                dp_addprescrdate.Date = DateTime.ParseExact(ApiConstants.DateofPrescription, "dd-MM-yyyy", null);
            }
            ai_loader.IsEnabled = false;
            ai_loader.IsRunning = false;
            ai_loader.IsVisible = false;
            st_layer.IsVisible = false;
            cnt_actBackgnd.IsVisible = false;
        }

        private void OnSaveClicked(object sender, EventArgs args)
        {
            SaveDetailsValidations();
        }

        /// <summary>
        /// Checks the form in a fixed order and shows only the first problem found: date chosen,
        /// then hospital selected, then problem details entered, then network available. The date
        /// counts as unset while its entry still shows the "Select Date" placeholder text. A
        /// hospital counts as selected when SelectedHospitalNameID is non-zero. The alerts are not
        /// awaited, so this method returns while the alert is still open.
        /// </summary>
        public void SaveDetailsValidations()
        {
            if (cent_addprescrdate.Text != "Select Date")
            {
                if (SelectedHospitalNameID != 0)
                {
                    if (cedt_adddprblmname.Text != "" && cedt_adddprblmname.Text != null)
                    {
                        if (CheckInternet.IsConnecttoNET())
                        {
                            SavePrescriptionDetails();
                        }
                        else
                        {
                            DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);

                        }
                    }
                    else
                    {
                        DisplayAlert(AppResources.alert, AppResources.plsgvprblmdetalert, AppResources.ok);
                    }
                }
                else
                {
                    DisplayAlert(AppResources.alert, AppResources.plsselhsptnmealert, AppResources.ok);
                }
            }
            else
            {
                DisplayAlert(AppResources.alert, AppResources.plsselctdatealert, AppResources.ok);
            }
        }

        /// <summary>
        /// Converts AddPhotos into JArrUploadPrescriptionPhotoList, one object per photo holding
        /// ByteStream and an empty Caption. Json.NET writes the byte arrays as base64 strings.
        /// Returns true when there is at least one photo. When there are none it returns false and
        /// leaves the previous array untouched; the caller checks the return value first.
        /// </summary>
        public bool UploadPrescriptionPhotoList()
        {
            var IsCondition = false;
            if (AddPhotos.Count > 0)
            {
                JArrUploadPrescriptionPhotoList = new JArray();
                for (int i = 0; i < AddPhotos.Count; i++)
                {
                    JObject jarraycompare = new JObject();
                    jarraycompare.Add("ByteStream", AddPhotos[i].ImageBytes);
                    jarraycompare.Add("Caption", "");
                    JArrUploadPrescriptionPhotoList.Add(jarraycompare);
                }
                IsCondition = true;
            }
            else
            {
                IsCondition = false;
            }
            return IsCondition;
        }
        /// <summary>
        /// Builds the save request and posts it to SaveMyPrescriptionInMedicinePrescription. At
        /// least one photo is required: with none, only the upload-one-image alert is shown. On
        /// success the shared draft fields and the photo list are cleared, the new ID is stored for
        /// the calling page, and the app goes to the dashboard. On an API failure the server's
        /// error message is shown. An exception shows a generic failure alert. Every exit path
        /// hides the loader and re-enables btn_addnew.
        /// </summary>
        public async void SavePrescriptionDetails()
        {
            if (CheckInternet.IsConnecttoNET())
            {
                try
                {
                    JArray Objaidlist = new JArray();
                    if (UploadPrescriptionPhotoList() && JArrUploadPrescriptionPhotoList.Count > 0)
                    {
                        var Usertype = 0;
                        string Url = ApiConstants.SaveMyPrescriptionInMedicinePrescription;
                        JObject jObject = new JObject();
                        // MyMedicineId is PrescriptionID only in "Edit" mode with a logged-in
                        // doctor; otherwise it is 0. In a new-record flow PrescriptionID itself is
                        // also reset to 0. When LoginDoctorID is 0 or less, the value stays 0 and
                        // PrescriptionID is not changed.
                        if (ApiConstants.LoginDoctorID > 0)
                        {
                            if (IsNavigation == "Edit")
                            {
                                Usertype = PrescriptionID;
                            }
                            else
                            {
                                PrescriptionID = 0;
                                Usertype = PrescriptionID;
                            }
                        }
                        string ptdate = "";
                        try
                        {
                            // The API expects yyyy-MM-dd, while the draft value in ApiConstants
                            // uses dd-MM-yyyy. If formatting fails, an empty date string is sent.
                            ptdate = dp_addprescrdate.Date.ToString("yyyy-MM-dd");
                        }
                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                        }
                        jObject.Add("UserId", UserID);
                        jObject.Add("DoctorID", ApiConstants.LoginDoctorID);
                        jObject.Add("DateOfPrescription", ptdate);
                        jObject.Add("MyMedicineId", Usertype);
                        jObject.Add("HospitalName", SelectedHospitalName);
                        // Only trailing spaces are removed; leading spaces and other whitespace
                        // are sent as typed.
                        jObject.Add("ProblemDetails", cedt_adddprblmname.Text.TrimEnd(' '));
                        jObject.Add("StatusID", "1");
                        jObject.Add("UpdatedBy", ApiConstants.LoginDoctorID);
                        jObject.Add("objMyPrescriptionAttachmentsList", JArrUploadPrescriptionPhotoList);
                        // The user-doctor list is always sent as an empty array.
                        jObject.Add("ObjUserDoctorList", Objaidlist);

                        if (CheckInternet.IsConnecttoNET())
                        {
                            int isCatchTriggered = 0;
                            Exception exxx = default(Exception);
                            try
                            {
                                cnt_actBackgnd.IsVisible = true;
                                st_layer.IsVisible = true;
                                ai_loader.IsRunning = true;
                                ai_loader.IsVisible = true;
                                ai_loader.IsEnabled = true;
                                lbl_loatext.Text = AppResources.savedatamsg;
                                // The save button stays disabled from here until a success,
                                // failure or exception path turns it back on, so the request
                                // cannot be posted twice.
                                btn_addnew.IsEnabled = false;
                                Response = await WebApiServices.DoctorinfoApiServices.SaveDoctorDetails(jObject, Url);
                                                                
                                if (Response.IsSuccessful)
                                {
                                    // Clears the shared draft so the next AddPrescriptionDetails
                                    // call starts with empty fields.
                                    ApiConstants.HospitalNameID = 0;
                                    ApiConstants.HospitalName = "";
                                    ApiConstants.DateofPrescription = "";
                                    ApiConstants.ProblemDetails = "";
                                    ApiConstants.AddPrescrptPhotos.Clear();                                   
                                    try
                                    {
                                        // Iterates over a snapshot so removing items does not
                                        // break the enumeration. AddPrescriptionImages returns the
                                        // same AddPhotos collection, so the second Remove call
                                        // finds no item left to remove.
                                        foreach (var obj in AddPhotos.ToList())
                                        {
                                            AddPhotos.Remove(obj);
                                            AddPrescriptionImages.Remove(obj);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        ex.Message.ToString();
                                    }
                                    // Stores the ID returned by the server for whichever flow
                                    // opened this page, "ScheduleAddPres" or "FAIAddPres"; other
                                    // navigation names store nothing.
                                    if (NavigationName == "ScheduleAddPres")
                                    {
                                        ApiConstants.SchPrescID = Response.NewID;
                                    }
                                    if (NavigationName == "FAIAddPres")
                                    {
                                        ApiConstants.FAIPreID = Response.NewID;
                                    }
                                    ai_loader.IsRunning = false;
                                    ai_loader.IsVisible = false;
                                    ai_loader.IsEnabled = false;
                                    st_layer.IsVisible = false;
                                    cnt_actBackgnd.IsVisible = false;
                                    btn_addnew.IsEnabled = true;
                                    // Clears the edit flag so a later save on this page is treated
                                    // as a new prescription.
                                    IsNavigation = "";
                                    GotoDasPage();
                                }
                                else
                                {
                                    ai_loader.IsRunning = false;
                                    ai_loader.IsVisible = false;
                                    ai_loader.IsEnabled = false;
                                    st_layer.IsVisible = false;
                                    cnt_actBackgnd.IsVisible = false;
                                    btn_addnew.IsEnabled = true;
                                    await DisplayAlert(AppResources.failed, Response.ErrorMessage.ToString(), AppResources.ok);
                                }                                
                            }
                            catch (Exception ex)
                            {
                                // The exception is recorded here and handled after the try block,
                                // where the loader is hidden and a generic failure alert is shown.
                                isCatchTriggered = 1;
                                exxx = ex;
                            }
                            if (isCatchTriggered == 1)
                            {
                                exxx.Message.ToString();
                                ai_loader.IsRunning = false;
                                ai_loader.IsVisible = false;
                                ai_loader.IsEnabled = false;
                                st_layer.IsVisible = false;
                                cnt_actBackgnd.IsVisible = false;
                                await DisplayAlert(AppResources.error, AppResources.prescaddfailagnalert, AppResources.ok);
                                // In this path the button is re-enabled only after the user
                                // dismisses the alert.
                                btn_addnew.IsEnabled = true;
                            }
                           
                        }
                        else
                        {
                            ai_loader.IsRunning = false;
                            ai_loader.IsVisible = false;
                            ai_loader.IsEnabled = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                            btn_addnew.IsEnabled = true;
                            await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                        }                      
                    }
                    else
                    {
                        await DisplayAlert(AppResources.alert, AppResources.plsupldoneprescimgalert, AppResources.ok);
                    }

                }
                catch (Exception ex)
                {
                    // Catches failures from building the request or uploading the photo list. The
                    // alert is shown first and the loader is hidden after it is dismissed.
                    ex.Message.ToString();
                    await DisplayAlert(AppResources.error, AppResources.prescaddfailagnalert, AppResources.ok);
                    ai_loader.IsRunning = false;
                    ai_loader.IsVisible = false;
                    ai_loader.IsEnabled = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                    btn_addnew.IsEnabled = true;
                }
            }
            else
            {
                await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
            }
        }

        /// <summary>
        /// Exposes the Images collection for binding and raises a property-change notification when
        /// it is replaced.
        /// </summary>
        public ObservableCollection<patientprescriptionimages> PrescriptionImages
        {

            get
            {
                return Images;

            }
            set
            {
                Images = value;
                OnPropertyChanged(nameof(PrescriptionImages));
            }
        }

        /// <summary>
        /// Loads an existing prescription's data while the loader overlay is shown. The hospital
        /// list from the API is awaited first, then the photos for the given prescription id, and
        /// then the overlay is hidden.
        /// </summary>
        public async void BindPrescrDetails(int id)
        {
            cnt_actBackgnd.IsVisible = true;
            st_layer.IsVisible = true;
            ai_loader.IsRunning = true;
            ai_loader.IsVisible = true;
            ai_loader.IsEnabled = true;
            lbl_loatext.Text = AppResources.fetchdata;
            await GetDoctorHospitalApiList();
            await GetPrescriptionPhotos(id);
            ai_loader.IsEnabled = false;
            ai_loader.IsVisible = false;
            ai_loader.IsRunning = false;
            st_layer.IsVisible = false;
            cnt_actBackgnd.IsVisible = false;
        }
    }
}
