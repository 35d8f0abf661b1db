// Stand-in for the robot maker's platform: the base exception of the platform.
using System;

namespace Telbezo.Palplus.Base.Exceptions
{
    public class PalException : Exception
    {
        public PalException(string message) : base(message)
        {
        }

        public PalException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
