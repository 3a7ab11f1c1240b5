/*
 * Shows one image full screen for a doctor profile, a patient, a medicine or an FAI medicine
 * entry. The mode comes from the string passed to the constructor and is kept in IsNavigtion,
 * which then decides the toolbar, the title, which table is read and where back navigation goes.
 * BindImage first looks for a locally cached file path in the matching SQLite table; when none is
 * stored, it asks the blob endpoint for a URL, downloads the file into a local folder, writes that
 * path back to the table and displays it. In doctor modes the toolbar adds Edit and Save: Edit
 * opens a camera/gallery popup, the new picture lands in ProfileBytes (on Android through
 * ApiConstants.ImageDetailList, which OnAppearing consumes), and Save uploads those bytes and
 * refreshes the stored profile. Back actions clear IsNavigtion, so later back presses fall through
 * to a plain modal pop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using PCLStorage;
using ZenbeNo.Utils;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System.IO;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using ZenbeNo.Models;
using ZenbeNo.Resx;
using System.Globalization;
using ZenbeNo.Services.DataBase.DBInterfaces;
using Plugin.Messaging;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.PCLUtils;
using ZenbeNo.Services.WebAPI;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Models.WebAPIModelsAsync;
using System.Net.Http.Headers;






namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LargeImageView : ContentPage
    {
        /// <summary>
        /// File name sent as "FileName" to the blob endpoint when no local copy of the large image
        /// exists.
        /// </summary>
        public string ImageURI = "";
        /// <summary>
        /// Mode string set from the constructor's Name argument. The code checks "Patient",
        /// "Medicine", "ScheMedView", "FAIMedView", "Doctor" and "DoctorM"; any other value gets
        /// the doctor toolbar but loads no image in BindImage. Back handlers reset it to an empty
        /// string.
        /// </summary>
        public string IsNavigtion = "";
        /// <summary>
        /// Key of the row being shown, and its column depends on the mode: DoctorID for doctors,
        /// UserID for patients, Id in patientmedicineslist for medicines and FAIRepPresMedId for
        /// FAI medicines.
        /// </summary>
        public int ID;
        /// <summary>
        /// Doctor profile rows from the local database. Element 0 supplies the cached large image
        /// path and, in UpdateImage, the fallback local file to upload.
        /// </summary>
        public List<doctorprofiledetails> ProfileDetails = new List<doctorprofiledetails>();

        /// <summary>
        /// Rows for the "Medicine" and "ScheMedView" modes, read by ID; only element 0 is used.
        /// </summary>
        public List<patientmedicineslist> MedicineDetails = new List<patientmedicineslist>();
        public List<patientslist> PatientProfile = new List<patientslist>();
        public List<doctorlogindetails> LoginDetails = new List<doctorlogindetails>();
        /// <summary>
        /// Last response of the doctor-details API, kept by GetDoctorProfile.
        /// </summary>
        public DoctorDetailsModel ObjDoctorDetails = new DoctorDetailsModel();
        /// <summary>
        /// Bytes that Save uploads. Off Android they are filled by PickPictureAsync or
        /// TakePictureAsync, on Android by OnAppearing from the crop result, and otherwise from the
        /// existing profile file in UpdateImage.
        /// </summary>
        public byte[] ProfileBytes;

        /// <summary>
        /// Rows for the FAIMedView mode, read by ID; only element 0 is used.
        /// </summary>
        public List<pafaimedicinedetails> FAIMedDetails = new List<pafaimedicinedetails>();

        #region LargeImage
        /// <summary>
        /// Stores the arguments, builds the toolbar for the mode and starts loading the image.
        /// IsNavigtion must be assigned before the view methods run, because they call OnAppearing,
        /// which reads it to set the title.
        /// </summary>
        public LargeImageView(string FileName, int id, string Name)
		{
			InitializeComponent ();
			// Binds the page to itself so XAML bindings can reach the public members here.
			BindingContext = this;
            ImageURI = FileName;
            ID = id;
            IsNavigtion = Name;
            // "Medicine", "ScheMedView" and "FAIMedView" share the back-only toolbar. Anything not
            // matched, including "Doctor" and "DoctorM", gets the editable doctor toolbar.
            if (IsNavigtion == "Patient")
            {

                PatientView();
            }
            else if (IsNavigtion == "Medicine")
            {
                MedicineView();
            }
            else if (IsNavigtion == "ScheMedView")
            {
                MedicineView();
            }
            else if (IsNavigtion == "FAIMedView")
            {
                MedicineView();
            }
            else
            {
                DoctorsView();
            }

            // BindImage is async void, so the constructor returns before the image is loaded; the
            // picture and the loader overlay update later on their own.
            BindImage();

            // The in-page back button follows the same navigation rules as the toolbar Back item.
            imv_back.Clicked += (s, e) =>
            {
                GotoBack();
            };
        }
        /// <summary>
        /// Rebuilds the toolbar with Save, Edit and Back for the doctor image. UpdateImage clears
        /// the toolbar while uploading and calls this again after a failure to restore the buttons.
        /// </summary>
        public void DoctorsView()
        {
            // Clearing first keeps repeated calls from stacking duplicate buttons.
            ToolbarItems.Clear();
            // Runs the appearance logic now so the title and hidden loader are set while the page
            // is built. The platform calls OnAppearing again when the page is shown, and a pending
            // Take or Pick flag or crop result is consumed by whichever of these calls runs first.
            this.OnAppearing();
            var save = new ToolbarItem { Text = "Save" ,Priority = 0,Order=ToolbarItemOrder.Primary};
            var edit = new ToolbarItem { Text = "Edit",Priority = 1, Order = ToolbarItemOrder.Primary };
            var back = new ToolbarItem { Text = "Back" ,Priority = 2, Order = ToolbarItemOrder.Primary };
            // Android and iOS take bare image names, while WPF and UWP get the same files under
            // the Assets folder; other platforms keep text-only items.
            if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
            {

                var Edit_finalImgSource = "edit_white.png";
                var Save_finalImgSource = "saveicon.png";
                var Back_finalImgSource = "back_icon.png";
                back.Icon = Back_finalImgSource;
                edit.Icon = Edit_finalImgSource;
                save.Icon = Save_finalImgSource;
            }
            if (Device.RuntimePlatform == Device.WPF || Device.RuntimePlatform == Device.UWP)
            {
                var Edit_finalImgSource = "Assets/edit_white.png";
                var Save_finalImgSource = "Assets/saveicon.png";
                var Back_finalImgSource = "Assets/back_icon.png";
                back.Icon = Back_finalImgSource;
                edit.Icon = Edit_finalImgSource;
                save.Icon = Save_finalImgSource;
            }
            // Edit opens the camera/gallery popup rather than EditPhoto. When this page appears
            // again, OnAppearing reads the ApiConstants flags and ImageDetailList.
            edit.Clicked += (s, e) =>
            {
                AddPhotoscamgal();
            };
            // Save uploads whatever is in ProfileBytes, or the existing profile file when nothing
            // new was picked.
            save.Clicked += (s, e) =>
            {
                UpdateImage();
            };
            ToolbarItems.Add(save);
            ToolbarItems.Add(edit);
            ToolbarItems.Add(back);

            back.Clicked += (s, e) =>
            {
                GotoBack();
            };
        }
        /// <summary>
        /// Patient mode shows a view-only toolbar that holds only Back.
        /// </summary>
        public void PatientView()
        {
            ToolbarItems.Clear();
            this.OnAppearing();
            var back = new ToolbarItem { Text = "Back", Priority = 2, Order = ToolbarItemOrder.Primary };
            if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
            {
                var Back_finalImgSource = "back_icon.png";
                back.Icon = Back_finalImgSource;
            }
            if (Device.RuntimePlatform == Device.WPF || Device.RuntimePlatform == Device.UWP)
            {
                var Back_finalImgSource = "Assets/back_icon.png";
                back.Icon = Back_finalImgSource;
            }
            ToolbarItems.Add(back);

            back.Clicked += (s, e) =>
            {
                GotoBack();
            };
        }
        /// <summary>
        /// Shared by the three medicine modes; like PatientView, it offers only Back.
        /// </summary>
        public void MedicineView()
        {
            ToolbarItems.Clear();
            this.OnAppearing();
            var back = new ToolbarItem { Text = "Back", Priority = 2, Order = ToolbarItemOrder.Primary };
            if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
            {
                var Back_finalImgSource = "back_icon.png";
                back.Icon = Back_finalImgSource;
            }
            if (Device.RuntimePlatform == Device.WPF || Device.RuntimePlatform == Device.UWP)
            {
                var Back_finalImgSource = "Assets/back_icon.png";
                back.Icon = Back_finalImgSource;
            }
            ToolbarItems.Add(back);

            back.Clicked += (s, e) =>
            {
                GotoBack();
            };
        }

        /// <summary>
        /// Chooses where to go after leaving the preview, based on IsNavigtion. Navigation calls
        /// are not awaited, so a pop and the push that follows are both started back to back.
        /// </summary>
        public void GotoBack()
        {
            // "DoctorM" replaces this modal with a fresh MasterPage, without animation.
            if (IsNavigtion == "DoctorM")
            {
                IsNavigtion = "";
                Navigation.PopModalAsync();
                Navigation.PushModalAsync(new MasterPage(), false);
                return;
            }
            // "Doctor" replaces this modal with a new DoctorProfile inside a NavigationPage; both
            // values of ApiConstants.IsEditProfile lead to that same navigation.
            if (IsNavigtion == "Doctor")
            {
                IsNavigtion = "";

                if (ApiConstants.IsEditProfile)
                {
                    Navigation.PopModalAsync();
                    Navigation.PushModalAsync(new NavigationPage(new DoctorProfile()), false);
                }
                else
                {
                    Navigation.PopModalAsync();
                    Navigation.PushModalAsync(new NavigationPage(new DoctorProfile()), false);
                }
                return;
            }
            if (IsNavigtion == "Medicine")
            {
                IsNavigtion = "";
                // Hands the ID back through the shared ApiConstants.MedicineID before popping; for
                // example, ID 42 leaves MedicineID at 42 for the page shown next.
                ApiConstants.MedicineID = ID;
                var UserID = ApiConstants.UserID;
                Navigation.PopModalAsync();
                return;
            }
            if (IsNavigtion == "ScheMedView")
            {
                IsNavigtion = "";
                Navigation.PopModalAsync();
                return;
            }
            // This branch leaves IsNavigtion as "FAIMedView", so a second call takes the same
            // branch again.
            if (IsNavigtion == "FAIMedView")
            {
                Navigation.PopModalAsync();
                return;
            }
            // Clears the toolbar and the mode before popping. The else branch covers "" and any
            // unmatched mode with a plain pop.
            if (IsNavigtion == "Patient")
            {
                ToolbarItems.Clear();
                IsNavigtion = "";
                var Userid = ID;
                Navigation.PopModalAsync();
            }
            else
            {
                Navigation.PopModalAsync();
            }

        }

        /// <summary>
        /// Lets the user choose between gallery and camera in an action sheet. The empty string
        /// fills the destruction-button slot; cancelling returns "Cancel", which matches neither
        /// branch, so nothing happens.
        /// </summary>
        public async void EditPhoto()
        {

            var action = await DisplayActionSheet("Select", "Cancel", "", "From Gallery", "Take Photo");
            if (action == "From Gallery")
            {
                await PickPictureAsync();
            }
            else if (action == "Take Photo")
            {
                await TakePictureAsync();

            }
        }
        /// <summary>
        /// Opens the gallery picker and routes the picked file: on Android it queues it for the
        /// crop screen, and elsewhere it shows it and loads its bytes at once. Returns null when
        /// the user cancels or anything throws, and an empty string otherwise, since imagename is
        /// never reassigned.
        /// </summary>
        public async Task<string> PickPictureAsync()
        {
            MediaFile filepath = null;
            string pathImg = string.Empty;
            string imagename = string.Empty;
            try
            {
                filepath = await CrossMedia.Current.PickPhotoAsync();
               
                // A null MediaFile means the picker was dismissed, which ends the method with
                // null.
                if (filepath == null) return null;
                pathImg = filepath.Path;

                // On Android the crop activity takes over. The crop result is read back in
                // OnAppearing from ApiConstants.ImageDetailList[0] once this page appears again,
                // so ProfileBytes is not set here.
                if (Device.RuntimePlatform == Device.Android)
                {
                    var img = new ImageDetails();
                    img.Image_path = pathImg;
                    img.Cropimage_path = pathImg;
                    img.Navigation = "DoctorProfile";
                    img.Scale = true;
                    // Both paths start as the original file, so OnAppearing has a displayable path
                    // even before cropping updates it. The "DoctorProfile" tag and the Scale flag
                    // are not read anywhere on this page.
                    ApiConstants.ImageDetailList.Add(img);
                    DependencyService.Get<IAndroidToast>().StartCropActivity();
                }
                else
                {
                    // Off Android there is no crop step, so the picked file is shown immediately
                    // and its bytes become the upload payload for Save.
                    imv_largeview.Source = pathImg;
                    ProfileBytes = await PCLImageFilePath.GetBytesFromImagePath(pathImg);
                }
            }

            catch (Exception ex)
            {
                // Any failure, including one from reading the bytes, is swallowed and reported to
                // the caller only as null.
                var message = ex.Message.ToString();
                return null;

            }
            finally
            {

                // Disposes the MediaFile after its path has been used; the page keeps only the
                // path string and any bytes already read.
                if (filepath != null)
                {
                    filepath.Dispose();
                }
            }

            return imagename;
        }
        /// <summary>
        /// Same flow as PickPictureAsync, but captures a new photo; null again means cancelled or
        /// failed, and an empty string means success.
        /// </summary>
        public async Task<string> TakePictureAsync()
        {
            MediaFile filepath = null;
            string pathImg = string.Empty;
            string imageName = string.Empty;
            try
            {

                // Starts the capture with the front camera as the default device.
                filepath = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions { DefaultCamera = CameraDevice.Front });
               

                if (filepath == null) return null;
                pathImg = filepath.Path;

                // Android again defers to the crop activity and OnAppearing; other platforms show
                // the photo and read its bytes right away.
                if (Device.RuntimePlatform == Device.Android)
                {
                    var img = new ImageDetails();
                    img.Image_path = pathImg;
                    img.Cropimage_path = pathImg;
                    img.Navigation = "DoctorProfile";
                    img.Scale = true;
                    ApiConstants.ImageDetailList.Add(img);
                    DependencyService.Get<IAndroidToast>().StartCropActivity();
                }
                else
                {
                    imv_largeview.Source = pathImg;
                    ProfileBytes = await PCLImageFilePath.GetBytesFromImagePath(pathImg);
                }
            }

            catch (Exception ex)
            {
                var message = ex.Message.ToString();
                return null;

            }
            finally
            {

                if (filepath != null)
                {
                    filepath.Dispose();
                }
            }

            return imageName;
        }
        /// <summary>
        /// Loads the image for the current mode, preferring a path already cached in the local
        /// database and downloading only when that path is null or empty. Each branch reads element
        /// 0 of its query, so a row for the lookup is expected to exist. Unmatched modes load
        /// nothing.
        /// </summary>
        public async void BindImage()
        {
            // Both doctor modes read the doctor profile list without filtering by ID; ID is used
            // only when the download path writes the new file path back.
            if (IsNavigtion == "Doctor" || IsNavigtion == "DoctorM")
            {
                ProfileDetails = await DoctorinfoDBServices.GetDoctorProfileDetails();
                // A stored path means the file was downloaded before, so no network call is made.
                if (ProfileDetails[0].LargeImageFilePath != null && ProfileDetails[0].LargeImageFilePath != "")
                {
                    imv_largeview.Source = ProfileDetails[0].LargeImageFilePath;
                }
                else
                {
                    // The result is not needed here, because GetDoctorLargeImage sets the image
                    // source itself on success.
                    var photostatus = await GetDoctorLargeImage(ImageURI, ID);
                }
            }
            else if (IsNavigtion == "Medicine")
            {
                // "Medicine" and "ScheMedView" share the same table and lookup.
                MedicineDetails = await PatientsinfoDBServices.GetMedicinesDetails(ID);
                if (MedicineDetails[0].LargeImageFilePath != null && MedicineDetails[0].LargeImageFilePath != "")
                {
                    imv_largeview.Source = MedicineDetails[0].LargeImageFilePath;
                }
                else
                {
                    var photostatus = await GetMedicineLargeImage(ImageURI, ID);
                }
            }
            else if (IsNavigtion == "ScheMedView")
            {
                MedicineDetails = await PatientsinfoDBServices.GetMedicinesDetails(ID);
                if (MedicineDetails[0].LargeImageFilePath != null && MedicineDetails[0].LargeImageFilePath != "")
                {
                    imv_largeview.Source = MedicineDetails[0].LargeImageFilePath;
                }
                else
                {
                    var photostatus = await GetMedicineLargeImage(ImageURI, ID);
                }
            }
            else if (IsNavigtion == "FAIMedView")
            {
                // For FAI medicines the cache check reads LocalFilePath, while the download path
                // stores and then shows LargeImageFilePath.
                FAIMedDetails = await PatientsinfoDBServices.GetFAIMediBYID(ID);
                if (FAIMedDetails[0].LocalFilePath != null && FAIMedDetails[0].LocalFilePath != "")
                {
                    imv_largeview.Source = FAIMedDetails[0].LocalFilePath;
                }
                else
                {
                    var photostatus = await GetFAIMedicineLargeImage(ImageURI, ID);
                }
            }
            else if (IsNavigtion == "Patient")
            {

                // Patients are looked up with ID as UserID, the same key that
                // UpdatePatientLargeImagePath writes to.
                PatientProfile = await PatientsinfoDBServices.GetPatientsByID(ID);

                if (PatientProfile[0].LargeImageFilePath != null && PatientProfile[0].LargeImageFilePath != "")
                {
                    imv_largeview.Source = PatientProfile[0].LargeImageFilePath;
                }
                else
                {
                    var photostatus = await GetPatientLargeImage(ImageURI, ID);
                }
            }
        }
        /// <summary>
        /// Downloads the doctor's large image and caches it: blob URL request, local save under
        /// "DoctorLargeImage", database update, reload and display. Returns true only when the
        /// database update ran without error; being offline, an empty URL, a failed save or any
        /// exception gives false. The loader overlay is hidden on every exit path.
        /// </summary>
        public async Task<bool> GetDoctorLargeImage(string ImagePath, int doctorid)
        {
            bool IsInserted = false;
            try
            {

                string PhotoTapApi = ApiConstants.GetBlobUrl;

                // Request body for the blob endpoint: the file name and a fixed "Image" entity
                // type.
                JObject ObjPhotoTap = new JObject();
                ObjPhotoTap.Add("FileName", ImagePath);
                ObjPhotoTap.Add("EntityType", "Image");
                // When offline, nothing is fetched and the user gets the check-internet alert.
                if (CheckInternet.IsConnecttoNET())
                {
                   // Shows the dimmed background and spinner while the URL is fetched and the file
                   // is downloaded.
                   cnt_actBackgnd.IsVisible = true;
                    ai_loader.IsEnabled = true;
                    ai_loader.IsRunning = true;
                    ai_loader.IsVisible = true;
                    // A null or empty result skips the download and leaves IsInserted false.
                    var PhotoPath = await CommonMethods.BlobURLFetch(ObjPhotoTap, PhotoTapApi);
                    if (PhotoPath != null && PhotoPath != "")
                    {
                        // Each entity kind saves into its own named folder, and the returned
                        // folder is passed to the save call.
                        var DoctorLargeImage = await PCLImageFilePath.CreateLargeImagesFolder("DoctorLargeImage");
                        var FilePath = await PCLImageFilePath.StoreURLImagesLocally(DoctorLargeImage, PhotoPath);
                        if (FilePath != null && FilePath != "")
                        {
                            // Unlike the patient and medicine variants, this update runs
                            // synchronously and blocks until the database write completes.
                            IsInserted = UpdateDoctorLargeImagePath(FilePath, doctorid);
                            if (IsInserted == true)
                            {
                                // Re-reads the profile so the displayed source is the stored
                                // value, the same path BindImage will find next time.
                                ProfileDetails = await DoctorinfoDBServices.GetDoctorProfileDetails();
                                imv_largeview.Source = ProfileDetails[0].LargeImageFilePath;
                                ai_loader.IsEnabled = false;
                                ai_loader.IsRunning = false;
                                ai_loader.IsVisible = false;
                                cnt_actBackgnd.IsVisible = false;
                            }
                        }

                    }
                    // Hides the loader again whatever the outcome, covering the empty-URL and
                    // failed-save paths that skip the inner block.
                    ai_loader.IsEnabled = false;
                    ai_loader.IsRunning = false;
                    ai_loader.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                }
                else
                {
                    IsInserted = false;
                    ai_loader.IsEnabled = false;
                    ai_loader.IsRunning = false;
                    ai_loader.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the fetch, save or reload end here; the loader is hidden and
                // false is returned without telling the user.
                IsInserted = false;
                var message = ex.Message.ToString();
                ai_loader.IsEnabled = false;
                ai_loader.IsRunning = false;
                ai_loader.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            }
            return IsInserted;
        }
        /// <summary>
        /// Writes the cached path into doctorprofiledetails for one DoctorID, with positional ?
        /// placeholders bound in order. Wait blocks the calling thread; any exception, including
        /// one wrapped by Wait, is caught and yields false.
        /// </summary>
        public bool UpdateDoctorLargeImagePath(string LargeImagePath, int doctorid)
        {
            bool IsUpdated = false;
            try
            {
                    App.Database.DBConnection().ExecuteAsync("update doctorprofiledetails set LargeImageFilePath = ? where DoctorID = ? ", LargeImagePath, doctorid).Wait();
                IsUpdated = true;

            }
            catch (Exception ex)
            {
                var s = ex.Message.ToString();
            }
            return IsUpdated;
        }
        /// <summary>
        /// Patient counterpart of GetDoctorLargeImage: files go under "UserLargeImage", and the
        /// patientslist row for userid is updated and re-read. The same true/false and loader rules
        /// apply.
        /// </summary>
        public async Task<bool> GetPatientLargeImage(string ImagePath, int userid)
        {
            bool IsInserted = false;
            try
            {

                string PhotoTapApi = ApiConstants.GetBlobUrl;

                JObject ObjPhotoTap = new JObject();
                ObjPhotoTap.Add("FileName", ImagePath);
                ObjPhotoTap.Add("EntityType", "Image");
                if (CheckInternet.IsConnecttoNET())
                {
                    cnt_actBackgnd.IsVisible = true;
                    ai_loader.IsEnabled = true;
                    ai_loader.IsRunning = true;
                    ai_loader.IsVisible = true;
                    var PhotoPath = await CommonMethods.BlobURLFetch(ObjPhotoTap, PhotoTapApi);
                    if (PhotoPath != null && PhotoPath != "")
                    {
                        var DoctorLargeImage = await PCLImageFilePath.CreateLargeImagesFolder("UserLargeImage");
                        var FilePath = await PCLImageFilePath.StoreURLImagesLocally(DoctorLargeImage, PhotoPath);
                        if (FilePath != null && FilePath != "")
                        {
                            // Here the database update is awaited rather than blocked on.
                            IsInserted = await UpdatePatientLargeImagePath(FilePath, userid);
                            if (IsInserted == true)
                            {
                                // Reloads by userid, so the displayed path is the one just
                                // written.
                                PatientProfile = await PatientsinfoDBServices.GetPatientsByID(userid);
                                imv_largeview.Source = PatientProfile[0].LargeImageFilePath;
                                ai_loader.IsEnabled = false;
                                ai_loader.IsRunning = false;
                                ai_loader.IsVisible = false;
                                cnt_actBackgnd.IsVisible = false;
                            }
                        
                        }
                    }
                    ai_loader.IsEnabled = false;
                    ai_loader.IsRunning = false;
                    ai_loader.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                }
                else
                {
                    IsInserted = false;
                    ai_loader.IsEnabled = false;
                    ai_loader.IsRunning = false;
                    ai_loader.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                IsInserted = false;
                var message = ex.Message.ToString();
                ai_loader.IsEnabled = false;
                ai_loader.IsRunning = false;
                ai_loader.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            }
            return IsInserted;
        }
        /// <summary>
        /// Sets LargeImageFilePath on the patientslist row whose UserID matches. Returns false only
        /// when the statement throws, so an update that matches no row still reports true.
        /// </summary>
        public async Task<bool> UpdatePatientLargeImagePath(string LargeImagePath, int userid)
        {
            bool IsUpdated = false;
            try
            {
                await App.Database.DBConnection().ExecuteAsync("update patientslist set LargeImageFilePath = ? where UserID = ? ", LargeImagePath, userid);
                IsUpdated = true;

            }
            catch (Exception ex)
            {
                var s = ex.Message.ToString();
            }
            return IsUpdated;
        }
        /// <summary>
        /// Medicine counterpart: saves under "MediciLargeImage", updates patientmedicineslist by Id
        /// and shows the stored path, with the same return and loader rules.
        /// </summary>
        public async Task<bool> GetMedicineLargeImage(string ImagePath, int id)
        {
            bool IsInserted = false;
            try
            {

                string PhotoTapApi = ApiConstants.GetBlobUrl;

                JObject ObjPhotoTap = new JObject();
                ObjPhotoTap.Add("FileName", ImagePath);
                ObjPhotoTap.Add("EntityType", "Image");
                if (CheckInternet.IsConnecttoNET())
                {
                    cnt_actBackgnd.IsVisible = true;
                    ai_loader.IsEnabled = true;
                    ai_loader.IsRunning = true;
                    ai_loader.IsVisible = true;
                    var PhotoPath = await CommonMethods.BlobURLFetch(ObjPhotoTap, PhotoTapApi);
                    if (PhotoPath != null && PhotoPath != "")
                    {
                        var DoctorLargeImage = await PCLImageFilePath.CreateLargeImagesFolder("MediciLargeImage");
                        var  FilePath = await PCLImageFilePath.StoreURLImagesLocally(DoctorLargeImage, PhotoPath);
                        if (FilePath != null && FilePath != "")
                        {
                            // The row is updated by the id argument but re-read by the ID field;
                            // BindImage passes ID, so both refer to the same row.
                            IsInserted = await UpdateMedicineLargeImagePath(FilePath, id);
                            if (IsInserted == true)
                            {
                                MedicineDetails = await PatientsinfoDBServices.GetMedicinesDetails(ID);
                                imv_largeview.Source = MedicineDetails[0].LargeImageFilePath;
                                ai_loader.IsEnabled = false;
                                ai_loader.IsRunning = false;
                                ai_loader.IsVisible = false;
                                cnt_actBackgnd.IsVisible = false;
                            }
                        }
                    }
                    ai_loader.IsEnabled = false;
                    ai_loader.IsRunning = false;
                    ai_loader.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                }
                else
                {
                    IsInserted = false;
                    ai_loader.IsEnabled = false;
                    ai_loader.IsRunning = false;
                    ai_loader.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                IsInserted = false;
                var message = ex.Message.ToString();
                ai_loader.IsEnabled = false;
                ai_loader.IsRunning = false;
                ai_loader.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            }
            return IsInserted;
        }
        /// <summary>
        /// Sets LargeImageFilePath on the patientmedicineslist row whose Id matches. Returns false
        /// only when the statement throws, and true even if no row matched.
        /// </summary>
        public async Task<bool> UpdateMedicineLargeImagePath(string LargeImagePath, int id)
        {
            bool IsUpdated = false;
            try
            {
                await App.Database.DBConnection().ExecuteAsync("update patientmedicineslist set LargeImageFilePath = ? where Id = ? ", LargeImagePath, id);
                IsUpdated = true;

            }
            catch (Exception ex)
            {
                var s = ex.Message.ToString();
            }
            return IsUpdated;
        }
        /// <summary>
        /// FAI medicine counterpart: it shares the "MediciLargeImage" folder with the other
        /// medicine modes, updates pafaimedicinedetails by FAIRepPresMedId and displays the stored
        /// LargeImageFilePath.
        /// </summary>
        public async Task<bool> GetFAIMedicineLargeImage(string ImagePath, int id)
        {
            bool IsInserted = false;
            try
            {

                string PhotoTapApi = ApiConstants.GetBlobUrl;

                JObject ObjPhotoTap = new JObject();
                ObjPhotoTap.Add("FileName", ImagePath);
                ObjPhotoTap.Add("EntityType", "Image");
                if (CheckInternet.IsConnecttoNET())
                {
                    cnt_actBackgnd.IsVisible = true;
                    ai_loader.IsEnabled = true;
                    ai_loader.IsRunning = true;
                    ai_loader.IsVisible = true;
                    var PhotoPath = await CommonMethods.BlobURLFetch(ObjPhotoTap, PhotoTapApi);
                    if (PhotoPath != null && PhotoPath != "")
                    {
                        var DoctorLargeImage = await PCLImageFilePath.CreateLargeImagesFolder("MediciLargeImage");
                        var FilePath = await PCLImageFilePath.StoreURLImagesLocally(DoctorLargeImage, PhotoPath);
                        if (FilePath != null && FilePath != "")
                        {
                            IsInserted = await UpdateFAIMediLargeImagePath(FilePath, id);
                            if (IsInserted == true)
                            {
                                // Re-reads by the ID field, which BindImage also passed in as id.
                                FAIMedDetails = await PatientsinfoDBServices.GetFAIMediBYID(ID);
                                imv_largeview.Source = FAIMedDetails[0].LargeImageFilePath;
                                ai_loader.IsEnabled = false;
                                ai_loader.IsRunning = false;
                                ai_loader.IsVisible = false;
                                cnt_actBackgnd.IsVisible = false;
                            }
                        }
                    }
                    ai_loader.IsEnabled = false;
                    ai_loader.IsRunning = false;
                    ai_loader.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                }
                else
                {
                    IsInserted = false;
                    ai_loader.IsEnabled = false;
                    ai_loader.IsRunning = false;
                    ai_loader.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                IsInserted = false;
                var message = ex.Message.ToString();
                ai_loader.IsEnabled = false;
                ai_loader.IsRunning = false;
                ai_loader.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            }
            return IsInserted;
        }
        /// <summary>
        /// Sets LargeImageFilePath on the pafaimedicinedetails row whose FAIRepPresMedId matches;
        /// returns false only when the statement throws.
        /// </summary>
        public async Task<bool> UpdateFAIMediLargeImagePath(string LargeImagePath, int id)
        {
            bool IsUpdated = false;
            try
            {
                await App.Database.DBConnection().ExecuteAsync("Update pafaimedicinedetails set LargeImageFilePath = ? where FAIRepPresMedId = ? ", LargeImagePath, id);
                IsUpdated = true;

            }
            catch (Exception ex)
            {
                var s = ex.Message.ToString();
            }
            return IsUpdated;
        }
        /// <summary>
        /// Runs on each appearance and also when the view methods call it directly. It sets an
        /// upper-case title for the mode, hides the loader, runs any capture requested through the
        /// shared Take/Pick flags, and on Android applies a finished crop result.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // Patients get the patient-preview title, all three medicine modes get the
            // medicine-preview title, and every other mode gets the profile-preview title.
            if (IsNavigtion == "Patient")
            {
                var title = AppResources.patprofilepre;
                try
                {
                    // Upper-cases with the current culture's casing rules. If that throws, for
                    // example on a null resource string, the unchanged title is used.
                    Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(title);
                }
                catch (Exception ex)
                {
                    var s = ex.Message.ToString();
                    Title = title;

                }
            }
            else if (IsNavigtion == "Medicine")
            {
                var title = AppResources.medpreview;
                try
                {
                    Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(title);
                }
                catch (Exception ex)
                {
                    var s = ex.Message.ToString();
                    Title = title;

                }
            }
            else if (IsNavigtion == "ScheMedView")
            {
                var title = AppResources.medpreview;
                try
                {
                    Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(title);
                }
                catch (Exception ex)
                {
                    var s = ex.Message.ToString();
                    Title = title;

                }
            }
            else if (IsNavigtion == "FAIMedView")
            {
                var title = AppResources.medpreview;
                try
                {
                    Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(title);
                }
                catch (Exception ex)
                {
                    var s = ex.Message.ToString();
                    Title = title;

                }
            }
            else
            {
                var title = AppResources.profilepreview;
                try
                {
                    Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(title);
                }
                catch (Exception ex)
                {
                    var s = ex.Message.ToString();
                    Title = title;

                }
            }
            // Resets the loader overlay each time the page appears, so a spinner left on by an
            // interrupted load does not stay over the returning page.
            ai_loader.IsEnabled = false;
            ai_loader.IsRunning = false;
            ai_loader.IsVisible = false;
            cnt_actBackgnd.IsVisible = false;


            // The flags are set outside this page. Each is cleared before its capture starts, so a
            // later appearance cannot start the same capture again.
            if (ApiConstants.Take)
            {
                ApiConstants.Take = false;
                await TakePictureAsync();
            }
            if (ApiConstants.Pick)
            {
                ApiConstants.Pick = false;
                await PickPictureAsync();
            }
            // Only Android sends pictures through the crop activity, so only Android reads the
            // queued result here.
            if (Device.RuntimePlatform == Device.Android)
            {
                if (ApiConstants.ImageDetailList.Count > 0)
                {
                    // Uses only the first queued entry: its cropped path for display and its Bytes
                    // as the upload payload for Save.
                    imv_largeview.Source = ApiConstants.ImageDetailList[0].Cropimage_path;
                    ProfileBytes = ApiConstants.ImageDetailList[0].Bytes;
                    // Replaces the shared list with an empty one so the same result is not applied
                    // again on the next appearance.
                    ApiConstants.ImageDetailList = new List<ImageDetails>();
                }
            }
        }
        #endregion LargeImage

        /// <summary>
        /// Handles the hardware back button with the same mode rules as GotoBack, except that
        /// "Medicine" does not set ApiConstants.MedicineID and "FAIMedView" clears IsNavigtion.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // Navigation is queued onto the main thread because this override must return a result
            // synchronously.
            Device.BeginInvokeOnMainThread(async () =>
            {

                if (IsNavigtion == "DoctorM")
                {
                    IsNavigtion = "";

                    Navigation.PopModalAsync();
                    Navigation.PushModalAsync(new MasterPage(), false);
                    return;
                }
                if (IsNavigtion == "Doctor")
                {
                    IsNavigtion = "";

                    if (ApiConstants.IsEditProfile)
                    {
                        Navigation.PopModalAsync();
                        Navigation.PushModalAsync(new NavigationPage(new DoctorProfile()), false);
                    }
                    else
                    {
                        Navigation.PopModalAsync();
                        Navigation.PushModalAsync(new NavigationPage(new DoctorProfile()), false);
                    }
                    return;
                }
                if (IsNavigtion == "Medicine")
                {
                    IsNavigtion = "";
                    Navigation.PopModalAsync();
                    return;
                }
                if (IsNavigtion == "ScheMedView")
                {
                    IsNavigtion = "";
                    Navigation.PopModalAsync();
                    return;
                }
                if (IsNavigtion == "FAIMedView")
                {
                    IsNavigtion = "";
                    Navigation.PopModalAsync();
                    return;
                }
                if (IsNavigtion == "Patient")
                {
                    IsNavigtion = "";
                    var Userid = ID;
                    Navigation.PopModalAsync();
                }
                else
                {
                    Navigation.PopModalAsync();
                }
            });
            // Returning true suppresses the default back handling, so only the queued navigation
            // above runs.
            return true;

        }
        #region CallPhoto
        /// <summary>
        /// Uploads the doctor image and refreshes the stored profile. The toolbar is cleared first
        /// so Save and Edit cannot be pressed during the upload, and DoctorsView restores it on the
        /// failure paths; on success the page navigates away instead.
        /// </summary>
        public async void UpdateImage()
        {
            try
            {
                ToolbarItems.Clear();


                WebAPICommonResponse objPhotoSaveToServer_ApiRes = new WebAPICommonResponse();
                // When nothing new was chosen, the existing local profile file is read instead,
                // which relies on ProfileDetails having been loaded by BindImage.
                if (ProfileBytes == null)
                {
                    ProfileBytes = await PCLImageFilePath.GetBytesFromImagePath(ProfileDetails[0].LocalFilePath);
                }

                string Apiname = ApiConstants.UpdateDoctorImage;

                JObject ObjSaveImage = new JObject();
                // Uploads only when the shown doctor is the logged-in one: LoginDoctorID 7 with ID
                // 7 sends the request, while ID 9, or a LoginDoctorID of 0, skips everything and
                // leaves the toolbar empty with no message.
                if (ApiConstants.LoginDoctorID > 0 && ApiConstants.LoginDoctorID == ID)
                {
                    ObjSaveImage.Add("DoctorID", ApiConstants.LoginDoctorID);
                    ObjSaveImage.Add("RoleID", ApiConstants.LoginDoctorRoleID);
                    // Json.NET writes a byte array as a base64 string in the request body.
                    ObjSaveImage.Add("ByteStream", ProfileBytes);


                    if (CheckInternet.IsConnecttoNET())
                    {
                        try
                        {

                            cnt_actBackgnd.IsVisible = true;
                            ai_loader.IsRunning = true;
                            ai_loader.IsVisible = true;
                            ai_loader.IsEnabled = true;
                            objPhotoSaveToServer_ApiRes = await DoctorinfoApiServices.SaveDoctorImage(ObjSaveImage, Apiname);
                            // IsSuccessful decides the outcome; when it is false, ErrorMessage is
                            // shown to the user.
                            if (objPhotoSaveToServer_ApiRes.IsSuccessful == true)
                            {
                                try
                                {

                                    // Pulls the updated profile from the server into the local
                                    // database before confirming, so the profile page reached
                                    // through GotoBack reads fresh data.
                                    await GetDoctorProfile();
                                    ai_loader.IsRunning = false;
                                    ai_loader.IsVisible = false;
                                    ai_loader.IsEnabled = false;
                                    cnt_actBackgnd.IsVisible = false;
                                    await DisplayAlert(AppResources.success, AppResources.picupsucale, AppResources.ok);
                                    // Leaves the page by the current mode's rule, which for
                                    // "Doctor" and "DoctorM" opens DoctorProfile or MasterPage.
                                    GotoBack();

                                }
                                catch (Exception ex)
                                {
                                    ai_loader.IsRunning = false;
                                    ai_loader.IsVisible = false;
                                    ai_loader.IsEnabled = false;
                                    cnt_actBackgnd.IsVisible = false;
                                    ex.Message.ToString();
                                    // A failure after a successful upload still reports failure
                                    // and restores the toolbar, because the local refresh did not
                                    // finish.
                                    DoctorsView();
                                    await DisplayAlert(AppResources.failed, AppResources.picupfaiale, AppResources.ok);
                                }
                            }
                            else
                            {

                                ai_loader.IsRunning = false;
                                ai_loader.IsVisible = false;
                                ai_loader.IsEnabled = false;
                                cnt_actBackgnd.IsVisible = false;
                                DoctorsView();
                                await DisplayAlert(AppResources.error, objPhotoSaveToServer_ApiRes.ErrorMessage.ToString(), AppResources.ok);
                            }
                        }
                        catch (Exception ex)
                        {
                            DoctorsView();
                            ex.Message.ToString();
                            ai_loader.IsRunning = false;
                            ai_loader.IsVisible = false;
                            ai_loader.IsEnabled = false;
                            cnt_actBackgnd.IsVisible = false;
                            await DisplayAlert(AppResources.failed, AppResources.picupfaiale, AppResources.ok);
                        }
                    }
                    else
                    {
                        DoctorsView();
                        ai_loader.IsRunning = false;
                        ai_loader.IsVisible = false;
                        ai_loader.IsEnabled = false;
                        cnt_actBackgnd.IsVisible = false;
                        await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    }
                }

            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                DoctorsView();
                ai_loader.IsRunning = false;
                ai_loader.IsVisible = false;
                ai_loader.IsEnabled = false;
                cnt_actBackgnd.IsVisible = false;
                await DisplayAlert(AppResources.failed, AppResources.picupfaiale, AppResources.ok);
            }

        }
        /// <summary>
        /// Refreshes the logged-in doctor's profile from the API, sending the stored last-refresh
        /// time, and rewrites the local tables. Returns the insert result only when the API
        /// succeeds with at least one profile; being offline, an unsuccessful reply or any
        /// exception gives false, and exceptions are swallowed.
        /// </summary>
        public async Task<bool> GetDoctorProfile()
        {
            bool InsertStatus = false;
            try
            {

                // Reads the last-refresh row selected by the id 101. Element 0 must exist, since
                // its time, ID and ApiName are reused below.
                var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(101);
                string DoctorProfileApi = ApiConstants.GetDoctorsDetailsProfile;

                JObject ObjDoctorProfile = new JObject();
                ObjDoctorProfile.Add("DoctorID", ApiConstants.LoginDoctorID);
                // "LanguageType" is always sent as "English" here.
                ObjDoctorProfile.Add("LanguageType", "English");
                ObjDoctorProfile.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);

                // When offline, nothing is fetched and ProfileDetails keeps its current rows.
                if (CheckInternet.IsConnecttoNET())
                {
                    ObjDoctorDetails = await DoctorinfoApiServices.GetDoctorDetailsFromAPI(ObjDoctorProfile, DoctorProfileApi);

                    if (ObjDoctorDetails.IsSuccessful == true && ObjDoctorDetails.objDoctorProfileList.Count > 0)
                    {
                        var ObjLastRefresh1 = new lastrefreshapi();
                        ObjLastRefresh1.ID = ObjLastRefresh[0].ID;
                        ObjLastRefresh1.ApiName = ObjLastRefresh[0].ApiName;
                        // Stores the refresh time returned with the first profile, so the next
                        // request carries the newer time.
                        ObjLastRefresh1.RefreshDateTime = ObjDoctorDetails.objDoctorProfileList[0].RefreshDateTime;
                        await LastRefreshDBServices.UpdateLastRefreshapi(ObjLastRefresh1);
                        // Creates or gets the thumbnail folder and passes it to the insert along
                        // with the profile list.
                        var DoctorPhoto = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("DoctorPhoto");
                        InsertStatus = await DoctorinfoDBServices.InsertDoctorDetailstoDB(ObjDoctorDetails.objDoctorProfileList, DoctorPhoto);
                        ProfileDetails = await DoctorinfoDBServices.GetDoctorProfileDetails();
                    }
                    else
                    {
                        // On an unsuccessful or empty reply, the page still reloads ProfileDetails
                        // from the local database.
                        ProfileDetails = await DoctorinfoDBServices.GetDoctorProfileDetails();
                    }
                    
                   
                }
            }
            catch(Exception ex)
            {
                ex.Message.ToString();
            }
            return InsertStatus;
        }
        #endregion CallPhoto
        /// <summary>
        /// Opens the camera/gallery popup modally inside its own NavigationPage, without animation
        /// and without awaiting it. When this page appears again, OnAppearing reads the
        /// ApiConstants flags and ImageDetailList.
        /// </summary>
        public void AddPhotoscamgal()
        {
            Navigation.PushModalAsync(new NavigationPage(new CameraGalleryPopup()), false);
        }
    }
}
