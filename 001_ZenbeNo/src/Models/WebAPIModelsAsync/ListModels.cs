/*
 * Model classes for prescriptions, health readings (BMI, blood pressure, diabetic, cholesterol),
 * habits, reports and report photos, medicine regimens and schedules, and discussion threads with
 * their posts. No class declares a method or constructor. Every member is a public auto-property,
 * so each object holds only what callers assign, and anything left unassigned keeps its C#
 * default: 0 for numbers, false for bool, null for strings, objects and lists.
 * MedScheduleListModel and ThreadDetailsModel gather other model classes into IList properties,
 * while ObjMyMedicinePrescriptionList carries its related lists as untyped Object. Several
 * classes, such as the delete and update lists, have identical members yet remain separate types,
 * so moving data between them means copying each property.
 */
using System;
using System.Collections.Generic;

namespace ZenbeNo.Models.WebAPIModelsAsync
{
    //prescription List For DocAPP
    public class ObjDoctorPatientPrescriptionList
    {
        /// <summary>
        /// Keeps prescription, doctor, patient, status and country fields in one flat object.
        /// UserId and DoctorID are both plain ints (Int32 and int are the same type), so an id that
        /// was never set reads as 0 and can't be told apart from a real id of 0.
        /// </summary>
        public int UserId { get; set; }

        public Int32 DoctorID { get; set; }

        /// <summary>
        /// DateOfPrescription, PrescriptionEndDate, StatusDatetime and LastOrderedDate are strings,
        /// so no date format is enforced. Comparing them as strings orders them character by
        /// character, not by time.
        /// </summary>
        public String DateOfPrescription { get; set; }

        public String HospitalName { get; set; }

        public int UpdatedBy { get; set; }

        public string LanguageType { get; set; }

        public string RefreshDateTime { get; set; }

        public Int32 MyMedicineId { get; set; }

        public string DoctorFullName { get; set; }

        public string PrescriptionEndDate { get; set; }

        public string ProblemDetails { get; set; }

        /// <summary>
        /// A bool defaults to false, so a record built without setting IsPharmacyResponded reads as
        /// not responded.
        /// </summary>
        public bool IsPharmacyResponded { get; set; }

        public int StatusID { get; set; }

        public string PrescriptionStatusName { get; set; }

        public string StatusDatetime { get; set; }

        public string Caption { get; set; }

        public int CountryID { get; set; }

        public string CountryCode { get; set; }

        public string DiscontinuedReason { get; set; }

        public string LastOrderedDate { get; set; }

        public string UserName { get; set; }

        public string UserPhoneNumber { get; set; }

        /// <summary>
        /// The same PreIsDeleted and PreIsUpdated pair, with MyMedicineId, appears in
        /// ObjPrescriptionDeleteList and ObjPrescriptionUpdateList, so flags are copied between
        /// these types member by member.
        /// </summary>
        public bool PreIsDeleted { get; set; }

        public bool PreIsUpdated { get; set; }
    }

    /// <summary>
    /// Has the same five members as ObjPrescriptionUpdateList but is a distinct type, so neither
    /// can be assigned to the other without copying each property.
    /// </summary>
    public class ObjPrescriptionDeleteList
    {

        public int MyMedicineId { get; set; }

        public bool PreIsDeleted { get; set; }

        public bool PreIsUpdated { get; set; }


        public int StatusID { get; set; }

        public string PrescriptionStatusName { get; set; }
    }

    /// <summary>
    /// Matches ObjPrescriptionDeleteList member for member: MyMedicineId, the two flags, StatusID
    /// and PrescriptionStatusName.
    /// </summary>
    public class ObjPrescriptionUpdateList
    {
        public int MyMedicineId { get; set; }

        public bool PreIsDeleted { get; set; }

        public bool PreIsUpdated { get; set; }


        public int StatusID { get; set; }

        public string PrescriptionStatusName { get; set; }
    }

    /*BMI List*/
    public class ObjBMIINfoList
    {
        /// <summary>
        /// Height and Weight are strings while BMIValue is a decimal, and nothing here computes
        /// BMIValue from them. Code that needs a number from Height must parse it and cope with
        /// empty or non-numeric text.
        /// </summary>
        public int BMIInfoID { get; set; }
        public int UserID { get; set; }
        public String Height { get; set; }

        public String Weight { get; set; }

        /// <summary>
        /// The unit ids, names and symbols are stored side by side, and nothing checks that
        /// HeightUomName or HeightUomSymbol agrees with HeightUomId.
        /// </summary>
        public int HeightUomId { get; set; }

        public int WeightUomId { get; set; }

        public string HeightUomName { get; set; }

        public string WeightUomName { get; set; }

        /// <summary>
        /// A decimal keeps base-10 digits exactly, so 22.5 stays 22.5. It reads 0 when never set.
        /// </summary>
        public decimal BMIValue { get; set; }

        public string DateOfMeasurement { get; set; }

        public string WeightCategory { get; set; }

        public string AssociatedHealthRisk { get; set; }

        public string HeightUomSymbol { get; set; }

        public string WeightUomSymbol { get; set; }

        public string ColourCodes { get; set; }

        public Int32 CreatedBy { get; set; }

        public Int32 UpdatedBy { get; set; }

        public string RefreshDateTime { get; set; }

        /// <summary>
        /// Spelled Languagetype here but LanguageType in other classes. Member names are
        /// case-sensitive, so code that reaches them by name must use each class's own spelling.
        /// </summary>
        public string Languagetype { get; set; }

        public string Comments { get; set; }

    }

    /*AllergiesInfo List*/
    public class ObjAllergiesInfoList
    {
        /// <summary>
        /// Ids such as AllergyId and SeverityId are kept next to their display names, and nothing
        /// ties a name to its id.
        /// </summary>
        public Int32 UserId { get; set; }

        public string LanguageType { get; set; }

        /// <summary>
        /// Spelled Refreshdatetime here, unlike RefreshDateTime elsewhere. It is still a string,
        /// with no format enforced.
        /// </summary>
        public string Refreshdatetime { get; set; }

        public Int32 AllergiesInfoId { get; set; }

        public Int32 AllergyId { get; set; }

        public string AllergyName { get; set; }

        public string FirstObservedDate { get; set; }

        public Int32 SeverityId { get; set; }

        public string SeverityName { get; set; }

        public string Remarks { get; set; }

        public Int32 CreatedBy { get; set; }

        public Int32 UpdatedBy { get; set; }

    }

    /*BPInfo List*/
    public class ObjBPinfoList
    {
        /// <summary>
        /// Systolic and Diastolic are decimals, so fractional readings are kept exactly, and either
        /// one reads 0 when not assigned.
        /// </summary>
        public Int32 UserID { get; set; }

        public string RefreshDateTime { get; set; }

        public string Languagetype { get; set; }

        public Int32 BloodPressureInfoID { get; set; }

        public decimal Systolic { get; set; }

        public decimal Diastolic { get; set; }

        public Int32 BPcategoryID { get; set; }

        public string BPcategoryName { get; set; }

        public Int32 BloodPressureMasterID { get; set; }

        /// <summary>
        /// ColourCodes and Category sit beside DiastolicColourCodes and DiastolicCategory, giving
        /// each record two separate colour and category pairs.
        /// </summary>
        public string ColourCodes { get; set; }

        public string Category { get; set; }

        public string DateOfObservation { get; set; }

        public Int32 CreatedBy { get; set; }

        public Int32 UpdatedBy { get; set; }

        public string Comments { get; set; }

        /// <summary>
        /// CommentID is an int stored next to the Comments text. It defaults to 0 when only the
        /// text is set.
        /// </summary>
        public Int32 CommentID { get; set; }

        public string DiastolicColourCodes { get; set; }

        public string DiastolicCategory { get; set; }

    }

    /*DiabeticInfo List*/
    public class ObjDiabeticInfoList
    {
        /// <summary>
        /// FastingReading, PPReading and RandomReading are three independent decimals in one
        /// record. A reading that was not supplied holds 0, the same as a measured 0.
        /// </summary>
        public Int32 DiabeticInfoId { get; set; }

        public Int32 UserId { get; set; }

        public decimal FastingReading { get; set; }

        public decimal PPReading { get; set; }

        public decimal RandomReading { get; set; }

        public Int32 ProcedureId { get; set; }

        public string ProcedureName { get; set; }

        public Int32 DiabeticTypeId { get; set; }

        public string DiabeticTypeName { get; set; }

        public Int32 DiabeticReadingID { get; set; }

        public string Level { get; set; }

        /// <summary>
        /// Level, Risk and ColorCodes have a parallel set in PPLevel, PPRisk and PPColorCodes, and
        /// each string is stored as given.
        /// </summary>
        public string Risk { get; set; }

        public string ColorCodes { get; set; }

        /// <summary>
        /// Range is an Int32 here but a string in ObjCholesterolInfoList, so code that handles both
        /// must convert.
        /// </summary>
        public Int32 Range { get; set; }

        public string DateofObservation { get; set; }

        public Int32 CreatedBy { get; set; }

        public Int32 UpdatedBy { get; set; }

        public string RefreshDateTime { get; set; }

        public string LanguageType { get; set; }

        public string PPLevel { get; set; }

        public string PPRisk { get; set; }

        public string PPColorCodes { get; set; }

        public string Comments { get; set; }

        public Int32 CommentID { get; set; }

    }

    /// <summary>
    /// HDLCholesterol, LDlCholesterol, TriglycerIdes and TotaCholesterol are four separate
    /// decimals. Nothing derives one from the others, so any total holds only what was assigned.
    /// </summary>
    public class ObjCholesterolInfoList
    {
        public Int32 CholesterolInfoId { get; set; }

        public Int32 UserId { get; set; }

        public decimal HDLCholesterol { get; set; }

        public decimal LDlCholesterol { get; set; }

        public decimal TriglycerIdes { get; set; }

        public decimal TotaCholesterol { get; set; }

        public Int32 CholesterolId { get; set; }

        public string CholesterolName { get; set; }

        /// <summary>
        /// The overall Range and ColorCodes stand next to separate range and colour strings for
        /// HDL, LDL and TG further down.
        /// </summary>
        public string Range { get; set; }

        public Int32 CholesterolReadingID { get; set; }

        public string ColorCodes { get; set; }

        public string RefreshDateTime { get; set; }

        public string Languagetype { get; set; }

        public string DateofObservation { get; set; }

        public Int32 CreatedBy { get; set; }

        public Int32 UpdatedBy { get; set; }

        public string Comments { get; set; }

        /// <summary>
        /// CholestorolHDLID, CholestorolLDLID and CholestorolTGID are three int ids alongside
        /// CholesterolReadingID, and each reads 0 when unassigned.
        /// </summary>
        public Int32 CholestorolHDLID { get; set; }

        public Int32 CholestorolLDLID { get; set; }

        public Int32 CholestorolTGID { get; set; }

        public string HDLRange { get; set; }

        public string HDLColorCodes { get; set; }

        public string LDLRange { get; set; }

        public string LDLColorCodes { get; set; }

        public string TGRange { get; set; }

        public string TGColorCodes { get; set; }


    }

    /// <summary>
    /// Smoker and Alcohol are strings rather than bool, so any text can be stored in them.
    /// ConsumptionId and ConsumptionName pair an id with its display text.
    /// </summary>
    public class ObjUserHabitsList    
    {
        public Int32 HabitsID { get; set; }

        public Int32 UserID { get; set; }

        public string Smoker { get; set; }

        public string Alcohol { get; set; }

        public Int32 ConsumptionId { get; set; }

        public string ConsumptionName { get; set; }

        public Int32 CreatedBy { get; set; }

        public Int32 UpdatedBy { get; set; }

        public string Languagetype { get; set; }

        public string RefreshDateTime { get; set; }
    }

    public class ObjDoctorPatientReportsList
    {
        /// <summary>
        /// UserId is a string here, while DoctorId and ReportId are Int32. Code comparing it with
        /// an int UserId from other classes must convert it first: int.Parse("42") gives 42, but
        /// empty text throws FormatException.
        /// </summary>
        public string UserId { get; set; }

        /// <summary>
        /// ReportIds is a single string and ReportId a single Int32. The two are separate members
        /// that can both be filled.
        /// </summary>
        public string ReportIds { get; set;}

        public int DoctorId { get; set; }

        public string DoctorFullName { get; set; }

        public Int32 ReportId { get; set; }

        public Int32 TestId { get; set; }

        public Int32 ReportTypeId { get; set; }

        public string DateOfReport { get; set; }

        public Int32 DiagnosticCenterId { get; set; }

        public string DiagnosticCenterName { get; set; }

        public string TestName { get; set; }

        public string ReportTypeName { get; set; }

        public Int32 CreatedBy { get; set; }

        public Int32 UpdatedBy { get; set; }

        public string LanguageType { get; set; }

        public string RefreshDateTime { get; set; }

        /// <summary>
        /// TestOtherCode and DiagnosticOtherCode are bool and default to false. The names beside
        /// them, DiagnosticMasterCentreName and DiagnosticUserDefinedName, are separate strings.
        /// </summary>
        public bool TestOtherCode { get; set; }

        public bool DiagnosticOtherCode { get; set; }

        public string DiagnosticMasterCentreName { get; set; }

        public string DiagnosticUserDefinedName { get; set; }

        public string UserDefinedReportName { get; set; }

        public int CountryID { get; set; }

        public string CountryCode { get; set; }

        public string ReportStatus { get; set; }

        public string UserName { get; set; }

        public string UserPhoneNumber { get; set; }

        /// <summary>
        /// The IsDeleted and IsUpdated pair, with an int ReportId, is repeated in
        /// ObjReportUpdateList and ObjReportDeleteList.
        /// </summary>
        public bool IsDeleted { get; set; }

        public bool IsUpdated { get; set; }
}

    /// <summary>
    /// FileName, ByteStream, objStream and base64 are typed object, so any value fits when
    /// compiling. Reading them needs a cast or type check, and a wrong cast throws
    /// InvalidCastException.
    /// </summary>
    public class ObjPatientReportPhotosList
    {
        public int ReportPhotoId { get; set; }

        public Int32 ReportId { get; set; }

        public string UserId { get; set; }

        public string Reportimagename { get; set; }

        public string ReportImagethumbnail { get; set; }

        public string RefreshDateTime { get; set; }

        public Int32 CreatedBy { get; set; }

        public Int32 UpdatedBy { get; set; }

        public object FileName { get; set; }

        /// <summary>
        /// An int ContentLength tops out at 2,147,483,647, so a larger length can't be stored here.
        /// </summary>
        public int ContentLength { get; set; }

        public object ByteStream { get; set; }

        public object objStream { get; set; }

        public object base64 { get; set; }

        /// <summary>
        /// TypeOfImage is a bool, so it can hold only two states and defaults to false.
        /// </summary>
        public bool TypeOfImage { get; set; }

        public string Caption { get; set; }

        public bool IsDeleted { get; set; }


    }

    /// <summary>
    /// Links a timing to a regimen and a medicine through MyRxRegularId and MyMedicineId. IsCustom
    /// is a bool here but an int in ObjPatientsRxRegularRxSosList.
    /// </summary>
    public class ObjPatientsRxTimingsList
    {
        public int MyRxTimingsId { get; set; }

        public int RxTimingId { get; set; }

        public string RxTimingName { get; set; }

        public int MyRxRegularId { get; set; }

        public bool IsCustom { get; set; }

        /// <summary>
        /// TimingsName is typed Object, so readers cast it to whatever was stored, while RxTime is
        /// a plain string with no time format enforced.
        /// </summary>
        public Object TimingsName { get; set; }

        public string RxTime { get; set; }

        public int MyMedicineId { get; set; }

        public int UserId { get; set; }

        public int CreatedBy { get; set; }

        public int UpdatedBy { get; set; }

        public string RefreshDateTime { get; set; }

        public int ScheduleId { get; set; }

    }

    public class ObjPatientsRxRegularRxSosList
    {
        /// <summary>
        /// Carries MyRxRegularId and MyRxSosId together with the IsSos flag, and an id that was not
        /// set stays 0.
        /// </summary>
        public int MyMedicineId { get; set; }

        public int UserId { get; set; }

        public string ModeOfType { get; set; }

        public int RxTypeId { get; set; }

        public int MedicineProductId { get; set; }

        public string MedicineName { get; set; }

        /// <summary>
        /// PowerValue is a string here but a decimal in ObjMedicineSchedule, so moving it across
        /// needs parsing, e.g. decimal.Parse("500") gives 500.
        /// </summary>
        public string PowerValue { get; set; }

        public int PowerUomId { get; set; }

        public string PowerUomName { get; set; }

        /// <summary>
        /// Dosage is a decimal and Duration an int, each stored next to its unit id and name, and
        /// nothing checks that the id and name agree.
        /// </summary>
        public decimal Dosage { get; set; }

        public int DosageuomId { get; set; }

        public int Duration { get; set; }

        public string DurationUomName { get; set; }

        public int DurationUomId { get; set; }

        public int MedicineFrequencyId { get; set; }

        public string MedicineFrequencyName { get; set; }

        public int CreatedBy { get; set; }

        public int UpdatedBy { get; set; }

        public string LanguageType { get; set; }

        public string RefreshDateTime { get; set; }

        public string RxTypeName { get; set; }

        public string RxTypeSymbol { get; set; }

        public string DosageUOMname { get; set; }

        /// <summary>
        /// MedicineStartDate and MedicineEndDate are strings, so nothing here checks that the end
        /// comes after the start.
        /// </summary>
        public string MedicineStartDate { get; set; }

        public string MedicineEndDate { get; set; }

        public bool IsSos { get; set; }

        public int MyRxRegularId { get; set; }

        public int ScheduleId { get; set; }

        public int MyRxSosId { get; set; }

        public string SosText { get; set; }

        public int StatusID { get; set; }

        public string MedicineStatusname { get; set; }

        public string StatusDateTime { get; set; }

        public int EntityTypeID { get; set; }

        /// <summary>
        /// IsCustom is an int here, so it accepts any integer, not only 0 or 1.
        /// </summary>
        public int IsCustom { get; set; }

        public string MedicineImageName { get; set; }

        public Object TimingsName { get; set; }

        public int ReasonID { get; set; }

        public string ReasonName { get; set; }

        /// <summary>
        /// MedicineImageBytes and ByteStream are object while MedicinePhotoThumbnailBytes is a
        /// string, so each image member needs its own handling.
        /// </summary>
        public object MedicineImageBytes { get; set; }

        public string MedicinePhotoThumbnailBytes { get; set; }

        public object ByteStream { get; set; }

        public int SelectTop { get; set; }

        public bool MyRxIsDeleted { get; set; }

        public bool MyRxIsUpdated { get; set; }

    }

    /// <summary>
    /// Has the same ten members as the other three regimen delete and update lists, except that
    /// MedicineStatusname and ReasonName are object here rather than string. Copying into the
    /// string versions needs a cast or ToString.
    /// </summary>
    public class ObjRxRegularDeleteList
    {
        public int MyRxRegularId { get; set; }

        public bool MyRxIsDeleted { get; set; }

        public bool MyRxIsUpdated { get; set; }

        public int MyMedicineId { get; set; }

        public int MyRxSosId { get; set; }

        public int MyRxTimingsId { get; set; }

        public int StatusID { get; set; }

        public object MedicineStatusname { get; set; }

        public int ReasonID { get; set; }

        public object ReasonName { get; set; }
    }

    /// <summary>
    /// Identical in members and types to ObjRxRegSosTimingDeleteList and
    /// ObjRxRegSosTimingUpdateList, yet a distinct type, so values are copied property by property.
    /// </summary>
    public class ObjRxRegularUpdateList
    {
        public int MyRxRegularId { get; set; }

        public bool MyRxIsDeleted { get; set; }

        public bool MyRxIsUpdated { get; set; }

        public int MyMedicineId { get; set; }

        public int MyRxSosId { get; set; }

        public int MyRxTimingsId { get; set; }

        public int StatusID { get; set; }

        public string MedicineStatusname { get; set; }

        public int ReasonID { get; set; }

        public string ReasonName { get; set; }
    }

    /// <summary>
    /// Carries MyRxRegularId, MyRxSosId and MyRxTimingsId together, so a single object can refer to
    /// a regimen, an SOS entry and a timing at once.
    /// </summary>
    public class ObjRxRegSosTimingDeleteList
    {
        public int MyRxRegularId { get; set; }

        public bool MyRxIsDeleted { get; set; }

        public bool MyRxIsUpdated { get; set; }

        public int MyMedicineId { get; set; }

        public int MyRxSosId { get; set; }

        public int MyRxTimingsId { get; set; }

        public int StatusID { get; set; }

        public string MedicineStatusname { get; set; }

        public int ReasonID { get; set; }

        public string ReasonName { get; set; }
    }

    /// <summary>
    /// Same members as ObjRxRegSosTimingDeleteList. Only the class name separates the two.
    /// </summary>
    public class ObjRxRegSosTimingUpdateList
    {
        
        public int MyRxRegularId { get; set; }

        public bool MyRxIsDeleted { get; set; }

        public bool MyRxIsUpdated { get; set; }

        public int MyMedicineId { get; set; }

        public int MyRxSosId { get; set; }

        public int MyRxTimingsId { get; set; }

       public  int StatusID{ get; set; }

        public string MedicineStatusname { get; set; }

        public int ReasonID { get; set; }

        public string ReasonName { get; set; }
    }

    /// <summary>
    /// ReportId with IsDeleted and IsUpdated. It has the same shape as ObjReportDeleteList, and
    /// both flags default to false.
    /// </summary>
    public class ObjReportUpdateList
    {
        public int ReportId { get; set; }

        public bool IsDeleted { get; set; }

        public bool IsUpdated { get; set; }
    }

    /// <summary>
    /// Same three members as ObjReportUpdateList, kept as its own type.
    /// </summary>
    public class ObjReportDeleteList
    {
        public int ReportId { get; set; }

        public bool IsDeleted { get; set; }

        public bool IsUpdated { get; set; }
    }

    /// <summary>
    /// Has only IsDeleted, with no IsUpdated, keyed by ReportPhotoId.
    /// </summary>
    public class ObjReportPhotoDeleteList
    {
        public int ReportPhotoId { get; set; }

        public bool IsDeleted { get; set; }
    }

    /*MedSchedule List*/
    public class MedScheduleListModel
    {
        /// <summary>
        /// Pairs an IsSuccessful flag and two message strings with four lists. Each list starts
        /// null until assigned, so readers check for null before iterating, and an empty list is
        /// not the same as null.
        /// </summary>
        public Boolean IsSuccessful { get; set; }

        public String ErrorMessage { get; set; }

        public String SuccessMessage { get; set; }

        public IList<ObjMedicineSchedule> objmedicineschedulelist { get; set; }

        public IList<ObjMedicineDetails> objMedicineDetialslist { get; set; }

        public IList<ObjMyMedicinePrescriptionList> ObjMyMedicinePrescriptionList { get; set; }

        public IList<ObjMyPrescriptionAttachmentsListPres> ObjMyPrescriptionAttachmentsList { get; set; }

    }

    /// <summary>
    /// Powered, Dosage and PowerValue are decimals, while TotalDosage is a string here but a
    /// decimal in ObjMedicineDetails.
    /// </summary>
    public class ObjMedicineSchedule
    {
        public Int32 MedicineScheduleId { get; set; }

        public Int32 Medicinetype { get; set; }

        public decimal Powered { get; set; }

        public decimal Dosage { get; set; }

        public Int32 DosageuomId { get; set; }

        public String MedicineName { get; set; }

        public String MedicineScheduleDate { get; set; }

        public decimal PowerValue { get; set; }

        public Int32 PowerUomId { get; set; }

        /// <summary>
        /// MedicineScheduleDate and MedicineScheduleTime are separate strings, so any combined
        /// date-time must be built by the reader.
        /// </summary>
        public String MedicineScheduleTime { get; set; }

        public Int32 MyMedicineId { get; set; }

        public Int32 UserId { get; set; }

        public Int32 MyRxRegularId { get; set; }

        public Int32 MyRxTimingsID { get; set; }

        public Int32 RxTimingId { get; set; }

        public Int32 CreatedBy { get; set; }

        public Int32 UpdatedBy { get; set; }

        public Int32 MedicinetypeId { get; set; }

        public string DosageUOMname { get; set; }

        public string RxTimingName { get; set; }

        public string RxTypeName { get; set; }

        public string RxTypeSymbol { get; set; }

        public string MedicineTypeName { get; set; }

        public string TotalDosage { get; set; }

        public string LanguageType { get; set; }

        public string RefreshDateTime { get; set; }

        public string PowerUOMName { get; set; }

        public string MedicineStatus { get; set; }

        public string MedicineStatusDateTime { get; set; }

        public string MedicineImagename { get; set; }

        public string MedicineImageURL { get; set; }

        /// <summary>
        /// A Byte[] property stores the array reference it is given, so later writes to that array
        /// show through this property.
        /// </summary>
        public Byte[] MedicineThumbNailBytes { get; set; }

        public int ScheduleId { get; set; }

        public int StatusID { get; set; }

        public string MedicineStatusname { get; set; }

        public string StatusDateTime { get; set; }
    }

    /// <summary>
    /// NoOfTimes, Dosage and TotalDosage are independent members. Setting NoOfTimes to 3 and Dosage
    /// to 2 leaves TotalDosage at 0 unless 6 is assigned.
    /// </summary>
    public class ObjMedicineDetails
    {
        public Int32 UserID { get; set; }

        public Int32 MyMedicinePrescriptionID { get; set; }

        public Int32 MyRxRegularID { get; set; }

        public String MedicineName { get; set; }

        public Int32 NoOfTimes { get; set; }

        public decimal Dosage { get; set; }

        public decimal TotalDosage { get; set; }

        public Int32 DosageUomID { get; set; }

        public String DosageUomName { get; set; }

        public Int32 Duration { get; set; }

        public string LanguageType { get; set; }

        public string RefreshDateTime { get; set; }
    }

    public class ObjMyMedicinePrescriptionList
    {
        /// <summary>
        /// Repeats the leading members of ObjDoctorPatientPrescriptionList and adds CountryName,
        /// while leaving out the user name, phone and deletion flags.
        /// </summary>
        public int UserId { get; set; }

        public Int32 DoctorID { get; set; }

        public String DateOfPrescription { get; set; }

        public String HospitalName { get; set; }

        public int UpdatedBy { get; set; }

        public string LanguageType { get; set; }

        public string RefreshDateTime { get; set; }

        public Int32 MyMedicineId { get; set; }

        public string DoctorFullName { get; set; }

        public string PrescriptionEndDate { get; set; }

        public string ProblemDetails { get; set; }

        public bool IsPharmacyResponded { get; set; }

        public int StatusID { get; set; }

        public string PrescriptionStatusName { get; set; }

        public string StatusDatetime { get; set; }

        /// <summary>
        /// These three related lists are typed Object, so a reader must cast them. Using "as" with
        /// the wrong type gives null instead of throwing.
        /// </summary>
        public Object objMyPrescriptionAttachmentsList { get; set; }

        public Object objMyRxRegularRxSosList { get; set; }

        public Object ObjUserDoctorList { get; set; }

        public string Caption { get; set; }

        public int CountryID { get; set; }

        public string CountryName { get; set; }

        public string CountryCode { get; set; }

        public string DiscontinuedReason { get; set; }

        public string LastOrderedDate { get; set; }
    }

    public class ObjMyPrescriptionAttachmentsListPres
    {
        public Int32 PrescriptionAttachmentID { get; set; }

        public Int32 MyMedicineID { get; set; }

        public Int32 UserId { get; set; }

        /// <summary>
        /// ByteStream and PrescriptionThumbNailBytes are strings here, unlike the object-typed
        /// streams in the photo and medicine classes.
        /// </summary>
        public string ByteStream { get; set; }

        public string PrescriptionThumbNailBytes { get; set; }

        public String PrescriptionImagename { get; set; }

        public Int32 CreatedBy { get; set; }

        public Int32 UpdatedBy { get; set; }

        public string LanguageType { get; set; }

        public string RefreshDateTime { get; set; }

        public string Caption { get; set; }

        /// <summary>
        /// Flag is a bool with no other meaning fixed in this class, and it defaults to false.
        /// </summary>
        public bool Flag { get; set; }
    }


    public class ThreadDetailsModel
    {

        /// <summary>
        /// SuccessMessage and ErrorMessage are Object here but String in MedScheduleListModel, so
        /// the two response shapes need different handling.
        /// </summary>
        public bool IsSuccessful { get; set; }

        public Object SuccessMessage { get; set; }

        public bool MRcode { get; set; }

        public Object ErrorMessage { get; set; }

        public bool IsMemberDeleted { get; set; }

        /// <summary>
        /// Each of the fourteen IList properties starts null, so consumers must check each one
        /// before use.
        /// </summary>
        public IList<ObjDeletePostThreadList> objDeletePostThreadList { get; set; }

        public IList<ObjMyReportList> ObjMyReportList { get; set; }

        public IList<ObjMyPrescriptionsList> ObjMyPrescriptionsList { get; set; }

        public IList<ObjReportNowPostList> objReportNowPostList { get; set; }

        public IList<ObjTextPostedList> objTextPostedList { get; set; }

        public IList<ObjAudioPostedList> objAudioPostedList { get; set; }

        public IList<ObjVideoPostedList> objVideoPostedList { get; set; }

        public IList<ObjPhotoPostedList> objPhotoPostedList { get; set; }

        public IList<ObjReportNowThreadDetailsList> objReportNowThreadDetailsList { get; set; }

        public IList<ObjReportNowThreadDelete> objReportNowThreadDelete { get; set; }

        public IList<ObjLastThreadNumberList> objLastThreadNumberList { get; set; }

        public IList<ObjMyReportPhotosList> ObjMyReportPhotosList { get; set; }

        public IList<ObjThreadUpdateList> objThreadUpdateList { get; set; }

        public IList<ObjDoctorAssignedList> ObjDoctorAssignedList { get; set; }

    }

    public class ObjDoctorAssignedList
    {
        /// <summary>
        /// AssignToDoctor is an int stored against ThreadID, and 0 is what it reads when never set.
        /// </summary>
        public int ThreadID { get; set; }

        public int AssignToDoctor { get; set; }
    }


    public class ObjDeletePostThreadList
    {
        /// <summary>
        /// ThreadID and PostID identify the post, and IsDeleted defaults to false.
        /// </summary>
        public Int32 ThreadID { get; set; }

        public Int32 PostID { get; set; }

        public Boolean IsDeleted { get; set; }
    }

    public class ObjReportNowThreadDetailsList
    {
        /// <summary>
        /// One flat row that combines thread, post, content, country and doctor fields. Linkid,
        /// LinkPostId and PostLinkId are three separate int members.
        /// </summary>
        public int ThreadID { get; set; }

        public int UserId { get; set; }

        public String Title { get; set; }

        public int RoleID { get; set; }

        public string Masked { get; set; }

        /// <summary>
        /// Spelled RefershDateTime here, and only exact-name matches reach it.
        /// </summary>
        public string RefershDateTime { get; set; }

        public string Username { get; set; }

        public string FirstName { get; set; }

        public string CreatedDate { get; set; }

        public string LastUpdated { get; set; }

        public string ContentType { get; set; }

        /// <summary>
        /// LastThreadId is Int32 here but decimal in ObjLastThreadNumberList, so copying it across
        /// needs a conversion.
        /// </summary>
        public Int32 LastThreadId { get; set; }

        public string TextMessage { get; set; }

        public string PostTimeStamp { get; set; }

        public Int32 Linkid { get; set; }

        public string Owner { get; set; }

        public Int32 LinkPostId { get; set; }

        public bool ForwardStatus { get; set; }

        public int CreatedBy { get; set; }

        public int ThreadPostId { get; set; }

        public int ParentID { get; set; }

        public bool PostRestrict { get; set; }

        public bool ThreadRestrict { get; set; }

        public int PostId { get; set; }

        public int PostLinkId { get; set; }

        public bool IsDeleted { get; set; }

        /// <summary>
        /// PostStatusType, ForwardStatusType and CountryCode are Object, so any value type or
        /// reference can be stored and readers must cast.
        /// </summary>
        public Object PostStatusType { get; set; }

        public Object ForwardStatusType { get; set; }

        public string PhotoPath { get; set; }

        public string ImageFileName { get; set; }

        public string ThumbnailBytes { get; set; }

        public int ContentTypeId { get; set; }

        public string ContentTypeName { get; set; }

        public string ContentImageBytes { get; set; }

        public int CountryID { get; set; }

        public Object CountryCode { get; set; }

        public int ActiveStatus { get; set; }

        public string ActiveStatusName { get; set; }

        public int AssignToDoctor { get; set; }

        public string DoctorName { get; set; }

        public string StatusName { get; set; }

        public int DoctorID { get; set; }

        public Boolean ThreadIsUpdated { get; set; }
    }

    public class ObjReportNowThreadDelete
    {
        /// <summary>
        /// Carries only ThreadID, Title and IsDeleted for a thread.
        /// </summary>
        public Int32 ThreadID { get; set; }

        public String Title { get; set; }

        public Boolean IsDeleted { get; set; }
    }

    public class ObjLastThreadNumberList
    {
        /// <summary>
        /// A decimal LastThreadId converts to int only with an explicit cast. That cast drops any
        /// fraction toward zero, so 12.7 becomes 12, and it throws OverflowException beyond the int
        /// range.
        /// </summary>
        public decimal LastThreadId { get; set; }
    }

    public class ObjReportNowPostList
    {
        public int PostId { get; set; }

        public int ThreadID { get; set; }

        public int UserId { get; set; }

        public int ParentID { get; set; }

        /// <summary>
        /// sequenceid is a decimal while every other id in this class is an int.
        /// </summary>
        public decimal sequenceid { get; set; }

        public string Username { get; set; }

        public string PhoneNumber { get; set; }

        public string Masked { get; set; }

        public bool ForwardStatus { get; set; }

        public string RefreshDateTime { get; set; }

        public bool PostRestrict { get; set; }

        public bool ThreadRestrict { get; set; }

        public bool IsDeleted { get; set; }

        /// <summary>
        /// LastPostID is held on each post row, and it reads 0 when not assigned.
        /// </summary>
        public int LastPostID { get; set; }

        public int CreatedBy { get; set; }

        public string CreatedDate { get; set; }

        public string UserImageFileName { get; set; }

        public string UserThumbnailBytes { get; set; }
    }

    public class ObjTextPostedList
    {
        /// <summary>
        /// Keyed by TextPostedId and linked to its thread and post through ThreadID and PostId.
        /// </summary>
        public int TextPostedId { get; set; }

        public int ThreadID { get; set; }

        public int PostId { get; set; }

        public string Text { get; set; }

        public string CreatedDate { get; set; }

        public int CreatedBy { get; set; }

        public string RefreshDateTime { get; set; }
    }

    public class ObjAudioPostedList
    {
        /// <summary>
        /// Base64 and ByteStream are strings here, unlike the object-typed versions in
        /// ObjPatientReportPhotosList. ContentLength is an int limited to 2,147,483,647.
        /// </summary>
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
    }



}
