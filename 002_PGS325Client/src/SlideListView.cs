using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PGS325Client
{
    /// <summary>
    /// A large-icon list view that draws one thumbnail and name per item. The owner supplies both
    /// through RenderImage(width, height, index) and RenderSlideName(index).
    /// </summary>
    public class SlideListView : ListView
    {
        private readonly ImageList thumbCells = new ImageList();

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Func<int, int, int, Image> RenderImage { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Func<int, string> RenderSlideName { get; set; }

        public SlideListView()
        {
            View = View.LargeIcon;
            OwnerDraw = true;
            DoubleBuffered = true;
            // The image list is empty: its size only sets the items' cell size.
            thumbCells.ImageSize = new Size(240, 80);
            LargeImageList = thumbCells;
        }

        /// <summary>
        /// Rebuilds the items for count slides, rendering each thumbnail once, and redraws.
        /// </summary>
        public void RefreshThumbnails(int count)
        {
            BeginUpdate();
            foreach (ListViewItem old in Items)
            {
                (old.Tag as Image)?.Dispose();
            }
            Items.Clear();
            for (int i = 0; i < count; i++)
            {
                ListViewItem item = new ListViewItem(RenderSlideName != null ? RenderSlideName(i) : $"{i}");
                item.Tag = RenderImage?.Invoke(thumbCells.ImageSize.Width, thumbCells.ImageSize.Height, i);
                Items.Add(item);
            }
            EndUpdate();
            Invalidate();
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            Rectangle bounds = e.Bounds;
            if (e.Item.Selected)
                e.Graphics.FillRectangle(SystemBrushes.Highlight, bounds);

            // Thumbnail on top, centred, and the name in the line below it.
            Image img = e.Item.Tag as Image;
            int textHeight = Font.Height + 4;
            if (img != null)
            {
                int x = bounds.X + Math.Max(0, (bounds.Width - img.Width) / 2);
                e.Graphics.DrawImage(img, x, bounds.Y + 2, Math.Min(img.Width, bounds.Width), Math.Min(img.Height, Math.Max(1, bounds.Height - textHeight - 2)));
            }
            Rectangle textRect = new Rectangle(bounds.X, bounds.Bottom - textHeight, bounds.Width, textHeight);
            TextRenderer.DrawText(e.Graphics, e.Item.Text, Font, textRect, e.Item.Selected ? SystemColors.HighlightText : ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
    }
}
