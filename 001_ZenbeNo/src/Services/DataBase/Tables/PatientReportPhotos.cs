/*
 * Maps one report photo to the sqlite-net table patientreportphotos, keyed by ReportPhotoId and
 * linked by ReportId, with caption, file paths, position and a deleted flag.
 */
using SQLite;

namespace ZenbeNo.Services.DataBase.Tables
{
    public class patientreportphotos
    {
        #region Report Photos
        [PrimaryKey]
        public int ReportPhotoId { get; set; }
        public int ReportId { get; set; }
        /// <summary>
        /// UserId is a text column here, so queries must pass a string and compare it by
        /// characters.
        /// </summary>
        public string UserId { get; set; }
        public string Reportimagename { get; set; }
        public string ReportImagethumbnail { get; set; }
        public string LanguageType { get; set; }
        public string RefreshDateTime { get; set; }
        public int CreatedBy { get; set; }
        public int UpdatedBy { get; set; }
        public int ContentLength { get; set; }
        public bool TypeOfImage { get; set; }
        #endregion
        public string Caption { get; set; }
        public string LocalFilePath { get; set; }
        public string LargeImageFilePath { get; set; }
        public int ImagePosition { get; set; }
        public bool IsDeleted { get; set; }
    }
}
