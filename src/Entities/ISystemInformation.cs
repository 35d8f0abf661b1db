using System;

using Telbezo.Palplus.PalPlusObjects.Specialized.PalSystem;

namespace Telbezo.Palplus.Integration.Driver.Entities
{
    /// <summary>
    /// Information about the connected robot and the driver.
    /// </summary>
    public interface ISystemInformation
    {
        /// <summary>
        /// Gets the current date and time of the robot; DateTime.MaxValue if it cannot be read.
        /// </summary>
        DateTime GetCurrentRobotDateTime();

        /// <summary>
        /// Gets the software version of the driver.
        /// </summary>
        Version DriverVersion { get; }

        /// <summary>
        /// Gets the product version of the driver, e.g. "2.5.0".
        /// </summary>
        string DriverProductVersion { get; }

        /// <summary>
        /// Gets the edition of the driver.
        /// </summary>
        string Edition { get; }

        /// <summary>
        /// Gets the edition of the autosampler.
        /// </summary>
        string AutosamplerEdition { get; }

        /// <summary>
        /// Gets the encryption type of the autosampler.
        /// </summary>
        string AutosamplerEncryprion { get; }

        /// <summary>
        /// Gets the name of the autosampler.
        /// </summary>
        string SystemName { get; }

        /// <summary>
        /// Gets the software version of the autosampler.
        /// </summary>
        Version AutosamplerSoftwareVersion { get; }

        /// <summary>
        /// Gets the product version of the autosampler.
        /// </summary>
        string AutosamplerProductVersion { get; }

        /// <summary>
        /// Gets the version of the communication protocol of the autosampler.
        /// </summary>
        Version AutosamplerProtocolVersion { get; }

        /// <summary>
        /// Gets the tool handling behavior of the left head.
        /// </summary>
        ToolHandlingBehavior ToolHandlingBehaviorLeft { get; }

        /// <summary>
        /// Gets the tool handling behavior of the right head.
        /// </summary>
        ToolHandlingBehavior ToolHandlingBehaviorRight { get; }

        /// <summary>
        /// Gets the special features of the left head.
        /// </summary>
        HeadSpecialFetures HeadFeaturesLeft { get; }

        /// <summary>
        /// Gets the special features of the right head.
        /// </summary>
        HeadSpecialFetures HeadFeaturesRight { get; }

        /// <summary>
        /// Gets a text describing the type of the autosampler.
        /// </summary>
        string AutosamplerTypeInformation { get; }

        /// <summary>
        /// Gets the robot type of the autosampler.
        /// </summary>
        PALRobotType RobotType { get; }

        /// <summary>
        /// Gets the region of the robot.
        /// </summary>
        string Region { get; }

        /// <summary>
        /// Gets the display language of the robot.
        /// </summary>
        string Language { get; }

        /// <summary>
        /// Gets the time zone of the robot.
        /// </summary>
        string TimeZone { get; }
    }
}
