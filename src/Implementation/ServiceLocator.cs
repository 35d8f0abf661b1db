using System;
using System.Collections.Generic;

namespace Telbezo.Palplus.Integration.Driver.Implementation
{
    /// <summary>
    /// Holds the services of a driver by the type they are registered under.
    /// </summary>
    internal class ServiceLocator : IServiceLocator
    {
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();
        private readonly List<object> registrationOrder = new List<object>();

        public T GetService<T>()
        {
            object service;
            return services.TryGetValue(typeof(T), out service) ? (T)service : default(T);
        }

        internal void RegisterService(Type serviceType, object service)
        {
            services[serviceType] = service;
            registrationOrder.Add(service);
        }

        /// <summary>
        /// Gets the registered services in the order of their registration.
        /// </summary>
        internal IEnumerable<object> Services
        {
            get { return registrationOrder; }
        }
    }
}
