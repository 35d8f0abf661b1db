// Stand-in for the robot maker's platform: the system information of a robot.
namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// The system information of a robot: name and versions.
    /// </summary>
    public class MachineSystemInformation
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        internal MachineSystemInformation(string name, string productVersion, string softwareVersion)
        {
            Name = name;
            ProductVersion = productVersion;
            SoftwareVersion = softwareVersion;
        }

        /// <summary>The system name.</summary>
        public string Name { get; }

        /// <summary>The product version, e.g. "2.5.1".</summary>
        public string ProductVersion { get; }

        /// <summary>The software version, e.g. "2.5.1.1000".</summary>
        public string SoftwareVersion { get; }
    }
}
