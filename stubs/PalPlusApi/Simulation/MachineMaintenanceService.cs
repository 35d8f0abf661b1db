// Stand-in for the robot maker's platform: the maintenance service of the in-memory robot.
using System;
using System.Collections.Generic;
using Telbezo.Palplus.Base;

namespace Telbezo.Palplus.PalPlusApi.Simulation
{
    /// <summary>
    /// Maintenance functions of the in-memory robot: its objects are always complete and present.
    /// </summary>
    internal class MachineMaintenanceService : IMachineMaintenanceService
    {
        /// <inheritdoc/>
        public DateTime GetDateTime()
        {
            return DateTime.Now;
        }

        /// <inheritdoc/>
        public IEnumerable<MachineObjectReference> GetIncompleteComposites()
        {
            return new MachineObjectReference[0];
        }

        /// <inheritdoc/>
        public IEnumerable<MachineObjectReference> GetMissingDevices()
        {
            return new MachineObjectReference[0];
        }

        /// <inheritdoc/>
        public void CreateUserBackup(Guid clientId, string comments)
        {
            throw new NotImplementedException("Backups of the stand-in robot come with a later issue.");
        }

        /// <inheritdoc/>
        public IEnumerable<BackupArchiveData> GetBackupArchives()
        {
            throw new NotImplementedException("Backups of the stand-in robot come with a later issue.");
        }

        /// <inheritdoc/>
        public int GetNumberOfChunksForBackup(Guid clientId, BackupArchiveData archive)
        {
            throw new NotImplementedException("Backups of the stand-in robot come with a later issue.");
        }

        /// <inheritdoc/>
        public byte[] GetBackup(Guid clientId, BackupArchiveData archive, int chunkIndex)
        {
            throw new NotImplementedException("Backups of the stand-in robot come with a later issue.");
        }
    }
}
