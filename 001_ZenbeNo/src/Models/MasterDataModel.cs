/*
 * Plain data classes that each override ToString, so a list or picker that shows the object
 * without a display binding prints one field. The two master-data types show Title, ImageDataModel
 * shows ImageURL and Monkey shows Image. A null field gives a null ToString result.
 */
namespace ZenbeNo.Models
{
    public class MasterDataModel
    {
        public int ID { get; set; }
        public int MasterID { get; set; }
        public string Title { get; set; }
        public override string ToString()
        {
            return Title;
        }
    }

    public class MedicineMasterDataModel
    {
        public int ID { get; set; }
        /// <summary>
        /// RxTypeID is the only property that sets this type apart from MasterDataModel.
        /// </summary>
        public int RxTypeID { get; set; }
        public int MasterID { get; set; }
        public string Title { get; set; }
        public override string ToString()
        {
            return Title;
        }
    }

    public class ImageDataModel
    {
        public int ID { get; set; }
        public string ImageURL { get; set; }
        public override string ToString()
        {
            return ImageURL;
        }
    }

    public class Monkey
    {
        public string Name { get; set; }
        public string Location { get; set; }
        public string Details { get; set; }
        public string Image { get; set; }

        public override string ToString()
        {
            return Image;
        }
    }
}
