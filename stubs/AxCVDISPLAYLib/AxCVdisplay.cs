// Stand-in for the CVB display ActiveX control wrapper (AxCVDISPLAYLib.AxCVdisplay), written for this project:
// a plain UserControl that draws the Cvb image behind Image aspect-fit, with a status line.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace AxCVDISPLAYLib
{
    public delegate void _DCVdisplayEvents_MouseDownEventHandler(object sender, _DCVdisplayEvents_MouseDownEvent e);

    public class _DCVdisplayEvents_MouseDownEvent
    {
        public short button, shift;
        public int x, y;
        public _DCVdisplayEvents_MouseDownEvent(short button, short shift, int x, int y) { this.button = button; this.shift = shift; this.x = x; this.y = y; }
    }

    public class AxCVdisplay : UserControl, ISupportInitialize
    {
        readonly object sync = new object();
        long image;
        string userText;
        bool statusImageSize;
        byte[] pixels;
        Bitmap cache;

        public AxCVdisplay()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
            BackColor = Color.Black;
        }

        /// <summary>Cvb image handle shown (0 = none); like the CVB display it holds a reference to the image until replaced.</summary>
        public long Image { get { lock (sync) return image; } set { lock (sync) { Cvb.Img.AddRef(new IntPtr(value)); Cvb.Img.Release(new IntPtr(image)); image = value; } Refresh(); } }
        /// <summary>
        /// LeftButtonMode is only stored here, and a left click does no zooming, scrolling or other
        /// work. In the CVB display, this mode chooses what the left mouse button does.
        /// </summary>
        public CVDISPLAYLib.LeftButtonMode LeftButtonMode { get; set; }
        public bool StatusImageSize { get { return statusImageSize; } set { statusImageSize = value; Refresh(); } }
        /// <summary>
        /// DirectDrawEnabled is only stored here, and drawing always goes through GDI+. The CVB
        /// display switches to DirectDraw rendering when this is set.
        /// </summary>
        public bool DirectDrawEnabled { get; set; }
        public string StatusUserText { get { lock (sync) return userText; } set { lock (sync) userText = value; Refresh(); } }
        /// <summary>
        /// Nothing is saved to or loaded from OcxState here. In an AxHost wrapper, it carries the
        /// control's persisted state.
        /// </summary>
        public AxHost.State OcxState { get; set; }

        public event _DCVdisplayEvents_MouseDownEventHandler MouseDownEvent;

        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>Repaints later on the UI thread; callable from any thread, never blocks.</summary>
        public override void Refresh()
        {
            if (!IsHandleCreated || IsDisposed) return;
            if (InvokeRequired) { try { BeginInvoke((MethodInvoker)Invalidate); } catch (InvalidOperationException) { } }
            else Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            short button = (short)(e.Button == MouseButtons.Left ? 1 : e.Button == MouseButtons.Right ? 2 : e.Button == MouseButtons.Middle ? 4 : 0);
            short shift = (short)(((ModifierKeys & Keys.Shift) != 0 ? 1 : 0) | ((ModifierKeys & Keys.Control) != 0 ? 2 : 0) | ((ModifierKeys & Keys.Alt) != 0 ? 4 : 0));
            MouseDownEvent?.Invoke(this, new _DCVdisplayEvents_MouseDownEvent(button, shift, e.X, e.Y));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            g.Clear(BackColor);
            long h;
            string text;
            lock (sync) { h = image; text = userText; }
            Rectangle area = ClientRectangle;
            int statusHeight = statusImageSize || !string.IsNullOrEmpty(text) ? Font.Height + 4 : 0;
            area.Height -= statusHeight;
            int w = 0, ht = 0;
            if (h != 0 && Cvb.Img.CopyPixels(new IntPtr(h), ref pixels, out w, out ht, out int planes, out int pitch) && area.Height > 0)
            {
                var fmt = planes == 3 ? PixelFormat.Format24bppRgb : PixelFormat.Format8bppIndexed;
                if (cache == null || cache.Width != w || cache.Height != ht || cache.PixelFormat != fmt)
                {
                    cache?.Dispose();
                    cache = new Bitmap(w, ht, fmt);
                    if (planes == 1)
                    {
                        var pal = cache.Palette;
                        for (int i = 0; i < 256; i++) pal.Entries[i] = Color.FromArgb(i, i, i);
                        cache.Palette = pal;
                    }
                }
                var bd = cache.LockBits(new Rectangle(0, 0, w, ht), ImageLockMode.WriteOnly, fmt);
                for (int y = 0; y < ht; y++) Marshal.Copy(pixels, y * pitch, bd.Scan0 + y * bd.Stride, Math.Min(pitch, bd.Stride));
                cache.UnlockBits(bd);
                float s = Math.Min((float)area.Width / w, (float)area.Height / ht);
                int dw = (int)(w * s), dh = (int)(ht * s);
                g.DrawImage(cache, area.X + (area.Width - dw) / 2, area.Y + (area.Height - dh) / 2, dw, dh);
            }
            if (statusHeight > 0)
            {
                string status = (statusImageSize && w > 0 ? w + " x " + ht + "  " : "") + text;
                g.FillRectangle(SystemBrushes.Control, 0, area.Bottom, Width, statusHeight);
                TextRenderer.DrawText(g, status, Font, new Point(2, area.Bottom + 2), SystemColors.ControlText);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) { cache?.Dispose(); lock (sync) { Cvb.Img.Release(new IntPtr(image)); image = 0; } }
            base.Dispose(disposing);
        }
    }
}
