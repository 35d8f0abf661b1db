// Stand-in for the robot maker's platform: the state of the robot.
using Telbezo.Palplus.PalPlusObjects.Specialized.PalSystem;

namespace Telbezo.Palplus.PalPlusApi
{
    public class StateDescription
    {
        internal StateDescription(AccessMode reservationMode)
        {
            ReservationMode = reservationMode;
        }

        public AccessMode ReservationMode { get; }
    }
}
