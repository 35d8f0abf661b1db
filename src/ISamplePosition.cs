using System;

namespace Telbezo.Palplus.Integration.Driver
{
    /// <summary>
    /// A sample position (vial) in a tray.
    /// </summary>
    public interface ISamplePosition
    {
        /// <summary>
        /// Gets the address of the tray holding the position.
        /// </summary>
        Uri TrayAddress { get; }

        /// <summary>
        /// Gets the index of the position in the tray.
        /// </summary>
        int Index { get; }

        /// <summary>
        /// Gets the display location of the position.
        /// </summary>
        string Location { get; }
    }
}
