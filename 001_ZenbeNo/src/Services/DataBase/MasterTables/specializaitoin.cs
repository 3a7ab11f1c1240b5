namespace ZenbeNo.Services.DataBase.MasterTables
{
    /// <summary>
    /// For Speciaization Details In SQLite Table
    /// </summary>
    public class specializationmasters
    {
        /// <summary>
        /// Gets or sets the specilization I.
        /// </summary>
        /// <value>The specilization I.</value>
        [SQLite.PrimaryKey]
        public int SpecilizationID { get; set; }

        /// <summary>
        /// Gets or sets the name of the specilization.
        /// </summary>
        /// <value>The name of the specilization.</value>
        public string SpecilizationName { get; set; }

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
