using SQLite;
namespace ZenbeNo.Services.DataBase.MasterTables
{
    /// <summary>
    /// For Medifrequency details with Sql data Base
    /// </summary>
    public class medifrequencymasters
    {       

        /// <summary>
        /// Gets or sets the medicine frequency period.
        /// </summary>
        /// <value>The medicine frequency period.</value>
        public int MedicineFrequencyPeriod { get; set; }

        /// <summary>
        /// Gets or sets the medicine frequency I.
        /// </summary>
        /// <value>The medicine frequency I.</value>
        [PrimaryKey]
        public int MedicineFrequencyId { get; set; }

        /// <summary>
        /// Gets or sets the name of the medicine frequency.
        /// </summary>
        /// <value>The name of the medicine frequency.</value>
        public string MedicineFrequencyName { get; set; }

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
