/*
 * Maps one allergy record of a user, with its first observed date, severity and remarks, to the
 * sqlite-net table userallergiesdetails.
 */
using SQLite;

namespace ZenbeNo.Services.DataBase.Tables
{
    public class userallergiesdetails
    {
        public int UserId { get; set; }
        public string LanguageType { get; set; }
        public string Refreshdatetime { get; set; }
        /// <summary>
        /// The attribute sits on AllergiesInfoId, not on UserId above it, so one user can have many
        /// rows.
        /// </summary>
        [PrimaryKey]
        public int AllergiesInfoId { get; set; }
        public int AllergyId { get; set; }
        public string AllergyName { get; set; }
        public string FirstObservedDate { get; set; }
        public int SeverityId { get; set; }
        public string SeverityName { get; set; }
        public string Remarks { get; set; }
        public int CreatedBy { get; set; }
        public int UpdatedBy { get; set; }
        public string DateFormat { get; set; }
    }
}
