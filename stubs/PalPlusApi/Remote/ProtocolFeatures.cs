// Stand-in for the robot maker's platform: features of the robot's protocol.
using System.Linq;

namespace Telbezo.Palplus.PalPlusApi.Remote
{
    /// <summary>
    /// A set of protocol features a robot supports.
    /// </summary>
    public class ProtocolFeatures
    {
        private readonly int bits;

        private ProtocolFeatures(int bits)
        {
            this.bits = bits;
        }

        /// <summary>
        /// Initializes the set of the given features (none when empty).
        /// </summary>
        public ProtocolFeatures(params ProtocolFeatures[] activeFeatures)
        {
            bits = activeFeatures.Aggregate(0, (all, feature) => all | feature.bits);
        }

        /// <summary>The robot serves files for download to the host (firmware 2.4 or later).</summary>
        public static ProtocolFeatures HostResourceDownload { get; } = new ProtocolFeatures(1);

        /// <summary>
        /// Tells whether all features of <paramref name="feature"/> are in this set.
        /// </summary>
        public bool IsActive(ProtocolFeatures feature)
        {
            return feature != null && (bits & feature.bits) == feature.bits;
        }
    }
}
