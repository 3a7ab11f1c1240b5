using SQLite;
namespace ZenbeNo.Services.DataBase.MasterTables
{
    /// <summary>
    /// For Title Details In SQLite Table
    /// </summary>
    public class titlemasters
    {
        /// <summary>
        /// Gets or sets the title I.
        /// </summary>
        /// <value>The title I.</value>
        [PrimaryKey]
        public int TitleID { get; set; }

        /// <summary>
        /// Gets or sets the name of the title.
        /// </summary>
        /// <value>The name of the title.</value>
        public string TitleName { get; set; }

        /// <summary>
        /// Gets or sets the type of the master.
        /// </summary>
        /// <value>The type of the master.</value>
        public string MasterType { get; set; }

        /// <summary>
        /// Gets or sets the type of the language.
        /// </summary>
        /// <value>The type of the language.</value>
        public string LanguageType { get; set; }

        /// <summary>
        /// Gets or sets the refresh date time.
        /// </summary>
        /// <value>The refresh date time.</value>
        public string RefreshDateTime { get; set; }
    }
}
