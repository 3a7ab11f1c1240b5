namespace ZenbeNo.Services.DataBase.MasterTables
{
    /// <summary>
    /// For Hospital Details with Masters table
    /// </summary>
    public class doctormasters
    {
        /// <summary>
        /// Gets or sets the hospital I.
        /// </summary>
        /// <value>The hospital I.</value>
        [SQLite.PrimaryKey]
        public int HospitalID { get; set; }

        /// <summary>
        /// Gets or sets the name of the hospital.
        /// </summary>
        /// <value>The name of the hospital.</value>
        public string HospitalName { get; set; }

        /// <summary>
        /// Gets or sets the refresh date time.
        /// </summary>
        /// <value>The refresh date time.</value>
        public string RefreshDateTime { get; set; }
    }
}
