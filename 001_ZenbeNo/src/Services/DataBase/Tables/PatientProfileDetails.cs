/*
 * Maps a patient's profile, with names, birth date, gender, height, weight and their units, to the
 * sqlite-net table patientprofiledetails, one row per UserId.
 */
using SQLite;

namespace ZenbeNo.Services.DataBase.Tables
{
    public class patientprofiledetails
    {
        [PrimaryKey]
        public int UserId { get; set; }

        public string RefreshDateTime { get; set; }

        public string LanguageType { get; set; }

        public string PatientName { get; set; }

        /// <summary>
        /// Age and DOB are both text columns, so the table does not derive either one from the
        /// other.
        /// </summary>
        public string Age { get; set; }

        public decimal Height { get; set; }

        /// <summary>
        /// The lowercase weight still maps to its own column, but SQLite column names ignore case,
        /// so no other property here may be named Weight in any casing.
        /// </summary>
        public decimal weight { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string DOB { get; set; }

        public string BpInfo { get; set; }

        public string DiabetiesInfo { get; set; }

        public string CholestrolInfo { get; set; }

        public int HeightUomId { get; set; }

        public int WeightUomId { get; set; }

        public string HeightUomName { get; set; }

        public string WeightUomName { get; set; }

        public string HeightUomSymbol { get; set; }

        public string WeightUomSymbol { get; set; }

        public int GenderID { get; set; }

        public string GenderName { get; set; }
    }
}
