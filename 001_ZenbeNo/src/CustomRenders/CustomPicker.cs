using Xamarin.Forms;

namespace ZenbeNo.CustomRenders
{
    /// <summary>
    /// CustomPicker: the picker the profile detail pages declare in XAML (a renderer styles it on the device)
    /// </summary>
    public class CustomPicker : Picker
    {
    }
}
