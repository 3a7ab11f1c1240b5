/*
 * Copies doctor records from web API model lists into local SQLite tables through
 * App.Database.DBConnection(), reads them back, and can wipe the local store in one call. Each
 * writer builds a fresh table row for every input item it handles. It turns null, empty or literal
 * "null" strings into empty strings, often writing the empty string back into the caller's item
 * too. It then inserts the row and tries an update if the insert throws. The readers hand back the
 * pending query Task for the caller to await. Exceptions are caught and dropped, so callers learn
 * of failure only through a false result or a null Task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZenbeNo.Utils;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.Models;
using ZenbeNo.Services.DataBase.Tables;
using SQLite;
using Xamarin.Forms;
using PCLStorage;

namespace ZenbeNo.Services.DataBase.DBServices
{
    /// <summary>
    /// Stateless holder of static methods; every method reaches the same store through
    /// App.Database.DBConnection(), so rows written by one Insert method are what the matching Get
    /// method later returns. The regions pair each table's writer with its readers, and the delete
    /// region clears those tables and others in one pass.
    /// </summary>
    public class DoctorinfoDBServices
    {
        #region DOCTOR_LOGIN_INFORMATION

        /// <summary>
        /// Stores the login row built from only the first element of the list; any further elements
        /// are ignored. An empty list skips the database entirely and returns false. A null list
        /// throws on Count inside the outer try and also returns false. True means either the
        /// insert or the fallback update completed.
        /// </summary>
        public static async Task<bool> InsertDoctorLoginDetailsToDB(IList<ObjHsUsersList> ObjDetails)
        {
            bool status = false;
            try
            {
                if (ObjDetails.Count > 0)
                {
                    // A new table row is filled field by field rather than inserting the API
                    // object, because the table type and the web model are different classes.
                    // Values are copied as they arrive, so null fields from the API stay null in
                    // the row.
                    doctorlogindetails objResults = new doctorlogindetails();
                    objResults.HsUserID = ObjDetails[0].HsUserID;
                    objResults.UserID = ObjDetails[0].UserID;
                    objResults.DoctorID = ObjDetails[0].DoctorID;
                    objResults.UserName = ObjDetails[0].UserName;
                    objResults.Password = ObjDetails[0].Password;
                    objResults.EmailId = ObjDetails[0].EmailId;
                    objResults.RoleID = ObjDetails[0].RoleID;
                    objResults.UserType = ObjDetails[0].UserType;
                    objResults.MobileNumber = ObjDetails[0].MobileNumber;
                    objResults.CreatedBy = ObjDetails[0].CreatedBy;
                    objResults.UpdatedBy = ObjDetails[0].UpdatedBy;
                    objResults.RefreshDateTime = ObjDetails[0].RefreshDateTime;
                    objResults.DecryptedPassword = ObjDetails[0].DecryptedPassword;
                    try
                    {
                        // An Otp that is null or empty is stored as an empty string. The same
                        // empty string is also written back into ObjDetails[0], so the caller's
                        // list is changed as a side effect. For example, a null Otp leaves both
                        // objResults.Otp and ObjDetails[0].Otp equal to "".
                        if (ObjDetails[0].Otp != null && ObjDetails[0].Otp != "")
                        {
                            objResults.Otp = ObjDetails[0].Otp;
                        }
                        else
                        {
                            objResults.Otp = "";
                            ObjDetails[0].Otp = "";
                        }
                    }
                    catch(Exception ex) { ex.Message.ToString(); }
                    try
                    {
                        // Insert is tried first. If it throws, for instance because a row with the
                        // same primary key is already stored, control drops into the catch, which
                        // retries the same row as an update. This gives insert-or-update behaviour
                        // without a prior lookup.
                        await App.Database.DBConnection().InsertAsync(objResults);
                        status = true;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            // The update matches the stored row by the table's primary key. If no
                            // row matches or the update itself throws, status ends false. Both
                            // exceptions are discarded, so nothing reaches the caller beyond that
                            // bool.
                            await App.Database.DBConnection().UpdateAsync(objResults);
                            status = true;
                        }
                        catch (Exception e)
                        {
                            e.Message.ToString();
                            status = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached for failures outside the write itself, such as a null list or a throwing
                // property getter while copying, so those cases also return false.
                status = false;
                ex.Message.ToString();
            }
            return status;
        }

        /// <summary>
        /// Builds the same row and applies the same Otp rule as the insert method, including
        /// writing "" back into the caller's item, but saves with a single InsertOrReplaceAsync.
        /// There is no two-step fallback. Empty input returns false without touching the database.
        /// A failing write also leaves status false.
        /// </summary>
        public static async Task<bool> UpdateDoctorLoginDetailsToDB(IList<ObjHsUsersList> ObjDetails)
        {
            bool status = false;
            try
            {
                if (ObjDetails.Count > 0)
                {
                    doctorlogindetails objResults = new doctorlogindetails();
                    objResults.HsUserID = ObjDetails[0].HsUserID;
                    objResults.UserID = ObjDetails[0].UserID;
                    objResults.DoctorID = ObjDetails[0].DoctorID;
                    objResults.UserName = ObjDetails[0].UserName;
                    objResults.Password = ObjDetails[0].Password;
                    objResults.EmailId = ObjDetails[0].EmailId;
                    objResults.RoleID = ObjDetails[0].RoleID;
                    objResults.UserType = ObjDetails[0].UserType;
                    objResults.MobileNumber = ObjDetails[0].MobileNumber;
                    objResults.CreatedBy = ObjDetails[0].CreatedBy;
                    objResults.UpdatedBy = ObjDetails[0].UpdatedBy;
                    objResults.RefreshDateTime = ObjDetails[0].RefreshDateTime;
                    objResults.DecryptedPassword = ObjDetails[0].DecryptedPassword;
                    try
                    {
                        if (ObjDetails[0].Otp != null && ObjDetails[0].Otp != "")
                        {
                            objResults.Otp = ObjDetails[0].Otp;
                        }
                        else
                        {
                            objResults.Otp = "";
                            ObjDetails[0].Otp = "";
                        }
                    }
                    catch (Exception ex) { ex.Message.ToString(); }
                    try
                    {
                        // InsertOrReplaceAsync replaces any stored row that has the same primary
                        // key and inserts otherwise, so one call covers both new and returning
                        // users. status becomes true only after the awaited call completes without
                        // throwing.
                        await App.Database.DBConnection().InsertOrReplaceAsync(objResults);
                        status = true;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                status = false;
                ex.Message.ToString();
            }
            return status;
        }

        /// <summary>
        /// Returns the unawaited query for every stored login row. The catch sees only exceptions
        /// thrown while building the query, such as a failing DBConnection() call. In that case the
        /// method returns null, so callers must check for null before awaiting. Errors raised while
        /// the query runs surface from the awaited Task instead.
        /// </summary>
        public static Task<List<doctorlogindetails>> GetDoctorLoginDetails()
        {
            Task<List<doctorlogindetails>> ResultData = null;
            try
            {
                ResultData = App.Database.DBConnection().Table<doctorlogindetails>().ToListAsync();
                return ResultData;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return ResultData;
        }

        #endregion

        #region DOCTOR_PROFILE_INFORMATION

        /// <summary>
        /// Maps only the first profile in the list to a doctorprofiledetails row and saves it.
        /// Along the way it normalizes text fields, resolves the specialization to display, and
        /// stores the thumbnail as a file under Folder. Empty input returns false without any
        /// write, and callers get a plain bool for the outcome.
        /// </summary>
        public static async Task<bool> InsertDoctorDetailstoDB(IList<ObjDoctorProfileList> ObjDoctorProfile, IFolder Folder)
        {
            bool InsertStatus = false;
            try
            {
                if (ObjDoctorProfile.Count > 0)
                {
                    var ObjProfile = new doctorprofiledetails();
                    ObjProfile.DoctorID = ObjDoctorProfile[0].DoctorID;
                    ObjProfile.TitleID = ObjDoctorProfile[0].TitleID;
                    ObjProfile.HsUserID = ObjDoctorProfile[0].HsUserID;
                    ObjProfile.DocFirstName = ObjDoctorProfile[0].DocFirstName;
                    ObjProfile.DocMiddleName = ObjDoctorProfile[0].DocMiddleName;
                    ObjProfile.DocLastName = ObjDoctorProfile[0].DocLastName;
                    ObjProfile.PhotoPath = ObjDoctorProfile[0].PhotoPath;
                    ObjProfile.GenderID = ObjDoctorProfile[0].GenderID;
                    ObjProfile.EmailID = ObjDoctorProfile[0].EmailID;
                    ObjProfile.ConsultancyFee = ObjDoctorProfile[0].ConsultancyFee;
                    ObjProfile.createdBy = ObjDoctorProfile[0].createdBy;
                    ObjProfile.TypeOfImage = ObjDoctorProfile[0].TypeOfImage;
                    ObjProfile.Privacy = ObjDoctorProfile[0].Privacy;
                    ObjProfile.UpdatedBy = ObjDoctorProfile[0].UpdatedBy;
                    ObjProfile.Age = ObjDoctorProfile[0].Age;
                    ObjProfile.DateOfBirth = ObjDoctorProfile[0].DateOfBirth;

                    // Each profile written by this method starts with ProfileUpdate set to 0,
                    // whatever that column held before. This also applies when the insert fails
                    // and the update path overwrites an existing row.
                    ObjProfile.ProfileUpdate = 0;
                    try
                    {
                        // The check rejects three forms of "no value": null, the literal text
                        // "null" and the empty string. Each is stored as "" in both the row and
                        // the caller's item. The field blocks that follow use the same rule for
                        // GovtRegNo, PostalCode, CityTownVillage, State, District, Mandal and
                        // Location. Each sits in its own try, so one failing field falls back to
                        // "" without stopping the rest.
                        if (ObjDoctorProfile[0].SpecializationText != null && ObjDoctorProfile[0].SpecializationText != "null" && ObjDoctorProfile[0].SpecializationText != "")
                        {
                            ObjProfile.SpecializationText = ObjDoctorProfile[0].SpecializationText;
                        }
                        else
                        {
                            ObjDoctorProfile[0].SpecializationText = "";
                            ObjProfile.SpecializationText = "";
                        }
                    }
                    catch (Exception ex)
                    {
                        // The catch also stores "" so the row never keeps whatever default
                        // SpecializationText had. This value is read again further down when the
                        // primary specialization is chosen for "Others".
                        ex.Message.ToString();
                        ObjProfile.SpecializationText = "";
                    }

                    try
                    {
                        if (ObjDoctorProfile[0].GovtRegNo != null && ObjDoctorProfile[0].GovtRegNo != "null" && ObjDoctorProfile[0].GovtRegNo != "")
                        {
                            ObjProfile.GovtRegNo = ObjDoctorProfile[0].GovtRegNo;
                        }
                        else
                        {
                            ObjDoctorProfile[0].GovtRegNo = "";
                            ObjProfile.GovtRegNo = "";
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        ObjProfile.GovtRegNo = "";
                    }

                    try
                    {
                        if (ObjDoctorProfile[0].PostalCode != null && ObjDoctorProfile[0].PostalCode != "null" && ObjDoctorProfile[0].PostalCode != "")
                        {
                            ObjProfile.PostalCode = ObjDoctorProfile[0].PostalCode;
                        }
                        else
                        {
                            ObjDoctorProfile[0].PostalCode = "";
                            ObjProfile.PostalCode = "";
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        ObjProfile.PostalCode = "";
                    }

                    try
                    {
                        if (ObjDoctorProfile[0].CityTownVillage != null && ObjDoctorProfile[0].CityTownVillage != "null" && ObjDoctorProfile[0].CityTownVillage != "")
                        {
                            ObjProfile.CityTownVillage = ObjDoctorProfile[0].CityTownVillage;
                        }
                        else
                        {
                            ObjDoctorProfile[0].CityTownVillage = "";
                            ObjProfile.CityTownVillage = "";
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        ObjProfile.CityTownVillage = "";
                    }

                    try
                    {
                        // The same three checks appear here in a different order. Because they are
                        // joined with &&, the order does not change the outcome: State is kept
                        // only when it is non-null, non-empty and not the text "null".
                        if (ObjDoctorProfile[0].State != null && ObjDoctorProfile[0].State != "" && ObjDoctorProfile[0].State != "null")
                        {
                            ObjProfile.State = ObjDoctorProfile[0].State;
                        }
                        else
                        {
                            ObjDoctorProfile[0].State = "";
                            ObjProfile.State = "";
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        ObjProfile.State = "";
                    }

                    try
                    {
                        if (ObjDoctorProfile[0].District != null && ObjDoctorProfile[0].District != "null" && ObjDoctorProfile[0].District != "")
                        {
                            ObjProfile.District = ObjDoctorProfile[0].District;
                        }
                        else
                        {
                            ObjDoctorProfile[0].District = "";
                            ObjProfile.District = "";
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        ObjProfile.District = "";
                    }

                    try
                    {
                        if (ObjDoctorProfile[0].Mandal != null && ObjDoctorProfile[0].Mandal != "null" && ObjDoctorProfile[0].Mandal != "")
                        {
                            ObjProfile.Mandal = ObjDoctorProfile[0].Mandal;
                        }
                        else
                        {
                            ObjDoctorProfile[0].Mandal = "";
                            ObjProfile.Mandal = "";
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        ObjProfile.Mandal = "";
                    }

                    try
                    {
                        if (ObjDoctorProfile[0].Location != null && ObjDoctorProfile[0].Location != "null" && ObjDoctorProfile[0].Location != "")
                        {
                            ObjProfile.Location = ObjDoctorProfile[0].Location;
                        }
                        else
                        {
                            ObjDoctorProfile[0].Location = "";
                            ObjProfile.Location = "";
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        ObjProfile.Location = "";
                    }

                    // These fields are copied without any normalization. A null or "null" value
                    // from the API reaches the stored row unchanged, unlike the fields cleaned
                    // above.
                    ObjProfile.Longitude = ObjDoctorProfile[0].Longitude;
                    ObjProfile.Lattitude = ObjDoctorProfile[0].Lattitude;
                    ObjProfile.Locality = ObjDoctorProfile[0].Locality;
                    ObjProfile.CommunicationAvailability = ObjDoctorProfile[0].CommunicationAvailability;
                    ObjProfile.CommunicationFee = ObjDoctorProfile[0].CommunicationFee;
                    ObjProfile.CommunicationTypeID = ObjDoctorProfile[0].CommunicationTypeID;
                    ObjProfile.CommunicationTypeName = ObjDoctorProfile[0].CommunicationTypeName;
                    ObjProfile.CommunicationPatternID = ObjDoctorProfile[0].CommunicationPatternID;
                    ObjProfile.CommunicationPattern = ObjDoctorProfile[0].CommunicationPattern;
                    ObjProfile.CommunicationOfferingTypeID = ObjDoctorProfile[0].CommunicationOfferingTypeID;
                    ObjProfile.CommunicationSLAID = ObjDoctorProfile[0].CommunicationSLAID;
                    ObjProfile.CommunicationSLAName = ObjDoctorProfile[0].CommunicationSLAName;
                    ObjProfile.Rating = ObjDoctorProfile[0].Rating;
                    ObjProfile.RefreshDateTime = ObjDoctorProfile[0].RefreshDateTime;
                    ObjProfile.TitleName = ObjDoctorProfile[0].TitleName;
                    ObjProfile.DoctorFullName = ObjDoctorProfile[0].DoctorFullName;
                    ObjProfile.GenderName = ObjDoctorProfile[0].GenderName;
                    // The large image path is always reset to an empty string on write; only the
                    // thumbnail path is filled in below.
                    ObjProfile.LargeImageFilePath = "";
                    try
                    {
                        // The primary specialization comes from SpecializationText when the name
                        // is exactly "Others", and from SpecilizationName otherwise.
                        // SpecializationText has already been normalized above, so "Others" with a
                        // null text yields "". A name of "Cardiology" is stored as is. The
                        // comparison is case-sensitive, so "others" takes the name branch.
                        if (ObjDoctorProfile[0].SpecilizationName != "Others")
                        {
                            ObjProfile.PrimarySpecialization = ObjDoctorProfile[0].SpecilizationName;
                        }
                        else
                        {
                            ObjProfile.PrimarySpecialization = ObjDoctorProfile[0].SpecializationText;
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        ObjProfile.PrimarySpecialization = "";
                    }

                    try
                    {
                        // A thumbnail is decoded only when the string is non-null, non-empty and
                        // not "null". The Length check repeats the empty-string test. Any other
                        // string goes to Convert.FromBase64String; text that is not valid base64
                        // throws FormatException and lands in the catch below, which picks the
                        // default image.
                        if (ObjDoctorProfile[0].ThumbnailBytes != null && ObjDoctorProfile[0].ThumbnailBytes != "" && ObjDoctorProfile[0].ThumbnailBytes != "null" && ObjDoctorProfile[0].ThumbnailBytes.Length > 0)
                        {
                            // The decoded bytes are written into Folder, and the returned path
                            // becomes the row's LocalFilePath, so later readers load the image
                            // from local storage.
                            string tiles = await PCLImageFilePath.StoreThumbnailImagesWithPath(Folder, Convert.FromBase64String(ObjDoctorProfile[0].ThumbnailBytes));
                            ObjProfile.LocalFilePath = tiles.ToString();
                        }
                        else
                        {
                            // With no thumbnail, the path is set to a bundled default image whose
                            // location depends on the platform: "user.png" on Android and iOS,
                            // "Assets/user.png" on WPF and UWP. On any other RuntimePlatform value
                            // neither branch runs and LocalFilePath stays unset.
                            if (Xamarin.Forms.Device.RuntimePlatform == "Android" || Xamarin.Forms.Device.RuntimePlatform == "iOS")
                            {
                                var customImage = "user.png";
                                ObjProfile.LocalFilePath = customImage + "";
                            }
                            if (Xamarin.Forms.Device.RuntimePlatform == "WPF" || Xamarin.Forms.Device.RuntimePlatform == "UWP")
                            {
                                var customImage = "Assets/user.png";
                                ObjProfile.LocalFilePath = customImage + "";
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The same platform fallback is applied when decoding or storing the
                        // thumbnail throws. A bad image therefore still leaves a usable default
                        // path, and the profile write continues.
                        ex.Message.ToString();
                        try
                        {
                            if (Xamarin.Forms.Device.RuntimePlatform == "Android" || Xamarin.Forms.Device.RuntimePlatform == "iOS")
                            {
                                var customImage = "user.png";
                                ObjProfile.LocalFilePath = customImage + "";
                            }
                            if (Xamarin.Forms.Device.RuntimePlatform == "WPF" || Xamarin.Forms.Device.RuntimePlatform == "UWP")
                            {
                                var customImage = "Assets/user.png";
                                ObjProfile.LocalFilePath = customImage + "";
                            }
                        }
                        catch (Exception e) { e.Message.ToString(); }
                    }



                    ObjProfile.GooglePlaceID = ObjDoctorProfile[0].GooglePlaceID;
                    ObjProfile.SpecializationID = ObjDoctorProfile[0].SpecializationID;
                    ObjProfile.SpecilizationName = ObjDoctorProfile[0].SpecilizationName;
                    ObjProfile.MobileNumber = ObjDoctorProfile[0].MobileNumber;
                    ObjProfile.CountryCode = ObjDoctorProfile[0].CountryCode;
                    ObjProfile.CountryID = ObjDoctorProfile[0].CountryID;
                    ObjProfile.DoctorDescription = ObjDoctorProfile[0].DoctorDescription;
                    try
                    {
                        // A non-null LanguageType is stored through ToString; a null one becomes
                        // "" in both the row and the caller's item.
                        if (ObjDoctorProfile[0].LanguageType != null)
                        {
                            ObjProfile.LanguageType = ObjDoctorProfile[0].LanguageType.ToString();
                        }
                        else
                        {
                            ObjDoctorProfile[0].LanguageType = "";
                            ObjProfile.LanguageType = "";
                        }
                    }
                    catch (Exception e) { e.Message.ToString(); ObjProfile.LanguageType = ""; }
                    try
                    {
                        // Location was already normalized earlier in this method, which also wrote
                        // "" back into the caller's item for null, "null" or empty values. So this
                        // second null check finds a non-null string. It stores the same value the
                        // first pass produced: for example, an incoming "null" has already become
                        // "" and stays "".
                        if (ObjDoctorProfile[0].Location != null)
                        {
                            ObjProfile.Location = ObjDoctorProfile[0].Location;
                        }
                        else
                        {
                            ObjDoctorProfile[0].Location = "";
                            ObjProfile.Location = "";
                        }
                    }
                    catch (Exception e) { e.Message.ToString(); ObjProfile.Location = ""; }
                    try
                    {
                        // The three social URLs follow the null, empty and "null" rule, each in
                        // its own try, and the cleaned value is also written back to the caller's
                        // item.
                        if (ObjDoctorProfile[0].TwitterUrl != null && ObjDoctorProfile[0].TwitterUrl != "" && ObjDoctorProfile[0].TwitterUrl != "null")
                        {
                            ObjProfile.TwitterUrl = ObjDoctorProfile[0].TwitterUrl;
                        }
                        else
                        {
                            ObjDoctorProfile[0].TwitterUrl = "";
                            ObjProfile.TwitterUrl = "";
                        }
                    }
                    catch (Exception e) { e.Message.ToString(); ObjProfile.Location = ""; }
                    try
                    {
                        if (ObjDoctorProfile[0].FacebookUrl != null && ObjDoctorProfile[0].FacebookUrl != "null" && ObjDoctorProfile[0].FacebookUrl != "")
                        {
                            ObjProfile.FacebookUrl = ObjDoctorProfile[0].FacebookUrl;
                        }
                        else
                        {
                            ObjDoctorProfile[0].FacebookUrl = "";
                            ObjProfile.FacebookUrl = "";
                        }
                    }
                    catch (Exception e) { e.Message.ToString(); ObjProfile.Location = ""; }
                    try
                    {
                        if (ObjDoctorProfile[0].LinkedinUrl != null && ObjDoctorProfile[0].LinkedinUrl != "null" && ObjDoctorProfile[0].LinkedinUrl != "")
                        {
                            ObjProfile.LinkedinUrl = ObjDoctorProfile[0].LinkedinUrl;
                        }
                        else
                        {
                            ObjDoctorProfile[0].LinkedinUrl = "";
                            ObjProfile.LinkedinUrl = "";
                        }
                    }
                    catch (Exception e) { e.Message.ToString(); ObjProfile.Location = ""; }
                    ObjProfile.DoctorTotalExperience = ObjDoctorProfile[0].DoctorTotalExperience;
                    try
                    {
                        // Wait blocks the calling thread until the insert finishes. A failure
                        // arrives wrapped in an AggregateException, which catch (Exception) still
                        // takes, so the update fallback below runs as it does for the awaited
                        // writers.
                        App.Database.DBConnection().InsertAsync(ObjProfile).Wait();
                        InsertStatus = true;
                    }
                    catch (Exception ex)
                    {
                        // The fallback update matches the existing row by the table's primary key.
                        // InsertStatus is false only when both the insert and the update throw.
                        try
                        {
                            App.Database.DBConnection().UpdateAsync(ObjProfile).Wait();
                            InsertStatus = true;
                        }
                        catch (Exception e)
                        {
                            e.Message.ToString();
                            InsertStatus = false;
                        }
                        ex.Message.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Covers failures before the write, such as a null list or a property access that
                // throws outside the per-field try blocks, and reports them as false.
                ex.Message.ToString();
                InsertStatus = false;
            }
            return InsertStatus;
        }

        #endregion

        #region DOCTOR_CONTACT_DETAILS 

        /// <summary>
        /// Writes every contact in the list, one row per item, each with its own insert-then-update
        /// attempt. InsertStatus is overwritten on each pass, so the result reflects only the last
        /// item. A failure on an earlier row is hidden if the last one succeeds. An empty list
        /// returns false.
        /// </summary>
        public static async Task<bool> InsertDocContDetailstoDB(IList<ObjDoctorContactDetialsList> ObjDocContacts)
        {
            bool InsertStatus = false;
            try
            {
                // This first instance is never saved; the loop replaces it with a new object per
                // item so no field carries over from the previous contact.
                var ObjContact = new doctorcontactdetails();

                if (ObjDocContacts.Count > 0)
                {
                    for (int i = 0; i < ObjDocContacts.Count; i++)
                    {
                        ObjContact = new doctorcontactdetails();
                        ObjContact.DoctorID = ObjDocContacts[i].DoctorID;
                        ObjContact.DoctorContactDetailsID = ObjDocContacts[i].DoctorContactDetailsID;
                        ObjContact.UserContactTypeID = ObjDocContacts[i].UserContactTypeID;
                        ObjContact.ContactType = ObjDocContacts[i].ContactType;
                        ObjContact.UserContactTypeName = ObjDocContacts[i].UserContactTypeName;
                        ObjContact.ContactNumber = ObjDocContacts[i].ContactNumber;
                        ObjContact.Privacy = ObjDocContacts[i].Privacy;
                        ObjContact.UpdatedBy = ObjDocContacts[i].UpdatedBy;
                        ObjContact.CountryID = ObjDocContacts[i].CountryID;
                        ObjContact.IsPrimary = ObjDocContacts[i].IsPrimary;
                        try
                        {
                            // A null RefreshDateTime becomes "" in both the stored row and the
                            // caller's item; any non-null value, even "", is copied as is.
                            if (ObjDocContacts[i].RefreshDateTime != null)
                            {
                                ObjContact.RefreshDateTime = ObjDocContacts[i].RefreshDateTime;
                            }
                            else
                            {
                                ObjDocContacts[i].RefreshDateTime = "";
                                ObjContact.RefreshDateTime = "";
                            }
                        }
                        catch(Exception ex)
                        {
                            ex.Message.ToString();
                            ObjContact.RefreshDateTime = "";
                        }

                        try
                        {
                            // Only an empty CountryCode is tested here. A null code is not equal
                            // to "", so it takes the first branch and is stored as null.
                            if (ObjDocContacts[i].CountryCode != "")
                            {
                                ObjContact.CountryCode = ObjDocContacts[i].CountryCode;
                            }
                            else
                            {
                                ObjDocContacts[i].CountryCode = "";
                                ObjContact.CountryCode = "";
                            }
                        }
                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                            ObjContact.CountryCode = "";
                        }
                        // The stored mobile number joins the country code and number with no
                        // separator. For example, CountryCode "+44" and ContactNumber "12345" give
                        // "+4412345". An empty code stores the bare number. A null code also
                        // passes this test, and concatenating null adds nothing, so the result is
                        // again just ContactNumber.
                        if (ObjDocContacts[i].CountryCode != "")
                        {
                            ObjContact.MobileNumber = ObjDocContacts[i].CountryCode + ObjDocContacts[i].ContactNumber;
                        }
                        else
                        {
                            ObjContact.MobileNumber = ObjDocContacts[i].ContactNumber;
                        }

                        try
                        {
                            // Each contact row is awaited before the next one starts. If both
                            // insert and update fail for one row, the loop still goes on to the
                            // remaining items.
                            await App.Database.DBConnection().InsertAsync(ObjContact);
                            InsertStatus = true;
                        }
                        catch (Exception Ex)
                        {
                            try
                            {
                                await App.Database.DBConnection().UpdateAsync(ObjContact);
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
                // Exceptions outside the per-row write, such as a null list or a throwing getter
                // during mapping, stop the loop at that point. Rows already written stay in the
                // table, and the method returns false.
                ex.Message.ToString();
                InsertStatus = false;
            }

            return InsertStatus;
        }


        #endregion

        #region DOCTOR_ADDRESS_DETAILS

        /// <summary>
        /// Writes each address item as its own doctoraddressdetails row, with no field
        /// normalization: values, nulls included, are copied straight from the API model. As with
        /// the contact writer, the returned bool reflects only the last row's insert-or-update
        /// outcome, and an empty list returns false.
        /// </summary>
        public static async Task<bool> InsertDocAddreDetailstoDB(IList<ObjDoctorAddressList> ObjDocAddress)
        {
            bool InsertStatus = false;
            try
            {
                var ObjAddress = new doctoraddressdetails();
                if (ObjDocAddress.Count > 0)
                {
                    for (int i = 0; i < ObjDocAddress.Count; i++)
                    {
                        ObjAddress = new doctoraddressdetails();
                        ObjAddress.DoctorID = ObjDocAddress[i].DoctorID;
                        ObjAddress.DoctorsAddressDetails = ObjDocAddress[i].DoctorsAddressDetails;
                        ObjAddress.DoctorAddressID = ObjDocAddress[i].DoctorAddressID;
                        ObjAddress.AddressTypeID = ObjDocAddress[i].AddressTypeID;
                        ObjAddress.AddressTypeName = ObjDocAddress[i].AddressTypeName;
                        ObjAddress.Privacy = ObjDocAddress[i].Privacy;
                        ObjAddress.NameOfPrivacy = ObjDocAddress[i].NameOfPrivacy;
                        ObjAddress.RefreshDateTime = ObjDocAddress[i].RefreshDateTime;
                        ObjAddress.Doctor_Address = ObjDocAddress[i].Doctor_Address;
                        ObjAddress.CreatedBy = ObjDocAddress[i].CreatedBy;
                        ObjAddress.UpdatedBy = ObjDocAddress[i].UpdatedBy;
                        try
                        {
                            // Insert first and update on failure, one awaited row at a time, so a
                            // row that is already stored is overwritten with the incoming values.
                            await App.Database.DBConnection().InsertAsync(ObjAddress);
                            InsertStatus = true;
                        }
                        catch (Exception Ex)
                        {
                            try
                            {
                                await App.Database.DBConnection().UpdateAsync(ObjAddress);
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
                // A failure outside the per-row write, such as a null list, stops processing. Rows
                // saved before that point are kept, and false is returned.
                ex.Message.ToString();
                InsertStatus = false;
            }

            return InsertStatus;
        }

        #endregion

        #region DOCTOR_SPECIALIZATION_DETAILS
        /// <summary>
        /// Writes each specialization row. It formats Experience into display text and settles
        /// DoctorSpeialization, the name to display, after several steps. Writes use blocking Wait
        /// rather than await. The result reflects the last row only, and an empty list returns
        /// false.
        /// </summary>
        public static async Task<bool> InsertDocSpeciDetailstoDB(IList<ObjDoctorSpecializationList> ObjDocSpeci)
        {
            bool InsertStatus = false;
            try
            {
                var ObjSpeciality = new doctorspecializationdetails();
                if (ObjDocSpeci.Count > 0)
                {
                    for (int i = 0; i < ObjDocSpeci.Count; i++)
                    {
                        ObjSpeciality = new doctorspecializationdetails();
                        ObjSpeciality.DoctorID = ObjDocSpeci[i].DoctorID;
                        ObjSpeciality.DoctorSpecializationID = ObjDocSpeci[i].DoctorSpecializationID;
                        ObjSpeciality.SpecializationID = ObjDocSpeci[i].SpecializationID;
                        ObjSpeciality.CreatedBy = ObjDocSpeci[i].CreatedBy;
                        ObjSpeciality.SpecilizationName = ObjDocSpeci[i].SpecilizationName;
                        // DoctorSpeialization is set three times in this loop. Here it takes
                        // SpecilizationName. Next it is overwritten by a non-null
                        // SpecializationText. Last, the "Others" check decides the value that is
                        // stored, so only that final step matters.
                        ObjSpeciality.DoctorSpeialization = ObjDocSpeci[i].SpecilizationName;
                        ObjSpeciality.PrimarySpecialization = ObjDocSpeci[i].PrimarySpecialization;
                        ObjSpeciality.UpdatedBy = ObjDocSpeci[i].UpdatedBy;
                        ObjSpeciality.FromYear = ObjDocSpeci[i].FromYear;
                        ObjSpeciality.ToYear = ObjDocSpeci[i].ToYear;
                        ObjSpeciality.SpeclIsDeleted = ObjDocSpeci[i].SpeclIsDeleted;
                        // Experience becomes display text. A value that is not zero and at most 1
                        // takes the singular suffix, zero stays a bare number, and larger values
                        // take the plural. For example, 1 gives "1Yr.", 0 gives "0" and 5 gives
                        // "5Yrs.". A negative value is at most 1 and not zero, so -2 gives
                        // "-2Yr.".
                        if(ObjDocSpeci[i].Experience<=1 && ObjDocSpeci[i].Experience != 0)
                        {
                            ObjSpeciality.Experience = ObjDocSpeci[i].Experience + "Yr.";
                        }
                        else if(ObjDocSpeci[i].Experience == 0)
                        {
                            ObjSpeciality.Experience = ObjDocSpeci[i].Experience + "";
                        }
                        else
                        {
                            ObjSpeciality.Experience = ObjDocSpeci[i].Experience + "Yrs."; ;
                        }
                        try
                        {
                            if (ObjDocSpeci[i].RefreshDateTime != null)
                            {
                                ObjSpeciality.RefreshDateTime = ObjDocSpeci[i].RefreshDateTime;
                            }
                            else
                            {
                                ObjDocSpeci[i].RefreshDateTime = "";
                                ObjSpeciality.RefreshDateTime = "";
                            }
                        }
                        catch(Exception ex)
                        {
                            ex.Message.ToString();
                            ObjSpeciality.RefreshDateTime = "";
                        }

                        try
                        {
                            if (ObjDocSpeci[i].LanguageType != null)
                            {
                                ObjSpeciality.LanguageType = ObjDocSpeci[i].LanguageType;
                            }
                            else
                            {
                                ObjDocSpeci[i].LanguageType = "";
                                ObjSpeciality.LanguageType = "";
                            }
                        }
                        catch(Exception ex)
                        {
                            ex.Message.ToString();
                            ObjSpeciality.LanguageType = "";
                        }
                        try
                        {
                            // A non-null SpecializationText is stored in SpecilizationText and,
                            // for now, in DoctorSpeialization. A null one becomes "" in the row
                            // and in the caller's item, which the "Others" check below then reads.
                            if (ObjDocSpeci[i].SpecializationText != null)
                            {
                                ObjSpeciality.SpecilizationText = ObjDocSpeci[i].SpecializationText.ToString();
                                ObjSpeciality.DoctorSpeialization = ObjDocSpeci[i].SpecializationText.ToString();
                            }
                            else
                            {
                                ObjDocSpeci[i].SpecializationText = "";
                                ObjSpeciality.SpecilizationText = "";
                            }
                        }
                        catch(Exception ex)
                        {
                            ex.Message.ToString();
                            ObjSpeciality.RefreshDateTime = "";
                        }
                        try
                        {
                            // The stored display name uses the free text only when the chosen name
                            // is exactly "Others". For example, "Others" with text "Sports
                            // medicine" stores "Sports medicine", while "Dermatology" is stored as
                            // itself whatever the text holds.
                            if (ObjDocSpeci[i].SpecilizationName == "Others")
                            {
                                ObjSpeciality.DoctorSpeialization = ObjDocSpeci[i].SpecializationText;
                            }
                            else
                            {
                                ObjSpeciality.DoctorSpeialization = ObjDocSpeci[i].SpecilizationName;
                            }
                        }
                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                            ObjSpeciality.RefreshDateTime = "";
                        }

                        try
                        {
                            // Wait blocks until the insert completes. Any failure, wrapped in an
                            // AggregateException, triggers the blocking update fallback for this
                            // row only.
                            App.Database.DBConnection().InsertAsync(ObjSpeciality).Wait();
                            InsertStatus = true;
                        }
                        catch (Exception Ex)
                        {
                            try
                            {
                                App.Database.DBConnection().UpdateAsync(ObjSpeciality).Wait();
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
                ex.Message.ToString();
                InsertStatus = false;
            }

            return InsertStatus;
        }

        #endregion

        #region DOCTOR_EXPERIENCE_DETAILS

        /// <summary>
        /// Writes each experience item as a doctorexperiencedetails row, formatting Experience into
        /// display text and replacing a null RefreshDateTime with "". Each row is awaited with an
        /// insert and an update fallback. The bool returned reflects only the last row, and an
        /// empty list returns false.
        /// </summary>
        public static async Task<bool> InsertDocExpeDetailstoDB(IList<ObjDoctorExperienceList> ObjDocExperience)
        {
            bool InsertStatus = false;
            try
            {
                var ObjExper = new doctorexperiencedetails();
                if (ObjDocExperience.Count > 0)
                {
                    for (int i = 0; i < ObjDocExperience.Count; i++)
                    {
                        ObjExper = new doctorexperiencedetails();
                        ObjExper.DoctorID = ObjDocExperience[i].DoctorID;
                        ObjExper.DoctorExperienceID = ObjDocExperience[i].DoctorExperienceID;
                        ObjExper.HospitalID = ObjDocExperience[i].HospitalID;
                        ObjExper.FromYear = ObjDocExperience[i].FromYear;
                        ObjExper.ToYear = ObjDocExperience[i].ToYear;
                        // Uses the same Experience rule as the specialization writer: 1 gives
                        // "1Yr.", 0 gives "0", and 3 gives "3Yrs.". The two copies must be changed
                        // together to keep the screens consistent.
                        if (ObjDocExperience[i].Experience <= 1 && ObjDocExperience[i].Experience != 0)
                        {
                            ObjExper.Experience = ObjDocExperience[i].Experience + "Yr.";
                        }
                        else if (ObjDocExperience[i].Experience == 0)
                        {
                            ObjExper.Experience = ObjDocExperience[i].Experience + "" ;
                        }
                        else
                        {
                            ObjExper.Experience = ObjDocExperience[i].Experience + "Yrs."; 
                        }
                        ObjExper.Createdby = ObjDocExperience[i].Createdby;
                        ObjExper.HospitalName = ObjDocExperience[i].HospitalName;
                        ObjExper.UpdatedBy = ObjDocExperience[i].UpdatedBy;
                        try
                        {
                            if (ObjDocExperience[i].RefreshDateTime != null)
                            {
                                ObjExper.RefreshDateTime = ObjDocExperience[i].RefreshDateTime;
                            }
                            else
                            {
                                ObjDocExperience[i].RefreshDateTime = "";
                                ObjExper.RefreshDateTime = "";
                            }
                        }
                        catch(Exception ex)
                        {
                            ex.Message.ToString();
                            ObjExper.RefreshDateTime = "";
                        }

                        try
                        {
                            // An insert that throws is retried as an update keyed on the row's
                            // primary key; if that also throws, InsertStatus is set to false for
                            // this row and the loop continues.
                            await App.Database.DBConnection().InsertAsync(ObjExper);
                            InsertStatus = true;
                        }
                        catch (Exception Ex)
                        {
                            try
                            {
                                await App.Database.DBConnection().UpdateAsync(ObjExper);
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
                ex.Message.ToString();
                InsertStatus = false;
            }

            return InsertStatus;
        }



        #endregion

        #region DOCTOR_HOSPITAL_DETAILS

        /// <summary>
        /// Writes each hospital association. It also works out DoctorDefineHospitalName, the
        /// hospital name shown for the doctor, which uses the free-text HospitalText when the
        /// chosen hospital is "Others". Rows are awaited one by one with an insert and an update
        /// fallback. The result reflects only the last row.
        /// </summary>
        public static async Task<bool> InsertDocHospitalDetailstoDB(IList<ObjDoctorHospitalAssociationList> ObjDocHosAss)
        {
            bool InsertStatus = false;
            try
            {
                var ObjHospitalList = new doctorhospassocdetails();
                if (ObjDocHosAss.Count > 0)
                {
                    for (int i = 0; i < ObjDocHosAss.Count; i++)
                    {
                        ObjHospitalList = new doctorhospassocdetails();
                        ObjHospitalList.DoctorID = ObjDocHosAss[i].DoctorID;
                        ObjHospitalList.DoctorHospitalAssociationID = ObjDocHosAss[i].DoctorHospitalAssociationID;
                        ObjHospitalList.HospitalAssociationID = ObjDocHosAss[i].HospitalAssociationID;
                        ObjHospitalList.HospitalID = ObjDocHosAss[i].HospitalID;
                        ObjHospitalList.HospitalName = ObjDocHosAss[i].HospitalName;
                        // This first value for DoctorDefineHospitalName is only provisional. The
                        // HospitalText block may overwrite it, and the "Others" check below sets
                        // the final value in every case where it runs without throwing.
                        ObjHospitalList.DoctorDefineHospitalName = ObjDocHosAss[i].HospitalName;
                        ObjHospitalList.CreatedBy = ObjDocHosAss[i].CreatedBy;
                        ObjHospitalList.SelfClinic = ObjDocHosAss[i].SelfClinic;
                        ObjHospitalList.UpdatedBy = ObjDocHosAss[i].UpdatedBy;
                        try
                        {
                            // A non-null HospitalText is stored in HospitalText and, for now, in
                            // DoctorDefineHospitalName. A null text becomes "" in the row and the
                            // caller's item, so an "Others" entry with no text ends with an empty
                            // display name.
                            if (ObjDocHosAss[i].HospitalText != null)
                            {
                                ObjHospitalList.HospitalText = ObjDocHosAss[i].HospitalText.ToString();
                                ObjHospitalList.DoctorDefineHospitalName = ObjDocHosAss[i].HospitalText.ToString();
                            }
                            else
                            {
                                ObjDocHosAss[i].HospitalText = "";
                                ObjHospitalList.HospitalText = "";
                            }
                        }
                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                            ObjHospitalList.RefreshDateTime = "";
                        }

                        try
                        {
                            // The final display name is chosen here. Exactly "Others" takes
                            // HospitalText, and any other HospitalName is used directly. For
                            // example, "Others" with text "City Clinic" stores "City Clinic", and
                            // "General Hospital" stores "General Hospital".
                            if (ObjDocHosAss[i].HospitalName == "Others")
                            {
                                ObjHospitalList.DoctorDefineHospitalName = ObjDocHosAss[i].HospitalText;
                            }
                            else
                            {
                                ObjHospitalList.DoctorDefineHospitalName = ObjDocHosAss[i].HospitalName;
                            }
                        }
                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                            ObjHospitalList.RefreshDateTime = "";
                        }

                        try
                        {
                            // RefreshDateTime is handled last for this row. A null value becomes
                            // "" in both the row and the caller's item before the write.
                            if (ObjDocHosAss[i].RefreshDateTime != null)
                            {
                                ObjHospitalList.RefreshDateTime = ObjDocHosAss[i].RefreshDateTime;
                            }
                            else
                            {
                                ObjDocHosAss[i].RefreshDateTime = "";
                                ObjHospitalList.RefreshDateTime = "";
                            }
                        }
                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                            ObjHospitalList.RefreshDateTime = "";
                        }

                        try
                        {
                            await App.Database.DBConnection().InsertAsync(ObjHospitalList);
                            InsertStatus = true;
                        }
                        catch (Exception Ex)
                        {
                            try
                            {
                                await App.Database.DBConnection().UpdateAsync(ObjHospitalList);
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
                ex.Message.ToString();
                InsertStatus = false;
            }

            return InsertStatus;
        }

        #endregion

        #region DOCTOR_QUALIFICATION_DETAILS

        /// <summary>
        /// Writes each qualification. It resolves DoctorQualification, the qualification shown,
        /// from QualificationText when the name is "Others", and blocks on each insert or update
        /// with Wait. The result reflects only the last row, and an empty list returns false.
        /// </summary>
        public static async Task<bool> InsertDocQualiDetailstoDB(IList<ObjDoctorQualificationList> ObjDocqualifi)
        {
            bool InsertStatus = false;
            try
            {
                var ObjDocQuali = new doctorqualificationdetails();

                if (ObjDocqualifi.Count > 0)
                {
                    for (int i = 0; i < ObjDocqualifi.Count; i++)
                    {
                        ObjDocQuali = new doctorqualificationdetails();
                        ObjDocQuali.DoctorID = ObjDocqualifi[i].DoctorID;
                        ObjDocQuali.DoctorQualificationID = ObjDocqualifi[i].DoctorQualificationID;
                        ObjDocQuali.QualificationID = ObjDocqualifi[i].QualificationID;
                        ObjDocQuali.QualificationName = ObjDocqualifi[i].QualificationName;
                        // DoctorQualification starts as the name, may be replaced by a non-null
                        // QualificationText, and is then settled by the "Others" check below. For
                        // example, "Others" with text "Diploma X" stores "Diploma X", while "MBBS"
                        // stores "MBBS".
                        ObjDocQuali.DoctorQualification = ObjDocqualifi[i].QualificationName;
                        ObjDocQuali.College = ObjDocqualifi[i].College;
                        ObjDocQuali.Year = ObjDocqualifi[i].Year;
                        ObjDocQuali.UpdatedBy = ObjDocqualifi[i].UpdatedBy;
                        ObjDocQuali.QualIsDeleted = ObjDocqualifi[i].QualIsDeleted;
                        try
                        {
                            if (ObjDocqualifi[i].RefreshDateTime != null)
                            {
                                ObjDocQuali.RefreshDateTime = ObjDocqualifi[i].RefreshDateTime;
                            }
                            else
                            {
                                ObjDocqualifi[i].RefreshDateTime = "";
                                ObjDocQuali.RefreshDateTime = "";
                            }
                        }
                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                            ObjDocQuali.RefreshDateTime = "";
                        }

                        try
                        {
                            // A null QualificationText is stored as "" and written back to the
                            // caller's item. An "Others" entry with no text therefore ends with an
                            // empty DoctorQualification.
                            if (ObjDocqualifi[i].QualificationText != null)
                            {
                                ObjDocQuali.QualificationText = ObjDocqualifi[i].QualificationText.ToString();
                                ObjDocQuali.DoctorQualification = ObjDocqualifi[i].QualificationText.ToString();
                            }
                            else
                            {
                                ObjDocqualifi[i].QualificationText = "";
                                ObjDocQuali.QualificationText = "";
                            }
                        }
                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                            ObjDocQuali.RefreshDateTime = "";
                        }

                        try
                        {
                            if (ObjDocqualifi[i].QualificationName == "Others")
                            {
                                ObjDocQuali.DoctorQualification = ObjDocqualifi[i].QualificationText;
                            }
                            else
                            {
                                ObjDocQuali.DoctorQualification = ObjDocqualifi[i].QualificationName;
                            }
                        }
                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                            ObjDocQuali.RefreshDateTime = "";
                        }
                        try
                        {
                            // Blocking insert. A failure is retried as a blocking update of the
                            // same row before the loop moves on.
                            App.Database.DBConnection().InsertAsync(ObjDocQuali).Wait();
                            InsertStatus = true;
                        }
                        catch (Exception Ex)
                        {
                            try
                            {
                                App.Database.DBConnection().UpdateAsync(ObjDocQuali).Wait();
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
                // This outer catch leaves InsertStatus unchanged. A failure after an earlier row
                // succeeded, such as a getter that throws while mapping a later row, still returns
                // true.
                ex.Message.ToString();
            }

            return InsertStatus;
        }


        #endregion
        
        #region DOCTOR_SOCIALWEBSITE_DETAILS

        /// <summary>
        /// Writes each social link as its own doctorsocialnetworks row. The per-network URL columns
        /// are cleared, and a null RefreshDateTime is replaced with "". Rows are saved with a
        /// blocking insert and an update fallback. The result reflects only the last row, and an
        /// empty list returns false.
        /// </summary>
        public static async Task<bool> InsertDocSocconnDetailstoDB(IList<ObjDoctorSocialConnectsList> ObjDocSocial)
        {
            bool InsertStatus = false;
            try
            {
                var ObjDocSocio = new doctorsocialnetworks();

                if (ObjDocSocial.Count > 0)
                {
                    for (int i = 0; i < ObjDocSocial.Count; i++)
                    {
                        ObjDocSocio = new doctorsocialnetworks();
                        ObjDocSocio.DoctorID = ObjDocSocial[i].DoctorID;
                        ObjDocSocio.DoctorSocialConnectsID = ObjDocSocial[i].DoctorSocialConnectsID;
                        ObjDocSocio.SocialNetworkID = ObjDocSocial[i].SocialNetworkID;
                        ObjDocSocio.Url = ObjDocSocial[i].Url;
                        ObjDocSocio.SocialNetworkName = ObjDocSocial[i].SocialNetworkName;
                        ObjDocSocio.SocialNetworkPath = ObjDocSocial[i].SocialNetworkPath;
                        // RefreshDateTime is copied here and assigned again in the null check
                        // below, which also turns null into "".
                        ObjDocSocio.RefreshDateTime = ObjDocSocial[i].RefreshDateTime;
                        ObjDocSocio.UpdatedBy = ObjDocSocial[i].UpdatedBy;
                        // The LinkedIn, Twitter and Facebook columns are always stored as empty
                        // strings by this writer; the link itself is kept only in Url, alongside
                        // SocialNetworkName and SocialNetworkPath.
                        ObjDocSocio.LinkedinUrl = "";
                        ObjDocSocio.TwitterUrl = "";
                        ObjDocSocio.FbUrl = "";

                        try
                        {
                            if (ObjDocSocial[i].RefreshDateTime != null)
                            {
                                ObjDocSocio.RefreshDateTime = ObjDocSocial[i].RefreshDateTime;
                            }
                            else
                            {
                                ObjDocSocial[i].RefreshDateTime = "";
                                ObjDocSocio.RefreshDateTime = "";
                            }
                        }
                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                            ObjDocSocio.RefreshDateTime = "";
                        }

                        try
                        {
                            // Wait blocks for each row. A failed insert is retried as an update of
                            // the same row, and a double failure sets InsertStatus to false before
                            // the next item.
                            App.Database.DBConnection().InsertAsync(ObjDocSocio).Wait();
                            InsertStatus = true;
                        }
                        catch (Exception Ex)
                        {
                            try
                            {
                                App.Database.DBConnection().UpdateAsync(ObjDocSocio).Wait();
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
                ex.Message.ToString();
                InsertStatus = false;
            }

            return InsertStatus;
        }

        #endregion
        
        #region DOCTOR_ASSITANT_DETAILS
        /// <summary>
        /// Writes each assistant row. It builds a display phone number, stores any thumbnail under
        /// folder, and saves with a blocking insert and an update fallback. The result reflects
        /// only the last row, and an empty list returns false without writing.
        /// </summary>
        public static async Task<bool> InsertDocAssitantDetailstoDB(IList<ObjDoctorsAssistantList> ObjDocAssit, IFolder folder)
        {
            bool InsertStatus = false;
            try
            {
                var Objassitant = new doctorassitantdetails();

                if (ObjDocAssit.Count > 0)
                {
                    for (int i = 0; i < ObjDocAssit.Count; i++)
                    {
                        Objassitant = new doctorassitantdetails();
                        Objassitant.DoctorID = ObjDocAssit[i].DoctorID;
                        Objassitant.AssistantID = ObjDocAssit[i].AssistantID;
                        Objassitant.AssistantName = ObjDocAssit[i].AssistantName;
                        Objassitant.UserID = ObjDocAssit[i].UserID;
                        Objassitant.CountryID = ObjDocAssit[i].CountryID;
                        Objassitant.CreatedBy = ObjDocAssit[i].CreatedBy;
                        Objassitant.UpdatedBy = ObjDocAssit[i].UpdatedBy;
                        Objassitant.Flag = ObjDocAssit[i].Flag;
                        Objassitant.CountryID = ObjDocAssit[i].CountryID;
                        Objassitant.ImageName = ObjDocAssit[i].ImageName;
                        Objassitant.PhoneNumber = ObjDocAssit[i].PhoneNumber;
                        Objassitant.AssIsDeleted = ObjDocAssit[i].AssIsDeleted;

                        try
                        {
                            if (ObjDocAssit[i].RefreshDateTime != null)
                            {
                                Objassitant.RefreshDateTime = ObjDocAssit[i].RefreshDateTime;
                            }
                            else
                            {
                                ObjDocAssit[i].RefreshDateTime = "";
                                Objassitant.RefreshDateTime = "";
                            }
                        }
                        catch(Exception ex)
                        {
                            ex.Message.ToString();
                            Objassitant.RefreshDateTime = "";
                        }

                        try
                        {
                            // Only an empty CountryCode is tested here. A null code is stored
                            // unchanged, and in the next step it adds nothing when concatenated.
                            if (ObjDocAssit[i].CountryCode != "")
                            {
                                Objassitant.CountryCode = ObjDocAssit[i].CountryCode;
                            }
                            else
                            {
                                ObjDocAssit[i].CountryCode = "";
                                Objassitant.CountryCode = "";
                            }
                        }
                        catch(Exception ex)
                        {
                            ex.Message.ToString();
                            Objassitant.CountryCode = "";
                        }
                        if (ObjDocAssit[i].CountryCode != "")
                        {
                            // The display number joins code and number with a tab. For example,
                            // "+44" and "12345" give "+44\t12345". An empty code stores just
                            // PhoneNumber. A null code also takes this branch, giving "\t12345".
                            Objassitant.MobileNumber = ObjDocAssit[i].CountryCode + "\t" + ObjDocAssit[i].PhoneNumber;
                        }
                        else
                        {
                            Objassitant.MobileNumber = ObjDocAssit[i].PhoneNumber;
                        }

                        try
                        {
                            // Unlike the profile writer, there is no default image here. A missing
                            // or empty thumbnail leaves LocalFilePath unset. Text that is not
                            // valid base64 makes FromBase64String throw FormatException, which is
                            // caught, so the row is still saved without a path.
                            if (ObjDocAssit[i].ThumbnailBytes != null && (ObjDocAssit[i].ThumbnailBytes.Length > 0))
                            {
                                string tiles = await PCLImageFilePath.StoreThumbnailImagesWithPath(folder, Convert.FromBase64String(ObjDocAssit[i].ThumbnailBytes));
                                Objassitant.LocalFilePath = tiles.ToString();
                            }
                        }
                        catch(Exception ex)
                        {
                            ex.Message.ToString();
                        }
                        try
                        {
                            // Each assistant row is written with a blocking insert. On failure the
                            // same row is retried as an update, and the loop continues whatever
                            // the outcome.
                            App.Database.DBConnection().InsertAsync(Objassitant).Wait();
                            InsertStatus = true;
                        }
                        catch (Exception Ex)
                        {
                            try
                            {
                                App.Database.DBConnection().UpdateAsync(Objassitant).Wait();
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
                ex.Message.ToString();
                InsertStatus = false;
            }

            return InsertStatus;
        }

        #endregion

        #region  INSERT_AND_READ_PLACEOF_PRACTICE_DETAILS
        /// <summary>
        /// Writes each place of practice. It builds a display phone number, turns the 24-hour times
        /// into 12-hour text, joins them into Timings and resolves the hospital name to display.
        /// Rows use a blocking insert with an update fallback. The result reflects only the last
        /// row, and an empty list returns false.
        /// </summary>
        public static async Task<bool> InsertDocPractDetailstoDB(IList<ObjDoctorPlaceOfPracticeList> ObjDocPractice)
        {
            bool InsertStatus = false;
            try
            {
                var ObjPlcOfPractice = new doctorplaceofpractice();
                var ObjPlcOfDays = new doctorplaceofpracticedays();
                if (ObjDocPractice.Count > 0)
                {
                    for (int i = 0; i < ObjDocPractice.Count; i++)
                    {
                        ObjPlcOfPractice = new doctorplaceofpractice();
                        ObjPlcOfPractice.DoctorId = ObjDocPractice[i].DoctorId;
                        ObjPlcOfPractice.DocplaceOfPracticeId = ObjDocPractice[i].DocplaceOfPracticeId;
                        ObjPlcOfPractice.State = ObjDocPractice[i].State;
                        ObjPlcOfPractice.District = ObjDocPractice[i].District;
                        ObjPlcOfPractice.Subdivision = ObjDocPractice[i].Subdivision;
                        ObjPlcOfPractice.CityTownVillage = ObjDocPractice[i].CityTownVillage;
                        ObjPlcOfPractice.Locality = ObjDocPractice[i].Locality;
                        ObjPlcOfPractice.Location = ObjDocPractice[i].Location;
                        ObjPlcOfPractice.GooglePlaceId = ObjDocPractice[i].GooglePlaceId;
                        ObjPlcOfPractice.Latitude = ObjDocPractice[i].Latitude;
                        ObjPlcOfPractice.Longitude = ObjDocPractice[i].Longitude;
                        ObjPlcOfPractice.RefreshDateTime = ObjDocPractice[i].RefreshDateTime;
                        ObjPlcOfPractice.HosptialID = ObjDocPractice[i].HosptialID;
                        ObjPlcOfPractice.DocPracticeTypeId = ObjDocPractice[i].DocPracticeTypeId;
                        ObjPlcOfPractice.DocPracticeTypeName = ObjDocPractice[i].DocPracticeTypeName;
                        ObjPlcOfPractice.HospitalName = ObjDocPractice[i].HospitalName;
                        ObjPlcOfPractice.MobileNumber = ObjDocPractice[i].MobileNumber;
                        ObjPlcOfPractice.POPracticeIsDeleted = ObjDocPractice[i].POPracticeIsDeleted;
                        // MobNumber is the display form of the number. An empty MobileNumber gives
                        // "". Otherwise code and number are joined by a tab: for example, "+44"
                        // and "12345" give "+44\t12345". A null MobileNumber is not equal to "",
                        // so it takes the second branch and gives "+44\t".
                        if (ObjDocPractice[i].MobileNumber == "")
                        {
                            ObjPlcOfPractice.MobNumber = "";
                        }
                        else
                        {
                            ObjPlcOfPractice.MobNumber = ObjDocPractice[i].CountryCode + "\t" + ObjDocPractice[i].MobileNumber;
                        }
                        ObjPlcOfPractice.CountryCode = ObjDocPractice[i].CountryCode;
                        ObjPlcOfPractice.CountryID = ObjDocPractice[i].CountryID;
                        try
                        {
                            string fromTime = "";
                            string formattedFromTime = "";
                            if (true)
                            {
                                // TimeSpan.Parse reads the time text. A null value throws
                                // ArgumentNullException and text it cannot parse throws
                                // FormatException. Both are caught below, and Fromtime is then
                                // left unset. A bare number such as "9" is parsed as days, so
                                // Hours is 0 and the result becomes "12:00 AM".
                                TimeSpan tspan = TimeSpan.Parse(ObjDocPractice[i].Fromtime);
                                var hours = tspan.Hours;
                                var minutes = tspan.Minutes;
                                string e = "AM";
                                // Converts the 0–23 hour of the parsed time to 12-hour form. Hour
                                // 0 becomes 12 AM, hour 12 stays 12 PM, and hours 13–23 drop 12
                                // and become PM. For example, "14:05" gives Hours 14, which is
                                // turned into 2 PM, and "00:30" becomes 12 AM.
                                if (hours == 0)
                                {
                                    hours = 12;
                                }
                                else if (hours == 12)
                                {
                                    e = "PM";
                                }
                                else if (hours > 12)
                                {
                                    hours -= 12;
                                    e = "PM";
                                }
                                // Both parts are zero-padded to two digits. Tracing "14:05" gives
                                // "02:05 PM", "09:00" gives "09:00 AM" and "00:30" gives "12:30
                                // AM". Seconds are dropped.
                                formattedFromTime = string.Format("{0}:{1} {2}", hours.ToString().PadLeft(2, '0'), minutes.ToString().PadLeft(2, '0'), e);

                            }
                            fromTime += formattedFromTime;
                            ObjPlcOfPractice.Fromtime = fromTime;
                        }
                        catch(Exception ex) {
                            ex.Message.ToString();
                        }
                        try
                        {
                            string toTime = "";
                            string formattedToTime = "";
                            if (true)
                            {
                                // The end time goes through the same parse and 12-hour conversion
                                // as the start time. For example, "17:30" gives "05:30 PM". A
                                // parse failure leaves Totime unset and is caught below.
                                TimeSpan tspan = TimeSpan.Parse(ObjDocPractice[i].Totime);

                                var hours = tspan.Hours;
                                var minutes = tspan.Minutes;
                                string e = "AM";
                                if (hours == 0)
                                {
                                    hours = 12;
                                }
                                else if (hours == 12)
                                {
                                    e = "PM";
                                }
                                else if (hours > 12)
                                {
                                    hours -= 12;
                                    e = "PM";
                                }
                                formattedToTime = string.Format("{0}:{1} {2}", hours.ToString().PadLeft(2, '0'), minutes.ToString().PadLeft(2, '0'), e);
                            }
                            toTime += formattedToTime;
                            ObjPlcOfPractice.Totime = toTime;
                        }
                        catch(Exception ex) {
                            ex.Message.ToString();
                        }
                        // Days is always written empty here; the per-day rows are stored
                        // separately by InsertDocPractDaystoDB. Timings joins the two formatted
                        // times with tabs around "to": for example, "09:00 AM" and "05:30 PM" give
                        // "09:00 AM\tto\t05:30 PM".
                        ObjPlcOfPractice.Days = "";
                        ObjPlcOfPractice.Timings = ObjPlcOfPractice.Fromtime + "\tto\t" + ObjPlcOfPractice.Totime;
                        ObjPlcOfPractice.Createdby = ObjDocPractice[i].Createdby;
                        ObjPlcOfPractice.Updatedby = ObjDocPractice[i].Updatedby;
                        ObjPlcOfPractice.HospitalText = ObjDocPractice[i].HospitalText;
                        // The hospital name to display falls back to the free text when the chosen
                        // name is exactly "Others" or empty. For example, "" with HospitalText
                        // "Home clinic" stores "Home clinic", and a named hospital is stored as
                        // is. A null HospitalName matches neither test, so null is stored.
                        if (ObjDocPractice[i].HospitalName == "Others" || ObjDocPractice[i].HospitalName == "")
                        {
                            ObjPlcOfPractice.DoctorHospitalName = ObjDocPractice[i].HospitalText;
                        }
                        else
                        {
                            ObjPlcOfPractice.DoctorHospitalName = ObjDocPractice[i].HospitalName;
                        }
                        try
                        {
                            // Only the null case writes LanguageType, storing "" in both the row
                            // and the caller's item.
                            if (ObjDocPractice[i].LanguageType == null)
                            {
                                ObjDocPractice[i].LanguageType = "";
                                ObjPlcOfPractice.LanguageType = "";
                            }
                        }
                        catch(Exception ex) {
                            ex.Message.ToString();
                            ObjPlcOfPractice.LanguageType = "";
                        }
                        try
                        {
                            // Blocking insert of the practice row. If it throws, the row is
                            // retried as an update keyed on its primary key, and the loop moves to
                            // the next item either way.
                            App.Database.DBConnection().InsertAsync(ObjPlcOfPractice).Wait();
                            InsertStatus = true;
                        }
                        catch (Exception Ex)
                        {
                            try
                            {
                                App.Database.DBConnection().UpdateAsync(ObjPlcOfPractice).Wait();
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
                // This outer catch does not reset InsertStatus. If an earlier row was saved before
                // a later failure outside the per-row write, the method still returns true.
                ex.Message.ToString();
            }
            return InsertStatus;
        }

        /// <summary>
        /// Writes the per-day rows for each place of practice, linked through DocplaceOfPracticeId.
        /// Start and end times are converted to 12-hour text in the same way as
        /// InsertDocPractDetailstoDB. Rows use a blocking insert with an update fallback. The
        /// result reflects only the last row.
        /// </summary>
        public static async Task<bool> InsertDocPractDaystoDB(IList<ObjDoctorPlaceOfPracticeDaysList> ObjDocPracticeDays)
        {
            bool InsertStatus = false;
            try
            {
                var ObjPlcOfPractice = new doctorplaceofpracticedays();
                if (ObjDocPracticeDays.Count > 0)
                {
                    for (int i = 0; i < ObjDocPracticeDays.Count; i++)
                    {
                        ObjPlcOfPractice = new doctorplaceofpracticedays();
                        ObjPlcOfPractice.DocplaceOfPracticeDaysId = ObjDocPracticeDays[i].DocplaceOfPracticeDaysId;
                        ObjPlcOfPractice.DocplaceOfPracticeId = ObjDocPracticeDays[i].DocplaceOfPracticeId;
                        ObjPlcOfPractice.DayId = ObjDocPracticeDays[i].DayId;
                        ObjPlcOfPractice.DayNames = ObjDocPracticeDays[i].DayNames;
                        ObjPlcOfPractice.DaySymbol = ObjDocPracticeDays[i].DaySymbol;
                        try
                        {
                            string fromTime = "";
                            string formattedFromTime = "";
                            if (true)
                            {
                                // A null time or one that cannot be parsed is caught below and
                                // leaves Fromtime unset. "08:15" becomes "08:15 AM" and "20:00"
                                // becomes "08:00 PM".
                                TimeSpan tspan = TimeSpan.Parse(ObjDocPracticeDays[i].Fromtime);
                                var hours = tspan.Hours;
                                var minutes = tspan.Minutes;
                                string e = "AM";
                                if (hours == 0)
                                {
                                    hours = 12;
                                }
                                else if (hours == 12)
                                {
                                    e = "PM";
                                }
                                else if (hours > 12)
                                {
                                    hours -= 12;
                                    e = "PM";
                                }
                                formattedFromTime = string.Format("{0}:{1} {2}", hours.ToString().PadLeft(2, '0'), minutes.ToString().PadLeft(2, '0'), e);

                            }
                            fromTime += formattedFromTime;
                            ObjPlcOfPractice.Fromtime = fromTime;
                        }
                        catch(Exception ex) {
                            ex.Message.ToString();
                        }
                        try
                        {
                            string toTime = "";
                            string formattedToTime = "";
                            if (true)
                            {
                                // The same conversion applies to the end time. "12:45" stays hour
                                // 12 and becomes "12:45 PM".
                                TimeSpan tspan = TimeSpan.Parse(ObjDocPracticeDays[i].Totime);

                                var hours = tspan.Hours;
                                var minutes = tspan.Minutes;
                                string e = "AM";
                                if (hours == 0)
                                {
                                    hours = 12;
                                }
                                else if (hours == 12)
                                {
                                    e = "PM";
                                }
                                else if (hours > 12)
                                {
                                    hours -= 12;
                                    e = "PM";
                                }
                                formattedToTime = string.Format("{0}:{1} {2}", hours.ToString().PadLeft(2, '0'), minutes.ToString().PadLeft(2, '0'), e);
                            }
                            toTime += formattedToTime;
                            ObjPlcOfPractice.Totime = toTime;
                        }
                        catch(Exception ex) {
                            ex.Message.ToString();
                        }
                        try
                        {
                            // Each day row is written with Wait. A failed insert is retried as an
                            // update, and a double failure marks InsertStatus false before the
                            // next item.
                            App.Database.DBConnection().InsertAsync(ObjPlcOfPractice).Wait();
                            InsertStatus = true;
                        }
                        catch (Exception Ex)
                        {
                            try
                            {
                                App.Database.DBConnection().UpdateAsync(ObjPlcOfPractice).Wait();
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
                // The outer catch keeps whatever InsertStatus the last completed row set, so an
                // early exit after a successful row still returns true.
                ex.Message.ToString();
            }
            return InsertStatus;
        }

        /// <summary>
        /// Writes each hospital in the doctor's practice list, choosing the hospital name to
        /// display. Rows are awaited one by one with an insert and an update fallback. The returned
        /// bool reflects only the last row.
        /// </summary>
        public static async Task<bool> InsertDocHsptlListtoDB(IList<ObjDoctorHospitalList> ObjDocHsptlList)
        {
            bool InsertStatus = false;
            try
            {
                var Objhsptllist = new doctorhospitallist();
                if (ObjDocHsptlList.Count > 0)
                {
                    for (int i = 0; i < ObjDocHsptlList.Count; i++)
                    {
                        Objhsptllist = new doctorhospitallist();
                        Objhsptllist.DoctorId = ObjDocHsptlList[i].DoctorId;
                        Objhsptllist.DocplaceOfPracticeId = ObjDocHsptlList[i].DocplaceOfPracticeId;
                        Objhsptllist.HospitalId = ObjDocHsptlList[i].HospitalId;
                        Objhsptllist.HospitalName = ObjDocHsptlList[i].HospitalName;
                        Objhsptllist.HospitalText = ObjDocHsptlList[i].HospitalText;
                        // This check uses StartsWith rather than equality, so any name beginning
                        // with "Others", such as "Others (specify)", takes HospitalText. A null
                        // HospitalName throws NullReferenceException here, outside any inner try.
                        // That ends the loop through the outer catch, which returns false and
                        // keeps rows already written.
                        if (ObjDocHsptlList[i].HospitalName.StartsWith("Others"))
                        {
                            Objhsptllist.DoctorDefinedHospital = ObjDocHsptlList[i].HospitalText;
                        }
                        else
                        {
                            Objhsptllist.DoctorDefinedHospital = ObjDocHsptlList[i].HospitalName;
                        }
                        // Only a null LanguageType is written, as "" on the row; any other value
                        // is not copied onto the row.
                        if(ObjDocHsptlList[i].LanguageType == null)
                        {
                            Objhsptllist.LanguageType = "";
                        }
                        try
                        {
                            await App.Database.DBConnection().InsertAsync(Objhsptllist);
                            InsertStatus = true;
                        }
                        catch (Exception Ex)
                        {
                            try
                            {
                                await App.Database.DBConnection().UpdateAsync(Objhsptllist);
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
                ex.Message.ToString();
                InsertStatus = false;
            }

            return InsertStatus;
        }

        /// <summary>
        /// Returns the pending query for every stored hospital-list row. It returns null only if
        /// building the query throws, so callers should test for null before awaiting.
        /// </summary>
        public static Task<List<doctorhospitallist>> GetDoctorHsptlList()
        {
            Task<List<doctorhospitallist>> ResultData = null;
            try
            {
                ResultData = App.Database.DBConnection().Table<doctorhospitallist>().ToListAsync();
                return ResultData;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return ResultData;
        }
        #endregion

        #region GET_DOCTOR_DETAILS_DB

        /// <summary>
        /// Returns the pending query for all places of practice whose DoctorId equals doctorid. An
        /// unknown id yields an empty list once awaited, not null.
        /// </summary>
        public static Task<List<doctorplaceofpractice>> GetDoctorPlcPracticeDetails(int doctorid)
        {
            Task<List<doctorplaceofpractice>> ResultData = null;
            try
            {
                ResultData = App.Database.DBConnection().Table<doctorplaceofpractice>().Where(x => x.DoctorId == doctorid).ToListAsync();
                return ResultData;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return ResultData;
        }
        /// <summary>
        /// Looks up places of practice by DocplaceOfPracticeId. The result is a list and may hold
        /// one entry, none, or more if several stored rows share that id.
        /// </summary>
        public static Task<List<doctorplaceofpractice>> GetDoctorPlcPracticeDetailsbyID(int id)
        {
            Task<List<doctorplaceofpractice>> ResultData = null;
            try
            {
                ResultData = App.Database.DBConnection().Table<doctorplaceofpractice>().Where(x => x.DocplaceOfPracticeId == id).ToListAsync();
                return ResultData;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return ResultData;
        }

        /// <summary>
        /// Returns the day rows linked to one place of practice through DocplaceOfPracticeId, the
        /// same key InsertDocPractDaystoDB copies from the API.
        /// </summary>
        public static Task<List<doctorplaceofpracticedays>> GetDoctorPlcPracticeDaysbyID(int id)
        {
            Task<List<doctorplaceofpracticedays>> ResultData = null;
            try
            {
                ResultData = App.Database.DBConnection().Table<doctorplaceofpracticedays>().Where(x => x.DocplaceOfPracticeId == id).ToListAsync();
                return ResultData;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return ResultData;
        }

        /// <summary>
        /// Returns all assistant rows for one doctor, filtered on DoctorID. Null is returned only
        /// when building the query throws.
        /// </summary>
        public static Task<List<doctorassitantdetails>> GetDoctorAssitantDetails(int doctorid)
        {
            Task<List<doctorassitantdetails>> ResultData = null;
            try
            {
                ResultData = App.Database.DBConnection().Table<doctorassitantdetails>().Where(x => x.DoctorID == doctorid).ToListAsync();
                return ResultData;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return ResultData;
        }

        /// <summary>
        /// Looks up assistants by AssistantID, returning a list that is empty when no stored row
        /// matches.
        /// </summary>
        public static Task<List<doctorassitantdetails>> GetDocAssitantDetailsByID(int id)
        {
            Task<List<doctorassitantdetails>> ResultData = null;
            try
            {
                ResultData = App.Database.DBConnection().Table<doctorassitantdetails>().Where(x => x.AssistantID == id).ToListAsync();
                return ResultData;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return ResultData;
        }

        /// <summary>
        /// Returns every stored profile row without a filter. Rows are written by
        /// InsertDoctorDetailstoDB, which saves only the first profile of each API list.
        /// </summary>
        public static Task<List<doctorprofiledetails>> GetDoctorProfileDetails()
        {
            Task<List<doctorprofiledetails>> ResultData = null;
            try
            {
                ResultData = App.Database.DBConnection().Table<doctorprofiledetails>().ToListAsync();
                return ResultData;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return ResultData;
        }

        /// <summary>
        /// Returns the profile rows whose DoctorID equals doctorid; an empty list when none match.
        /// </summary>
        public static Task<List<doctorprofiledetails>> GetDoctorDetails(int doctorid)
        {
            Task<List<doctorprofiledetails>> ResultData = null;
            try
            {
                ResultData = App.Database.DBConnection().Table<doctorprofiledetails>().Where(x => x.DoctorID == doctorid).ToListAsync();
                return ResultData;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return ResultData;
        }

        /// <summary>
        /// Returns a doctor's contact rows. Each row's MobileNumber already holds the country code
        /// joined to the number by InsertDocContDetailstoDB.
        /// </summary>
        public static Task<List<doctorcontactdetails>> GetDoctorContactDetails(int doctorid)
        {
            Task<List<doctorcontactdetails>> ResultData = null;
            try
            {
                ResultData = App.Database.DBConnection().Table<doctorcontactdetails>().Where(x => x.DoctorID == doctorid).ToListAsync();
                return ResultData;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return ResultData;
        }

        /// <summary>
        /// Looks up contacts by DoctorContactDetailsID.
        /// </summary>
        public static Task<List<doctorcontactdetails>> GetDoctorContactDetailsByID(int id)
        {
            Task<List<doctorcontactdetails>> ResultData = null;
            try
            {
                ResultData = App.Database.DBConnection().Table<doctorcontactdetails>().Where(x => x.DoctorContactDetailsID == id).ToListAsync();
                return ResultData;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return ResultData;
        }

        /// <summary>
        /// Looks up address rows by DoctorAddressID, the id of one address rather than of the
        /// doctor.
        /// </summary>
        public static Task<List<doctoraddressdetails>> GetDocAddressDetailsByID(int id)
        {
            Task<List<doctoraddressdetails>> ResultData = null;
            try
            {
                ResultData = App.Database.DBConnection().Table<doctoraddressdetails>().Where(x => x.DoctorAddressID == id).ToListAsync();
                return ResultData;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return ResultData;
        }

        /// <summary>
        /// Here the parameter named id is compared with DoctorID, so the result holds every address
        /// of that doctor.
        /// </summary>
        public static Task<List<doctoraddressdetails>> GetDoctorAddressDetails(int id)
        {
            Task<List<doctoraddressdetails>> ResultData = null;
            try
            {
                ResultData = App.Database.DBConnection().Table<doctoraddressdetails>().Where(x => x.DoctorID == id).ToListAsync();
                return ResultData;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return ResultData;
        }

        /// <summary>
        /// Returns a doctor's specialization rows. Experience and DoctorSpeialization are already
        /// in the display form set when the rows were written.
        /// </summary>
        public static Task<List<doctorspecializationdetails>> GetDocSpecialiDetails(int doctorid)
        {
            Task<List<doctorspecializationdetails>> ResultData = null;
            try
            {
                ResultData = App.Database.DBConnection().Table<doctorspecializationdetails>().Where(x => x.DoctorID == doctorid).ToListAsync();
                return ResultData;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return ResultData;
        }

        /// <summary>
        /// Looks up specializations by DoctorSpecializationID.
        /// </summary>
        public static Task<List<doctorspecializationdetails>> GetDocSpecialiDetailsByID(int id)
        {
            Task<List<doctorspecializationdetails>> ResultData = null;
            try
            {
                ResultData = App.Database.DBConnection().Table<doctorspecializationdetails>().Where(x => x.DoctorSpecializationID == id).ToListAsync();
                return ResultData;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return ResultData;
        }

        /// <summary>
        /// Returns a doctor's experience rows, with Experience already formatted as text such as
        /// "5Yrs.".
        /// </summary>
        public static Task<List<doctorexperiencedetails>> GetDocExperDetails(int doctorid)
        {
            Task<List<doctorexperiencedetails>> ResultData = null;
            try
            {
                ResultData = App.Database.DBConnection().Table<doctorexperiencedetails>().Where(x => x.DoctorID == doctorid).ToListAsync();
                return ResultData;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return ResultData;
        }

        /// <summary>
        /// Looks up experience rows by DoctorExperienceID.
        /// </summary>
        public static Task<List<doctorexperiencedetails>> GetDocExperDetailsByID(int id)
        {
            Task<List<doctorexperiencedetails>> ResultData = null;
            try
            {
                ResultData = App.Database.DBConnection().Table<doctorexperiencedetails>().Where(x => x.DoctorExperienceID == id).ToListAsync();
                return ResultData;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return ResultData;
        }

        /// <summary>
        /// Returns a doctor's hospital associations, with DoctorDefineHospitalName already resolved
        /// for "Others" entries.
        /// </summary>
        public static Task<List<doctorhospassocdetails>> GetDocHosAssocDetails(int doctorid)
        {
            Task<List<doctorhospassocdetails>> ResultData = null;
            try
            {
                ResultData = App.Database.DBConnection().Table<doctorhospassocdetails>().Where(x => x.DoctorID == doctorid).ToListAsync();
                return ResultData;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return ResultData;
        }

        /// <summary>
        /// Looks up associations by DoctorHospitalAssociationID.
        /// </summary>
        public static Task<List<doctorhospassocdetails>> GetDocHosAssocDetailsByID(int id)
        {
            Task<List<doctorhospassocdetails>> ResultData = null;
            try
            {
                ResultData = App.Database.DBConnection().Table<doctorhospassocdetails>().Where(x => x.DoctorHospitalAssociationID == id).ToListAsync();
                return ResultData;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return ResultData;
        }

        /// <summary>
        /// Returns a doctor's qualification rows, filtered on DoctorID.
        /// </summary>
        public static Task<List<doctorqualificationdetails>> GetDocQualiDetails(int doctorid)
        {
            Task<List<doctorqualificationdetails>> ResultData = null;
            try
            {
                ResultData = App.Database.DBConnection().Table<doctorqualificationdetails>().Where(x => x.DoctorID == doctorid).ToListAsync();
                return ResultData;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return ResultData;
        }

        /// <summary>
        /// Looks up qualifications by DoctorQualificationID.
        /// </summary>
        public static Task<List<doctorqualificationdetails>> GetDocQualiDetailsByID(int id)
        {
            Task<List<doctorqualificationdetails>> ResultData = null;
            try
            {
                ResultData = App.Database.DBConnection().Table<doctorqualificationdetails>().Where(x => x.DoctorQualificationID == id).ToListAsync();
                return ResultData;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return ResultData;
        }

        /// <summary>
        /// Returns a doctor's social link rows; the link is in Url, since the per-network URL
        /// columns are stored empty.
        /// </summary>
        public static Task<List<doctorsocialnetworks>> GetDocSociDetails(int doctorid)
        {
            Task<List<doctorsocialnetworks>> ResultData = null;
            try
            {
                ResultData = App.Database.DBConnection().Table<doctorsocialnetworks>().Where(x => x.DoctorID == doctorid).ToListAsync();
                return ResultData;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return ResultData;
        }

        /// <summary>
        /// Looks up social links by DoctorSocialConnectsID.
        /// </summary>
        public static Task<List<doctorsocialnetworks>> GetSocialNetworkByID(int id)
        {
            Task<List<doctorsocialnetworks>> ResultData = null;
            try
            {
                ResultData = App.Database.DBConnection().Table<doctorsocialnetworks>().Where(x => x.DoctorSocialConnectsID == id).ToListAsync();
                return ResultData;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return ResultData;
        }

        #endregion

        #region LIST_OF_NOTIFICATIONS

        /// <summary>
        /// Writes each notification as a new notifylist row holding only the text and role id. The
        /// return value reflects only the last item, and an empty list returns false without
        /// writing.
        /// </summary>
        public static async Task<bool> InsertNotifyListtoDB(IList<ListOfNotifyModel> ObjDoclList)
        {
            bool InsertStatus = false;
            try
            {
                var Objnotifylist = new notifylist();
                if (ObjDoclList.Count > 0)
                {
                    for (int i = 0; i < ObjDoclList.Count; i++)
                    {
                        Objnotifylist = new notifylist();
                        Objnotifylist.Notification = ObjDoclList[i].Notification;
                        Objnotifylist.RoleId = ObjDoclList[i].RoleID;
                        try
                        {
                            // If the plain insert throws, the row is retried with
                            // InsertOrReplaceAsync rather than an update. That replaces a stored
                            // row with the same primary key, or inserts when no such row exists.
                            await App.Database.DBConnection().InsertAsync(Objnotifylist);
                            InsertStatus = true;
                        }
                        catch (Exception Ex)
                        {
                            try
                            {
                                await App.Database.DBConnection().InsertOrReplaceAsync(Objnotifylist);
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
                ex.Message.ToString();
                InsertStatus = false;
            }

            return InsertStatus;
        }

        /// <summary>
        /// Returns the pending query for every stored notification, or null if building the query
        /// throws.
        /// </summary>
        public static Task<List<notifylist>> GetNotifyListDB()
        {
            Task<List<notifylist>> ResultData = null;
            try
            {
                ResultData = App.Database.DBConnection().Table<notifylist>().ToListAsync();
                return ResultData;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return ResultData;
        }
        #endregion

        #region DELETE_ALL_TABLES
        /// <summary>
        /// Empties many local tables in a fixed order, one DELETE statement at a time, blocking on
        /// each with Wait. The method has no await, so it runs to completion on the calling thread
        /// before its Task is returned.
        /// </summary>
        public static async Task<bool> DeleteALLTables()
        {
            bool res = false;
            try
            {
                // The statements do not run inside a shared transaction. If one throws, for
                // example because a table has not been created, the rest are skipped. Tables
                // cleared before that point stay empty, and the method returns false. Any new
                // local table must be added to this list to be cleared.
                App.Database.DBConnection().ExecuteAsync("delete from lastrefreshapi").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from doctorlogindetails").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from doctorhospassocdetails").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from doctorprofiledetails").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from doctorcontactdetails").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from doctoraddressdetails").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from doctorspecializationdetails").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from doctorsocialnetworks").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from doctorexperiencedetails").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from doctorqualificationdetails").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from patientslist").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from patientprofiledetails").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from doctoraddressdetails").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from patienthealthdetails").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from userbpdetails").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from usercholesteroldetails").Wait();

                App.Database.DBConnection().ExecuteAsync("delete from userdiabeticdetails").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from patientprescriptionlist").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from patientreportslist").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from patientmedicineslist").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from patientmedicinetimings").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from patientprescriptionimages").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from patientreportphotos").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from doctorassitantdetails").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from threaddetails").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from threadnumberlist").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from threadslist").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from threadaudiopostlist").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from threadphotopostlist").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from threadreportlist").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from threadprescriptionslist").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from threadtextpostlist").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from threadvideopostlist").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from patientlastrefreshapi").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from doctorplaceofpractice").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from doctorplaceofpracticedays").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from reportrefreshapi").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from prescriptionrefreshapi").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from patientthreadslist").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from patientthreadnumberlist").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from userallergiesdetails").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from userhabitsdetails").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from threadrefreshapi").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from patientthreadrefreshapi").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from doctorhospitallist").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from loginlastrefreshapi").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from patientprofilerefresh").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from bmihistory").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from bphistory").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from cholesterolhistory").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from diabeticshistory").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from userrxtimingmasters").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from pafaimedicinedetails").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from pafaiprescriptiondetails").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from pafaireportdetails").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from patientfinindetails").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from fairefreshapi").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from pafaimedicinetimings").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from patientoldmedicineslist").Wait();
                App.Database.DBConnection().ExecuteAsync("delete from schelastrefreshapi").Wait();
                // notifylist is cleared last; res becomes true only once every statement above has
                // completed without throwing.
                App.Database.DBConnection().ExecuteAsync("delete from notifylist").Wait();
                res = true;

            }
            catch (Exception ex)
            {
                // The exception is dropped, and the only signal to the caller is the false result.
                ex.Message.ToString();
                res = false;
            }
            return res;
        }

        #endregion
    }
}
