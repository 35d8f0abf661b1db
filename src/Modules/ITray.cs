namespace Telbezo.Palplus.Integration.Driver.Modules
{
    /// <summary>
    /// A tray module holding sample positions.
    /// </summary>
    public interface ITray : IModule
    {
    }
}
