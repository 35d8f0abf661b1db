namespace Telbezo.Palplus.Integration.Driver.Modules
{
    /// <summary>
    /// A wash station module.
    /// </summary>
    public interface IWashStation : IModule
    {
    }
}
