// Stand-in for the robot maker's platform: the model object of a liquid chromatograph.
using Telbezo.Palplus.Base;

namespace Telbezo.Palplus.PalPlusObjects.MachineObjects
{
    /// <summary>
    /// A liquid chromatograph (object of LCDescription) with up to four inject signals.
    /// </summary>
    public class LC
    {
        private readonly MachineObjectReference reference;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        internal LC(MachineObjectReference reference,
                    ModelParameter<MachineObjectReference> injected1, ModelParameter<MachineObjectReference> injected2,
                    ModelParameter<MachineObjectReference> injected3, ModelParameter<MachineObjectReference> injected4)
        {
            this.reference = reference;
            Injected1 = injected1;
            Injected2 = injected2;
            Injected3 = injected3;
            Injected4 = injected4;
        }

        /// <summary>The first inject signal.</summary>
        public ModelParameter<MachineObjectReference> Injected1 { get; }

        /// <summary>The second inject signal.</summary>
        public ModelParameter<MachineObjectReference> Injected2 { get; }

        /// <summary>The third inject signal.</summary>
        public ModelParameter<MachineObjectReference> Injected3 { get; }

        /// <summary>The fourth inject signal.</summary>
        public ModelParameter<MachineObjectReference> Injected4 { get; }

        /// <summary>
        /// Returns a reference to the object.
        /// </summary>
        public MachineObjectReference GetReference()
        {
            return reference;
        }
    }
}
