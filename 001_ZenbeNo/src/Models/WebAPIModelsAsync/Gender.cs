/*
 * Holds one gender row from the web API. MasterType is an untyped Object, while the other fields
 * are int or string.
 */
using System;

namespace ZenbeNo.Models.WebAPIModelsAsync
{
    public class ObjGenderInfoList
    {
        public int GenderID { get; set; }
        public string GenderName { get; set; }
        public Object MasterType { get; set; }
        public string LanguageType { get; set; }
        public string RefreshDateTime { get; set; }
    }
}
