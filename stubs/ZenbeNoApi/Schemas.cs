// Replacement for the ZenbeNo web API (the original server is gone): the JSON shapes the app reads (field lists taken from the app's response model classes) and the tables of the store.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenbeNoApi
{
    /// <summary>Field lists of the app's response item classes ("Class: Field:type ..."; i int, d decimal, b bool, s string, x base64 or null, o any)
    /// and of its container models ("Model: listProperty:ItemClass ..."). Every answer is built from these, so every field the app reads is there with its type.</summary>
    public static class Schemas
    {
        static readonly string[] ItemSpecs =
        {
            "NotifyMyDoctorsListModel: mydoctorsid:i userid:i UserName:s doctorid:i doctorusername:s PatientStatus:b ConnectionStatusID:i ConnectionStatusName:s IsDeleted:b LastUpdated:s RefreshDateTime:s",
            "NotifyPostModel: PostId:i UserId:i UserName:s UserTypeId:i ThreadId:i ContentTypeId:i ContentTypeName:s Isdeleted:b LastUpdated:s RefreshDateTime:s",
            "NotifyThreadModel: DoctorId:i DoctorName:s UserId:i UserName:s ThreadId:i Title:s ContentType:s TextMessage:s Isdeleted:b ActiveStatus:i ActiveStatusName:s LastUpdated:s RefreshDateTime:s PostId:i",
            "ObjAddressTypeList: AddressTypeID:i AddressTypeName:s LanguageType:s RefreshDateTime:s",
            "ObjAllergiesInfoList: UserId:i LanguageType:s Refreshdatetime:s AllergiesInfoId:i AllergyId:i AllergyName:s FirstObservedDate:s SeverityId:i SeverityName:s Remarks:s CreatedBy:i UpdatedBy:i",
            "ObjAllergyMasterList: AllergyId:i AllergyName:s LanguageType:s RefreshDateTime:s",
            "ObjAudioPostedList: AudioPostID:i ThreadID:i PostID:i AudioURL:s AudioThumbnailURL:s AudioFileName:s CreatedDate:s ContentLength:i FileName:s ContentType:s Base64:s ByteStream:s CreatedBy:i RefreshDateTime:s",
            "ObjBMIHistoryInfoList: BMIInfoID:i UserID:i Height:d Weight:d HeightUomId:i WeightUomId:i HeightUomName:s WeightUomName:s BMIValue:d DateOfMeasurement:s WeightCategory:s AssociatedHealthRisk:s HeightUomSymbol:s WeightUomSymbol:s ColourCodes:s CreatedBy:i UpdatedBy:i RefreshDateTime:s Languagetype:s Comments:s",
            "ObjBMIINfoList: BMIInfoID:i UserID:i Height:s Weight:s HeightUomId:i WeightUomId:i HeightUomName:s WeightUomName:s BMIValue:d DateOfMeasurement:s WeightCategory:s AssociatedHealthRisk:s HeightUomSymbol:s WeightUomSymbol:s ColourCodes:s CreatedBy:i UpdatedBy:i RefreshDateTime:s Languagetype:s Comments:s",
            "ObjBPHistoryInfoList: UserID:i RefreshDateTime:s Languagetype:s BloodPressureInfoID:i Systolic:d Diastolic:d BPcategoryID:i BPcategoryName:s BloodPressureMasterID:i ColourCodes:s Category:s DateOfObservation:s CreatedBy:i UpdatedBy:i Comments:s CommentID:i DiastolicColourCodes:s DiastolicCategory:s",
            "ObjBPinfoList: UserID:i RefreshDateTime:s Languagetype:s BloodPressureInfoID:i Systolic:d Diastolic:d BPcategoryID:i BPcategoryName:s BloodPressureMasterID:i ColourCodes:s Category:s DateOfObservation:s CreatedBy:i UpdatedBy:i Comments:s CommentID:i DiastolicColourCodes:s DiastolicCategory:s",
            "ObjCholesterolHistoryInfoList: CholesterolInfoId:i UserId:i HDLCholesterol:d LDlCholesterol:d TriglycerIdes:d TotaCholesterol:d CholesterolId:i CholesterolName:s Range:s CholesterolReadingID:i ColorCodes:s RefreshDateTime:s Languagetype:s DateofObservation:s CreatedBy:i UpdatedBy:i Comments:s CholestorolHDLID:i CholestorolLDLID:i CholestorolTGID:i HDLRange:s HDLColorCodes:s LDLRange:s LDLColorCodes:s TGRange:s TGColorCodes:s",
            "ObjCholesterolInfoList: CholesterolInfoId:i UserId:i HDLCholesterol:d LDlCholesterol:d TriglycerIdes:d TotaCholesterol:d CholesterolId:i CholesterolName:s Range:s CholesterolReadingID:i ColorCodes:s RefreshDateTime:s Languagetype:s DateofObservation:s CreatedBy:i UpdatedBy:i Comments:s CholestorolHDLID:i CholestorolLDLID:i CholestorolTGID:i HDLRange:s HDLColorCodes:s LDLRange:s LDLColorCodes:s TGRange:s TGColorCodes:s",
            "ObjConsumptionMasterList: ConsumptionID:i ConsumptionName:s LanguageType:s RefreshDateTime:s",
            "ObjContactTypeList: ContactTypeID:i ContactTypeName:s MasterType:o LanguageType:s RefreshDateTime:s",
            "ObjCountryCodeList: CountryID:i RefreshDateTime:s CountryCodes:s CountryName:s",
            "ObjDeleteDoctorList: MyDoctorsID:i IsDeleted:b ConnectionStatusID:i ConnectionStausName:s",
            "ObjDeletePostThreadList: ThreadID:i PostID:i IsDeleted:b",
            "ObjDiabeticHistoryInfoList: DiabeticInfoId:i UserId:i FastingReading:d PPReading:d RandomReading:d ProcedureId:i ProcedureName:s DiabeticTypeId:i DiabeticTypeName:s DiabeticReadingID:i Level:s Risk:s ColorCodes:s Range:i DateofObservation:s CreatedBy:i UpdatedBy:i RefreshDateTime:s LanguageType:s PPLevel:s PPRisk:s PPColorCodes:s Comments:s CommentID:i",
            "ObjDiabeticInfoList: DiabeticInfoId:i UserId:i FastingReading:d PPReading:d RandomReading:d ProcedureId:i ProcedureName:s DiabeticTypeId:i DiabeticTypeName:s DiabeticReadingID:i Level:s Risk:s ColorCodes:s Range:i DateofObservation:s CreatedBy:i UpdatedBy:i RefreshDateTime:s LanguageType:s PPLevel:s PPRisk:s PPColorCodes:s Comments:s CommentID:i",
            "ObjDiagnosticCenterMasterList: DiagnosticCenterID:i DiagnosticCenterName:s OtherCode:b RefreshDateTime:s LanguageType:s",
            "ObjDocAssistantDeleteList: AssistantID:i DoctorID:i AssIsDeleted:b",
            "ObjDocQualificationDeleteList: DoctorQualificationID:i DoctorID:i QualIsDeleted:b",
            "ObjDocSpecializationDeleteList: DoctorSpecializationID:i DoctorID:i SpeclIsDeleted:b",
            "ObjDoctorAddressList: DoctorID:i DoctorsAddressDetails:s DoctorAddressID:i AddressTypeID:i AddressTypeName:s Privacy:s NameOfPrivacy:s RefreshDateTime:s Doctor_Address:s CreatedBy:i UpdatedBy:i",
            "ObjDoctorAppointmentSlotList: DoctorAppointmentSlotID:i HospitalID:i HospitalName:s DoctorID:i SlotDescription:s SlotTimings:s AppointmentSlotID:i CreatedBy:i UpdatedBy:i RefreshDateTime:s",
            "ObjDoctorAssignedList: ThreadID:i AssignToDoctor:i",
            "ObjDoctorContactDetialsList: DoctorContactDetailsID:i DoctorID:i UserContactTypeID:i ContactType:i UserContactTypeName:s ContactNumber:s Privacy:s RefreshDateTime:s UpdatedBy:i CountryID:i CountryCode:s IsPrimary:b",
            "ObjDoctorExperienceList: DoctorExperienceID:i DoctorID:i HospitalID:i FromYear:i ToYear:i Experience:i Createdby:i UpdatedBy:i HospitalName:s RefreshDateTime:s",
            "ObjDoctorHospitalAssociationList: DoctorHospitalAssociationID:i HospitalAssociationID:i DoctorID:i HospitalID:i HospitalName:s SelfClinic:b CreatedBy:i UpdatedBy:i RefreshDateTime:s HospitalText:s",
            "ObjDoctorHospitalList: DocplaceOfPracticeId:i HospitalId:i HospitalName:s LanguageType:s HospitalText:s DoctorId:i RefreshDateTime:s",
            "ObjDoctorPatientPrescDetailsActiveList: UserId:i DoctorID:i DateOfPrescription:s HospitalName:s UpdatedBy:i LanguageType:s RefreshDateTime:s MyMedicineId:i DoctorFullName:s PrescriptionEndDate:s ProblemDetails:s StatusID:i PrescriptionStatusName:s StatusDatetime:s IsPharmacyResponded:b Caption:s CountryID:i CountryCode:s DiscontinuedReason:s LastOrderedDate:s UserName:o UserPhoneNumber:o PreIsDeleted:b PreIsUpdated:b",
            "ObjDoctorPatientPrescDetailsInActiveList: UserId:i DoctorID:i DateOfPrescription:s HospitalName:s UpdatedBy:i LanguageType:s RefreshDateTime:s MyMedicineId:i DoctorFullName:s PrescriptionEndDate:s ProblemDetails:s StatusID:i PrescriptionStatusName:s StatusDatetime:s IsPharmacyResponded:b Caption:s CountryID:i CountryCode:s DiscontinuedReason:s LastOrderedDate:s UserName:o UserPhoneNumber:o PreIsDeleted:b PreIsUpdated:b",
            "ObjDoctorPatientPrescriptionList: UserId:i DoctorID:i DateOfPrescription:s HospitalName:s UpdatedBy:i LanguageType:s RefreshDateTime:s MyMedicineId:i DoctorFullName:s PrescriptionEndDate:s ProblemDetails:s IsPharmacyResponded:b StatusID:i PrescriptionStatusName:s StatusDatetime:s Caption:s CountryID:i CountryCode:s DiscontinuedReason:s LastOrderedDate:s UserName:s UserPhoneNumber:s PreIsDeleted:b PreIsUpdated:b",
            "ObjDoctorPatientReportsList: UserId:s ReportIds:s DoctorId:i DoctorFullName:s ReportId:i TestId:i ReportTypeId:i DateOfReport:s DiagnosticCenterId:i DiagnosticCenterName:s TestName:s ReportTypeName:s CreatedBy:i UpdatedBy:i LanguageType:s RefreshDateTime:s TestOtherCode:b DiagnosticOtherCode:b DiagnosticMasterCentreName:s DiagnosticUserDefinedName:s UserDefinedReportName:s CountryID:i CountryCode:s ReportStatus:s UserName:s UserPhoneNumber:s IsDeleted:b IsUpdated:b",
            "ObjDoctorPlaceOfPracticeDaysList: DocplaceOfPracticeDaysId:i DocplaceOfPracticeId:i DayId:i Createdby:i Updatedby:i DayNames:s DaySymbol:s Fromtime:s Totime:s",
            "ObjDoctorPlaceOfPracticeList: DocplaceOfPracticeId:i DoctorId:i State:s District:s Subdivision:s CityTownVillage:s Locality:s Location:s GooglePlaceId:s Fromtime:s Totime:s Latitude:s Longitude:s Createdby:i Updatedby:i LanguageType:s RefreshDateTime:s HospitalName:s HosptialID:i HospitalText:s DocPracticeTypeName:s DocPracticeTypeId:i MobileNumber:s CountryCode:s CountryID:i POPracticeIsDeleted:b",
            "ObjDoctorPraticeTypeList: DoctorPraticeTypeID:i DoctorPraticeTypeName:s LanguageType:s RefreshDateTime:s",
            "ObjDoctorProfileList: DoctorID:i TitleID:i HsUserID:i Password:o DocFirstName:s DocUserName:s DocMiddleName:s DocLastName:s PhotoPath:s GenderID:i EmailID:s ConsultancyFee:d createdBy:i ImageURL_Bytes:o TypeOfImage:b LetterName:o Privacy:s UpdatedBy:i ContactNumber:o State:s District:s Mandal:s CityTownVillage:s Age:i DateOfBirth:s PostalCode:s Location:s Lattitude:s Longitude:s Locality:s CommunicationTypeName:s CommunicationPattern:s ByteStream:x ContentLength:i fileName:o ContentType:o ReturnURL:o LargeImgBlobURL:o LargeImgBlobFileName:o ThumbnailImgBlobURL:o ThumbnailImgBlobFileName:o base64:o DoctorDetails:o Rating:s GooglePlacID:o RefreshDateTime:s TitleName:s DoctorFullName:s GenderName:s ThumbnailBytes:s GooglePlaceID:s SpecializationID:i SpecilizationName:s MobileNumber:s CommunicationAvailability:i CommunicationFee:i CommunicationSLAID:i CommunicationOfferingTypeID:i CommunicationTypeID:i CommunicationPatternID:i CommunicationSLAName:s LanguageType:s DoctorDescription:s FacebookUrl:s LinkedinUrl:s TwitterUrl:s DoctorTotalExperience:i selectivetype:o CountryID:i CountryCode:s objDoctorSpecializationList:o objDoctorQualificationList:o objDoctorSocialNetworkConnectList:o GovtRegNo:s SpecializationText:s",
            "ObjDoctorQualificationList: DoctorQualificationID:i DoctorID:i QualificationID:i QualificationName:s QualificationText:s College:s Year:i RefreshDateTime:s UpdatedBy:i QualIsDeleted:b",
            "ObjDoctorRegistrationList: DoctorRegistrationID:i DoctorID:i CouncilID:i RegistrationNumber:i Councilname:s RefreshDateTime:s UpdatedBy:i",
            "ObjDoctorSocialConnectsList: DoctorSocialConnectsID:i DoctorID:i SocialNetworkID:s Url:s SocialNetworkName:s SocialNetworkPath:s RefreshDateTime:s UpdatedBy:i CreatedBy:i",
            "ObjDoctorSpecializationList: DoctorSpecializationID:i DoctorID:i SpecializationID:i CreatedBy:i UpdatedBy:i FromYear:i ToYear:i SpecilizationName:s PrimarySpecialization:b RefreshDateTime:s LanguageType:s SpecializationText:s Experience:i SpeclIsDeleted:b",
            "ObjDoctorsAssistantList: AssistantID:i AssistantName:s DoctorID:i UserID:i CountryID:i CountryCode:s PhoneNumber:s CreatedBy:i UpdatedBy:i Flag:b ImageName:s ThumbnailBytes:s RefreshDateTime:s AssIsDeleted:b",
            "ObjDosageUomMasterList: DosageuomId:i RxtypeId:i DosageuomName:s LanguageType:s RefreshDateTime:s",
            "ObjDurationMasterList: DurationId:i DurationName:s NoOfDays:i LanguageType:s RefreshDateTime:s",
            "ObjFaIDeleteList: FAIID:i FAIStatusID:i FAIStatusName:s FAIIsDeleted:b FAIIsUpdated:b",
            "ObjFaIMedicineList: FAIRepPresMedId:i FAIID:i MyRegSosId:i MyRxSosId:i IsReport:b IsPrescription:b IsMedicine:b CreatedBy:i UpdatedBy:i LanguageType:s RefreshDateTime:s MyMedicineId:i UserId:i ModeOfType:s RxTypeId:i MedicineProductId:i MedicineName:s PowerValue:s PowerUomId:i PowerUomName:s Dosage:d DosageuomId:i Duration:i DurationUomName:s DurationUomId:i MedicineFrequencyId:i MedicineFrequencyName:s RxTypeName:s RxTypeSymbol:s DosageUOMname:s MedicineStartDate:s MedicineEndDate:s IsSos:b MyRxRegularId:i ScheduleId:i SosText:s StatusID:i MedicineStatusname:s StatusDateTime:s EntityTypeID:i IsCustom:i MedicineImageName:s TimingsName:s ReasonID:i ReasonName:s MedicineImageBytes:x MedicinePhotoThumbnailBytes:s ByteStream:x SelectTop:i",
            "ObjFaIMedicineTimingsList: MyRxTimingsId:i RxTimingId:i RxTimingName:s MyRxRegularId:i IsCustom:b TimingsName:o RxTime:s MyMedicineId:i UserId:i CreatedBy:i UpdatedBy:i RefreshDateTime:s ScheduleId:i",
            "ObjFaIPrescriptionList: FAIRepPresMedId:i FAIID:i IsReport:b IsPrescription:b IsMedicine:b CreatedBy:i UpdatedBy:i LanguageType:s RefreshDateTime:s UserId:i PostId:i ThreadId:i DoctorID:i DateOfPrescription:s HospitalName:s MyMedicineId:i DoctorFullName:s PrescriptionEndDate:s ProblemDetails:s StatusID:i PrescriptionStatusName:s StatusDatetime:s IsPharmacyResponded:b",
            "ObjFaIReportList: FAIRepPresMedId:i FAIID:i ReportId:i IsReport:b IsPrescription:b IsMedicine:b LanguageType:s RefreshDateTime:s UserID:i TestID:i TestName:s ReportTypeID:i ReportTypeName:s DoctorID:i DoctorFullName:s DateOfReport:s DiagnosticCenterID:i DiagnosticCenterName:s DiagnosticMasterCenterName:s TestOtherCode:i DiagnosticOtherCode:i DiagnosticUserDefinedName:s UserDefinedReportName:s ReportStatus:s",
            "ObjFaIUpdateList: FAIID:i FAIStatusID:i FAIStatusName:s FAIIsDeleted:b FAIIsUpdated:b",
            "ObjFindingandInvestigationList: FAIID:i ProblemDetails:s DoctorId:i DoctorName:s UserId:i FAIDescription:s DiagnosisDescription:s FAIDate:s FAIStatusID:i FAIStatusName:s createdby:i updatedby:i LanguageType:s RefreshDateTime:s FAIIsDeleted:b FAIIsUpdated:b ObjFaIReportList:o ObjFaIPrescriptionList:o ObjFaIMedicineList:o",
            "ObjGenderInfoList: GenderID:i GenderName:s MasterType:o LanguageType:s RefreshDateTime:s",
            "ObjGroupUOMMasterList: GroupOfUOMID:i LanguageType:s RefreshDateTime:s GroupOfUOMName:s",
            "ObjHealthCommentMasterList: HealthCommentMasterId:i HealthCommentName:s LanguageType:s RefreshDatetime:s",
            "ObjHospitalNamesList: HospitalID:i HospitalName:s RefreshDateTime:s",
            "ObjHsUsersList: HsUserID:i UserID:i UserName:s Password:s EmailId:s RoleID:i UserType:s MobileNumber:s CreatedBy:i UpdatedBy:i IN_UserName:o IN_Password:o DoctorID:i DecryptedPassword:s Otp:s RefreshDateTime:s",
            "ObjLastThreadNumberList: LastThreadId:d",
            "ObjMedicineDetails: UserID:i MyMedicinePrescriptionID:i MyRxRegularID:i MedicineName:s NoOfTimes:i Dosage:d TotalDosage:d DosageUomID:i DosageUomName:s Duration:i LanguageType:s RefreshDateTime:s",
            "ObjMedicineFrequencyMasterList: MedicineFrequencyPeriod:i MedicineFrequencyId:i MedicineFrequencyName:s LanguageType:s RefreshDateTime:s",
            "ObjMedicineSchedule: MedicineScheduleId:i Medicinetype:i Powered:d Dosage:d DosageuomId:i MedicineName:s MedicineScheduleDate:s PowerValue:d PowerUomId:i MedicineScheduleTime:s MyMedicineId:i UserId:i MyRxRegularId:i MyRxTimingsID:i RxTimingId:i CreatedBy:i UpdatedBy:i MedicinetypeId:i DosageUOMname:s RxTimingName:s RxTypeName:s RxTypeSymbol:s MedicineTypeName:s TotalDosage:s LanguageType:s RefreshDateTime:s PowerUOMName:s MedicineStatus:s MedicineStatusDateTime:s MedicineImagename:s MedicineImageURL:s MedicineThumbNailBytes:x ScheduleId:i StatusID:i MedicineStatusname:s StatusDateTime:s",
            "ObjMedicineUOMMasterList: MedicineUOMID:i MedicineUOMName:s IsUnit:b LanguageType:s RefreshDateTime:s",
            "ObjMyMedicinePrescriptionList: UserId:i DoctorID:i DateOfPrescription:s HospitalName:s UpdatedBy:i LanguageType:s RefreshDateTime:s MyMedicineId:i DoctorFullName:s PrescriptionEndDate:s ProblemDetails:s IsPharmacyResponded:b StatusID:i PrescriptionStatusName:s StatusDatetime:s objMyPrescriptionAttachmentsList:o objMyRxRegularRxSosList:o ObjUserDoctorList:o Caption:s CountryID:i CountryName:s CountryCode:s DiscontinuedReason:s LastOrderedDate:s",
            "ObjMyPreAttachmentDeleteList: UploadPrescriptionAttachmentId:i MyMedicineId:i PreAttachmentIsDeleted:b",
            "ObjMyPrescAttachmentsList: PrescriptionAttachmentID:i PrescriptionID:i UserId:i CreatedBy:i UpdatedBy:i LanguageType:s RefreshDateTime:s Flag:b PrescriptionImagename:s ByteStream:o PrescriptionThumbNailBytes:s PreIsDeleted:b",
            "ObjMyPrescriptionAttachmentsListPres: PrescriptionAttachmentID:i MyMedicineID:i UserId:i ByteStream:s PrescriptionThumbNailBytes:s PrescriptionImagename:s CreatedBy:i UpdatedBy:i LanguageType:s RefreshDateTime:s Caption:s Flag:b",
            "ObjMyReportPhotosList: ReportPhotoId:i ReportId:i UserId:s Reportimagename:s ReportImagethumbnail:s LanguageType:o RefreshDateTime:s CreatedBy:i UpdatedBy:i FileName:o ContentLength:i ByteStream:o objStream:o base64:o TypeOfImage:b Caption:s",
            "ObjMyReportsList: UserId:s ReportIds:s DoctorId:i DoctorFullName:s ReportId:i TestId:i ReportTypeId:i DateOfReport:s DiagnosticCenterId:i DiagnosticMasterCentreName:s DiagnosticCenterName:s TestName:s ReportTypeName:s CreatedBy:i UpdatedBy:i LanguageType:s RefreshDateTime:s TestOtherCode:b DiagnosticOtherCode:b DiagnosticUserDefinedName:s UserDefinedReportName:s ObjMyReportPhotosList:o ObjUserDoctorList:o CountryID:i CountryName:s CountryCode:s ReportStatus:s IsDeleted:b IsUpdated:b",
            "ObjPatientPrescriptionAttachmentsList: PrescriptionAttachmentID:i MyMedicineID:i UserId:i Caption:s PrescriptionImagename:s CreatedBy:i UpdatedBy:i LanguageType:s RefreshDateTime:s Flag:b PrescriptionThumbNailBytes:s",
            "ObjPatientProfieList: UserId:i RefreshDateTime:s LanguageType:s PatientName:s Age:s Height:d weight:d FirstName:s LastName:s DOB:s BpInfo:s DiabetiesInfo:s CholestrolInfo:s HeightUomId:i WeightUomId:i HeightUomName:s WeightUomName:s HeightUomSymbol:s WeightUomSymbol:s GenderID:i GenderName:s",
            "ObjPatientReportPhotosList: ReportPhotoId:i ReportId:i UserId:s Reportimagename:s ReportImagethumbnail:s RefreshDateTime:s CreatedBy:i UpdatedBy:i FileName:o ContentLength:i ByteStream:o objStream:o base64:o TypeOfImage:b Caption:s IsDeleted:b",
            "ObjPatientsRxRegularRxSosList: MyMedicineId:i UserId:i ModeOfType:s RxTypeId:i MedicineProductId:i MedicineName:s PowerValue:s PowerUomId:i PowerUomName:s Dosage:d DosageuomId:i Duration:i DurationUomName:s DurationUomId:i MedicineFrequencyId:i MedicineFrequencyName:s CreatedBy:i UpdatedBy:i LanguageType:s RefreshDateTime:s RxTypeName:s RxTypeSymbol:s DosageUOMname:s MedicineStartDate:s MedicineEndDate:s IsSos:b MyRxRegularId:i ScheduleId:i MyRxSosId:i SosText:s StatusID:i MedicineStatusname:s StatusDateTime:s EntityTypeID:i IsCustom:i MedicineImageName:s TimingsName:o ReasonID:i ReasonName:s MedicineImageBytes:o MedicinePhotoThumbnailBytes:s ByteStream:o SelectTop:i MyRxIsDeleted:b MyRxIsUpdated:b",
            "ObjPatientsRxTimingsList: MyRxTimingsId:i RxTimingId:i RxTimingName:s MyRxRegularId:i IsCustom:b TimingsName:o RxTime:s MyMedicineId:i UserId:i CreatedBy:i UpdatedBy:i RefreshDateTime:s ScheduleId:i",
            "ObjPlaceofPracticeDeleteList: DocplaceOfPracticeId:i DoctorId:i POPracticeIsDeleted:b",
            "ObjPowerUomMaster: PowerUomID:i RxTypeID:i PowerUomName:s LanguageType:s RefreshDateTime:s",
            "ObjPrescriptionDeleteList: MyMedicineId:i PreIsDeleted:b PreIsUpdated:b StatusID:i PrescriptionStatusName:s",
            "ObjPrescriptionUpdateList: MyMedicineId:i PreIsDeleted:b PreIsUpdated:b StatusID:i PrescriptionStatusName:s",
            "ObjQualificationList: QualificationID:i LanguageType:o RefreshDateTime:s QualificationName:s",
            "ObjReportDeleteList: ReportId:i IsDeleted:b IsUpdated:b",
            "ObjReportNowPostList: PostId:i ThreadID:i UserId:i ParentID:i sequenceid:d Username:s PhoneNumber:s Masked:s ForwardStatus:b RefreshDateTime:s PostRestrict:b ThreadRestrict:b IsDeleted:b LastPostID:i CreatedBy:i CreatedDate:s UserImageFileName:s UserThumbnailBytes:s",
            "ObjReportNowThreadDelete: ThreadID:i Title:s IsDeleted:b",
            "ObjReportNowThreadDetailsList: ThreadID:i UserId:i Title:s RoleID:i Masked:s RefershDateTime:s Username:s FirstName:s CreatedDate:s LastUpdated:s ContentType:s LastThreadId:i TextMessage:s PostTimeStamp:s Linkid:i Owner:s LinkPostId:i ForwardStatus:b CreatedBy:i ThreadPostId:i ParentID:i PostRestrict:b ThreadRestrict:b PostId:i PostLinkId:i IsDeleted:b PostStatusType:o ForwardStatusType:o PhotoPath:s ImageFileName:s ThumbnailBytes:s ContentTypeId:i ContentTypeName:s ContentImageBytes:s CountryID:i CountryCode:o ActiveStatus:i ActiveStatusName:s AssignToDoctor:i DoctorName:s StatusName:s DoctorID:i ThreadIsUpdated:b",
            "ObjReportPhotoDeleteList: ReportPhotoId:i IsDeleted:b",
            "ObjReportUpdateList: ReportId:i IsDeleted:b IsUpdated:b",
            "ObjRxRegSosTimingDeleteList: MyRxRegularId:i MyRxIsDeleted:b MyRxIsUpdated:b MyMedicineId:i MyRxSosId:i MyRxTimingsId:i StatusID:i MedicineStatusname:s ReasonID:i ReasonName:s",
            "ObjRxRegSosTimingUpdateList: MyRxRegularId:i MyRxIsDeleted:b MyRxIsUpdated:b MyMedicineId:i MyRxSosId:i MyRxTimingsId:i StatusID:i MedicineStatusname:s ReasonID:i ReasonName:s",
            "ObjRxRegularDeleteList: MyRxRegularId:i MyRxIsDeleted:b MyRxIsUpdated:b MyMedicineId:i MyRxSosId:i MyRxTimingsId:i StatusID:i MedicineStatusname:o ReasonID:i ReasonName:o",
            "ObjRxRegularUpdateList: MyRxRegularId:i MyRxIsDeleted:b MyRxIsUpdated:b MyMedicineId:i MyRxSosId:i MyRxTimingsId:i StatusID:i MedicineStatusname:s ReasonID:i ReasonName:s",
            "ObjRxTimingsMasterList: RxTimingId:i RxTimingName:s RxTimingSymbol:s RxMasterTime:s IsCustom:b LanguageType:s RefreshDateTime:s BeforeIntervalMins:i AfterIntervalMins:i",
            "ObjRxTypeMasterList: RxTypeId:i RxTypeName:s RxTypeSymbol:s LanguageType:s RefreshDateTime:s",
            "ObjSearchPatientsList: UserID:i FirstName:s LastName:s Locality:s PhotoPath:s CountryId:i CountryCode:s ContactNumber:s RefreshDateTime:s LanguageType:s UserName:s ThumbnailBytes:s TypeOfImage:b MyDoctorsID:i DoctorID:i IsHS:b ConnectionStatusID:i CommunicationOfferingTypeID:i CommunicationTypeID:i LocalFilePath:s MobileNumber:s ButtonName:s Buttonvisible:b OTP:i SourceImage:o CreatedBy:i ButtonImage:s RejectImage:s RejectName:s Rejectvisible:b RejectText:s ButtonText:s PatientStatus:b IsDeleted:b",
            "ObjSeverityMasterList: SeverityId:i SeverityName:s LanguageType:s RefreshDateTime:s",
            "ObjSocialNetworkMasterList: SocialNetworkID:i SocialNetworkName:s SocialNetworkPath:s RefreshDatetime:s",
            "ObjSpecializationMasterList: SpecilizationID:i SpecilizationName:s MasterType:o LanguageType:s RefreshDateTime:s",
            "ObjTestMasterList: TestID:i RefreshDateTime:s LanguageType:s TestDescription:s TestName:s OtherCode:b",
            "ObjTextPostedList: TextPostedId:i ThreadID:i PostId:i Text:s CreatedDate:s CreatedBy:i RefreshDateTime:s",
            "ObjThreadUpdateList: ThreadID:i Title:s ThreadIsUpdated:b ActiveStatus:i StatusName:s",
            "ObjTitleMasterList: TitleID:i TitleName:s MasterType:o LanguageType:s RefreshDateTime:s",
            "ObjUOMMasterList: GroupOfUOMID:i LanguageType:s RefreshDateTime:s UnitsOfMeasurementName:s UnitsOfMeasurementID:i UOMSymbol:s ConversionFactor:d StandardUOM:i",
            "ObjUserHabitsList: HabitsID:i UserID:i Smoker:s Alcohol:s ConsumptionId:i ConsumptionName:s CreatedBy:i UpdatedBy:i Languagetype:s RefreshDateTime:s",
            "ObjUserRxTimingsList: UserRxTimingsID:i UserID:i RxTimingID:i UserRxTiming:s UserRxTimingName:s IsCustom:b IsEdit:b RxTimingName:s CreatedBy:i UpdatedBy:i RefreshDateTime:s LanguageType:s",
            "ObjUsersProfileList: MyDoctorsID:i UserID:i DoctorID:i IsHS:b ConnectionStatusID:i CommunicationOfferingTypeID:i CommunicationTypeID:i FirstName:s LastName:s GenderID:i Locality:s PhotoPath:s CountryId:i CountryCode:s ContactNumber:s RefreshDateTime:s LanguageType:s UserName:s ThumbnailBytes:s GenderName:s TypeOfImage:b OTP:i PatientStatus:b",
            // item classes missing from the first commit (api.md §15): the members of the thread tables they are stored in
            "ObjPhotoPostedList: PhotoPostID:i PostID:i ThreadID:i PhotoFileName:s PhotoThumbnailBytes:s ContentLength:i CreatedBy:i CreatedDate:s RefreshDateTime:s",
            "ObjVideoPostedList: VideoPostID:i PostID:i ThreadID:i VideoURL:s VideoThumbnailURL:s VideoThumbnailBytes:s ContentLength:i CreatedBy:i CreatedDate:s RefreshDateTime:s",
            "ObjMyReportList: TodayReportsAndPrescID:i ThreadID:i PostID:i ReportID:i UserID:i DoctorID:i DoctorFullName:s TestID:i TestName:s ReportTypeID:i ReportTypeName:s DateOfReport:s DiagnosticCenterID:i DiagnosticCenterName:s DiagnosticMasterCenterName:s DiagnosticUserDefinedName:s TestOtherCode:i DiagnosticOtherCode:i UserDefinedReportName:s LanguageType:s RefreshDateTime:s",
            "ObjMyPrescriptionsList: TodayReportsAndPrescID:i ThreadId:i PostId:i MyMedicineId:i UserId:i DoctorID:i DoctorFullName:s DateOfPrescription:s HospitalName:s PrescriptionEndDate:s ProblemDetails:s StatusID:i PrescriptionStatusName:s StatusDatetime:s IsPharmacyResponded:b UpdatedBy:i LanguageType:s RefreshDateTime:s",
        };

        static readonly string[] ModelSpecs =
        {
            "AllMasterDataModel: objTitleMasterList:ObjTitleMasterList objGenderInfoList:ObjGenderInfoList objContactTypeList:ObjContactTypeList objAddressTypeList:ObjAddressTypeList objCountryCodeList:ObjCountryCodeList objQualificationList:ObjQualificationList objSpecializationMasterList:ObjSpecializationMasterList objHospitalNamesList:ObjHospitalNamesList objSocialNetworkMasterList:ObjSocialNetworkMasterList objDoctorPraticeTypeList:ObjDoctorPraticeTypeList objTestMasterList:ObjTestMasterList objDiagnosticCenterMasterList:ObjDiagnosticCenterMasterList objUOMMasterList:ObjUOMMasterList objGroupUOMMasterList:ObjGroupUOMMasterList objRxTypeMasterList:ObjRxTypeMasterList objDosageUomMasterList:ObjDosageUomMasterList objMedicineFrequencyMasterList:ObjMedicineFrequencyMasterList objRxTimingsMasterList:ObjRxTimingsMasterList objDurationMasterList:ObjDurationMasterList objPowerUomMaster:ObjPowerUomMaster objUserRxTimingsList:ObjUserRxTimingsList objMedicineUOMMasterlist:ObjMedicineUOMMasterList objAllergyMasterList:ObjAllergyMasterList objSeverityMasterList:ObjSeverityMasterList objConsumptionMasterList:ObjConsumptionMasterList objHealthCommentMasterList:ObjHealthCommentMasterList",
            "DoctorDetailsModel: objDoctorProfileList:ObjDoctorProfileList objDoctorAddressList:ObjDoctorAddressList objDoctorAppointmentSlotList:ObjDoctorAppointmentSlotList objDoctorSpecializationList:ObjDoctorSpecializationList objDoctorExperienceList:ObjDoctorExperienceList objDoctorHospitalAssociationList:ObjDoctorHospitalAssociationList objDoctorQualificationList:ObjDoctorQualificationList objDoctorRegistrationList:ObjDoctorRegistrationList objDoctorSocialConnectsList:ObjDoctorSocialConnectsList objDoctorContactDetialsList:ObjDoctorContactDetialsList ObjDoctorsAssistantList:ObjDoctorsAssistantList objDoctorPraticeAndTimingsList:object lstDoctorContactDetails:object objDoctorPlaceOfPracticeList:ObjDoctorPlaceOfPracticeList objDoctorPlaceOfPracticeDaysList:ObjDoctorPlaceOfPracticeDaysList objDoctorHospitalList:ObjDoctorHospitalList objDocAssistantDeleteList:ObjDocAssistantDeleteList objDocQualificationDeleteList:ObjDocQualificationDeleteList objDocSpecializationDeleteList:ObjDocSpecializationDeleteList objPlaceofPracticeDeleteList:ObjPlaceofPracticeDeleteList",
            "GetNotifyListresponse: ObjNotifyMyDoctorsList:NotifyMyDoctorsListModel objNotifyThreadList:NotifyThreadModel objNotifyPostList:NotifyPostModel",
            "LoginDetailModel: objHsUsersList:ObjHsUsersList",
            "MedScheduleListModel: objmedicineschedulelist:ObjMedicineSchedule objMedicineDetialslist:ObjMedicineDetails ObjMyMedicinePrescriptionList:ObjMyMedicinePrescriptionList ObjMyPrescriptionAttachmentsList:ObjMyPrescriptionAttachmentsListPres",
            "PatientHealthDetailModel: objBMIINfoList:ObjBMIINfoList objAllergiesInfoList:ObjAllergiesInfoList objBPinfoList:ObjBPinfoList objDiabeticInfoList:ObjDiabeticInfoList objCholesterolInfoList:ObjCholesterolInfoList objUserHabitsList:ObjUserHabitsList ObjPatientsRxRegularRxSosList:ObjPatientsRxRegularRxSosList objPatientsRxTimingsList:ObjPatientsRxTimingsList ObjDoctorPatientPrescriptionList:ObjDoctorPatientPrescriptionList ObjPatientPrescriptionAttachmentsList:ObjPatientPrescriptionAttachmentsList ObjDoctorPatientReportsList:ObjDoctorPatientReportsList ObjPatientReportPhotosList:ObjPatientReportPhotosList ObjMyReportsList:ObjMyReportsList ObjMyReportPhotosList:ObjMyReportPhotosList ObjMyPrescAttachmentsList:ObjMyPrescAttachmentsList ObjDoctorPatientPrescDetailsActiveList:ObjDoctorPatientPrescDetailsActiveList ObjDoctorPatientPrescDetailsInActiveList:ObjDoctorPatientPrescDetailsInActiveList objReportNowThreadDetailsList:ObjReportNowThreadDetailsList objReportNowThreadDelete:ObjReportNowThreadDelete objLastThreadNumberList:ObjLastThreadNumberList ObjCholesterolHistoryInfoList:ObjCholesterolHistoryInfoList ObjBMIHistoryInfoList:ObjBMIHistoryInfoList ObjBPHistoryInfoList:ObjBPHistoryInfoList ObjDiabeticHistoryInfoList:ObjDiabeticHistoryInfoList ObjFindingandInvestigationList:ObjFindingandInvestigationList ObjFaIReportList:ObjFaIReportList ObjFaIPrescriptionList:ObjFaIPrescriptionList ObjFaIMedicineList:ObjFaIMedicineList ObjFaIMedicineTimingsList:ObjFaIMedicineTimingsList objReportUpdateList:ObjReportUpdateList objReportDeleteList:ObjReportDeleteList objPrescriptionDeleteList:ObjPrescriptionDeleteList objPrescriptionUpdateList:ObjPrescriptionUpdateList objReportPhotoDeleteList:ObjReportPhotoDeleteList ObjFaIUpdateList:ObjFaIUpdateList ObjFaIDeleteList:ObjFaIDeleteList objThreadUpdateList:ObjThreadUpdateList ObjMyPreAttachmentDeleteList:ObjMyPreAttachmentDeleteList objRxRegularDeleteList:ObjRxRegularDeleteList objRxRegularUpdateList:ObjRxRegularUpdateList objRxRegSosTimingDeleteList:ObjRxRegSosTimingDeleteList objRxRegSosTimingUpdateList:ObjRxRegSosTimingUpdateList",
            "ThreadDetailsModel: objDeletePostThreadList:ObjDeletePostThreadList ObjMyReportList:ObjMyReportList ObjMyPrescriptionsList:ObjMyPrescriptionsList objReportNowPostList:ObjReportNowPostList objTextPostedList:ObjTextPostedList objAudioPostedList:ObjAudioPostedList objVideoPostedList:ObjVideoPostedList objPhotoPostedList:ObjPhotoPostedList objReportNowThreadDetailsList:ObjReportNowThreadDetailsList objReportNowThreadDelete:ObjReportNowThreadDelete objLastThreadNumberList:ObjLastThreadNumberList ObjMyReportPhotosList:ObjMyReportPhotosList objThreadUpdateList:ObjThreadUpdateList ObjDoctorAssignedList:ObjDoctorAssignedList",
            "PatientDetailsModel: ObjUsersProfileList:ObjUsersProfileList ObjPatientProfieList:ObjPatientProfieList ObjSearchPatientsList:ObjSearchPatientsList ObjDeleteDoctorList:ObjDeleteDoctorList",
        };

        /// <summary>The store's tables: name, id field, item class used when a row is answered as-is, and (for masters) the name field.</summary>
        static readonly string[] TableSpecs =
        {
            // login, doctor profile
            "users HsUserID ObjHsUsersList", "doctors DoctorID ObjDoctorProfileList",
            "docContacts DoctorContactDetailsID ObjDoctorContactDetialsList", "docAddresses DoctorAddressID ObjDoctorAddressList",
            "docExperience DoctorExperienceID ObjDoctorExperienceList", "docSpecializations DoctorSpecializationID ObjDoctorSpecializationList",
            "docQualifications DoctorQualificationID ObjDoctorQualificationList", "docHospitals DoctorHospitalAssociationID ObjDoctorHospitalAssociationList",
            "docAssistants AssistantID ObjDoctorsAssistantList", "docSocial DoctorSocialConnectsID ObjDoctorSocialConnectsList",
            "docPractices DocplaceOfPracticeId ObjDoctorPlaceOfPracticeList", "docPracticeDays DocplaceOfPracticeDaysId ObjDoctorPlaceOfPracticeDaysList",
            // masters
            "countryCodes CountryID ObjCountryCodeList CountryName", "genders GenderID ObjGenderInfoList GenderName",
            "titles TitleID ObjTitleMasterList TitleName", "contactTypes ContactTypeID ObjContactTypeList ContactTypeName",
            "addressTypes AddressTypeID ObjAddressTypeList AddressTypeName", "specializations SpecilizationID ObjSpecializationMasterList SpecilizationName",
            "qualifications QualificationID ObjQualificationList QualificationName", "socialNetworks SocialNetworkID ObjSocialNetworkMasterList SocialNetworkName",
            "hospitals HospitalID ObjHospitalNamesList HospitalName", "practiceTypes DoctorPraticeTypeID ObjDoctorPraticeTypeList DoctorPraticeTypeName",
            "days DayId - DayNames", "healthComments HealthCommentMasterId ObjHealthCommentMasterList HealthCommentName",
            "uoms UnitsOfMeasurementID ObjUOMMasterList UnitsOfMeasurementName", "uomGroups GroupOfUOMID ObjGroupUOMMasterList GroupOfUOMName",
            "allergies AllergyId ObjAllergyMasterList AllergyName", "severities SeverityId ObjSeverityMasterList SeverityName",
            "consumptions ConsumptionID ObjConsumptionMasterList ConsumptionName", "frequencies MedicineFrequencyId ObjMedicineFrequencyMasterList MedicineFrequencyName",
            "dosageUoms DosageuomId ObjDosageUomMasterList DosageuomName", "rxTimings RxTimingId ObjRxTimingsMasterList RxTimingName",
            "rxTypes RxTypeId ObjRxTypeMasterList RxTypeName", "durations DurationId ObjDurationMasterList DurationName",
            "powerUoms PowerUomID ObjPowerUomMaster PowerUomName", "tests TestID ObjTestMasterList TestName",
            "diagCentres DiagnosticCenterID ObjDiagnosticCenterMasterList DiagnosticCenterName", "medicineUoms MedicineUOMID ObjMedicineUOMMasterList MedicineUOMName",
            "userRxTimings UserRxTimingsID ObjUserRxTimingsList UserRxTimingName",
            // patients and their records
            "patients UserID -", "links MyDoctorsID ObjUsersProfileList",
            "bmi BMIInfoID ObjBMIINfoList", "bp BloodPressureInfoID ObjBPinfoList", "diabetic DiabeticInfoId ObjDiabeticInfoList",
            "cholesterol CholesterolInfoId ObjCholesterolInfoList", "userAllergies AllergiesInfoId ObjAllergiesInfoList", "habits HabitsID ObjUserHabitsList",
            "prescriptions MyMedicineId ObjDoctorPatientPrescriptionList", "prescAttachments PrescriptionAttachmentID ObjMyPrescAttachmentsList",
            "reports ReportId ObjDoctorPatientReportsList", "reportPhotos ReportPhotoId ObjPatientReportPhotosList",
            "medicines MyRxRegularId ObjPatientsRxRegularRxSosList", "medTimings MyRxTimingsId ObjPatientsRxTimingsList", "schedules MedicineScheduleId ObjMedicineSchedule",
            "fai FAIID ObjFindingandInvestigationList", "faiLinks FAIRepPresMedId -",
            // discussions and notifications
            "threads ThreadID ObjReportNowThreadDetailsList", "posts PostId ObjReportNowPostList", "textPosts TextPostedId ObjTextPostedList",
            "photoPosts PhotoPostID ObjPhotoPostedList", "videoPosts VideoPostID ObjVideoPostedList", "audioPosts AudioPostID ObjAudioPostedList",
            "threadReports TodayReportsAndPrescID ObjMyReportList", "threadPrescriptions TodayReportsAndPrescID ObjMyPrescriptionsList",
            "notifyLinks NotifyID NotifyMyDoctorsListModel", "notifyThreads NotifyID NotifyThreadModel", "notifyPosts NotifyID NotifyPostModel",
        };

        public sealed class Table { public string Name, Id, Class, NameField; }

        public static readonly Dictionary<string, List<(string Name, char Type)>> Items = new Dictionary<string, List<(string, char)>>();
        public static readonly Dictionary<string, List<string>> Models = new Dictionary<string, List<string>>();
        /// <summary>list property name (as the models spell it) -> item class</summary>
        public static readonly Dictionary<string, string> ListClass = new Dictionary<string, string>();
        public static readonly Dictionary<string, Table> Tables = new Dictionary<string, Table>();

        static Schemas()
        {
            foreach (var line in ItemSpecs)
            {
                var parts = line.Split(':', 2);
                Items[parts[0]] = parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries)
                    .Select(f => { var p = f.Split(':'); return (p[0], p[1][0]); }).ToList();
            }
            foreach (var line in ModelSpecs)
            {
                var parts = line.Split(':', 2);
                var props = new List<string>();
                foreach (var f in parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries))
                {
                    var p = f.Split(':');
                    props.Add(p[0]);
                    ListClass[p[0]] = p[1];
                }
                Models[parts[0]] = props;
            }
            foreach (var line in TableSpecs)
            {
                var p = line.Split(' ');
                Tables[p[0]] = new Table { Name = p[0], Id = p[1], Class = p[2] == "-" ? null : p[2], NameField = p.Length > 3 ? p[3] : null };
            }
        }
    }
}
