/*
 * Copies the copies of one medium back to their source paths on the worker thread that the base
 * job starts. Only rows that are copied, current and not yet restored take part. Work first
 * switches the settings row to restore mode. It then reads the matching rows once, in id order,
 * and walks them. Each restored row gets restored=1, so a later run's query leaves it out. Every
 * file yields a progress report, and one last report marks the job finished.
 */
namespace DorvoNoEF
{
    using System.Collections.Generic;
    using System.IO;
    using TBackup;

    /// <summary>
    /// Restores the current copies on a medium to their source paths. The database goes into
    /// restore mode and marks each restored file, so a second run skips it.
    /// </summary>
    public class AsyncRestoreJob : DorvoNoJob
    {
        public AsyncRestoreJob(DorvoNoJobSettings settings)
            : base(settings)
        {
        }

        protected override void Work()
        {
            DbAccessOverEntityFramework db = new DbAccessOverEntityFramework(this.Settings.ConnectionString);
            db.SetDatabaseMode(DatabaseMode.RestoreMode);
            // The mode is set before the rows are read. Only rows on this medium in COPIED state
            // with outdated=0 and restored=0 are read, so an outdated version of a file is never
            // brought back over its newer one.
            List<DbFile> files = db.Files("mediaid=@p0 AND copystate=@p1 AND outdated=0 AND restored=0", this.Settings.MediaId, (int) CopyState.COPIED);
            for (int i = 0; i < files.Count; i++)
            {
                DbFile file = files[i];
                // The label stays "Missing" unless the copy below succeeds.
                string label = "Missing: " + file.mediapath;
                if (File.Exists(file.mediapath))
                {
                    // CreateDirectory builds every missing parent folder and does nothing when the
                    // folder exists. The copy then overwrites the source file.
                    Directory.CreateDirectory(Path.GetDirectoryName(file.fpath));
                    File.Copy(file.mediapath, file.fpath, true);
                    // The row is marked only after File.Copy has returned.
                    db.Execute("UPDATE files SET restored=1 WHERE id=@p0", file.id);
                    label = "Restored: " + file.fpath;
                }
                else
                {
                    // A missing copy keeps restored=0, so the next run tries it again.
                    Globals.AppendToList(this.Settings.MissingFileList, file.mediapath);
                }
                // The third of four files reports 3 * 100 / 4 = 75 percent. The free space is that
                // of the target folder, and it is 0 when statvfs fails there.
                this.OnReport(TBackupJobType.Restore, i + 1, files.Count, label, NetworkSpace.FreeSpace(Path.GetDirectoryName(file.fpath)), DorvoNoJobState.Running);
            }
            // With no rows, OnReport reports 100 percent because its total is 0.
            this.OnReport(TBackupJobType.Restore, files.Count, files.Count, "Restore finished", 0, DorvoNoJobState.Finished);
        }
    }
}
