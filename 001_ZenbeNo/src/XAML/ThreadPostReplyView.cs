/*
 * Builds a reply to a discussion thread from text, up to four photos, up to two videos and audio
 * items, gathered through tap handlers on icons. The constructor wires the taps, sets the page
 * title and restores draft content kept in ApiConstants static lists. Photos and videos come from
 * the media plugin. On Android a chosen photo is not added at once: it is queued in
 * ApiConstants.ImageDetailList and passed to a crop activity, and OnAppearing adds the cropped
 * result when the page shows again. Each added item goes into an Obj list, an observable
 * collection and a path list, together with its position index.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Android.Media;
using ZenbeNo;
using ZenbeNo.CustomRenders;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase.DBInterfaces;
using ZenbeNo.Utils;
using Java.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PCLStorage;
using Plugin.Connectivity;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThreadPostReplyView : ContentPage, INotifyPropertyChanged
    {

        #region PageLoad Initialization
        /// <summary>
        /// Page title, filled by the constructor from the caller's text or from the default reply
        /// title.
        /// </summary>
        public string TitleName = "";
        public int ThreadID;
        public int UserID;
        /// <summary>
        /// Every photo object in the order it was added. The Position of each is its index in this
        /// list at the moment it was appended.
        /// </summary>
        public List<AddThreadImages> ObjAddImages = new List<AddThreadImages>();
        /// <summary>
        /// Copies of the photo entries. Its Count enforces the four-photo limit in FromGallery,
        /// TakePhoto and OpenMedia.
        /// </summary>
        ObservableCollection<AddThreadImages> AddPhotos = new ObservableCollection<AddThreadImages>();
        public List<AddVideoImage> ObjAddVideoImage = new List<AddVideoImage>();
        /// <summary>
        /// Video entries. Its Count enforces the two-video limit in PickVideo, TakeVideo and
        /// OpenMedia.
        /// </summary>
        ObservableCollection<AddVideoImage> AddVideoPhoto = new ObservableCollection<AddVideoImage>();
        public List<AddAudioImage> ObjAddAudioImage = new List<AddAudioImage>();
        ObservableCollection<AddAudioImage> AddAudioPhoto = new ObservableCollection<AddAudioImage>();
        /// <summary>
        /// Bytes of the most recently read photo or video. Each pick, capture or crop result
        /// overwrites it, so it holds only the last item.
        /// </summary>
        public byte[] ProfileBytes;
        // MediaPlayer Param
        public string timevalue = "";
        public Timer _timer;
        public MediaRecorder _recorder;
        public MediaRecorder Arecorder;
        public MediaPlayer Aplayer;
        private string Str_AudioPath;
        Stopwatch stopwatch;
        public int time;
        public bool ThreadStatus;
        private JObject JObjReplyPostThread = new JObject();
        private JArray JArrTextList = new JArray();
        private JArray JArrAudioList = new JArray();
        private JArray JArrVideoList = new JArray();
        private JArray JArrPhotoList = new JArray();
        private JArray JArrReportsList = new JArray();
        private JArray JArrPrescriptionList = new JArray();
        /// <summary>
        /// Photo file paths in the order added, kept alongside ObjAddImages and AddPhotos.
        /// </summary>
        List<string> PhotoPathList = new List<string>();
        List<string> AudioPathList = new List<string>();
        /// <summary>
        /// Video paths: a picked video adds its file path, while a restored draft adds its
        /// VideoImagePath.
        /// </summary>
        List<string> VideoPathList = new List<string>();
        private List<int> ReportsList = new List<int>();
        private List<int> PrescriptionsList = new List<int>();
        #endregion

        #region Constructors
        /// <summary>
        /// InitializeComponent must run before InitializeLabels, because the tap handlers attach to
        /// named XAML elements that exist only after it. Setting BindingContext to the page lets
        /// the XAML bind to the page's own members.
        /// </summary>
        public ThreadPostReplyView(int threadid, int userid, string titlename, string Navigation)
        {
            InitializeComponent();
            BindingContext = this;
            ThreadID = threadid;
            UserID = userid;
            InitializeLabels();
            // Only an exact empty string selects the default title. A null titlename does not
            // equal "" and is assigned unchanged in the else branch.
            if (titlename == "")
            {
                try
                {
                    // Upper-cases the default title with the current culture's casing rules. If
                    // that throws, the catch keeps the title in its original case.
                    TitleName = CultureInfo.CurrentCulture.TextInfo.ToUpper(ApiConstants.ReplyDiscussionTitle);
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                    TitleName = ApiConstants.ReplyDiscussionTitle;
                }
            }
            else
            {
                TitleName = titlename;
            }
            Title = TitleName;
            // Runs last so restored draft items are appended to lists that the field initializers
            // have already created empty.
            BindingData();
        }
        /// <summary>
        /// Attaches one TapGestureRecognizer to each icon. The camera icon opens the media popup,
        /// and each choice inside it calls ClosePop before acting.
        /// </summary>
        public void InitializeLabels()
        {
            imv_back.Clicked += (s, e) =>
            {
                OnBackButtonPressed();
            };
            var CameraTap = new TapGestureRecognizer();
            CameraTap.Tapped += (s, e) =>
            {
                try
                {
                    OpenPop();
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }
            };
            imv_cameraicon.GestureRecognizers.Add(CameraTap);
            var Audiotap = new TapGestureRecognizer();
            Audiotap.Tapped += (s, e) =>
            {
                AudioRecord();
            };
            imv_micgreen.GestureRecognizers.Add(Audiotap);
            var ShowRecordtap = new TapGestureRecognizer();
            ShowRecordtap.Tapped += (s, e) =>
            {
                ShowRecord();
            };
            imv_speakicon.GestureRecognizers.Add(ShowRecordtap);
            var FromGallerytap = new TapGestureRecognizer();
            FromGallerytap.Tapped += (s, e) =>
            {
                FromGallery();
            };
            imv_gallery.GestureRecognizers.Add(FromGallerytap);
            var TakePhototap = new TapGestureRecognizer();
            TakePhototap.Tapped += (s, e) =>
            {
                TakePhoto();
            };
            imv_camera.GestureRecognizers.Add(TakePhototap);
            var PickVideotap = new TapGestureRecognizer();
            PickVideotap.Tapped += (s, e) =>
            {
                PickVideo();
            };
            imv_vidgallery.GestureRecognizers.Add(PickVideotap);
            var TakeVideotap = new TapGestureRecognizer();
            TakeVideotap.Tapped += (s, e) =>
            {
                TakeVideo();
            };
            imv_video.GestureRecognizers.Add(TakeVideotap);
            // Creates the image directory up front, before any pick or capture could need it.
            PCLImageFilePath.CreateDirectory();
        }
        /// <summary>
        /// Runs each time the page becomes visible, including the return from the Android crop
        /// activity. Every time, it first hides the loader and overlay.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            ai_loader.IsVisible = false;
            ai_loader.IsRunning = false;
            ai_loader.IsEnabled = false;
            st_layer.IsVisible = false;
            cnt_actBackgnd.IsVisible = false;
            if (Device.RuntimePlatform == "Android")
            {
                // Consumes a crop result queued by PickPictureAsync or TakePictureAsync. Only
                // entry 0 is read.
                if (ApiConstants.ImageDetailList.Count > 0)
                {
                    AddThreadImages objimage = new AddThreadImages();
                    objimage.ImagePath = ApiConstants.ImageDetailList[0].Cropimage_path;
                    ProfileBytes = ApiConstants.ImageDetailList[0].Bytes;
                    objimage.ImageBytes = ProfileBytes;
                    ObjAddImages.Add(objimage);
                    // The loop leaves Position at ObjAddImages.Count - 1, the index of the image
                    // just appended. With two earlier images, Count is 3 and Position ends at 2.
                    for (int i = 0; i < ObjAddImages.Count; i++)
                    {
                        objimage.Position = i;
                    }

                    AddPhotos.Add(new AddThreadImages { ImagePath = objimage.ImagePath, ImageBytes = ProfileBytes, Position = objimage.Position });
                    PhotoPathList.Add(objimage.ImagePath);
                    // Replaces the list with an empty one, so the same crop result is not added
                    // again the next time the page appears.
                    ApiConstants.ImageDetailList = new List<ImageDetails>();
                }
            }
        }
        #endregion
        #region Click Events
        /// <summary>
        /// Shows the mic strip and the camera frame together. ClosePop hides both.
        /// </summary>
        public void OpenPop()
        {
            st_mic.IsVisible = true;
            fr_camera.IsVisible = true;
        }
        public void ClosePop()
        {
            st_mic.IsVisible = false;
            fr_camera.IsVisible = false;
        }
        /// <summary>
        /// Async void because it is called straight from a tap handler. With four photos already in
        /// AddPhotos it shows an alert instead of picking. On Android the count grows only after
        /// the crop returns and OnAppearing runs.
        /// </summary>
        public async void FromGallery()
        {
            ClosePop();
            if (AddPhotos.Count < 4)
            {
                await PickPictureAsync();
            }
            else
            {
                await DisplayAlert(AppResources.alert, AppResources.youfourphale, AppResources.ok);
            }
        }
        public async void TakePhoto()
        {
            ClosePop();
            if (AddPhotos.Count < 4)
            {
                await TakePictureAsync();
            }
            else
            {
                await DisplayAlert(AppResources.alert, AppResources.youfourphale, AppResources.ok);
            }
        }
        /// <summary>
        /// The "Addvideos" folder is created before the limit check, so it is created even when the
        /// alert is shown.
        /// </summary>
        public async void PickVideo()
        {
            ClosePop();
            IFolder VideFolderpath = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("Addvideos");
            if (AddVideoPhoto.Count < 2)
            {
                await PickVideoAsync(VideFolderpath);
            }
            else
            {
                await DisplayAlert(AppResources.alert, AppResources.youtwoviale, AppResources.ok);
            }
        }
        public async void TakeVideo()
        {
            ClosePop();
            if (AddVideoPhoto.Count < 2)
            {
                await TakeVideoAsync();
            }
            else
            {
                await DisplayAlert(AppResources.alert, AppResources.youtwoviale, AppResources.ok);
            }
        }
        /// <summary>
        /// Offers the same four actions through an action sheet, checked against the button texts.
        /// Cancel or dismissing the sheet matches no branch, so nothing happens.
        /// </summary>
        public async void OpenMedia()
        {
            IFolder VideFolderpath = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("Addvideos");
            string action = await DisplayActionSheet("Select", "Cancel", "", "From Gallery", "Take Photo", "Pick Video", "Take Video");
            if (action == "From Gallery")
            {
                if (AddPhotos.Count < 4)
                {
                    await PickPictureAsync();
                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.youfourphale, AppResources.ok);
                }
            }
            else if (action == "Take Photo")
            {
                if (AddPhotos.Count < 4)
                {
                    await TakePictureAsync();
                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.youfourphale, AppResources.ok);
                }
            }
            else if (action == "Pick Video")
            {
                if (AddVideoPhoto.Count < 2)
                {
                    await PickVideoAsync(VideFolderpath);
                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.youtwoviale, AppResources.ok);
                }
            }
            else if (action == "Take Video")
            {
                if (AddVideoPhoto.Count < 2)
                {
                    await TakeVideoAsync();
                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.youtwoviale, AppResources.ok);
                }
            }
        }
        #endregion
        #region Binding the API data
        /// <summary>
        /// Copies draft text and media from the static ApiConstants lists into this page's lists.
        /// Because the local lists start empty, each item's Position equals its index in the source
        /// list.
        /// </summary>
        public void BindingData()
        {
            // Checks for both empty and null before filling the entry, so a missing draft leaves
            // the editor's existing text alone.
            if (ApiConstants.ThreadReplyPostText != "" && ApiConstants.ThreadReplyPostText != null)
            {
                cent_entertext.Text = ApiConstants.ThreadReplyPostText;
            }
            if (ApiConstants.AddPhotos.Count > 0)
            {
                for (int i = 0; i < ApiConstants.AddPhotos.Count; i++)
                {
                    AddThreadImages imagebind = new AddThreadImages();
                    imagebind.ImagePath = ApiConstants.AddPhotos[i].ImagePath;
                    imagebind.ImageBytes = ApiConstants.AddPhotos[i].ImageBytes;
                    imagebind.Position = i;
                    ObjAddImages.Add(imagebind);
                    AddPhotos.Add(new AddThreadImages
                    {
                        ImagePath = imagebind.ImagePath,
                        ImageBytes = imagebind.ImageBytes,
                        Position = imagebind.Position
                    });
                    PhotoPathList.Add(imagebind.ImagePath);
                }
            }
            if (ApiConstants.AddVideoPhoto.Count > 0)
            {
                for (int i = 0; i < ApiConstants.AddVideoPhoto.Count; i++)
                {
                    AddVideoImage imagebind = new AddVideoImage();
                    imagebind.VideoImagePath = ApiConstants.AddVideoPhoto[i].VideoImagePath;
                    imagebind.VideoPath = ApiConstants.AddVideoPhoto[i].VideoPath;
                    imagebind.VideoImageBytes = ApiConstants.AddVideoPhoto[i].VideoImageBytes;
                    imagebind.VideoPosition = i;
                    ObjAddVideoImage.Add(imagebind);
                    AddVideoPhoto.Add(new AddVideoImage
                    {
                        VideoPath = imagebind.VideoPath,
                        VideoImagePath = imagebind.VideoImagePath,
                        VideoImageBytes = imagebind.VideoImageBytes,
                        VideoPosition = imagebind.VideoPosition
                    });
                    // Unlike PickVideoAsync, a restored video adds its VideoImagePath to
                    // VideoPathList rather than a file path.
                    VideoPathList.Add(imagebind.VideoImagePath);
                }
            }
            if (ApiConstants.AddAudioPhoto.Count > 0)
            {
                for (int i = 0; i < ApiConstants.AddAudioPhoto.Count; i++)
                {
                    AddAudioImage imagebind = new AddAudioImage();
                    imagebind.AudioPath = ApiConstants.AddAudioPhoto[i].AudioPath;
                    imagebind.AudioImagePath = ApiConstants.AddAudioPhoto[i].AudioImagePath;
                    imagebind.AudioImageBytes = ApiConstants.AddAudioPhoto[i].AudioImageBytes;
                    imagebind.AudioPosition = i;
                    ObjAddAudioImage.Add(imagebind);
                    AddAudioPhoto.Add(new AddAudioImage
                    {
                        AudioPath = imagebind.AudioPath,
                        AudioImagePath = imagebind.AudioImagePath,
                        AudioImageBytes = imagebind.AudioImageBytes,
                        AudioPosition = imagebind.AudioPosition
                    });
                    AudioPathList.Add(imagebind.AudioPath);
                }
            }
        }
        #endregion
        /// <summary>
        /// Returns null when the user cancels or any exception is thrown. Otherwise it returns
        /// imagename, which stays an empty string.
        /// </summary>
        public async Task<string> PickPictureAsync()
        {
            MediaFile file = null;
            string filepath = string.Empty;
            string imagename = string.Empty;
            try
            {
                file = await CrossMedia.Current.PickPhotoAsync();
                if (file == null)
                {
                    return null;
                }
                filepath = file.Path;
                // On Android the photo takes the crop route and is added later in OnAppearing.
                // Other platforms read the file and add it immediately.
                if (Device.RuntimePlatform == "Android")
                {
                    ImageDetails photo = new ImageDetails();
                    photo.Image_path = filepath.ToString();
                    photo.Cropimage_path = filepath.ToString();
                    photo.Navigation = "DoctorProfile";
                    photo.Scale = true;
                    // Queues the picked path as both the source and the crop path, then starts the
                    // platform crop activity through DependencyService.
                    ApiConstants.ImageDetailList.Add(photo);
                    DependencyService.Get<IAndroidToast>().StartCropActivity();
                }
                else
                {
                    AddThreadImages objimage = new AddThreadImages();
                    objimage.ImagePath = filepath;
                    // Reads the whole image file into ProfileBytes, which are then shared by the
                    // stored object and the observable copy.
                    ProfileBytes = await PCLImageFilePath.GetBytesFromImagePath(objimage.ImagePath);
                    objimage.ImageBytes = ProfileBytes;
                    ObjAddImages.Add(objimage);
                    for (int i = 0; i < ObjAddImages.Count; i++)
                    {
                        objimage.Position = i;
                    }
                    AddPhotos.Add(new AddThreadImages { ImagePath = objimage.ImagePath, ImageBytes = ProfileBytes, Position = objimage.Position });
                    PhotoPathList.Add(objimage.ImagePath);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                return null;
            }
            finally
            {
                // Disposes the MediaFile on every exit, including the early return when no file
                // was chosen and the exception path.
                if (file != null)
                    file.Dispose();
            }
            return imagename;
        }
        /// <summary>
        /// Follows the same platform split and return values as PickPictureAsync, but captures a
        /// new photo instead of picking one.
        /// </summary>
        public async Task<string> TakePictureAsync()
        {
            MediaFile file = null;
            string filepath = string.Empty;
            string imageName = string.Empty;
            try
            {
                // Without an available camera that supports photos, nothing is captured and the
                // method returns an empty string.
                if (CrossMedia.Current.IsCameraAvailable && CrossMedia.Current.IsTakePhotoSupported)
                {
                    // Uses the rear camera with compression quality 75, and saves the shot to the
                    // album under the "Test" directory.
                    file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                    {
                        Directory = "Test",
                        SaveToAlbum = true,
                        DefaultCamera = CameraDevice.Rear,
                        CompressionQuality = 75
                    });
                    if (file == null)
                    {
                        return null;
                    }
                    filepath = file.Path;
                    if (Device.RuntimePlatform == "Android")
                    {
                        ImageDetails photo = new ImageDetails();
                        photo.Image_path = filepath.ToString();
                        photo.Cropimage_path = filepath.ToString();
                        photo.Navigation = "DoctorProfile";
                        photo.Scale = true;
                        ApiConstants.ImageDetailList.Add(photo);
                        DependencyService.Get<IAndroidToast>().StartCropActivity();
                    }
                    else
                    {
                        AddThreadImages objimage = new AddThreadImages();
                        objimage.ImagePath = filepath;
                        ProfileBytes = await PCLImageFilePath.GetBytesFromImagePath(objimage.ImagePath);
                        objimage.ImageBytes = ProfileBytes;
                        ObjAddImages.Add(objimage);
                        for (int i = 0; i < ObjAddImages.Count; i++)
                        {
                            objimage.Position = i;
                        }
                        AddPhotos.Add(new AddThreadImages { ImagePath = objimage.ImagePath, ImageBytes = ProfileBytes, Position = objimage.Position });
                        PhotoPathList.Add(objimage.ImagePath);
                    }
                }
            }
            catch (Exception ex)
            {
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
        /// Picks one video, reads it fully into memory, and adds it to the video lists with the
        /// next position index.
        /// </summary>
        public async Task<string> PickVideoAsync(IFolder folder)
        {
            MediaFile file = null;
            string filepath = string.Empty;
            string imagename = string.Empty;
            try
            {
                file = await CrossMedia.Current.PickVideoAsync();
                if (file == null)
                {
                    return null;
                }
                filepath = file.Path;
                AddVideoImage objimage = new AddVideoImage();
                // Loads the entire video file into ProfileBytes, so memory use grows with the
                // video's size.
                ProfileBytes = await PCLImageFilePath.GetBytesFromImagePath(filepath);
                Stream stream = new MemoryStream(ProfileBytes);
                // VideoPath holds an ImageSource built over a MemoryStream of those bytes. The
                // factory lambda returns that same stream instance.
                objimage.VideoPath = ImageSource.FromStream(() => stream);
                objimage.VideoImageBytes = ProfileBytes;
                ObjAddVideoImage.Add(objimage);
                // As with photos, the loop leaves VideoPosition at ObjAddVideoImage.Count - 1. The
                // first video gets 0 and the second gets 1.
                for (int i = 0; i < ObjAddVideoImage.Count; i++)
                {
                    objimage.VideoPosition = i;
                }
                AddVideoPhoto.Add(new AddVideoImage
                {
                    VideoPath = objimage.VideoPath,
                    VideoImagePath = filepath,
                    VideoImageBytes = ProfileBytes,
                    VideoPosition = objimage.VideoPosition
                });
                // Records the picked file's path, in the same order as the entries in
                // AddVideoPhoto.
                VideoPathList.Add(filepath);
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                return null;
            }
            finally
            {
                if (file != null)
                    file.Dispose();
            }
            // Returns an empty string on success and null on cancel or error, matching the photo
            // methods.
            return imagename;
        }
    }
}
