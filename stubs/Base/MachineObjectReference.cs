// Stand-in for the robot maker's platform: a reference to a machine object.
using System;

namespace Telbezo.Palplus.Base
{
    /// <summary>
    /// Refers to one machine object (by id, name and address) or, when made with
    /// <see cref="FromDescription"/>, to all objects of one description.
    /// Two references are equal when they have the same object id and description name.
    /// </summary>
    public class MachineObjectReference
    {
        /// <summary>
        /// Initializes a reference to one machine object.
        /// </summary>
        internal MachineObjectReference(Guid objectId, string objectName, Uri address)
        {
            ObjectId = objectId;
            ObjectName = objectName;
            Address = address;
        }

        /// <summary>
        /// The id of the object (Guid.Empty for a description reference).
        /// </summary>
        public Guid ObjectId { get; }

        /// <summary>
        /// The name of the object.
        /// </summary>
        public string ObjectName { get; }

        /// <summary>
        /// The address of the object on the robot, e.g. pal://robot/LeftArm/Wash1.
        /// </summary>
        public Uri Address { get; }

        /// <summary>
        /// The description name for a description reference; otherwise null.
        /// </summary>
        internal string DescriptionName { get; private set; }

        /// <summary>
        /// Creates a reference to all objects of the given description.
        /// </summary>
        public static MachineObjectReference FromDescription(string descriptionName)
        {
            return new MachineObjectReference(Guid.Empty, null, null) { DescriptionName = descriptionName };
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            var other = obj as MachineObjectReference;
            return other != null && other.ObjectId == ObjectId && other.DescriptionName == DescriptionName;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return ObjectId.GetHashCode() ^ (DescriptionName ?? string.Empty).GetHashCode();
        }

        /// <summary>
        /// Returns the object name, or the description name for a description reference.
        /// </summary>
        public override string ToString()
        {
            return ObjectName ?? DescriptionName ?? ObjectId.ToString();
        }
    }
}
