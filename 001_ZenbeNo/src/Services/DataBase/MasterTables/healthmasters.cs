using SQLite;
namespace ZenbeNo.Services.DataBase.MasterTables
{
    /// <summary>
    /// For Health Conditional Details In Master Tables
    /// </summary>
    public class healthmasters
    {
        /// <summary>
        /// Gets or sets the group of UOMI.
        /// </summary>
        /// <value>The group of UOMI.</value>
        [PrimaryKey]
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
        /// Gets or sets the name of the group of UOM.
        /// </summary>
        /// <value>The name of the group of UOM.</value>
        public string GroupOfUOMName { get; set; }
    } 
}
