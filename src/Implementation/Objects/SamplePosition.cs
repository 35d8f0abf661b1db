using System;

namespace Telbezo.Palplus.Integration.Driver.Implementation.Objects
{
    /// <summary>
    /// A vial position: the address of its tray and its index in the tray.
    /// </summary>
    internal class SamplePosition : ISamplePosition
    {
        internal SamplePosition(Uri trayAddress, int index, string location)
        {
            TrayAddress = trayAddress;
            Index = index;
            Location = location;
        }

        public Uri TrayAddress { get; private set; }

        public int Index { get; private set; }

        /// <summary>
        /// Gets the location as the tray name and the index, e.g. "Tray1:3".
        /// </summary>
        public string Location { get; private set; }
    }
}
