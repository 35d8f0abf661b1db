// Stand-in for the robot maker's platform: a reference to a machine object.
using System;

namespace Telbezo.Palplus.Base
{
    public class MachineObjectReference
    {
        internal MachineObjectReference(Guid objectId, string objectName, Uri address)
        {
            ObjectId = objectId;
            ObjectName = objectName;
            Address = address;
        }

        public Guid ObjectId { get; }

        public string ObjectName { get; }

        public Uri Address { get; }

        internal string DescriptionName { get; private set; }

        public static MachineObjectReference FromDescription(string descriptionName)
        {
            return new MachineObjectReference(Guid.Empty, null, null) { DescriptionName = descriptionName };
        }

        public override bool Equals(object obj)
        {
            var other = obj as MachineObjectReference;
            return other != null && other.ObjectId == ObjectId && other.DescriptionName == DescriptionName;
        }

        public override int GetHashCode()
        {
            return ObjectId.GetHashCode() ^ (DescriptionName ?? string.Empty).GetHashCode();
        }

        public override string ToString()
        {
            return ObjectName ?? DescriptionName ?? ObjectId.ToString();
        }
    }
}
