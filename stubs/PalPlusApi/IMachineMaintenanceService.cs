// Stand-in for the robot maker's platform: maintenance functions of the robot.
using System;
using System.Collections.Generic;
using Telbezo.Palplus.Base;

namespace Telbezo.Palplus.PalPlusApi
{
    public interface IMachineMaintenanceService
    {
        DateTime GetDateTime();

        IEnumerable<MachineObjectReference> GetIncompleteComposites();

        IEnumerable<MachineObjectReference> GetMissingDevices();

        void CreateUserBackup(Guid clientId, string comments);

        IEnumerable<BackupArchiveData> GetBackupArchives();

        int GetNumberOfChunksForBackup(Guid clientId, BackupArchiveData archive);

        byte[] GetBackup(Guid clientId, BackupArchiveData archive, int chunkIndex);
    }
}
