using SQLite;
namespace ZenbeNo.Services.DataBase.MasterTables
{
    /// <summary>
    /// For Health Conditional Details In SQL Master Tables Column
    /// </summary>
    public class uommasters
    {
        /// <summary>
        /// Gets or sets the units of measurement I.
        /// </summary>
        /// <value>The units of measurement I.</value>
        [PrimaryKey]
        public int UnitsOfMeasurementID { get; set; }

        /// <summary>
        /// Gets or sets the group of UOMI.
        /// </summary>
        /// <value>The group of UOMI.</value>
        public int GroupOfUOMID { get; set; }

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
        /// Gets or sets the name of the units of measurement.
        /// </summary>
        /// <value>The name of the units of measurement.</value>
        public string UnitsOfMeasurementName { get; set; }

        /// <summary>
        /// Gets or sets the UOMS ymbol.
        /// </summary>
        /// <value>The UOMS ymbol.</value>
        public string UOMSymbol { get; set; }

        /// <summary>
        /// Gets or sets the conversion factor.
        /// </summary>
        /// <value>The conversion factor.</value>
        public double ConversionFactor { get; set; }

        /// <summary>
        /// Gets or sets the standard UOM.
        /// </summary>
        /// <value>The standard UOM.</value>
        public int StandardUOM { get; set; }
    }
}
