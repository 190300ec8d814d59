/*
 * Copies the files in NOTCOPIED state to one medium on a background thread. Copy checks that the
 * medium root exists and picks one target folder for the run. For each file it checks the free
 * space, builds the media path from the file's path relative to its source root, copies the file
 * and records the new state. Cancel sets a volatile flag that is read before each file. After
 * every SleepAfterBytes copied bytes the thread announces a pause and sleeps. Normal ends raise
 * AllFilesCopyFinished, while a cancel raises CopyJobCanceled instead.
 */
namespace TBackup
{
    using DorvoNoEF;
    using libjfunx.logging;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Threading;

    public class FileCopyFinishedEventArgs : EventArgs
    {
        public string FileName;
        public int CountAllFiles;
        public long FreeSpaceOnDisk;
    }

    public delegate void FileCopyFinishedEventHandler(object sender, FileCopyFinishedEventArgs args);

    /// <summary>
    /// Copies every file not copied yet onto a medium, on a worker thread, into a sub-folder named
    /// after the copy's start; below it each file keeps its path relative to its source.
    /// </summary>
    public class CopyFilesAsynchron
    {
        /// <summary>
        /// The fields are fixed in width and run from year down to second, so sorting the names
        /// sorts them by time.
        /// </summary>
        private const string TimedFolderFormat = "yyyy-MM-dd_HH-mm-ss";
        private readonly DBMedium medium;
        private readonly string dbFilePath;
        private readonly bool useLastTimedSubFolder;
        /// <summary>
        /// volatile makes the worker thread see a write made by the caller's thread.
        /// </summary>
        private volatile bool cancel;

        public CopyFilesAsynchron(DBMedium medium, string dbFilePath, bool useLastTimedSubFolder)
        {
            this.medium = medium;
            this.dbFilePath = dbFilePath;
            this.useLastTimedSubFolder = useLastTimedSubFolder;
        }

        public event FileCopyFinishedEventHandler SingleFileCopyFinished;

        public event EventHandler AllFilesCopyFinished;

        public event EventHandler CopyJobCanceled;

        public event EventHandler CopyJobEnteringSleepMode;

        public void Run()
        {
            new Thread(this.Copy) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Stops the copy after the file being copied.
        /// </summary>
        public void Cancel()
        {
            this.cancel = true;
        }

        private void Copy()
        {
            if (!Directory.Exists(this.medium.RootPath))
            {
                Logger.Log(LogEintragTyp.Error, "Medium not available: " + this.medium.RootPath);
                // A missing medium ends with the same event as a finished copy, with nothing
                // copied; only the log tells the reason.
                this.AllFilesCopyFinished?.Invoke(this, EventArgs.Empty);
                return;
            }
            DB db = new DB(this.dbFilePath);
            DbAccessOverEntityFramework access = db.DbAccessOverEntityFrameworkHandler;
            List<DbFile> files = access.FileGetAllFilesInCopyState(CopyState.NOTCOPIED);
            // Keyed by long to match DbFile.sourceid.
            Dictionary<long, string> sourceRoots = db.GetAllDBSources().ToDictionary(s => (long) s.ID, s => s.RootPath);
            // One target folder is chosen for the whole run, before the loop.
            string targetFolder = this.TargetFolder();
            long bytesSinceSleep = 0;
            foreach (DbFile file in files)
            {
                // The flag is read only between files, so a file that is already being copied
                // always completes.
                if (this.cancel)
                {
                    this.CopyJobCanceled?.Invoke(this, EventArgs.Empty);
                    return;
                }
                // FreeSpace returns 0 when statvfs fails, so an unreachable root stops the run on
                // the first file of nonzero size. Once the medium is marked full, the rest stay
                // NOTCOPIED for another medium, and AllFilesCopyFinished is still raised.
                if (file.fsize > NetworkSpace.FreeSpace(this.medium.RootPath))
                {
                    Logger.Log(LogEintragTyp.Hinweis, "Medium full: " + this.medium.Name);
                    access.Execute("UPDATE media SET isfull=1 WHERE id=@p0", this.medium.ID);
                    break;
                }
                // With a source root of /data and a file at /data/a/b.txt, cutting the root's
                // length leaves "/a/b.txt". Trimming gives "a/b.txt", so the media path becomes
                // targetFolder/a/b.txt.
                string mediaPath = Path.Combine(targetFolder, file.fpath.Substring(sourceRoots[file.sourceid].Length).TrimStart('/', '\\'));
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(mediaPath));
                    // Overwrite is on, so a file at the same place in a reused folder is replaced.
                    File.Copy(file.fpath, mediaPath, true);
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    // A failed file stays NOTCOPIED and is listed in the bad-copy file, so a later
                    // run tries it again.
                    Globals.AppendToList(Globals.BadCopyFile, file.fpath);
                    continue;
                }
                // An outdated copy at the same place on the medium has just been overwritten.
                access.Execute("DELETE FROM files WHERE mediapath=@p2 AND outdated=1; UPDATE files SET copystate=@p0, mediaid=@p1, mediapath=@p2 WHERE id=@p3",
                    (int) CopyState.COPIED, this.medium.ID, mediaPath, file.id);
                // CountAllFiles is the total for the run, not a position. The free space is read
                // again after each copy.
                this.SingleFileCopyFinished?.Invoke(this, new FileCopyFinishedEventArgs { FileName = file.fpath, CountAllFiles = files.Count, FreeSpaceOnDisk = NetworkSpace.FreeSpace(this.medium.RootPath) });
                // Copying files of 3 GiB and then 2 GiB reaches 5 GiB, which is at least the
                // default of 4 GiB. The counter then returns to 0, and the extra 1 GiB is not
                // carried over.
                bytesSinceSleep += file.fsize;
                if (bytesSinceSleep >= Globals.SleepAfterBytes)
                {
                    bytesSinceSleep = 0;
                    this.CopyJobEnteringSleepMode?.Invoke(this, EventArgs.Empty);
                    // SleepAfterBytesTime is in milliseconds and is 0 unless set.
                    Thread.Sleep(Globals.SleepAfterBytesTime);
                }
            }
            this.AllFilesCopyFinished?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A new timed sub-folder, or with useLastTimedSubFolder the newest one on the medium.
        /// </summary>
        private string TargetFolder()
        {
            // Serves only as the out target that TryParseExact needs.
            DateTime time;
            // Folder names that do not parse exactly in the format are ignored. The last name in
            // sorted order is the newest, and null means none exists.
            string last = !this.useLastTimedSubFolder ? null : Directory.GetDirectories(this.medium.RootPath)
                .Select(Path.GetFileName)
                .Where(name => DateTime.TryParseExact(name, TimedFolderFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
                .OrderBy(name => name).LastOrDefault();
            // A new folder takes the local time. It is not created here: the first file's
            // CreateDirectory creates it.
            return Path.Combine(this.medium.RootPath, last ?? DateTime.Now.ToString(TimedFolderFormat, CultureInfo.InvariantCulture));
        }
    }
}
