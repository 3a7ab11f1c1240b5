using System;
using System.IO;
using SQLite;
using Xamarin.Forms;
using ZenbeNo.Database;
using ZenbeNo.Droid;

[assembly: Dependency(typeof(SQLite_Android))]
namespace ZenbeNo.Droid
{
    //The app's SQLite file in the device's personal folder (ZENBENO_DATA overrides it)
    public class SQLite_Android : ISQLite
    {
        public SQLiteAsyncConnection GetConnection()
        {
            var folder = Environment.GetEnvironmentVariable("ZENBENO_DATA");
            if (string.IsNullOrEmpty(folder))
            {
                folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ZenbeNo");
            }
            Directory.CreateDirectory(folder);
            return new SQLiteAsyncConnection(Path.Combine(folder, "ZenbeNo.db3"));
        }
    }
}
