/*
 * Holds one contact-type row from the web API. MasterType is typed as Object, so this class does
 * not fix its shape.
 */
using System;

namespace ZenbeNo.Models.WebAPIModelsAsync
{
    public class ObjContactTypeList
    {
        public int ContactTypeID { get; set; }
        public string ContactTypeName { get; set; }
        public Object MasterType { get; set; }
        public string LanguageType { get; set; }
        public string RefreshDateTime { get; set; }
    }
}
