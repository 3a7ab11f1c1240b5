/*
 * Plain data holder with two path strings, a navigation string, a scale flag and a byte array.
 */
namespace ZenbeNo.XAML
{
    public class ImageDetails
    {
        public string Image_path { get; set; }
        public string Cropimage_path { get; set; }
        public string Navigation { get; set; }
        public bool Scale { get; set; }
        public byte[] Bytes { get; set; }
    }
}
