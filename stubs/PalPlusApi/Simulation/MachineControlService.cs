// Stand-in for the robot maker's platform: the control service over the in-memory robot.
using System;
using System.Collections.Generic;
using Telbezo.Palplus.Base.Messaging;
using Telbezo.Palplus.PalPlusObjects.Specialized.PalSystem;

namespace Telbezo.Palplus.PalPlusApi.Simulation
{
    /// <summary>
    /// Resource locks, access modes and system messages of a <see cref="Machine"/>. The robot
    /// has no operating modes: entering one does nothing.
    /// </summary>
    internal class MachineControlService : IMachineControlService
    {
        private readonly Machine machine;

        internal MachineControlService(Machine machine)
        {
            this.machine = machine;
        }

        /// <inheritdoc/>
        public IEnumerable<ISystemMessage> GetSystemMessages()
        {
            return machine.SystemMessages;
        }

        /// <inheritdoc/>
        public void EnterBackupRestoreMode(Guid clientId)
        {
        }

        /// <inheritdoc/>
        public bool LockResource(Guid clientId, RobotResources resource)
        {
            return machine.LockResource(clientId, resource);
        }

        /// <inheritdoc/>
        public bool UnlockResource(Guid clientId, RobotResources resource)
        {
            return machine.UnlockResource(clientId, resource);
        }

        /// <inheritdoc/>
        public StateDescription GetStateDescription()
        {
            return new StateDescription(machine.ReservationMode);
        }

        /// <inheritdoc/>
        public void SetExclusiveAccess(Guid clientId)
        {
            machine.ReservationMode = AccessMode.ExclusiveAccess;
        }

        /// <inheritdoc/>
        public void SetSharedAccess(Guid clientId)
        {
            machine.ReservationMode = AccessMode.SharedAccess;
        }

        /// <inheritdoc/>
        public void EnterActivityExecutionMode(Guid clientId)
        {
        }
    }
}
