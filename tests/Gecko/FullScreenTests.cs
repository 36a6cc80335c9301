/*
 * Drives each full-screen layout through the main form's drop-down, with four simulated cameras
 * connected, and checks what the opened form shows. Open clicks a menu item on the UI thread and
 * reads back the form that the main window stored. Tile finds a camera's display inside that form
 * by matching image handles, and Label and TickMs read private fields by reflection. Each test
 * closes the form it opened, and settings or folders it changed are restored or removed in finally
 * blocks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AxCVDISPLAYLib;
using Gecko.Properties;
using Xunit;

namespace Gecko.Tests
{
    /// <summary>The full-screen layouts, opened from the Full Screen drop-down on four simulated cameras.</summary>
    public class FullScreenTests : IClassFixture<RecorderFixture>
    {
        readonly RecorderFixture _rec;
        public FullScreenTests(RecorderFixture rec)
        {
            // xUnit builds a new instance for every test but shares the fixture, so reconnecting
            // only when the count differs keeps the four cameras that earlier tests left
            // connected.
            _rec = rec;
            if (_rec.Field<int>("m_nConnectedCameras") != 4)
                _rec.Connect(4);
        }

        /// <summary>
        /// Flattens the control tree depth first, each control followed by its own descendants; c
        /// itself is not included.
        /// </summary>
        static IEnumerable<Control> All(Control c) { return c.Controls.Cast<Control>().SelectMany(k => new[] { k }.Concat(All(k))); }

        /// <summary>Picks a layout as the user does and returns the form it opened.</summary>
        FormFullScreenDisplayBase Open(string item)
        {
            _rec.Ui(f => ((ToolStripMenuItem)_rec.Field<ToolStripSplitButton>("tssbFullScreen").DropDownItems[item]).PerformClick());
            return _rec.Field<FormFullScreenDisplayBase>("m_FormFullDisplay");
        }

        /// <summary>The tile showing camera n (its display holds the camera's image).</summary>
        AxCVdisplay Tile(FormFullScreenDisplayBase fs, int n)
        {
            // Matching on the camera's image handle finds the tile wherever the layout puts it;
            // Single fails the test when no display, or more than one, shows that camera.
            long img = (long)_rec.Form.m_RInfo[n].CvbImg;
            return _rec.Ui(f => All(fs).OfType<AxCVdisplay>().Single(d => d.Image == img));
        }

        /// <summary>
        /// The tile passed in must be the ctrlMaxiDisplay that holds a display, so callers pass
        /// Tile(...).Parent.
        /// </summary>
        static Label Label(Control tile, string name) { return (Label)typeof(ctrlMaxiDisplay).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(tile); }

        int TickMs() { return (int)typeof(TickerThread).GetField("m_nTickTimeMs", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_rec.Field<TickerThread>("m_DispTicker")); }

        [Theory]
        [InlineData("tsmiSingleFullScreen", typeof(FormFullScreenDisplay), 1)]
        [InlineData("tsmiDualFullScreen", typeof(FormFullScreenDualDisplay), 2)]
        [InlineData("tsmiQuadFullScreen", typeof(FormFullScreenQuadDisplay), 4)]
        [InlineData("tsmiOctaFullScreen", typeof(FormFullScreenOctaDisplay), 4)]
        [InlineData("tsmiMatrixFullScreen", typeof(FormFullScreenMatrixDisplay), 4)]
        [InlineData("tsmiCustomFullscreen", typeof(FormFullScreenCustomDisplay), 4)]
        public void LayoutShowsLiveCamerasAndClosesBackToMainWindow(string item, Type layout, int nShown)
        {
            int rate = Settings.Default.nDisplayRateLimit, full = Settings.Default.nDisplayFullScreenEnabledLimit;
            Settings.Default.nDisplayRateLimit = 20;
            Settings.Default.nDisplayFullScreenEnabledLimit = 5;
            try
            {
                FormFullScreenDisplayBase fs = Open(item);
                Assert.IsType(layout, fs);
                Assert.True(fs.RefreshActive());
                // With these two limits the display ticker is expected to run every 200 ms while
                // full screen is open, and every 50 ms again once it closes.
                Assert.Equal(200, TickMs());

                var tiles = Enumerable.Range(0, nShown).Select(n => Tile(fs, n)).ToArray();
                int[] redraws = new int[nShown];
                // k copies i so that each handler counts into its own slot rather than the loop's
                // final index.
                _rec.Ui(f => { for (int i = 0; i < nShown; i++) { int k = i; tiles[i].Invalidated += (s, e) => redraws[k]++; } });
                Thread.Sleep(2000);
                // At a 200 ms tick, 2 s allows about ten refreshes; requiring five per tile still
                // shows every shown camera is live.
                Assert.All(redraws, n => Assert.True(n >= 5, "tile redrawn " + n + " times in 2 s"));

                _rec.Ui(f => fs.Close());
                Assert.True(fs.IsDisposed);
                Assert.False(fs.RefreshActive());
                Assert.True(_rec.Ui(f => f.Visible));
                Assert.Equal(50, TickMs());
            }
            finally
            {
                Settings.Default.nDisplayRateLimit = rate;
                Settings.Default.nDisplayFullScreenEnabledLimit = full;
            }
        }

        [Theory]
        [InlineData("tsmiOctaFullScreen")]
        [InlineData("tsmiMatrixFullScreen")]
        public void SingleChannelCoversTheWindowAndStatesPastTheTilesAreIgnored(string item)
        {
            FormFullScreenDisplayBase fs = Open(item);
            try
            {
                // DisplayCount is one past the last tile index, so this checks that an
                // out-of-range channel is ignored rather than throwing.
                _rec.Ui(f => fs.SetRecordingState(fs.DisplayCount, true));
                var tile = Tile(fs, 2).Parent;
                // Channel 2 is the third camera; after this call its tile should sit at the
                // top-left corner, be wider than three quarters of the form, and be first in
                // z-order.
                _rec.Ui(f => fs.GetType().GetMethod("SelectSingleChannelFullscreen").Invoke(fs, new object[] { 2 }));
                Assert.Equal(Point.Empty, tile.Location);
                Assert.True(tile.Width > fs.Width * 3 / 4, "tile " + tile.Width + " wide in " + fs.Width);
                Assert.Equal(0, _rec.Ui(f => fs.Controls.GetChildIndex(tile)));
            }
            finally { _rec.Ui(f => fs.Close()); }
        }

        [Fact]
        public void QuadTilesShowEachCamerasRecordingState()
        {
            // Recording writes under the default folder, so that folder is pointed at a fresh
            // temporary directory, deleted with its contents at the end.
            string dir = Path.Combine(Path.GetTempPath(), "gecko-fs-" + Guid.NewGuid().ToString("N"));
            string folder = Settings.Default.szDefaultFolderPath;
            Directory.CreateDirectory(dir);
            Settings.Default.szDefaultFolderPath = dir;
            FormFullScreenDisplayBase fs = Open("tsmiQuadFullScreen");
            try
            {
                _rec.Call("PrepareAndStartRecordingList", new List<int> { 1 });
                // The lamp is the tile's lblRecording label, OrangeRed while that camera records
                // and Gray otherwise.
                Func<int, Color> lamp = n => { var t = Tile(fs, n).Parent; return _rec.Ui(f => Label(t, "lblRecording").BackColor); };
                RecorderFixture.WaitFor(() => lamp(1) == Color.OrangeRed, 3000);
                Assert.Equal(Color.Gray, lamp(0));
                var tile = Tile(fs, 1).Parent;
                // Channel index 1 is titled "Camera 2", so titles count from one.
                Assert.Equal("Camera 2", _rec.Ui(f => Label(tile, "lblMaxiDispTitle").Text));
                _rec.Call("StopRecordingAll");
                RecorderFixture.WaitFor(() => lamp(1) == Color.Gray, 3000);
            }
            finally
            {
                _rec.Call("StopRecordingAll");
                _rec.Ui(f => fs.Close());
                Settings.Default.szDefaultFolderPath = folder;
                Directory.Delete(dir, true);
            }
        }
    }
}
