/*
 * Drives FrmMain through its private fields and methods by reflection, with one freshly shown
 * window per test. WithForm builds each window on a new STA thread after pointing
 * Config.appDirectory, SimpleLog.LogDir and Config.clientConfig at a new temp folder and a port-1
 * config. An optional prepare step runs next and can write map and report files before the form is
 * constructed. Afterwards WithForm closes the form, restores the three statics and rethrows any
 * failure on the test thread. Each state line is 80 hex characters and then a controller MAC and
 * IP. The first 40 characters hold one online bit per bay, the next 40 one occupied bit, and
 * DrawMaps accepts several such lines joined by '|'.
 */
using PGS325CL;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// WinForms needs one UI thread at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PGS325Client.Tests
{
    /// <summary>
    /// FrmMain as Program runs it (under Xvfb, no agent): each test shows a window on its own STA
    /// thread with appDirectory in a new folder, and draws as a verified agent's state would.
    /// </summary>
    public class FrmMainTests
    {
        const string Mac = "a1b2c3d4e5f6";
        // Byte 0 = 0xc0: bays 0 and 1 online. Byte 20 = 0x40: bay 1 occupied.
        static readonly string Line = $"state:c0{new string('0', 38)}40{new string('0', 38)} {Mac} 127.0.0.2";
        /// <summary>
        /// Eighty zeros form a state with no bay online or occupied.
        /// </summary>
        static readonly string Zeros = new string('0', 80);

        /// <summary>
        /// Reads a private instance field by its exact name; a misspelt name makes GetField return
        /// null and the call throw.
        /// </summary>
        static T Get<T>(FrmMain f, string name) =>
            (T)typeof(FrmMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);

        /// <summary>
        /// Exceptions thrown inside the invoked method arrive wrapped in TargetInvocationException,
        /// which WithForm unwraps.
        /// </summary>
        static void Call(FrmMain f, string name, params object[] args) =>
            typeof(FrmMain).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, args);

        // Pumps the message loop so Invoke calls from worker threads run.
        static void WaitFor(Func<bool> done, int ms = 10000)
        {
            // Polls every 20 ms until done or the deadline, then asserts once more so a condition
            // met on the final pump still passes.
            DateTime until = DateTime.Now.AddMilliseconds(ms);
            while (!done() && DateTime.Now < until)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(done(), "timed out");
        }

        static void WithForm(Action<FrmMain> body, Action<string> prepare = null)
        {
            // Filled on the UI thread and read after Join, which makes the write visible to the
            // test thread.
            Exception error = null;
            // The statics are saved before the UI thread changes them and restored after it ends.
            string oldDir = Config.appDirectory, oldLogDir = SimpleLog.LogDir;
            ClientConfig oldConfig = Config.clientConfig;
            string dir = Path.Combine(Path.GetTempPath(), "pgs325client-" + Guid.NewGuid().ToString("N"));
            Thread ui = new Thread(() =>
            {
                Directory.CreateDirectory(dir);
                Config.appDirectory = dir;
                SimpleLog.LogDir = Path.Combine(dir, "logs");
                // A closed port: the window must run with no agent.
                Config.clientConfig = new ClientConfig() { PGS_Port = 1 };
                prepare?.Invoke(dir);
                FrmMain frm = null;
                try
                {
                    frm = new FrmMain();
                    frm.Show();
                    Application.DoEvents();
                    body(frm);
                }
                catch (Exception e)
                {
                    error = e;
                }
                finally
                {
                    // Done in finally so a failing body still closes and disposes the window
                    // before Join returns.
                    frm?.Close();
                    frm?.Dispose();
                }
            });
            // WinForms windows and their message loop need a single-threaded apartment thread.
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            ui.Join();
            Config.appDirectory = oldDir;
            Config.clientConfig = oldConfig;
            SimpleLog.LogDir = oldLogDir;
            try { Directory.Delete(dir, true); } catch { }
            if (error != null)
                ExceptionDispatchInfo.Capture(error is TargetInvocationException ? error.InnerException : error).Throw();
        }

        [Fact]
        public void WindowBuildsWithFiveTabs()
        {
            WithForm(f =>
            {
                var tabs = Get<TabControl>(f, "tabControl1").TabPages.Cast<TabPage>().Select(p => p.Text);
                Assert.Equal(new[] { "Controllers", "Screens", "Map", "License", "About" }, tabs);
            });
        }

        [Fact]
        public void StateLineAddsControllerAndDrawsBays()
        {
            WithForm(f =>
            {
                // The true argument draws the line as a verified agent's state would be drawn.
                Call(f, "DrawMaps", Line, true);

                var row = Get<ListView>(f, "lvControllers").Items.Cast<ListViewItem>().Single();
                Assert.Equal(Mac, row.Text);
                Assert.Equal("127.0.0.2", row.SubItems[1].Text);

                // Only bays with a bit set are selectable; occupied is red.
                var slots = Get<List<SlotInfo>>(f, "slots");
                // Only bays 0 and 1 have online bits, so only A0 and A1 become slots; bay 1's
                // occupied bit turns it red while free bay 0 stays green.
                Assert.Equal(new[] { "A0", "A1" }, slots.Select(s => s.name));
                Bitmap img = (Bitmap)Get<PictureBox>(f, "picture").Image;
                // Samples the middle pixel of a slot's rectangle, away from any outline.
                Color Center(Rectangle r) => img.GetPixel(r.X + r.Width / 2, r.Y + r.Height / 2);
                Assert.Equal(Color.Green.ToArgb(), Center(slots[0].rect).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), Center(slots[1].rect).ToArgb());
            });
        }

        [Fact]
        public void UnverifiedStateShowsTheNotActiveMap()
        {
            WithForm(f =>
            {
                Call(f, "DisplayMap", Line, true);

                var picture = Get<PictureBox>(f, "picture");
                // The image is set through the message loop, so WaitFor pumps messages until it
                // appears; the controller must still not be listed.
                WaitFor(() => picture.Image != null);
                var rows = Get<ListView>(f, "lvControllers").Items.Cast<ListViewItem>();
                Assert.DoesNotContain(rows, r => r.Text == Mac);
            });
        }

        [Fact]
        public void ControllersSortByClickedColumn()
        {
            WithForm(f =>
            {
                Call(f, "DrawMaps", $"state:{Zeros} bbbb 127.0.0.3|state:{Zeros} aaaa 127.0.0.4", true);
                var lv = Get<ListView>(f, "lvControllers");
                Func<string> order = () => string.Join(",", lv.Items.Cast<ListViewItem>().Select(i => i.Text));

                Call(f, "lvControllers_ColumnClick", lv, new ColumnClickEventArgs(0));
                Assert.Equal("aaaa,bbbb", order());
                Call(f, "lvControllers_ColumnClick", lv, new ColumnClickEventArgs(0));
                Assert.Equal("bbbb,aaaa", order());
                Call(f, "lvControllers_ColumnClick", lv, new ColumnClickEventArgs(1));
                Assert.Equal("bbbb,aaaa", order());
            });
        }

        [Fact]
        public void SensorStateReachesBuildingMapSlot()
        {
            // Building-map keys are the controller MAC and bay name joined by a dot; other belongs
            // to a controller not yet reported.
            string key = $"{Mac}.A1", other = "b1b2b3b4b5b6.A0";
            WithForm(f =>
            {
                Call(f, "DrawMaps", Line, true);

                MapLocation slot = Get<Map>(f, "curMap").GetSlotByKey(key);
                // The slot's flags are updated asynchronously, so messages are pumped until the
                // occupied bit from Line lands.
                WaitFor(() => slot.isOccupied);
                Assert.True(slot.isOnline);
                // Row 25 crosses both slots: x=30 falls in the first (x 10 to 50) and x=90 in the
                // second (x 70 to 110).
                Func<int, Color> pixel = x => ((Bitmap)Get<PictureBox>(f, "pbImg").BackgroundImage).GetPixel(x, 25);
                Assert.True(pixel(30).R > 200 && pixel(30).G < 180, $"slot not drawn red: {pixel(30)}");

                // A later batch from another controller draws its free slot and keeps this one.
                Call(f, "DrawMaps", $"state:80{new string('0', 78)} b1b2b3b4b5b6 127.0.0.3", true);
                // The second controller's bay 0 is online but not occupied, so its slot turns
                // green.
                WaitFor(() => pixel(90).G > pixel(90).R + 40);
                Assert.True(pixel(30).R > 200 && pixel(30).G < 180, $"slot erased: {pixel(30)}");
            }, dir =>
            {
                WriteMapProject(dir, "plan.png", ImageFormat.Png, key, other);
                // The report puts both keys on one slide named L1.
                File.WriteAllText(Path.Combine(dir, "report.json"), "{\"slides\":[{\"name\":\"L1\",\"sensors\":[\"" + key + "\",\"" + other + "\"]}]}");
            });
        }

        // A white 200 x 100 plan with a slot for each key at (10,10)-(50,40), then 60 px further right.
        static void WriteMapProject(string dir, string planName, ImageFormat format, params string[] keys)
        {
            using (Bitmap plan = new Bitmap(200, 100))
            {
                using (Graphics g = Graphics.FromImage(plan))
                    g.Clear(Color.White);
                plan.Save(Path.Combine(dir, planName), format);
            }
            // For key index i the slot spans x from 10+60i to 50+60i; i=1 gives 70 to 110, with y
            // from 10 to 40 for every key.
            var slots = keys.Select((key, i) => $"{{\"key\":\"{key}\",\"points\":[[{10 + 60 * i},10],[{50 + 60 * i},10],[{50 + 60 * i},40],[{10 + 60 * i},40]]}}");
            File.WriteAllText(Path.Combine(dir, "map.json"),
                "{\"maps\":[{\"gifPath\":\"" + planName + "\",\"slots\":[" + string.Join(",", slots) + "]}]}");
            // Points the form at the map just written; WithForm restores the previous config
            // afterwards.
            Config.clientConfig.MapFilePath = Path.Combine(dir, "map.json");
        }

        [Fact]
        public void MapTabShowsGifPlanWithItsSlots()
        {
            WithForm(f =>
            {
                Get<TabControl>(f, "tabControl1").SelectedTab = Get<TabPage>(f, "tbMap");
                var pbImg = Get<PictureBox>(f, "pbImg");
                // The first paint draws the offline slot (grey) onto a copy of the plan; an
                // indexed plan fails in that paint and the slot never shows.
                WaitFor(() => ((Bitmap)pbImg.BackgroundImage).GetPixel(30, 25).R < 220);
                // (150,70) lies outside every slot, so it must still show the white plan.
                Assert.True(((Bitmap)pbImg.BackgroundImage).GetPixel(150, 70).R > 240, "plan not shown");
                // At the starting zoom the picture box takes the plan's own 200 x 100 size.
                Assert.Equal(new Size(200, 100), pbImg.Size);

                // At 1000% the plan outgrows the tab; a drag scrolls it as far as the pointer moves.
                Call(f, "OnZoom", null, 1000);
                Application.DoEvents();
                var panel = (Panel)pbImg.Parent;
                // The start is kept in screen coordinates because scrolling moves pbImg; each move
                // is converted back, so the pointer travels 50 then 60 px left on screen.
                Point start = pbImg.PointToScreen(new Point(400, 300));
                Call(f, "pbImg_MouseDown", pbImg, new MouseEventArgs(MouseButtons.Left, 1, 400, 300, 0));
                foreach (int dx in new[] { 50, 60 })
                {
                    // Pauses and pumps between moves so each scroll is applied before the next
                    // position is converted.
                    Thread.Sleep(100);
                    Application.DoEvents();
                    Point at = pbImg.PointToClient(new Point(start.X - dx, start.Y));
                    Call(f, "pbImg_MouseMove", pbImg, new MouseEventArgs(MouseButtons.Left, 0, at.X, at.Y, 0));
                }
                // Scrolling right by 60 px shows as -60, the panel's AutoScrollPosition sign.
                Assert.Equal(-60, panel.AutoScrollPosition.X);
            }, dir => WriteMapProject(dir, "plan.gif", ImageFormat.Gif, Mac + ".A0"));
        }

        [Fact]
        public void ScreenReportAddsOrUpdatesByDeviceId()
        {
            WithForm(f =>
            {
                f.OnScreenReported(new ScreenDeviceInfo() { deviceId = "S1", ip = "127.0.0.5", port = 5005, isOnLine = true }.ToJson());
                // The second report for S1 carries an empty ip and port 0; the asserts below
                // expect only isOnLine to change and the earlier ip and port to stay.
                f.OnScreenReported(new ScreenDeviceInfo() { deviceId = "S1", ip = "", port = 0, isOnLine = false }.ToJson());
                // An unknown deviceId is appended after the existing entries.
                f.OnScreenReported(new ScreenDeviceInfo() { deviceId = "S2", ip = "127.0.0.6", port = 5006, isOnLine = true }.ToJson());

                Assert.Equal(new[] { "S1", "S2" }, f.MasterScreensList.Select(s => s.deviceId));
                ScreenDeviceInfo s1 = f.MasterScreensList[0];
                Assert.Equal("127.0.0.5", s1.ip);
                Assert.Equal(5005, s1.port);
                Assert.False(s1.isOnLine);

                // The throttled refresh redraws the thumbnails.
                var slv = Get<SlideListView>(f, "slvScreens");
                WaitFor(() => slv.Items.Count == 2);
                Assert.Equal("S1", slv.Items[0].Text);
            });
        }
    }
}
