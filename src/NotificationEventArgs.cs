using System;

namespace Telbezo.Palplus.Integration.Driver
{
    /// <summary>
    /// Provides access to the internal valve drive status.
    /// </summary>
    public class SwitchValveStatusChangedEventArgs : EventArgs
    {
        public SwitchValveStatusChangedEventArgs (IModule module, int status)
        {
            Module = module;
            // Enum.Parse accepts the numeric string and does not reject numbers without a named
            // member, e.g. 2 becomes (PalPlusValveDriveStatusType)2. Invariant culture keeps the
            // minus sign independent of culture.
            Status = (PalPlusValveDriveStatusType)Enum.Parse (typeof(PalPlusValveDriveStatusType),
                                                              status.ToString (System.Globalization.CultureInfo.InvariantCulture));
        }

        public IModule Module
        {
            get;
            private set;
        }

        public PalPlusValveDriveStatusType Status
        {
            get;
            private set;
        }
    }

    public class SelectorValvePortChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The port is stored without any range check.
        /// </summary>
        public SelectorValvePortChangedEventArgs (IModule module, int port)
        {
            Module = module;
            Port = port;
        }

        public IModule Module
        {
            get;
            private set;
        }

        public int Port
        {
            get;
            private set;
        }
    }
}
