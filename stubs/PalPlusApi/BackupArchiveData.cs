// Stand-in for the robot maker's platform: a backup stored on the robot.
using System;

namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// A backup stored on the robot.
    /// </summary>
    public class BackupArchiveData
    {
        /// <summary>
        /// Kinds of backups.
        /// </summary>
        public enum BackupTypes
        {
            /// <summary>A backup a user asked for.</summary>
            UserBackup
        }

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        internal BackupArchiveData(DateTime created, BackupTypes backupType)
        {
            Created = created;
            BackupType = backupType;
        }

        /// <summary>When the backup was made.</summary>
        public DateTime Created { get; }

        /// <summary>The kind of backup.</summary>
        public BackupTypes BackupType { get; }
    }
}
