/*
 * Reads and writes controller rows in pgs_controlleres and logs controller online events to
 * pgs_controlleres_actions, using the connection and reader helpers inherited from DataAccess.
 * Each database call is wrapped in StartSQLiteConnection and EndSQLiteConnection, and it returns
 * early with an empty list, null or nothing when the connection cannot be started. Reader queries
 * turn rows into ControllerNode objects through GetNodeCollectionFromReader, which reads every row
 * and then closes the reader. GetAllDevices keeps its last full result in memory and reuses it
 * until AddOrUpdateDevice marks it stale. An insert gets its new database id back through a
 * temporary id_helper tag, which is cleared right after the insert.
 */
using System;
using System.Collections.Generic;

namespace PGS325CL.Provider
{
    using PGS325CL.Biz;
    using PGS325CL.Provider;
    public class SQLiteControllerProvider : DataAccess
    {
        /// <summary>
        /// True when the cached list must be reloaded. It starts true so the first GetAllDevices
        /// call queries the table, and AddOrUpdateDevice sets it back to true once its connection
        /// opens.
        /// </summary>
        private bool toRefresh = true;
        /// <summary>
        /// Last result of GetAllDevices. While toRefresh is false it is returned as the same
        /// instance, so any change a caller makes to it shows up in later calls.
        /// </summary>
        private List<ControllerNode> list = new List<ControllerNode>();

        public SQLiteControllerProvider() : base()
        { 
        }

        public SQLiteControllerProvider(string connectionString) : base(connectionString)
        { 
        }

        /// <summary>
        /// Maps the reader's current row to a ControllerNode, passing a second value with each
        /// column name: -1 for id, a sample IP for ip, empty for mac and 0 for the integers. id
        /// goes through Convert.ToInt32, so any numeric type the reader returns is accepted. The
        /// other int columns use unboxing casts, which need a boxed int.
        /// </summary>
        protected ControllerNode GetNodeFromReader()
        {
            return new ControllerNode()
            {
                id = Convert.ToInt32(ReadFromReader("id", -1)),
                ip = (string)ReadFromReader("ip", BizObject.SampleControllerIP),
                mac = (string)ReadFromReader("mac", ""),
                device_id = (int)ReadFromReader("device_id", 0),
                scan_ultrasonic = (int)ReadFromReader("scan_ultrasonic", 0),
                scan_screen = (int)ReadFromReader("scan_screen", 0),
            };
        }

        /// <summary>
        /// Must follow ExecuteReader. It advances through every remaining row and then closes the
        /// reader, so a query that returns nothing yields an empty list rather than null.
        /// </summary>
        protected List<ControllerNode> GetNodeCollectionFromReader()
        {
            List<ControllerNode> items = new List<ControllerNode>();
            while (ReaderNext())
            {
                items.Add(GetNodeFromReader());
            }
            ReaderClose();
            return items;
        }

        public List<ControllerNode> GetAllDevices()
        {
            // Cache hit: no connection is opened.
            if (toRefresh == false)
            {
                return list;
            }
            // On failure the cache is left untouched and toRefresh stays true, so the next call
            // tries the database again. The caller still gets a fresh empty list.
            if (StartSQLiteConnection() == false)
            {
                return new List<ControllerNode>();
            }
            string sql;
            List<KeyValuePair<string, object>> parameters;

            sql = @"SELECT * FROM pgs_controlleres";
            parameters = new List<KeyValuePair<string, object>>();

            ExecuteReader(sql, parameters);
            list = GetNodeCollectionFromReader();
            // Cleared only once the rows have been read into list.
            toRefresh = false;
            EndSQLiteConnection();
            return list;
        }

        /// <summary>
        /// Returns the first row whose mac equals the argument. It returns null both when no row
        /// matches and when the connection cannot be started, so a caller cannot tell those cases
        /// apart. This lookup bypasses the GetAllDevices cache.
        /// </summary>
        public ControllerNode GetDeviceByMAC(string mac)
        {
            if (StartSQLiteConnection() == false)
            {
                return null;
            }
            string sql;
            List<KeyValuePair<string, object>> parameters;

            sql = @"SELECT * FROM pgs_controlleres WHERE mac=@mac";
            parameters = new List<KeyValuePair<string, object>>();
            parameters.Add(new KeyValuePair<string, object>("@mac", mac));

            ExecuteReader(sql, parameters);
            List<ControllerNode> items = GetNodeCollectionFromReader();
            EndSQLiteConnection();
            if (items.Count > 0)
            {
                return items[0];
            }
            return null;
        } 

        /// <summary>
        /// Same lookup as GetDeviceByMAC but keyed on ip. When several rows match, only the first
        /// one the reader returns is used.
        /// </summary>
        public ControllerNode GetDeviceByIp(string ip)
        {
            if (StartSQLiteConnection() == false)
            {
                return null;
            }
            string sql;
            List<KeyValuePair<string, object>> parameters;

            sql = @"SELECT * FROM pgs_controlleres WHERE ip=@ip";
            parameters = new List<KeyValuePair<string, object>>();
            parameters.Add(new KeyValuePair<string, object>("@ip", ip));

            ExecuteReader(sql, parameters);
            List<ControllerNode> items = GetNodeCollectionFromReader();
            EndSQLiteConnection();
            if (items.Count > 0)
            {
                return items[0];
            }
            return null;
        }

        /// <summary>
        /// Chooses INSERT or UPDATE from device.IsNew and writes the device's fields, stamping
        /// authUser.UserName as modified_by, and also as created_by on insert. authUser is
        /// dereferenced, so it must not be null. On insert, device.id is overwritten with the new
        /// row's id, or with -1 when the lookup returns nothing.
        /// </summary>
        public void AddOrUpdateDevice(ControllerNode device, UserNode authUser)
        {
            if (StartSQLiteConnection() == false)
            {
                return;
            }
            // Set before writing so the next GetAllDevices call reloads from the table.
            toRefresh = true;
            bool isNew = device.IsNew;
            // id is assigned its own value and also used as the key. modification_date is set from
            // the database clock, on the update path only.
            string update_sql = @"
                UPDATE 
                    pgs_controlleres
                SET
                    id = @id,
                    ip = @ip,
                    mac = @mac,
                    device_id = @device_id,
                    scan_ultrasonic = @scan_ultrasonic,
                    scan_screen = @scan_screen,
                    modification_date = CURRENT_TIMESTAMP,
                    modified_by = @modified_by
                WHERE
                    id = @id;
                ";

            // Runs two statements in one call. The insert tags the new row with id_helper, then
            // the SELECT finds the row by that tag so its generated id comes back as the scalar
            // result.
            string insert_sql = @"
                INSERT INTO pgs_controlleres
                    (
                        id_helper,
                        ip,
                        mac,
                        device_id,
                        scan_ultrasonic,
                        scan_screen,
                        created_by,
                        modified_by
                    )
                VALUES
                    (
                        @id_helper,
                        @ip,
                        @mac,
                        @device_id,
                        @scan_ultrasonic,
                        @scan_screen,
                        @created_by,
                        @modified_by
                    );
                SELECT id FROM pgs_controlleres WHERE id_helper=@id_helper;
                ";

            string sql= isNew==true ? insert_sql : update_sql;
            List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
            parameters.Add(new KeyValuePair<string, object>("@ip", device.ip));
            parameters.Add(new KeyValuePair<string, object>("@mac", device.mac));
            parameters.Add(new KeyValuePair<string, object>("@device_id", device.device_id));
            parameters.Add(new KeyValuePair<string, object>("@scan_ultrasonic", device.scan_ultrasonic));
            parameters.Add(new KeyValuePair<string, object>("@scan_screen", device.scan_screen));
            parameters.Add(new KeyValuePair<string, object>("@modified_by", authUser.UserName));

            if (isNew==true)
            {
                parameters.Add(new KeyValuePair<string, object>("@id_helper", BizObject.id_helper));
                parameters.Add(new KeyValuePair<string, object>("@created_by", authUser.UserName));
                object result = ExecuteScalar(sql, parameters);
                // The scalar is unboxed as long. A null result becomes -1, and the value is then
                // narrowed to int.
                long id = result == null ? -1 : (long)result;
                device.id = (int)id;

                // Clears the tag afterwards so a later insert that reuses the same id_helper value
                // finds only its own row. This must run after the id has been read.
                List<KeyValuePair<string, object>> parametersToNull = new List<KeyValuePair<string, object>>();
                parametersToNull.Add(new KeyValuePair<string, object>("@id_helper", BizObject.id_helper));
                ExecuteNonQuery("UPDATE pgs_controlleres SET id_helper=null WHERE id_helper=@id_helper;",parametersToNull);
            } else
            {
                // The key is passed as a long. It is added only on the update path because the
                // insert statement has no @id.
                parameters.Add(new KeyValuePair<string, object>("@id", (long)device.id));
                ExecuteNonQuery(sql, parameters);
            }
            EndSQLiteConnection();
        }

        /// <summary>
        /// Appends a row to pgs_controlleres_actions that records the device as online, with online
        /// always set to 1 here, along with its id and mac and authUser as both creator and
        /// modifier. It changes neither pgs_controlleres nor the cache.
        /// </summary>
        public void SetOnlineDevice(ControllerNode device, UserNode authUser)
        {
            if (StartSQLiteConnection() == false)
            {
                return;
            }
            // An unsaved device has no id to log against, so nothing is written. This check runs
            // after the connection is opened, so this early return closes it.
            if (device.IsNew)
            {
                EndSQLiteConnection();
                return;
            }
            string sql = @"
                INSERT INTO pgs_controlleres_actions
                    (
                        device_id,
                        mac,
                        online,
                        created_by,
                        modified_by
                    )
                VALUES
                    (
                        @device_id,
                        @mac,
                        @online,
                        @created_by,
                        @modified_by
                    );
                ";

            List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
            parameters.Add(new KeyValuePair<string, object>("@device_id", device.id));
            parameters.Add(new KeyValuePair<string, object>("@mac", device.mac));
            parameters.Add(new KeyValuePair<string, object>("@online", 1));
            parameters.Add(new KeyValuePair<string, object>("@modified_by", authUser.UserName));
            parameters.Add(new KeyValuePair<string, object>("@created_by", authUser.UserName));
            ExecuteNonQuery(sql, parameters);
            EndSQLiteConnection();
        }
    }
}
