// Stand-in for the robot maker's platform: the state of the connection to the robot.
namespace Telbezo.Palplus.PalPlusApi.Remote
{
    public enum ConnectionState
    {
        Closed = 0,
        Simulation,
        OpenNotRegistered,
        OpenRegistered
    }
}
