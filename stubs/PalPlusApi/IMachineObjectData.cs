// Stand-in for the robot maker's platform: the data of one machine object.
using System;
using System.Collections.Generic;
using Telbezo.Palplus.Base;

namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// The data of one machine object (a device or part of the robot).
    /// </summary>
    public interface IMachineObjectData
    {
        /// <summary>The object's id.</summary>
        Guid ObjectId { get; }

        /// <summary>The object's unique name.</summary>
        string Name { get; }

        /// <summary>The name of the object's description (its type).</summary>
        string DescriptionName { get; }

        /// <summary>The object's description.</summary>
        IMachineObjectDescriptionData MachineObjectDescription { get; }

        /// <summary>The id of the parent object; Guid.Empty at top level.</summary>
        Guid ParentId { get; }

        /// <summary>
        /// The current parameter values: int, double, bool, string, Quantity (with unit) or
        /// MachineObjectReference (reference to another object).
        /// </summary>
        IDictionary<string, object> Parameters { get; }

        /// <summary>
        /// Returns a reference to the object.
        /// </summary>
        MachineObjectReference GetReference();

        /// <summary>
        /// Returns the object as model object of type <typeparamref name="T"/>, or null when it is
        /// not of that description.
        /// </summary>
        T ToModelObject<T>();
    }
}
