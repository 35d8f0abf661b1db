// Stand-in for the robot maker's platform: how clients share a robot.
namespace Telbezo.Palplus.PalPlusObjects.Specialized.PalSystem
{
    public enum AccessMode
    {
        SharedAccess,
        ExclusiveAccess,
        IndividualAccess
    }
}
