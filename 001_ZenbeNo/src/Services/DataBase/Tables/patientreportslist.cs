/*
 * Holds report records in a sqlite-net table keyed by ReportId. Each id column, for doctor, test,
 * report type, diagnostic centre and country, sits beside its display name, so a row carries both.
 */
namespace ZenbeNo.Services.DataBase.Tables
{
    using SQLite;

    public class patientreportslist
    {
        /// <summary>
        /// ReportId has no AutoIncrement, so it must be set before insert, and equal values
        /// collide.
        /// </summary>
        [PrimaryKey]
        public int ReportId { get; set; }

        public int UserId { get; set; }

        public int DoctorId { get; set; }

        public string DoctorFullName { get; set; }

        public int TestId { get; set; }

        public int ReportTypeId { get; set; }

        public string DateOfReport { get; set; }

        public int DiagnosticCenterId { get; set; }

        public string DiagnosticCenterName { get; set; }

        public string TestName { get; set; }

        public string ReportTypeName { get; set; }

        public int CreatedBy { get; set; }

        public int UpdatedBy { get; set; }

        public string LanguageType { get; set; }

        /// <summary>
        /// TestOtherCode and DiagnosticOtherCode are bools here but ints in patientthreadreportlist
        /// and threadreportlist, so moving values between these tables needs a conversion.
        /// </summary>
        public bool TestOtherCode { get; set; }

        public bool DiagnosticOtherCode { get; set; }

        public string RefreshDateTime { get; set; }

        public string DiagnosticMasterCentreName { get; set; }

        public string DiagnosticUserDefinedName { get; set; }

        public string UserDefinedReportName { get; set; }

        public int CountryID { get; set; }

        public string CountryCode { get; set; }

        public string ReportStatus { get; set; }

        public string DoctorName { get; set; }

        public string UserName { get; set; }

        public string UserPhoneNumber { get; set; }

        public string ReportIds { get; set; }

        public string DateFormat { get; set; }

        //local purpose
        public bool Ischecked { get; set; }

        public bool IsEnabled { get; set; }

        public bool IsDeleted { get; set; }

        public bool IsUpdated { get; set; }
    }
}
