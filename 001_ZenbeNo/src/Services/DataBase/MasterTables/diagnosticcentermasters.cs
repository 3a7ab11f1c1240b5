/*
 * Row shape for a sqlite-net table of diagnostic centres, keyed by ID, with name, flag, language
 * and refresh text.
 */
namespace ZenbeNo.Services.DataBase.MasterTables
{
    public class diagnosticcentermasters
    {
        [SQLite.PrimaryKey]
        public int DiagnosticCenterID { get; set; }

        public string DiagnosticCenterName { get; set; }

        public bool OtherCode { get; set; }

        public string RefreshDateTime { get; set; }

        public string LanguageType { get; set; }
    }
}
