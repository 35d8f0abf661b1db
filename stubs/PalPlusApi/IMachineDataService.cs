// Stand-in for the robot maker's platform: access to the robot's machine objects.
using System;
using System.Collections.Generic;
using Telbezo.Palplus.Base;

namespace Telbezo.Palplus.PalPlusApi
{
    public interface IMachineDataService
    {
        event EventHandler<MachineObjectEventArgs> MachineObjectChanged;

        IMachineObjectData GetMachineObject(Guid objectId, ModelFields fields);

        IMachineObjectData GetMachineObject(MachineObjectReference reference, ModelFields fields);

        IEnumerable<IMachineObjectData> GetMachineObjects(MachineObjectReference reference, ModelFields fields);

        IEnumerable<IMachineObjectData> GetMachineObjects(ModelFields fields);

        MachineSystemInformation GetSystemInformation();

        MachineNetworkSettings GetNetworkSettings();
    }
}
