/*
 * Tests live view on simulated cameras through the one running form the fixture shares. Each test
 * connects the cameras it needs and acts through form handlers or controls on the UI thread. It
 * then checks frame counters, private fields read by reflection, or pixel values copied out by
 * Pixels.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Gecko.Properties;
using Xunit;
using IMG = Cvb.Image.IMG;

namespace Gecko.Tests
{
    public class LiveViewTests : IClassFixture<RecorderFixture>
    {
        readonly RecorderFixture _rec;
        public LiveViewTests(RecorderFixture rec) { _rec = rec; }

        /// <summary>Pixels [x, y, plane] of a copy of the image (plane 0 is red in a colour image).</summary>
        static byte[,,] Pixels(IMG img)
        {
            // Reads a duplicate and releases it at the end, so img itself stays with the caller,
            // untouched.
            Cvb.Image.CreateDuplicateImage(img, out IMG copy);
            int w = Cvb.Image.ImageWidth(copy), h = Cvb.Image.ImageHeight(copy), d = Cvb.Image.ImageDimension(copy);
            var px = new byte[w, h, d];
            for (int p = 0; p < d; p++)
            {
                // Linear access gives each plane's base pointer and the byte steps between
                // neighbours in x and y; with xi 1 and yi 640, pixel (3, 2) is byte 1283.
                Cvb.Utilities.GetLinearAccess(copy, p, out IntPtr b, out int xi, out int yi);
                for (int y = 0; y < h; y++)
                    for (int x = 0; x < w; x++) px[x, y, p] = Marshal.ReadByte(b, y * yi + x * xi);
            }
            Cvb.Image.ReleaseObj(copy);
            return px;
        }

        [Fact]
        public void ConnectingTwoCamerasCountsFramesOnBothAndSelectsTheMainOne()
        {
            _rec.Connect(2);
            // Connect already waited for more than two frames per channel; the wait below checks
            // that the second camera's measured rate passes 5 fps.
            Assert.True(_rec.Form.m_RInfo[0].NumAcquiredFrames > 2);
            Assert.True(_rec.Form.m_RInfo[1].NumAcquiredFrames > 2);
            RecorderFixture.WaitFor(() => _rec.Form.m_RInfo[1].fCurrentFPS > 5, 5000);

            var mini = _rec.Field<ctrlMiniDisplay[]>("m_MiniDisp")[1];
            _rec.Ui(f => mini.Controls.Find("btnMiniDispToMain", true).Cast<Button>().Single().PerformClick());
            Assert.Equal(1, _rec.Form.m_nMainWindowCamera);
            // Image values are handles, so the main display shows camera 1 once its Image equals
            // that camera's image handle as a long.
            RecorderFixture.WaitFor(() => _rec.Field<AxCVDISPLAYLib.AxCVdisplay>("m_cvDisplay").Image == (long)_rec.Form.m_RInfo[1].CvbImg, 5000);
        }

        [Fact]
        public void MoreCamerasThanPortsConnectsOnlyThePorts()
        {
            _rec.Connect(2);
            int before = _rec.DialogsClosed;
            // Five cameras is more than the four ports; reconnecting is expected to raise exactly
            // one dialog, closed and counted by the fixture, and to connect four.
            Settings.Default.nActiveCameras = 5;
            _rec.Ui(f => { _rec.Field<FormSystemSetup>("m_FormSetup").LoadMySettings(); f.ReConnectToCameras(); });
            Assert.Equal(before + 1, _rec.DialogsClosed);
            Assert.Equal(4, _rec.Field<int>("m_nConnectedCameras"));
        }

        [Fact]
        public void SnapWritesBmpOfTheCameraSize()
        {
            string dir = Path.Combine(Path.GetTempPath(), "gecko-snap-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string old = Settings.Default.szDefaultFolderPath;
            try
            {
                Settings.Default.szDefaultFolderPath = dir;
                _rec.Connect(1);
                // Answer clicks Save on the dialog the snapshot opens, so it is answered rather
                // than closed.
                _rec.Answer = f => Click(f, "Save");
                _rec.Call("m_btnSave_Click", null, EventArgs.Empty);
                // The Bitmap is disposed before the finally block deletes the folder, since an
                // open Bitmap keeps its file locked.
                using (var bmp = new Bitmap(Path.Combine(dir, "GeckoImage.bmp")))
                    Assert.Equal(new Size(640, 480), bmp.Size);
            }
            finally { _rec.Answer = null; Settings.Default.szDefaultFolderPath = old; Directory.Delete(dir, true); }
        }

        /// <summary>
        /// Searches depth first for a button whose text, with the ampersand mnemonic removed,
        /// equals text, and clicks the first found; returning false leaves the dialog for the
        /// fixture to close.
        /// </summary>
        static bool Click(Control c, string text)
        {
            foreach (Control k in c.Controls)
            {
                if (k is Button b && b.Text.Replace("&", "") == text) { b.PerformClick(); return true; }
                if (Click(k, text)) return true;
            }
            return false;
        }

        [Fact]
        public void StoppedPortShowsReconnectAndFramesResume()
        {
            _rec.Connect(2);
            try
            {
                Cvb.Driver.SimulatedCamera.SetPortConnected(1, false);
                // The null check covers the reconnect form not existing yet; once port 1 is cut,
                // that form must appear within 8 s and the channel must report itself interrupted.
                RecorderFixture.WaitFor(() => _rec.Field<FormReconnect>("m_FormReconnect")?.Visible == true, 8000);
                Assert.Equal(GrabState.RCS_Interrupted, _rec.Form.m_RInfo[1].nChannelState);
                long n = _rec.Form.m_RInfo[1].NumAcquiredFrames;
                Cvb.Driver.SimulatedCamera.SetPortConnected(1, true);
                RecorderFixture.WaitFor(() => _rec.Form.m_RInfo[1].NumAcquiredFrames > n + 2, 5000);
                RecorderFixture.WaitFor(() => !_rec.Ui(f => _rec.Field<FormReconnect>("m_FormReconnect").Visible), 5000);
            }
            finally { Cvb.Driver.SimulatedCamera.SetPortConnected(1, true); }
        }

        [Fact]
        public void CompositeSizeFollowsCameraCountAndMargin()
        {
            // With an 8-pixel margin, four 640x480 cameras in a 2x2 grid are expected to give 2 *
            // 640 - 2 * 8 = 1264 columns and 2 * 480 = 960 rows.
            Settings.Default.nCompositeMode = 1;
            Settings.Default.nCompositeMargin = 8;
            try
            {
                _rec.Connect(4);
                IMG comp = _rec.Field<CompositeCvbImg>("m_ImgComposite").CopyCurrentImg();
                Assert.Equal(2 * 640 - 2 * 8, Cvb.Image.ImageWidth(comp));
                Assert.Equal(2 * 480, Cvb.Image.ImageHeight(comp));
                Cvb.Image.ReleaseObj(comp);
            }
            finally { Settings.Default.nCompositeMode = 0; Settings.Default.nCompositeMargin = 0; }
        }

        [Fact]
        public void CompositeOfThreeCamerasIsFinishedAndBothLeftTilesKeepTheirLeftEdge()
        {
            Settings.Default.nCompositeMode = 1;
            Settings.Default.nCompositeMargin = 8;
            Func<byte[,,]> comp = () => { IMG c = _rec.Field<CompositeCvbImg>("m_ImgComposite").CopyCurrentImg(); var px = Pixels(c); Cvb.Image.ReleaseObj(c); return px; };
            try
            {
                _rec.Connect(3);   // a 2x2 grid with its fourth slot empty
                // The composite counts as drawn once either red-plane pixel, at (300, 300) or
                // (301, 300), becomes nonzero.
                RecorderFixture.WaitFor(() => { var px = comp(); return px[300, 300, 0] != 0 || px[301, 300, 0] != 0; }, 5000);

                // Each frame's counter sits on black from column 0 to 5; the bottom-left tile starts
                // with it as the top-left does, not 8 columns in.
                _rec.Connect(4);
                var p4 = comp();
                // Starting y at 480 covers the first 42 rows of the bottom row of tiles, since
                // each tile is 480 rows tall.
                for (int y = 0; y < 42; y++)
                    for (int x = 0; x < 6; x++)
                        Assert.Equal(0, p4[x, 480 + y, 0]);
            }
            finally { Settings.Default.nCompositeMode = 0; Settings.Default.nCompositeMargin = 0; }
        }

        [Fact]
        public void BayerModeShowsColourInTheMainDisplay()
        {
            var colour = (CameraSetupCustomControls.ColourConversion)typeof(FormSystemSetup)
                .GetField("m_ColourConversion", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_rec.Field<FormSystemSetup>("m_FormSetup"));
            Settings.Default.DefaultVIN = "GeckoSimBayer.vin";
            try
            {
                // Bayer index 1 with the Bayer simulation file should make the main display show
                // the RGB image rather than the raw one.
                _rec.Ui(f => colour.comboBayer.SelectedIndex = 1);
                _rec.Connect(1);
                var display = _rec.Field<AxCVDISPLAYLib.AxCVdisplay>("m_cvDisplay");
                RecorderFixture.WaitFor(() => display.Image == (long)_rec.Form.m_RInfo[0].RGBImg, 5000);
                var px = Pixels(_rec.Form.m_RInfo[0].RGBImg);
                Assert.Equal(3, px.GetLength(2));
                // A grey image has equal planes, so a column of row 240 whose red and green differ
                // by more than 50 shows real colour.
                Assert.Contains(Enumerable.Range(0, 640), x => Math.Abs(px[x, 240, 0] - px[x, 240, 1]) > 50);
            }
            finally { _rec.Ui(f => colour.comboBayer.SelectedIndex = 0); Settings.Default.DefaultVIN = "GeckoSim.vin"; }
        }

        [Fact]
        public void LogoIsOverlaidAtTheChosenCornerAndClearingItRemovesIt()
        {
            string logo = Path.Combine(Path.GetTempPath(), "gecko-logo-" + Guid.NewGuid().ToString("N") + ".bmp");
            using (var bmp = new Bitmap(16, 8))
            {
                using (var g = Graphics.FromImage(bmp)) g.Clear(Color.White);
                bmp.Save(logo, System.Drawing.Imaging.ImageFormat.Bmp);
            }
            // The checked block is rows 471 to 478 and columns 623 to 638, a 16 x 8 area ending
            // one pixel in from the bottom-right corner of a 640 x 480 frame.
            Func<bool> logoShown = () => { var px = Pixels(_rec.Form.m_RInfo[0].CvbImg); for (int y = 471; y < 479; y++) for (int x = 623; x < 639; x++) if (px[x, y, 0] != 255) return false; return true; };
            try
            {
                Settings.Default.szLogoFile = logo;
                Settings.Default.nLogoPosn = 3;
                _rec.Connect(1);
                RecorderFixture.WaitFor(logoShown, 5000);
                Settings.Default.szLogoFile = "";
                _rec.Connect(1);
                RecorderFixture.WaitFor(() => !logoShown(), 5000);
            }
            finally { Settings.Default.szLogoFile = ""; Settings.Default.nLogoPosn = 0; File.Delete(logo); }
        }

        [Fact]
        public void DisconnectStopsEveryGrabAndReleasesEveryImage()
        {
            _rec.Connect(2);
            IMG[] images = _rec.Form.m_RInfo.Take(2).Select(r => r.CvbImg).ToArray();
            _rec.Ui(f => f.DisconnectFromCameras());
            Assert.All(_rec.Form.m_RInfo, r => Assert.False(r != null && r.IsGrabbing()));
            Assert.All(images, i => Assert.False(Cvb.Image.IsImage(i)));
            Assert.Equal(0, _rec.Field<int>("m_nConnectedCameras"));
        }
    }
}
