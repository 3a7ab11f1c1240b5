/*
 * Holds one gallery picture with its URL, bytes, numeric ID and position, and gives every new
 * instance a fresh random ImageId.
 */
using MvvmHelpers;
using System;

namespace ZenbeNo.Models
{
    public class GalleryImage : ObservableObject
    {
        public GalleryImage()
        {
            ImageId = Guid.NewGuid();
        }
        public Guid ImageId { get; set; }
        public string ImageURL { get; set; }
        public int ID { get; set; }
        public byte[] ImageBytes { get; set; }
        public int ImagePosition { get; set; }
    }
}
