/*
 * Row shape for a sqlite-net table of durations, keyed by DurationId, pairing each name with a
 * whole day count.
 */
using SQLite;
namespace ZenbeNo.Services.DataBase.MasterTables
{
    public class durationmasterslist
    {
        [PrimaryKey]
        public int DurationId { get; set; }

        public string DurationName { get; set; }

        public int NoOfDays { get; set; }

        public string LanguageType { get; set; }

        public string RefreshDateTime { get; set; }
    }
}
