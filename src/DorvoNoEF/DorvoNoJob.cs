namespace DorvoNoEF
{
    using System.Threading;
    using TBackup;

    public enum DorvoNoJobState
    {
        Running,
        Finished
    }

    public class DorvoNoJobProgressEventArgs : TBackupJobProgressEventArgs
    {
        public long JobMediaFreeSpace;
        public DorvoNoJobState JobState;
    }

    public delegate void DorvoNoJobProgressEventHandler(object sender, DorvoNoJobProgressEventArgs e);

    /// <summary>
    /// What a job works on: the database, the medium and the list for files missing on it.
    /// </summary>
    public class DorvoNoJobSettings
    {
        /// <param name="tag">The caller's own object, kept with the settings; the jobs do not read it.</param>
        public DorvoNoJobSettings(string connectionString, object tag, int mediaId)
            : this(connectionString, tag, mediaId, null)
        {
        }

        public DorvoNoJobSettings(string connectionString, object tag, int mediaId, string missingFileList)
        {
            this.ConnectionString = connectionString;
            this.Tag = tag;
            this.MediaId = mediaId;
            this.MissingFileList = missingFileList;
        }

        public string ConnectionString { get; private set; }

        public object Tag { get; private set; }

        public int MediaId { get; private set; }

        public string MissingFileList { get; private set; }
    }

    /// <summary>
    /// A job on one medium that works on a worker thread and tells its progress through Report.
    /// </summary>
    public abstract class DorvoNoJob
    {
        protected readonly DorvoNoJobSettings Settings;

        protected DorvoNoJob(DorvoNoJobSettings settings)
        {
            this.Settings = settings;
        }

        public event DorvoNoJobProgressEventHandler Report;

        /// <summary>
        /// Starts the job and returns at once.
        /// </summary>
        public void ExecuteJob()
        {
            new Thread(this.Work) { IsBackground = true }.Start();
        }

        protected abstract void Work();

        protected void OnReport(TBackupJobType type, int done, int all, string label, long freeSpace, DorvoNoJobState state)
        {
            this.Report?.Invoke(this, new DorvoNoJobProgressEventArgs
            {
                JobType = type,
                JobProgressPercent = all == 0 ? 100 : done * 100 / all,
                JobMediaLabel = label,
                JobMediaFreeSpace = freeSpace,
                JobState = state
            });
        }
    }
}
