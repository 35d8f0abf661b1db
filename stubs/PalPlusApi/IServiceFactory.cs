// Stand-in for the robot maker's platform: the source of the machine services.
using System;

namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// Gives the services of one robot (connection).
    /// </summary>
    public interface IServiceFactory
    {
        /// <summary>
        /// Returns the service of type <typeparamref name="T"/>, or null when there is none.
        /// </summary>
        T GetService<T>();

        /// <summary>
        /// Returns the service of the given type, or null when there is none.
        /// </summary>
        object GetService(Type serviceType);
    }
}
