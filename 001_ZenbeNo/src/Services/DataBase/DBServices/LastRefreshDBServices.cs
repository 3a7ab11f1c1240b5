using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ZenbeNo.Services.DataBase.Tables;

namespace ZenbeNo.Services.DataBase.DBServices
{
    // RefreshDateTime watermarks of the API lists: one per api id, and per patient, report, prescription, FAI, thread, schedule date or login.
    public class LastRefreshDBServices
    {
        public const string DefaultRefreshDateTime = "2015-01-01";

        static readonly Dictionary<int, string> DefaultApis = new Dictionary<int, string>
        {
            { 101, "GetDoctorsDetailsProfile" }, { 102, "GetCountryCodeMaster" }, { 104, "GetContactTypeMasterList" },
            { 105, "GetSpcializationMaster" }, { 107, "GetHospitalNamesList" }, { 108, "GetDoctorContactDetails" },
            { 109, "GetDoctorQualification" }, { 110, "GetDoctorExperience" }, { 111, "GetDoctorSpecialization" },
            { 112, "GetDoctorHospitalAssociation" }, { 113, "GetMyPatients" }, { 114, "GetSocialNetworkMaster" },
            { 115, "GetPatientProfile" }, { 117, "GetAddressTypeMasterList" }, { 118, "GetBPinfo" },
            { 119, "GetDiabeticInfo" }, { 120, "GetCholesterolInfo" }, { 121, "GetHealthCommentMaster" },
            { 122, "GetPatientReports" }, { 123, "GetPatientPrescriptions" }, { 124, "GetPatientMedicines" },
            { 125, "GetDoctorAddressDetails" }, { 126, "GetDoctorAssistantDetails" }, { 127, "GetPatientReportPhotos" },
            { 128, "GetReportNowThreadsActive" }, { 129, "GetReportNowThreadsInActive" }, { 132, "GetDoctorSocialNetworks" },
            { 133, "GetDoctorPraticeMasters" }, { 135, "GetDoctorPlaceOfPracticeDetails" }, { 136, "GetPatientLatestReports" },
            { 137, "GetPatientOldReports" }, { 138, "GetPatientPrescriptionDetails_Active" }, { 139, "GetPrescriptionAttachments" },
            { 140, "GetPatientPrescriptionDetails_INActive" }, { 142, "GetMedicineFrequencyMaster" }, { 143, "GetPatientTopDiscussionList" },
            { 144, "GetPatientDiscussionList" }, { 146, "GetAllergiesInfo" }, { 147, "GetUserHabits" },
            { 148, "GetUserDoctorThreadPostList" }, { 149, "GetTestMaster" }, { 150, "GetDiagnosticCenterMaster" },
            { 151, "GetDoctorHospitalList" }, { 152, "GetDosageUomMaster" }, { 153, "GetRxTimingsMaster" },
            { 154, "GetRxTypeMaster" }, { 155, "GetUserRxTimings" }, { 156, "GetPowerUomMaster" },
            { 157, "GetDurationMaster" }, { 158, "GetDoctorProfile" }, { 159, "SearchPatientsByUserPhoneNumber" },
            { 160, "GetHsUsers" }, { 161, "GetAllergyMasterList" }, { 162, "GetSeverityMasterList" },
            { 163, "GetUOMMaster" }, { 164, "GetGroupOfUOMMaster" }, { 165, "GetConsumptionMaster" },
            { 167, "GetCholesterolHistoryInfo" }, { 168, "GetBMIHistroyInfo" }, { 170, "GetDiabeticHistoryInfo" },
            { 171, "GetMyPatientsInActive" }, { 173, "GetTopFindingAndInvestigation" }, { 174, "GetFindingandInvestigation" },
            { 175, "GetFindingandInvestigationInAct" }, { 176, "GetFAIRepPreMed" }, { 177, "GetMedicineSchedule" },
            { 181, "GetDoctorNotifyCountList" },
        };

        public static List<lastrefreshapi> LastrefreshDefaultList()
        {
            return DefaultApis.Select(x => new lastrefreshapi { ID = x.Key, ApiName = x.Value, RefreshDateTime = DefaultRefreshDateTime }).ToList();
        }

        public static Task<int> Insertapi(List<lastrefreshapi> objapilist)
        {
            return App.Database.DBConnection().InsertAllAsync(objapilist, "OR REPLACE");
        }

        public static Task<List<lastrefreshapi>> GetLastrefreshapi()
        {
            return App.Database.DBConnection().Table<lastrefreshapi>().ToListAsync();
        }

        //Callers read [0] unchecked: a missing row is created with the first watermark
        public static async Task<List<lastrefreshapi>> SelectWithApiID(int id)
        {
            var objapi = await Select<lastrefreshapi>(x => x.ID == id);
            if (objapi.Count == 0)
            {
                var objdefault = new lastrefreshapi { ID = id, ApiName = DefaultApis.TryGetValue(id, out var name) ? name : "Api" + id, RefreshDateTime = DefaultRefreshDateTime };
                await UpdateLastRefreshapi(objdefault);
                objapi.Add(objdefault);
            }
            return objapi;
        }

        public static Task<List<patientlastrefreshapi>> SelectPatientWithApiID(int id, int userid) => Select<patientlastrefreshapi>(x => x.ID == id && x.UserID == userid);

        public static Task<List<reportrefreshapi>> SelectPhotoWithApiID(int id, int reportid) => Select<reportrefreshapi>(x => x.ID == id && x.ReportID == reportid);

        public static Task<List<prescriptionrefreshapi>> SelectPresPhotoWithApiID(int id, int prescid) => Select<prescriptionrefreshapi>(x => x.ID == id && x.PrescID == prescid);

        public static Task<List<fairefreshapi>> SelectRPMWithApiID(int id, int faiid) => Select<fairefreshapi>(x => x.ID == id && x.FAIID == faiid);

        public static Task<List<patientthreadrefreshapi>> SelectPatientThreadWithApiID(int id, int threadid) => Select<patientthreadrefreshapi>(x => x.ID == id && x.ThreadID == threadid);

        public static Task<List<schelastrefreshapi>> SelectMedScheWApiID(string medscheduledate, int userid) => Select<schelastrefreshapi>(x => x.MedScheduleDate == medscheduledate && x.UserID == userid);

        public static Task<List<loginlastrefreshapi>> LoginSelectWithApiID(int id, string username) => Select<loginlastrefreshapi>(x => x.ID == id && x.UserName == username);

        public static Task<bool> UpdateLastRefreshapi(lastrefreshapi objapi) => Save(objapi);

        public static Task<bool> UpdatePatientLastRefreshApi(patientlastrefreshapi objapi) => Save(objapi);

        public static Task<bool> UpdatePhotoLastRefreshapi(reportrefreshapi objapi) => Save(objapi);

        public static Task<bool> UpdatePresPhotoLastRefreshapi(prescriptionrefreshapi objapi) => Save(objapi);

        public static Task<bool> FAIUpdateLastRefreshapi(fairefreshapi objapi) => Save(objapi);

        public static Task<bool> UpdatePatientThreadLastRefreshApi(patientthreadrefreshapi objapi) => Save(objapi);

        public static Task<bool> UpdateMedScheLastRefreshApi(schelastrefreshapi objapi) => Save(objapi);

        public static Task<bool> LoginUpdateLastRefreshapi(loginlastrefreshapi objapi) => Save(objapi);

        static Task<List<T>> Select<T>(Expression<Func<T, bool>> predicate) where T : new()
        {
            return App.Database.DBConnection().Table<T>().Where(predicate).ToListAsync();
        }

        static async Task<bool> Save(object objapi)
        {
            try
            {
                await App.Database.DBConnection().InsertOrReplaceAsync(objapi);
                return true;
            }
            catch (Exception ex)
            {
                var ExceptionMsg = ex.Message.ToString();
            }
            return false;
        }
    }
}
