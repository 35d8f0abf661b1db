// Stand-in for the robot maker's platform: access to the robot's machine objects.
using System;
using System.Collections.Generic;
using Telbezo.Palplus.Base;

namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// Reads the robot's machine objects and system information.
    /// </summary>
    public interface IMachineDataService
    {
        /// <summary>
        /// Occurs when a machine object is created, modified or removed.
        /// </summary>
        event EventHandler<MachineObjectEventArgs> MachineObjectChanged;

        /// <summary>
        /// Returns the object with the id, or null.
        /// </summary>
        IMachineObjectData GetMachineObject(Guid objectId, ModelFields fields);

        /// <summary>
        /// Returns the referenced object, or null.
        /// </summary>
        IMachineObjectData GetMachineObject(MachineObjectReference reference, ModelFields fields);

        /// <summary>
        /// Returns the referenced objects (all objects of a description for
        /// <see cref="MachineObjectReference.FromDescription"/>).
        /// </summary>
        IEnumerable<IMachineObjectData> GetMachineObjects(MachineObjectReference reference, ModelFields fields);

        /// <summary>
        /// Returns every object of the machine, parents before children, in configuration order.
        /// </summary>
        IEnumerable<IMachineObjectData> GetMachineObjects(ModelFields fields);

        /// <summary>
        /// Returns the system information of the robot.
        /// </summary>
        MachineSystemInformation GetSystemInformation();

        /// <summary>
        /// Returns the network settings of the robot; null if it has none.
        /// </summary>
        MachineNetworkSettings GetNetworkSettings();
    }
}
