using System;
using SQLite;
namespace ZenbeNo.Services.DataBase.MasterTables
{
    /// <summary>
    /// For Doctor Pratice Type Details In SQLite Data Base
    /// </summary>
    public class doctorpraticetypemasters
    {
        /// <summary>
        /// Gets or sets the doctor pratice type I.
        /// </summary>
        /// <value>The doctor pratice type I.</value>
        [PrimaryKey]
        public int DoctorPraticeTypeID { get; set; }

        /// <summary>
        /// Gets or sets the name of the doctor pratice type.
        /// </summary>
        /// <value>The name of the doctor pratice type.</value>
        public string DoctorPraticeTypeName { get; set; }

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
