/*
 * Posts JSON requests for discussion threads and counts to URLs supplied by the caller, and turns
 * each reply into a typed model. Every method follows one path. The JObject is serialized with
 * ToString and sent as a UTF-8 application/json body from a new HttpClient. Only on a 2xx status
 * is the whole body read and deserialized with Json.NET. A non-success status or a body that fails
 * to deserialize gives null, so callers must check for null. Transport errors from PostAsync or
 * the body read are outside the try and propagate. The methods are static and share no state.
 */
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.Services.WebAPI.WebApiInterfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace ZenbeNo.Services.WebAPI.WebApiServices
{
    public class ThreadinfoApiServices : IThreadinfoApiServices
    {
        //Get Active Thread Details
        public static async Task<ThreadDetailsModel> GetActiveThreadDetailsAPI(JObject jobjuser, string posturl)
        {
            // A fresh client is made for each call, so no headers, base address or cookies carry
            // over between requests.
            HttpClient client = new HttpClient();
            // JObject.ToString produces the JSON text, which is sent as the request body with
            // content type application/json.
            HttpContent content = new StringContent(jobjuser.ToString(), Encoding.UTF8, "application/json");
            // posturl must be absolute because the client has no base address. A network failure
            // or timeout throws here and is not caught in this method.
            HttpResponseMessage response = await client.PostAsync(posturl, content);
            // Any status outside 200-299, such as 404 or 500, skips the body and returns null. The
            // caller cannot tell this apart from a parse failure.
            if (response.IsSuccessStatusCode == true)
            {
                using (var stream = await response.Content.ReadAsStreamAsync())
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        try
                        {
                            // The whole body is read into one string before Json.NET maps it onto
                            // ThreadDetailsModel. By default, JSON properties with no matching
                            // member are ignored rather than raising an error.
                            ThreadDetailsModel model = JsonConvert.DeserializeObject<ThreadDetailsModel>(await reader.ReadToEndAsync());
                            return model;
                        }
                        catch (Exception ex)
                        {
                            // A malformed body ends up here. The message stays in a local, and
                            // control leaves both using blocks to reach the final return null.
                            String errorMesg = ex.Message.ToString();
                        }

                    }
                }
            }
            // Reached after a non-success status or a deserialization error.
            return null;
        }

        //Get Inactive Thread Details
        public static async Task<ThreadDetailsModel> GetInActiveThreadDetailsAPI(JObject jobjuser, string posturl)
        {
            // Uses the same request and parsing path as GetActiveThreadDetailsAPI, and returns the
            // same model type; only the URL and payload from the caller differ.
            HttpClient client = new HttpClient();
            HttpContent content = new StringContent(jobjuser.ToString(), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await client.PostAsync(posturl, content);
            // Failure statuses give null here as well.
            if (response.IsSuccessStatusCode == true)
            {
                using (var stream = await response.Content.ReadAsStreamAsync())
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        try
                        {
                            ThreadDetailsModel model = JsonConvert.DeserializeObject<ThreadDetailsModel>(await reader.ReadToEndAsync());
                            return model;
                        }
                        catch (Exception ex)
                        {
                            // A parse error is swallowed and the method falls through to null.
                            String errorMesg = ex.Message.ToString();
                        }

                    }
                }
            }
            return null;
        }

        //Get Thread Details
        public static async Task<ThreadDetailsModel> GetThreadDetailsAPI(JObject jobjuser, string posturl)
        {
            // Uses the same post-and-parse path into ThreadDetailsModel as the two methods above.
            HttpClient client = new HttpClient();
            HttpContent content = new StringContent(jobjuser.ToString(), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await client.PostAsync(posturl, content);
            if (response.IsSuccessStatusCode == true)
            {
                using (var stream = await response.Content.ReadAsStreamAsync())
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        try
                        {
                            // An empty list in the reply still produces a model, so a null result
                            // means failure, not "no threads".
                            ThreadDetailsModel model = JsonConvert.DeserializeObject<ThreadDetailsModel>(await reader.ReadToEndAsync());
                            return model;
                        }
                        catch (Exception ex)
                        {
                            String errorMesg = ex.Message.ToString();
                        }

                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Another identical post-and-parse into ThreadDetailsModel; it differs from the others
        /// only in the posturl and payload the caller passes.
        /// </summary>
        public static async Task<ThreadDetailsModel> GetDoctorThreadRepAPI(JObject jobjuser, string posturl)
        {
            HttpClient client = new HttpClient();
            HttpContent content = new StringContent(jobjuser.ToString(), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await client.PostAsync(posturl, content);
            if (response.IsSuccessStatusCode == true)
            {
                using (var stream = await response.Content.ReadAsStreamAsync())
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        try
                        {
                            ThreadDetailsModel model = JsonConvert.DeserializeObject<ThreadDetailsModel>(await reader.ReadToEndAsync());
                            return model;
                        }
                        catch (Exception ex)
                        {
                            String errorMesg = ex.Message.ToString();
                        }

                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Identical in behaviour to GetThreadDetailsAPI; both are static and parse into
        /// ThreadDetailsModel.
        /// </summary>
        public static async Task<ThreadDetailsModel> GetThreadDetailsAPIStatic(JObject jobjuser, string posturl)
        {
            HttpClient client = new HttpClient();
            HttpContent content = new StringContent(jobjuser.ToString(), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await client.PostAsync(posturl, content);
            if (response.IsSuccessStatusCode == true)
            {
                using (var stream = await response.Content.ReadAsStreamAsync())
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        try
                        {
                            ThreadDetailsModel model = JsonConvert.DeserializeObject<ThreadDetailsModel>(await reader.ReadToEndAsync());
                            return model;
                        }
                        catch (Exception ex)
                        {
                            String errorMesg = ex.Message.ToString();
                        }

                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Sends a save request and parses the reply as SaveThreadCommonResponse instead of a
        /// thread model.
        /// </summary>
        public static async Task<SaveThreadCommonResponse> SaveThreadDetails(JObject jobjuser, string posturl)
        {
            HttpClient client = new HttpClient();
            HttpContent content = new StringContent(jobjuser.ToString(), Encoding.UTF8, "application/json");
            // A failure status here leaves the caller with null and no sign of whether the server
            // stored anything.
            HttpResponseMessage response = await client.PostAsync(posturl, content);
            if (response.IsSuccessStatusCode == true)
            {
                using (var stream = await response.Content.ReadAsStreamAsync())
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        try
                        {
                            SaveThreadCommonResponse model = JsonConvert.DeserializeObject<SaveThreadCommonResponse>(await reader.ReadToEndAsync());
                            return model;
                        }
                        catch (Exception ex)
                        {
                            String errorMesg = ex.Message.ToString();
                        }

                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Runs the same post-and-parse into SaveThreadCommonResponse as SaveThreadDetails; the two
        /// differ only in what the caller passes.
        /// </summary>
        public static async Task<SaveThreadCommonResponse> SaveThreadApiDetails(JObject jobjuser, string posturl)
        {
            HttpClient client = new HttpClient();
            HttpContent content = new StringContent(jobjuser.ToString(), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await client.PostAsync(posturl, content);
            if (response.IsSuccessStatusCode == true)
            {
                using (var stream = await response.Content.ReadAsStreamAsync())
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        try
                        {
                            SaveThreadCommonResponse model = JsonConvert.DeserializeObject<SaveThreadCommonResponse>(await reader.ReadToEndAsync());
                            // The parsed response is returned as is, so checking any result flag
                            // inside it is up to the caller.
                            return model;
                        }
                        catch (Exception ex)
                        {
                            String errorMesg = ex.Message.ToString();
                        }

                    }
                }
            }
            return null;
        }

        //Thread Count 
        public static async Task<ThreadCountCommonResponse> ThreadCountDetailsAPI(JObject jobjuser, string posturl)
        {
            HttpClient client = new HttpClient();
            HttpContent content = new StringContent(jobjuser.ToString(), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await client.PostAsync(posturl, content);
            if (response.IsSuccessStatusCode == true)
            {
                using (var stream = await response.Content.ReadAsStreamAsync())
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        try
                        {
                            // If a count field is missing from the JSON, it keeps the model's
                            // default value rather than causing an error.
                            ThreadCountCommonResponse model = JsonConvert.DeserializeObject<ThreadCountCommonResponse>(await reader.ReadToEndAsync());
                            return model;
                        }
                        catch (Exception ex)
                        {
                            String errorMesg = ex.Message.ToString();
                        }

                    }
                }
            }
            return null;
        }

        //Profile Count
        public static async Task<PatientProfileRepsonse> ProfileCountDetailsAPI(JObject jobjuser, string posturl)
        {
            HttpClient client = new HttpClient();
            HttpContent content = new StringContent(jobjuser.ToString(), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await client.PostAsync(posturl, content);
            if (response.IsSuccessStatusCode == true)
            {
                using (var stream = await response.Content.ReadAsStreamAsync())
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        try
                        {
                            // The whole reply is deserialized at once, and only a Json.NET
                            // exception is caught here.
                            PatientProfileRepsonse model = JsonConvert.DeserializeObject<PatientProfileRepsonse>(await reader.ReadToEndAsync());
                            return model;
                        }
                        catch (Exception ex)
                        {
                            String errorMesg = ex.Message.ToString();
                        }

                    }
                }
            }
            // Reached after a non-success status or a deserialization error.
            return null;
        }
    }
}
