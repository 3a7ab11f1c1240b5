using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.Utils;

namespace ZenbeNo.Services.WebAPI.WebApiServices
{
    // Web API calls of the master data; every master endpoint answers an AllMasterDataModel.
    public class MasterApiServices
    {
        public static Task<AllMasterDataModel> GetAllMasterDataAsync(JObject jobj, string url) => CommonMethods.PostAPI<AllMasterDataModel>(jobj, url);

        public static Task<AllMasterDataModel> GetAllMasterDataAsyncSta(JObject jobj, string url) => CommonMethods.PostAPI<AllMasterDataModel>(jobj, url);

        public static Task<AllMasterDataModel> GetAllMasterDataStatic(JObject jobj, string url) => CommonMethods.PostAPI<AllMasterDataModel>(jobj, url);

        public static Task<AllMasterDataModel> GetAllMasterDataApiStatic(JObject jobj, string url) => CommonMethods.PostAPI<AllMasterDataModel>(jobj, url);

        public static Task<AllMasterDataModel> GetAllMasterDataMedicines(JObject jobj, string url) => CommonMethods.PostAPI<AllMasterDataModel>(jobj, url);

        public static Task<AllMasterDataModel> GetAllMasterDataforMedicine(JObject jobj, string url) => CommonMethods.PostAPI<AllMasterDataModel>(jobj, url);

        public static Task<AllMasterDataModel> GetAllMasterDataforMedicineSt(JObject jobj, string url) => CommonMethods.PostAPI<AllMasterDataModel>(jobj, url);

        public static Task<AllMasterDataModel> GetMedicineMastersAsync(JObject jobj, string url) => CommonMethods.PostAPI<AllMasterDataModel>(jobj, url);

        public static Task<AllMasterDataModel> GetUOMMastersAsync(JObject jobj, string url) => CommonMethods.PostAPI<AllMasterDataModel>(jobj, url);

        public static Task<AllMasterDataModel> GetGroupUOMMastersAPI(JObject jobj, string url) => CommonMethods.PostAPI<AllMasterDataModel>(jobj, url);

        public static Task<AllMasterDataModel> GetUserRxTimingsMaster(JObject jobj, string url) => CommonMethods.PostAPI<AllMasterDataModel>(jobj, url);
    }
}
