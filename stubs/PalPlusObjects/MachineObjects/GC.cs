// Stand-in for the robot maker's platform: the model object of a gas chromatograph.
using Telbezo.Palplus.Base;

namespace Telbezo.Palplus.PalPlusObjects.MachineObjects
{
    /// <summary>
    /// A gas chromatograph (object of GCDescription).
    /// </summary>
    public class GC
    {
        private readonly MachineObjectReference reference;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        internal GC(MachineObjectReference reference, ModelParameter<MachineObjectReference> injected)
        {
            this.reference = reference;
            Injected = injected;
        }

        /// <summary>The signal raised when the GC injects.</summary>
        public ModelParameter<MachineObjectReference> Injected { get; }

        /// <summary>
        /// Returns a reference to the object.
        /// </summary>
        public MachineObjectReference GetReference()
        {
            return reference;
        }

        /// <summary>
        /// Returns the object name.
        /// </summary>
        public override string ToString()
        {
            return reference.ToString();
        }
    }
}
