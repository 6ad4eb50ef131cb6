/*
 * Overlays live bay states on a building plan shown in pbImg inside a scrolling panel. Sensor
 * reports raised through OnStateReported go one at a time into Throttling and come back through
 * OnBuildingMapChanged. They are queued on mapQueue and rendered one batch at a time by
 * DrawBuildingMap on the UI thread. RenderMap copies each sensor's flags onto the matching map
 * slot and adds it to toDrawLocs, which DrawLocations treats as a redraw flag under a lock it
 * shares with paint. Left-drag pans the panel, while Ctrl+wheel and the slider set zoom;
 * isDragging is the same field the slot selector uses.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using PGS325CL;
using ScreenBot;
using Controls;
using System.Drawing.Drawing2D;
using PGS325Client;
using System.Windows.Forms;

namespace PGS325Client
{
    public partial class FrmMain
    {
        // ────────────────────────────────────────────────────────────────────────
        // Building Map
        // ────────────────────────────────────────────────────────────────────────

        private Point initialMouseLocation;
        /// <summary>
        /// Panel scroll position at press time; AutoScrollPosition reads back negative, so
        /// pbImg_MouseMove negates it when writing.
        /// </summary>
        private Point initialAutoScrollPosition;
        /// <summary>
        /// Last screen point seen while dragging, used to drop moves that did not move the pointer.
        /// </summary>
        private Point lastScreenPoint;

        /// <summary>
        /// Loads the project and attaches every map handler. An early return for a missing or empty
        /// project leaves all of them detached, so no later path reaches the null curMap or
        /// mapOrgImage.
        /// </summary>
        private void InitMap()
        {
            mapQueue.Start(true);
            zoom = Config.clientConfig.MapZoom;
            // The slider works in percent: a stored zoom of 1.25 shows as 125.
            sliderZoom.Value = (int)(zoom * 100);

            SimpleLog.Log($"Load as built project({Config.clientConfig.MapFilePath}).");
            MapProject proj = MapProject.OpenProject(Config.clientConfig.MapFilePath);
            if (proj == null || proj.maps.Count() <= 0)
                return;

            // init
            project = proj;
            // Only the first map of the project is shown.
            curMap = project.maps[0];
            // Queueing every slot makes the first DrawLocations call paint the whole map.
            QueueLocs(curMap.slots);

            Throttling.OnBreath += OnBuildingMapChanged;
            OnStateReported += OnStateReported_Map;
            sliderZoom.SliderChanged += OnZoom;
            pbImg.Paint += pbImg_Paint;
            pbImg.MouseDown += pbImg_MouseDown;
            pbImg.MouseMove += pbImg_MouseMove;
            pbImg.MouseUp += pbImg_MouseUp;
            pbImg.MouseWheel += pbImg_MouseWheel;

            // load building master image
            SimpleLog.Log($"Load as built map({curMap.gifPath}).");
            // Held as 32 bpp ARGB: Graphics.FromImage fails on an indexed (GIF) plan.
            using (Bitmap plan = new Bitmap(curMap.gifPath))
                mapOrgImage = new Bitmap(plan);
            // The control gets a clone, so DrawLocations can dispose whatever background it
            // replaces without touching mapOrgImage.
            pbImg.BackgroundImage = (Bitmap)mapOrgImage.Clone();
            // Sizes pbImg to the plan times the saved zoom.
            ZoomRefresh();
        }

        private void OnStateReported_Map(List<Sensor> snrs)
        {
            foreach (var snr in snrs)
            {
                // Each sensor is fired as its own item; RenderMap later casts every element of the
                // batch back to Sensor.
                Throttling.Fire("draw_building_map", snr);
            }
        }


        /// <summary>
        /// OnBreath also delivers the screens tab's events, so only draw_building_map batches are
        /// queued, with DrawBuildingMap as their callback.
        /// </summary>
        private void OnBuildingMapChanged(string what, List<object> param)
        {
            if (what == "draw_building_map")
            {
                mapQueue.Enqueue(param, DrawBuildingMap);
            }
        }

        private void DrawBuildingMap(List<object> sensors)
        {
            var action = new Action(() => {
                // draw sensors
                RenderMap(sensors);

                // The next queued batch is requested only from this delayed callback, so batches
                // are spaced out instead of drawn back to back. If the form is disposed the action
                // never runs and nothing requests the next one.
                Timeout.Set(1000, p=> { mapQueue.ProcessNext(); return 0; });
            });

            // Invoke blocks the queue's thread until the UI thread has finished rendering.
            if (!IsDisposed)
                this.Invoke(action);
        }

        private void RenderMap(List<object> sensors)
        {
            SimpleLog.Log($"DrawBuildingMap({sensors.Count()})");

            if (project == null || curMap == null)
                return;

            // Sensors whose key has no slot on the current map are logged and dropped; three
            // sensors with one unknown key yield two slots.
            var slots = sensors.Where(s =>
            {
                var snr = (Sensor)s;
                var slot = curMap.GetSlotByKey(snr.key);
                if (slot == null)
                    SimpleLog.Log("LocationNotFound("+snr.key+")");
                return slot != null;
            }).Select(s =>
            {
                var snr = (Sensor)s;
                var slot = curMap.GetSlotByKey(snr.key);
                // The map's own slot objects are updated in place, so their state persists for
                // every later full redraw.
                slot.isOnline = snr.isOnline;
                slot.isOccupied = snr.isOccupied;
                return slot;
            }).ToList();

            using (Graphics g = pbImg.CreateGraphics())
            {
                // cache locations
                QueueLocs(slots);

                // draw locations
                DrawLocations(g);
            }
        }

        private void QueueLocs(List<MapLocation> locs)
        {
            // Paint and rendering both touch toDrawLocs. Duplicates do no harm because only a
            // non-empty list matters.
            lock (toDrawLocs)
            {
                foreach (var loc in locs) {
                    toDrawLocs.Add(loc);
                }
            }
        }
        private void DrawLocations(Graphics graphics)
        {
            lock (toDrawLocs)
            {
                // Each draw starts from a fresh copy of the original plan and, when locations are
                // pending, draws every slot of the map in its current state and clears the pending
                // list. The background changes only when something was pending.
                Bitmap img = (Bitmap)mapOrgImage.Clone();

                using (Graphics graphicsImage = Graphics.FromImage(img))
                {
                    if (toDrawLocs != null && toDrawLocs.Count() > 0) {
                        SimpleLog.Log($"Draw as built map locations({toDrawLocs.Count()}).");
                        // Every slot of curMap is drawn, not just the queued ones, because the
                        // copy starts from the bare plan; the outline is drawn first, then the
                        // fill.
                        foreach (var loc in curMap.slots) {
                            graphicsImage.DrawPath(loc.StatePen, loc.path);
                            graphicsImage.FillPath(loc.StateBrush, loc.path);
                        }
                        toDrawLocs.Clear();
                        // apply
                        Image shown = pbImg.BackgroundImage;
                        pbImg.BackgroundImage = img;
                        // The old background is disposed only after the control holds the new one.
                        shown?.Dispose();
                    }
                }
                // The copy is released when nothing was pending.
                if (pbImg.BackgroundImage != img)
                    img.Dispose();
            }
        }

        /// <summary>
        /// Each paint tries DrawLocations, so pending slots become the background at the next paint
        /// even if no render ran.
        /// </summary>
        private void pbImg_Paint(object sender, PaintEventArgs e)
        {
            if (project == null || curMap == null)
                return;

            DrawLocations(e.Graphics);
        }

        private void pbImg_MouseDown(object sender, MouseEventArgs e)
        {
            // mouseEvents is a string used only as the lock for these handlers.
            lock(mouseEvents) {
                Panel p = (Panel)pbImg.Parent;
                if (e.Button == MouseButtons.Left)
                {
                    isDragging = true;
                    // Every later move measures from this start point, not from the previous move.
                    lastScreenPoint = pbImg.PointToScreen(e.Location);
                    initialMouseLocation = lastScreenPoint;
                    initialAutoScrollPosition = p.AutoScrollPosition;
                    p.Cursor = Cursors.SizeAll;
                }
            }
        }

        private void pbImg_MouseUp(object sender, MouseEventArgs e)
        {
            lock(mouseEvents) {
                Panel p = (Panel)pbImg.Parent;
                if (e.Button == MouseButtons.Left)
                {
                    isDragging = false;
                    p.Cursor = Cursors.Default;
                }
            }
        }

        private void pbImg_MouseMove(object sender, MouseEventArgs e)
        {
            lock(mouseEvents) {
                // Moves are dropped until scrollElapsing reports its interval has passed, which
                // limits how often the panel scrolls.
                if (!scrollElapsing.TimeElapsed())
                    return;

                Panel p = (Panel)pbImg.Parent;
                if (isDragging)
                {
                    Point currentScreenPoint = pbImg.PointToScreen(e.Location);
                    if (currentScreenPoint.Equals(lastScreenPoint))
                        return;
                    lastScreenPoint = currentScreenPoint;

                    // Calculate delta on the screen: the box itself moves while it scrolls.
                    int deltaX = currentScreenPoint.X - initialMouseLocation.X;
                    int deltaY = currentScreenPoint.Y - initialMouseLocation.Y;

                    // Example: pressed at screen (500,300) with AutoScrollPosition (-200,-80). A
                    // move to (512,290) gives max(12,10)=12, under 20, so nothing scrolls. A move
                    // to (530,300) sets (170,80), pulling the content 30 px with the pointer.
                    int iThreshold = 20;
                    if (Math.Max(Math.Abs(deltaX), Math.Abs(deltaY)) < iThreshold)
                        return;

                    p.AutoScrollPosition = new Point(-initialAutoScrollPosition.X - deltaX, -initialAutoScrollPosition.Y - deltaY); //Arguments need to be negative
                }
            }
        }

        private void pbImg_MouseWheel(object sender, MouseEventArgs e)
        {
            lock(mouseEvents) {
                if (!zoomElapsing.TimeElapsed())
                    return;

                // Without Ctrl the wheel is ignored. Each accepted notch changes zoom by 0.1
                // whatever the size of e.Delta.
                if (Form.ModifierKeys.HasFlag(Keys.Control))
                {
                    if (e.Delta > 0)
                    {
                        zoom += 0.1f;
                    }
                    else
                    {
                        zoom -= 0.1f;
                    }
                    ZoomRefresh();
                }
            }
        }

        private void OnZoom(object sender, int e)
        {
            // Slider percent to factor: 150 becomes 1.5.
            zoom = (float)e / 100;
            ZoomRefresh();
        }

        private void ZoomRefresh()
        {
            // Only a lower bound is enforced: zoom stops at 0.1 but has no upper limit.
            if (zoom < 0.1f)
                zoom = 0.1f;

            using (Graphics g = pbImg.CreateGraphics())
            {
                g.ScaleTransform(zoom, zoom);
                // A 2000x1200 plan at 0.5 gives a 1000x600 box. The designer sets
                // BackgroundImageLayout to Zoom, so the image scales to the box and the panel's
                // scroll range follows.
                pbImg.Width = (int)(mapOrgImage.Width * zoom);
                pbImg.Height = (int)(mapOrgImage.Height * zoom);
            }
        }
    }
}
