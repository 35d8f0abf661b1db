// Stand-in for the robot maker's platform: a service factory whose services can be replaced.
using System;
using System.Collections.Generic;

namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// Wraps a service factory; registered services override or add to the inner factory's.
    /// </summary>
    public class MutableServiceFactory : IServiceFactory
    {
        private readonly IServiceFactory innerFactory;
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        /// <summary>
        /// Initializes a new instance over the inner factory.
        /// </summary>
        public MutableServiceFactory(IServiceFactory innerFactory)
        {
            this.innerFactory = innerFactory ?? throw new ArgumentNullException("innerFactory");
        }

        /// <summary>
        /// Registers (or replaces) the service for the given type.
        /// </summary>
        public void RegisterService(Type serviceType, object service)
        {
            lock (services)
            {
                services[serviceType] = service;
            }
        }

        /// <inheritdoc/>
        public T GetService<T>()
        {
            return (T)GetService(typeof(T));
        }

        /// <inheritdoc/>
        public object GetService(Type serviceType)
        {
            lock (services)
            {
                if (services.TryGetValue(serviceType, out object service))
                {
                    return service;
                }
            }
            return innerFactory.GetService(serviceType);
        }
    }
}
