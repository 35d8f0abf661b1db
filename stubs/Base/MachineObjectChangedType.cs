// Stand-in for the robot maker's platform: the kind of change of a machine object.
namespace Telbezo.Palplus.Base
{
    public enum MachineObjectChangedType
    {
        Created,
        Modified,
        Removed,
        Deleted = Removed
    }
}
