/*
 * Drives the recorder form held by RecorderFixture against two simulated cameras and checks that
 * the camera-control and setup panels change what the cameras deliver: brightness, frame rate,
 * named nodes, triggering, group assignment, auto exposure and snapping. Tests change controls on
 * the UI thread through Ui, or call private handlers through Call, then wait on frame counters or
 * sample pixels through Mean, Rate and Node. The constructor connects both cameras if needed and
 * waits for acquisition, and Dispose restores node defaults and restarts grabbing. Tests that
 * change saved settings, files or the main display put them back in a finally block, because the
 * fixture outlives each test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Gecko.Properties;
using Xunit;
using IMG = Cvb.Image.IMG;

namespace Gecko.Tests
{
    /// <summary>The camera-controls panel and the camera-setup panels acting on two simulated cameras.</summary>
    public class CameraControlsTests : IClassFixture<RecorderFixture>, IDisposable
    {
        readonly RecorderFixture _rec;
        static Settings S { get { return Settings.Default; } }

        public CameraControlsTests(RecorderFixture rec)
        {
            _rec = rec;
            // xUnit builds this class anew for each test but shares the fixture, so the two
            // cameras are connected only once.
            if (_rec.Field<int>("m_nConnectedCameras") != 2)
                _rec.Connect(2);
            // The custom-node handlers act only once a frame has arrived.
            RecorderFixture.WaitFor(() => Ch(0).nChannelState == GrabState.RCS_Acquiring, 10000);
        }

        public void Dispose()
        {
            // The simulated cameras outlive the test: put their nodes back to the defaults.
            for (int ch = 0; ch < 2; ch++)
                Ch(ch).CamCtrl.LoadUserDefaultSet();
            // If a test stopped streaming and failed before restarting it, this restarts all
            // grabbers so the next constructor's wait for acquisition can succeed.
            if (!Ch(0).IsGrabbing())
                _rec.Ui(f => f.ToggleAllGrabbers(true, true));
        }

        /// <summary>
        /// Channel n of the form's channel array; these tests use only channels 0 and 1.
        /// </summary>
        RecChannelInfo Ch(int n) { return _rec.Form.m_RInfo[n]; }

        /// <summary>
        /// Searches the whole control tree below owner and takes the first match; indexing the
        /// empty result throws when no control has that name.
        /// </summary>
        T Find<T>(Control owner, string name) where T : Control { return (T)owner.Controls.Find(name, true)[0]; }

        /// <summary>
        /// Setting Value on the UI thread raises the control's ValueChanged handler, as a user edit
        /// would, but only when the value actually differs.
        /// </summary>
        void SetNud(string control, string nud, decimal value)
        {
            _rec.Ui(f => Find<NumericUpDown>(_rec.Field<Control>(control), nud).Value = value);
        }

        /// <summary>Mean grey level of a copy of the channel's image, taken a few frames after the call.</summary>
        double Mean(int ch)
        {
            // Waits for more than three new frames, so the sample reflects a setting changed just
            // before the call.
            long n = Ch(ch).NumAcquiredFrames;
            RecorderFixture.WaitFor(() => Ch(ch).NumAcquiredFrames > n + 3, 5000);
            // Works on a duplicate so that frames still arriving do not change the pixels while
            // they are summed; the copy is released afterwards.
            Cvb.Image.CreateDuplicateImage(Ch(ch).CvbImg, out IMG copy);
            Cvb.Utilities.GetLinearAccess(copy, 0, out IntPtr p, out int xi, out int yi);
            long sum = 0, count = 0;
            // Samples every fourth pixel in both directions of plane 0, using the linear-access
            // increments xi and yi; a 640x480 image gives 160x120 = 19200 samples.
            for (int y = 0; y < Cvb.Image.ImageHeight(copy); y += 4)
                for (int x = 0; x < Cvb.Image.ImageWidth(copy); x += 4, count++)
                    sum += Marshal.ReadByte(p, y * yi + x * xi);
            Cvb.Image.ReleaseObj(copy);
            return (double)sum / count;
        }

        double Rate(int ch)
        {
            // Counts the frames over two seconds and halves the count, so 50 new frames give 25
            // per second.
            long n = Ch(ch).NumAcquiredFrames;
            Thread.Sleep(2000);
            return (Ch(ch).NumAcquiredFrames - n) / 2.0;
        }

        double Node(int ch, string name)
        {
            // Reads a named node of the channel's camera as a float through its node map; the
            // return codes of the three calls are not checked.
            Cvb.GenApi.NMHGetNodeMap(Ch(ch).CvbImg, out Cvb.GenApi.NODEMAP map);
            Cvb.GenApi.NMGetNode(map, name, out Cvb.GenApi.NODE node);
            Cvb.GenApi.NGetAsFloat(node, out double v);
            return v;
        }

        [Fact]
        public void ExposureAndGainChangeTheBrightnessOfTheMainCamera()
        {
            double bright = Mean(0);
            SetNud("ExposureControl", "nudExposure", 2500);
            double dark = Mean(0);
            SetNud("GainControl", "nudGain", 12);
            Assert.Equal(2500, Ch(0).CamCtrl.GetExposure());
            // The dark/bright ratio must fall between 0.15 and 0.35. Channel 1 must stay within
            // 10% of its first reading, which shows the panels act only on the camera in the main
            // display.
            Assert.InRange(dark / bright, 0.15, 0.35);
            Assert.InRange(Mean(0) / dark, 3, 5);
            Assert.InRange(Mean(1) / bright, 0.9, 1.1);
        }

        [Fact]
        public void FrameRateSetsTheDeliveredRateAndCapsTheExposure()
        {
            SetNud("ExposureControl", "nudExposure", 60000);
            // At 25 frames per second the frame period is 40000 µs. The 60000 µs exposure must be
            // capped to 39990, just below that period, and the exposure slider's maximum must
            // become 40000.
            _rec.Call("_FramerateUpdateHandler", null, new ctrlBase.ControlDataEventArgs(25L));
            Assert.Equal(39990, Ch(0).CamCtrl.GetExposure());
            Assert.Equal(40000m, Find<NumericUpDown>(_rec.Field<Control>("ExposureControl"), "nudExposure").Maximum);
            Assert.InRange(Rate(0), 19, 30);
            // The 10 per second setting is accepted between 8 and 12, which allows for frames
            // counted at either edge of the two-second window.
            _rec.Call("_FramerateUpdateHandler", null, new ctrlBase.ControlDataEventArgs(10L));
            Assert.InRange(Rate(0), 8, 12);
        }

        [Fact]
        public void CustomSliderAndTickboxSetTheirNamedNodesAndAnEmptyNameDoesNothing()
        {
            // The custom node names are saved settings. The test swaps in Gain and
            // AcquisitionFrameRateEnable and puts the old names back in finally.
            string name = S.szCustomNodeName, name2 = S.szCustomNodeName2;
            S.szCustomNodeName = "Gain";
            S.szCustomNodeName2 = "AcquisitionFrameRateEnable";
            try
            {
                SetNud("CustomControl", "nudCustom", 20);
                // Ticking and then unticking the box must leave the boolean node off, which Node
                // reads back as 0.
                _rec.Ui(f => { var cb = Find<CheckBox>(_rec.Field<Control>("CustomControl2"), "cbCustom"); cb.Checked = true; cb.Checked = false; });
                Assert.Equal(20, Ch(0).CamCtrl.GetGain());
                Assert.Equal(0, Node(0, "AcquisitionFrameRateEnable"));
                // With an empty node name, moving the slider to 5 must reach no node, so the gain
                // stays at 20.
                S.szCustomNodeName = "";
                SetNud("CustomControl", "nudCustom", 5);
                Assert.Equal(20, Ch(0).CamCtrl.GetGain());
            }
            finally { S.szCustomNodeName = name; S.szCustomNodeName2 = name2; }
        }

        [Fact]
        public void ManualTriggerFiresTheArmedEventAndMouseOpensTheTriggerWindow()
        {
            // A fresh temporary folder keeps this test's recordings apart from others and is
            // deleted in finally, along with restoring the recording type.
            string dir = Path.Combine(Path.GetTempPath(), "gecko-trig-" + Guid.NewGuid().ToString("N")), folder = S.szDefaultFolderPath;
            Directory.CreateDirectory(dir);
            S.szDefaultFolderPath = dir;
            S.nRecordingType = 2;
            try
            {
                _rec.Call("PrepareAndStartRecordingList", new List<int> { 0, 1 });
                Assert.Equal("ARMED", Find<Label>(_rec.Field<Control>("ManualTriggerControl"), "lblArmed").Text);
                // Waits until channel 0 has filled more than five pre-event buffers, so the
                // recording has history before the trigger.
                RecorderFixture.WaitFor(() => Ch(0).NumPreEventBufsUsed > 5, 10000);
                // With true the handler fires the armed event. The test then waits up to 30 s for
                // the armed flag to clear.
                _rec.Call("_ManualTriggerUpdateHandler", null, new ctrlBase.ControlDataEventArgs(true));
                Assert.Equal("Triggered", _rec.Field<Control>("btnRecord").Text);
                RecorderFixture.WaitFor(() => !_rec.Field<bool>("m_bEventTriggerArmed"), 30000);

                int closed = _rec.DialogsClosed;
                // With a null argument the handler opens a dialog instead. The fixture closes
                // dialogs itself, so one more closed dialog whose name starts with
                // FormMouseTrigger shows the window was opened.
                _rec.Call("_ManualTriggerUpdateHandler", null, new ctrlBase.ControlDataEventArgs(null));
                Assert.Equal(closed + 1, _rec.DialogsClosed);
                Assert.StartsWith("FormMouseTrigger", _rec.LastDialog);
            }
            finally
            {
                S.nRecordingType = 0;
                S.szDefaultFolderPath = folder;
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void GroupAssignmentOnlyInGroupModeIsShownOnTheMiniDisplaysAndSaved()
        {
            string groups = S.szMultiCamGroups;
            var group = _rec.Field<ctrlGroup>("ctrlGroupAssignment");
            // Outside group mode a group change is ignored, so channel 0 keeps group -1.
            _rec.Call("GroupAssignmentChanged", group, new ctrlGroup.CameraGroupArgs(2));
            Assert.Equal(-1, Ch(0).CameraGroup);
            _rec.Call("SetMultiMode", MULTIRECORDINGMODE.GROUP_CAMERAS);
            try
            {
                _rec.Ui(f => Find<RadioButton>(group, "rbGroupA").Checked = true);
                // Moving camera 1 to the main display must show its own group, which is none, in
                // the group control.
                _rec.Call("AssignMiniImageToMainDisplay", 1);
                Assert.True(Find<RadioButton>(group, "rbNoGroup").Checked);
                // Channel 0 was placed in group A before the switch. Choosing B now applies to
                // camera 1, while mini display 0 still shows (A).
                _rec.Ui(f => Find<RadioButton>(group, "rbGroupB").Checked = true);
                Assert.Equal("(A)", Find<Label>(_rec.Field<ctrlMiniDisplay[]>("m_MiniDisp")[0], "lblGroup").Text);
                _rec.Call("SaveGroupSettings");
                // The saved string holds one letter per camera slot: a for camera 0, b for camera
                // 1, and x for each of the remaining 14 slots.
                Assert.Equal("abxxxxxxxxxxxxxx", S.szMultiCamGroups);
            }
            finally
            {
                // Groups, mode, main display and the saved string are all reset, so later tests
                // see every camera ungrouped in all-cameras mode.
                Ch(0).CameraGroup = Ch(1).CameraGroup = -1;
                _rec.Call("SetMultiMode", MULTIRECORDINGMODE.ALL_CAMERAS);
                _rec.Call("AssignMiniImageToMainDisplay", 0);
                S.szMultiCamGroups = groups;
            }
        }

        [Fact]
        public void SoftwareAutoExposureBringsATooDarkPictureToItsTarget()
        {
            // The options file is read first so the finally block can restore its old bytes, or
            // delete it if it did not exist.
            string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Gecko", "AutoExposureSettings.xml");
            byte[] saved = File.Exists(file) ? File.ReadAllBytes(file) : null;
            SetNud("ExposureControl", "nudExposure", 3000);
            Assert.True(Mean(0) < 50);
            // Dialogs the form opens are passed to Answer. This one resets the options, selects
            // software control and confirms, and it returns false for any other dialog.
            _rec.Answer = f =>
            {
                if (!(f is FormAutoExposure)) return false;
                Find<Button>(f, "btnDefaults").PerformClick();
                Find<ComboBox>(f, "comboControlMode").SelectedIndex = (int)AutoExposureOptions.AEControlMode.SOFTWACTRL;
                Find<Button>(f, "btnOK").PerformClick();
                return true;
            };
            try
            {
                _rec.Call("_autoexposureConfigHandler", null, new ctrlBase.ControlDataEventArgs(0));
                // Starting from a mean below 50, the picture must reach 128 within 12 grey levels
                // inside 30 s, with the exposure raised past 7000.
                RecorderFixture.WaitFor(() => Math.Abs(Mean(0) - 128) < 12, 30000);
                Assert.True(Ch(0).CamCtrl.GetExposure() > 7000);
                // The default gain of 1/255 leaves a deadband of about 2.5 grey levels.
                RecorderFixture.WaitFor(() => Math.Abs(Mean(0) - 128) < 4, 10000);
            }
            finally
            {
                _rec.Answer = null;
                // Gives channel 0's supervisor default options again before the options file is
                // restored.
                _rec.Field<AutoExposureSupervisor>("_AutoExposureSupervisor").SetOptions(0, new AutoExposureOptions());
                if (saved == null) File.Delete(file); else File.WriteAllBytes(file, saved);
            }
        }

        [Fact]
        public void ExposureBelowTheSliderRangeIsShownInTheBox()
        {
            // The exposure is set on camera 1 directly rather than through the panel, so the panel
            // learns the value only when that camera becomes the main display.
            Ch(1).CamCtrl.SetExposure(20);
            try
            {
                _rec.Call("AssignMiniImageToMainDisplay", 1);
                Assert.Equal(20m, _rec.Ui(f => Find<NumericUpDown>(_rec.Field<Control>("ExposureControl"), "nudExposure").Value));
            }
            finally { _rec.Call("AssignMiniImageToMainDisplay", 0); }
        }

        [Fact]
        public void AutoSnapPanelSnapsEachCameraInTurnWhileStreamingIsStopped()
        {
            var setup = _rec.Field<FormSystemSetup>("m_FormSetup");
            // Invokes a private click handler of a private panel field on the setup form through
            // reflection, on the UI thread, with a null sender.
            Action<string, string> click = (panel, handler) => _rec.Ui(f =>
            {
                object p = typeof(FormSystemSetup).GetField(panel, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(setup);
                p.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(p, new object[] { null, EventArgs.Empty });
            });
            click("m_Streaming", "btnStopAcq_Click");
            Assert.False(Ch(0).IsGrabbing());
            long a = Ch(0).NumAcquiredFrames, b = Ch(1).NumAcquiredFrames;
            click("m_AutoSnap", "btnStartAutoSnap_Click");
            // Each camera must deliver more than three frames while streaming is stopped, which
            // shows auto-snap reaches both cameras.
            RecorderFixture.WaitFor(() => Ch(0).NumAcquiredFrames > a + 3 && Ch(1).NumAcquiredFrames > b + 3, 10000);
            click("m_AutoSnap", "btnStopAutoSnap_Click");
            // Once auto-snap stops, the combined frame count must stay unchanged for one second.
            long n = Ch(0).NumAcquiredFrames + Ch(1).NumAcquiredFrames;
            Thread.Sleep(1000);
            Assert.Equal(n, Ch(0).NumAcquiredFrames + Ch(1).NumAcquiredFrames);
            // Streaming is restarted so later tests find both channels grabbing.
            click("m_Streaming", "btnStartAcq_Click");
            Assert.True(Ch(0).IsGrabbing());
        }
    }
}
