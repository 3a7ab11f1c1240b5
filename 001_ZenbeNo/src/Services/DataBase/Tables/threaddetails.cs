/*
 * Stores one row per thread post in a sqlite-net table keyed by PostId. Each row combines server
 * fields (thread, author, parent, restriction and delete flags, image paths) with display state:
 * counts, positions, local paths and visibility flags for photo, video, audio, report and
 * prescription attachments. Every public get/set property becomes a column, including the
 * local-purpose ones, since none carries [Ignore]. Its columns are those of patientthreaddetails
 * plus ReportsLocalFilePath and PresciptionLocalFilePath.
 */
namespace ZenbeNo.Services.DataBase.Tables
{
    using SQLite;

    public class threaddetails
    {
        /// <summary>
        /// PostId has no AutoIncrement, so it must be set before insert. Rows with the same PostId
        /// collide, and InsertOrReplace keeps only the last.
        /// </summary>
        [PrimaryKey]
        public int PostId { get; set; }

        public int ThreadID { get; set; }

        public int UserId { get; set; }

        public int ParentID { get; set; }

        /// <summary>
        /// sequenceid is a string, so ORDER BY on it sorts as text; for example '10' comes before
        /// '9'.
        /// </summary>
        public string sequenceid { get; set; }

        public string Username { get; set; }

        public string PhoneNumber { get; set; }

        public string Masked { get; set; }

        public bool ForwardStatus { get; set; }

        public string RefreshDateTime { get; set; }

        public bool PostRestrict { get; set; }

        public bool ThreadRestrict { get; set; }

        public bool IsDeleted { get; set; }

        public int LastPostID { get; set; }

        public int CreatedBy { get; set; }

        public string CreatedDate { get; set; }

        public string UserImageFileName { get; set; }

        public string UserThumbnailBytes { get; set; }

        public string LocalFilePath { get; set; }

        public string LargeImageFilePath { get; set; }

        //local purpose


        public string Time { get; set; }

        public string Text { get; set; }

        /// <summary>
        /// Each attachment kind pairs an int count with a string count, such as PhotoCount and
        /// PhotoStringCount. Nothing here keeps the two in step, so code that changes one must set
        /// the other.
        /// </summary>
        public int PhotoCount { get; set; }

        public string PhotoStringCount { get; set; }

        public int PhotoPosition { get; set; }

        public string PhotoLocalFilePath { get; set; }

        public int PhotoPostId { get; set; }

        public bool PhotoVisible { get; set; }

        public bool PhotoCountVisible { get; set; }

        public int VideoCount { get; set; }

        public string VideoStringCount { get; set; }

        public int VideoPosition { get; set; }

        public string VideoLocalFilePath { get; set; }

        public int VideoPostId { get; set; }

        public bool VideoVisible { get; set; }

        public bool VideoCountVisible { get; set; }

        public bool VideoImageVisible { get; set; }

        public int AudioCount { get; set; }

        public string AudioStringCount { get; set; }

        public int AudioPosition { get; set; }

        public string AudioLocalFilePath { get; set; }

        public int AudioPostId { get; set; }

        public bool AudioVisible { get; set; }

        public bool PhotoAudioVideoVisible { get; set; }

        public bool AudioImageVisible { get; set; }

        public bool AudioCountVisible { get; set; }

        public int ReportsCount { get; set; }

        public string ReportsStringCount { get; set; }

        public string ReportsLocalFilePath { get; set; }

        public int TodayReportsID { get; set; }

        public bool ReportsVisible { get; set; }

        public bool ReportCountVisible { get; set; }

        public int PresciptionCount { get; set; }

        public string PrescriptionsStringCount { get; set; }

        public string PresciptionLocalFilePath { get; set; }

        public int TodayPrescriptionsID { get; set; }

        public bool PrescriptionsVisible { get; set; }

        public bool RepPresVisible { get; set; }

        public bool IsDoctorMsg { get; set; }

        public bool IsUserMsg { get; set; }

        /// <summary>
        /// IsDocWidthRequest and IsUserWidthRequest are ints, unlike the bool Is flags beside them.
        /// </summary>
        public int IsDocWidthRequest { get; set; }

        public int IsUserWidthRequest { get; set; }

        public bool SenderPost { get; set; }

        public bool ReceiverPost { get; set; }

        public bool PresCountVisible { get; set; }

    }
}
