/*
 * Plays one video out of a list and lets the user step through that list with prev and next
 * buttons. The Intent's name extra picks the list. ThreadAddVideo uses the in-memory
 * ApiConstants.AddVideoPhoto list, where a video can be deleted. ThreadVideo and
 * PatientThreadVideo load rows by PostID from the local database. When the activity resumes
 * online, the fetch methods download any row that has no LargeImageFilePath, save the local path
 * back to its table and play the current row. BindImage plays whatever path is already stored. All
 * of these methods share currentposition, ImageURI and the static video lists, and a back press
 * either reopens the reply page or finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ZenbeNo.Droid;
using ZenbeNo.PCLUtils;
using System.Threading.Tasks;
using ZenbeNo.Utils;
using ZenbeNo.Services;
using Android.Media;
using System.Threading;
using Android.Graphics;
using Android.Net;
using Android.Content.PM;
using System.Text;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Droid.Views;
using Newtonsoft.Json.Linq;

namespace ZenbeNo.Droid.Views
{
    /// <summary>
    /// Registered as an Android activity with the shared main theme; OnCreate expects its Intent to
    /// carry the string extras currentposition, userid, threadid, postid and name.
    /// </summary>
    [Activity(Label = "ZenbeNo"
          , Theme = "@style/MainTheme"
          )]

    public class VideoPage : Activity
    {
        /// <summary>
        /// Zero-based index into whichever list ViewName selects; OnCreate seeds it from the Intent
        /// and PrevClicked and NextClicked move it by one.
        /// </summary>
        public int currentposition;
        /// <summary>
        /// Path of the video picked for playback; PlayVideo ignores it when it is null, empty or
        /// the literal text null, and every way back out clears it.
        /// </summary>
        public string ImageURI = "";
        /// <summary>
        /// Mode string from the Intent's name extra; the code branches on ThreadAddVideo,
        /// ThreadVideo and PatientThreadVideo, and any other value leaves the player empty.
        /// </summary>
        public string ViewName = "";
        public static List<threadaudiopostlist> ThreadAudioDetailsDB = new List<threadaudiopostlist>();
        /// <summary>
        /// Static, so every instance of this activity shares it; it holds the threadvideopostlist
        /// rows for PostID in the order the database service returns them and is reloaded by
        /// BindImage and FetchThreadLargeVideo.
        /// </summary>
        public static List<threadvideopostlist> ThreadVideoDetailsDB = new List<threadvideopostlist>();
        /// <summary>
        /// Filled by GotoBackPage with the thread row for ThreadID; only its count is checked and
        /// its first element passed on.
        /// </summary>
        List<threadslist> ThreadsList = new List<threadslist>();
        public static List<patientthreadaudiopostlist> PatientThAudioDetailsDB = new List<patientthreadaudiopostlist>();
        /// <summary>
        /// Patient-thread counterpart of ThreadVideoDetailsDB, indexed by currentposition in
        /// PatientThreadVideo mode and reloaded by BindImage and FetchPatientThLargeVideo.
        /// </summary>
        public static List<patientthreadvideopostlist> PatientThVideoDetailsDB = new List<patientthreadvideopostlist>();
        /// <summary>
        /// Checked only for being non-empty before leaving PatientThreadVideo mode.
        /// </summary>
        List<patientthreadslist> PatientThreadList = new List<patientthreadslist>();
        /// <summary>
        /// Parsed from Intent extras in OnCreate; PostID selects the video rows, and ThreadID and
        /// UserID are handed on when navigating back.
        /// </summary>
        public int PostID, UserID, ThreadID;
        public bool paused = false;

        /// <summary>
        /// This activity itself, used as the Context for dialogs, toasts and RunOnUiThread calls.
        /// </summary>
        private VideoPage mcontext;

        ImageView ll_delete, ll_back;
        TextView titleheader;
        Android.Content.Res.Resources res;

        /// <summary>
        /// Replaced by a new MediaController each time a video starts playing.
        /// </summary>
        MediaController media_Controller;
        Android.Widget.VideoView VideoView_;
        string selectedVideoURL;
        /// <summary>
        /// Binds the views, reads the Intent extras, hides the delete and navigation buttons and
        /// wires their handlers. Loading and playback are left to OnResume, which Android calls
        /// after OnCreate.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.VideoLayout);

            mcontext = this;
            res = mcontext.Resources;
            VideoView_ = FindViewById<Android.Widget.VideoView>(Resource.Id.VideoView_);
            titleheader = FindViewById<TextView>(Resource.Id.titleheader);
            lblprev = FindViewById<Button>(Resource.Id.lblprev);
            lblnext = FindViewById<Button>(Resource.Id.lblnext);
            ll_delete = FindViewById<ImageView>(Resource.Id.ll_delete);
            ll_back = FindViewById<ImageView>(Resource.Id.ll_back);            

            // These lines need every extra to be present, and the numeric ones to parse as
            // integers; otherwise OnCreate throws before any view is wired.
            currentposition = int.Parse(Intent.Extras.GetString("currentposition").ToString());
            UserID = int.Parse(Intent.Extras.GetString("userid").ToString());
            ThreadID = int.Parse(Intent.Extras.GetString("threadid").ToString());
            PostID = int.Parse(Intent.Extras.GetString("postid").ToString());
            ViewName = Intent.Extras.GetString("name").ToString();

            // Prev and next stay hidden until BindImage, a fetch method or a navigation handler
            // sets them from currentposition and the list length.
            ll_delete.Visibility = ViewStates.Gone;
            lblprev.Visibility = ViewStates.Gone;
            lblnext.Visibility = ViewStates.Gone;
            lblprev.Click += PrevClicked;
            lblnext.Click += NextClicked;

            // Only ThreadAddVideo, which works on the in-memory AddVideoPhoto list rather than
            // database rows, offers deletion.
            if (ViewName == "ThreadAddVideo")
            {
                ll_delete.Visibility = ViewStates.Visible;
            }
            else
            {
                ll_delete.Visibility = ViewStates.Gone;
            }

            // Set here and again in OnResume so the back and delete icons respond after every
            // return to the page.
            ll_back.Clickable = true;
            ll_delete.Clickable = true;
            ll_back.Enabled = true;
            ll_delete.Enabled = true;
            // Click handlers are attached once here; calling Clicks a second time would attach
            // each handler again and run it twice per tap.
            Clicks();
        }

        /// <summary>
        /// Shared by GetDataDb and OnResume; each Show replaces the reference, so a later Hide
        /// reaches only the most recent dialog.
        /// </summary>
        ProgressDialog progressDialog;
        /// <summary>
        /// Shows a loading dialog, then starts a thread that only posts work back to the UI thread.
        /// When online, that work runs the fetch that matches ViewName; in every case it then calls
        /// BindImage and hides the dialog. Because everything runs on the UI thread, the awaits and
        /// view updates need no further marshalling.
        /// </summary>
        public void GetDataDb()
        {
            progressDialog = ProgressDialog.Show(mcontext, "", "Loading, please wait...");
            new Thread(new ThreadStart(delegate
            {
                mcontext.RunOnUiThread(async () =>
                {
                    // Offline, no download is tried and the dialog is hidden before the toast;
                    // BindImage below still plays any path already stored.
                    if (CheckInternet.IsConnecttoNET())
                    {
                        try
                        {
                            // ThreadAddVideo has no download step here and is handled by BindImage
                            // alone.
                            if (ViewName == "ThreadVideo")
                            {
                                await FetchThreadLargeVideo();
                                
                            }
                            else if (ViewName == "PatientThreadVideo")
                            {
                                await FetchPatientThLargeVideo();
                               
                            }
                        }
                        catch (Exception ex)
                        {
                            // Errors from the fetch end up here, and BindImage still runs
                            // afterwards.
                            ex.ToString();
                        }

                    }
                    else
                    {
                        GC.Collect();
                        mcontext.RunOnUiThread(() => { progressDialog.Hide(); });
                        GC.Collect();
                        Android.Widget.Toast.MakeText(mcontext, "Please Check Internet...", Android.Widget.ToastLength.Short).Show();
                    }

                    // Reached on both the online and offline paths, after any fetch has completed.
                    BindImage();
                    mcontext.RunOnUiThread(() => { progressDialog.Hide(); });

                });
            })).Start();
            
        }

        /// <summary>
        /// Both icons route through methods that check ViewName themselves, so one set of handlers
        /// serves every mode.
        /// </summary>
        public void Clicks()
        {
            ll_back.Click += delegate
            {
                GotoBackPage();
            };

            ll_delete.Click += delegate
            {
                DeleteVideo();
            };
        }

        /// <summary>
        /// Reloads both video lists for PostID from the database, then picks the entry at
        /// currentposition in the list that matches ViewName. A database row is played only when it
        /// has a downloaded LargeImageFilePath. A row with only a LocalFilePath gets that path
        /// stored in ImageURI, but nothing is started. Being async void, it returns to its caller
        /// at the first await, so callers never wait for it.
        /// </summary>
        public async void BindImage()
        {
            ThreadVideoDetailsDB = await ThreadinfoDBServices.GetThreadVideoDetailsByPostID(PostID);
            PatientThVideoDetailsDB = await PatientsinfoDBServices.GetThreadVideoDetailsByPostID(PostID);
            try
            {
                // AddVideoPhoto holds the videos chosen for a new reply; each VideoImagePath is
                // played directly, with no download step.
                if (ViewName == "ThreadAddVideo" && ApiConstants.AddVideoPhoto.Count > 0)
                {
                    if (ApiConstants.AddVideoPhoto[currentposition].VideoImagePath != "" && ApiConstants.AddVideoPhoto[currentposition].VideoImagePath != null)
                    {
                        GC.Collect();
                        ImageURI = ApiConstants.AddVideoPhoto[currentposition].VideoImagePath;
                        PlayVideo();
                        GC.Collect();
                    }                    
                }
                else if (ViewName == "ThreadVideo" && ThreadVideoDetailsDB.Count > 0)
                {
                    // Example: with three rows and currentposition 1, row 1 plays if it has a
                    // downloaded path and both buttons show; with currentposition 2, next is
                    // hidden.
                    if (ThreadVideoDetailsDB[currentposition].LargeImageFilePath != "" && ThreadVideoDetailsDB[currentposition].LargeImageFilePath != null)
                    {
                        ImageURI = ThreadVideoDetailsDB[currentposition].LargeImageFilePath;
                        PlayVideo();
                    }
                    else if (ThreadVideoDetailsDB[currentposition].LocalFilePath != "" && ThreadVideoDetailsDB[currentposition].LocalFilePath != null)
                    {
                        ImageURI = ThreadVideoDetailsDB[currentposition].LocalFilePath;
                    }
                    GC.Collect();
                    GC.Collect();
                    // Prev is hidden on the first item and next on the last, so the buttons offer
                    // only moves that stay inside the list.
                    if (currentposition == 0)
                    {
                        lblprev.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        lblprev.Visibility = ViewStates.Visible;
                    }

                    if (currentposition == ThreadVideoDetailsDB.Count() - 1)
                    {
                        lblnext.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        lblnext.Visibility = ViewStates.Visible;
                    }
                }
                else if (ViewName == "PatientThreadVideo" && PatientThVideoDetailsDB.Count > 0)
                {
                    // Same choice of path as the ThreadVideo branch above, applied to the
                    // patient-thread rows.
                    if (PatientThVideoDetailsDB[currentposition].LargeImageFilePath != "" && PatientThVideoDetailsDB[currentposition].LargeImageFilePath != null)
                    {
                        ImageURI = PatientThVideoDetailsDB[currentposition].LargeImageFilePath;
                        PlayVideo();
                    }
                    else if (PatientThVideoDetailsDB[currentposition].LocalFilePath != "" && PatientThVideoDetailsDB[currentposition].LocalFilePath != null)
                    {
                        ImageURI = PatientThVideoDetailsDB[currentposition].LocalFilePath;
                    }
                    GC.Collect();
                    GC.Collect();
                    if (currentposition == 0)
                    {
                        lblprev.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        lblprev.Visibility = ViewStates.Visible;
                    }

                    if (currentposition == PatientThVideoDetailsDB.Count() - 1)
                    {
                        lblnext.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        lblnext.Visibility = ViewStates.Visible;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the list access or playback is caught here and the page stays
                // as it was.
                ex.Message.ToString();
            }

        }

       

        /// <summary>
        /// Writes a downloaded file path into the threadvideopostlist row whose VideoPostID
        /// matches, blocking on the async command with Wait. Returns true once the command
        /// completes, even if it matched no row. Returns false if it throws; Wait wraps the error
        /// in an AggregateException, which the catch still takes.
        /// </summary>
        public bool UpdateThreadVideoLargeImagePath(string LargeImagePath, int VideoPostID)
        {
            bool response = false;
            try
            {
                // The ? placeholders are bound in order, first LargeImagePath and then
                // VideoPostID, so the path goes in as a parameter and never becomes part of the
                // SQL text.
                App.Database.DBConnection().ExecuteAsync("update threadvideopostlist set LargeImageFilePath = ? where VideoPostID = ?", LargeImagePath, VideoPostID).Wait();
                response = true;
            }
            catch(Exception ex)
            {
                ex.Message.ToString();
            }

            return response;

        }

        /// <summary>
        /// Same as UpdateThreadVideoLargeImagePath, for the patientthreadvideopostlist table;
        /// FetchPatientThLargeVideo relies on its return value.
        /// </summary>
        public bool UpdatePatientTVideoLargeImagePath(string LargeImagePath, int VideoPostID)
        {
            bool response = false;
            try
            {
                App.Database.DBConnection().ExecuteAsync("update patientthreadvideopostlist set LargeImageFilePath = ? where VideoPostID = ?", LargeImagePath, VideoPostID).Wait();
                response = true;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }

            return response;

        }

        /// <summary>
        /// Runs each time the activity comes to the foreground, including straight after OnCreate.
        /// When online in a database mode, it shows the loading dialog and has a new thread post
        /// the matching fetch to the UI thread; offline, it shows a toast. BindImage is called
        /// directly afterwards. It starts before the posted fetch runs, so stored paths can begin
        /// playing while downloads are still going on.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            if (CheckInternet.IsConnecttoNET())
            {
                try
                {

                    if (ViewName == "ThreadVideo")
                    {
                        // ThreadAddVideo skips both branches, so that mode shows no dialog and
                        // relies on BindImage alone.
                        progressDialog = ProgressDialog.Show(mcontext, "", "Loading, please wait...");
                        new Thread(new ThreadStart(delegate
                        {
                            mcontext.RunOnUiThread(async () =>
                            {
                                // The dialog is hidden whatever the fetch returns; both the branch
                                // and the line after it call Hide.
                                bool result = await FetchThreadLargeVideo();
                                if (result || !result)
                                {
                                    GC.Collect();
                                    mcontext.RunOnUiThread(() => { progressDialog.Hide(); });
                                    GC.Collect();
                                }
                                mcontext.RunOnUiThread(() => { progressDialog.Hide(); });

                            });
                        })).Start();
                    }
                    else if (ViewName == "PatientThreadVideo")
                    {
                        progressDialog = ProgressDialog.Show(mcontext, "", "Loading, please wait...");
                        new Thread(new ThreadStart(delegate
                        {
                            mcontext.RunOnUiThread(async () =>
                            {
                                // Same pattern as the ThreadVideo branch, running the
                                // patient-thread fetch instead.
                                bool result = await FetchPatientThLargeVideo();
                                if (result || !result)
                                {
                                    GC.Collect();
                                    mcontext.RunOnUiThread(() => { progressDialog.Hide(); });
                                    GC.Collect();
                                }
                                mcontext.RunOnUiThread(() => { progressDialog.Hide(); });

                            });
                        })).Start();
                    }
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }

            }
            else
            {
                Android.Widget.Toast.MakeText(mcontext, "Please Check Internet...", Android.Widget.ToastLength.Short).Show();
            }
            // Runs in every mode and whether or not the device is online.
            BindImage();

            ll_back.Clickable = true;
            ll_delete.Clickable = true;
            ll_back.Enabled = true;
            ll_delete.Enabled = true;            
        }

        /// <summary>
        /// Reloads the thread video rows. When online, it downloads each row that lacks a
        /// LargeImageFilePath: it sends the row's VideoURL name to the blob-URL endpoint, stores
        /// the file at the returned URL in a local folder, and saves that local path both in the
        /// row and in the table. Returns the result of the last save it made, true when nothing
        /// needed saving, and false when an exception is caught. Offline, it only plays the current
        /// row.
        /// </summary>
        public async Task<bool> FetchThreadLargeVideo()
        {
            bool status = true;
            ThreadVideoDetailsDB = await ThreadinfoDBServices.GetThreadVideoDetailsByPostID(PostID);
            if (CheckInternet.IsConnecttoNET())
            {
                try
                {
                    // Rows are handled one at a time, and each download is awaited before the next
                    // row starts.
                    for (int k1 = 0; k1 < ThreadVideoDetailsDB.Count; k1++)
                    {
                        // Only rows without a downloaded path are fetched, so calling this again
                        // skips downloads that have already been saved.
                        if (ThreadVideoDetailsDB[k1].LargeImageFilePath.Equals(null) || ThreadVideoDetailsDB[k1].LargeImageFilePath.Equals(""))
                        {
                            string VideoName = ThreadVideoDetailsDB[k1].VideoURL;
                            // Connectivity is checked again for each row; if the connection drops
                            // midway, the remaining rows keep empty paths until a later call.
                            if (CheckInternet.IsConnecttoNET())
                            {
                                string GetBlobURLPath = ApiConstants.GetBlobUrl;
                                // The request body is a JSON object with FileName set to the row's
                                // VideoURL value and EntityType set to Video.
                                JObject jObject = new JObject();
                                jObject.Add("FileName", VideoName);
                                jObject.Add("EntityType", "Video");
                                var PhotoFullURL = await CommonMethods.BlobURLFetch(jObject, GetBlobURLPath);
                                // A null or empty URL skips this row and leaves status unchanged.
                                if (PhotoFullURL != null && PhotoFullURL != "")
                                {
                                    // Thread and patient videos are both stored in a folder
                                    // created under the name ThreadVideos.
                                    var ThreadImagesFolder = await PCLImageFilePath.CreateLargeImagesFolder( "ThreadVideos");
                                    string threadimagefileuri = await PCLImageFilePath.StoreURLVideoLocally(ThreadImagesFolder, PhotoFullURL);
                                    // The in-memory row gets the new path before the save is
                                    // tried, so the playback check below already sees it.
                                    ThreadVideoDetailsDB[k1].LargeImageFilePath = threadimagefileuri;

                                    if (ThreadVideoDetailsDB[k1].LargeImageFilePath != "")
                                    {
                                        // status is overwritten by every save, so its final value
                                        // reflects only the last save made.
                                        bool response = UpdateThreadVideoLargeImagePath(ThreadVideoDetailsDB[k1].LargeImageFilePath, ThreadVideoDetailsDB[k1].VideoPostID);
                                        status = response;
                                        if (response)
                                        {
                                            // Playback of the current item restarts after every
                                            // successful save, not only when the saved row is the
                                            // current one. With two missing videos and
                                            // currentposition 0, item 0 is started twice.
                                            if (ThreadVideoDetailsDB[currentposition].LargeImageFilePath == "")
                                            {
                                                ImageURI = ThreadVideoDetailsDB[currentposition].LocalFilePath;
                                            }
                                            else
                                            {
                                                ImageURI = ThreadVideoDetailsDB[currentposition].LargeImageFilePath;
                                                GC.Collect();
                                                // The same setup as VideoPlay: the controller is
                                                // anchored to the VideoView and drives it, then the
                                                // path is loaded and playback starts.
                                                media_Controller = new MediaController(this);
                                                var video = Android.Net.Uri.Parse(ImageURI);
                                                media_Controller.SetAnchorView(VideoView_);
                                                media_Controller.SetMediaPlayer(VideoView_);
                                                VideoView_.SetMediaController(media_Controller);
                                                VideoView_.SetVideoPath(ImageURI);
                                                VideoView_.Start();
                                                GC.Collect();
                                            }
                                            // Button visibility is refreshed against the reloaded
                                            // list length after each save.
                                            if (currentposition == 0)
                                            {
                                                lblprev.Visibility = ViewStates.Gone;
                                            }
                                            else
                                            {
                                                lblprev.Visibility = ViewStates.Visible;
                                            }

                                            if (currentposition == ThreadVideoDetailsDB.Count() - 1)
                                            {
                                                lblnext.Visibility = ViewStates.Gone;
                                            }
                                            else
                                            {
                                                lblnext.Visibility = ViewStates.Visible;
                                            }
                                        }
                                        else
                                        {
                                            status = false;
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
                catch (Exception ex)
                {
                    ex.ToString();
                    status = false;
                }

            }
            else
            {
                // Offline, the current row plays only if it already has a downloaded path; a row
                // with only a LocalFilePath gets ImageURI set, but nothing starts.
                if (ThreadVideoDetailsDB[currentposition].LargeImageFilePath == "")
                {
                    ImageURI = ThreadVideoDetailsDB[currentposition].LocalFilePath;
                }
                else
                {
                    ImageURI = ThreadVideoDetailsDB[currentposition].LargeImageFilePath;
                    GC.Collect();
                    media_Controller = new MediaController(this);
                    var video = Android.Net.Uri.Parse(ImageURI);
                    media_Controller.SetAnchorView(VideoView_);
                    media_Controller.SetMediaPlayer(VideoView_);
                    VideoView_.SetMediaController(media_Controller);
                    VideoView_.SetVideoPath(ImageURI);
                    VideoView_.Start();
                    GC.Collect();
                }
                // Same prev and next rule as in BindImage.
                if (currentposition == 0)
                {
                    lblprev.Visibility = ViewStates.Gone;
                }
                else
                {
                    lblprev.Visibility = ViewStates.Visible;
                }

                if (currentposition == ThreadVideoDetailsDB.Count() - 1)
                {
                    lblnext.Visibility = ViewStates.Gone;
                }
                else
                {
                    lblnext.Visibility = ViewStates.Visible;
                }
            }
            // The caller in OnResume hides the dialog whatever this returns.
            return status;
        }

        /// <summary>
        /// Same steps as FetchThreadLargeVideo, applied to the patient-thread rows from
        /// PatientsinfoDBServices; paths are saved through UpdatePatientTVideoLargeImagePath, and
        /// files share the ThreadVideos folder.
        /// </summary>
        public async Task<bool> FetchPatientThLargeVideo()
        {
            bool status = true;
            PatientThVideoDetailsDB = await PatientsinfoDBServices.GetThreadVideoDetailsByPostID(PostID);
            if (CheckInternet.IsConnecttoNET())
            {
                try
                {
                    for (int k1 = 0; k1 < PatientThVideoDetailsDB.Count; k1++)
                    {
                        // Only rows without a downloaded path are fetched, as in the thread
                        // version.
                        if (PatientThVideoDetailsDB[k1].LargeImageFilePath.Equals(null) || PatientThVideoDetailsDB[k1].LargeImageFilePath.Equals(""))
                        {
                            string VideoName = PatientThVideoDetailsDB[k1].VideoURL;
                            if (CheckInternet.IsConnecttoNET())
                            {
                                string GetBlobURLPath = ApiConstants.GetBlobUrl;
                                JObject jObject = new JObject();
                                jObject.Add("FileName", VideoName);
                                jObject.Add("EntityType", "Video");
                                var PhotoFullURL = await CommonMethods.BlobURLFetch(jObject, GetBlobURLPath);
                                if (PhotoFullURL != null && PhotoFullURL != "")
                                {
                                    var ThreadImagesFolder = await PCLImageFilePath.CreateLargeImagesFolder("ThreadVideos");
                                    string threadimagefileuri = await PCLImageFilePath.StoreURLVideoLocally(ThreadImagesFolder, PhotoFullURL);
                                    PatientThVideoDetailsDB[k1].LargeImageFilePath = threadimagefileuri;

                                    if (PatientThVideoDetailsDB[k1].LargeImageFilePath != "")
                                    {
                                        // As in the thread version, status takes the result of
                                        // each save, so the last save made decides the final
                                        // value.
                                        bool response = UpdatePatientTVideoLargeImagePath(PatientThVideoDetailsDB[k1].LargeImageFilePath, PatientThVideoDetailsDB[k1].VideoPostID);
                                        status = response;
                                        if (response)
                                        {
                                            // After each successful save, playback restarts for
                                            // the row at currentposition, whichever row was just
                                            // saved.
                                            if (PatientThVideoDetailsDB[currentposition].LargeImageFilePath == "")
                                            {
                                                ImageURI = PatientThVideoDetailsDB[currentposition].LocalFilePath;
                                            }
                                            else
                                            {
                                                ImageURI = PatientThVideoDetailsDB[currentposition].LargeImageFilePath;
                                                GC.Collect();
                                                media_Controller = new MediaController(this);
                                                var video = Android.Net.Uri.Parse(ImageURI);
                                                media_Controller.SetAnchorView(VideoView_);
                                                media_Controller.SetMediaPlayer(VideoView_);
                                                VideoView_.SetMediaController(media_Controller);
                                                VideoView_.SetVideoPath(ImageURI);
                                                VideoView_.Start();
                                                GC.Collect();
                                            } 
                                            if (currentposition == 0)
                                            {
                                                lblprev.Visibility = ViewStates.Gone;
                                            }
                                            else
                                            {
                                                lblprev.Visibility = ViewStates.Visible;
                                            }

                                            if (currentposition == PatientThVideoDetailsDB.Count() - 1)
                                            {
                                                lblnext.Visibility = ViewStates.Gone;
                                            }
                                            else
                                            {
                                                lblnext.Visibility = ViewStates.Visible;
                                            }
                                        }
                                        else
                                        {
                                            status = false;
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
                catch (Exception ex)
                {
                    ex.ToString();
                    status = false;
                }

            }
            else
            {
                // Offline, only an already downloaded path is played for the current row.
                if (PatientThVideoDetailsDB[currentposition].LargeImageFilePath == "")
                {
                    ImageURI = PatientThVideoDetailsDB[currentposition].LocalFilePath;
                }
                else
                {
                    ImageURI = PatientThVideoDetailsDB[currentposition].LargeImageFilePath;
                    GC.Collect();
                    media_Controller = new MediaController(this);
                    var video = Android.Net.Uri.Parse(ImageURI);
                    media_Controller.SetAnchorView(VideoView_);
                    media_Controller.SetMediaPlayer(VideoView_);
                    VideoView_.SetMediaController(media_Controller);
                    VideoView_.SetVideoPath(ImageURI);
                    VideoView_.Start();
                    GC.Collect();
                }
                if (currentposition == 0)
                {
                    lblprev.Visibility = ViewStates.Gone;
                }
                else
                {
                    lblprev.Visibility = ViewStates.Visible;
                }

                if (currentposition == PatientThVideoDetailsDB.Count() - 1)
                {
                    lblnext.Visibility = ViewStates.Gone;
                }
                else
                {
                    lblnext.Visibility = ViewStates.Visible;
                }
            }
            // The caller hides its dialog whatever this returns.
            return status;
        }

      

        /// <summary>
        /// The hardware back button takes the same route as the back icon, so the navigation for
        /// the current mode in GotoBackPage runs instead of the default finish.
        /// </summary>
        public override void OnBackPressed()
        {
            GotoBackPage();
        }

       /// <summary>
       /// Acts only in ThreadAddVideo mode. It asks for confirmation, and on Yes it removes the
       /// current entry from ApiConstants.AddVideoPhoto and returns to the reply page, which is
       /// rebuilt from the shortened list.
       /// </summary>
       public async void DeleteVideo()
        {
            if (ViewName == "ThreadAddVideo")
            {
                Android.App.AlertDialog.Builder dialog = new Android.App.AlertDialog.Builder(this);
                dialog.SetTitle("Do you want to delete this video?");
                // The buttons start with null handlers, and their Click events are attached after
                // Show, when GetButton can return them. These handlers replace the builder's
                // default, which would dismiss the dialog, so the No handler closes it explicitly.
                dialog.SetPositiveButton("Yes", (EventHandler<DialogClickEventArgs>)null);
                dialog.SetNegativeButton("No", (EventHandler<DialogClickEventArgs>)null);
                Android.App.AlertDialog alert = dialog.Create();
                alert.Show();
                var positive = alert.GetButton((int)DialogButtonType.Positive);
                var negative = alert.GetButton((int)DialogButtonType.Negative);
                positive.Click += delegate (object sender, EventArgs args)
                {
                    GC.Collect();
                    // Removes the entry at the position this page was opened with, which is the
                    // video being shown.
                    ApiConstants.AddVideoPhoto.RemoveAt(currentposition);

                    GC.Collect();
                    GoBackReply();
                };
                negative.Click += delegate (object sender, EventArgs args)
                {
                    System.Console.WriteLine("I will dismiss now!");
                    alert.Dismiss();
                };
            }
        }

        /// <summary>
        /// ThreadAddVideo goes back to the reply page. The database modes look up the thread by
        /// ThreadID in both stores and finish only if the store that matches ViewName has the row;
        /// otherwise the page stays open. Being async void, it returns to the back handler before
        /// the lookups finish.
        /// </summary>
        public async void GotoBackPage()
        {
            if (ViewName == "ThreadAddVideo")
            {
                GoBackReply();
            }
            else
            {
                // Both lookups run in either mode, though each mode checks only one of the
                // results.
                ThreadsList = await ThreadinfoDBServices.GetThreadDetailsByID(ThreadID);
                PatientThreadList = await PatientsinfoDBServices.GetPatientThreadDetailsByID(ThreadID);
                if (ViewName == "ThreadVideo")
                {
                    if (ThreadsList.Count > 0)
                    {
                        GoToBack(ThreadsList[0]);
                    }
                }
                else if (ViewName == "PatientThreadVideo")
                {
                    if (PatientThreadList.Count > 0)
                    {
                        GoToDashboard(UserID, "ThreadView");
                    }
                }
            }
        }

        /// <summary>
        /// Pops the current Xamarin.Forms modal page and pushes a new ThreadPostReplyView for the
        /// same thread, user and mode, without animation, then finishes this activity. Neither
        /// navigation call is awaited before Finish.
        /// </summary>
        public void GoBackReply()
        {
            int threadID = ThreadID;
            int userID = UserID;
            // Cleared so the ImageURI guard in PlayVideo fails until a new path is picked.
            ImageURI = "";
            Xamarin.Forms.Application.Current.MainPage.Navigation.PopModalAsync();
            Xamarin.Forms.Application.Current.MainPage.Navigation.PushModalAsync(new Xamarin.Forms.NavigationPage(new ZenbeNo.XAML.ThreadPostReplyView(threadID, userID, "", ViewName)), false);
            Finish();
        }

        /// <summary>
        /// In ThreadVideo mode, publishes ThreadID through ApiConstants.ThreadID for the page
        /// underneath, clears the current path and finishes.
        /// </summary>
        public void GoToBack(threadslist ObjThread)
        {
            if (ViewName == "ThreadVideo")
            {
                ApiConstants.ThreadID = ThreadID;
                ImageURI = "";
                Finish();
            }


        }

        /// <summary>
        /// In PatientThreadVideo mode, publishes ThreadID through ApiConstants.ThreadID, clears the
        /// current path and finishes.
        /// </summary>
        public void GoToDashboard(int userid, string name)
        {
            if (ViewName == "PatientThreadVideo")
            {
                ApiConstants.ThreadID = ThreadID;
                ImageURI = "";
                Finish();
            }
        }

        /// <summary>
        /// Steps one item back, held at 0, then updates prev, plays the new item if it has a
        /// downloaded path, and updates next. Example: with four rows at position 3, a click gives
        /// 2 and shows both buttons; at 1, a click gives 0 and hides prev.
        /// </summary>
        public void PrevClicked(object sener, EventArgs e)
        {
            try
            {
                if (ViewName == "ThreadVideo" && ThreadVideoDetailsDB.Count > 0)
                {
                    if (currentposition == 0)
                    {
                        currentposition = 0;
                    }
                    else
                    {
                        currentposition = currentposition - 1;
                    }
                    if (currentposition == 0)
                    {
                        lblprev.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        lblprev.Visibility = ViewStates.Visible;
                    }
                    // Only a downloaded path is played; when the row has only a LocalFilePath,
                    // ImageURI changes but no new video starts.
                    if (ThreadVideoDetailsDB[currentposition].LargeImageFilePath == "")
                    {
                        ImageURI = ThreadVideoDetailsDB[currentposition].LocalFilePath;
                    }
                    else
                    {
                        ImageURI = ThreadVideoDetailsDB[currentposition].LargeImageFilePath;
                        PlayVideo();
                    }

                    if (currentposition == ThreadVideoDetailsDB.Count() - 1)
                    {
                        lblnext.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        lblnext.Visibility = ViewStates.Visible;
                    }

                }
                else if (ViewName == "PatientThreadVideo" && PatientThVideoDetailsDB.Count > 0)
                {
                    if (currentposition == 0)
                    {
                        currentposition = 0;
                    }
                    else
                    {
                        currentposition = currentposition - 1;
                    }
                    if (currentposition == 0)
                    {
                        lblprev.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        lblprev.Visibility = ViewStates.Visible;
                    }
                    // Same rule as the ThreadVideo branch, for patient-thread rows.
                    if (PatientThVideoDetailsDB[currentposition].LargeImageFilePath == "")
                    {
                        ImageURI = PatientThVideoDetailsDB[currentposition].LocalFilePath;
                    }
                    else
                    {
                        ImageURI = PatientThVideoDetailsDB[currentposition].LargeImageFilePath;
                        PlayVideo();
                    }

                    if (currentposition == PatientThVideoDetailsDB.Count() - 1)
                    {
                        lblnext.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        lblnext.Visibility = ViewStates.Visible;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the list access or playback are caught here, and the position
                // keeps whatever value it had reached.
                ex.Message.ToString();
            }
        }
        /// <summary>
        /// Steps one item forward, then refreshes playback and both buttons the same way
        /// PrevClicked does. Next is hidden on the last item, so clicks arrive from lower
        /// positions. Example: with three rows at 1, a click gives 2, shows prev and hides next.
        /// </summary>
        public void NextClicked(object sener, EventArgs e)
        {
            try
            {
                if (ViewName == "ThreadVideo" && ThreadVideoDetailsDB.Count > 0)
                {
                    if (currentposition == ThreadVideoDetailsDB.Count() - 1)
                    {
                        currentposition = ThreadVideoDetailsDB.Count();
                    }
                    else
                    {
                        currentposition = currentposition + 1;
                    }
                    // A row with only a LocalFilePath updates ImageURI but starts no video.
                    if (ThreadVideoDetailsDB[currentposition].LargeImageFilePath == "")
                    {
                        ImageURI = ThreadVideoDetailsDB[currentposition].LocalFilePath;
                    }
                    else
                    {
                        ImageURI = ThreadVideoDetailsDB[currentposition].LargeImageFilePath;
                        PlayVideo();
                    }
                    if (currentposition == 0)
                    {
                        lblprev.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        lblprev.Visibility = ViewStates.Visible;
                    }

                    if (currentposition == ThreadVideoDetailsDB.Count() - 1)
                    {
                        lblnext.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        lblnext.Visibility = ViewStates.Visible;
                    }

                }
                else if (ViewName == "PatientThreadVideo" && PatientThVideoDetailsDB.Count > 0)
                {
                    if (currentposition == PatientThVideoDetailsDB.Count() - 1)
                    {
                        currentposition = PatientThVideoDetailsDB.Count();
                    }
                    else
                    {
                        currentposition = currentposition + 1;
                    }
                    // Same path rule as the ThreadVideo branch, for patient-thread rows.
                    if (PatientThVideoDetailsDB[currentposition].LargeImageFilePath == "")
                    {
                        ImageURI = PatientThVideoDetailsDB[currentposition].LocalFilePath;
                    }
                    else
                    {
                        ImageURI = PatientThVideoDetailsDB[currentposition].LargeImageFilePath;
                        PlayVideo();
                    }
                    if (currentposition == 0)
                    {
                        lblprev.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        lblprev.Visibility = ViewStates.Visible;
                    }
                    if (currentposition == PatientThVideoDetailsDB.Count() - 1)
                    {
                        lblnext.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        lblnext.Visibility = ViewStates.Visible;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the list access or playback are caught here and the page stays
                // as it was.
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Guard in front of VideoPlay: ImageURI must be non-null, non-empty and not the text null,
        /// so callers can call it straight after copying a path that may be blank.
        /// </summary>
        public void PlayVideo()
        {
            if (ImageURI != null && ImageURI != "" && ImageURI != "null")
            {
                GC.Collect();
                VideoPlay(ImageURI);
                GC.Collect();
            }
        }

        /// <summary>
        /// Creates a fresh MediaController tied to VideoView_ in both directions: anchored to it
        /// for placement and set to drive it as the media player. Then it loads the given path and
        /// starts playback, replacing the previous controller in the field.
        /// </summary>
        public void VideoPlay(string Uri_VideoBytes)
        {
            media_Controller = new MediaController(this);
            var video = Android.Net.Uri.Parse(Uri_VideoBytes);
            media_Controller.SetAnchorView(VideoView_);
            media_Controller.SetMediaPlayer(VideoView_);
            VideoView_.SetMediaController(media_Controller);
            VideoView_.SetVideoPath(Uri_VideoBytes);
            VideoView_.Start();
        }


        /// <summary>
        /// Prev and next buttons found in OnCreate; their visibility is recomputed after every move
        /// so they only offer moves that stay inside the list.
        /// </summary>
        private Android.Widget.Button lblprev;
        private Android.Widget.Button lblnext;



    }
}
