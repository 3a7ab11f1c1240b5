using Xamarin.Forms;

namespace ZenbeNo.XAML
{
    public class AddThreadImages
    {
        public string ImagePath { get; set; }
        public byte[] ImageBytes { get; set; }
        public int Position { get; set; }
    }
    public class AddVideoImage
    {
        public ImageSource VideoPath { get; set; }
        public string VideoImagePath { get; set; }
        public byte[] VideoImageBytes { get; set; }
        public int VideoPosition { get; set; }
    }
    public class AddAudioImage
    {
        public ImageSource AudioImagePath { get; set; }
        public string AudioPath { get; set; }
        public byte[] AudioImageBytes { get; set; }
        public int AudioPosition { get; set; }
    }
}
