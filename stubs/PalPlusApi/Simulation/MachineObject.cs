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
    /// <summary>
    /// One machine object of the in-memory robot. The machine hands out copies, so a caller's
    /// object does not change when the machine's does.
    /// </summary>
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

        /// <inheritdoc/>
        public Guid ObjectId { get; }

        /// <inheritdoc/>
        public string Name { get; }

        /// <inheritdoc/>
        public string DescriptionName { get; }

        /// <inheritdoc/>
        public Guid ParentId { get; }

        /// <inheritdoc/>
        public IDictionary<string, object> Parameters { get; }

        /// <inheritdoc/>
        public IMachineObjectDescriptionData MachineObjectDescription
        {
            get { return new MachineObjectDescription(DescriptionName, capabilities, Parameters.Keys); }
        }

        /// <summary>
        /// The object's capabilities.
        /// </summary>
        internal IEnumerable<string> Capabilities
        {
            get { return capabilities; }
        }

        /// <summary>
        /// The object's address on the robot.
        /// </summary>
        internal Uri Address { get; }

        /// <summary>
        /// The description names the object's children must include; the object is an
        /// incomplete composite while one is lacking.
        /// </summary>
        internal string[] RequiredChildren { get; set; } = new string[0];

        /// <summary>
        /// Whether the configured device is missing on the robot.
        /// </summary>
        internal bool IsMissing { get; set; }

        /// <inheritdoc/>
        public MachineObjectReference GetReference()
        {
            return new MachineObjectReference(ObjectId, Name, Address);
        }

        /// <inheritdoc/>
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

        /// <summary>
        /// Returns a copy with its own parameter dictionary.
        /// </summary>
        internal MachineObject Copy()
        {
            return Copy(ParentId, Address);
        }

        /// <summary>
        /// Returns a copy below another parent, at the given address.
        /// </summary>
        internal MachineObject Copy(Guid parentId, Uri address)
        {
            return new MachineObject(ObjectId, Name, DescriptionName, capabilities, parentId, address, Parameters)
            {
                RequiredChildren = RequiredChildren,
                IsMissing = IsMissing
            };
        }

        /// <summary>
        /// Returns the name.
        /// </summary>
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
