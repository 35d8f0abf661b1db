// Stand-in for the robot maker's platform: the model object of a liquid chromatograph.
using Telbezo.Palplus.Base;

namespace Telbezo.Palplus.PalPlusObjects.MachineObjects
{
    public class LC
    {
        private readonly MachineObjectReference reference;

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

        public ModelParameter<MachineObjectReference> Injected1 { get; }

        public ModelParameter<MachineObjectReference> Injected2 { get; }

        public ModelParameter<MachineObjectReference> Injected3 { get; }

        public ModelParameter<MachineObjectReference> Injected4 { get; }

        public MachineObjectReference GetReference()
        {
            return reference;
        }
    }
}
