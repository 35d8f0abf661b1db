// Stand-in for the robot maker's platform: the state of the connection to the robot.
namespace Telbezo.Palplus.PalPlusApi.Remote
{
    /// <summary>
    /// The state of the connection to the robot.
    /// </summary>
    public enum ConnectionState
    {
        /// <summary>Not connected.</summary>
        Closed = 0,
        /// <summary>Connected to a simulated robot.</summary>
        Simulation,
        /// <summary>Open, client not registered.</summary>
        OpenNotRegistered,
        /// <summary>Open, client registered.</summary>
        OpenRegistered
    }
}
