namespace Telbezo.Palplus.Integration.Driver
{
    /// <summary>
    /// Marks a class that extends the script API; it needs a public parameterless constructor.
    /// </summary>
    public interface IScriptExtensionProvider
    {
    }
}
