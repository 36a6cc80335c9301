// Stand-in for the Common Vision Blox camera SDK (Cvb.Image, Cvb.SharedImg), written for this project.
// An IMG handle points at an unmanaged header laid out as in /work/brief/cvbimage.md (stubs/native/cvbimage.h).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: InternalsVisibleTo("AxCVDISPLAYLib")]

namespace Cvb
{
    /// <summary>
    /// Simulates the Cvb image calls over unmanaged images. Each IMG wraps a pointer to a 40-byte
    /// header that Img.Alloc fills: magic, reference count 1, width, height, planes, 4-byte-aligned
    /// pitch, data pointer and an ownership flag. Img also records each header in a live table
    /// guarded by one lock. Loading, creating and duplicating images all allocate through
    /// Img.Alloc. The queries check the table first and give 0 or false for a handle not in it.
    /// ReleaseObj frees the header once its count reaches 0.
    /// </summary>
    public static class Image
    {
        public struct IMG
        {
            internal IntPtr h;
            /// <summary>Wraps a handle; a natively created image (valid magic) is adopted into the live table.</summary>
            public IMG(IntPtr p) { h = p; Img.Adopt(p); }
            internal static IMG Of(IntPtr p) { IMG i; i.h = p; return i; }
            public static readonly IMG INVALID = default(IMG);
            public IntPtr ToIntPtr() => h;
            public static implicit operator IMG(long v) => Of(new IntPtr(v));
            public static implicit operator long(IMG i) => i.h.ToInt64();
            public static implicit operator OBJ(IMG i) => new OBJ(i.h);
            public static implicit operator IMG(SharedImg s) => s == null ? default(IMG) : s.Img;
            public static bool operator ==(IMG a, IMG b) => a.h == b.h;
            public static bool operator !=(IMG a, IMG b) => a.h != b.h;
            public override bool Equals(object o) => o is IMG i && i.h == h;
            public override int GetHashCode() => h.GetHashCode();
        }

        public struct OBJ
        {
            internal IntPtr h;
            public OBJ(IntPtr p) { h = p; }
            public IntPtr ToIntPtr() => h;
            public static explicit operator IntPtr(OBJ o) => o.h;
            public static explicit operator long(OBJ o) => o.h.ToInt64();
        }

        /// <summary>Parallelogram P0 (X0,Y0), P1 bottom-left (X1,Y1), P2 top-right (X2,Y2); used axis-aligned.</summary>
        public struct TArea { public double X0, Y0, X1, Y1, X2, Y2; }

        public static bool LoadImageFile(string file, out IMG img)
        {
            img = default(IMG);
            try
            {
                file = file.Replace('\\', Path.DirectorySeparatorChar);
                if (string.Equals(Path.GetExtension(file), ".vin", StringComparison.OrdinalIgnoreCase))
                    return Driver.SimulatedCamera.Open(file, out img);
                using (var src = new Bitmap(file))
                {
                    int w = src.Width, h = src.Height;
                    bool grey = src.PixelFormat == PixelFormat.Format8bppIndexed;
                    IntPtr p = Img.Alloc(w, h, grey ? 1 : 3);
                    using (var bmp = grey ? (Bitmap)src.Clone() : new Bitmap(w, h, PixelFormat.Format24bppRgb))
                    {
                        if (!grey) using (var g = Graphics.FromImage(bmp)) g.DrawImage(src, 0, 0, w, h);
                        var bd = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, bmp.PixelFormat);
                        int pitch = Img.Pitch(p), n = Math.Min(pitch, Math.Abs(bd.Stride));
                        var row = new byte[n];
                        var pal = grey ? bmp.Palette.Entries : null;
                        for (int y = 0; y < h; y++)
                        {
                            Marshal.Copy(bd.Scan0 + y * bd.Stride, row, 0, n);
                            if (grey) for (int x = 0; x < w; x++) { Color c = pal[row[x]]; row[x] = (byte)((c.R * 77 + c.G * 151 + c.B * 28) >> 8); }
                            Marshal.Copy(row, 0, Img.Data(p) + y * pitch, n);
                        }
                        bmp.UnlockBits(bd);
                    }
                    img = IMG.Of(p);
                    return true;
                }
            }
            catch (Exception) { return false; }
        }

        public static bool WriteImageFile(IMG img, string file)
        {
            try
            {
                byte[] buf = null;
                if (!Img.CopyPixels(img.h, ref buf, out int w, out int h, out int planes, out int pitch)) return false;
                using (var bmp = new Bitmap(w, h, PixelFormat.Format24bppRgb))
                {
                    var bd = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
                    var row = new byte[w * 3];
                    for (int y = 0; y < h; y++)
                    {
                        if (planes == 3) Buffer.BlockCopy(buf, y * pitch, row, 0, w * 3);
                        else for (int x = 0; x < w; x++) row[3 * x] = row[3 * x + 1] = row[3 * x + 2] = buf[y * pitch + x];
                        Marshal.Copy(row, 0, bd.Scan0 + y * bd.Stride, row.Length);
                    }
                    bmp.UnlockBits(bd);
                    bmp.Save(file, ImageFormat.Bmp);
                }
                return true;
            }
            catch (Exception) { return false; }
        }

        public static bool CreateGenericImage(int dimension, int width, int height, bool rgb, out IMG img)
        {
            img = (dimension == 1 || dimension == 3) && width > 0 && height > 0 ? IMG.Of(Img.Alloc(width, height, dimension)) : default(IMG);
            return img.h != IntPtr.Zero;
        }

        public static bool CreateDuplicateImage(IMG src, out IMG dst)
        {
            dst = IMG.Of(Img.Duplicate(src.h));
            return dst.h != IntPtr.Zero;
        }

        public static bool CreateDuplicateImage(IMG src, out SharedImg dst)
        {
            bool ok = CreateDuplicateImage(src, out IMG d);
            dst = ok ? new SharedImg { Img = d } : null;
            return ok;
        }

        /// <summary>Copies the rectangle left X0, top Y0, width X2-X0, height Y1-Y0 of plane sPlane to (x,y) in plane dPlane, clipped.</summary>
        public static unsafe bool CopyImageArea(IMG src, IMG dst, int sPlane, int dPlane, TArea a, double x, double y)
        {
            lock (Img.Sync)
            {
                if (!Img.IsLive(src.h) || !Img.IsLive(dst.h)) return false;
                int sw = Img.Width(src.h), sh = Img.Height(src.h), sp = Img.Planes(src.h), spt = Img.Pitch(src.h);
                int dw = Img.Width(dst.h), dh = Img.Height(dst.h), dp = Img.Planes(dst.h), dpt = Img.Pitch(dst.h);
                if (sPlane >= sp || dPlane >= dp) return false;
                int l = (int)a.X0, t = (int)a.Y0, w = (int)(a.X2 - a.X0), h = (int)(a.Y1 - a.Y0), dx = (int)x, dy = (int)y;
                byte* s = (byte*)Img.Data(src.h) + (sp == 3 ? 2 - sPlane : 0), d = (byte*)Img.Data(dst.h) + (dp == 3 ? 2 - dPlane : 0);
                for (int r = 0; r < h; r++)
                {
                    int sy = t + r, ty = dy + r;
                    if (sy < 0 || sy >= sh || ty < 0 || ty >= dh) continue;
                    for (int c = 0; c < w; c++)
                    {
                        int sx = l + c, tx = dx + c;
                        if (sx >= 0 && sx < sw && tx >= 0 && tx < dw) d[ty * dpt + tx * dp] = s[sy * spt + sx * sp];
                    }
                }
                return true;
            }
        }

        public static int ImageWidth(IMG img) { lock (Img.Sync) return Img.IsLive(img.h) ? Img.Width(img.h) : 0; }
        public static int ImageHeight(IMG img) { lock (Img.Sync) return Img.IsLive(img.h) ? Img.Height(img.h) : 0; }
        public static int ImageDimension(IMG img) { lock (Img.Sync) return Img.IsLive(img.h) ? Img.Planes(img.h) : 0; }
        public static bool IsImage(OBJ obj) { lock (Img.Sync) return Img.IsLive(obj.h); }
        /// <summary>Returns the current reference count (0 for an invalid handle); it does not change it.</summary>
        public static int RefCount(OBJ obj) { lock (Img.Sync) return Img.IsLive(obj.h) ? Marshal.ReadInt32(obj.h, 4) : 0; }
        public static bool ReleaseObj(OBJ obj) => Img.Release(obj.h);
    }

    public class SharedImg : IDisposable
    {
        internal Image.IMG Img;
        public void Dispose() { Cvb.Image.ReleaseObj(Img); Img = default(Image.IMG); }
    }

    /// <summary>Live handle table and header access (offsets per cvbimage.md). All access runs under Sync.</summary>
    internal static class Img
    {
        internal const int Magic = 0x43564249, HeaderSize = 40;
        internal static readonly object Sync = new object();
        static readonly Dictionary<IntPtr, Driver.SimPort> live = new Dictionary<IntPtr, Driver.SimPort>();

        internal static int Width(IntPtr h) => Marshal.ReadInt32(h, 8);
        internal static int Height(IntPtr h) => Marshal.ReadInt32(h, 12);
        internal static int Planes(IntPtr h) => Marshal.ReadInt32(h, 16);
        internal static int Pitch(IntPtr h) => Marshal.ReadInt32(h, 20);
        internal static IntPtr Data(IntPtr h) => Marshal.ReadIntPtr(h, 24);
        internal static void SetData(IntPtr h, IntPtr d) => Marshal.WriteIntPtr(h, 24, d);
        internal static bool IsLive(IntPtr h) => h != IntPtr.Zero && live.ContainsKey(h);
        internal static Driver.SimPort PortOf(IntPtr h) { lock (Sync) return IsLive(h) ? live[h] : null; }

        /// <summary>New image, ref count 1; data is allocated (zeroed) unless a camera ring slot is given.</summary>
        internal static IntPtr Alloc(int w, int h, int planes, IntPtr data = default(IntPtr), Driver.SimPort port = null)
        {
            int pitch = (w * planes + 3) & ~3;
            IntPtr p = Marshal.AllocHGlobal(HeaderSize);
            bool owns = data == IntPtr.Zero;
            if (owns) { data = Marshal.AllocHGlobal(pitch * h); Zero(data, pitch * h); }
            int[] f = { Magic, 1, w, h, planes, pitch };
            for (int i = 0; i < f.Length; i++) Marshal.WriteInt32(p, 4 * i, f[i]);
            Marshal.WriteIntPtr(p, 24, data);
            Marshal.WriteInt32(p, 32, owns ? 1 : 0);
            Marshal.WriteInt32(p, 36, 0);
            lock (Sync) live[p] = port;
            return p;
        }

        internal static unsafe void Zero(IntPtr p, int n) { byte* b = (byte*)p; for (int i = 0; i < n; i++) b[i] = 0; }

        internal static void Adopt(IntPtr p)
        {
            if (p == IntPtr.Zero) return;
            lock (Sync) if (!live.ContainsKey(p) && Marshal.ReadInt32(p) == Magic) live[p] = null;
        }

        internal static void AddRef(IntPtr h) { lock (Sync) if (IsLive(h)) Marshal.WriteInt32(h, 4, Marshal.ReadInt32(h, 4) + 1); }

        internal static bool Release(IntPtr h)
        {
            Driver.SimPort port;
            lock (Sync)
            {
                if (!IsLive(h)) return false;
                int rc = Marshal.ReadInt32(h, 4) - 1;
                Marshal.WriteInt32(h, 4, rc);
                if (rc > 0) return true;
                port = live[h];
                live.Remove(h);
                Marshal.WriteInt32(h, 0, 0);
                if (Marshal.ReadInt32(h, 32) != 0) Marshal.FreeHGlobal(Data(h));
                Marshal.FreeHGlobal(h);
            }
            port?.Detach(h);
            return true;
        }

        internal static IntPtr Duplicate(IntPtr src)
        {
            lock (Sync)
            {
                if (!IsLive(src)) return IntPtr.Zero;
                IntPtr d = Alloc(Width(src), Height(src), Planes(src));
                int n = Pitch(src) * Height(src);
                var tmp = new byte[n];
                Marshal.Copy(Data(src), tmp, 0, n);
                Marshal.Copy(tmp, 0, Data(d), n);
                return d;
            }
        }

        /// <summary>Copies the current buffer into buf (grown as needed) under the lock; false for an invalid handle.</summary>
        internal static bool CopyPixels(IntPtr h, ref byte[] buf, out int w, out int ht, out int planes, out int pitch)
        {
            lock (Sync)
            {
                w = ht = planes = pitch = 0;
                if (!IsLive(h)) return false;
                w = Width(h); ht = Height(h); planes = Planes(h); pitch = Pitch(h);
                if (buf == null || buf.Length < pitch * ht) buf = new byte[pitch * ht];
                Marshal.Copy(Data(h), buf, 0, pitch * ht);
                return true;
            }
        }
    }
}
