namespace Telbezo.Palplus.Integration.Driver.Direct
{
    /// <summary>
    /// Direct access to the driver's offline machine, which holds a configuration independent of
    /// the connected robot.
    /// </summary>
    public interface IPalPlusOfflineDirectService
    {
    }
}
