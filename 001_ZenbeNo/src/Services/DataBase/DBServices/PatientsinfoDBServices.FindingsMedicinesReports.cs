using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.Services.DataBase;
using System.Linq;
using ZenbeNo.Services.DataBase.Tables;

namespace ZenbeNo.Services.DataBase.DBServices
{
    public partial class PatientsinfoDBServices
    {
        public static async Task<bool> InsertFAIMedicinesAsync(IList<ObjFaIMedicineList> MedicineListsaveDb, PCLStorage.IFolder Folder)
        {
            var IsInserts = false;
            if (MedicineListsaveDb.Count > 0)
            {
                for (int i = 0; i < MedicineListsaveDb.Count; i++)
                {
                    pafaimedicinedetails Objmedicines = new pafaimedicinedetails();
                    Objmedicines.FAIRepPresMedId = MedicineListsaveDb[i].FAIRepPresMedId;
                    Objmedicines.FAIID = MedicineListsaveDb[i].FAIID;
                    Objmedicines.IsReport = MedicineListsaveDb[i].IsReport;
                    Objmedicines.IsPrescription = MedicineListsaveDb[i].IsPrescription;
                    Objmedicines.IsMedicine = MedicineListsaveDb[i].IsMedicine;
                    Objmedicines.MyRegSosId = MedicineListsaveDb[i].MyRegSosId;
                    Objmedicines.MyRxSosId = MedicineListsaveDb[i].MyRxSosId;
                    Objmedicines.CreatedBy = MedicineListsaveDb[i].CreatedBy;
                    Objmedicines.UpdatedBy = MedicineListsaveDb[i].UpdatedBy;
                    Objmedicines.UserId = MedicineListsaveDb[i].UserId;
                    Objmedicines.ModeOfType = MedicineListsaveDb[i].ModeOfType;
                    Objmedicines.RxTypeId = MedicineListsaveDb[i].RxTypeId;
                    Objmedicines.MyMedicineId = MedicineListsaveDb[i].MyMedicineId;
                    Objmedicines.MedicineProductId = MedicineListsaveDb[i].MedicineProductId;
                    Objmedicines.PowerValue = MedicineListsaveDb[i].PowerValue;
                    Objmedicines.PowerUomId = MedicineListsaveDb[i].PowerUomId;
                    Objmedicines.PowerUomName = MedicineListsaveDb[i].PowerUomName;
                    Objmedicines.Dosage = MedicineListsaveDb[i].Dosage.ToString();
                    Objmedicines.DosageuomId = MedicineListsaveDb[i].DosageuomId;
                    Objmedicines.Duration = MedicineListsaveDb[i].Duration;
                    Objmedicines.DurationUomName = MedicineListsaveDb[i].DurationUomName;
                    Objmedicines.DurationUomId = MedicineListsaveDb[i].DurationUomId;
                    Objmedicines.SelectTop = MedicineListsaveDb[i].SelectTop;
                    try
                    {
                        if (MedicineListsaveDb[i].MedicineName != null && MedicineListsaveDb[i].RxTypeSymbol != null)
                        {
                            Objmedicines.MedicineName = MedicineListsaveDb[i].RxTypeSymbol + " ─ " + MedicineListsaveDb[i].MedicineName;
                        }
                        else
                        {
                            Objmedicines.MedicineName = MedicineListsaveDb[i].MedicineName;
                        }
                    }
                    catch (System.Exception Ex)
                    {
                        Ex.Message.ToString();
                    }
                    try
                    {
                        if (MedicineListsaveDb[i].LanguageType == null)
                        {
                            MedicineListsaveDb[i].LanguageType = "";
                            Objmedicines.LanguageType = "";
                        }
                        else
                        {
                            Objmedicines.LanguageType = MedicineListsaveDb[i].LanguageType.ToString();
                        }
                    }
                    catch (System.Exception Ex)
                    {
                        Ex.Message.ToString();

                    }
                    try
                    {
                        if (MedicineListsaveDb[i].ReasonName == null)
                        {
                            MedicineListsaveDb[i].ReasonName = "";
                            Objmedicines.ReasonName = "";
                        }
                        else
                        {
                            Objmedicines.ReasonName = MedicineListsaveDb[i].ReasonName.ToString();
                        }
                    }
                    catch (System.Exception Ex)
                    {
                        Ex.Message.ToString();

                    }
                    try
                    {
                        if (MedicineListsaveDb[i].MedicineFrequencyName == null)
                        {
                            MedicineListsaveDb[i].MedicineFrequencyName = "";
                            Objmedicines.MedicineFrequencyName = "";
                        }
                        else
                        {
                            Objmedicines.MedicineFrequencyName = MedicineListsaveDb[i].MedicineFrequencyName;
                        }
                    }
                    catch (System.Exception Ex)
                    {
                        Ex.Message.ToString();

                    }
                    Objmedicines.MedicineFrequencyId = MedicineListsaveDb[i].MedicineFrequencyId;
                    Objmedicines.RefreshDateTime = MedicineListsaveDb[i].RefreshDateTime;
                    Objmedicines.RxTypeName = MedicineListsaveDb[i].RxTypeName;
                    Objmedicines.RxTypeSymbol = MedicineListsaveDb[i].RxTypeSymbol;
                    Objmedicines.DosageUOMname = MedicineListsaveDb[i].DosageUOMname;
                    Objmedicines.MedicineStartDate = MedicineListsaveDb[i].MedicineStartDate;
                    Objmedicines.MedicineEndDate = MedicineListsaveDb[i].MedicineEndDate;
                    Objmedicines.IsSos = MedicineListsaveDb[i].IsSos;
                    Objmedicines.MyRxRegularId = MedicineListsaveDb[i].MyRxRegularId;
                    Objmedicines.ScheduleId = MedicineListsaveDb[i].ScheduleId;
                    Objmedicines.SosText = MedicineListsaveDb[i].SosText;
                    Objmedicines.StatusID = MedicineListsaveDb[i].StatusID;
                    Objmedicines.MedicineStatusname = MedicineListsaveDb[i].MedicineStatusname;
                    Objmedicines.StatusDateTime = MedicineListsaveDb[i].StatusDateTime;
                    Objmedicines.EntityTypeID = MedicineListsaveDb[i].EntityTypeID;
                    Objmedicines.IsCustom = MedicineListsaveDb[i].IsCustom;
                    Objmedicines.MedicineImageName = MedicineListsaveDb[i].MedicineImageName;
                    Objmedicines.ReasonID = MedicineListsaveDb[i].ReasonID;
                    try
                    {
                        var d = DateTime.ParseExact(MedicineListsaveDb[i].MedicineStartDate, "dd-MM-yyyy", null);
                        Objmedicines.DateFormat = d.ToString("dd/MM/yyyy");
                    }
                    catch (System.Exception Ex)
                    {
                        Ex.Message.ToString();
                        Objmedicines.DateFormat = MedicineListsaveDb[i].MedicineStartDate;
                    }
                    try
                    {
                        if (MedicineListsaveDb[i].MedicinePhotoThumbnailBytes != null && MedicineListsaveDb[i].MedicinePhotoThumbnailBytes.Length > 0)
                        {
                            string ImagePath = await ZenbeNo.Utils.PCLImageFilePath.StoreThumbnailImagesWithPath(Folder, Convert.FromBase64String(MedicineListsaveDb[i].MedicinePhotoThumbnailBytes));
                            Objmedicines.LocalFilePath = ImagePath.ToString();
                        }
                        else
                        {
                            Objmedicines.LocalFilePath = "";

                        }
                    }
                    catch (System.Exception Ex)
                    {
                        Ex.Message.ToString();
                        Objmedicines.LocalFilePath = "";
                    }
                    var power = "";
                    var dosage = "";
                    var durations = "";
                    Objmedicines.Values = "";
                    if (MedicineListsaveDb[i].PowerValue == "0.00" || MedicineListsaveDb[i].PowerValue == null)
                    {
                        power = "0";
                    }
                    else if (MedicineListsaveDb[i].PowerValue.Contains(".00"))
                    {
                        var Powerint = Convert.ToInt32(Math.Round(Convert.ToDouble(MedicineListsaveDb[i].PowerValue)));
                        power = Powerint.ToString() + " " + MedicineListsaveDb[i].PowerUomName;

                    }
                    else
                    {
                        power = MedicineListsaveDb[i].PowerValue + " " + MedicineListsaveDb[i].PowerUomName;
                    }
                    if (MedicineListsaveDb[i].Dosage.ToString() == "0.00" || MedicineListsaveDb[i].Dosage.ToString() == null)
                    {
                        dosage = "0";
                    }
                    else if (MedicineListsaveDb[i].Dosage.ToString().Contains(".00"))
                    {
                        var Powerint = Convert.ToInt32(Math.Round(Convert.ToDouble(MedicineListsaveDb[i].Dosage.ToString())));
                        dosage = Powerint.ToString() + " " + MedicineListsaveDb[i].DosageUOMname;

                    }
                    else
                    {
                        dosage = MedicineListsaveDb[i].Dosage.ToString() + " " + MedicineListsaveDb[i].DosageUOMname;
                    }

                    if (MedicineListsaveDb[i].ModeOfType == "RxRegular")
                    {
                        durations = "REG";
                    }
                    else if (MedicineListsaveDb[i].ModeOfType == "RxSos")
                    {
                        durations = "SOS";
                    }
                    Objmedicines.Values = power + " | " + dosage + " | " + durations;
                    try
                    {
                        if (MedicineListsaveDb[i].MedicineStartDate == null)
                        {
                            MedicineListsaveDb[i].MedicineStartDate = "";
                            Objmedicines.MedicineStartDate = "";
                        }
                        else
                        {
                            Objmedicines.MedicineStartDate = MedicineListsaveDb[i].MedicineStartDate;
                        }
                    }
                    catch (System.Exception Ex)
                    {
                        Ex.Message.ToString();
                    }
                    try
                    {
                        if (MedicineListsaveDb[i].MedicineEndDate == null)
                        {
                            MedicineListsaveDb[i].MedicineEndDate = "";
                            Objmedicines.MedicineEndDate = "";
                        }
                        else
                        {
                            Objmedicines.MedicineEndDate = MedicineListsaveDb[i].MedicineEndDate;
                        }
                    }
                    catch (System.Exception Ex)
                    {
                        Ex.Message.ToString();

                    }
                    Objmedicines.MedDates = Objmedicines.MedicineStartDate + " | " + Objmedicines.MedicineEndDate;
                    try
                    {
                        await App.Database.DBConnection().InsertAsync(Objmedicines);
                        IsInserts = true;
                    }
                    catch (System.Exception Ex)
                    {
                        Ex.Message.ToString();
                        try
                        {
                            await App.Database.DBConnection().UpdateAsync(Objmedicines);
                            IsInserts = true;
                        }
                        catch (System.Exception Exs)
                        {
                            Exs.Message.ToString();
                            IsInserts = false;

                        }

                    }
                }
            }
            return IsInserts;
        }
        public static async Task<bool> InsertFAIMedTimings(IList<ObjFaIMedicineTimingsList> rxtimingssaveDb)
        {
            var IsInserts = false;
            if (rxtimingssaveDb.Count > 0)
            {

                for (int i = 0; i < rxtimingssaveDb.Count; i++)
                {
                    pafaimedicinetimings Objmedtimings = new pafaimedicinetimings();
                    Objmedtimings.UserId = rxtimingssaveDb[i].UserId;
                    Objmedtimings.MyRxTimingsId = rxtimingssaveDb[i].MyRxTimingsId;
                    Objmedtimings.RxTimingId = rxtimingssaveDb[i].RxTimingId;
                    Objmedtimings.RxTimingName = rxtimingssaveDb[i].RxTimingName;
                    Objmedtimings.MyMedicineId = rxtimingssaveDb[i].MyMedicineId;
                    Objmedtimings.MyRxRegularId = rxtimingssaveDb[i].MyRxRegularId;
                    Objmedtimings.RefreshDateTime = rxtimingssaveDb[i].RefreshDateTime;
                    Objmedtimings.IsCustom = rxtimingssaveDb[i].IsCustom;
                    Objmedtimings.UpdatedBy = rxtimingssaveDb[i].UpdatedBy;
                    Objmedtimings.RxTime = rxtimingssaveDb[i].RxTime;
                    Objmedtimings.CreatedBy = rxtimingssaveDb[i].CreatedBy;
                    Objmedtimings.UpdatedBy = rxtimingssaveDb[i].UpdatedBy;
                    Objmedtimings.ScheduleId = rxtimingssaveDb[i].ScheduleId;
                    try
                    {
                        if (rxtimingssaveDb[i].RxTime != "" && rxtimingssaveDb[i].RxTime != null)
                        {
                            string timeString = "";
                            var Timings = "";
                            var ts = TimeSpan.Parse(rxtimingssaveDb[i].RxTime);
                            int hours = ts.Hours;
                            int minutes = ts.Minutes;

                            string suffix = "AM";
                            if (hours == 0)
                            {
                                hours = 12;
                            }
                            else if (hours == 12)
                            {
                                suffix = "PM";
                            }
                            else if (hours > 12)
                            {
                                hours -= 12;
                                suffix = "PM";
                            }

                            Timings = string.Format("{0}:{1} {2}", hours.ToString().PadLeft(2, '0'), minutes.ToString().PadLeft(2, '0'), suffix);
                            timeString += Timings;
                            Objmedtimings.Timings = timeString;
                        }
                    }

                    catch (System.Exception Ex)
                    {
                        Ex.Message.ToString();
                    }
                    try
                    {
                        if (rxtimingssaveDb[i].TimingsName == null || rxtimingssaveDb[i].TimingsName.ToString() == "")
                        {
                            Objmedtimings.TimingsName = "";
                            rxtimingssaveDb[i].TimingsName = "";
                        }
                        else
                        {
                            Objmedtimings.TimingsName = rxtimingssaveDb[i].TimingsName.ToString();
                        }
                    }
                    catch (System.Exception Ex)
                    {
                        Ex.Message.ToString();
                    }

                    try
                    {
                        await App.Database.DBConnection().InsertAsync(Objmedtimings);
                        IsInserts = true;
                    }
                    catch (System.Exception Ex)
                    {
                        Ex.Message.ToString();
                        try
                        {
                            await App.Database.DBConnection().UpdateAsync(Objmedtimings);
                            IsInserts = true;
                        }
                        catch (System.Exception Exs)
                        {
                            Exs.Message.ToString();
                            IsInserts = false;

                        }

                    }
                }
            }
            return IsInserts;
        }
        public static Task<List<pafaimedicinedetails>> GetFAIMedicineDB(int faiid)
        {
            Task<List<pafaimedicinedetails>> GetFAIMedicineDBs = null;
            try
            {
                GetFAIMedicineDBs = App.Database.DBConnection().Table<pafaimedicinedetails>().Where(x => x.FAIID == faiid).ToListAsync();
            }
            catch (System.Exception Ex)
            {
                Ex.Message.ToString();

            }
            return GetFAIMedicineDBs;
        }
        public static Task<List<pafaimedicinedetails>> GetFAIMediBYID(int FAIRepPresMedId)
        {
            Task<List<pafaimedicinedetails>> GetFAIMedicineDBs = null;
            try
            {
                GetFAIMedicineDBs = App.Database.DBConnection().Table<pafaimedicinedetails>().Where(x => x.FAIRepPresMedId == FAIRepPresMedId).ToListAsync();
            }
            catch (System.Exception Ex)
            {
                Ex.Message.ToString();

            }
            return GetFAIMedicineDBs;
        }
        public static Task<List<pafaimedicinedetails>> GetFAIMediRegBYID(int regid)
        {
            Task<List<pafaimedicinedetails>> GetFAIMedicineDBs = null;
            try
            {
                GetFAIMedicineDBs = App.Database.DBConnection().Table<pafaimedicinedetails>().Where(x => x.MyRxRegularId == regid).ToListAsync();
            }
            catch (System.Exception Ex)
            {
                Ex.Message.ToString();

            }
            return GetFAIMedicineDBs;
        }
        public static Task<List<pafaimedicinedetails>> GetFAIMediSOSBYID(int sosid)
        {
            Task<List<pafaimedicinedetails>> GetFAIMedicineDBs = null;
            try
            {
                GetFAIMedicineDBs = App.Database.DBConnection().Table<pafaimedicinedetails>().Where(x => x.MyRxSosId == sosid).ToListAsync();
            }
            catch (System.Exception Ex)
            {
                Ex.Message.ToString();

            }
            return GetFAIMedicineDBs;
        }
        public static Task<List<pafaimedicinetimings>> GetFAIMediTimeBYID(int rxregid)
        {
            Task<List<pafaimedicinetimings>> GetFAIMedicineDBs = null;
            try
            {
                GetFAIMedicineDBs = App.Database.DBConnection().Table<pafaimedicinetimings>().Where(x => x.MyRxRegularId == rxregid).ToListAsync();
            }
            catch (System.Exception Ex)
            {
                Ex.Message.ToString();

            }
            return GetFAIMedicineDBs;
        }

        public static Task<List<patientfinindetails>> GetPatientTopFAI(int userid)
        {
            Task<List<patientfinindetails>> ObjPatientFullFAI = null;
            try
            {
                ObjPatientFullFAI = App.Database.DBConnection().Table<patientfinindetails>().Where(x => x.UserId == userid && x.FAIStatusID == 1).ToListAsync();
            }
            catch (System.Exception Ex)
            {
                Ex.Message.ToString();
            }
            return ObjPatientFullFAI;
        }

        public static Task<List<patientfinindetails>> GetActiveFAI(int userid)
        {
            Task<List<patientfinindetails>> ObjPatientFullFAI = null;
            try
            {
                ObjPatientFullFAI = App.Database.DBConnection().Table<patientfinindetails>().Where(x => x.UserId == userid && x.FAIStatusID == 1).ToListAsync();
            }
            catch (System.Exception Ex)
            {
                Ex.Message.ToString();
            }
            return ObjPatientFullFAI;
        }



        public static Task<List<patientfinindetails>> GetInActiveFAI(int userid)
        {
            Task<List<patientfinindetails>> ObjPatientFullFAI = null;
            try
            {
                ObjPatientFullFAI = App.Database.DBConnection().Table<patientfinindetails>().Where(x => x.UserId == userid && x.FAIStatusID == 4).ToListAsync();
            }
            catch (System.Exception Ex)
            {
                Ex.Message.ToString();
            }
            return ObjPatientFullFAI;
        }

        public static Task<List<patientfinindetails>> GetFAIBYID(int faiid)
        {
            Task<List<patientfinindetails>> ObjPatientFullFAI = null;
            try
            {
                ObjPatientFullFAI = App.Database.DBConnection().Table<patientfinindetails>().Where(x => x.FAIID == faiid).ToListAsync();
            }
            catch (System.Exception Ex)
            {
                Ex.Message.ToString();
            }
            return ObjPatientFullFAI;
        }


        public static async Task<bool> InsertPatientReportsAsync(IList<ObjDoctorPatientReportsList> ReportslistsaveDb)
        {
            var IsInserts = false;
            if (ReportslistsaveDb.Count > 0)
            {
                for (int i = 0; i < ReportslistsaveDb.Count; i++)
                {
                    patientreportslist Objuserdoctorlist = new patientreportslist();
                    Objuserdoctorlist.DoctorId = ReportslistsaveDb[i].DoctorId;
                    Objuserdoctorlist.TestId = ReportslistsaveDb[i].TestId;
                    Objuserdoctorlist.TestName = ReportslistsaveDb[i].TestName;
                    Objuserdoctorlist.ReportId = ReportslistsaveDb[i].ReportId;
                    if (ReportslistsaveDb[i].DoctorFullName.Contains("Dr."))
                    {
                        Objuserdoctorlist.DoctorFullName = ReportslistsaveDb[i].DoctorFullName;
                    }
                    else if(ReportslistsaveDb[i].DoctorFullName.Contains("Dr"))
                    {
                        Objuserdoctorlist.DoctorFullName = ReportslistsaveDb[i].DoctorFullName.Replace("Dr", "Dr.");
                    }
                    else
                    {
                        Objuserdoctorlist.DoctorFullName = "Dr."+ ReportslistsaveDb[i].DoctorFullName;
                    }
                    Objuserdoctorlist.DoctorName = ReportslistsaveDb[i].DoctorFullName;
                    Objuserdoctorlist.DiagnosticCenterId = ReportslistsaveDb[i].DiagnosticCenterId;
                    Objuserdoctorlist.ReportTypeId = ReportslistsaveDb[i].ReportTypeId;
                    if (ReportslistsaveDb[i].TestName != "Others")
                    {
                        Objuserdoctorlist.TestName = ReportslistsaveDb[i].TestName;
                    }
                    else
                    {
                        Objuserdoctorlist.TestName = ReportslistsaveDb[i].UserDefinedReportName;
                    }
                    if (ReportslistsaveDb[i].DiagnosticMasterCentreName == null)
                    {
                        Objuserdoctorlist.DiagnosticCenterName = "";
                    }
                    else if (ReportslistsaveDb[i].DiagnosticMasterCentreName != "Others")
                    {
                        Objuserdoctorlist.DiagnosticCenterName = ReportslistsaveDb[i].DiagnosticMasterCentreName;
                    }
                    else
                    {
                        Objuserdoctorlist.DiagnosticCenterName = ReportslistsaveDb[i].DiagnosticUserDefinedName;
                    }
                    Objuserdoctorlist.TestOtherCode = ReportslistsaveDb[i].TestOtherCode;
                    Objuserdoctorlist.DiagnosticOtherCode = ReportslistsaveDb[i].DiagnosticOtherCode;
                    Objuserdoctorlist.UserId = int.Parse(ReportslistsaveDb[i].UserId);
                    Objuserdoctorlist.RefreshDateTime = ReportslistsaveDb[i].RefreshDateTime;
                    Objuserdoctorlist.DateOfReport = ReportslistsaveDb[i].DateOfReport;
                    Objuserdoctorlist.DiagnosticUserDefinedName = ReportslistsaveDb[i].DiagnosticUserDefinedName;
                    Objuserdoctorlist.UserDefinedReportName = ReportslistsaveDb[i].UserDefinedReportName;
                    Objuserdoctorlist.ReportStatus = ReportslistsaveDb[i].ReportStatus;
                    Objuserdoctorlist.UserName = ReportslistsaveDb[i].UserName;
                    Objuserdoctorlist.UserPhoneNumber = ReportslistsaveDb[i].UserPhoneNumber;
                    Objuserdoctorlist.ReportTypeName = ReportslistsaveDb[i].ReportTypeName;
                    Objuserdoctorlist.CreatedBy = ReportslistsaveDb[i].CreatedBy;
                    Objuserdoctorlist.UpdatedBy = ReportslistsaveDb[i].UpdatedBy;
                    Objuserdoctorlist.Ischecked = false;
                    Objuserdoctorlist.IsEnabled = true;
                    Objuserdoctorlist.IsDeleted = ReportslistsaveDb[i].IsDeleted;
                    Objuserdoctorlist.IsUpdated = ReportslistsaveDb[i].IsUpdated;
                    try
                    {
                        var d = DateTime.ParseExact(ReportslistsaveDb[i].DateOfReport, "dd-MM-yyyy", null);
                        Objuserdoctorlist.DateFormat = d.ToString("dd/MM/yyyy");
                    }
                    catch (System.Exception Ex)
                    {
                        Ex.Message.ToString();
                        Objuserdoctorlist.DateFormat = ReportslistsaveDb[i].DateOfReport;

                    }
                    Objuserdoctorlist.CountryID = ReportslistsaveDb[i].CountryID;
                    try
                    {
                        if (ReportslistsaveDb[i].ReportIds == null || ReportslistsaveDb[i].ReportIds == "")
                        {
                            ReportslistsaveDb[i].ReportIds = "";
                            Objuserdoctorlist.ReportIds = "";
                        }
                        else
                        {
                            Objuserdoctorlist.ReportIds = ReportslistsaveDb[i].ReportIds.ToString();
                        }
                    }
                    catch (System.Exception Ex)
                    {
                        Ex.Message.ToString();
                    }

                    try
                    {
                        if (ReportslistsaveDb[i].LanguageType == null || ReportslistsaveDb[i].LanguageType == "")
                        {
                            ReportslistsaveDb[i].LanguageType = "";
                            Objuserdoctorlist.LanguageType = "";
                        }
                        else
                        {
                            Objuserdoctorlist.LanguageType = ReportslistsaveDb[i].LanguageType.ToString();
                        }
                    }
                    catch (System.Exception Ex)
                    {
                        Ex.Message.ToString();
                    }
                    try
                    {
                        if (ReportslistsaveDb[i].CountryCode == null || ReportslistsaveDb[i].CountryCode == "")
                        {
                            ReportslistsaveDb[i].CountryCode = "";
                            Objuserdoctorlist.CountryCode = "";
                        }
                        else
                        {
                            Objuserdoctorlist.CountryCode = ReportslistsaveDb[i].CountryCode.ToString();
                        }
                    }
                    catch (System.Exception Ex)
                    {
                        Ex.Message.ToString();
                    }

                    try
                    {
                            await App.Database.DBConnection().InsertAsync(Objuserdoctorlist);
                            IsInserts = true;
                        }
                        catch (System.Exception Ex)
                        {
                            Ex.Message.ToString();
                            try
                            {
                                await App.Database.DBConnection().UpdateAsync(Objuserdoctorlist);
                                IsInserts = true;

                            }
                            catch (System.Exception Exs)
                            {
                                IsInserts = false;

                                Exs.Message.ToString();
                            }

                        }
                    }
            }
            return IsInserts;
        }

        public static async Task<bool> InsertPatientReportsPhotos(IList<ObjPatientReportPhotosList> PhotoslistsaveDb, PCLStorage.IFolder Folder)
        {
            var IsInserts = false;
            if (PhotoslistsaveDb.Count > 0)
            {
                for (int i = 0; i < PhotoslistsaveDb.Count; i++)
                {
                    patientreportphotos Objphotos = new patientreportphotos();
                    Objphotos.ReportPhotoId = PhotoslistsaveDb[i].ReportPhotoId;
                    Objphotos.ReportId = PhotoslistsaveDb[i].ReportId;
                    Objphotos.UserId = PhotoslistsaveDb[i].UserId;
                    Objphotos.RefreshDateTime = PhotoslistsaveDb[i].RefreshDateTime;
                    Objphotos.Reportimagename = PhotoslistsaveDb[i].Reportimagename;
                    Objphotos.ContentLength = PhotoslistsaveDb[i].ContentLength;
                    Objphotos.TypeOfImage = PhotoslistsaveDb[i].TypeOfImage;
                    Objphotos.Caption = PhotoslistsaveDb[i].Caption;
                    Objphotos.CreatedBy = PhotoslistsaveDb[i].CreatedBy;
                    Objphotos.UpdatedBy = PhotoslistsaveDb[i].UpdatedBy;
                    Objphotos.ImagePosition = i;
                    Objphotos.LargeImageFilePath = "";
                    Objphotos.IsDeleted = PhotoslistsaveDb[i].IsDeleted;
                    try
                    {
                        if (PhotoslistsaveDb[i].ReportImagethumbnail != "" && PhotoslistsaveDb[i].ReportImagethumbnail.Length > 0)
                        {
                            string ImagePath = await ZenbeNo.Utils.PCLImageFilePath.StoreThumbnailImagesWithPath(Folder, Convert.FromBase64String(PhotoslistsaveDb[i].ReportImagethumbnail));
                            Objphotos.LocalFilePath = ImagePath.ToString();
                        }
                    }
                    catch (System.Exception Ex)
                    {
                        Ex.Message.ToString();
                        Objphotos.LocalFilePath = "";
                    }
                    try
                    {
                            App.Database.DBConnection().InsertAsync(Objphotos).Wait();
                            IsInserts = true;

                    }
                    catch (System.Exception Ex)
                    {
                        Ex.Message.ToString();
                        try
                        {
                            App.Database.DBConnection().UpdateAsync(Objphotos).Wait();
                            IsInserts = true;

                        }
                        catch (System.Exception Exs)
                        {
                            IsInserts = false;

                            Exs.Message.ToString();
                        }

                    }
                }
            }
            return IsInserts;
        }
    }
}
