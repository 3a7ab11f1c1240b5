/*
 * Holds one test row from the web API: its ID, name and description, a language tag, an OtherCode
 * flag and the refresh time as text.
 */
namespace ZenbeNo.Models.WebAPIModelsAsync
{
    public class ObjTestMasterList
    {
        public int TestID { get; set; }
        public string RefreshDateTime { get; set; }
        public string LanguageType { get; set; }
        public string TestDescription { get; set; }
        public string TestName { get; set; }
        public bool OtherCode { get; set; }

    }
}
