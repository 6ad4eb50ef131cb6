/*
 * Base class for SQLite access. It parses a connection string into a database path under the
 * configured database directory, keeps one reference-counted connection per instance and runs
 * commands on it. Callers pair StartSQLiteConnection with EndSQLiteConnection around the Execute
 * methods: the connection opens on the first Start and closes when the count returns to zero.
 * After a logged failure, ExecuteNonQuery, ExecuteScalar and ExecuteReader retry once on a fresh
 * connection, while ExecuteDataset returns an empty set. ExecuteReader keeps its reader in a field
 * used by ReaderNext, ReadFromReader and ReaderClose, and MigrateDB creates the schema when the
 * database file does not exist yet.
 */
namespace PGS325CL.Provider
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Data;
    using System.Data.SQLite;
    using System.IO;
    using System.Threading;
    public abstract class DataAccess
    {
        #region Connection
        public static string appSetConKey = "ConnectionString";
        /// <summary>
        /// Shared by every Execute call made between a matching Start and End; null while no
        /// connection is open.
        /// </summary>
        public SQLiteConnection con = null;
        /// <summary>
        /// The last reader returned by ExecuteReader; each new call replaces it, so the field-based
        /// helpers reach only one reader per instance.
        /// </summary>
        public IDataReader reader = null;
        /// <summary>
        /// Milliseconds between opening and closing the shared connection, updated when it closes.
        /// </summary>
        public double elapsedTime = 0.0;
        /// <summary>
        /// Number of outstanding Start calls; the connection closes when this falls to zero.
        /// </summary>
        protected int internalCounter = 0;
        private static string endConnectionLocker = "";
        private static string beginConnectionLocker = "";
        public string ConnectionStringPath
        {
            get
            {
                return _connectionStringPath;
            }
        }
        public string ConnectionString
        {
            get
            {
                return _connectionString;
            }
            set
            {
                // Splits on '=', ',' and ';' into one flat token list, so each recognised key
                // takes the token right after it as its value. For example, "Data
                // Source=app.db;Version=3" gives ["Data Source", "app.db", "Version", "3"].
                string[] pairs = value.Split(new char[] { '=', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);// name=value name=value * 

                int key = 0;
                foreach (string pair in pairs)
                {
                    // Keys match without regard to case after trimming; unrecognised tokens,
                    // values included, fall through.
                    switch (pair.ToLower().Trim())
                    {
                        case "data source":
                            string databaseDir = Config.agentConfig.DatabaseDir;
                            // The file name is joined to the configured database directory, and
                            // the stored connection string is rebuilt from this key alone, so
                            // other keys such as Version are left out of it. If the key is the
                            // last token, pairs[key + 1] throws.
                            _connectionStringPath = Path.Combine(databaseDir, pairs[key + 1].Trim());
                            _connectionString = pair + " = " + _connectionStringPath;
                            break;
                        case "username":
                            _username = pairs[key + 1].Trim();
                            break;
                        case "password":
                            _password = pairs[key + 1].Trim();
                            break;
                    }
                    key++;
                }
            }
        }
        private string _connectionString = "";
        private string _connectionStringPath = "";
        private string _username = "";
        private string _password = "";
        /// <summary>
        /// Reads the named entry from the application configuration; when the entry is absent the
        /// indexer returns null and ToString throws.
        /// </summary>
        public DataAccess()
            : this(ConfigurationManager.ConnectionStrings[appSetConKey].ToString())
        {
        }
        #endregion
        protected DateTime logLocalRefrenceTime = DateTime.Now;
        public DataAccess(string connectionString)
        {
            ConnectionString = connectionString;
        }
        /// <summary>
        /// Opens with reference counting. Every call adds one to the counter, but only a call that
        /// finds no live connection creates and opens one and starts the timer. Example: Start,
        /// Start, End, End moves the counter 1, 2, 1, 0 and closes the connection on the last End.
        /// </summary>
        public bool StartSQLiteConnection()
        {
            lock (beginConnectionLocker)
            {
                try
                {
                    internalCounter++;
                    if (con != null)
                    {
                        return true;
                    }

                    LogTime_Start();
                    con = new SQLiteConnection(ConnectionString);
                    con.Open();
                    return true;
                }
                catch (Exception e)
                {
                    SimpleLog.Log(e);
                    // A failed start gets no End from its caller, so it is not counted.
                    internalCounter--;
                    return false;
                }
            }
        }
        public bool EndSQLiteConnection()
        {
            lock (endConnectionLocker)
            {
                try
                {
                    // Decrements first so that each End cancels one Start. At zero or below, the
                    // connection is closed, disposed and cleared and the counter is reset to 0. If
                    // con is already null at that point, Close throws, the error is logged, and
                    // false is returned with the counter left decremented.
                    internalCounter--;

                    if (internalCounter <= 0)
                    {
                        con.Close();
                        con.Dispose();
                        con = null;
                        internalCounter = 0;

                        LogTime_End();
                    }

                    return true;
                }
                catch (Exception e)
                {
                    SimpleLog.Log(e);
                    return false;
                }
            }
        }
        /// <summary>
        /// Builds a command with no connection attached, and callers set Connection before
        /// executing. Each pair becomes a named parameter; a null list adds none.
        /// </summary>
        public static SQLiteCommand GetCommand(string qry, List<KeyValuePair<string, object>> parameters)
        {
            SQLiteCommand command = new SQLiteCommand(qry);
            if (parameters != null)
            {
                foreach (KeyValuePair<string, object> pair in parameters)
                {
                    command.Parameters.AddWithValue(pair.Key, pair.Value);
                }
            }
            return command;
        }
        /// <summary>
        /// While the connection is connecting, executing or fetching, it waits one second and
        /// checks again by recursion. It then closes a broken connection and opens any connection
        /// that is not open. A null connection throws here, which sends the Execute methods into
        /// their retry path, so a call made without Start runs on the retry connection.
        /// </summary>
        private void CheckConnectionAvailability(SQLiteConnection con)
        {
            if (((con.State & ConnectionState.Connecting) == ConnectionState.Connecting) ||
                ((con.State & ConnectionState.Executing) == ConnectionState.Executing) ||
                ((con.State & ConnectionState.Fetching) == ConnectionState.Fetching))
            {
                Thread.Sleep(1000);
                CheckConnectionAvailability(con);
            }
            if ((con.State & ConnectionState.Broken) == ConnectionState.Broken)
            {
                con.Close();
            }
            if ((con.State & ConnectionState.Open) != ConnectionState.Open)
            {
                con.Open();
            }
        }
        public int ExecuteNonQuery(string qry, List<KeyValuePair<string, object>> parameters)
        {
            SQLiteCommand command = null;
            try
            {
                command = GetCommand(qry, parameters);
                CheckConnectionAvailability(con);
                command.Connection = con;
                return command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                SimpleLog.Log(ex);
                // The retry runs on a new connection that is closed after it, and a second failure
                // propagates. If GetCommand itself threw, command is null here.
                using (command.Connection = new SQLiteConnection(ConnectionString))
                {
                    command.Connection.Open();
                    return command.ExecuteNonQuery();
                }
            }
        }
        public object ExecuteScalar(string qry, List<KeyValuePair<string, object>> parameters)
        {
            SQLiteCommand command = null;
            try
            {
                command = GetCommand(qry, parameters);
                CheckConnectionAvailability(con);
                command.Connection = con;
                return command.ExecuteScalar();
            }
            catch (Exception e)
            {
                SimpleLog.Log(e);
                using (command.Connection = new SQLiteConnection(ConnectionString))
                {
                    command.Connection.Open();
                    return command.ExecuteScalar();
                }
            }
        }
        /// <summary>
        /// No retry: any failure is logged and an empty DataSet is returned, so callers see a
        /// failure as a result with no tables.
        /// </summary>
        public DataSet ExecuteDataset(string qry, List<KeyValuePair<string, object>> parameters)
        {
            try
            {
                SQLiteCommand command = GetCommand(qry, parameters);
                CheckConnectionAvailability(con);
                command.Connection = con;
                SQLiteDataAdapter dataAdapter = new SQLiteDataAdapter(command);
                DataSet dataSet = new DataSet();
                dataAdapter.Fill(dataSet);
                return dataSet;
            }
            catch (Exception e)
            {
                SimpleLog.Log(e);
                return new DataSet();
            }
        }
        public IDataReader ExecuteReader(string qry, List<KeyValuePair<string, object>> parameters)
        {
            SQLiteCommand command = null;
            try
            {
                command = GetCommand(qry, parameters);
                CheckConnectionAvailability(con);
                command.Connection = con;
                // Stored so that the field-based reader helpers can walk the rows; on this path
                // the reader uses the shared connection, which stays open after the reader closes.
                reader = command.ExecuteReader();
                return reader;
            }
            catch (Exception e)
            {
                SimpleLog.Log(e);
                command.Connection = new SQLiteConnection(ConnectionString);
                command.Connection.Open();
                // Closing this reader closes the retry's own connection too.
                reader = command.ExecuteReader(CommandBehavior.CloseConnection);
                return reader;
            }
        }
        /// <summary>
        /// Returns false both after the last row and on any error, for example when no reader has
        /// been opened.
        /// </summary>
        public bool ReaderNext()
        {
            try
            {
                return reader.Read();
            }
            catch (Exception e)
            {
                SimpleLog.Log(e);
                return false;
            }
        }
        public object ReadFromReader(string fieldName, object defValue)
        {
            return ReadFromReader(reader, fieldName, defValue);
        }
        /// <summary>
        /// An unknown column makes GetOrdinal throw, and a database NULL tests true in IsDBNull.
        /// Both return defValue, so a misspelled field name is not reported.
        /// </summary>
        public object ReadFromReader(IDataReader reader, string fieldName, object defValue)
        {
            try
            {
                int ordinal = reader.GetOrdinal(fieldName);
                return reader.IsDBNull(ordinal) ? defValue : reader[fieldName];
            }
            catch
            {
                return defValue;
            }
        }
        public void ReaderClose()
        {
            try
            {
                reader.Close();
            }
            catch (Exception e)
            {
                SimpleLog.Log(e);
            }
        }
        /// <summary>
        /// Runs a statement with no parameters inside its own Start/End pair; the finally releases
        /// the count even when the retry throws. A failed Start returns 0, the same result as a
        /// statement that changed no rows.
        /// </summary>
        public int RunNonQuery(string qryStatment)
        {
            if (!StartSQLiteConnection())
            {
                return 0;
            }
            List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
            try
            {
                return ExecuteNonQuery(qryStatment, parameters);
            }
            finally
            {
                EndSQLiteConnection();
            }
        }
        /// <summary>
        /// Follows the same pattern as RunNonQuery; a failed Start returns null.
        /// </summary>
        public object RunScalar(string qryStatment)
        {
            if (!StartSQLiteConnection())
            {
                return null;
            }
            List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
            try
            {
                return ExecuteScalar(qryStatment, parameters);
            }
            finally
            {
                EndSQLiteConnection();
            }
        }
        void LogTime_Start()
        {
            logLocalRefrenceTime = DateTime.Now;
        }
        /// <summary>
        /// Measures from the moment the connection opened, not from each command.
        /// </summary>
        double LogTime_End()
        {
            TimeSpan delta = DateTime.Now.Subtract(logLocalRefrenceTime);
            elapsedTime = delta.TotalMilliseconds;
            return elapsedTime;
        }
        /// <summary>
        /// Creates the schema only when the database file does not exist yet. Existing files are
        /// never upgraded. The file is created when the connection opens, before the schema runs,
        /// and is removed again when the schema fails.
        /// </summary>
        public void MigrateDB()
        {
            try
            {
                SimpleLog.Log(string.Format("Checking if migration is required for DB({0}).", this.ConnectionString), SimpleLog.Severity.Info, true);
                // Checked before StartSQLiteConnection because opening the connection would create
                // the missing file and make this test pass.
                if (!File.Exists(ConnectionStringPath))
                {// create new DB
                    SimpleLog.Log(string.Format("Start migrating DB({0}).", this.ConnectionString), SimpleLog.Severity.Info, true);
                    // If the connection cannot open, no schema runs and the end of migration is
                    // still logged.
                    if (StartSQLiteConnection())
                    {
                        List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
                        // The whole schema resource runs as one command. If it fails,
                        // ExecuteNonQuery retries it once on a fresh connection, and only a second
                        // failure reaches the catch below while con is still open.
                        ExecuteNonQuery(Properties.Resources.schema_sql, parameters);

                        EndSQLiteConnection();
                    }
                    SimpleLog.Log(string.Format("End migrating DB({0}).", this.ConnectionString), SimpleLog.Severity.Info, true);
                }
                else
                {
                    SimpleLog.Log(string.Format("No need to migrate DB({0}).", this.ConnectionString), SimpleLog.Severity.Info, true);
                }

            }
            catch (Exception ex)
            {
                SimpleLog.Log(ex);
                // Only the schema of a new file throws here with the connection open.
                if (con != null)
                {
                    EndSQLiteConnection();
                    File.Delete(ConnectionStringPath);
                }
            }
        }
    }
}
