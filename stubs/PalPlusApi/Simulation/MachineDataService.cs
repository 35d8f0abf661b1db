// Stand-in for the robot maker's platform: the data service over the in-memory robot.
using System;
using System.Collections.Generic;
using System.Linq;
using Telbezo.Palplus.Base;

namespace Telbezo.Palplus.PalPlusApi.Simulation
{
    internal class MachineDataService : IMachineDataService
    {
        private readonly Machine machine;

        internal MachineDataService(Machine machine)
        {
            this.machine = machine;
            machine.MachineObjectChanged += (sender, e) => MachineObjectChanged?.Invoke(this, e);
        }

        public event EventHandler<MachineObjectEventArgs> MachineObjectChanged;

        public IMachineObjectData GetMachineObject(Guid objectId, ModelFields fields)
        {
            return machine.GetObject(objectId);
        }

        public IMachineObjectData GetMachineObject(MachineObjectReference reference, ModelFields fields)
        {
            return GetMachineObjects(reference, fields).FirstOrDefault();
        }

        public IEnumerable<IMachineObjectData> GetMachineObjects(MachineObjectReference reference, ModelFields fields)
        {
            if (reference == null)
            {
                throw new ArgumentNullException("reference");
            }
            if (reference.DescriptionName != null)
            {
                return machine.GetObjects().Where(o => o.DescriptionName == reference.DescriptionName).ToList();
            }
            var found = machine.GetObject(reference.ObjectId);
            return found == null ? new IMachineObjectData[0] : new[] { found };
        }

        public IEnumerable<IMachineObjectData> GetMachineObjects(ModelFields fields)
        {
            return machine.GetObjects();
        }

        public MachineSystemInformation GetSystemInformation()
        {
            return machine.SystemInformation;
        }

        public MachineNetworkSettings GetNetworkSettings()
        {
            return machine.NetworkSettings;
        }
    }
}
