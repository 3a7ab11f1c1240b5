/*
 * Shows the logged-in doctor's name, phone and photo in a side menu and lets the doctor change the
 * photo, open other account pages or log out. The profile is first drawn from the local database,
 * then refreshed from a web API when online, using a stored last-refresh timestamp, and redrawn
 * after the new rows are saved. A picked or captured photo is uploaded at once on non-Android
 * platforms. On Android it is queued in ApiConstants.ImageDetailList and a crop activity starts;
 * OnAppearing later uploads the queued entry's Cropimage_path and Bytes. Static ApiConstants
 * values such as LoginDoctorID, Take, Pick and ImageDetailList carry session and photo state
 * between this page and others.
 */
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase;
using ZenbeNo.Services.DataBase.DBInterfaces;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using ZenbeNo.XAML;
using Newtonsoft.Json.Linq;
using PCLStorage;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

   public partial class MasterPageMaster : ContentPage
    {
        /// <summary>
        /// Static, so it is shared by every instance of this page; it holds the last web API
        /// response for the doctor profile.
        /// </summary>
        public static DoctorDetailsModel ObjDoctorDetails = new DoctorDetailsModel();
        public static List<doctorprofiledetails> ProfileDetails = new List<doctorprofiledetails>();
        /// <summary>
        /// Assigned only when GetDoctorProfile gets a successful response with at least one profile
        /// row. GetDoctorDetailsFromDb decodes it as the photo when the stored row has no local
        /// file path.
        /// </summary>
        public static string imageBase64;
        /// <summary>
        /// Raw image bytes that UpdateImage sends as "ByteStream". They are set from the file path
        /// on non-Android platforms, or from the queued crop entry in OnAppearing on Android.
        /// </summary>
        public byte[] ProfileBytes = null;
        List<doctorlogindetails> LoginDetails = new List<doctorlogindetails>();
        public MasterPageMaster()
        {
            InitializeComponent();
            BindingContext = this;
            // Tap handlers are attached once per page instance, here in the constructor.
            InitializingLabels();
        }

        /// <summary>
        /// Returns true only when the device is online, the API reports success with at least one
        /// row, and the database insert reports success. Every other path returns false, including
        /// any exception.
        /// </summary>
        public async Task<bool> GetDoctorProfile()
        {
            bool InsertStatus = false;
            try
            {
                // This is an async void call and is not awaited, so the cached profile is drawn
                // while the API request below is still running.
                GetDoctorDetailsFromDb();
                // The timestamp record for API id 101 is indexed at [0] without a count check. If
                // the result is empty, that access throws and the catch below turns it into a
                // false return.
                var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(101);
                string apicode = ApiConstants.GetDoctorsDetailsProfile;
                JObject json = new JObject();
                json.Add("DoctorID", ZenbeNo.PCLUtils.ApiConstants.LoginDoctorID);
                json.Add("LanguageType", "English");
                // The stored timestamp is sent with the request. After a successful response it is
                // replaced by the first returned row's RefreshDateTime.
                json.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);
                if (ZenbeNo.Utils.CheckInternet.IsConnecttoNET())
                {
                    ObjDoctorDetails = await DoctorinfoApiServices.GetDoctorDetailsFromAPI(json, apicode);
                    if ((ObjDoctorDetails.IsSuccessful) && (ObjDoctorDetails.objDoctorProfileList.Count > 0))
                    {
                        // This folder is passed to the insert call below along with the returned
                        // rows.
                        IFolder Ifolder = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("DoctorPhoto");
                        await LastRefreshDBServices.UpdateLastRefreshapi(new lastrefreshapi()
                        {
                            ID = ObjLastRefresh[0].ID,
                            ApiName = ObjLastRefresh[0].ApiName,
                            RefreshDateTime = ObjDoctorDetails.objDoctorProfileList[0].RefreshDateTime
                        });

                        imageBase64 = ObjDoctorDetails.objDoctorProfileList[0].ThumbnailBytes;

                        await PCLImageFilePath.CreateThumbnailBytesImagesFolder("AssitPhoto");
                        InsertStatus = await DoctorinfoDBServices.InsertDoctorDetailstoDB(ObjDoctorDetails.objDoctorProfileList, Ifolder);
                        // The display is redrawn from the database so that it shows the rows just
                        // inserted.
                        GetDoctorDetailsFromDb();
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is swallowed, so callers see only the false result.
                string msg = ex.Message.ToString();
            }
            return InsertStatus;
        }
        /// <summary>
        /// Does nothing unless a doctor is logged in (id above 0), and uses only the first profile
        /// row.
        /// </summary>
        public async void GetDoctorDetailsFromDb()
        {
            if (ZenbeNo.PCLUtils.ApiConstants.LoginDoctorID > 0)
            {
                ProfileDetails = await DoctorinfoDBServices.GetDoctorProfileDetails();

                if (ProfileDetails.Count > 0)
                {
                    this.lbl_username.Text = CultureInfo.CurrentCulture.TextInfo.ToUpper(ProfileDetails[0].DoctorFullName);
                    // The country code and the mobile number are joined with a tab character.
                    this.lbl_phone.Text = ProfileDetails[0].CountryCode + "\t" + ProfileDetails[0].MobileNumber;

                    // A null or empty local path falls back to decoding the static imageBase64
                    // thumbnail.
                    if (ProfileDetails[0].LocalFilePath == null || ProfileDetails[0].LocalFilePath == "")
                    {
                        img_profile.Source = img_profile.Source = ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(imageBase64)));
                    }
                    else
                    {
                        this.img_profile.Source = ProfileDetails[0].LocalFilePath;
                    }

                    // This method runs several times, for example twice inside GetDoctorProfile.
                    // Clearing the recognizers first keeps one tap from firing several stacked
                    // handlers.
                    img_profile.GestureRecognizers.Clear();
                    // An empty PhotoPath makes a tap open the camera/gallery popup. Any other
                    // value, including null, makes a tap close this modal and open LargeImageView
                    // for that photo.
                    if (ProfileDetails[0].PhotoPath == "")
                    {
                        img_profile.IsEnabled = true;
                        var gesture_profile = new TapGestureRecognizer();
                        gesture_profile.Tapped += (s, e) =>
                        {
                            AddPhotoscamgal();
                        };
                        img_profile.GestureRecognizers.Add(gesture_profile);
                    }
                    else
                    {
                        img_profile.IsEnabled = true;
                        var gesture_profile = new TapGestureRecognizer();
                        gesture_profile.Tapped += (s, e) =>
                        {
                            Navigation.PopModalAsync();
                            Navigation.PushModalAsync(new NavigationPage(new LargeImageView(ProfileDetails[0].PhotoPath, ProfileDetails[0].DoctorID, "DoctorM")), false);
                        };
                        img_profile.GestureRecognizers.Add(gesture_profile);
                    }

                }
            }
        }

        /// <summary>
        /// The result is compared with the literal button texts. Cancel or dismissing the sheet
        /// matches neither branch, so nothing happens.
        /// </summary>
        public async void EditPhoto()
        {
            string action = await DisplayActionSheet("Select", "Cancel", "", "From Gallery", "Take Photo");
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
        /// Returns null when the picker is cancelled or an exception occurs; otherwise it returns
        /// imagename, which stays empty.
        /// </summary>
        public async Task<string> PickPictureAsync()
        {
            MediaFile file = null;
            string path = string.Empty;
            string imagename = string.Empty;
            try
            {
                file = await CrossMedia.Current.PickPhotoAsync();

                if (file == null)
                {
                    return null;
                }
                path = file.Path;

                // On Android the original path is stored as both the image and the crop path, and
                // the crop activity is started. The upload then waits for OnAppearing to find the
                // queued entry.
                if (Device.RuntimePlatform == "Android")
                {
                    ImageDetails objImagedetails = new ImageDetails();
                    objImagedetails.Image_path = path.ToString();
                    objImagedetails.Cropimage_path = path.ToString();
                    objImagedetails.Navigation = "DoctorProfile";
                    objImagedetails.Scale = true;
                    ApiConstants.ImageDetailList.Add(objImagedetails);
                    DependencyService.Get<IAndroidToast>().StartCropActivity();

                }
                else
                {
                    this.img_profile.Source = Xamarin.Forms.ImageSource.FromFile(path);
                    ProfileBytes = await PCLImageFilePath.GetBytesFromImagePath(path);
                    // UpdateImage is async void and is not awaited, so this method finishes before
                    // the upload completes.
                    UpdateImage();
                }
            }
            catch (Exception ex)
            {
                string message = ex.Message.ToString();
                return null;
            }
            finally
            {
                // The MediaFile is disposed on every exit from the try block, including the null
                // and exception returns.
                if (file != null)
                    file.Dispose();
            }
            return imagename;
        }

        /// <summary>
        /// Same flow as PickPictureAsync, but the photo comes from the camera, which opens on the
        /// rear device by default.
        /// </summary>
        public async Task<string> TakePictureAsync()
        {
            MediaFile file = null;
            string path = string.Empty;
            string imageName = string.Empty;

            try
            {
                file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    DefaultCamera = CameraDevice.Rear
                });

                if (file == null)
                {
                    return null;
                }

                path = file.Path;

                if (Device.RuntimePlatform == "Android")
                {
                    ImageDetails objImagedetails = new ImageDetails();
                    objImagedetails.Image_path = path.ToString();
                    objImagedetails.Cropimage_path = path.ToString();
                    objImagedetails.Navigation = "DoctorProfile";
                    objImagedetails.Scale = true;
                    ApiConstants.ImageDetailList.Add(objImagedetails);
                    DependencyService.Get<IAndroidToast>().StartCropActivity();

                }
                else
                {
                    this.img_profile.Source = Xamarin.Forms.ImageSource.FromFile(path);
                    ProfileBytes = await PCLImageFilePath.GetBytesFromImagePath(path);
                    UpdateImage();
                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message.ToString();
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
        /// Uploads ProfileBytes only when the logged-in id is positive and equals the first cached
        /// profile row's DoctorID. If they differ, nothing is sent and no alert is shown. Json.NET
        /// writes the byte array as a base64 string.
        /// </summary>
        public async void UpdateImage()
        {   
            try
            {
                var Commonresponce = new WebAPICommonResponse();
                string page = ApiConstants.UpdateDoctorImage;
                JObject json = new JObject();
                // An empty ProfileDetails list throws at [0], and the outer catch hides the
                // loader.
                if ((ApiConstants.LoginDoctorID > 0) && (ApiConstants.LoginDoctorID == ProfileDetails[0].DoctorID))
                {
                    json.Add("DoctorID", ApiConstants.LoginDoctorID);
                    json.Add("RoleID", ApiConstants.LoginDoctorRoleID);
                    json.Add("ByteStream", ProfileBytes);
                    if (ZenbeNo.Utils.CheckInternet.IsConnecttoNET())
                    {
                        try {
                            // The loader is shown just before the API call. Every branch below
                            // hides it again, whether it ends in success, failure or an exception.
                            ai_loader.IsRunning = true;
                            ai_loader.IsVisible = true;
                            ai_loader.IsEnabled = true;
                    Commonresponce = await DoctorinfoApiServices.SaveDoctorImage(json, page);
                    if (Commonresponce.IsSuccessful)
                    {
                                try {
                                    // After a successful upload the profile is fetched again. If
                                    // that fetch returns false, the page is still redrawn from the
                                    // database.
                                    if (await GetDoctorProfile())
                                    {
                                        ai_loader.IsRunning = false;
                                        ai_loader.IsVisible = false;
                                        ai_loader.IsEnabled = false;
                                    }
                                    else
                                    {
                                        GetDoctorDetailsFromDb();
                                        ai_loader.IsRunning =false;
                                        ai_loader.IsVisible = false;
                                        ai_loader.IsEnabled = false;
                                    }
                                }

                                catch (Exception eee) {
                                    string gggh = eee.Message.ToString();
                                    ai_loader.IsRunning = false;
                                    ai_loader.IsVisible = false;
                                    ai_loader.IsEnabled = false;
                                }
                            }
                    else
                    {
                                ai_loader.IsRunning = false;
                                ai_loader.IsVisible = false;
                                ai_loader.IsEnabled = false;
                                // The server's error message is shown when the upload is not
                                // successful.
                                await DisplayAlert(AppResources.alert, Commonresponce.ErrorMessage.ToString(), AppResources.ok);
                    }
                }
                        catch (Exception ex) {
                            ai_loader.IsRunning = false;
                            ai_loader.IsVisible = false;
                            ai_loader.IsEnabled = false;
                            string msg = ex.Message.ToString();
                        }
                   
                }
                else
                    {
                        ai_loader.IsRunning = false;
                        ai_loader.IsVisible = false;
                        ai_loader.IsEnabled = false;
                        // Without a connection, nothing is sent and the user is asked to check the
                        // internet.
                        await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    }
                }
               }
            catch (Exception ex)
            {
                ai_loader.IsRunning = false;
                ai_loader.IsVisible = false;
                ai_loader.IsEnabled = false;
                string msg = ex.Message.ToString();
            }
        }
        /// <summary>
        /// Each menu label gets its own tap recognizer, which calls the matching navigation or
        /// logout method.
        /// </summary>
        public void InitializingLabels()
        {
            var gesture_profile = new TapGestureRecognizer();
            gesture_profile.Tapped += (s, e) =>
            {
                GoToProfile();
            };
            lbl_profile.GestureRecognizers.Add(gesture_profile);

            var gesture_Change_phone = new TapGestureRecognizer();
            gesture_Change_phone.Tapped += (s, e) =>
            {
                GoToChangePhone();
            };
            lbl_changephone.GestureRecognizers.Add(gesture_Change_phone);
            var gesture_pinChange = new TapGestureRecognizer();
            gesture_pinChange.Tapped += (s, e) =>
            {
                GoToChangePassword();
            };
            lbl_changepwd.GestureRecognizers.Add(gesture_pinChange);
            var gesture_Logout = new TapGestureRecognizer();
            gesture_Logout.Tapped += (s, e) =>
            {
                OnLogout();
            };
            lbl_logout.GestureRecognizers.Add(gesture_Logout);
        }
        /// <summary>
        /// The confirmation runs on the main thread. On "Yes" the logout is recorded, the static
        /// session values are reset, and the login page is pushed modally.
        /// </summary>
        public void OnLogout()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (await DisplayAlert("Alert", "Do you want to logout?", "Yes", "No"))
                {
                    // This has to run before LoginDoctorID is reset, because the update filters
                    // rows by that id.
                    UpdateDoctorLoginDetails();
                    ApiConstants.LoginDoctorID = 0;
                    ApiConstants.PatientListRefresh = 0;
                    ApiConstants.IsFromInActiveTab = false;
                    ApiConstants.PatientDBRefresh = 0;
                    ApiConstants.PatiDBRefName = "";
                    ApiConstants.LoginDoctorRoleID = 0;
                    ApiConstants.IsFromPatInActTab = false;
                    await Navigation.PushModalAsync(new LoginPage(), false);
                }

            });
        }

        /// <summary>
        /// ExecuteAsync is not awaited, so true is returned once the statement has been started.
        /// False comes only from an exception thrown before that point.
        /// </summary>
        public bool UpdateDoctorLoginDetails()
        {
            bool IsStatus;
            try
            {
                SQLite.SQLiteAsyncConnection objDBcon = App.Database.DBConnection();
                objDBcon.ExecuteAsync("update doctorlogindetails set IsLogout = '1' where DoctorID = ?", ApiConstants.LoginDoctorID);
                IsStatus = true;
            }
            catch (Exception ex)
            {
                string referrer = ex.Message.ToString();
                IsStatus = false;
            }
            return IsStatus;
        }

        /// <summary>
        /// DoctorProfileRefresh is set to 0 and DoctorDBRefresh to 4, then this modal is popped
        /// without awaiting and DoctorProfile is pushed inside a NavigationPage.
        /// </summary>
        public void GoToProfile()
        {
            ApiConstants.DoctorProfileRefresh = 0;
            ApiConstants.DoctorDBRefresh = 4;
            Navigation.PopModalAsync();
            Navigation.PushModalAsync(new NavigationPage(new DoctorProfile()), false);
        }

        /// <summary>
        /// Pops this modal without awaiting, then pushes ChangePhoneNumber inside a NavigationPage.
        /// </summary>
        public void GoToChangePhone()
        {
            Navigation.PopModalAsync();
            Navigation.PushModalAsync(new NavigationPage(new ChangePhoneNumber()), false);
        }

        /// <summary>
        /// Pops this modal without awaiting, then pushes ChangePassword inside a NavigationPage.
        /// </summary>
        public void GoToChangePassword()
        {
            Navigation.PopModalAsync();
            Navigation.PushModalAsync(new NavigationPage(new ChangePassword()), false);
        }

        /// <summary>
        /// Resets the shared report image collection, then opens the dashboard with a refresh value
        /// of 0 and an empty name. Unlike the other navigation methods, it does not pop this modal
        /// first.
        /// </summary>
        public void GoToDashboard()
        {
            ApiConstants.ReportImages = new ObservableCollection<patientreportphotos>();
            int PatientListRefresh = 0;
            string PatiDBRefName = "";
            Navigation.PushModalAsync(new NavigationPage(new DashboardPage(PatientListRefresh, PatiDBRefName)), false);
        }


        public void GoToDiscussion()
        {
        }

        /// <summary>
        /// Returning true marks the back press as handled, so the default behavior is skipped and
        /// this modal is popped on the main thread instead.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                Navigation.PopModalAsync();
            });
            return true;
        }

        /// <summary>
        /// Hides the loader and refreshes the profile. Then it handles at most one pending photo
        /// action, checked in this order: the Take flag, the Pick flag, or a queued Android crop
        /// entry.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            ai_loader.IsEnabled = false;
            ai_loader.IsVisible = false;
            ai_loader.IsRunning = false;
                await GetDoctorProfile();
                if (ApiConstants.Take)
                {
                    // The flag is cleared before the call, so a later OnAppearing does not start
                    // the camera again.
                    ApiConstants.Take = false;
                    await TakePictureAsync();
                }
                else if (ApiConstants.Pick)
                {
                    // The flag is cleared before the call, so a later OnAppearing does not open
                    // the gallery again.
                    ApiConstants.Pick = false;
                    await PickPictureAsync();
                }

                else if ((Device.RuntimePlatform == "Android") && (ApiConstants.ImageDetailList.Count > 0))
                {
                    // Only the first queued entry is used, and its crop path is shown right away.
                    img_profile.Source = ApiConstants.ImageDetailList[0].Cropimage_path;
                    ProfileBytes = ApiConstants.ImageDetailList[0].Bytes;

                    UpdateImage();
                    // ProfileBytes was already read from the entry before this reset, so replacing
                    // the list does not affect the upload that has just started.
                    ApiConstants.ImageDetailList = new List<ImageDetails>();
                }
        }

        /// <summary>
        /// Opens the camera/gallery popup modally on top of this page, without popping this page
        /// first.
        /// </summary>
        public void AddPhotoscamgal()
        {
            Navigation.PushModalAsync(new NavigationPage(new CameraGalleryPopup()), false);
        }
    }
}
