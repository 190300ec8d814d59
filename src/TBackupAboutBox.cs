/*
 * Builds a small fixed dialog in code that shows the product name and the version, both read from
 * the assembly's metadata.
 */
namespace TBackupGUI
{
    using System;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;

    /// <summary>
    /// The program's name and version, as its assembly holds them.
    /// </summary>
    public class TBackupAboutBox : Form
    {
        public TBackupAboutBox()
        {
            Assembly assembly = typeof(TBackupAboutBox).Assembly;
            string product = ((AssemblyProductAttribute) Attribute.GetCustomAttribute(assembly, typeof(AssemblyProductAttribute))).Product;
            // The newline puts the name and the version on two lines; the window test compares
            // this exact text.
            Label labelProduct = new Label { AutoSize = true, Location = new Point(12, 12), Text = product + "\nVersion " + assembly.GetName().Version };
            Button okButton = new Button { DialogResult = DialogResult.OK, Location = new Point(173, 60), Text = "OK" };
            // The label is added first, so it is Controls[0], which the about test reads.
            base.Controls.Add(labelProduct);
            base.Controls.Add(okButton);
            // The OK button is also the accept button, so Enter closes the dialog with
            // DialogResult.OK when it is shown modally.
            base.AcceptButton = okButton;
            base.ClientSize = new Size(260, 95);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "About " + product;
        }
    }
}
