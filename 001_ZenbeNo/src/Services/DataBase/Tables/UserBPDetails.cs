/*
 * sqlite-net row class for userbpdetails, with columns identical to bphistory. Systolic and
 * diastolic readings each have their own colour-code and category text, with a BPcategoryID and
 * name beside them.
 */
using SQLite;

namespace ZenbeNo.Services.DataBase.Tables
{
    public class userbpdetails
    {
        /// <summary>
        /// Callers set this key, and the default 0 clashes on a second unset insert.
        /// </summary>
        [PrimaryKey]
        public int BloodPressureInfoID { get; set; }
        public int UserID { get; set; }
        public string RefreshDateTime { get; set; }
        public string Languagetype { get; set; }
        public decimal Systolic { get; set; }
        public decimal Diastolic { get; set; }
        public int BPcategoryID { get; set; }
        public string BPcategoryName { get; set; }
        public int BloodPressureMasterID { get; set; }
        public string ColourCodes { get; set; }
        public string Category { get; set; }
        public string DateOfObservation { get; set; }
        public int CreatedBy { get; set; }
        public int UpdatedBy { get; set; }
        public string Comments { get; set; }
        public int CommentID { get; set; }
        public string DiastolicColourCodes { get; set; }
        public string DiastolicCategory { get; set; }
        public string DateFormat { get; set; }
    }
}
