// Stand-in for the robot maker's platform: the images of the terminal as WPF bitmaps.
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Telbezo.Palplus.Resources
{
    public class ResourcesWpfMapper
    {
        private ResourcesWpfMapper()
        {
        }

        public static ResourcesWpfMapper TerminalImages { get; } = new ResourcesWpfMapper();

        public BitmapSource GetBitmapSource(string imageName)
        {
            var bitmap = BitmapSource.Create(16, 16, 96, 96, PixelFormats.Bgra32, null, new byte[16 * 16 * 4], 16 * 4);
            bitmap.Freeze();
            return bitmap;
        }
    }
}
