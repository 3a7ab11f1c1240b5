namespace ZenbeNo.Services.DataBase.MasterTables
{
    /// <summary>
    /// For Singup Privacy Data Bse Details for Sqlite Data Base Contact Types
    /// </summary>
    public class contacttypemasters
    {
        /// <summary>
        /// Gets or sets the contact type I.
        /// </summary>
        /// <value>The contact type I.</value>
        [SQLite.PrimaryKey]
        public int ContactTypeID { get; set; }

        /// <summary>
        /// Gets or sets the name of the contact type.
        /// </summary>
        /// <value>The name of the contact type.</value>
        public string ContactTypeName { get; set; }

        /// <summary>
        /// Gets or sets the refresh date time.
        /// </summary>
        /// <value>The refresh date time.</value>
        public string RefreshDateTime { get; set; }
    }
}
