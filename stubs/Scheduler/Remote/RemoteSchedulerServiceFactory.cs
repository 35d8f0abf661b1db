// Stand-in for the robot maker's platform: the service factory of a robot's remote scheduler.
using System;
using Telbezo.Palplus.PalPlusApi;

namespace Telbezo.Palplus.Scheduler.Remote
{
    /// <summary>
    /// Adds the robot's scheduler services to a remote service factory.
    /// </summary>
    public class RemoteSchedulerServiceFactory : IServiceFactory
    {
        private readonly IServiceFactory remoteFactory;

        /// <summary>
        /// Initializes a new instance over the remote factory.
        /// </summary>
        public RemoteSchedulerServiceFactory(IServiceFactory remoteFactory)
        {
            this.remoteFactory = remoteFactory ?? throw new ArgumentNullException("remoteFactory");
        }

        /// <inheritdoc/>
        public T GetService<T>()
        {
            return (T)GetService(typeof(T));
        }

        /// <inheritdoc/>
        public object GetService(Type serviceType)
        {
            return remoteFactory.GetService(serviceType);
        }
    }
}
