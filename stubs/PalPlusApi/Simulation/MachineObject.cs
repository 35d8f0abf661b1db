// Stand-in for the robot: one machine object of the in-memory robot.
using System;
using System.Collections.Generic;
using System.Linq;
using Telbezo.Palplus.Base;
using Telbezo.Palplus.PalPlusObjects;
using Telbezo.Palplus.PalPlusObjects.MachineObjects;
using GC = Telbezo.Palplus.PalPlusObjects.MachineObjects.GC;

namespace Telbezo.Palplus.PalPlusApi.Simulation
{
    internal sealed class MachineObject : IMachineObjectData
    {
        private readonly string[] capabilities;

        internal MachineObject(Guid objectId, string name, string descriptionName, IEnumerable<string> capabilities,
                               Guid parentId, Uri address, IDictionary<string, object> parameters)
        {
            ObjectId = objectId;
            Name = name;
            DescriptionName = descriptionName;
            this.capabilities = capabilities.ToArray();
            ParentId = parentId;
            Address = address;
            Parameters = new Dictionary<string, object>(parameters);
        }

        public Guid ObjectId { get; }

        public string Name { get; }

        public string DescriptionName { get; }

        public Guid ParentId { get; }

        public IDictionary<string, object> Parameters { get; }

        public IMachineObjectDescriptionData MachineObjectDescription
        {
            get { return new MachineObjectDescription(DescriptionName, capabilities, Parameters.Keys); }
        }

        internal IEnumerable<string> Capabilities
        {
            get { return capabilities; }
        }

        internal Uri Address { get; }

        internal string[] RequiredChildren { get; set; } = new string[0];

        internal bool IsMissing { get; set; }

        public MachineObjectReference GetReference()
        {
            return new MachineObjectReference(ObjectId, Name, Address);
        }

        public T ToModelObject<T>()
        {
            object model = null;
            if (typeof(T) == typeof(GC) && DescriptionName == "GCDescription")
            {
                model = new GC(GetReference(), ReferenceParameter("Injected"));
            }
            else if (typeof(T) == typeof(LC) && DescriptionName == "LCDescription")
            {
                model = new LC(GetReference(), ReferenceParameter("Injected1"), ReferenceParameter("Injected2"),
                               ReferenceParameter("Injected3"), ReferenceParameter("Injected4"));
            }
            return model is T result ? result : default(T);
        }

        internal MachineObject Copy()
        {
            return Copy(ParentId, Address);
        }

        internal MachineObject Copy(Guid parentId, Uri address)
        {
            return new MachineObject(ObjectId, Name, DescriptionName, capabilities, parentId, address, Parameters)
            {
                RequiredChildren = RequiredChildren,
                IsMissing = IsMissing
            };
        }

        public override string ToString()
        {
            return Name;
        }

        private ModelParameter<MachineObjectReference> ReferenceParameter(string name)
        {
            Parameters.TryGetValue(name, out object value);
            return new ModelParameter<MachineObjectReference>(value as MachineObjectReference);
        }
    }
}
