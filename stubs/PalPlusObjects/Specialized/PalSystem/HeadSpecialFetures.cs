// Stand-in for the robot maker's platform: special features of a robot head.
namespace Telbezo.Palplus.PalPlusObjects.Specialized.PalSystem
{
    /// <summary>
    /// Special features of a robot head (the platform's spelling).
    /// </summary>
    [System.Flags]
    public enum HeadSpecialFetures
    {
        /// <summary>No special features.</summary>
        None = 0,
        /// <summary>A barcode reader on the head.</summary>
        BarcodeReader = 1,
        /// <summary>A camera on the head.</summary>
        Camera = 2
    }
}
