// Stand-in for the robot maker's platform: the state of the robot.
using Telbezo.Palplus.PalPlusObjects.Specialized.PalSystem;

namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// The state of the robot.
    /// </summary>
    public class StateDescription
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        internal StateDescription(AccessMode reservationMode)
        {
            ReservationMode = reservationMode;
        }

        /// <summary>How clients share the robot.</summary>
        public AccessMode ReservationMode { get; }
    }
}
