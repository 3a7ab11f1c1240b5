/*
 * Master-data lookup records for units, prescription types, timings, durations, allergies,
 * severities and similar reference lists, all returned together in AllMasterDataModel. Most
 * records pair an int ID with a display name, a LanguageType and a RefreshDateTime string. Each
 * class only stores values; no lookup, conversion or validation happens in this file.
 */
namespace ZenbeNo.Models.WebAPIModelsAsync
{
    /// <summary>
    /// RxtypeId has the same int type as RxTypeId in ObjRxTypeMasterList and RxTypeID in
    /// ObjPowerUomMaster. Under Json.NET's case-insensitive matching, a key spelled RxTypeId binds
    /// to any of the three spellings.
    /// </summary>
    public class ObjDosageUomMasterList
    {
        public int DosageuomId { get; set; }
        public int RxtypeId { get; set; }
        public string DosageuomName { get; set; }
        public string LanguageType { get; set; }
        public string RefreshDateTime { get; set; }
    }
    public class ObjMedicineFrequencyMasterList
    {
        public int MedicineFrequencyPeriod { get; set; }
        public int MedicineFrequencyId { get; set; }
        public string MedicineFrequencyName { get; set; }
        public string LanguageType { get; set; }
        public string RefreshDateTime { get; set; }
    }
    public class ObjRxTypeMasterList
    {
        public int RxTypeId { get; set; }
        public string RxTypeName { get; set; }
        public string RxTypeSymbol { get; set; }
        public string LanguageType { get; set; }
        public string RefreshDateTime { get; set; }
    }
    public class ObjDurationMasterList
    {
        public int DurationId { get; set; }
        public string DurationName { get; set; }
        /// <summary>
        /// NoOfDays is a stored int beside the display text DurationName; neither is derived from
        /// the other, so a name and its day count can disagree.
        /// </summary>
        public int NoOfDays { get; set; }
        public string LanguageType { get; set; }
        public string RefreshDateTime { get; set; }
    }
    public class ObjPowerUomMaster
    {
        public int PowerUomID { get; set; }
        public int RxTypeID { get; set; }
        public string PowerUomName { get; set; }
        public string LanguageType { get; set; }
        public string RefreshDateTime { get; set; }
    }
    public class ObjUOMMasterList
    {
        /// <summary>
        /// GroupOfUOMID is the same int field that ObjGroupUOMMasterList carries, so units and
        /// groups share that value.
        /// </summary>
        public int GroupOfUOMID { get; set; }
        public string LanguageType { get; set; }
        public string RefreshDateTime { get; set; }
        public string UnitsOfMeasurementName { get; set; }
        public int UnitsOfMeasurementID { get; set; }
        public string UOMSymbol { get; set; }
        /// <summary>
        /// ConversionFactor is a double, so decimal factors such as 0.1 or 0.001 are held only
        /// approximately. Results computed from it may need rounding before display or equality
        /// checks.
        /// </summary>
        public double ConversionFactor { get; set; }
        public int StandardUOM { get; set; }
    }
    public class ObjGroupUOMMasterList
    {
        public int GroupOfUOMID { get; set; }
        public string LanguageType { get; set; }
        public string RefreshDateTime { get; set; }
        public string GroupOfUOMName { get; set; }
    }
    /// <summary>
    /// RxMasterTime is text, and BeforeIntervalMins and AfterIntervalMins are whole numbers, so no
    /// time arithmetic or validation happens here, and a half-minute offset cannot be stored.
    /// </summary>
    public class ObjRxTimingsMasterList
    {
        public int RxTimingId { get; set; }
        public string RxTimingName { get; set; }
        public string RxTimingSymbol { get; set; }
        public string RxMasterTime { get; set; }
        public bool IsCustom { get; set; }
        public string LanguageType { get; set; }
        public string RefreshDateTime { get; set; }
        public int BeforeIntervalMins { get; set; }
        public int AfterIntervalMins { get; set; }
    }
    /// <summary>
    /// IsCustom and IsEdit are independent flags, and UserRxTiming is text. This row refers to a
    /// master timing only through RxTimingID, the same int carried as RxTimingId in
    /// ObjRxTimingsMasterList.
    /// </summary>
    public class ObjUserRxTimingsList
    {
        public int UserRxTimingsID { get; set; }
        public int UserID { get; set; }
        public int RxTimingID { get; set; }
        public string UserRxTiming { get; set; }
        public string UserRxTimingName { get; set; }
        public bool IsCustom { get; set; }
        public bool IsEdit { get; set; }
        public string RxTimingName { get; set; }
        public int CreatedBy { get; set; }
        public int UpdatedBy { get; set; }
        public string RefreshDateTime { get; set; }
        public string LanguageType { get; set; }
    }
    public class ObjAllergyMasterList
    {
        public int AllergyId { get; set; }
        public string AllergyName { get; set; }
        public string LanguageType { get; set; }
        public string RefreshDateTime { get; set; }
    }
    public class ObjSeverityMasterList
    {
        public int SeverityId { get; set; }
        public string SeverityName { get; set; }
        public string LanguageType { get; set; }
        public string RefreshDateTime { get; set; }
    }

    public class ObjConsumptionMasterList
    {
        public int ConsumptionID { get; set; }
        public string ConsumptionName { get; set; }
        public string LanguageType { get; set; }
        public string RefreshDateTime { get; set; }
    }
    public class ObjHealthCommentMasterList
    {
        public int HealthCommentMasterId { get; set; }
        public string HealthCommentName { get; set; }
        public string LanguageType { get; set; }
        /// <summary>
        /// RefreshDatetime differs in case from the RefreshDateTime used elsewhere. Json.NET's
        /// case-insensitive match still binds a RefreshDateTime key here, but C# code must use this
        /// exact spelling.
        /// </summary>
        public string RefreshDatetime { get; set; }
    }
    /// <summary>
    /// Envelope carrying every master list in one response. Each list is null unless assigned: with
    /// Json.NET a missing key leaves it null and [] yields an empty list, so check for null before
    /// iterating.
    /// </summary>
    public class AllMasterDataModel
    {
        public bool IsSuccessful { get; set; }
        public object SuccessMessage { get; set; }
        public object ErrorMessage { get; set; }

        public System.Collections.Generic.IList<ObjTitleMasterList> objTitleMasterList { get; set; }
        public System.Collections.Generic.IList<ObjGenderInfoList> objGenderInfoList { get; set; }
        public System.Collections.Generic.IList<ObjContactTypeList> objContactTypeList { get; set; }
        public System.Collections.Generic.IList<ObjAddressTypeList> objAddressTypeList { get; set; }
        public System.Collections.Generic.IList<ObjCountryCodeList> objCountryCodeList { get; set; }
        public System.Collections.Generic.IList<ObjQualificationList> objQualificationList { get; set; }
        public System.Collections.Generic.IList<ObjSpecializationMasterList> objSpecializationMasterList { get; set; }
        public System.Collections.Generic.IList<ObjHospitalNamesList> objHospitalNamesList { get; set; }
        public System.Collections.Generic.IList<ObjSocialNetworkMasterList> objSocialNetworkMasterList { get; set; }
        public System.Collections.Generic.IList<ObjDoctorPraticeTypeList> objDoctorPraticeTypeList { get; set; }
        public System.Collections.Generic.IList<ObjTestMasterList> objTestMasterList { get; set; }
        public System.Collections.Generic.IList<ObjDiagnosticCenterMasterList> objDiagnosticCenterMasterList { get; set; }

        public System.Collections.Generic.IList<ObjUOMMasterList> objUOMMasterList { get; set; }
        public System.Collections.Generic.IList<ObjGroupUOMMasterList> objGroupUOMMasterList { get; set; }
        public System.Collections.Generic.IList<ObjRxTypeMasterList> objRxTypeMasterList { get; set; }
        public System.Collections.Generic.IList<ObjDosageUomMasterList> objDosageUomMasterList { get; set; }
        public System.Collections.Generic.IList<ObjMedicineFrequencyMasterList> objMedicineFrequencyMasterList { get; set; }
        public System.Collections.Generic.IList<ObjRxTimingsMasterList> objRxTimingsMasterList { get; set; }
        public System.Collections.Generic.IList<ObjDurationMasterList> objDurationMasterList { get; set; }
        public System.Collections.Generic.IList<ObjPowerUomMaster> objPowerUomMaster { get; set; }
        public System.Collections.Generic.IList<ObjUserRxTimingsList> objUserRxTimingsList { get; set; }
        /// <summary>
        /// The property name ends in a lower-case l, unlike its type. Json.NET still matches a key
        /// spelled objMedicineUOMMasterList, but C# code must use the spelling shown.
        /// </summary>
        public System.Collections.Generic.IList<ObjMedicineUOMMasterList> objMedicineUOMMasterlist { get; set; }
        public System.Collections.Generic.IList<ObjAllergyMasterList> objAllergyMasterList { get; set; }
        public System.Collections.Generic.IList<ObjSeverityMasterList> objSeverityMasterList { get; set; }
        public System.Collections.Generic.IList<ObjConsumptionMasterList> objConsumptionMasterList { get; set; }
        public System.Collections.Generic.IList<ObjHealthCommentMasterList> objHealthCommentMasterList { get; set; }
    }
}
