/*
 * Holds one doctor practice-type row from the web API: its ID, its name, a language tag and the
 * refresh time.
 */
namespace ZenbeNo.Models.WebAPIModelsAsync
{
    public class ObjDoctorPraticeTypeList
    {
        public int DoctorPraticeTypeID { get; set; }
        public string DoctorPraticeTypeName { get; set; }
        public string LanguageType { get; set; }
        public string RefreshDateTime { get; set; }
    }
}
