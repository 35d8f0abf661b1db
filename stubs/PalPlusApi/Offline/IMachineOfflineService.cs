// Stand-in for the robot maker's platform: loading of an offline (exported) robot configuration.
using Telbezo.Palplus.Base.ParameterFramework;

namespace Telbezo.Palplus.PalPlusApi.Offline
{
    public interface IMachineOfflineService
    {
        ParameterFragment SynchronizedParameterFragment { get; set; }

        void ReadConfiguration(IPalPlusDataProvider dataProvider);
    }
}
