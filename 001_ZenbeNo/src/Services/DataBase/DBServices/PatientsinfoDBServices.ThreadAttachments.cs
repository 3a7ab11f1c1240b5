/*
 * Copies API result lists for thread attachments (photos, reports, prescriptions) and for patient
 * profiles into local database tables, and reads attachment rows back by thread or post ID. Every
 * insert method maps each incoming item field by field onto a new table row and calls InsertAsync;
 * if that throws, it tries UpdateAsync with the same row. The photo and profile inserts also
 * decode a base64 thumbnail, save it into the folder passed in through PCLImageFilePath, and store
 * the returned path on the row. Each getter hands back the query task without awaiting it, or null
 * if building the query throws.
 */
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.Services.DataBase.Tables;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZenbeNo.Services.DataBase.DBServices
{
    public partial class PatientsinfoDBServices
    {

        /// <summary>
        /// Builds a query for the video rows whose PostID equals postid. The task is returned
        /// without being awaited, so a database error surfaces only when the caller awaits it. The
        /// catch covers only exceptions raised while the query is being built, and in that case the
        /// method returns null, so callers should check for null before awaiting.
        /// </summary>
        public static Task<List<patientthreadvideopostlist>> GetThreadVideoDetailsByPostID(int postid)
        {


            Task<List<patientthreadvideopostlist>> Ob_List_details = null;
            try
            {
                Ob_List_details = App.Database.DBConnection().Table<patientthreadvideopostlist>().Where(x => x.PostID == postid).ToListAsync();

            }
            catch (Exception ex)
            {
                // The message is read and discarded, so the failure is swallowed and null is
                // returned.
                ex.Message.ToString();
            }

            return Ob_List_details;
        }


        /// <summary>
        /// The list must not be null, because Count is read outside any try block. Thumbnails are
        /// written into Ifolder, and every row is attempted even after earlier items fail. The
        /// result comes from the last item only: if items 0 and 1 fail and item 2 succeeds, the
        /// method returns true.
        /// </summary>
        public async static Task<bool> InsertPhotoThreadDB(IList<ObjPhotoPostedList> objphotos, PCLStorage.IFolder Ifolder)
        {
            bool InsertStatus = false;

            // An empty list skips the loop, so the method returns false without touching the
            // database.
            if (objphotos.Count > 0)
            {


                for (int i = 0; i < objphotos.Count; i++)
                {
                    patientthreadphotopostlist objphoto = new patientthreadphotopostlist();

                    objphoto.PhotoPostID = objphotos[i].PhotoPostID;

                    objphoto.PostID = objphotos[i].PostID;

                    objphoto.ThreadID = objphotos[i].ThreadID;

                    objphoto.CreatedDate = objphotos[i].CreatedDate;

                    objphoto.ContentLength = objphotos[i].ContentLength;

                    objphoto.PhotoFileName = objphotos[i].PhotoFileName;

                    objphoto.CreatedBy = objphotos[i].CreatedBy;

                    // The large image path is not taken from the source item; it always starts out
                    // blank here.
                    objphoto.LargeImageFilePath = "";

                    objphoto.RefreshDateTime = objphotos[i].RefreshDateTime;

                    // Records the item's index in the incoming list, so display order can be
                    // rebuilt later. For example, the third photo in the list gets ImagePosition
                    // 2.
                    objphoto.ImagePosition = i;

                    try
                    {
                        // Only non-empty strings are decoded. Malformed base64 makes
                        // Convert.FromBase64String throw FormatException, which the catch below
                        // handles by leaving the path empty.
                        if (objphotos[i].PhotoThumbnailBytes != null && objphotos[i].PhotoThumbnailBytes != "")
                        {
                            string Filepath = await ZenbeNo.Utils.PCLImageFilePath.StoreThumbnailImagesWithPath(Ifolder, Convert.FromBase64String(objphotos[i].PhotoThumbnailBytes));


                            objphoto.LocalFilePath = Filepath;

                        }
                        else
                        {
                            objphoto.LocalFilePath = "";

                        }

                    }
                    catch (Exception ex)
                    {
                        // A failed decode or a failed file save does not stop the row from being
                        // written; it is stored with an empty LocalFilePath.
                        ex.ToString();
                        objphoto.LocalFilePath = "";
                    }

                    // Insert-then-update acts as an upsert. Any exception from InsertAsync, not
                    // only a clash with an existing row, leads to an UpdateAsync of the same
                    // object.
                    try
                    {
                        await App.Database.DBConnection().InsertAsync(objphoto);
                        // InsertStatus is overwritten on every pass rather than combined across
                        // items, which is why only the last item decides the return value.
                        InsertStatus = true;

                    }
                    catch (Exception Ex)
                    {
                        try
                        {

                            await App.Database.DBConnection().UpdateAsync(objphoto);
                            InsertStatus = true;
                        }
                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                            // Reached only when both the insert and the update throw for this
                            // item.
                            InsertStatus = false;
                        }

                        // The original insert exception is dropped after the update attempt,
                        // whatever that attempt's outcome.
                        Ex.Message.ToString();
                    }

                }

            }

            return InsertStatus;
        }


        /// <summary>
        /// Returns every photo row for a thread, across all of its posts, as an un-awaited task. No
        /// ordering is applied, so callers needing the original order can sort on ImagePosition.
        /// Returns null if the query cannot be built.
        /// </summary>
        public static Task<List<patientthreadphotopostlist>> GetThreadPhotoDetails(int id)
        {


            Task<List<patientthreadphotopostlist>> Ob_List_details = null;

            try
            {
                Ob_List_details = App.Database.DBConnection().Table<patientthreadphotopostlist>().Where(x => x.ThreadID == id).ToListAsync();

            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }

            return Ob_List_details;
        }


        /// <summary>
        /// Same shape as the thread lookup, but filters photo rows by PostID, so only one post's
        /// photos come back.
        /// </summary>
        public static Task<List<patientthreadphotopostlist>> GetThreadPhotoBYPostID(int id)
        {


            Task<List<patientthreadphotopostlist>> Ob_List_details = null;

            try
            {
                Ob_List_details = App.Database.DBConnection().Table<patientthreadphotopostlist>().Where(x => x.PostID == id).ToListAsync();

            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }

            return Ob_List_details;
        }


        /// <summary>
        /// Same per-item upsert loop as the photo insert, but with no file storage. An empty list
        /// returns false, and the result reflects only the last item processed.
        /// </summary>
        public async static Task<bool> InsertReportThreadDB(IList<ObjMyReportList> objreports)
        {
            bool InsertStatus = false;

            if (objreports.Count > 0)
            {


                for (int i = 0; i < objreports.Count; i++)
                {

                    patientthreadreportlist objdetails = new patientthreadreportlist();

                    objdetails.TodayReportsAndPrescID = objreports[i].TodayReportsAndPrescID;

                    objdetails.ReportID = objreports[i].ReportID;
                    objdetails.PostID = objreports[i].PostID;
                    objdetails.ThreadID = objreports[i].ThreadID;
                    objdetails.LanguageType = objreports[i].LanguageType;
                    objdetails.RefreshDateTime = objreports[i].RefreshDateTime;

                    objdetails.UserID = objreports[i].UserID;
                    objdetails.TestID = objreports[i].TestID;
                    objdetails.TestName = objreports[i].TestName;
                    objdetails.ReportTypeID = objreports[i].ReportTypeID;

                    objdetails.ReportTypeName = objreports[i].ReportTypeName;
                    objdetails.DoctorID = objreports[i].DoctorID;
                    objdetails.DoctorFullName = objreports[i].DoctorFullName;
                    objdetails.DateOfReport = objreports[i].DateOfReport;
                    objdetails.DiagnosticCenterID = objreports[i].DiagnosticCenterID;

                    objdetails.DiagnosticCenterName = objreports[i].DiagnosticCenterName;
                    objdetails.DiagnosticMasterCenterName = objreports[i].DiagnosticMasterCenterName;
                    objdetails.TestOtherCode = objreports[i].TestOtherCode;
                    objdetails.DiagnosticOtherCode = objreports[i].DiagnosticOtherCode;
                    objdetails.DiagnosticUserDefinedName = objreports[i].DiagnosticUserDefinedName;
                    objdetails.DiagnosticUserDefinedName = objreports[i].DiagnosticUserDefinedName;

                    // Upsert step: an insert failure falls back to UpdateAsync of the same row,
                    // and only if both throw does this item count as a failure.
                    try
                    {
                        await App.Database.DBConnection().InsertAsync(objdetails);
                        InsertStatus = true;

                    }
                    catch (Exception Ex)
                    {
                        try
                        {

                            await App.Database.DBConnection().UpdateAsync(objdetails);
                            InsertStatus = true;
                        }
                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                            InsertStatus = false;
                        }

                        Ex.Message.ToString();
                    }

                }

            }

            return InsertStatus;
        }


        /// <summary>
        /// Returns all report rows whose ThreadID matches, as an un-awaited task, or null if the
        /// query cannot be built.
        /// </summary>
        public static Task<List<patientthreadreportlist>> GetThreadReportDetails(int id)
        {


            Task<List<patientthreadreportlist>> Ob_List_details = null;

            try
            {
                Ob_List_details = App.Database.DBConnection().Table<patientthreadreportlist>().Where(x => x.ThreadID == id).ToListAsync();

            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }

            return Ob_List_details;
        }

        /// <summary>
        /// Filters report rows by PostID, not by a report ID, so id here must be a post identifier.
        /// </summary>
        public static Task<List<patientthreadreportlist>> GetThreadReportBYID(int id)
        {


            Task<List<patientthreadreportlist>> Ob_List_details = null;

            try
            {
                Ob_List_details = App.Database.DBConnection().Table<patientthreadreportlist>().Where(x => x.PostID == id).ToListAsync();

            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }

            return Ob_List_details;
        }

        /// <summary>
        /// Same insert-or-update loop for prescriptions. These rows use the mixed-case UserId,
        /// PostId and ThreadId properties, which the two prescription getters below filter on. An
        /// empty list returns false.
        /// </summary>
        public async static Task<bool> InsertPrescriptionDB(IList<ObjMyPrescriptionsList> objdetailsiption)
        {
            bool InsertStatus = false;

            if (objdetailsiption.Count > 0)
            {


                for (int i = 0; i < objdetailsiption.Count; i++)
                {

                    patientthreadprescriptionslist objdetails = new patientthreadprescriptionslist();

                    objdetails.TodayReportsAndPrescID = objdetailsiption[i].TodayReportsAndPrescID;

                    objdetails.UserId = objdetailsiption[i].UserId;
                    objdetails.PostId = objdetailsiption[i].PostId;
                    objdetails.ThreadId = objdetailsiption[i].ThreadId;
                    objdetails.LanguageType = objdetailsiption[i].LanguageType;
                    objdetails.RefreshDateTime = objdetailsiption[i].RefreshDateTime;

                    objdetails.DoctorID = objdetailsiption[i].DoctorID;
                    objdetails.DateOfPrescription = objdetailsiption[i].DateOfPrescription;
                    objdetails.HospitalName = objdetailsiption[i].HospitalName;
                    objdetails.UpdatedBy = objdetailsiption[i].UpdatedBy;
                    objdetails.PrescriptionEndDate = objdetailsiption[i].PrescriptionEndDate;

                    objdetails.MyMedicineId = objdetailsiption[i].MyMedicineId;
                    objdetails.DoctorFullName = objdetailsiption[i].DoctorFullName;
                    objdetails.ProblemDetails = objdetailsiption[i].ProblemDetails;
                    objdetails.StatusID = objdetailsiption[i].StatusID;
                    objdetails.PrescriptionStatusName = objdetailsiption[i].PrescriptionStatusName;

                    objdetails.StatusDatetime = objdetailsiption[i].StatusDatetime;
                    objdetails.IsPharmacyResponded = objdetailsiption[i].IsPharmacyResponded;



                    // As in the other inserts, the status after the loop reflects only whether
                    // this final item was stored.
                    try
                    {
                        await App.Database.DBConnection().InsertAsync(objdetails);
                        InsertStatus = true;

                    }
                    catch (Exception Ex)
                    {
                        try
                        {

                            await App.Database.DBConnection().UpdateAsync(objdetails);
                            InsertStatus = true;
                        }
                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                            InsertStatus = false;
                        }

                        Ex.Message.ToString();
                    }

                }

            }

            return InsertStatus;

        }


        /// <summary>
        /// Filters prescription rows on ThreadId and returns the un-awaited query task, or null if
        /// building it throws.
        /// </summary>
        public static Task<List<patientthreadprescriptionslist>> GetThreadPrescriptionDetails(int id)
        {


            Task<List<patientthreadprescriptionslist>> Ob_List_details = null;

            try
            {
                Ob_List_details = App.Database.DBConnection().Table<patientthreadprescriptionslist>().Where(x => x.ThreadId == id).ToListAsync();

            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }

            return Ob_List_details;
        }


        /// <summary>
        /// Despite the name, matches prescription rows by PostId and returns the un-awaited task,
        /// or null on a build failure.
        /// </summary>
        public static Task<List<patientthreadprescriptionslist>> GetThreadPrescriptionBYID(int postid)
        {


            Task<List<patientthreadprescriptionslist>> Ob_List_details = null;

            try
            {
                Ob_List_details = App.Database.DBConnection().Table<patientthreadprescriptionslist>().Where(x => x.PostId == postid).ToListAsync();

            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }

            return Ob_List_details;
        }

        /// <summary>
        /// Unlike the other inserts, the whole body sits inside a try, so a null list raises
        /// NullReferenceException and the outer catch returns false. The method also writes back
        /// into the caller's items: a null RefreshDateTime, CountryCode or LanguageType is replaced
        /// with "" on the input objects as well as on the stored row.
        /// </summary>
        public async static Task<bool> InsertPatientDetailstoDB_Ph(IList<ObjUsersProfileList> ObjPatientProfile, PCLStorage.IFolder Folder)

        {
            bool InsertStatus = false;

            try
            {


                patientslist ObjProfile = new patientslist();

                if (ObjPatientProfile.Count > 0)
                {
                    for (int i = 0; i < ObjPatientProfile.Count; i++)
                    {
                        // A fresh row object is created on every pass, so no field value carries
                        // over from the previous profile.
                        ObjProfile = new patientslist();

                        ObjProfile.DoctorID = ObjPatientProfile[i].DoctorID;

                        ObjProfile.MyDoctorsID = ObjPatientProfile[i].MyDoctorsID;

                        ObjProfile.UserID = ObjPatientProfile[i].UserID;

                        ObjProfile.UserName = ObjPatientProfile[i].UserName;

                        ObjProfile.IsHS = ObjPatientProfile[i].IsHS;
                        ObjProfile.ConnectionStatusID = ObjPatientProfile[i].ConnectionStatusID;

                        ObjProfile.CommunicationOfferingTypeID = ObjPatientProfile[i].CommunicationOfferingTypeID;

                        ObjProfile.CommunicationTypeID = ObjPatientProfile[i].CommunicationTypeID;

                        ObjProfile.FirstName = ObjPatientProfile[i].FirstName;
                        ObjProfile.LastName = ObjPatientProfile[i].LastName;
                        ObjProfile.GenderID = ObjPatientProfile[i].GenderID;
                        ObjProfile.Locality = ObjPatientProfile[i].Locality;
                        ObjProfile.PhotoPath = ObjPatientProfile[i].PhotoPath;
                        ObjProfile.CountryId = ObjPatientProfile[i].CountryId;
                        ObjProfile.ContactNumber = ObjPatientProfile[i].ContactNumber;

                        ObjProfile.GenderName = ObjPatientProfile[i].GenderName;
                        ObjProfile.TypeOfImage = ObjPatientProfile[i].TypeOfImage;

                        ObjProfile.LargeImageFilePath = "";

                        ObjProfile.OTP = ObjPatientProfile[i].OTP;

                        ObjProfile.PatientStatus = ObjPatientProfile[i].PatientStatus;

                        // Every stored profile starts with ProfileStatus 0, whatever the source
                        // item holds.
                        ObjProfile.ProfileStatus = 0;



                        try
                        {
                            if (ObjPatientProfile[i].ThumbnailBytes != null && ObjPatientProfile[i].ThumbnailBytes != "" && ObjPatientProfile[i].ThumbnailBytes.Length > 0)
                            {
                                string Filepath = await ZenbeNo.Utils.PCLImageFilePath.StoreThumbnailImagesWithPath(Folder, Convert.FromBase64String(ObjPatientProfile[i].ThumbnailBytes));

                                ObjProfile.LocalFilePath = Filepath.ToString();
                            }

                            else
                            {
                                // With no thumbnail, a bundled placeholder image name is stored
                                // instead. Android and iOS use "user.png", and UWP and WPF use
                                // "Assets/user.png". On any other platform LocalFilePath is left
                                // at its default.
                                if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                                {
                                    string filepath = "user.png";
                                    ObjProfile.LocalFilePath = filepath.ToString();
                                   
                                }
                                if (Device.RuntimePlatform == Device.UWP || Device.RuntimePlatform == Device.WPF)
                                {
                                    string filepath = "Assets/user.png";
                                    ObjProfile.LocalFilePath = filepath.ToString();
                                   
                                }
                               

                            }

                        }
                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                            // A decode or save failure clears the path but still lets the profile
                            // be written.
                            ObjProfile.LocalFilePath = "";
                        }

                        try
                        {
                            // A null refresh time is normalised to an empty string on both the
                            // source item and the row.
                            if (ObjPatientProfile[i].RefreshDateTime == null)
                            {
                                ObjPatientProfile[i].RefreshDateTime = "";
                                ObjProfile.RefreshDateTime = "";
                            }
                            else
                            {
                                ObjProfile.RefreshDateTime = ObjPatientProfile[i].RefreshDateTime;
                            }

                        }
                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                            ObjProfile.RefreshDateTime = "";

                        }

                        try
                        {
                            // CountryCode is normalised here before the concatenation below, so
                            // the mobile number never contains a literal null.
                            if (ObjPatientProfile[i].CountryCode == null)
                            {

                                ObjPatientProfile[i].CountryCode = "";

                                ObjProfile.CountryCode = "";
                            }
                            else
                            {
                                ObjProfile.CountryCode = ObjPatientProfile[i].CountryCode;

                            }
                        }
                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                            ObjProfile.CountryCode = "";
                        }

                        // Joins the code and number with a space. For example, "+44" and "1234567"
                        // give "+44 1234567". When CountryCode was null it has become "", so the
                        // result is " 1234567" with a leading space.
                        ObjProfile.MobileNumber = ObjPatientProfile[i].CountryCode + " " + ObjPatientProfile[i].ContactNumber;

                        // A null language becomes "" on both the row and the input item. Non-null
                        // values are copied unchanged.
                        if (ObjPatientProfile[i].LanguageType != null)
                        {
                            ObjProfile.LanguageType = ObjPatientProfile[i].LanguageType;

                        }
                        else
                        {
                            ObjProfile.LanguageType = "";
                            ObjPatientProfile[i].LanguageType = "";
                        }


                        // Insert-or-update for the profile row, following the same pattern as the
                        // attachment tables, with the status again overwritten per item.
                        try
                        {
                            await App.Database.DBConnection().InsertAsync(ObjProfile);
                            InsertStatus = true;

                        }
                        catch (Exception Ex)
                        {
                            try
                            {

                                await App.Database.DBConnection().UpdateAsync(ObjProfile);
                                InsertStatus = true;
                            }
                            catch (Exception ex)
                            {
                                ex.Message.ToString();
                                InsertStatus = false;
                            }

                            Ex.Message.ToString();
                        }

                    }

                }

            }
            catch (Exception ex)
            {
                // Catches anything thrown outside the per-item handlers, such as a null list, and
                // forces the result to false even if earlier profiles were already written.
                ex.Message.ToString();
                InsertStatus = false;
            }

            return InsertStatus;


        }



    }

}
