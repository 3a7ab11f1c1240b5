/*
 * One-column sqlite-net table whose text primary key holds a thread ID.
 */
using SQLite;
namespace ZenbeNo.Services.DataBase.Tables
{
    public class patientthreadnumberlist
    {
        [PrimaryKey]
        public string LastThreadId { get; set; }
    }
}
