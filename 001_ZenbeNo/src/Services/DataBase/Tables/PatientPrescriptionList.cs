/*
 * Maps one prescription to the sqlite-net table patientprescriptionlist, keyed by MyMedicineId,
 * with doctor, hospital, status, country and user contact fields plus several bool columns.
 */
using SQLite;

namespace ZenbeNo.Services.DataBase.Tables
{
    public class patientprescriptionlist
    {
        /// <summary>
        /// The key has no AutoIncrement, so inserting twice with the same MyMedicineId makes Insert
        /// fail on the primary key constraint, while InsertOrReplace quietly overwrites the earlier
        /// row.
        /// </summary>
        [PrimaryKey]
        public int MyMedicineId { get; set; }

        public int UserId { get; set; }

        public int DoctorID { get; set; }

        public string DateOfPrescription { get; set; }

        public string HospitalName { get; set; }

        public int UpdatedBy { get; set; }

        public string LanguageType { get; set; }

        public string RefreshDateTime { get; set; }

        public string DoctorFullName { get; set; }

        public string PrescriptionEndDate { get; set; }

        public string ProblemDetails { get; set; }

        public bool IsPharmacyResponded { get; set; }

        public int StatusID { get; set; }

        public string PrescriptionStatusName { get; set; }

        public string StatusDatetime { get; set; }

        public string Caption { get; set; }

        public int CountryID { get; set; }

        public string CountryCode { get; set; }

        public string DiscontinuedReason { get; set; }

        public string LastOrderedDate { get; set; }

        public string DoctorName { get; set; }

        public string UserName { get; set; }

        public string UserPhoneNumber { get; set; }

        public string DateFormat { get; set; }

        public string Details { get; set; }

        /// <summary>
        /// Every bool here, IsChecked and IsEnabled included, is persisted as an integer column,
        /// since no Ignore attribute is applied to any of them.
        /// </summary>
        public bool IsChecked { set; get; }

        public bool IsEnabled { set; get; }
        public bool PreIsDeleted { set; get; }
        public bool PreIsUpdated { set; get; }
    }
}
