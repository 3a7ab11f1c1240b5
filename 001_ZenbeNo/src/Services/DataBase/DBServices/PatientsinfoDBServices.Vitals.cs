/*
 * Copies blood pressure, cholesterol and diabetic readings from API list models into local table
 * rows, and reads those rows back per user. Each vital has a details insert that stores only the
 * first list item and a history insert that stores every item. Every write tries an insert and, if
 * that throws, retries the same object as an update. Observation dates are read as dd-MM-yyyy and
 * rewritten as dd/MM/yyyy in DateFormat; the raw string is kept if parsing fails. Each read builds
 * a query filtered by user ID and hands back the pending task without awaiting it.
 */
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.Services.DataBase.Tables;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZenbeNo.Services.DataBase.DBServices
{
   public partial class PatientsinfoDBServices
    {
        #region BP Info Methods
        /// <summary>
        /// Builds one userbpdetails row from element 0 only; any later elements are ignored.
        /// Returns false for an empty list without touching the database. Returns true once the
        /// insert or the fallback update completes, and false only when both throw. A null list
        /// throws on Count before any guard runs.
        /// </summary>
        public static async Task<bool> InsertBPDetailsAsync(IList<ObjBPinfoList> UserBPSavetoDB)
        {
            var result = false;
            // An empty list skips all mapping and database work and falls through to return false.
            if (UserBPSavetoDB.Count > 0)
            {
                userbpdetails ObjUserBPDetails = new userbpdetails();
                ObjUserBPDetails.UserID = UserBPSavetoDB[0].UserID;
                ObjUserBPDetails.BPcategoryID = UserBPSavetoDB[0].BPcategoryID;
                ObjUserBPDetails.BloodPressureInfoID = UserBPSavetoDB[0].BloodPressureInfoID;
                ObjUserBPDetails.Systolic = UserBPSavetoDB[0].Systolic;
                ObjUserBPDetails.Diastolic = UserBPSavetoDB[0].Diastolic;
                ObjUserBPDetails.BPcategoryID = UserBPSavetoDB[0].BPcategoryID;
                ObjUserBPDetails.BPcategoryName = UserBPSavetoDB[0].BPcategoryName;
                ObjUserBPDetails.BloodPressureMasterID = UserBPSavetoDB[0].BloodPressureMasterID;
                ObjUserBPDetails.ColourCodes = UserBPSavetoDB[0].ColourCodes;
                ObjUserBPDetails.Category = UserBPSavetoDB[0].Category;
                ObjUserBPDetails.ColourCodes = UserBPSavetoDB[0].ColourCodes;
                ObjUserBPDetails.DateOfObservation = UserBPSavetoDB[0].DateOfObservation;
                ObjUserBPDetails.CreatedBy = UserBPSavetoDB[0].CreatedBy;
                ObjUserBPDetails.UpdatedBy = UserBPSavetoDB[0].UpdatedBy;
                ObjUserBPDetails.CommentID = UserBPSavetoDB[0].CommentID;
                // ToString is called here outside any try block, so Comments on element 0 must be
                // non-null or the NullReferenceException escapes the method before anything is
                // written.
                ObjUserBPDetails.Comments = UserBPSavetoDB[0].Comments.ToString();

                // A null Languagetype is stored as an empty string. Any other value, including an
                // empty one, is copied unchanged.
                if (UserBPSavetoDB[0].Languagetype == null)
                {
                    ObjUserBPDetails.Languagetype = "";
                }
                else
                {
                    ObjUserBPDetails.Languagetype = UserBPSavetoDB[0].Languagetype;
                }
                try
                {
                    // ParseExact with a null provider uses the current culture. Input such as
                    // 07-11 followed by a four-digit year keeps day and month order and only
                    // changes the separators. In the output format, "/" is the culture's date
                    // separator, so some cultures print a different character. Null or any other
                    // layout throws, which sends control to the catch.
                    var dt = DateTime.ParseExact(UserBPSavetoDB[0].DateOfObservation, "dd-MM-yyyy", null);
                    ObjUserBPDetails.DateFormat = (dt.ToString("dd/MM/yyyy"));
                }
                catch (Exception e)
                {
                    e.Message.ToString();
                    // On a parse failure the unparsed observation string becomes DateFormat, so
                    // the column can hold either layout.
                    ObjUserBPDetails.DateFormat = UserBPSavetoDB[0].DateOfObservation;
                }
                // If reading or assigning RefreshDateTime throws, the exception is discarded and
                // the field keeps its default. Mapping then continues with the diastolic fields.
                try
                {
                    ObjUserBPDetails.RefreshDateTime = UserBPSavetoDB[0].RefreshDateTime;
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }

                // The diastolic colour code and category are copied in separate try blocks. A
                // failure in one leaves that field at its default and does not stop the other or
                // the insert.
                try
                {
                    ObjUserBPDetails.DiastolicColourCodes = UserBPSavetoDB[0].DiastolicColourCodes;
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }
                try
                {
                    ObjUserBPDetails.DiastolicCategory = UserBPSavetoDB[0].DiastolicCategory;
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }

                try
                {
                    // A fresh connection object is requested from App.Database for each operation.
                    // Any exception from the insert, whatever its cause, leads to the update
                    // attempt below.
                    await App.Database.DBConnection().InsertAsync(ObjUserBPDetails);
                    result = true;
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                    try
                    {
                        // The same populated object is passed to the update, so the row it changes
                        // is decided by that object's own values. The exception text from the
                        // failed insert is not kept.
                        await App.Database.DBConnection().UpdateAsync(ObjUserBPDetails);

                        result = true;
                    }
                    catch (Exception exx)
                    {
                        exx.Message.ToString();
                        // Both exceptions are swallowed, so callers learn of a failure only
                        // through the false result.
                        result = false;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// This method is not async. It starts a query for rows whose UserID equals userid and
        /// returns the task unawaited. The catch covers only exceptions thrown while the query is
        /// built and started; in that case the method returns null rather than a task. Exceptions
        /// stored inside the returned task surface only when the caller awaits it.
        /// </summary>
        public static Task<List<userbpdetails>> GetBPDetailsByID(int userid)
        {
            Task<List<userbpdetails>> tblDetailsList = null;
            try
            {
                tblDetailsList = App.Database.DBConnection().Table<userbpdetails>().Where(x => x.UserID == userid).ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }

            return tblDetailsList;
        }

        /// <summary>
        /// Unlike InsertBPDetailsAsync, this maps every element to its own bphistory row and writes
        /// each one separately. The result is overwritten on every pass, so it reflects the last
        /// element only. For example, with three items where the first two fail both insert and
        /// update and the third inserts, it returns true. If the first two succeed and the third
        /// fails both, it returns false.
        /// </summary>
        public static async Task<bool> InsertBPHistoryListAsync(IList<ObjBPHistoryInfoList> UserBPSavetoDB)
        {
            var result = false;
            if (UserBPSavetoDB.Count > 0)
            {
                // Items are written one at a time in list order, each awaited before the next
                // starts. Rows already written stay in place if a later item throws out of the
                // loop.
                for (int i = 0; i < UserBPSavetoDB.Count; i++)
                {
                    bphistory ObjUserBPDetails = new bphistory();
                    ObjUserBPDetails.UserID = UserBPSavetoDB[i].UserID;
                    ObjUserBPDetails.BPcategoryID = UserBPSavetoDB[i].BPcategoryID;
                    ObjUserBPDetails.BloodPressureInfoID = UserBPSavetoDB[i].BloodPressureInfoID;
                    ObjUserBPDetails.Systolic = UserBPSavetoDB[i].Systolic;
                    ObjUserBPDetails.Diastolic = UserBPSavetoDB[i].Diastolic;
                    ObjUserBPDetails.BPcategoryID = UserBPSavetoDB[i].BPcategoryID;
                    ObjUserBPDetails.BPcategoryName = UserBPSavetoDB[i].BPcategoryName;
                    ObjUserBPDetails.BloodPressureMasterID = UserBPSavetoDB[i].BloodPressureMasterID;
                    ObjUserBPDetails.ColourCodes = UserBPSavetoDB[i].ColourCodes;
                    ObjUserBPDetails.Category = UserBPSavetoDB[i].Category;
                    ObjUserBPDetails.ColourCodes = UserBPSavetoDB[i].ColourCodes;
                    ObjUserBPDetails.DateOfObservation = UserBPSavetoDB[i].DateOfObservation;
                    ObjUserBPDetails.CreatedBy = UserBPSavetoDB[i].CreatedBy;
                    ObjUserBPDetails.UpdatedBy = UserBPSavetoDB[i].UpdatedBy;
                    ObjUserBPDetails.CommentID = UserBPSavetoDB[i].CommentID;
                    // A null Comments on any element throws past the per-item catches and ends the
                    // whole method midway through the list.
                    ObjUserBPDetails.Comments = UserBPSavetoDB[i].Comments.ToString();

                    if (UserBPSavetoDB[i].Languagetype == null)
                    {
                        ObjUserBPDetails.Languagetype = "";
                    }
                    else
                    {
                        ObjUserBPDetails.Languagetype = UserBPSavetoDB[i].Languagetype;
                    }
                    try
                    {
                        // Parsing uses the same dd-MM-yyyy to dd/MM/yyyy rewrite as the details
                        // method, with the raw string as the fallback for each item.
                        var dt = DateTime.ParseExact(UserBPSavetoDB[i].DateOfObservation, "dd-MM-yyyy", null);
                        ObjUserBPDetails.DateFormat = (dt.ToString("dd/MM/yyyy"));
                    }
                    catch (Exception e)
                    {
                        e.Message.ToString();
                        ObjUserBPDetails.DateFormat = UserBPSavetoDB[i].DateOfObservation;
                    }
                    try
                    {
                        ObjUserBPDetails.RefreshDateTime = UserBPSavetoDB[i].RefreshDateTime;
                    }
                    catch (Exception ex)
                    {
                        ex.ToString();
                    }

                    try
                    {
                        ObjUserBPDetails.DiastolicColourCodes = UserBPSavetoDB[i].DiastolicColourCodes;
                    }
                    catch (Exception ex)
                    {
                        ex.ToString();
                    }
                    try
                    {
                        ObjUserBPDetails.DiastolicCategory = UserBPSavetoDB[i].DiastolicCategory;
                    }
                    catch (Exception ex)
                    {
                        ex.ToString();
                    }

                    try
                    {
                        // The per-item insert-then-update fallback matches the details method.
                        // Failures of one item do not stop the loop; they only set result for that
                        // pass.
                        await App.Database.DBConnection().InsertAsync(ObjUserBPDetails);
                        result = true;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            await App.Database.DBConnection().UpdateAsync(ObjUserBPDetails);

                            result = true;
                        }
                        catch (Exception exx)
                        {
                            exx.Message.ToString();
                            result = false;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Starts a query for every bphistory row with the given UserID and returns it unawaited.
        /// If building the query throws, the method returns null. Otherwise any later failure
        /// surfaces when the caller awaits the task.
        /// </summary>
        public static Task<List<bphistory>> GetBPHistoryListByID(int userid)
        {
            Task<List<bphistory>> tblDetailsList = null;
            try
            {
                tblDetailsList = App.Database.DBConnection().Table<bphistory>().Where(x => x.UserID == userid).ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }

            return tblDetailsList;
        }

        #endregion

        #region Cholesterol Methods

        /// <summary>
        /// Maps element 0 only into a usercholesteroldetails row; later elements are ignored. An
        /// empty list returns false with no database access. The return value follows the same
        /// insert, then update, then false pattern as the blood pressure methods.
        /// </summary>
        public static async Task<bool> InsertCholesterolDetailsAsync(IList<ObjCholesterolInfoList> UserCholeSavetoDB)
        {
            var result = false;
            if (UserCholeSavetoDB.Count > 0)
            {
                usercholesteroldetails ObjCholestDetails = new usercholesteroldetails();
                ObjCholestDetails.CholesterolInfoId = UserCholeSavetoDB[0].CholesterolInfoId;
                ObjCholestDetails.UserId = UserCholeSavetoDB[0].UserId;
                ObjCholestDetails.HDLCholesterol = UserCholeSavetoDB[0].HDLCholesterol;
                ObjCholestDetails.LDlCholesterol = UserCholeSavetoDB[0].LDlCholesterol;
                ObjCholestDetails.TriglycerIdes = UserCholeSavetoDB[0].TriglycerIdes;
                ObjCholestDetails.TotaCholesterol = UserCholeSavetoDB[0].TotaCholesterol;
                ObjCholestDetails.CholesterolId = UserCholeSavetoDB[0].CholesterolId;
                ObjCholestDetails.CholesterolName = UserCholeSavetoDB[0].CholesterolName;
                ObjCholestDetails.Range = UserCholeSavetoDB[0].Range;
                ObjCholestDetails.CholesterolReadingID = UserCholeSavetoDB[0].CholesterolReadingID;
                ObjCholestDetails.ColorCodes = UserCholeSavetoDB[0].ColorCodes;
                ObjCholestDetails.RefreshDateTime = UserCholeSavetoDB[0].RefreshDateTime;
                ObjCholestDetails.CreatedBy = UserCholeSavetoDB[0].CreatedBy;
                ObjCholestDetails.UpdatedBy = UserCholeSavetoDB[0].UpdatedBy;
                ObjCholestDetails.DateofObservation = UserCholeSavetoDB[0].DateofObservation;
                // Comments, LDLColorCodes and TGColorCodes all have ToString called outside a try
                // block, so each must be non-null on element 0. HDLColorCodes is copied directly
                // and may be null.
                ObjCholestDetails.Comments = UserCholeSavetoDB[0].Comments.ToString();
                // A null Languagetype becomes an empty string; other values pass through.
                if (UserCholeSavetoDB[0].Languagetype == null)
                {
                    ObjCholestDetails.Languagetype = "";
                }
                else
                {
                    ObjCholestDetails.Languagetype = UserCholeSavetoDB[0].Languagetype;
                }
                try
                {
                    // A dd-MM-yyyy observation date is rewritten with slashes; a null or
                    // differently laid-out value is stored as-is in DateFormat.
                    var dt = DateTime.ParseExact(UserCholeSavetoDB[0].DateofObservation, "dd-MM-yyyy", null);
                    ObjCholestDetails.DateFormat = (dt.ToString("dd/MM/yyyy"));
                }
                catch (Exception e)
                {
                    e.Message.ToString();
                    ObjCholestDetails.DateFormat = UserCholeSavetoDB[0].DateofObservation;
                }
                try
                {
                    ObjCholestDetails.RefreshDateTime = UserCholeSavetoDB[0].RefreshDateTime;
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }
                // These HDL, LDL and triglyceride IDs, ranges and colour codes are set after the
                // date handling. Their position does not matter, because every assignment finishes
                // before the insert below.
                ObjCholestDetails.CholestorolHDLID = UserCholeSavetoDB[0].CholestorolHDLID;
                ObjCholestDetails.CholestorolLDLID = UserCholeSavetoDB[0].CholestorolLDLID;
                ObjCholestDetails.CholestorolTGID = UserCholeSavetoDB[0].CholestorolTGID;
                ObjCholestDetails.HDLRange = UserCholeSavetoDB[0].HDLRange;
                ObjCholestDetails.HDLColorCodes = UserCholeSavetoDB[0].HDLColorCodes;
                ObjCholestDetails.LDLRange = UserCholeSavetoDB[0].LDLRange;
                ObjCholestDetails.LDLColorCodes = UserCholeSavetoDB[0].LDLColorCodes.ToString();
                ObjCholestDetails.TGRange = UserCholeSavetoDB[0].TGRange;
                ObjCholestDetails.TGColorCodes = UserCholeSavetoDB[0].TGColorCodes.ToString();

                try
                {
                    // The insert runs first; any exception triggers an update with the same
                    // object, and only a second exception yields false.
                    await App.Database.DBConnection().InsertAsync(ObjCholestDetails);
                    result = true;
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                    try
                    {
                        await App.Database.DBConnection().UpdateAsync(ObjCholestDetails);

                        result = true;
                    }
                    catch (Exception exx)
                    {
                        exx.Message.ToString();
                        result = false;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Filters on UserId. Like the other readers, it returns the unawaited query task, or null
        /// if building the query throws.
        /// </summary>
        public static Task<List<usercholesteroldetails>> GetCholesterolDetailsByID(int userid)
        {
            Task<List<usercholesteroldetails>> tblDetailsList = null;
            try
            {
                tblDetailsList = App.Database.DBConnection().Table<usercholesteroldetails>().Where(x => x.UserId == userid).ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return tblDetailsList;
        }



        /// <summary>
        /// Maps and writes every element as its own cholesterolhistory row, awaiting each write
        /// before the next. The returned flag reflects only the outcome of the final element.
        /// </summary>
        public static async Task<bool> InsertCholHistoryListAsync(IList<ObjCholesterolHistoryInfoList> UserCholeSavetoDB)
        {
            var result = false;
            if (UserCholeSavetoDB.Count > 0)
            {

                // Each pass creates a new row object, so no field values carry over from one item
                // to the next.
                for (int i = 0; i < UserCholeSavetoDB.Count; i++)
                {
                    cholesterolhistory ObjCholestDetails = new cholesterolhistory();
                    ObjCholestDetails.CholesterolInfoId = UserCholeSavetoDB[i].CholesterolInfoId;
                    ObjCholestDetails.UserId = UserCholeSavetoDB[i].UserId;
                    ObjCholestDetails.HDLCholesterol = UserCholeSavetoDB[i].HDLCholesterol;
                    ObjCholestDetails.LDlCholesterol = UserCholeSavetoDB[i].LDlCholesterol;
                    ObjCholestDetails.TriglycerIdes = UserCholeSavetoDB[i].TriglycerIdes;
                    ObjCholestDetails.TotaCholesterol = UserCholeSavetoDB[i].TotaCholesterol;
                    ObjCholestDetails.CholesterolId = UserCholeSavetoDB[i].CholesterolId;
                    ObjCholestDetails.CholesterolName = UserCholeSavetoDB[i].CholesterolName;
                    ObjCholestDetails.Range = UserCholeSavetoDB[i].Range;
                    ObjCholestDetails.CholesterolReadingID = UserCholeSavetoDB[i].CholesterolReadingID;
                    ObjCholestDetails.ColorCodes = UserCholeSavetoDB[i].ColorCodes;
                    ObjCholestDetails.RefreshDateTime = UserCholeSavetoDB[i].RefreshDateTime;
                    ObjCholestDetails.CreatedBy = UserCholeSavetoDB[i].CreatedBy;
                    ObjCholestDetails.UpdatedBy = UserCholeSavetoDB[i].UpdatedBy;
                    ObjCholestDetails.DateofObservation = UserCholeSavetoDB[i].DateofObservation;
                    // A null Comments, LDLColorCodes or TGColorCodes on any element escapes the
                    // loop and aborts the remaining items, while earlier rows stay written.
                    ObjCholestDetails.Comments = UserCholeSavetoDB[i].Comments.ToString();
                    if (UserCholeSavetoDB[i].Languagetype == null)
                    {
                        ObjCholestDetails.Languagetype = "";
                    }
                    else
                    {
                        ObjCholestDetails.Languagetype = UserCholeSavetoDB[i].Languagetype;
                    }
                    try
                    {
                        // Uses the same per-item date rewrite, falling back to the raw string when
                        // the text is not dd-MM-yyyy.
                        var dt = DateTime.ParseExact(UserCholeSavetoDB[i].DateofObservation, "dd-MM-yyyy", null);
                        ObjCholestDetails.DateFormat = (dt.ToString("dd/MM/yyyy"));
                    }
                    catch (Exception e)
                    {
                        e.Message.ToString();
                        ObjCholestDetails.DateFormat = UserCholeSavetoDB[i].DateofObservation;
                    }
                    try
                    {
                        ObjCholestDetails.RefreshDateTime = UserCholeSavetoDB[i].RefreshDateTime;
                    }
                    catch (Exception ex)
                    {
                        ex.ToString();
                    }
                    ObjCholestDetails.CholestorolHDLID = UserCholeSavetoDB[i].CholestorolHDLID;
                    ObjCholestDetails.CholestorolLDLID = UserCholeSavetoDB[i].CholestorolLDLID;
                    ObjCholestDetails.CholestorolTGID = UserCholeSavetoDB[i].CholestorolTGID;
                    ObjCholestDetails.HDLRange = UserCholeSavetoDB[i].HDLRange;
                    ObjCholestDetails.HDLColorCodes = UserCholeSavetoDB[i].HDLColorCodes;
                    ObjCholestDetails.LDLRange = UserCholeSavetoDB[i].LDLRange;
                    ObjCholestDetails.LDLColorCodes = UserCholeSavetoDB[i].LDLColorCodes.ToString();
                    ObjCholestDetails.TGRange = UserCholeSavetoDB[i].TGRange;
                    ObjCholestDetails.TGColorCodes = UserCholeSavetoDB[i].TGColorCodes.ToString();

                    try
                    {
                        // The per-item insert-then-update fallback: the same object is reused for
                        // the update, and result is overwritten on every pass.
                        await App.Database.DBConnection().InsertAsync(ObjCholestDetails);
                        result = true;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            await App.Database.DBConnection().UpdateAsync(ObjCholestDetails);

                            result = true;
                        }
                        catch (Exception exx)
                        {
                            exx.Message.ToString();
                            result = false;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the pending query for cholesterolhistory rows with the given UserId, or null if
        /// the query could not be built.
        /// </summary>
        public static Task<List<cholesterolhistory>> GetCholesHistoryByID(int userid)
        {
            Task<List<cholesterolhistory>> tblDetailsList = null;
            try
            {
                tblDetailsList = App.Database.DBConnection().Table<cholesterolhistory>().Where(x => x.UserId == userid).ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return tblDetailsList;
        }

        #endregion

        #region Diabetics Methods

        /// <summary>
        /// Maps element 0 only into a userdiabeticdetails row and writes it with the
        /// insert-then-update fallback. An empty list returns false without database access. This
        /// model spells the language property LanguageType, unlike the blood pressure and
        /// cholesterol models.
        /// </summary>
        public static async Task<bool> InsertDiabeticsDetailsAsync(IList<ObjDiabeticInfoList> UserDiabeticSavetoDB)
        {
            var result = false;
            if (UserDiabeticSavetoDB.Count > 0)
            {
                userdiabeticdetails ObjDiabetDetails = new userdiabeticdetails();
                ObjDiabetDetails.DiabeticInfoId = UserDiabeticSavetoDB[0].DiabeticInfoId;
                ObjDiabetDetails.UserId = UserDiabeticSavetoDB[0].UserId;
                ObjDiabetDetails.FastingReading = UserDiabeticSavetoDB[0].FastingReading;
                ObjDiabetDetails.PPReading = UserDiabeticSavetoDB[0].PPReading;
                ObjDiabetDetails.RandomReading = UserDiabeticSavetoDB[0].RandomReading;
                ObjDiabetDetails.ProcedureId = UserDiabeticSavetoDB[0].ProcedureId;
                ObjDiabetDetails.ProcedureName = UserDiabeticSavetoDB[0].ProcedureName;
                ObjDiabetDetails.DiabeticTypeId = UserDiabeticSavetoDB[0].DiabeticTypeId;
                ObjDiabetDetails.Range = UserDiabeticSavetoDB[0].Range;
                ObjDiabetDetails.DiabeticTypeName = UserDiabeticSavetoDB[0].DiabeticTypeName;
                ObjDiabetDetails.DiabeticReadingID = UserDiabeticSavetoDB[0].DiabeticReadingID;
                ObjDiabetDetails.Level = UserDiabeticSavetoDB[0].Level;
                ObjDiabetDetails.Risk = UserDiabeticSavetoDB[0].Risk;
                ObjDiabetDetails.ColorCodes = UserDiabeticSavetoDB[0].ColorCodes;
                ObjDiabetDetails.DateofObservation = UserDiabeticSavetoDB[0].DateofObservation;
                // Comments on element 0 must be non-null, since this ToString call is not inside a
                // try block.
                ObjDiabetDetails.Comments = UserDiabeticSavetoDB[0].Comments.ToString();
                // A null LanguageType is stored as an empty string; any other value is copied.
                if (UserDiabeticSavetoDB[0].LanguageType == null)
                {
                    ObjDiabetDetails.LanguageType = "";
                }
                else
                {
                    ObjDiabetDetails.LanguageType = UserDiabeticSavetoDB[0].LanguageType;
                }
                try
                {
                    // Here RefreshDateTime is copied before the date parse rather than after it.
                    // Both steps are independent and swallow or handle their own failures, so the
                    // order does not change the stored row.
                    ObjDiabetDetails.RefreshDateTime = UserDiabeticSavetoDB[0].RefreshDateTime;
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }
                try
                {
                    // A dd-MM-yyyy observation date becomes dd/MM/yyyy in DateFormat. Any other
                    // text or null keeps the raw value.
                    var dt = DateTime.ParseExact(UserDiabeticSavetoDB[0].DateofObservation, "dd-MM-yyyy", null);
                    ObjDiabetDetails.DateFormat = (dt.ToString("dd/MM/yyyy"));
                }
                catch (Exception e)
                {
                    e.Message.ToString();
                    ObjDiabetDetails.DateFormat = UserDiabeticSavetoDB[0].DateofObservation;
                }
                // The creator, updater, post-prandial level, risk and colour fields, and CommentID
                // are copied without a try. An exception here would end the method before the
                // insert.
                ObjDiabetDetails.CreatedBy = UserDiabeticSavetoDB[0].CreatedBy;
                ObjDiabetDetails.UpdatedBy = UserDiabeticSavetoDB[0].UpdatedBy;
                ObjDiabetDetails.PPLevel = UserDiabeticSavetoDB[0].PPLevel;
                ObjDiabetDetails.PPRisk = UserDiabeticSavetoDB[0].PPRisk;
                ObjDiabetDetails.PPColorCodes = UserDiabeticSavetoDB[0].PPColorCodes;
                ObjDiabetDetails.CommentID = UserDiabeticSavetoDB[0].CommentID;

                try
                {
                    // Insert first, then update with the same object if the insert throws. The
                    // result is false only when both writes fail.
                    await App.Database.DBConnection().InsertAsync(ObjDiabetDetails);
                    result = true;
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                    try
                    {
                        await App.Database.DBConnection().UpdateAsync(ObjDiabetDetails);

                        result = true;
                    }
                    catch (Exception exx)
                    {
                        exx.Message.ToString();
                        result = false;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Starts a query for diabetic detail rows whose UserId matches and returns it unawaited.
        /// If building the query throws, the method returns null.
        /// </summary>
        public static Task<List<userdiabeticdetails>> GetDiabeticDetailsByID(int userid)
        {
            Task<List<userdiabeticdetails>> tblDetailsList = null;
            try
            {
                tblDetailsList = App.Database.DBConnection().Table<userdiabeticdetails>().Where(x => x.UserId == userid).ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return tblDetailsList;
        }


        /// <summary>
        /// Writes every element as its own diabeticshistory row, one awaited write per item. The
        /// result reports only the last item, as in the other history inserts.
        /// </summary>
        public static async Task<bool> InsertDiabeticHistoryListAsync(IList<ObjDiabeticHistoryInfoList> UserDiabeticSavetoDB)
        {
            var result = false;
            if (UserDiabeticSavetoDB.Count > 0)
            {
                // Each iteration builds an independent row object; the mapping matches the details
                // method except that RefreshDateTime is copied after the date parse.
                for (int i = 0; i < UserDiabeticSavetoDB.Count; i++)
                {
                    diabeticshistory ObjDiabetDetails = new diabeticshistory();
                    ObjDiabetDetails.DiabeticInfoId = UserDiabeticSavetoDB[i].DiabeticInfoId;
                    ObjDiabetDetails.UserId = UserDiabeticSavetoDB[i].UserId;
                    ObjDiabetDetails.FastingReading = UserDiabeticSavetoDB[i].FastingReading;
                    ObjDiabetDetails.PPReading = UserDiabeticSavetoDB[i].PPReading;
                    ObjDiabetDetails.RandomReading = UserDiabeticSavetoDB[i].RandomReading;
                    ObjDiabetDetails.ProcedureId = UserDiabeticSavetoDB[i].ProcedureId;
                    ObjDiabetDetails.ProcedureName = UserDiabeticSavetoDB[i].ProcedureName;
                    ObjDiabetDetails.DiabeticTypeId = UserDiabeticSavetoDB[i].DiabeticTypeId;
                    ObjDiabetDetails.Range = UserDiabeticSavetoDB[i].Range;
                    ObjDiabetDetails.DiabeticTypeName = UserDiabeticSavetoDB[i].DiabeticTypeName;
                    ObjDiabetDetails.DiabeticReadingID = UserDiabeticSavetoDB[i].DiabeticReadingID;
                    ObjDiabetDetails.Level = UserDiabeticSavetoDB[i].Level;
                    ObjDiabetDetails.Risk = UserDiabeticSavetoDB[i].Risk;
                    ObjDiabetDetails.ColorCodes = UserDiabeticSavetoDB[i].ColorCodes;
                    ObjDiabetDetails.DateofObservation = UserDiabeticSavetoDB[i].DateofObservation;
                    // A null Comments on any element aborts the loop, leaving earlier rows already
                    // written.
                    ObjDiabetDetails.Comments = UserDiabeticSavetoDB[i].Comments.ToString();
                    if (UserDiabeticSavetoDB[i].LanguageType == null)
                    {
                        ObjDiabetDetails.LanguageType = "";
                    }
                    else
                    {
                        ObjDiabetDetails.LanguageType = UserDiabeticSavetoDB[i].LanguageType;
                    }
                    try
                    {
                        // Each item gets the same dd-MM-yyyy to dd/MM/yyyy rewrite, with the raw
                        // string as the fallback.
                        var dt = DateTime.ParseExact(UserDiabeticSavetoDB[i].DateofObservation, "dd-MM-yyyy", null);
                        ObjDiabetDetails.DateFormat = (dt.ToString("dd/MM/yyyy"));
                    }
                    catch (Exception e)
                    {
                        e.Message.ToString();
                        ObjDiabetDetails.DateFormat = UserDiabeticSavetoDB[i].DateofObservation;
                    }
                    try
                    {
                        ObjDiabetDetails.RefreshDateTime = UserDiabeticSavetoDB[i].RefreshDateTime;
                    }
                    catch (Exception ex)
                    {
                        ex.ToString();
                    }
                    ObjDiabetDetails.CreatedBy = UserDiabeticSavetoDB[i].CreatedBy;
                    ObjDiabetDetails.UpdatedBy = UserDiabeticSavetoDB[i].UpdatedBy;
                    ObjDiabetDetails.PPLevel = UserDiabeticSavetoDB[i].PPLevel;
                    ObjDiabetDetails.PPRisk = UserDiabeticSavetoDB[i].PPRisk;
                    ObjDiabetDetails.PPColorCodes = UserDiabeticSavetoDB[i].PPColorCodes;
                    ObjDiabetDetails.CommentID = UserDiabeticSavetoDB[i].CommentID;
                    // The per-item insert-then-update fallback: a failure of both writes sets
                    // result to false for that pass only, and the loop continues with the next
                    // item.
                    try
                    {
                        await App.Database.DBConnection().InsertAsync(ObjDiabetDetails);
                        result = true;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            await App.Database.DBConnection().UpdateAsync(ObjDiabetDetails);

                            result = true;
                        }
                        catch (Exception exx)
                        {
                            exx.Message.ToString();
                            result = false;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the pending query for diabeticshistory rows matching UserId, or null if building
        /// the query throws. Exceptions inside the task reach the caller only when it is awaited.
        /// </summary>
        public static Task<List<diabeticshistory>> GetDiabeticHistoryByID(int userid)
        {
            Task<List<diabeticshistory>> tblDetailsList = null;
            try
            {
                tblDetailsList = App.Database.DBConnection().Table<diabeticshistory>().Where(x => x.UserId == userid).ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return tblDetailsList;
        }

        #endregion
    }
}
