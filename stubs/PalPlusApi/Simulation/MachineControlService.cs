// Stand-in for the robot maker's platform: the control service over the in-memory robot.
using System;
using System.Collections.Generic;
using Telbezo.Palplus.Base.Messaging;
using Telbezo.Palplus.PalPlusObjects.Specialized.PalSystem;

namespace Telbezo.Palplus.PalPlusApi.Simulation
{
    /// <summary>
    /// Resource locks, access modes and system messages of a <see cref="Machine"/>. The robot
    /// has no operating modes: entering one does nothing. Remote, the robot holds the resource locks.
    /// </summary>
    internal class MachineControlService : IMachineControlService
    {
        private readonly Machine machine;
        private readonly MachineRemoteService remote;

        internal MachineControlService(Machine machine, MachineRemoteService remote)
        {
            this.machine = machine;
            this.remote = remote;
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
            return remote == null ? machine.LockResource(clientId, resource) : bool.Parse(remote.Send(string.Join(" ", "LOCK", clientId, resource)));
        }

        /// <inheritdoc/>
        public bool UnlockResource(Guid clientId, RobotResources resource)
        {
            return remote == null ? machine.UnlockResource(clientId, resource) : bool.Parse(remote.Send(string.Join(" ", "UNLOCK", clientId, resource)));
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
