using System;
using Telbezo.Palplus.PalPlusApi.AutomatedActions;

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

    /// <summary>
    /// A notification from the robot, e.g. a signal that fired.
    /// </summary>
    public class NotificationEventArgs : EventArgs
    {
        public NotificationEventArgs (Uri address, PalPlusNotificationEvent eventType, bool? rawState, DateTime timeStamp)
        {
            Address = address;
            EventType = eventType;
            RawState = rawState;
            TimeStamp = timeStamp;
        }

        /// <summary>
        /// Gets the address of the machine object that notified.
        /// </summary>
        public Uri Address
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the kind of notification.
        /// </summary>
        public PalPlusNotificationEvent EventType
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the state the robot sent, or null when it sent none.
        /// </summary>
        public bool? RawState
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets when the notification arrived.
        /// </summary>
        public DateTime TimeStamp
        {
            get;
            private set;
        }
    }
}
