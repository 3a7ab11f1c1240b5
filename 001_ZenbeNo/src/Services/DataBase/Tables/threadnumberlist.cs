/*
 * Stores LastThreadId values as a string primary key, one row per distinct value.
 */
namespace ZenbeNo.Services.DataBase.Tables
{
    using SQLite;

    public class threadnumberlist
    {
        [PrimaryKey]
        public string LastThreadId { get; set; }
    }
}
