using PGS325CL;
using PGS325Client.ReportStudo;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PGS325Client
{
    /// <summary>
    /// Edits FrmMain's own Report object in place (slides, sensor keys, boxes, dummy controllers),
    /// so FrmMain sees every edit at once; Save writes it to disk.
    /// </summary>
    public class FrmReportStudio : Form
    {
        private readonly IReportExchangeData exchange;

        private readonly TextBox txbSlideName = new TextBox();
        private readonly ListBox lbSlides = new ListBox();
        private readonly ListBox lbSensors = new ListBox();
        private readonly ListBox lbBoxes = new ListBox();
        private readonly CtrlDisplayBox ctrlBox = new CtrlDisplayBox();
        private readonly CheckBox chkSimulate = new CheckBox();
        private readonly Label lblStatus = new Label();
        /// <summary>Set while a box's list text is rewritten, so the editor is not reloaded.</summary>
        private bool relabeling = false;

        private Report report { get { return exchange.MasterReporter.MasterReport; } }

        public FrmReportStudio(IReportExchangeData exchange)
        {
            this.exchange = exchange;
            Text = "Report Studio";
            Size = new Size(900, 760);

            var bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36 };
            bottom.Controls.Add(MakeButton("Save", btnSave_Click));
            chkSimulate.Text = "Simulate";
            chkSimulate.CheckedChanged += (s, e) => exchange.ToggleSimulate(chkSimulate.Checked);
            bottom.Controls.Add(chkSimulate);
            lblStatus.AutoSize = true;
            bottom.Controls.Add(lblStatus);

            lbSlides.SelectedIndexChanged += lbSlides_SelectedIndexChanged;
            lbBoxes.SelectedIndexChanged += lbBoxes_SelectedIndexChanged;

            // Left docking stacks from the last added control, so the columns go in right to left.
            Controls.Add(MakeColumn(320, lbBoxes, ctrlBox, MakeButton("Add box", btnAddBox_Click), MakeButton("Remove box", btnRemoveBox_Click)));
            Controls.Add(MakeColumn(260, lbSensors, MakeButton("Add selected bays", btnAddSensors_Click), MakeButton("Remove sensor", btnRemoveSensor_Click)));
            Controls.Add(MakeColumn(260, lbSlides, txbSlideName, MakeButton("Add slide", btnAddSlide_Click), MakeButton("Remove slide", btnRemoveSlide_Click)));
            Controls.Add(bottom);

            Throttling.OnBreath += OnBreath;
            RefreshSlides(0);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            Throttling.OnBreath -= OnBreath;
            base.OnFormClosed(e);
        }

        private Button MakeButton(string text, EventHandler onClick)
        {
            var btn = new Button { Text = text, Height = 28 };
            btn.Click += onClick;
            return btn;
        }

        /// <summary>A column with its controls stacked at the top and the list filling the rest.</summary>
        private Panel MakeColumn(int width, ListBox list, params Control[] tops)
        {
            var panel = new Panel { Dock = DockStyle.Left, Width = width, Padding = new Padding(4) };
            list.Dock = DockStyle.Fill;
            panel.Controls.Add(list);
            foreach (var c in Enumerable.Reverse(tops))
            {
                c.Dock = DockStyle.Top;
                panel.Controls.Add(c);
            }
            return panel;
        }

        private Slide SelectedSlide
        {
            get { return lbSlides.SelectedIndex >= 0 ? report.slides[lbSlides.SelectedIndex] : null; }
        }

        private DisplayBox SelectedBox
        {
            get { return SelectedSlide != null && lbBoxes.SelectedIndex >= 0 ? SelectedSlide.boxes[lbBoxes.SelectedIndex] : null; }
        }

        private static string BoxText(DisplayBox box)
        {
            return $"{box.displayCode} {box.boxCode} {box.purpose}";
        }

        private void RefreshSlides(int select)
        {
            lbSlides.Items.Clear();
            foreach (var slide in report.slides)
                lbSlides.Items.Add(slide.name);
            lbSlides.SelectedIndex = Math.Min(select, lbSlides.Items.Count - 1);
            RefreshSlide();
        }

        private void RefreshSlide()
        {
            RefreshSensors();
            RefreshBoxes(-1);
        }

        private void RefreshSensors()
        {
            var slide = SelectedSlide;
            lbSensors.Items.Clear();
            if (slide != null)
                lbSensors.Items.AddRange(slide.sensors.ToArray());
        }

        private void RefreshBoxes(int select)
        {
            var slide = SelectedSlide;
            lbBoxes.Items.Clear();
            if (slide != null)
                lbBoxes.Items.AddRange(slide.boxes.Select(BoxText).ToArray());
            lbBoxes.SelectedIndex = Math.Min(select, lbBoxes.Items.Count - 1);
            ShowSelectedBox();
        }

        private void ShowSelectedBox()
        {
            var box = SelectedBox;
            if (box != null)
                ctrlBox.SetData(box);
            else
                ctrlBox.ClearData();
        }

        private void lbSlides_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshSlide();
            if (SelectedSlide != null)
                exchange.RenderSlide(SelectedSlide);
        }

        private void lbBoxes_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!relabeling)
                ShowSelectedBox();
        }

        private void btnAddSlide_Click(object sender, EventArgs e)
        {
            string name = txbSlideName.Text.Trim();
            if (name == "")
            {
                lblStatus.Text = "Type a slide name first.";
                return;
            }
            report.slides.Add(new Slide { name = name });
            txbSlideName.Text = "";
            RefreshSlides(report.slides.Count - 1);
            lblStatus.Text = $"Slide '{name}' added.";
        }

        private void btnRemoveSlide_Click(object sender, EventArgs e)
        {
            var slide = SelectedSlide;
            if (slide == null)
                return;
            int i = lbSlides.SelectedIndex;
            report.slides.Remove(slide);
            RefreshSlides(i);
        }

        /// <summary>
        /// Adds the bays selected on FrmMain's canonical map ('mac|ip|A0,B17') as keys 'mac.A0',
        /// once each, and puts the controller's line in dummyControllers for the simulator.
        /// </summary>
        private void btnAddSensors_Click(object sender, EventArgs e)
        {
            var slide = SelectedSlide;
            if (slide == null)
            {
                lblStatus.Text = "Select a slide first.";
                return;
            }
            string selected = exchange.FetchSelectedSensors();
            if (string.IsNullOrEmpty(selected))
            {
                lblStatus.Text = "No controller selected.";
                return;
            }
            string[] parts = selected.Split('|');
            string mac = parts[0];
            int added = 0;
            foreach (var name in parts[2].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string key = $"{mac}.{name}";
                if (!slide.sensors.Contains(key))
                {
                    slide.sensors.Add(key);
                    added++;
                }
            }
            if (!report.dummyControllers.Any(line => line.Split(' ').ElementAtOrDefault(1) == mac))
                report.dummyControllers.Add($"state:{new string('0', 80)} {mac} {parts[1]}");

            RefreshSensors();
            lblStatus.Text = $"{added} sensors added.";
        }

        private void btnRemoveSensor_Click(object sender, EventArgs e)
        {
            var slide = SelectedSlide;
            int i = lbSensors.SelectedIndex;
            if (slide == null || i < 0)
                return;
            slide.sensors.RemoveAt(i);
            lbSensors.Items.RemoveAt(i);
        }

        private void btnAddBox_Click(object sender, EventArgs e)
        {
            var slide = SelectedSlide;
            if (slide == null)
            {
                lblStatus.Text = "Select a slide first.";
                return;
            }
            var box = ctrlBox.GetData();
            if (box == null)
            {
                lblStatus.Text = "Type a screen code first.";
                return;
            }
            slide.boxes.Add(box);
            // Nothing stays selected, so what is typed next is a new box, not an edit of this one.
            RefreshBoxes(-1);
            lblStatus.Text = $"Box for screen '{box.displayCode}' added.";
        }

        private void btnRemoveBox_Click(object sender, EventArgs e)
        {
            var box = SelectedBox;
            if (box == null)
                return;
            SelectedSlide.boxes.Remove(box);
            RefreshBoxes(-1);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            exchange.MasterReporter.Save();
            lblStatus.Text = "Saved.";
        }

        /// <summary>
        /// The editor's throttled "box" breath (a worker thread): writes the edit into the selected
        /// box, which keeps its boxGuid.
        /// </summary>
        private void OnBreath(string what, List<object> param)
        {
            if (what != "box" || !IsHandleCreated || IsDisposed)
                return;
            Action action = () =>
            {
                var box = SelectedBox;
                var edit = ctrlBox.GetData();
                if (box == null || edit == null)
                    return;
                box.displayCode = edit.displayCode;
                box.boxCode = edit.boxCode;
                box.purpose = edit.purpose;
                box.direction = edit.direction;
                box.purposeFont = edit.purposeFont;
                box.width = edit.width;
                box.height = edit.height;

                int i = lbBoxes.SelectedIndex;
                string text = BoxText(box);
                if (!text.Equals(lbBoxes.Items[i]))
                {
                    relabeling = true;
                    lbBoxes.Items[i] = text;
                    lbBoxes.SelectedIndex = i;
                    relabeling = false;
                }
            };
            this.Invoke(action);
        }
    }
}
