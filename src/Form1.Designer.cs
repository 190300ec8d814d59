using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TBackup;
using DorvoNoEF;
using libjfunx.logging;

namespace TBackupGUI
{
    partial class Form1
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.toolStripStatusLabelFreeSpace = new System.Windows.Forms.ToolStripStatusLabel();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.databaseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.connectToDatabaseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createnewDatabaseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resetDatabaseToBackupModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mediaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addMediaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.getOutdatedFileSizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sourcesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addSourceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.checkConsistenceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scanAllSourcesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.getStatsOfCOPIEDToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.splitContMain = new System.Windows.Forms.SplitContainer();
            this.listViewMedia = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.listViewSources = new System.Windows.Forms.ListView();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.splitContainerTop = new System.Windows.Forms.SplitContainer();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.statusStrip1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContMain)).BeginInit();
            this.splitContMain.Panel1.SuspendLayout();
            this.splitContMain.Panel2.SuspendLayout();
            this.splitContMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerTop)).BeginInit();
            this.splitContainerTop.Panel1.SuspendLayout();
            this.splitContainerTop.Panel2.SuspendLayout();
            this.splitContainerTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.toolStripProgressBar1,
            this.toolStripStatusLabelFreeSpace});
            this.statusStrip1.Location = new System.Drawing.Point(0, 563);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(917, 22);
            this.statusStrip1.TabIndex = 0;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(86, 17);
            this.toolStripStatusLabel1.Text = "Not connected";
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(300, 16);
            // 
            // toolStripStatusLabelFreeSpace
            // 
            this.toolStripStatusLabelFreeSpace.Name = "toolStripStatusLabelFreeSpace";
            this.toolStripStatusLabelFreeSpace.Size = new System.Drawing.Size(514, 17);
            this.toolStripStatusLabelFreeSpace.Spring = true;
            this.toolStripStatusLabelFreeSpace.Text = "Free Space:";
            this.toolStripStatusLabelFreeSpace.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.databaseToolStripMenuItem,
            this.mediaToolStripMenuItem,
            this.sourcesToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(917, 24);
            this.menuStrip1.TabIndex = 1;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // databaseToolStripMenuItem
            // 
            this.databaseToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.connectToDatabaseToolStripMenuItem,
            this.createnewDatabaseToolStripMenuItem,
            this.resetDatabaseToBackupModeToolStripMenuItem});
            this.databaseToolStripMenuItem.Name = "databaseToolStripMenuItem";
            this.databaseToolStripMenuItem.Size = new System.Drawing.Size(67, 20);
            this.databaseToolStripMenuItem.Text = "&Database";
            // 
            // connectToDatabaseToolStripMenuItem
            // 
            this.connectToDatabaseToolStripMenuItem.Name = "connectToDatabaseToolStripMenuItem";
            this.connectToDatabaseToolStripMenuItem.Size = new System.Drawing.Size(242, 22);
            this.connectToDatabaseToolStripMenuItem.Text = "&Connect to database ...";
            this.connectToDatabaseToolStripMenuItem.Click += new System.EventHandler(this.connectToDatabaseToolStripMenuItem_Click);
            // 
            // createnewDatabaseToolStripMenuItem
            // 
            this.createnewDatabaseToolStripMenuItem.Name = "createnewDatabaseToolStripMenuItem";
            this.createnewDatabaseToolStripMenuItem.Size = new System.Drawing.Size(242, 22);
            this.createnewDatabaseToolStripMenuItem.Text = "Create &new database ...";
            this.createnewDatabaseToolStripMenuItem.Click += new System.EventHandler(this.createnewDatabaseToolStripMenuItem_Click);
            // 
            // resetDatabaseToBackupModeToolStripMenuItem
            // 
            this.resetDatabaseToBackupModeToolStripMenuItem.Enabled = false;
            this.resetDatabaseToBackupModeToolStripMenuItem.Name = "resetDatabaseToBackupModeToolStripMenuItem";
            this.resetDatabaseToBackupModeToolStripMenuItem.Size = new System.Drawing.Size(242, 22);
            this.resetDatabaseToBackupModeToolStripMenuItem.Text = "&Reset database to backup mode";
            this.resetDatabaseToBackupModeToolStripMenuItem.Click += new System.EventHandler(this.resetDatabaseToBackupModeToolStripMenuItem_Click);
            // 
            // mediaToolStripMenuItem
            // 
            this.mediaToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addMediaToolStripMenuItem,
            this.getOutdatedFileSizeToolStripMenuItem});
            this.mediaToolStripMenuItem.Enabled = false;
            this.mediaToolStripMenuItem.Name = "mediaToolStripMenuItem";
            this.mediaToolStripMenuItem.Size = new System.Drawing.Size(52, 20);
            this.mediaToolStripMenuItem.Text = "&Media";
            // 
            // addMediaToolStripMenuItem
            // 
            this.addMediaToolStripMenuItem.Name = "addMediaToolStripMenuItem";
            this.addMediaToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            this.addMediaToolStripMenuItem.Text = "&Add media";
            this.addMediaToolStripMenuItem.Click += new System.EventHandler(this.addMediaToolStripMenuItem_Click);
            // 
            // getOutdatedFileSizeToolStripMenuItem
            // 
            this.getOutdatedFileSizeToolStripMenuItem.Name = "getOutdatedFileSizeToolStripMenuItem";
            this.getOutdatedFileSizeToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            this.getOutdatedFileSizeToolStripMenuItem.Text = "&Get outdated filesize";
            this.getOutdatedFileSizeToolStripMenuItem.Click += new System.EventHandler(this.getOutdatedFileSizeToolStripMenuItem_Click);
            // 
            // sourcesToolStripMenuItem
            // 
            this.sourcesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addSourceToolStripMenuItem,
            this.checkConsistenceToolStripMenuItem,
            this.scanAllSourcesToolStripMenuItem,
            this.getStatsOfCOPIEDToolStripMenuItem});
            this.sourcesToolStripMenuItem.Enabled = false;
            this.sourcesToolStripMenuItem.Name = "sourcesToolStripMenuItem";
            this.sourcesToolStripMenuItem.Size = new System.Drawing.Size(60, 20);
            this.sourcesToolStripMenuItem.Text = "&Sources";
            this.sourcesToolStripMenuItem.Click += new System.EventHandler(this.sourcesToolStripMenuItem_Click);
            // 
            // addSourceToolStripMenuItem
            // 
            this.addSourceToolStripMenuItem.Name = "addSourceToolStripMenuItem";
            this.addSourceToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.addSourceToolStripMenuItem.Text = "&Add source";
            this.addSourceToolStripMenuItem.Click += new System.EventHandler(this.addSourceToolStripMenuItem_Click);
            // 
            // checkConsistenceToolStripMenuItem
            // 
            this.checkConsistenceToolStripMenuItem.Name = "checkConsistenceToolStripMenuItem";
            this.checkConsistenceToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.checkConsistenceToolStripMenuItem.Text = "&Check consistence";
            this.checkConsistenceToolStripMenuItem.Click += new System.EventHandler(this.checkConsistenceToolStripMenuItem_Click);
            // 
            // scanAllSourcesToolStripMenuItem
            // 
            this.scanAllSourcesToolStripMenuItem.Name = "scanAllSourcesToolStripMenuItem";
            this.scanAllSourcesToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.scanAllSourcesToolStripMenuItem.Text = "&Scan all sources";
            this.scanAllSourcesToolStripMenuItem.Click += new System.EventHandler(this.scanAllSourcesToolStripMenuItem_Click);
            // 
            // getStatsOfCOPIEDToolStripMenuItem
            // 
            this.getStatsOfCOPIEDToolStripMenuItem.Name = "getStatsOfCOPIEDToolStripMenuItem";
            this.getStatsOfCOPIEDToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.getStatsOfCOPIEDToolStripMenuItem.Text = "&Get copy statistics";
            this.getStatsOfCOPIEDToolStripMenuItem.Click += new System.EventHandler(this.getStatsOfCOPIEDToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(52, 20);
            this.aboutToolStripMenuItem.Text = "&About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // splitContMain
            // 
            this.splitContMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContMain.Location = new System.Drawing.Point(0, 0);
            this.splitContMain.Name = "splitContMain";
            // 
            // splitContMain.Panel1
            // 
            this.splitContMain.Panel1.Controls.Add(this.listViewMedia);
            // 
            // splitContMain.Panel2
            // 
            this.splitContMain.Panel2.Controls.Add(this.listViewSources);
            this.splitContMain.Size = new System.Drawing.Size(917, 229);
            this.splitContMain.SplitterDistance = 453;
            this.splitContMain.TabIndex = 2;
            // 
            // listViewMedia
            // 
            this.listViewMedia.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader7});
            this.listViewMedia.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewMedia.FullRowSelect = true;
            this.listViewMedia.Location = new System.Drawing.Point(0, 0);
            this.listViewMedia.Name = "listViewMedia";
            this.listViewMedia.Size = new System.Drawing.Size(453, 229);
            this.listViewMedia.TabIndex = 0;
            this.listViewMedia.UseCompatibleStateImageBehavior = false;
            this.listViewMedia.View = System.Windows.Forms.View.Details;
            this.listViewMedia.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listViewMedia_MouseClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Media ID";
            this.columnHeader1.Width = 73;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Media Name";
            this.columnHeader2.Width = 164;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Media Root Path";
            this.columnHeader3.Width = 136;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "Free Space";
            this.columnHeader7.Width = 72;
            // 
            // listViewSources
            // 
            this.listViewSources.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader6});
            this.listViewSources.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewSources.FullRowSelect = true;
            this.listViewSources.Location = new System.Drawing.Point(0, 0);
            this.listViewSources.Name = "listViewSources";
            this.listViewSources.Size = new System.Drawing.Size(460, 229);
            this.listViewSources.TabIndex = 0;
            this.listViewSources.UseCompatibleStateImageBehavior = false;
            this.listViewSources.View = System.Windows.Forms.View.Details;
            this.listViewSources.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listViewSources_MouseClick);
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Source ID";
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Source Name";
            this.columnHeader5.Width = 158;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "Source Root Path";
            this.columnHeader6.Width = 225;
            // 
            // splitContainerTop
            // 
            this.splitContainerTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerTop.Location = new System.Drawing.Point(0, 24);
            this.splitContainerTop.Name = "splitContainerTop";
            this.splitContainerTop.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerTop.Panel1
            // 
            this.splitContainerTop.Panel1.Controls.Add(this.splitContMain);
            // 
            // splitContainerTop.Panel2
            // 
            this.splitContainerTop.Panel2.Controls.Add(this.listBox1);
            this.splitContainerTop.Size = new System.Drawing.Size(917, 539);
            this.splitContainerTop.SplitterDistance = 229;
            this.splitContainerTop.TabIndex = 1;
            // 
            // listBox1
            // 
            this.listBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Location = new System.Drawing.Point(0, 0);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(917, 306);
            this.listBox1.TabIndex = 0;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(917, 585);
            this.Controls.Add(this.splitContainerTop);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Form1";
            this.Text = "DorvoNo";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.splitContMain.Panel1.ResumeLayout(false);
            this.splitContMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContMain)).EndInit();
            this.splitContMain.ResumeLayout(false);
            this.splitContainerTop.Panel1.ResumeLayout(false);
            this.splitContainerTop.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerTop)).EndInit();
            this.splitContainerTop.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem databaseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem connectToDatabaseToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.ToolStripMenuItem mediaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addMediaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem createnewDatabaseToolStripMenuItem;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.ToolStripMenuItem sourcesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addSourceToolStripMenuItem;
        private System.Windows.Forms.SplitContainer splitContMain;
        private System.Windows.Forms.ListView listViewMedia;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ListView listViewSources;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.SplitContainer splitContainerTop;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelFreeSpace;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem checkConsistenceToolStripMenuItem;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        private System.Windows.Forms.ToolStripMenuItem scanAllSourcesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem getOutdatedFileSizeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem getStatsOfCOPIEDToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem resetDatabaseToBackupModeToolStripMenuItem;

        private System.Windows.Forms.ContextMenu MediaContextMenu()
        {
            System.Windows.Forms.ContextMenu ctxMenu = new System.Windows.Forms.ContextMenu();

            System.Windows.Forms.MenuItem ctxMenuItemStartCopy;
            ctxMenuItemStartCopy = new System.Windows.Forms.MenuItem("Copy here");
            ctxMenu.MenuItems.Add(ctxMenuItemStartCopy);
            ctxMenuItemStartCopy.Click += new EventHandler(ctxMenuItemStartCopy_Click);

            System.Windows.Forms.MenuItem ctxMenuItemStartCopyUseLastDir;
            ctxMenuItemStartCopyUseLastDir = new System.Windows.Forms.MenuItem("Copy to last timed Directory");
            ctxMenu.MenuItems.Add(ctxMenuItemStartCopyUseLastDir);
            ctxMenuItemStartCopyUseLastDir.Click += new EventHandler(ctxMenuItemStartCopyUseLastDir_Click);

            System.Windows.Forms.MenuItem ctxMenuItemOutdatedFiles;
            ctxMenuItemOutdatedFiles = new System.Windows.Forms.MenuItem("Outdated files");
            ctxMenu.MenuItems.Add(ctxMenuItemOutdatedFiles);

            System.Windows.Forms.MenuItem ctxMenuItemGetClearableSpace;
            ctxMenuItemGetClearableSpace = new System.Windows.Forms.MenuItem("Get clearable space");
            ctxMenuItemOutdatedFiles.MenuItems.Add(ctxMenuItemGetClearableSpace);
            ctxMenuItemGetClearableSpace.Click += new EventHandler(ctxMenuItemGetClearableSpace_Click);

            System.Windows.Forms.MenuItem ctxMenuItemOutdatedFilesPreview;
            ctxMenuItemOutdatedFilesPreview = new System.Windows.Forms.MenuItem("Preview");
            ctxMenuItemOutdatedFiles.MenuItems.Add(ctxMenuItemOutdatedFilesPreview);
            ctxMenuItemOutdatedFilesPreview.Click += new EventHandler(ctxMenuItemOutdatedFilesPreview_Click);

            System.Windows.Forms.MenuItem ctxMenuItemOutdatedFilesDelete;
            ctxMenuItemOutdatedFilesDelete = new System.Windows.Forms.MenuItem("Delete");
            ctxMenuItemOutdatedFiles.MenuItems.Add(ctxMenuItemOutdatedFilesDelete);
            ctxMenuItemOutdatedFilesDelete.Click += new EventHandler(ctxMenuItemOutdatedFilesDelete_Click);

            System.Windows.Forms.MenuItem ctxMenuItemRestoreThisMedium;
            ctxMenuItemRestoreThisMedium = new System.Windows.Forms.MenuItem("Restore");
            ctxMenu.MenuItems.Add(ctxMenuItemRestoreThisMedium);
            ctxMenuItemRestoreThisMedium.Click += new EventHandler(ctxMenuItemRestoreThisMedium_Click);

            return ctxMenu;
        }

        private void ctxMenuItemOutdatedFilesDelete_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show("Do you really want to delete outdated files on this medium?",
                                                     "Confirm",
                                                     MessageBoxButtons.YesNo,
                                                     MessageBoxIcon.Question);
            if (result == DialogResult.Yes) StartDeleteJob(Convert.ToInt32(listViewMedia.SelectedItems[0].SubItems[0].Text), false);
        }

        private void ctxMenuItemOutdatedFilesPreview_Click(object sender, EventArgs e)
        {
            this.StartDeleteJob(Convert.ToInt32(listViewMedia.SelectedItems[0].SubItems[0].Text), true);
        }

        private void StartDeleteJob(int mediaId, bool isPreviewMode)
        {
            if (isPreviewMode)
                listBox1.Items.Add("Delete outdated files is in PreviewMode!");
            DorvoNoJobSettings settings = new DorvoNoJobSettings(this.connectedDBFile.DBConnectionString,
                                                                            null,
                                                                            mediaId);
             
            DorvoNoJob DeleteJob = new DorvoNoAsyncDeleteJob(settings, isPreviewMode);
            DeleteJob.Report += new DorvoNoJobProgressEventHandler(job_Report);
            DeleteJob.ExecuteJob();

        }

        private void ctxMenuItemRestoreThisMedium_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show("Do you really want to restore?",
                                                    "Restore Media Nr. " + 
                                                    listViewMedia.SelectedItems[0].SubItems[0].Text,
                                                    MessageBoxButtons.YesNo,
                                                    MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
            {
                DorvoNoJobSettings settings = new DorvoNoJobSettings(this.connectedDBFile.DBConnectionString,
                                                                                null,
                                                                                Convert.ToInt32(listViewMedia.SelectedItems[0].SubItems[0].Text),
                                                                                Globals.MissingFile);
                DorvoNoJob RestoreJob = new AsyncRestoreJob(settings);
                RestoreJob.Report += new DorvoNoJobProgressEventHandler(job_Report);
                RestoreJob.ExecuteJob();
            }
        }

      

        void job_Report(object Sender, DorvoNoJobProgressEventArgs Arguments)
        {
            if (this.InvokeRequired)
                this.BeginInvoke((MethodInvoker)delegate()
                {
                    this.job_Report(Sender, Arguments);
                });
            else
            {
                toolStripProgressBar1.Maximum = 100;
                toolStripProgressBar1.Value = Arguments.JobProgressPercent;
                listBox1.Items.Add(string.Format("{0} - Action: {1}, Message: {2}", 
                                                    DateTime.Now.ToShortTimeString(),
                                                    Arguments.JobType.ToString(), 
                                                    Arguments.JobMediaLabel));
                if (Arguments.JobType == TBackupJobType.Backup || Arguments.JobType == TBackupJobType.Restore)
                {
                    this.toolStripStatusLabelFreeSpace.Text = string.Format("Free Space: {0}", Arguments.JobMediaFreeSpace.ToString());
                }

                if (Arguments.JobState == DorvoNoJobState.Finished)
                {
                    this.toolStripStatusLabelFreeSpace.Text = string.Format("");
                    this.MediaToListView();
                }
            }

        }

        private void IBackupJob_FileActionFinished(object sender, TBackupJobProgressEventArgs e)
        {

            if (this.InvokeRequired)
                this.BeginInvoke((MethodInvoker)delegate()
                {
                    this.IBackupJob_FileActionFinished(sender, e);
                });
            else
            {
                toolStripProgressBar1.Maximum = 100;
                toolStripProgressBar1.Value = e.JobProgressPercent;
                listBox1.Items.Add(string.Format("{0} - Action: {1}, Media: {2}", 
                                                 DateTime.Now.ToShortTimeString(), 
                                                 e.JobType.ToString(),
                                                 e.JobMediaLabel));
            }


        }

        private void ctxMenuItemStartCopyUseLastDir_Click(object sender, EventArgs e)
        {
            string SelectedMountPoint = this.listViewMedia.SelectedItems[0].SubItems[2].Text;
            int SelectedMediaID = Convert.ToInt32(this.listViewMedia.SelectedItems[0].SubItems[0].Text);
            this.StartCopy(SelectedMediaID, SelectedMountPoint, true);
        }

        private void ctxMenuItemGetClearableSpace_Click(object sender, EventArgs e)
        {
            int SelectedMediaID = Convert.ToInt32(listViewMedia.SelectedItems[0].SubItems[0].Text);
            MessageBox.Show((connectedDBFile.GetOutdatedFileSize(SelectedMediaID) / 1024 / 1024).ToString());
        }

        private void ctxMenuItemStartCopy_Click(object sender, EventArgs e)
        {
            string SelectedMountPoint = this.listViewMedia.SelectedItems[0].SubItems[2].Text;
            int SelectedMediaID = Convert.ToInt32(this.listViewMedia.SelectedItems[0].SubItems[0].Text);
            this.StartCopy(SelectedMediaID, SelectedMountPoint, false);
        }

        private void asynchCopy_CopyJobEnteringSleepMode(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
                this.BeginInvoke((MethodInvoker)delegate()
                {
                    this.asynchCopy_CopyJobEnteringSleepMode(sender, e);
                });
            else
            {
                this.listBox1.Items.Add(string.Format(DateTime.Now.ToShortTimeString() + 
                                                        " - Entering Sleep Mode ({0} minutes from now)",
                                                        (Globals.SleepAfterBytesTime/1000/60)));
            }
        }


        private void StartCopy(int MediaId, string DestinationPath, bool UseLastTimedSubFolder)
        {
            if (CopyJobIsRunning == false)
            {
                if (connectedDBFile.GetMediumByID(MediaId).IsFull == false)
                {
                    this.toolStripProgressBar1.Value = 0;
                    this.listBox1.Items.Add("Start copy: " + DestinationPath);

                    asynchCopy = new CopyFilesAsynchron(connectedDBFile.GetMediumByID(MediaId), this.connectedDBFile.DBFilePath, UseLastTimedSubFolder);
                    asynchCopy.SingleFileCopyFinished += new TBackup.FileCopyFinishedEventHandler(this.asynchCopy_SingleFileCopyFinished);
                    asynchCopy.AllFilesCopyFinished += new EventHandler(asynchCopy_AllFilesCopyFinished);
                    asynchCopy.CopyJobCanceled += new EventHandler(asynchCopy_CopyJobCanceled);
                    asynchCopy.CopyJobEnteringSleepMode += new EventHandler(asynchCopy_CopyJobEnteringSleepMode);
                    CopyJobIsRunning = true;
                    asynchCopy.Run();
                }
                else MessageBox.Show("Media is full, please select antother one.");
            }
            else MessageBox.Show("A copy job is already in progress");

        }

        /// <summary>
        /// Build the context menu for sources and return it.
        /// </summary>
        /// <param name="Title">Text shown as the title of the context menu.</param>
        /// <returns></returns>
        private System.Windows.Forms.ContextMenuStrip SourcesContextMenu(string Title)
        {

            System.Windows.Forms.ContextMenuStrip contextMenu = new System.Windows.Forms.ContextMenuStrip();

            // Setting the Shadow property to true
            contextMenu.DropShadowEnabled = true;


            // Creating Title
            System.Windows.Forms.ToolStripLabel titleLabel = new System.Windows.Forms.ToolStripLabel(Title);

            // Create a "Start scan" item
            System.Windows.Forms.ToolStripMenuItem itemStartScan = new System.Windows.Forms.ToolStripMenuItem("Start scan");
            itemStartScan.Enabled = !(scanIsRunning);
            itemStartScan.Click += new System.EventHandler(this.itemStartScan_Click);

            // Adding menu items to context menu.
            contextMenu.Items.Add(titleLabel);
            contextMenu.Items.Add(itemStartScan);

            return contextMenu;
        }


        private void itemStartScan_Click(object sender, EventArgs e)
        {
            List<string> SelectedSourceDirs = new List<string>();
            SelectedSourceDirs.Add(this.listViewSources.SelectedItems[0].SubItems[2].Text);
            StartScan(SelectedSourceDirs);
        }


        private void ScanAllSources()
        {
            // Check all sources in the db-file                            
            List<string> SourceDirsFromDatabase = new List<string>();
            foreach (TBackup.DbSource sd in this.connectedDBFile.GetAllDBSources())
            {
                SourceDirsFromDatabase.Add(sd.RootPath);
            }

            StartScan(SourceDirsFromDatabase);
        }


        private void StartScan(List<string> scanList)
        {

            this.toolStripProgressBar1.Value = 0;
            foreach (string scanDir in scanList)
            {
                this.listBox1.Items.Add("Read directory" + scanDir);
            }

            AsyncSourceScanner asyncScanner = new AsyncSourceScanner(scanList, this.connectedDBFile.DBFilePath);
            asyncScanner.SearchFinished += new FileSearchFinishedEventHandler(dirScanThread_SearchFinished);
            asyncScanner.SingleFileScanned += new FileScannedEventHandler(dirScanThread_SingleFileScanned);
            scanIsRunning = true;
            asyncScanner.Run();

        }

        private void dirScanThread_SearchFinished(object sender, FileSearchFinishedEventArgs args)
        {
            if (this.InvokeRequired)
                this.BeginInvoke((MethodInvoker)delegate()
                {
                    this.dirScanThread_SearchFinished(sender, args);
                });
            else
            {
                this.listBox1.Items.Add("Search finished:" + args.FinishingReason.ToString());
                this.listBox1.TopIndex = listBox1.Items.Count - 1;
                this.scanIsRunning = false;

                if (this.AutoClose)
                {
                    Logger.Log(LogEintragTyp.Hinweis,"Shutting down the app by -AutoClose option.");
                    System.Windows.Forms.Application.Exit();
                }

            }
        }


        private void getStatsOfCOPIEDToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.listBox1.Items.Add("--- COPIED STATS ---");
            
            var fileList = connectedDBFile.DbAccessOverEntityFrameworkHandler.FileGetAllFilesInCopyState(CopyState.COPIED);
            int countFiles = fileList.Count();
            decimal fileSizeSum = fileList.Sum(file => Convert.ToDecimal(file.fsize));
            this.listBox1.Items.Add(string.Format("Found {0} Files with a size {1} in state COPIED", countFiles.ToString(), fileSizeSum.ToString()));

            // zweites beispiel
            fileList = connectedDBFile.DbAccessOverEntityFrameworkHandler.FileGetAllFilesInCopyState(CopyState.NOTCOPIED);
            countFiles = fileList.Count();
            fileSizeSum = fileList.Sum(file => Convert.ToDecimal(file.fsize));
            this.listBox1.Items.Add(string.Format("Found {0} Files with a size {1} in state NOTCOPIED", countFiles.ToString(), fileSizeSum.ToString()));

            this.listBox1.Items.Add("-----------------------------");
        }
    }
}
