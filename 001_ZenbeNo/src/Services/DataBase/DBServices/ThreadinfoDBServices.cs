/*
 * Copies thread, post and media records from web API models into local database tables, and reads
 * them back by thread, post or record ID. Each insert method maps incoming items field by field
 * onto a new table row. Where a base64 thumbnail is present, it is decoded and saved as an image
 * file under the given folder through PCLImageFilePath, and the row keeps only the returned path.
 * Most writes go through the shared App.Database.DBConnection(): the row is inserted first, and if
 * the insert throws, the same object is written again with an update. Insert methods report
 * success as a Boolean. Read methods return the connection's query task without awaiting it.
 */
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Utils;
using PCLStorage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZenbeNo.Services.DataBase.DBServices
{
    /// <summary>
    /// Holds only static methods and no fields, so all state lives in the database and in the image
    /// folder passed to the insert methods.
    /// </summary>
    public class ThreadinfoDBServices
    {
        /// <summary>
        /// Stores each incoming thread summary as a threadslist row. An empty list returns false
        /// without touching the database. Otherwise the result is the outcome of the last row
        /// alone: if the first row fails both insert and update but the second inserts, the method
        /// returns true. A null list throws at Count inside the outer try and also yields false.
        /// </summary>
        public static async Task<Boolean> InsertThreadDetailstoDB(IList<ObjReportNowThreadDetailsList> ObjThreadDetails,IFolder Folder)
        {
            Boolean InsertStatus = false;
            try
            {
                var objthread = new threadslist();
                if (ObjThreadDetails.Count > 0)
                {
                    for (var i = 0; i < ObjThreadDetails.Count; i++)
                    {
                        // A fresh row for each item stops values from the previous item, such as
                        // its stored thumbnail path, from carrying over into this one.
                        objthread = new threadslist();
                        objthread.ThreadID = ObjThreadDetails[i].ThreadID;
                        objthread.UserId = ObjThreadDetails[i].UserId;
                        objthread.Title = ObjThreadDetails[i].Title;
                        objthread.RoleID = ObjThreadDetails[i].RoleID;
                        objthread.Masked = ObjThreadDetails[i].Masked;
                        objthread.RefershDateTime = ObjThreadDetails[i].RefershDateTime;
                        objthread.Username = ObjThreadDetails[i].Username;
                        objthread.PhotoPath = ObjThreadDetails[i].PhotoPath;
                        objthread.FirstName = ObjThreadDetails[i].FirstName;
                        objthread.CreatedDate = ObjThreadDetails[i].CreatedDate;
                        objthread.LastUpdated = ObjThreadDetails[i].LastUpdated;
                        objthread.ContentType = ObjThreadDetails[i].ContentType;
                        objthread.LastThreadId = ObjThreadDetails[i].LastThreadId;
                        objthread.TextMessage = ObjThreadDetails[i].TextMessage;
                        objthread.PostTimeStamp = ObjThreadDetails[i].PostTimeStamp;
                        objthread.Linkid = ObjThreadDetails[i].Linkid;
                        objthread.Owner = ObjThreadDetails[i].Owner;
                        objthread.LinkPostId = ObjThreadDetails[i].LinkPostId;
                        objthread.ForwardStatus = ObjThreadDetails[i].ForwardStatus;
                        objthread.CreatedBy = ObjThreadDetails[i].CreatedBy;
                        objthread.ThreadPostId = ObjThreadDetails[i].ThreadPostId;
                        objthread.ParentID = ObjThreadDetails[i].ParentID;
                        objthread.PostRestrict = ObjThreadDetails[i].PostRestrict;
                        objthread.ThreadRestrict = ObjThreadDetails[i].ThreadRestrict;
                        objthread.PostId = ObjThreadDetails[i].PostId;
                        objthread.PostLinkId = ObjThreadDetails[i].PostLinkId;
                        objthread.IsDeleted = ObjThreadDetails[i].IsDeleted;
                        // Readstatus is forced to 1 on every write. This includes the update path,
                        // so an existing thread's stored Readstatus is replaced each time the
                        // thread is synced again.
                        objthread.Readstatus = 1;
                        objthread.ThreadIsUpdated = ObjThreadDetails[i].ThreadIsUpdated;
                        try
                        {
                            // A null PostStatusType becomes an empty string on both the row and
                            // the caller's item. The incoming list is therefore changed as a side
                            // effect of storing it.
                            if (ObjThreadDetails[i].PostStatusType == null)
                            {
                                ObjThreadDetails[i].PostStatusType = "";
                                objthread.PostStatusType = "";
                            }
                            else
                            {
                                objthread.PostStatusType = ObjThreadDetails[i].PostStatusType.ToString();
                            }
                        }
                        catch (Exception Ex)
                        {
                            Ex.Message.ToString();
                            objthread.PostStatusType = "";
                        }
                        try
                        {
                            // ForwardStatusType gets the same null-to-empty treatment, again
                            // writing the empty string back into the caller's item.
                            if (ObjThreadDetails[i].ForwardStatusType == null)
                            {
                                ObjThreadDetails[i].ForwardStatusType = "";
                                objthread.ForwardStatusType = "";
                            }
                            else
                            {
                                objthread.ForwardStatusType = ObjThreadDetails[i].ForwardStatusType.ToString();
                            }
                        }
                        catch (Exception Ex)
                        {
                            Ex.Message.ToString();
                            objthread.ForwardStatusType = "";
                        }
                        try
                        {
                            // CountryCode is normalized in the same way, so the stored row never
                            // holds null for these three string fields.
                            if (ObjThreadDetails[i].CountryCode == null)
                            {
                                ObjThreadDetails[i].CountryCode = "";
                                objthread.CountryCode = "";
                            }
                            else
                            {
                                objthread.CountryCode = ObjThreadDetails[i].CountryCode.ToString();
                            }
                        }
                        catch (Exception Ex)
                        {
                            Ex.Message.ToString();
                            objthread.CountryCode = "";
                        }
                        objthread.ContentTypeId = ObjThreadDetails[i].ContentTypeId;
                        objthread.ContentTypeName = ObjThreadDetails[i].ContentTypeName;
                        objthread.ImageFileName = ObjThreadDetails[i].ImageFileName;
                        objthread.CountryID = ObjThreadDetails[i].CountryID;
                        objthread.ActiveStatusName = ObjThreadDetails[i].ActiveStatusName;
                        objthread.ActiveStatus = ObjThreadDetails[i].ActiveStatus;
                        objthread.AssignToDoctor = ObjThreadDetails[i].AssignToDoctor;
                        objthread.DoctorName = ObjThreadDetails[i].DoctorName;
                        // These fields are reset on every sync: both large-image paths become
                        // empty and IsCloseVisible becomes false, even when the thread already
                        // exists and the update path runs.
                        objthread.LargeImageFilePath = "";
                        objthread.ContentLargeImageFilePath = "";
                        objthread.IsCloseVisible = false;
                        try
                        {
                            // Only a non-empty string is decoded. Convert.FromBase64String throws
                            // FormatException on malformed input, and the catch below turns that
                            // into an empty ContentLocalFilePath so the row is still written.
                            if (ObjThreadDetails[i].ContentImageBytes != "" && ObjThreadDetails[i].ContentImageBytes != null && ObjThreadDetails[i].ContentImageBytes.Length > 0)
                            {
                                // The decoded bytes go to StoreThumbnailImagesWithPath in Folder.
                                // Only the returned path is stored on the row, never the image
                                // bytes.
                                var FilePath = await PCLImageFilePath.StoreThumbnailImagesWithPath(Folder,Convert.FromBase64String(ObjThreadDetails[i].ContentImageBytes));
                                objthread.ContentLocalFilePath = FilePath.ToString();
                            }
                            else
                            {
                                objthread.ContentLocalFilePath = "";
                            }
                        }
                        catch (Exception Ex)
                        {
                            Ex.Message.ToString();
                            objthread.ContentLocalFilePath = "";
                        }
                        try
                        {
                            // Wait() blocks until the insert completes and wraps any failure in an
                            // AggregateException, which catch (Exception) still handles. Any
                            // insert failure, whatever its cause, leads to the update attempt.
                            App.Database.DBConnection().InsertAsync(objthread).Wait();
                            InsertStatus = true;
                        }
                        catch (Exception Ex)
                        {
                            try
                            {
                                // Falls back to updating the same object. InsertStatus ends false
                                // for this row only when both the insert and the update throw.
                                App.Database.DBConnection().UpdateAsync(objthread).Wait();
                                InsertStatus = true;
                            }
                            catch (Exception EX)
                            {
                                EX.Message.ToString();
                                InsertStatus = false;
                            }
                            Ex.Message.ToString();
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // Reached for failures outside the per-row handlers, such as a null list or a null
                // item. The loop stops there, and rows already written stay in the database.
                Ex.Message.ToString();
                InsertStatus = false;
            }
            return InsertStatus;
        }
        /// <summary>
        /// Records deletion state and title for threads. An inserted row carries only IsDeleted,
        /// Title and ThreadID. When the insert throws, MergeWithStoredThread supplies the stored
        /// row with just those two fields changed, so its other columns are kept rather than reset
        /// to defaults. Unlike InsertThreadDetailstoDB, the outer catch leaves InsertStatus as it
        /// was, so a failure after earlier rows succeeded can still return true.
        /// </summary>
        public static async Task<Boolean> InsertDeleteThreadstoDb(IList<ObjReportNowThreadDelete> ObjThreadDetails)
        {
            Boolean InsertStatus = false;
            try
            {
                var ObjThread = new threadslist();
                if (ObjThreadDetails.Count > 0)
                {
                    for (var i = 0; i < ObjThreadDetails.Count; i++)
                    {
                        ObjThread = new threadslist();
                        ObjThread.IsDeleted = ObjThreadDetails[i].IsDeleted;
                        ObjThread.Title = ObjThreadDetails[i].Title;
                        ObjThread.ThreadID = ObjThreadDetails[i].ThreadID;

                        try
                        {
                            // Awaited rather than blocked on, so a failure reaches the catch as
                            // the original exception rather than an AggregateException.
                            await App.Database.DBConnection().InsertAsync(ObjThread);
                            InsertStatus = true;
                        }
                        catch (Exception ee)
                        {
                            try
                            {
                                // The inner await loads the stored row first. When a match exists,
                                // that stored row, not the bare ObjThread, is what gets updated.
                                await App.Database.DBConnection().UpdateAsync(await MergeWithStoredThread(ObjThread));
                                InsertStatus = true;
                            }
                            catch (Exception eee)
                            {
                                eee.Message.ToString();
                                InsertStatus = false;
                            }
                            ee.Message.ToString();
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return InsertStatus;
        }
        /// <summary>
        /// Looks up rows with the same ThreadID, copies IsDeleted and Title onto the first one, and
        /// returns it for the update. With no match, it returns the incoming bare row, so the
        /// update carries default values in every other column. If several rows share the ThreadID,
        /// only the first is changed. If GetThreadDetailsByID returns null instead of a task, the
        /// await throws and the calling method's catch treats the row as failed.
        /// </summary>
        private static async Task<threadslist> MergeWithStoredThread(threadslist ObjThread)
        {
            var stored = await GetThreadDetailsByID(ObjThread.ThreadID);
            if (stored == null || stored.Count == 0)
                return ObjThread;
            stored[0].IsDeleted = ObjThread.IsDeleted;
            stored[0].Title = ObjThread.Title;
            return stored[0];
        }
        /// <summary>
        /// Uses the same mapping as InsertDeleteThreadstoDb but skips the insert: each item only
        /// updates, merged onto the stored row when one exists. The returned flag reflects the last
        /// item's update. An empty list returns false.
        /// </summary>
        public static async Task<Boolean> UpdateDeleteThreadstoDb(IList<ObjReportNowThreadDelete> ObjThreadDetails)
        {
            Boolean InsertStatus = false;
            try
            {
                var ObjThread = new threadslist();
                if (ObjThreadDetails.Count > 0)
                {
                    for (var i = 0; i < ObjThreadDetails.Count; i++)
                    {

                        ObjThread = new threadslist();
                        ObjThread.IsDeleted = ObjThreadDetails[i].IsDeleted;
                        ObjThread.Title = ObjThreadDetails[i].Title;
                        ObjThread.ThreadID = ObjThreadDetails[i].ThreadID;

                        try
                        {
                            // A thread with no stored row still reaches UpdateAsync with the bare
                            // three-field object from MergeWithStoredThread.
                            await App.Database.DBConnection().UpdateAsync(await MergeWithStoredThread(ObjThread));
                            InsertStatus = true;
                        }
                        catch (Exception exo)
                        {
                            exo.Message.ToString();
                            InsertStatus = false;
                        }

                    }
                }
            }
            catch (Exception Ex)
            {
                Ex.Message.ToString();
            }
            return InsertStatus;
        }
        /// <summary>
        /// Stores LastThreadId values as text rows in threadnumberlist, converting each value with
        /// ToString; no other column is set. Return behaviour matches InsertDeleteThreadstoDb:
        /// false for an empty list, otherwise the last row's outcome, unchanged by the outer catch.
        /// </summary>
        public static async Task<Boolean> InsertLastThreadstoDb(IList<ObjLastThreadNumberList> ObjThreadDetails)
        {
            Boolean InsertStatus = false;
            try
            {
                var ObjThread = new threadnumberlist();
                if (ObjThreadDetails.Count > 0)
                {
                    for (var i = 0; i < ObjThreadDetails.Count; i++)
                    {
                        ObjThread = new threadnumberlist();
                        ObjThread.LastThreadId = ObjThreadDetails[i].LastThreadId.ToString();
                        try
                        {
                            // Uses the blocking insert-then-update pattern. Both writes use the
                            // same one-column object.
                            App.Database.DBConnection().InsertAsync(ObjThread).Wait();
                            InsertStatus = true;
                        }
                        catch (Exception ee)
                        {
                            try
                            {
                                App.Database.DBConnection().UpdateAsync(ObjThread).Wait();
                                InsertStatus = true;
                            }
                            catch (Exception eee)
                            {
                                eee.Message.ToString();
                                InsertStatus = false;
                            }
                            ee.Message.ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return InsertStatus;
        }
        /// <summary>
        /// Selects threads whose ActiveStatus is 2, 3 or 4. Together with GetThreadActiveDetails,
        /// which takes 1, this covers the values 1 to 4. Rows with any other value, 0 included, are
        /// returned by neither method.
        /// </summary>
        public static Task<List<threadslist>> GetThreadInActiveDetails()
        {
            Task<List<threadslist>> objthread = null;
            try
            {
                // The task is returned without being awaited, so errors during query execution
                // surface when the caller awaits it. Only a failure while building the query is
                // caught here, and in that case the method returns null instead of a task.
                objthread = App.Database.DBConnection().Table<threadslist>().Where(x => x.ActiveStatus == 2 || x.ActiveStatus == 3 || x.ActiveStatus == 4).ToListAsync();
            }
            catch (Exception Ex)
            {
                Ex.Message.ToString();

            }
            return objthread;
        }
        /// <summary>
        /// Selects threads whose ActiveStatus is exactly 1. Like every read method here, it returns
        /// null rather than a task if the query cannot be built.
        /// </summary>
        public static Task<List<threadslist>> GetThreadActiveDetails()
        {
            Task<List<threadslist>> objthread = null;
            try
            {
                objthread = App.Database.DBConnection().Table<threadslist>().Where(x => x.ActiveStatus == 1).ToListAsync();
            }
            catch (Exception Ex)
            {
                Ex.Message.ToString();

            }
            return objthread;
        }
        /// <summary>
        /// Returns a list because nothing here stops several rows from sharing a ThreadID.
        /// MergeWithStoredThread relies on this method and uses only the first row.
        /// </summary>
        public static Task<List<threadslist>> GetThreadDetailsByID(int threadid)
        {
            Task<List<threadslist>> objthread = null;
            try
            {
                objthread = App.Database.DBConnection().Table<threadslist>().Where(x => x.ThreadID == threadid).ToListAsync();
            }
            catch (Exception Ex)
            {
                Ex.Message.ToString();

            }
            return objthread;
        }
        /// <summary>
        /// Reads patientthreadslist rather than threadslist. No method in this class writes
        /// patientthreadslist, including InsertThreadDetailstoDB_Ph, which writes threadslist.
        /// </summary>
        public static Task<List<patientthreadslist>> GetThreadDetailsByID_P(int threadid)
        {
            Task<List<patientthreadslist>> objthread = null;
            try
            {
                objthread = App.Database.DBConnection().Table<patientthreadslist>().Where(x => x.ThreadID == threadid).ToListAsync();
            }
            catch (Exception Ex)
            {
                Ex.Message.ToString();

            }
            return objthread;
        }
        /// <summary>
        /// Returns threadslist rows matched on ThreadID, using the same unawaited-task pattern as
        /// the other read methods.
        /// </summary>
        public static Task<List<threadslist>> GetThreadDetailsByTitle(String title, int threadid)
        {
            Task<List<threadslist>> objthread = null;
            try
            {
                objthread = App.Database.DBConnection().Table<threadslist>().Where(x => x.ThreadID == threadid).ToListAsync();
            }
            catch (Exception Ex)
            {
                Ex.Message.ToString();

            }
            return objthread;
        }

        //Thread Post details store in DB
        public static async Task<Boolean> InsertThreadDetailsDB(ThreadDetailsModel ObjThreadDetails,IFolder Folder)
        {
            // Builds one threaddetails row per post in objReportNowPostList. Each post's text,
            // photos, videos, audio, reports and prescriptions are joined in from the sibling
            // lists of the same model by PostId. All six lists must be non-null: a null one throws
            // inside the outer try, the method returns false, and rows already written stay in
            // place. Counts come from the model passed in, not from the media tables written by
            // the other insert methods.
            Boolean InsertStatus = false;
            try
            {
                if (ObjThreadDetails.objReportNowPostList.Count > 0)
                {
                    for (var i = 0; i < ObjThreadDetails.objReportNowPostList.Count; i++)
                    {
                        var threaddetails = new threaddetails();
                        threaddetails.ThreadID = ObjThreadDetails.objReportNowPostList.ToList()[i].ThreadID;
                        threaddetails.UserId = ObjThreadDetails.objReportNowPostList.ToList()[i].UserId;
                        threaddetails.PostId = ObjThreadDetails.objReportNowPostList.ToList()[i].PostId;
                        threaddetails.ParentID = ObjThreadDetails.objReportNowPostList.ToList()[i].ParentID;
                        threaddetails.Masked = ObjThreadDetails.objReportNowPostList.ToList()[i].Masked;
                        // sequenceid is stored as text through ToString, so its numeric order is
                        // not kept by the column type.
                        threaddetails.sequenceid = ObjThreadDetails.objReportNowPostList.ToList()[i].sequenceid.ToString();
                        threaddetails.Username = ObjThreadDetails.objReportNowPostList.ToList()[i].Username;
                        threaddetails.PhoneNumber = ObjThreadDetails.objReportNowPostList.ToList()[i].PhoneNumber;
                        threaddetails.ForwardStatus = ObjThreadDetails.objReportNowPostList.ToList()[i].ForwardStatus;
                        threaddetails.ThreadRestrict = ObjThreadDetails.objReportNowPostList.ToList()[i].ThreadRestrict;
                        threaddetails.PostRestrict = ObjThreadDetails.objReportNowPostList.ToList()[i].PostRestrict;
                        threaddetails.IsDeleted = ObjThreadDetails.objReportNowPostList.ToList()[i].IsDeleted;
                        threaddetails.LastPostID = ObjThreadDetails.objReportNowPostList.ToList()[i].LastPostID;
                        threaddetails.CreatedBy = ObjThreadDetails.objReportNowPostList.ToList()[i].CreatedBy;
                        threaddetails.UserImageFileName = ObjThreadDetails.objReportNowPostList.ToList()[i].UserImageFileName;
                        threaddetails.LargeImageFilePath = "";
                        threaddetails.CreatedDate = ObjThreadDetails.objReportNowPostList.ToList()[i].CreatedDate;
                        // Text, the five *StringCount fields and Time all start empty. Of these,
                        // only Text is filled below, from the matching text post.
                        threaddetails.Text = "";
                        threaddetails.PhotoStringCount = "";
                        threaddetails.AudioStringCount = "";
                        threaddetails.VideoStringCount = "";
                        threaddetails.ReportsStringCount = "";
                        threaddetails.PrescriptionsStringCount = "";
                        threaddetails.Time = "";
                        try
                        {
                            // A null RefreshDateTime is replaced with an empty string on both the
                            // row and the incoming post item, as with the thread fields above.
                            if (ObjThreadDetails.objReportNowPostList.ToList()[i].RefreshDateTime == null)
                            {
                                ObjThreadDetails.objReportNowPostList.ToList()[i].RefreshDateTime = "";
                                threaddetails.RefreshDateTime = "";
                            }
                            else
                            {
                                threaddetails.RefreshDateTime = ObjThreadDetails.objReportNowPostList.ToList()[i].RefreshDateTime.ToString();
                            }
                        }
                        catch (Exception Ex)
                        {
                            Ex.Message.ToString();
                            threaddetails.RefreshDateTime = "";
                        }
                        // If several text posts share this PostId, the last one in
                        // objTextPostedList wins. If none match, Text stays empty.
                        foreach (var txt in ObjThreadDetails.objTextPostedList)
                        {
                            if (txt.PostId == ObjThreadDetails.objReportNowPostList.ToList()[i].PostId)
                            {
                                threaddetails.Text = txt.Text;
                            }
                        }
                        if (ObjThreadDetails.objPhotoPostedList.Count > 0)
                        {
                            // Summarizes this post's photos. PhotoCount is the number of matches.
                            // PhotoPostId ends as the last match's PhotoPostID because the loop
                            // overwrites it on each pass. The thumbnail comes from the first
                            // match. Example: matches with PhotoPostID 10, 11 and 12 give
                            // PhotoCount 3, PhotoPostId 12 and the thumbnail of photo 10.
                            var photolist = ObjThreadDetails.objPhotoPostedList.Where(x => x.PostID == threaddetails.PostId).ToList();
                            if (photolist.Count > 0)
                            {
                                for (var j = 0; j < photolist.Count; j++)
                                {
                                    threaddetails.PhotoCount = photolist.Count;
                                    threaddetails.PhotoPostId = photolist[j].PhotoPostID;
                                    if (j == 0)
                                    {
                                        // If the first photo has an empty thumbnail string,
                                        // PhotoPosition and PhotoLocalFilePath are not assigned
                                        // for this post. A malformed base64 string here has no
                                        // local catch, so it ends the whole method through the
                                        // outer catch and returns false.
                                        if (!string.IsNullOrEmpty(photolist[0].PhotoThumbnailBytes))
                                        {
                                            threaddetails.PhotoPosition = 0;
                                            var FilePath = await PCLImageFilePath.StoreThumbnailImagesWithPath(Folder,Convert.FromBase64String(photolist[0].PhotoThumbnailBytes));
                                            threaddetails.PhotoLocalFilePath = FilePath.ToString();
                                        }
                                    }

                                }
                            }
                            else
                            {
                                // No photo matches this post, so all four photo fields are set to
                                // zero or empty. This is the same outcome as an empty photo list
                                // overall.
                                threaddetails.PhotoLocalFilePath = "";
                                threaddetails.PhotoCount = 0;
                                threaddetails.PhotoPostId = 0;
                                threaddetails.PhotoPosition = 0;
                            }
                        }
                        else
                        {
                            threaddetails.PhotoLocalFilePath = "";
                            threaddetails.PhotoCount = 0;
                            threaddetails.PhotoPostId = 0;
                            threaddetails.PhotoPosition = 0;
                        }
                        if (ObjThreadDetails.objVideoPostedList.Count > 0)
                        {
                            // Videos follow the photo rule: VideoCount is the number of matches,
                            // VideoPostId is the last match's ID, and the thumbnail file comes
                            // from the first match when its string is non-empty.
                            var videolist = ObjThreadDetails.objVideoPostedList.Where(x => x.PostID == threaddetails.PostId).ToList();
                            if (videolist.Count > 0)
                            {
                                for (var j = 0; j < videolist.Count; j++)
                                {
                                    threaddetails.VideoCount = videolist.Count;
                                    threaddetails.VideoPostId = videolist[j].VideoPostID;
                                    if (j == 0)
                                    {
                                        // As with photos, an empty first thumbnail leaves
                                        // VideoPosition and VideoLocalFilePath unassigned, and a
                                        // malformed one ends the method through the outer catch.
                                        if (!string.IsNullOrEmpty(videolist[0].VideoThumbnailBytes))
                                        {

                                            threaddetails.VideoPosition = 0;
                                            var FilePath = await PCLImageFilePath.StoreThumbnailImagesWithPath(Folder, Convert.FromBase64String(videolist[0].VideoThumbnailBytes));
                                            threaddetails.VideoLocalFilePath = FilePath.ToString();
                                        }
                                    }

                                }
                            }
                            else
                            {
                                threaddetails.VideoLocalFilePath = "";
                                threaddetails.VideoCount = 0;
                                threaddetails.VideoPostId = 0;
                                threaddetails.VideoPosition = 0;
                            }
                        }
                        else
                        {
                            threaddetails.VideoLocalFilePath = "";
                            threaddetails.VideoCount = 0;
                            threaddetails.VideoPostId = 0;
                            threaddetails.VideoPosition = 0;
                        }
                        if(ObjThreadDetails.objAudioPostedList.Count > 0)
                        {
                            // Audio keeps the match count and the last AudioPostID, but no file is
                            // stored: AudioLocalFilePath is empty on every branch.
                            var audiolist = ObjThreadDetails.objAudioPostedList.Where(x => x.PostID == threaddetails.PostId).ToList();
                            if (audiolist.Count > 0)
                            {
                                for (var j = 0; j < audiolist.Count; j++)
                                {
                                    threaddetails.AudioCount = audiolist.Count;
                                    threaddetails.AudioPostId = audiolist[j].AudioPostID;
                                    if (j == 0)
                                    {
                                        threaddetails.AudioPosition = 0;
                                        threaddetails.AudioLocalFilePath = "";
                                    }
                                }
                            }
                            else
                            {
                                threaddetails.AudioCount = 0;
                                threaddetails.AudioPostId = 0;
                                threaddetails.AudioPosition = 0;
                                threaddetails.AudioLocalFilePath = "";
                            }
                        }
                        else
                        {
                            threaddetails.AudioCount = 0;
                            threaddetails.AudioPostId = 0;
                            threaddetails.AudioPosition = 0;
                            threaddetails.AudioLocalFilePath = "";
                        }
                        if (ObjThreadDetails.ObjMyReportList.Count > 0)
                        {
                            // ReportsCount is the number of reports with this PostID.
                            // TodayReportsID ends as the last match's TodayReportsAndPrescID, the
                            // same ID GetThreadRepBYID looks up.
                            var reportlist = ObjThreadDetails.ObjMyReportList.Where(x => x.PostID == threaddetails.PostId).ToList();
                            if (reportlist.Count > 0)
                            {
                                for (var j = 0; j < reportlist.Count; j++)
                                {
                                    threaddetails.ReportsCount = reportlist.Count;
                                    threaddetails.TodayReportsID = reportlist[j].TodayReportsAndPrescID;
                                }
                            }
                            else
                            {
                                threaddetails.ReportsCount = 0;
                                threaddetails.TodayReportsID = 0;
                            }
                        }
                        else
                        {
                            threaddetails.ReportsCount = 0;
                            threaddetails.TodayReportsID = 0;
                        }
                        if (ObjThreadDetails.ObjMyPrescriptionsList.Count > 0)
                        {
                            // Prescriptions match on PostId and follow the report rule.
                            // TodayPrescriptionsID ends as the last match's
                            // TodayReportsAndPrescID, the key GetThreadPrescrBYID reads by.
                            var prescriplist = ObjThreadDetails.ObjMyPrescriptionsList.Where(x => x.PostId == threaddetails.PostId).ToList();
                            if (prescriplist.Count > 0)
                            {
                                for (var j = 0; j < prescriplist.Count; j++)
                                {
                                    threaddetails.PresciptionCount = prescriplist.Count;
                                    threaddetails.TodayPrescriptionsID = prescriplist[j].TodayReportsAndPrescID;
                                }
                            }
                            else
                            {
                                threaddetails.PresciptionCount = 0;
                                threaddetails.TodayPrescriptionsID = 0;
                            }
                        }
                        else
                        {
                            threaddetails.PresciptionCount = 0;
                            threaddetails.TodayPrescriptionsID = 0;
                        }
                        try
                        {
                            // Awaited insert-then-update. The flag tracks only the last post's
                            // outcome.
                            await App.Database.DBConnection().InsertAsync(threaddetails);
                            InsertStatus = true;
                        }
                        catch (Exception Ex)
                        {
                            try
                            {
                                await App.Database.DBConnection().UpdateAsync(threaddetails);
                                InsertStatus = true;
                            }
                            catch (Exception EX)
                            {
                                EX.Message.ToString();
                                InsertStatus = false;
                            }
                            Ex.Message.ToString();
                        }

                    }
                }
            }
            catch (Exception Ex)
            {
                // Catches null lists, malformed photo or video thumbnails, and anything else
                // thrown outside the write step. Processing of the remaining posts stops here.
                Ex.Message.ToString();
                InsertStatus = false;
            }
            return InsertStatus;
        }
        /// <summary>
        /// Returns the per-post summary rows for one thread, as written by InsertThreadDetailsDB.
        /// </summary>
        public static Task<List<threaddetails>> GetThreadPostDetails(int id)
        {
            Task<List<threaddetails>> objthread = null;
            try
            {

                objthread = App.Database.DBConnection().Table<threaddetails>().Where(x => x.ThreadID == id).ToListAsync();
            }
            catch (Exception Ex)
            {
                Ex.Message.ToString();

            }
            return objthread;
        }

        //Thread audio details store in DB
        public static async Task<Boolean> InsertThreadAudioDetailsDB(IList<ObjAudioPostedList> ObjThreadDetails,IFolder Folder)
        {
            // Copies audio post records into threadaudiopostlist. The Base64 and ByteStream fields
            // go into the row exactly as received, with no decoding. Returns false for an empty or
            // null list, and otherwise the last row's outcome.
            Boolean InsertStatus = false;
            try
            {
                var objaudio = new threadaudiopostlist();
                if (ObjThreadDetails.Count > 0)
                {
                    for (var i = 0; i < ObjThreadDetails.Count; i++)
                    {
                        objaudio = new threadaudiopostlist();
                        objaudio.AudioPostID = ObjThreadDetails[i].AudioPostID;
                        objaudio.ThreadID = ObjThreadDetails[i].ThreadID;
                        objaudio.PostID = ObjThreadDetails[i].PostID;
                        objaudio.AudioURL = ObjThreadDetails[i].AudioURL;
                        objaudio.AudioThumbnailURL = ObjThreadDetails[i].AudioThumbnailURL;
                        objaudio.AudioFileName = ObjThreadDetails[i].AudioFileName;
                        objaudio.CreatedDate = ObjThreadDetails[i].CreatedDate;
                        objaudio.ContentLength = ObjThreadDetails[i].ContentLength;
                        objaudio.FileName = ObjThreadDetails[i].FileName;
                        objaudio.ContentType = ObjThreadDetails[i].ContentType;
                        objaudio.Base64 = ObjThreadDetails[i].Base64;
                        objaudio.ByteStream = ObjThreadDetails[i].ByteStream;
                        objaudio.CreatedBy = ObjThreadDetails[i].CreatedBy;
                        objaudio.LargeImageFilePath = "";
                        try
                        {
                            // A null RefreshDateTime becomes an empty string here and on the
                            // caller's item. Other string fields are copied as they are, nulls
                            // included.
                            if (ObjThreadDetails[i].RefreshDateTime == null)
                            {
                                ObjThreadDetails[i].RefreshDateTime = "";
                                objaudio.RefreshDateTime = "";
                            }
                            else
                            {
                                objaudio.RefreshDateTime = ObjThreadDetails[i].RefreshDateTime.ToString();
                            }
                        }
                        catch (Exception Ex)
                        {
                            Ex.Message.ToString();
                            objaudio.RefreshDateTime = "";
                        }
                        try
                        {
                            // Blocking insert, with a fallback to updating the same object if the
                            // insert throws.
                            App.Database.DBConnection().InsertAsync(objaudio).Wait();
                            InsertStatus = true;
                        }
                        catch (Exception Ex)
                        {
                            try
                            {
                                App.Database.DBConnection().UpdateAsync(objaudio).Wait();
                                InsertStatus = true;
                            }
                            catch (Exception EX)
                            {
                                EX.Message.ToString();
                                InsertStatus = false;
                            }
                            Ex.Message.ToString();
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                Ex.Message.ToString();
                InsertStatus = false;
            }
            return InsertStatus;
        }
        /// <summary>
        /// Returns every audio row stored for a thread. Use GetThreadAudioDetailsByPostID to narrow
        /// the result to one post.
        /// </summary>
        public static Task<List<threadaudiopostlist>> GetThreadAudioDetails(int id)
        {
            Task<List<threadaudiopostlist>> objthread = null;
            try
            {

                objthread = App.Database.DBConnection().Table<threadaudiopostlist>().Where(x => x.ThreadID == id).ToListAsync();
            }
            catch (Exception Ex)
            {
                Ex.Message.ToString();

            }
            return objthread;
        }
        /// <summary>
        /// Filters on PostID. The result holds the audio rows whose count and last ID
        /// InsertThreadDetailsDB stores on that post's summary row.
        /// </summary>
        public static Task<List<threadaudiopostlist>> GetThreadAudioDetailsByPostID(int postid)
        {
            Task<List<threadaudiopostlist>> objthread = null;
            try
            {

                objthread = App.Database.DBConnection().Table<threadaudiopostlist>().Where(x => x.PostID == postid).ToListAsync();
            }
            catch (Exception Ex)
            {
                Ex.Message.ToString();

            }
            return objthread;
        }

        //Thread text details store in DB
        public static async Task<Boolean> InsertThreadTexttoDb(IList<ObjTextPostedList> objtext)
        {
            // Copies text posts one-to-one into threadtextpostlist with no normalization;
            // RefreshDateTime is copied even when null. Returns false for an empty list. Otherwise
            // it returns the last row's outcome, which the outer catch leaves unchanged.
            Boolean InsertStatus = false;
            try
            {
                var objText = new threadtextpostlist();
                if (objtext.Count > 0)
                {
                    for (var i = 0; i < objtext.Count; i++)
                    {
                        objText = new threadtextpostlist();
                        objText.TextPostedId = objtext[i].TextPostedId;
                        objText.ThreadID = objtext[i].ThreadID;
                        objText.PostId = objtext[i].PostId;
                        objText.Text = objtext[i].Text;
                        objText.CreatedDate = objtext[i].CreatedDate;
                        objText.CreatedBy = objtext[i].CreatedBy;
                        objText.RefreshDateTime = objtext[i].RefreshDateTime;
                        try
                        {
                            // Blocking insert-then-update, as in the other list inserts.
                            App.Database.DBConnection().InsertAsync(objText).Wait();
                            InsertStatus = true;
                        }
                        catch (Exception ee)
                        {
                            try
                            {
                                App.Database.DBConnection().UpdateAsync(objText).Wait();
                                InsertStatus = true;
                            }
                            catch (Exception eee)
                            {
                                eee.Message.ToString();
                                InsertStatus = false;
                            }
                            ee.Message.ToString();
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return InsertStatus;
        }
        /// <summary>
        /// Returns all text posts for a thread. InsertThreadDetailsDB copies the same text onto
        /// each post row from the model, not from this table.
        /// </summary>
        public static Task<List<threadtextpostlist>> GetThreadTextDetails(int id)
        {
            Task<List<threadtextpostlist>> objthread = null;
            try
            {

                objthread = App.Database.DBConnection().Table<threadtextpostlist>().Where(x => x.ThreadID == id).ToListAsync();
            }
            catch (Exception Ex)
            {
                Ex.Message.ToString();

            }
            return objthread;
        }

        //Thread video details store in DB
        public static async Task<Boolean> InsertThreadVideoDB(IList<ObjVideoPostedList> videopostlist,IFolder Folder)
        {
            // Writes video posts into threadvideopostlist. With no outer try, a null list throws
            // NullReferenceException to the caller instead of returning false. An empty list
            // returns false.
            Boolean InsertStatus = false;
            if (videopostlist.Count > 0)
            {
                for (var i = 0; i < videopostlist.Count; i++)
                {
                    var objvideo = new threadvideopostlist();
                    objvideo.VideoPostID = videopostlist[i].VideoPostID;
                    objvideo.PostID = videopostlist[i].PostID;
                    objvideo.ThreadID = videopostlist[i].ThreadID;
                    objvideo.VideoURL = videopostlist[i].VideoURL;
                    objvideo.VideoThumbnailURL = videopostlist[i].VideoThumbnailURL;
                    objvideo.LargeImageFilePath = "";
                    objvideo.CreatedDate = videopostlist[i].CreatedDate;
                    objvideo.RefreshDateTime = videopostlist[i].RefreshDateTime;
                    objvideo.ContentLength = videopostlist[i].ContentLength;
                    objvideo.CreatedBy = videopostlist[i].CreatedBy;
                    // VideoPosition is the item's index in the whole incoming list, not within its
                    // post. Items for posts A, A and B get positions 0, 1 and 2.
                    objvideo.VideoPosition = i;
                    try
                    {
                        // A null thumbnail skips decoding. Any exception from decoding or storing
                        // the file leaves LocalFilePath empty, so the video row is still written.
                        if (videopostlist[i].VideoThumbnailBytes != null)
                        {
                            var filepath = await PCLImageFilePath.StoreThumbnailImagesWithPath(Folder, Convert.FromBase64String(videopostlist[i].VideoThumbnailBytes));
                            objvideo.LocalFilePath = filepath;
                        }
                        else
                        {
                            objvideo.LocalFilePath = "";
                        }
                    }
                    catch(Exception Ex)
                    {
                        Ex.ToString();
                        objvideo.LocalFilePath = "";
                    }
                    try
                    {
                        // Blocking insert, then a fallback update. The flag reflects the last
                        // video only.
                        App.Database.DBConnection().InsertAsync(objvideo).Wait();
                        InsertStatus = true;
                    }
                    catch (Exception Ex)
                    {
                        try
                        {
                            App.Database.DBConnection().UpdateAsync(objvideo).Wait();
                            InsertStatus = true;
                        }
                        catch (Exception EX)
                        {
                            EX.Message.ToString();
                            InsertStatus = false;
                        }
                        Ex.Message.ToString();
                    }
                }
            }
            return InsertStatus;
        }
        /// <summary>
        /// Returns the video rows for a thread, in whatever order the query yields them.
        /// VideoPosition holds the original list order.
        /// </summary>
        public static Task<List<threadvideopostlist>> GetThreadVideoDetails(int id)
        {
            Task<List<threadvideopostlist>> objthread = null;
            try
            {

                objthread = App.Database.DBConnection().Table<threadvideopostlist>().Where(x => x.ThreadID == id).ToListAsync();
            }
            catch (Exception Ex)
            {
                Ex.Message.ToString();

            }
            return objthread;
        }
        /// <summary>
        /// Filters videos on PostID, for showing a single post's media.
        /// </summary>
        public static Task<List<threadvideopostlist>> GetThreadVideoDetailsByPostID(int postid)
        {
            Task<List<threadvideopostlist>> objthread = null;
            try
            {

                objthread = App.Database.DBConnection().Table<threadvideopostlist>().Where(x => x.PostID == postid).ToListAsync();
            }
            catch (Exception Ex)
            {
                Ex.Message.ToString();

            }
            return objthread;
        }

        //Thread photo details store in DB
        public static async Task<Boolean> InsertPhotoThreadDB(IList<ObjPhotoPostedList> objphotos,IFolder Ifolder)
        {
            // Mirrors InsertThreadVideoDB for photos. ImagePosition is the index across the whole
            // incoming list, there is no outer try, and a failed thumbnail decode or save stores
            // an empty LocalFilePath.
            Boolean InsertStatus = false;
            if (objphotos.Count > 0)
            {
                for (var i = 0; i < objphotos.Count; i++)
                {
                    var objphoto = new threadphotopostlist();
                    objphoto.PhotoPostID = objphotos[i].PhotoPostID;
                    objphoto.PostID = objphotos[i].PostID;
                    objphoto.ThreadID = objphotos[i].ThreadID;
                    objphoto.CreatedDate = objphotos[i].CreatedDate;
                    objphoto.ContentLength = objphotos[i].ContentLength;
                    objphoto.PhotoFileName = objphotos[i].PhotoFileName;
                    objphoto.CreatedBy = objphotos[i].CreatedBy;
                    objphoto.LargeImageFilePath = "";
                    objphoto.RefreshDateTime = objphotos[i].RefreshDateTime;
                    objphoto.ImagePosition = i;
                    try
                    {
                        // Only null skips the thumbnail. The catch below covers malformed base64
                        // and storage failures.
                        if (objphotos[i].PhotoThumbnailBytes != null)
                        {
                            var filepath = await PCLImageFilePath.StoreThumbnailImagesWithPath(Ifolder, Convert.FromBase64String(objphotos[i].PhotoThumbnailBytes));
                            objphoto.LocalFilePath = filepath;
                        }
                        else
                        {

                            objphoto.LocalFilePath = "";
                        }
                    }
                    catch(Exception Ex)
                    {
                        Ex.ToString();
                        objphoto.LocalFilePath = "";
                    }
                    try
                    {
                        // Insert first, then update the same object if the insert throws. The flag
                        // ends as the last photo's result.
                        App.Database.DBConnection().InsertAsync(objphoto).Wait();
                        InsertStatus = true;
                    }
                    catch (Exception Ex)
                    {
                        try
                        {
                            App.Database.DBConnection().UpdateAsync(objphoto).Wait();
                            InsertStatus = true;
                        }
                        catch (Exception EX)
                        {
                            EX.Message.ToString();
                            InsertStatus = false;
                        }
                        Ex.Message.ToString();
                    }
                }
            }
            return InsertStatus;
        }
        /// <summary>
        /// Returns the photo rows for a thread. ImagePosition keeps each photo's index from the
        /// incoming list.
        /// </summary>
        public static Task<List<threadphotopostlist>> GetThreadPhotoDetails(int id)
        {
            Task<List<threadphotopostlist>> objthread = null;
            try
            {

                objthread = App.Database.DBConnection().Table<threadphotopostlist>().Where(x => x.ThreadID == id).ToListAsync();
            }
            catch (Exception Ex)
            {
                Ex.Message.ToString();

            }
            return objthread;
        }
        /// <summary>
        /// Filters photos on PostID rather than on the photo's own ID.
        /// </summary>
        public static Task<List<threadphotopostlist>> GetThreadPhotoBYPostID(int id)
        {
            Task<List<threadphotopostlist>> objthread = null;
            try
            {

                objthread = App.Database.DBConnection().Table<threadphotopostlist>().Where(x => x.PostID == id).ToListAsync();
            }
            catch (Exception Ex)
            {
                Ex.Message.ToString();

            }
            return objthread;
        }


        // Thread Report details store in DB
        public static async Task<Boolean> InsertReportThreadDB(IList<ObjMyReportList> objreports)
        {
            // Copies report records field by field into threadreportlist with no normalization or
            // file handling. A null list throws to the caller, an empty list returns false, and
            // otherwise the last row's outcome is returned.
            Boolean InsertStatus = false;
            if (objreports.Count > 0)
            {
                for (var i = 0; i < objreports.Count; i++)
                {
                    var objreport = new threadreportlist();
                    objreport.TodayReportsAndPrescID = objreports[i].TodayReportsAndPrescID;
                    objreport.ReportID = objreports[i].ReportID;
                    objreport.PostID = objreports[i].PostID;
                    objreport.ThreadID = objreports[i].ThreadID;
                    objreport.LanguageType = objreports[i].LanguageType;
                    objreport.RefreshDateTime = objreports[i].RefreshDateTime;
                    objreport.UserID = objreports[i].UserID;
                    objreport.TestID = objreports[i].TestID;
                    objreport.TestName = objreports[i].TestName;
                    objreport.ReportTypeID = objreports[i].ReportTypeID;
                    objreport.ReportTypeName = objreports[i].ReportTypeName;
                    objreport.DoctorID = objreports[i].DoctorID;
                    objreport.DoctorFullName = objreports[i].DoctorFullName;
                    objreport.DateOfReport = objreports[i].DateOfReport;
                    objreport.DiagnosticCenterID = objreports[i].DiagnosticCenterID;
                    objreport.DiagnosticCenterName = objreports[i].DiagnosticCenterName;
                    objreport.DiagnosticMasterCenterName = objreports[i].DiagnosticMasterCenterName;
                    objreport.TestOtherCode = objreports[i].TestOtherCode;
                    objreport.DiagnosticOtherCode = objreports[i].DiagnosticOtherCode;
                    objreport.DiagnosticUserDefinedName = objreports[i].DiagnosticUserDefinedName;
                    objreport.UserDefinedReportName = objreports[i].UserDefinedReportName;
                    try
                    {
                        // Blocking insert-then-update for each report.
                        App.Database.DBConnection().InsertAsync(objreport).Wait();
                        InsertStatus = true;
                    }
                    catch (Exception Ex)
                    {
                        try
                        {
                            App.Database.DBConnection().UpdateAsync(objreport).Wait();
                            InsertStatus = true;
                        }
                        catch (Exception EX)
                        {
                            EX.Message.ToString();
                            InsertStatus = false;
                        }
                        Ex.Message.ToString();
                    }
                }
            }
            return InsertStatus;
        }
        /// <summary>
        /// Returns all report rows for a thread.
        /// </summary>
        public static Task<List<threadreportlist>> GetThreadReportDetails(int id)
        {
            Task<List<threadreportlist>> objthread = null;
            try
            {

                objthread = App.Database.DBConnection().Table<threadreportlist>().Where(x => x.ThreadID == id).ToListAsync();
            }
            catch (Exception Ex)
            {
                Ex.Message.ToString();

            }
            return objthread;
        }
        /// <summary>
        /// Filters on PostID, returning every report attached to one post.
        /// </summary>
        public static Task<List<threadreportlist>> GetThreadReportBYID(int id)
        {
            Task<List<threadreportlist>> objthread = null;
            try
            {

                objthread = App.Database.DBConnection().Table<threadreportlist>().Where(x => x.PostID == id).ToListAsync();
            }
            catch (Exception Ex)
            {
                Ex.Message.ToString();

            }
            return objthread;
        }
        /// <summary>
        /// Filters on TodayReportsAndPrescID, the ID that InsertThreadDetailsDB keeps as
        /// TodayReportsID on a post row. This links a post summary back to its report.
        /// </summary>
        public static Task<List<threadreportlist>> GetThreadRepBYID(int reportid)
        {
            Task<List<threadreportlist>> objthread = null;
            try
            {

                objthread = App.Database.DBConnection().Table<threadreportlist>().Where(x => x.TodayReportsAndPrescID == reportid).ToListAsync();
            }
            catch (Exception Ex)
            {
                Ex.Message.ToString();

            }
            return objthread;
        }


        // Thread Presciption details store in DB
        public static async Task<Boolean> InsertPrescriptionDB(IList<ObjMyPrescriptionsList> objdetailsiption)
        {
            // Copies prescription records into threadprescriptionslist and adds two derived
            // fields: Details and a reformatted prescription date. A null list throws to the
            // caller, an empty list returns false, and otherwise the last row's outcome is
            // returned.
            Boolean InsertStatus = false;
            if (objdetailsiption.Count > 0)
            {
                for (var i = 0; i < objdetailsiption.Count; i++)
                {
                    var objprecripetion = new threadprescriptionslist();
                    objprecripetion.TodayReportsAndPrescID = objdetailsiption[i].TodayReportsAndPrescID;
                    objprecripetion.UserId = objdetailsiption[i].UserId;
                    objprecripetion.PostId = objdetailsiption[i].PostId;
                    objprecripetion.ThreadId = objdetailsiption[i].ThreadId;
                    objprecripetion.LanguageType = objdetailsiption[i].LanguageType;
                    objprecripetion.RefreshDateTime = objdetailsiption[i].RefreshDateTime;
                    objprecripetion.DoctorID = objdetailsiption[i].DoctorID;
                    objprecripetion.DateOfPrescription = objdetailsiption[i].DateOfPrescription;
                    objprecripetion.HospitalName = objdetailsiption[i].HospitalName;
                    objprecripetion.UpdatedBy = objdetailsiption[i].UpdatedBy;
                    objprecripetion.PrescriptionEndDate = objdetailsiption[i].PrescriptionEndDate;
                    objprecripetion.MyMedicineId = objdetailsiption[i].MyMedicineId;
                    objprecripetion.DoctorFullName = objdetailsiption[i].DoctorFullName;
                    objprecripetion.ProblemDetails = objdetailsiption[i].ProblemDetails;
                    objprecripetion.StatusID = objdetailsiption[i].StatusID;
                    objprecripetion.PrescriptionStatusName = objdetailsiption[i].PrescriptionStatusName;
                    objprecripetion.StatusDatetime = objdetailsiption[i].StatusDatetime;
                    objprecripetion.IsPharmacyResponded = objdetailsiption[i].IsPharmacyResponded;
                    // Details falls back to HospitalName when ProblemDetails is null or empty, so
                    // it may itself end up null or empty if both are.
                    if (objdetailsiption[i].ProblemDetails != "" && objdetailsiption[i].ProblemDetails != null)
                    {
                        objprecripetion.Details = objdetailsiption[i].ProblemDetails;
                    }
                    else
                    {
                        objprecripetion.Details = objdetailsiption[i].HospitalName;
                    }
                    try
                    {
                        // Parses with a null provider, so the current culture applies. In the
                        // output pattern, '/' is the culture's date separator rather than a
                        // literal slash. A value not exactly in day-month-year form with dashes
                        // falls to the catch and is stored unchanged; this includes null, which
                        // makes ParseExact throw ArgumentNullException.
                        var date = DateTime.ParseExact(objdetailsiption[i].DateOfPrescription, "dd-MM-yyyy", null);
                        objprecripetion.DateOfPrescFormat = date.ToString("dd/MM/yyyy");
                    }
                    catch (Exception Ex)
                    {
                        Ex.Message.ToString();
                        objprecripetion.DateOfPrescFormat = objdetailsiption[i].DateOfPrescription;
                    }

                    try
                    {
                        // Blocking insert, then an update of the same object if the insert throws.
                        App.Database.DBConnection().InsertAsync(objprecripetion).Wait();
                        InsertStatus = true;
                    }
                    catch (Exception Ex)
                    {
                        try
                        {
                            App.Database.DBConnection().UpdateAsync(objprecripetion).Wait();
                            InsertStatus = true;
                        }
                        catch (Exception EX)
                        {
                            EX.Message.ToString();
                            InsertStatus = false;
                        }
                        Ex.Message.ToString();
                    }
                }
            }
            return InsertStatus;
        }
        /// <summary>
        /// Matches on the ThreadId property, which this table spells differently from the other
        /// media tables.
        /// </summary>
        public static Task<List<threadprescriptionslist>> GetThreadPrescriptionDetails(int id)
        {
            Task<List<threadprescriptionslist>> objthread = null;
            try
            {

                objthread = App.Database.DBConnection().Table<threadprescriptionslist>().Where(x => x.ThreadId == id).ToListAsync();
            }
            catch (Exception Ex)
            {
                Ex.Message.ToString();

            }
            return objthread;
        }
        /// <summary>
        /// Filters prescriptions on PostId, returning those attached to one post.
        /// </summary>
        public static Task<List<threadprescriptionslist>> GetThreadPrescriptionBYID(int postid)
        {
            Task<List<threadprescriptionslist>> objthread = null;
            try
            {

                objthread = App.Database.DBConnection().Table<threadprescriptionslist>().Where(x => x.PostId == postid).ToListAsync();
            }
            catch (Exception Ex)
            {
                Ex.Message.ToString();

            }
            return objthread;
        }
        /// <summary>
        /// Filters on TodayReportsAndPrescID, the ID that InsertThreadDetailsDB keeps as
        /// TodayPrescriptionsID on a post row.
        /// </summary>
        public static Task<List<threadprescriptionslist>> GetThreadPrescrBYID(int prescid)
        {
            Task<List<threadprescriptionslist>> objthread = null;
            try
            {

                objthread = App.Database.DBConnection().Table<threadprescriptionslist>().Where(x => x.TodayReportsAndPrescID == prescid).ToListAsync();
            }
            catch (Exception Ex)
            {
                Ex.Message.ToString();

            }
            return objthread;
        }
        #region Patient Side Function

        /// <summary>
        /// Applies the same field mapping, null-to-empty normalization, thumbnail handling and
        /// forced Readstatus as InsertThreadDetailstoDB, writing to the same threadslist table. The
        /// difference is that the insert and update are awaited rather than blocked on with Wait(),
        /// so exceptions reach the catch blocks unwrapped.
        /// </summary>
        public static async Task<Boolean> InsertThreadDetailstoDB_Ph(IList<ObjReportNowThreadDetailsList> ObjThreadDetails, IFolder Folder)
        {
            Boolean InsertStatus = false;
            try
            {
                var objthread = new threadslist();
                if (ObjThreadDetails.Count > 0)
                {
                    for (var i = 0; i < ObjThreadDetails.Count; i++)
                    {
                        objthread = new threadslist();
                        objthread.ThreadID = ObjThreadDetails[i].ThreadID;
                        objthread.UserId = ObjThreadDetails[i].UserId;
                        objthread.Title = ObjThreadDetails[i].Title;
                        objthread.RoleID = ObjThreadDetails[i].RoleID;
                        objthread.Masked = ObjThreadDetails[i].Masked;
                        objthread.RefershDateTime = ObjThreadDetails[i].RefershDateTime;
                        objthread.Username = ObjThreadDetails[i].Username;
                        objthread.PhotoPath = ObjThreadDetails[i].PhotoPath;
                        objthread.FirstName = ObjThreadDetails[i].FirstName;
                        objthread.CreatedDate = ObjThreadDetails[i].CreatedDate;
                        objthread.LastUpdated = ObjThreadDetails[i].LastUpdated;
                        objthread.ContentType = ObjThreadDetails[i].ContentType;
                        objthread.LastThreadId = ObjThreadDetails[i].LastThreadId;
                        objthread.TextMessage = ObjThreadDetails[i].TextMessage;
                        objthread.PostTimeStamp = ObjThreadDetails[i].PostTimeStamp;
                        objthread.Linkid = ObjThreadDetails[i].Linkid;
                        objthread.Owner = ObjThreadDetails[i].Owner;
                        objthread.LinkPostId = ObjThreadDetails[i].LinkPostId;
                        objthread.ForwardStatus = ObjThreadDetails[i].ForwardStatus;
                        objthread.CreatedBy = ObjThreadDetails[i].CreatedBy;
                        objthread.ThreadPostId = ObjThreadDetails[i].ThreadPostId;
                        objthread.ParentID = ObjThreadDetails[i].ParentID;
                        objthread.PostRestrict = ObjThreadDetails[i].PostRestrict;
                        objthread.ThreadRestrict = ObjThreadDetails[i].ThreadRestrict;
                        objthread.PostId = ObjThreadDetails[i].PostId;
                        objthread.PostLinkId = ObjThreadDetails[i].PostLinkId;
                        objthread.IsDeleted = ObjThreadDetails[i].IsDeleted;
                        objthread.Readstatus = 1;
                        objthread.ThreadIsUpdated = ObjThreadDetails[i].ThreadIsUpdated;
                        try
                        {
                            if (ObjThreadDetails[i].PostStatusType == null)
                            {
                                ObjThreadDetails[i].PostStatusType = "";
                                objthread.PostStatusType = "";
                            }
                            else
                            {
                                objthread.PostStatusType = ObjThreadDetails[i].PostStatusType.ToString();
                            }
                        }
                        catch (Exception Ex)
                        {
                            Ex.Message.ToString();
                            objthread.PostStatusType = "";
                        }
                        try
                        {
                            if (ObjThreadDetails[i].ForwardStatusType == null)
                            {
                                ObjThreadDetails[i].ForwardStatusType = "";
                                objthread.ForwardStatusType = "";
                            }
                            else
                            {
                                objthread.ForwardStatusType = ObjThreadDetails[i].ForwardStatusType.ToString();
                            }
                        }
                        catch (Exception Ex)
                        {
                            Ex.Message.ToString();
                            objthread.ForwardStatusType = "";
                        }
                        try
                        {
                            if (ObjThreadDetails[i].CountryCode == null)
                            {
                                ObjThreadDetails[i].CountryCode = "";
                                objthread.CountryCode = "";
                            }
                            else
                            {
                                objthread.CountryCode = ObjThreadDetails[i].CountryCode.ToString();
                            }
                        }
                        catch (Exception Ex)
                        {
                            Ex.Message.ToString();
                            objthread.CountryCode = "";
                        }
                        objthread.ContentTypeId = ObjThreadDetails[i].ContentTypeId;
                        objthread.ContentTypeName = ObjThreadDetails[i].ContentTypeName;
                        objthread.ImageFileName = ObjThreadDetails[i].ImageFileName;
                        objthread.CountryID = ObjThreadDetails[i].CountryID;
                        objthread.ActiveStatusName = ObjThreadDetails[i].ActiveStatusName;
                        objthread.ActiveStatus = ObjThreadDetails[i].ActiveStatus;
                        objthread.AssignToDoctor = ObjThreadDetails[i].AssignToDoctor;
                        objthread.DoctorName = ObjThreadDetails[i].DoctorName;
                        objthread.LargeImageFilePath = "";
                        objthread.ContentLargeImageFilePath = "";
                        objthread.IsCloseVisible = false;
                        try
                        {
                            // The thumbnail rule is the same as above: only a non-empty string is
                            // decoded, and any failure leaves ContentLocalFilePath empty.
                            if (ObjThreadDetails[i].ContentImageBytes != "" && ObjThreadDetails[i].ContentImageBytes != null && ObjThreadDetails[i].ContentImageBytes.Length > 0)
                            {
                                var FilePath = await PCLImageFilePath.StoreThumbnailImagesWithPath(Folder,Convert.FromBase64String(ObjThreadDetails[i].ContentImageBytes));
                                objthread.ContentLocalFilePath = FilePath.ToString();
                            }
                            else
                            {
                                objthread.ContentLocalFilePath = "";
                            }
                        }
                        catch (Exception Ex)
                        {
                            Ex.Message.ToString();
                            objthread.ContentLocalFilePath = "";
                        }
                        try
                        {
                            // An awaited insert. If it throws, the same object is updated instead.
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
                            catch (Exception EX)
                            {
                                EX.Message.ToString();
                                InsertStatus = false;
                            }
                            Ex.Message.ToString();
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                Ex.Message.ToString();
                // Failures outside the per-row handlers stop the loop and return false, matching
                // InsertThreadDetailstoDB.
                InsertStatus = false;
            }
            return InsertStatus;
        }
        #endregion
    }
}
