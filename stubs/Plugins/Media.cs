// Stand-in for Plugin.Media (Xam.Plugin.Media): the device's camera and gallery. Both hand back the
// newest image file of the folder named by BELDAZO_MEDIA; without that folder neither is available,
// and an empty folder gives null, as a cancelled pick does.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public enum CameraDevice { Rear, Front }

    public enum PhotoSize { Small, Medium, Large, Full }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
        public int CompressionQuality { get; set; }
    }

    public class StoreCameraMediaOptions : PickMediaOptions
    {
        public bool SaveToAlbum { get; set; }
        public CameraDevice DefaultCamera { get; set; }
    }

    public class MediaFile : IDisposable
    {
        bool _disposed;

        public MediaFile(string path) { Path = path; }

        public string Path { get; }

        public Stream GetStream() => _disposed ? throw new ObjectDisposedException(nameof(MediaFile)) : File.OpenRead(Path);

        public void Dispose() => _disposed = true;

        /// <summary>
        /// Returns the file unrotated; Plugin.Media turns the image upright from its EXIF
        /// orientation.
        /// </summary>
        public Stream GetStreamWithImageRotatedForExternalStorage() => GetStream();
    }

    public interface IMedia
    {
        bool IsCameraAvailable { get; }
        bool IsTakePhotoSupported { get; }
        bool IsPickPhotoSupported { get; }
        Task<bool> Initialize();
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new FolderMedia();

        class FolderMedia : IMedia
        {
            static readonly string[] Images = { ".jpg", ".jpeg", ".png", ".gif", ".bmp" };

            static string Folder => Environment.GetEnvironmentVariable("BELDAZO_MEDIA");

            bool Available => !string.IsNullOrEmpty(Folder) && Directory.Exists(Folder);

            public bool IsCameraAvailable => Available;
            public bool IsTakePhotoSupported => Available;
            public bool IsPickPhotoSupported => Available;

            public Task<bool> Initialize() => Task.FromResult(true);

            /// <summary>
            /// The options are ignored here: no resizing, compression or album copy, all of which
            /// Plugin.Media applies.
            /// </summary>
            public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Task.FromResult(Newest());

            public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null) => Task.FromResult(Newest());

            MediaFile Newest()
            {
                if (!Available)
                    throw new NotSupportedException("No camera or gallery on this device.");
                var file = new DirectoryInfo(Folder).GetFiles()
                    .Where(f => Images.Contains(f.Extension.ToLowerInvariant()))
                    .OrderByDescending(f => f.LastWriteTimeUtc).FirstOrDefault();
                return file == null ? null : new MediaFile(file.FullName);
            }
        }
    }
}
