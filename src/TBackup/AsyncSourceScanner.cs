/*
 * Walks the given source folders on a background thread and records each readable file in the
 * files table, adding a new version when a file's size or write time changed. Scan opens the
 * database and matches each folder to its source row by an exact RootPath match. It then recurses
 * with ScanFolder: a folder's files first, then its sub-folders, depth first. Folders and files
 * that cannot be read are appended to the bad-scan list and skipped. Each file that passes raises
 * SingleFileScanned with a running count, and SearchFinished is raised once at the end.
 */
namespace TBackup
{
    using DorvoNoEF;
    using libjfunx.logging;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;

    public enum CopyState
    {
        NOTCOPIED,
        COPIED
    }

    public enum SearchFinishingReason
    {
        Completed,
        Failed
    }

    public class FileScannedEventArgs : EventArgs
    {
        public string FileName;
        public int CountAllFiles;
    }

    public delegate void FileScannedEventHandler(object sender, FileScannedEventArgs args);

    public class FileSearchFinishedEventArgs : EventArgs
    {
        public SearchFinishingReason FinishingReason;
    }

    public delegate void FileSearchFinishedEventHandler(object sender, FileSearchFinishedEventArgs args);

    /// <summary>
    /// Records every file below the given source folders in the database, on a worker thread.
    /// </summary>
    public class AsyncSourceScanner
    {
        private readonly List<string> folders;
        private readonly string dbFilePath;
        /// <summary>
        /// Counts upward from 0 over the life of the instance; Run does not reset it.
        /// </summary>
        private int countAllFiles;

        public AsyncSourceScanner(List<string> folders, string dbFilePath)
        {
            this.folders = folders;
            this.dbFilePath = dbFilePath;
        }

        public event FileScannedEventHandler SingleFileScanned;

        public event FileSearchFinishedEventHandler SearchFinished;

        public void Run()
        {
            new Thread(this.Scan) { IsBackground = true }.Start();
        }

        private void Scan()
        {
            SearchFinishingReason reason = SearchFinishingReason.Completed;
            try
            {
                DB db = new DB(this.dbFilePath);
                List<DbSource> sources = db.GetAllDBSources();
                foreach (string folder in this.folders)
                {
                    if (Directory.Exists(folder))
                    {
                        // First throws when no source row's RootPath equals the folder exactly.
                        // The outer catch then ends the whole scan as Failed, and the remaining
                        // folders are skipped.
                        this.ScanFolder(db.DbAccessOverEntityFrameworkHandler, sources.First(s => s.RootPath == folder).ID, folder);
                    }
                    else
                    {
                        Logger.Log(LogEintragTyp.Error, "Source folder not found: " + folder);
                        // A missing folder only marks the scan Failed; the loop goes on with the
                        // next folder.
                        reason = SearchFinishingReason.Failed;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Log(LogEintragTyp.Exception, "Scan failed: " + e.Message);
                reason = SearchFinishingReason.Failed;
            }
            // Raised once on the worker thread, whether the scan completed or failed.
            this.SearchFinished?.Invoke(this, new FileSearchFinishedEventArgs { FinishingReason = reason });
        }

        private void ScanFolder(DbAccessOverEntityFramework db, int sourceId, string folder)
        {
            string[] files;
            string[] subFolders;
            try
            {
                // Both lists are read before any file is handled, so a folder that cannot be
                // listed contributes nothing at all.
                files = Directory.GetFiles(folder);
                subFolders = Directory.GetDirectories(folder);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                // The whole subtree below this folder is skipped.
                Globals.AppendToList(Globals.BadScanFile, folder);
                return;
            }
            foreach (string file in files)
            {
                try
                {
                    ScanFile(db, sourceId, new FileInfo(file));
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    Globals.AppendToList(Globals.BadScanFile, file);
                    continue;
                }
                // Unchanged files are counted too, because ScanFile returns normally for them.
                // Only files that threw are left out.
                this.SingleFileScanned?.Invoke(this, new FileScannedEventArgs { FileName = file, CountAllFiles = ++this.countAllFiles });
            }
            foreach (string subFolder in subFolders)
            {
                this.ScanFolder(db, sourceId, subFolder);
            }
        }

        /// <summary>
        /// Stores a new file, or a new version of a changed one; a changed file's copied version
        /// becomes outdated, its version not copied yet is replaced.
        /// </summary>
        private static void ScanFile(DbAccessOverEntityFramework db, int sourceId, FileInfo info)
        {
            // Opening and closing the file at once checks that it can be read. A failure sends it
            // to the bad-scan list before the database is touched.
            using (info.OpenRead())
            {
            }
            // The write time is stored as UTC ticks and compared exactly.
            long mtime = info.LastWriteTimeUtc.Ticks;
            // Only a current version is matched. With ORDER BY id, FirstOrDefault takes the lowest
            // id if several rows match.
            DbFile known = db.Files("fpath=@p0 AND outdated=0", info.FullName).FirstOrDefault();
            if (known != null)
            {
                // A file rewritten with the same size but a new write time counts as changed.
                if (known.fsize == info.Length && known.fmtime == mtime)
                {
                    return;
                }
                // If the known version is still NOTCOPIED, the DELETE removes it and the UPDATE
                // finds no row. If it was copied, it survives and is marked outdated. Either way,
                // the INSERT below becomes the only current version.
                db.Execute("DELETE FROM files WHERE id=@p0 AND copystate=@p1; UPDATE files SET outdated=1 WHERE id=@p0", known.id, (int) CopyState.NOTCOPIED);
            }
            // The new row is NOTCOPIED, with mediaid 0 and mediapath null until a copy run fills
            // them in.
            db.Execute("INSERT INTO files (sourceid, fpath, fsize, fmtime, copystate) VALUES (@p0, @p1, @p2, @p3, @p4)",
                sourceId, info.FullName, info.Length, mtime, (int) CopyState.NOTCOPIED);
        }
    }
}
