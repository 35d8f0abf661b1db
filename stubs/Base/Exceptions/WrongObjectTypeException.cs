// Stand-in for the robot maker's platform: the error raised when a value of the robot is not of the expected type.
namespace Telbezo.Palplus.Base.Exceptions
{
    public class WrongObjectTypeException : PalException
    {
        public WrongObjectTypeException(string message) : base(message)
        {
        }
    }
}
