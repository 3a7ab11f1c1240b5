using SQLite;
namespace ZenbeNo.Services.DataBase.MasterTables
{
    /// <summary>
    /// For Sqlite Data Base Gender Master Columns
    /// </summary>
    public class gendermasters
    {
        /// <summary>
        /// Gets or sets the gender above 10 number range rows as "guid" to GetSet.
        /// </summary>
        /// <value>The gender I.</value>
        [PrimaryKey]
        public int GenderID { get; set; }

        /// <summary>
        /// Gets or sets the name of the gender to GetSet.
        /// </summary>
        /// <value>The name of the gender.</value>
        public string GenderName { get; set; }

        /// <summary>
        /// Gets or sets the type of the master to GetSet.
        /// </summary>
        /// <value>The type of the master.</value>
        public string MasterType { get; set; }

        /// <summary>
        /// Gets or sets the type of the language to GetSet.
        /// </summary>
        /// <value>The type of the language.</value>
        public string LanguageType { get; set; }

        /// <summary>
        /// Gets or sets the refresh date time to GetSet.
        /// </summary>
        /// <value>The refresh date time.</value>
        public string RefreshDateTime { get; set; }
    }
}
