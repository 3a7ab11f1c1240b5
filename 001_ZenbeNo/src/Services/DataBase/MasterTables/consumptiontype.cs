/*
 * Row shape for an sqlite-net table of consumption names, keyed by id and tagged with a language.
 */
using SQLite;
namespace ZenbeNo.Services.DataBase.MasterTables
{
    public class consumptionmaster
    {
        [PrimaryKey]
        public int ConsumptionID { get; set; }

        public string ConsumptionName { get; set; }

        public string LanguageType { get; set; }

        /// <summary>
        /// Stored as plain text, so sqlite-net does no date conversion or validation on it.
        /// </summary>
        public string RefreshDateTime { get; set; }
    }
}
