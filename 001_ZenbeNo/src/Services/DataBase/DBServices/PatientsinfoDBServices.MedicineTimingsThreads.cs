/*
 * Copies downloaded medicine timing records, conversation thread records, thread deletion flags
 * and last-thread numbers into the local database from App.Database.DBConnection(), and reads them
 * back by user, regimen or thread id. Each writer builds a fresh table row per input item and
 * turns null strings into "". It then tries InsertAsync and falls back to UpdateAsync when the
 * insert throws, so one bad item does not stop the rest. The returned bool mostly reflects the
 * outcome of the last item written, not of the whole batch. The deletion writers pass their rows
 * through MergeWithStoredThread, so an update changes only IsDeleted and Title on a thread already
 * stored. The readers hand back the ToListAsync task unawaited, or null if building the query
 * throws.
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
    public partial class PatientsinfoDBServices
    {
        /// <summary>
        /// Writes one patientmedicinetimings row per input item and returns false for an empty
        /// list. Items whose RxTimingName is exactly "Custom" (case-sensitive) are skipped and
        /// leave the status untouched, so a list holding only Custom items also returns false. Each
        /// write blocks on .Wait() instead of awaiting, so the whole loop runs synchronously on the
        /// calling thread even though the method is async. The status is overwritten per written
        /// item, so an earlier failure is hidden by a later success.
        /// </summary>
        public static async Task<bool> InsertPatientMedTimings(IList<ObjPatientsRxTimingsList> rxtimingssaveDb)
        {
            bool Insertstatus = false;
            // An empty list skips the loop and the method returns its initial false.
            if (rxtimingssaveDb.Count > 0)
            {
                for (int i = 0; i < rxtimingssaveDb.Count; i++)
                {
                    // The comparison is exact and case-sensitive, so "custom" or "Custom " is
                    // still written.
                    if (rxtimingssaveDb[i].RxTimingName != "Custom")
                    {
                        // A new row per item keeps values from the previous item from carrying
                        // into this one.
                        var objtimings = new patientmedicinetimings();

                        objtimings.UserId = rxtimingssaveDb[i].UserId;
                        objtimings.MyRxTimingsId = rxtimingssaveDb[i].MyRxTimingsId;
                        objtimings.RxTimingId = rxtimingssaveDb[i].RxTimingId;
                        objtimings.RxTimingName = rxtimingssaveDb[i].RxTimingName;
                        objtimings.MyMedicineId = rxtimingssaveDb[i].MyMedicineId;
                        objtimings.MyRxRegularId = rxtimingssaveDb[i].MyRxRegularId;
                        objtimings.RefreshDateTime = rxtimingssaveDb[i].RefreshDateTime;
                        objtimings.IsCustom = rxtimingssaveDb[i].IsCustom;
                        objtimings.UpdatedBy = rxtimingssaveDb[i].UpdatedBy;
                        objtimings.RxTime = rxtimingssaveDb[i].RxTime;
                        objtimings.CreatedBy = rxtimingssaveDb[i].CreatedBy;
                        objtimings.UpdatedBy = rxtimingssaveDb[i].UpdatedBy;
                        objtimings.ScheduleId = rxtimingssaveDb[i].ScheduleId;
                        try
                        {
                            // Timings gets a 12-hour display string only when RxTime is neither
                            // null nor empty; otherwise Timings keeps the row type's default while
                            // RxTime is still copied unchanged.
                            if (rxtimingssaveDb[i].RxTime != "" && rxtimingssaveDb[i].RxTime != null)
                            {
                                string hours_minutes = "";
                                string timings = "";

                                // TimeSpan.Parse reads "18:00" as 18 hours and 0 minutes. A string
                                // it rejects throws into the catch below, which leaves Timings
                                // unset but still lets the row be written.
                                TimeSpan time = TimeSpan.Parse(rxtimingssaveDb[i].RxTime);
                                int hours = time.Hours;
                                int minutes = time.Minutes;
                                string AMorPM = "AM";

                                //18:00
                                if (hours == 0)
                                {
                                    // Hour 0 is shown as 12 with AM kept, e.g. "00:30" becomes
                                    // "12:30 AM".
                                    hours = 12;
                                }
                                else if (hours == 12)
                                {
                                    // Noon keeps 12 and switches to PM, e.g. "12:05" becomes
                                    // "12:05 PM".
                                    AMorPM = "PM";
                                }
                                else if (hours > 12)
                                {
                                    // Afternoon hours drop by twelve, e.g. "18:00" gives 6 and
                                    // then "06:00 PM". Hours 1 to 11 fall through every branch and
                                    // stay AM.
                                    hours = hours - 12;
                                    AMorPM = "PM";
                                }

                                // Both parts are padded to two digits, so a parsed 9 hours 5
                                // minutes becomes "09:05 AM". After the branches above the hour is
                                // always between 01 and 12.
                                timings = string.Format("{0}:{1} {2}", hours.ToString().PadLeft(2, '0'), minutes.ToString().PadLeft(2, '0'), AMorPM);
                                // hours_minutes starts empty, so this simply equals timings.
                                hours_minutes = hours_minutes + timings;

                                objtimings.Timings = hours_minutes;
                            }
                        }
                        catch (Exception ex)
                        {
                            // A parse failure is swallowed here. The loop carries on to the name
                            // handling and the database write for the same item.
                            string excepstring = ex.Message.ToString();
                        }
                        try
                        {
                            // A null or empty TimingsName becomes "" on both the new row and the
                            // caller's input item, so the caller's list is changed in place.
                            if (rxtimingssaveDb[i].TimingsName == null || rxtimingssaveDb[i].TimingsName.ToString() == "")
                            {
                                objtimings.TimingsName = "";
                                rxtimingssaveDb[i].TimingsName = "";
                            }
                            else
                            {
                                objtimings.TimingsName = rxtimingssaveDb[i].TimingsName.ToString();
                            }
                        }
                        catch (Exception ex)
                        {
                            string excepstring = ex.Message.ToString();
                        }
                        try
                        {
                            // .Wait() blocks until the insert completes. A failure arrives as an
                            // AggregateException, which the catch below treats like any other
                            // insert failure and answers with an update attempt.
                            App.Database.DBConnection().InsertAsync(objtimings).Wait();
                            Insertstatus = true;
                        }
                        catch (Exception Ex)
                        {
                            string excepstring = Ex.Message.ToString();
                            try
                            {
                                // The fallback writes the same newly built row through
                                // UpdateAsync. Both continue statements just move on to the next
                                // item, which is what falling off the loop body would also do.
                                App.Database.DBConnection().UpdateAsync(objtimings).Wait();
                                Insertstatus = true;
                                continue;
                            }
                            catch (Exception exn)
                            {
                                string excepstringss = exn.Message.ToString();
                                // This false lasts only until a later item is written
                                // successfully, which sets the status back to true.
                                Insertstatus = false;
                                continue;
                            }
                        }
                    }
                }
            }
            // The result is true when the last written item succeeded, whatever happened to the
            // items before it.
            return Insertstatus;
        }

        /// <summary>
        /// Selects timings by MyRxRegularId, not by the row's own id. The query task is returned
        /// unawaited for the caller to await. It is null only if building the query throws
        /// synchronously.
        /// </summary>
        public static Task<List<patientmedicinetimings>> GetPatientMedTimingsByID(int id)
        {
            Task<List<patientmedicinetimings>> patienttimings = null;
            try
            {
                patienttimings = App.Database.DBConnection().Table<patientmedicinetimings>().Where(x => x.MyRxRegularId == id).ToListAsync();
            }
            catch (Exception ex)
            {
                // The message is read and discarded, so a failure shows up only as the null
                // return.
                ex.Message.ToString();
            }
            return patienttimings;
        }

        /// <summary>
        /// Selects every timing row stored for the user, across all MyRxRegularId values, using the
        /// same unawaited-task and null-on-failure handling as GetPatientMedTimingsByID.
        /// </summary>
        public static Task<List<patientmedicinetimings>> GetPatientMedTimings(int userid)
        {
            Task<List<patientmedicinetimings>> patienttimings = null;
            try
            {
                patienttimings = App.Database.DBConnection().Table<patientmedicinetimings>().Where(x => x.UserId == userid).ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return patienttimings;
        }

        /// <summary>
        /// Maps each downloaded thread onto a new patientthreadslist row and stores it with
        /// insert-then-update. On every write it clears LastUpdateDateTime and both large image
        /// paths, sets Readstatus to 1 and IsCloseVisible to false. Non-empty base64
        /// ContentImageBytes are decoded and saved to Folder, and the returned path goes into
        /// ContentLocalFilePath. The raw image bytes are not copied onto the row. An exception
        /// outside the inner try blocks, such as a null input list, ends the loop in the outer
        /// catch and returns false.
        /// </summary>
        public static async Task<bool> InsertPatientThreadDetailstoDB(IList<ObjReportNowThreadDetailsList> ObjThreadDetails, IFolder Folder)
        {
            bool InsertStatus = false;
            try
            {
                // This first instance is replaced at the start of every iteration and is never
                // written itself.
                var ObjThread = new patientthreadslist();
                // An empty list skips the loop and returns false.
                if (ObjThreadDetails.Count > 0)
                {
                    for (int i = 0; i < ObjThreadDetails.Count; i++)
                    {
                        ObjThread = new patientthreadslist();
                        ObjThread.ThreadID = ObjThreadDetails[i].ThreadID;
                        ObjThread.UserId = ObjThreadDetails[i].UserId;
                        ObjThread.Title = ObjThreadDetails[i].Title;
                        ObjThread.RoleID = ObjThreadDetails[i].RoleID;
                        ObjThread.Masked = ObjThreadDetails[i].Masked;
                        ObjThread.RefershDateTime = ObjThreadDetails[i].RefershDateTime;
                        ObjThread.Username = ObjThreadDetails[i].Username;
                        ObjThread.PhotoPath = ObjThreadDetails[i].PhotoPath;
                        ObjThread.FirstName = ObjThreadDetails[i].FirstName;
                        ObjThread.CreatedDate = ObjThreadDetails[i].CreatedDate;
                        ObjThread.ContentType = ObjThreadDetails[i].ContentType;
                        ObjThread.LastThreadId = ObjThreadDetails[i].LastThreadId;
                        ObjThread.TextMessage = ObjThreadDetails[i].TextMessage;
                        ObjThread.PostTimeStamp = ObjThreadDetails[i].PostTimeStamp;
                        ObjThread.Linkid = ObjThreadDetails[i].Linkid;
                        ObjThread.Owner = ObjThreadDetails[i].Owner;
                        ObjThread.LinkPostId = ObjThreadDetails[i].LinkPostId;
                        ObjThread.ForwardStatus = ObjThreadDetails[i].ForwardStatus;
                        ObjThread.CreatedBy = ObjThreadDetails[i].CreatedBy;
                        ObjThread.ThreadPostId = ObjThreadDetails[i].ThreadPostId;
                        ObjThread.ParentID = ObjThreadDetails[i].ParentID;
                        ObjThread.PostRestrict = ObjThreadDetails[i].PostRestrict;
                        ObjThread.ThreadRestrict = ObjThreadDetails[i].ThreadRestrict;
                        ObjThread.PostId = ObjThreadDetails[i].PostId;
                        ObjThread.PostLinkId = ObjThreadDetails[i].PostLinkId;
                        ObjThread.IsDeleted = ObjThreadDetails[i].IsDeleted;
                        ObjThread.LastUpdated = ObjThreadDetails[i].LastUpdated;
                        // These two values are written on every call, so an item that ends up in
                        // the update fallback also has LastUpdateDateTime cleared and Readstatus
                        // set back to 1.
                        ObjThread.LastUpdateDateTime = "";
                        ObjThread.Readstatus = 1;
                        ObjThread.ThreadIsUpdated = ObjThreadDetails[i].ThreadIsUpdated;

                        try
                        {
                            // A null PostStatusType becomes "" on both the row and the caller's
                            // item. The catch also falls back to "", so the row never gets a null
                            // here.
                            if (ObjThreadDetails[i].PostStatusType == null)
                            {
                                ObjThreadDetails[i].PostStatusType = "";
                                ObjThread.PostStatusType = "";
                            }
                            else
                            {
                                ObjThread.PostStatusType = ObjThreadDetails[i].PostStatusType.ToString();
                            }
                        }
                        catch (Exception ex)
                        {
                            string excepstring = ex.Message.ToString();
                            ObjThread.PostStatusType = "";
                        }

                        try
                        {
                            // Same null-to-"" handling as PostStatusType, applied to
                            // ForwardStatusType on both the row and the input item.
                            if (ObjThreadDetails[i].ForwardStatusType == null)
                            {
                                ObjThreadDetails[i].ForwardStatusType = "";
                                ObjThread.ForwardStatusType = "";
                            }
                            else
                            {
                                ObjThread.ForwardStatusType = ObjThreadDetails[i].ForwardStatusType.ToString();
                            }
                        }
                        catch (Exception ex)
                        {
                            string excepstring = ex.Message.ToString();
                            ObjThread.ForwardStatusType = "";
                        }

                        try
                        {
                            // Same handling again for CountryCode, with "" as the fallback in both
                            // the null branch and the catch.
                            if (ObjThreadDetails[i].CountryCode == null)
                            {
                                ObjThreadDetails[i].CountryCode = "";
                                ObjThread.CountryCode = "";
                            }
                            else
                            {
                                ObjThread.CountryCode = ObjThreadDetails[i].CountryCode.ToString();
                            }
                        }
                        catch (Exception ex)
                        {
                            string excepstring = ex.Message.ToString();
                            ObjThread.CountryCode = "";

                        }

                        ObjThread.ContentTypeId = ObjThreadDetails[i].ContentTypeId;
                        ObjThread.ContentTypeName = ObjThreadDetails[i].ContentTypeName;
                        ObjThread.ImageFileName = ObjThreadDetails[i].ImageFileName;
                        ObjThread.CountryID = ObjThreadDetails[i].CountryID;
                        ObjThread.ActiveStatusName = ObjThreadDetails[i].ActiveStatusName;
                        ObjThread.ActiveStatus = ObjThreadDetails[i].ActiveStatus;
                        ObjThread.AssignToDoctor = ObjThreadDetails[i].AssignToDoctor;
                        ObjThread.DoctorName = ObjThreadDetails[i].DoctorName;

                        // Both large image paths are reset to "" on every write, so the update
                        // fallback overwrites any values stored earlier.
                        ObjThread.LargeImageFilePath = "";
                        ObjThread.ContentLargeImageFilePath = "";
                        ObjThread.IsCloseVisible = false;
                        try
                        {
                            // Only a non-empty string is decoded. Convert.FromBase64String throws
                            // FormatException on text that is not valid base64, and the catch then
                            // leaves ContentLocalFilePath as "".
                            if (ObjThreadDetails[i].ContentImageBytes != "" && ObjThreadDetails[i].ContentImageBytes != null && ObjThreadDetails[i].ContentImageBytes.Length > 0)
                            {
                                // This is the only awaited call in the loop. It runs before the
                                // insert is attempted, so the image is stored even when the row
                                // later goes through the update fallback.
                                var stringcheck = await PCLImageFilePath.StoreThumbnailImagesWithPath(Folder, Convert.FromBase64String(ObjThreadDetails[i].ContentImageBytes));
                                ObjThread.ContentLocalFilePath = stringcheck.ToString();
                            }
                            else
                            {
                                ObjThread.ContentLocalFilePath = "";
                            }

                        }
                        catch (Exception ex)
                        {
                            string excepstring = ex.Message.ToString();
                            ObjThread.ContentLocalFilePath = "";
                        }

                        try
                        {
                            // Blocks on the insert; any failure moves to the update attempt below.
                            App.Database.DBConnection().InsertAsync(ObjThread).Wait();
                            InsertStatus = true;
                        }
                        catch (Exception Ex)
                        {
                            try
                            {
                                // The whole newly built row is passed to the update, not a merge
                                // with the stored one, unlike the deletion writers that use
                                // MergeWithStoredThread.
                                App.Database.DBConnection().UpdateAsync(ObjThread).Wait();
                                InsertStatus = true;
                            }
                            catch (Exception es2)
                            {
                                string message = es2.Message.ToString();

                                InsertStatus = false;
                            }
                            // The insert's message is read only after the update attempt and has
                            // no effect on the status.
                            string excepstring = Ex.Message.ToString();

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached only by failures outside the per-field try blocks. The remaining items
                // are skipped and false is returned.
                string excepstring = ex.Message.ToString();
                InsertStatus = false;


            }
            return InsertStatus;
        }

        /// <summary>
        /// Records deletion state for each thread id. The row carries only IsDeleted, Title and
        /// ThreadID. If the insert fails, the update goes through MergeWithStoredThread so the
        /// other stored columns are kept. Unlike the detail writers it awaits each call instead of
        /// blocking. Its outer catch leaves the status as the last item set it rather than forcing
        /// false.
        /// </summary>
        public static async Task<bool> InsertPatientDeleteThreadstoDb(IList<ObjReportNowThreadDelete> ObjThreadDetails)
        {
            bool InsertStatus = false;
            try
            {
                var ObjThread = new patientthreadslist();
                if (ObjThreadDetails.Count > 0)
                {
                    for (int i = 0; i < ObjThreadDetails.Count; i++)
                    {
                        ObjThread = new patientthreadslist();
                        ObjThread.IsDeleted = ObjThreadDetails[i].IsDeleted;
                        ObjThread.Title = ObjThreadDetails[i].Title;

                        ObjThread.ThreadID = ObjThreadDetails[i].ThreadID;
                        try
                        {
                            // When no row with this ThreadID exists yet, the insert stores a
                            // sparse placeholder that holds just these three fields.
                            await App.Database.DBConnection().InsertAsync(ObjThread);
                            InsertStatus = true;
                        }
                        catch (Exception Ex)
                        {
                            try
                            {
                                // The lookup inside MergeWithStoredThread runs before the update.
                                // A failure in either the lookup or the update lands in the catch
                                // below.
                                await App.Database.DBConnection().UpdateAsync(await MergeWithStoredThread(ObjThread));
                                InsertStatus = true;
                            }
                            catch (Exception elx)
                            {
                                string message = elx.Message.ToString();

                                InsertStatus = false;
                            }
                            string excepstring = Ex.Message.ToString();

                        }
                    }
                }
            }
            catch (Exception el)
            {
                // The status is not reset here, so an earlier true can survive a later unexpected
                // failure.
                string excepstring = el.Message.ToString();


            }
            return InsertStatus;
        }

        /// <summary>
        /// Loads the first stored thread with the same ThreadID, copies IsDeleted and Title onto it
        /// and returns it, so an update rewrites the stored row with its other columns kept.
        /// Example: a stored thread 42 with Title "A" and TextMessage "hi", merged with an incoming
        /// Title "B", comes back with Title "B", the incoming IsDeleted and TextMessage still "hi".
        /// When nothing is stored, the incoming sparse row is returned unchanged.
        /// </summary>
        private static async Task<patientthreadslist> MergeWithStoredThread(patientthreadslist ObjThread)
        {
            // FirstOrDefaultAsync yields null when no row matches. If several rows share the
            // ThreadID, only the first one returned is merged.
            var stored = await App.Database.DBConnection().Table<patientthreadslist>().Where(x => x.ThreadID == ObjThread.ThreadID).FirstOrDefaultAsync();
            if (stored == null)
                return ObjThread;
            // Only these two fields come from the incoming row; every other column keeps its
            // stored value.
            stored.IsDeleted = ObjThread.IsDeleted;
            stored.Title = ObjThread.Title;
            return stored;
        }
        /// <summary>
        /// Update-only variant of the deletion writer: it never inserts. Each item goes through
        /// MergeWithStoredThread and UpdateAsync, and the status is set per item, so the last item
        /// decides the result.
        /// </summary>
        public static async Task<bool> UpdatePatientDeleteThreadstoDb(IList<ObjReportNowThreadDelete> ObjThreadDetails)
        {
            bool InsertStatus = false;
            try
            {
                var ObjThread = new patientthreadslist();
                if (ObjThreadDetails.Count > 0)
                {
                    for (int i = 0; i < ObjThreadDetails.Count; i++)
                    {
                        ObjThread = new patientthreadslist();
                        ObjThread.IsDeleted = ObjThreadDetails[i].IsDeleted;
                        ObjThread.Title = ObjThreadDetails[i].Title;

                        ObjThread.ThreadID = ObjThreadDetails[i].ThreadID;
                        try
                        {
                            await App.Database.DBConnection().UpdateAsync(await MergeWithStoredThread(ObjThread));
                            InsertStatus = true;
                        }
                        catch (Exception Ex)
                        {
                            string message = Ex.Message.ToString();

                            // A failed item sets false, which a later successful item overwrites
                            // with true.
                            InsertStatus = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string excepstring = ex.Message.ToString();


            }
            return InsertStatus;
        }

        /// <summary>
        /// Same mapping and insert-then-update flow as InsertPatientThreadDetailstoDB, with these
        /// differences. Readstatus is not set. ThumbnailBytes are copied. ContentImageBytes are
        /// kept on the row next to the stored image path. When the image text is null or empty,
        /// ContentLocalFilePath is left at the row's default instead of being set to "".
        /// </summary>
        public static async Task<bool> InsertThreadDetailstoDB(IList<ObjReportNowThreadDetailsList> ObjThreadDetails, IFolder Folder)
        {
            bool InsertStatus = false;
            try
            {
                var ObjThread = new patientthreadslist();
                if (ObjThreadDetails.Count > 0)
                {
                    for (int i = 0; i < ObjThreadDetails.Count; i++)
                    {
                        ObjThread = new patientthreadslist();
                        ObjThread.ThreadID = ObjThreadDetails[i].ThreadID;
                        ObjThread.UserId = ObjThreadDetails[i].UserId;
                        ObjThread.Title = ObjThreadDetails[i].Title;
                        ObjThread.RoleID = ObjThreadDetails[i].RoleID;
                        ObjThread.Masked = ObjThreadDetails[i].Masked;
                        ObjThread.RefershDateTime = ObjThreadDetails[i].RefershDateTime;
                        ObjThread.Username = ObjThreadDetails[i].Username;
                        ObjThread.PhotoPath = ObjThreadDetails[i].PhotoPath;
                        ObjThread.FirstName = ObjThreadDetails[i].FirstName;
                        ObjThread.CreatedDate = ObjThreadDetails[i].CreatedDate;
                        ObjThread.ContentType = ObjThreadDetails[i].ContentType;
                        ObjThread.LastThreadId = ObjThreadDetails[i].LastThreadId;
                        ObjThread.TextMessage = ObjThreadDetails[i].TextMessage;
                        ObjThread.PostTimeStamp = ObjThreadDetails[i].PostTimeStamp;
                        ObjThread.Linkid = ObjThreadDetails[i].Linkid;
                        ObjThread.Owner = ObjThreadDetails[i].Owner;
                        ObjThread.LinkPostId = ObjThreadDetails[i].LinkPostId;
                        ObjThread.ForwardStatus = ObjThreadDetails[i].ForwardStatus;
                        ObjThread.CreatedBy = ObjThreadDetails[i].CreatedBy;
                        ObjThread.ThreadPostId = ObjThreadDetails[i].ThreadPostId;
                        ObjThread.ParentID = ObjThreadDetails[i].ParentID;
                        ObjThread.PostRestrict = ObjThreadDetails[i].PostRestrict;
                        ObjThread.ThreadRestrict = ObjThreadDetails[i].ThreadRestrict;
                        ObjThread.PostId = ObjThreadDetails[i].PostId;
                        ObjThread.PostLinkId = ObjThreadDetails[i].PostLinkId;
                        ObjThread.IsDeleted = ObjThreadDetails[i].IsDeleted;
                        ObjThread.LastUpdated = ObjThreadDetails[i].LastUpdated;
                        // LastUpdateDateTime and IsCloseVisible are forced on every write,
                        // including the update fallback, exactly as in the patient variant.
                        ObjThread.LastUpdateDateTime = "";
                        ObjThread.ThreadIsUpdated = ObjThreadDetails[i].ThreadIsUpdated;
                        ObjThread.IsCloseVisible = false;
                        try
                        {
                            // A null PostStatusType becomes "" on both the row and the caller's
                            // item, with "" as the fallback after any exception.
                            if (ObjThreadDetails[i].PostStatusType == null)
                            {
                                ObjThreadDetails[i].PostStatusType = "";
                                ObjThread.PostStatusType = "";
                            }
                            else
                            {
                                ObjThread.PostStatusType = ObjThreadDetails[i].PostStatusType.ToString();
                            }
                        }
                        catch (Exception ex)
                        {
                            string excepstring = ex.Message.ToString();
                            ObjThread.PostStatusType = "";
                        }

                        try
                        {
                            // ForwardStatusType gets the same null-to-"" treatment on the row and
                            // the input item.
                            if (ObjThreadDetails[i].ForwardStatusType == null)
                            {
                                ObjThreadDetails[i].ForwardStatusType = "";
                                ObjThread.ForwardStatusType = "";
                            }
                            else
                            {
                                ObjThread.ForwardStatusType = ObjThreadDetails[i].ForwardStatusType.ToString();
                            }
                        }
                        catch (Exception ex)
                        {
                            string excepstring = ex.Message.ToString();
                            ObjThread.ForwardStatusType = "";
                        }

                        try
                        {
                            // A null CountryCode becomes "" on the row and the caller's item. A
                            // non-null value is copied through ToString.
                            if (ObjThreadDetails[i].CountryCode == null)
                            {
                                ObjThreadDetails[i].CountryCode = "";
                                ObjThread.CountryCode = "";
                            }
                            else
                            {
                                ObjThread.CountryCode = ObjThreadDetails[i].CountryCode.ToString();
                            }
                        }
                        catch (Exception ex)
                        {
                            string excepstring = ex.Message.ToString();
                            ObjThread.ContentImageBytes = "";

                        }

                        ObjThread.ContentTypeId = ObjThreadDetails[i].ContentTypeId;
                        ObjThread.ContentTypeName = ObjThreadDetails[i].ContentTypeName;
                        ObjThread.ImageFileName = ObjThreadDetails[i].ImageFileName;
                        ObjThread.CountryID = ObjThreadDetails[i].CountryID;
                        ObjThread.ActiveStatusName = ObjThreadDetails[i].ActiveStatusName;
                        ObjThread.ActiveStatus = ObjThreadDetails[i].ActiveStatus;
                        ObjThread.AssignToDoctor = ObjThreadDetails[i].AssignToDoctor;
                        ObjThread.DoctorName = ObjThreadDetails[i].DoctorName;

                        // Both large image paths are cleared on every write, so an update replaces
                        // any earlier values.
                        ObjThread.LargeImageFilePath = "";
                        ObjThread.ContentLargeImageFilePath = "";

                        // The thumbnail text is copied through unchanged, with no decoding or file
                        // storage.
                        ObjThread.ThumbnailBytes = ObjThreadDetails[i].ThumbnailBytes;
                        try
                        {
                            // Null becomes "" on both the row and the input item. An empty string
                            // matches neither branch, so the row's ContentImageBytes and
                            // ContentLocalFilePath keep their defaults.
                            if (ObjThreadDetails[i].ContentImageBytes == null)
                            {
                                ObjThreadDetails[i].ContentImageBytes = "";
                                ObjThread.ContentImageBytes = "";

                            }
                            else if (ObjThreadDetails[i].ContentImageBytes != "" && ObjThreadDetails[i].ContentImageBytes != null && ObjThreadDetails[i].ContentImageBytes.Length > 0)
                            {
                                // The decoded bytes are stored in Folder before the row is
                                // written. The path and the bytes are assigned only after this
                                // await succeeds, so a decode or store failure leaves
                                // ContentLocalFilePath unset.
                                var stringcheck = await PCLImageFilePath.StoreThumbnailImagesWithPath(Folder, Convert.FromBase64String(ObjThreadDetails[i].ContentImageBytes));
                                ObjThread.ContentLocalFilePath = stringcheck.ToString();
                                ObjThread.ContentImageBytes = ObjThreadDetails[i].ContentImageBytes;
                            }

                        }
                        catch (Exception ex)
                        {
                            string excepstring = ex.Message.ToString();
                            // After a decode or store failure the row keeps no image bytes.
                            // Because the path was never assigned, ContentLocalFilePath also stays
                            // at its default.
                            ObjThread.ContentImageBytes = "";
                        }

                        try
                        {
                            // Blocks on the insert; any failure moves to the full-row update
                            // below.
                            App.Database.DBConnection().InsertAsync(ObjThread).Wait();
                            InsertStatus = true;
                        }
                        catch (Exception Ex)
                        {
                            try
                            {
                                // Like the patient variant, this passes the whole newly built row
                                // to the update rather than merging it with the stored row.
                                App.Database.DBConnection().UpdateAsync(ObjThread).Wait();
                                InsertStatus = true;
                            }
                            catch (Exception es2)
                            {
                                string message = es2.Message.ToString();

                                InsertStatus = false;
                            }
                            string excepstring = Ex.Message.ToString();

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An unexpected failure outside the per-field blocks skips the remaining items and
                // returns false.
                string excepstring = ex.Message.ToString();
                InsertStatus = false;


            }
            return InsertStatus;
        }

        /// <summary>
        /// Works the same way as InsertPatientDeleteThreadstoDb. A sparse row of IsDeleted, Title
        /// and ThreadID is inserted, and if the insert fails it is merged with the stored thread
        /// and updated. The outer catch leaves the status unchanged.
        /// </summary>
        public static async Task<bool> InsertDeleteThreadstoDb(IList<ObjReportNowThreadDelete> ObjThreadDetails)
        {
            bool InsertStatus = false;
            try
            {
                var ObjThread = new patientthreadslist();
                if (ObjThreadDetails.Count > 0)
                {
                    for (int i = 0; i < ObjThreadDetails.Count; i++)
                    {
                        ObjThread = new patientthreadslist();
                        ObjThread.IsDeleted = ObjThreadDetails[i].IsDeleted;
                        ObjThread.Title = ObjThreadDetails[i].Title;

                        ObjThread.ThreadID = ObjThreadDetails[i].ThreadID;
                        try
                        {
                            // Creates a placeholder row when this thread id has not been stored
                            // yet.
                            await App.Database.DBConnection().InsertAsync(ObjThread);
                            InsertStatus = true;
                        }
                        catch (Exception Ex)
                        {
                            try
                            {
                                // The merge keeps the stored thread's other columns, so only
                                // IsDeleted and Title change.
                                await App.Database.DBConnection().UpdateAsync(await MergeWithStoredThread(ObjThread));
                                InsertStatus = true;
                            }
                            catch (Exception ex)
                            {
                                string excepstring = ex.Message.ToString();

                                InsertStatus = false;
                            }
                            string message = Ex.Message.ToString();

                        }
                    }
                }
            }
            catch (Exception e)
            {
                string excepstring = e.Message.ToString();


            }
            return InsertStatus;
        }


        /// <summary>
        /// Update-only counterpart of InsertDeleteThreadstoDb. Each item is merged with the stored
        /// thread and updated, and nothing is ever inserted. The last item's outcome decides the
        /// result.
        /// </summary>
        public static async Task<bool> UpdateDeleteThreadstoDb(IList<ObjReportNowThreadDelete> ObjThreadDetails)
        {
            bool InsertStatus = false;
            try
            {
                var ObjThread = new patientthreadslist();
                if (ObjThreadDetails.Count > 0)
                {
                    for (int i = 0; i < ObjThreadDetails.Count; i++)
                    {
                        ObjThread = new patientthreadslist();
                        ObjThread.IsDeleted = ObjThreadDetails[i].IsDeleted;
                        ObjThread.Title = ObjThreadDetails[i].Title;

                        ObjThread.ThreadID = ObjThreadDetails[i].ThreadID;
                        try
                        {
                            // If no thread with this id is stored, MergeWithStoredThread returns
                            // the sparse row itself, and that row is what gets passed to
                            // UpdateAsync.
                            await App.Database.DBConnection().UpdateAsync(await MergeWithStoredThread(ObjThread));
                            InsertStatus = true;
                        }
                        catch (Exception Ex)
                        {
                            string message = Ex.Message.ToString();

                            InsertStatus = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string excepstring = ex.Message.ToString();


            }
            return InsertStatus;
        }
        /// <summary>
        /// Stores each LastThreadId as its own patientthreadnumberlist row, with no other field
        /// set, using insert-then-update with awaited calls. An empty list returns false, and the
        /// outer catch leaves the status as it was.
        /// </summary>
        public static async Task<bool> InsertLastThreadstoDb(IList<ObjLastThreadNumberList> ObjThreadDetails)
        {
            bool InsertStatus = false;
            try
            {
                var ObjThread = new patientthreadnumberlist();
                if (ObjThreadDetails.Count > 0)
                {
                    for (int i = 0; i < ObjThreadDetails.Count; i++)
                    {
                        ObjThread = new patientthreadnumberlist();
                        // The id is kept as text, so it is written in the string form that
                        // ToString produces.
                        ObjThread.LastThreadId = ObjThreadDetails[i].LastThreadId.ToString();
                        try
                        {
                            await App.Database.DBConnection().InsertAsync(ObjThread);
                            InsertStatus = true;
                        }
                        catch (Exception Ex)
                        {
                            try
                            {
                                // The fallback passes the same single-field row, so an update can
                                // change only what that row carries.
                                await App.Database.DBConnection().UpdateAsync(ObjThread);
                                InsertStatus = true;
                            }
                            catch (Exception ex)
                            {
                                string excepstring = ex.Message.ToString();

                                InsertStatus = false;
                            }
                            string message = Ex.Message.ToString();

                        }
                    }
                }
            }
            catch (Exception e)
            {
                string excepstring = e.Message.ToString();


            }
            return InsertStatus;
        }


        /// <summary>
        /// Writes to the same patientthreadnumberlist table with the same per-item
        /// insert-then-update steps and status handling as InsertLastThreadstoDb.
        /// </summary>
        public static async Task<bool> InsertPatientLastThreadstoDb(IList<ObjLastThreadNumberList> ObjThreadDetails)
        {
            bool InsertStatus = false;
            try
            {
                var ObjThread = new patientthreadnumberlist();
                if (ObjThreadDetails.Count > 0)
                {
                    for (int i = 0; i < ObjThreadDetails.Count; i++)
                    {
                        ObjThread = new patientthreadnumberlist();
                        // The numeric id is converted with ToString before it is stored, as in
                        // InsertLastThreadstoDb.
                        ObjThread.LastThreadId = ObjThreadDetails[i].LastThreadId.ToString();
                        try
                        {
                            await App.Database.DBConnection().InsertAsync(ObjThread);
                            InsertStatus = true;
                        }
                        catch (Exception Ex)
                        {
                            try
                            {
                                await App.Database.DBConnection().UpdateAsync(ObjThread);
                                InsertStatus = true;
                            }
                            catch (Exception ex)
                            {
                                string excepstring = ex.Message.ToString();

                                InsertStatus = false;
                            }
                            string message = Ex.Message.ToString();

                        }
                    }
                }
            }
            catch (Exception e)
            {
                string excepstring = e.Message.ToString();


            }
            return InsertStatus;
        }


        /// <summary>
        /// Returns the user's threads whose ActiveStatus is 2, 3 or 4. Any other value, including
        /// 1, is excluded. The task is unawaited, and it is null if building the query throws.
        /// </summary>
        public static Task<List<patientthreadslist>> GetPatientThreadInActiveDetails(int id)
        {
            Task<List<patientthreadslist>> getPatientsInActivethreadsinfo = null;
            try
            {
                getPatientsInActivethreadsinfo = App.Database.DBConnection().Table<patientthreadslist>().Where(x => x.UserId == id && (x.ActiveStatus == 2 || x.ActiveStatus == 3 || x.ActiveStatus == 4)).ToListAsync();
            }
            catch (Exception e)
            {
                e.Message.ToString();
            }
            return getPatientsInActivethreadsinfo;
        }


        /// <summary>
        /// Returns the user's threads with ActiveStatus exactly 1, as an unawaited query task.
        /// </summary>
        public static Task<List<patientthreadslist>> GetPatientThreadActiveDetails(int id)
        {
            Task<List<patientthreadslist>> getPatientsActivethreadsinfo = null;
            try
            {
                getPatientsActivethreadsinfo = App.Database.DBConnection().Table<patientthreadslist>().Where(x => x.ActiveStatus == 1 && x.UserId == id).ToListAsync();
            }
            catch (Exception e)
            {
                e.Message.ToString();
            }
            return getPatientsActivethreadsinfo;
        }

        /// <summary>
        /// Uses the same two conditions as GetPatientThreadActiveDetails with the operands swapped,
        /// so both methods return the same rows.
        /// </summary>
        public static Task<List<patientthreadslist>> GetPatientThreadDetails(int id)
        {
            Task<List<patientthreadslist>> getPatientsthreadsinfo = null;
            try
            {
                getPatientsthreadsinfo = App.Database.DBConnection().Table<patientthreadslist>().Where(x => x.UserId == id && x.ActiveStatus == 1).ToListAsync();
            }
            catch (Exception e)
            {
                e.Message.ToString();
            }
            return getPatientsthreadsinfo;
        }

        /// <summary>
        /// Selects by ThreadID alone, across all users. The result is a list that can be empty, and
        /// no uniqueness is enforced here.
        /// </summary>
        public static Task<List<patientthreadslist>> GetPatientThreadDetailsByID(int threadid)
        {
            Task<List<patientthreadslist>> getPatientsthreadsinfo = null;
            try
            {
                getPatientsthreadsinfo = App.Database.DBConnection().Table<patientthreadslist>().Where(x => x.ThreadID == threadid).ToListAsync();
            }
            catch (Exception e)
            {
                e.Message.ToString();
            }
            return getPatientsthreadsinfo;
        }
    }
}
