/*
 * Stores reports attached to thread posts in a sqlite-net table keyed by TodayReportsAndPrescID.
 * ReportID, PostID and ThreadID allow matching, alongside test, report type, doctor and diagnostic
 * centre ids and names. It has patientthreadreportlist's columns plus DateOfReportFormat.
 */
namespace ZenbeNo.Services.DataBase.Tables
{
    using SQLite;

    public class threadreportlist
    {
        [PrimaryKey]
        public int TodayReportsAndPrescID { get; set; }

        public int ReportID { get; set; }

        public int PostID { get; set; }

        public int ThreadID { get; set; }

        public string LanguageType { get; set; }

        public string RefreshDateTime { get; set; }       

        public int UserID { get; set; }

        public int TestID { get; set; }

        public string TestName { get; set; }

        public int ReportTypeID { get; set; }

        public string ReportTypeName { get; set; }

        public int DoctorID { get; set; }

        public string DoctorFullName { get; set; }

        public string DateOfReport { get; set; }

        public int DiagnosticCenterID { get; set; }

        public string DiagnosticCenterName { get; set; }

        public string DiagnosticMasterCenterName { get; set; }

        /// <summary>
        /// TestOtherCode and DiagnosticOtherCode are ints here but bools in patientreportslist.
        /// </summary>
        public int TestOtherCode { get; set; }

        public int DiagnosticOtherCode { get; set; }

        public string DiagnosticUserDefinedName { get; set; }

        public string UserDefinedReportName { get; set; }

        public string DateOfReportFormat { get; set; }


    }
}
