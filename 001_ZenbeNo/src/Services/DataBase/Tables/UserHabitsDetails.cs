/*
 * Maps a user's habits, smoker and alcohol text plus a consumption id and name, to the sqlite-net
 * table userhabitsdetails, keyed by HabitsID rather than UserID.
 */
using SQLite;

namespace ZenbeNo.Services.DataBase.Tables
{
    public class userhabitsdetails
    {
        [PrimaryKey]
        public int HabitsID { get; set; }

        public int UserID { get; set; }

        public string Smoker { get; set; }

        public string Alcohol { get; set; }

        public int ConsumptionId { get; set; }

        public string ConsumptionName { get; set; }

        public int CreatedBy { get; set; }

        public int UpdatedBy { get; set; }

        public string Languagetype { get; set; }

        public string RefreshDateTime { get; set; }
    }
}
