/*
 * Holds one medicine unit-of-measure row from the web API, with an IsUnit flag beside its ID and
 * name.
 */
namespace ZenbeNo.Models.WebAPIModelsAsync
{
    public class ObjMedicineUOMMasterList
    {
        public int MedicineUOMID { get; set; }
        public string MedicineUOMName { get; set; }
        public bool IsUnit { get; set; }
        public string LanguageType { get; set; }
        public string RefreshDateTime { get; set; }
    }
}
