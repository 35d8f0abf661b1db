// Stand-in for the robot maker's platform: the kind of change of a machine object.
namespace Telbezo.Palplus.Base
{
    /// <summary>
    /// The kind of change of a machine object. <see cref="Deleted"/> is another name of <see cref="Removed"/>.
    /// </summary>
    public enum MachineObjectChangedType
    {
        /// <summary>The object was created.</summary>
        Created,
        /// <summary>The object was modified.</summary>
        Modified,
        /// <summary>The object was removed.</summary>
        Removed,
        /// <summary>The object was removed (same value as <see cref="Removed"/>).</summary>
        Deleted = Removed
    }
}
