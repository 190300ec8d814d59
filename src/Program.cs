/*
 * Entry point that sets up file logging from the application settings. It then passes the
 * bad-copy, bad-scan and missing-file list paths and the sleep time to Globals, and runs Form1.
 */
namespace TBackupGUI
{
    using libjfunx.logging;
    using System;
    using System.Windows.Forms;
    using TBackup;

    internal static class Program
    {
        private static void Application_ApplicationExit(object sender, EventArgs e)
        {
            Logger.Log(LogEintragTyp.Informational, "Application closed.");
        }

        [STAThread]
        private static void Main()
        {
            // The logger is installed before the try block so that any failure inside it can be
            // written to the log file.
            Logger.SetLogger(new ExtendedFileLogger(Properties.Settings.Default.Logfile, Properties.Settings.Default.Loglevel));
            Logger.Log(LogEintragTyp.Informational, "Application started.");
            try
            {
                Globals.SetBadCopyFile(Properties.Settings.Default.BadFileList);
                Globals.SetBadScanFile(Properties.Settings.Default.BadScanList);
                Globals.SetMissingFile(Properties.Settings.Default.MissingFileList);
                // Convert.ToInt32 throws on non-numeric setting text; the catch below logs that
                // and shows a message instead of opening the window.
                Globals.SleepAfterBytesTime = Convert.ToInt32(Properties.Settings.Default.SleepAfterBytesTimes);
                Application.ApplicationExit += new EventHandler(Program.Application_ApplicationExit);
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new Form1());
            }
            catch (Exception exception)
            {
                Logger.Log(LogEintragTyp.Error, exception.Message);
                MessageBox.Show("Schwerer Fehler in der Anwendung, siehe Logfile", "Anwendungsfehler", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
    }
}
