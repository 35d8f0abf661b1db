// Stand-in for the robot maker's platform: the source of a robot configuration.
using System;
using System.IO;

namespace Telbezo.Palplus.PalPlusApi.Offline
{
    public interface IPalPlusDataProvider : IDisposable
    {
        Stream ConfigurationStream { get; }
    }
}
