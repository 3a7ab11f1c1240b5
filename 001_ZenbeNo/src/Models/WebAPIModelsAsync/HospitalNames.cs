/*
 * Holds one hospital's ID, name and refresh time from the web API, with no language field.
 */
namespace ZenbeNo.Models.WebAPIModelsAsync
{
    public class ObjHospitalNamesList
    {
        public int HospitalID { get; set; }
        public string HospitalName { get; set; }
        public string RefreshDateTime { get; set; }
    }
}
