using SQLite;
namespace ZenbeNo.Services.DataBase.MasterTables
{
    /// <summary>
    /// For Dosage UOM Details In Master Tables
    /// </summary>
    public class dosageuommasters
    {
        /// <summary>
        /// Gets or sets the dosageuom I.
        /// </summary>
        /// <value>The dosageuom I.</value>
        [PrimaryKey]
        public int DosageuomId { get; set; }

        /// <summary>
        /// Gets or sets the rxtype I.
        /// </summary>
        /// <value>The rxtype I.</value>
        public int RxtypeId { get; set; }

        /// <summary>
        /// Gets or sets the name of the dosageuom.
        /// </summary>
        /// <value>The name of the dosageuom.</value>
        public string DosageuomName { get; set; }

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
