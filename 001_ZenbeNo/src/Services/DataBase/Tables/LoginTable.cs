/*
 * Defines the sqlite-net table for locally stored login data, one row per HsUserID, kept alongside
 * IsLogout, Otp and RefreshDateTime. DoctorID has a unique index and defaults to 0, so two rows
 * left at 0 conflict.
 */
using System;
using SQLite;

namespace ZenbeNo.Services.DataBase.Tables
{
    public class doctorlogindetails
    {
        [PrimaryKey]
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
        [Unique]
        public int DoctorID { get; set; }
        public string DecryptedPassword { get; set; }
        public Boolean IsLogout { get; set; }
        public string Otp { get; set; }
        public string RefreshDateTime { get; set; }
    }
}
