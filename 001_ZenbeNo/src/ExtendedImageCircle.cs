using ImageCircle.Forms.Plugin.Abstractions;
using Xamarin.Forms;

namespace ZenbeNo
{
    //Round image with a background colour behind the picture (XAML: controls:ExtendedImageCircle)
    public class ExtendedImageCircle : CircleImage
    {
        public static readonly BindableProperty CircleBackgroundColorProperty = BindableProperty.Create(nameof(CircleBackgroundColor), typeof(Color), typeof(ExtendedImageCircle), Color.White);

        public Color CircleBackgroundColor
        {
            get { return (Color)GetValue(CircleBackgroundColorProperty); }
            set { SetValue(CircleBackgroundColorProperty, value); }
        }
    }
}
