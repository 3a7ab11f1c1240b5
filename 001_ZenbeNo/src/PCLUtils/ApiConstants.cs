/*
 * Holds the web API endpoint addresses together with many static fields that screens use to hand
 * values to one another. BaseURL is chosen once, when the class is first used: it comes from the
 * ZENBENO_API_URL environment variable, or else from AzureURL_Jay. Every endpoint string is then
 * built in that same initialization by appending a controller/action path to BaseURL. C# runs
 * static field initializers in textual order, so BaseURL must stay declared above every field that
 * concatenates it. The remaining static fields hold no logic: one page writes a value and a later
 * page reads it, and the value stays until some code writes over it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZenbeNo.XAML;
using ZenbeNo.Services.DataBase.MasterTables;
using ZenbeNo.Services.DataBase.Tables;

namespace ZenbeNo.PCLUtils
{
    /// <summary>
    /// The class itself is not static, but every member is static or const, so an instance gives
    /// access to nothing extra.
    /// </summary>
    public class ApiConstants
    {
        /// <summary>
        /// These are fixed host addresses. AzureURL_Jay supplies the default for BaseURL and
        /// DevBlobURL supplies BlobURL. Both are copied at type initialization, so assigning new
        /// values to them at runtime changes neither BaseURL nor BlobURL.
        /// </summary>
        public static string AzureUATURL = "http://uat-api.example/api/";
        public static string DevBlobURL = "https://dev-storage.example/image/";
        public static string AzureDevURL = "https://dev-api.example/api/";
        public static string AzureURL_Jay = "https://api.example/api/";
        public static string BaseURL = System.Environment.GetEnvironmentVariable("ZENBENO_API_URL") ?? AzureURL_Jay;
        /// <summary>
        /// BlobURL is taken from DevBlobURL and depends neither on BaseURL nor on the environment
        /// variable, so pointing the API at another host leaves blob addresses unchanged.
        /// </summary>
        public static string BlobURL = DevBlobURL;

        /// <summary>
        /// These are the master-data endpoints, each a plain concatenation evaluated in declaration
        /// order. If one were moved above BaseURL, it would concatenate a still-null BaseURL. C#
        /// treats null as empty in string +, so only the relative path, such as
        /// Master/GetCountryCodeMaster, would remain.
        /// </summary>
        public static string GetCountryCodeMaster = BaseURL + "Master/GetCountryCodeMaster";   
        public static string GetGenderMasterList = BaseURL + "Master/GetGenderMasterList";   
        public static string GetContactTypeMasterList = BaseURL + "Master/GetContactTypeMasterList";   
        public static string GetTitleList = BaseURL + "Master/GetTitleList";
        public static string GetAddressTypeMasterList = BaseURL + "Master/GetAddressTypeMasterList";
        public static string GetLanguageTypeMasterList = BaseURL + "Master/GetLanguageTypeMasterList";
        public static string UpdateDoctorImage = BaseURL + "Master/UpdateDoctorImage";
        public static string GetSpcializationMaster = BaseURL + "Master/GetSpcializationMaster";        
        public static string GetQualificationMaster = BaseURL + "Master/GetQualificationMaster";        
        public static string GetSocialNetworkMaster = BaseURL + "Master/GetSocialNetworkMaster";        
        public static string GetHospitalNamesList = BaseURL + "Hospital/GetHospitalNamesList";        
        public static string GetBlobUrl = BaseURL + "Master/GetBlobUrl";
        public static string GetDoctorPraticeMasters = BaseURL + "Master/GetDoctorPraticeMasters";
        public static string GetDaysMaster = BaseURL + "Master/GetDaysMaster";
        public static string GetHealthCommentMaster = BaseURL + "Master/GetHealthCommentMaster";
        public static string GetUOMMaster = BaseURL + "Master/GetUOMMaster";
        public static string GetGroupOfUOMMaster = BaseURL + "Master/GetGroupOfUOMMaster";
        public static string GetAllergyMasterList = BaseURL + "Master/GetAllergyMasterList";
        public static string GetSeverityMasterList = BaseURL + "Master/GetSeverityMasterList";
        public static string GetConsumptionMaster = BaseURL + "Master/GetConsumptionMaster";
        public static string GetMedicineFrequencyMaster = BaseURL + "Master/GetMedicineFrequencyMaster";
        public static string GetDosageUomMaster = BaseURL + "Master/GetDosageUomMaster";
        public static string GetRxTimingsMaster = BaseURL + "Master/GetRxTimingsMaster";
        public static string GetRxTypeMaster = BaseURL + "Master/GetRxTypeMaster";
        /// <summary>
        /// The path segment, not the position in this list, decides the controller:
        /// GetUserRxTimings goes to MyMedicinePrescription although it sits among the Master
        /// entries.
        /// </summary>
        public static string GetUserRxTimings = BaseURL + "MyMedicinePrescription/GetUserRxTimings";
        public static string GetDurationMaster = BaseURL + "Master/GetDurationMaster";
        public static string GetPowerUomMaster = BaseURL + "Master/GetPowerUomMaster";
        public static string GetMedicineUomMaster = BaseURL + "Master/GetMedicineUomMaster";

        /// <summary>
        /// These are the medicine schedule endpoints. GetMedicinesByScheduleID goes to the Doctors
        /// controller, unlike its neighbours, which use MyMedicinePrescription.
        /// </summary>
        public static string SaveMedicinebyScheduleID = BaseURL + "MyMedicinePrescription/SaveMedicinebyScheduleID";
        public static string CheckMedicineSchedulesForUser = BaseURL + "MyMedicinePrescription/CheckMedicineSchedulesForUser";
        public static string SaveUserMultiRxTimings = BaseURL + "MyMedicinePrescription/SaveUserMultiRxTimings";
        public static string GetMedicinesByScheduleID = BaseURL + "Doctors/GetMedicinesByScheduleID";
        public static string UpdateMedicineSchedule = BaseURL + "MyMedicinePrescription/UpdateMedicineSchedule";


        public static string GetDoctorsDetailsProfile = BaseURL + "Doctors/GetDoctorsDetailsProfile";
        /// <summary>
        /// GetDoctorProfile builds exactly the same address as GetDoctorsDetailsProfile, so either
        /// name reaches the same action.
        /// </summary>
        public static string GetDoctorProfile = BaseURL + "Doctors/GetDoctorsDetailsProfile";
        public static string GetHsUsers = BaseURL + "Doctors/GetHsUsers";
        
        /// <summary>
        /// These doctor-profile save endpoints are followed by matching Get and Delete groups, and
        /// all three groups share the Doctors controller prefix.
        /// </summary>
        public static string SaveDoctorContactDetails = BaseURL + "Doctors/SaveDoctorContactDetails";
        public static string SaveDoctorExperience = BaseURL + "Doctors/SaveDoctorExperience";
        public static string SaveDoctorSpecialization = BaseURL + "Doctors/SaveDoctorSpecialization";
        public static string SaveDoctorQualification = BaseURL + "Doctors/SaveDoctorQualification";
        public static string SaveDoctorHospitalAssociation = BaseURL + "Doctors/SaveDoctorHospitalAssociation";
        public static string SaveDoctorAddressDetails = BaseURL + "Doctors/SaveDoctorAddressDetails";

        public static string GetDoctorContactDetails = BaseURL + "Doctors/GetDoctorContactDetails";
        public static string GetDoctorQualification = BaseURL + "Doctors/GetDoctorQualification";
        public static string GetDoctorExperience = BaseURL + "Doctors/GetDoctorExperience";
        public static string GetDoctorSpecialization = BaseURL + "Doctors/GetDoctorSpecialization";
        public static string GetDoctorHospitalAssociation = BaseURL + "Doctors/GetDoctorHospitalAssociation";
        public static string UpdateDoctorDetails = BaseURL + "Doctors/UpdateDoctorDetails";
        public static string SaveDoctorAlternateAddress = BaseURL + "Doctors/SaveDoctorAlternateAddress";
        public static string GetDoctorAddressDetails = BaseURL + "Doctors/GetDoctorAddressDetails";        
        public static string SaveDoctorAssistantDetails = BaseURL + "Doctors/SaveDoctorAssistantDetails";
        public static string GetDoctorAssistantDetails = BaseURL + "Doctors/GetDoctorAssistantDetails";
        public static string GetDoctorSocialNetworks = BaseURL + "Doctors/GetDoctorSocialNetworks";
        public static string SaveDoctorSocialNetworksDetails = BaseURL + "Doctors/SaveDoctorSocialNetworksDetails";

        public static string DeleteDoctorContactDetails = BaseURL + "Doctors/DeleteDoctorContactDetails";
        public static string DeleteDoctorSpecialization = BaseURL + "Doctors/DeleteDoctorSpecialization";
        public static string DeleteDoctorSocialConnects = BaseURL + "Doctors/DeleteDoctorSocialConnects";
        public static string DeleteDoctorHospitalAssociation = BaseURL + "Doctors/DeleteDoctorHospitalAssociation";
        public static string DeleteDoctorAssistant = BaseURL + "Doctors/DeleteDoctorAssistant";
        public static string DeleteDoctorPlaceOfPractice = BaseURL + "Doctors/DeleteDoctorPlaceOfPractice";
        public static string DeleteDoctorQualification = BaseURL + "Doctors/DeleteDoctorQualification";

        /// <summary>
        /// SaveDoctorPlaceOfPractice and GetDoctorPlaceOfPracticeDetails pair with
        /// DeleteDoctorPlaceOfPractice above.
        /// </summary>
        public static string SaveDoctorPlaceOfPractice = BaseURL + "Doctors/SaveDoctorPlaceOfPractice";
        public static string GetDoctorPlaceOfPracticeDetails = BaseURL + "Doctors/GetDoctorPlaceOfPracticeDetails";

        public static string GetDoctorHospitalList = BaseURL + "Doctors/GetDoctorHospitalList";
        public static string UpdateChangePin = BaseURL + "Doctors/UpdateChangePin";
        public static string UpdateDoctorChangePhoneNumber = BaseURL + "Doctors/UpdateDoctorChangePhoneNumber";
        /// <summary>
        /// The field name and the action differ here: the request goes to
        /// Doctors/DocForgotPassword, the same address that DocForgotPassword holds further down.
        /// </summary>
        public static string ForgotPassword = BaseURL + "Doctors/DocForgotPassword";
        /// <summary>
        /// These four delete endpoints leave the Doctors controller and go to Prescription,
        /// MyReports and MyMedicinePrescription.
        /// </summary>
        public static string DeleteUploadPrescriptionAttachments = BaseURL + "Prescription/DeleteUploadPrescriptionAttachments";
        public static string DeleteMyReportPhoto = BaseURL + "MyReports/DeleteMyReportPhoto";
        public static string DeleteMyReportBasedOnReportID = BaseURL + "MyReports/DeleteMyReportBasedOnReportID";
        public static string DeletePrescription = BaseURL + "MyMedicinePrescription/DeletePrescription";

        /// <summary>
        /// These are the patient-management endpoints, all under the Doctors controller.
        /// </summary>
        public static string CheckThreadCount = BaseURL + "Doctors/CheckThreadCount";
        public static string GetMyPatients = BaseURL + "Doctors/GetMyPatients";
        public static string GetPatientProfile = BaseURL + "Doctors/GetPatientProfile";
        public static string SearchPatients = BaseURL + "Doctors/SearchPatients";
        public static string SaveSendOtp = BaseURL + "Doctors/SaveSendOtp";
        public static string UpdateAddPatients = BaseURL + "Doctors/UpdateAddPatients";
        /// <summary>
        /// GetAllPatients holds the same address as SearchPatients, so both reach one action.
        /// </summary>
        public static string GetAllPatients = BaseURL + "Doctors/SearchPatients";
        public static string GetAllPrescriptions = BaseURL + "Doctors/SaveSendOtp";
        public static string SearchPatientsByPhoneNumber = BaseURL + "Doctors/SearchPatientsByPhoneNumber";
        public static string UpdatePatientStatus = BaseURL + "Doctors/UpdatePatientStatus";
        public static string SearchPatientsByUserPhoneNumber = BaseURL + "Doctors/SearchPatientsByUserPhoneNumber";
        public static string UpdatePatientConnectionStatusByDoctorID = BaseURL + "Doctors/UpdatePatientConnectionStatusByDoctorID";
        public static string DeletePatientByDoctorID = BaseURL + "Doctors/DeletePatientByDoctorID";
        public static string ResendOtp = BaseURL + "Doctors/ResendOtp";
        public static string UpdatePatientStatusToRejected = BaseURL + "Doctors/UpdatePatientStatusToRejected";
        public static string GetMyPatientsInActive = BaseURL + "Doctors/GetMyPatientsInActive";

        public static string UpdateArchiveToActiveByDoctorId = BaseURL + "Doctors/UpdateArchiveToActiveByDoctorId";

        /// <summary>
        /// These are the health-record endpoints in the User controller. SaveHabitsInfo maps to the
        /// action SaveHabits, so the field name and the path differ.
        /// </summary>
        public static string GetBMIInfo = BaseURL + "User/GetBMIInfo";
        public static string GetBPinfo = BaseURL + "User/GetBPinfo";
        public static string GetAllergiesInfo = BaseURL + "User/GetAllergiesInfo";
        public static string GetDiabeticInfo = BaseURL + "User/GetDiabeticInfo";
        public static string SaveDiabeticInfo = BaseURL + "User/SaveDiabeticInfo";
        public static string GetCholesterolInfo = BaseURL + "User/GetCholesterolInfo";
        public static string GetUserHabits = BaseURL + "User/GetUserHabits";
        public static string SaveHabitsInfo = BaseURL + "User/SaveHabits";
        public static string SaveAllergiesInfo = BaseURL + "User/SaveAllergiesInfo";
        public static string SaveBMIInfo = BaseURL + "User/SaveBMIInfo";
        public static string GetBMIHistroyInfo = BaseURL + "User/GetBMIHistroyInfo";
        public static string SaveBPinfo = BaseURL + "User/SaveBPinfo";
        public static string GetBPHistoryInfo = BaseURL + "User/GetBPHistoryInfo";
        public static string SaveCholesterolInfo = BaseURL + "User/SaveCholesterolInfo";
        public static string GetCholesterolHistoryInfo = BaseURL + "User/GetCholesterolHistoryInfo";
        public static string GetDiabeticHistoryInfo = BaseURL + "User/GetDiabeticHistoryInfo";

        /// <summary>
        /// All three fields resolve to Doctors/GetPatientMedicines. Any difference between the
        /// active and inactive results therefore comes from the request each caller makes, not from
        /// the address.
        /// </summary>
        public static string GetPatientMedicines = BaseURL + "Doctors/GetPatientMedicines";
        public static string GetPatientMedicinesList = BaseURL + "Doctors/GetPatientMedicines";
        public static string GetPatientMedInActList = BaseURL + "Doctors/GetPatientMedicines";
        public static string CheckUserMedTimings = BaseURL + "Doctors/CheckUserMedTimings";
        public static string SaveSchedules = BaseURL + "MyMedicinePrescription/SaveSchedules";

        /// <summary>
        /// These schedule and status endpoints for taking or skipping medicines all live in the
        /// MyMedicinePrescription controller.
        /// </summary>
        public static string GetMedicineSchedule = BaseURL + "MyMedicinePrescription/GetMedicineSchedule";
        public static string GetMedicineDetails = BaseURL + "MyMedicinePrescription/GetMedicineDetails";
        public static string UpdateAllMedicineScheduleStatusToSkip = BaseURL + "MyMedicinePrescription/UpdateAllMedicineScheduleStatusToSkip";
        public static string SkipScheduledMedicine = BaseURL + "MyMedicinePrescription/SkipScheduledMedicine";
        public static string UpdateAllMedicineScheduleStatusAsTaken = BaseURL + "MyMedicinePrescription/UpdateAllMedicineScheduleStatusAsTaken";
        public static string GetMyMedicinePrescription = BaseURL + "MyMedicinePrescription/GetMyMedicinePrescription";

        /// <summary>
        /// Several pairs below share one address: GetPatientDiscussionList and its InActive
        /// variant, the two GetReportNowThreads fields, GetUserDoctorThreadPostList and
        /// GetReportNowInitialThreadsPostList, and GetFindingandInvestigation and its InAct
        /// variant. Any difference between the members of a pair comes from what the caller sends.
        /// </summary>
        public static string GetPatientTopDiscussionList = BaseURL + "Doctors/GetPatientTopDiscussionList";
        public static string GetPatientDiscussionList = BaseURL + "Doctors/GetPatientDiscussionList";
        public static string GetPatientDiscussionListInActive = BaseURL + "Doctors/GetPatientDiscussionList";
        public static string GetReportNowThreadsActive = BaseURL + "Today/GetTodayReportNowMyThreads";
        public static string GetReportNowThreadsInActive = BaseURL + "Today/GetTodayReportNowMyThreads";
        public static string GetReportNowInitialThreadsPostList = BaseURL + "Today/GetReportNowInitialThreadsPostList";
        /// <summary>
        /// The field name differs from the action: the request goes to Today/CloseThread.
        /// </summary>
        public static string UpdateThreadasClose = BaseURL + "Today/CloseThread";
        public static string SaveNewPostThreadDetails = BaseURL + "Today/SaveNewPostThreadDetails";
        public static string GetUserDoctorThreadPostList = BaseURL + "Today/GetReportNowInitialThreadsPostList";
        public static string CheckPatientProfileCount = BaseURL + "Doctors/CheckPatientProfileCount";
        public static string GetDoctorThreadReply = BaseURL + "Today/GetDoctorThreadReply";
        public static string SaveFindingandInvestigation = BaseURL + "Doctors/SaveFindingandInvestigation";
        public static string GetFindingandInvestigation = BaseURL + "Doctors/GetFindingandInvestigation";
        public static string GetFindingandInvestigationInAct = BaseURL + "Doctors/GetFindingandInvestigation";

        /// <summary>
        /// These endpoints work with the FAI records, including the switch from active to inactive.
        /// </summary>
        public static string GetTopFindingAndInvestigation = BaseURL + "Doctors/GetTopFindingAndInvestigation";
        public static string GetFAIRepPreMed = BaseURL + "Doctors/GetFAIRepPreMed";
        public static string UpdateFAIActiveToInActive = BaseURL + "Doctors/UpdateFAIActiveToInActive";
        public static string GetPatientReports = BaseURL + "Doctors/GetPatientReports";

        /// <summary>
        /// Report and prescription endpoints. Test and diagnostic-center masters sit here under the
        /// Master controller, and SaveMyReports goes to MyReports.
        /// </summary>
        public static string GetPatientLatestReports = BaseURL + "Doctors/GetPatientLatestReports";
        public static string GetPatientOldReports = BaseURL + "Doctors/GetPatientOldReports";
        public static string GetPatientReportPhotos = BaseURL + "Doctors/GetPatientReportPhotos";
        public static string GetTestMaster = BaseURL + "Master/GetTestMaster";
        public static string GetDiagnosticCenterMaster = BaseURL + "Master/GetDiagnosticCenterMaster";
        public static string SaveMyReports = BaseURL + "MyReports/SaveMyReports";
        public static string GetPatientPrescriptions = BaseURL + "Doctors/GetPatientPrescriptions";
        /// <summary>
        /// The field name is singular, but the action is GetPatientPrescriptionsPhotos, with a
        /// plural s.
        /// </summary>
        public static string GetPatientPrescriptionPhotos = BaseURL + "Doctors/GetPatientPrescriptionsPhotos";
        public static string GetPatientPrescriptionDetails_Active = BaseURL + "Doctors/GetPatientPrescriptionDetails_Active";  
        public static string GetPatientPrescriptionDetails_INActive = BaseURL + "Doctors/GetPatientPrescriptionDetails_INActive";

        /// <summary>
        /// GetPrescriptionAttachments uses the Pharmacy controller, and the save goes to
        /// MyMedicinePrescription.
        /// </summary>
        public static string GetPrescriptionAttachments = BaseURL + "Pharmacy/GetPrescriptionAttachments";
        public static string SaveMyPrescriptionInMedicinePrescription = BaseURL + "MyMedicinePrescription/SaveMyPrescriptionInMedicinePrescription";       

        /// <summary>
        /// Both fields start at 0 and keep that value until some code assigns them, so a reader
        /// that runs before that assignment gets 0.
        /// </summary>
        public static int LoginDoctorID = 0;
        public static int LoginDoctorRoleID = 0;

        /// <summary>
        /// This profile-editing state is shared between screens. The strings start as empty rather
        /// than null, and the two Refresh fields are plain ints starting at 0 with no bounds.
        /// </summary>
        public static bool IsEditProfile = false;
        public static string FirstName = "";
        public static string LastName = "";
        public static string Description = "";
        public static bool IsPrivacy = false;
        public static int DoctorDBRefresh = 0;
        public static int DoctorProfileRefresh = 0;

        /// <summary>
        /// The doctor location values are all held as text, including DLatitude and DLongitude, so
        /// any numeric use has to parse them first.
        /// </summary>
        public static string DoctorRegNo = "";
        public static int DSpecializationID = 0;
        public static string DoctorLocation = "";
        public static string DSpecailizationName = "";
        public static string DSpecailizationText = "";
        public static string DGooglePlaceID = "";
        public static string DLatitude = "";
        public static string DLongitude = "";

        /// <summary>
        /// ThreadNewRefresh is an int starting at 0. The three IsFrom flags start false and stay as
        /// set until code resets them.
        /// </summary>
        public static int ThreadNewRefresh = 0;
        public static bool IsFromInActiveTab = false;
        public static bool IsFromMedEdit = false;
        public static bool IsFromPatInActTab = false;

        //for my patient 
        public static string DateofReport = "";
        /// <summary>
        /// ReportTypeID pairs with the ReportType text, and ReDiagonsticTypeID pairs with
        /// ReDiagonsticType. Each field is written separately, so nothing here keeps an ID and its
        /// text in step.
        /// </summary>
        public static int ReportTypeID = 0;
        public static string ReportType = "";
        public static string UserReportType = "";
        public static string ReDiagonsticType = "";
        public static string UserReDiagonsticType = "";
        public static int ReDiagonsticTypeID = 0;
        public static int UserID = 0;
        public static int PatientListRefresh = 0;
        public static string ReplyDiscussionTitle = "";

        //Add Reports.xaml
        public static ObservableCollection<AddReportImages> AddReportPhotos = new ObservableCollection<AddReportImages>();
        /// <summary>
        /// These collections are created once, when the class is first used. ObservableCollection
        /// notifies on Add, Remove and Clear, so a bound view sees changes made in place. If a new
        /// collection is assigned to the field, the view stays on the old instance. The Add and
        /// Edit collections hold different element types.
        /// </summary>
        public static ObservableCollection<patientreportphotos> EditReportPhotos = new ObservableCollection<patientreportphotos>();
        /// <summary>
        /// ReportID starts at 0, like the other numeric IDs in this class.
        /// </summary>
        public static int ReportID = 0;
        //Reply Discussion 
        public static ObservableCollection<AddThreadImages> AddPhotos = new ObservableCollection<AddThreadImages>();
        /// <summary>
        /// These media collections follow the same in-place rule as the report photos.
        /// ThreadReplyPostText starts empty.
        /// </summary>
        public static ObservableCollection<AddVideoImage> AddVideoPhoto = new ObservableCollection<AddVideoImage>();
        public static string ThreadReplyPostText = "";
        public static ObservableCollection<AddAudioImage> AddAudioPhoto = new ObservableCollection<AddAudioImage>();
        //Prescriptions 
        public static string DateofPrescription = "";
        /// <summary>
        /// HospitalNameID and HospitalName are separate fields, so assigning one does not update
        /// the other.
        /// </summary>
        public static int HospitalNameID = 0;
        public static string HospitalName = "";
        public static string ProblemDetails = "";
        /// <summary>
        /// The prescription photos for adding and for editing are held in two distinct collections
        /// of different element types, and they are not kept in step.
        /// </summary>
        public static ObservableCollection<AddImages> AddPrescrptPhotos = new ObservableCollection<AddImages>();
        public static ObservableCollection<patientprescriptionimages> EditPrescrptPhotos = new ObservableCollection<patientprescriptionimages>();
        /// <summary>
        /// PrescriptionID, MedicineID and ThreadID start at 0. PatientDBRefresh is an int counter
        /// and PatiDBRefName a string, both shared between screens.
        /// </summary>
        public static int PrescriptionID = 0;
        public static int MedicineID = 0;
        public static int ThreadID = 0;
        public static int PatientDBRefresh = 0;
        public static string PatiDBRefName = "";
        //For Edit 
        public static int MyPrescID = 0;

        //for UploadPrescription 
        public static bool WithPrescription = true;
        /// <summary>
        /// WithPrescription starts true, unlike most flags here, which start false. ScheduleNavig
        /// starts empty and SchPrescID starts at 0.
        /// </summary>
        public static string ScheduleNavig = "";
        public static int SchPrescID = 0;

        /// <summary>
        /// RxTimings is a List, not an ObservableCollection, so adding to it raises no change
        /// notification to a bound view.
        /// </summary>
        public static List<rxtimingmasters> RxTimings = new List<rxtimingmasters>();
        public static string MasterType = "";
        public static bool IsMedicineImage = false;
        /// <summary>
        /// The medicine form values are held as text, including the UOM and frequency IDs, so
        /// nothing here checks that they are numeric. A reader converting them must handle the
        /// unset starting value.
        /// </summary>
        public static string MedicineType = "";
        public static string MedicineName = "";
        public static string PowerValue = "";
        public static string PowerUOMID = "";
        public static string DosageValue = "";
        public static string DosageUOMID = "";
        public static string DurationValue = "";
        public static string DurationUOMID = "";        
        public static string MedStartDate="";
        public static string MedFrequencyID = "";        
        /// <summary>
        /// ISTimingAdded starts false and stays true once set, until some code resets it.
        /// </summary>
        public static bool ISTimingAdded = false;

        /// <summary>
        /// MedSchDateTime is kept as text, not as a DateTime. DisNewMsg is an int starting at 0.
        /// </summary>
        public static string MedSchDateTime = "";
        public static int DisNewMsg = 0;

        /// <summary>
        /// These values are grouped under the FAI prefix. FIANINID keeps its own spelling and is a
        /// separate field from FAIRepID, FAIPreID and FAIMedID.
        /// </summary>
        public static int FAIRepID = 0;
        public static int FAIPreID = 0;
        public static int FAIMedID = 0;
        public static int MyRepID = 0;
        public static int MyMedID = 0;
        public static string FAINavig = "";
        public static string FAIDate = "";
        public static string FAIProblemDetails = "";
        public static string FAIDescription = "";
        public static string FAIDiagonDescription = "";
        public static string FAIDoctorName = "";
        public static int FIANINID = 0;

        /// <summary>
        /// These static lists keep their entries from one visit to the next until code clears them.
        /// A screen that rebuilds one of them needs to clear it first, or it keeps the earlier
        /// entries.
        /// </summary>
        public static List<patientreportslist> FAIRepCheckList = new List<patientreportslist>();
        public static List<patientprescriptionlist> FAIPreCheckList = new List<patientprescriptionlist>();
        public static List<patientmedicineslist> FAIMedCheckList = new List<patientmedicineslist>();
        /// <summary>
        /// These count fields are plain ints starting at 0, with no bounds or links between them.
        /// Each keeps whatever value the last writer gave it.
        /// </summary>
        public static int LORepCount = 0;
        public static int RepCount = 0;
        public static int AcInPreCount = 0;
        public static int PreCount = 0;
        public static int MedCount = 0;
        public static int AcInMedCount = 0;
        public static int DisCount = 0;
        public static int AcInDisCount = 0;
        public static int FAICount = 0;
        public static int AcInFAICount = 0;
        /// <summary>
        /// ISPostReply starts false.
        /// </summary>
        public static bool ISPostReply=false;

        /// <summary>
        /// Each health count has a matching LO-prefixed count, such as bmiCount and LObmiCount.
        /// They are independent ints starting at 0.
        /// </summary>
        public static int bmiCount = 0;
        public static int LObmiCount = 0;
        public static int CholCount = 0;
        public static int LOCholCount = 0;
        public static int DbtCount = 0;
        public static int LODbtCount = 0;
        public static int bpCount = 0;
        public static int LObpCount = 0;

        /// <summary>
        /// Both values start as empty text and stay whatever was last assigned.
        /// </summary>
        public static string verificationCode = "";
        public static string LoginUserIDinSignIn = "";

        /// <summary>
        /// Current_Lang holds a short code and CurrentSelectedLang a display name, starting as en
        /// and English. They are separate fields, so changing one leaves the other unchanged.
        /// </summary>
        public static string Current_Lang = "en";
        public static string CurrentSelectedLang = "English";

        /// <summary>
        /// These collections use the same element types as EditReportPhotos and EditPrescrptPhotos
        /// but are distinct instances, so a change to one is not seen in the other.
        /// </summary>
        public static ObservableCollection<patientreportphotos> ReportImages = new ObservableCollection<patientreportphotos>();
        public static ObservableCollection<patientprescriptionimages> PrescrptImages = new ObservableCollection<patientprescriptionimages>();

        /// <summary>
        /// IsFirstTimeLogin is an int, not a bool, and starts at 0.
        /// </summary>
        public static int IsFirstTimeLogin = 0;

        /// <summary>
        /// These navigation values start empty or false and persist between screens until code
        /// overwrites them.
        /// </summary>
        public static string NavigationName = "";
        public static bool GridIsExpand = false;

        public static bool BackNavigation = false;

        /// <summary>
        /// DocForgotPassword builds the same address as ForgotPassword. Declared this far down, it
        /// still sees BaseURL, because initializers run from top to bottom.
        /// </summary>
        public static string DocForgotPassword = BaseURL + "Doctors/DocForgotPassword";
        /// <summary>
        /// RefreshTime is held as text, not as a date.
        /// </summary>
        public static string RefreshTime = "";

        /// <summary>
        /// GetDoctorNotifyCountList is built from BaseURL like every other endpoint in this class.
        /// </summary>
        public static string GetDoctorNotifyCountList = BaseURL + "Doctors/GetDoctorNotifyCountList";

        /// <summary>
        /// FullLocation starts empty and LocNav starts false, and both are shared between screens.
        /// </summary>
        public static string FullLocation = "";
        public static bool LocNav = false;

        /// <summary>
        /// These are plain Lists, so changes to them raise no notifications. VideoURL starts empty.
        /// </summary>
        public static List<AddDetails> AddDetailList = new List<AddDetails>();
        public static List<ImageDetails> ImageDetailList = new List<ImageDetails>();
        public static string VideoURL = "";
        /// <summary>
        /// SendDelInitNotification is the only endpoint here under the Notifications controller.
        /// </summary>
        public static string SendDelInitNotification = BaseURL + "Notifications/SendDelInitNotification";

        /// <summary>
        /// Unlike every other field here, these three are const. The compiler copies their values
        /// into each place they are used, so callers in other assemblies must be rebuilt after a
        /// change, and the values cannot be set at runtime.
        /// </summary>
        public const string SenderID = "YOUR_SENDER_ID";
        public const string ListenConnectionString = "YOUR_LISTEN_CONNECTION_STRING";
        public const string NotificationHubName = "YOUR_NOTIFICATION_HUB_NAME";
        /// <summary>
        /// RegId and Registerforlogin are mutable strings starting empty, unlike the const values
        /// above.
        /// </summary>
        public static string RegId="";
        public static string Registerforlogin = "";

        /// <summary>
        /// Take and Pick are two independent flags starting false; nothing here stops both from
        /// being true at once.
        /// </summary>
        public static bool Take = false;
        public static bool Pick = false;
    }
}
