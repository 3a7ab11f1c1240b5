/*
 * Stores the text of thread posts in a sqlite-net table keyed by TextPostedId, with ThreadID and
 * PostId for matching. It has the same columns as threadtextpostlist.
 */
namespace ZenbeNo.Services.DataBase.Tables
{
    using SQLite;

    public class patientthreadtextpostlist
    {
        [PrimaryKey]
        public int TextPostedId { get; set; }

        public int ThreadID { get; set; }

        public int PostId { get; set; }

        public string Text { get; set; }

        public string CreatedDate { get; set; }

        public int CreatedBy { get; set; }

        public string RefreshDateTime { get; set; }
    }
}
