namespace Telbezo.Palplus.Integration.Driver
{
    /// <summary>
    /// A machine object parameter of a robot message.
    /// </summary>
    public class MessageObjectParameter
    {
    }
}
