// Stand-in for the robot maker's platform: control of the robot's access and modes.
using System;
using System.Collections.Generic;
using Telbezo.Palplus.Base.Messaging;

namespace Telbezo.Palplus.PalPlusApi
{
    public interface IMachineControlService
    {
        IEnumerable<ISystemMessage> GetSystemMessages();

        void EnterBackupRestoreMode(Guid clientId);

        bool LockResource(Guid clientId, RobotResources resource);

        bool UnlockResource(Guid clientId, RobotResources resource);

        StateDescription GetStateDescription();

        void SetExclusiveAccess(Guid clientId);

        void SetSharedAccess(Guid clientId);

        void EnterActivityExecutionMode(Guid clientId);
    }
}
