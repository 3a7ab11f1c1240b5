/*
 * Defines the sqlite-net tables that cache a doctor's profile on the device: one main profile row,
 * plus separate tables for contacts, addresses, assistants, places of practice and their days,
 * hospitals, specializations, social links, experience and qualifications. sqlite-net names each
 * table after its class, so these lowercase class names are the table names. Each [PrimaryKey]
 * property is the row identity used by updates and replace-style inserts. Every child table except
 * the practice-days table holds a DoctorID or DoctorId value pointing back to
 * doctorprofiledetails.DoctorID. No foreign key is declared, so that link holds only as far as the
 * written values match.
 */
using System;
using SQLite;

namespace ZenbeNo.Services.DataBase.Tables
{
    /// <summary>
    /// One row per doctor. It also has an HsUserID column, the same name as the key of
    /// doctorlogindetails. Display text such as TitleName, GenderName, DoctorFullName and
    /// SpecilizationName sits next to the matching ids, and nothing in the schema keeps a name in
    /// step with its id.
    /// </summary>
    public class doctorprofiledetails
    {
        /// <summary>
        /// The attribute has no AutoIncrement, so the caller must supply DoctorID. A plain insert
        /// with an existing value fails, while a replace-style insert overwrites the old row.
        /// </summary>
        [PrimaryKey]
        public int DoctorID { get; set; }
        public int TitleID { get; set; }
        public int HsUserID { get; set; }
        public string DocFirstName { get; set; }
        public string DocMiddleName { get; set; }
        public string DocLastName { get; set; }
        public string PhotoPath { get; set; }
        public int GenderID { get; set; }
        public string EmailID { get; set; }
        public decimal ConsultancyFee { get; set; }
        public int createdBy { get; set; }
        public Boolean TypeOfImage { get; set; }
        public string Privacy { get; set; }
        public int UpdatedBy { get; set; }
        public int Age { get; set; }
        /// <summary>
        /// DateOfBirth and Age are independent columns; nothing here derives one from the other.
        /// </summary>
        public string DateOfBirth { get; set; }
        public string PostalCode { get; set; }
        public string Location { get; set; }
        /// <summary>
        /// Coordinates are stored as text, so any numeric use needs parsing by the reader.
        /// </summary>
        public string Lattitude { get; set; }
        public string Longitude { get; set; }
        public string Locality { get; set; }
        public string CommunicationTypeName { get; set; }
        public string CommunicationPattern { get; set; }
        public string Rating { get; set; }

        public string RefreshDateTime { get; set; }
        public string TitleName { get; set; }
        public string DoctorFullName { get; set; }
        public string GenderName { get; set; }
        /// <summary>
        /// This image data is a string column rather than a blob, so it must be held in text form.
        /// </summary>
        public string ThumbnailBytes { get; set; }
        public string GooglePlaceID { get; set; }
        public int SpecializationID { get; set; }
        public string SpecilizationName { get; set; }
        public string MobileNumber { get; set; }
        public int CommunicationAvailability { get; set; }
        public int CommunicationFee { get; set; }
        public int CommunicationSLAID { get; set; }
        public int CommunicationOfferingTypeID { get; set; }
        public int CommunicationTypeID { get; set; }
        public int CommunicationPatternID { get; set; }
        public string CommunicationSLAName { get; set; }
        public string LanguageType { get; set; }
        public string DoctorDescription { get; set; }
        /// <summary>
        /// The same three links also have columns in doctorsocialnetworks (FbUrl, TwitterUrl,
        /// LinkedinUrl), and nothing ties the two copies together.
        /// </summary>
        public string FacebookUrl { get; set; }
        public string LinkedinUrl { get; set; }
        public string TwitterUrl { get; set; }
        public int DoctorTotalExperience { get; set; }
        public int CountryID { get; set; }
        public string CountryCode { get; set; }
        public string LocalFilePath { get; set; }
        public string LargeImageFilePath { get; set; }
        public string CityTownVillage { get; set; }
        public string District { get; set; }
        public string State { get; set; }
        public string Mandal { get; set; }
        public string SourceImage { get; set; }
        public string GovtRegNo { get; set; }
        public int ProfileUpdate { get; set; }
        public string SpecializationText { get; set; }
        public string PrimarySpecialization { get; set; }
    }
    /// <summary>
    /// Holds many contact rows per doctor, each keyed by its own DoctorContactDetailsID. IsPrimary
    /// is a plain flag stored as an integer, so the schema does not stop two rows for one doctor
    /// from both being primary.
    /// </summary>
    public class doctorcontactdetails
    {
        [PrimaryKey]
        public int DoctorContactDetailsID { get; set; }
        public int DoctorID { get; set; }
        public int UserContactTypeID { get; set; }
        public int ContactType { get; set; }
        public string UserContactTypeName { get; set; }
        public string ContactNumber { get; set; }
        public string Privacy { get; set; }
        public string RefreshDateTime { get; set; }
        public int UpdatedBy { get; set; }
        public int CountryID { get; set; }
        public string CountryCode { get; set; }
        public string MobileNumber { get; set; }
        public Boolean IsPrimary { get; set; }
    }
    /// <summary>
    /// Holds many addresses per doctor. The key is DoctorAddressID even though it is declared after
    /// other columns, because column order has no effect on which property is the key.
    /// </summary>
    public class doctoraddressdetails
    {
        public int DoctorID { get; set; }
        public string DoctorsAddressDetails { get; set; }
        [PrimaryKey]
        public int DoctorAddressID { get; set; }
        public int AddressTypeID { get; set; }
        public string AddressTypeName { get; set; }
        public string Privacy { get; set; }
        public string NameOfPrivacy { get; set; }
        public string RefreshDateTime { get; set; }
        public string Doctor_Address { get; set; }
        public int CreatedBy { get; set; }
        public int UpdatedBy { get; set; }
    }
    /// <summary>
    /// Holds one row per assistant, keyed by AssistantID, with DoctorID linking the assistant to a
    /// doctor. The two Boolean columns are stored as 0 or 1 integers.
    /// </summary>
    public class doctorassitantdetails
    {
        [PrimaryKey]
        public int AssistantID { get; set; }
        public string AssistantName { get; set; }
        public int DoctorID { get; set; }
        public int UserID { get; set; }
        public int CountryID { get; set; }
        public string CountryCode { get; set; }

        public string PhoneNumber { get; set; }
        public int CreatedBy { get; set; }
        public int UpdatedBy { get; set; }
        public Boolean Flag { get; set; }
        public string ImageName { get; set; }
        public string ThumbnailBytes { get; set; }
        public string RefreshDateTime { get; set; }
        public string MobileNumber { get; set; }
        public string LocalFilePath { get; set; }
        public Boolean AssIsDeleted { get; set; }
    }
    /// <summary>
    /// Holds one row per practice location, keyed by DocplaceOfPracticeId. Its per-day timings live
    /// in doctorplaceofpracticedays rows that carry the same DocplaceOfPracticeId. This row also
    /// keeps its own Days, DaySymbol, Fromtime, Totime and Timings text.
    /// </summary>
    public class doctorplaceofpractice
    {
        [PrimaryKey]
        public int DocplaceOfPracticeId { get; set; }
        public int DoctorId { get; set; }
        public string State { get; set; }
        public string District { get; set; }
        public string Subdivision { get; set; }

        public string CityTownVillage { get; set; }

        public string Locality { get; set; }

        public string Location { get; set; }

        public string GooglePlaceId { get; set; }
        /// <summary>
        /// Times are strings, so sorting or comparing them in SQL is textual, not chronological.
        /// </summary>
        public string Fromtime { get; set; }

        public string Totime { get; set; }

        public string Latitude { get; set; }

        public string Longitude { get; set; }

        public int Createdby { get; set; }

        public int Updatedby { get; set; }
        public string LanguageType { get; set; }

        public string RefreshDateTime { get; set; }
        public string DaySymbol { get; set; }
        public string Days { get; set; }
        public string HospitalName { get; set; }
        public int HosptialID { get; set; }
        public int DocPracticeTypeId { get; set; }
        public string HospitalText { get; set; }
        public string DoctorHospitalName { get; set; }
        public string DocPracticeTypeName { get; set; }
        public string Timings { get; set; }
        public string MobileNumber { get; set; }
        public string CountryCode { get; set; }
        public int CountryID { get; set; }
        public string MobNumber { get; set; }
        public Boolean POPracticeIsDeleted { get; set; }
    }
    /// <summary>
    /// Holds one row per day for a practice location, linked by DocplaceOfPracticeId rather than by
    /// doctor. Finding a doctor's days therefore needs a join through doctorplaceofpractice.
    /// </summary>
    public class doctorplaceofpracticedays
    {
        [PrimaryKey]
        public int DocplaceOfPracticeDaysId { get; set; }
        public int DocplaceOfPracticeId { get; set; }
        public int DayId { get; set; }
        public int Createdby { get; set; }
        public int Updatedby { get; set; }
        public string DayNames { get; set; }
        public string DaySymbol { get; set; }
        public string Fromtime { get; set; }
        public string Totime { get; set; }

    }
    /// <summary>
    /// This table has two uniqueness rules, so an insert fails if either the DocplaceOfPracticeId
    /// or the DoctorDefinedHospital text is already present. For example, two practices naming the
    /// same hospital text cannot both be stored.
    /// </summary>
    public class doctorhospitallist
    {
        [PrimaryKey]
        public int DocplaceOfPracticeId { get; set; }
        /// <summary>
        /// The unique index applies to the whole column across all doctors. SQLite lets several
        /// rows hold NULL here, but an empty string counts as a real value.
        /// </summary>
        [Unique]
        public string DoctorDefinedHospital { get; set; }
        public int HospitalId { get; set; }
        public string HospitalName { get; set; }
        public string LanguageType { get; set; }
        public string HospitalText { get; set; }
        public int DoctorId { get; set; }
        public string RefreshDateTime { get; set; }
    }
    /// <summary>
    /// Each specialization row has its own Boolean PrimarySpecialization, while
    /// doctorprofiledetails holds PrimarySpecialization as a string.
    /// </summary>
    public class doctorspecializationdetails
    {
        [PrimaryKey]
        public int DoctorSpecializationID { get; set; }
        public int DoctorID { get; set; }
        public int SpecializationID { get; set; }
        public int CreatedBy { get; set; }
        public int UpdatedBy { get; set; }
        public string SpecilizationName { get; set; }
        public Boolean PrimarySpecialization { get; set; }
        public string RefreshDateTime { get; set; }
        public string LanguageType { get; set; }
        /// <summary>
        /// Unset years read back as 0, the int default, because these columns are not nullable.
        /// </summary>
        public int FromYear { get; set; }
        public int ToYear { get; set; }
        public string SpecilizationText { get; set; }
        public string DoctorSpeialization { get; set; }
        public string Experience { get; set; }
        public Boolean SpeclIsDeleted { get; set; }
    }
    /// <summary>
    /// SocialNetworkID is text here, unlike the integer ids in the other tables.
    /// </summary>
    public class doctorsocialnetworks
    {
        [PrimaryKey]
        public int DoctorSocialConnectsID { get; set; }
        public int DoctorID { get; set; }
        public string SocialNetworkID { get; set; }
        public string Url { get; set; }
        public string SocialNetworkName { get; set; }
        public string SocialNetworkPath { get; set; }
        public string RefreshDateTime { get; set; }
        public int UpdatedBy { get; set; }
        public string FbUrl { get; set; }
        public string TwitterUrl { get; set; }
        public string LinkedinUrl { get; set; }
        public int CreatedBy { get; set; }
    }
    /// <summary>
    /// Holds one row per work period at a hospital, with years as integers and Experience as
    /// separate text.
    /// </summary>
    public class doctorexperiencedetails
    {
        [PrimaryKey]
        public int DoctorExperienceID { get; set; }
        public int DoctorID { get; set; }
        public int HospitalID { get; set; }
        public int FromYear { get; set; }
        public int ToYear { get; set; }
        public string Experience { get; set; }
        public int Createdby { get; set; }
        public int UpdatedBy { get; set; }
        public string HospitalName { get; set; }
        public string RefreshDateTime { get; set; }
    }
    /// <summary>
    /// Holds one row per qualification, keyed by DoctorQualificationID, with an integer Year and a
    /// deletion flag stored as 0 or 1.
    /// </summary>
    public class doctorqualificationdetails
    {
        [PrimaryKey]
        public int DoctorQualificationID { get; set; }
        public int DoctorID { get; set; }
        public int QualificationID { get; set; }
        public string QualificationName { get; set; }
        public string College { get; set; }
        public int Year { get; set; }
        public string RefreshDateTime { get; set; }
        public int UpdatedBy { get; set; }
        public string QualificationText { get; set; }
        public string DoctorQualification { get; set; }
        public Boolean QualIsDeleted { get; set; }
    }
}
