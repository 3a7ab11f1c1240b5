/*
 * Builds a reply to a thread from the page's compose state and posts it to the web API.
 * PostDataValue fills the page-level JArray fields from the typed text, the selected video, photo
 * and audio paths (read into bytes) and the report and prescription IDs, then reports whether that
 * worked. SendPostReply awaits it and wraps those arrays in JObjReplyPostThread together with the
 * thread fields. If the device is online, it posts the reply while a loader overlay is shown. On
 * success it clears the compose state and the shared ApiConstants collections, then opens the
 * thread from the local database; each failure path resets the arrays, hides the loader,
 * re-enables send and shows an alert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Media;
using Plugin.Media.Abstractions;

using ZenbeNo.Services.DataBase.Tables;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Utils;
using ZenbeNo.Models;
using ZenbeNo.Services.DataBase.DBInterfaces;
using ZenbeNo.Resx;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenbeNo.PCLUtils;

namespace ZenbeNo.XAML
{
    public partial class ThreadPostReplyView : ContentPage
    {
        public async Task<bool> PostDataValue()
        {
            // Each section sets this true when it adds an item and false when it catches an
            // exception, and empty sections leave it alone. The result therefore reflects
            // whichever section last added or failed. For example, if a video throws (false) and
            // one photo is then added (true), the method returns true even though the video alert
            // was shown.
            bool insertstatus = false;
            // SendPostReply adds its keys to this object after this method returns. JObject.Add
            // throws on a property name that already exists, so a new object is needed on every
            // attempt.
            JObjReplyPostThread = new JObject();
            JObject JObjtext = new JObject();
            JObject JObjReport = new JObject();
            JObject JObjPrescription = new JObject();
            JObject JObjVideo = new JObject();
            JObject JObjImage = new JObject();
            JObject JObjAudio = new JObject();

            // Fresh arrays keep items from an earlier attempt out of this reply; SendPostReply
            // embeds these same instances in the request.
            JArrTextList = new JArray();
            JArrAudioList = new JArray();
            JArrVideoList = new JArray();
            JArrPhotoList = new JArray();
            JArrReportsList = new JArray();
            JArrPrescriptionList = new JArray();
            string VideoFileName;
            string PhotoFileName;
            string AudioFileName;
            VideoFileName = PhotoFileName = AudioFileName = "";

            // The timestamp is taken once and shared by every file name in this reply. Month and
            // day are unpadded, the hour is 12-hour, and there are no separators or AM/PM marker;
            // within one media type the loop index keeps names apart.
            String CurrentDate = DateTime.Now.ToString("Mdyyyyhhmmss");

            byte[] VideoBytearray;
            int ContentLength_Ph, ContentLength_Pr, ContentLength_Ad;

            VideoBytearray = new byte[] { };
            ContentLength_Ph = 0;
            ContentLength_Pr = 0;
            ContentLength_Ad = 0;
            try
            {
                try
                {
                    // A null Text throws here and is caught, which leaves insertstatus false.
                    // TrimEnd(' ') strips only trailing spaces, so text made only of spaces is
                    // skipped, while trailing tabs or newlines survive and are sent.
                    if (cent_entertext.Text.Length > 0 && cent_entertext.Text.TrimEnd(' ') != "")
                    {
                        JObjtext = new JObject();
                        JObjtext.Add("TextPostedId", 0);
                        JObjtext.Add("Text", cent_entertext.Text.TrimEnd(' '));
                        JArrTextList.Add(JObjtext);
                        insertstatus = true;
                    }
                }
                catch (Exception ex)
                {
                    insertstatus = false;
                    ex.Message.ToString();
                }

                #region VIDEO
                try
                {
                    if (VideoPathList.Count > 0)
                    {
                        for (int i = 0; i < VideoPathList.Count; i++)
                        {
                            // ToList() builds a new list on every pass so the collection can be
                            // indexed by position.
                            string FilePath = VideoPathList.ToList()[i].ToString();
                            // The name is the prefix, then the doctor ID, the index and the
                            // timestamp. For example, doctor ID 12 and i = 0 give
                            // "MeassageVideo120" followed by the timestamp and ".mp4".
                            VideoFileName = "MeassageVideo" + ApiConstants.LoginDoctorID + i + CurrentDate + ".mp4";
                            byte[] VideoArray = { }; byte[] FileData = { };


                            // Android reads the video file through the dependency service; other
                            // platforms use the same byte reader as photos and audio.
                            if (Device.RuntimePlatform == Device.Android)
                            {
                                FileData = DependencyService.Get<IAndroidToast>().FileToByteConvertion(FilePath);
                            }
                            else
                            {
                                FileData = await PCLImageFilePath.GetBytesFromImagePath(FilePath);
                            }

                            // The thumbnail is a micro-size frame compressed to JPEG at quality
                            // 100. If creating or compressing it throws, the video is still sent,
                            // with an empty thumbnail array.
                            try
                            {
                                Android.Graphics.Bitmap bitmap = Android.Media.ThumbnailUtils.CreateVideoThumbnail((VideoPathList.ToList()[i].ToString()), Android.Provider.ThumbnailKind.MicroKind);

                                var stream = new System.IO.MemoryStream();
                                bitmap.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, 100, stream);
                                VideoArray = stream.ToArray();
                            }
                            catch (Exception ex)
                            {
                                VideoArray = new byte[] { };
                                ex.ToString();
                            }
                            VideoBytearray = VideoArray;
                            // ContentLength is the byte count of the video file itself, not of its
                            // thumbnail.
                            ContentLength_Ph = FileData.Length;
                            JObjVideo = new JObject();
                            JObjVideo.Add("VideoPostId", 0);
                            JObjVideo.Add("ContentLength", ContentLength_Ph);
                            JObjVideo.Add("ContentType", "video/mp4");
                            JObjVideo.Add("FileName", VideoFileName);
                            // Newtonsoft stores a byte[] as a bytes value, which is written as a
                            // base64 string when serialized.
                            JObjVideo.Add("ByteStream", FileData);
                            JObjVideo.Add("VideoThumbnailBytes", VideoBytearray);
                            JArrVideoList.Add(JObjVideo);
                            insertstatus = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An exception stops the remaining videos, but those already added stay in
                    // JArrVideoList. Photos, audio, reports and prescriptions are still processed
                    // after this alert.
                    insertstatus = false;
                    ex.Message.ToString();
                    await DisplayAlert(AppResources.alert, AppResources.unavideoalert, AppResources.ok);
                }
                #endregion

                #region IMAGE
                try
                {
                    if (PhotoPathList.Count > 0)
                    {
                        for (int i = 0; i < PhotoPathList.Count; i++)
                        {
                            string FilePath = PhotoPathList.ToList()[i].ToString();
                            PhotoFileName = "MeassagePhoto" + ApiConstants.LoginDoctorID + i + CurrentDate + ".jpeg";
                            // Unlike video, photos are read through PCLImageFilePath on every
                            // platform.
                            byte[] LogoImageBytes = await PCLImageFilePath.GetBytesFromImagePath(FilePath);
                            // ContentLength is the length of the raw file bytes that go into
                            // ByteStream.
                            ContentLength_Pr = LogoImageBytes.Length;
                            JObjImage = new JObject();
                            JObjImage.Add("photoPostId", 0);
                            JObjImage.Add("ContentLength", ContentLength_Pr);
                            JObjImage.Add("ContentType", "image/jpeg");
                            JObjImage.Add("FileName", PhotoFileName);
                            JObjImage.Add("ByteStream", LogoImageBytes);
                            JArrPhotoList.Add(JObjImage);
                            insertstatus = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // As with video, photos already added stay in the array, the rest are skipped,
                    // and the later sections still run.
                    insertstatus = false;
                    ex.Message.ToString();
                    await DisplayAlert(AppResources.alert, AppResources.unaphotalert, AppResources.ok);
                }

                #endregion

                #region AUDIO
                try
                {
                    if (AudioPathList.Count > 0)
                    {
                        for (int i = 0; i < AudioPathList.Count; i++)
                        {
                            string FilePath = AudioPathList.ToList()[i].ToString();
                            // The name and the content type always say mp3, whatever format the
                            // selected file has.
                            AudioFileName = "MeassageAudio" + ApiConstants.LoginDoctorID + i + CurrentDate + ".mp3";
                            byte[] mybyte = await PCLImageFilePath.GetBytesFromImagePath(FilePath);
                            ContentLength_Ad = mybyte.Length;

                            JObjAudio = new JObject();
                            JObjAudio.Add("AudioPostId", 0);
                            JObjAudio.Add("ContentLength", ContentLength_Ad);
                            JObjAudio.Add("ContentType", "audio/mp3");
                            JObjAudio.Add("FileName", AudioFileName);
                            JObjAudio.Add("ByteStream", mybyte);
                            JArrAudioList.Add(JObjAudio);
                            insertstatus = true;
                        }
                    }
                }
                catch (Exception e)
                {
                    // A failure here skips the remaining audio files and sets the status to false;
                    // audio files already added are still sent.
                    e.Message.ToString();
                    insertstatus = false;
                    await DisplayAlert(AppResources.alert, AppResources.unaaudialert, AppResources.ok);
                }
                #endregion
                #region Reports
                // A failure in the report loop is recorded in msg and msgEx and handled after the
                // try block. The effect matches the other sections: the partial list is kept, the
                // status becomes false and an alert is shown.
                int msg = 0;
                Exception msgEx = null;
                try
                {
                    if (ReportsList.Count > 0)
                    {
                        for (int i = 0; i < ReportsList.Count; i++)
                        {
                            JObjReport = new JObject();
                            // Reports go by ID only, with no file bytes; IsPrescription false is
                            // what tells them apart from the prescription entries below.
                            JObjReport.Add("EntityID", ReportsList[i]);
                            JObjReport.Add("IsPrescription", false);
                            JArrReportsList.Add(JObjReport);
                            insertstatus = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    msgEx = ex;
                    msg = 1;

                }
                if (msg == 1)
                {
                    msgEx.Message.ToString();
                    insertstatus = false;
                    await DisplayAlert(AppResources.alert, AppResources.unarepalert, AppResources.ok);
                }
                #endregion
                #region Prescription
                // msg is reset so that a report failure does not also raise the prescription
                // alert; msgEx is reused.
                msg = 0;
                try
                {
                    if (PrescriptionsList.Count > 0)
                    {
                        for (int i = 0; i < PrescriptionsList.Count; i++)
                        {
                            JObjPrescription = new JObject();
                            // Prescriptions use the same entry shape as reports, but with
                            // IsPrescription true.
                            JObjPrescription.Add("EntityID", PrescriptionsList[i]);
                            JObjPrescription.Add("IsPrescription", true);
                            JArrPrescriptionList.Add(JObjPrescription);
                            insertstatus = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    msgEx = ex;
                    msg = 1;

                }
                if (msg == 1)
                {
                    msgEx.Message.ToString();
                    insertstatus = false;
                    await DisplayAlert(AppResources.alert, AppResources.unaprealert, AppResources.ok);
                }
                #endregion
            }
            catch (Exception ex)
            {
                // This outer catch covers anything thrown outside the per-section handlers and
                // returns false without an alert.
                ex.Message.ToString();
                insertstatus = false;
            }
            return insertstatus;
        }

        /// <summary>
        /// The method is async void, so callers cannot await it or see its exceptions; the outer
        /// try/catch is the only error handler. It depends on PostDataValue having created
        /// JObjReplyPostThread and the arrays before the Add calls below.
        /// </summary>
        public async void SendPostReply()
        {
            try
            {
                bool status = await PostDataValue();
                if (status)
                {
                    // This second check counts only text and media. A reply holding only reports
                    // or prescriptions fails it and gets the empty-message alert. Text made only
                    // of spaces passes it even though PostDataValue added no text entry.
                    if ((cent_entertext.Text != null && cent_entertext.Text != "") || (AudioPathList.Count > 0 || PhotoPathList.Count > 0 || VideoPathList.Count > 0))
                    {
                        // Send is disabled before the request starts so repeated taps can't post
                        // twice. Each later branch of this method turns it back on.
                        imv_send.IsEnabled = false;
                        // These keys go into the fresh object from PostDataValue. PostId and
                        // ParentID are 0, forwardstatus is true and RoleID is fixed at 2.
                        // ThreadStatus fills both PostRestrict and ThreadRestrict.
                        JObjReplyPostThread.Add("ThreadID", ThreadID);
                        JObjReplyPostThread.Add("UserId", ApiConstants.LoginDoctorID);
                        JObjReplyPostThread.Add("Title", TitleName);
                        JObjReplyPostThread.Add("forwardstatus", true);
                        JObjReplyPostThread.Add("PostId", 0);
                        JObjReplyPostThread.Add("ParentID", 0);
                        JObjReplyPostThread.Add("TextPostedId", 0);
                        JObjReplyPostThread.Add("RoleID", 2);

                        JObjReplyPostThread.Add("PostRestrict", ThreadStatus);
                        JObjReplyPostThread.Add("ThreadRestrict", ThreadStatus);
                        JObjReplyPostThread.Add("CreatedBy", ApiConstants.LoginDoctorID);
                        JObjReplyPostThread.Add("objTextPostedList", JArrTextList);
                        JObjReplyPostThread.Add("objAudioPostedList", JArrAudioList);
                        JObjReplyPostThread.Add("objPhotoPostedList", JArrPhotoList);
                        JObjReplyPostThread.Add("objVideoPostedList", JArrVideoList);
                        JObjReplyPostThread.Add("ObjTodayReports", JArrReportsList);
                        JObjReplyPostThread.Add("ObjTodayPrescriptions", JArrPrescriptionList);

                        // When offline, nothing is sent and the else branch below shows the
                        // check-internet alert.
                        if (CheckInternet.IsConnecttoNET())
                        {
                            // The overlay and spinner stay visible until one of the result
                            // branches hides them.
                            cnt_actBackgnd.IsVisible = true;
                            st_layer.IsVisible = true;
                            ai_loader.IsVisible = true;
                            ai_loader.IsEnabled = true;
                            ai_loader.IsRunning = true;

                            string Url = ApiConstants.SaveNewPostThreadDetails;

                            // The whole reply object, including the base64 media, goes to
                            // SaveNewPostThreadDetails in a single request.
                            SaveThreadCommonResponse CLResult = await ThreadinfoApiServices.SaveThreadDetails(JObjReplyPostThread, Url);
                            if (CLResult.IsSuccessful)
                            {
                                // On success the text, the request object and every array are
                                // replaced, and the shared reply text in ApiConstants is cleared.
                                imv_send.IsEnabled = true;
                                cent_entertext.Text = "";

                                JObjReplyPostThread = new JObject();

                                JArrTextList = new JArray();
                                JArrAudioList = new JArray();
                                JArrPhotoList = new JArray();
                                JArrVideoList = new JArray();

                                JArrReportsList = new JArray();
                                JArrPrescriptionList = new JArray();

                                ApiConstants.ThreadReplyPostText = "";

                                // Each loop walks a ToList() copy so items can be removed from the
                                // original collection during the loop.
                                foreach (AddThreadImages item in AddPhotos.ToList())
                                {
                                    AddPhotos.Remove(item);
                                }
                                foreach (AddVideoImage item in AddVideoPhoto.ToList())
                                {
                                    AddVideoPhoto.Remove(item);
                                }
                                foreach (AddAudioImage item in AddAudioPhoto.ToList())
                                {
                                    AddAudioPhoto.Remove(item);
                                }
                                // The matching shared collections in ApiConstants are emptied too,
                                // and ISPostReply is set true for other code to read.
                                ApiConstants.AddVideoPhoto.Clear();
                                ApiConstants.AddPhotos.Clear();
                                ApiConstants.AddAudioPhoto.Clear();
                                ApiConstants.ISPostReply = true;

                                ai_loader.IsVisible = false;
                                ai_loader.IsEnabled = false;
                                ai_loader.IsRunning = false;
                                st_layer.IsVisible = false;
                                cnt_actBackgnd.IsVisible = false;

                                // Navigation happens only for a positive ThreadID with exactly one
                                // local match. Otherwise the page stays open with its state
                                // cleared.
                                if (ThreadID > 0)
                                {
                                    // The thread is looked up first in the threadslist table;
                                    // exactly one row opens it directly.
                                    List<threadslist> ThreadList = await ThreadinfoDBServices.GetThreadDetailsByID(ThreadID);
                                    if (ThreadList.Count == 1)
                                    {
                                        GotoView(ThreadList[0]);                                        
                                        return;
                                    }
                                    else
                                    {
                                        // If that lookup does not find exactly one row, the
                                        // patient thread table is tried, and one match is copied
                                        // field by field into a threadslist so GotoView gets the
                                        // type it takes.
                                        List<patientthreadslist> ThreadList_P = await ThreadinfoDBServices.GetThreadDetailsByID_P(ThreadID);
                                        if (ThreadList_P.Count == 1)
                                        {
                                            var Plist = ThreadList_P[0];
                                            threadslist Td_s = new threadslist();
                                            Td_s.UserId = Plist.UserId;
                                            Td_s.DoctorName = Plist.DoctorName;
                                            Td_s.ActiveStatus = Plist.ActiveStatus;
                                            Td_s.ActiveStatusName = Plist.ActiveStatusName;
                                            Td_s.ForwardStatus = Plist.ForwardStatus;
                                            Td_s.ForwardStatusType = Plist.ForwardStatusType;
                                            Td_s.CreatedDate = Plist.CreatedDate;
                                            Td_s.FirstName = Plist.FirstName;
                                            Td_s.IsDeleted = Plist.IsDeleted;
                                            Td_s.LargeImageFilePath = Plist.LargeImageFilePath;
                                            Td_s.Username = Plist.Username;
                                            Td_s.TitleName = Plist.TitleName;
                                            Td_s.Title = Plist.Title;
                                            // The patient row's LastUpdateDateTime becomes Time;
                                            // the other fields copy across under the same names.
                                            Td_s.Time = Plist.LastUpdateDateTime;
                                            Td_s.ThreadRestrict = Plist.ThreadRestrict;
                                            Td_s.ThreadPostId = Plist.ThreadPostId;
                                            Td_s.ThreadID = Plist.ThreadID;
                                            Td_s.TextMessage = Plist.TextMessage;
                                            Td_s.RefershDateTime = Plist.RefershDateTime;
                                            Td_s.PostRestrict = Plist.PostRestrict;
                                            Td_s.LastUpdated = Plist.LastUpdated;
                                            Td_s.LastThreadId = Plist.LastThreadId;
                                            Td_s.Linkid = Plist.Linkid;
                                            Td_s.LinkPostId = Plist.LinkPostId;
                                            Td_s.PostId = Plist.PostId;
                                            Td_s.PostLinkId = Plist.PostLinkId;
                                            Td_s.PostStatusType = Plist.PostStatusType;
                                            Td_s.PostTimeStamp = Plist.PostTimeStamp;
                                            Td_s.Owner = Plist.Owner;
                                            Td_s.AssignToDoctor = Plist.AssignToDoctor;
                                            Td_s.ThreadIsUpdated = Plist.ThreadIsUpdated;
                                            GotoView(Td_s);
                                            return;
                                        }
                                    }                                    
                                }
                            }
                            else
                            {
                                // On a server failure the typed text is cleared but the selected
                                // media remain, so the user can send again without re-attaching
                                // them.
                                imv_send.IsEnabled = true;
                                cent_entertext.Text = "";

                                JObjReplyPostThread = new JObject();

                                JArrTextList = new JArray();
                                JArrAudioList = new JArray();
                                JArrPhotoList = new JArray();
                                JArrVideoList = new JArray();

                                // Here the report and prescription arrays are emptied in place
                                // rather than replaced; the next PostDataValue call replaces them
                                // anyway.
                                JArrReportsList.Clear();
                                JArrPrescriptionList.Clear();

                                ai_loader.IsVisible = false;
                                ai_loader.IsEnabled = false;
                                ai_loader.IsRunning = false;
                                st_layer.IsVisible = false;
                                cnt_actBackgnd.IsVisible = false;
                                // The server's ErrorMessage is shown as it was returned.
                                await DisplayAlert(AppResources.error, CLResult.ErrorMessage.ToString(), AppResources.ok);

                                return;
                            }
                        }
                        else
                        {
                            // When offline, the typed text and selected media are kept and only
                            // the built request is discarded. The loader is hidden even though it
                            // was never shown on this path.
                            JArrTextList = new JArray();
                            JArrAudioList = new JArray();
                            JArrPhotoList = new JArray();
                            JArrVideoList = new JArray();
                            JArrReportsList.Clear();
                            JArrPrescriptionList.Clear();
                            JObjReplyPostThread = new JObject();

                            imv_send.IsEnabled = true;
                            ai_loader.IsVisible = false;
                            ai_loader.IsEnabled = false;
                            ai_loader.IsRunning = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                            await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                            return;
                        }
                    }
                    else
                    {
                        // The reply had no text or media by the check above: send is re-enabled,
                        // the arrays are reset and the empty-message alert is shown.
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
                        await DisplayAlert(AppResources.alert, AppResources.msgempaler, AppResources.ok);
                    }
                }
                else
                {
                    // PostDataValue returned false, either because nothing was added or because
                    // the last section that ran failed. The same empty-message alert is shown as
                    // for an empty reply.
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
                    await DisplayAlert(AppResources.alert, AppResources.msgempaler, AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                // Any exception in this method, including from the save request, the database
                // lookups or GotoView, ends up here. Send is re-enabled, the arrays are reset, the
                // loader is hidden and a failure alert is shown.
                ex.Message.ToString();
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
                await DisplayAlert(AppResources.failed, AppResources.msgsefaale, AppResources.ok);
            }
        }
    }
}
