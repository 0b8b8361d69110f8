// Stand-in for Advantech.Graph.AdamLight of the outside user-control library: an on/off lamp that
// the I/O forms put beside each digital channel. Value switches it on or off; it paints itself with
// GDI+ in the shape Style names and in LightOnColor or LightOffColor.
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Advantech.Graph
{
    /// <summary>Shape of an AdamLight.</summary>
    public enum LightStyle
    {
        Round,
        Rounded,
        Circular,
        Circle,
        Rectanle,
        RoundRedGreen,
        AdamLed
    }

    public class AdamLight : Control
    {
        private bool m_value;
        private LightStyle m_style;
        private Color m_onColor = Color.Lime;
        private Color m_offColor = Color.DarkGreen;

        public AdamLight()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
                | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
            Size = new Size(16, 16);
        }

        /// <summary>True lights the lamp.</summary>
        [DefaultValue(false)]
        public bool Value
        {
            get { return m_value; }
            set { if (m_value != value) { m_value = value; Invalidate(); } }
        }

        public LightStyle Style
        {
            get { return m_style; }
            set { m_style = value; Invalidate(); }
        }

        public Color LightOnColor
        {
            get { return m_onColor; }
            set { m_onColor = value; Invalidate(); }
        }

        public Color LightOffColor
        {
            get { return m_offColor; }
            set { m_offColor = value; Invalidate(); }
        }

        /// <summary>Registration text the designer stores with the control; kept, not checked.</summary>
        [DefaultValue("")]
        public string Registration { get; set; } = "";

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            Rectangle r = new Rectangle(1, 1, Width - 3, Height - 3);
            if (r.Width <= 0 || r.Height <= 0) return;

            Color fill = m_value ? m_onColor : m_offColor;
            if (m_style == LightStyle.RoundRedGreen)
                fill = m_value ? Color.Lime : Color.Red;

            using (SolidBrush brush = new SolidBrush(fill))
            using (Pen border = new Pen(Color.DimGray))
            {
                switch (m_style)
                {
                    case LightStyle.Rectanle:
                        g.FillRectangle(brush, r);
                        g.DrawRectangle(border, r);
                        break;
                    case LightStyle.Rounded:
                        using (GraphicsPath path = RoundedRect(r, System.Math.Min(r.Width, r.Height) / 4))
                        {
                            g.FillPath(brush, path);
                            g.DrawPath(border, path);
                        }
                        break;
                    case LightStyle.Circle:
                    case LightStyle.Circular:
                        // A circle keeps its round shape in a control that is not square.
                        int d = System.Math.Min(r.Width, r.Height);
                        Rectangle c = new Rectangle(r.X + (r.Width - d) / 2, r.Y + (r.Height - d) / 2, d, d);
                        g.FillEllipse(brush, c);
                        g.DrawEllipse(border, c);
                        break;
                    case LightStyle.AdamLed:
                        g.FillEllipse(brush, r);
                        g.DrawEllipse(border, r);
                        // A small highlight makes a lit LED stand out from an unlit one.
                        if (m_value)
                        {
                            Rectangle h = new Rectangle(r.X + r.Width / 4, r.Y + r.Height / 5, r.Width / 3, r.Height / 4);
                            using (SolidBrush hl = new SolidBrush(Color.FromArgb(160, Color.White)))
                                g.FillEllipse(hl, h);
                        }
                        break;
                    default:
                        g.FillEllipse(brush, r);
                        g.DrawEllipse(border, r);
                        break;
                }
            }
        }

        private static GraphicsPath RoundedRect(Rectangle r, int radius)
        {
            int d = System.Math.Max(2, radius * 2);
            GraphicsPath path = new GraphicsPath();
            path.AddArc(r.X, r.Y, d, d, 180, 90);
            path.AddArc(r.Right - d, r.Y, d, d, 270, 90);
            path.AddArc(r.Right - d, r.Bottom - d, d, d, 0, 90);
            path.AddArc(r.X, r.Bottom - d, d, d, 90, 90);
            path.CloseFigure();
            return path;
        }
    }
}
