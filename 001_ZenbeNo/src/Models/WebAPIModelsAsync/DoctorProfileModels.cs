/*
 * Plain data shapes for a doctor's profile and its related records, gathered under
 * DoctorDetailsModel, which pairs a success flag and two message fields with one list per record
 * type. No class has behaviour: values are only stored and read, so every rule about them (ranges,
 * uniqueness, which row is primary) lives in the code that fills them. Read with Json.NET
 * defaults, each public property binds to the JSON key of the same name, matched without regard to
 * case. Keys like DoctorId and DoctorID therefore land in the same place, and a property renamed
 * to a new spelling stops receiving its value.
 */
using Newtonsoft.Json;

namespace ZenbeNo.Models.WebAPIModelsAsync
{
    /// <summary>
    /// One flat record mixing identity, contact, address, image and communication fields. Ints,
    /// bools and the decimal default to 0, false and 0m when a key is absent, so 0 cannot be told
    /// apart from a value that was never sent; strings and object fields default to null.
    /// </summary>
    public class ObjDoctorProfileList
    {
        public int DoctorID { get; set; }
        public int TitleID { get; set; }
        public int HsUserID { get; set; }
        /// <summary>
        /// Fields typed object accept whatever the source supplies. With Json.NET, a JSON string,
        /// number or bool arrives as the matching CLR value (a whole number as long, not int), and
        /// an object or array arrives as a JObject or JArray, so readers must check the runtime
        /// type before casting.
        /// </summary>
        public object Password { get; set; }
        public string DocFirstName { get; set; }
        public string DocUserName { get; set; }
        public string DocMiddleName { get; set; }
        public string DocLastName { get; set; }
        public string PhotoPath { get; set; }
        public int GenderID { get; set; }
        public string EmailID { get; set; }
        /// <summary>
        /// Decimal keeps a fee such as 250.50 exact, unlike the int CommunicationFee further down,
        /// which cannot hold a fraction.
        /// </summary>
        public decimal ConsultancyFee { get; set; }
        public int createdBy { get; set; }
        public object ImageURL_Bytes { get; set; }
        public bool TypeOfImage { get; set; }
        public object LetterName { get; set; }
        public string Privacy { get; set; }
        public int UpdatedBy { get; set; }
        public object ContactNumber { get; set; }
        public string State { get; set; }
        public string District { get; set; }
        public string Mandal { get; set; }
        public string CityTownVillage { get; set; }
        /// <summary>
        /// Age and DateOfBirth are independent fields, and nothing here derives one from the other,
        /// so they can disagree unless the filler keeps them in step.
        /// </summary>
        public int Age { get; set; }
        public string DateOfBirth { get; set; }
        public string PostalCode { get; set; }
        public string Location { get; set; }
        /// <summary>
        /// Coordinates are text, so no numeric range check happens here, and parsing them back to
        /// numbers depends on the text's format, e.g. 17.38 versus 17,38 under different cultures.
        /// </summary>
        public string Lattitude { get; set; }
        public string Longitude { get; set; }
        public string Locality { get; set; }
        public string CommunicationTypeName { get; set; }
        public string CommunicationPattern { get; set; }
        /// <summary>
        /// With Json.NET a byte array travels as a base64 string. ContentLength is a separate long
        /// and is not computed from ByteStream.Length, so the two can differ.
        /// </summary>
        public byte[] ByteStream { get; set; }
        public long ContentLength { get; set; }
        public object fileName { get; set; }
        public object ContentType { get; set; }
        public object ReturnURL { get; set; }
        public object LargeImgBlobURL { get; set; }
        public object LargeImgBlobFileName { get; set; }
        public object ThumbnailImgBlobURL { get; set; }
        public object ThumbnailImgBlobFileName { get; set; }
        public object base64 { get; set; }
        public object DoctorDetails { get; set; }
        public string Rating { get; set; }
        /// <summary>
        /// GooglePlacID and GooglePlaceID are two separate properties with different types; a key
        /// fills only the one whose spelling it matches.
        /// </summary>
        public object GooglePlacID { get; set; }
        /// <summary>
        /// Timestamps throughout these classes are held as strings, so they pass through without
        /// date parsing and must be parsed explicitly before any comparison. String order matches
        /// time order only for fixed-width formats such as ISO 8601.
        /// </summary>
        public string RefreshDateTime { get; set; }
        public string TitleName { get; set; }
        public string DoctorFullName { get; set; }
        public string GenderName { get; set; }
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
        public string FacebookUrl { get; set; }
        public string LinkedinUrl { get; set; }
        public string TwitterUrl { get; set; }
        public int DoctorTotalExperience { get; set; }
        public object selectivetype { get; set; }
        public int CountryID { get; set; }
        public string CountryCode { get; set; }
        /// <summary>
        /// These three are untyped here, while DoctorDetailsModel below carries typed lists for
        /// specializations and qualifications; values placed here are not linked to those lists.
        /// </summary>
        public object objDoctorSpecializationList { get; set; }
        public object objDoctorQualificationList { get; set; }
        public object objDoctorSocialNetworkConnectList { get; set; }
        public string GovtRegNo { get; set; }
        public string SpecializationText { get; set; }
    }
    /// <summary>
    /// One specialization row per doctor. PrimarySpecialization is a per-row flag, and nothing here
    /// limits a doctor to one primary. FromYear, ToYear and Experience are stored separately, so a
    /// row spanning 2010 to 2020 does not by itself set Experience to 10.
    /// </summary>
    public class ObjDoctorSpecializationList
    {
        public int DoctorSpecializationID { get; set; }
        public int DoctorID { get; set; }
        public int SpecializationID { get; set; }
        public int CreatedBy { get; set; }
        public int UpdatedBy { get; set; }
        public int FromYear { get; set; }
        public int ToYear { get; set; }
        public string SpecilizationName { get; set; }
        public bool PrimarySpecialization { get; set; }
        public string RefreshDateTime { get; set; }
        public string LanguageType { get; set; }
        public string SpecializationText { get; set; }
        public int Experience { get; set; }
        public bool SpeclIsDeleted { get; set; }
    }
    /// <summary>
    /// Carries only the key, doctor and deleted-flag fields of ObjDoctorSpecializationList, with
    /// the same names and types, so those values copy across one to one.
    /// </summary>
    public class ObjDocSpecializationDeleteList
    {
        public int DoctorSpecializationID { get; set; }
        public int DoctorID { get; set; }
        public bool SpeclIsDeleted { get; set; }
    }
    /// <summary>
    /// As with specializations, Experience is a stored value, not derived from FromYear and ToYear.
    /// </summary>
    public class ObjDoctorExperienceList 
    { 
        public int DoctorExperienceID { get; set; }
        public int DoctorID { get; set; }
        public int HospitalID { get; set; }
        public int FromYear { get; set; }
        public int ToYear { get; set; }
        public int Experience { get; set; }
        public int Createdby { get; set; }
        public int UpdatedBy { get; set; }
        public string HospitalName { get; set; }
        public string RefreshDateTime { get; set; }
    }
    public class ObjDoctorHospitalAssociationList
    {
        public int DoctorHospitalAssociationID { get; set; }
        public int HospitalAssociationID { get; set; }
        public int DoctorID { get; set; }
        public int HospitalID { get; set; }
        public string HospitalName { get; set; }
        public bool SelfClinic { get; set; }
        public int CreatedBy { get; set; }
        public int UpdatedBy { get; set; }
        public string RefreshDateTime { get; set; }
        public string HospitalText { get; set; }
    }
    /// <summary>
    /// Year is a bare int: a missing key and an explicit 0 both leave it at 0.
    /// </summary>
    public class ObjDoctorQualificationList
    {
        public int DoctorQualificationID { get; set; }
        public int DoctorID { get; set; }
        public int QualificationID { get; set; }
        public string QualificationName { get; set; }
        public string QualificationText { get; set; }
        public string College { get; set; }
        public int Year { get; set; }
        public string RefreshDateTime { get; set; }
        public int UpdatedBy { get; set; }
        public bool QualIsDeleted { get; set; }
    }
    /// <summary>
    /// Same pattern as ObjDocSpecializationDeleteList, mirroring the key, doctor and flag fields of
    /// ObjDoctorQualificationList.
    /// </summary>
    public class ObjDocQualificationDeleteList
    {
        public int DoctorQualificationID { get; set; }
        public int DoctorID { get; set; }
        public bool QualIsDeleted { get; set; }
    }
    public class ObjDoctorAddressList
    {
        public int DoctorID { get; set; }
        public string DoctorsAddressDetails { get; set; }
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
    public class ObjDoctorSocialConnectsList
    {
        public int DoctorSocialConnectsID { get; set; }
        public int DoctorID { get; set; }
        /// <summary>
        /// SocialNetworkID is a string, while the other IDs in these classes are ints, so it
        /// compares as text: 07 and 7 are different values.
        /// </summary>
        public string SocialNetworkID { get; set; }
        public string Url { get; set; }
        public string SocialNetworkName { get; set; }
        public string SocialNetworkPath { get; set; }
        public string RefreshDateTime { get; set; }
        public int UpdatedBy { get; set; }
        public int CreatedBy { get; set; }
    }
    /// <summary>
    /// ContactNumber is a string here but object in ObjDoctorProfileList. IsPrimary is a per-row
    /// flag, and nothing here stops several numbers for one doctor from all being marked primary.
    /// </summary>
    public class ObjDoctorContactDetialsList
    {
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
        public bool IsPrimary { get; set; }
    }

    /// <summary>
    /// SlotTimings and SlotDescription are free text; slot times are not parsed or checked here.
    /// </summary>
    public class ObjDoctorAppointmentSlotList
    {
         public int DoctorAppointmentSlotID { get; set; }
         public int HospitalID { get; set; }
         public string HospitalName { get; set; }
         public int DoctorID { get; set; }
         public string SlotDescription { get; set; }
         public string SlotTimings { get; set; }
         public int AppointmentSlotID { get; set; }
         public int CreatedBy { get; set; }
         public int UpdatedBy { get; set; }
         public string RefreshDateTime { get; set; }
    }

    public class ObjDoctorRegistrationList
    {
        public int DoctorRegistrationID { get; set; }
        public int DoctorID { get; set; }
        public int CouncilID { get; set; }
        /// <summary>
        /// RegistrationNumber is an int, so a number written as 0123 is stored as 123, letters
        /// cannot be held, and values above 2,147,483,647 do not fit.
        /// </summary>
        public int RegistrationNumber { get; set; }
        public string Councilname { get; set; }
        public string RefreshDateTime { get; set; }
        public int UpdatedBy { get; set; }
    }
    public class ObjDoctorsAssistantList
    {
        public int AssistantID { get; set; }
        public string AssistantName { get; set; }
        public int DoctorID { get; set; }
        public int UserID { get; set; }
        public int CountryID { get; set; }
        public string CountryCode { get; set; }
        public string PhoneNumber { get; set; }
        public int CreatedBy { get; set; }
        public int UpdatedBy { get; set; }
        public bool Flag { get; set; }
        public string ImageName { get; set; }
        public string ThumbnailBytes { get; set; }
        public string RefreshDateTime { get; set; }
        public bool AssIsDeleted { get; set; }
    }


    /// <summary>
    /// Fromtime and Totime are text, so nothing here checks that Fromtime comes before Totime.
    /// </summary>
    public class ObjDoctorPlaceOfPracticeList
    {
        public int DocplaceOfPracticeId { get; set; }
        public int DoctorId { get; set; }
        public string State { get; set; }
        public string District { get; set; }
        public string Subdivision { get; set; }
        public string CityTownVillage { get; set; }
        public string Locality { get; set; }
        public string Location { get; set; }
        public string GooglePlaceId { get; set; }
        public string Fromtime { get; set; }
        public string Totime { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public int Createdby { get; set; }
        public int Updatedby { get; set; }
        public string LanguageType { get; set; }
        public string RefreshDateTime { get; set; }
        public string HospitalName { get; set; }
        public int HosptialID { get; set; }
        public string HospitalText { get; set; }
        public string DocPracticeTypeName { get; set; }
        public int DocPracticeTypeId { get; set; }
        public string MobileNumber { get; set; }
        public string CountryCode { get; set; }
        public int CountryID { get; set; }
        public bool POPracticeIsDeleted { get; set; }

    }
    /// <summary>
    /// Per-day rows with their own Fromtime and Totime. They share the DocplaceOfPracticeId field
    /// with ObjDoctorPlaceOfPracticeList, and a day's times are stored independently of the times
    /// on that record.
    /// </summary>
    public class ObjDoctorPlaceOfPracticeDaysList
    {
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
    /// Same pattern as the other delete lists, mirroring the key, doctor and flag fields of
    /// ObjDoctorPlaceOfPracticeList.
    /// </summary>
    public class ObjPlaceofPracticeDeleteList
    {
        public int DocplaceOfPracticeId { get; set; }
        public int DoctorId { get; set; }
        public bool POPracticeIsDeleted { get; set; }
    }
    public class ObjDoctorHospitalList
    {
        public int DocplaceOfPracticeId { get; set; }
        public int HospitalId { get; set; }
        public string HospitalName { get; set; }
        public string LanguageType { get; set; }
        public string HospitalText { get; set; }
        public int DoctorId { get; set; }
        public string RefreshDateTime { get; set; }
    }
    /// <summary>
    /// Mirrors the key, doctor and AssIsDeleted fields of ObjDoctorsAssistantList with the same
    /// names and types.
    /// </summary>
    public class ObjDocAssistantDeleteList
    {
        public int AssistantID { get; set; }
        public int DoctorID { get; set; }
        public bool AssIsDeleted { get; set; }
    }

    /// <summary>
    /// Envelope returned for doctor detail data. Each list stays null unless assigned. With
    /// Json.NET, a key sent as [] gives an empty list while a missing key leaves null, so check for
    /// null before counting or iterating.
    /// </summary>
    public class DoctorDetailsModel
    {
        public bool IsSuccessful { get; set; }
        public object SuccessMessage { get; set; }
        public object ErrorMessage { get; set; }

        public System.Collections.Generic.IList<ObjDoctorProfileList> objDoctorProfileList { get; set; }
        public System.Collections.Generic.IList<ObjDoctorAddressList> objDoctorAddressList { get; set; }
        public System.Collections.Generic.IList<ObjDoctorAppointmentSlotList> objDoctorAppointmentSlotList { get; set; }
        public System.Collections.Generic.IList<ObjDoctorSpecializationList> objDoctorSpecializationList { get; set; }
        public System.Collections.Generic.IList<ObjDoctorExperienceList> objDoctorExperienceList { get; set; }
        public System.Collections.Generic.IList<ObjDoctorHospitalAssociationList> objDoctorHospitalAssociationList { get; set; }
        public System.Collections.Generic.IList<ObjDoctorQualificationList> objDoctorQualificationList { get; set; }
        public System.Collections.Generic.IList<ObjDoctorRegistrationList> objDoctorRegistrationList { get; set; }
        public System.Collections.Generic.IList<ObjDoctorSocialConnectsList> objDoctorSocialConnectsList { get; set; }
        public System.Collections.Generic.IList<ObjDoctorContactDetialsList> objDoctorContactDetialsList { get; set; }
        /// <summary>
        /// ObjDoctorsAssistantList starts with a capital O, unlike its neighbours. Json.NET's
        /// case-insensitive matching still binds a key spelled objDoctorsAssistantList to it, but
        /// C# code must use this exact name.
        /// </summary>
        public System.Collections.Generic.IList<ObjDoctorsAssistantList> ObjDoctorsAssistantList { get; set; }
        /// <summary>
        /// These two lists hold untyped items; with Json.NET each element arrives as a JObject or
        /// primitive, not as one of the model classes above.
        /// </summary>
        public System.Collections.Generic.IList<object> objDoctorPraticeAndTimingsList { get; set; }
        public System.Collections.Generic.IList<object> lstDoctorContactDetails { get; set; }
        public System.Collections.Generic.IList<ObjDoctorPlaceOfPracticeList> objDoctorPlaceOfPracticeList { get; set; }
        public System.Collections.Generic.IList<ObjDoctorPlaceOfPracticeDaysList> objDoctorPlaceOfPracticeDaysList { get; set; }
        public System.Collections.Generic.IList<ObjDoctorHospitalList> objDoctorHospitalList { get; set; }
        public System.Collections.Generic.IList<ObjDocAssistantDeleteList> objDocAssistantDeleteList { get; set; }
        public System.Collections.Generic.IList<ObjDocQualificationDeleteList> objDocQualificationDeleteList { get; set; }
        public System.Collections.Generic.IList<ObjDocSpecializationDeleteList> objDocSpecializationDeleteList { get; set; }
        public System.Collections.Generic.IList<ObjPlaceofPracticeDeleteList> objPlaceofPracticeDeleteList { get; set; }
    }
}
