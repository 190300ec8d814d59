namespace libjfunx.logging
{
    using System;
    using System.IO;

    /// <summary>
    /// Kinds of log entries, from the least to the most important.
    /// </summary>
    public enum LogEintragTyp
    {
        Debug,
        Informational,
        Hinweis,
        Error,
        Exception
    }

    /// <summary>
    /// The program's one logger; entries logged before SetLogger are dropped.
    /// </summary>
    public static class Logger
    {
        private static ExtendedFileLogger logger;

        public static void SetLogger(ExtendedFileLogger newLogger)
        {
            logger = newLogger;
        }

        public static void Log(LogEintragTyp typ, string message)
        {
            if (logger != null)
            {
                logger.Log(typ, message);
            }
        }
    }

    /// <summary>
    /// Appends a line with time, type and message for each entry at or above its level.
    /// </summary>
    public class ExtendedFileLogger
    {
        private readonly string file;
        private readonly LogEintragTyp level;

        public ExtendedFileLogger(string file, LogEintragTyp level)
        {
            this.file = file;
            this.level = level;
        }

        public void Log(LogEintragTyp typ, string message)
        {
            if (typ < this.level)
            {
                return;
            }
            lock (this)
            {
                File.AppendAllText(this.file, string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}: {2}{3}", DateTime.Now, typ, message, Environment.NewLine));
            }
        }
    }
}
