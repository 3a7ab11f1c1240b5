/*
 * Builds and sends a doctor's reply to a discussion thread, refreshes the local thread data
 * afterwards, and opens attachment viewers from the thread list. SendPostReply is the entry point.
 * It calls PostDataValue to refill the page-level JArray fields from the message box and the
 * pending video, photo, audio, report and prescription lists, then wraps those arrays in one JSON
 * payload for the save API. After a successful save it reloads the thread and either calls
 * GetUserDiscussionAsync or the active-thread refresh, then marks the thread read in the matching
 * local table. The click handlers read the tapped image's bound threaddetails row and open a
 * viewer page for that post.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Provider;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase.DBInterfaces;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using Newtonsoft.Json.Linq;
using PCLStorage;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    public partial class ThreadPostView : ContentPage
    {
        /// <summary>
        /// Reads the pending inputs into the shared JArray fields that SendPostReply later puts
        /// into the payload, so it must run before that payload is built. Each media kind is read
        /// in its own try block, so a failure in one kind shows its own alert and the remaining
        /// kinds are still gathered. The result is whatever the last block that changed
        /// insertstatus left. For example, if photos throw but audio then succeeds, the method
        /// still returns true.
        /// </summary>
        public async Task<bool> PostDataValue()
        {
            // The timestamp has month and day without padding, a four-digit year, a 12-hour hour,
            // minutes and seconds. It is the same for every file built in this call, so the loop
            // index is what keeps names apart within one post.
            string date = DateTime.Now.ToString("Mdyyyyhhmmss");
            // videobyteArray ends up holding the last video's thumbnail rather than the video
            // itself, and photobyteArray is never filled.
            byte[] audiobyteArray, videobyteArray = new byte[0], photobyteArray = new byte[0];
            audiobyteArray = new byte[0];
            bool insertstatus = false;
            int photoContentLength = 0, videoContentLength = 0, audioContentLength = 0;
            // Every list is replaced with a fresh array at the start, so nothing from an earlier
            // send is carried into this one.
            JObjReplyPostThread = new JObject();
            JObject ObjReportNowPostText = new JObject();
            JObject ObjReportNowPostReports = new JObject();
            JObject ObjReportNowPostVideos = new JObject();
            JObject ObjReportNowPostPhoto = new JObject();
            JObject ObjReportNowPostAudio = new JObject();
            JObject ObjReportNowPostPrescriptions = new JObject();
            JArrTextList = new JArray();
            JArrAudioList = new JArray();
            JArrVideoList = new JArray();
            JArrPhotoList = new JArray();
            JArrReportsList = new JArray();
            JArrPrescriptionList = new JArray();
            try
            {
                try
                {
                    // Only trailing spaces are trimmed. Text made only of spaces is skipped, but
                    // leading spaces and other whitespace stay in the posted text.
                    if ((cent_msg.Text.Length > 0) && (cent_msg.Text.TrimEnd(' ') != ""))
                    {
                        ObjReportNowPostText = new JObject();
                        // A post id of 0 is sent for every new item here and in the media blocks
                        // below.
                        ObjReportNowPostText.Add("TextPostedId", 0);
                        ObjReportNowPostText.Add("Text", cent_msg.Text.TrimEnd(' '));
                        JArrTextList.Add(ObjReportNowPostText);
                        insertstatus = true;
                    }
                }
                catch (Exception e)
                {
                    insertstatus = false;
                    // The message is read and thrown away, so the failure only shows up as a false
                    // insertstatus.
                    e.Message.ToString();
                }
                try
                {
                    if (VideoPathList.Count > 0)
                    {
                        for (int i = 0; i < VideoPathList.Count; i++)
                        {
                            // VideoPathList is converted with ToList on each use, so the element
                            // at index i is read from a fresh copy each time.
                            string path = VideoPathList.ToList()[i].ToString();
                            // For example, doctor id 12 and index 0 give "MeassageVideo120"
                            // followed by the timestamp and ".mp4".
                            string VideoFileName = "MeassageVideo" + ApiConstants.LoginDoctorID + i + date + ".mp4";
                            // The whole video file is read into memory and sent inline as the
                            // ByteStream value.
                            byte[] BytesArray = await PCLImageFilePath.GetBytesFromImagePath(path);
                            byte[] ThumbnailBytesArray = null;
                            try
                            {
                                Bitmap savedbitmap;
                                // The thumbnail is made from the same path as the bytes above. If
                                // Android cannot produce a bitmap, Compress throws, and the catch
                                // below falls back to an empty thumbnail instead of dropping the
                                // video.
                                savedbitmap = Android.Media.ThumbnailUtils.CreateVideoThumbnail(VideoPathList.ToList()[i].ToString(), ThumbnailKind.MicroKind);
                                MemoryStream streamBitmap = new MemoryStream();
                                // The thumbnail is stored as JPEG at quality 100, and the bytes
                                // are copied out of the memory stream.
                                savedbitmap.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, 100, streamBitmap);
                                ThumbnailBytesArray = streamBitmap.ToArray();
                            }
                            catch (Exception e)
                            {
                                ThumbnailBytesArray = new byte[0];
                                e.ToString();
                            }
                            videobyteArray = ThumbnailBytesArray;
                            // ContentLength is the length of the full video file, not of the
                            // thumbnail.
                            videoContentLength = BytesArray.Length;
                            ObjReportNowPostVideos = new JObject();
                            ObjReportNowPostVideos.Add("VideoPostId", 0);
                            ObjReportNowPostVideos.Add("ContentLength", videoContentLength);
                            ObjReportNowPostVideos.Add("ContentType", "video/mp4");
                            ObjReportNowPostVideos.Add("FileName", VideoFileName);
                            ObjReportNowPostVideos.Add("ByteStream", BytesArray);
                            ObjReportNowPostVideos.Add("VideoThumbnailBytes", videobyteArray);
                            JArrVideoList.Add(ObjReportNowPostVideos);
                            insertstatus = true;
                        }
                    }
                }
                catch (Exception e1)
                {
                    insertstatus = false;
                    e1.Message.ToString();
                    // This alert runs inside the catch, so one bad video stops any further videos
                    // from being added. Videos already in JArrVideoList stay there and are still
                    // sent.
                    await DisplayAlert(AppResources.alert, AppResources.unavideoalert, AppResources.ok);
                }
                try
                {
                    if (PhotoPathList.Count > 0)
                    {
                        for (int i = 0; i < PhotoPathList.Count; i++)
                        {
                            string path = PhotoPathList.ToList()[i].ToString();
                            // The file name is built the same way as for videos, with the
                            // "MeassagePhoto" prefix and a ".jpeg" extension. Photos get no
                            // thumbnail; the full image bytes are sent.
                            string VideoFileName = "MeassagePhoto" + ApiConstants.LoginDoctorID + i + date + ".jpeg";
                            byte[] BytesArray = await PCLImageFilePath.GetBytesFromImagePath(path);
                            photoContentLength = BytesArray.Length;
                            ObjReportNowPostPhoto = new JObject();
                            ObjReportNowPostPhoto.Add("photoPostId", 0);
                            ObjReportNowPostPhoto.Add("ContentLength", photoContentLength);
                            ObjReportNowPostPhoto.Add("ContentType", "image/jpeg");
                            ObjReportNowPostPhoto.Add("FileName", VideoFileName);
                            ObjReportNowPostPhoto.Add("ByteStream", BytesArray);
                            JArrPhotoList.Add(ObjReportNowPostPhoto);
                            insertstatus = true;
                        }
                    }
                }
                catch (Exception e2)
                {
                    insertstatus = false;
                    e2.Message.ToString();
                    await DisplayAlert(AppResources.alert, AppResources.unaphotalert, AppResources.ok);
                }
                try
                {
                    if (AudioPathList.Count > 0)
                    {
                        for (int i = 0; i < AudioPathList.Count; i++)
                        {
                            string path = AudioPathList.ToList()[i].ToString();
                            string AudioFileName = "MeassageAudio" + ApiConstants.LoginDoctorID + i + date + ".mp3";
                            // Unlike the other kinds, the audio bytes are written into the
                            // method-level array, which ends up holding the last clip read.
                            audiobyteArray = await PCLImageFilePath.GetBytesFromImagePath(path);
                            audioContentLength = audiobyteArray.Length;
                            ObjReportNowPostAudio = new JObject();
                            ObjReportNowPostAudio.Add("AudioPostId", 0);
                            ObjReportNowPostAudio.Add("ContentLength", audioContentLength);
                            ObjReportNowPostAudio.Add("ContentType", "audio/mp3");
                            ObjReportNowPostAudio.Add("FileName", AudioFileName);
                            ObjReportNowPostAudio.Add("ByteStream", audiobyteArray);
                            JArrAudioList.Add(ObjReportNowPostAudio);
                            insertstatus = true;
                        }
                    }
                }
                catch (Exception c)
                {
                    c.Message.ToString();
                    insertstatus = false;
                    await DisplayAlert(AppResources.alert, AppResources.unaaudialert, AppResources.ok);
                }
                // For reports and prescriptions, the exception is stored and the alert is shown
                // after the try block. fcount works as a flag for that.
                int fcount = 0;
                Exception ex = null;
                try
                {
                    if (ReportsList.Count > 0)
                    {
                        for (int i = 0; i < ReportsList.Count; i++)
                        {
                            ObjReportNowPostReports = new JObject();
                            // Reports and prescriptions go into separate arrays with the same
                            // shape. Only the entity id is sent, and the IsPrescription flag tells
                            // the two kinds apart.
                            ObjReportNowPostReports.Add("EntityID", ReportsList[i]);
                            ObjReportNowPostReports.Add("IsPrescription", false);
                            JArrReportsList.Add(ObjReportNowPostReports);
                            insertstatus = true;
                        }
                    }
                }
                catch (Exception g)
                {
                    ex = g;
                    fcount = 1;
                }

                if (fcount == 1)
                {
                    ex.Message.ToString();
                    insertstatus = false;
                    await DisplayAlert(AppResources.alert, AppResources.unarepalert, AppResources.ok);
                }
                // The flag is reset so that a report failure does not also raise the prescription
                // alert.
                fcount = 0;
                try
                {
                    if (PrescriptionsList.Count > 0)
                    {
                        for (int i = 0; i < PrescriptionsList.Count; i++)
                        {
                            ObjReportNowPostPrescriptions = new JObject();
                            ObjReportNowPostPrescriptions.Add("EntityID", PrescriptionsList[i]);
                            ObjReportNowPostPrescriptions.Add("IsPrescription", true);
                            JArrPrescriptionList.Add(ObjReportNowPostPrescriptions);
                            insertstatus = true;
                        }
                    }
                }
                catch (Exception g)
                {
                    ex = g;
                    fcount = 1;
                }


                if (fcount == 1)
                {
                    ex.Message.ToString();
                    insertstatus = false;
                    await DisplayAlert(AppResources.alert, AppResources.unaprealert, AppResources.ok);
                }
            }
            catch (Exception e10)
            {
                e10.Message.ToString();
                insertstatus = false;
            }
            return insertstatus;
        }
        /// <summary>
        /// Syncs one patient's discussion threads from the server into the local database. The
        /// refresh time sent with the request asks for changes only. It returns true only when new
        /// thread details were fetched and stored; deletes or updates alone leave it false. It also
        /// returns false when no doctor is logged in, when the device is offline (after an alert)
        /// or when any step throws.
        /// </summary>
        public async Task<bool> GetUserDiscussionAsync(int id)
        {
            bool insertresult = false;
            string RefreshDateTime = "";
            if (ApiConstants.LoginDoctorID > 0)
            {
                try
                {
                    // There are two refresh records: a general one for this API and one for this
                    // patient. The patient record wins when both exist, and if neither exists the
                    // refresh time is sent as an empty string.
                    var ObjLastRefresh = await ZenbeNo.Services.DataBase.DBServices.LastRefreshDBServices.SelectWithApiID((int)APIType.GetUserDiscussionAsyncApi);
                    var patientlastrefreshapi = await ZenbeNo.Services.DataBase.DBServices.LastRefreshDBServices.SelectPatientWithApiID((int)APIType.GetUserDiscussionAsyncApi, id);
                    if (patientlastrefreshapi.Count > 0)
                    { 
                        RefreshDateTime = patientlastrefreshapi[0].RefreshDateTime;
                    }
                    else if (ObjLastRefresh.Count > 0)
                    {
                        RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                    }
                    JObject discussionlist = new JObject();
                    discussionlist.Add("UserId", id);
                    discussionlist.Add("DoctorId", ApiConstants.LoginDoctorID);
                    discussionlist.Add("ActiveStatus", 1);
                    discussionlist.Add("ForwardStatus", true);
                    // The key is spelled "RefershDateTime", matching the field name on the
                    // returned items below.
                    discussionlist.Add("RefershDateTime", RefreshDateTime);
                    string posturi = ApiConstants.GetPatientTopDiscussionList;
                    if (CheckInternet.IsConnecttoNET())
                    {
                        try
                        {
                            PatientHealthDetailModel PatientDiscussionDetailsApi = await PatientsinfoApiServices.GetUserDiscussionListAPI(discussionlist, posturi);
                            // Local data is touched only when the server reports at least one new,
                            // deleted or updated thread. Otherwise nothing is written and false is
                            // returned.
                            if (PatientDiscussionDetailsApi.objReportNowThreadDetailsList.Count > 0 || PatientDiscussionDetailsApi.objReportNowThreadDelete.Count > 0 || PatientDiscussionDetailsApi.objThreadUpdateList.Count > 0 )
                            {
                                var UpdLastRefresh = new ZenbeNo.Services.DataBase.Tables.patientlastrefreshapi();
                                // The id and API name copied into the patient refresh row come
                                // from the general refresh record.
                                UpdLastRefresh.ID = ObjLastRefresh[0].ID;
                                UpdLastRefresh.ApiName = ObjLastRefresh[0].ApiName;
                                UpdLastRefresh.UserID = id;
                                if (PatientDiscussionDetailsApi.objReportNowThreadDetailsList.Count > 0)
                                {
                                    // Attachment images for the inserted threads are written into
                                    // the "ThreadASPhotos" folder, which is passed to the insert
                                    // routine.
                                    IFolder NewfolderDB = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("ThreadASPhotos");
                                    insertresult = await ZenbeNo.Services.DataBase.DBServices.PatientsinfoDBServices.InsertPatientThreadDetailstoDB(PatientDiscussionDetailsApi.objReportNowThreadDetailsList, NewfolderDB);
                                }
                                if (PatientDiscussionDetailsApi.objReportNowThreadDetailsList.Count > 0)
                                {
                                    // The new refresh time is taken from the first returned
                                    // thread, and it is saved only when threads were returned. A
                                    // response with only deletes or updates leaves the stored
                                    // refresh time unchanged.
                                    UpdLastRefresh.RefreshDateTime = PatientDiscussionDetailsApi.objReportNowThreadDetailsList[0].RefershDateTime;
                                    await ZenbeNo.Services.DataBase.DBServices.LastRefreshDBServices.UpdatePatientLastRefreshApi(UpdLastRefresh);
                                }
                                // Deletes and updates each run in their own try block, so a failed
                                // delete does not stop the updates and does not change the result.
                                try
                                {
                                    if (PatientDiscussionDetailsApi.objReportNowThreadDelete.Count > 0 && PatientDiscussionDetailsApi.objReportNowThreadDelete != null)
                                    {
                                        await DeleteDiscList(PatientDiscussionDetailsApi.objReportNowThreadDelete);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    ex.Message.ToString();
                                }
                                try
                                {
                                    if (PatientDiscussionDetailsApi.objThreadUpdateList.Count > 0 && PatientDiscussionDetailsApi.objThreadUpdateList != null)
                                    {
                                        await UpdateDiscList(PatientDiscussionDetailsApi.objThreadUpdateList);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    ex.Message.ToString();
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            e.Message.ToString();
                            insertresult = false;
                        }
                    }
                    else
                    {
                        await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    }
                }
                catch (Exception e)
                {
                    e.Message.ToString();
                    insertresult = false;
                }
            }
            return insertresult;
        }
        /// <summary>
        /// Handles the send action for a reply. A non-empty message is required, so attachments and
        /// reports are sent only along with text; with an empty box, all pending arrays are cleared
        /// and an alert is shown. Each exit path restores the send button and hides the loader
        /// overlay. Every path except a successful send ends with an alert. Being async void,
        /// callers cannot await it or observe its failures.
        /// </summary>
        public async void SendPostReply()
        {
            JObject jsonReplies = new JObject();
            if (cent_msg.Text != null && cent_msg.Text != "" && !string.IsNullOrEmpty(cent_msg.Text))
            {
                // The result of PostDataValue is not used. Sending goes ahead with whatever it put
                // into the arrays, including partial lists after an attachment failure.
                await PostDataValue();
                if (JArrTextList != null)
                {
                    // The send button stays disabled for the whole save-and-refresh sequence, so a
                    // second tap cannot post the same reply twice while the request is in flight.
                    imv_send.IsEnabled = false;
                    jsonReplies = new JObject();
                    jsonReplies.Add("ThreadID", ThreadID);
                    jsonReplies.Add("UserId", ApiConstants.LoginDoctorID);
                    jsonReplies.Add("Title", TitleName);
                    jsonReplies.Add("forwardstatus", true);
                    jsonReplies.Add("PostId", 0);
                    jsonReplies.Add("ParentID", 0);
                    jsonReplies.Add("TextPostedId", 0);
                    // RoleID is fixed at 2, and both restriction fields take the same ThreadStatus
                    // value.
                    jsonReplies.Add("RoleID", 2);
                    jsonReplies.Add("objTextPostedList", JArrTextList);
                    jsonReplies.Add("objAudioPostedList", JArrAudioList);
                    jsonReplies.Add("objPhotoPostedList", JArrPhotoList);
                    jsonReplies.Add("objVideoPostedList", JArrVideoList);
                    jsonReplies.Add("ObjTodayReports", JArrReportsList);
                    jsonReplies.Add("ObjTodayPrescriptions", JArrPrescriptionList);
                    jsonReplies.Add("PostRestrict", ThreadStatus);
                    jsonReplies.Add("ThreadRestrict", ThreadStatus);
                    jsonReplies.Add("CreatedBy", ApiConstants.LoginDoctorID);
                    if (CheckInternet.IsConnecttoNET())
                    {
                        cnt_actBackgnd.IsVisible = true;
                        st_layer.IsVisible = true;
                        ai_loader.IsVisible = true;
                        ai_loader.IsEnabled = true;
                        ai_loader.IsRunning = true;
                        lbl_loatext.Text = AppResources.senddataaler;
                        string posturi = ApiConstants.SaveNewPostThreadDetails;
                        SaveThreadCommonResponse ApiResult = await ThreadinfoApiServices.SaveThreadDetails(jsonReplies, posturi);
                        if (ApiResult.IsSuccessful)
                        {
                            // This flag is set before the refresh calls so that other pages can
                            // see that a new message was posted.
                            ApiConstants.DisNewMsg = 1;
                            await ThreadPostDetails(ThreadID);
                            // Values 7 and 8 both trigger the same per-patient refresh of UserID's
                            // discussions, and the patient thread row is marked read. Any other
                            // value refreshes the active-thread list and marks the thread read in
                            // threadslist instead. The row is marked read only when the refresh
                            // returns true.
                            if (ApiConstants.PatientDBRefresh == 7)
                            {
                                bool result = await GetUserDiscussionAsync(UserID);
                                if (result)
                                {
                                    UpdatePatDisReadstatus(ThreadID);
                                }
                            }
                            else if (ApiConstants.PatientDBRefresh == 8)
                            {
                                bool result = await GetUserDiscussionAsync(UserID);
                                if (result)
                                {
                                    UpdatePatDisReadstatus(ThreadID);
                                }
                            }
                            else
                            {
                                bool result = await GetThreadActiveListAPI();
                                if (result)
                                {
                                    UpdateReadstatus(ThreadID);
                                }
                            }
                            // When the thread has no assigned doctor, GetDisReplyByDoctor is
                            // called for this thread after the refresh.
                            if (AssigntoDoctor == 0)
                            {
                                await GetDisReplyByDoctor(ThreadID);
                            }
                            imv_send.IsEnabled = true;
                            cent_msg.Text = "";
                            jsonReplies = new JObject();
                            JArrTextList = new JArray();
                            JArrAudioList = new JArray();
                            JArrPhotoList = new JArray();
                            JArrVideoList = new JArray();
                            // Reports and prescriptions are emptied in place instead of being
                            // replaced, so the existing array objects are reused for the next
                            // post. The payload that referenced them is discarded above.
                            JArrReportsList.Clear();
                            JArrPrescriptionList.Clear();
                            ai_loader.IsVisible = false;
                            ai_loader.IsEnabled = false;
                            ai_loader.IsRunning = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                        }
                        else
                        {
                            imv_send.IsEnabled = true;
                            cent_msg.Text = "";
                            jsonReplies = new JObject();
                            JArrTextList = new JArray();
                            JArrAudioList = new JArray();
                            JArrPhotoList = new JArray();
                            JArrVideoList = new JArray();
                            JArrReportsList.Clear();
                            JArrPrescriptionList.Clear();
                            ai_loader.IsVisible = false;
                            ai_loader.IsEnabled = false;
                            ai_loader.IsRunning = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                            // On a failed save the message box is cleared as well, so the typed
                            // text is gone when the server error is shown.
                            await DisplayAlert(AppResources.error, ApiResult.ErrorMessage.ToString(), AppResources.ok);
                        }
                    }
                    else
                    {
                        // With no connection, the typed message is kept in the box so it can be
                        // sent again, while all gathered attachments are cleared.
                        JArrTextList = new JArray();
                        JArrAudioList = new JArray();
                        JArrPhotoList = new JArray();
                        JArrVideoList = new JArray();
                        JArrReportsList.Clear();
                        JArrPrescriptionList.Clear();
                        jsonReplies = new JObject();
                        imv_send.IsEnabled = true;
                        ai_loader.IsVisible = false;
                        ai_loader.IsEnabled = false;
                        ai_loader.IsRunning = false;
                        st_layer.IsVisible = false;
                        cnt_actBackgnd.IsVisible = false;
                        await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    }
                }
                else
                {
                    imv_send.IsEnabled = true;
                    JArrTextList = new JArray();
                    JArrAudioList = new JArray();
                    JArrPhotoList = new JArray();
                    JArrVideoList = new JArray();
                    JArrReportsList.Clear();
                    JArrPrescriptionList.Clear();
                    ai_loader.IsVisible = false;
                    ai_loader.IsEnabled = false;
                    ai_loader.IsRunning = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                    await DisplayAlert(AppResources.alert, AppResources.entmsgalert, AppResources.ok);
                }
            }
            else
            {
                JArrTextList = new JArray();
                JArrAudioList = new JArray();
                JArrPhotoList = new JArray();
                JArrVideoList = new JArray();
                JArrReportsList.Clear();
                JArrPrescriptionList.Clear();
                ai_loader.IsVisible = false;
                ai_loader.IsEnabled = false;
                ai_loader.IsRunning = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
                await DisplayAlert(AppResources.alert, AppResources.entmsgalert, AppResources.ok);
            }
        }
        /// <summary>
        /// Sets Readstatus to the text '2' for the thread in patientthreadslist. The constant is
        /// joined into the SQL, while the thread id is bound through the ? parameter. ExecuteAsync
        /// is not awaited, so true means only that issuing the command did not throw.
        /// </summary>
        public bool UpdatePatDisReadstatus(int threadid)
        {
            bool updateresult = false;
            try
            {
                App.Database.DBConnection().ExecuteAsync("update patientthreadslist set Readstatus ='" + 2 + "' where ThreadID = ? ", threadid);
                updateresult = true;
            }
            catch (Exception e)
            {
                e.Message.ToString();
                updateresult = false;
            }
            return updateresult;
        }
        /// <summary>
        /// Does the same as UpdatePatDisReadstatus, but on the threadslist table used by the
        /// active-thread list.
        /// </summary>
        public bool UpdateReadstatus(int threadid)
        {
            bool updateresult = false;
            try
            {
                App.Database.DBConnection().ExecuteAsync("update threadslist set Readstatus ='" + 2 + "' where ThreadID = ? ", threadid);
                updateresult = true;
            }
            catch (Exception e)
            {
                e.Message.ToString();
                updateresult = false;
            }
            return updateresult;
        }
        /// <summary>
        /// Opens the full-size photo viewer for the tapped image without animation. The row data
        /// comes from the image's BindingContext. If the sender is not an Image bound to a
        /// threaddetails row, the cast throws and the tap does nothing. The viewer gets the photo
        /// position within the post, not the photo post id.
        /// </summary>
        void OnPhotoImageClick(object sender, EventArgs e)
        {
            try
            {
                threaddetails Thread = (threaddetails)((Image)sender).BindingContext;
                int PhotoPostId = Thread.PhotoPostId, ThreadId = Thread.ThreadID, PostId = Thread.PostId, PhotoPosition = Thread.PhotoPosition, UserId = Thread.UserId;
                string source = "ThreadPhoto";
                Navigation.PushModalAsync(new NavigationPage(new ThreadLargeImagePreview(PhotoPosition, UserId, ThreadId, PostId, source)), false);
            }
            catch (Exception e1)
            {
                e1.Message.ToString();
            }
        }
        /// <summary>
        /// Opens the audio preview for the tapped item, passing its audio position, user, thread
        /// and post, tagged with the "ThreadAudio" source.
        /// </summary>
        void OnAudioImageClick(object sender, EventArgs e)
        {
            try
            {
                threaddetails Thread = (threaddetails)((Image)sender).BindingContext;
                int PhotoPostId = Thread.AudioPostId, ThreadId = Thread.ThreadID, PostId = Thread.PostId, AudioPosition = Thread.AudioPosition, UserId = Thread.UserId;
                string source = "ThreadAudio";
                Navigation.PushModalAsync(new NavigationPage(new AudioPreview(AudioPosition, UserId, ThreadId, PostId, source)), false);
            }
            catch (Exception e1)
            {
                e1.Message.ToString();
            }
        }
        /// <summary>
        /// Video playback starts a platform activity through the registered IAndroidToast service.
        /// On platforms other than Android, the tap has no effect.
        /// </summary>
        void OnVideoImageClick(object sender, EventArgs e)
        {
            try
            {
                threaddetails Thread = (threaddetails)((Image)sender).BindingContext;
                int PhotoPostId = Thread.VideoPostId, ThreadId = Thread.ThreadID, PostId = Thread.PostId, VideoPosition = Thread.VideoPosition, UserId = Thread.UserId;
                string source = "ThreadVideo";
                if (Device.RuntimePlatform == "Android")
                {
                    DependencyService.Get<IAndroidToast>().StartVideoActivity(VideoPosition, UserId, ThreadId, PostId, source);
                }
            }
            catch (Exception e1)
            {
                e1.Message.ToString();
            }
        }
        /// <summary>
        /// Sets the thread's local patientthreadslist row to ActiveStatus '4' with the name
        /// 'Pending Closure', changing both columns in one statement. Like the read-status helpers,
        /// the statement is not awaited, so the true result only means issuing it did not throw.
        /// </summary>
        public bool UpdateUserThStatoPendingClosure(int threadid)
        {
            bool updateresult = false;
            try
            {
                App.Database.DBConnection().ExecuteAsync("update patientthreadslist set ActiveStatus ='" + 4 + "', ActiveStatusName = 'Pending Closure' where ThreadID = ? ", threadid);
                updateresult = true;
            }
            catch (Exception e)
            {
                e.Message.ToString();
                updateresult = false;
            }
            return updateresult;
        }
        /// <summary>
        /// Prescription and report taps open detail pages keyed only by the post id and user id
        /// from the bound row, with a source tag that names where the page was opened from.
        /// </summary>
        void OnPrescriImageClick(object sender, EventArgs e)
        {
            try
            {
                threaddetails Thread = (threaddetails)((Image)sender).BindingContext;
                int PhotoPostId = Thread.PhotoPostId, ThreadId = Thread.ThreadID, PostId = Thread.PostId, PhotoPosition = Thread.PhotoPosition, UserId = Thread.UserId;
                string source = "ThreadPrescDetails";
                Navigation.PushModalAsync(new NavigationPage(new PatientPrescriptionDetails(PostId, UserId, source)), false);
            }
            catch (Exception e1)
            {
                e1.Message.ToString();
            }
        }
        void OnReportmageClick(object sender, EventArgs e)
        {
            try
            {
                threaddetails Thread = (threaddetails)((Image)sender).BindingContext;
                int PhotoPostId = Thread.PhotoPostId, ThreadId = Thread.ThreadID, PostId = Thread.PostId, PhotoPosition = Thread.PhotoPosition, UserId = Thread.UserId;
                string source = "ThreadReportDetails";
                Navigation.PushModalAsync(new NavigationPage(new PatientReportDetails(PostId, UserId, source)), false);
            }
            catch (Exception e1)
            {
                e1.Message.ToString();
            }
        }
    }
}
