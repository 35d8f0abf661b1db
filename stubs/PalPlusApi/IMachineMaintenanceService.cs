// Stand-in for the robot maker's platform: maintenance functions of the robot.
using System;
using System.Collections.Generic;
using Telbezo.Palplus.Base;

namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// Maintenance functions: clock, configuration checks and backups.
    /// </summary>
    public interface IMachineMaintenanceService
    {
        /// <summary>
        /// Returns the robot's clock time.
        /// </summary>
        DateTime GetDateTime();

        /// <summary>
        /// Returns the composite objects that lack parts.
        /// </summary>
        IEnumerable<MachineObjectReference> GetIncompleteComposites();

        /// <summary>
        /// Returns the configured devices that are missing.
        /// </summary>
        IEnumerable<MachineObjectReference> GetMissingDevices();

        /// <summary>
        /// Creates a user backup on the robot.
        /// </summary>
        void CreateUserBackup(Guid clientId, string comments);

        /// <summary>
        /// Returns the backups stored on the robot.
        /// </summary>
        IEnumerable<BackupArchiveData> GetBackupArchives();

        /// <summary>
        /// Returns the number of chunks of a backup.
        /// </summary>
        int GetNumberOfChunksForBackup(Guid clientId, BackupArchiveData archive);

        /// <summary>
        /// Returns one chunk of a backup.
        /// </summary>
        byte[] GetBackup(Guid clientId, BackupArchiveData archive, int chunkIndex);
    }
}
