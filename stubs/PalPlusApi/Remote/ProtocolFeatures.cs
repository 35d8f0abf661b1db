// Stand-in for the robot maker's platform: features of the robot's protocol.
using System.Linq;

namespace Telbezo.Palplus.PalPlusApi.Remote
{
    public class ProtocolFeatures
    {
        private readonly int bits;

        private ProtocolFeatures(int bits)
        {
            this.bits = bits;
        }

        public ProtocolFeatures(params ProtocolFeatures[] activeFeatures)
        {
            bits = activeFeatures.Aggregate(0, (all, feature) => all | feature.bits);
        }

        public static ProtocolFeatures HostResourceDownload { get; } = new ProtocolFeatures(1);

        public bool IsActive(ProtocolFeatures feature)
        {
            return feature != null && (bits & feature.bits) == feature.bits;
        }
    }
}
