using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZenbeNo.Utils
{
    // Posts a JSON request to the web API: the answer as text, as a model, or as a blob download URL.
    public static class CommonMethods
    {
        public static async Task<string> PostJsonAPI(JObject jobj, string url)
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    HttpContent content = new StringContent(jobj.ToString(), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await client.PostAsync(url, content);
                    if (response.IsSuccessStatusCode == true)
                    {
                        return await response.Content.ReadAsStringAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                var ExceptionMsg = ex.Message.ToString();
            }
            return null;
        }

        public static async Task<T> PostAPI<T>(JObject jobj, string url) where T : class
        {
            string body = await PostJsonAPI(jobj, url);
            try
            {
                if (body != null)
                {
                    return JsonConvert.DeserializeObject<T>(body);
                }
            }
            catch (Exception ex)
            {
                var ExceptionMsg = ex.Message.ToString();
            }
            return null;
        }

        //Blob URL: the answer is the URL, bare or as a JSON string
        public static async Task<string> BlobURLFetch(JObject jobj, string url)
        {
            string body = (await PostJsonAPI(jobj, url))?.Trim();
            if (string.IsNullOrEmpty(body))
            {
                return null;
            }
            try
            {
                return body.StartsWith("\"") ? JsonConvert.DeserializeObject<string>(body) : body;
            }
            catch (Exception ex)
            {
                var ExceptionMsg = ex.Message.ToString();
            }
            return null;
        }
    }
}
