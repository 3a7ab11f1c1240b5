using SQLite;
namespace ZenbeNo.Services.DataBase.MasterTables
{
    /// <summary>
    /// For Patient Medicine Details In Master Tables
    /// </summary>
    public class patientmedicinemasters
    {
        /// <summary>
        /// Gets or sets the type of the rx.
        /// </summary>
        /// <value>The type of the rx.</value>
        [PrimaryKey]
        public int RxTypeId { get; set; }

        /// <summary>
        /// Gets or sets the name of the rx type.
        /// </summary>
        /// <value>The name of the rx type.</value>
        public string RxTypeName { get; set; }

        /// <summary>
        /// Gets or sets the rx type symbol.
        /// </summary>
        /// <value>The rx type symbol.</value>
        public string RxTypeSymbol { get; set; }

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
