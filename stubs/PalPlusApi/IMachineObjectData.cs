// Stand-in for the robot maker's platform: the data of one machine object.
using System;
using System.Collections.Generic;
using Telbezo.Palplus.Base;

namespace Telbezo.Palplus.PalPlusApi
{
    public interface IMachineObjectData
    {
        Guid ObjectId { get; }

        string Name { get; }

        string DescriptionName { get; }

        IMachineObjectDescriptionData MachineObjectDescription { get; }

        Guid ParentId { get; }

        IDictionary<string, object> Parameters { get; }

        MachineObjectReference GetReference();

        T ToModelObject<T>();
    }
}
