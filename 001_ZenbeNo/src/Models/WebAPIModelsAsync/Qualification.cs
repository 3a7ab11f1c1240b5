/*
 * Holds one qualification row from the web API. Unlike the sibling models, LanguageType here is an
 * untyped Object.
 */
using System;

namespace ZenbeNo.Models.WebAPIModelsAsync
{
    public class ObjQualificationList
    {
        public int QualificationID { get; set; }
        public Object LanguageType { get; set; }
        public string RefreshDateTime { get; set; }
        public string QualificationName { get; set; }
    }
}
