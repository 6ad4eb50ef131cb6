namespace PGS325CL
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    /// <summary>
    /// A horizontal slider for a percent value (10..400). Clicking or dragging on the track
    /// changes Value and raises SliderChanged.
    /// </summary>
    public class Slider : Control
    {
        public const int Minimum = 10;
        public const int Maximum = 400;

        private int _value = 100;
        private bool dragging;

        /// <summary>Raised with the new Value when the user moves the thumb.</summary>
        public event Action<object, int> SliderChanged;

        public Slider()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        /// <summary>Percent, clamped to Minimum..Maximum.</summary>
        public int Value
        {
            get { return _value; }
            set
            {
                _value = Math.Max(Minimum, Math.Min(Maximum, value));
                Invalidate();
            }
        }

        private int Pad { get { return Height / 4; } }
        private int TrackLeft { get { return Pad; } }
        private int TrackRight { get { return Math.Max(TrackLeft + 1, Width - Pad - TextWidth); } }
        private int TextWidth { get { return Height * 2; } }

        private int ValueToX(int v)
        {
            return TrackLeft + (TrackRight - TrackLeft) * (v - Minimum) / (Maximum - Minimum);
        }

        private void SetFromX(int x)
        {
            int v = Minimum + (int)Math.Round((double)(x - TrackLeft) * (Maximum - Minimum) / (TrackRight - TrackLeft));
            int old = _value;
            Value = v;
            if (_value != old)
                SliderChanged?.Invoke(this, _value);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                dragging = true;
                SetFromX(e.X);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragging)
                SetFromX(e.X);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            dragging = false;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            int cy = Height / 2;
            int thumbR = Math.Max(3, Height / 5);
            using (var trackPen = new Pen(Color.DarkGray, Math.Max(2, Height / 12)))
            {
                g.DrawLine(trackPen, TrackLeft, cy, TrackRight, cy);
            }

            int x = ValueToX(_value);
            g.FillEllipse(Brushes.SteelBlue, x - thumbR, cy - thumbR, 2 * thumbR, 2 * thumbR);

            using (var format = new StringFormat() { LineAlignment = StringAlignment.Center })
            using (var brush = new SolidBrush(ForeColor))
            {
                g.DrawString(_value + "%", Font, brush, new RectangleF(TrackRight + Pad, 0, TextWidth, Height), format);
            }
        }
    }
}
