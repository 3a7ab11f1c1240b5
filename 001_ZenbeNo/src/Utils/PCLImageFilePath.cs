using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using PCLStorage;

namespace ZenbeNo.Utils
{
    // Image and video files kept under the app's local storage: thumbnails from API bytes, large files downloaded from blob URLs.
    public static class PCLImageFilePath
    {
        const string ThumbnailImages = "ThumbnailImages";
        const string LargeImages = "LargeImages";

        public static void CreateDirectory()
        {
            Directory.CreateDirectory(Path.Combine(FileSystem.Current.LocalStorage.Path, ThumbnailImages));
            Directory.CreateDirectory(Path.Combine(FileSystem.Current.LocalStorage.Path, LargeImages));
        }

        public static Task<IFolder> CreateThumbnailBytesImagesFolder(string foldername)
        {
            return CreateFolder(ThumbnailImages, foldername);
        }

        public static Task<IFolder> CreateLargeImagesFolder(string foldername)
        {
            return CreateFolder(LargeImages, foldername);
        }

        public static Task<string> StoreThumbnailImagesWithPath(IFolder folder, byte[] imagebytes)
        {
            return StoreBytes(folder, Guid.NewGuid().ToString("N") + ".jpg", imagebytes);
        }

        public static Task<string> StoreURLImagesLocally(IFolder folder, string url)
        {
            return StoreURL(folder, url, ".jpg");
        }

        public static Task<string> StoreURLVideoLocally(IFolder folder, string url)
        {
            return StoreURL(folder, url, ".mp4");
        }

        public static async Task<byte[]> GetBytesFromImagePath(string imagepath)
        {
            try
            {
                return await File.ReadAllBytesAsync(imagepath);
            }
            catch (Exception ex)
            {
                var ExceptionMsg = ex.Message.ToString();
            }
            return null;
        }

        static async Task<IFolder> CreateFolder(string kind, string foldername)
        {
            IFolder root = await FileSystem.Current.LocalStorage.CreateFolderAsync(kind, CreationCollisionOption.OpenIfExists);
            return await root.CreateFolderAsync(foldername, CreationCollisionOption.OpenIfExists);
        }

        static async Task<string> StoreURL(IFolder folder, string url, string extension)
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    byte[] filebytes = await client.GetByteArrayAsync(url);
                    string filename = Path.GetFileName(new Uri(url).LocalPath);
                    if (string.IsNullOrEmpty(Path.GetExtension(filename)))
                    {
                        filename = Guid.NewGuid().ToString("N") + extension;
                    }
                    return await StoreBytes(folder, filename, filebytes);
                }
            }
            catch (Exception ex)
            {
                var ExceptionMsg = ex.Message.ToString();
            }
            return "";
        }

        static async Task<string> StoreBytes(IFolder folder, string filename, byte[] filebytes)
        {
            try
            {
                IFile file = await folder.CreateFileAsync(filename, CreationCollisionOption.ReplaceExisting);
                using (Stream stream = await file.OpenAsync(PCLStorage.FileAccess.ReadAndWrite))
                {
                    await stream.WriteAsync(filebytes, 0, filebytes.Length);
                }
                return file.Path;
            }
            catch (Exception ex)
            {
                var ExceptionMsg = ex.Message.ToString();
            }
            return "";
        }
    }
}
