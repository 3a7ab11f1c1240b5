using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.Utils;

namespace ZenbeNo.Services.WebAPI.WebApiServices
{
    // Web API calls of the doctor: login, profile, notifications and the doctor's save commands.
    public class DoctorinfoApiServices
    {
        public static Task<LoginDetailModel> GetDoctorLoginDetailsFromAPI(JObject jobj, string url) => CommonMethods.PostAPI<LoginDetailModel>(jobj, url);

        public static Task<DoctorDetailsModel> GetDoctorDetailsFromAPI(JObject jobj, string url) => CommonMethods.PostAPI<DoctorDetailsModel>(jobj, url);

        public static Task<DoctorDetailsModel> GetDoctorDetailsAPI(JObject jobj, string url) => CommonMethods.PostAPI<DoctorDetailsModel>(jobj, url);

        public static Task<DoctorDetailsModel> GetDoctorDetailsAsyncAPI(JObject jobj, string url) => CommonMethods.PostAPI<DoctorDetailsModel>(jobj, url);

        public static Task<GetNotifyListresponse> GetNotifyListAPI(JObject jobj, string url) => CommonMethods.PostAPI<GetNotifyListresponse>(jobj, url);

        public static Task<ResendOTPResponse> ResendOtpDetails(JObject jobj, string url) => CommonMethods.PostAPI<ResendOTPResponse>(jobj, url);

        public static Task<WebAPICommonResponse> SaveDetails(JObject jobj, string url) => CommonMethods.PostAPI<WebAPICommonResponse>(jobj, url);

        public static Task<WebAPICommonResponse> SaveDoctorDetails(JObject jobj, string url) => CommonMethods.PostAPI<WebAPICommonResponse>(jobj, url);

        public static Task<WebAPICommonResponse> SaveDoctorDetailsApi(JObject jobj, string url) => CommonMethods.PostAPI<WebAPICommonResponse>(jobj, url);

        public static Task<WebAPICommonResponse> SaveDoctorImage(JObject jobj, string url) => CommonMethods.PostAPI<WebAPICommonResponse>(jobj, url);

        public static Task<WebAPICommonResponse> SaveFAIDetails(JObject jobj, string url) => CommonMethods.PostAPI<WebAPICommonResponse>(jobj, url);
    }
}
