/*
 * Exercises the SQLite providers on a new database file per test. NewDatabase points the static
 * Config.agentConfig.DatabaseDir at a new temporary folder and returns the relative "data
 * source=pgs.db", so each provider finds the file through that static directory. Because that
 * directory is shared, the whole assembly runs its tests one at a time. The tests cover migration,
 * releasing the connection after a failing query, adding, finding and updating controllers and
 * screens, and the layout of the 40-byte recent sensor state.
 */
using System;
using System.IO;
using System.Linq;
using PGS325CL;
using PGS325CL.Biz;
using PGS325CL.Provider;
using Xunit;

// The tests share the library's static settings, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PGS325CL.Tests
{
    public class ProviderTests
    {
        /// <summary>
        /// long.MaxValue sets every permission bit below the sign bit.
        /// </summary>
        private readonly UserNode user = new UserNode("admin", "pw", long.MaxValue);

        private static string NewDatabase()
        {
            string dir = Path.Combine(Path.GetTempPath(), "pgs-db-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Config.agentConfig.DatabaseDir = dir;
            // The migration runs before the string is returned, so every provider built from it
            // finds the schema in place.
            new SQLiteControllerProvider("data source=pgs.db").MigrateDB();
            return "data source=pgs.db";
        }

        [Fact]
        public void MigrationCreatesTheSchemaOnANewFileOnly()
        {
            string cs = NewDatabase();
            var controllers = new SQLiteControllerProvider(cs);
            // ConnectionStringPath resolves the relative data source against DatabaseDir, and
            // migration must have created that file.
            Assert.True(File.Exists(controllers.ConnectionStringPath));
            controllers.AddOrUpdateDevice(new ControllerNode { ip = "10.0.0.5", mac = "a1b2" }, user);

            // a second migration of the same file leaves its rows alone
            controllers.MigrateDB();
            // A new provider reading the same file is expected to find exactly the one row added
            // before the second migration.
            Assert.Single(new SQLiteControllerProvider(cs).GetAllDevices());
        }

        [Fact]
        public void AFailedQueryStillEndsItsConnection()
        {
            var controllers = new SQLiteControllerProvider(NewDatabase());
            Assert.ThrowsAny<Exception>(() => controllers.RunNonQuery("DELETE FROM no_such_table"));
            // con is the provider's connection field. After a failing non-query and a failing
            // scalar query, it is expected to be back to null.
            Assert.Null(controllers.con);
            Assert.ThrowsAny<Exception>(() => controllers.RunScalar("SELECT id FROM no_such_table"));
            Assert.Null(controllers.con);
        }

        [Fact]
        public void ControllersAreAddedFoundUpdatedAndTheCachedListRefreshed()
        {
            var provider = new SQLiteControllerProvider(NewDatabase());
            var first = new ControllerNode { ip = "10.0.0.5", mac = "a1b2", device_id = 7, scan_ultrasonic = 1 };
            provider.AddOrUpdateDevice(first, user);
            // Saving a new node is expected to clear IsNew, so the next AddOrUpdateDevice on it
            // updates the row instead of inserting one.
            Assert.False(first.IsNew);
            Assert.Single(provider.GetAllDevices());

            var second = new ControllerNode { ip = "10.0.0.6", mac = "c3d4" };
            provider.AddOrUpdateDevice(second, user);
            Assert.NotEqual(first.id, second.id);
            Assert.Equal(2, provider.GetAllDevices().Count);

            Assert.Equal(7, provider.GetDeviceByMAC("a1b2").device_id);
            Assert.Equal("c3d4", provider.GetDeviceByIp("10.0.0.6").mac);
            // An unknown MAC gives null, not an exception.
            Assert.Null(provider.GetDeviceByMAC("ffff"));

            second.ip = "10.0.0.9";
            provider.AddOrUpdateDevice(second, user);
            // GetAllDevices must reflect the new IP right after the update, and the old IP must no
            // longer find any controller.
            Assert.Equal("10.0.0.9", provider.GetAllDevices().Single(c => c.mac == "c3d4").ip);
            Assert.Null(provider.GetDeviceByIp("10.0.0.6"));
        }

        [Fact]
        public void ScreensAreAddedFoundByNodeAndCodeAndUpdated()
        {
            var provider = new SQLiteScreenProvider(NewDatabase());
            // This screen's code is 3. The second screen added below has code 4 on the same
            // node_mac.
            var screen = new ScreenNode { node_mac = "a1b2", code = 3, online = 1, lot_num = 12 };
            provider.AddOrUpdateScreen(screen, user);
            provider.AddOrUpdateScreen(new ScreenNode { node_mac = "a1b2", code = 4 }, user);

            // The first argument passed is the node_mac value "a1b2".
            Assert.Equal(12, provider.GetScreenByIpAndCode("a1b2", 3).lot_num);
            Assert.Null(provider.GetScreenByIpAndCode("a1b2", 5));

            screen.lot_num = 20;
            provider.AddOrUpdateScreen(screen, user);
            Assert.Equal(20, provider.GetAllScreens().Single(s => s.code == 3).lot_num);
            // The update changed a row in place, so the count is still 2.
            Assert.Equal(2, provider.GetAllScreens().Count);

            // an unsaved screen logs nothing and leaves no connection open
            provider.SetOnlineScreen(new ScreenNode(), user);
            // The unsaved screen must not leave con holding a connection.
            Assert.Null(provider.con);
        }

        [Fact]
        public void RecentStatesPutOnlineFlagsBeforeOccupiedOnesAndTheLatestEventWins()
        {
            string cs = NewDatabase();
            var sensors = new SQLiteSensorProvider(cs);
            var bay37 = new SensorNode { node_mac = "a1b2", line_no = 2, code = 5 };
            var bay0 = new SensorNode { node_mac = "a1b2", line_no = 1, code = 0 };
            // A sensor of another controller, so its online flag must not show up in the a1b2
            // state.
            var other = new SensorNode { node_mac = "ffff", line_no = 1, code = 1 };
            sensors.AddOrUpdateSensor(bay37, user);
            sensors.AddOrUpdateSensor(bay0, user);
            sensors.AddOrUpdateSensor(other, user);
            Assert.Equal(2, sensors.GetSesnorByMacAndCode("a1b2", 2, 5).line_no);

            bay37.online = 1;
            bay37.state = 1;
            sensors.SetOnlineUltrasonic(bay37, user);
            bay0.online = 1;
            bay0.state = 1;
            sensors.SetOnlineUltrasonic(bay0, user);
            bay0.state = 0;
            // The second event for bay 0 sets state 0 and must win, so bay 0 ends online but not
            // occupied.
            sensors.SetOnlineUltrasonic(bay0, user);
            other.online = 1;
            sensors.SetOnlineUltrasonic(other, user);

            // The 40 bytes hold 320 bits: bits 0 to 159 are online flags and bits 160 to 319 are
            // occupied flags. Here bits 0 and 37 are online, and only bit 197 (160 + 37) is
            // occupied.
            byte[] state = sensors.GetRecentStatesByControllerMac("a1b2");
            Assert.Equal(40, state.Length);
            int[] bits = Utils.getValueByBit(state);
            Assert.Equal(new[] { 0, 37 }, Enumerable.Range(0, 160).Where(i => bits[i] == 1));
            Assert.Equal(new[] { 37 }, Enumerable.Range(0, 160).Where(i => bits[160 + i] == 1));
            Assert.Equal("C5", SensorNode.EncodeSlotName(37));
        }
    }
}
