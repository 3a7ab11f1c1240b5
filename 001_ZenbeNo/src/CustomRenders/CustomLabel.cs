using Xamarin.Forms;

namespace ZenbeNo.CustomRenders
{
    /// <summary>
    /// Customlabel class use to show the formated and allignment test in label
    /// </summary>
    public class CustomLabel : Label
    {
        /// <summary>
        /// Defaults only; values set in XAML apply after this constructor and override them.
        /// </summary>
        public CustomLabel()
        {
            HorizontalTextAlignment = TextAlignment.Start;
            TextColor = Color.Black;
        }
    }
}
