/*
 * Shows one image at a time, full screen, from one of five image lists, and lets the user step
 * back and forth through it. ViewName picks the list: photos being added to a post (the shared
 * static ApiConstants.AddPhotos), or thread, patient-thread, report or prescription photos read
 * from the local database by PostID. The constructor stores the ids and start index, builds the
 * toolbar and does a first bind. OnAppearing then sets the title and, when online, downloads any
 * missing large images, saves their paths back to the database and redraws. PrevClicked and
 * NextClicked move currentposition, and back navigation pops this modal page, for some views
 * pushing another page.
 */
using System;
using System.Threading.Tasks;
using ZenbeNo.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json.Linq;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.PCLUtils;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThreadLargeImagePreview : ContentPage
    {
        /// <summary>
        /// Key passed to every database query that loads the photo lists, so all four lists hold
        /// images of this one post.
        /// </summary>
        public int PostID;
        /// <summary>
        /// Zero-based index into the list ViewName selects. The constructor sets it, PrevClicked
        /// and NextClicked change it, and every bind path, arrow update and DeleteImage read it.
        /// </summary>
        public int currentposition;
        /// <summary>
        /// Passed on to DashboardPage when leaving a patient-thread view.
        /// </summary>
        public int UserID;
        /// <summary>
        /// Static, so it is shared by every instance of this page; it holds the path of the image
        /// last shown, and the prescription branch of PrevClicked shows it again when it picks no
        /// new path.
        /// </summary>
        public static string ImageURI = "";
        /// <summary>
        /// Selects the list and behaviour throughout the page; the values checked are
        /// "ThreadAddImage", "ThreadPhoto", "ThreadReportView", "ThreadPrescrView" and
        /// "PatientThreadPhoto", and any other value shows nothing.
        /// </summary>
        public string ViewName = "";
		private byte[] ProfileBytes; 
        /// <summary>
        /// Written into the static ApiConstants.ThreadID before popping, and used by
        /// OnBackButtonPressed to load the thread details.
        /// </summary>
        public int ThreadID;

        public bool IsNextClickFromZero;

        public bool IsPrevClickFromOne;

        /// <summary>
        /// Thread rows loaded only in OnBackButtonPressed, where a non-empty result allows the
        /// ThreadPhoto and ThreadAddImage views to go back.
        /// </summary>
        System.Collections.Generic.List<threadslist> ThreadsList = new System.Collections.Generic.List<threadslist>();
        /// <summary>
        /// Patient-thread rows loaded by OnBackButtonPressed; a non-empty result lets the
        /// PatientThreadPhoto view go back to the dashboard.
        /// </summary>
        System.Collections.Generic.List<patientthreadslist> PatientThreadList = new System.Collections.Generic.List<patientthreadslist>();
        /// <summary>
        /// Photo rows for PostID; each row has a LargeImageFilePath that is preferred over its
        /// LocalFilePath when shown.
        /// </summary>
        System.Collections.Generic.List<threadphotopostlist> ThreadPhotoList = new System.Collections.Generic.List<threadphotopostlist>();
        System.Collections.Generic.List<patientthreadphotopostlist> PatientThreadPhotoList = new System.Collections.Generic.List<patientthreadphotopostlist>();
        /// <summary>
        /// Report and prescription photo rows for PostID; the two Fetch methods fill their missing
        /// large paths from the blob service.
        /// </summary>
        System.Collections.Generic.List<patientreportphotos> ThreadReportPhotoList = new System.Collections.Generic.List<patientreportphotos>();
        System.Collections.Generic.List<patientprescriptionimages> ThreadPresPhotoList = new System.Collections.Generic.List<patientprescriptionimages>();

        #region CONSTRUCTOR
        /// <summary>
        /// Stores the caller's start index, ids and view name, then either binds straight from the
        /// in-memory AddPhotos list or starts the database bind. BindImage is async void and not
        /// awaited, so the constructor returns before the lists are loaded and OnAppearing may run
        /// while that load is still going.
        /// </summary>
        public ThreadLargeImagePreview(int position, int userid, int threadid, int postid, string name)
        {
            // Creates the XAML elements (imv_back, imv_large, lbl_prev, lbl_next, the loader), so
            // it has to come before any line below that touches them.
            this.InitializeComponent();

            // Lets bindings in the XAML resolve against this page's own public members.
            this.BindingContext = this;

            currentposition = position;

            UserID = userid;

            ThreadID = threadid;

            PostID = postid;

            // ViewName has to be set before the toolbar and bind choice below, because both read
            // it.
            ViewName = name;

            // The on-page back button runs the same path as the hardware back button and the
            // toolbar Back item.
            imv_back.Clicked += (s, e) =>
            {
                GotoBackPage();
            };
            

            // Only the add-image view gets a Delete item and binds from the in-memory AddPhotos
            // list; every other view gets just Back and binds from the database.
            if (ViewName == "ThreadAddImage")
            {
                ExtendedToolbar();
                BindAddImage();
            }
            else
            {
                NormalToolbar();
                BindImage();
            }
        }
        #endregion

        #region BIND DATA FROM DATABASE
        /// <summary>
        /// Shows the AddPhotos entry at currentposition and sets the arrows from the length of
        /// AddPhotos. The ViewName test repeats the constructor's test, so the method does nothing
        /// if it is called for another view.
        /// </summary>
        private void BindAddImage()
        {
            try
            {
                if (ViewName == "ThreadAddImage")
                {
                    // The image is shown only when the entry's own Position equals its index and
                    // its path is neither empty nor null. For example, at index 2 an entry with
                    // Position 2 and a file path is shown, while an entry with Position 3 leaves
                    // the image empty.
                    if (currentposition == ApiConstants.AddPhotos[currentposition].Position && ApiConstants.AddPhotos[currentposition].ImagePath != "" && ApiConstants.AddPhotos[currentposition].ImagePath != null)
                    {
                        // A full collection is forced before and after each change of
                        // imv_large.Source; the same pair surrounds every image swap in this page.
                        System.GC.Collect();
                        ImageURI = ApiConstants.AddPhotos[currentposition].ImagePath;

                        // The path is a file on the device, so FromFile is used rather than a URI
                        // source.
                        var imgSource = ImageSource.FromFile(ImageURI);
                        imv_large.Source = imgSource;
                        System.GC.Collect();
                    }

                    // The previous arrow is hidden only at the first index.
                    if (currentposition == 0)
                    {
                        lbl_prev.IsVisible = false;
                    }
                    else
                    {
                        lbl_prev.IsVisible = true;
                    }

                    // The next arrow is hidden at the last index. With 3 photos and
                    // currentposition 2, next is hidden and previous shown; with a single photo
                    // both are hidden.
                    if (currentposition == ApiConstants.AddPhotos.Count - 1)
                    {
                        lbl_next.IsVisible = false;
                    }
                    else
                    {
                        lbl_next.IsVisible = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as an index outside AddPhotos, is swallowed, so the image
                // and arrows keep their earlier state.
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Loads all four photo lists for PostID whatever the view, then fills imv_large from the
        /// one ViewName picks. Each branch needs a non-empty list, prefers LargeImageFilePath and
        /// falls back to LocalFilePath. If both paths are empty or null, the image stays as it was
        /// but the arrows are still updated.
        /// </summary>
        public async void BindImage()
        {
            // The four queries run one after another, outside the try below, and each replaces the
            // matching field, so the Prev/Next handlers see these lists afterwards.
            ThreadPhotoList = await ThreadinfoDBServices.GetThreadPhotoBYPostID(PostID);
            PatientThreadPhotoList = await PatientsinfoDBServices.GetThreadPhotoBYPostID(PostID);
            ThreadReportPhotoList = await PatientsinfoDBServices.GetPatientReportsPhotos(PostID);
            ThreadPresPhotoList = await PatientsinfoDBServices.GetPatientPrescritionPhotos(PostID);

            try
            {
                        // Thread photos: the large copy is used when one has been downloaded, else
                        // the local file.
                        if (ViewName == "ThreadPhoto" && ThreadPhotoList.Count > 0)
                        {
                        if (ThreadPhotoList[currentposition].LargeImageFilePath != "" && ThreadPhotoList[currentposition].LargeImageFilePath != null)
                        {
                            System.GC.Collect();
                            ImageURI = ThreadPhotoList[currentposition].LargeImageFilePath;

                            var imgSource = ImageSource.FromFile(ImageURI);
                            imv_large.Source = imgSource;
                            System.GC.Collect();
                        }
                        else if (ThreadPhotoList[currentposition].LocalFilePath != "" && ThreadPhotoList[currentposition].LocalFilePath != null)
                        {
                            System.GC.Collect();
                            ImageURI = ThreadPhotoList[currentposition].LocalFilePath;

                            var imgSource = ImageSource.FromFile(ImageURI);
                            imv_large.Source = imgSource;
                            System.GC.Collect();

                        }

                    // Arrow visibility follows the same first/last rule as BindAddImage, measured
                    // against this list's Count.
                    if (currentposition == 0)
                    {
                        lbl_prev.IsVisible = false;
                    }
                    else
                        lbl_prev.IsVisible = true;

                    if (currentposition == ThreadPhotoList.Count - 1)
                    {
                        lbl_next.IsVisible = false;
                    }
                    else
                        lbl_next.IsVisible = true;


                }
                        else if (ViewName == "ThreadReportView" && ThreadReportPhotoList.Count > 0)
                        {
                        if (ThreadReportPhotoList[currentposition].LargeImageFilePath != "" && ThreadReportPhotoList[currentposition].LargeImageFilePath != null)
                        {
                            System.GC.Collect();
                            ImageURI = ThreadReportPhotoList[currentposition].LargeImageFilePath;

                            var imgSource = ImageSource.FromFile(ImageURI);
                            imv_large.Source = imgSource;
                            System.GC.Collect();
                        }
                        else if (ThreadReportPhotoList[currentposition].LocalFilePath != "" && ThreadReportPhotoList[currentposition].LocalFilePath != null)
                        {
                            System.GC.Collect();
                            ImageURI = ThreadReportPhotoList[currentposition].LocalFilePath;

                            var imgSource = ImageSource.FromFile(ImageURI);
                            imv_large.Source = imgSource;
                            System.GC.Collect();

                        }
                                    

                                if (currentposition == 0)
                                {
                                    lbl_prev.IsVisible = false;
                                }
                                else
                                    lbl_prev.IsVisible = true;

                                if (currentposition == ThreadReportPhotoList.Count - 1)
                                {
                                    lbl_next.IsVisible = false;
                                }
                                else
                                    lbl_next.IsVisible = true;
                        }
                        else if(ViewName == "ThreadPrescrView" && ThreadPresPhotoList.Count > 0)
                        {
                        if (ThreadPresPhotoList[currentposition].LargeImageFilePath != "" && ThreadPresPhotoList[currentposition].LargeImageFilePath != null)
                        {
                            System.GC.Collect();
                            ImageURI = ThreadPresPhotoList[currentposition].LargeImageFilePath;

                            var imgSource = ImageSource.FromFile(ImageURI);
                            imv_large.Source = imgSource;
                            System.GC.Collect();

                        }
                        else if (ThreadPresPhotoList[currentposition].LocalFilePath != "" && ThreadPresPhotoList[currentposition].LocalFilePath != null)
                        {
                            System.GC.Collect();
                            ImageURI = ThreadPresPhotoList[currentposition].LocalFilePath;

                            var imgSource = ImageSource.FromFile(ImageURI);
                            imv_large.Source = imgSource;
                            System.GC.Collect();

                        }

                                if (currentposition == 0)
                                {
                                    lbl_prev.IsVisible = false;
                                }
                                else
                                    lbl_prev.IsVisible = true;

                                if (currentposition == ThreadPresPhotoList.Count - 1)
                                {
                                    lbl_next.IsVisible = false;
                                }
                                else
                                    lbl_next.IsVisible = true;
                        }
                        else if (ViewName == "PatientThreadPhoto" && PatientThreadPhotoList.Count > 0)
                        {
                        if (PatientThreadPhotoList[currentposition].LargeImageFilePath != "" && PatientThreadPhotoList[currentposition].LargeImageFilePath != null)
                        {
                            System.GC.Collect();
                            ImageURI = PatientThreadPhotoList[currentposition].LargeImageFilePath;

                            var imgSource = ImageSource.FromFile(ImageURI);
                            imv_large.Source = imgSource;
                            System.GC.Collect();
                        }
                        else if (PatientThreadPhotoList[currentposition].LocalFilePath != "" && PatientThreadPhotoList[currentposition].LocalFilePath != null)
                        {
                            System.GC.Collect();
                            ImageURI = PatientThreadPhotoList[currentposition].LocalFilePath;

                            var imgSource = ImageSource.FromFile(ImageURI);
                            imv_large.Source = imgSource;
                            System.GC.Collect();

                        }

                        if (currentposition == 0)
                        {
                            lbl_prev.IsVisible = false;
                        }
                        else
                            lbl_prev.IsVisible = true;

                        if (currentposition == PatientThreadPhotoList.Count - 1)
                        {
                            lbl_next.IsVisible = false;
                        }
                        else
                            lbl_next.IsVisible = true;


                    }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }


        /// <summary>
        /// Writes a downloaded large-image path into the threadphotopostlist row with this
        /// PhotoPostID, using parameter placeholders. The affected-row count is not read, so true
        /// only means ExecuteAsync finished without throwing, even if no row matched.
        /// </summary>
        public async Task<bool> UpdateThreadPhotoLargeImagePath(string LargeImagePath, int PhotoPostID)
        {
            bool IsUpdated = false;
            try
            {
                await App.Database.DBConnection().ExecuteAsync("update threadphotopostlist set LargeImageFilePath = ? where PhotoPostID = ?", LargeImagePath, PhotoPostID);
                IsUpdated = true;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return IsUpdated;
        }

        /// <summary>
        /// Same update against patientthreadphotopostlist, keyed by PhotoPostID; false only when
        /// the statement throws.
        /// </summary>
        public async Task<bool> UpdatePatientTPhotoLargeImagePath(string LargeImagePath, int PhotoPostID)
        {
            bool IsUpdated = false;
            try
            {
                await App.Database.DBConnection().ExecuteAsync("update patientthreadphotopostlist set LargeImageFilePath = ? where PhotoPostID = ?", LargeImagePath, PhotoPostID);
                IsUpdated = true;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return IsUpdated;
        }

        #endregion

        #region OVERRIDE METHODS

        /// <summary>
        /// Runs each time the page becomes visible. It covers the page with the loader, sets the
        /// title and awaits the Fetch method for the current view, then hides the loader. The
        /// loader stays up for the whole download pass, and the add-image view only gets a title.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            cnt_actBackgnd.IsVisible = true;
            ai_loader.IsEnabled = true;
            ai_loader.IsRunning = true;
            ai_loader.IsVisible = true;
            if (ViewName == "ThreadPhoto")
            {

                var Uppertitle = ZenbeNo.Resx.AppResources.discusphoprev;
                try
                {
                    // Upper-cases the localized title using the current culture's rules; if that
                    // throws, the title is used as it is.
                    this.Title = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToUpper(Uppertitle);
                }
                catch (Exception x)
                {
                    x.Message.ToString();
                    this.Title = Uppertitle;
                }
                        // Downloads missing large thread photos and redraws; its bool result is
                        // not used here.
                        await this.FetchThreadLargeImage();

            }
            else if (ViewName == "ThreadReportView")
            {

                var Uppertitle = ZenbeNo.Resx.AppResources.disrepphoprev;
                try
                {
                    this.Title = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToUpper(Uppertitle);
                }
                catch (Exception x)
                {
                    x.Message.ToString();
                    this.Title = Uppertitle;
                }
                        await this.FetchThreadRepoLargeImage();

            }
            else if (ViewName == "ThreadPrescrView")
            {

                var Uppertitle = ZenbeNo.Resx.AppResources.disprephoprev;
                try
                {
                    this.Title = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToUpper(Uppertitle);
                }
                catch (Exception x)
                {
                    x.Message.ToString();
                    this.Title = Uppertitle;
                }

                        await this.FetchThreadPreLargeImage();

            }
            else if (ViewName == "ThreadAddImage")
            {
                // The add-image view has no Fetch call, because its images are already local paths
                // in AddPhotos.
                var Uppertitle = ZenbeNo.Resx.AppResources.discusphoprev;
                try
                {
                    this.Title = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToUpper(Uppertitle);
                }
                catch (Exception x)
                {
                    x.Message.ToString();
                    this.Title = Uppertitle;
                }
            }
            else if (ViewName == "PatientThreadPhoto")
            {

                var Uppertitle = ZenbeNo.Resx.AppResources.discusphoprev;
                try
                {
                    this.Title = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToUpper(Uppertitle);
                }
                catch (Exception x)
                {
                    x.Message.ToString();
                    this.Title = Uppertitle;
                }
                        // PatientThreadPhoto shares the discussion-photo title with ThreadPhoto
                        // but fetches from the patient tables.
                        await this.FetchPatientThLargeImage();
            }
            // The overlay is cleared only after the awaited fetch returns, including when that
            // fetch failed and returned false.
            ai_loader.IsEnabled = false;
            ai_loader.IsRunning = false;
            ai_loader.IsVisible = false;
            cnt_actBackgnd.IsVisible = false;


        }

        /// <summary>
        /// Stores a downloaded path on the patientreportphotos row with this ReportPhotoId; true
        /// means only that no exception was thrown.
        /// </summary>
        public async Task<bool> UpdateReLargeImagePath(string LargeImagePath, int imageid)
        {
            bool IsUpdated = false;
            try
            {
                await App.Database.DBConnection().ExecuteAsync("update patientreportphotos set LargeImageFilePath = ? where ReportPhotoId = ?", LargeImagePath, imageid);
                IsUpdated = true;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return IsUpdated;
        }

        /// <summary>
        /// Online, it reloads the report list and, for each row without a large path, asks the blob
        /// endpoint for a download URL. It then saves the file locally, records the path in memory
        /// and in the database, and redraws the current image. Offline, it just shows the current
        /// row from the list already in memory. The result starts true, takes the outcome of each
        /// database update and becomes false on any exception.
        /// </summary>
        public async Task<bool> FetchThreadRepoLargeImage()
        {
            bool result = true;
            if (CheckInternet.IsConnecttoNET())
            {
                // The reload replaces the list BindImage filled, so paths written during this pass
                // are what PrevClicked and NextClicked later use.
                ThreadReportPhotoList = await PatientsinfoDBServices.GetPatientReportsPhotos(PostID);
                try
                {
                    for (int i = 0; i < ThreadReportPhotoList.Count; i++)
                    {
                        // Only rows with no large path are downloaded, so after one successful
                        // pass later appearances make no network calls for those rows.
                        if (ThreadReportPhotoList[i].LargeImageFilePath.Equals(null) || ThreadReportPhotoList[i].LargeImageFilePath.Equals(""))
                        {
                        // Connectivity is checked again for each row, so if the connection drops
                        // partway through, the remaining rows are skipped rather than attempted.
                        if (CheckInternet.IsConnecttoNET())
                        {
                            var fileName = ThreadReportPhotoList[i].Reportimagename;
                            {
                                var url = ApiConstants.GetBlobUrl;
                                // The request body names the stored file and marks it as an image;
                                // BlobURLFetch posts it to GetBlobUrl and returns the download
                                // URL, or null.
                                JObject jo = new JObject
                            {
                                { "FileName", fileName },
                                { "EntityType", "Image" }
                            };
                                var PhotoFullURL = await CommonMethods.BlobURLFetch(jo, url);

                                // A null URL leaves the row unchanged and moves on to the next
                                // one.
                                if (PhotoFullURL != null)
                                {
                                    string s = "";
                                    // The folder is created or reused on every download, and the
                                    // image is stored there under a path that
                                    // StoreURLImagesLocally returns.
                                    var createfolder = await PCLImageFilePath.CreateLargeImagesFolder("ThreReportsPhotos");
                                    s = await PCLImageFilePath.StoreURLImagesLocally(createfolder, PhotoFullURL);
                                    ThreadReportPhotoList[i].LargeImageFilePath = s;
                                    // An empty returned path is not saved to the database, and the
                                    // row keeps needing a download on the next appearance.
                                    if (ThreadReportPhotoList[i].LargeImageFilePath != "")
                                    {
                                        bool done = await this.UpdateReLargeImagePath(ThreadReportPhotoList[i].LargeImageFilePath, ThreadReportPhotoList[i].ReportPhotoId);
                                        // result takes the outcome of the latest update, so a
                                        // failure on an earlier row can be overwritten by a later
                                        // success.
                                        result = done;
                                        if (done)
                                        {
                                            // The current image is redrawn after every successful
                                            // save, not just for the row being shown. With three
                                            // missing rows and currentposition 1, the view is
                                            // refreshed three times, and the large copy of row 1
                                            // appears once it has been saved.
                                            if (ThreadReportPhotoList[currentposition].LargeImageFilePath == "")
                                            {
                                                ImageURI = ThreadReportPhotoList[currentposition].LocalFilePath;
                                            }
                                            else
                                            {
                                                ImageURI = ThreadReportPhotoList[currentposition].LargeImageFilePath;
                                            }

                                            System.GC.Collect();
                                            var imgSource = ImageSource.FromFile(ImageURI);
                                            imv_large.Source = imgSource;
                                            System.GC.Collect();

                                            if (currentposition == 0)
                                            {
                                                lbl_prev.IsVisible = false;
                                            }
                                            else
                                                lbl_prev.IsVisible = true;

                                            if (currentposition == ThreadReportPhotoList.Count - 1)
                                            {
                                                lbl_next.IsVisible = false;
                                            }
                                            else
                                                lbl_next.IsVisible = true;

                                        }
                                        else
                                        {
                                            result = false;
                                        }
                                    }
                                }

                            }
                        }

                     }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception ends the loop and reports false; rows handled before it keep
                    // their saved paths.
                    ex.ToString();
                    result = false;
                }
            }
            else if (currentposition < ThreadReportPhotoList.Count)
            {
                // An empty large path means no download yet, so the original local file is shown.
                if (ThreadReportPhotoList[currentposition].LargeImageFilePath == "")
                {
                    ImageURI = ThreadReportPhotoList[currentposition].LocalFilePath;
                }
                else
                {
                    ImageURI = ThreadReportPhotoList[currentposition].LargeImageFilePath;
                }

                // Errors building the image source are swallowed here, so the arrows below are
                // still updated.
                try
                {
                    System.GC.Collect();
                    var imgSource = ImageSource.FromFile(ImageURI);
                    imv_large.Source = imgSource;
                    System.GC.Collect();
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }

                if (currentposition == 0)
                {
                    lbl_prev.IsVisible = false;
                }
                else
                    lbl_prev.IsVisible = true;

                if (currentposition == ThreadReportPhotoList.Count - 1)
                {
                    lbl_next.IsVisible = false;
                }
                else
                    lbl_next.IsVisible = true;
            }
            return result;
        }

        /// <summary>
        /// Stores a downloaded path on the patientprescriptionimages row with this
        /// PrescriptionAttachmentID; true means only that ExecuteAsync did not throw.
        /// </summary>
        public async Task<bool> UpdatePresLargeImagePath(string LargeImagePath, int imageid)
        {
            bool IsUpdated = false;
            try
            {
                await App.Database.DBConnection().ExecuteAsync("update patientprescriptionimages set LargeImageFilePath = ? where PrescriptionAttachmentID = ?", LargeImagePath, imageid);
                IsUpdated = true;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return IsUpdated;
        }

        /// <summary>
        /// Prescription version of the download pass: same online and offline split, same per-row
        /// connectivity check and same redraw after each saved path. It reads each row's
        /// PrescriptionImagename and saves with PrescriptionAttachmentID.
        /// </summary>
        public async Task<bool> FetchThreadPreLargeImage()
        {
            bool result = true;
            if (CheckInternet.IsConnecttoNET())
            {
                ThreadPresPhotoList = await PatientsinfoDBServices.GetPatientPrescritionPhotos(PostID);
                try
                {
                    for (int i = 0; i < ThreadPresPhotoList.Count; i++)
                    {
                        if (ThreadPresPhotoList[i].LargeImageFilePath.Equals(null) || ThreadPresPhotoList[i].LargeImageFilePath.Equals(""))
                        {
                        if (CheckInternet.IsConnecttoNET())
                        {
                            var fileName = ThreadPresPhotoList[i].PrescriptionImagename;
                            {
                                var url = ApiConstants.GetBlobUrl;
                                JObject jo = new JObject
                            {
                                { "FileName", fileName },
                                { "EntityType", "Image" }
                            };
                                var PhotoFullURL = await CommonMethods.BlobURLFetch(jo, url);

                                if (PhotoFullURL != null)
                                {
                                    string s = "";
                                    // Downloaded prescription images go into the folder named
                                    // here.
                                    var createfolder = await PCLImageFilePath.CreateLargeImagesFolder("ThrePrescPhotos");
                                    s = await PCLImageFilePath.StoreURLImagesLocally(createfolder, PhotoFullURL);
                                    ThreadPresPhotoList[i].LargeImageFilePath = s;
                                    if (ThreadPresPhotoList[i].LargeImageFilePath != "")
                                    {
                                        // If the database update fails, done is false and the else
                                        // branch below also sets result to false; the row's
                                        // in-memory path keeps the new value.
                                        bool done = await this.UpdatePresLargeImagePath(ThreadPresPhotoList[i].LargeImageFilePath, ThreadPresPhotoList[i].PrescriptionAttachmentID);
                                        result = done;
                                        if (done)
                                        {
                                            if (ThreadPresPhotoList[currentposition].LargeImageFilePath == "")
                                            {
                                                ImageURI = ThreadPresPhotoList[currentposition].LocalFilePath;
                                            }
                                            else
                                            {
                                                ImageURI = ThreadPresPhotoList[currentposition].LargeImageFilePath;
                                            }

                                            System.GC.Collect();
                                            var imgSource = ImageSource.FromFile(ImageURI);
                                            imv_large.Source = imgSource;
                                            System.GC.Collect();

                                            if (currentposition == 0)
                                            {
                                                lbl_prev.IsVisible = false;
                                            }
                                            else
                                                lbl_prev.IsVisible = true;

                                            if (currentposition == ThreadPresPhotoList.Count - 1)
                                            {
                                                lbl_next.IsVisible = false;
                                            }
                                            else
                                                lbl_next.IsVisible = true;

                                        }
                                        else
                                        {
                                            result = false;
                                        }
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
                    result = false;
                }
            }
            else if (currentposition < ThreadPresPhotoList.Count)
            {
                if (ThreadPresPhotoList[currentposition].LargeImageFilePath == "")
                {
                    ImageURI = ThreadPresPhotoList[currentposition].LocalFilePath;
                }
                else
                {
                    ImageURI = ThreadPresPhotoList[currentposition].LargeImageFilePath;
                }

                try
                {
                    System.GC.Collect();
                    var imgSource = ImageSource.FromFile(ImageURI);
                    imv_large.Source = imgSource;
                    System.GC.Collect();
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }

                if (currentposition == 0)
                {
                    lbl_prev.IsVisible = false;
                }
                else
                    lbl_prev.IsVisible = true;

                if (currentposition == ThreadPresPhotoList.Count - 1)
                {
                    lbl_next.IsVisible = false;
                }
                else
                    lbl_next.IsVisible = true;
            }
            return result;
        }

        /// <summary>
        /// Thread-photo version of the download pass. Names come from PhotoFileName and paths are
        /// saved through UpdateThreadPhotoLargeImagePath by PhotoPostID; the online and offline
        /// behaviour matches the report version.
        /// </summary>
        public async Task<bool> FetchThreadLargeImage()
        {
            bool result = true;
            if (CheckInternet.IsConnecttoNET())
            {
                ThreadPhotoList = await ThreadinfoDBServices.GetThreadPhotoBYPostID(PostID);
                try
                {
                    for (int i = 0; i < ThreadPhotoList.Count; i++)
                    {
                        if (ThreadPhotoList[i].LargeImageFilePath.Equals(null) || ThreadPhotoList[i].LargeImageFilePath.Equals(""))
                        {
                        if (CheckInternet.IsConnecttoNET())
                        {
                            var fileName = ThreadPhotoList[i].PhotoFileName;
                            {
                                var url = ApiConstants.GetBlobUrl;
                                JObject jo = new JObject
                            {
                                { "FileName", fileName },
                                { "EntityType", "Image" }
                            };
                                var PhotoFullURL = await CommonMethods.BlobURLFetch(jo, url);

                                if (PhotoFullURL != null)
                                {
                                    string s = "";
                                    // Downloaded thread photos are stored in the folder named
                                    // here.
                                    var createfolder = await PCLImageFilePath.CreateLargeImagesFolder("ReportsPhotos");
                                    s = await PCLImageFilePath.StoreURLImagesLocally(createfolder, PhotoFullURL);
                                    ThreadPhotoList[i].LargeImageFilePath = s;
                                    if (ThreadPhotoList[i].LargeImageFilePath != "")
                                    {
                                        bool done = await this.UpdateThreadPhotoLargeImagePath(ThreadPhotoList[i].LargeImageFilePath, ThreadPhotoList[i].PhotoPostID);
                                        result = done;
                                        if (done)
                                        {
                                            if (ThreadPhotoList[currentposition].LargeImageFilePath == "")
                                            {
                                                ImageURI = ThreadPhotoList[currentposition].LocalFilePath;
                                            }
                                            else
                                            {
                                                ImageURI = ThreadPhotoList[currentposition].LargeImageFilePath;
                                            }

                                            System.GC.Collect();
                                            var imgSource = ImageSource.FromFile(ImageURI);
                                            imv_large.Source = imgSource;
                                            System.GC.Collect();

                                            if (currentposition == 0)
                                            {
                                                lbl_prev.IsVisible = false;
                                            }
                                            else
                                                lbl_prev.IsVisible = true;

                                            if (currentposition == ThreadPhotoList.Count - 1)
                                            {
                                                lbl_next.IsVisible = false;
                                            }
                                            else
                                                lbl_next.IsVisible = true;

                                        }
                                        else
                                        {
                                            result = false;
                                        }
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
                    result = false;
                }
            }
            else if (currentposition < ThreadPhotoList.Count)
            {
                if (ThreadPhotoList[currentposition].LargeImageFilePath == "")
                {
                    ImageURI = ThreadPhotoList[currentposition].LocalFilePath;
                }
                else
                {
                    ImageURI = ThreadPhotoList[currentposition].LargeImageFilePath;
                }

                try
                {
                    System.GC.Collect();
                    var imgSource = ImageSource.FromFile(ImageURI);
                    imv_large.Source = imgSource;
                    System.GC.Collect();
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }

                if (currentposition == 0)
                {
                    lbl_prev.IsVisible = false;
                }
                else
                    lbl_prev.IsVisible = true;

                if (currentposition == ThreadPhotoList.Count - 1)
                {
                    lbl_next.IsVisible = false;
                }
                else
                    lbl_next.IsVisible = true;
            }

            return result;
        }

        /// <summary>
        /// Patient-thread version of the download pass. Rows come from PatientsinfoDBServices and
        /// are saved through UpdatePatientTPhotoLargeImagePath, keyed by PhotoPostID.
        /// </summary>
        public async Task<bool> FetchPatientThLargeImage()
        {
            bool result = true;
            if (CheckInternet.IsConnecttoNET())
            {
                PatientThreadPhotoList = await PatientsinfoDBServices.GetThreadPhotoBYPostID(PostID);
                try
                {
                    for (int i = 0; i < PatientThreadPhotoList.Count; i++)
                    {
                        if (PatientThreadPhotoList[i].LargeImageFilePath.Equals(null) || PatientThreadPhotoList[i].LargeImageFilePath.Equals(""))
                        {
                        if (CheckInternet.IsConnecttoNET())
                        {
                            var fileName = PatientThreadPhotoList[i].PhotoFileName;
                            {
                                var url = ApiConstants.GetBlobUrl;
                                JObject jo = new JObject
                            {
                                { "FileName", fileName },
                                { "EntityType", "Image" }
                            };
                                var PhotoFullURL = await CommonMethods.BlobURLFetch(jo, url);

                                if (PhotoFullURL != null)
                                {
                                    string s = "";
                                    // Downloaded patient-thread photos are stored in the folder
                                    // named here.
                                    var createfolder = await PCLImageFilePath.CreateLargeImagesFolder("PrescriptionPhotos");
                                    s = await PCLImageFilePath.StoreURLImagesLocally(createfolder, PhotoFullURL);
                                    PatientThreadPhotoList[i].LargeImageFilePath = s;
                                    if (PatientThreadPhotoList[i].LargeImageFilePath != "")
                                    {
                                        bool done = await this.UpdatePatientTPhotoLargeImagePath(PatientThreadPhotoList[i].LargeImageFilePath, PatientThreadPhotoList[i].PhotoPostID);
                                        result = done;
                                        if (done)
                                        {
                                            if (PatientThreadPhotoList[currentposition].LargeImageFilePath == "")
                                            {
                                                ImageURI = PatientThreadPhotoList[currentposition].LocalFilePath;
                                            }
                                            else
                                            {
                                                ImageURI = PatientThreadPhotoList[currentposition].LargeImageFilePath;
                                            }

                                            System.GC.Collect();
                                            var imgSource = ImageSource.FromFile(ImageURI);
                                            imv_large.Source = imgSource;
                                            System.GC.Collect();

                                            if (currentposition == 0)
                                            {
                                                lbl_prev.IsVisible = false;
                                            }
                                            else
                                                lbl_prev.IsVisible = true;

                                            if (currentposition == PatientThreadPhotoList.Count - 1)
                                            {
                                                lbl_next.IsVisible = false;
                                            }
                                            else
                                                lbl_next.IsVisible = true;

                                        }
                                        else
                                        {
                                            result = false;
                                        }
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
                    result = false;
                }
            }
            else if (currentposition < PatientThreadPhotoList.Count)
            {
                if (PatientThreadPhotoList[currentposition].LargeImageFilePath == "")
                {
                    ImageURI = PatientThreadPhotoList[currentposition].LocalFilePath;
                }
                else
                {
                    ImageURI = PatientThreadPhotoList[currentposition].LargeImageFilePath;
                }

                try
                {
                    System.GC.Collect();
                    var imgSource = ImageSource.FromFile(ImageURI);
                    imv_large.Source = imgSource;
                    System.GC.Collect();
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }

                if (currentposition == 0)
                {
                    lbl_prev.IsVisible = false;
                }
                else
                    lbl_prev.IsVisible = true;

                if (currentposition == PatientThreadPhotoList.Count - 1)
                {
                    lbl_next.IsVisible = false;
                }
                else
                    lbl_next.IsVisible = true;
            }
            return result;
        }



        /// <summary>
        /// Gives the toolbar items and imv_back one shared path into the back logic.
        /// </summary>
        public void GotoBackPage()
        {
          OnBackButtonPressed();
        }

        /// <summary>
        /// Returns true at once so the platform does not pop the page itself; the lambda queued on
        /// the main thread does the navigation after loading the thread rows for ThreadID. Each
        /// view moves on only if its list is non-empty, otherwise the page stays open.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Both thread tables are queried on every back press, whatever the view, because
                // the branches below test different ones.
                ThreadsList = await ThreadinfoDBServices.GetThreadDetailsByID(ThreadID);
                PatientThreadList = await PatientsinfoDBServices.GetPatientThreadDetailsByID(ThreadID);
                if (ViewName == "ThreadPhoto")
                {
                    if (ThreadsList.Count > 0)
                    {
                        GoToBack(ThreadsList[0]);
                    }
                }
                else if (ViewName == "ThreadAddImage")
                {
                    if (ThreadsList.Count > 0)
                    {
                        GoToBack(ThreadsList[0]);
                    }
                }
                else if (ViewName == "ThreadReportView")
                {
                    // The report and prescription views test their photo lists, already loaded for
                    // PostID, rather than the thread rows.
                    if (ThreadReportPhotoList.Count > 0)
                    {
                        GoToReportPage(UserID, "ThreadReportDetails");
                    }
                }
                else if (ViewName == "ThreadPrescrView")
                {
                    if (ThreadPresPhotoList.Count > 0)
                    {
                        GoToPresPage(UserID, "ThreadPrescDetails");
                    }

                }
                else if (ViewName == "PatientThreadPhoto")
                {
                    if (PatientThreadList.Count > 0)
                    {
                        GoToDashboard(UserID, "ThreadView");
                    }
                }

            });
            return true;

        }

        /// <summary>
        /// Steps back one image in the active list and redraws. At index 0 the position stays 0, so
        /// pressing again only redraws the first image. The previous arrow is updated before the
        /// image and the next arrow after it. Exceptions are swallowed, leaving the view as it was.
        /// </summary>
        public void PrevClicked(object sener, EventArgs e)
        {
            try
            {
                        if (ViewName == "ThreadPhoto" && ThreadPhotoList.Count > 0)
                        {
                            // Clamp at the start: from 0 the position stays 0; from 3 it becomes
                            // 2.
                            if (currentposition == 0)
                            {
                                currentposition = 0;
                            }
                            else
                            {
                                currentposition--;
                            }

                            if (currentposition == 0)
                            {
                                lbl_prev.IsVisible = false;
                            }
                            else
                                lbl_prev.IsVisible = true;

                            // An empty large path falls back to the local file; this test does not
                            // treat a null large path as empty.
                            if (ThreadPhotoList[currentposition].LargeImageFilePath == "")
                            {
                                ImageURI = ThreadPhotoList[currentposition].LocalFilePath;
                            }
                            else
                            {
                                ImageURI = ThreadPhotoList[currentposition].LargeImageFilePath;
                            }


                            System.GC.Collect();
                            var imgSource = ImageSource.FromFile(ImageURI);
                            imv_large.Source = imgSource;
                            System.GC.Collect();

                            if (currentposition == ThreadPhotoList.Count - 1)
                            {
                                lbl_next.IsVisible = false;
                            }
                            else
                                lbl_next.IsVisible = true;


                        }
                        else if (ViewName == "ThreadReportView" && ThreadReportPhotoList.Count > 0)
                        {

                            if (currentposition == 0)
                            {
                                currentposition = 0;
                            }
                            else
                            {
                                currentposition--;
                            }
                            if (currentposition == 0)
                            {
                                lbl_prev.IsVisible = false;
                            }
                            else
                                lbl_prev.IsVisible = true;

                            if (ThreadReportPhotoList[currentposition].LargeImageFilePath == "")
                            {
                                ImageURI = ThreadReportPhotoList[currentposition].LocalFilePath;
                            }
                            else
                            {
                                ImageURI = ThreadReportPhotoList[currentposition].LargeImageFilePath;
                            }

                            System.GC.Collect();
                            var imgSource = ImageSource.FromFile(ImageURI);
                            imv_large.Source = imgSource;
                            System.GC.Collect();

                            if (currentposition == ThreadReportPhotoList.Count - 1)
                            {
                                lbl_next.IsVisible = false;
                            }
                            else
                                lbl_next.IsVisible = true;


                        }
                    


                // Although this is a separate if rather than else-if, ViewName can equal only one
                // value, so at most one branch runs per click.
                if (ViewName == "ThreadPrescrView" && ThreadPresPhotoList.Count > 0)
                {
                    if (currentposition == 0)
                    {
                        currentposition = 0;
                    }
                    else
                    {
                        currentposition--;
                    }
                    if (currentposition == 0)
                    {
                        lbl_prev.IsVisible = false;
                    }
                    else
                        lbl_prev.IsVisible = true;

                    // A new path is chosen only when the row's ImagePosition equals its index.
                    // Otherwise ImageURI keeps the path last shown by any instance, and that image
                    // is set again.
                    if (currentposition == ThreadPresPhotoList[currentposition].ImagePosition)
                    {
                        if (ThreadPresPhotoList[currentposition].LargeImageFilePath == "")
                        {
                            ImageURI = ThreadPresPhotoList[currentposition].LocalFilePath;
                        }
                        else
                        {
                            ImageURI = ThreadPresPhotoList[currentposition].LargeImageFilePath;
                        }

                    }

                    System.GC.Collect();
                    var imgSource = ImageSource.FromFile(ImageURI);
                    imv_large.Source = imgSource;
                    System.GC.Collect();

                    if (currentposition == ThreadPresPhotoList.Count - 1)
                    {
                        lbl_next.IsVisible = false;
                    }
                    else
                        lbl_next.IsVisible = true;


                }
                else if (ViewName == "ThreadAddImage" && ApiConstants.AddPhotos.Count > 0)
                {
                    if (currentposition == 0)
                    {
                        currentposition = 0;
                    }
                    else
                    {
                        currentposition--;
                    }

                    if (currentposition == 0)
                    {
                        lbl_prev.IsVisible = false;
                    }
                    else
                        lbl_prev.IsVisible = true;


                    // As in BindAddImage, the image changes only when the entry's Position matches
                    // its index and it has a path; otherwise the previous image stays while the
                    // arrows still move.
                    if (currentposition == ApiConstants.AddPhotos[currentposition].Position && ApiConstants.AddPhotos[currentposition].ImagePath != "" && ApiConstants.AddPhotos[currentposition].ImagePath != null)
                    {
                        ImageURI = ApiConstants.AddPhotos[currentposition].ImagePath;
                        System.GC.Collect();
                        var imgSource = ImageSource.FromFile(ImageURI);
                        imv_large.Source = imgSource;
                        System.GC.Collect();
                    }

                        if (currentposition == ApiConstants.AddPhotos.Count - 1)
                        {
                            lbl_next.IsVisible = false;
                        }
                        else
                            lbl_next.IsVisible = true;


                }
                else if (ViewName == "PatientThreadPhoto" && PatientThreadPhotoList.Count > 0)
                {
                    // Patient-thread photos step back the same way as thread photos.
                    if (currentposition == 0)
                    {
                        currentposition = 0;
                    }
                    else
                    {
                        currentposition--;
                    }

                    if (currentposition == 0)
                    {
                        lbl_prev.IsVisible = false;
                    }
                    else
                        lbl_prev.IsVisible = true;



                    if (PatientThreadPhotoList[currentposition].LargeImageFilePath == "")
                    {
                        ImageURI = PatientThreadPhotoList[currentposition].LocalFilePath;
                    }
                    else
                    {
                        ImageURI = PatientThreadPhotoList[currentposition].LargeImageFilePath;
                    }

                    System.GC.Collect();
                    var imgSource = ImageSource.FromFile(ImageURI);
                    imv_large.Source = imgSource;
                    System.GC.Collect();

                    if (currentposition == PatientThreadPhotoList.Count - 1)
                    {
                        lbl_next.IsVisible = false;
                    }
                    else
                        lbl_next.IsVisible = true;



                }




            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }

        }

        /// <summary>
        /// Steps forward one image in the active list: it advances currentposition, picks the large
        /// or local path, redraws, then sets both arrows with the same first/last rule as
        /// PrevClicked. Exceptions are swallowed, leaving the view as it was.
        /// </summary>
        public void NextClicked(object sener, EventArgs e)
        {
            try
            {
                if (ViewName == "ThreadPhoto" && ThreadPhotoList.Count > 0)
                {
                    if (currentposition == ThreadPhotoList.Count - 1)
                    {
                        currentposition = ThreadPhotoList.Count;
                    }
                    else
                    {
                        currentposition++;
                    }

                    if (ThreadPhotoList[currentposition].LargeImageFilePath == "")
                    {
                        ImageURI = ThreadPhotoList[currentposition].LocalFilePath;
                    }
                    else
                    {
                        ImageURI = ThreadPhotoList[currentposition].LargeImageFilePath;
                    }


                    System.GC.Collect();
                    var imgSource = ImageSource.FromFile(ImageURI);
                    imv_large.Source = imgSource;
                    System.GC.Collect();

                    if (currentposition == 0)
                    {
                        lbl_prev.IsVisible = false;
                    }
                    else
                        lbl_prev.IsVisible = true;

                    if (currentposition == ThreadPhotoList.Count - 1)
                    {
                        lbl_next.IsVisible = false;
                    }
                    else
                        lbl_next.IsVisible = true;


                }
                else if (ViewName == "ThreadReportView" && ThreadReportPhotoList.Count > 0)
                {
                    if (currentposition == ThreadReportPhotoList.Count - 1)
                    {
                        currentposition = ThreadReportPhotoList.Count;
                    }
                    else
                    {
                        currentposition++;
                    }

                    if (ThreadReportPhotoList[currentposition].LargeImageFilePath == "")
                    {
                        ImageURI = ThreadReportPhotoList[currentposition].LocalFilePath;
                    }
                    else
                    {
                        ImageURI = ThreadReportPhotoList[currentposition].LargeImageFilePath;
                    }
                    System.GC.Collect();
                    var imgSource = ImageSource.FromFile(ImageURI);
                    imv_large.Source = imgSource;
                    System.GC.Collect();



                    if (currentposition == 0)
                    {
                        lbl_prev.IsVisible = false;
                    }
                    else
                        lbl_prev.IsVisible = true;

                    if (currentposition == ThreadReportPhotoList.Count - 1)
                    {
                        lbl_next.IsVisible = false;
                    }
                    else
                        lbl_next.IsVisible = true;


                }
                else if (ViewName == "ThreadPrescrView" && ThreadPresPhotoList.Count > 0)
                {
                    if (currentposition == ThreadPresPhotoList.Count - 1)
                    {
                        currentposition = ThreadPresPhotoList.Count;
                    }
                    else
                    {
                        currentposition++;
                    }

                    if (ThreadPresPhotoList[currentposition].LargeImageFilePath == "")
                    {
                        ImageURI = ThreadPresPhotoList[currentposition].LocalFilePath;
                    }
                    else
                    {
                        ImageURI = ThreadPresPhotoList[currentposition].LargeImageFilePath;
                    }

                    System.GC.Collect();
                    var imgSource = ImageSource.FromFile(ImageURI);
                    imv_large.Source = imgSource;
                    System.GC.Collect();


                    if (currentposition == 0)
                    {
                        lbl_prev.IsVisible = false;
                    }
                    else
                        lbl_prev.IsVisible = true;

                    if (currentposition == ThreadPresPhotoList.Count - 1)
                    {
                        lbl_next.IsVisible = false;
                    }
                    else
                        lbl_next.IsVisible = true;
                }
                else if (ViewName == "ThreadAddImage" && ApiConstants.AddPhotos.Count > 0)
                {
                    if (currentposition == ApiConstants.AddPhotos.Count - 1)
                    {
                        currentposition = ApiConstants.AddPhotos.Count;
                    }
                    else
                    {
                        currentposition++;
                    }

                    // The add-image branch uses the same Position-equals-index and non-empty-path
                    // test before changing the image.
                    if (currentposition == ApiConstants.AddPhotos[currentposition].Position && ApiConstants.AddPhotos[currentposition].ImagePath != "" && ApiConstants.AddPhotos[currentposition].ImagePath != null)
                    {
                        ImageURI = ApiConstants.AddPhotos[currentposition].ImagePath;
                        System.GC.Collect();
                        var imgSource = ImageSource.FromFile(ImageURI);
                        imv_large.Source = imgSource;
                        System.GC.Collect();
                    }
                    
                    if (currentposition == 0)
                    {
                        lbl_prev.IsVisible = false;
                    }
                    else
                        lbl_prev.IsVisible = true;

                    if (currentposition == ApiConstants.AddPhotos.Count - 1)
                    {
                        lbl_next.IsVisible = false;
                    }
                    else
                        lbl_next.IsVisible = true;

                }
                else if (ViewName == "PatientThreadPhoto" && PatientThreadPhotoList.Count > 0)
                {
                    if (currentposition == PatientThreadPhotoList.Count - 1)
                    {
                        currentposition = PatientThreadPhotoList.Count;
                    }
                    else
                    {
                        currentposition++;
                    }


                    if (PatientThreadPhotoList[currentposition].LargeImageFilePath == "")
                    {
                        ImageURI = PatientThreadPhotoList[currentposition].LocalFilePath;
                    }
                    else
                    {
                        ImageURI = PatientThreadPhotoList[currentposition].LargeImageFilePath;
                    }

                    System.GC.Collect();
                    var imgSource = ImageSource.FromFile(ImageURI);
                    imv_large.Source = imgSource;
                    System.GC.Collect();



                    if (currentposition == 0)
                    {
                        lbl_prev.IsVisible = false;
                    }
                    else
                        lbl_prev.IsVisible = true;

                    if (currentposition == PatientThreadPhotoList.Count - 1)
                    {
                        lbl_next.IsVisible = false;
                    }
                    else
                        lbl_next.IsVisible = true;


                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }
        #endregion


        #region MOVE TO NEXT & PREVIOUS PAGES
        /// <summary>
        /// Leaves the photo or add-image view. ThreadPhoto records the thread id in
        /// ApiConstants.ThreadID and pops this modal. ThreadAddImage pops and then pushes a fresh
        /// ThreadPostReplyView for the same thread and user, with empty post text and the add-image
        /// mode, without animation. Pop and push are not awaited, so they are issued one right
        /// after the other.
        /// </summary>
        public void GoToBack(threadslist ObjThread)
        {
            if (ViewName == "ThreadPhoto")
            {
                ApiConstants.ThreadID = ThreadID;
                this.Navigation.PopModalAsync();

            }

            else if (ViewName == "ThreadAddImage")
            {
                // With ViewName cleared, a later back press on this page matches no branch in
                // OnBackButtonPressed.
                ViewName = "";
                var ID = ThreadID;
                var uid = UserID;
                var nm = "ThreadAddImage";
                var threadPost = "";
                this.Navigation.PopModalAsync();
                this.Navigation.PushModalAsync(new NavigationPage(new ThreadPostReplyView(ID, uid, threadPost, nm)), false);
            }
        }
        /// <summary>
        /// Records the thread id globally, pops this modal and pushes DashboardPage with the
        /// caller's user id and view name, without animation.
        /// </summary>
        public void GoToDashboard(int userid, string name)
        {
            if (ViewName == "PatientThreadPhoto")
            {
                ApiConstants.ThreadID = ThreadID;
                this.Navigation.PopModalAsync();
                this.Navigation.PushModalAsync(new NavigationPage(new DashboardPage(userid, name)), false);

            }

        }
        /// <summary>
        /// Only records the thread id and pops this modal, returning to whatever page lies beneath
        /// it.
        /// </summary>
        public void GoToReportPage(int userid, string name)
        {
            if (ViewName == "ThreadReportView")
            {
                ApiConstants.ThreadID = ThreadID;
                this.Navigation.PopModalAsync();

            }

        }

        /// <summary>
        /// Prescription counterpart of GoToReportPage: stores ThreadID in ApiConstants.ThreadID and
        /// pops.
        /// </summary>
        public void GoToPresPage(int userid, string name)
        {
            if (ViewName == "ThreadPrescrView")
            {
                ApiConstants.ThreadID = ThreadID;
                this.Navigation.PopModalAsync();

            }

        }
        #endregion

        #region TOOLBAR
        /// <summary>
        /// Replaces the toolbar with Delete and Back as secondary (overflow) items, Delete ordered
        /// first by Priority. Icons are bare file names on Android and iOS and under Assets/ on WPF
        /// and UWP; any other platform gets text only.
        /// </summary>
        public void ExtendedToolbar()
        {
            // Add custom button to a page
            ToolbarItems.Clear();

            var buttonDelete = new ToolbarItem { Text = "Delete", Priority = 1, Order = ToolbarItemOrder.Secondary };
            var buttonBack = new ToolbarItem { Text = "Back", Priority = 2, Order = ToolbarItemOrder.Secondary };
            if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
            {

                buttonDelete.Icon = "delete_iwhite.png";
                buttonBack.Icon = "back_icon.png";
            }
            if (Device.RuntimePlatform == Device.WPF || Device.RuntimePlatform == Device.UWP)
            {
                buttonDelete.Icon = "Assets/delete_iwhite.png";
                buttonBack.Icon = "Assets/back_icon.png";
            }
            // Delete asks for confirmation before it changes anything.
            buttonDelete.Clicked += (s, e) =>
            {
                DeleteImage();
            };
            ToolbarItems.Add(buttonDelete);
            ToolbarItems.Add(buttonBack);

            // Back shares the same route as the hardware back button.
            buttonBack.Clicked += (s, e) =>
            {
                GotoBackPage();
            };
        }

        /// <summary>
        /// Runs only for the add-image view. After the user confirms the localized yes/no alert, it
        /// removes the entry at currentposition from the shared AddPhotos list and goes back, which
        /// reopens ThreadPostReplyView. RemoveAt shifts later entries down one index without
        /// changing their Position values; choosing no leaves the list untouched.
        /// </summary>
        private async void DeleteImage()
        {
            if (ViewName.StartsWith("ThreadAddImage"))
            {
                var confirmed = await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.douwaphale, Resx.AppResources.yes, Resx.AppResources.no);
                if (confirmed)
                {
                    System.GC.Collect();
                    ApiConstants.AddPhotos.RemoveAt(currentposition);
                    System.GC.Collect();
                        GotoBackPage();
                }
            }
        }

        /// <summary>
        /// Toolbar for the database-backed views: a single secondary Back item, with the same
        /// per-platform icon paths as ExtendedToolbar.
        /// </summary>
        public void NormalToolbar()
        {
            // Add custom button to a page
            ToolbarItems.Clear();

            var buttonBack = new ToolbarItem { Text = "Back", Priority = 2, Order = ToolbarItemOrder.Secondary };
            if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
            {
                buttonBack.Icon = "back_icon.png";
            }
            if (Device.RuntimePlatform == Device.WPF || Device.RuntimePlatform == Device.UWP)
            {
                buttonBack.Icon = "Assets/back_icon.png";
            }

            ToolbarItems.Add(buttonBack);

            buttonBack.Clicked += (s, e) =>
            {
                GotoBackPage();
            };
        }
        #endregion
    }
}
