/*
 * A button that reserves a strip at its right edge for a drop-down menu. A left press inside the
 * strip opens SplitMenuStrip under the button, and the flag it sets makes OnClick swallow the
 * click that follows. OnPaint draws the divider and arrow only while a menu is assigned, and draws
 * SubText in a smaller font along the bottom.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Gecko
{
    /// <summary>
    /// A button with a second, smaller line of text (SubText) and a drop-down arrow at its right
    /// edge; a press on the arrow opens SplitMenuStrip below the button instead of clicking it.
    /// </summary>
    public class SplitButton : Button
    {
        /// <summary>
        /// Width in pixels of the arrow zone at the right edge.
        /// </summary>
        private const int SplitWidth = 18;
        private string m_szSubText = "";
        /// <summary>
        /// Set by OnMouseDown for a press in the arrow zone and cleared by the next OnClick.
        /// </summary>
        private bool m_bMenuPress;

        public ContextMenuStrip SplitMenuStrip { get; set; }

        public string SubText
        {
            get { return m_szSubText; }
            set { m_szSubText = value ?? ""; Invalidate(); }
        }

        private bool InSplit(Point pt)
        {
            // With no menu there is no arrow zone. For example, at Width 100 the zone is X 82 to
            // 99.
            return SplitMenuStrip != null && pt.X >= Width - SplitWidth;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            m_bMenuPress = e.Button == MouseButtons.Left && InSplit(e.Location);
            if (m_bMenuPress)
            {
                // The base OnMouseDown is skipped for this press.
                SplitMenuStrip.Show(this, new Point(0, Height));
                return;
            }
            base.OnMouseDown(e);
        }

        protected override void OnClick(EventArgs e)
        {
            // Drops exactly one click after a menu press, so the button's Click does not fire as
            // well.
            if (m_bMenuPress)
            {
                m_bMenuPress = false;
                return;
            }
            base.OnClick(e);
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            Graphics g = pevent.Graphics;
            Color fore = Enabled ? ForeColor : SystemColors.GrayText;
            if (SplitMenuStrip != null)
            {
                int x = Width - SplitWidth;
                using (Pen pen = new Pen(SystemColors.ControlDark))
                    g.DrawLine(pen, x, 6, x, Height - 6);
                int cx = x + SplitWidth / 2, cy = Height / 2;
                using (Brush b = new SolidBrush(fore))
                    g.FillPolygon(b, new[] { new Point(cx - 4, cy - 2), new Point(cx + 4, cy - 2), new Point(cx, cy + 3) });
            }
            if (m_szSubText.Length > 0)
            {
                // 60 % of the button's font size, but at least 6 points; for example, 9 pt gives
                // 5.4, which is raised to 6.
                using (Font f = new Font(Font.FontFamily, Math.Max(6f, Font.Size * 0.6f), FontStyle.Regular))
                {
                    // The band ends 3 pixels above the bottom edge and leaves out the arrow zone,
                    // so the text is centred in the button's face.
                    Rectangle r = new Rectangle(0, Height - f.Height - 3, Width - (SplitMenuStrip != null ? SplitWidth : 0), f.Height);
                    TextRenderer.DrawText(g, m_szSubText, f, r, fore, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }
            }
        }
    }
}
