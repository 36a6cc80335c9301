/*
 * Three stand-alone tests that each build their own forms or images instead of using the recorder
 * fixture. The disk space form gets a data rate worked back from the drive's real free space, so
 * it should print about two hours left; a folder that does not exist must show "-". Two overlay
 * lines are drawn into a three-plane image, and single bytes are read back per plane. The output
 * folder dialog is filled in from its Shown event, and its result is saved and then read into a
 * new settings object.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;

namespace Gecko.Tests
{
    public class SmallFormsTests
    {
        [Fact]
        public void DiskSpaceTimeLeftIsFreeSpaceOverDataRate()
        {
            string dir = Path.GetTempPath();
            string full = Path.GetFullPath(dir);
            // Of the ready drives whose root starts the temp path, takes the one with the longest
            // root, so a mounted subfolder wins over the drive it sits on.
            DriveInfo drive = DriveInfo.GetDrives().Where(d => d.IsReady && full.StartsWith(d.RootDirectory.FullName))
                .OrderBy(d => d.RootDirectory.FullName.Length).Last();
            using (var f = new FormDiskSpace())
            {
                f.szOutputPath = dir;
                // Free bytes over 7200 bytes per second lasts 7200 seconds. For example,
                // 72,000,000 free bytes gives a rate of 10,000. Max keeps the rate at least 1 on a
                // nearly full drive.
                f.DATARATE = Math.Max(1, drive.AvailableFreeSpace / 7200);   // about two hours left
                f.StartMonitoring();
                // The label is read as h:m:s. For example, "1:59:58" gives 7198 seconds, which is
                // inside the ±300 range checked next.
                int[] hms = f.lblTimeLeft.Text.Split(':').Select(int.Parse).ToArray();
                Assert.InRange(hms[0] * 3600 + hms[1] * 60 + hms[2], 7200 - 300, 7200 + 300);

                f.szOutputPath = Path.Combine(dir, "no-such-folder-" + Guid.NewGuid());
                f.StartMonitoring();
                Assert.Equal("-", f.lblTimeLeft.Text);
            }
        }

        [Fact]
        public void OverlayLinesKeepTheirColoursOnAColourImage()
        {
            Cvb.Image.CreateGenericImage(3, 16, 8, true, out Cvb.Image.IMG img);
            try
            {
                // The pixels checked below, (3, 2) and (9, 6), assume the red line runs along y =
                // 2 and the blue line along x = 9.
                var lines = new List<OverlayLine> { new OverlayHorizontalLine(0, 16, 2, Color.Red), new OverlayVerticalLine(0, 8, 9, Color.Blue) };
                Assert.True(new OverlayRenderer().Render(img, lines));
                Func<int, int, int, byte> pixel = (plane, x, y) =>
                {
                    // Gets the plane's base pointer and its byte steps per x and per y, so the
                    // byte for (x, y) sits at y * yInc + x * xInc.
                    Cvb.Utilities.GetLinearAccess(img, plane, out IntPtr p, out int xInc, out int yInc);
                    return Marshal.ReadByte(p, y * yInc + x * xInc);
                };
                Assert.Equal(new byte[] { 255, 0 }, new[] { pixel(0, 3, 2), pixel(2, 3, 2) });   // red, blue planes
                // A pixel on the blue line reads 0 in plane 0 and 255 in plane 2.
                Assert.Equal(new byte[] { 0, 255 }, new[] { pixel(0, 9, 6), pixel(2, 9, 6) });
            }
            finally { Cvb.Image.ReleaseObj(img); }
        }

        [Fact]
        public void OutputFoldersAreSavedAndReadBack()
        {
            // Used only as text; the folder itself is never created.
            string dir = Path.Combine(Path.GetTempPath(), "gecko-cam2-" + Guid.NewGuid().ToString("N"));
            var folders = new SettingsOutputFolders();
            using (var f = new FormOutputFolders(folders, 2))
            {
                // Per-camera mode, the second camera's path and OK are set once the dialog shows,
                // so ShowDialog returns without any user input.
                f.Shown += (s, e) => { f.rbPerCamera.Checked = true; f.tbPaths[1].Text = dir; f.btnOK.PerformClick(); };
                Assert.Equal(DialogResult.OK, f.ShowDialog());
                // As Form1.ShowFolderSelection stores the result.
                Properties.Settings.Default.Save();
                folders.Copy(f.GetResult());
                Assert.True(folders.SaveSettings());
            }
            var loaded = new SettingsOutputFolders();
            // A fresh object, so the path must come back from stored settings rather than from
            // memory.
            Assert.True(loaded.LoadSettings());
            Assert.Equal(dir, loaded.GetPath(1));
            // 1 is the mode that choosing per-camera folders stored.
            Assert.Equal(1, Properties.Settings.Default.nOutputFolderMode);
            Assert.Contains(dir, loaded.GetPathList());
            // Settings.Default.Save persists the mode beyond this test, so it is put back to 0 and
            // saved again.
            Properties.Settings.Default.nOutputFolderMode = 0;
            Properties.Settings.Default.Save();
        }
    }
}
