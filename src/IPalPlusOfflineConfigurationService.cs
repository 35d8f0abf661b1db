namespace Telbezo.Palplus.Integration.Driver
{
    /// <summary>
    /// A configuration service that works on its own offline machine, independent from the
    /// connected robot.
    /// </summary>
    public interface IPalPlusOfflineConfigurationService : IPalPlusConfigurationService
    {
    }
}
