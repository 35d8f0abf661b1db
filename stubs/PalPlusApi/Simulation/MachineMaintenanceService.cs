// Stand-in for the robot maker's platform: the maintenance service of the in-memory robot.
using System;
using System.Collections.Generic;
using System.Linq;
using Telbezo.Palplus.Base;

namespace Telbezo.Palplus.PalPlusApi.Simulation
{
    /// <summary>
    /// Maintenance functions of the in-memory robot: its clock, configuration checks and user
    /// backups, downloaded in chunks of <see cref="ChunkSize"/> bytes.
    /// </summary>
    internal class MachineMaintenanceService : IMachineMaintenanceService
    {
        /// <summary>
        /// The size of a backup chunk; the last chunk may be shorter.
        /// </summary>
        internal const int ChunkSize = 1024;

        private readonly Machine machine;

        internal MachineMaintenanceService(Machine machine)
        {
            this.machine = machine;
        }

        /// <inheritdoc/>
        public DateTime GetDateTime()
        {
            return machine.Now;
        }

        /// <inheritdoc/>
        public IEnumerable<MachineObjectReference> GetIncompleteComposites()
        {
            return machine.GetIncompleteComposites();
        }

        /// <inheritdoc/>
        public IEnumerable<MachineObjectReference> GetMissingDevices()
        {
            return machine.GetMissingDevices();
        }

        /// <inheritdoc/>
        public void CreateUserBackup(Guid clientId, string comments)
        {
            machine.CreateUserBackup(comments);
        }

        /// <inheritdoc/>
        public IEnumerable<BackupArchiveData> GetBackupArchives()
        {
            return machine.GetBackupArchives();
        }

        /// <inheritdoc/>
        public int GetNumberOfChunksForBackup(Guid clientId, BackupArchiveData archive)
        {
            return (machine.GetBackupContent(archive).Length + ChunkSize - 1) / ChunkSize;
        }

        /// <inheritdoc/>
        public byte[] GetBackup(Guid clientId, BackupArchiveData archive, int chunkIndex)
        {
            return machine.GetBackupContent(archive).Skip(chunkIndex * ChunkSize).Take(ChunkSize).ToArray();
        }
    }
}
