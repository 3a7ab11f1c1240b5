using SQLite;
namespace ZenbeNo.Services.DataBase.MasterTables
{
    /// <summary>
    /// For Power Details In Master Table
    /// </summary>
    public class poweruommasters
    {
        /// <summary>
        /// Gets or sets the power UOMI.
        /// </summary>
        /// <value>The power UOMI.</value>
        [PrimaryKey]
        public int PowerUomID { get; set; }

        /// <summary>
        /// Gets or sets the rx type I.
        /// </summary>
        /// <value>The rx type I.</value>
        public int RxTypeID { get; set; }

        /// <summary>
        /// Gets or sets the name of the power UOM.
        /// </summary>
        /// <value>The name of the power UOM.</value>
        public string PowerUomName { get; set; }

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
