/*
 * Gives each test a throwaway folder under the system temp path. It holds a source folder, a
 * medium folder, a database with one source and one medium, and the three Globals list files;
 * Dispose deletes all of it. Parallel test runs are switched off for the assembly because each
 * Workspace resets the static list paths in Globals, and tests change SleepAfterBytes. Its helpers
 * run the scanner and the copier and block on their finishing events, and they reach private
 * window members by reflection.
 */
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace TBackupGUI.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Threading;
    using TBackup;
    using Xunit;

    /// <summary>
    /// A database with one source folder and one medium folder in a temporary folder, and the list
    /// files beside them.
    /// </summary>
    internal sealed class Workspace : IDisposable
    {
        /// <summary>
        /// A new GUID for each instance keeps the roots of different tests apart; Source and Medium
        /// are derived from Root on every access.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "tbackup-" + Guid.NewGuid().ToString("N"));
        public readonly DB Db;

        public Workspace()
        {
            Directory.CreateDirectory(this.Source);
            Directory.CreateDirectory(this.Medium);
            // The database is created after the folders, and Copy later looks the medium up by id
            // 1.
            this.Db = new DB(Path.Combine(this.Root, "backup.db"));
            this.Db.InsertSource(new DbSource { Name = "src", RootPath = this.Source });
            this.Db.InsertMedium(new DBMedium { Name = "disk", RootPath = this.Medium });
            Globals.SetBadScanFile(Path.Combine(this.Root, "badscan.txt"));
            Globals.SetBadCopyFile(Path.Combine(this.Root, "badcopy.txt"));
            Globals.SetMissingFile(Path.Combine(this.Root, "missing.txt"));
        }

        public string Source => Path.Combine(this.Root, "src");

        public string Medium => Path.Combine(this.Root, "medium");

        public string Write(string relativePath, string text)
        {
            string path = Path.Combine(this.Source, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        public SearchFinishingReason Scan(params string[] folders)
        {
            // Failed is returned only if the handler never sets the reason, and Await fails the
            // test before that can happen.
            SearchFinishingReason reason = SearchFinishingReason.Failed;
            // With no folders given, the scan covers just Source; folders that are passed replace
            // it, which is how a test scans a missing folder.
            AsyncSourceScanner scanner = new AsyncSourceScanner(new List<string>(folders.Length == 0 ? new[] { this.Source } : folders), this.Db.DBFilePath);
            Await(done => scanner.SearchFinished += (s, e) => { reason = e.FinishingReason; done(); }, scanner.Run);
            return reason;
        }

        public CopyFilesAsynchron Copy(bool useLastTimedSubFolder, Action<CopyFilesAsynchron> prepare = null)
        {
            CopyFilesAsynchron copy = new CopyFilesAsynchron(this.Db.GetMediumByID(1), this.Db.DBFilePath, useLastTimedSubFolder);
            // prepare runs before Run, so the handlers it attaches see every event.
            prepare?.Invoke(copy);
            // Both events end the wait, so a canceled copy returns as well.
            Await(done => { copy.AllFilesCopyFinished += (s, e) => done(); copy.CopyJobCanceled += (s, e) => done(); }, copy.Run);
            return copy;
        }

        /// <summary>
        /// A list file that does not exist reads as empty, so assertions see '' when nothing was
        /// listed.
        /// </summary>
        public string ListOf(string listFile) => File.Exists(listFile) ? File.ReadAllText(listFile) : "";

        /// <summary>
        /// Starts a worker and waits until the event that subscribe hooks up calls done.
        /// </summary>
        public static void Await(Action<Action> subscribe, Action start)
        {
            ManualResetEventSlim finished = new ManualResetEventSlim();
            // Subscribing before start ensures that an event raised right away is not missed.
            subscribe(finished.Set);
            start();
            // Wait returns false after 30 seconds, which turns a worker that hangs into a failed
            // assertion.
            Assert.True(finished.Wait(30000), "the worker did not finish");
        }

        public static void WaitFor(Func<bool> condition)
        {
            // Polls up to 1500 times at 20 ms each, about 30 seconds, then checks once more so
            // that a condition that turns true late still passes.
            for (int i = 0; i < 1500 && !condition(); i++)
            {
                Thread.Sleep(20);
            }
            Assert.True(condition(), "the job did not finish");
        }

        public static object Call(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);

        public static T Field<T>(object target, string name) =>
            (T) target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);

        public void Dispose()
        {
            // The recursive delete removes the database file along with the folders.
            Directory.Delete(this.Root, true);
        }
    }
}
