/*
 * Defines the sqlite-net table that links a doctor to hospitals, with one row per association
 * keyed by DoctorHospitalAssociationID. DoctorID and HospitalID are plain integers, and the
 * hospital name is held in three text columns.
 */
using System;
using SQLite;

namespace ZenbeNo.Services.DataBase.Tables
{
    public class doctorhospassocdetails
    {
        [PrimaryKey]
        public int DoctorHospitalAssociationID { get; set; }
        public int HospitalAssociationID { get; set; }
        public int DoctorID { get; set; }
        public int HospitalID { get; set; }
        public string HospitalName { get; set; }
        public Boolean SelfClinic { get; set; }
        public int CreatedBy { get; set; }
        public int UpdatedBy { get; set; }
        public string RefreshDateTime { get; set; }
        public string HospitalText { get; set; }
        public string DoctorDefineHospitalName { get; set; }
    }

}
