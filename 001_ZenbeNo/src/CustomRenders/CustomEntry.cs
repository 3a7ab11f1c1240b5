using Xamarin.Forms;

namespace ZenbeNo.CustomRenders
{
    /// <summary>
    /// CustomEntry: the entry the profile detail pages declare in XAML (a renderer styles it on the device)
    /// </summary>
    public class CustomEntry : Entry
    {
    }
}
