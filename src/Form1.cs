/*
 * Main window logic: it connects to a backup database file, lists its media and sources, and
 * starts scan, copy, consistency-check and cleanup jobs from menus. A connection comes either from
 * the first command-line argument or from a file dialog, and SetDBConnection then enables the
 * Media and Sources menus and fills both list views. The async jobs raise events on worker
 * threads, and each handler re-posts itself to the UI thread through BeginInvoke before touching
 * controls. Two flags track running work: CopyJobIsRunning allows one copy job at a time and
 * blocks closing, and scanIsRunning disables the scan menu entries.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;
using TBackup;
using DorvoNoEF;
using libjfunx.logging;

namespace TBackupGUI
{
    public partial class Form1 : Form
    {
        // Global VARs
        private TBackup.DB connectedDBFile;
        /// <summary>
        /// Set true by StartCopy and back to false only by the canceled or finished copy handlers;
        /// StartCopy refuses a new job and Form1_FormClosing keeps the window open while it is
        /// true.
        /// </summary>
        private bool CopyJobIsRunning;
        /// <summary>
        /// The most recent copy job; Form1_FormClosing calls Cancel on it when the user agrees to
        /// stop.
        /// </summary>
        private TBackup.CopyFilesAsynchron asynchCopy;
        /// <summary>
        /// Set true by StartScan and false when the scan reports SearchFinished; it disables "Start
        /// scan" in the source context menu and "Scan all sources" in the Sources menu.
        /// </summary>
        private bool scanIsRunning = false;
        /// <summary>
        /// Read only when a scan finishes, which then exits the application.
        /// </summary>
        private bool AutoClose = false;

        // constructor
        public Form1()
        {
            InitializeComponent();
            // Clears the "Free Space:" placeholder text from the designer until a copy or job
            // reports a value.
            toolStripStatusLabelFreeSpace.Text = ""; // empty status bar item free space beim app-start
            HandleCommandLineArguments();

        }

        private void HandleCommandLineArguments()
        {

            try
            {
                // Index 0 is the program path, so index 1 is the database file; with no arguments
                // this throws IndexOutOfRangeException, caught below, and the form starts
                // unconnected.
                string DBToConnect = System.Environment.GetCommandLineArgs()[1];
                if (System.IO.File.Exists(DBToConnect))
                {
                    // The IOException thrown in the else branch skips the option loop, so options
                    // are only honoured when the database exists.
                    SetDBConnection(DBToConnect);
                }
                else throw new System.IO.IOException("DbFile not found.");


                // Options start at index 2 and run up to the last index; unknown options are
                // ignored, and the switch is case-sensitive.
                for (int i = 2; i <= System.Environment.GetCommandLineArgs().GetUpperBound(0); i++)
                {
                    switch (System.Environment.GetCommandLineArgs()[i])
                    {
                        case "-ScanAllSources":
                            this.ScanAllSources();
                            listBox1.Items.Add("AutoScanAllSources.");
                            break;
                        case "-AutoClose":
                            AutoClose = true;
                            listBox1.Items.Add("AutoClose enabled.");
                            break;

                    }

                }
            }
            catch (System.IndexOutOfRangeException)
            {
                // keine Aktionen bei GUIstart möglich, da noch keine DB verbunden.
                Logger.Log(LogEintragTyp.Debug, this.GetType().Name + ": started without command line arguments.");
            }
            catch (System.IO.IOException e)
            {
                // A missing database file is only logged; the form stays unconnected.
                Logger.Log(LogEintragTyp.Debug, this.GetType().Name + ": " + e.Message);
            }

        }

        private void connectToDatabaseToolStripMenuItem_Click(object sender, EventArgs e)
        {

            DialogResult res = openFileDialog1.ShowDialog();
            if (res == DialogResult.OK)
            {
                // The chosen path is used unchanged; the create-new item below calls the same
                // method with a save-dialog path.
                SetDBConnection(openFileDialog1.FileName);
            }
        }


        private void createnewDatabaseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                SetDBConnection(saveFileDialog1.FileName);
            }

        }

        private void SetDBConnection(string DBFilePath)
        {
            // Replaces any earlier DB object; the connect and create items are disabled next, so
            // one connection lasts for the rest of the session.
            connectedDBFile = new TBackup.DB(DBFilePath);
            toolStripStatusLabel1.Text = "Connected to DB: " + DBFilePath;
            connectToDatabaseToolStripMenuItem.Enabled = false;
            createnewDatabaseToolStripMenuItem.Enabled = false;
            mediaToolStripMenuItem.Enabled = true;
            sourcesToolStripMenuItem.Enabled = true;
            resetDatabaseToBackupModeToolStripMenuItem.Enabled = true;
            // Lists are filled only after connectedDBFile is set, because both methods read from
            // it.
            MediaToListView();
            SourcesToListView();
        }


        private void addMediaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FormAddMedia addForm = new FormAddMedia();
            addForm.DBConnection = connectedDBFile;
            addForm.FormClosed += new FormClosedEventHandler(addForm_FormClosed);
            // The dialog is modal; FormClosed refreshes the media list afterwards so a newly added
            // medium appears.
            addForm.ShowDialog();

        }

        void addForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            MediaToListView();
        }

        private void addSourceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FormAddSource addSourceForm = new FormAddSource();
            addSourceForm.SetDbConnection = connectedDBFile;
            addSourceForm.FormClosing += new FormClosingEventHandler(addSourceForm_FormClosing);
            // FormClosing, not FormClosed, triggers the refresh here; either way it runs once as
            // the dialog shuts.
            addSourceForm.ShowDialog();
            return;
        }

        void addSourceForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            SourcesToListView();
            return;
        }


        // methods handle passed object
        void MediaToListView()
        {

            // Column order here (ID, name, root path, free space) matches the designer headers;
            // the context-menu handlers read SubItems[0] as the medium ID and SubItems[2] as its
            // root path.
            this.listViewMedia.Items.Clear();
            List<DBMedium> DBMediaList = connectedDBFile.GetAllDBMedia();
            foreach (DBMedium medium in DBMediaList)
            {
                System.Windows.Forms.ListViewItem tmpListViewItem = new System.Windows.Forms.ListViewItem(medium.ID.ToString());
                tmpListViewItem.SubItems.Add(medium.Name);
                tmpListViewItem.SubItems.Add(medium.RootPath);
                if (medium.IsFull == false)
                {
                    tmpListViewItem.BackColor = Color.LawnGreen;

                    // Integer division turns bytes into whole MiB, e.g. 5,000,000 bytes gives 4882
                    // then 4; anything below 1 MiB becomes 0.
                    Int64 FreeSpace = DorvoNoEF.NetworkSpace.FreeSpace(medium.RootPath) / 1024 / 1024;
                    // A result of 0, including a path that reports no space, is shown as "not
                    // available" rather than 0.
                    if (FreeSpace == 0)
                        tmpListViewItem.SubItems.Add("not available");
                    else
                        tmpListViewItem.SubItems.Add(FreeSpace.ToString());



                }
                else
                {
                    // Full media skip the free-space query and are shown in red.
                    tmpListViewItem.SubItems.Add("Full");
                    tmpListViewItem.BackColor = Color.Red;
                }

                this.listViewMedia.Items.Add(tmpListViewItem);

            }
        }
        /// <summary>
        /// SubItems[2] holds the root path that itemStartScan_Click scans, and SubItems[1] the name
        /// used as the context-menu title.
        /// </summary>
        void SourcesToListView()
        {
            this.listViewSources.Items.Clear();
            List<TBackup.DbSource> DbSourcesList = this.connectedDBFile.GetAllDBSources();
            foreach (TBackup.DbSource s in DbSourcesList)
            {
                System.Windows.Forms.ListViewItem tmpListViewItem = new System.Windows.Forms.ListViewItem(s.ID.ToString());
                tmpListViewItem.SubItems.Add(s.Name);
                tmpListViewItem.SubItems.Add(s.RootPath);
                this.listViewSources.Items.Add(tmpListViewItem);

            }
        }

        private void listViewSources_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                ListView theListView = sender as ListView;
                // The menu is rebuilt on every right-click, so the "Start scan" item reflects the
                // current scanIsRunning value.
                this.SourcesContextMenu("> " + theListView.SelectedItems[0].SubItems[1].Text).Show(theListView, e.Location);

            }
        }

        private void dirScanThread_SingleFileScanned(object sender, FileScannedEventArgs args)
        {

            // Calls from the scanner thread are re-posted to the UI thread and handled there by
            // the else branch.
            if (this.InvokeRequired)
                this.BeginInvoke((MethodInvoker)delegate()
                {
                    this.dirScanThread_SingleFileScanned(sender, args);
                });
            else
            {


                // ProgessBar plus 1
                this.toolStripProgressBar1.Maximum = args.CountAllFiles;
                // Maximum is reset from each event's total before the step, so the bar tracks the
                // scanner's count; StartScan reset Value to 0 first.
                this.toolStripProgressBar1.Increment(1);
                listBox1.Items.Add(args.FileName);

            }
        }

        private void listViewMedia_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // A new context menu is created for each right-click; its handlers take the
                // selected row's ID and root path.
                ListView curLV = sender as ListView;

                this.MediaContextMenu().Show(curLV, e.Location);

            }

        }


        private void asynchCopy_CopyJobCanceled(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
                this.BeginInvoke((MethodInvoker)delegate()
                {
                    this.asynchCopy_CopyJobCanceled(sender, e);
                });
            else
            {


                this.listBox1.Items.Add("Copy canceled.");
                this.listBox1.TopIndex = listBox1.Items.Count - 1;

                // Clearing the flag lets StartCopy accept a new job and lets the window close.
                CopyJobIsRunning = false;
            }
        }

        private void asynchCopy_AllFilesCopyFinished(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
                this.BeginInvoke((MethodInvoker)delegate()
                {
                    this.asynchCopy_AllFilesCopyFinished(sender, e);
                });
            else
            {


                this.listBox1.Items.Add("Copy complete");
                this.listBox1.TopIndex = listBox1.Items.Count - 1;

                // Same reset as on cancel, so a completed job no longer blocks new copies or
                // closing.
                CopyJobIsRunning = false;
            }
        }

        private void asynchCopy_SingleFileCopyFinished(object sender, FileCopyFinishedEventArgs args)
        {

            if (this.InvokeRequired)
                this.BeginInvoke((MethodInvoker)delegate()
                {
                    this.asynchCopy_SingleFileCopyFinished(sender, args);
                });
            else
            {
                try
                {
                    // ProgessBar plus 1
                    this.toolStripProgressBar1.Maximum = args.CountAllFiles;
                    // Each finished file advances the bar by one against the total reported by the
                    // copy job.
                    this.toolStripProgressBar1.Increment(1);

                    listBox1.Items.Add(args.FileName);

                    // Write free space on medium to statusbar
                    this.toolStripStatusLabelFreeSpace.Text = "Free on disk: " + Convert.ToString(args.FreeSpaceOnDisk / 1024 / 1024) + " MB";
                }
                catch (Exception err)
                {

                    // Errors while updating the UI are only logged so the copy job's event stream
                    // continues.
                    Logger.Log(LogEintragTyp.Exception, "Exception im GUI: " + err.Message);

                }
            }
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Both branches set e.Cancel, so the window stays open while a copy runs; after OK,
            // the job's cancel event clears the flag and a later close attempt goes through.
            if (CopyJobIsRunning == true)
            {
                DialogResult res = MessageBox.Show("Copy in progress. Stop it?", "TBackup", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                if (res == DialogResult.OK)
                {
                    asynchCopy.Cancel();
                    e.Cancel = true;
                }
                else e.Cancel = true;
            }
        }

        private void checkJob_CheckFinished(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
                this.BeginInvoke((MethodInvoker)delegate()
                {
                    this.checkJob_CheckFinished(sender, e);
                });
            else
            {

                this.listBox1.Items.Add("Check complete");
                this.listBox1.TopIndex = listBox1.Items.Count - 1;
            }
        }
        private void checkJob_SingleFileChecked(object sender, FileConsistenceCheckFinishedEventArgs args)
        {


            if (this.InvokeRequired)
                this.BeginInvoke((MethodInvoker)delegate()
                {
                    this.checkJob_SingleFileChecked(sender, args);
                });
            else
            {


                // ProgessBar plus 1
                this.toolStripProgressBar1.Maximum = args.AllFiles;
                this.toolStripProgressBar1.Increment(1);

                listBox1.Items.Add(args.FileName);

            }
        }

        private void checkConsistenceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Runs against the database file path with Globals.MissingFile; no running flag is set
            // for this job.
            TBackup.CheckConsistenceAsynchron newCheck = new TBackup.CheckConsistenceAsynchron(this.connectedDBFile.DBFilePath, Globals.MissingFile);
            newCheck.SingleFileChecked += new TBackup.FileConsistenceCheckFinishedEventHandler(checkJob_SingleFileChecked);
            newCheck.CheckFinished += new EventHandler(checkJob_CheckFinished);
            newCheck.Run();
        }



        private void scanAllSourcesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // ScanAllSources collects the root path of every source in the database and hands the
            // list to StartScan, which sets scanIsRunning.
            this.ScanAllSources();
            this.listBox1.Items.Add("ScanAllSources");
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TBackupAboutBox TBackupAbout = new TBackupAboutBox();
            TBackupAbout.ShowDialog();

        }

        private void getOutdatedFileSizeToolStripMenuItem_Click(object sender, EventArgs e)
        {

            decimal bytesToClear;

            foreach (TBackup.DBMedium mItem in connectedDBFile.GetAllDBMedia())
            {
                // Sizes are summed and divided as decimal, so the result keeps fractions, e.g.
                // 1,572,864 bytes gives 1.5 MB, unlike the integer MiB values shown in the media
                // list.
                bytesToClear = connectedDBFile.GetOutdatedFiles(mItem.ID).Sum(file => Convert.ToDecimal(file.Size));
                listBox1.Items.Add(string.Format("Outdatedfilesize: {0} MB on Media {1}",
                    (bytesToClear / 1024 / 1024).ToString(), 
                    mItem.Name));
            }
            
        }

        private void sourcesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Runs when the top-level Sources menu is clicked, so the scan-all item is re-enabled
            // or disabled from scanIsRunning just before its dropdown is used.
            scanAllSourcesToolStripMenuItem.Enabled = ! scanIsRunning;
        }

        private void resetDatabaseToBackupModeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only RestoreMode leads to a change; BackupMode just informs the user, and any other
            // mode does nothing.
            switch (connectedDBFile.DbAccessOverEntityFrameworkHandler.GetDatabaseMode)
            {
                case DatabaseMode.BackupMode:
                    MessageBox.Show("Database is already in backupmode.", "Nothing to do here");
                    break;
                case DatabaseMode.RestoreMode:
                    DialogResult result = MessageBox.Show(string.Format("By resetting database to backup mode{0}" +
                                                                        "informations about files already restored{0}" +
                                                                        "will be lost.{0}{0}" +
                                                                        "The database won't recognize that there was{0}" +
                                                                        "the attempt to do a restore any longer.", Environment.NewLine),
                                                          "Reset to backup mode?",
                                                          MessageBoxButtons.OKCancel,
                                                          MessageBoxIcon.Warning);

                    switch (result)
                    {
                        case DialogResult.OK:
                            // Restore flags are cleared before the mode switches back; choosing
                            // Cancel leaves the database in restore mode.
                            connectedDBFile.DbAccessOverEntityFrameworkHandler.RestoreFlagReset();
                            connectedDBFile.DbAccessOverEntityFrameworkHandler.SetDatabaseMode(DatabaseMode.BackupMode);
                            break;
                    }


                    break;
            }

        }

    }

}
