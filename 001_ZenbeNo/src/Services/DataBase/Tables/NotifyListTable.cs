/*
 * Defines a keyless table of notification strings, each unique, tagged with RoleId.
 */
using SQLite;

namespace ZenbeNo.Services.DataBase.Tables
{
    public class notifylist
    {
        [Unique]
        public string Notification { get; set; }
        public int RoleId { get; set; }
    }
}
