/*
 * Holds one diagnostic-center row from the web API, with OtherCode as a flag and RefreshDateTime
 * as unparsed text.
 */
namespace ZenbeNo.Models.WebAPIModelsAsync
{
    public class ObjDiagnosticCenterMasterList
    {
        public int DiagnosticCenterID { get; set; }
        public string DiagnosticCenterName { get; set; }
        public bool OtherCode { get; set; }
        public string RefreshDateTime { get; set; }
        public string LanguageType { get; set; }
    }
}
