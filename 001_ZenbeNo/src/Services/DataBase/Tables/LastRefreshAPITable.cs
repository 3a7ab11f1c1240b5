/*
 * Defines sqlite-net tables that record when data was last refreshed, each holding an ApiName and
 * a RefreshDateTime string. They differ mainly in the primary key, which decides what one row
 * stands for. lastrefreshapi keys on ID; the others key on a user name, user, report, FAIID,
 * prescription, thread or schedule date. A second write for the same key therefore replaces or
 * conflicts with the existing row instead of adding one. patientprofilerefresh instead keeps four
 * separate timestamps per user.
 */
using SQLite;

namespace ZenbeNo.Services.DataBase.Tables
{
    public class lastrefreshapi
    {
        [PrimaryKey]
        public int ID { get; set; }
        public string ApiName { get; set; }
        public string RefreshDateTime { get; set; }
    }
    public class loginlastrefreshapi
    {
        /// <summary>
        /// ID is an ordinary column here; only UserName identifies the row, giving one refresh time
        /// per user name.
        /// </summary>
        public int ID { get; set; }
        public string ApiName { get; set; }
        public string RefreshDateTime { get; set; }
        [PrimaryKey]
        public string UserName { get; set; }
    }
    public class patientlastrefreshapi
    {
        public int ID { get; set; }
        public string ApiName { get; set; }
        public string RefreshDateTime { get; set; }
        [PrimaryKey]
        public int UserID { get; set; }
    }
    public class reportrefreshapi
    {
        public int ID { get; set; }
        public string ApiName { get; set; }
        public string RefreshDateTime { get; set; }
        [PrimaryKey]
        public int ReportID { get; set; }
    }
    public class fairefreshapi
    {
        public int ID { get; set; }
        public string ApiName { get; set; }
        public string RefreshDateTime { get; set; }
        [PrimaryKey]
        public int FAIID { get; set; }
    }
    public class prescriptionrefreshapi
    {
        public int ID { get; set; }
        public string ApiName { get; set; }
        public string RefreshDateTime { get; set; }
        [PrimaryKey]
        public int PrescID { get; set; }
    }
    public class threadrefreshapi
    {
        public int ID { get; set; }
        public string ApiName { get; set; }
        public string RefreshDateTime { get; set; }
        [PrimaryKey]
        public int ThreadID { get; set; }
    }
    /// <summary>
    /// Has the same columns and key as threadrefreshapi but is a separate table, so one ThreadID
    /// can have independent entries in both.
    /// </summary>
    public class patientthreadrefreshapi
    {
        public int ID { get; set; }
        public string ApiName { get; set; }
        public string RefreshDateTime { get; set; }
        [PrimaryKey]
        public int ThreadID { get; set; }
    }
    public class patientprofilerefresh
    {
        [PrimaryKey]
        public int UserID { get; set; }
        public string ReportRefreshDateTime { get; set; }
        public string PresRefreshDateTime { get; set; }
        public string MedRefreshDateTime { get; set; }
        public string DiscRefreshDateTime { get; set; }
    }
    public class schelastrefreshapi
    {
        public int ID { get; set; }
        public string ApiName { get; set; }
        public string RefreshDateTime { get; set; }
        /// <summary>
        /// The key is the date string alone and UserID is not part of it. Entries for two users on
        /// the same date therefore share one key.
        /// </summary>
        [PrimaryKey]
        public string MedScheduleDate { get; set; }
        public int UserID { get; set; }
    }

}
