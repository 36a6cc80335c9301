/*
 * Tests the player's error paths and settings: files it cannot play, a zero-byte recording, an
 * export to an unsupported extension, characters typed into the frame rate box, and start-up
 * settings read by a new MainForm.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Gecko.Tests.Player
{
    public class PlayerErrorTests : PlayerFixture
    {
        [Fact]
        public void UnsupportedOrMissingFilesAreNotLoaded()
        {
            var avi = Path.Combine(Dir, "a_Ch0_16112020_103356.avi");
            File.WriteAllText(avi, "");
            // An .avi and a missing .mjpg leave nothing playable, so the controller must report
            // not ready.
            Open(avi, Path.Combine(Dir, "missing_Ch0_16112020_103356.mjpg"));
            Assert.Equal("No playable recording", Form.Status.Text);
            Assert.False(Form.Controller.ReadyForAction());
        }

        [Fact]
        public void EmptyRecordingAndUnsupportedExportAreReported()
        {
            var empty = Path.Combine(Dir, "a_Ch0_16112020_103356.mraw");
            File.WriteAllText(empty, "");
            Open(empty, Mraw("a_Ch1_16112020_103356", 2));
            Assert.StartsWith("Cannot load: ", Form.Status.Text);
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();

            Form.LoadFiles(new System.Collections.Generic.List<string> { Mjpg("b_Ch0_16112020_103356", 2) });
            // .png is not accepted for export: zero frames are written and the status says why.
            Assert.Equal(0, Form.ExportPane(0, Path.Combine(Dir, "out.png")));
            Assert.StartsWith("Export failed: ", Form.Status.Text);
        }

        [Fact]
        public void FrameRateCanBeCorrectedWithBackspace()
        {
            // The box starts at "25", so two backspaces from the end clear it before "30" is
            // typed.
            GeckoPlayer.Properties.Settings.Default.DefaultFrameRate = 25;
            using (var settings = new GeckoPlayer.FormSettings())
            {
                settings.Show();
                var box = settings.Controls.OfType<TextBox>().Single();
                box.SelectionStart = box.Text.Length;
                // Typed as the window system hands the box its characters.
                foreach (var key in "\b\b30")
                {
                    var message = Message.Create(box.Handle, 0x0102 /* WM_CHAR */, (System.IntPtr)key, System.IntPtr.Zero);
                    // Each character goes through the box's own window procedure, so any filter it
                    // applies to typed characters also sees the backspaces.
                    box.WindowTarget.OnMessage(ref message);
                }
                Assert.Equal("30", box.Text);
            }
        }

        [Fact]
        public void StartupSettingsTakeEffect()
        {
            var settings = GeckoPlayer.Properties.Settings.Default;
            settings.StartMaximised = true;
            settings.MenuVisibleOnStartup = false;
            settings.GroupListEnabled = false;
            settings.BlockFormClosing = true;
            // Assigned to Form so PlayerFixture.Dispose closes and disposes it after the test.
            Form = new GeckoPlayer.MainForm(new string[0]);
            // Checked before the window shows: with no window manager (Xvfb) X keeps it normal.
            Assert.Equal(FormWindowState.Maximized, Form.WindowState);
            Form.Show();
            Assert.False(Form.MenuBar.Visible);
            Assert.False(Form.GroupList.Visible);
            Form.Close();
            // With BlockFormClosing set, Close leaves the form undisposed and still visible.
            Assert.False(Form.IsDisposed);
            Assert.True(Form.Visible);
        }
    }
}
