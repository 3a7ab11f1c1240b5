/*
 * Maps one blood sugar observation to the sqlite-net table userdiabeticdetails, holding fasting,
 * PP and random readings with a level, risk and colour code for the main reading and another set
 * for the PP reading.
 */
using SQLite;
using System;

namespace ZenbeNo.Services.DataBase.Tables
{
    public class userdiabeticdetails
    {
        [PrimaryKey]
        public int DiabeticInfoId { get; set; }

        public int UserId { get; set; }

        public decimal FastingReading { get; set; }

        public decimal PPReading { get; set; }

        public decimal RandomReading { get; set; }

        public int ProcedureId { get; set; }

        public string ProcedureName { get; set; }

        public int DiabeticTypeId { get; set; }

        public string DiabeticTypeName { get; set; }

        public int DiabeticReadingID { get; set; }

        public string Level { get; set; }

        public string Risk { get; set; }

        public string ColorCodes { get; set; }

        /// <summary>
        /// Range is an integer column in this table, so only whole numbers can be stored in it.
        /// </summary>
        public int Range { get; set; }

        public string DateofObservation { get; set; }

        public int CreatedBy { get; set; }

        public int UpdatedBy { get; set; }

        public string RefreshDateTime { get; set; }

        public string LanguageType { get; set; }

        public string PPLevel { get; set; }

        public string PPRisk { get; set; }

        public string PPColorCodes { get; set; }

        public string Comments { get; set; }

        /// <summary>
        /// CommentID is stored next to the free-text Comments, and the table does not keep the two
        /// in step.
        /// </summary>
        public int CommentID { get; set; }

        public string DateFormat { get; set; }
    }
}
