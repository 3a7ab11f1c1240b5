/*
 * Holds one country row from the web API. CountryCodes is a single string, not a list.
 */
namespace ZenbeNo.Models.WebAPIModelsAsync
{
    public class ObjCountryCodeList
    {
        public int CountryID { get; set; }
        public string RefreshDateTime { get; set; }
        public string CountryCodes { get; set; }
        public string CountryName { get; set; }
    }
}
