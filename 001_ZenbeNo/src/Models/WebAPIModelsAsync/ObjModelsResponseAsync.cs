/*
 * Plain data classes with public auto-properties and no behaviour, so there is no shared state and
 * no required call order. Each property holds its type's default (0, false, 0m or null) until
 * something assigns it. PatientHealthDetailModel is the one aggregate: it pairs a success flag and
 * two messages with many lists of the other record types. Most other classes are flat records tied
 * to each other only by matching id properties, such as FAIID, MyMedicineId and ReportId. The
 * usings supply the Int32/String/Object aliases, IList and the ImageSource type.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ZenbeNo.Models.WebAPIModelsAsync
{
    /// <summary>
    /// One record per instance despite the List suffix, holding ids, name, contact, photo and
    /// connection fields. Int32 and int are the same type, so MyDoctorsID and CommunicationTypeID
    /// behave identically whichever spelling is used.
    /// </summary>
    public class ObjUsersProfileList
    {
        public Int32 MyDoctorsID { get; set; }
        public Int32 UserID { get; set; }
        public Int32 DoctorID { get; set; }
        public bool IsHS { get; set; }
        public Int32 ConnectionStatusID { get; set; }
        public int CommunicationOfferingTypeID { get; set; }
        public int CommunicationTypeID { get; set; }
        public String FirstName { get; set; }
        public String LastName { get; set; }
        public int GenderID { get; set; }
        public String Locality { get; set; }
        public String PhotoPath { get; set; }
        public int CountryId { get; set; }
        public String CountryCode { get; set; }
        public String ContactNumber { get; set; }
        /// <summary>
        /// Held as text, so no date format or range is enforced here; any comparison or ordering on
        /// it is a string comparison unless parsed first.
        /// </summary>
        public string RefreshDateTime { get; set; }
        public string LanguageType { get; set; }
        public String UserName { get; set; }
        /// <summary>
        /// A string, not a byte array, unlike MedicineImageBytes further down; code filling or
        /// reading it must use text and not raw bytes.
        /// </summary>
        public string ThumbnailBytes { get; set; }
        public string GenderName { get; set; }
        public bool TypeOfImage { get; set; }
        /// <summary>
        /// Stored as a number, so a leading zero is not kept: a code entered as 0427 is held as
        /// 427, and turning it back into text gives "427".
        /// </summary>
        public Int32 OTP { get; set; }
        public bool PatientStatus { get; set; }
    }

    /// <summary>
    /// Patient profile record. Height and weight are bare decimals whose meaning depends on the
    /// matching UomId, UomName and UomSymbol properties; nothing here ties a value to its unit, so
    /// changing one without the other leaves them inconsistent.
    /// </summary>
    public class ObjPatientProfieList
    {
        public int UserId { get; set; }
        public string RefreshDateTime { get; set; }
        public string LanguageType { get; set; }
        public string PatientName { get; set; }
        /// <summary>
        /// Age and DOB are both independent strings, so nothing keeps them in agreement when either
        /// is updated.
        /// </summary>
        public string Age { get; set; }
        public decimal Height { get; set; }
        /// <summary>
        /// C# names are case-sensitive, so this must be written as weight, lower case, even though
        /// Height beside it is capitalised.
        /// </summary>
        public decimal weight { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string DOB { get; set; }
        public string BpInfo { get; set; }
        public string DiabetiesInfo { get; set; }
        public string CholestrolInfo { get; set; }
        public int HeightUomId { get; set; }
        public int WeightUomId { get; set; }
        public string HeightUomName { get; set; }
        public string WeightUomName { get; set; }
        public string HeightUomSymbol { get; set; }
        public string WeightUomSymbol { get; set; }
        public int GenderID { get; set; }
        public string GenderName { get; set; }
    }

    /// <summary>
    /// Search-result record that mixes profile data with display state such as button names, images
    /// and visibility flags. Because the display values sit on the same object, replacing an
    /// instance also replaces whatever button or reject state it carried.
    /// </summary>
    public class ObjSearchPatientsList
    {
        public Int32 UserID { get; set; }
        public String FirstName { get; set; }
        public String LastName { get; set; }
        public String Locality { get; set; }
        public String PhotoPath { get; set; }
        public int CountryId { get; set; }
        public String CountryCode { get; set; }
        public String ContactNumber { get; set; }
        public string RefreshDateTime { get; set; }
        public string LanguageType { get; set; }
        public String UserName { get; set; }
        public string ThumbnailBytes { get; set; }
        public bool TypeOfImage { get; set; }
        public int MyDoctorsID { get; set; }
        public Int32 DoctorID { get; set; }
        public bool IsHS { get; set; }
        public Int32 ConnectionStatusID { get; set; }
        public int CommunicationOfferingTypeID { get; set; }
        public int CommunicationTypeID { get; set; }
        public String LocalFilePath { get; set; }
        public String MobileNumber { get; set; }
        public string ButtonName { get; set; }
        /// <summary>
        /// Default false, like Rejectvisible, until assigned.
        /// </summary>
        public bool Buttonvisible { get; set; }
        public Int32 OTP { get; set; }
        /// <summary>
        /// The only property here that uses a Xamarin.Forms type, which is why the file imports
        /// that namespace. It sits beside PhotoPath, LocalFilePath and ThumbnailBytes, and nothing
        /// in this class keeps these image sources consistent with one another.
        /// </summary>
        public ImageSource SourceImage { get; set; }
        public Int32 CreatedBy { get; set; }
        public string ButtonImage { get; set; }
        public string RejectImage { get; set; }
        public string RejectName { get; set; }
        public bool Rejectvisible { get; set; }
        public string RejectText { get; set; }
        public string ButtonText { get; set; }
        public bool PatientStatus { get; set; }
        public bool IsDeleted { get; set; }
    }

    /// <summary>
    /// Small record carrying a connection's id, its deleted flag and its status id and name; the
    /// name keeps the spelling ConnectionStausName.
    /// </summary>
    public class ObjDeleteDoctorList
    {
        public Int32 MyDoctorsID { get; set; }
        public bool IsDeleted { get; set; }
        public Int32 ConnectionStatusID { get; set; }
        public String ConnectionStausName { get; set; }
    }

    /// <summary>
    /// Aggregate that holds a success flag, two messages and many typed lists at once. Every IList
    /// starts as null rather than empty, so a consumer must check for null before using Count or
    /// foreach. A list that is null and a list with zero items are distinct states. Property names
    /// vary between the obj and Obj prefixes and must be matched exactly.
    /// </summary>
    public class PatientHealthDetailModel
    {
        /// <summary>
        /// Defaults to false, so a freshly created instance reads as unsuccessful until the flag is
        /// set.
        /// </summary>
        public bool IsSuccessful { get; set; }
        /// <summary>
        /// Typed Object, as is ErrorMessage, so any value can be stored; reading it as text needs a
        /// cast or ToString, and calling ToString on a null value throws NullReferenceException.
        /// </summary>
        public Object SuccessMessage { get; set; }
        public Object ErrorMessage { get; set; }
        public IList<ObjBMIINfoList> objBMIINfoList { get; set; }
        public IList<ObjAllergiesInfoList> objAllergiesInfoList { get; set; }
        public IList<ObjBPinfoList> objBPinfoList { get; set; }
        public IList<ObjDiabeticInfoList> objDiabeticInfoList { get; set; }
        public IList<ObjCholesterolInfoList> objCholesterolInfoList { get; set; }
        public IList<ObjUserHabitsList> objUserHabitsList { get; set; }
        /// <summary>
        /// The property has the same name as its element type, which C# allows; within this class
        /// the compiler decides from context whether the name means the property or the type.
        /// </summary>
        public IList<ObjPatientsRxRegularRxSosList> ObjPatientsRxRegularRxSosList { get; set; }
        public IList<ObjPatientsRxTimingsList> objPatientsRxTimingsList { get; set; }
        public IList<ObjDoctorPatientPrescriptionList> ObjDoctorPatientPrescriptionList { get; set; }
        public IList<ObjPatientPrescriptionAttachmentsList> ObjPatientPrescriptionAttachmentsList { get; set; }
        public IList<ObjDoctorPatientReportsList> ObjDoctorPatientReportsList { get; set; }
        public IList<ObjPatientReportPhotosList> ObjPatientReportPhotosList { get; set; }
        public IList<ObjMyReportsList> ObjMyReportsList { get; set; }
        public IList<ObjMyReportPhotosList> ObjMyReportPhotosList { get; set; }
        public IList<ObjMyPrescAttachmentsList> ObjMyPrescAttachmentsList { get; set; }
        public IList<ObjDoctorPatientPrescDetailsActiveList> ObjDoctorPatientPrescDetailsActiveList { get; set; }
        public IList<ObjDoctorPatientPrescDetailsInActiveList> ObjDoctorPatientPrescDetailsInActiveList { get; set; }
        public IList<ObjReportNowThreadDetailsList> objReportNowThreadDetailsList { get; set; }
        public IList<ObjReportNowThreadDelete> objReportNowThreadDelete { get; set; }
        public IList<ObjLastThreadNumberList> objLastThreadNumberList { get; set; }
        public IList<ObjCholesterolHistoryInfoList> ObjCholesterolHistoryInfoList { get; set; }
        public IList<ObjBMIHistoryInfoList> ObjBMIHistoryInfoList { get; set; }
        public IList<ObjBPHistoryInfoList> ObjBPHistoryInfoList { get; set; }
        public IList<ObjDiabeticHistoryInfoList> ObjDiabeticHistoryInfoList { get; set; }
        public IList<ObjFindingandInvestigationList> ObjFindingandInvestigationList { get; set; }
        public IList<ObjFaIReportList> ObjFaIReportList { get; set; }
        public IList<ObjFaIPrescriptionList> ObjFaIPrescriptionList { get; set; }
        public IList<ObjFaIMedicineList> ObjFaIMedicineList { get; set; }
        public IList<ObjFaIMedicineTimingsList> ObjFaIMedicineTimingsList { get; set; }
        public IList<ObjReportUpdateList> objReportUpdateList { get; set; }
        public IList<ObjReportDeleteList> objReportDeleteList { get; set; }
        public IList<ObjPrescriptionDeleteList> objPrescriptionDeleteList { get; set; }
        public IList<ObjPrescriptionUpdateList> objPrescriptionUpdateList { get; set; }
        public IList<ObjReportPhotoDeleteList> objReportPhotoDeleteList { get; set; }
        public IList<ObjFaIUpdateList> ObjFaIUpdateList { get; set; }
        public IList<ObjFaIDeleteList> ObjFaIDeleteList { get; set; }
        public IList<ObjThreadUpdateList> objThreadUpdateList { get; set; }
        public IList<ObjMyPreAttachmentDeleteList> ObjMyPreAttachmentDeleteList { get; set; }
        public IList<ObjRxRegularDeleteList> objRxRegularDeleteList { get; set; }
        public IList<ObjRxRegularUpdateList> objRxRegularUpdateList { get; set; }
        public IList<ObjRxRegSosTimingDeleteList> objRxRegSosTimingDeleteList { get; set; }
        public IList<ObjRxRegSosTimingUpdateList> objRxRegSosTimingUpdateList { get; set; }
    }

    /// <summary>
    /// Thread record with an id, title, updated flag and numeric status plus its display name;
    /// ActiveStatus is an Int32, not a bool.
    /// </summary>
    public class ObjThreadUpdateList
    {
        public Int32 ThreadID { get; set; }
        public String Title { get; set; }
        public bool ThreadIsUpdated { get; set; }
        public Int32 ActiveStatus { get; set; }
        public String StatusName { get; set; }
    }

    /// <summary>
    /// Has exactly the same five members as ObjFaIDeleteList but is a separate type, so one cannot
    /// be assigned to the other and values must be copied property by property. Both carry both the
    /// deleted and the updated flags.
    /// </summary>
    public class ObjFaIUpdateList
    {
        public Int32 FAIID { get; set; }
        public Int32 FAIStatusID { get; set; }
        public string FAIStatusName { get; set; }
        public bool FAIIsDeleted { get; set; }
        public bool FAIIsUpdated { get; set; }
    }

    /// <summary>
    /// Same shape as ObjFaIUpdateList; the two flags default to false, so an instance left unset
    /// reports neither deleted nor updated.
    /// </summary>
    public class ObjFaIDeleteList
    {
        public Int32 FAIID { get; set; }
        public Int32 FAIStatusID { get; set; }
        public string FAIStatusName { get; set; }
        public bool FAIIsDeleted { get; set; }
        public bool FAIIsUpdated { get; set; }
    }

    /// <summary>
    /// Report entry linked to a finding through FAIID. IsReport, IsPrescription and IsMedicine also
    /// appear on the prescription and medicine variants, and nothing here enforces that only one of
    /// them is true. TestOtherCode and DiagnosticOtherCode are Int32 here but Boolean in
    /// ObjMyReportsList, so moving data between the two needs an explicit conversion.
    /// </summary>
    public class ObjFaIReportList
    {
        public Int32 FAIRepPresMedId { get; set; }
        public Int32 FAIID { get; set; }
        public Int32 ReportId { get; set; }
        public bool IsReport { get; set; }
        public bool IsPrescription { get; set; }
        public bool IsMedicine { get; set; }
        public string LanguageType { get; set; }
        public string RefreshDateTime { get; set; }
        public Int32 UserID { get; set; }
        public Int32 TestID { get; set; }
        public string TestName { get; set; }
        public Int32 ReportTypeID { get; set; }
        public string ReportTypeName { get; set; }
        public Int32 DoctorID { get; set; }
        public string DoctorFullName { get; set; }
        /// <summary>
        /// Date kept as a string, like DateOfPrescription and the other date fields below, so no
        /// format is checked here.
        /// </summary>
        public String DateOfReport { get; set; }
        public Int32 DiagnosticCenterID { get; set; }
        public String DiagnosticCenterName { get; set; }
        public String DiagnosticMasterCenterName { get; set; }
        public Int32 TestOtherCode { get; set; }
        public Int32 DiagnosticOtherCode { get; set; }
        public String DiagnosticUserDefinedName { get; set; }
        public String UserDefinedReportName { get; set; }
        public String ReportStatus { get; set; }
    }

    /// <summary>
    /// Prescription entry linked to a finding through FAIID and to a medicine record through
    /// MyMedicineId. It also keeps PostId and ThreadId, and its prescription status is held both as
    /// StatusID and as PrescriptionStatusName.
    /// </summary>
    public class ObjFaIPrescriptionList
    {
        public Int32 FAIRepPresMedId { get; set; }
        public Int32 FAIID { get; set; }
        public bool IsReport { get; set; }
        public bool IsPrescription { get; set; }
        public bool IsMedicine { get; set; }
        public Int32 CreatedBy { get; set; }
        public Int32 UpdatedBy { get; set; }
        public string LanguageType { get; set; }
        public string RefreshDateTime { get; set; }
        public Int32 UserId { get; set; }
        public Int32 PostId { get; set; }
        public Int32 ThreadId { get; set; }
        public Int32 DoctorID { get; set; }
        public String DateOfPrescription { get; set; }
        public String HospitalName { get; set; }
        public Int32 MyMedicineId { get; set; }
        public String DoctorFullName { get; set; }
        public String PrescriptionEndDate { get; set; }
        public String ProblemDetails { get; set; }
        public Int32 StatusID { get; set; }
        public String PrescriptionStatusName { get; set; }
        public String StatusDatetime { get; set; }
        public bool IsPharmacyResponded { get; set; }
    }

    /// <summary>
    /// Medicine entry linked to a finding through FAIID and to regimen records through MyRegSosId,
    /// MyRxSosId and MyRxRegularId. Strength, dosage and duration are each split into a value plus
    /// a unit id or name, so a value cannot be read correctly without its unit.
    /// </summary>
    public class ObjFaIMedicineList
    {
        public Int32 FAIRepPresMedId { get; set; }
        public Int32 FAIID { get; set; }
        public Int32 MyRegSosId { get; set; }
        public Int32 MyRxSosId { get; set; }
        public bool IsReport { get; set; }
        public bool IsPrescription { get; set; }
        public bool IsMedicine { get; set; }
        public Int32 CreatedBy { get; set; }
        public Int32 UpdatedBy { get; set; }
        public string LanguageType { get; set; }
        public string RefreshDateTime { get; set; }
        public Int32 MyMedicineId { get; set; }
        public Int32 UserId { get; set; }
        public string ModeOfType { get; set; }
        public Int32 RxTypeId { get; set; }
        public Int32 MedicineProductId { get; set; }
        public string MedicineName { get; set; }
        /// <summary>
        /// Power is text while Dosage is Decimal, so a power such as 500 is stored as "500" and
        /// needs parsing before any arithmetic.
        /// </summary>
        public String PowerValue { get; set; }
        public Int32 PowerUomId { get; set; }
        public string PowerUomName { get; set; }
        /// <summary>
        /// Decimal holds fractional doses exactly, so 0.5 stays 0.5 without binary rounding.
        /// </summary>
        public Decimal Dosage { get; set; }
        public Int32 DosageuomId { get; set; }
        public Int32 Duration { get; set; }
        public String DurationUomName { get; set; }
        public Int32 DurationUomId { get; set; }
        public Int32 MedicineFrequencyId { get; set; }
        public string MedicineFrequencyName { get; set; }
        public String RxTypeName { get; set; }
        public string RxTypeSymbol { get; set; }
        public string DosageUOMname { get; set; }
        public String MedicineStartDate { get; set; }
        public String MedicineEndDate { get; set; }
        public Boolean IsSos { get; set; }
        public Int32 MyRxRegularId { get; set; }
        public Int32 ScheduleId { get; set; }
        public String SosText { get; set; }
        public Int32 StatusID { get; set; }
        public String MedicineStatusname { get; set; }
        public String StatusDateTime { get; set; }
        public Int32 EntityTypeID { get; set; }
        /// <summary>
        /// Int32 here, while the IsCustom on ObjFaIMedicineTimingsList is Boolean, so copying
        /// between them needs a conversion such as treating non-zero as true.
        /// </summary>
        public Int32 IsCustom { get; set; }
        public String MedicineImageName { get; set; }
        public String TimingsName { get; set; }
        public Int32 ReasonID { get; set; }
        public String ReasonName { get; set; }
        /// <summary>
        /// The medicine image can be held in three forms, MedicineImageBytes and ByteStream as byte
        /// arrays and MedicinePhotoThumbnailBytes as a string; nothing here keeps them in step.
        /// </summary>
        public byte[] MedicineImageBytes { get; set; }
        public string MedicinePhotoThumbnailBytes { get; set; }
        public byte[] ByteStream { get; set; }
        public Int32 SelectTop { get; set; }
    }

    /// <summary>
    /// Timing row tied to a regimen by MyRxRegularId and to a medicine by MyMedicineId. The timing
    /// is held both as the RxTimingId and RxTimingName pair and as free text in RxTime.
    /// </summary>
    public class ObjFaIMedicineTimingsList
    {
        public Int32 MyRxTimingsId { get; set; }
        public Int32 RxTimingId { get; set; }
        public string RxTimingName { get; set; }
        public Int32 MyRxRegularId { get; set; }
        public Boolean IsCustom { get; set; }
        /// <summary>
        /// Typed Object here, while TimingsName on ObjFaIMedicineList is a String, so reading it as
        /// text needs a cast or ToString.
        /// </summary>
        public Object TimingsName { get; set; }
        public String RxTime { get; set; }
        public Int32 MyMedicineId { get; set; }
        public Int32 UserId { get; set; }
        public Int32 CreatedBy { get; set; }
        public Int32 UpdatedBy { get; set; }
        public string RefreshDateTime { get; set; }
        public Int32 ScheduleId { get; set; }
    }

    /// <summary>
    /// Finding record with problem, description, diagnosis, date and status. Its three nested
    /// collections are typed Object rather than IList of the matching FaI types, so a consumer must
    /// cast or type-check before enumerating them. PatientHealthDetailModel has properties with the
    /// same names but typed as IList.
    /// </summary>
    public class ObjFindingandInvestigationList
    {
        public Int32 FAIID { get; set; }
        public String ProblemDetails { get; set; }
        public Int32 DoctorId { get; set; }
        public String DoctorName { get; set; }
        public Int32 UserId { get; set; }
        public String FAIDescription { get; set; }
        public String DiagnosisDescription { get; set; }
        public String FAIDate { get; set; }
        public Int32 FAIStatusID { get; set; }
        public String FAIStatusName { get; set; }
        /// <summary>
        /// The lower-case createdby and updatedby differ from the CreatedBy spelling used elsewhere
        /// and must be used as written.
        /// </summary>
        public Int32 createdby { get; set; }
        public Int32 updatedby { get; set; }
        public string LanguageType { get; set; }
        public string RefreshDateTime { get; set; }
        public bool FAIIsDeleted { get; set; }
        public bool FAIIsUpdated { get; set; }
        public Object ObjFaIReportList { get; set; }
        public Object ObjFaIPrescriptionList { get; set; }
        public Object ObjFaIMedicineList { get; set; }
    }

    /// <summary>
    /// Blood-pressure reading in which systolic and diastolic each carry their own category and
    /// colour code, ColourCodes/Category for one and the Diastolic-prefixed pair for the other. The
    /// two can therefore be classified differently.
    /// </summary>
    public class ObjBPHistoryInfoList
    {
        public Int32 UserID { get; set; }
        public string RefreshDateTime { get; set; }
        public string Languagetype { get; set; }
        public Int32 BloodPressureInfoID { get; set; }
        public Decimal Systolic { get; set; }
        public Decimal Diastolic { get; set; }
        public Int32 BPcategoryID { get; set; }
        public String BPcategoryName { get; set; }
        public Int32 BloodPressureMasterID { get; set; }
        public String ColourCodes { get; set; }
        public String Category { get; set; }
        public String DateOfObservation { get; set; }
        public Int32 CreatedBy { get; set; }
        public Int32 UpdatedBy { get; set; }
        public String Comments { get; set; }
        public Int32 CommentID { get; set; }
        public String DiastolicColourCodes { get; set; }
        public String DiastolicCategory { get; set; }
    }

    /// <summary>
    /// BMI reading that stores BMIValue next to Height and Weight. Nothing here recomputes it, so
    /// editing Height or Weight leaves BMIValue unchanged until it is set again.
    /// </summary>
    public class ObjBMIHistoryInfoList
    {
        public Int32 BMIInfoID { get; set; }
        public Int32 UserID { get; set; }
        public Decimal Height { get; set; }
        public Decimal Weight { get; set; }
        public Int32 HeightUomId { get; set; }
        public Int32 WeightUomId { get; set; }
        public string HeightUomName { get; set; }
        public string WeightUomName { get; set; }
        public Decimal BMIValue { get; set; }
        public String DateOfMeasurement { get; set; }
        public String WeightCategory { get; set; }
        public String AssociatedHealthRisk { get; set; }
        public string HeightUomSymbol { get; set; }
        public string WeightUomSymbol { get; set; }
        public String ColourCodes { get; set; }
        public Int32 CreatedBy { get; set; }
        public Int32 UpdatedBy { get; set; }
        public string RefreshDateTime { get; set; }
        public string Languagetype { get; set; }
        public String Comments { get; set; }
    }

    /// <summary>
    /// Cholesterol reading with four Decimal values, three of which carry their own range and
    /// colour text. Property spellings such as TotaCholesterol, TriglycerIdes and CholestorolHDLID
    /// must be used exactly as declared.
    /// </summary>
    public class ObjCholesterolHistoryInfoList
    {
        public Int32 CholesterolInfoId { get; set; }
        public Int32 UserId { get; set; }
        public Decimal HDLCholesterol { get; set; }
        public Decimal LDlCholesterol { get; set; }
        public Decimal TriglycerIdes { get; set; }
        public Decimal TotaCholesterol { get; set; }
        public Int32 CholesterolId { get; set; }
        public string CholesterolName { get; set; }
        public string Range { get; set; }
        public Int32 CholesterolReadingID { get; set; }
        public String ColorCodes { get; set; }
        public string RefreshDateTime { get; set; }
        public string Languagetype { get; set; }
        public String DateofObservation { get; set; }
        public Int32 CreatedBy { get; set; }
        public Int32 UpdatedBy { get; set; }
        public String Comments { get; set; }
        public Int32 CholestorolHDLID { get; set; }
        public Int32 CholestorolLDLID { get; set; }
        public Int32 CholestorolTGID { get; set; }
        public string HDLRange { get; set; }
        public String HDLColorCodes { get; set; }
        public string LDLRange { get; set; }
        public String LDLColorCodes { get; set; }
        public string TGRange { get; set; }
        public String TGColorCodes { get; set; }
    }

    /// <summary>
    /// Diabetic reading with fasting, post-meal and random values. The level, risk and colour
    /// classification is held once unprefixed and again with the PP prefix.
    /// </summary>
    public class ObjDiabeticHistoryInfoList
    {
        public Int32 DiabeticInfoId { get; set; }
        public Int32 UserId { get; set; }
        public Decimal FastingReading { get; set; }
        public Decimal PPReading { get; set; }
        public Decimal RandomReading { get; set; }
        public Int32 ProcedureId { get; set; }
        public String ProcedureName { get; set; }
        public Int32 DiabeticTypeId { get; set; }
        public String DiabeticTypeName { get; set; }
        public Int32 DiabeticReadingID { get; set; }
        public String Level { get; set; }
        public String Risk { get; set; }
        public String ColorCodes { get; set; }
        /// <summary>
        /// Int32 here, while the Range on the cholesterol record is a string, so the two cannot be
        /// handled by the same code without a conversion.
        /// </summary>
        public Int32 Range { get; set; }
        public String DateofObservation { get; set; }
        public Int32 CreatedBy { get; set; }
        public Int32 UpdatedBy { get; set; }
        public string RefreshDateTime { get; set; }
        public string LanguageType { get; set; }
        public String PPLevel { get; set; }
        public String PPRisk { get; set; }
        public String PPColorCodes { get; set; }
        public String Comments { get; set; }
        public Int32 CommentID { get; set; }
    }

    /// <summary>
    /// Active prescription summary with exactly the same members as
    /// ObjDoctorPatientPrescDetailsInActiveList. The two are still distinct types, so collections
    /// of one cannot hold the other without copying.
    /// </summary>
    public class ObjDoctorPatientPrescDetailsActiveList
    {
        public Int32 UserId { get; set; }
        public Int32 DoctorID { get; set; }
        public String DateOfPrescription { get; set; }
        public String HospitalName { get; set; }
        public Int32 UpdatedBy { get; set; }
        public string LanguageType { get; set; }
        public string RefreshDateTime { get; set; }
        public Int32 MyMedicineId { get; set; }
        public String DoctorFullName { get; set; }
        public String PrescriptionEndDate { get; set; }
        public String ProblemDetails { get; set; }
        public Int32 StatusID { get; set; }
        public String PrescriptionStatusName { get; set; }
        public String StatusDatetime { get; set; }
        public bool IsPharmacyResponded { get; set; }
        public String Caption { get; set; }
        public Int32 CountryID { get; set; }
        public String CountryCode { get; set; }
        public String DiscontinuedReason { get; set; }
        public String LastOrderedDate { get; set; }
        /// <summary>
        /// UserName and UserPhoneNumber are typed Object, so they need a cast or ToString before
        /// being shown as text.
        /// </summary>
        public Object UserName { get; set; }
        public Object UserPhoneNumber { get; set; }
        public Boolean PreIsDeleted { get; set; }
        public Boolean PreIsUpdated { get; set; }
    }

    /// <summary>
    /// Inactive counterpart with the same shape. PreIsDeleted and PreIsUpdated default to false
    /// when unset.
    /// </summary>
    public class ObjDoctorPatientPrescDetailsInActiveList
    {
        public Int32 UserId { get; set; }
        public Int32 DoctorID { get; set; }
        public String DateOfPrescription { get; set; }
        public String HospitalName { get; set; }
        public Int32 UpdatedBy { get; set; }
        public string LanguageType { get; set; }
        public string RefreshDateTime { get; set; }
        public Int32 MyMedicineId { get; set; }
        public String DoctorFullName { get; set; }
        public String PrescriptionEndDate { get; set; }
        public String ProblemDetails { get; set; }
        public Int32 StatusID { get; set; }
        public String PrescriptionStatusName { get; set; }
        public String StatusDatetime { get; set; }
        public bool IsPharmacyResponded { get; set; }
        public String Caption { get; set; }
        public Int32 CountryID { get; set; }
        public String CountryCode { get; set; }
        public String DiscontinuedReason { get; set; }
        public String LastOrderedDate { get; set; }
        public Object UserName { get; set; }
        public Object UserPhoneNumber { get; set; }
        public Boolean PreIsDeleted { get; set; }
        public Boolean PreIsUpdated { get; set; }
    }

    /// <summary>
    /// Prescription attachment. ByteStream is typed object, unlike the byte[] ByteStream on
    /// ObjFaIMedicineList, so its content type is decided only by whoever assigns it.
    /// </summary>
    public class ObjMyPrescAttachmentsList
    {
        public Int32 PrescriptionAttachmentID { get; set; }
        public Int32 PrescriptionID { get; set; }
        public Int32 UserId { get; set; }
        public Int32 CreatedBy { get; set; }
        public Int32 UpdatedBy { get; set; }
        public string LanguageType { get; set; }
        public string RefreshDateTime { get; set; }
        public Boolean Flag { get; set; }
        public String PrescriptionImagename { get; set; }
        public object ByteStream { get; set; }
        public String PrescriptionThumbNailBytes { get; set; }
        public Boolean PreIsDeleted { get; set; }
    }

    /// <summary>
    /// Deletion record keyed by UploadPrescriptionAttachmentId and MyMedicineId, with a deleted
    /// flag that defaults to false.
    /// </summary>
    public class ObjMyPreAttachmentDeleteList
    {
        public Int32 UploadPrescriptionAttachmentId { get; set; }
        public Int32 MyMedicineId { get; set; }
        public Boolean PreAttachmentIsDeleted { get; set; }
    }

    /// <summary>
    /// Report record in which UserId is a String, while most other classes use Int32. It also holds
    /// both a single ReportId and a ReportIds string. Its nested photo and doctor collections are
    /// typed Object and need a cast before use.
    /// </summary>
    public class ObjMyReportsList
    {
        public String UserId { get; set; }
        public String ReportIds { get; set; }
        public Int32 DoctorId { get; set; }
        public String DoctorFullName { get; set; }
        public Int32 ReportId { get; set; }
        public Int32 TestId { get; set; }
        public Int32 ReportTypeId { get; set; }
        public String DateOfReport { get; set; }
        public Int32 DiagnosticCenterId { get; set; }
        public String DiagnosticMasterCentreName { get; set; }
        public String DiagnosticCenterName { get; set; }
        public String TestName { get; set; }
        public String ReportTypeName { get; set; }
        public Int32 CreatedBy { get; set; }
        public Int32 UpdatedBy { get; set; }
        public string LanguageType { get; set; }
        public string RefreshDateTime { get; set; }
        public Boolean TestOtherCode { get; set; }
        public Boolean DiagnosticOtherCode { get; set; }
        public String DiagnosticUserDefinedName { get; set; }
        public String UserDefinedReportName { get; set; }
        public Object ObjMyReportPhotosList { get; set; }
        public Object ObjUserDoctorList { get; set; }
        public Int32 CountryID { get; set; }
        public String CountryName { get; set; }
        public String CountryCode { get; set; }
        public String ReportStatus { get; set; }
        public Boolean IsDeleted { get; set; }
        public Boolean IsUpdated { get; set; }
    }

    /// <summary>
    /// Report photo linked by ReportId. Several fields, including LanguageType, FileName,
    /// ByteStream, objStream and base64, are typed Object, so whatever is assigned is returned
    /// unchanged and must be type-checked when read.
    /// </summary>
    public class ObjMyReportPhotosList
    {
        public Int32 ReportPhotoId { get; set; }
        public Int32 ReportId { get; set; }
        public String UserId { get; set; }
        public String Reportimagename { get; set; }
        public String ReportImagethumbnail { get; set; }
        public Object LanguageType { get; set; }
        public string RefreshDateTime { get; set; }
        public Int32 CreatedBy { get; set; }
        public Int32 UpdatedBy { get; set; }
        public Object FileName { get; set; }
        /// <summary>
        /// ContentLength is an Int32 that defaults to 0, and nothing here checks it against the
        /// size of ByteStream.
        /// </summary>
        public Int32 ContentLength { get; set; }
        public Object ByteStream { get; set; }
        public Object objStream { get; set; }
        public Object base64 { get; set; }
        public bool TypeOfImage { get; set; }
        public String Caption { get; set; }
    }

    /// <summary>
    /// Prescription attachment linked by MyMedicineID, written with a capital D unlike MyMedicineId
    /// elsewhere; code referring to it must use this exact spelling.
    /// </summary>
    public class ObjPatientPrescriptionAttachmentsList
    {
        public Int32 PrescriptionAttachmentID { get; set; }
        public Int32 MyMedicineID { get; set; }
        public Int32 UserId { get; set; }
        public String Caption { get; set; }
        public String PrescriptionImagename { get; set; }
        public Int32 CreatedBy { get; set; }
        public Int32 UpdatedBy { get; set; }
        public string LanguageType { get; set; }
        public string RefreshDateTime { get; set; }
        public Boolean Flag { get; set; }
        public String PrescriptionThumbNailBytes { get; set; }
    }
}
