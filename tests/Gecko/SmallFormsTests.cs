using System;
using System.IO;
using System.Linq;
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
            DriveInfo drive = DriveInfo.GetDrives().Where(d => d.IsReady && full.StartsWith(d.RootDirectory.FullName))
                .OrderBy(d => d.RootDirectory.FullName.Length).Last();
            using (var f = new FormDiskSpace())
            {
                f.szOutputPath = dir;
                f.DATARATE = Math.Max(1, drive.AvailableFreeSpace / 7200);   // about two hours left
                f.StartMonitoring();
                int[] hms = f.lblTimeLeft.Text.Split(':').Select(int.Parse).ToArray();
                Assert.InRange(hms[0] * 3600 + hms[1] * 60 + hms[2], 7200 - 300, 7200 + 300);

                f.szOutputPath = Path.Combine(dir, "no-such-folder-" + Guid.NewGuid());
                f.StartMonitoring();
                Assert.Equal("-", f.lblTimeLeft.Text);
            }
        }

        [Fact]
        public void OutputFoldersAreSavedAndReadBack()
        {
            string dir = Path.Combine(Path.GetTempPath(), "gecko-cam2-" + Guid.NewGuid().ToString("N"));
            var folders = new SettingsOutputFolders();
            using (var f = new FormOutputFolders(folders, 2))
            {
                f.Shown += (s, e) => { f.rbPerCamera.Checked = true; f.tbPaths[1].Text = dir; f.btnOK.PerformClick(); };
                Assert.Equal(DialogResult.OK, f.ShowDialog());
                // As Form1.ShowFolderSelection stores the result.
                Properties.Settings.Default.Save();
                folders.Copy(f.GetResult());
                Assert.True(folders.SaveSettings());
            }
            var loaded = new SettingsOutputFolders();
            Assert.True(loaded.LoadSettings());
            Assert.Equal(dir, loaded.GetPath(1));
            Assert.Equal(1, Properties.Settings.Default.nOutputFolderMode);
            Assert.Contains(dir, loaded.GetPathList());
            Properties.Settings.Default.nOutputFolderMode = 0;
            Properties.Settings.Default.Save();
        }
    }
}
