/*
 * Collects a name and root folder for a new backup source and saves it through the DB object
 * passed in via SetDbConnection. That connection must be set before Add is clicked. The Add button
 * stays disabled until both text boxes hold non-whitespace text. Clicking Add builds a DbSource,
 * keeps it in the public Source field for the caller to read, inserts it and closes the form.
 */
namespace TBackupGUI
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using TBackup;

    public class FormAddSource : Form
    {
        private Button btnAdd;
        private Button btnChoosePath;
        private IContainer components = null;
        private DB dbConn;
        private FolderBrowserDialog folderBrowserDialog1;
        private Label label1;
        private Label label2;
        public DbSource Source;
        private TextBox tbSourceName;
        private TextBox tbSourceRootPath;

        public FormAddSource()
        {
            this.InitializeComponent();
            // Starts disabled because both boxes are empty; Input_TextChanged re-checks it after
            // every edit of either box.
            this.btnAdd.Enabled = false;
            this.tbSourceName.TextChanged += new EventHandler(this.Input_TextChanged);
            this.tbSourceRootPath.TextChanged += new EventHandler(this.Input_TextChanged);
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            this.Source = new DbSource();
            this.Source.Name = this.tbSourceName.Text;
            this.Source.RootPath = this.tbSourceRootPath.Text;
            try
            {
                this.dbConn.InsertSource(this.Source);
            }
            catch (NullReferenceException)
            {
                // A null connection is reported and the form closed; any other
                // NullReferenceException from InsertSource is rethrown unchanged.
                if (this.dbConn == null)
                {
                    MessageBox.Show("DB Connection was not set.", "Programm Error");
                    base.Close();
                }
                else
                {
                    throw;
                }
            }
            base.Close();
        }

        private void btnChoosePath_Click(object sender, EventArgs e)
        {
            // Copying the chosen folder into the text box also fires TextChanged, which updates
            // the Add button.
            if (this.folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                this.tbSourceRootPath.Text = this.folderBrowserDialog1.SelectedPath;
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
            // Whitespace-only text counts as empty, so a name of "  " keeps Add disabled.
            if (!string.IsNullOrWhiteSpace(this.tbSourceName.Text) && !string.IsNullOrWhiteSpace(this.tbSourceRootPath.Text))
            {
                this.btnAdd.Enabled = true;
            }
            else
            {
                this.btnAdd.Enabled = false;
            }
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.tbSourceName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbSourceRootPath = new System.Windows.Forms.TextBox();
            this.btnChoosePath = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            base.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(35, 45);
            this.label1.Name = "label1";
            this.label1.Size = new Size(38, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Name:";
            this.tbSourceName.Location = new Point(79, 42);
            this.tbSourceName.Name = "tbSourceName";
            this.tbSourceName.Size = new Size(238, 20);
            this.tbSourceName.TabIndex = 1;
            this.label2.AutoSize = true;
            this.label2.Location = new Point(18, 80);
            this.label2.Name = "label2";
            this.label2.Size = new Size(55, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "RootPath:";
            this.tbSourceRootPath.Location = new Point(79, 77);
            this.tbSourceRootPath.Name = "tbSourceRootPath";
            this.tbSourceRootPath.Size = new Size(238, 20);
            this.tbSourceRootPath.TabIndex = 3;
            this.btnChoosePath.Location = new Point(323, 75);
            this.btnChoosePath.Name = "btnChoosePath";
            this.btnChoosePath.Size = new Size(26, 23);
            this.btnChoosePath.TabIndex = 4;
            this.btnChoosePath.Text = "...";
            this.btnChoosePath.UseVisualStyleBackColor = true;
            this.btnChoosePath.Click += new EventHandler(this.btnChoosePath_Click);
            this.btnAdd.Location = new Point(242, 112);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(75, 23);
            this.btnAdd.TabIndex = 5;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(378, 147);
            base.Controls.Add(this.btnAdd);
            base.Controls.Add(this.btnChoosePath);
            base.Controls.Add(this.tbSourceRootPath);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.tbSourceName);
            base.Controls.Add(this.label1);
            base.Name = "FormAddSource";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            this.Text = "Add a source";
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Write-only; the caller assigns the connection after construction and before showing the
        /// form.
        /// </summary>
        public DB SetDbConnection
        {
            set
            {
                this.dbConn = value;
            }
        }
    }
}
