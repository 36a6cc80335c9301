/*
 * Serves as the base class for the player tests: each test gets its own temp folder, writes
 * recordings into it with the JPG and MRAW wrappers, and opens a MainForm on them. Tests drive the
 * form from the test thread, so Pump and WaitFor call Application.DoEvents to process its messages
 * while they wait. ShownFrame reverses Level to work out which frame a pane shows. Dispose reloads
 * the player settings, closes the form and deletes the folder.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Gecko.RawImages;
using GeckoPlayer;
using Xunit;
using ZENNERIO;

namespace Gecko.Tests.Player
{
    /// <summary>
    /// A temp folder of recordings written with the wrappers' own write calls (frame i is a
    /// uniform grey of Level(i), in the high byte of each channel in an RGB16 .mraw), and the
    /// player window under test. The player keeps its controller in static fields, so its tests
    /// run one at a time.
    /// </summary>
    [Collection("Player")]
    public abstract class PlayerFixture : IDisposable
    {
        protected const int W = 64, H = 48;
        /// <summary>
        /// New for each fixture instance; xUnit makes one instance per test, so each test writes
        /// into its own folder.
        /// </summary>
        protected readonly string Dir = Path.Combine(Path.GetTempPath(), "player_" + Guid.NewGuid().ToString("N"));
        protected MainForm Form;

        protected PlayerFixture()
        {
            Directory.CreateDirectory(Dir);
        }

        public void Dispose()
        {
            // Reload drops changes a test made to Settings.Default without saving, such as
            // EnterQuickPreviewOnLoad.
            GeckoPlayer.Properties.Settings.Default.Reload();
            if (Form != null)
            {
                Form.Close();
                Form.Dispose();
            }
            Directory.Delete(Dir, true);
        }

        protected static int Level(int frame)
        {
            // Steps of 20 keep each frame's grey distinct for ShownFrame. The 12-frame clips reach
            // 230 at index 11, which still fits in a byte.
            return 10 + 20 * frame;
        }

        protected string Mjpg(string name, int frames)
        {
            var path = Path.Combine(Dir, name + ".mjpg");
            var h = IntPtr.Zero;
            // Each writer gets its own handle, which is closed and destroyed after the last frame.
            Assert.Equal(JPG.RETCODE.OK, JPG.Init(ref h));
            Assert.Equal(JPG.RETCODE.OK, JPG.MJPGOpenFileForWriting(h, path));
            for (var i = 0; i < frames; i++)
            {
                var bmp = new Bitmap(W, H, PixelFormat.Format24bppRgb);
                using (var g = Graphics.FromImage(bmp))
                    g.Clear(Color.FromArgb(Level(i), Level(i), Level(i)));
                var data = IntPtr.Zero;
                var bytes = 0;
                // The JPEG buffer returned here is freed with DestroyBuffer once the frame is
                // written.
                Assert.Equal(JPG.RETCODE.OK, JPG.ConvertBitmapToJPG(h, ref bmp, ref data, ref bytes, 95, null));
                Assert.Equal(JPG.RETCODE.OK, JPG.MJPGWriteNextFrame(h, data, bytes));
                JPG.DestroyBuffer(data);
                bmp.Dispose();
            }
            JPG.MJPGCloseFile(h);
            JPG.Destroy(h);
            return path;
        }

        protected string Mraw(string name, int frames, COLORTYPE ct = COLORTYPE.MONOCHROME)
        {
            var path = Path.Combine(Dir, name + ".mraw");
            var h = IntPtr.Zero;
            Assert.Equal(MRAW.RETCODE.OK, MRAW.Init(ref h));
            Assert.Equal(MRAW.RETCODE.OK, MRAW.OpenFileForWriting(h, path));
            // RGB16 uses 6 bytes per pixel (three 16-bit samples); monochrome and Bayer use 1.
            var bytes = ct == COLORTYPE.RGB16 ? 6 : 1;
            var pixels = new byte[W * H * bytes];
            // Pinned once for all frames, so the pointer in RAWFRAME stays valid while the array
            // is refilled.
            var pin = GCHandle.Alloc(pixels, GCHandleType.Pinned);
            for (var i = 0; i < frames; i++)
            {
                for (var p = 0; p < pixels.Length; p++)
                    pixels[p] = (byte)(bytes == 6 && p % 2 == 0 ? 0 : Level(i));
                // Pitch is one row in bytes, for example 64 * 6 = 384 for RGB16.
                var raw = new RAWFRAME { pData = pin.AddrOfPinnedObject(), Width = W, Height = H, Pitch = W * bytes, Channels = bytes == 6 ? 3 : 1, CT = ct };
                Assert.Equal(MRAW.RETCODE.OK, MRAW.WriteNextFrame(h, ref raw));
            }
            pin.Free();
            MRAW.CloseFile(h);
            MRAW.Destroy(h);
            return path;
        }

        protected MainForm Open(params string[] files)
        {
            Form = new MainForm(files);
            Form.Show();
            // Processes the window's pending messages so the form is shown and its first loads
            // handled before the test checks anything.
            Pump();
            return Form;
        }

        protected static void Pump(int ms = 50)
        {
            var watch = Stopwatch.StartNew();
            // A do-while loop, so even Pump(0) processes messages once; the 5 ms sleep keeps the
            // loop from spinning.
            do
            {
                Application.DoEvents();
                Thread.Sleep(5);
            } while (watch.ElapsedMilliseconds < ms);
        }

        protected static void WaitFor(Func<bool> condition, int ms = 5000)
        {
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < ms)
                Pump(10);
            // Checks once more after the time runs out, so a timeout fails the test rather than
            // passing silently.
            Assert.True(condition());
        }

        /// <summary>
        /// The frame shown in a pane, told by its grey level.
        /// </summary>
        protected int ShownFrame(int pane)
        {
            Pump();
            var level = ((Bitmap)Form.Panes[pane].Image).GetPixel(W / 2, H / 2).R;
            // Reverses Level: red 50 gives (50 - 10) / 20 = 2. Rounding absorbs small grey errors
            // from JPEG compression.
            return (int)Math.Round((level - 10) / 20.0);
        }
    }
}
