namespace DorvoNoEF
{
    using Mono.Data.Sqlite;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using TBackup;

    public enum DatabaseMode
    {
        BackupMode,
        RestoreMode
    }

    /// <summary>
    /// One version of a scanned file, a row of the files table; the fields carry the column names.
    /// </summary>
    public class DbFile
    {
        public long id;
        public long sourceid;
        public string fpath;
        public long fsize;
        public long fmtime;
        public CopyState copystate;
        public string mediapath;

        public long Size
        {
            get
            {
                return this.fsize;
            }
        }
    }

    /// <summary>
    /// The database access of the jobs, over a connection string of their own. The access is plain
    /// ADO.NET through Mono.Data.Sqlite; each call opens its own connection, so workers may share it.
    /// </summary>
    public class DbAccessOverEntityFramework
    {
        private readonly string connectionString;

        public DbAccessOverEntityFramework(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public DatabaseMode GetDatabaseMode
        {
            get
            {
                return (DatabaseMode) Convert.ToInt32(this.Query("SELECT databasemode FROM settings", r => r[0])[0]);
            }
        }

        public void SetDatabaseMode(DatabaseMode mode)
        {
            this.Execute("UPDATE settings SET databasemode=@p0", (int) mode);
        }

        /// <summary>
        /// Clears the marks of the files that a restore has brought back.
        /// </summary>
        public void RestoreFlagReset()
        {
            this.Execute("UPDATE files SET restored=0");
        }

        public List<DbFile> FileGetAllFilesInCopyState(CopyState state)
        {
            return this.Files("copystate=@p0", (int) state);
        }

        public List<DbFile> GetOutdatedFiles(int mediaId)
        {
            return this.Files("mediaid=@p0 AND outdated=1", mediaId);
        }

        /// <summary>
        /// The file rows that the condition selects; its values are @p0, @p1, ...
        /// </summary>
        public List<DbFile> Files(string where, params object[] args)
        {
            return this.Query("SELECT id, sourceid, fpath, fsize, fmtime, copystate, mediapath FROM files WHERE " + where + " ORDER BY id", r => new DbFile
            {
                id = (long) r["id"],
                sourceid = (long) r["sourceid"],
                fpath = (string) r["fpath"],
                fsize = (long) r["fsize"],
                fmtime = (long) r["fmtime"],
                copystate = (CopyState) (long) r["copystate"],
                mediapath = r["mediapath"] as string
            }, args);
        }

        public List<T> Query<T>(string sql, Func<IDataRecord, T> read, params object[] args)
        {
            List<T> rows = new List<T>();
            using (SqliteConnection connection = new SqliteConnection(this.connectionString))
            {
                using (SqliteDataReader reader = this.Command(connection, sql, args).ExecuteReader())
                {
                    while (reader.Read())
                    {
                        rows.Add(read(reader));
                    }
                }
            }
            return rows;
        }

        public int Execute(string sql, params object[] args)
        {
            using (SqliteConnection connection = new SqliteConnection(this.connectionString))
            {
                return this.Command(connection, sql, args).ExecuteNonQuery();
            }
        }

        private SqliteCommand Command(SqliteConnection connection, string sql, object[] args)
        {
            connection.Open();
            SqliteCommand command = new SqliteCommand(sql, connection);
            for (int i = 0; i < args.Length; i++)
            {
                command.Parameters.AddWithValue("@p" + i, args[i]);
            }
            return command;
        }
    }
}
