namespace Telbezo.Palplus.Integration.Driver.Modules
{
    /// <summary>
    /// A tool module, e.g. a syringe tool.
    /// </summary>
    public interface ITool : IModule
    {
    }
}
