/*
 * Response envelope for patient data: a success flag, two untyped message fields and four lists,
 * each null until assigned, so readers must check for null before iterating.
 */
namespace ZenbeNo.Models.WebAPIModelsAsync
{
    public class PatientDetailsModel
    {
        public bool IsSuccessful { get; set; }
        public object SuccessMessage { get; set; }
        public object ErrorMessage { get; set; }
        public System.Collections.Generic.IList<ObjUsersProfileList> ObjUsersProfileList { get; set; }
        public System.Collections.Generic.IList<ObjPatientProfieList> ObjPatientProfieList { get; set; }
        public System.Collections.Generic.IList<ObjSearchPatientsList> ObjSearchPatientsList { get; set; }
        public System.Collections.Generic.IList<ObjDeleteDoctorList> ObjDeleteDoctorList { get; set; }
    }
}
