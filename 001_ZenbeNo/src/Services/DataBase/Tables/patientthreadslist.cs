/*
 * Flat sqlite-net row that caches one patient thread together with its post, author, attached
 * content, country, status and assigned doctor fields. Every date and time is kept as a string, so
 * ordering or comparing them depends on the text format the caller writes.
 */
namespace ZenbeNo.Services.DataBase.Tables
{
    public class patientthreadslist
    {
        /// <summary>
        /// ThreadID is the primary key, so the table holds at most one row per thread.
        /// </summary>
        [SQLite.PrimaryKey]
        public int ThreadID { get; set; }
        public int UserId { get; set; }
        public string Title{ get; set; }
        public int RoleID { get; set; }
        public string Masked { get; set; }
        public string RefershDateTime { get; set; }
        public string Username { get; set; }
        public string FirstName { get; set; }
        public string CreatedDate { get; set; }
        public string LastUpdated { get; set; }
        public string ContentType { get; set; }
        public int LastThreadId { get; set; }
        public string TextMessage { get; set; }
        public string PostTimeStamp { get; set; }
        public int Linkid { get; set; }
        public string Owner { get; set; }
        public int LinkPostId { get; set; }
        public bool ForwardStatus { get; set; }
        public int CreatedBy { get; set; }
        public int ThreadPostId { get; set; }
        public int ParentID { get; set; }
        public bool PostRestrict { get; set; }
        public bool ThreadRestrict { get; set; }
        public int PostId { get; set; }
        public int PostLinkId { get; set; }
        public bool IsDeleted { get; set; }
        public string PostStatusType { get; set; }
        public string ForwardStatusType { get; set; }
        public string PhotoPath { get; set; }
        public string ImageFileName { get; set; }
        /// <summary>
        /// ThumbnailBytes and ContentImageBytes hold image data as strings, since the column type
        /// is text rather than a blob.
        /// </summary>
        public string ThumbnailBytes { get; set; }
        public int ContentTypeId { get; set; }
        public string ContentTypeName { get; set; }
        public string ContentImageBytes { get; set; }
        public int CountryID { get; set; }
        public string CountryCode { get; set; }
        public int ActiveStatus { get; set; }
        public string ActiveStatusName { get; set; }
        public int AssignToDoctor { get; set; }
        public string DoctorName { get; set; }
        /// <summary>
        /// The four path columns point at files on the device; the row stores only the path, not
        /// the file.
        /// </summary>
        public string LocalFilePath { get; set; }
        public string LargeImageFilePath { get; set; }
        public string ContentLocalFilePath { get; set; }
        public string ContentLargeImageFilePath { get; set; }
        public string LastUpdateDateTime { get; set; }
        public string Time { get; set; }
        public string ContentTypeTitleName { get; set; }
        public string TitleName { get; set; }
        /// <summary>
        /// sqlite-net maps these bool columns to integers holding 0 or 1.
        /// </summary>
        public bool IsVisibleContentType { get; set; }
        /// <summary>
        /// Readstatus is an int, not a bool, so nothing here limits it to 0 or 1.
        /// </summary>
        public int Readstatus { get; set; }
        public bool NewButtonVisible { get; set; }
        public bool ThreadIsUpdated { get; set; }
        public bool IsCloseVisible { get; set; }
    }
}
