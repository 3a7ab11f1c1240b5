/*
 * Row shape for an sqlite-net table of severity names, keyed by id and tagged with a language.
 */
using SQLite;
namespace ZenbeNo.Services.DataBase.MasterTables
{
    public class severitymaster
    {
        /// <summary>
        /// Not auto-incremented, so each row's id must be set before it is inserted.
        /// </summary>
        [PrimaryKey]
        public int SeverityId { get; set; }

        public string SeverityName { get; set; }

        public string LanguageType { get; set; }

        public string RefreshDateTime { get; set; }
    }
}
