// Stand-in for the robot maker's platform: the model object of a gas chromatograph.
using Telbezo.Palplus.Base;

namespace Telbezo.Palplus.PalPlusObjects.MachineObjects
{
    public class GC
    {
        private readonly MachineObjectReference reference;

        internal GC(MachineObjectReference reference, ModelParameter<MachineObjectReference> injected)
        {
            this.reference = reference;
            Injected = injected;
        }

        public ModelParameter<MachineObjectReference> Injected { get; }

        public MachineObjectReference GetReference()
        {
            return reference;
        }

        public override string ToString()
        {
            return reference.ToString();
        }
    }
}
