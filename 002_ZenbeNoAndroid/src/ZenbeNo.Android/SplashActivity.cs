/*
 * Serves as the app's launcher entry and immediately starts MainActivity; NoHistory keeps it off
 * the back stack, so Back never returns here.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace ZenbeNo.Droid
{
    /// <summary>
    /// Rotation is handled without recreating the activity, so OnCreate does not start MainActivity
    /// again.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, NoHistory = true)]
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);


            StartActivity(typeof(MainActivity));
        }


    }
}
