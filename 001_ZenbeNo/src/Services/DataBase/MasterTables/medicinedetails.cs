using SQLite;
namespace ZenbeNo.Services.DataBase.MasterTables
{
    /// <summary>
    /// For Medicine Details In Master Tables
    /// </summary>
    public class medicinedetails
    {
        /// <summary>
        /// The attribute applies to MedicineTypeID, the only key column. UserID is not part of the
        /// key, so only one row is kept per medicine type.
        /// </summary>
        [PrimaryKey]
        /// <summary>
        /// Gets or sets the type of the medicine.
        /// </summary>
        /// <value>The type of the medicine.</value>
        public int MedicineTypeID { get; set; }

        /// <summary>
        /// Gets or sets the user I.
        /// </summary>
        /// <value>The user I.</value>
        public int UserID { get; set; }

        /// <summary>
        /// Gets or sets the medicine view status.
        /// </summary>
        /// <value>The medicine view status.</value>
        public int MedicineViewStatus { get; set; }
    }
}
