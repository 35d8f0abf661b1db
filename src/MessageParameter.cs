namespace Telbezo.Palplus.Integration.Driver
{
    /// <summary>
    /// A parameter of a robot message.
    /// </summary>
    public class MessageParameter
    {
    }
}
