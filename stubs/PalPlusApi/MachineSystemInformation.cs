// Stand-in for the robot maker's platform: the system information of a robot.
using System;
using System.Collections.Generic;
using Telbezo.Palplus.Base.Messaging;
using Telbezo.Palplus.PalPlusObjects.Specialized.PalSystem;

namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// The system information of a robot: name, versions, heads and regional settings.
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

        /// <summary>The edition of the robot's software.</summary>
        public string Edition { get; internal set; }

        /// <summary>The encryption type of the robot.</summary>
        public string Encryption { get; internal set; }

        /// <summary>The version of the communication protocol, e.g. "3.1"; null if not known.</summary>
        public string ProtocolVersion { get; internal set; }

        /// <summary>The tool handling of the left head.</summary>
        public ToolHandlingBehavior ToolHandlingLeft { get; internal set; }

        /// <summary>The tool handling of the right head.</summary>
        public ToolHandlingBehavior ToolHandlingRight { get; internal set; }

        /// <summary>The special features of the left head.</summary>
        public HeadSpecialFetures HeadFeaturesLeft { get; internal set; }

        /// <summary>The special features of the right head.</summary>
        public HeadSpecialFetures HeadFeaturesRight { get; internal set; }

        /// <summary>The robot type.</summary>
        public PALRobotType RobotType { get; internal set; }

        /// <summary>The region culture, e.g. "de-CH".</summary>
        public string Region { get; internal set; }

        /// <summary>The display language, e.g. "en-US".</summary>
        public string Language { get; internal set; }

        /// <summary>The time zone.</summary>
        public string TimeZone { get; internal set; }

        /// <summary>The network settings the robot's configuration gives; null for none.</summary>
        internal MachineNetworkSettings NetworkSettings { get; set; }

        /// <summary>How far the robot's clock is ahead of this machine's.</summary>
        internal TimeSpan ClockOffset { get; set; }

        /// <summary>The system messages the robot's configuration holds.</summary>
        internal IList<ISystemMessage> Messages { get; set; }
    }
}
