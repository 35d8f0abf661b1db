namespace Telbezo.Palplus.Integration.Driver
{
    /// <summary>
    /// Gives access to the services of a driver.
    /// </summary>
    public interface IServiceLocator
    {
        /// <summary>
        /// Gets the service registered for <typeparamref name="T"/>, or null if the driver has none.
        /// </summary>
        T GetService<T>();
    }
}
