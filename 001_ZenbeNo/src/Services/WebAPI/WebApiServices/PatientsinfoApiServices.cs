using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.Utils;

namespace ZenbeNo.Services.WebAPI.WebApiServices
{
    // Web API calls about the doctor's patients: search and profile, health records, reports, prescriptions, FAI, discussions, medicine schedules.
    public class PatientsinfoApiServices
    {
        public static Task<PatientDetailsModel> GetPatientDetailsFromAPI(JObject jobj, string url) => CommonMethods.PostAPI<PatientDetailsModel>(jobj, url);

        public static Task<PatientDetailsModel> SearchPatientDetailsFromAPI(JObject jobj, string url) => CommonMethods.PostAPI<PatientDetailsModel>(jobj, url);

        public static Task<PatientDetailsModel> GetPatientProfileFromAPI(JObject jobj, string url) => CommonMethods.PostAPI<PatientDetailsModel>(jobj, url);

        public static Task<PatientHealthDetailModel> GetUserBMIDetailsAPI(JObject jobj, string url) => CommonMethods.PostAPI<PatientHealthDetailModel>(jobj, url);

        public static Task<PatientHealthDetailModel> GetUserBPDetailsAPI(JObject jobj, string url) => CommonMethods.PostAPI<PatientHealthDetailModel>(jobj, url);

        public static Task<PatientHealthDetailModel> GetUserDiabeticListAPI(JObject jobj, string url) => CommonMethods.PostAPI<PatientHealthDetailModel>(jobj, url);

        public static Task<PatientHealthDetailModel> GetUserCholesterolDetailsAPI(JObject jobj, string url) => CommonMethods.PostAPI<PatientHealthDetailModel>(jobj, url);

        public static Task<PatientHealthDetailModel> GetUserAllergiesDetailsAPI(JObject jobj, string url) => CommonMethods.PostAPI<PatientHealthDetailModel>(jobj, url);

        public static Task<PatientHealthDetailModel> GetUserHabitsDetailsAPI(JObject jobj, string url) => CommonMethods.PostAPI<PatientHealthDetailModel>(jobj, url);

        public static Task<PatientHealthDetailModel> GetUserReportsListAPI(JObject jobj, string url) => CommonMethods.PostAPI<PatientHealthDetailModel>(jobj, url);

        public static Task<PatientHealthDetailModel> GetPastReportsListAPI(JObject jobj, string url) => CommonMethods.PostAPI<PatientHealthDetailModel>(jobj, url);

        public static Task<PatientHealthDetailModel> GetReportsPhotosListAPI(JObject jobj, string url) => CommonMethods.PostAPI<PatientHealthDetailModel>(jobj, url);

        public static Task<PatientHealthDetailModel> GetUserPrescriptionsListAPI(JObject jobj, string url) => CommonMethods.PostAPI<PatientHealthDetailModel>(jobj, url);

        public static Task<PatientHealthDetailModel> GetInActivePrescriptionsListAPI(JObject jobj, string url) => CommonMethods.PostAPI<PatientHealthDetailModel>(jobj, url);

        public static Task<PatientHealthDetailModel> GetPrescriptionsPhotosListAPI(JObject jobj, string url) => CommonMethods.PostAPI<PatientHealthDetailModel>(jobj, url);

        public static Task<PatientHealthDetailModel> GetUserFAIListAPI(JObject jobj, string url) => CommonMethods.PostAPI<PatientHealthDetailModel>(jobj, url);

        public static Task<PatientHealthDetailModel> GetInActiveFAIListAPI(JObject jobj, string url) => CommonMethods.PostAPI<PatientHealthDetailModel>(jobj, url);

        public static Task<PatientHealthDetailModel> GetRePreMedListAPI(JObject jobj, string url) => CommonMethods.PostAPI<PatientHealthDetailModel>(jobj, url);

        public static Task<PatientHealthDetailModel> GetUserDiscussionListAPI(JObject jobj, string url) => CommonMethods.PostAPI<PatientHealthDetailModel>(jobj, url);

        public static Task<PatientHealthDetailModel> GetUserMedicinesListAPI(JObject jobj, string url) => CommonMethods.PostAPI<PatientHealthDetailModel>(jobj, url);

        public static Task<PatientHealthDetailModel> GetUserDiscussionListStatic(JObject jobj, string url) => CommonMethods.PostAPI<PatientHealthDetailModel>(jobj, url);

        public static Task<MedScheduleListModel> GetMedScheduleListAPI(JObject jobj, string url) => CommonMethods.PostAPI<MedScheduleListModel>(jobj, url);

        public static Task<WebAPICommonResponse> SaveBMIInfo(JObject jobj, string url) => CommonMethods.PostAPI<WebAPICommonResponse>(jobj, url);

        public static Task<WebAPICommonResponse> SaveBPInfo(JObject jobj, string url) => CommonMethods.PostAPI<WebAPICommonResponse>(jobj, url);

        public static Task<WebAPICommonResponse> SaveCholesterolInfo(JObject jobj, string url) => CommonMethods.PostAPI<WebAPICommonResponse>(jobj, url);

        public static Task<WebAPICommonResponse> SaveMedicineNewSchedule(JObject jobj, string url) => CommonMethods.PostAPI<WebAPICommonResponse>(jobj, url);

        public static Task<WebAPICommonResponse> SaveNewMedicineTiming(JObject jobj, string url) => CommonMethods.PostAPI<WebAPICommonResponse>(jobj, url);

        public static Task<WebAPICommonResponse> CheckScheduleMedicine(JObject jobj, string url) => CommonMethods.PostAPI<WebAPICommonResponse>(jobj, url);

        public static Task<WebAPICommonResponse> GetCheckMedicineListAPI(JObject jobj, string url) => CommonMethods.PostAPI<WebAPICommonResponse>(jobj, url);
    }
}
