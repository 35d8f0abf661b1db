// Stand-in for the robot maker's platform: a flag test for enum values.
using System;

namespace Telbezo.Palplus.Base
{
    public static class VisibilityEnumFlagExtension
    {
        public static bool HasFlag(Enum value, Enum flag)
        {
            return value.HasFlag(flag);
        }
    }
}
