// Stand-in for the robot maker's platform: the receiver of data logging packets.
using System;

namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// Where data logging packets of a subscription go.
    /// </summary>
    public class DataLoggerEndpoint
    {
        private readonly Action<object> packetHandler;

        private DataLoggerEndpoint(Action<object> packetHandler)
        {
            this.packetHandler = packetHandler;
        }

        /// <summary>
        /// Creates an endpoint in this process that hands each packet to the handler.
        /// </summary>
        public static DataLoggerEndpoint CreateLocal(Action<object> packetHandler)
        {
            return new DataLoggerEndpoint(packetHandler ?? throw new ArgumentNullException("packetHandler"));
        }

        /// <summary>
        /// Hands a packet to the handler.
        /// </summary>
        internal void Deliver(object packet)
        {
            packetHandler(packet);
        }
    }
}
