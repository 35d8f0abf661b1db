using System;
using System.Collections.Generic;

using Telbezo.Palplus.Integration.Driver.Entities;

namespace Telbezo.Palplus.Integration.Driver
{
    /// <summary>
    /// Gives access to the configuration of the connected robot: its modules, system information,
    /// validation, backup and the events raised when modules change.
    /// </summary>
    public interface IPalPlusConfigurationService
    {
        /// <summary>
        /// Occurs when a module or one of its parameters changed.
        /// </summary>
        event EventHandler<ModuleDataUpdateEventArgs> ModuleDataUpdated;

        /// <summary>
        /// Occurs when a head took or released a tool.
        /// </summary>
        event EventHandler<HeadToolChangeEventArgs> ToolOnHeadChanged;

        /// <summary>
        /// Occurs when a tool was placed in or removed from a park slot.
        /// </summary>
        event EventHandler<ParkStationToolChangeEventArgs> ToolOnParkStationChanged;

        /// <summary>
        /// Occurs when the port of a selector valve changed.
        /// </summary>
        event EventHandler<SelectorValvePortChangedEventArgs> SelectorValvePortChanged;

        /// <summary>
        /// Occurs when the status of a switch valve changed.
        /// </summary>
        event EventHandler<SwitchValveStatusChangedEventArgs> SwitchValveStatusChanged;

        /// <summary>
        /// Occurs when a container, tray or slot of the tray system changed.
        /// </summary>
        event EventHandler<TraySystemChangeEventArgs> TraySystemChanged;

        /// <summary>
        /// Gets the network information of the robot.
        /// </summary>
        INetworkInformation NetworkInformation { get; }

        /// <summary>
        /// Gets the system information of the robot and the driver.
        /// </summary>
        ISystemInformation SystemInformation { get; }

        /// <summary>
        /// Validates the configuration without plausibility checks.
        /// </summary>
        /// <returns>The validation messages.</returns>
        IEnumerable<IValidationMessage> ValidateConfiguration();

        /// <summary>
        /// Validates the configuration.
        /// </summary>
        /// <param name="executePlausibilityChecks">true to run the robot's plausibility checks first.</param>
        /// <returns>The validation messages.</returns>
        IEnumerable<IValidationMessage> ValidateConfiguration(bool executePlausibilityChecks);

        /// <summary>
        /// Creates a backup of the robot.
        /// </summary>
        /// <param name="comments">The comments stored with the backup.</param>
        /// <returns>The content of the backup archive.</returns>
        byte[] CreateBackup(string comments);

        /// <summary>
        /// Gets the module of the configuration that has the object id of the given module.
        /// </summary>
        /// <param name="child">The module to look up, e.g. an element of a module's children.</param>
        /// <returns>The module, or null if there is none.</returns>
        IModule GetModule(IModule child);

        /// <summary>
        /// Gets the modules of the configuration that are of the given type.
        /// </summary>
        /// <typeparam name="T">The module type or interface.</typeparam>
        /// <returns>A new list of the matching modules.</returns>
        IEnumerable<T> QueryModules<T>();
    }
}
