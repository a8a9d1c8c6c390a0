// Stand-in for Plugin.Media, which no package registry serves: the phone's camera and gallery.
// Both hand back the photo file the phone stand-in was started with; without one there is no
// camera and nothing to pick.
using System.IO;
using System.Threading.Tasks;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize
    {
        MaxWidthHeight
    }

    public class PickMediaOptions
    {
        public int? MaxWidthHeight { get; set; }
        public PhotoSize PhotoSize { get; set; }
    }

    public class StoreCameraMediaOptions : PickMediaOptions
    {
        public string Directory { get; set; }
        public string Name { get; set; }
    }

    public class MediaFile
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public Stream GetStream() => File.OpenRead(Path);
    }
}

namespace Plugin.Media
{
    using Plugin.Media.Abstractions;

    public class Media
    {
        /// <summary>The photo file the camera takes and the gallery holds; null for none.</summary>
        public string PhotoFile { get; set; }

        public bool IsCameraAvailable => PhotoFile != null;
        public bool IsTakePhotoSupported => PhotoFile != null;
        public bool IsPickPhotoSupported => PhotoFile != null;

        public Task<bool> Initialize() => Task.FromResult(true);

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Task.FromResult(PhotoFile == null ? null : new MediaFile(PhotoFile));

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null) => Task.FromResult(PhotoFile == null ? null : new MediaFile(PhotoFile));
    }

    public static class CrossMedia
    {
        public static Media Current { get; } = new Media();
    }
}
