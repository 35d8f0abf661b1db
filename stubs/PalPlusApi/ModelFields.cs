// Stand-in for the robot maker's platform: which fields of a machine object to read.
namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// Which fields of a machine object to read. The stand-in always gives all parameters.
    /// </summary>
    public enum ModelFields
    {
        /// <summary>Identity only.</summary>
        Empty,
        /// <summary>Status fields.</summary>
        Status,
        /// <summary>All fields.</summary>
        All
    }
}
