// Stand-in for Xam.Plugin.Media (Plugin.Media): the stand-in device has no camera and no gallery, so picking or taking
// a photo hands back an image file made for the run: a copy of the file named by ZENBENO_MEDIA_PHOTO (or ZENBENO_MEDIA_VIDEO
// for videos) when set, otherwise a small PNG (a short binary file for videos) written to a temp folder.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Plugin.Media.Abstractions
{
    public enum CameraDevice { Rear, Front }
    public enum PhotoSize { Small, Medium, Large, Full, Custom, MaxWidthHeight }
    public enum VideoQuality { Low, Medium, High }

    public class StoreMediaOptions
    {
        public string Directory { get; set; }
        public string Name { get; set; }
    }

    public class StoreCameraMediaOptions : StoreMediaOptions
    {
        public CameraDevice DefaultCamera { get; set; }
        public bool SaveToAlbum { get; set; }
        public bool AllowCropping { get; set; }
        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;
        public int CustomPhotoSize { get; set; } = 100;
        public int MaxWidthHeight { get; set; }
        public int CompressionQuality { get; set; } = 100;
    }

    public class StoreVideoOptions : StoreCameraMediaOptions
    {
        public VideoQuality Quality { get; set; } = VideoQuality.High;
    }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;
        public int CompressionQuality { get; set; } = 100;
    }

    public class MediaFile : IDisposable
    {
        readonly string path;
        bool disposed;

        public MediaFile(string path, string albumPath)
        {
            this.path = path;
            AlbumPath = albumPath;
        }

        public string Path
        {
            get
            {
                if (disposed) throw new ObjectDisposedException(null);
                return path;
            }
        }

        public string AlbumPath { get; }

        public Stream GetStream()
        {
            if (disposed) throw new ObjectDisposedException(null);
            return File.OpenRead(path);
        }

        public void Dispose() => disposed = true;
    }

    public interface IMedia
    {
        Task<bool> Initialize();
        bool IsCameraAvailable { get; }
        bool IsTakePhotoSupported { get; }
        bool IsPickPhotoSupported { get; }
        bool IsTakeVideoSupported { get; }
        bool IsPickVideoSupported { get; }
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
        Task<MediaFile> PickVideoAsync();
        Task<MediaFile> TakeVideoAsync(StoreVideoOptions options);
    }
}

namespace Plugin.Media
{
    using Plugin.Media.Abstractions;

    public static class CrossMedia
    {
        class DeviceMedia : IMedia
        {
            // A 1x1 white PNG.
            static readonly byte[] Png = Convert.FromBase64String(
                "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC");
            static int count;

            public Task<bool> Initialize() => Task.FromResult(true);
            public bool IsCameraAvailable => true;
            public bool IsTakePhotoSupported => true;
            public bool IsPickPhotoSupported => true;
            public bool IsTakeVideoSupported => true;
            public bool IsPickVideoSupported => true;

            public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null) => Task.FromResult(Make("ZENBENO_MEDIA_PHOTO", "IMG", ".png", Png, null));

            public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Task.FromResult(Make("ZENBENO_MEDIA_PHOTO", "IMG", ".png", Png, options));

            public Task<MediaFile> PickVideoAsync() => Task.FromResult(Make("ZENBENO_MEDIA_VIDEO", "VID", ".mp4", new byte[] { 0, 0, 0, 24, 102, 116, 121, 112 }, null));

            public Task<MediaFile> TakeVideoAsync(StoreVideoOptions options) => Task.FromResult(Make("ZENBENO_MEDIA_VIDEO", "VID", ".mp4", new byte[] { 0, 0, 0, 24, 102, 116, 121, 112 }, options));

            static MediaFile Make(string variable, string prefix, string extension, byte[] made, StoreMediaOptions options)
            {
                var folder = Path.Combine(Path.GetTempPath(), "zenbeno-media", options?.Directory ?? "");
                Directory.CreateDirectory(folder);
                var source = Environment.GetEnvironmentVariable(variable);
                if (!string.IsNullOrEmpty(source) && File.Exists(source))
                    extension = Path.GetExtension(source);
                var name = options?.Name ?? prefix + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + "_" + Interlocked.Increment(ref count) + "_" + Guid.NewGuid().ToString("N").Substring(0, 6) + extension;
                var path = Path.Combine(folder, name);
                if (!string.IsNullOrEmpty(source) && File.Exists(source))
                    File.Copy(source, path, true);
                else
                    File.WriteAllBytes(path, made);
                return new MediaFile(path, path);
            }
        }

        public static IMedia Current { get; } = new DeviceMedia();
    }
}
