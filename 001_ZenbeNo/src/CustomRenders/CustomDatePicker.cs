using Xamarin.Forms;

namespace ZenbeNo.CustomRenders
{
    /// <summary>
    /// CustomDatePicker: the date picker the health pages build in code (a renderer styles it on the device)
    /// </summary>
    public class CustomDatePicker : DatePicker
    {
    }
}
