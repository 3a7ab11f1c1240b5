/*
 * Holds one report image: its file path, raw bytes and list position.
 */
namespace ZenbeNo.XAML
{
    public class AddReportImages
    {
        public string ImagePath { get; set; }

        public byte[] ImageBytes { get; set; }

        public int Position { get; set; }

     
    }
}
