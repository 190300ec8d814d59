/*
 * Checks on a background thread that the copy of each file in COPIED state still exists at its
 * media path, across all media. It reads the rows once and appends each missing path to the list
 * given to the constructor. It raises SingleFileChecked for every row, missing or not, and then
 * raises CheckFinished once.
 */
namespace TBackup
{
    using DorvoNoEF;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;

    public class FileConsistenceCheckFinishedEventArgs : EventArgs
    {
        public string FileName;
        public int AllFiles;
    }

    public delegate void FileConsistenceCheckFinishedEventHandler(object sender, FileConsistenceCheckFinishedEventArgs args);

    /// <summary>
    /// Checks on a worker thread that every copy the database holds stands on its medium; a
    /// missing one is appended to the missing-file list.
    /// </summary>
    public class CheckConsistenceAsynchron
    {
        private readonly string dbFilePath;
        private readonly string missingFileList;

        public CheckConsistenceAsynchron(string dbFilePath, string missingFileList)
        {
            this.dbFilePath = dbFilePath;
            this.missingFileList = missingFileList;
        }

        public event FileConsistenceCheckFinishedEventHandler SingleFileChecked;

        public event EventHandler CheckFinished;

        public void Run()
        {
            new Thread(this.Check) { IsBackground = true }.Start();
        }

        private void Check()
        {
            // No medium filter applies, so copies on media that are not attached are also reported
            // as missing.
            List<DbFile> files = new DB(this.dbFilePath).DbAccessOverEntityFrameworkHandler.FileGetAllFilesInCopyState(CopyState.COPIED);
            foreach (DbFile file in files)
            {
                if (!File.Exists(file.mediapath))
                {
                    Globals.AppendToList(this.missingFileList, file.mediapath);
                }
                // AllFiles is the total number of rows, not a position. A listener must count the
                // calls itself to show progress.
                this.SingleFileChecked?.Invoke(this, new FileConsistenceCheckFinishedEventArgs { FileName = file.mediapath, AllFiles = files.Count });
            }
            this.CheckFinished?.Invoke(this, EventArgs.Empty);
        }
    }
}
