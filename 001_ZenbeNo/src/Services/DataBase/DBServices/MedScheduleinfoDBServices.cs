/*
 * Turns web API model lists for medicine schedules, medicine details, prescriptions and
 * prescription attachments into local table rows, writing each row through
 * App.Database.DBConnection(), and reads medicineschedule rows back with a few filtered queries.
 * Each insert method copies fields one by one and turns null text into empty strings. The schedule
 * insert also derives display fields: a formatted date and time, whether the skip button shows,
 * and the status text. Where thumbnail bytes are present they are saved into a PCLStorage folder
 * and the returned path is kept. Each row is tried as an insert and, if that throws, as an update,
 * and the boolean returned reflects only the last row handled. The DateFormat text written during
 * the schedule insert is the value the date query later matches.
 */
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.Services.DataBase.Tables;

using System.Globalization;
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using ZenbeNo.Utils;
using Xamarin.Forms;

namespace ZenbeNo.Services.DataBase.DBServices
{
    /// <summary>
    /// Holds only static methods and no fields, so nothing is shared between calls except the
    /// App.Database connection that every method goes through.
    /// </summary>
    public class MedScheduleinfoDBServices
    {



        /// <summary>
        /// Builds one medicineschedule row per input item and writes it, deriving DateFormat,
        /// TimeFormat, SkipView, MedicineStatusname and LocalFilePath along the way. Thumbnails go
        /// into the given folder. Returns true when the last item's insert or update succeeded, and
        /// false for an empty list.
        /// </summary>
        public static async Task<Boolean> InsertMedScheduleListAsync(IList<ObjMedicineSchedule> ScheduleListSavetoDB, PCLStorage.IFolder folder)
        {
            bool result = false;

            // With an empty list the loop is skipped and result stays false, so callers cannot
            // tell "nothing to save" from "last save failed".
            if (ScheduleListSavetoDB.Count > 0)
            {


                for (var i = 0; i < ScheduleListSavetoDB.Count; i++)
                {

                    medicineschedule ObjScheduleDetails = new medicineschedule();

                    ObjScheduleDetails.MedicineScheduleId = ScheduleListSavetoDB[i].MedicineScheduleId;
                    ObjScheduleDetails.Medicinetype = ScheduleListSavetoDB[i].Medicinetype;
                    ObjScheduleDetails.Powered = ScheduleListSavetoDB[i].Powered;
                    ObjScheduleDetails.Dosage = ScheduleListSavetoDB[i].Dosage;
                    ObjScheduleDetails.DosageuomId = ScheduleListSavetoDB[i].DosageuomId;
                    ObjScheduleDetails.MedicineName = ScheduleListSavetoDB[i].MedicineName;

                    ObjScheduleDetails.MedicineScheduleDate = ScheduleListSavetoDB[i].MedicineScheduleDate;
                    ObjScheduleDetails.PowerValue = ScheduleListSavetoDB[i].PowerValue;
                    ObjScheduleDetails.PowerUomId = ScheduleListSavetoDB[i].PowerUomId;


                    ObjScheduleDetails.Timings = "";


                    // Date Format

                    try
                    {

                        // Reformats the API date for display and lookup. For example, "05-03-2024"
                        // parses as day 5, month 3 and is written back as "05/03/2024". The '/' in
                        // the output pattern is the current culture's date separator, so the
                        // stored text follows the device culture. The null provider also means the
                        // current culture is used for parsing.
                        DateTime d1 = DateTime.ParseExact(ObjScheduleDetails.MedicineScheduleDate, "dd-MM-yyyy", null);
                        string str = d1.ToString("dd/MM/yyyy");

                        ObjScheduleDetails.DateFormat = str.ToString();


                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        // If the date is not in dd-MM-yyyy form, the raw API text is kept so
                        // DateFormat is never left unset.
                        ObjScheduleDetails.DateFormat = ObjScheduleDetails.MedicineScheduleDate;
                    }



                    // Time Format

                    try
                    {

                        // Reads the time as a TimeSpan and keeps only its hour and minute parts.
                        // Any days or seconds are ignored, so "14:05:30" yields 14 and 5.
                        TimeSpan time = TimeSpan.Parse(ScheduleListSavetoDB[i].MedicineScheduleTime);
                        int hours = time.Hours;
                        int minutes = time.Minutes;
                        string AM = "AM";

                        // Converts a 24-hour clock to a 12-hour clock. Hour 0 becomes 12 AM
                        // ("00:30" gives "12:30 AM"). Hour 12 stays 12 with PM. Hours 13 to 23
                        // lose 12 and take PM, so 14 gives 2 PM. Hours 1 to 11 keep AM.
                        if (hours == 0)
                        {
                            hours = 12;
                        }
                        else if (hours == 12)
                        {
                            AM = "PM";
                        }
                        else if (hours > 12)
                        {
                            hours -= 12;
                            AM = "PM";
                        }

                        // Pads both parts to two digits, so hour 2 and minute 5 produce "02:05
                        // PM".
                        string str = string.Format("{0}:{1} {2}", hours.ToString().PadLeft(2, '0'), minutes.ToString().PadLeft(2, '0'), AM);


                        ObjScheduleDetails.TimeFormat = str;

                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        // A time that TimeSpan.Parse cannot read leaves TimeFormat empty.
                        // MedicineScheduleTime below still receives the raw text.
                        ObjScheduleDetails.TimeFormat = "";
                    }

                    ObjScheduleDetails.MedicineScheduleTime = ScheduleListSavetoDB[i].MedicineScheduleTime;
                    ObjScheduleDetails.MyMedicineId = ScheduleListSavetoDB[i].MyMedicineId;
                    ObjScheduleDetails.UserId = ScheduleListSavetoDB[i].UserId;

                    ObjScheduleDetails.MyRxRegularId = ScheduleListSavetoDB[i].MyRxRegularId;
                    ObjScheduleDetails.MyRxTimingsID = ScheduleListSavetoDB[i].MyRxTimingsID;
                    ObjScheduleDetails.RxTimingId = ScheduleListSavetoDB[i].RxTimingId;
                    ObjScheduleDetails.CreatedBy = ScheduleListSavetoDB[i].CreatedBy;
                    ObjScheduleDetails.UpdatedBy = ScheduleListSavetoDB[i].UpdatedBy;



                    ObjScheduleDetails.MedicinetypeId = ScheduleListSavetoDB[i].MedicinetypeId;
                    ObjScheduleDetails.DosageUOMname = ScheduleListSavetoDB[i].DosageUOMname;

                    ObjScheduleDetails.RxTimingName = ScheduleListSavetoDB[i].RxTimingName;
                    ObjScheduleDetails.RxTypeName = ScheduleListSavetoDB[i].RxTypeName;
                    ObjScheduleDetails.RxTypeSymbol = ScheduleListSavetoDB[i].RxTypeSymbol;

                    ObjScheduleDetails.RefreshDateTime = ScheduleListSavetoDB[i].RefreshDateTime;
                    ObjScheduleDetails.PowerUOMName = ScheduleListSavetoDB[i].PowerUOMName;
                    ObjScheduleDetails.MedicineStatus = ScheduleListSavetoDB[i].MedicineStatus;
                    ObjScheduleDetails.ScheduleId = ScheduleListSavetoDB[i].ScheduleId;
                    ObjScheduleDetails.StatusID = ScheduleListSavetoDB[i].StatusID;


                    // Skip button visible functionality
                    ObjScheduleDetails.SkipView = true;

                    // SkipView starts true and is turned off by any one of three checks: StatusID
                    // equal to 3, MedicineStatus equal to "Skip", or a schedule date before today.
                    // The checks only ever clear the flag, so their order does not matter.
                    if (ScheduleListSavetoDB[i].StatusID == 3)
                    {
                        ObjScheduleDetails.SkipView = false;
                    }
                    if (ScheduleListSavetoDB[i].MedicineStatus == "Skip")
                    {
                        ObjScheduleDetails.SkipView = false;
                    }
                    // This parse sits outside any try block, so a date not in dd-MM-yyyy form
                    // raises an exception out of the method at this point. Items earlier in the
                    // list stay written.
                    if (DateTime.ParseExact(ScheduleListSavetoDB[i].MedicineScheduleDate, "dd-MM-yyyy", null) < DateTime.Today)
                    {
                        ObjScheduleDetails.SkipView = false;

                    }
                                      

                    // Chooses the status text shown for the row. Skip with Discontinued keeps
                    // "Discontinued". Skip with Active becomes "Skipped". An empty status with
                    // Active becomes "" when the date is before today and stays "Active" from
                    // today on. Every other combination keeps the API value unchanged. The later
                    // date comparisons parse the same text again and likewise sit outside any try
                    // block.
                    if ((ScheduleListSavetoDB[i].MedicineStatus == "Skip") && (ScheduleListSavetoDB[i].MedicineStatusname == "Discontinued"))
                    {
                        ObjScheduleDetails.MedicineStatusname = ScheduleListSavetoDB[i].MedicineStatusname;
                    }
                    else if ((ScheduleListSavetoDB[i].MedicineStatus == "Skip") && (ScheduleListSavetoDB[i].MedicineStatusname == "Active"))
                    {
                        ObjScheduleDetails.MedicineStatusname = "Skipped";
                    }
                    else if ((DateTime.ParseExact(ScheduleListSavetoDB[i].MedicineScheduleDate, "dd-MM-yyyy", null) < DateTime.Today) && ScheduleListSavetoDB[i].MedicineStatus == "" && ScheduleListSavetoDB[i].MedicineStatusname == "Active")
                    {
                        ObjScheduleDetails.MedicineStatusname = "";
                    }
                    else if ((DateTime.ParseExact(ScheduleListSavetoDB[i].MedicineScheduleDate, "dd-MM-yyyy", null) >= DateTime.Today) && ScheduleListSavetoDB[i].MedicineStatus == "" && ScheduleListSavetoDB[i].MedicineStatusname == "Active")
                    {
                        ObjScheduleDetails.MedicineStatusname = ScheduleListSavetoDB[i].MedicineStatusname;
                    }
                    else
                    {
                        ObjScheduleDetails.MedicineStatusname = ScheduleListSavetoDB[i].MedicineStatusname;
                    }


                    ObjScheduleDetails.MedicinetypeId = ScheduleListSavetoDB[i].MedicinetypeId;
                    ObjScheduleDetails.MedicineStatusDateTime = ScheduleListSavetoDB[i].MedicineStatusDateTime;

                    ObjScheduleDetails.MedicineImagename = ScheduleListSavetoDB[i].MedicineImagename;
                    ObjScheduleDetails.MedicineImageURL = ScheduleListSavetoDB[i].MedicineImageURL;

                    try
                    {
                        // The null checks here and below store "" in place of null for
                        // LanguageType, StatusDateTime, MedicineTypeName and TotalDosage. Each is
                        // wrapped separately, so one failure does not stop the others.
                        if (ScheduleListSavetoDB[i].LanguageType == null)
                        {
                            ObjScheduleDetails.LanguageType = "";
                        }
                        else
                        {
                            ObjScheduleDetails.LanguageType = ScheduleListSavetoDB[i].LanguageType;
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                    }
                    try
                    {
                        if (ScheduleListSavetoDB[i].StatusDateTime == null)
                        {
                            ObjScheduleDetails.StatusDateTime = "";
                        }
                        else
                        {
                            ObjScheduleDetails.StatusDateTime = ScheduleListSavetoDB[i].StatusDateTime;
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();

                    }
                    try
                    {
                        if (ScheduleListSavetoDB[i].MedicineTypeName == null)
                        {
                            ObjScheduleDetails.MedicineTypeName = "";
                        }
                        else
                        {
                            ObjScheduleDetails.MedicineTypeName = ScheduleListSavetoDB[i].MedicineTypeName;
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();

                    }
                    try
                    {
                        if (ScheduleListSavetoDB[i].TotalDosage == null)
                        {
                            ObjScheduleDetails.TotalDosage = "";
                        }
                        else
                        {
                            ObjScheduleDetails.TotalDosage = ScheduleListSavetoDB[i].TotalDosage;
                        }

                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();

                    }
                    try
                    {


                        // Non-empty thumbnail bytes are written into the folder passed by the
                        // caller, and the path returned by PCLImageFilePath becomes LocalFilePath.
                        // Null and zero-length byte arrays both fall back to the default image.
                        if (ScheduleListSavetoDB[i].MedicineThumbNailBytes != null)
                        {
                            if (ScheduleListSavetoDB[i].MedicineThumbNailBytes.Length > 0)
                            {
                                var filepath = await PCLImageFilePath.StoreThumbnailImagesWithPath(folder, ScheduleListSavetoDB[i].MedicineThumbNailBytes);

                                ObjScheduleDetails.LocalFilePath = filepath.ToString();
                            }
                            else
                            {
                                // The fallback is set only on Android and iOS, where LocalFilePath
                                // gets the string form of an image source for
                                // "medicine_image.png". On other platforms the property is left as
                                // the new object had it.
                                if ((Device.RuntimePlatform == Device.Android) || (Device.RuntimePlatform == Device.iOS))
                                {
                                    var photopath = ImageSource.FromFile("medicine_image.png").ToString();
                                    ObjScheduleDetails.LocalFilePath = photopath;
                                }
                            }
                        }
                        else
                        {
                            if ((Device.RuntimePlatform == Device.Android) || (Device.RuntimePlatform == Device.iOS))
                            {
                                var photopath = ImageSource.FromFile("medicine_image.png").ToString();
                                ObjScheduleDetails.LocalFilePath = photopath;
                            }
                        }

                    }
                    catch (Exception ex)
                    {

                        ex.Message.ToString();
                        // Any failure while storing the image leaves the row with an empty
                        // LocalFilePath, and the row is still saved below.
                        ObjScheduleDetails.LocalFilePath = "";

                    }
                    try
                    {
                        // Blocks on the insert instead of awaiting it. Wait() reports a failed
                        // insert as an exception, which is caught here and leads to the update
                        // attempt.
                        App.Database.DBConnection().InsertAsync(ObjScheduleDetails).Wait();
                        result = true;
                    }
                    catch (Exception ex)
                    {
                        string error;
                        error = ex.Message.ToString();


                        try
                        {
                            // Any insert exception, whatever its cause, leads to updating the same
                            // object instead, which lets a re-sync overwrite rows that already
                            // exist.
                            App.Database.DBConnection().UpdateAsync(ObjScheduleDetails).Wait();
                            result = true;
                        }
                        catch (Exception ex3)
                        {
                            ex3.Message.ToString();
                            // result is overwritten on every iteration, so a failure on an early
                            // item is forgotten if a later item succeeds.
                            result = false;
                        }


                    }

                }



            }

            return result;
        }



        /// <summary>
        /// Stores the total dosage, dosage unit name and refresh time for each prescription id,
        /// using the same insert-then-update fallback as the schedule insert. As there, only the
        /// outcome of the last item is returned, and an empty list returns false.
        /// </summary>
        public static async Task<Boolean> InsertMedDetailsListAsync(IList<ObjMedicineDetails> MedDetailListSavetoDB)
        {
            bool result = false;



            if (MedDetailListSavetoDB.Count > 0)
            {
                for (var i = 0; i < MedDetailListSavetoDB.Count; i++)
                {
                    scdmedicinedetails ObjScheduleDetails = new scdmedicinedetails();

                    ObjScheduleDetails.MyRxRegularID = MedDetailListSavetoDB[i].MyRxRegularID;
                    ObjScheduleDetails.TotalDosage = MedDetailListSavetoDB[i].TotalDosage;
                    ObjScheduleDetails.DosageUomName = MedDetailListSavetoDB[i].DosageUomName;
                    ObjScheduleDetails.RefreshDateTime = MedDetailListSavetoDB[i].RefreshDateTime;


                    try
                    {
                        // Unlike the schedule insert, this awaits the insert, so the method does
                        // not block a thread while SQLite works.
                        await App.Database.DBConnection().InsertAsync(ObjScheduleDetails);
                        result = true;
                    }
                    catch (Exception ex)
                    {
                        string error;
                        error = ex.Message.ToString();


                        try
                        {
                            await App.Database.DBConnection().UpdateAsync(ObjScheduleDetails);
                            result = true;
                        }
                        catch (Exception ex3)
                        {
                            ex3.Message.ToString();
                            result = false;
                        }


                    }

                    
                }
            }

            return result;
        }




        /// <summary>
        /// Returns schedule rows whose DateFormat equals the given text exactly. Callers must
        /// therefore pass the date in the same culture-dependent "dd/MM/yyyy" form, or in the raw
        /// form kept when parsing failed.
        /// </summary>
        public static Task<List<medicineschedule>> GetSchedulemedicinedataListbydatetime(string datetime)
        {
            Task<List<medicineschedule>> result = null;

            try
            {

                // The query task is returned without being awaited, so errors raised while the
                // query runs surface in the caller's await and not in this catch. Only a failure
                // while building the task is caught, and in that case the method returns null.
                result = App.Database.DBConnection().Table<medicineschedule>().Where(x => x.DateFormat == datetime).ToListAsync();

            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }

            return result;
        }


        /// <summary>
        /// Filters on MyRxRegularId, which is the same filter GetSchedulemedicinedataListbyRxID
        /// uses. It returns every scheduled timing row for one prescription entry, and the same
        /// deferred-task and null-on-error behaviour applies.
        /// </summary>
        public static Task<List<medicineschedule>> GetSchedulemedicinetimingsList(int rxregularid)
        {
            Task<List<medicineschedule>> result = null;

            try
            {

                result = App.Database.DBConnection().Table<medicineschedule>().Where(x => x.MyRxRegularId == rxregularid).ToListAsync();

            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }

            return result;
        }

        /// <summary>
        /// Looks up rows by MedicineScheduleId, normally zero or one row. The result is still a
        /// list, so callers must handle an empty list.
        /// </summary>
        public static Task<List<medicineschedule>> GetSchedulemedicinedataListbyMSID(int MedicineScheduleId)
        {
            Task<List<medicineschedule>> result = null;

            try
            {

                result = App.Database.DBConnection().Table<medicineschedule>().Where(x => x.MedicineScheduleId == MedicineScheduleId).ToListAsync();

            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }

            return result;
        }


        /// <summary>
        /// Gives the same result as GetSchedulemedicinetimingsList, since both match MyRxRegularId
        /// against the argument.
        /// </summary>
        public static Task<List<medicineschedule>> GetSchedulemedicinedataListbyRxID(int RxId)
        {
            Task<List<medicineschedule>> result = null;

            try
            {

                result = App.Database.DBConnection().Table<medicineschedule>().Where(x => x.MyRxRegularId == RxId).ToListAsync();


            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }

            return result;
        }




        /// <summary>
        /// Copies each prescription summary into a mymedicineprescription row and writes it with
        /// the insert-then-update fallback. A null or empty list returns false without touching the
        /// database.
        /// </summary>
        public static async Task<Boolean> InsertMyPrescriptionsbyUserIdListAsync(IList<ObjMyMedicinePrescriptionList> mymedicineprescriptionlist)
        {
            bool result = false;



            // Unlike the schedule insert, this checks for a null list before reading Count.
            if ((mymedicineprescriptionlist != null) && (mymedicineprescriptionlist.Count > 0))
            {
                for (var i = 0; i < mymedicineprescriptionlist.Count; i++)
                {
                    mymedicineprescription Objmymedicineprescription = new mymedicineprescription();

                    CultureInfo culture = new CultureInfo("en-us");

                    Objmymedicineprescription.UserId = mymedicineprescriptionlist[i].UserId;
                    Objmymedicineprescription.DoctorID = mymedicineprescriptionlist[i].DoctorID;
                    Objmymedicineprescription.DateOfPrescription = mymedicineprescriptionlist[i].DateOfPrescription;
                    Objmymedicineprescription.EndDate = mymedicineprescriptionlist[i].DateOfPrescription;
                    Objmymedicineprescription.HospitalName = mymedicineprescriptionlist[i].HospitalName;
                    Objmymedicineprescription.MyMedicineId = mymedicineprescriptionlist[i].MyMedicineId;
                    // DoctorFullName is stored with "Dr." put directly in front and no space, so a
                    // name X becomes "Dr.X". DoctorName keeps the unprefixed name.
                    Objmymedicineprescription.DoctorFullName = "Dr." + mymedicineprescriptionlist[i].DoctorFullName;
                    // PrescriptionID takes the MyMedicineId value. Attachment rows written by
                    // InsertMyPrescriptionsbyAttachmentsFileSystemAsync set their prescriptionid
                    // from MyMedicineID as well, which is how the two tables line up.
                    Objmymedicineprescription.PrescriptionID = mymedicineprescriptionlist[i].MyMedicineId;

                    Objmymedicineprescription.RefreshDateTime = mymedicineprescriptionlist[i].RefreshDateTime;
                    Objmymedicineprescription.DoctorName = mymedicineprescriptionlist[i].DoctorFullName;
                    Objmymedicineprescription.UpdatedBy = mymedicineprescriptionlist[i].UpdatedBy;
                    Objmymedicineprescription.PrescriptionEndDate = mymedicineprescriptionlist[i].PrescriptionEndDate;
                    Objmymedicineprescription.ProblemDetails = mymedicineprescriptionlist[i].ProblemDetails;
                    Objmymedicineprescription.StatusID = mymedicineprescriptionlist[i].StatusID;
                    Objmymedicineprescription.PrescriptionStatusName = mymedicineprescriptionlist[i].PrescriptionStatusName;
                    Objmymedicineprescription.StatusDatetime = mymedicineprescriptionlist[i].StatusDatetime;
                    Objmymedicineprescription.IsPharmacyResponded = mymedicineprescriptionlist[i].IsPharmacyResponded;


                    if (mymedicineprescriptionlist[i].LanguageType == null)
                    {
                        Objmymedicineprescription.LanguageType = "";
                    }
                    else
                    {
                        Objmymedicineprescription.LanguageType = mymedicineprescriptionlist[i].LanguageType;
                    }
                    Objmymedicineprescription.CountryID = mymedicineprescriptionlist[i].CountryID;
                    Objmymedicineprescription.Caption = mymedicineprescriptionlist[i].Caption;
                    Objmymedicineprescription.CountryCode = mymedicineprescriptionlist[i].CountryCode;
                    Objmymedicineprescription.DiscontinuedReason = mymedicineprescriptionlist[i].DiscontinuedReason;
                    try
                    {
                        // Null or empty dates become "". The value is also written back into the
                        // caller's list item, so the input object changes as a side effect.
                        if ((mymedicineprescriptionlist[i].LastOrderedDate == null) || (mymedicineprescriptionlist[i].LastOrderedDate == ""))
                        {
                            mymedicineprescriptionlist[i].LastOrderedDate = "";
                            Objmymedicineprescription.LastOrderedDate = "";
                        }
                        else
                        {
                            Objmymedicineprescription.LastOrderedDate = mymedicineprescriptionlist[i].LastOrderedDate.ToString();
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();

                    }

                    try
                    {
                        // Null or empty country names are stored as "". Otherwise the name is
                        // copied as it is.
                        if ((mymedicineprescriptionlist[i].CountryName == null) || (mymedicineprescriptionlist[i].CountryName == ""))
                        {
                            Objmymedicineprescription.CountryName = "";
                        }
                        else
                        {
                            Objmymedicineprescription.CountryName = mymedicineprescriptionlist[i].CountryName.ToString();
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();

                    }
                    try
                    {
                        // Each prescription is tried as an insert first, and any exception
                        // switches to an update of the same object. The result flag again tracks
                        // only the latest item.
                        await App.Database.DBConnection().InsertAsync(Objmymedicineprescription);
                        result = true;
                    }
                    catch (Exception ex)
                    {

                        ex.Message.ToString();
                        try
                        {
                            await App.Database.DBConnection().UpdateAsync(Objmymedicineprescription);
                            result = true;
                        }
                        catch (Exception ex3)
                        {
                            ex3.Message.ToString();
                            result = false;
                        }


                    }
                }

            }

            return result;
        }



        /// <summary>
        /// Saves attachment records for prescriptions. Each base64 thumbnail is decoded and stored
        /// as a file in FolderPath, and the row keeps its local path. Returns the outcome of the
        /// last row written, or false for a null or empty list.
        /// </summary>
        public static async Task<Boolean> InsertMyPrescriptionsbyAttachmentsFileSystemAsync(IList<ObjMyPrescriptionAttachmentsListPres> mymedicineprescriptionlist, PCLStorage.IFolder FolderPath)
        {
            bool result = false;



            if ((mymedicineprescriptionlist != null) && (mymedicineprescriptionlist.Count > 0))
            {
                for (var i = 0; i < mymedicineprescriptionlist.Count; i++)
                {


                    uploadprescriptionattachments ObjMyPrescriptionPhotosDetails = new uploadprescriptionattachments();

                    ObjMyPrescriptionPhotosDetails.prescriptionattachmentid = mymedicineprescriptionlist[i].PrescriptionAttachmentID;
                    // The prescription id is taken from MyMedicineID, matching the PrescriptionID
                    // stored by InsertMyPrescriptionsbyUserIdListAsync.
                    ObjMyPrescriptionPhotosDetails.prescriptionid = mymedicineprescriptionlist[i].MyMedicineID;
                    ObjMyPrescriptionPhotosDetails.userid = mymedicineprescriptionlist[i].UserId;
                    ObjMyPrescriptionPhotosDetails.prescriptionimagename = mymedicineprescriptionlist[i].PrescriptionImagename;
                    ObjMyPrescriptionPhotosDetails.refreshdatetime = mymedicineprescriptionlist[i].RefreshDateTime;
                    ObjMyPrescriptionPhotosDetails.Caption = mymedicineprescriptionlist[i].Caption;

                    // The large-photo path always starts empty here, since only the thumbnail is
                    // saved by this method.
                    ObjMyPrescriptionPhotosDetails.photolargelocalfilepath = "";


                    try
                    {
                        if (mymedicineprescriptionlist[i].PrescriptionThumbNailBytes != null)
                        {


                            // The thumbnail arrives as base64 text and is decoded before it is
                            // stored. Invalid base64 makes Convert.FromBase64String throw
                            // FormatException, which the catch below turns into an empty path.
                            var filepath = await PCLImageFilePath.StoreThumbnailImagesWithPath(FolderPath, Convert.FromBase64String(mymedicineprescriptionlist[i].PrescriptionThumbNailBytes));

                            ObjMyPrescriptionPhotosDetails.PhotolocalPath = filepath;
                        }
                        else
                        {
                            ObjMyPrescriptionPhotosDetails.PhotolocalPath = "";
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.ToString();
                        // On a decode or file-storage failure the attachment row is still written,
                        // just with no local photo path.
                        ObjMyPrescriptionPhotosDetails.PhotolocalPath = "";
                    }
                    try
                    {
                        // Same insert-then-update fallback as the other inserts: any insert
                        // exception causes an update of the same object.
                        await App.Database.DBConnection().InsertAsync(ObjMyPrescriptionPhotosDetails);
                        result = true;
                    }
                    catch (Exception ex)
                    {

                        ex.Message.ToString();
                        try
                        {
                            await App.Database.DBConnection().UpdateAsync(ObjMyPrescriptionPhotosDetails);
                            result = true;
                        }
                        catch (Exception ex3)
                        {
                            ex3.Message.ToString();
                            result = false;
                        }


                    }
                }

            }

            // True only if the final attachment row was inserted or updated. Failures on earlier
            // rows are not reflected.
            return result;
        }

    }
}
