using SQLite;
namespace ZenbeNo.Services.DataBase.MasterTables
{
    /// <summary>
    /// For Medical Rx Timimg Master Details in SQLite Table Column
    /// </summary>
    public class rxtimingmasters
    {

        /// <summary>
        /// RxTimingIdP, not RxTimingId, is the key, so RxTimingId and UserRxTimingsID are ordinary
        /// columns that may repeat, and a lookup by RxTimingId can return several rows. The key is
        /// not AutoIncrement, so every row must arrive with RxTimingIdP set; an unset int is 0, so
        /// such rows collide on key 0. A plain Insert with an existing key fails, while
        /// InsertOrReplace overwrites the whole row. Columns are named from the properties, so
        /// renaming one starts a new column and leaves the old data unread.
        /// </summary>
        [PrimaryKey]
        public int RxTimingIdP { get; set; }

        /// <summary>
        /// Gets or sets the rx timing I.
        /// </summary>
        /// <value>The rx timing I.</value>
        public int RxTimingId { get; set; }

        /// <summary>
        /// Gets or sets the user rx timings I.
        /// </summary>
        /// <value>The user rx timings I.</value>
        public int UserRxTimingsID { get; set; }

        /// <summary>
        /// Gets or sets the name of the rx timing.
        /// </summary>
        /// <value>The name of the rx timing.</value>
        public string RxTimingName { get; set; }

        /// <summary>
        /// Gets or sets the rx timing symbol.
        /// </summary>
        /// <value>The rx timing symbol.</value>
        public string RxTimingSymbol { get; set; }

        /// <summary>
        /// Gets or sets the rx master time.
        /// </summary>
        /// <value>The rx master time.</value>
        public string RxMasterTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="T:ZenbeNo.Services.DataBase.MasterTables.rxtimingmasters"/> is custom.
        /// </summary>
        /// <value><c>true</c> if is custom; otherwise, <c>false</c>.</value>
        public bool IsCustom { get; set; }

        /// <summary>
        /// Gets or sets the type of the language.
        /// </summary>
        /// <value>The type of the language.</value>
        public string LanguageType { get; set; }

        /// <summary>
        /// Gets or sets the time format.
        /// </summary>
        /// <value>The time format.</value>
        public string TimeFormat { get; set; }

        /// <summary>
        /// Gets or sets the refresh date time.
        /// </summary>
        /// <value>The refresh date time.</value>
        public string RefreshDateTime { get; set; }

        /// <summary>
        /// Gets or sets the before interval mins.
        /// </summary>
        /// <value>The before interval mins.</value>
        public int BeforeIntervalMins { get; set; }

        /// <summary>
        /// Gets or sets the after interval mins.
        /// </summary>
        /// <value>The after interval mins.</value>
        public int AfterIntervalMins { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="T:ZenbeNo.Services.DataBase.MasterTables.rxtimingmasters"/> is checked.
        /// </summary>
        /// <value><c>true</c> if ischecked; otherwise, <c>false</c>.</value>
        public bool ischecked { get; set; }

        /// <summary>
        /// Gets or sets the created by.
        /// </summary>
        /// <value>The created by.</value>
        public int CreatedBy { get; set; }

        /// <summary>
        /// Gets or sets the updated by.
        /// </summary>
        /// <value>The updated by.</value>
        public int UpdatedBy { get; set; }

        /// <summary>
        /// Gets or sets the type of the master.
        /// </summary>
        /// <value>The type of the master.</value>
        public string MasterType { get; set; }

    }
}
