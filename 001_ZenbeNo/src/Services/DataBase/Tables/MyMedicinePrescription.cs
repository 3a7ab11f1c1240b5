/*
 * sqlite-net row class for one flat mymedicineprescription table. A single row carries
 * prescription, medicine and status fields together, so PrescriptionID, the only primary key,
 * identifies the whole combined record. No attributes mark any property as ignored, so every
 * property here is stored, including the ones grouped under the existing section comments.
 */
using SQLite;

namespace ZenbeNo.Services.DataBase.Tables
{
    public class mymedicineprescription
    {
        //prescription details
        [PrimaryKey]
        public int PrescriptionID { get; set; }
        public int UserId { get; set; }
        public int DoctorID { get; set; }
        /// <summary>
        /// Dates are strings in this table, so SQLite compares and sorts them as text.
        /// </summary>
        public string DateOfPrescription { get; set; }
        public int HospitalID { get; set; }
        public string HospitalName { get; set; }
        public string Remarks { get; set; }
        public int CreatedBy { get; set; }
        public int UpdatedBy { get; set; }
        public string LanguageType { get; set; }
        public string RefreshDateTime { get; set; }

        //My Medicine Details
        public int MyMedicineId { get; set; }
        public int UploadPrescriptionId { get; set; }
        public string DoctorFullName { get; set; }
        public string EndDate { get; set; }
        public bool IsPharmacyResponded { get; set; }
        public string PrescriptionEndDate { get; set; }
        public string ProblemDetails { get; set; }

        //Status Details
        public int StatusID { get; set; }
        public string PrescriptionStatusName { get; set; }
        public string StatusDatetime { get; set; }
        /// <summary>
        /// checkbox, ActionBar and RadChecked have no [Ignore] attribute. sqlite-net persists them
        /// as integer columns, so their values survive a save and reload like any other field.
        /// </summary>
        public bool checkbox { get; set; }
        public string Caption { get; set; }
        public int CountryID { get; set; }
        public string CountryName { get; set; }
        public string CountryCode { get; set; }
        public string DiscontinuedReason { get; set; }

        public bool ActionBar { get; set; }
        public string LastOrderedDate { get; set; }
        public bool RadChecked { get; set; }
        public string DoctorName { get; set; }
    }
}
