/*
 * Stores video attachments of thread posts in a sqlite-net table keyed by VideoPostID. PostID and
 * ThreadID allow matching, alongside URLs, thumbnail text, local paths and a VideoPosition. Its
 * columns match patientthreadvideopostlist's counterpart, threadvideopostlist.
 */
namespace ZenbeNo.Services.DataBase.Tables
{
    using SQLite;

    public class patientthreadvideopostlist
    {
        [PrimaryKey]
        public int VideoPostID { get; set; }

        public int PostID { get; set; }

        public int ThreadID { get; set; }

        public string VideoURL { get; set; }

        public string VideoThumbnailURL { get; set; }

        public string VideoThumbnailBytes { get; set; }

        public string CreatedDate { get; set; }

        public int ContentLength { get; set; }

        public int CreatedBy { get; set; }

        public string RefreshDateTime { get; set; }

        public string LocalFilePath { get; set; }

        public string LargeImageFilePath { get; set; }

        public int VideoPosition { get; set; }
    }
}
