/*
 * Opens or creates the SQLite database file and maps the media and sources tables to DBMedium and
 * DbSource. File queries go through the DbAccessOverEntityFramework that it builds over the same
 * connection string. The constructor runs the schema only when the file did not exist before. The
 * files table holds one row per version of a scanned file. Its copystate, mediaid and mediapath
 * say where the copy is, outdated marks a superseded version, and restored marks a copy that was
 * brought back.
 */
namespace TBackup
{
    using DorvoNoEF;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// A folder or drive that files are copied to.
    /// </summary>
    public class DBMedium
    {
        public int ID;
        public string Name;
        public string RootPath;
        public bool IsFull;
    }

    /// <summary>
    /// A folder that is backed up.
    /// </summary>
    public class DbSource
    {
        public int ID;
        public string Name;
        public string RootPath;
    }

    /// <summary>
    /// The database file: media, sources and every scanned file with its copy state.
    /// </summary>
    public class DB
    {
        /// <summary>
        /// All statements run as a single Execute command. A mediaid of 0 means not on any medium.
        /// The index on fpath serves the scanner's lookup by path. Settings holds a single row
        /// whose mode starts at 0, which is BackupMode.
        /// </summary>
        private const string Schema =
            "CREATE TABLE media (id INTEGER PRIMARY KEY AUTOINCREMENT, name TEXT, rootpath TEXT, isfull INTEGER NOT NULL DEFAULT 0);" +
            "CREATE TABLE sources (id INTEGER PRIMARY KEY AUTOINCREMENT, name TEXT, rootpath TEXT);" +
            "CREATE TABLE files (id INTEGER PRIMARY KEY AUTOINCREMENT, sourceid INTEGER NOT NULL, fpath TEXT NOT NULL, " +
            "fsize INTEGER NOT NULL, fmtime INTEGER NOT NULL, copystate INTEGER NOT NULL, mediaid INTEGER NOT NULL DEFAULT 0, " +
            "mediapath TEXT, outdated INTEGER NOT NULL DEFAULT 0, restored INTEGER NOT NULL DEFAULT 0);" +
            "CREATE INDEX files_fpath ON files (fpath);" +
            "CREATE TABLE settings (databasemode INTEGER NOT NULL);" +
            "INSERT INTO settings (databasemode) VALUES (0);";

        /// <summary>
        /// Opens the database file at path; a file that does not exist yet is created with the schema.
        /// </summary>
        public DB(string path)
        {
            // Existence is checked before any connection opens, because SQLite creates an empty
            // file when it opens a missing path.
            bool isNew = !File.Exists(path);
            this.DBFilePath = path;
            this.DBConnectionString = "Data Source=" + path + ";Version=3";
            this.DbAccessOverEntityFrameworkHandler = new DbAccessOverEntityFramework(this.DBConnectionString);
            if (isNew)
            {
                // Only new files get the schema; an existing file is used as it is.
                this.DbAccessOverEntityFrameworkHandler.Execute(Schema);
            }
        }

        public string DBFilePath { get; private set; }

        public string DBConnectionString { get; private set; }

        public DbAccessOverEntityFramework DbAccessOverEntityFrameworkHandler { get; private set; }

        public List<DBMedium> GetAllDBMedia()
        {
            // "1" is a condition that every row meets, so all media are returned.
            return this.QueryMedia("1");
        }

        public DBMedium GetMediumByID(int id)
        {
            // Indexing [0] throws when no medium has this id.
            return this.QueryMedia("id=@p0", id)[0];
        }

        public List<DbSource> GetAllDBSources()
        {
            // There is no ORDER BY, so the rows come in whatever order SQLite returns them.
            return this.DbAccessOverEntityFrameworkHandler.Query("SELECT id, name, rootpath FROM sources", r => new DbSource
            {
                ID = Convert.ToInt32(r["id"]),
                Name = (string) r["name"],
                RootPath = (string) r["rootpath"]
            });
        }

        public void InsertSource(DbSource source)
        {
            this.DbAccessOverEntityFrameworkHandler.Execute("INSERT INTO sources (name, rootpath) VALUES (@p0, @p1)", source.Name, source.RootPath);
        }

        public void InsertMedium(DBMedium medium)
        {
            // The bool IsFull goes in as a parameter value.
            this.DbAccessOverEntityFrameworkHandler.Execute("INSERT INTO media (name, rootpath, isfull) VALUES (@p0, @p1, @p2)", medium.Name, medium.RootPath, medium.IsFull);
        }

        /// <summary>
        /// The copies on the medium whose source file has changed since they were made.
        /// </summary>
        public List<DbFile> GetOutdatedFiles(int mediaId)
        {
            return this.DbAccessOverEntityFrameworkHandler.GetOutdatedFiles(mediaId);
        }

        public long GetOutdatedFileSize(int mediaId)
        {
            // The sum is 0 when the medium has no outdated rows.
            return this.GetOutdatedFiles(mediaId).Sum(file => file.fsize);
        }

        private List<DBMedium> QueryMedia(string where, params object[] args)
        {
            // The condition text is spliced into the SQL, while its values travel as @p
            // parameters. Convert.ToBoolean turns any nonzero isfull into true.
            return this.DbAccessOverEntityFrameworkHandler.Query("SELECT id, name, rootpath, isfull FROM media WHERE " + where, r => new DBMedium
            {
                ID = Convert.ToInt32(r["id"]),
                Name = (string) r["name"],
                RootPath = (string) r["rootpath"],
                IsFull = Convert.ToBoolean(r["isfull"])
            }, args);
        }
    }
}
