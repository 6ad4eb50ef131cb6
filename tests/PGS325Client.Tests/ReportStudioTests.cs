/*
 * Exercises FrmReportStudio by setting its private controls and invoking its click handlers by
 * reflection. The first test builds a FrmMain on a new appDirectory and draws a fully online
 * controller, then selects it and two bays. It adds a slide with those bays and two display boxes,
 * saves, and reads the result back through a new Reporter. The second test uses an exchange that
 * selects nothing. It checks that a blank screen code and a missing controller each set a status
 * message and leave the slide empty.
 */
using PGS325CL;
using PGS325Client.ReportStudo;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace PGS325Client.Tests
{
    /// <summary>
    /// Tests in this named collection share a context and run one after another.
    /// </summary>
    [Collection("WinForms")]
    public class ReportStudioTests
    {
        /// <summary>
        /// Public is included so the same helpers reach public and private members alike.
        /// </summary>
        private const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private static object Get(object o, string field) { return o.GetType().GetField(field, All).GetValue(o); }
        private static void Call(object o, string method, params object[] args) { o.GetType().GetMethod(method, All).Invoke(o, args); }
        /// <summary>
        /// Handlers are called with a null sender and EventArgs.Empty.
        /// </summary>
        private static void Click(Form f, string handler) { Call(f, handler, null, EventArgs.Empty); }

        /// <summary>
        /// Returns no selected sensors and ignores rendering and simulation, so the studio sees no
        /// controller.
        /// </summary>
        private class Exchange : IReportExchangeData
        {
            public Reporter MasterReporter { get; } = new Reporter();
            public string FetchSelectedSensors() { return ""; }
            public void RenderSlide(Slide slide) { }
            public void ToggleSimulate(bool targetSimulate = true) { }
        }

        [Fact]
        public void AddsSelectedBaysAndBoxThenSaves()
        {
            // A new empty folder, so the report read back later can only be the one this test
            // saves.
            Config.appDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "rs" + Guid.NewGuid().ToString("N"))).FullName;
            const string mac = "a1b2c3d4e5f6";
            using (var main = new FrmMain())
            {
                // Reading Handle creates the window handle without showing the form.
                var handle = main.Handle;
                // First 20 bytes: every bay online, so all 160 bays are drawn as selectable slots.
                Call(main, "DrawCanonicalMap", $"state:{new string('f', 40)}{new string('0', 40)} {mac} 10.0.0.7", true);
                var lv = (ListView)Get(main, "lvControllers");
                handle = lv.Handle; // Mono's ListView keeps no selection without a handle.
                lv.Items[0].Selected = true;
                ((List<int>)Get(main, "selectedSlotsIndices")).AddRange(new[] { 0, 20 });
                Assert.Equal($"{mac}|10.0.0.7|A0,B20", main.FetchSelectedSensors());

                using (var studio = new FrmReportStudio(main))
                {
                    handle = studio.Handle; // the editor's breath reaches a studio with a handle
                    ((TextBox)Get(studio, "txbSlideName")).Text = "Level 1";
                    Click(studio, "btnAddSlide_Click");
                    Click(studio, "btnAddSensors_Click");
                    // Pressed twice; the saved slide still lists each bay once.
                    Click(studio, "btnAddSensors_Click");
                    var ctrlBox = (CtrlDisplayBox)Get(studio, "ctrlBox");
                    ctrlBox.SetData(new DisplayBox { displayCode = "SCR1", purpose = "P1", direction = "Left", width = 64, height = 16 });
                    Click(studio, "btnAddBox_Click");
                    // typing the next box, past the editor's 1 s breath, leaves the added one alone
                    ((TextBox)Get(ctrlBox, "txbScreenCode")).Text = "SCR2";
                    for (DateTime until = DateTime.Now.AddMilliseconds(1500); DateTime.Now < until; Thread.Sleep(20))
                        Application.DoEvents();
                    Click(studio, "btnAddBox_Click");
                    Click(studio, "btnSave_Click");
                }
                // Each display code is found exactly once, so adding SCR2 neither dropped nor
                // duplicated SCR1.
                Assert.Single(main.MasterReporter.FindBoxesByDisplayCode("SCR1"));
                Assert.Single(main.MasterReporter.FindBoxesByDisplayCode("SCR2"));
            }

            // A fresh Reporter reloads the saved report, proving the save reached storage and not
            // just the in-memory reporter.
            var reporter = new Reporter();
            reporter.Load();
            var slide = Assert.Single(reporter.MasterReport.slides);
            Assert.Equal("Level 1", slide.name);
            Assert.Equal(new[] { mac + ".A0", mac + ".B20" }, slide.sensors);
            Assert.Equal(2, slide.boxes.Count);
            var box = slide.boxes[0];
            Assert.Equal("SCR1", box.displayCode);
            Assert.Equal(64, box.width);
            Assert.False(string.IsNullOrEmpty(box.boxGuid));
            // The saved controller keeps its MAC and IP but has every state bit cleared.
            Assert.Equal($"state:{new string('0', 80)} {mac} 10.0.0.7", Assert.Single(reporter.MasterReport.dummyControllers));
        }

        [Fact]
        public void EmptyScreenCodeOrNoControllerAddsNothing()
        {
            var exchange = new Exchange();
            using (var studio = new FrmReportStudio(exchange))
            {
                ((TextBox)Get(studio, "txbSlideName")).Text = "S";
                Click(studio, "btnAddSlide_Click");
                var ctrlBox = (CtrlDisplayBox)Get(studio, "ctrlBox");
                ctrlBox.ClearData();
                // Viewing with a cleared code leaves the screen code empty before the add is
                // tried.
                Call(ctrlBox, "btnView_Click", null, EventArgs.Empty);
                Click(studio, "btnAddBox_Click");
                Assert.Equal("Type a screen code first.", ((Label)Get(studio, "lblStatus")).Text);
                Click(studio, "btnAddSensors_Click");
                Assert.Equal("No controller selected.", ((Label)Get(studio, "lblStatus")).Text);
            }
            // Only the slide is added; both refused actions leave its boxes and sensors and the
            // dummy controller list empty.
            var slide = Assert.Single(exchange.MasterReporter.MasterReport.slides);
            Assert.Empty(slide.boxes);
            Assert.Empty(slide.sensors);
            Assert.Empty(exchange.MasterReporter.MasterReport.dummyControllers);
        }
    }
}
