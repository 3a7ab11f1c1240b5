namespace ZenbeNo.Services.DataBase.MasterTables
{
    /// <summary>
    /// For Face Countries full details and its code in SQLite Table
    /// </summary>
    public class countrycodemasters
    {
        /// <summary>
        /// Gets or sets the country I.
        /// </summary>
        /// <value>The country I.</value>
        [SQLite.PrimaryKey]
        public int CountryID { get; set; }

        /// <summary>
        /// Gets or sets the refresh date time.
        /// </summary>
        /// <value>The refresh date time.</value>
        public string RefreshDateTime { get; set; }

        /// <summary>
        /// Gets or sets the country code.
        /// </summary>
        /// <value>The country code.</value>
        public string CountryCodes { get; set; }

        /// <summary>
        /// Gets or sets the full form name of the country.
        /// </summary>
        /// <value>The full form name of the country.</value>
        public string CountryName { get; set; }
    }
}
