/*
 * Stores ultrasonic sensor rows in pgs_sensores, appends their online and occupancy events to
 * pgs_sensores_actions, and turns one controller's latest sensor events into a packed bit array.
 * Sensors are keyed by node_mac, line_no and code. The read and write methods open one connection
 * per call, map reader rows to SensorNode through GetNodeCollectionFromReader, and keep a
 * GetAllUltrasonics cache that AddOrUpdateSensor invalidates. GetRecentStatesByControllerMac reads
 * the events written by SetOnlineUltrasonic: for each of 160 slots it takes each sensor's newest
 * action and emits online flags followed by occupied flags.
 */
using System;
using System.Collections.Generic;

namespace PGS325CL.Provider
{
    using PGS325CL.Biz;
    using PGS325CL.Provider;
    public class SQLiteSensorProvider : DataAccess
    {
        /// <summary>
        /// True until GetAllUltrasonics loads the table. Each AddOrUpdateSensor call that opens a
        /// connection resets it to true.
        /// </summary>
        private bool toRefresh = true;
        /// <summary>
        /// Cached sensor list, returned as the same instance while toRefresh is false.
        /// </summary>
        private List<SensorNode> list = new List<SensorNode>();

        public SQLiteSensorProvider() : base()
        { 
        }

        public SQLiteSensorProvider(string connectionString) : base(connectionString)
        { 
        }

        /// <summary>
        /// Maps one reader row to a SensorNode. id is converted with Convert.ToInt32, while the
        /// remaining int columns are unboxed directly and need boxed ints. node_mac is passed
        /// BizObject.SampleControllerMAC as its second value.
        /// </summary>
        protected SensorNode GetNodeFromReader()
        {
            return new SensorNode()
            {
                id = Convert.ToInt32(ReadFromReader("id", -1)),
                node_mac = (string)ReadFromReader("node_mac", BizObject.SampleControllerMAC),
                line_no = (int)ReadFromReader("line_no", 0),
                code = (int)ReadFromReader("code", 0),
                online = (int)ReadFromReader("online", 0),
                state = (int)ReadFromReader("state", 0),
                is_private = (int)ReadFromReader("is_private", 0)
            };
        }

        /// <summary>
        /// Consumes and then closes the open reader. Zero rows produce an empty list.
        /// </summary>
        protected List<SensorNode> GetNodeCollectionFromReader()
        {
            List<SensorNode> items = new List<SensorNode>();
            while (ReaderNext())
            {
                items.Add(GetNodeFromReader());
            }
            ReaderClose();
            return items;
        }

        public List<SensorNode> GetAllUltrasonics()
        {
            if (toRefresh == false)
            {
                return list;
            }
            // On connection failure a new empty list is returned and the cache stays marked for
            // reload.
            if (StartSQLiteConnection() == false)
            {
                return new List<SensorNode>();
            }
            string sql;
            List<KeyValuePair<string, object>> parameters;

            sql = @"SELECT * FROM pgs_sensores";
            parameters = new List<KeyValuePair<string, object>>();

            ExecuteReader(sql, parameters);
            list = GetNodeCollectionFromReader();
            toRefresh = false;
            EndSQLiteConnection();
            return list;
        }

        /// <summary>
        /// Looks up one sensor by controller MAC, line and code. It returns the first match, or
        /// null when none matches or the connection fails. It reads the table directly rather than
        /// the cache.
        /// </summary>
        public SensorNode GetSesnorByMacAndCode(string nodeMAC, int line, int code)
        {
            if (StartSQLiteConnection() == false)
            {
                return null;
            }
            string sql;
            List<KeyValuePair<string, object>> parameters;

            sql = @"SELECT * FROM pgs_sensores WHERE node_mac=@node_mac AND line_no=@line_no AND code=@code";
            parameters = new List<KeyValuePair<string, object>>();
            parameters.Add(new KeyValuePair<string, object>("@node_mac", nodeMAC));
            parameters.Add(new KeyValuePair<string, object>("@code", code));
            parameters.Add(new KeyValuePair<string, object>("@line_no", line));

            ExecuteReader(sql, parameters);
            List<SensorNode> items = GetNodeCollectionFromReader();
            EndSQLiteConnection();
            if (items.Count > 0)
            {
                return items[0];
            }
            return null;
        }

        /// <summary>
        /// Inserts when ultra.IsNew, otherwise updates the row with ultra.id, writing all mapped
        /// fields with authUser.UserName as modifier and, on insert, as creator. authUser must be
        /// non-null. An insert writes the new id back into ultra.id, or -1 if none is found.
        /// </summary>
        public void AddOrUpdateSensor(SensorNode ultra, UserNode authUser)
        {
            if (StartSQLiteConnection() == false)
            {
                return;
            }
            toRefresh = true;
            bool isNew = ultra.IsNew;
            string update_sql = @"
                UPDATE 
                    pgs_sensores
                SET
                    id = @id,
                    node_mac = @node_mac,
                    line_no = @line_no,
                    code = @code,
                    online = @online,
                    state = @state,
                    is_private = @is_private,
                    modification_date = CURRENT_TIMESTAMP,
                    modified_by = @modified_by
                WHERE
                    id = @id;
                ";

            // The SELECT after the insert finds the new row by its id_helper tag, so ExecuteScalar
            // returns the generated id.
            string insert_sql = @"
                INSERT INTO pgs_sensores
                    (
                        id_helper,
                        node_mac,
                        line_no,
                        code,
                        online,
                        state,
                        is_private,
                        created_by,
                        modified_by
                    )
                VALUES
                    (
                        @id_helper,
                        @node_mac,
                        @line_no,
                        @code,
                        @online,
                        @state,
                        @is_private,
                        @created_by,
                        @modified_by
                    );
                SELECT id FROM pgs_sensores WHERE id_helper=@id_helper;
                ";

            string sql= isNew==true ? insert_sql : update_sql;
            List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
            parameters.Add(new KeyValuePair<string, object>("@node_mac", ultra.node_mac));
            parameters.Add(new KeyValuePair<string, object>("@code", ultra.code));
            parameters.Add(new KeyValuePair<string, object>("@line_no", ultra.line_no));
            parameters.Add(new KeyValuePair<string, object>("@online", ultra.online));
            parameters.Add(new KeyValuePair<string, object>("@state", ultra.state));
            parameters.Add(new KeyValuePair<string, object>("@is_private", ultra.is_private));
            parameters.Add(new KeyValuePair<string, object>("@modified_by", authUser.UserName));

            if (isNew==true)
            {
                parameters.Add(new KeyValuePair<string, object>("@id_helper", BizObject.id_helper));
                parameters.Add(new KeyValuePair<string, object>("@created_by", authUser.UserName));
                object result = ExecuteScalar(sql, parameters);
                long id = result == null ? -1 : (long)result;
                ultra.id = (int)id;

                // Clearing the tag after the id is read keeps the next insert's id_helper lookup
                // from also matching this row.
                List<KeyValuePair<string, object>> parametersToNull = new List<KeyValuePair<string, object>>();
                parametersToNull.Add(new KeyValuePair<string, object>("@id_helper", BizObject.id_helper));
                ExecuteNonQuery("UPDATE pgs_sensores SET id_helper=null WHERE id_helper=@id_helper;",parametersToNull);
            } else
            {
                parameters.Add(new KeyValuePair<string, object>("@id", (long)ultra.id));
                ExecuteNonQuery(sql, parameters);
            }
            EndSQLiteConnection();
        }

        /// <summary>
        /// Appends an online and occupancy event for the sensor. The latest event per sensor is
        /// what GetRecentStatesByControllerMac reads. Unsaved sensors are skipped.
        /// </summary>
        public void SetOnlineUltrasonic(SensorNode sensor, UserNode authUser)
        {
            if (StartSQLiteConnection() == false)
            {
                return;
            }
            // The connection is opened before this check, so it is closed on the way out.
            if (sensor.IsNew)
            {
                EndSQLiteConnection();
                return;
            }
            string sql = @"
                INSERT INTO pgs_sensores_actions
                    (
                        ultra_id,
                        online,
                        state,
                        created_by,
                        modified_by
                    )
                VALUES
                    (
                        @ultra_id,
                        @online,
                        @state,
                        @created_by,
                        @modified_by
                    );
                ";

            List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
            parameters.Add(new KeyValuePair<string, object>("@ultra_id", sensor.id));
            parameters.Add(new KeyValuePair<string, object>("@online", sensor.online));
            parameters.Add(new KeyValuePair<string, object>("@state", sensor.state));
            parameters.Add(new KeyValuePair<string, object>("@modified_by", authUser.UserName));
            parameters.Add(new KeyValuePair<string, object>("@created_by", authUser.UserName));
            ExecuteNonQuery(sql, parameters);
            EndSQLiteConnection();
        }

        /// <summary>
        /// Returns the packed online and occupancy flags for every slot of one controller, or null
        /// if the connection cannot be started. Flags come from each sensor's newest action row.
        /// Slots with no sensor, or a sensor with no action, count as 0.
        /// </summary>
        public byte[] GetRecentStatesByControllerMac(string nodeMAC)
        {
            if (StartSQLiteConnection() == false)
            {
                return null;
            }
            // The recursive CTE yields slot numbers 0 to 159. A sensor lands in slot (line_no - 1)
            // * 32 + code: line_no 2 with code 5 gives 37, and line_no 5 with code 31 gives 159.
            // Sensors whose slot falls outside that range are not returned. The inner subquery
            // keeps the row with the highest id per ultra_id, which is the latest event. Two
            // sensors mapping to one slot would add an extra row for that slot.
            string sql= @"
                    WITH RECURSIVE list(id) AS (
                        SELECT 0
                        UNION ALL
                        SELECT id + 1 FROM list WHERE id < 159
                    )
                    SELECT
                        sensores.id AS sensor_id,
                        actions.id AS action_id,
                        list.id as line_id,
                        sensores.line_no,
                        sensores.code,
                        CASE WHEN actions.online IS NULL THEN 0 ELSE actions.online END AS is_online,
                        CASE WHEN actions.state IS NULL THEN 0 ELSE actions.state END AS is_occupied
                    FROM 
                        list 
                        LEFT JOIN (SELECT * FROM pgs_sensores WHERE pgs_sensores.node_mac = @node_mac) AS sensores
                        ON list.id = (sensores.line_no - 1) * 32 + sensores.code
                        LEFT JOIN (SELECT pgs_sensores_actions .* FROM (SELECT MAX(id) AS max_id FROM pgs_sensores_actions GROUP BY ultra_id) AS recent LEFT JOIN pgs_sensores_actions ON recent.max_id = pgs_sensores_actions .id) AS actions
                        ON sensores.id = actions.ultra_id
                    ORDER BY list.id;
                    ";

            List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
            parameters.Add(new KeyValuePair<string, object>("@node_mac", nodeMAC));
            ExecuteReader(sql, parameters);

            List<int> occupiedStates = new List<int>();
            List<int> onlineStates = new List<int>();
            while (ReaderNext())
            {
                // Each value is formatted to text and parsed back, so whatever numeric type the
                // reader returns becomes an int. NULLs have already been turned into 0 by the CASE
                // expressions.
                int lineNo = int.Parse(string.Format("{0}", ReadFromReader("line_id", 0)));
                int onlineState = int.Parse(string.Format("{0}", ReadFromReader("is_online", 0)));
                onlineStates.Add(onlineState);
                int occupiedState = int.Parse(string.Format("{0}", ReadFromReader("is_occupied", 0)));
                occupiedStates.Add(occupiedState);
            }
            ReaderClose();
            EndSQLiteConnection();

            // Concatenates the two lists. With 160 slots, indices 0 to 159 hold the online flags
            // and 160 to 319 hold the occupied flags, both in slot order from ORDER BY list.id.
            List<int> statesList = new List<int>();
            statesList.AddRange(onlineStates);
            statesList.AddRange(occupiedStates);

            return Utils.packBitsFromList(statesList);
        }
    }
}
