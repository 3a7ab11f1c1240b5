/*
 * Defines the sqlite-net tables behind the local medicine schedule. medicineschedule holds one row
 * per schedule entry, keyed by MedicineScheduleId. scdmedicinedetails holds one row per regular
 * prescription item, keyed by MyRxRegularID, and schedule rows refer to it through MyRxRegularId.
 * Dates, times and status times are all stored as strings, with DateFormat and TimeFormat kept as
 * separate columns.
 */
using SQLite;

namespace ZenbeNo.Services.DataBase.Tables
{
    public class medicineschedule
    {
        [PrimaryKey]
        public int MedicineScheduleId { get; set; }
        public int Medicinetype { get; set; }
        public decimal Powered { get; set; }
        public decimal Dosage { get; set; }
        public int DosageuomId { get; set; }
        public string MedicineName { get; set; }
        /// <summary>
        /// The schedule date is text, so range queries on it compare strings, not dates.
        /// </summary>
        public string MedicineScheduleDate { get; set; }
        public decimal PowerValue { get; set; }
        public int PowerUomId { get; set; }
        public string MedicineScheduleTime { get; set; }
        public string TimeFormat { get; set; }
        public int MyMedicineId { get; set; }
        public int UserId { get; set; }
        public int MyRxRegularId { get; set; }
        public int MyRxTimingsID { get; set; }
        public int RxTimingId { get; set; }
        public int CreatedBy { get; set; }
        public int UpdatedBy { get; set; }
        public int MedicinetypeId { get; set; }
        public string DosageUOMname { get; set; }
        public string RxTimingName { get; set; }
        public string RxTypeName { get; set; }
        public string RxTypeSymbol { get; set; }
        public string MedicineTypeName { get; set; }
        public string TotalDosage { get; set; }
        public string LanguageType { get; set; }
        public string RefreshDateTime { get; set; }
        public string PowerUOMName { get; set; }
        public string MedicineStatus { get; set; }
        public string MedicineStatusDateTime { get; set; }
        public string MedicineImagename { get; set; }
        public string MedicineImageURL { get; set; }
        /// <summary>
        /// byte[] columns map to SQLite blobs, so these images are stored as raw bytes. The doctor
        /// tables instead use string thumbnail columns.
        /// </summary>
        public byte[] MedicineThumbNailBytes { get; set; }
        public byte[] bytes { get; set; }
        public int ScheduleId { get; set; }
        public int StatusID { get; set; }
        public string MedicineStatusname { get; set; }
        public string StatusDateTime { get; set; }
        /// <summary>
        /// Bool columns are stored as 0 or 1 integers.
        /// </summary>
        public bool SkipView { get; set; }
        public string LocalFilePath { get; set; }
        public string Timings { get; set; }
        public string DateFormat { get; set; }
    }

    public class scdmedicinedetails
    {
        public int UserID { get; set; }
        public int MyMedicinePrescriptionID { get; set; }
        [PrimaryKey]
        public int MyRxRegularID { get; set; }
        public string MedicineName { get; set; }
        public int NoOfTimes { get; set; }
        public decimal Dosage { get; set; }
        /// <summary>
        /// TotalDosage is a decimal here but a string in medicineschedule, so values moved between
        /// the two tables need conversion.
        /// </summary>
        public decimal TotalDosage { get; set; }
        public int DosageUomID { get; set; }
        public string DosageUomName { get; set; }
        public int Duration { get; set; }
        public string LanguageType { get; set; }
        public string RefreshDateTime { get; set; }
    }
}
