/*
 * Copies lists of report and prescription records from the web API models into local database
 * rows, and reads stored report and photo rows back out. Each insert method walks its input list
 * and builds a fresh row per item. While copying, it prefixes doctor names with "Dr.", picks
 * user-defined names when a name is "Others", turns null or empty strings into "", and rewrites
 * dates from dd-MM-yyyy into dd/MM/yyyy. It then tries an insert and, if that throws, an update.
 * The read methods filter patientreportslist by user or report id and by whether ReportStatus
 * equals "Latest".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.Services.DataBase.Tables;

namespace ZenbeNo.Services.DataBase.DBServices
{
    public partial class PatientsinfoDBServices
    {
        #region inserting patient reports info 

        /// <summary>
        /// Saves each report in the list as a patientreportslist row, one at a time and in list
        /// order. An empty list skips the loop and returns false. Every database call is blocked on
        /// with Wait and there is no await, so the whole loop runs synchronously and the returned
        /// task is already complete.
        /// </summary>
        public static async Task<Boolean> InsertReportsAsync(IList<ObjMyReportsList> ReportslistsaveDb)
        {
            // Overwritten on every iteration, so it ends up holding the outcome of the last record
            // only.
            bool result = false;
            if (ReportslistsaveDb.Count > 0)
            {
                for (int i = 0; i < ReportslistsaveDb.Count; i++)
                {
                    patientreportslist ObjReports = new patientreportslist();
                    ObjReports.DoctorId = ReportslistsaveDb[i].DoctorId;
                    ObjReports.TestId = ReportslistsaveDb[i].TestId;
                    ObjReports.TestName = ReportslistsaveDb[i].TestName;
                    ObjReports.ReportId = ReportslistsaveDb[i].ReportId;
                    // Normalizes the display name in three cases. Contains is case-sensitive, so a
                    // lowercase "dr" falls through to the prefix branch.
                    if (ReportslistsaveDb[i].DoctorFullName.Contains("Dr."))
                    {
                        ObjReports.DoctorFullName = ReportslistsaveDb[i].DoctorFullName;
                    }
                    else if (ReportslistsaveDb[i].DoctorFullName.Contains("Dr"))
                    {
                        // Replace adds a dot after every "Dr" in the string, not only a leading
                        // one: "Dr Rao" becomes "Dr. Rao".
                        ObjReports.DoctorFullName = ReportslistsaveDb[i].DoctorFullName.Replace("Dr", "Dr.");
                    }
                    else
                    {
                        // No space is inserted: "Rao" becomes "Dr.Rao".
                        ObjReports.DoctorFullName = "Dr." + ReportslistsaveDb[i].DoctorFullName;
                    }
                    ObjReports.TestOtherCode = ReportslistsaveDb[i].TestOtherCode;
                    ObjReports.DiagnosticOtherCode = ReportslistsaveDb[i].DiagnosticOtherCode;
                    // DoctorName keeps the name exactly as received, while DoctorFullName holds
                    // the normalized form.
                    ObjReports.DoctorName = ReportslistsaveDb[i].DoctorFullName;
                    ObjReports.DiagnosticCenterId = ReportslistsaveDb[i].DiagnosticCenterId;
                    ObjReports.ReportTypeId = ReportslistsaveDb[i].ReportTypeId;
                    // Overrides the TestName copied a few lines above. When the server sends the
                    // literal "Others", the name the user typed is stored instead.
                    if (ReportslistsaveDb[i].TestName != "Others")
                    {
                        ObjReports.TestName = ReportslistsaveDb[i].TestName;
                    }
                    else
                    {
                        ObjReports.TestName = ReportslistsaveDb[i].UserDefinedReportName;
                    }
                    // Three cases: a real master centre name is kept, a null becomes "", and
                    // "Others" is swapped for the user-typed centre name.
                    if (ReportslistsaveDb[i].DiagnosticMasterCentreName != null && ReportslistsaveDb[i].DiagnosticMasterCentreName != "Others")
                    {
                        ObjReports.DiagnosticCenterName = ReportslistsaveDb[i].DiagnosticMasterCentreName;
                    }
                    else if (ReportslistsaveDb[i].DiagnosticMasterCentreName == null)
                    {
                        ObjReports.DiagnosticCenterName = "";
                    }
                    else
                    {
                        ObjReports.DiagnosticCenterName = ReportslistsaveDb[i].DiagnosticUserDefinedName;
                    }
                    ObjReports.ReportTypeName = ReportslistsaveDb[i].ReportTypeName;
                    ObjReports.CreatedBy = ReportslistsaveDb[i].CreatedBy;
                    ObjReports.UpdatedBy = ReportslistsaveDb[i].UpdatedBy;
                    // Not inside any try. A null or non-numeric UserId throws here, which ends the
                    // loop and faults the returned task. Rows saved for earlier items stay in the
                    // database.
                    ObjReports.UserId = int.Parse(ReportslistsaveDb[i].UserId);
                    ObjReports.RefreshDateTime = ReportslistsaveDb[i].RefreshDateTime;
                    ObjReports.DateOfReport = ReportslistsaveDb[i].DateOfReport;
                    ObjReports.DiagnosticUserDefinedName = ReportslistsaveDb[i].DiagnosticUserDefinedName;
                    ObjReports.UserDefinedReportName = ReportslistsaveDb[i].UserDefinedReportName;
                    ObjReports.ReportStatus = ReportslistsaveDb[i].ReportStatus;
                    ObjReports.CountryID = ReportslistsaveDb[i].CountryID;
                    // Both UI flags are reset on every save and are not taken from the incoming
                    // data.
                    ObjReports.Ischecked = false;
                    ObjReports.IsEnabled = true;
					ObjReports.IsUpdated = ReportslistsaveDb[i].IsUpdated;
					ObjReports.IsDeleted = ReportslistsaveDb[i].IsDeleted;

                    try
                    {
                        // Null and empty are both stored as "". The empty value is also written
                        // back onto the caller's list item, so the input is changed as a side
                        // effect.
                        if(ReportslistsaveDb[i].ReportIds == null || ReportslistsaveDb[i].ReportIds == "")
                        {
                            ReportslistsaveDb[i].ReportIds = "";
                            ObjReports.ReportIds = "";
                        }
                        else
                        {
                            ObjReports.ReportIds = ReportslistsaveDb[i].ReportIds.ToString();
                        }

                    }
                    catch (Exception ex)
                    {
                        String xy = ex.Message.ToString();
                    }

                    try
                    {
                        // Same normalization as ReportIds: null or empty becomes "" on both the
                        // row and the caller's item.
                        if (ReportslistsaveDb[i].LanguageType == null || ReportslistsaveDb[i].LanguageType == "")
                        {
                            ReportslistsaveDb[i].LanguageType = "";
                            ObjReports.LanguageType = "";
                        }
                        else
                        {
                            ObjReports.LanguageType = ReportslistsaveDb[i].LanguageType.ToString();
                        }

                    }
                    catch (Exception ex)
                    {
                        String xy = ex.Message.ToString();
                    }

                    try
                    {
                        // Parses the dd-MM-yyyy form using the current culture, since the provider
                        // is null. "05-03-2021" becomes "05/03/2021". In a custom format the "/"
                        // is the culture's date separator, so some cultures print another
                        // character there.
                        DateTime DOR = DateTime.ParseExact(ReportslistsaveDb[i].DateOfReport, "dd-MM-yyyy", null);
                        ObjReports.DateFormat = DOR.ToString("dd/MM/yyyy");

                    }
                    catch (Exception ex)
                    {
                        String xy = ex.Message.ToString();
                        // If parsing fails, for example on another layout or a null, the raw
                        // DateOfReport string is stored unchanged in DateFormat.
                        ObjReports.DateFormat = ReportslistsaveDb[i].DateOfReport;
                    }
                    try
                    {
                        // Null or empty CountryCode becomes "" on both the row and the caller's
                        // item.
                        if (ReportslistsaveDb[i].CountryCode == null || ReportslistsaveDb[i].CountryCode == "")
                        {
                            ReportslistsaveDb[i].CountryCode = "";
                            ObjReports.CountryCode = "";
                        }
                        else
                        {
                            ObjReports.CountryCode = ReportslistsaveDb[i].CountryCode.ToString();
                        }

                    }
                    catch (Exception ex)
                    {
                        String xy = ex.Message.ToString();
                    }

                    try
                    {
                        // Wait blocks until the insert finishes. Any failure surfaces as an
                        // exception that is caught just below.
                        App.Database.DBConnection().InsertAsync(ObjReports).Wait();
                        result = true;
                    }
                    catch (Exception ex)
                    {
                        // Any insert failure, not only a duplicate key, leads to an update of the
                        // same row object. This makes the method act as insert-or-update for
                        // records already stored.
                        String xy = ex.Message.ToString();

                        try
                        {
                            App.Database.DBConnection().UpdateAsync(ObjReports).Wait();
                            result = true;
                        }
                        catch (Exception exdd)
                        {
                            // Both insert and update failed for this record. The loop still goes
                            // on to the next one, and a later success sets result back to true.
                            result = false;
                            String nn = exdd.Message.ToString();
                        }
                    }
                }
            }
            // With records A, B and C, where A saves and B and C fail both calls, the result is
            // false even though A was stored.
            return result;
        }

        #endregion

        #region MyReports get
        /// <summary>
        /// Returns this user's reports whose status is "Latest". The try only covers building the
        /// query task. Errors raised while the query runs surface when the caller awaits the task
        /// and are not caught here.
        /// </summary>
        public static Task<List<patientreportslist>> GetPatientReports(int userid)
        {
            Task<List<patientreportslist>> Reportsresult = null;
            try
            {
                Reportsresult = App.Database.DBConnection().Table<patientreportslist>().Where(x => x.UserId == userid && x.ReportStatus == "Latest").ToListAsync();
            }
            catch (Exception xe)
            {
                String nn = xe.Message.ToString();
            }
            // Null only when building the query threw synchronously, so a caller that awaits this
            // directly would then hit a null task.
            return Reportsresult;
        }

        /// <summary>
        /// Matches every stored row for the report id, whatever its ReportStatus, so it can return
        /// several versions of one report.
        /// </summary>
        public static Task<List<patientreportslist>> GetReportsBYID(int reportid)
        {
            Task<List<patientreportslist>> Reportsresult = null;
            try
            {
                Reportsresult = App.Database.DBConnection().Table<patientreportslist>().Where(x => x.ReportId == reportid).ToListAsync();
            }
            catch (Exception xe)
            {
                String nn = xe.Message.ToString();
            }
            return Reportsresult;
        }

        /// <summary>
        /// Same lookup by report id, but keeps only rows whose ReportStatus is exactly "Latest".
        /// </summary>
        public static Task<List<patientreportslist>> GetReportbyLID(int reportid)
        {
            Task<List<patientreportslist>> Reportsresult = null;
            try
            {
                Reportsresult = App.Database.DBConnection().Table<patientreportslist>().Where(x => x.ReportId == reportid && x.ReportStatus == "Latest").ToListAsync();
            }
            catch (Exception xe)
            {
                String nn = xe.Message.ToString();
            }
            return Reportsresult;
        }

        /// <summary>
        /// The complement of GetReportbyLID: rows for the report id whose ReportStatus is anything
        /// other than "Latest".
        /// </summary>
        public static Task<List<patientreportslist>> GetReportbyPID(int reportid)
        {
            Task<List<patientreportslist>> Reportsresult = null;
            try
            {
                Reportsresult = App.Database.DBConnection().Table<patientreportslist>().Where(x => x.ReportId == reportid && x.ReportStatus != "Latest").ToListAsync();
            }
            catch (Exception xe)
            {
                String nn = xe.Message.ToString();
            }
            return Reportsresult;
        }
        
        /// <summary>
        /// Uses the same filter as GetPatientReports and GetDaLatestReports, so all three return
        /// the same rows.
        /// </summary>
        public static Task<List<patientreportslist>> GetLatestReports(int userid)
        {
            Task<List<patientreportslist>> Reportsresult = null;
            try
            {
                Reportsresult = App.Database.DBConnection().Table<patientreportslist>().Where(x => x.UserId == userid && x.ReportStatus == "Latest").ToListAsync();
            }
            catch (Exception xe)
            {
                String nn = xe.Message.ToString();
            }
            return Reportsresult;
        }

        /// <summary>
        /// Reports for the user whose status is not "Latest". GetDaPastReports uses the identical
        /// filter.
        /// </summary>
        public static Task<List<patientreportslist>> GetPastReports(int userid)
        {
            Task<List<patientreportslist>> Reportsresult = null;
            try
            {
                Reportsresult = App.Database.DBConnection().Table<patientreportslist>().Where(x => x.UserId == userid && x.ReportStatus != "Latest").ToListAsync();
            }
            catch (Exception xe)
            {
                String nn = xe.Message.ToString();
            }
            return Reportsresult;
        }

        /// <summary>
        /// Same query as GetLatestReports. It has the same null-on-build-failure return.
        /// </summary>
        public static Task<List<patientreportslist>> GetDaLatestReports(int userid)
        {
            Task<List<patientreportslist>> Reportsresult = null;
            try
            {
                Reportsresult = App.Database.DBConnection().Table<patientreportslist>().Where(x => x.UserId == userid && x.ReportStatus == "Latest").ToListAsync();
            }
            catch (Exception xe)
            {
                String nn = xe.Message.ToString();
            }
            return Reportsresult;
        }

        /// <summary>
        /// Same query as GetPastReports.
        /// </summary>
        public static Task<List<patientreportslist>> GetDaPastReports(int userid)
        {
            Task<List<patientreportslist>> Reportsresult = null;
            try
            {
                Reportsresult = App.Database.DBConnection().Table<patientreportslist>().Where(x => x.UserId == userid && x.ReportStatus != "Latest").ToListAsync();
            }
            catch (Exception xe)
            {
                String nn = xe.Message.ToString();
            }
            return Reportsresult;
        }

        #endregion

        #region Getting patientreportphotos 
        /// <summary>
        /// Returns the photo rows attached to a report, matched on ReportId. An empty result means
        /// no photos are stored for that id.
        /// </summary>
        public static Task<List<patientreportphotos>> GetPatientReportsPhotos(int id)
        {
            Task<List<patientreportphotos>> Reportsresult = null;
            try
            {
                Reportsresult = App.Database.DBConnection().Table<patientreportphotos>().Where(x => x.ReportId == id).ToListAsync();
            }
            catch (Exception ex)
            {
                String nn = ex.Message;
            }
            return Reportsresult;
        }
        #endregion



        #region patient prescriptions

        #region inserting (session to patient)
        /// <summary>
        /// Saves each prescription as a patientprescriptionlist row. Unlike the report insert, it
        /// awaits each database call, so the work really runs asynchronously and the records are
        /// still saved one after another in list order. An empty list returns false.
        /// </summary>
        public static async Task<bool> InserPatientPrescriptions(IList<ObjDoctorPatientPrescriptionList> PrescriListsaveDb)
        {
            bool result = false;
            if (PrescriListsaveDb.Count > 0)
            {
                for (int i = 0; i < PrescriListsaveDb.Count; i++)
                {
                    patientprescriptionlist Objmymedicineprescription = new patientprescriptionlist();
                    Objmymedicineprescription.UserId = PrescriListsaveDb[i].UserId;
                    Objmymedicineprescription.DoctorID = PrescriListsaveDb[i].DoctorID;
                    Objmymedicineprescription.DateOfPrescription = PrescriListsaveDb[i].DateOfPrescription;
                    Objmymedicineprescription.HospitalName = PrescriListsaveDb[i].HospitalName;
                    Objmymedicineprescription.MyMedicineId = PrescriListsaveDb[i].MyMedicineId;
                    // The "Dr." prefix is added without checking whether the name already carries
                    // one: "Rao" becomes "Dr.Rao".
                    Objmymedicineprescription.DoctorFullName = "Dr." + PrescriListsaveDb[i].DoctorFullName;
                    Objmymedicineprescription.RefreshDateTime = PrescriListsaveDb[i].RefreshDateTime;
                    Objmymedicineprescription.DoctorName = PrescriListsaveDb[i].DoctorFullName;
                    Objmymedicineprescription.UpdatedBy = PrescriListsaveDb[i].UpdatedBy;
                    Objmymedicineprescription.PrescriptionEndDate = PrescriListsaveDb[i].PrescriptionEndDate;
                    Objmymedicineprescription.ProblemDetails = PrescriListsaveDb[i].ProblemDetails;
                    Objmymedicineprescription.StatusID = PrescriListsaveDb[i].StatusID;
                    Objmymedicineprescription.PrescriptionStatusName = PrescriListsaveDb[i].PrescriptionStatusName;
                    Objmymedicineprescription.StatusDatetime = PrescriListsaveDb[i].StatusDatetime;
                    Objmymedicineprescription.IsPharmacyResponded = PrescriListsaveDb[i].IsPharmacyResponded;
                    // Only null is converted here; an empty string is kept as it is. Both end up
                    // stored as "".
                    if (PrescriListsaveDb[i].LanguageType == null)
                    {
                        Objmymedicineprescription.LanguageType = "";
                    }
                    else
                    {
                        Objmymedicineprescription.LanguageType = PrescriListsaveDb[i].LanguageType;
                    }
                    Objmymedicineprescription.CountryID = PrescriListsaveDb[i].CountryID;
                    Objmymedicineprescription.Caption = PrescriListsaveDb[i].Caption;
                    Objmymedicineprescription.CountryCode = PrescriListsaveDb[i].CountryCode;
                    Objmymedicineprescription.DiscontinuedReason = PrescriListsaveDb[i].DiscontinuedReason;
                    // Only this method copies UserName and UserPhoneNumber; the active and
                    // inactive variants leave them unset.
                    Objmymedicineprescription.UserName = PrescriListsaveDb[i].UserName;
                    Objmymedicineprescription.UserPhoneNumber = PrescriListsaveDb[i].UserPhoneNumber;
                    // The selection and enabled flags always start as false and true, whatever the
                    // incoming record holds.
                    Objmymedicineprescription.IsChecked = false;
                    Objmymedicineprescription.IsEnabled = true;
					Objmymedicineprescription.PreIsUpdated = PrescriListsaveDb[i].PreIsUpdated;
					Objmymedicineprescription.PreIsDeleted = PrescriListsaveDb[i].PreIsDeleted;
                    // Details shows the problem text when there is one and otherwise falls back to
                    // the hospital name, so a prescription with no ProblemDetails still has a
                    // caption.
                    if (PrescriListsaveDb[i].ProblemDetails != "" && PrescriListsaveDb[i].ProblemDetails != null)
                    {
                        Objmymedicineprescription.Details = PrescriListsaveDb[i].ProblemDetails;
                    }
                    else
                    {

                        Objmymedicineprescription.Details = PrescriListsaveDb[i].HospitalName;
                    }
                    try
                    {
                        // Same date rewrite as for reports: "12-07-2020" becomes "12/07/2020". On
                        // failure the raw DateOfPrescription string is kept.
                        DateTime DOR = DateTime.ParseExact(PrescriListsaveDb[i].DateOfPrescription, "dd-MM-yyyy", null);
                        Objmymedicineprescription.DateFormat = DOR.ToString("dd/MM/yyyy");

                    }
                    catch (Exception ex)
                    {
                        String xy = ex.Message.ToString();
                        Objmymedicineprescription.DateFormat = PrescriListsaveDb[i].DateOfPrescription;
                    }

                    try
                    {
                        // Null or empty LastOrderedDate becomes "" on both the row and the
                        // caller's item.
                        if (PrescriListsaveDb[i].LastOrderedDate == null || PrescriListsaveDb[i].LastOrderedDate == "")
                        {
                            PrescriListsaveDb[i].LastOrderedDate = "";
                            Objmymedicineprescription.LastOrderedDate = "";
                        }
                        else
                        {
                            Objmymedicineprescription.LastOrderedDate = PrescriListsaveDb[i].LastOrderedDate.ToString();
                        }

                    }
                    catch (Exception ex)
                    {
                        String xy = ex.Message.ToString();
                    }

                    try
                    {
                        // Insert first, and on any exception try UpdateAsync with the same object.
                        // result reflects only the last record processed.
                        await App.Database.DBConnection().InsertAsync(Objmymedicineprescription);
                        result = true;
                    }
                    catch (Exception ex)
                    {
                        String xy = ex.Message.ToString();
                        try
                        {
                            await App.Database.DBConnection().UpdateAsync(Objmymedicineprescription);
                            result = true;
                        }
                        catch (Exception exdd)
                        {
                            String nn = exdd.Message.ToString();
                            result = false;
                        }
                    }
                }

            }
            // True only if the final record was inserted or updated.
            return result;
        }
        
        #endregion inserting


        /// <summary>
        /// Stores the active-prescription list in the same patientprescriptionlist table using the
        /// same field mapping. Differences: CountryCode is normalized, and UserName and
        /// UserPhoneNumber are not copied. Each database call is blocked on with Wait, so the
        /// method finishes synchronously despite being async.
        /// </summary>
        public static async Task<bool> InsertActivePrescriptionsAsync(IList<ObjDoctorPatientPrescDetailsActiveList> PrescriListsaveDb)
        {
            bool result = false;
            if (PrescriListsaveDb.Count > 0)
            {
                for (int i = 0; i < PrescriListsaveDb.Count; i++)
                {
                    patientprescriptionlist Objmymedicineprescription = new patientprescriptionlist();
                    Objmymedicineprescription.UserId = PrescriListsaveDb[i].UserId;
                    Objmymedicineprescription.DoctorID = PrescriListsaveDb[i].DoctorID;
                    Objmymedicineprescription.DateOfPrescription = PrescriListsaveDb[i].DateOfPrescription;
                    Objmymedicineprescription.HospitalName = PrescriListsaveDb[i].HospitalName;
                    Objmymedicineprescription.MyMedicineId = PrescriListsaveDb[i].MyMedicineId;
                    // Unconditional "Dr." prefix, as in InserPatientPrescriptions.
                    Objmymedicineprescription.DoctorFullName = "Dr." + PrescriListsaveDb[i].DoctorFullName;
                    Objmymedicineprescription.RefreshDateTime = PrescriListsaveDb[i].RefreshDateTime;
                    Objmymedicineprescription.DoctorName = PrescriListsaveDb[i].DoctorFullName;
                    Objmymedicineprescription.UpdatedBy = PrescriListsaveDb[i].UpdatedBy;
                    Objmymedicineprescription.PrescriptionEndDate = PrescriListsaveDb[i].PrescriptionEndDate;
                    Objmymedicineprescription.ProblemDetails = PrescriListsaveDb[i].ProblemDetails;
                    Objmymedicineprescription.StatusID = PrescriListsaveDb[i].StatusID;
                    Objmymedicineprescription.PrescriptionStatusName = PrescriListsaveDb[i].PrescriptionStatusName;
                    Objmymedicineprescription.StatusDatetime = PrescriListsaveDb[i].StatusDatetime;
                    Objmymedicineprescription.IsPharmacyResponded = PrescriListsaveDb[i].IsPharmacyResponded;
                    Objmymedicineprescription.IsChecked = false;
                    Objmymedicineprescription.IsEnabled = true;
					// Here both null and empty LanguageType become "".
					if (PrescriListsaveDb[i].LanguageType == null || PrescriListsaveDb[i].LanguageType == "")
                    {
                        Objmymedicineprescription.LanguageType = "";
                    }
                    else
                    {
                        Objmymedicineprescription.LanguageType = PrescriListsaveDb[i].LanguageType;
                    }
                    Objmymedicineprescription.CountryID = PrescriListsaveDb[i].CountryID;
                    Objmymedicineprescription.Caption = PrescriListsaveDb[i].Caption;                    
                    Objmymedicineprescription.DiscontinuedReason = PrescriListsaveDb[i].DiscontinuedReason;

					Objmymedicineprescription.PreIsUpdated = PrescriListsaveDb[i].PreIsUpdated;
					Objmymedicineprescription.PreIsDeleted = PrescriListsaveDb[i].PreIsDeleted;
					if (PrescriListsaveDb[i].ProblemDetails != "" && PrescriListsaveDb[i].ProblemDetails != null)
                    {
                        Objmymedicineprescription.Details = PrescriListsaveDb[i].ProblemDetails;
                    }
                    else
                    {

                        Objmymedicineprescription.Details = PrescriListsaveDb[i].HospitalName;
                    }
                    try
                    {
                        DateTime DOR = DateTime.ParseExact(PrescriListsaveDb[i].DateOfPrescription, "dd-MM-yyyy", null);
                        Objmymedicineprescription.DateFormat = DOR.ToString("dd/MM/yyyy");

                    }
                    catch (Exception ex)
                    {
                        String xy = ex.Message.ToString();
                        Objmymedicineprescription.DateFormat = PrescriListsaveDb[i].DateOfPrescription;
                    }
                    try
                    {
                        // Unlike InserPatientPrescriptions, which copies CountryCode directly,
                        // this writes "" for null or empty and also sets it on the caller's item.
                        if (PrescriListsaveDb[i].CountryCode == null || PrescriListsaveDb[i].CountryCode == "")
                        {
                            PrescriListsaveDb[i].CountryCode = "";
                            Objmymedicineprescription.CountryCode = "";
                        }
                        else
                        {
                            Objmymedicineprescription.CountryCode = PrescriListsaveDb[i].CountryCode.ToString();
                        }

                    }
                    catch (Exception ex)
                    {
                        String xy = ex.Message.ToString();
                    }
                    try
                    {
                        if (PrescriListsaveDb[i].LastOrderedDate == null || PrescriListsaveDb[i].LastOrderedDate == "")
                        {
                            PrescriListsaveDb[i].LastOrderedDate = "";
                            Objmymedicineprescription.LastOrderedDate = "";
                        }
                        else
                        {
                            Objmymedicineprescription.LastOrderedDate = PrescriListsaveDb[i].LastOrderedDate.ToString();
                        }

                    }
                    catch (Exception ex)
                    {
                        String xy = ex.Message.ToString();
                    }

                    try
                    {
                        // Blocks on the insert. Any failure, whether from the insert or the update
                        // below, is caught inside the loop and never propagates.
                        App.Database.DBConnection().InsertAsync(Objmymedicineprescription).Wait();
                        result = true;
                    }
                    catch (Exception ex)
                    {
                        String xy = ex.Message.ToString();

                        try
                        {
                            App.Database.DBConnection().UpdateAsync(Objmymedicineprescription).Wait();
                            result = true;
                        }
                        catch (Exception exdd)
                        {
                            String nn = exdd.Message.ToString();
                            result = false;
                        }
                    }
                }
               
            }
            // Outcome of the last record only; false for an empty list.
            return result;
        }
        /// <summary>
        /// Stores the inactive-prescription list in the same table, with the same mapping as
        /// InsertActivePrescriptionsAsync. Here each database call is awaited instead of blocked on
        /// with Wait.
        /// </summary>
        public static async Task<bool> InsertInActivePrescriptionsAsync(IList<ObjDoctorPatientPrescDetailsInActiveList> PrescriListsaveDb)
        {
            bool result = false;
            if (PrescriListsaveDb.Count > 0)
            {
                for (int i = 0; i < PrescriListsaveDb.Count; i++)
                {
                    patientprescriptionlist Objmymedicineprescription = new patientprescriptionlist();
                    Objmymedicineprescription.UserId = PrescriListsaveDb[i].UserId;
                    Objmymedicineprescription.DoctorID = PrescriListsaveDb[i].DoctorID;
                    Objmymedicineprescription.DateOfPrescription = PrescriListsaveDb[i].DateOfPrescription;
                    Objmymedicineprescription.HospitalName = PrescriListsaveDb[i].HospitalName;
                    Objmymedicineprescription.MyMedicineId = PrescriListsaveDb[i].MyMedicineId;
                    // Same unconditional "Dr." prefix; DoctorName on the next lines keeps the raw
                    // value.
                    Objmymedicineprescription.DoctorFullName = "Dr." + PrescriListsaveDb[i].DoctorFullName;
                    Objmymedicineprescription.RefreshDateTime = PrescriListsaveDb[i].RefreshDateTime;
                    Objmymedicineprescription.DoctorName = PrescriListsaveDb[i].DoctorFullName;
                    Objmymedicineprescription.UpdatedBy = PrescriListsaveDb[i].UpdatedBy;
                    Objmymedicineprescription.PrescriptionEndDate = PrescriListsaveDb[i].PrescriptionEndDate;
                    Objmymedicineprescription.ProblemDetails = PrescriListsaveDb[i].ProblemDetails;
                    Objmymedicineprescription.StatusID = PrescriListsaveDb[i].StatusID;
                    Objmymedicineprescription.PrescriptionStatusName = PrescriListsaveDb[i].PrescriptionStatusName;
                    Objmymedicineprescription.StatusDatetime = PrescriListsaveDb[i].StatusDatetime;
                    Objmymedicineprescription.IsPharmacyResponded = PrescriListsaveDb[i].IsPharmacyResponded;
                    Objmymedicineprescription.IsChecked = false;
                    Objmymedicineprescription.IsEnabled = true;
					if (PrescriListsaveDb[i].LanguageType == null || PrescriListsaveDb[i].LanguageType == "")
                    {
                        Objmymedicineprescription.LanguageType = "";
                    }
                    else
                    {
                        Objmymedicineprescription.LanguageType = PrescriListsaveDb[i].LanguageType;
                    }
                    Objmymedicineprescription.CountryID = PrescriListsaveDb[i].CountryID;
                    Objmymedicineprescription.Caption = PrescriListsaveDb[i].Caption;                  
                    Objmymedicineprescription.DiscontinuedReason = PrescriListsaveDb[i].DiscontinuedReason;
					Objmymedicineprescription.PreIsUpdated = PrescriListsaveDb[i].PreIsUpdated;
					Objmymedicineprescription.PreIsDeleted = PrescriListsaveDb[i].PreIsDeleted;
					if (PrescriListsaveDb[i].ProblemDetails != "" && PrescriListsaveDb[i].ProblemDetails != null)
                    {
                        Objmymedicineprescription.Details = PrescriListsaveDb[i].ProblemDetails;
                    }
                    else
                    {

                        Objmymedicineprescription.Details = PrescriListsaveDb[i].HospitalName;
                    }
                    try
                    {
                        DateTime DOR = DateTime.ParseExact(PrescriListsaveDb[i].DateOfPrescription, "dd-MM-yyyy", null);
                        Objmymedicineprescription.DateFormat = DOR.ToString("dd/MM/yyyy");

                    }
                    catch (Exception ex)
                    {
                        String xy = ex.Message.ToString();
                        Objmymedicineprescription.DateFormat = PrescriListsaveDb[i].DateOfPrescription;
                    }
                    try
                    {
                        // Null or empty CountryCode becomes "" on both the row and the caller's
                        // item.
                        if (PrescriListsaveDb[i].CountryCode == null || PrescriListsaveDb[i].CountryCode == "")
                        {
                            PrescriListsaveDb[i].CountryCode = "";
                            Objmymedicineprescription.CountryCode = "";
                        }
                        else
                        {
                            Objmymedicineprescription.CountryCode = PrescriListsaveDb[i].CountryCode.ToString();
                        }

                    }
                    catch (Exception ex)
                    {
                        String xy = ex.Message.ToString();
                    }
                    try
                    {
                        if (PrescriListsaveDb[i].LastOrderedDate == null || PrescriListsaveDb[i].LastOrderedDate == "")
                        {
                            PrescriListsaveDb[i].LastOrderedDate = "";
                            Objmymedicineprescription.LastOrderedDate = "";
                        }
                        else
                        {
                            Objmymedicineprescription.LastOrderedDate = PrescriListsaveDb[i].LastOrderedDate.ToString();
                        }

                    }
                    catch (Exception ex)
                    {
                        String xy = ex.Message.ToString();
                    }

                    try
                    {
                        // Insert first; if it throws, the update below is tried on the same
                        // object.
                        await App.Database.DBConnection().InsertAsync(Objmymedicineprescription);
                        result = true;
                    }
                    catch (Exception ex)
                    {
                        String xy = ex.Message.ToString();

                        try
                        {
                            await App.Database.DBConnection().UpdateAsync(Objmymedicineprescription);
                            result = true;
                        }
                        catch (Exception exdd)
                        {
                            String nn = exdd.Message.ToString();
                            result = false;
                        }
                    }
                }

            }
            // Reflects only whether the last record was saved.
            return result;
        }
        #endregion
    }
}
