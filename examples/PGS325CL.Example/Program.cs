namespace PGS325CL.Example
{
    using PGS325CL.Biz;
    using PGS325CL.Provider;
    using PGS325CL.Screen;
    using System;
    using System.IO;
    using System.Linq;
    using System.Threading;

    /// <summary>
    /// Example of the library: a database with one controller and its sensors, the controller's
    /// state line, and one display box sent to an LED screen (the stand-in) as a new program and
    /// then as an update. Usage: PGS325CL.Example.exe &lt;folder&gt;
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            string dir = Path.GetFullPath(args.Length > 0 ? args[0] : "pgsdemo");
            Directory.CreateDirectory(dir);
            Config.appDirectory = dir;
            Config.agentConfig.DatabaseDir = dir;
            SimpleLog.LogDir = Path.Combine(dir, "logs");
            UserNode user = new UserNode("example", "", 0);

            // Database: a controller and four sensors on line 1 with one event each.
            SQLiteControllerProvider controllers = new SQLiteControllerProvider("data source=pgs.db");
            controllers.MigrateDB();
            string mac = "a1b2c3d4e5f6";
            ControllerNode controller = controllers.GetDeviceByMAC(mac) ?? new ControllerNode() { ip = "127.0.0.1", mac = mac, device_id = 1, scan_ultrasonic = 1 };
            controllers.AddOrUpdateDevice(controller, user);

            SQLiteSensorProvider sensors = new SQLiteSensorProvider("data source=pgs.db");
            for (int code = 0; code < 4; code++)
            {
                SensorNode sensor = sensors.GetSesnorByMacAndCode(mac, 1, code) ?? new SensorNode() { node_mac = mac, line_no = 1, code = code };
                sensors.AddOrUpdateSensor(sensor, user);
                sensor.online = 1;
                sensor.state = code == 1 ? 1 : 0;
                sensors.SetOnlineUltrasonic(sensor, user);
            }
            Console.WriteLine("database: " + controllers.ConnectionStringPath);
            Console.WriteLine("state:" + Utils.byte2HexString(sensors.GetRecentStatesByControllerMac(mac)) + " " + controller.mac + " " + controller.ip);

            // Display: one box of screen D1, sent as a new program and then updated.
            ProcessQueu<QData> queue = new ProcessQueu<QData>();
            queue.Start(true);
            ScreenCommunicator screen = new ScreenCommunicator();
            DisplayingSessionManager.UseQueue(queue);
            DisplayingSessionManager.UseScreenCommunicator(screen);

            // A fixed guid, so that a run on the same folder again updates the same program.
            DisplayBox box = new DisplayBox() { displayCode = "D1", boxCode = "B2", boxGuid = "6f1c2a52-0d1e-4c3b-9a57-3d2f5e8b7a10", purpose = "Level 1", direction = "Right", width = 64, height = 32 };
            Slide slide = new Slide() { name = "Level 1" };
            slide.boxes.Add(box);

            slide.freeSpaces = FreeSpaces(sensors.GetRecentStatesByControllerMac(mac));
            Display(queue, new QData(slide, box), screen);

            SensorNode parked = sensors.GetSesnorByMacAndCode(mac, 1, 2);
            parked.state = 1;
            sensors.SetOnlineUltrasonic(parked, user);
            slide.freeSpaces = FreeSpaces(sensors.GetRecentStatesByControllerMac(mac));
            Display(queue, new QData(slide, box), screen);
        }

        /// <summary>
        /// Online and not occupied bays in a 40-byte controller state.
        /// </summary>
        static int FreeSpaces(byte[] state)
        {
            int[] bits = Utils.getValueByBit(state);
            return Enumerable.Range(0, 160).Count(i => bits[i] == 1 && bits[160 + i] == 0);
        }

        /// <summary>
        /// Queues the box and waits until its session has stopped (the queue then takes the
        /// marker behind it), then prints what the screen holds.
        /// </summary>
        static void Display(ProcessQueu<QData> queue, QData data, ScreenCommunicator screen)
        {
            ManualResetEvent done = new ManualResetEvent(false);
            Console.WriteLine();
            Console.WriteLine("display " + data.box.displayCode + "/" + data.box.boxCode + ", free spaces " + data.slide.freeSpaces);
            queue.Enqueue(data, DisplayingSessionManager.Run);
            queue.Enqueue(null, q =>
            {
                done.Set();
                queue.ProcessNext();
            });
            Console.WriteLine(done.WaitOne(10000) ? "session done" : "session timed out");

            SDKLibrary.Device device = screen.DeviceOf(data.box.displayCode);
            Console.WriteLine("screen " + data.box.displayCode + " program:");
            Console.WriteLine(device.ReadProgram());
            Console.WriteLine("screen " + data.box.displayCode + " files: " + string.Join(", ", device.ReadFileList().fileList.Select(f => f.name + " (" + f.size + " bytes)")));
        }
    }
}
