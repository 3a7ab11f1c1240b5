/*
 * Handles the media and navigation side of a page for writing a thread reply: it captures video,
 * records and plays back audio, opens image, video and audio previews, and closes or leaves the
 * page. Captured items go into the page's collections (AddPhotos, AddVideoPhoto, AddAudioPhoto),
 * which the bindable properties expose and the send check reads. Before any preview opens, the
 * draft text, title and those collections are copied into static ApiConstants fields, so they stay
 * reachable once this modal page is popped. Audio recording is a small state machine keyed on the
 * mic image's file name, with the stopwatch, Str_AudioPath and time fields shared across the
 * start, stop, play, save and close handlers.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ZenbeNo.PCLUtils;
using ZenbeNo.Models;
using ZenbeNo.Services.DataBase;
using ZenbeNo.Utils;
using Plugin.CrossPlacePicker;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenbeNo.Services.DataBase.Tables;
using System;
using System.IO;
using Plugin.Messaging;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.DBInterfaces;
using ZenbeNo.Resx;


namespace ZenbeNo.XAML
{
    public partial class ThreadPostReplyView : ContentPage, INotifyPropertyChanged
    {
        #region Dynamic Bind for Images
        /// <summary>
        /// Records a low-quality rear-camera video, saved to the album under "videos". It reads the
        /// file's bytes into ProfileBytes and adds an entry to ObjAddVideoImage, AddVideoPhoto and
        /// VideoPathList. Returns null when no camera is usable, the user cancels, or anything
        /// throws; otherwise it returns the empty string it started with.
        /// </summary>
        public async Task<string> TakeVideoAsync()
        {
            MediaFile file = null;
            string path = string.Empty;
            string imagename = string.Empty;

            try
            {
                // Both checks must pass: a device with a camera that cannot record video still
                // gets the alert and a null result.
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakeVideoSupported)
                {
                    DisplayAlert("No Camera", ":( No camera avaialble.", "OK");
                    return null;

                }

                file = await CrossMedia.Current.TakeVideoAsync(new Plugin.Media.Abstractions.StoreVideoOptions
                {
                    SaveToAlbum = true,
                    Directory = "videos",
                    DefaultCamera = CameraDevice.Rear,
                    Quality = VideoQuality.Low,
                });

                // A null file means the capture UI was dismissed without recording, so nothing is
                // added.
                if (file == null)
                    return null;

                path = file.Path;

                AddVideoImage objimage = new AddVideoImage();
                objimage.VideoImagePath = path;

                ProfileBytes = await PCLImageFilePath.GetBytesFromImagePath(objimage.VideoImagePath);
                Stream stream = new MemoryStream(ProfileBytes);
                objimage.VideoPath = ImageSource.FromStream(() => { return stream; });
                objimage.VideoImageBytes = ProfileBytes;


                objimage.VideoImageBytes = ProfileBytes;


                ObjAddVideoImage.Add(objimage);


                // When the loop ends, VideoPosition holds Count - 1, which is the index of the
                // entry just added to ObjAddVideoImage. For example, two earlier videos plus this
                // one give Count 3 and position 2.
                for (int i = 0; i < ObjAddVideoImage.Count; i++)
                {

                    objimage.VideoPosition = i;

                }

                // A separate AddVideoImage goes into the bound AddVideoPhoto collection, carrying
                // the path, bytes and position but not the ImageSource built above.
                AddVideoPhoto.Add(new AddVideoImage { VideoImagePath = objimage.VideoImagePath, VideoImageBytes = ProfileBytes, VideoPosition = objimage.VideoPosition });

                VideoPathList.Add(objimage.VideoImagePath);

          
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                return null;
            }
            finally
            {
                // The MediaFile is disposed on every path, including early returns and exceptions,
                // once its path and bytes have been used.
                if (file != null)
                    file.Dispose();
            }
            return imagename;
        }

        #endregion

        #region  Back Button Click & Go to previous page Method...

        /// <summary>
        /// Returning true tells Xamarin.Forms the press is handled, so the system never pops the
        /// page itself; leaving happens only through GotoPostView. When ThreadID is zero or
        /// negative, the press is consumed and nothing else happens.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // Runs on the main thread because it awaits a database lookup and then may show an
            // alert and navigate.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (ThreadID > 0)
                {
                    List<threadslist> list = await ThreadinfoDBServices.GetThreadDetailsByID(ThreadID);
                    // Exactly one matching row picks the overload that takes the thread; zero or
                    // several rows fall back to the parameterless overload.
                    if (list.Count == 1)
                    {
                        this.GotoPostView(list[0]);
                    }
                    else
                    {
                        this.GotoPostView();
                    }
                }

            });

            return true;
        }



        public async void GotoPostView(threadslist threaddetails)
        {
            // A draft counts as unsaved if the entry has any text or any of the three attachment
            // collections is non-empty. In that case the user must confirm before the page closes;
            // answering no keeps the page open.
            if (!string.IsNullOrEmpty(cent_entertext.Text) || AddPhotos.Count > 0 || AddVideoPhoto.Count > 0 || AddAudioPhoto.Count > 0)
            {
                var result = await DisplayAlert(AppResources.alert, AppResources.donyouclosealert, AppResources.yes, AppResources.no);
                if (result)
                {
                    this.ToolbarItems.Clear();

                    ApiConstants.ThreadReplyPostText = "";
                    // Each collection is copied with ToList before items are removed, because
                    // removing from an ObservableCollection while enumerating it directly would
                    // throw.
                    foreach (var item in AddPhotos.ToList())
                    {
                        AddPhotos.Remove(item);
                    }
                    foreach (var item in AddVideoPhoto.ToList())
                    {
                        AddVideoPhoto.Remove(item);
                    }
                    foreach (var item in AddAudioPhoto.ToList())
                    {
                        AddAudioPhoto.Remove(item);
                    }
                    // The static copies are cleared too. The click handlers may have assigned them
                    // the very same collection instances, so the discarded draft is not restored
                    // through them.
                    ApiConstants.AddVideoPhoto.Clear();
                    ApiConstants.AddPhotos.Clear();
                    ApiConstants.AddAudioPhoto.Clear();



                    GoBack(threaddetails);
                }

            }
            else
            {
                GoBack(threaddetails);
            }


        }
        /// <summary>
        /// Same confirmation and clearing as the overload above, but it ends with the parameterless
        /// GoBack.
        /// </summary>
        public async void GotoPostView()
        {
            if (!string.IsNullOrEmpty(cent_entertext.Text) || AddPhotos.Count > 0 || AddVideoPhoto.Count > 0 || AddAudioPhoto.Count > 0)
            {
                var result = await DisplayAlert(AppResources.alert, AppResources.donyouclosealert, AppResources.yes, AppResources.no);
                if (result)
                {
                    this.ToolbarItems.Clear();

                    ApiConstants.ThreadReplyPostText = "";
                    foreach (var item in AddPhotos.ToList())
                    {
                        AddPhotos.Remove(item);
                    }
                    foreach (var item in AddVideoPhoto.ToList())
                    {
                        AddVideoPhoto.Remove(item);
                    }
                    foreach (var item in AddAudioPhoto.ToList())
                    {
                        AddAudioPhoto.Remove(item);
                    }
                    ApiConstants.AddVideoPhoto.Clear();
                    ApiConstants.AddPhotos.Clear();
                    ApiConstants.AddAudioPhoto.Clear();
                    GoBack();
                }

            }
            else
            {
                GoBack();
            }


        }
        /// <summary>
        /// Clears the toolbar, then pops the top modal page without awaiting it.
        /// </summary>
        public void GoBack(threadslist threaddetails)
        {
            this.ToolbarItems.Clear();
            Navigation.PopModalAsync();
        }

        public void GoBack()
        {
            this.ToolbarItems.Clear();
            Navigation.PopModalAsync();
        }
        #endregion

        #region Redirect to Thread Post View Method...
        /// <summary>
        /// After a successful send, it shows a non-awaited success alert and pops two modal pages.
        /// It then pushes a fresh ThreadPostView for the thread inside a NavigationPage with no
        /// animation.
        /// </summary>
        public void GotoView(threadslist threaddetails)
        {

            this.DisplayAlert(AppResources.success, AppResources.msgsentalert, AppResources.ok);
            Navigation.PopModalAsync();
            Navigation.PopModalAsync();
            Navigation.PushModalAsync(new NavigationPage(new ThreadPostView(threaddetails)), false);

        }

        public void GotoView()
        {
            // A blank threadslist is passed, so the pushed ThreadPostView gets a
            // default-initialized thread.
            threadslist threaddetails = new threadslist();


            this.DisplayAlert(AppResources.success, AppResources.msgsentalert, AppResources.ok);
            Navigation.PopModalAsync();
            Navigation.PopModalAsync();
            Navigation.PushModalAsync(new NavigationPage(new ThreadPostView(threaddetails)), false);
        }
        #endregion

        #region Page Controls Click Methods.......

        /// <summary>
        /// Saves the draft into ApiConstants and, on Android only, asks the platform service to
        /// start a video activity. That call takes the tapped item's position, the user, the thread
        /// and the "ThreadAddVideo" tag. On other platforms the draft is saved but nothing opens.
        /// </summary>
        void OnVideoClicked(object sender, EventArgs e)
        {
            // The tapped Image's BindingContext is the AddVideoImage it displays. Its
            // VideoPosition identifies which video to open.
            AddVideoImage pos = ((Image)sender).BindingContext as AddVideoImage;

            int ID = ThreadID;
            int Img_Type = 0;
            int userid = UserID;
            int position = pos.VideoPosition;

            string insertactid = "ThreadAddVideo";
            ApiConstants.AddPhotos = AddPhotos;
            ApiConstants.AddVideoPhoto = AddVideoPhoto;
            ApiConstants.AddAudioPhoto = AddAudioPhoto;
            ApiConstants.ThreadReplyPostText = cent_entertext.Text;
            ApiConstants.ReplyDiscussionTitle = TitleName;

            if (Device.RuntimePlatform == "Android")
            {
                DependencyService.Get<IAndroidToast>().StartVideoActivity(position, userid, ID, Img_Type, insertactid);
            }




        }

        /// <summary>
        /// Opens the large image preview for the tapped thumbnail. The draft is stashed in
        /// ApiConstants first, because this page is popped before the preview is pushed.
        /// </summary>
        void OnImageClicked(object sender, EventArgs e)
        {
            try
            {
                AddThreadImages pos = ((Image)sender).BindingContext as AddThreadImages;
                int ID = ThreadID;
                int Img_Type = 0;
                int position = pos.Position;
                int userid = UserID;

                string insertactid = "ThreadAddImage";
                ApiConstants.AddPhotos = AddPhotos;
                ApiConstants.AddAudioPhoto = AddAudioPhoto;
                ApiConstants.AddVideoPhoto = AddVideoPhoto;
                ApiConstants.ThreadReplyPostText = cent_entertext.Text;
                ApiConstants.ReplyDiscussionTitle = TitleName;

                this.Navigation.PopModalAsync();
                Navigation.PushModalAsync(new NavigationPage(new ThreadLargeImagePreview(position, userid, ID, Img_Type, insertactid)), false);
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }




        /// <summary>
        /// Bindable accessors that return the same collection instances the handlers modify, so
        /// additions and removals reach the UI through collection-change notifications.
        /// </summary>
        public ObservableCollection<AddThreadImages> AddThreadPhotos
        {
            get
            {
                return AddPhotos;
            }
        }

        public ObservableCollection<AddVideoImage> AddThreadVideos
        {
            get
            {
                return AddVideoPhoto;
            }
        }

        public ObservableCollection<AddAudioImage> AddThreadAudios
        {
            get
            {
                return AddAudioPhoto;
            }
        }
        #endregion

        #region Show AudioRecord Popup.......
        /// <summary>
        /// Allows at most two audio recordings. With fewer than two, it shows the recording popup
        /// and disables the main grid so the page behind cannot be used while recording.
        /// </summary>
        public void ShowRecord()
        {

            if (AddAudioPhoto.Count < 2)
            {
                st_mic.IsVisible = true;
                fr_micrecord.IsVisible = true;
                Gd_main.IsEnabled = false;
            }
            else
            {

                DisplayAlert(AppResources.alert, AppResources.youtwoauale, AppResources.ok);
            }
        }
        #endregion

        #region Banckgwound Image Change Method.....
        /// <summary>
        /// The mic image's current file name is the recorder's state: mic, then stop (recording),
        /// then play (recorded), then stop (playing). After playback the image returns to play.
        /// This only happens on Android; on other platforms the tap does nothing.
        /// </summary>
        public void AudioRecord()
        {


            var dataSource = imv_micgreen.Source as FileImageSource;
            // FileImageSource converts implicitly to its file name, which lets the state be
            // compared as a plain string.
            string fileName = (string)dataSource;

            if (Device.RuntimePlatform == "Android")
            {
                if (String.Equals(fileName, "mic_audiogreen.png"))
                {
                    imv_micgreen.Source = "stop_new.png";
                    lbl_taptospeak.Text = "Speak Now";
                    StartAudioRecorder();
                }
                else if (String.Equals(fileName, "stop_new.png"))
                {
                    imv_micgreen.Source = "play_new.png";
                    lbl_taptospeak.Text = "Tap to Play";
                    btn_retry.IsVisible = true;
                    btn_save.IsVisible = true;
                    StopAudioRecorder();
                    if (btn_retry.IsVisible && btn_save.IsVisible == true)
                    {
                        DependencyService.Get<IAndroidToast>().StopPlaying();
                    }
                }
                else if (String.Equals(fileName, "play_new.png"))
                {
                    imv_micgreen.Source = "stop_new.png";
                    lbl_taptospeak.Text = "Tap to Stop";
                    PlayRecordedAudio();
                }

            }

        }
        #endregion

        #region AudioRecorder Method.....

        /// <summary>
        /// Starts a new stopwatch and a one-second UI timer, then starts native recording on
        /// Android. FolderPath is called before StartRecording.
        /// </summary>
        public void StartAudioRecorder()
        {
            try
            {
               


                stopwatch = new Stopwatch();
                lbl_timer.IsVisible = true;
                stopwatch.Start();
                // Returning true keeps the timer repeating. The label always shows the elapsed
                // time of whatever stopwatch the field currently holds.
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                 
                    // The colon must be escaped in a custom TimeSpan format. For example, 75
                    // seconds elapsed shows as "01:15". The same text is kept in timevalue.
                    lbl_timer.Text = $"{stopwatch.Elapsed:mm\\:ss}";
                    timevalue = lbl_timer.Text;
                    return true;

                });
                if (Device.RuntimePlatform == "Android")
                {
                   
                    DependencyService.Get<IAndroidToast>().FolderPath();
                    DependencyService.Get<IAndroidToast>().StartRecording();
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Stores the file path returned by the native recorder and saves the recorded length in
        /// milliseconds into time, which later sets how long playback lasts. For example, 12.5
        /// seconds gives 12500.
        /// </summary>
        public void StopAudioRecorder()
        {
            try
            {
                Str_AudioPath = DependencyService.Get<IAndroidToast>().StopRecording();
                stopwatch.Stop();
                time = Convert.ToInt32(stopwatch.Elapsed.TotalMilliseconds);
                stopwatch.Reset();
                lbl_timer.IsVisible = false;

            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }

        }
        #endregion

        #region Play Recorded Audio and Time Based bind.....
        /// <summary>
        /// Starts native playback and then, without awaiting, schedules the icon reset after the
        /// recorded length has passed.
        /// </summary>
        public void PlayRecordedAudio()
        {
            try
            {
                DependencyService.Get<IAndroidToast>().PlayRecording();
                MakeDelay();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Waits as long as the last recording lasted, then puts the play icon back. It does not
        /// listen for the player actually finishing.
        /// </summary>
        private async void MakeDelay()
        {

            await Task.Delay(time);
            audiocmpl();
        }


        public void audiocmpl()
        {
            try
            {
                if (Device.RuntimePlatform == "Android")
                {
                    imv_micgreen.Source = "play_new.png";
                    lbl_taptospeak.Text = "Tap to Play";
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }
        #endregion

        #region Retry Audio Record & Stop Palying Records.....
        /// <summary>
        /// Discards the take by hiding Retry and Save, stopping playback and starting a new
        /// recording. The icon is set to stop so the next mic tap ends the new recording.
        /// </summary>
        void OnRetryClicked(object sender, EventArgs e)
        {

            btn_retry.IsVisible = false;
            btn_save.IsVisible = false;
            imv_micgreen.Source = "stop_new.png";
            lbl_taptospeak.Text = "Speak Now";
            if (Device.RuntimePlatform == "Android")
            {
                DependencyService.Get<IAndroidToast>().StopPlaying();
            }
            StartAudioRecorder();

        }

        /// <summary>
        /// Works the same way as OnImageClicked, but opens AudioPreview for the tapped audio item
        /// with the "ThreadAddAudio" tag. Any exception is swallowed, leaving the page as it was.
        /// </summary>
        void OnAudioClicked(object sender, EventArgs e)
        {
            try
            {
                AddAudioImage pos = ((Image)sender).BindingContext as AddAudioImage;
                int ID = ThreadID;
                int Img_Type = 0;
                int userid = UserID;
                int position = pos.AudioPosition;

                string insertactid = "ThreadAddAudio";
                ApiConstants.AddVideoPhoto = AddVideoPhoto;
                ApiConstants.AddPhotos = AddPhotos;
                ApiConstants.AddAudioPhoto = AddAudioPhoto;
                ApiConstants.ThreadReplyPostText = cent_entertext.Text;
                ApiConstants.ReplyDiscussionTitle = TitleName;


                this.Navigation.PopModalAsync();
                Navigation.PushModalAsync(new NavigationPage(new AudioPreview(position, userid, ID, Img_Type, insertactid)), false);

            }
            catch (Exception)
            {

            }
        }

        #endregion

        #region Page Save Click & Edit Text Validations......
        /// <summary>
        /// Warns only when the entry text equals the literal "Enter Text Message" and all three
        /// attachment collections are empty. Every other case goes on to SendPostReply.
        /// </summary>
        void OnSendClicked(object sender, EventArgs e)
        {
            if (cent_entertext.Text == "Enter Text Message" && AddPhotos.Count == 0 && AddVideoPhoto.Count == 0 && AddAudioPhoto.Count == 0)
            {
                this.DisplayAlert(AppResources.alert, AppResources.msgempaler, AppResources.ok);
            }
            else
            {
                SendPostReply();
            }

        }

        /// <summary>
        /// Adds the pending recording when fewer than two exist; otherwise it warns. Either way, it
        /// then resets the popup to its first state and re-enables the main grid.
        /// </summary>
        async void OnSaveClicked(object sender, EventArgs e)
        {
            if (AddAudioPhoto.Count < 2)
            {
                await AudioBind();

            }
            else
            {
                await DisplayAlert(AppResources.alert, AppResources.youtwoauale, AppResources.ok);
            }
            st_mic.IsVisible = false;
            fr_micrecord.IsVisible = false;
            imv_micgreen.Source = "mic_audiogreen.png";
            lbl_taptospeak.Text = "Tap to Speak";
            btn_retry.IsVisible = false;
            btn_save.IsVisible = false;
            Gd_main.IsEnabled = true;

            // Clearing the path means a later close of the popup sees no pending recording and
            // does not ask to add or discard.
            Str_AudioPath = null;

        }

        /// <summary>
        /// Builds an audio attachment from the file at Str_AudioPath. It reads the file's bytes,
        /// wraps them as the item's image source and sets AudioPosition to the new item's index in
        /// ObjAddAudioImage. It then adds a copy to AddAudioPhoto and the path to AudioPathList.
        /// Exceptions return null and add nothing after the point of failure.
        /// </summary>
        private async Task<string> AudioBind()
        {

            try
            {
                string audio_path = Str_AudioPath;
                AddAudioImage objimage = new AddAudioImage();

                objimage.AudioPath = audio_path;
                ProfileBytes = await PCLImageFilePath.GetBytesFromImagePath(audio_path);
                Stream stream = new MemoryStream(ProfileBytes);
                objimage.AudioImagePath = ImageSource.FromStream(() => { return stream; });

                ObjAddAudioImage.Add(objimage);

                for (int i = 0; i < ObjAddAudioImage.Count; i++)
                {

                    objimage.AudioPosition = i;

                }

                AddAudioPhoto.Add(new AddAudioImage { AudioImagePath = objimage.AudioImagePath, AudioPath = objimage.AudioPath, AudioImageBytes = ProfileBytes, AudioPosition = objimage.AudioPosition });

                AudioPathList.Add(objimage.AudioPath);
                // AudioPathList has just received an item, so the pending path is cleared here.
                if (AudioPathList.Count > 0)
                {
                    Str_AudioPath = null;
                }

            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                return null;
            }
            return Str_AudioPath;
        }

        #endregion

        #region Page Close Click & Confirm with Save Click Method......
        void OnCloseCamClick(object sender, EventArgs e)
        {
            ClosePop();
        }

        /// <summary>
        /// A non-empty Str_AudioPath means a recording exists that has not been saved. Playback and
        /// recording are stopped before the user chooses to add or discard it.
        /// </summary>
        async void OnCloseClick(object sender, EventArgs e)
        {

            if (Str_AudioPath != "" && Str_AudioPath != null)
            {
                DependencyService.Get<IAndroidToast>().StopPlaying();
                DependencyService.Get<IAndroidToast>().StopRecording();
                var result = await DisplayAlert(AppResources.alert, AppResources.doaordauale, AppResources.add, AppResources.discard);
                if (result)
                {
                    // Add reuses the save handler without awaiting it, so its alert and UI reset
                    // happen on its own.
                    OnSaveClicked(sender, e);

                }
                else
                {
                    st_mic.IsVisible = false;
                    fr_micrecord.IsVisible = false;
                    btn_retry.IsVisible = false;
                    btn_save.IsVisible = false;
                    Gd_main.IsEnabled = true;
                    imv_micgreen.Source = "mic_audiogreen.png";
                    lbl_taptospeak.Text = "Tap to Speak";

                    // On discard, the stopwatch is stopped and reset as well, so the timer label
                    // would read zero if shown again.
                    stopwatch.Stop();
                    stopwatch.Reset();
                    lbl_timer.IsVisible = false;
                }
            }
            else
            {
                // With no pending recording, native playback and recording are still stopped, and
                // then the popup is reset.
                DependencyService.Get<IAndroidToast>().StopPlaying();
                DependencyService.Get<IAndroidToast>().StopRecording();
                st_mic.IsVisible = false;
                fr_micrecord.IsVisible = false;
                btn_retry.IsVisible = false;
                btn_save.IsVisible = false;
                Gd_main.IsEnabled = true;
                imv_micgreen.Source = "mic_audiogreen.png";
                lbl_taptospeak.Text = "Tap to Speak";
                lbl_timer.IsVisible = false;
            }

        }
        #endregion

    }

}
