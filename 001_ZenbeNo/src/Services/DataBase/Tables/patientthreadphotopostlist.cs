/*
 * Stores photo attachments of thread posts in a sqlite-net table keyed by PhotoPostID. PostID and
 * ThreadID allow matching to posts, alongside thumbnail text, local paths and an ImagePosition.
 * Its columns match threadphotopostlist.
 */
namespace ZenbeNo.Services.DataBase.Tables
{
    using SQLite;

    public class patientthreadphotopostlist
    {
        [PrimaryKey]
        public int PhotoPostID { get; set; }

        public int PostID { get; set; }

        public int ThreadID { get; set; }

        public string CreatedDate { get; set; }

        public int ContentLength { get; set; }

        public int CreatedBy { get; set; }

        public string RefreshDateTime { get; set; }

        public string PhotoFileName { get; set; }

        public string PhotoThumbnailBytes { get; set; }

        public string LocalFilePath { get; set; }

        public string LargeImageFilePath { get; set; }

        public int ImagePosition { get; set; }
    }
}
