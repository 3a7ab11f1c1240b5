using Xamarin.Forms;
using ZenbeNo.Database;
using ZenbeNo.XAML;

namespace ZenbeNo
{
    public class App : Application
    {
        static SQLiteSamplePage database;

        //Local SQLite cache, shared by every DB service
        public static SQLiteSamplePage Database
        {
            get
            {
                if (database == null)
                {
                    database = new SQLiteSamplePage();
                }
                return database;
            }
        }

        public App()
        {
            //Fonts the pages look up in the application resources
            Resources = new ResourceDictionary();
            Resources.Add("Name", "Fonts/Roboto-Medium.ttf#Roboto-Medium");
            Resources.Add("Phone", "Fonts/Roboto-Light.ttf#Roboto-Light");
            Resources.Add("Normal", "Fonts/RobotoCondensed-Regular.ttf#RobotoCondensed-Regular");

            MainPage = new LoginPage();
        }
    }
}
