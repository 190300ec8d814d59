/*
 * Carries a job's progress from 0 to 100, its kind (backup, restore or delete) and its media label
 * to event subscribers.
 */
namespace TBackup
{
    using System;

    public enum TBackupJobType
    {
        Backup,
        Restore,
        Delete
    }

    public class TBackupJobProgressEventArgs : EventArgs
    {
        /// <summary>
        /// 0 to 100.
        /// </summary>
        public int JobProgressPercent;
        public TBackupJobType JobType;
        public string JobMediaLabel;
    }
}
