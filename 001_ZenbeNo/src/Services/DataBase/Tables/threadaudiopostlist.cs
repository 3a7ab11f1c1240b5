/*
 * Stores audio attachments of thread posts in a sqlite-net table keyed by AudioPostID. ThreadID
 * and PostID allow matching, alongside URLs, file metadata and Base64 and ByteStream text. It has
 * the same columns as patientthreadaudiopostlist, so rows copy property by property between the
 * two.
 */
namespace ZenbeNo.Services.DataBase.Tables
{
    using SQLite;

    public class threadaudiopostlist
    {
        [PrimaryKey]
        public int AudioPostID { get; set; }

        public int ThreadID { get; set; }

        public int PostID { get; set; }

        public string AudioURL { get; set; }

        public string AudioThumbnailURL { get; set; }

        public string AudioFileName { get; set; }

        public string CreatedDate { get; set; }

        public int ContentLength { get; set; }

        public string FileName { get; set; }

        public string ContentType { get; set; }

        public string Base64 { get; set; }

        public string ByteStream { get; set; }

        public int CreatedBy { get; set; }

        public string RefreshDateTime { get; set; }

        public string LocalFilePath { get; set; }

        public string LargeImageFilePath { get; set; }

    }
}
