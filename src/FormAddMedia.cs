/*
 * A dialog that collects a medium's name and root folder and inserts them through DBConnection as
 * a medium that is not full, then closes. Add stays disabled until both boxes hold text that is
 * not only whitespace. The folder button fills the path box from a folder browser, and that change
 * runs through the same TextChanged check.
 */
namespace TBackupGUI
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using TBackup;

    public class FormAddMedia : Form
    {
        private Button btnAdd;
        private Button btnChoosePath;
        private IContainer components = null;
        private FolderBrowserDialog folderBrowserDialog1;
        private Label label1;
        private Label label2;
        private TextBox tbMediaName;
        private TextBox tbMediaRootPath;

        public FormAddMedia()
        {
            this.InitializeComponent();
            // Both boxes start empty, so Add starts disabled. Input_TextChanged is the only place
            // that enables it.
            this.btnAdd.Enabled = false;
            this.tbMediaName.TextChanged += new EventHandler(this.Input_TextChanged);
            this.tbMediaRootPath.TextChanged += new EventHandler(this.Input_TextChanged);
        }

        /// <summary>
        /// Must be set before Add is clicked.
        /// </summary>
        public DB DBConnection { get; set; }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // DBConnection must be set by this point. The texts are stored exactly as typed,
            // without trimming.
            this.DBConnection.InsertMedium(new DBMedium { Name = this.tbMediaName.Text, RootPath = this.tbMediaRootPath.Text, IsFull = false });
            base.Close();
        }

        private void btnChoosePath_Click(object sender, EventArgs e)
        {
            if (this.folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                // Setting Text raises TextChanged, so choosing a folder enables Add once a name is
                // also present.
                this.tbMediaRootPath.Text = this.folderBrowserDialog1.SelectedPath;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void Input_TextChanged(object sender, EventArgs e)
        {
            // A name of only spaces keeps Add disabled, even when a path is set.
            this.btnAdd.Enabled = !string.IsNullOrWhiteSpace(this.tbMediaName.Text) && !string.IsNullOrWhiteSpace(this.tbMediaRootPath.Text);
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.tbMediaName = new TextBox();
            this.label2 = new Label();
            this.tbMediaRootPath = new TextBox();
            this.btnChoosePath = new Button();
            this.btnAdd = new Button();
            this.folderBrowserDialog1 = new FolderBrowserDialog();
            base.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(35, 45);
            this.label1.Name = "label1";
            this.label1.Text = "Name:";
            this.tbMediaName.Location = new Point(79, 42);
            this.tbMediaName.Name = "tbMediaName";
            this.tbMediaName.Size = new Size(238, 20);
            this.tbMediaName.TabIndex = 1;
            this.label2.AutoSize = true;
            this.label2.Location = new Point(18, 80);
            this.label2.Name = "label2";
            this.label2.Text = "RootPath:";
            this.tbMediaRootPath.Location = new Point(79, 77);
            this.tbMediaRootPath.Name = "tbMediaRootPath";
            this.tbMediaRootPath.Size = new Size(238, 20);
            this.tbMediaRootPath.TabIndex = 3;
            this.btnChoosePath.Location = new Point(323, 75);
            this.btnChoosePath.Name = "btnChoosePath";
            this.btnChoosePath.Size = new Size(26, 23);
            this.btnChoosePath.TabIndex = 4;
            this.btnChoosePath.Text = "...";
            this.btnChoosePath.Click += new EventHandler(this.btnChoosePath_Click);
            this.btnAdd.Location = new Point(242, 112);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(75, 23);
            this.btnAdd.TabIndex = 5;
            this.btnAdd.Text = "Add";
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(378, 147);
            base.Controls.AddRange(new Control[] { this.btnAdd, this.btnChoosePath, this.tbMediaRootPath, this.label2, this.tbMediaName, this.label1 });
            base.Name = "FormAddMedia";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            this.Text = "Add a medium";
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
