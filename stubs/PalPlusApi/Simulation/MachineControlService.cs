// Stand-in for the robot maker's platform: the control service over the in-memory robot.
using System;
using System.Collections.Generic;
using Telbezo.Palplus.Base.Messaging;
using Telbezo.Palplus.PalPlusObjects.Specialized.PalSystem;

namespace Telbezo.Palplus.PalPlusApi.Simulation
{
    internal class MachineControlService : IMachineControlService
    {
        private readonly Machine machine;
        private readonly MachineRemoteService remote;

        internal MachineControlService(Machine machine, MachineRemoteService remote)
        {
            this.machine = machine;
            this.remote = remote;
        }

        public IEnumerable<ISystemMessage> GetSystemMessages()
        {
            return machine.SystemMessages;
        }

        public void EnterBackupRestoreMode(Guid clientId)
        {
        }

        public bool LockResource(Guid clientId, RobotResources resource)
        {
            return remote == null ? machine.LockResource(clientId, resource) : bool.Parse(remote.Send(string.Join(" ", "LOCK", clientId, resource)));
        }

        public bool UnlockResource(Guid clientId, RobotResources resource)
        {
            return remote == null ? machine.UnlockResource(clientId, resource) : bool.Parse(remote.Send(string.Join(" ", "UNLOCK", clientId, resource)));
        }

        public StateDescription GetStateDescription()
        {
            return new StateDescription(machine.ReservationMode);
        }

        public void SetExclusiveAccess(Guid clientId)
        {
            machine.ReservationMode = AccessMode.ExclusiveAccess;
        }

        public void SetSharedAccess(Guid clientId)
        {
            machine.ReservationMode = AccessMode.SharedAccess;
        }

        public void EnterActivityExecutionMode(Guid clientId)
        {
        }
    }
}
