// Stand-in for the robot maker's platform: the error raised when the robot's controller could not give a value.
using System;

namespace Telbezo.Palplus.Base.Exceptions
{
    public class GeneralControllerException : PalException
    {
        public GeneralControllerException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
