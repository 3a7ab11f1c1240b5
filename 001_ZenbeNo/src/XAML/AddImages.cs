namespace ZenbeNo.XAML
{
    public class AddImages
    {
        public string ImagePath { get; set; }
        public byte[] ImageBytes { get; set; }
        public int Position { get; set; }


    }
}
