/*
 * Holds one title row from the web API. MasterType is an untyped Object and RefreshDateTime stays
 * unparsed text.
 */
using System;

namespace ZenbeNo.Models.WebAPIModelsAsync
{
    public class ObjTitleMasterList
    {
        public int TitleID { get; set; }
        public string TitleName { get; set; }
        public Object MasterType { get; set; }
        public string LanguageType { get; set; }
        public string RefreshDateTime { get; set; }
    }
}
