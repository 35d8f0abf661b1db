// Stand-in for the robot maker's platform: how clients share a robot.
namespace Telbezo.Palplus.PalPlusObjects.Specialized.PalSystem
{
    /// <summary>
    /// How clients share a robot.
    /// </summary>
    public enum AccessMode
    {
        /// <summary>All clients share the robot.</summary>
        SharedAccess,
        /// <summary>One client has the robot.</summary>
        ExclusiveAccess,
        /// <summary>Each client has its own part of the robot.</summary>
        IndividualAccess
    }
}
