// Stand-in for the robot maker's platform: a flag test for enum values.
using System;

namespace Telbezo.Palplus.Base
{
    /// <summary>
    /// Flag test for enum values.
    /// </summary>
    public static class VisibilityEnumFlagExtension
    {
        /// <summary>
        /// Tells whether all bits of <paramref name="flag"/> are set in <paramref name="value"/>.
        /// </summary>
        public static bool HasFlag(Enum value, Enum flag)
        {
            return value.HasFlag(flag);
        }
    }
}
