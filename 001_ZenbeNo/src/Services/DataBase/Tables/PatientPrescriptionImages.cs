/*
 * Maps one prescription image to the sqlite-net table patientprescriptionimages, keyed by
 * PrescriptionAttachmentID and carrying MyMedicineID, the key name of patientprescriptionlist,
 * with no foreign key declared between them.
 */
using SQLite;

namespace ZenbeNo.Services.DataBase.Tables
{
    public class patientprescriptionimages
    {
        [PrimaryKey]
        public int PrescriptionAttachmentID { get; set; }

        public int MyMedicineID { get; set; }

        public int UserId { get; set; }

        public string Caption { get; set; }

        public string PrescriptionImagename { get; set; }

        public int CreatedBy { get; set; }

        public int UpdatedBy { get; set; }

        public string LanguageType { get; set; }

        public string RefreshDateTime { get; set; }

        public bool Flag { get; set; }

        /// <summary>
        /// The thumbnail is held as a string column, while LocalFilePath and LargeImageFilePath
        /// hold only path strings.
        /// </summary>
        public string PrescriptionThumbNailBytes { get; set; }

        public string LocalFilePath { get; set; }

        public string LargeImageFilePath { get; set; }

        public int ImagePosition { get; set; }

        public string SourceImage { get; set; }

        public bool PreIsDeleted { get; set; }
    }
}
