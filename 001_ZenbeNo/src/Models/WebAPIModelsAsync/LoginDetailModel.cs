/*
 * Login response envelope: a success flag, two untyped messages, a separate CheckStatus bool and a
 * list of user rows. Nothing here ties CheckStatus to IsSuccessful, so each is set independently.
 */
namespace ZenbeNo.Models.WebAPIModelsAsync
{
    public class LoginDetailModel
    {
        public bool IsSuccessful { get; set; }
        public object SuccessMessage { get; set; }
        public object ErrorMessage { get; set; }
        public bool CheckStatus { get; set; }
        public System.Collections.Generic.IList<ObjHsUsersList> objHsUsersList { get; set; }
    }
    public class ObjHsUsersList
    {
        public int HsUserID { get; set; }
        public int UserID { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string EmailId { get; set; }
        public int RoleID { get; set; }
        public string UserType { get; set; }
        public string MobileNumber { get; set; }
        public int CreatedBy { get; set; }
        public int UpdatedBy { get; set; }
        /// <summary>
        /// IN_UserName and IN_Password are object-typed, unlike the string UserName and Password,
        /// so their runtime type depends on what fills them.
        /// </summary>
        public object IN_UserName { get; set; }
        public object IN_Password { get; set; }
        public int DoctorID { get; set; }
        public string DecryptedPassword { get; set; }
        public string Otp { get; set; }
        public string RefreshDateTime { get; set; }
    }
}
