/*
 * Runs display sessions end to end: each test queues QData items on a ProcessQueu whose handler is
 * DisplayingSessionManager.Run, waits for a marker queued behind them, and then reads back what
 * screen device D1 holds through ScreenCommunicator. The constructor gives each test instance its
 * own temporary folder and points Config.appDirectory, the manager's queue and its screen
 * communicator at that instance's objects. These settings are static, so the next test's
 * constructor replaces them. The assertions check image file names, the file list and the program
 * XML.
 */
namespace PGS325CL.Tests
{
    using PGS325CL.Screen;
    using System;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Xml.Linq;
    using Xunit;

    /// <summary>
    /// Display sessions through ProcessQueu, DisplayingSessionManager and ScreenCommunicator
    /// against the LED screen stand-in in a temporary folder. In the "Config" collection, since
    /// it sets Config.appDirectory.
    /// </summary>
    [Collection("Config")]
    public class DisplaySessionTests
    {
        readonly ProcessQueu<QData> queue = new ProcessQueu<QData>();
        readonly ScreenCommunicator screen;

        public DisplaySessionTests()
        {
            // A fresh folder per test, so no test sees screen files or program XML left by
            // another.
            string dir = Path.Combine(Path.GetTempPath(), "pgs-display-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Config.appDirectory = dir;
            screen = new ScreenCommunicator(Path.Combine(dir, "screens"));
            queue.Start(true);
            // Both setters are static, so they must run before anything is queued, or a session
            // would use the previous test's queue and screen.
            DisplayingSessionManager.UseQueue(queue);
            DisplayingSessionManager.UseScreenCommunicator(screen);
        }

        static QData NewBox(string boxCode)
        {
            Slide slide = new Slide() { name = "Level 1", freeSpaces = 7 };
            DisplayBox box = new DisplayBox() { displayCode = "D1", boxCode = boxCode, purpose = "Level 1", direction = "Left", width = 32, height = 16 };
            slide.boxes.Add(box);
            return new QData(slide, box);
        }

        /// <summary>
        /// Queues the items and waits until the queue reaches a marker behind them.
        /// </summary>
        void RunAll(params QData[] items)
        {
            // The marker carries no data. Its handler signals this event and then calls
            // ProcessNext so the queue moves on past it. Because the queue takes items in order,
            // reaching the marker means every item queued before it has been handed on.
            ManualResetEvent done = new ManualResetEvent(false);
            foreach (QData item in items)
            {
                queue.Enqueue(item, DisplayingSessionManager.Run);
            }
            queue.Enqueue(null, q =>
            {
                done.Set();
                queue.ProcessNext();
            });
            // The 10 second limit turns a stalled session into a failed assertion instead of a
            // hung test run.
            Assert.True(done.WaitOne(10000), "the sessions did not end");
        }

        string[] ScreenFiles()
        {
            // Device.ReadFileList sorts by path, so the expected arrays are written in sorted
            // order.
            return screen.DeviceOf("D1").ReadFileList().fileList.Select(f => f.name).ToArray();
        }

        string ImageOf(DisplayBox box)
        {
            // Single throws unless exactly one program has the box's guid and exactly one file
            // element sits in it, so ImageOf also checks for duplicates.
            XElement program = XDocument.Parse(screen.DeviceOf("D1").ReadProgram()).Descendants("program").Single(p => (string)p.Attribute("guid") == box.boxGuid);
            return (string)program.Descendants("file").Single().Attribute("name");
        }

        [Fact]
        public void NewBoxThenUpdateRenamesImageAndDeletesOldFile()
        {
            QData data = NewBox("B2");

            RunAll(data);
            // The expected name is display code, box code and a three-digit counter: D1_B2_000.png
            // on the first run.
            Assert.Equal("D1_B2_000.png", ImageOf(data.box));
            Assert.Equal(new[] { "D1_B2_000.png" }, ScreenFiles());
            Assert.Null(data.box.info);

            // Running the same QData again with 7 free spaces changed to 6 must give
            // D1_B2_001.png, delete D1_B2_000.png and keep a single program element.
            data.slide.freeSpaces = 6;
            RunAll(data);
            Assert.Equal("D1_B2_001.png", ImageOf(data.box));
            Assert.Equal(new[] { "D1_B2_001.png" }, ScreenFiles());
            Assert.Single(XDocument.Parse(screen.DeviceOf("D1").ReadProgram()).Descendants("program"));
        }

        [Fact]
        public void SecondQueuedBoxRunsAfterTheFirstStops()
        {
            QData first = NewBox("B2");
            QData second = NewBox("B3");

            // Both boxes are queued before the marker. Each is expected to get its own _000 image,
            // and both files are expected to stay on the screen.
            RunAll(first, second);
            Assert.Equal("D1_B2_000.png", ImageOf(first.box));
            Assert.Equal("D1_B3_000.png", ImageOf(second.box));
            Assert.Equal(new[] { "D1_B2_000.png", "D1_B3_000.png" }, ScreenFiles());
        }
    }
}
