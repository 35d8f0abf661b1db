namespace Telbezo.Palplus.Integration.Driver
{
    /// <summary>
    /// A message of the robot.
    /// </summary>
    public class Message
    {
    }
}
