// Stand-in for the robot maker's platform: the images of the terminal as WPF bitmaps.
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Telbezo.Palplus.Resources
{
    /// <summary>
    /// Gives images by name as WPF bitmaps (blank placeholders).
    /// </summary>
    public class ResourcesWpfMapper
    {
        private ResourcesWpfMapper()
        {
        }

        /// <summary>
        /// The images of the robot terminal.
        /// </summary>
        public static ResourcesWpfMapper TerminalImages { get; } = new ResourcesWpfMapper();

        /// <summary>
        /// Returns the image with the name (a blank 16x16 bitmap).
        /// </summary>
        public BitmapSource GetBitmapSource(string imageName)
        {
            var bitmap = BitmapSource.Create(16, 16, 96, 96, PixelFormats.Bgra32, null, new byte[16 * 16 * 4], 16 * 4);
            bitmap.Freeze();
            return bitmap;
        }
    }
}
