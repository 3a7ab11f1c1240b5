/*
 * Stores prescriptions attached to thread posts in a sqlite-net table, with doctor, hospital,
 * status and date columns. It has threadprescriptionslist's columns except DateOfPrescFormat and
 * Details.
 */
namespace ZenbeNo.Services.DataBase.Tables
{
    using SQLite;

    public class patientthreadprescriptionslist
    {
        /// <summary>
        /// The report tables use the same key name, but each table enforces uniqueness only within
        /// itself.
        /// </summary>
        [PrimaryKey]
        public int TodayReportsAndPrescID { get; set; }

        public int UserId { get; set; }

        public int PostId { get; set; }

        public int ThreadId { get; set; }

        public int DoctorID { get; set; }

        public string DateOfPrescription { get; set; }

        public string HospitalName { get; set; }

        public int UpdatedBy { get; set; }

        public string LanguageType { get; set; }

        public string RefreshDateTime { get; set; }

        public int MyMedicineId { get; set; }

        public string DoctorFullName { get; set; }

        public string PrescriptionEndDate { get; set; }

        public string ProblemDetails { get; set; }

        public int StatusID { get; set; }

        public string PrescriptionStatusName { get; set; }

        public string StatusDatetime { get; set; }

        public bool IsPharmacyResponded { get; set; }
    }
}
