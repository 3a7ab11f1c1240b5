/*
 * Holds one address-type row from the web API, with RefreshDateTime kept as unparsed text.
 */
namespace ZenbeNo.Models.WebAPIModelsAsync
{
    public class ObjAddressTypeList
    {
        public int AddressTypeID { get; set; }
        public string AddressTypeName { get; set; }
        public string LanguageType { get; set; }
        public string RefreshDateTime { get; set; }
    }
}
