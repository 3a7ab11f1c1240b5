using SQLite;
namespace ZenbeNo.Services.DataBase.MasterTables
{
    /// <summary>
    /// For Medical Accident Users Rx Time Details In SQLite Table Column
    /// </summary>
    public class userrxtimingmasters
    {
        /// <summary>
        /// The attribute sits above the doc comment but still applies to UserRxTimingsID, the only
        /// key column. UserID, RxTimingIdP and RxTimingID are plain columns, so rows are unique per
        /// UserRxTimingsID alone, not per user and timing pair. Rows from two users with the same
        /// UserRxTimingsID replace each other under InsertOrReplace. The key is not
        /// auto-incremented, so every row needs UserRxTimingsID set before saving; rows left at the
        /// default 0 share key 0. RxTimingIdP and RxTimingID are stored separately, and
        /// rxtimingmasters keys on RxTimingIdP.
        /// </summary>
        [PrimaryKey]
        /// <summary>
        /// Gets or sets the user rx timings I.
        /// </summary>
        /// <value>The user rx timings I.</value>
        public int UserRxTimingsID { get; set; }

        /// <summary>
        /// Gets or sets the user I.
        /// </summary>
        /// <value>The user I.</value>
        public int UserID { get; set; }

        /// <summary>
        /// Gets or sets the rx timing id p.
        /// </summary>
        /// <value>The rx timing id p.</value>
        public int RxTimingIdP { get; set; }

        /// <summary>
        /// Gets or sets the rx timing I.
        /// </summary>
        /// <value>The rx timing I.</value>
        public int RxTimingID { get; set; }

        /// <summary>
        /// Gets or sets the user rx timing.
        /// </summary>
        /// <value>The user rx timing.</value>
        public string UserRxTiming { get; set; }

        /// <summary>
        /// Gets or sets the name of the user rx timing.
        /// </summary>
        /// <value>The name of the user rx timing.</value>
        public string UserRxTimingName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="T:ZenbeNo.Services.DataBase.MasterTables.userrxtimingmasters"/> is custom.
        /// </summary>
        /// <value><c>true</c> if is custom; otherwise, <c>false</c>.</value>
        public bool IsCustom { get; set; }

        /// <summary>
        /// Gets or sets the name of the rx timing.
        /// </summary>
        /// <value>The name of the rx timing.</value>
        public string RxTimingName { get; set; }

        /// <summary>
        /// Gets or sets the time format.
        /// </summary>
        /// <value>The time format.</value>
        public string TimeFormat { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="T:ZenbeNo.Services.DataBase.MasterTables.userrxtimingmasters"/> is edit.
        /// </summary>
        /// <value><c>true</c> if is edit; otherwise, <c>false</c>.</value>
        public bool IsEdit { get; set; }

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
        /// Gets or sets the refresh date time.
        /// </summary>
        /// <value>The refresh date time.</value>
        public string RefreshDateTime { get; set; }

        /// <summary>
        /// Gets or sets the type of the language.
        /// </summary>
        /// <value>The type of the language.</value>
        public string LanguageType { get; set; }

        /// <summary>
        /// Gets or sets the type of the master.
        /// </summary>
        /// <value>The type of the master.</value>
        public string MasterType { get; set; }

        /// <summary>
        /// Gets or sets the user timing.
        /// </summary>
        /// <value>The user timing.</value>
        public string UserTiming { get; set; }
    }
}
