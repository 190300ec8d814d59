namespace TBackup
{
    using System;
    using System.IO;

    /// <summary>
    /// Settings that the scan, copy, check and restore share: their list files and the sleep mode.
    /// </summary>
    public static class Globals
    {
        private static readonly object listLock = new object();

        public static string BadCopyFile { get; private set; }

        public static string BadScanFile { get; private set; }

        public static string MissingFile { get; private set; }

        /// <summary>
        /// Milliseconds that a copy pauses after SleepAfterBytes bytes.
        /// </summary>
        public static int SleepAfterBytesTime;

        public static long SleepAfterBytes = 4L * 1024 * 1024 * 1024;

        public static void SetBadCopyFile(string file)
        {
            BadCopyFile = file;
        }

        public static void SetBadScanFile(string file)
        {
            BadScanFile = file;
        }

        public static void SetMissingFile(string file)
        {
            MissingFile = file;
        }

        /// <summary>
        /// Appends a line to one of the list files.
        /// </summary>
        public static void AppendToList(string listFile, string line)
        {
            lock (listLock)
            {
                File.AppendAllText(listFile, line + Environment.NewLine);
            }
        }
    }
}
