/*
 * Tests the program start, the logger, and the way the window stores and shows its database, media
 * and sources, mostly by reaching private members through Workspace's reflection helpers. The
 * database test makes its own temporary file instead of a Workspace, and the about test only reads
 * the dialog's label.
 */
namespace TBackupGUI.Tests
{
    using libjfunx.logging;
    using System;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using TBackup;
    using Xunit;

    /// <summary>
    /// The start, the database, media and sources through the main window and its dialogs.
    /// </summary>
    public class WindowTests
    {
        [Fact]
        public void Start_logs_start_and_close_and_sets_the_list_files()
        {
            // The test expects Main to log to this fixed path, so the file is deleted first and
            // the assertions see only this run.
            const string logFile = @"C:\TEMP\TBACKUPGUI.LOG";
            File.Delete(logFile);
            // An Idle handler that calls Application.Exit lets Main return once its message loop
            // first goes idle; it is removed afterwards so that later tests are not closed.
            EventHandler closeAtOnce = (s, e) => Application.Exit();
            Application.Idle += closeAtOnce;
            // Program and its Main are not public, so they are reached by reflection.
            typeof(Form1).Assembly.GetType("TBackupGUI.Program").GetMethod("Main", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, null);
            Application.Idle -= closeAtOnce;

            string log = File.ReadAllText(logFile);
            Assert.Contains("Informational: Application started.", log);
            Assert.Contains("Informational: Application closed.", log);
            // Main is also expected to set the missing list path and a sleep time of 2000 in
            // Globals.
            Assert.Equal(@"C:\TEMP\MISSINGFILELIST.TXT", Globals.MissingFile);
            Assert.Equal(2000, Globals.SleepAfterBytesTime);
        }

        [Fact]
        public void Logger_writes_entries_at_or_above_its_level_only()
        {
            string file = Path.GetTempFileName();
            // Hinweis lies above Informational and below Error, so only the Error entry passes the
            // level check.
            Logger.SetLogger(new ExtendedFileLogger(file, LogEintragTyp.Hinweis));
            Logger.Log(LogEintragTyp.Informational, "too low");
            Logger.Log(LogEintragTyp.Error, "high enough");
            // Once the logger is null, Log does nothing, so the Exception entry is never written.
            Logger.SetLogger(null);
            Logger.Log(LogEintragTyp.Exception, "no logger");

            // Substring(20) skips the 'yyyy-MM-dd HH:mm:ss ' prefix: 19 characters of date and
            // time plus one space.
            Assert.Equal(new[] { "Error: high enough" }, File.ReadAllLines(file).Select(line => line.Substring(20)));
        }

        [Fact]
        public void New_database_gets_media_and_sources_that_a_reconnect_shows()
        {
            string dbFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
            // The temp folder itself serves as the medium root, so it exists and has free space to
            // show.
            string medium = Path.GetTempPath();
            Form1 window = new Form1();
            Workspace.Call(window, "SetDBConnection", dbFile);
            Assert.True(File.Exists(dbFile));
            Assert.True(Workspace.Field<ToolStripMenuItem>(window, "mediaToolStripMenuItem").Enabled);

            FormAddMedia addMedia = new FormAddMedia { DBConnection = Workspace.Field<DB>(window, "connectedDBFile") };
            Workspace.Field<TextBox>(addMedia, "tbMediaName").Text = "disk";
            // Add stays disabled until both the name and the root path are filled in.
            Assert.False(Workspace.Field<Button>(addMedia, "btnAdd").Enabled);
            Workspace.Field<TextBox>(addMedia, "tbMediaRootPath").Text = medium;
            Assert.True(Workspace.Field<Button>(addMedia, "btnAdd").Enabled);
            Workspace.Call(addMedia, "btnAdd_Click", null, EventArgs.Empty);
            addMedia = new FormAddMedia { DBConnection = Workspace.Field<DB>(window, "connectedDBFile") };
            // A medium whose root does not exist is still added; the reconnected window is
            // expected to show 'not available' instead of free space.
            Workspace.Field<TextBox>(addMedia, "tbMediaName").Text = "gone";
            Workspace.Field<TextBox>(addMedia, "tbMediaRootPath").Text = "/no/such/folder";
            Workspace.Call(addMedia, "btnAdd_Click", null, EventArgs.Empty);

            FormAddSource addSource = new FormAddSource { SetDbConnection = Workspace.Field<DB>(window, "connectedDBFile") };
            Workspace.Field<TextBox>(addSource, "tbSourceName").Text = "docs";
            // A root path of a single space still keeps Add disabled.
            Workspace.Field<TextBox>(addSource, "tbSourceRootPath").Text = " ";
            Assert.False(Workspace.Field<Button>(addSource, "btnAdd").Enabled);
            Workspace.Field<TextBox>(addSource, "tbSourceRootPath").Text = "/home/docs";
            Workspace.Call(addSource, "btnAdd_Click", null, EventArgs.Empty);

            // A new window on the same file shows what the dialogs stored in it.
            window = new Form1();
            Workspace.Call(window, "SetDBConnection", dbFile);
            ListViewItem[] media = Workspace.Field<ListView>(window, "listViewMedia").Items.Cast<ListViewItem>().ToArray();
            Assert.Equal(new[] { "1", "disk", medium }, media[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Take(3).Select(s => s.Text));
            // Free space is compared in megabytes with 10 MB of slack on each side, since it can
            // change between the two reads.
            long freeMegabytes = DorvoNoEF.NetworkSpace.FreeSpace(medium) / 1024 / 1024;
            Assert.InRange(long.Parse(media[0].SubItems[3].Text), freeMegabytes - 10, freeMegabytes + 10);
            Assert.Equal("not available", media[1].SubItems[3].Text);
            ListViewItem source = Workspace.Field<ListView>(window, "listViewSources").Items[0];
            Assert.Equal(new[] { "1", "docs", "/home/docs" }, source.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
            File.Delete(dbFile);
        }

        [Fact]
        public void About_shows_name_and_version()
        {
            // Controls[0] is the product label, because the about box adds it before the OK
            // button.
            Assert.Equal("DorvoNo\nVersion 1.0.0.0", new TBackupAboutBox().Controls[0].Text);
        }
    }
}
