namespace Telbezo.Palplus.Integration.Driver
{
    /// <summary>
    /// Read access to a collection of named parameter values.
    /// </summary>
    public interface IParameterCollection
    {
        /// <summary>
        /// Gets a value converted to <typeparamref name="T"/>; default(T) when absent.
        /// </summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="name">The parameter name (case-insensitive).</param>
        T GetValue<T>(string name);
    }
}
