using SQLite;

namespace ZenbeNo.Database
{
    //Platform connection to the local SQLite file (implemented by each platform head)
    public interface ISQLite
    {
        SQLiteAsyncConnection GetConnection();
    }
}
