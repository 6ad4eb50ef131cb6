/*
 * Reads and writes screen rows in pgs_screens and logs screen online events to
 * pgs_screens_actions. Each database call is wrapped in StartSQLiteConnection and
 * EndSQLiteConnection, and rows become ScreenNode objects through GetNodeCollectionFromReader.
 * GetAllScreens caches its last result until AddOrUpdateScreen marks it stale. Screens are looked
 * up by node_mac together with code, and inserts recover their generated id through a temporary
 * id_helper tag.
 */
using System;
using System.Collections.Generic;

namespace PGS325CL.Provider
{
    using PGS325CL.Biz;
    using PGS325CL.Provider;
    public class SQLiteScreenProvider : DataAccess
    {
        /// <summary>
        /// Starts true so the first GetAllScreens call queries the table. AddOrUpdateScreen sets it
        /// true again once its connection opens.
        /// </summary>
        private bool toRefresh = true;
        /// <summary>
        /// Cached GetAllScreens result, handed out as the same instance until the next reload.
        /// </summary>
        private List<ScreenNode> list = new List<ScreenNode>();

        public SQLiteScreenProvider() : base()
        { 
        }

        public SQLiteScreenProvider(string connectionString) : base(connectionString)
        { 
        }

        /// <summary>
        /// Builds a ScreenNode from the current row. id uses Convert.ToInt32 so any numeric type is
        /// accepted, while code, online and lot_num are unboxed as int. node_mac is passed
        /// BizObject.SampleControllerIP as its second value.
        /// </summary>
        protected ScreenNode GetNodeFromReader()
        {
            return new ScreenNode()
            {
                id = Convert.ToInt32(ReadFromReader("id", -1)),
                node_mac = (string)ReadFromReader("node_mac", BizObject.SampleControllerIP),
                code = (int)ReadFromReader("code", 0),
                online = (int)ReadFromReader("online", 0),
                lot_num = (int)ReadFromReader("lot_num", 0)
            };
        }

        /// <summary>
        /// Reads every remaining row of the open reader and then closes it. An empty result gives
        /// an empty list.
        /// </summary>
        protected List<ScreenNode> GetNodeCollectionFromReader()
        {
            List<ScreenNode> items = new List<ScreenNode>();
            while (ReaderNext())
            {
                items.Add(GetNodeFromReader());
            }
            ReaderClose();
            return items;
        }

        public List<ScreenNode> GetAllScreens()
        {
            if (toRefresh == false)
            {
                return list;
            }
            // A failed connection returns a new empty list and leaves toRefresh true, so a later
            // call retries.
            if (StartSQLiteConnection() == false)
            {
                return new List<ScreenNode>();
            }
            string sql;
            List<KeyValuePair<string, object>> parameters;

            sql = @"SELECT * FROM pgs_screens";
            parameters = new List<KeyValuePair<string, object>>();

            ExecuteReader(sql, parameters);
            list = GetNodeCollectionFromReader();
            toRefresh = false;
            EndSQLiteConnection();
            return list;
        }

        /// <summary>
        /// Matches the nodeIP argument against the node_mac column together with code. It returns
        /// the first matching row, or null when none matches or the connection fails.
        /// </summary>
        public ScreenNode GetScreenByIpAndCode(string nodeIP, int code)
        {
            if (StartSQLiteConnection() == false)
            {
                return null;
            }
            string sql;
            List<KeyValuePair<string, object>> parameters;

            sql = @"SELECT * FROM pgs_screens WHERE node_mac=@node_mac AND code=@code";
            parameters = new List<KeyValuePair<string, object>>();
            parameters.Add(new KeyValuePair<string, object>("@node_mac", nodeIP));
            parameters.Add(new KeyValuePair<string, object>("@code", code));

            ExecuteReader(sql, parameters);
            List<ScreenNode> items = GetNodeCollectionFromReader();
            EndSQLiteConnection();
            if (items.Count > 0)
            {
                return items[0];
            }
            return null;
        }

        /// <summary>
        /// Inserts when screen.IsNew, otherwise updates by id, recording authUser.UserName as
        /// modifier, and also as creator on insert. authUser must not be null. After an insert,
        /// screen.id holds the new id, or -1 if the follow-up SELECT found no row.
        /// </summary>
        public void AddOrUpdateScreen(ScreenNode screen, UserNode authUser)
        {
            if (StartSQLiteConnection() == false)
            {
                return;
            }
            toRefresh = true;
            bool isNew = screen.IsNew;
            string update_sql = @"
                UPDATE 
                    pgs_screens
                SET
                    id = @id,
                    node_mac = @node_mac,
                    code = @code,
                    online = @online,
                    lot_num = @lot_num,
                    modification_date = CURRENT_TIMESTAMP,
                    modified_by = @modified_by
                WHERE
                    id = @id;
                ";

            // The trailing SELECT reads back the generated id of the row just tagged with
            // id_helper, and ExecuteScalar returns that id.
            string insert_sql = @"
                INSERT INTO pgs_screens
                    (
                        id_helper,
                        node_mac,
                        code,
                        online,
                        lot_num,
                        created_by,
                        modified_by
                    )
                VALUES
                    (
                        @id_helper,
                        @node_mac,
                        @code,
                        @online,
                        @lot_num,
                        @created_by,
                        @modified_by
                    );
                SELECT id FROM pgs_screens WHERE id_helper=@id_helper;
                ";

            string sql= isNew==true ? insert_sql : update_sql;
            List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
            parameters.Add(new KeyValuePair<string, object>("@node_mac", screen.node_mac));
            parameters.Add(new KeyValuePair<string, object>("@code", screen.code));
            parameters.Add(new KeyValuePair<string, object>("@online", screen.online));
            parameters.Add(new KeyValuePair<string, object>("@lot_num", screen.lot_num));
            parameters.Add(new KeyValuePair<string, object>("@modified_by", authUser.UserName));

            if (isNew==true)
            {
                parameters.Add(new KeyValuePair<string, object>("@id_helper", BizObject.id_helper));
                parameters.Add(new KeyValuePair<string, object>("@created_by", authUser.UserName));
                object result = ExecuteScalar(sql, parameters);
                // Unboxed as long first, then narrowed to int for the node's id.
                long id = result == null ? -1 : (long)result;
                screen.id = (int)id;

                // Removes the tag once the id is known, so the next insert's lookup by the same
                // id_helper matches only its own row.
                List<KeyValuePair<string, object>> parametersToNull = new List<KeyValuePair<string, object>>();
                parametersToNull.Add(new KeyValuePair<string, object>("@id_helper", BizObject.id_helper));
                ExecuteNonQuery("UPDATE pgs_screens SET id_helper=null WHERE id_helper=@id_helper;",parametersToNull);
            } else
            {
                parameters.Add(new KeyValuePair<string, object>("@id", (long)screen.id));
                ExecuteNonQuery(sql, parameters);
            }
            EndSQLiteConnection();
        }

        /// <summary>
        /// Logs the screen's current online value as an event row. Unsaved screens are skipped.
        /// </summary>
        public void SetOnlineScreen(ScreenNode screen, UserNode authUser)
        {
            if (StartSQLiteConnection() == false)
            {
                return;
            }
            // This check runs after the connection opens, so the return closes it before leaving.
            if (screen.IsNew)
            {
                EndSQLiteConnection();
                return;
            }
            string sql = @"
                INSERT INTO pgs_screens_actions
                    (
                        screenId,
                        online,
                        created_by,
                        modified_by
                    )
                VALUES
                    (
                        @screenId,
                        @online,
                        @created_by,
                        @modified_by
                    );
                ";

            List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
            parameters.Add(new KeyValuePair<string, object>("@screenId", screen.id));
            // Unlike the controller log, the online flag here is the screen's own online value
            // rather than a fixed 1.
            parameters.Add(new KeyValuePair<string, object>("@online", screen.online));
            parameters.Add(new KeyValuePair<string, object>("@modified_by", authUser.UserName));
            parameters.Add(new KeyValuePair<string, object>("@created_by", authUser.UserName));
            ExecuteNonQuery(sql, parameters);
            EndSQLiteConnection();
        }
    }
}
