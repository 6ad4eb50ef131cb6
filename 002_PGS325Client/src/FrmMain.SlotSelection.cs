/*
 * Lets admin users pick bays on the controller picture by click, Ctrl+click or rubber-band drag.
 * slots holds the clickable rectangles and names that DrawCanonicalMap rebuilds on each redraw.
 * selectedSlotsIndices holds indices into that list, which FetchSelectedSensors turns into bay
 * names. Mouse handlers change the selection and invalidate the picture, and slotsPanel_Paint
 * draws outlines, the translucent selection and the drag rectangle over the image. isDragging is
 * also set and cleared by the building map's pan handlers.
 */
using PGS325CL.Provider;
using PGS325CL;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace PGS325Client
{
    public partial class FrmMain : IReportExchangeData
    {
        /// <summary>
        /// The same control as picture, assigned in InitSelector.
        /// </summary>
        private PictureBox slotsPanel;
        private bool isDragging;
        private Point dragStart;
        private Rectangle dragRect;
        private List<SlotInfo> slots = new List<SlotInfo>();
        /// <summary>
        /// Indices into slots, meaningful only while slots is unchanged; DrawCanonicalMap clears
        /// both together for this reason.
        /// </summary>
        private List<int> selectedSlotsIndices = new List<int>();
        private Pen selectionPen = new Pen(Color.Blue, 2);
        private Pen dragPen = new Pen(Color.Gray, 1) { DashStyle = DashStyle.Dash };

        /// <summary>
        /// Called from the constructor after InitializeComponent, so picture already exists.
        /// </summary>
        public void InitSelector()
        {
            slotsPanel = picture;
            AttachEventHandlers();
        }
        private void AttachEventHandlers()
        {
            slotsPanel.MouseDown += slotsPanel_MouseDown;
            slotsPanel.MouseMove += slotsPanel_MouseMove;
            slotsPanel.MouseUp += slotsPanel_MouseUp;
            slotsPanel.Paint += slotsPanel_Paint;
        }

        private void ClearSelection()
        {
            selectedSlotsIndices.Clear();
            slotsPanel.Invalidate();
        }

        private void SelectSlot(int index)
        {
            // An index already selected is not added again, so the list holds no duplicates and
            // only a real change invalidates.
            if (!selectedSlotsIndices.Contains(index))
            {
                selectedSlotsIndices.Add(index);
                slotsPanel.Invalidate();
            }
        }

        private void DeselectSlot(int index)
        {
            if (selectedSlotsIndices.Contains(index))
            {
                selectedSlotsIndices.Remove(index);
                slotsPanel.Invalidate();
            }
        }

        private void ToggleSlot(int index)
        {
            if (selectedSlotsIndices.Contains(index))
            {
                selectedSlotsIndices.Remove(index);
            }
            else
            {
                selectedSlotsIndices.Add(index);
            }
            slotsPanel.Invalidate();
        }

        /// <summary>
        /// Replaces the selection; a slot counts if it merely overlaps the rectangle.
        /// </summary>
        private void SelectSlotsInRect(Rectangle rect)
        {
            rect = NormalizeRectangle(rect);

            selectedSlotsIndices.Clear();
            for (int i = 0; i < slots.Count; i++)
            {
                if (rect.IntersectsWith(slots[i].rect))
                {
                    selectedSlotsIndices.Add(i);
                }
            }
            slotsPanel.Invalidate();
        }

        /// <summary>
        /// Turns a negative-size rectangle into the same area with positive size: (100,50,-30,-20)
        /// becomes (70,30,30,20).
        /// </summary>
        private Rectangle NormalizeRectangle(Rectangle rect)
        {
            if (rect.Width < 0)
            {
                rect.X += rect.Width;
                rect.Width = -rect.Width;
            }
            if (rect.Height < 0)
            {
                rect.Y += rect.Height;
                rect.Height = -rect.Height;
            }
            return rect;
        }

        /// <summary>
        /// Returns the first slot whose rectangle contains the point, or -1. Rectangles exclude
        /// their right and bottom edges.
        /// </summary>
        private int HitTest(Point point)
        {
            for (int i = 0; i < slots.Count; i++)
            {
                if (slots[i].rect.Contains(point))
                {
                    return i;
                }
            }
            return -1;
        }

        // ────────────────────────────────────────────────────────────────────────
        // Slot events
        // ────────────────────────────────────────────────────────────────────────

        private void slotsPanel_MouseDown(object sender, MouseEventArgs e)
        {
            // Non-admins get no selection at all.
            if (!BizObject.IsAuthoAdmin)
                return;

            if (e.Button != MouseButtons.Left)
                return;

            bool ctrlPressed = (ModifierKeys & Keys.Control) == Keys.Control;
            int hitIndex = HitTest(e.Location);

            // Ctrl+click toggles one bay and keeps the rest selected; it never starts a drag.
            if (ctrlPressed)
            {
                if (hitIndex >= 0)
                {
                    // Toggle selection when Ctrl is held
                    ToggleSlot(hitIndex);
                }
            }
            else
            {
                // Start a new drag operation
                isDragging = true;
                dragStart = e.Location;
                dragRect = new Rectangle(dragStart, Size.Empty);
            }

            // Capture keeps move and up events arriving while the pointer is outside the picture.
            slotsPanel.Capture = true;
        }

        private void slotsPanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (!BizObject.IsAuthoAdmin)
                return;

            // Only a drag in progress updates the rectangle, which is rebuilt from min and abs
            // values so its size is never negative.
            if (!isDragging)
                return;

            // Update the drag rectangle
            dragRect = new Rectangle(
                Math.Min(dragStart.X, e.X),
                Math.Min(dragStart.Y, e.Y),
                Math.Abs(dragStart.X - e.X),
                Math.Abs(dragStart.Y - e.Y)
            );

            slotsPanel.Invalidate(); // re-draw to show selection rect
        }

        private void slotsPanel_MouseUp(object sender, MouseEventArgs e)
        {
            if (!BizObject.IsAuthoAdmin)
                return;

            // With no drag in progress, a plain left release selects just the bay under the
            // pointer. A Ctrl release does nothing because MouseDown already toggled.
            if (!isDragging)
            {
                // If no drag, this might be a simple click
                // -> let's emulate "HitTest" for single click selection.
                if (e.Button == MouseButtons.Left && (ModifierKeys & Keys.Control) != Keys.Control)
                {
                    int hitIndex = HitTest(e.Location);
                    ClearSelection();
                    if (hitIndex >= 0)
                    {
                        SelectSlot(hitIndex);
                    }
                }
                return;
            }

            // Done dragging
            isDragging = false;
            slotsPanel.Capture = false;

            // We need to decide if this was a quick click or a real drag:
            Rectangle normalized = NormalizeRectangle(dragRect);
            // A drag under 5 px in both directions counts as a click. Pressing at (40,40) and
            // releasing at (43,42) gives 3x2 and selects only the bay under (43,42).
            if (normalized.Width < 5 && normalized.Height < 5)
            {
                // Interpret as single-click selection
                int hitIndex = HitTest(e.Location);
                ClearSelection();
                if (hitIndex >= 0)
                {
                    SelectSlot(hitIndex);
                }
            }
            else
            {
                // Drag selection: find all rectangles intersecting the drag rect
                SelectSlotsInRect(normalized);
            }

            dragRect = Rectangle.Empty;
            slotsPanel.Invalidate(); // re-draw to clear selection rect
        }

        private void slotsPanel_Paint(object sender, PaintEventArgs e)
        {
            // Nothing is drawn while no bays are clickable.
            if (slots.Count() <= 0)
                return;

            var g = e.Graphics;

            // Draw each "slot" as a black rectangle (border).
            foreach (var slot in slots)
            {
                g.DrawRectangle(Pens.Black, slot.rect);
            }

            // Fill selected rectangles with translucent color
            foreach (int idx in selectedSlotsIndices)
            {
                // Selected bays get the blue outline and a 50-alpha blue fill over their black
                // outline.
                var rect = slots[idx].rect;

                // Outline
                g.DrawRectangle(selectionPen, rect);

                // Fill
                using (Brush b = new SolidBrush(Color.FromArgb(50, Color.Blue)))
                {
                    g.FillRectangle(b, rect);
                }
            }

            // If dragging, show the selection rectangle
            if (isDragging && dragRect.Width > 0 && dragRect.Height > 0)
            {
                g.DrawRectangle(dragPen, dragRect);
            }
        }
    }
}
