// Stand-in for the Common Vision Blox camera SDK (Cvb.Driver, Cvb.Utilities, simulated camera), written for this project.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using IMG = Cvb.Image.IMG;

namespace Cvb
{
    public static class Driver
    {
        public static class IGrab2
        {
            public enum TGrabInfoCMD { GRAB_INFO_TIMESTAMP, GRAB_INFO_NUMBER_IMAGES_LOST }
            public static bool CanGrab2(IMG img) => Img.PortOf(img.h) != null;
            /// <summary>Starts the port's frame generator. 0 = ok, &lt;0 = error.</summary>
            public static int G2Grab(IMG img) => Img.PortOf(img.h)?.Grab() ?? -1;
            /// <summary>Blocks for the next frame and makes it the image's current buffer. &lt;0 = timeout/error.</summary>
            public static int G2Wait(IMG img) => Img.PortOf(img.h)?.Wait() ?? -1;
            /// <summary>
            /// The kill flag is ignored here: the generator is always stopped and its thread
            /// joined. In CVB, kill=true aborts the acquisition at once, and false lets the image
            /// being acquired finish first.
            /// </summary>
            public static int G2Freeze(IMG img, bool kill) { var p = Img.PortOf(img.h); if (p == null) return -1; p.Freeze(); return 0; }
            /// <summary>Timestamp (ms) of the current frame, frames lost.</summary>
            public static int G2GetGrabStatus(IMG img, TGrabInfoCMD cmd, out double info)
            {
                info = 0;
                var p = Img.PortOf(img.h);
                if (p == null) return -1;
                lock (Img.Sync) info = cmd == TGrabInfoCMD.GRAB_INFO_TIMESTAMP ? p.CurTime : p.Lost;
                return 0;
            }
        }

        public static class IRingBuffer
        {
            public enum TRingbufferNumbufferCMD { RINGBUFFER_NUMBUFFER_CMD_GET, RINGBUFFER_NUMBUFFER_CMD_SET }
            public static bool CanRingBuffer(IMG img) => Img.PortOf(img.h) != null;
            /// <summary>GET writes the buffer count; SET reallocates the ring and returns a new image (ref 1) on the same port.</summary>
            public static int RBNumBuffer(IMG img, TRingbufferNumbufferCMD cmd, ref int num, out IMG newImage)
            {
                newImage = default(IMG);
                var p = Img.PortOf(img.h);
                if (p == null) return -1;
                lock (Img.Sync)
                {
                    if (cmd == TRingbufferNumbufferCMD.RINGBUFFER_NUMBUFFER_CMD_GET) { num = p.Ring.Length; return 0; }
                    if (num < 1) return -1;
                    p.AllocRing(num);
                    num = p.Ring.Length;
                    newImage = IMG.Of(p.Attach());
                    return 0;
                }
            }
        }

        public static class ICameraSelect2
        {
            public static bool CanCameraSelect2(IMG img) => Img.PortOf(img.h) != null;
            public static int CS2GetNumPorts(IMG img, out int num) { var p = Img.PortOf(img.h); num = p?.NumPorts ?? 0; return p == null ? -1 : 0; }
            /// <summary>New image (ref 1) on the given port; fails for an unplugged port.</summary>
            public static int CS2SetCamPort(IMG img, int port, int numToSwitch, out IMG newImage)
            {
                newImage = default(IMG);
                var p = Img.PortOf(img.h);
                if (p == null || port < 0 || port >= p.NumPorts) return -1;
                var q = SimulatedCamera.GetPort(port);
                lock (Img.Sync) if (!q.Connected) return -2;
                newImage = IMG.Of(q.Attach());
                return 0;
            }
        }

        public static class IBoardSelect2
        {
            /// <summary>
            /// This is always false, even though BS2GetNumBoards and BS2SetBoard below work for
            /// board 0. In CVB, this tells whether the driver supports the board-select interface.
            /// </summary>
            public static bool CanBoardSelect2(IMG img) => false;
            public static int BS2GetNumBoards(IMG img, out int num) { num = Img.PortOf(img.h) == null ? 0 : 1; return num - 1; }
            public static int BS2SetBoard(IMG img, int board, out IMG newImage)
            {
                var p = Img.PortOf(img.h);
                newImage = p != null && board == 0 ? IMG.Of(p.Attach()) : default(IMG);
                return newImage.h == IntPtr.Zero ? -1 : 0;
            }
        }

        /// <summary>The simulated camera device behind a .vin driver file: ports that generate a moving test pattern.</summary>
        public static class SimulatedCamera
        {
            static readonly List<SimPort> ports = new List<SimPort>();

            internal static SimPort GetPort(int i)
            {
                lock (Img.Sync)
                {
                    while (ports.Count <= i) ports.Add(new SimPort(ports.Count));
                    return ports[i];
                }
            }

            /// <summary>Plugs or unplugs a port (for tests): an unplugged port delivers no frames, so G2Wait times out.</summary>
            public static void SetPortConnected(int port, bool connected) { var p = GetPort(port); lock (Img.Sync) p.Connected = connected; }

            /// <summary>Sets a digital input line of a port, as read through the LineStatus / SyncInLevels nodes.</summary>
            public static void SetInputLine(int port, int line, bool level)
            {
                var p = GetPort(port);
                lock (Img.Sync) p.Lines = level ? p.Lines | (1u << line) : p.Lines & ~(1u << line);
            }

            /// <summary>Reads "Key=Value" lines (Ports, Width, Height, Bayer) and returns the source image on port 0.</summary>
            internal static bool Open(string file, out IMG img)
            {
                img = default(IMG);
                // The driver file is parsed here as Key=Value text, and only positive integers for
                // these four keys count. Width and Height apply only to ports with no image
                // attached. In CVB, a .vin file is a driver library that is loaded, not read as
                // text.
                var cfg = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase) { ["Ports"] = 4, ["Width"] = 640, ["Height"] = 480, ["Bayer"] = 0 };
                foreach (var line in File.ReadAllLines(file))
                {
                    var kv = line.Split('=');
                    if (kv.Length == 2 && int.TryParse(kv[1].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) && v > 0) cfg[kv[0].Trim()] = v;
                }
                lock (Img.Sync)
                    for (int i = 0; i < cfg["Ports"]; i++)
                    {
                        var p = GetPort(i);
                        p.NumPorts = cfg["Ports"];
                        p.Bayer = cfg["Bayer"] != 0;
                        if (p.Handles.Count == 0) { p.W = cfg["Width"]; p.H = cfg["Height"]; }
                    }
                img = IMG.Of(GetPort(0).Attach());
                return true;
            }
        }

        internal sealed class SimPort
        {
            internal readonly int Index;
            internal int W = 640, H = 480, NumPorts = 1;
            internal bool Connected = true, Grabbing, Bayer;
            internal uint Lines;
            internal IntPtr[] Ring = new IntPtr[0];
            double[] slotTime = new double[0];
            internal long Produced, Delivered, Lost;
            internal double CurTime;
            internal readonly List<IntPtr> Handles = new List<IntPtr>();
            internal readonly Dictionary<string, GenApi.SimNode> Nodes = new Dictionary<string, GenApi.SimNode>();
            readonly Stopwatch clock = Stopwatch.StartNew();
            internal double TimeBase;
            Thread gen;
            internal const int TimeoutMs = 1000;

            internal SimPort(int index) { Index = index; GenApi.SimNode.Defaults(this); }

            int Pitch => (W + 3) & ~3;
            internal double Now => clock.Elapsed.TotalMilliseconds - TimeBase;
            internal void ResetTimestamp() => TimeBase = clock.Elapsed.TotalMilliseconds;
            internal double Value(string node) => Nodes[node].Value;
            /// <summary>Frame rate: AcquisitionFrameRate when enabled, limited by the exposure time.</summary>
            internal double Fps => Math.Min(Value("AcquisitionFrameRateEnable") != 0 ? Value("AcquisitionFrameRate") : 200, 1e6 / Value("ExposureTime"));

            /// <summary>New camera image (ref 1) whose data is the current ring slot. Caller may hold Img.Sync.</summary>
            internal IntPtr Attach()
            {
                lock (Img.Sync)
                {
                    if (Ring.Length == 0) AllocRing(3);
                    IntPtr h = Img.Alloc(W, H, 1, Ring[Delivered == 0 ? 0 : (int)((Delivered - 1) % Ring.Length)], this);
                    Handles.Add(h);
                    return h;
                }
            }

            internal void Detach(IntPtr h)
            {
                lock (Img.Sync)
                {
                    Handles.Remove(h);
                    if (Handles.Count > 0) return;
                }
                Freeze();
                lock (Img.Sync) if (Handles.Count == 0) AllocRing(0);
            }

            internal void AllocRing(int n)
            {
                foreach (var s in Ring) Marshal.FreeHGlobal(s);
                Ring = new IntPtr[n];
                slotTime = new double[n];
                for (int i = 0; i < n; i++) { Ring[i] = Marshal.AllocHGlobal(Pitch * H); Img.Zero(Ring[i], Pitch * H); }
                Delivered = Produced;
                foreach (var h in Handles) Img.SetData(h, n > 0 ? Ring[0] : IntPtr.Zero);
            }

            internal int Grab()
            {
                lock (Img.Sync)
                {
                    if (Grabbing) return 0;
                    Grabbing = true;
                    Delivered = Produced;
                    gen = new Thread(Generate) { IsBackground = true, Name = "SimCam" + Index };
                    gen.Start();
                    return 0;
                }
            }

            internal void Freeze()
            {
                Thread t;
                lock (Img.Sync) { Grabbing = false; t = gen; gen = null; Monitor.PulseAll(Img.Sync); }
                if (t != null && t != Thread.CurrentThread) t.Join();
            }

            internal int Wait()
            {
                lock (Img.Sync)
                {
                    var end = clock.Elapsed.TotalMilliseconds + TimeoutMs + 1000 / Fps;
                    while (Grabbing && Produced == Delivered)
                    {
                        double left = end - clock.Elapsed.TotalMilliseconds;
                        if (left <= 0) return -1;
                        Monitor.Wait(Img.Sync, (int)Math.Ceiling(left));
                    }
                    if (!Grabbing) return -2;
                    long next = Delivered + 1, oldest = Produced - Ring.Length + 1;
                    if (next < oldest) { Lost += oldest - next; next = oldest; }
                    Delivered = next;
                    int slot = (int)((next - 1) % Ring.Length);
                    CurTime = slotTime[slot];
                    foreach (var h in Handles) Img.SetData(h, Ring[slot]);
                    return 0;
                }
            }

            void Generate()
            {
                byte[] buf = null;
                double due = clock.Elapsed.TotalMilliseconds;
                while (true)
                {
                    double fps, scale;
                    bool bayer;
                    int w, h;
                    long frame;
                    lock (Img.Sync)
                    {
                        if (!Grabbing || gen != Thread.CurrentThread) return;
                        fps = Fps; w = W; h = H; frame = Produced + 1; bayer = Bayer;
                        scale = Value("ExposureTime") / 10000.0 * Math.Pow(10, Value("Gain") / 20);
                        due += 1000 / fps;
                        if (due < clock.Elapsed.TotalMilliseconds - 1000 / fps) due = clock.Elapsed.TotalMilliseconds;
                        for (double wait; (wait = due - clock.Elapsed.TotalMilliseconds) > 0;)
                        {
                            Monitor.Wait(Img.Sync, (int)Math.Ceiling(wait));
                            if (!Grabbing || gen != Thread.CurrentThread) return;
                        }
                        if (!Connected) continue;
                    }
                    if (buf == null || buf.Length != Pitch * h) buf = new byte[Pitch * h];
                    Render(buf, w, h, Pitch, frame, scale, bayer);
                    lock (Img.Sync)
                    {
                        if (!Grabbing || Ring.Length == 0 || w != W || h != H) continue;
                        int slot = (int)(Produced % Ring.Length);
                        Marshal.Copy(buf, 0, Ring[slot], buf.Length);
                        slotTime[slot] = Now;
                        Produced++;
                        Monitor.PulseAll(Img.Sync);
                    }
                }
            }

            static readonly string[] digits = { "111101101101111", "010110010010111", "111001111100111", "111001111001111", "101101111001001",
                                                "111100111001111", "111100111101111", "111001010010010", "111101111101111", "111101111001111" };

            /// <summary>Moving diagonal gradient scaled by exposure and gain, with the frame number drawn top left.
            /// Bayer: an RG mosaic of the gradient with red, green and blue shifted by a third of the ramp each.</summary>
            static void Render(byte[] buf, int w, int h, int pitch, long frame, double scale, bool bayer)
            {
                var lut = new byte[256];
                for (int i = 0; i < 256; i++) lut[i] = (byte)Math.Min(255, i * scale);
                for (int y = 0; y < h; y++)
                    for (int x = 0, o = y * pitch, s = (int)(y / 2 + frame * 6); x < w; x++) buf[o + x] = lut[(x + s + (bayer ? ((x & 1) + (y & 1)) * 85 : 0)) & 255];
                string text = frame.ToString(CultureInfo.InvariantCulture);
                const int k = 6;
                for (int y = 0; y < 7 * k && y < h; y++)
                    for (int x = 0; x < (text.Length * 4 + 1) * k && x < w; x++) buf[y * pitch + x] = 0;
                for (int d = 0; d < text.Length; d++)
                    for (int r = 0; r < 5; r++)
                        for (int c = 0; c < 3; c++)
                            if (digits[text[d] - '0'][r * 3 + c] == '1')
                                for (int yy = 0; yy < k; yy++)
                                    for (int xx = 0; xx < k; xx++)
                                    {
                                        int px = (d * 4 + 1 + c) * k + xx, py = (r + 1) * k + yy;
                                        if (px < w && py < h) buf[py * pitch + px] = 255;
                                    }
            }
        }
    }

    public static class Utilities
    {
        /// <summary>The folder of Cvb.dll, ending with a separator; it holds Drivers/GeckoSim.vin.</summary>
        public static bool GetCVBDirectory(out string path, int maxLen)
        {
            // maxLen is ignored, and the folder of this assembly is given. The CVB function gives
            // the Common Vision Blox installation folder.
            path = Path.GetDirectoryName(typeof(Utilities).Assembly.Location) + Path.DirectorySeparatorChar;
            return true;
        }

        /// <summary>Base address of a plane (interleaved B,G,R for 3 planes), xInc = planes, yInc = pitch.</summary>
        public static bool GetLinearAccess(IMG img, int plane, out IntPtr basePtr, out int xInc, out int yInc)
        {
            lock (Img.Sync)
            {
                basePtr = IntPtr.Zero; xInc = yInc = 0;
                if (!Img.IsLive(img.h) || plane < 0 || plane >= Img.Planes(img.h)) return false;
                int planes = Img.Planes(img.h);
                basePtr = Img.Data(img.h) + (planes == 3 ? 2 - plane : 0);
                xInc = planes; yInc = Img.Pitch(img.h);
                return true;
            }
        }
    }
}
