/*
 * sqlite-net row class whose table name comes from the class name patientslist, not from the file
 * name. Rows are keyed by MyDoctorsID rather than by UserID or DoctorID. Besides contact, gender
 * and photo fields, it stores display fields such as button, archive and status texts, images and
 * visibility flags. None is marked [Ignore], so all of them are written to the database.
 */
using SQLite;

namespace ZenbeNo.Services.DataBase.Tables
{
    public class patientslist
    {
        /// <summary>
        /// Because MyDoctorsID is the key, several rows can share the same UserID or DoctorID.
        /// </summary>
        [PrimaryKey]
        public int MyDoctorsID { get; set; }

        public int UserID { get; set; }

        public int DoctorID { get; set; }

        public bool IsHS { get; set; }

        public int ConnectionStatusID { get; set; }

        public int CommunicationOfferingTypeID { get; set; }

        public int CommunicationTypeID { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public int GenderID { get; set; }

        public string Locality { get; set; }

        public string PhotoPath { get; set; }

        public int CountryId { get; set; }

        public string CountryCode { get; set; }

        public string ContactNumber { get; set; }

        public string RefreshDateTime { get; set; }

        public string LanguageType { get; set; }

        public string UserName { get; set; }

        /// <summary>
        /// ThumbnailBytes is a string here, so it is stored as text, unlike the byte-array
        /// thumbnail in pafaimedicinedetails, which is stored as a blob.
        /// </summary>
        public string ThumbnailBytes { get; set; }

        public string GenderName { get; set; }

        public bool TypeOfImage { get; set; }

        public string LocalFilePath { get; set; }

        public string LargeImageFilePath { get; set; }

        public string MobileNumber { get; set; }

        /// <summary>
        /// Button, status and archive fields from here down are persisted like data, so a value
        /// changed for display is written to the database on the next update.
        /// </summary>
        public string ButtonName { get; set; }

        public bool Buttonvisible { get; set; }

        public int OTP { get; set; }

        public string SourceImage { get; set; }

        public bool PatientStatus { get; set; }

        public string PatientStatusName { get; set; }

        public bool PatientStatusvisible { get; set; }

        public string StatusName { get; set; }

        public bool StatusVisible { get; set; }

        public int ProfileStatus { get; set; }

        public string ButtonImage { get; set; }

        public string ArchiveImage { get; set; }

        public string ArchivedImage { get; set; }

        public string ArchiveText { get; set; }

        public string ArchivedText { get; set; }

        public string ButtonText { get; set; }
    }
}
