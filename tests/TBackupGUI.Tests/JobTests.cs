/*
 * Drives the backup engine end to end on throwaway folders. Each test builds a Workspace, writes
 * source files, scans them into the database and copies them to the medium. It then checks files
 * on disk, rows queried from the database, the list files and lines in the main window's list box.
 * Some steps run through the window's private handlers by reflection and wait by polling its
 * running flags. Others run the worker classes directly and block on their finishing events.
 * Restore and delete jobs run through RunJob, which collects the label of every report until the
 * Finished one.
 */
namespace TBackupGUI.Tests
{
    using DorvoNoEF;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using TBackup;
    using Xunit;

    /// <summary>
    /// Scan, copy, outdated files, check and restore, on folders made for each test.
    /// </summary>
    public class JobTests
    {
        [Fact]
        public void Scan_and_copy_from_the_window_then_the_statistics_count_them()
        {
            // Disposing the Workspace deletes its whole temporary root, including the database,
            // the source, the medium and the list files.
            using (Workspace space = new Workspace())
            {
                space.Write("a.txt", "alpha");
                space.Write(Path.Combine("sub", "b.txt"), "beta!!");
                Form1 window = new Form1();
                // Connects the window to the workspace database before its scan and copy handlers
                // are invoked.
                Workspace.Call(window, "SetDBConnection", space.Db.DBFilePath);
                Workspace.Call(window, "ScanAllSources");
                // The test does not rely on the scan being done when the call returns: it polls
                // the private scanIsRunning flag for up to 1500 × 20 ms before it copies.
                Workspace.WaitFor(() => !Workspace.Field<bool>(window, "scanIsRunning"));
                Workspace.Call(window, "StartCopy", 1, space.Medium, false);
                Workspace.WaitFor(() => !Workspace.Field<bool>(window, "CopyJobIsRunning"));
                Workspace.Call(window, "getStatsOfCOPIEDToolStripMenuItem_Click", null, null);

                List<string> lines = Workspace.Field<ListBox>(window, "listBox1").Items.Cast<string>().ToList();
                Assert.Contains("Search finished:Completed", lines);
                Assert.Contains("Copy complete", lines);
                // 'alpha' is 5 bytes and 'beta!!' is 6 bytes, so the COPIED line expects 2 files
                // with size 5 + 6 = 11.
                Assert.Contains("Found 2 Files with a size 11 in state COPIED", lines);
                Assert.Contains("Found 0 Files with a size 0 in state NOTCOPIED", lines);
                // Single requires exactly one new folder on the medium, and the source tree,
                // including sub, is expected to be rebuilt beneath it.
                string timedFolder = Directory.GetDirectories(space.Medium).Single();
                Assert.Equal("beta!!", File.ReadAllText(Path.Combine(timedFolder, "sub", "b.txt")));
                // The row for a.txt, found by its source path, must record where on the medium its
                // copy went.
                Assert.Equal(Path.Combine(timedFolder, "a.txt"), space.Db.DbAccessOverEntityFrameworkHandler.Files("fpath=@p0", Path.Combine(space.Source, "a.txt")).Single().mediapath);
            }
        }

        [Fact]
        public void Scan_keeps_unchanged_files_versions_changed_ones_and_lists_unreadable_ones()
        {
            using (Workspace space = new Workspace())
            {
                string copied = space.Write("copied.txt", "1");
                string notCopied = space.Write("new.txt", "1");
                string same = space.Write("same.txt", "1");
                // The first scan stores a row for each of the three one-byte files.
                space.Scan();
                // Sets copystate to 1 in SQL on copied.txt's row only, so the second scan meets
                // one file in that state and two that were never copied.
                space.Db.DbAccessOverEntityFrameworkHandler.Execute("UPDATE files SET copystate=1 WHERE fpath=@p0", copied);
                // Changing the content from '1' to '22' changes the size from 1 to 2 bytes.
                File.WriteAllText(copied, "22");
                // new.txt keeps its content, but its write time moves one minute later; the test
                // still expects a single row for it.
                File.SetLastWriteTimeUtc(notCopied, File.GetLastWriteTimeUtc(notCopied).AddMinutes(1));
                string unreadable = Path.Combine(space.Source, "sub", "unreadable.txt");
                Directory.CreateDirectory(Path.GetDirectoryName(unreadable));
                // Creates a dangling symbolic link with the ln command, which must exist on the
                // machine; the scan is expected to list this path in the bad scan file.
                System.Diagnostics.Process.Start("ln", "-s /no/such/file " + unreadable).WaitForExit();

                // The unreadable link does not stop the scan: it is still expected to end
                // Completed.
                Assert.Equal(SearchFinishingReason.Completed, space.Scan());
                DbAccessOverEntityFramework db = space.Db.DbAccessOverEntityFrameworkHandler;
                // copied.txt now has two rows, with sizes 1 and 2 in that order.
                Assert.Equal(new long[] { 1, 2 }, db.Files("fpath=@p0", copied).Select(f => f.fsize));
                // The old row is expected to be kept as outdated and still in state 1, while the
                // new row with outdated=0 waits as NOTCOPIED.
                Assert.Single(db.Files("fpath=@p0 AND outdated=1 AND copystate=1", copied));
                Assert.Equal(CopyState.NOTCOPIED, db.Files("fpath=@p0 AND outdated=0", copied).Single().copystate);
                Assert.Single(db.Files("fpath=@p0", notCopied));
                Assert.Single(db.Files("fpath=@p0", same));
                Assert.Equal(unreadable, space.ListOf(Globals.BadScanFile).Trim());
                // Scanning a folder that does not exist is expected to end Failed.
                Assert.Equal(SearchFinishingReason.Failed, space.Scan(Path.Combine(space.Root, "missing")));
            }
        }

        [Fact]
        public void Copy_to_last_timed_folder_uses_the_newest_and_replaces_the_copy_it_overwrites()
        {
            using (Workspace space = new Workspace())
            {
                string file = space.Write("a.txt", "old");
                // Two folders with timestamp names and one other; the test expects the copy to go
                // into 2002-01-01_00-00-00, the later name, and not into zzz.
                Directory.CreateDirectory(Path.Combine(space.Medium, "2001-01-01_00-00-00"));
                Directory.CreateDirectory(Path.Combine(space.Medium, "2002-01-01_00-00-00"));
                Directory.CreateDirectory(Path.Combine(space.Medium, "zzz"));
                space.Scan();
                // true asks for the mode that reuses the last timed subfolder.
                space.Copy(true);
                File.WriteAllText(file, "newer");
                space.Scan();
                // The rescan makes the first copy outdated; GetOutdatedFileSize(1) is expected to
                // be 3, the length of 'old'.
                Assert.Equal(3, space.Db.GetOutdatedFileSize(1));
                space.Copy(true);

                // The second copy overwrites the same path in the same folder, so no outdated copy
                // remains and no fourth folder appears.
                Assert.Equal("newer", File.ReadAllText(Path.Combine(space.Medium, "2002-01-01_00-00-00", "a.txt")));
                Assert.Empty(space.Db.GetOutdatedFiles(1));
                Assert.Equal(3, Directory.GetDirectories(space.Medium).Length);
            }
        }

        [Fact]
        public void Copy_lists_unreadable_files_and_marks_a_medium_full_when_a_file_does_not_fit()
        {
            using (Workspace space = new Workspace())
            {
                string gone = space.Write("gone.txt", "x");
                space.Write("small.txt", "small");
                // big.bin gets twice the free space of the medium's drive as its length through
                // SetLength, without content being written, so it cannot fit.
                using (FileStream big = File.Create(space.Write(Path.Combine("sub", "big.bin"), "")))
                {
                    big.SetLength(NetworkSpace.FreeSpace(space.Medium) * 2);
                }
                space.Scan();
                // gone.txt is deleted after the scan, so its row exists but its source cannot be
                // read; it is expected in the bad copy list.
                File.Delete(gone);
                space.Copy(false);

                Assert.Equal(gone, space.ListOf(Globals.BadCopyFile).Trim());
                // Only small.txt is expected among the COPIED rows; big.bin is not.
                Assert.Single(space.Db.DbAccessOverEntityFrameworkHandler.FileGetAllFilesInCopyState(CopyState.COPIED), f => f.fpath.EndsWith("small.txt"));
                // The failed fit is expected to mark medium 1 full, and a freshly connected window
                // shows 'Full' in the fourth column of the media list.
                Assert.True(space.Db.GetMediumByID(1).IsFull);
                Form1 window = new Form1();
                Workspace.Call(window, "SetDBConnection", space.Db.DBFilePath);
                Assert.Equal("Full", Workspace.Field<ListView>(window, "listViewMedia").Items[0].SubItems[3].Text);
            }
        }

        [Fact]
        public void Copy_sleeps_after_the_set_bytes_and_a_cancel_stops_after_the_current_file()
        {
            using (Workspace space = new Workspace())
            {
                space.Write("a.txt", "a");
                space.Write("b.txt", "b");
                space.Scan();
                // SleepAfterBytes is a shared static; it is set to 1 so that the first copied byte
                // triggers a sleep, and the old value is put back afterwards for the other tests.
                long sleepAfterBytes = Globals.SleepAfterBytes;
                Globals.SleepAfterBytes = 1;
                int sleeps = 0;
                bool canceled = false;
                space.Copy(false, copy =>
                {
                    // The handlers are attached through prepare before Run starts, so no event is
                    // missed; the first finished file asks for a cancel.
                    copy.SingleFileCopyFinished += (s, e) => copy.Cancel();
                    copy.CopyJobEnteringSleepMode += (s, e) => sleeps++;
                    copy.CopyJobCanceled += (s, e) => canceled = true;
                });
                Globals.SleepAfterBytes = sleepAfterBytes;

                Assert.True(canceled);
                // One sleep and one COPIED file show that the cancel takes effect after the first
                // file and before the second.
                Assert.Equal(1, sleeps);
                Assert.Single(space.Db.DbAccessOverEntityFrameworkHandler.FileGetAllFilesInCopyState(CopyState.COPIED));
            }
        }

        [Fact]
        public void Outdated_copies_are_sized_previewed_and_deleted()
        {
            using (Workspace space = new Workspace())
            {
                string file = space.Write("a.txt", "old");
                space.Scan();
                space.Copy(false);
                string outdatedCopy = Directory.GetFiles(space.Medium, "a.txt", SearchOption.AllDirectories).Single();
                File.WriteAllText(file, "newer");
                space.Scan();
                // Sets isfull on every media row, so that the test can check whether the delete
                // job clears it.
                space.Db.DbAccessOverEntityFrameworkHandler.Execute("UPDATE media SET isfull=1");
                Form1 window = new Form1();
                Workspace.Call(window, "SetDBConnection", space.Db.DBFilePath);
                // This click runs while 3 bytes are outdated; the list box line it adds is checked
                // at the end.
                Workspace.Call(window, "getOutdatedFileSizeToolStripMenuItem_Click", null, null);
                Assert.Equal(3, space.Db.GetOutdatedFileSize(1));

                // With true, the delete job only reports 'Outdated: ' lines and leaves the file in
                // place; the run with false deletes it.
                List<string> preview = RunJob(new DorvoNoAsyncDeleteJob(new DorvoNoJobSettings(space.Db.DBConnectionString, null, 1), true));
                Assert.Equal("Outdated: " + outdatedCopy, preview[0]);
                Assert.True(File.Exists(outdatedCopy));
                RunJob(new DorvoNoAsyncDeleteJob(new DorvoNoJobSettings(space.Db.DBConnectionString, null, 1), false));

                Assert.False(File.Exists(outdatedCopy));
                Assert.Equal(0, space.Db.GetOutdatedFileSize(1));
                // Deleting outdated copies is expected to remove both the outdated size and the
                // full flag of medium 1.
                Assert.False(space.Db.GetMediumByID(1).IsFull);
                // 0.0000028 is what 3 bytes give when divided by 1024 twice: 3 / 1048576 ≈
                // 0.00000286.
                Assert.Contains(Workspace.Field<ListBox>(window, "listBox1").Items.Cast<string>(), line => line.StartsWith("Outdatedfilesize: 0.0000028"));
            }
        }

        [Fact]
        public void Check_from_the_window_lists_copies_missing_on_the_medium()
        {
            using (Workspace space = new Workspace())
            {
                space.Write("a.txt", "a");
                space.Write("b.txt", "b");
                space.Scan();
                space.Copy(false);
                string lostCopy = Directory.GetFiles(space.Medium, "a.txt", SearchOption.AllDirectories).Single();
                // Removing one copy from the medium leaves its database row pointing at a file
                // that is gone.
                File.Delete(lostCopy);
                Form1 window = new Form1();
                Workspace.Call(window, "SetDBConnection", space.Db.DBFilePath);
                Workspace.Call(window, "checkConsistenceToolStripMenuItem_Click", null, null);
                // The check is awaited through its 'Check complete' line; afterwards the missing
                // list must hold only the lost copy's path.
                Workspace.WaitFor(() => Workspace.Field<ListBox>(window, "listBox1").Items.Contains("Check complete"));

                Assert.Equal(lostCopy, space.ListOf(Globals.MissingFile).Trim());
            }
        }

        [Fact]
        public void Restore_brings_files_back_once_until_the_database_is_reset_to_backup_mode()
        {
            using (Workspace space = new Workspace())
            {
                space.Write(Path.Combine("sub", "a.txt"), "alpha");
                space.Write("b.txt", "beta");
                space.Scan();
                space.Copy(false);
                // b.txt's copy is removed from the medium and the whole source tree is deleted, so
                // only a.txt can come back.
                File.Delete(Directory.GetFiles(space.Medium, "b.txt", SearchOption.AllDirectories).Single());
                Directory.Delete(space.Source, true);
                string missingList = Path.Combine(space.Root, "restore-missing.txt");
                // The fourth argument names the list file that receives the copies the restore
                // cannot find.
                DorvoNoJobSettings settings = new DorvoNoJobSettings(space.Db.DBConnectionString, null, 1, missingList);
                DbAccessOverEntityFramework db = space.Db.DbAccessOverEntityFrameworkHandler;

                // The first restore sends 3 reports, re-creates sub/a.txt under the deleted source
                // folder and lists b.txt as missing.
                Assert.Equal(3, RunJob(new AsyncRestoreJob(settings)).Count);
                Assert.Equal("alpha", File.ReadAllText(Path.Combine(space.Source, "sub", "a.txt")));
                Assert.EndsWith("b.txt", space.ListOf(missingList).Trim());
                // After a restore the database is in RestoreMode, and a second run sends only 2
                // reports.
                Assert.Equal(DatabaseMode.RestoreMode, db.GetDatabaseMode);
                Assert.Equal(2, RunJob(new AsyncRestoreJob(settings)).Count);

                // Resetting the restore flags and switching back to BackupMode makes the next
                // restore send 3 reports again.
                db.RestoreFlagReset();
                db.SetDatabaseMode(DatabaseMode.BackupMode);
                Assert.Equal(DatabaseMode.BackupMode, db.GetDatabaseMode);
                Assert.Equal(3, RunJob(new AsyncRestoreJob(settings)).Count);
            }
        }

        /// <summary>
        /// Runs the job to its Finished report and returns the labels of all its reports.
        /// </summary>
        private static List<string> RunJob(DorvoNoJob job)
        {
            List<string> labels = new List<string>();
            // Every report's label is kept, including the Finished one, and Finished sets the wait
            // event; Await fails the test after 30 seconds.
            Workspace.Await(done => job.Report += (s, e) =>
            {
                labels.Add(e.JobMediaLabel);
                if (e.JobState == DorvoNoJobState.Finished)
                {
                    done();
                }
            }, job.ExecuteJob);
            return labels;
        }
    }
}
