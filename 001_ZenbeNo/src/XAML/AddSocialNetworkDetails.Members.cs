using Xamarin.Forms;

namespace ZenbeNo.XAML
{
    //The field of AddSocialNetworkDetails that its parts use and no part declares
    public partial class AddSocialNetworkDetails : ContentPage
    {
        public static string IsNavigation = "";
    }
}
