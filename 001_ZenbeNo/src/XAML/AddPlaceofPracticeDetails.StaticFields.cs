/*
 * Declares static fields on the page class, so every instance of the page shares one set of
 * address, place, coordinate, practice and navigation values.
 */
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddPlaceofPracticeDetails : ContentPage
    {
        public static string Result_Address = "";
        public static string Result_GooglePlaceID = "";
        public static string Latitude = "";
        public static string Longitude = "";
        /// <summary>
        /// Starts at zero, while the string fields start empty rather than null.
        /// </summary>
        public static int PoPracticeID = 0;
        public static string IsNavigation = "";
    }
}
