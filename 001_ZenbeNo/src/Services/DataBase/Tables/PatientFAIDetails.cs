/*
 * Maps a patient's FAI entry, with its problem, diagnosis, status and doctor, to the sqlite-net
 * table patientfinindetails, keyed by FAIID.
 */
using SQLite;

namespace ZenbeNo.Services.DataBase.Tables
{
    public class patientfinindetails
    {
        [PrimaryKey]
        public int FAIID { get; set; }

        public string ProblemDetails { get; set; }

        public int DoctorId { get; set; }

        public int UserId { get; set; }

        public string FAIDescription { get; set; }

        public string DiagnosisDescription { get; set; }

        public string FAIDate { get; set; }

        public int FAIStatusID { get; set; }

        public string FAIStatusName { get; set; }

        public int createdby { get; set; }

        public int updatedby { get; set; }

        public string LanguageType { get; set; }

        public string RefreshDateTime { get; set; }

        public string DateFormat { get; set; }

        public string DoctorFullName { get; set; }

        public string DoctorName { get; set; }
        /// <summary>
        /// These three flags are plain integer columns holding per-row archive, deleted and updated
        /// markers; the table removes nothing when FAIIsDeleted is true.
        /// </summary>
        public bool IsArchiveImage { get; set; }
        public bool FAIIsDeleted { get; set; }
        public bool FAIIsUpdated { get; set; }

    }
}
