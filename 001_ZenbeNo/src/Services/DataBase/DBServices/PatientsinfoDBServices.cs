/*
 * Copies records received as web API models into local database tables and reads them back by
 * doctor, user or status. The insert methods map each incoming item field by field onto a table
 * row and turn null strings into empty ones, in most cases writing those empty strings back into
 * the caller's items as well. They then try an insert and fall back to an update of the same row
 * object when the insert throws. Patient rows also get a local thumbnail path, taken either from
 * decoded base64 bytes stored through PCLImageFilePath or from a bundled default image chosen by
 * platform. The query methods return the connection's pending list task without awaiting it, or
 * return null if building the query throws. All reads and writes go through
 * App.Database.DBConnection().
 */
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Utils;
using PCLStorage;
using System;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZenbeNo.Services.DataBase.DBServices
{
    public partial class PatientsinfoDBServices
    {
        /// <summary>
        /// Writes each patient profile into the patientslist table and blocks on each insert or
        /// update with Wait() rather than awaiting it; the thumbnail step is still awaited, which
        /// is why the method is async. The returned flag is set for each item and overwritten on
        /// every pass, so it reflects only the last item's write: with three items where the second
        /// fails and the third succeeds, the result is true. An empty list writes nothing and
        /// returns false. A null list throws inside the outer try and also returns false.
        /// </summary>
        public static async Task<Boolean> InsertPatientDetailstoDB(IList<ObjUsersProfileList> ObjPatientProfile,IFolder Folder)
        {
            Boolean InsertStatus = false;

            try
            {
                patientslist ObjProfile = new patientslist();

                if (ObjPatientProfile.Count > 0)
                {
                    for (int i = 0; i < ObjPatientProfile.Count; i++)
                    {
                        // A fresh row object is made for each item, so fields set for one patient
                        // are never carried into the next row.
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
                        // These two fields get fixed values instead of being copied from the
                        // source item, so every row written here, by insert or update, carries an
                        // empty large image path and a profile status of 0.
                        ObjProfile.LargeImageFilePath = "";
                        ObjProfile.OTP = ObjPatientProfile[i].OTP;
                        ObjProfile.PatientStatus = ObjPatientProfile[i].PatientStatus;
                        ObjProfile.ProfileStatus = 0;

                        try
                        {
                            // A thumbnail is stored only when the base64 text is neither null nor
                            // empty; the Length check repeats the empty test. Decoding happens
                            // before storage, so malformed base64 throws FormatException, and the
                            // catch below turns that into an empty LocalFilePath.
                            if ((ObjPatientProfile[i].ThumbnailBytes != null) && (ObjPatientProfile[i].ThumbnailBytes != "") && (ObjPatientProfile[i].ThumbnailBytes.Length > 0))
                            {
                                String thumbnailImagePath = await PCLImageFilePath.StoreThumbnailImagesWithPath(Folder, Convert.FromBase64String(ObjPatientProfile[i].ThumbnailBytes));

                                ObjProfile.LocalFilePath = thumbnailImagePath.ToString();
                            }

                            else
                            {
                                // Without thumbnail bytes, a bundled default image is used: a bare
                                // file name on Android and iOS, and a path under Assets on WPF and
                                // UWP. On any other platform neither branch runs, and
                                // LocalFilePath keeps whatever value a new patientslist starts
                                // with.
                                if ((Device.RuntimePlatform == "Android") || (Device.RuntimePlatform == "iOS"))
                                {
                                    String imagepath = "user.png";

                                    ObjProfile.LocalFilePath = imagepath.ToString();
                                }

                                if ((Device.RuntimePlatform == "WPF") || (Device.RuntimePlatform == "UWP"))
                                {
                                    String imagepath = "Assets/user.png";

                                    ObjProfile.LocalFilePath = imagepath.ToString();
                                }
                            }
                        }

                        catch (Exception Ex)
                        {
                            // The exception text is read and thrown away and nothing is logged, so
                            // a failure here shows up only as the empty fallback path.
                            Ex.Message.ToString();

                            ObjProfile.LocalFilePath = "";
                        }

                        try
                        {
                            // A null refresh time is replaced with an empty string on both the row
                            // and the caller's item, so the caller sees the normalised value after
                            // the call.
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
                            // The country code gets the same null-to-empty treatment, and the
                            // source item is updated too; the mobile number built below reads it
                            // from the source item.
                            if (ObjPatientProfile[i].CountryCode != null)
                            {
                                ObjProfile.CountryCode = ObjPatientProfile[i].CountryCode;
                            }
                            else
                            {
                                ObjPatientProfile[i].CountryCode = "";

                                ObjProfile.CountryCode = "";
                            }
                        }

                        catch (Exception ex)
                        {
                            ex.Message.ToString();

                            ObjProfile.CountryCode = "";
                        }

                        // For country code 44 and contact number 12345, the result is "44 12345".
                        // With a null code it becomes " 12345", with a leading space. A null
                        // ContactNumber gives "44 ", because string concatenation treats null as
                        // empty.
                        ObjProfile.MobileNumber = ObjPatientProfile[i].CountryCode + " " + ObjPatientProfile[i].ContactNumber;

                        // LanguageType is normalised the same way, but outside a try block.
                        if (ObjPatientProfile[i].LanguageType != null)
                        {
                            ObjProfile.LanguageType = ObjPatientProfile[i].LanguageType;
                        }

                        else
                        {
                            ObjProfile.LanguageType = "";

                            ObjPatientProfile[i].LanguageType = "";
                        }

                        try
                        {
                            // Wait() blocks the calling thread until the insert finishes. A
                            // failure arrives wrapped in an AggregateException, which the catch
                            // below still handles because it catches Exception.
                            Task AssociatedUsersTask = App.Database.DBConnection().InsertAsync(ObjProfile);
                            AssociatedUsersTask.Wait();

                            InsertStatus = true;
                        }

                        catch (Exception Ex)
                        {
                            // When the insert throws, the same row object is written with
                            // UpdateAsync instead, so syncing a patient again changes the stored
                            // row rather than counting as a failure. The item counts as failed
                            // only if the update also throws.
                            try
                            {
                                Task UpdateDetails = App.Database.DBConnection().UpdateAsync(ObjProfile);
                                UpdateDetails.Wait();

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

            catch (Exception Ex)
            {
                // An error outside the per-item handlers, such as a null item in the list, ends
                // the loop early. Rows already written stay in the table, and the method returns
                // false.
                Ex.Message.ToString();
                InsertStatus = false;
            }

            return InsertStatus;
        }

        /// <summary>
        /// Does the same mapping and null-to-empty normalisation as InsertPatientDetailstoDB, field
        /// for field, but awaits the insert and update calls instead of blocking on Wait(), so the
        /// calling thread is not held while each write runs. Items are still written one after
        /// another in list order. The returned flag again reflects only the last item's write, and
        /// an empty or null list returns false.
        /// </summary>
        public static async Task<Boolean> InsertPatientListtoDB(IList<ObjUsersProfileList> ObjPatientProfile, IFolder Folder)
        {
            Boolean InsertStatus = false;

            try
            {
                patientslist ObjProfile = new patientslist();

                if (ObjPatientProfile.Count > 0)
                {
                    for (int i = 0; i < ObjPatientProfile.Count; i++)
                    {
                        // A new row for each item, as in the blocking variant, so no values carry
                        // over between patients.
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
                        ObjProfile.ProfileStatus = 0;

                        try
                        {
                            if ((ObjPatientProfile[i].ThumbnailBytes != null) && (ObjPatientProfile[i].ThumbnailBytes != "") && (ObjPatientProfile[i].ThumbnailBytes.Length > 0))
                            {
                                String thumbnailImagePath = await PCLImageFilePath.StoreThumbnailImagesWithPath(Folder, Convert.FromBase64String(ObjPatientProfile[i].ThumbnailBytes));

                                ObjProfile.LocalFilePath = thumbnailImagePath.ToString();
                            }

                            else
                            {
                                // A platform outside these four leaves LocalFilePath unset, in the
                                // same way as the blocking variant.
                                if ((Device.RuntimePlatform == "Android") || (Device.RuntimePlatform == "iOS"))
                                {
                                    String imagepath = "user.png";

                                    ObjProfile.LocalFilePath = imagepath.ToString();
                                }

                                if ((Device.RuntimePlatform == "WPF") || (Device.RuntimePlatform == "UWP"))
                                {
                                    String imagepath = "Assets/user.png";

                                    ObjProfile.LocalFilePath = imagepath.ToString();
                                }
                            }
                        }

                        catch (Exception Ex)
                        {
                            Ex.Message.ToString();

                            ObjProfile.LocalFilePath = "";
                        }

                        try
                        {
                            if (ObjPatientProfile[i].RefreshDateTime == null)
                            {
                                // The caller's item is changed too, so after the call its null
                                // refresh time, country code and language type all read as empty
                                // strings.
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
                            if (ObjPatientProfile[i].CountryCode != null)
                            {
                                ObjProfile.CountryCode = ObjPatientProfile[i].CountryCode;
                            }
                            else
                            {
                                ObjPatientProfile[i].CountryCode = "";

                                ObjProfile.CountryCode = "";
                            }
                        }

                        catch (Exception ex)
                        {
                            ex.Message.ToString();

                            ObjProfile.CountryCode = "";
                        }

                        ObjProfile.MobileNumber = ObjPatientProfile[i].CountryCode + " " + ObjPatientProfile[i].ContactNumber;

                        if (ObjPatientProfile[i].LanguageType != null)
                        {
                            ObjProfile.LanguageType = ObjPatientProfile[i].LanguageType;
                        }

                        else
                        {
                            ObjProfile.LanguageType = "";

                            ObjPatientProfile[i].LanguageType = "";
                        }

                        try
                        {
                            // Because this call is awaited, a failed insert raises the original
                            // exception rather than an AggregateException; the catch then tries an
                            // update of the same row.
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

            catch (Exception Ex)
            {
                Ex.Message.ToString();
                InsertStatus = false;
            }

            return InsertStatus;
        }

        /// <summary>
        /// Returns the pending query task for the doctor's rows whose PatientStatus is true, and
        /// the caller awaits it. If building the query throws, the error is swallowed and null is
        /// returned, so awaiting the result without a null check throws NullReferenceException.
        /// </summary>
        public static Task<List<patientslist>> GetPatientDetails(int doctorid)
        {
            Task<List<patientslist>> objusersprofile = null;

            try
            {
                objusersprofile = App.Database.DBConnection().Table<patientslist>()
                                                .Where(x => x.DoctorID == doctorid && x.PatientStatus == true)
                                                    .ToListAsync();
            }

            catch (Exception Ex)
            {
                Ex.Message.ToString();
            }

            return objusersprofile;
        }

        /// <summary>
        /// Runs exactly the same filter as GetPatientDetails, matching the doctor with
        /// PatientStatus true, and returns null on error in the same way.
        /// </summary>
        public static Task<List<patientslist>> GetPatiDetails(int doctorid)
        {
            Task<List<patientslist>> objusersprofile = null;

            try
            {
                objusersprofile = App.Database.DBConnection().Table<patientslist>()
                                                .Where(x => x.DoctorID == doctorid && x.PatientStatus == true)
                                                    .ToListAsync();
            }

            catch (Exception Ex)
            {
                Ex.Message.ToString();
            }

            return objusersprofile;
        }

        /// <summary>
        /// Selects the doctor's rows whose ConnectionStatusID is 1, whatever their PatientStatus.
        /// This set can therefore include rows that GetPatientDetails leaves out, and leave out
        /// rows it includes.
        /// </summary>
        public static Task<List<patientslist>> GetPatientDetailsByID(int doctorid)
        {
            Task<List<patientslist>> objusersprofile = null;

            try
            {
                objusersprofile = App.Database.DBConnection().Table<patientslist>().Where(x => x.DoctorID == doctorid && x.ConnectionStatusID == 1)
                                                .ToListAsync();
            }

            catch (Exception Ex)
            {
                Ex.Message.ToString();
            }

            return objusersprofile;
        }

        /// <summary>
        /// Selects the doctor's rows with PatientStatus false, leaving out those whose
        /// ConnectionStatusID is 7. Rows with PatientStatus true never appear here, so this set
        /// never overlaps with GetPatientDetails for the same doctor.
        /// </summary>
        public static Task<List<patientslist>> GetInActPatientDetailsByID(int doctorid)
        {
            Task<List<patientslist>> objusersprofile = null;

            try
            {
                objusersprofile = App.Database.DBConnection().Table<patientslist>()
                                                     .Where(x => x.DoctorID == doctorid && x.PatientStatus == false && x.ConnectionStatusID != 7)
                                                        .ToListAsync();
            }

            catch (Exception Ex)
            {
                Ex.Message.ToString();
            }

            return objusersprofile;
        }


        /// <summary>
        /// Returns every row of patientslist, for all doctors, with no filter, or null if the query
        /// cannot be built.
        /// </summary>
        public static Task<List<patientslist>> GetPatientDetailsList()
        {
            Task<List<patientslist>> objusersprofile = null;

            try
            {
                objusersprofile = App.Database.DBConnection().Table<patientslist>().ToListAsync();
            }

            catch (Exception Ex)
            {
                Ex.Message.ToString();
            }

            return objusersprofile;
        }

        /// <summary>
        /// The filter uses UserID alone, with no doctor condition, so callers must handle a list of
        /// zero or several matches rather than a single row.
        /// </summary>
        public static Task<List<patientslist>> GetPatientsByID(int userid)
        {
            Task<List<patientslist>> objusersprofile = null;

            try
            {
                objusersprofile = App.Database.DBConnection().Table<patientslist>().Where(x => x.UserID == userid)
                                                .ToListAsync();
            }

            catch (Exception Ex)
            {
                Ex.Message.ToString();
            }

            return objusersprofile;
        }

        /// <summary>
        /// Writes each item into patientprofiledetails, awaiting each write, with the same
        /// insert-then-update pattern as the patient list methods. A null refresh time or language
        /// type, and a missing gender name, become empty strings on both the row and the caller's
        /// item. The returned flag reflects only the last item. An empty list returns false, and a
        /// null list is caught and returns false.
        /// </summary>
        public static async Task<Boolean> InsertPatientProfiletoDB(IList<ObjPatientProfieList> ObjPatientProfile)
        {
            Boolean InsertStatus = false;

            try
            {
                patientprofiledetails ObjProfile = new patientprofiledetails();

                if (ObjPatientProfile.Count > 0)
                {
                    for (int i = 0; i < ObjPatientProfile.Count; i++)
                    {
                        // A new row for each profile, so fields from one user are not carried into
                        // the next.
                        ObjProfile = new patientprofiledetails();

                        ObjProfile.UserId = ObjPatientProfile[i].UserId;
                        ObjProfile.PatientName = ObjPatientProfile[i].PatientName;
                        ObjProfile.Height = ObjPatientProfile[i].Height;
                        ObjProfile.weight = ObjPatientProfile[i].weight;
                        ObjProfile.Age = ObjPatientProfile[i].Age;
                        ObjProfile.BpInfo = ObjPatientProfile[i].BpInfo;
                        ObjProfile.DiabetiesInfo = ObjPatientProfile[i].DiabetiesInfo;
                        ObjProfile.CholestrolInfo = ObjPatientProfile[i].CholestrolInfo;
                        ObjProfile.FirstName = ObjPatientProfile[i].FirstName;
                        ObjProfile.LastName = ObjPatientProfile[i].LastName;
                        ObjProfile.DOB = ObjPatientProfile[i].DOB;
                        ObjProfile.HeightUomId = ObjPatientProfile[i].HeightUomId;
                        ObjProfile.WeightUomId = ObjPatientProfile[i].WeightUomId;
                        ObjProfile.HeightUomName = ObjPatientProfile[i].HeightUomName;
                        ObjProfile.WeightUomName = ObjPatientProfile[i].WeightUomName;
                        ObjProfile.WeightUomSymbol = ObjPatientProfile[i].WeightUomSymbol;
                        ObjProfile.HeightUomSymbol = ObjPatientProfile[i].HeightUomSymbol;

                        try
                        {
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
                            if (ObjPatientProfile[i].LanguageType != null)
                            {
                                ObjProfile.LanguageType = ObjPatientProfile[i].LanguageType;
                            }
                            else
                            {
                                ObjProfile.LanguageType = "";

                                ObjPatientProfile[i].LanguageType = "";
                            }
                        }

                        catch (Exception ex)
                        {
                            ex.Message.ToString();

                            ObjProfile.LanguageType = "";
                        }

                        try
                        {
                            // A non-zero GenderID is copied, and zero stays zero on both the row
                            // and the source item, so the stored ID always equals the source
                            // value.
                            if (ObjPatientProfile[i].GenderID != 0)
                            {
                                ObjProfile.GenderID = ObjPatientProfile[i].GenderID;
                            }
                            else
                            {
                                ObjProfile.GenderID = 0;

                                ObjPatientProfile[i].GenderID = 0;
                            }
                        }

                        catch (Exception ex)
                        {
                            ex.Message.ToString();

                            ObjProfile.GenderID = 0;
                        }

                        try
                        {
                            // A GenderName that is empty, null or the literal text "null" is
                            // replaced with an empty string on both the row and the source item.
                            // These comparisons use string operators that accept null, so none of
                            // them can throw.
                            if ((ObjPatientProfile[i].GenderName != "") && (ObjPatientProfile[i].GenderName != null) && (ObjPatientProfile[i].GenderName != "null"))
                            {
                                ObjProfile.GenderName = ObjPatientProfile[i].GenderName;
                            }
                            else
                            {
                                ObjProfile.GenderName = "";

                                ObjPatientProfile[i].GenderName = "";
                            }
                        }

                        catch (Exception ex)
                        {
                            ex.Message.ToString();

                            ObjProfile.GenderName = "";
                        }

                        try
                        {
                            // Each profile is inserted first. If the insert throws, the same row
                            // object is retried as an update, and a failed update marks this item
                            // as false.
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

            catch (Exception Ex)
            {
                Ex.Message.ToString();
                InsertStatus = false;
            }

            return InsertStatus;
        }

        /// <summary>
        /// Returns the pending query for profile rows with the given UserId, or null if building
        /// the query throws.
        /// </summary>
        public static Task<List<patientprofiledetails>> GetPatientProfile(int userid)
        {
            Task<List<patientprofiledetails>> objusersprofile = null;

            try
            {
                objusersprofile = App.Database.DBConnection().Table<patientprofiledetails>().Where(x => x.UserId == userid)
                                                .ToListAsync();
            }

            catch (Exception Ex)
            {
                Ex.Message.ToString();
            }

            return objusersprofile;
        }

        /// <summary>
        /// Stores only the first element of the list as a patienthealthdetails row, and any further
        /// elements are ignored. There is no outer try block, so a null list or a null Comments
        /// value throws to the caller instead of returning false. An empty list writes nothing and
        /// returns false.
        /// </summary>
        public static async Task<Boolean> InsertBMIDetailsAsync(IList<ObjBMIINfoList> UserBMISavetoDB)

        {
            Boolean result = false;

            if (UserBMISavetoDB.Count > 0)
            {
                patienthealthdetails ObjUserBMIDetails = new patienthealthdetails();

                ObjUserBMIDetails.UserID = UserBMISavetoDB[0].UserID;
                ObjUserBMIDetails.BMIInfoID = UserBMISavetoDB[0].BMIInfoID;
                ObjUserBMIDetails.Height = UserBMISavetoDB[0].Height;
                ObjUserBMIDetails.Weight = UserBMISavetoDB[0].Weight;
                ObjUserBMIDetails.HeightUomId = UserBMISavetoDB[0].HeightUomId;
                ObjUserBMIDetails.WeightUomId = UserBMISavetoDB[0].WeightUomId;
                ObjUserBMIDetails.BMIValue = UserBMISavetoDB[0].BMIValue;
                ObjUserBMIDetails.DateOfMeasurement = UserBMISavetoDB[0].DateOfMeasurement;
                ObjUserBMIDetails.WeightCategory = UserBMISavetoDB[0].WeightCategory;
                ObjUserBMIDetails.AssociatedHealthRisk = UserBMISavetoDB[0].AssociatedHealthRisk;
                ObjUserBMIDetails.ColourCodes = UserBMISavetoDB[0].ColourCodes;
                ObjUserBMIDetails.HeightUomSymbol = UserBMISavetoDB[0].HeightUomSymbol;
                ObjUserBMIDetails.WeightUomSymbol = UserBMISavetoDB[0].WeightUomSymbol;
                ObjUserBMIDetails.CreatedBy = UserBMISavetoDB[0].CreatedBy;
                ObjUserBMIDetails.UpdatedBy = UserBMISavetoDB[0].UpdatedBy;
                ObjUserBMIDetails.RefreshDateTime = UserBMISavetoDB[0].RefreshDateTime;
                // Comments is converted with ToString(), so a null Comments throws
                // NullReferenceException here, and the method fails before any write.
                ObjUserBMIDetails.Comments = UserBMISavetoDB[0].Comments.ToString();

                // Unlike in the patient methods, the empty replacement goes only onto the row; the
                // caller's item keeps its null Languagetype.
                if (UserBMISavetoDB[0].Languagetype == null)
                {
                    ObjUserBMIDetails.Languagetype = "";
                }

                else
                {
                    ObjUserBMIDetails.Languagetype = UserBMISavetoDB[0].Languagetype;
                }

                try
                {
                    ObjUserBMIDetails.HeightUomName = UserBMISavetoDB[0].HeightUomName;
                }

                catch (Exception Ex)
                {
                    Ex.ToString();
                }

                try
                {
                    // DateOfMeasurement must match "dd-MM-yyyy" exactly, and the null provider
                    // means the current culture is used. A parsed value is rewritten with slashes
                    // in place of dashes. In the output format "/" stands for the culture's date
                    // separator, so under a culture whose separator is a dot, the stored text uses
                    // dots instead.
                    DateTime date = DateTime.ParseExact(UserBMISavetoDB[0].DateOfMeasurement, "dd-MM-yyyy", null);

                    ObjUserBMIDetails.DateFormat = date.ToString("dd/MM/yyyy");
                }

                catch(Exception Ex)
                {
                    Ex.Message.ToString();

                    // When parsing fails, including for a null date, DateFormat falls back to the
                    // raw DateOfMeasurement text, so this column can hold either format.
                    ObjUserBMIDetails.DateFormat = UserBMISavetoDB[0].DateOfMeasurement;
                }
                try
                {
                    ObjUserBMIDetails.WeightUomName = UserBMISavetoDB[0].WeightUomName;
                }

                catch (Exception Ex)
                {
                    Ex.ToString();
                }

                try
                {
                    // The row is inserted first. If that throws, the same row is retried as an
                    // update, and the result becomes false only if the update also fails.
                    await App.Database.DBConnection().InsertAsync(ObjUserBMIDetails);

                    result = true;
                }

                catch(Exception Ex)
                {
                    Ex.Message.ToString();

                    try
                    {
                        await App.Database.DBConnection().UpdateAsync(ObjUserBMIDetails);

                        result = true;
                    }

                    catch(Exception ex)
                    {
                        ex.Message.ToString();

                        result = false;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the pending query for one user's health rows, or null if the query cannot be
        /// built.
        /// </summary>
        public static Task<List<patienthealthdetails>> GetBMIDetailsByID(int userid)
        {
            Task<List<patienthealthdetails>> objusersprofile = null;

            try
            {
                objusersprofile = App.Database.DBConnection().Table<patienthealthdetails>().Where(x => x.UserID == userid)
                                                .ToListAsync();
            }

            catch (Exception Ex)
            {
                Ex.Message.ToString();
            }

            return objusersprofile;
        }

        /// <summary>
        /// Writes every element of the list into bmihistory, one row per measurement in list order,
        /// with the insert-then-update fallback for each row. The result reflects only the last row
        /// written. There is no outer try, so a null Comments on any item throws to the caller:
        /// rows written for earlier items stay in the table, and later items are skipped.
        /// </summary>
        public static async Task<Boolean> InsertBMIHistDetailsAsync(IList<ObjBMIHistoryInfoList> UserBMISavetoDB)

        {
            Boolean result = false;

            if (UserBMISavetoDB.Count > 0)
            {
                for (int i = 0; i < UserBMISavetoDB.Count; i++)
                {
                    // A new row object for each measurement, so values from one history entry are
                    // not carried into the next.
                    bmihistory ObjUserBMIDetails = new bmihistory();

                    ObjUserBMIDetails.UserID = UserBMISavetoDB[i].UserID;
                    ObjUserBMIDetails.BMIInfoID = UserBMISavetoDB[i].BMIInfoID;
                    ObjUserBMIDetails.Height = UserBMISavetoDB[i].Height;
                    ObjUserBMIDetails.Weight = UserBMISavetoDB[i].Weight;
                    ObjUserBMIDetails.HeightUomId = UserBMISavetoDB[i].HeightUomId;
                    ObjUserBMIDetails.WeightUomId = UserBMISavetoDB[i].WeightUomId;
                    ObjUserBMIDetails.BMIValue = UserBMISavetoDB[i].BMIValue;
                    ObjUserBMIDetails.DateOfMeasurement = UserBMISavetoDB[i].DateOfMeasurement;
                    ObjUserBMIDetails.WeightCategory = UserBMISavetoDB[i].WeightCategory;
                    ObjUserBMIDetails.AssociatedHealthRisk = UserBMISavetoDB[i].AssociatedHealthRisk;
                    ObjUserBMIDetails.ColourCodes = UserBMISavetoDB[i].ColourCodes;
                    ObjUserBMIDetails.HeightUomSymbol = UserBMISavetoDB[i].HeightUomSymbol;
                    ObjUserBMIDetails.WeightUomSymbol = UserBMISavetoDB[i].WeightUomSymbol;
                    ObjUserBMIDetails.CreatedBy = UserBMISavetoDB[i].CreatedBy;
                    ObjUserBMIDetails.UpdatedBy = UserBMISavetoDB[i].UpdatedBy;
                    ObjUserBMIDetails.RefreshDateTime = UserBMISavetoDB[i].RefreshDateTime;
                    // As in InsertBMIDetailsAsync, a null Comments throws here. Because it sits
                    // outside any try, it ends the loop for all remaining items.
                    ObjUserBMIDetails.Comments = UserBMISavetoDB[i].Comments.ToString();

                    if(UserBMISavetoDB[i].Languagetype == null)
                    {
                        ObjUserBMIDetails.Languagetype = "";
                    }

                    else
                    {
                        ObjUserBMIDetails.Languagetype = UserBMISavetoDB[i].Languagetype;
                    }

                    try
                    {
                        // The same date rewrite as for the single BMI row is applied: dashes in,
                        // the culture's separator out, and the raw text kept when parsing fails.
                        DateTime date = DateTime.ParseExact(UserBMISavetoDB[i].DateOfMeasurement, "dd-MM-yyyy", null);

                        ObjUserBMIDetails.DateFormat = date.ToString("dd/MM/yyyy");
                    }

                    catch (Exception Ex)
                    {
                        Ex.Message.ToString();

                        ObjUserBMIDetails.DateFormat = UserBMISavetoDB[i].DateOfMeasurement;
                    }

                    try
                    {
                        ObjUserBMIDetails.HeightUomName = UserBMISavetoDB[i].HeightUomName;
                    }

                    catch (Exception Ex)
                    {
                        Ex.ToString();
                    }

                    try
                    {
                        ObjUserBMIDetails.WeightUomName = UserBMISavetoDB[i].WeightUomName;
                    }

                    catch (Exception Ex)
                    {
                        Ex.ToString();
                    }

                    try
                    {
                        // Each history row is written on its own. A failure on one row sets result
                        // to false only until a later row succeeds.
                        await App.Database.DBConnection().InsertAsync(ObjUserBMIDetails);

                        result = true;
                    }

                    catch (Exception Ex)
                    {
                        Ex.Message.ToString();

                        try
                        {
                            await App.Database.DBConnection().UpdateAsync(ObjUserBMIDetails);

                            result = true;
                        }

                        catch (Exception ex)
                        {
                            ex.Message.ToString();

                            result = false;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the pending query for all of one user's history rows, or null if it cannot be
        /// built. No ordering is applied, so rows come back in whatever order the table yields
        /// them.
        /// </summary>
        public static Task<List<bmihistory>> GetBMIHistDetailsByID(int userid)
        {
            Task<List<bmihistory>> objusersprofile = null;

            try
            {
                objusersprofile = App.Database.DBConnection().Table<bmihistory>().Where(x => x.UserID == userid)
                                                .ToListAsync();
            }

            catch (Exception Ex)
            {
                Ex.Message.ToString();
            }

            return objusersprofile;
        }
    }
}
