/*
 * Row shape for a sqlite-net table of report tests keyed by TestID; refresh stamp is text,
 * OtherCode a stored boolean.
 */
using SQLite;
namespace ZenbeNo.Services.DataBase.MasterTables
{
    public class reporttypetestmasters
    {
        [PrimaryKey]
        public int TestID { get; set; }

        public string RefreshDateTime { get; set; }

        public string LanguageType { get; set; }

        public string TestDescription { get; set; }

        public string TestName { get; set; }

        public bool OtherCode { get; set; }

    }
}
