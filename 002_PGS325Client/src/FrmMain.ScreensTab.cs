/*
 * Keeps screensList, the screen devices reported by the Agent, and shows them as thumbnails in
 * slvScreens. The full list is requested once through session.GetScreens. Its '|' separated reply
 * and later single reports are merged by deviceId under a lock on screensList. Merges and sensor
 * state reports fire throttled events, and OnScreensListChanged answers both by passing the item
 * count to the list view. The view then calls RenderSlideThumbnail and RenderSlideName per index,
 * and these look the device up in the reporter.
 */
using Controls;
using PGS325CL;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace PGS325Client
{
    public partial class FrmMain
    {
        // ────────────────────────────────────────────────────────────────────────
        // Screens Tab
        // ────────────────────────────────────────────────────────────────────────

        private void InitScreensList()
        {
            // The list view draws through these callbacks, passing an index into screensList.
            slvScreens.RenderImage = RenderSlideThumbnail;
            slvScreens.RenderSlideName = RenderSlideName;

            RefreshScreensSlidesList();
            Throttling.OnBreath += OnScreensListChanged;
            OnStateReported += OnStateReported_Screens;
        }

        /// <summary>
        /// The sensor list is not used: any state report only asks for a thumbnail refresh, since
        /// free-space counts may have changed.
        /// </summary>
        private void OnStateReported_Screens(List<Sensor> snrs)
        {
            Throttling.Fire("state_reported", null);
        }

        private void LoadFirstTimeScreens()
        {
            SimpleLog.Log($"Ask screens from Agent.");
            session.GetScreens(OnScreens);
        }

        /// <summary>
        /// A full reply replaces the list: it is cleared, then every non-empty '|' separated entry
        /// is merged as a single report.
        /// </summary>
        public void OnScreens(PGSProtocol req, PGSProtocol res)
        {
            lock (screensList)
                screensList.Clear();
            var devs = res.response.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var d in devs)
            {
                OnScreenReported(d);
            }
        }

        public void OnScreenReported(string deviceInfoJson)
        {
            if (string.IsNullOrEmpty(deviceInfoJson))
                return;

            lock (screensList)
            {
                ScreenDeviceInfo info = ScreenDeviceInfo.FromJson(deviceInfoJson);
                SimpleLog.Log($"DeviceReported: {info.deviceId} | {info.ip} | {info.port} | {info.isOnLine}");

                var l = (from d in screensList where d.deviceId == info.deviceId select d).ToList();
                var d1 = l.Count()>0?l[0] : new ScreenDeviceInfo();
                d1.deviceId = info.deviceId;
                // A report with port 0 updates only the online flag and keeps the last known ip
                // and port.
                if (info.port != 0)
                {
                    d1.ip = info.ip;
                    d1.port = info.port;
                }
                d1.isOnLine = info.isOnLine;
                // New deviceIds are appended, so the list keeps first-report order.
                if (l.Count <= 0)
                    screensList.Add(d1);

                Throttling.Fire("dev_reported", null);
            }
        }

        /// <summary>
        /// Both event names lead to the same refresh, run on the UI thread; any other name arriving
        /// through OnBreath is ignored.
        /// </summary>
        private void OnScreensListChanged(string what, List<object> param)
        {
            var action = new Action(() => {
                switch (what)
                {
                    case "dev_reported":
                    case "state_reported":
                        RefreshScreensSlidesList();
                        break;
                }
            });

            if (!IsDisposed)
                this.Invoke(action);
        }

        // Refresh the listview (this will trigger draw the list)
        private void RefreshScreensSlidesList()
        {
            slvScreens.RefreshThumbnails(screensList.Count());
        }

        // Render thumbnails, slide names
        private Image RenderSlideThumbnail(int w, int h, int index)
        {
            string deviceId = screensList[index].deviceId;

            // A device the reporter knows is drawn from its first box with that slide's free-space
            // count. Any other device gets a box labelled with ip and online state and a fixed
            // count.
            List<QData> qdat = reporter.FindBoxesByDisplayCode(deviceId);
            Bitmap boxImage;
            if (qdat != null && qdat.Count() >0)
            {
                int spaces = reporter.GetFreeSpacesForSlide(qdat[0].slide);
                DisplayBox box = qdat[0].box;
                boxImage = Reporter.RenderBox(spaces, box);
            }
            else
            {
                DisplayBox box = new DisplayBox()
                {
                    displayCode = deviceId,
                    purpose = $"{screensList[index].ip}:{screensList[index].Online}"
                };
                boxImage = Reporter.RenderBox(774, box);
            }

            // The box image is disposed once ResizeToFit has copied it. The tile is LightGreen
            // when online and MistyRose when not.
            using (boxImage)
                return ResizeToFit(boxImage, w, h, screensList[index].isOnLine ? Color.LightGreen : Color.MistyRose);
        }

        private string RenderSlideName(int index)
        {
            string deviceId = screensList[index].deviceId;

            List<QData> qdat = reporter.FindBoxesByDisplayCode(deviceId);
            if (qdat != null && qdat.Count() > 0)
            {
                // Only reporter-known devices show ip and online state in their name.
                return $"{deviceId}:{screensList[index].ip}:{screensList[index].Online}";
            }
            else
            {
                return deviceId;
            }
        }

        private Image ResizeToFit(Image img, int liw, int lih, Color bgColor)
        {
            int width = img.Width;
            int height = img.Height;

            // Aspect ratio is kept and the image centred. An 800x400 image in a 200x150 tile gives
            // ratio 0.25, a 200x100 image at (0,25) and a border 5 px wide.
            float ratio = Math.Min((float)liw / width, (float)lih / height);
            int newWidth = (int)(width * ratio);
            int newHeight = (int)(height * ratio);

            int x = (liw - newWidth) / 2;
            int y = (lih - newHeight) / 2;

            Bitmap bg = new Bitmap(liw, lih);
            using (var g = Graphics.FromImage(bg))
            {
                g.Clear(Color.Transparent);
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;

                // fill with backColor
                Brush brush = new SolidBrush(bgColor);
                g.FillRectangle(brush, new Rectangle(0, 0, liw, lih));
                brush.Dispose();

                // draw original image
                g.DrawImage(img, x, y, newWidth, newHeight);

                // draw border

                Rectangle rect = new Rectangle(0, 0, liw, lih);
                Pen pen = new Pen(bgColor, 20 * ratio);
                g.DrawRectangle(pen, rect);
                pen.Dispose();
            }

            // The caller owns the returned bitmap.
            return bg;
        }
    }
}
