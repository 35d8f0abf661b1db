// Stand-in for the robot maker's platform: the maintenance service of the in-memory robot.
using System;
using System.Collections.Generic;
using System.Linq;
using Telbezo.Palplus.Base;

namespace Telbezo.Palplus.PalPlusApi.Simulation
{
    internal class MachineMaintenanceService : IMachineMaintenanceService
    {
        internal const int ChunkSize = 1024;

        private readonly Machine machine;

        internal MachineMaintenanceService(Machine machine)
        {
            this.machine = machine;
        }

        public DateTime GetDateTime()
        {
            return machine.Now;
        }

        public IEnumerable<MachineObjectReference> GetIncompleteComposites()
        {
            return machine.GetIncompleteComposites();
        }

        public IEnumerable<MachineObjectReference> GetMissingDevices()
        {
            return machine.GetMissingDevices();
        }

        public void CreateUserBackup(Guid clientId, string comments)
        {
            machine.CreateUserBackup(comments);
        }

        public IEnumerable<BackupArchiveData> GetBackupArchives()
        {
            return machine.GetBackupArchives();
        }

        public int GetNumberOfChunksForBackup(Guid clientId, BackupArchiveData archive)
        {
            return (machine.GetBackupContent(archive).Length + ChunkSize - 1) / ChunkSize;
        }

        public byte[] GetBackup(Guid clientId, BackupArchiveData archive, int chunkIndex)
        {
            return machine.GetBackupContent(archive).Skip(chunkIndex * ChunkSize).Take(ChunkSize).ToArray();
        }
    }
}
