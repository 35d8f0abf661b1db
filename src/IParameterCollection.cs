namespace Telbezo.Palplus.Integration.Driver
{
    /// <summary>
    /// Read access to a collection of named parameter values.
    /// </summary>
    public interface IParameterCollection
    {
        /// <summary>
        /// Gets the sample location the parameters refer to, or null.
        /// </summary>
        ISamplePosition SampleLocation { get; }

        /// <summary>
        /// Gets a value converted to <typeparamref name="T"/>; default(T) when absent.
        /// </summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="name">The parameter name (case-insensitive).</param>
        T GetValue<T>(string name);

        /// <summary>
        /// Gets a value as stored.
        /// </summary>
        /// <param name="name">The parameter name (case-insensitive).</param>
        /// <param name="value">The value, or null when absent.</param>
        /// <returns>true if the parameter exists.</returns>
        bool TryGetValue(string name, out object value);

        /// <summary>
        /// Tells whether the parameter exists.
        /// </summary>
        /// <param name="name">The parameter name (case-insensitive).</param>
        bool HasParameter(string name);
    }
}
