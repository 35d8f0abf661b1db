namespace Telbezo.Palplus.Integration.Driver
{
    /// <summary>
    /// The id of a robot message.
    /// </summary>
    public class MessageId
    {
    }
}
