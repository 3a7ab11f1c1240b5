/*
 * Stores server thread data in the local SQLite tables and reads it back per thread. Each insert
 * method turns the incoming web API items into table rows one by one and tries InsertAsync first,
 * falling back to UpdateAsync on the same row when the insert throws. InsertThreadDetailsDB builds
 * one row per post and folds in, by post id, the text, photo, video, audio, report and
 * prescription lists of the same ThreadDetailsModel. It also writes decoded Base64 thumbnails into
 * the given folder and keeps the returned local paths. The getters return the pending query task
 * filtered by ThreadID, so rows stored here can be reloaded later.
 */
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Utils;
using PCLStorage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;


namespace ZenbeNo.Services.DataBase.DBServices
{
    public partial class PatientsinfoDBServices
    {

        /// <summary>
        /// Flattens a ThreadDetailsModel into one patientthreaddetails row per entry of
        /// objReportNowPostList and upserts each row. The other posted lists are only searched by
        /// PostId, so their items do not add rows of their own.
        /// </summary>
        public static async Task<bool> InsertThreadDetailsDB(ThreadDetailsModel ObjThreadDetails, IFolder Folder)
        {
            // Only the last row decides the result, because every iteration overwrites this flag.
            // With three posts where the first two fail and the third succeeds, the method returns
            // true. An empty post list returns false.
            bool InsertStatus = false;
            try
            {

                patientthreaddetails objthread = new patientthreaddetails();
                // When the post list is empty, nothing is written and the method returns false.
                if (ObjThreadDetails.objReportNowPostList.Count > 0)
                {
                    for (int i = 0; i < ObjThreadDetails.objReportNowPostList.Count; i++)
                    {
                        // A fresh row per post, so counts and paths from the previous post cannot
                        // carry over into this one.
                        objthread = new patientthreaddetails();
                        objthread.ThreadID = ObjThreadDetails.objReportNowPostList.ToList()[i].ThreadID;
                        objthread.UserId = ObjThreadDetails.objReportNowPostList.ToList()[i].UserId;
                        objthread.PostId = ObjThreadDetails.objReportNowPostList.ToList()[i].PostId;
                        objthread.ParentID = ObjThreadDetails.objReportNowPostList.ToList()[i].ParentID;
                        objthread.Masked = ObjThreadDetails.objReportNowPostList.ToList()[i].Masked;
                        objthread.sequenceid = ObjThreadDetails.objReportNowPostList.ToList()[i].sequenceid.ToString();
                        objthread.Username = ObjThreadDetails.objReportNowPostList.ToList()[i].Username;
                        objthread.PhoneNumber = ObjThreadDetails.objReportNowPostList.ToList()[i].PhoneNumber;
                        objthread.ForwardStatus = ObjThreadDetails.objReportNowPostList.ToList()[i].ForwardStatus;
                        objthread.ThreadRestrict = ObjThreadDetails.objReportNowPostList.ToList()[i].ThreadRestrict;
                        objthread.PostRestrict = ObjThreadDetails.objReportNowPostList.ToList()[i].PostRestrict;
                        objthread.IsDeleted = ObjThreadDetails.objReportNowPostList.ToList()[i].IsDeleted;
                        objthread.LastPostID = ObjThreadDetails.objReportNowPostList.ToList()[i].LastPostID;
                        objthread.CreatedBy = ObjThreadDetails.objReportNowPostList.ToList()[i].CreatedBy;
                        objthread.UserImageFileName = ObjThreadDetails.objReportNowPostList.ToList()[i].UserImageFileName;
                        // The display fields below start out empty or false and are not filled by
                        // this method. Text is set later only if a matching text post exists.
                        objthread.LargeImageFilePath = "";
                        objthread.CreatedDate = ObjThreadDetails.objReportNowPostList.ToList()[i].CreatedDate;
                        objthread.Text = "";
                        objthread.PhotoStringCount = "";
                        objthread.AudioStringCount = "";
                        objthread.VideoStringCount = "";
                        objthread.ReportsStringCount = "";
                        objthread.PrescriptionsStringCount = "";
                        objthread.PhotoAudioVideoVisible = false;
                        objthread.RepPresVisible = false;
                        objthread.Time = "";
                        // A null RefreshDateTime is stored as an empty string rather than null.
                        // Any failure while reading it also falls back to the empty string, so the
                        // row is still inserted.
                        try
                        {
                            if (ObjThreadDetails.objReportNowPostList.ToList()[i].RefreshDateTime == null)
                            {
                                ObjThreadDetails.objReportNowPostList.ToList()[i].RefreshDateTime = "";
                                objthread.RefreshDateTime = "";
                            }
                            else
                            {
                                objthread.RefreshDateTime = ObjThreadDetails.objReportNowPostList.ToList()[i].RefreshDateTime.ToString();
                            }
                        }
                        catch (Exception Ex)
                        {
                            Ex.Message.ToString();
                            objthread.RefreshDateTime = "";
                        }
                        // The user thumbnail arrives as Base64, is decoded to bytes and saved
                        // under Folder. Only the returned path goes into the row. If decoding or
                        // saving throws, the error is swallowed and LocalFilePath is left unset,
                        // and the post is still stored.
                        try
                        {
                            if (ObjThreadDetails.objReportNowPostList.ToList()[i].UserThumbnailBytes != "" && ObjThreadDetails.objReportNowPostList.ToList()[i].UserThumbnailBytes.Length > 0)
                            {
                                string Stringlocalpath = await PCLImageFilePath.StoreThumbnailImagesWithPath(Folder, Convert.FromBase64String(ObjThreadDetails.objReportNowPostList.ToList()[i].UserThumbnailBytes));
                                objthread.LocalFilePath = Stringlocalpath.ToString();
                            }
                        }
                        catch (Exception Ex)
                        {
                            Ex.Message.ToString();
                        }
                        // The loop does not stop at the first match, so if several text posts
                        // share this PostId, the last one in objTextPostedList wins.
                        foreach (var text in ObjThreadDetails.objTextPostedList)
                        {
                            if (text.PostId == ObjThreadDetails.objReportNowPostList.ToList()[i].PostId)
                            {
                                objthread.Text = text.Text;
                            }
                        }
                        // Collects every photo posted under this post. For an empty list or no
                        // match, all photo fields are reset to zero or empty.
                        if (ObjThreadDetails.objPhotoPostedList.Count > 0)
                        {
                            var photolist = ObjThreadDetails.objPhotoPostedList.Where(x => x.PostID == ObjThreadDetails.objReportNowPostList[i].PostId).ToList();
                            if (photolist.Count > 0)
                            {
                                // PhotoCount is the number of matches and PhotoPostId ends as the
                                // id of the last match. For example, photos with ids 11, 12 and 13
                                // give PhotoCount 3 and PhotoPostId 13, with the thumbnail path
                                // taken from photo 11.
                                for (int k = 0; k < photolist.Count; k++)
                                {
                                    objthread.PhotoCount = photolist.Count;
                                    objthread.PhotoPostId = photolist[k].PhotoPostID;
                                    // Only the first matching photo's thumbnail is stored. If that
                                    // thumbnail is empty, PhotoLocalFilePath and PhotoPosition are
                                    // not assigned here. A decode or storage error at this point
                                    // is not caught locally, so it reaches the outer catch and
                                    // stops the remaining posts.
                                    if (k == 0 && !string.IsNullOrEmpty(photolist[0].PhotoThumbnailBytes))
                                    {
                                        objthread.PhotoPosition = 0;
                                        string Stringlocalpath = await PCLImageFilePath.StoreThumbnailImagesWithPath(Folder, Convert.FromBase64String(photolist[0].PhotoThumbnailBytes));
                                        objthread.PhotoLocalFilePath = Stringlocalpath.ToString();
                                    }
                                }
                            }
                            else
                            {
                                objthread.PhotoLocalFilePath = "";
                                objthread.PhotoCount = 0;
                                objthread.PhotoPostId = 0;
                                objthread.PhotoPosition = 0;
                            }
                        }
                        else
                        {
                            objthread.PhotoLocalFilePath = "";
                            objthread.PhotoCount = 0;
                            objthread.PhotoPostId = 0;
                            objthread.PhotoPosition = 0;
                        }
                        // Uses the same scheme as the photos: the count of matching videos, the id
                        // of the last match, and a thumbnail saved only from the first match.
                        if (ObjThreadDetails.objVideoPostedList.Count > 0)
                        {
                            var videolist = ObjThreadDetails.objVideoPostedList.Where(x => x.PostID == ObjThreadDetails.objReportNowPostList[i].PostId).ToList();
                            if (videolist.Count > 0)
                            {
                                for (int k = 0; k < videolist.Count; k++)
                                {
                                    objthread.VideoCount = videolist.Count;
                                    objthread.VideoPostId = videolist[k].VideoPostID;
                                    // Like the photo thumbnail, a decode or storage failure here
                                    // is not handled inside the loop and ends the whole method
                                    // with false.
                                    if (k == 0 && !string.IsNullOrEmpty(videolist[0].VideoThumbnailBytes))
                                    {
                                        objthread.VideoPosition = 0;
                                        string Stringlocalpath = await PCLImageFilePath.StoreThumbnailImagesWithPath(Folder, Convert.FromBase64String(videolist[0].VideoThumbnailBytes));
                                        objthread.VideoLocalFilePath = Stringlocalpath.ToString();
                                    }
                                }
                            }
                            else
                            {
                                objthread.VideoLocalFilePath = "";
                                objthread.VideoCount = 0;
                                objthread.VideoPostId = 0;
                                objthread.VideoPosition = 0;
                            }
                        }
                        else
                        {
                            objthread.VideoLocalFilePath = "";
                            objthread.VideoCount = 0;
                            objthread.VideoPostId = 0;
                            objthread.VideoPosition = 0;
                        }
                        // Audio matches set only the count and the last AudioPostId. Audio has no
                        // thumbnail step, so AudioLocalFilePath is always an empty string for
                        // these rows.
                        if (ObjThreadDetails.objAudioPostedList.Count > 0)
                        {
                            var audiolist = ObjThreadDetails.objAudioPostedList.Where(x => x.PostID == ObjThreadDetails.objReportNowPostList[i].PostId).ToList();
                            if (audiolist.Count > 0)
                            {
                                for (int j = 0; j < audiolist.Count; j++)
                                {
                                    objthread.AudioCount = audiolist.Count;
                                    objthread.AudioPostId = audiolist[j].AudioPostID;
                                    if (j == 0)
                                    {
                                        objthread.AudioPosition = 0;
                                        objthread.AudioLocalFilePath = "";
                                    }
                                }
                            }
                            else
                            {
                                objthread.AudioCount = 0;
                                objthread.AudioPostId = 0;
                                objthread.AudioPosition = 0;
                                objthread.AudioLocalFilePath = "";
                            }
                        }
                        else
                        {
                            objthread.AudioCount = 0;
                            objthread.AudioPostId = 0;
                            objthread.AudioPosition = 0;
                            objthread.AudioLocalFilePath = "";
                        }
                        // Reports are matched on PostID. ReportsCount counts the matches and
                        // TodayReportsID keeps the TodayReportsAndPrescID of the last match.
                        if (ObjThreadDetails.ObjMyReportList.Count > 0)
                        {
                            var myRepList = ObjThreadDetails.ObjMyReportList.Where(x => x.PostID == ObjThreadDetails.objReportNowPostList[i].PostId).ToList();
                            if (myRepList.Count > 0)
                            {
                                for (int j = 0; j < myRepList.Count; j++)
                                {
                                    objthread.ReportsCount = myRepList.Count;
                                    objthread.TodayReportsID = myRepList[j].TodayReportsAndPrescID;
                                }
                            }
                            else
                            {
                                objthread.ReportsCount = 0;
                                objthread.TodayReportsID = 0;
                            }
                        }
                        else
                        {
                            objthread.ReportsCount = 0;
                            objthread.TodayReportsID = 0;
                        }
                        // Prescriptions are matched on the PostId property, not PostID as in the
                        // other lists. The count and the last TodayReportsAndPrescID are kept the
                        // same way.
                        if (ObjThreadDetails.ObjMyPrescriptionsList.Count > 0)
                        {
                            var myPreList = ObjThreadDetails.ObjMyPrescriptionsList.Where(x => x.PostId == ObjThreadDetails.objReportNowPostList[i].PostId).ToList();
                            if (myPreList.Count > 0)
                            {
                                for (int j = 0; j < myPreList.Count; j++)
                                {
                                    objthread.PresciptionCount = myPreList.Count;
                                    objthread.TodayPrescriptionsID = myPreList[j].TodayReportsAndPrescID;
                                }
                            }
                            else
                            {
                                objthread.PresciptionCount = 0;
                                objthread.TodayPrescriptionsID = 0;
                            }
                        }
                        else
                        {
                            objthread.PresciptionCount = 0;
                            objthread.TodayPrescriptionsID = 0;
                        }
                        // Tries a plain insert first. If it throws, for example because a row with
                        // the same key already exists, the same row is written with UpdateAsync,
                        // which turns the call into an upsert. If both fail, this row counts as
                        // failed, but the loop continues with the next post.
                        try
                        {
                            await App.Database.DBConnection().InsertAsync(objthread);
                            
                            InsertStatus = true;
                        }
                        catch (Exception Ex)
                        {
                            try
                            {
                                await App.Database.DBConnection().UpdateAsync(objthread);
                                InsertStatus = true;
                            }
                            catch (Exception Ex1)
                            {
                                Ex1.Message.ToString();
                                InsertStatus = false;
                            }
                            Ex.Message.ToString();
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // Failures outside the per-row handlers, such as a null input list or a thumbnail
                // error in the photo or video step, end up here. Rows already written stay in the
                // table, and the method reports false.
                Ex.Message.ToString();
                InsertStatus = false;
            }
            // Reflects only the last row that reached the insert step, or false after any early
            // exit.
            return InsertStatus;
        }

        /// <summary>
        /// Returns the query task for all rows of one thread without awaiting it. If building the
        /// query throws synchronously, null is returned, so callers must check for null before
        /// awaiting. Errors raised while the query runs surface only when the task is awaited.
        /// </summary>
        public static Task<List<patientthreaddetails>> GetThreadPostDetails(int id)
        {
            Task<List<patientthreaddetails>> getposts = null;
            try
            {
                
                getposts = App.Database.DBConnection().Table<patientthreaddetails>().Where(x => x.ThreadID == id).ToListAsync();
            }
            catch (Exception Ex)
            {
                Ex.Message.ToString();
            }
            return getposts;
        }
        //Store Audio Detials
        public static async Task<bool> InsertThreadAudioDetailsDB(IList<ObjAudioPostedList> ObjThreadDetails, IFolder Folder)
        {
            // Copies each ObjAudioPostedList item into a patientthreadaudiopostlist row, including
            // the Base64 and ByteStream payloads, and upserts it. Folder is not touched. As in the
            // other insert methods, the returned flag reflects only the last row.
            bool InsertStatus = false;
            try
            {

                patientthreadaudiopostlist objthread = new patientthreadaudiopostlist();
                // An empty list writes nothing and returns false.
                if (ObjThreadDetails.Count > 0)
                {
                    for (int i = 0; i < ObjThreadDetails.Count; i++)
                    {
                        objthread = new patientthreadaudiopostlist();
                        objthread.AudioPostID = ObjThreadDetails[i].AudioPostID;
                        objthread.ThreadID = ObjThreadDetails[i].ThreadID;
                        objthread.PostID = ObjThreadDetails[i].PostID;
                        objthread.AudioURL = ObjThreadDetails[i].AudioURL;
                        objthread.AudioThumbnailURL = ObjThreadDetails[i].AudioThumbnailURL;
                        objthread.AudioFileName = ObjThreadDetails[i].AudioFileName;
                        objthread.CreatedDate = ObjThreadDetails[i].CreatedDate;
                        objthread.ContentLength = ObjThreadDetails[i].ContentLength;
                        objthread.FileName = ObjThreadDetails[i].FileName;
                        objthread.ContentType = ObjThreadDetails[i].ContentType;
                        objthread.Base64 = ObjThreadDetails[i].Base64;
                        objthread.ByteStream = ObjThreadDetails[i].ByteStream;
                        objthread.CreatedBy = ObjThreadDetails[i].CreatedBy;
                        // The large image path starts empty for every audio row.
                        objthread.LargeImageFilePath = "";

                        try
                        {
                            // A null RefreshDateTime is stored as an empty string, and any failure
                            // reading it falls back to an empty string as well.
                            if (ObjThreadDetails[i].RefreshDateTime == null)
                            {
                                ObjThreadDetails[i].RefreshDateTime = "";
                                objthread.RefreshDateTime = "";
                            }
                            else
                            {
                                objthread.RefreshDateTime = ObjThreadDetails[i].RefreshDateTime.ToString();
                            }
                        }
                        catch(Exception Ex)
                        {
                            Ex.Message.ToString();
                            objthread.RefreshDateTime = "";
                        }
                        // Insert first, then update the same row when the insert throws. A failed
                        // row does not stop the loop.
                        try
                        {
                            await App.Database.DBConnection().InsertAsync(objthread);
                            
                            InsertStatus = true;
                        }
                        catch (Exception Ex)
                        {
                            try
                            {
                                await App.Database.DBConnection().UpdateAsync(objthread);
                                InsertStatus = true;
                            }
                            catch (Exception Ex1)
                            {
                                Ex1.Message.ToString();
                                InsertStatus = false;
                            }
                            Ex.Message.ToString();
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // Reached for failures outside the per-row handlers, such as a null list. Rows
                // written before the failure remain stored.
                Ex.Message.ToString();
                InsertStatus = false;
            }
            return InsertStatus;
        }

        /// <summary>
        /// Loads the audio rows of one thread. The query task is returned unawaited, and it is null
        /// if building the query throws.
        /// </summary>
        public static Task<List<patientthreadaudiopostlist>> GetThreadAudioDetails(int id)
        {
            Task<List<patientthreadaudiopostlist>> getposts = null;
            try
            {
                
                getposts = App.Database.DBConnection().Table<patientthreadaudiopostlist>().Where(x => x.ThreadID == id).ToListAsync();
            }
            catch (Exception Ex)
            {
                Ex.Message.ToString();
            }
            return getposts;
        }

        /// <summary>
        /// Upserts the text posts one row each. RefreshDateTime is copied as given, with no null
        /// check, unlike in the detail and audio methods.
        /// </summary>
        public static async Task<bool> InsertThreadTexttoDb(IList<ObjTextPostedList> objtext)
        {
            bool InsertStatus = false;
            try
            {
                patientthreadtextpostlist objthread = new patientthreadtextpostlist();
                // An empty list returns false without touching the database.
                if (objtext.Count > 0)
                {
                    for (int i = 0; i < objtext.Count; i++)
                    {
                        objthread = new patientthreadtextpostlist();
                        objthread.TextPostedId = objtext[i].TextPostedId;
                        objthread.ThreadID = objtext[i].ThreadID;
                        objthread.PostId = objtext[i].PostId;
                        objthread.Text = objtext[i].Text;
                        objthread.CreatedDate = objtext[i].CreatedDate;
                        objthread.CreatedBy = objtext[i].CreatedBy;
                        objthread.RefreshDateTime = objtext[i].RefreshDateTime;
                        try
                        {
                            // Insert first, then fall back to UpdateAsync on the same row when the
                            // insert throws. Only the last row's outcome ends up in InsertStatus.
                            await App.Database.DBConnection().InsertAsync(objthread);
                            InsertStatus = true;
                        }
                        catch (Exception Ex)
                        {
                            try
                            {
                                await App.Database.DBConnection().UpdateAsync(objthread);
                                InsertStatus = true;
                            }
                            catch (Exception Ex1)
                            {
                                Ex1.Message.ToString();
                                InsertStatus = false;
                            }
                            Ex.Message.ToString();
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // This catch leaves InsertStatus as it was. If a failure happens after an earlier
                // row succeeded, the method still returns true.
                Ex.Message.ToString();
            }
            return InsertStatus;
        }
        /// <summary>
        /// Loads the stored text rows of one thread. The task is returned unawaited, and it is null
        /// if building the query throws.
        /// </summary>
        public static Task<List<patientthreadtextpostlist>> GetThreadTextDetails(int id)
        {
            Task<List<patientthreadtextpostlist>> getposts = null;
            try
            {
                
                getposts = App.Database.DBConnection().Table<patientthreadtextpostlist>().Where(x => x.ThreadID == id).ToListAsync();
            }
            catch (Exception Ex)
            {
                Ex.Message.ToString();
            }
            return getposts;
        }

        /// <summary>
        /// Upserts one patientthreadvideopostlist row per video and saves each video's own
        /// thumbnail under Folder. This differs from the thread detail rows, which keep only the
        /// first thumbnail per post.
        /// </summary>
        public static async Task<bool> InsertThreadVideoDB(IList<ObjVideoPostedList> videopostlist, IFolder Folder)
        {
            bool InsertStatus = false;
            // There is no surrounding try, so a null list or an error outside the inner handlers
            // propagates to the caller instead of returning false.
            if (videopostlist.Count > 0)
            {
                for (int i = 0; i < videopostlist.Count; i++)
                {
                    patientthreadvideopostlist objvideo = new patientthreadvideopostlist();
                    objvideo.VideoPostID = videopostlist[i].VideoPostID;
                    objvideo.PostID = videopostlist[i].PostID;
                    objvideo.ThreadID = videopostlist[i].ThreadID;
                    objvideo.VideoURL = videopostlist[i].VideoURL;
                    objvideo.VideoThumbnailURL = videopostlist[i].VideoThumbnailURL;
                    objvideo.LargeImageFilePath = "";
                    // The position is the index within the whole incoming list, not within one
                    // post. For example, the third video in the list gets 2, even if it is the
                    // first video of its post.
                    objvideo.VideoPosition = i;
                    objvideo.CreatedDate = videopostlist[i].CreatedDate;
                    objvideo.RefreshDateTime = videopostlist[i].RefreshDateTime;
                    objvideo.ContentLength = videopostlist[i].ContentLength;
                    objvideo.CreatedBy = videopostlist[i].CreatedBy;

                    try
                    {

                        // Only a non-null, non-empty Base64 string is decoded and saved.
                        // Otherwise, or when decoding or saving throws, LocalFilePath is an empty
                        // string, so the row is still stored.
                        if (null != videopostlist[i].VideoThumbnailBytes && videopostlist[i].VideoThumbnailBytes != "")
                        {
                            string largeimagelocalpath = await PCLImageFilePath.StoreThumbnailImagesWithPath(Folder, Convert.FromBase64String(videopostlist[i].VideoThumbnailBytes));
                            objvideo.LocalFilePath = largeimagelocalpath;

                        }
                        else
                        {
                            objvideo.LocalFilePath = "";
                        }
                    }
                    catch (Exception Ex)
                    {
                        Ex.ToString();
                        objvideo.LocalFilePath = "";
                    }

                    // Insert first, then fall back to UpdateAsync on the same row when the insert
                    // throws. A failure on one video does not stop the rest of the list.
                    try
                    {
                        await App.Database.DBConnection().InsertAsync(objvideo);
                        InsertStatus = true;
                    }
                    catch (Exception Ex)
                    {
                        try
                        {
                            await App.Database.DBConnection().UpdateAsync(objvideo);
                            InsertStatus = true;
                        }
                        catch (Exception Ex1)
                        {
                            Ex1.Message.ToString();
                            InsertStatus = false;
                        }
                        Ex.Message.ToString();
                    }
                }
            }
            // Only the outcome of the last video decides the result. An empty list returns false.
            return InsertStatus;
        }
        /// <summary>
        /// Loads the video rows of one thread. The query task is returned unawaited, and it is null
        /// if building the query throws.
        /// </summary>
        public static Task<List<patientthreadvideopostlist>> GetThreadVideoDetails(int id)
        {
            Task<List<patientthreadvideopostlist>> getposts = null;
            try
            {
                
                getposts = App.Database.DBConnection().Table<patientthreadvideopostlist>().Where(x => x.ThreadID == id).ToListAsync();
            }
            catch (Exception Ex)
            {
                Ex.Message.ToString();
            }
            return getposts;
        }
    }
}
