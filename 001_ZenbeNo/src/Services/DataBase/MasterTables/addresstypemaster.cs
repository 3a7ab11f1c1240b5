using System;
using SQLite;
namespace ZenbeNo.Services.DataBase.MasterTables
{
    /// <summary>
    /// For Address Type Details In SqLITE Data Base
    /// </summary>
    public class addresstypemaster
    {
        /// <summary>
        /// Gets or sets the address type I.
        /// </summary>
        /// <value>The address type I.</value>
        [PrimaryKey]
        public int AddressTypeID { get; set; }

        /// <summary>
        /// Gets or sets the name of the address type.
        /// </summary>
        /// <value>The name of the address type.</value>
        public string AddressTypeName { get; set; }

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
