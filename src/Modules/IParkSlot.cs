namespace Telbezo.Palplus.Integration.Driver.Modules
{
    /// <summary>
    /// A park slot module in which a tool can be parked.
    /// </summary>
    public interface IParkSlot : IModule
    {
    }
}
