/*
 * Tests Reporter's report file and MapProject's project loading. The first test saves a slide and
 * a dummy controller line with one Reporter and loads them with another. It then checks sensor
 * lookup, free-space counting, box search, box rendering size and line randomizing. The second
 * test writes a small project JSON and checks path resolution, slot lookup by key and the state
 * brush colours.
 */
using System.Drawing;
using System.IO;
using PGS325CL;
using Xunit;

namespace PGS325CL.Tests
{
    public class ReportTests
    {
        private static string NewTempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void ReportRoundTripCountsFreeSpacesAndFindsBoxes()
        {
            // Config.appDirectory is static. A new empty folder makes the first Load start with no
            // slides.
            Config.appDirectory = NewTempDir();
            var box = new DisplayBox { displayCode = "D1", boxCode = "B1", purpose = "Exit", direction = "Left", width = 64, height = 16 };
            var slide = new Slide { name = "L1" };
            slide.sensors.AddRange(new[] { "aa.A0", "aa.A1", "aa.A2" });
            slide.boxes.Add(box);
            // "state:" then 80 hex zeros (40 zero bytes), then the MAC aa and the IP.
            string line = "state:" + new string('0', 80) + " aa 10.0.0.1";

            var writer = new Reporter();
            writer.Load();
            Assert.Empty(writer.MasterReport.slides);
            writer.MasterReport.slides.Add(slide);
            writer.MasterReport.dummyControllers.Add(line);
            writer.Save();

            var reporter = new Reporter();
            reporter.Load();
            Assert.Equal(line, reporter.MasterReport.dummyControllers[0]);
            Assert.Null(reporter.FindSensor("aa.B0"));
            reporter.FindSensor("aa.A0").isOnline = true;
            var a1 = reporter.FindSensor("aa.A1");
            a1.isOnline = true;
            a1.isOccupied = true;
            // A repeated lookup returns the same object, so flags set on it persist for
            // GetFreeSpacesForSlide.
            Assert.Same(a1, reporter.FindSensor("aa.A1"));

            var loaded = reporter.MasterReport.slides[0];
            // A0 is online and free, A1 is online but occupied, and A2 is not online, so 1 bay is
            // free. The count is also stored in the slide.
            Assert.Equal(1, reporter.GetFreeSpacesForSlide(loaded));
            Assert.Equal(1, loaded.freeSpaces);

            var found = Assert.Single(reporter.FindBoxesByDisplayCode("D1"));
            Assert.Same(loaded, found.slide);
            // The loaded box is a new object but keeps the saved guid.
            Assert.Equal(box.boxGuid, found.box.boxGuid);
            Assert.Empty(reporter.FindBoxesByDisplayCode("D2"));

            // A 64 by 16 box rendered at scale 2 gives a 128 by 32 image.
            using (var img = Reporter.RenderBox(loaded.freeSpaces, found.box, 2))
                Assert.Equal(new Size(128, 32), img.Size);
            Assert.EndsWith(" aa 10.0.0.1", Reporter.RandomizeLine(line));
        }

        [Fact]
        public void OpenProjectResolvesPlanAndSlots()
        {
            string dir = NewTempDir();
            string file = Path.Combine(dir, "project.json");
            File.WriteAllText(file, "{\"maps\":[{\"gifPath\":\"plan.gif\",\"slots\":[{\"key\":\"aa.A0\",\"points\":[[2,2],[10,2],[10,8],[2,8]]}]}]}");

            Assert.Null(MapProject.OpenProject(null));
            // A null path and a missing file both give null instead of throwing.
            Assert.Null(MapProject.OpenProject(Path.Combine(dir, "none.json")));

            var map = Assert.Single(MapProject.OpenProject(file).maps);
            // The relative gifPath is resolved against the project file's folder.
            Assert.Equal(Path.Combine(dir, "plan.gif"), map.gifPath);
            Assert.Null(map.GetSlotByKey("aa.A1"));
            var slot = map.GetSlotByKey("aa.A0");
            // The corners (2,2) to (10,8) bound a rectangle at (2,2) that is 8 wide and 6 high.
            Assert.Equal(new RectangleF(2, 2, 8, 6), slot.path.GetBounds());

            slot.isOnline = true;
            slot.isOccupied = true;
            // The mask drops alpha so only RGB is compared: online and occupied gives red, online
            // and free gives green.
            Assert.Equal(Color.Red.ToArgb() & 0xFFFFFF, ((SolidBrush)slot.StateBrush).Color.ToArgb() & 0xFFFFFF);
            slot.isOccupied = false;
            Assert.Equal(Color.Green.ToArgb() & 0xFFFFFF, ((SolidBrush)slot.StateBrush).Color.ToArgb() & 0xFFFFFF);
        }
    }
}
