// Stand-in for the robot maker's platform: a backup stored on the robot.
using System;

namespace Telbezo.Palplus.PalPlusApi
{
    public class BackupArchiveData
    {
        public enum BackupTypes
        {
            UserBackup
        }

        internal BackupArchiveData(DateTime created, BackupTypes backupType)
        {
            Created = created;
            BackupType = backupType;
        }

        public DateTime Created { get; }

        public BackupTypes BackupType { get; }
    }
}
