/*
 * Stores medicine timing rows in a sqlite-net table keyed by MyRxTimingsId. MyRxRegularId,
 * MyMedicineId and ScheduleId share their names with patientmedicineslist columns, but no foreign
 * key ties the two tables.
 */
namespace ZenbeNo.Services.DataBase.Tables
{
    using SQLite;

    public class patientmedicinetimings
    {

        [PrimaryKey]
        public int MyRxTimingsId { get; set; }

        public int RxTimingId { get; set; }

        public string RxTimingName { get; set; }

        public int MyRxRegularId { get; set; }

        /// <summary>
        /// IsCustom is a bool here but an int in patientmedicineslist, so copying between the two
        /// needs a conversion.
        /// </summary>
        public bool IsCustom { get; set; }

        public string RxTime { get; set; }

        public int MyMedicineId { get; set; }

        public int UserId { get; set; }

        public int CreatedBy { get; set; }

        public int UpdatedBy { get; set; }

        public string RefreshDateTime { get; set; }

        public int ScheduleId { get; set; }

        public string Timings { get; set; }

        public string TimingsName { get; set; }

        //local purpose
        public bool IsDeleted { get; set; }

        public bool IsUpdated { get; set; }
    }
}
