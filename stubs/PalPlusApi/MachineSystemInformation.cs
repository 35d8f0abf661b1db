// Stand-in for the robot maker's platform: the system information of a robot.
using System;
using System.Collections.Generic;
using Telbezo.Palplus.Base.Messaging;
using Telbezo.Palplus.PalPlusObjects.Specialized.PalSystem;

namespace Telbezo.Palplus.PalPlusApi
{
    public class MachineSystemInformation
    {
        internal MachineSystemInformation(string name, string productVersion, string softwareVersion)
        {
            Name = name;
            ProductVersion = productVersion;
            SoftwareVersion = softwareVersion;
        }

        public string Name { get; }

        public string ProductVersion { get; }

        public string SoftwareVersion { get; }

        public string Edition { get; internal set; }

        public string Encryption { get; internal set; }

        public string ProtocolVersion { get; internal set; }

        public ToolHandlingBehavior ToolHandlingLeft { get; internal set; }

        public ToolHandlingBehavior ToolHandlingRight { get; internal set; }

        public HeadSpecialFetures HeadFeaturesLeft { get; internal set; }

        public HeadSpecialFetures HeadFeaturesRight { get; internal set; }

        public PALRobotType RobotType { get; internal set; }

        public string Region { get; internal set; }

        public string Language { get; internal set; }

        public string TimeZone { get; internal set; }

        internal MachineNetworkSettings NetworkSettings { get; set; }

        internal TimeSpan ClockOffset { get; set; }

        internal IList<ISystemMessage> Messages { get; set; }
    }
}
