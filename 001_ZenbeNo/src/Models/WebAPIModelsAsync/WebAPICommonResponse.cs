using System.Collections.Generic;

namespace ZenbeNo.Models.WebAPIModelsAsync
{
    // Answer of the web API's save, update and delete commands; the other small answers extend it.
    public class WebAPICommonResponse
    {
        public bool IsSuccessful { get; set; }
        public string ErrorMessage { get; set; }
        public string SuccessMessage { get; set; }
        public int NewID { get; set; }
    }

    public class SaveThreadCommonResponse : WebAPICommonResponse
    {
    }

    public class ThreadCountCommonResponse : WebAPICommonResponse
    {
        public bool ThreadCountStatus { get; set; }
        public int ThreadCount { get; set; }
    }

    public class ResendOTPResponse : WebAPICommonResponse
    {
        public int OTP { get; set; }
    }

    // Only the counts of the patient's new records are read.
    public class PatientProfileRepsonse : WebAPICommonResponse
    {
        public IList<object> ObjReport { get; set; }
        public IList<object> ObjPrescription { get; set; }
        public IList<object> ObjMedicine { get; set; }
        public IList<object> ObjThread { get; set; }
        public IList<object> ObjFAI { get; set; }
    }
}
