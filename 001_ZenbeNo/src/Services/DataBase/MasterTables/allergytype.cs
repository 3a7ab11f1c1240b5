/*
 * Row shape for an sqlite-net table of allergy names per language; the class name is the table
 * name.
 */
using SQLite;
namespace ZenbeNo.Services.DataBase.MasterTables
{
    public class allergymaster
    {
        /// <summary>
        /// Ids are supplied by the caller, so a plain insert with an existing id fails.
        /// </summary>
        [PrimaryKey]
        public int AllergyId { get; set; }

        public string AllergyName { get; set; }

        public string LanguageType { get; set; }

        public string RefreshDateTime { get; set; } 
    }
}
