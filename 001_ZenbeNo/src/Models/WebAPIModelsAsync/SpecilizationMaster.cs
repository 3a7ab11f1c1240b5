/*
 * Holds one specialization row from the web API. Its properties are spelled SpecilizationID and
 * SpecilizationName, and MasterType is an untyped Object.
 */
using System;

namespace ZenbeNo.Models.WebAPIModelsAsync
{
    public class ObjSpecializationMasterList
    {
        public int SpecilizationID { get; set; }
        public string SpecilizationName { get; set; }
        public Object MasterType { get; set; }
        public string LanguageType { get; set; }
        public string RefreshDateTime { get; set; }
    }
}
