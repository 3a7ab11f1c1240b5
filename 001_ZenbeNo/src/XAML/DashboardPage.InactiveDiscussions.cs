/*
 * Loads a patient's inactive discussion threads from the local database into the dashboard's
 * inactive list. It formats each thread's last-update stamp for display and shows the first five
 * rows, with paging arrows when there are more. Two loader methods follow the same path: set the
 * busy flag, fetch and format the threads, sort them newest first with the current ThreadID placed
 * first among ties, store the paging counters in ApiConstants, then bind the list and hook the
 * selection handler. Selecting a row copies it into a threadslist, updates read status and opens
 * the thread view modally. PostDataValue separately gathers pending videos, photos, audio files,
 * report IDs and prescription IDs into the page's shared JSON arrays and reports the outcome of
 * the last section that did anything.
 */
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Utils;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace ZenbeNo.XAML
{
    public partial class DashboardPage : ContentPage, INotifyPropertyChanged
        {
            /// <summary>
            /// Fills the inactive list for patient id. It is async void, so callers cannot await
            /// it, and the whole body sits in a try so the busy indicator is cleared on every path.
            /// On an empty result it hides both no-discussion labels, unlike
            /// GetInActiveDiscussionfromDb, which shows lbl_noinadiscu in that case.
            /// </summary>
            public async void GetInActiveDiscussfromDb(int id)
            {
                try
                {
                    // Setting the backing field alone would not refresh bindings, so the change is
                    // announced through OnPropertyChanged under the property name IsBusy_v.
                    isBusy_v = true;
                    OnPropertyChanged("IsBusy_v");
                    // The fetched list replaces the page-level InActiveThreadList. The sort below
                    // and the empty branch reassign it again.
                    InActiveThreadList = await PatientsinfoDBServices.GetPatientThreadInActiveDetails(id);
                    if (InActiveThreadList.Count > 0)
                    {
                        lv_actdiscussionList.IsVisible = false;
                        // Both lists get fresh empty sources before the inactive view is shown, so
                        // neither keeps rows from an earlier load.
                        lv_inactdiscussionList.ItemsSource = new List<patientthreadslist>();
                        lv_actdiscussionList.ItemsSource = new List<patientthreadslist>();
                        lbl_noacdiscu.IsVisible = false;
                        lbl_noinadiscu.IsVisible = false;
                        gri_inactdis.IsVisible = true;
                        gri_actdis.IsVisible = false;
                        lv_inactdiscussionList.IsVisible = true;
                        lv_inactdiscussionList.IsEnabled = true;
                        foreach (patientthreadslist list in InActiveThreadList)
                        {
                            // Accepts either dashed or slashed day-month-year stamps. A stamp in
                            // any other form throws here and drops to the outer catch, which only
                            // clears the busy flag, so the list is left visible but not rebound.
                            DateTime lastUpdated = DateTime.ParseExact(list.LastUpdated, new[] { "dd-MM-yyyy HH:mm:ss", "dd/MM/yyyy HH:mm:ss" }, null, System.Globalization.DateTimeStyles.None);
                            string stringdate = lastUpdated.ToString("dd/MM/yyyy");
                            // The hour and minute come from reformatting to HH:mm and reparsing as
                            // a TimeSpan, which gives an hour from 0 to 23.
                            TimeSpan _24Hours = TimeSpan.Parse(lastUpdated.ToString("HH:mm"));
                            int Hours = _24Hours.Hours;
                            int Min = _24Hours.Minutes;
                            string Meridian = "AM";
                            // Converts to a 12-hour clock. For example, 00:30 becomes 12 with AM,
                            // 12:05 keeps 12 and switches to PM, and 14:07 becomes 2 with PM.
                            if (Hours == 0)
                            {
                                Hours = 12;
                            }
                            else if (Hours == 12)
                            {

                                Meridian = "PM";
                            }
                            else if (Hours > 12)
                            {
                                Hours = Hours - 12;
                                Meridian = "PM";
                            }
                            // Both parts are left-padded to two digits, so 14:07 reads 02:07 PM
                            // and 09:05 reads 09:05 AM.
                            string result = string.Format("{0}:{1} {2}", Hours.ToString().PadLeft(2, '0'), Min.ToString().PadLeft(2, '0'), Meridian);
                            // Threads updated today show only the clock time, and older ones show
                            // the dd/MM/yyyy date. Reparsing stringdate drops the time of day,
                            // which lets the value compare equal to DateTime.Today.
                            if (DateTime.ParseExact(stringdate, "dd/MM/yyyy", null) == DateTime.Today)
                            {
                                list.LastUpdateDateTime = result;
                            }
                            else
                            {
                                list.LastUpdateDateTime = stringdate;
                            }
                            // TitleName is overwritten only when Title has text, so an empty or
                            // null Title keeps whatever TitleName the record already had.
                            if (list.Title != "" && list.Title != null)
                            {
                                list.TitleName = list.Title;
                            }
                        }
                        try
                        {
                            // Sorts newest first, and among equal stamps puts rows whose ThreadID
                            // matches the page's current ThreadID first. ToList runs the sort
                            // immediately, so a single slashed stamp makes ParseExact throw here,
                            // and the slashed format is tried next.
                            InActiveThreadList = InActiveThreadList.OrderByDescending(x => DateTime.ParseExact(x.LastUpdated, "dd-MM-yyyy HH:mm:ss", null)).ThenByDescending(x => x.ThreadID == ThreadID).ToList();
                        }
                        catch (Exception es)
                        {
                            string ss = es.Message.ToString();
                            try
                            {
                                InActiveThreadList = InActiveThreadList.OrderByDescending(x => DateTime.ParseExact(x.LastUpdated, "dd/MM/yyyy HH:mm:ss", null)).ThenByDescending(x => x.ThreadID == ThreadID).ToList();
                            }
                            catch (Exception e)
                            {
                                string message = e.Message.ToString();
                                // When stamps mix both formats, neither sort succeeds, so only the
                                // current thread is moved to the top. LINQ ordering is stable, so
                                // the other rows keep their database order.
                                InActiveThreadList = InActiveThreadList.OrderByDescending(x => x.ThreadID == ThreadID).ToList();
                            }
                        }
                        int TotalCount = InActiveThreadList.Count;
                        // More than five rows means a further page exists, so only the right arrow
                        // is shown. On this first page the left arrow is hidden in both branches.
                        if (InActiveThreadList.Count > 5)
                        {
                            imv_disinacleft.IsVisible = false;
                            imv_disinacright.IsVisible = true;
                        }
                        else
                        {
                            imv_disinacleft.IsVisible = false;
                            imv_disinacright.IsVisible = false;
                        }
                        List<patientthreadslist> lists = new List<patientthreadslist>();
                        try
                        {
                            // Only the first page of up to five rows is bound. InActiveThreadList
                            // keeps the full sorted list.
                            lists = InActiveThreadList.Take(5).ToList();
                        }
                        catch (Exception ex)
                        {
                            string message = ex.Message.ToString();
                            lists = InActiveThreadList;
                        }
                        // Static paging state is reset: DisCount to 1 and AcInDisCount to the
                        // number of rows shown. With eight threads the label reads 1-5, and with
                        // three it reads 1-3.
                        ApiConstants.DisCount = 1;
                        ApiConstants.AcInDisCount = lists.Count;
                        lbl_disinacnumber.Text = "1-" + ApiConstants.AcInDisCount;
                        // Each row gets 130 units plus 10 of spacing, so five rows request a
                        // height of 700.
                        lv_inactdiscussionList.HeightRequest = lists.Count * 130 + (lists.Count * 10);
                        lv_inactdiscussionList.ItemsSource = lists;
                        // Removing the handler before adding it keeps a single subscription when
                        // the loader runs more than once.
                        lv_inactdiscussionList.ItemSelected -= InActiveThread_Selected;
                        lv_inactdiscussionList.ItemSelected += InActiveThread_Selected;
                    }
                    else
                    {
                        // No threads found: both grids and the report frame are hidden, and the
                        // list is bound to a new empty list, which also resets InActiveThreadList.
                        lbl_noacdiscu.IsVisible = false;
                        lbl_noinadiscu.IsVisible = false;
                        gri_inactdis.IsVisible = false;
                        gri_actdis.IsVisible = false;
                        lv_actdiscussionList.IsVisible = false;
                        fr_reportview.IsVisible = false;
                        lv_inactdiscussionList.IsVisible = true;
                        lv_inactdiscussionList.IsEnabled = true;
                        InActiveThreadList = new List<patientthreadslist>();
                        lv_inactdiscussionList.ItemsSource = InActiveThreadList;
                    }
                    isBusy_v = false;
                    OnPropertyChanged("IsBusy_v");
                }
                catch (Exception x)
                {
                    // Any failure ends here, including a stamp that fails to parse partway through
                    // the loop. The visibility changes already made stay as they are, and only the
                    // busy flag is reset.
                    string message = x.Message.ToString();
                    isBusy_v = false;
                    OnPropertyChanged("IsBusy_v");
                }
            }

            /// <summary>
            /// Follows the same loading path as GetInActiveDiscussfromDb. The only difference is
            /// the empty case, where lbl_noinadiscu is made visible.
            /// </summary>
            public async void GetInActiveDiscussionfromDb(int id)
            {
                try
                {
                    isBusy_v = true;
                    OnPropertyChanged("IsBusy_v");
                    InActiveThreadList = await PatientsinfoDBServices.GetPatientThreadInActiveDetails(id);
                    if (InActiveThreadList.Count > 0)
                    {
                        lv_actdiscussionList.IsVisible = false;
                        lv_inactdiscussionList.ItemsSource = new List<patientthreadslist>();
                        lv_actdiscussionList.ItemsSource = new List<patientthreadslist>();
                        lbl_noacdiscu.IsVisible = false;
                        lbl_noinadiscu.IsVisible = false;
                        gri_inactdis.IsVisible = true;
                        gri_actdis.IsVisible = false;
                        lv_inactdiscussionList.IsVisible = true;
                        lv_inactdiscussionList.IsEnabled = true;
                        foreach (patientthreadslist list in InActiveThreadList)
                        {
                            // Same two accepted stamp forms as the loader above. The text built
                            // from it goes into LastUpdateDateTime, which the selection handler
                            // later copies into threadslist.Time.
                            DateTime lastUpdated = DateTime.ParseExact(list.LastUpdated, new[] { "dd-MM-yyyy HH:mm:ss", "dd/MM/yyyy HH:mm:ss" }, null, System.Globalization.DateTimeStyles.None);
                            string stringdate = lastUpdated.ToString("dd/MM/yyyy");
                            TimeSpan _24Hours = TimeSpan.Parse(lastUpdated.ToString("HH:mm"));
                            int Hours = _24Hours.Hours;
                            int Min = _24Hours.Minutes;
                            string Meridian = "AM";
                            if (Hours == 0)
                            {
                                Hours = 12;
                            }
                            else if (Hours == 12)
                            {

                                Meridian = "PM";
                            }
                            else if (Hours > 12)
                            {
                                Hours = Hours - 12;
                                Meridian = "PM";
                            }
                            string result = string.Format("{0}:{1} {2}", Hours.ToString().PadLeft(2, '0'), Min.ToString().PadLeft(2, '0'), Meridian);
                            if (DateTime.ParseExact(stringdate, "dd/MM/yyyy", null) == DateTime.Today)
                            {
                                list.LastUpdateDateTime = result;
                            }
                            else
                            {
                                list.LastUpdateDateTime = stringdate;
                            }
                            if (list.Title != "" && list.Title != null)
                            {
                                list.TitleName = list.Title;
                            }
                        }
                        try
                        {
                            // Sort fallback chain: try the dashed format, then the slashed one,
                            // and when the formats are mixed, order only by current-thread-first.
                            InActiveThreadList = InActiveThreadList.OrderByDescending(x => DateTime.ParseExact(x.LastUpdated, "dd-MM-yyyy HH:mm:ss", null)).ThenByDescending(x => x.ThreadID == ThreadID).ToList();
                        }
                        catch (Exception es)
                        {
                            string ss = es.Message.ToString();
                            try
                            {
                                InActiveThreadList = InActiveThreadList.OrderByDescending(x => DateTime.ParseExact(x.LastUpdated, "dd/MM/yyyy HH:mm:ss", null)).ThenByDescending(x => x.ThreadID == ThreadID).ToList();
                            }
                            catch (Exception e)
                            {
                                string message = e.Message.ToString();
                                InActiveThreadList = InActiveThreadList.OrderByDescending(x => x.ThreadID == ThreadID).ToList();
                            }
                        }
                        int TotalCount = InActiveThreadList.Count;
                        if (InActiveThreadList.Count > 5)
                        {
                            imv_disinacleft.IsVisible = false;
                            imv_disinacright.IsVisible = true;
                        }
                        else
                        {
                            imv_disinacleft.IsVisible = false;
                            imv_disinacright.IsVisible = false;
                        }
                        List<patientthreadslist> lists = new List<patientthreadslist>();
                        try
                        {
                            lists = InActiveThreadList.Take(5).ToList();
                        }
                        catch (Exception ex)
                        {
                            string message = ex.Message.ToString();
                            lists = InActiveThreadList;
                        }
                        ApiConstants.DisCount = 1;
                        ApiConstants.AcInDisCount = lists.Count;
                        lbl_disinacnumber.Text = "1-" + ApiConstants.AcInDisCount;
                        // Same sizing rule of 140 units per shown row, for example 3 rows give
                        // 420.
                        lv_inactdiscussionList.HeightRequest = lists.Count * 130 + (lists.Count * 10);
                        lv_inactdiscussionList.ItemsSource = lists;
                        lv_inactdiscussionList.ItemSelected -= InActiveThread_Selected;
                        lv_inactdiscussionList.ItemSelected += InActiveThread_Selected;
                    }
                    else
                    {
                        lbl_noacdiscu.IsVisible = false;
                        // This label is the only point where this loader differs from
                        // GetInActiveDiscussfromDb.
                        lbl_noinadiscu.IsVisible = true;
                        gri_inactdis.IsVisible = false;
                        gri_actdis.IsVisible = false;
                        lv_actdiscussionList.IsVisible = false;
                        fr_reportview.IsVisible = false;
                        lv_inactdiscussionList.IsVisible = true;
                        lv_inactdiscussionList.IsEnabled = true;
                        InActiveThreadList = new List<patientthreadslist>();
                        lv_inactdiscussionList.ItemsSource = InActiveThreadList;
                    }
                    isBusy_v = false;
                    OnPropertyChanged("IsBusy_v");
                }
                catch (Exception x)
                {
                    string message = x.Message.ToString();
                    isBusy_v = false;
                    OnPropertyChanged("IsBusy_v");
                }
            }

        /// <summary>
        /// Handles a tap on an inactive row: it copies the patientthreadslist into a threadslist,
        /// updates read status, clears the selection and opens ThreadPostView modally without
        /// animation. Clearing SelectedItem raises ItemSelected again with a null item, and the
        /// null check below ignores that second call.
        /// </summary>
        void InActiveThread_Selected(object sender, SelectedItemChangedEventArgs e)
            {
            var cellItem = e.SelectedItem as patientthreadslist;

            if (e.SelectedItem != null)
            {
                threadslist thread = new threadslist();
                thread.UserId = cellItem.UserId;
                thread.DoctorName = cellItem.DoctorName;
                thread.ActiveStatus = cellItem.ActiveStatus;
                thread.ActiveStatusName = cellItem.ActiveStatusName;
                thread.ForwardStatus = cellItem.ForwardStatus;
                thread.ForwardStatusType = cellItem.ForwardStatusType;
                thread.CreatedDate = cellItem.CreatedDate;
                thread.FirstName = cellItem.FirstName;
                thread.IsDeleted = cellItem.IsDeleted;
                thread.LargeImageFilePath = cellItem.LargeImageFilePath;
                thread.Username = cellItem.Username;
                thread.TitleName = cellItem.TitleName;
                thread.Title = cellItem.Title;
                // Time takes the display text built by the loaders, which is a clock time for
                // today and a date otherwise. The raw LastUpdated stamp is copied separately
                // below.
                thread.Time = cellItem.LastUpdateDateTime;
                thread.ThreadRestrict = cellItem.ThreadRestrict;
                thread.ThreadPostId = cellItem.ThreadPostId;
                thread.ThreadID = cellItem.ThreadID;
                thread.TextMessage = cellItem.TextMessage;
                thread.RefershDateTime = cellItem.RefershDateTime;
                thread.PostRestrict = cellItem.PostRestrict;
                thread.LastUpdated = cellItem.LastUpdated;
                thread.LastThreadId = cellItem.LastThreadId;
                thread.Linkid = cellItem.Linkid;
                thread.LinkPostId = cellItem.LinkPostId;
                thread.PostId = cellItem.PostId;
                thread.PostLinkId = cellItem.PostLinkId;
                thread.PostStatusType = cellItem.PostStatusType;
                thread.PostTimeStamp = cellItem.PostTimeStamp;
                thread.Owner = cellItem.Owner;
                NavigationName = "";
                thread.AssignToDoctor = cellItem.AssignToDoctor;
                thread.ThreadIsUpdated = cellItem.ThreadIsUpdated;
                ApiConstants.PatientDBRefresh = 9;
                // Both read-status updates are started with the thread's ID before the view is
                // opened.
                UpdateDoctorReadstatus(thread.ThreadID);
                UpdateReadstatus(thread.ThreadID);
                try
                {
                    // The cast throws if sender is not a ListView. That error is caught, so
                    // navigation still happens.
                    var listView = (ListView)sender;
                    listView.SelectedItem = null;
                }
                catch (Exception ex)
                {
                    string message = ex.Message.ToString();
                } 
                // The push is not awaited, so the handler returns as soon as the modal navigation
                // starts.
                Navigation.PushModalAsync(new NavigationPage(new ThreadPostView(thread)), false);
            }
            }

            /// <summary>
            /// Builds the attachment payload from the page's pending path and ID lists into the
            /// shared JArr fields, which are recreated on each call so items from an earlier call
            /// are dropped. The result reflects the last section that did anything: each added item
            /// sets true and each failing section sets false, so a photo added after a failed video
            /// yields true. If every list is empty, the result is false.
            /// </summary>
            public async Task<bool> PostDataValue()
            {
                bool insertstatus = false;
                JObjReplyPostThread = new JObject();
                new JObject();
                JObject jObject = new JObject();
                JObject jObject2 = new JObject();
                JObject jObject3 = new JObject();
                JObject jObject4 = new JObject();
                JObject jObject5 = new JObject();
                JArrTextList = new JArray();
                JArrAudioList = new JArray();
                JArrVideoList = new JArray();
                JArrPhotoList = new JArray();
                JArrReportsList = new JArray();
                JArrPrescriptionList = new JArray();
                // One timestamp, using the 12-hour hh, is shared by every file name built in this
                // call. The loop index in each name keeps files of the same kind apart; for
                // example, doctor 7 and index 0 give MeassageVideo70, then the timestamp, then
                // .mp4.
                string XFileName = DateTime.Now.ToString("Mdyyyyhhmmss");
                try
                {
                int contentLength6 = 0;
                int contentLength5 = 0;
                int contentLength4 = 0;
                try
                {
                    // Each media section has its own try, so a failed video read shows its alert
                    // and the remaining sections still run. Items added before the failure stay in
                    // the array.
                    if (VideoPathList.Count > 0)
                    {
                        for (int i = 0; i < VideoPathList.Count; i++)
                        {
                            string Imagepath = VideoPathList.ToList()[i].ToString();
                            string VideoFileName = "MeassageVideo" + ApiConstants.LoginDoctorID + i + XFileName + ".mp4";
                            // The file's bytes are read from its path, and ContentLength is set to
                            // their length.
                            byte[] CameraByteArray = await PCLImageFilePath.GetBytesFromImagePath(Imagepath);
                            contentLength6 = CameraByteArray.Length;
                            jObject3 = new JObject();
                            jObject3.Add("VideoPostId", 0);
                            jObject3.Add("ContentLength", contentLength6);
                            jObject3.Add("ContentType", "video/mp4");
                            jObject3.Add("FileName", VideoFileName);
                            // The byte array becomes a JSON value that Newtonsoft serializes as a
                            // base64 string. The thumbnail is sent as an empty array.
                            jObject3.Add("ByteStream", CameraByteArray);
                            jObject3.Add("VideoThumbnailBytes", new byte[0]);
                            JArrVideoList.Add(jObject3);
                            insertstatus = true;
                        }
                    }
                }
                catch (Exception ex2)
                {
                    insertstatus = false;
                    ex2.Message.ToString();
                    await DisplayAlert(AppResources.alert, AppResources.unavideoalert, AppResources.ok);
                }
                try
                {
                    if (PhotoPathList.Count > 0)
                    {
                        for (int i = 0; i < PhotoPathList.Count; i++)
                        {
                            // The photo name reuses the video naming pattern with a MeassagePhoto
                            // prefix and a .jpeg extension, and its type is image/jpeg.
                            string Galleryimagefilepath = PhotoPathList.ToList()[i].ToString();
                            string VideoFileName = "MeassagePhoto" + ApiConstants.LoginDoctorID + i + XFileName + ".jpeg"; ;
                            byte[] GalleryByteArray = await PCLImageFilePath.GetBytesFromImagePath(Galleryimagefilepath);
                            contentLength5 = GalleryByteArray.Length;
                            jObject4 = new JObject();
                            jObject4.Add("photoPostId", 0);
                            jObject4.Add("ContentLength", contentLength5);
                            jObject4.Add("ContentType", "image/jpeg");
                            jObject4.Add("FileName", VideoFileName);
                            jObject4.Add("ByteStream", GalleryByteArray);
                            JArrPhotoList.Add(jObject4);
                            insertstatus = true;
                        }
                    }
                }
                catch (Exception ex3)
                {
                    insertstatus = false;
                    ex3.Message.ToString();
                    await DisplayAlert(AppResources.alert, AppResources.unaphotalert, AppResources.ok);
                }
                try
                {
                    if (AudioPathList.Count > 0)
                    {
                        for (int i = 0; i < AudioPathList.Count; i++)
                        {
                            // Audio files go through the same byte reader as photos and videos.
                            // They are always named .mp3 and typed audio/mp3, whatever the source
                            // file.
                            string AudioPath = AudioPathList.ToList()[i].ToString();
                            string AudioFileName = "MeassageAudio" + ApiConstants.LoginDoctorID + i + XFileName + ".mp3";
                            byte[] AudioByteArray = await PCLImageFilePath.GetBytesFromImagePath(AudioPath);
                            contentLength4 = AudioByteArray.Length;
                            jObject5 = new JObject();
                            jObject5.Add("AudioPostId", 0);
                            jObject5.Add("ContentLength", contentLength4);
                            jObject5.Add("ContentType", "audio/mp3");
                            jObject5.Add("FileName", AudioFileName);
                            jObject5.Add("ByteStream", AudioByteArray);
                            JArrAudioList.Add(jObject5);
                            insertstatus = true;
                        }
                    }
                }
                catch (Exception ex4)
                {
                    ex4.Message.ToString();
                    insertstatus = false;
                    await DisplayAlert(AppResources.alert, AppResources.unaaudialert, AppResources.ok);
                }
                int repcount = 0;
                Exception e1 = null;
                try
                {
                    // Reports carry no file data, only the entity ID from ReportsList with
                    // IsPrescription set to false. Prescriptions below use the same shape with
                    // true.
                    if (ReportsList.Count > 0)
                    {
                        for (int i = 0; i < ReportsList.Count; i++)
                        {
                            jObject = new JObject();
                            jObject.Add("EntityID", ReportsList[i]);
                            jObject.Add("IsPrescription", false);
                            JArrReportsList.Add(jObject);
                            insertstatus = true;
                        }
                    }
                }
                catch (Exception ex5)
                {
                    e1 = ex5;
                    repcount = 1;
                }
                // A failure is recorded in the catch, and its alert is shown here after the try
                // has finished.
                if (repcount == 1)
                {
                    e1.Message.ToString();
                    insertstatus = false;
                    await DisplayAlert(AppResources.alert, AppResources.unarepalert, AppResources.ok);
                }
                int precount = 0;
                Exception e2 = null;
                try
                {
                    if (PrescriptionsList.Count > 0)
                    {
                        for (int i = 0; i < PrescriptionsList.Count; i++)
                        {
                            jObject2 = new JObject();
                            jObject2.Add("EntityID", PrescriptionsList[i]);
                            jObject2.Add("IsPrescription", true);
                            JArrPrescriptionList.Add(jObject2);
                            insertstatus = true;
                        }
                    }
                }
                catch (Exception ex6)
                {
                    e2 = ex6;
                    precount = 1;
                }
                // Same deferred alert for prescriptions. The flag set here is the last write to
                // insertstatus unless a later exception occurs.
                if (precount == 1)
                {
                    e2.Message.ToString();
                    insertstatus = false;
                    await DisplayAlert(AppResources.alert, AppResources.unaprealert, AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                // Only failures outside the per-section handlers reach here. They yield false
                // without showing an alert.
                string js = ex.Message.ToString();
                insertstatus = false;
            }
            return insertstatus;
        }
    }
}
