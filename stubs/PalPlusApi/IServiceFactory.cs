// Stand-in for the robot maker's platform: the source of the machine services.
using System;

namespace Telbezo.Palplus.PalPlusApi
{
    public interface IServiceFactory
    {
        T GetService<T>();

        object GetService(Type serviceType);
    }
}
