/*
 * Removes the outdated copies of one medium. It reads the medium's rows that are marked outdated,
 * once and in id order. Unless preview mode is set, it deletes each copy's file and then its row.
 * Either way it reports progress for each file and ends with a finished report.
 */
namespace DorvoNoEF
{
    using System.Collections.Generic;
    using System.IO;
    using TBackup;

    /// <summary>
    /// Deletes the outdated copies on a medium, from the medium and from the database; in preview
    /// mode it only reports them.
    /// </summary>
    public class DorvoNoAsyncDeleteJob : DorvoNoJob
    {
        private readonly bool previewMode;

        public DorvoNoAsyncDeleteJob(DorvoNoJobSettings settings, bool previewMode)
            : base(settings)
        {
            this.previewMode = previewMode;
        }

        protected override void Work()
        {
            DbAccessOverEntityFramework db = new DbAccessOverEntityFramework(this.Settings.ConnectionString);
            List<DbFile> files = db.GetOutdatedFiles(this.Settings.MediaId);
            for (int i = 0; i < files.Count; i++)
            {
                if (!this.previewMode)
                {
                    File.Delete(files[i].mediapath);
                    // Both statements go in one command. Deleting a copy frees space, so the
                    // medium's isfull flag is cleared and the next copy run can fill it again.
                    db.Execute("DELETE FROM files WHERE id=@p0; UPDATE media SET isfull=0 WHERE id=@p1", files[i].id, this.Settings.MediaId);
                }
                // The label prefix tells whether the file was only listed or actually removed.
                this.OnReport(TBackupJobType.Delete, i + 1, files.Count, (this.previewMode ? "Outdated: " : "Deleted: ") + files[i].mediapath, 0, DorvoNoJobState.Running);
            }
            this.OnReport(TBackupJobType.Delete, files.Count, files.Count, "Delete outdated files finished", 0, DorvoNoJobState.Finished);
        }
    }
}
