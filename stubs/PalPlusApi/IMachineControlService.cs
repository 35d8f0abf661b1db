// Stand-in for the robot maker's platform: control of the robot's access and modes.
using System;
using System.Collections.Generic;
using Telbezo.Palplus.Base.Messaging;

namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// Resource locks, access modes, operating modes and system messages of the robot.
    /// </summary>
    public interface IMachineControlService
    {
        /// <summary>
        /// Returns the robot's current system messages.
        /// </summary>
        IEnumerable<ISystemMessage> GetSystemMessages();

        /// <summary>
        /// Puts the robot into backup/restore mode.
        /// </summary>
        void EnterBackupRestoreMode(Guid clientId);

        /// <summary>
        /// Locks a resource for the client; false when another client holds it.
        /// </summary>
        bool LockResource(Guid clientId, RobotResources resource);

        /// <summary>
        /// Unlocks a resource the client holds; false when it does not hold it.
        /// </summary>
        bool UnlockResource(Guid clientId, RobotResources resource);

        /// <summary>
        /// Returns the robot's state.
        /// </summary>
        StateDescription GetStateDescription();

        /// <summary>
        /// Gives the client exclusive access.
        /// </summary>
        void SetExclusiveAccess(Guid clientId);

        /// <summary>
        /// Returns to shared access.
        /// </summary>
        void SetSharedAccess(Guid clientId);

        /// <summary>
        /// Puts the robot into activity execution mode.
        /// </summary>
        void EnterActivityExecutionMode(Guid clientId);
    }
}
