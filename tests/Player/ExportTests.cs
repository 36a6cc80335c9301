/*
 * Export tests on the player window from PlayerFixture: a pane is written to an AVI file or to
 * numbered BMP files, and the shown panes are written to one snapshot bitmap. AviHeader reads
 * fields at fixed offsets from a written AVI, so one array comparison checks the frame count,
 * size, bit depth and whole-file length.
 */
using System;
using System.Drawing;
using System.IO;
using Xunit;

namespace Gecko.Tests.Player
{
    public class ExportTests : PlayerFixture
    {
        /// <summary>
        /// The RIFF size field counts the bytes after its 8-byte header, so size + 8 - length is 0
        /// when the file holds exactly what its header says.
        /// </summary>
        private static int[] AviHeader(string path)
        {
            var avi = File.ReadAllBytes(path);
            // avih total frames, width, height; strf bit count; RIFF size
            return new[] { BitConverter.ToInt32(avi, 48), BitConverter.ToInt32(avi, 64), BitConverter.ToInt32(avi, 68),
                           BitConverter.ToInt16(avi, 186), BitConverter.ToInt32(avi, 4) + 8 - avi.Length };
        }

        [Fact]
        public void ExportToAviWritesEveryFrameOfThePane()
        {
            Open(Mraw("a_Ch0_16112020_103356", 5));
            var avi = Path.Combine(Dir, "out.avi");
            Assert.Equal(5, Form.ExportPane(0, avi));
            // A monochrome .mraw exports at 8 bits per pixel by default.
            Assert.Equal(new[] { 5, W, H, 8, 0 }, AviHeader(avi));

            // The same export runs again with 24-bit conversion on, to the same path; the frame
            // count stays 5 and the bit count becomes 24.
            GeckoPlayer.Properties.Settings.Default.TranscodeConvert24bpp = true;
            Assert.Equal(5, Form.ExportPane(0, avi));
            Assert.Equal(new[] { 5, W, H, 24, 0 }, AviHeader(avi));
        }

        [Fact]
        public void ExportToBmpWritesOneBitmapPerFrame()
        {
            Open(Mjpg("a_Ch0_16112020_103356", 4));
            Form.Controller.ScrubTo(2);
            // Returns the frames written. The name clip.bmp becomes clip_00000N.bmp for frame N,
            // as the loop reads them.
            Assert.Equal(4, Form.ExportPane(0, Path.Combine(Dir, "clip.bmp")));
            // The pane goes back to the frame it showed before the export.
            Assert.Equal(2, ShownFrame(0));
            // The name is five zeros plus i, which matches the written names only while i is a
            // single digit.
            for (var i = 0; i < 4; i++)
                using (var bmp = new Bitmap(Path.Combine(Dir, "clip_00000" + i + ".bmp")))
                    Assert.Equal(new Size(W, H), bmp.Size);
        }

        [Fact]
        public void SnapshotComposesTheShownPanes()
        {
            Mjpg("a_Ch0_16112020_103356", 3);
            Mraw("a_Ch1_16112020_103356", 3);
            // Opened with no files, then given the folder, so both channels load together as group
            // 0.
            Open().OpenFolder(Dir);
            Form.LoadGroup(0);
            WaitFor(() => Form.Panes[1].Image != null);
            var path = Path.Combine(Dir, "snap.bmp");
            Form.SaveSnapshot(path);
            // Two W by H panes, either side by side or one above the other.
            using (var bmp = new Bitmap(path))
                Assert.Contains(bmp.Size, new[] { new Size(2 * W, H), new Size(W, 2 * H) });
        }
    }
}
