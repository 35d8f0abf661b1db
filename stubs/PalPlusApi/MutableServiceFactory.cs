// Stand-in for the robot maker's platform: a service factory whose services can be replaced.
using System;
using System.Collections.Generic;

namespace Telbezo.Palplus.PalPlusApi
{
    public class MutableServiceFactory : IServiceFactory
    {
        private readonly IServiceFactory innerFactory;
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public MutableServiceFactory(IServiceFactory innerFactory)
        {
            this.innerFactory = innerFactory ?? throw new ArgumentNullException("innerFactory");
        }

        public void RegisterService(Type serviceType, object service)
        {
            lock (services)
            {
                services[serviceType] = service;
            }
        }

        public T GetService<T>()
        {
            return (T)GetService(typeof(T));
        }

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
