// Stand-in for the robot maker's platform: the receiver of data logging packets.
using System;

namespace Telbezo.Palplus.PalPlusApi
{
    public class DataLoggerEndpoint
    {
        private readonly Action<object> packetHandler;

        private DataLoggerEndpoint(Action<object> packetHandler)
        {
            this.packetHandler = packetHandler;
        }

        public static DataLoggerEndpoint CreateLocal(Action<object> packetHandler)
        {
            return new DataLoggerEndpoint(packetHandler ?? throw new ArgumentNullException("packetHandler"));
        }

        internal void Deliver(object packet)
        {
            packetHandler(packet);
        }
    }
}
