namespace ZenbeNo.Services.DataBase.MasterTables
{
    /// <summary>
    /// For Qualification Master Details In SQLite DataBase
    /// </summary>
    public class qualificationmaster
    {
        /// <summary>
        /// Gets or sets the qualification I.
        /// </summary>
        /// <value>The qualification I.</value>
        [SQLite.PrimaryKey]
        public int QualificationID { get; set; }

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

        /// <summary>
        /// Gets or sets the name of the qualification.
        /// </summary>
        /// <value>The name of the qualification.</value>
        public string QualificationName { get; set; }
    }
}
