using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Gecko.Properties;
using Xunit;
using ZENNERIO;

namespace Gecko.Tests
{
    /// <summary>The recording modes and the schedule through Form1, on two simulated cameras, from the start path the licence check guards.</summary>
    public class RecordingModesTests : IClassFixture<RecorderFixture>, IDisposable
    {
        readonly RecorderFixture _rec;
        readonly string _dir = Path.Combine(Path.GetTempPath(), "gecko-modes-" + Guid.NewGuid().ToString("N"));
        readonly Dictionary<string, object> _saved = RecorderFixture.SaveSettings();
        static Settings S { get { return Settings.Default; } }
        static readonly List<int> Cam1 = new List<int> { 0 }, Both = new List<int> { 0, 1 };

        public RecordingModesTests(RecorderFixture rec)
        {
            _rec = rec;
            Directory.CreateDirectory(_dir);
            if (_rec.Field<int>("m_nConnectedCameras") != 2)
                _rec.Connect(2);
            S.szDefaultFolderPath = _dir;
        }

        public void Dispose()
        {
            _rec.Call("RecordingStopAllCommandHandler");   // also leaves event mode
            RecorderFixture.RestoreSettings(_saved);
            Mode(S.nRecordingType);
            Directory.Delete(_dir, true);
        }

        RecChannelInfo Ch(int n) { return _rec.Form.m_RInfo[n]; }
        bool Armed { get { return _rec.Ui(f => _rec.Field<bool>("m_bEventTriggerArmed")); } }

        /// <summary>Picks the mode in the Recording Mode combo, as the user does.</summary>
        void Mode(int n) { _rec.Ui(f => _rec.Field<ComboBox>("comboBoxRecordingType").SelectedIndex = n); }

        [Fact]
        public void FixedLengthStopsAfterTheSetTimeAndRestartsTheSetNumberOfCycles()
        {
            Mode(1);
            S.nRestartInterval = 1;
            S.bAutoRestart = true;
            S.nRestartCycles = 3;
            DateTime t0 = DateTime.Now;
            _rec.Call("PrepareAndStartRecordingList", Cam1);
            Assert.True(Ch(0).IsRecording());
            RecorderFixture.WaitFor(() => !_rec.Ui(f => Ch(0).IsRecording()), 10000);
            Assert.InRange((DateTime.Now - t0).TotalSeconds, 3, 7);
            string[] files = Directory.GetFiles(_dir, "*.mjpg");
            Assert.Equal(3, files.Length);                                  // the first file and two restarts
            Assert.All(files, f => Assert.InRange(RecorderFixture.MjpgFrames(f), 10, 60));     // about a second each at 25 fps
        }

        [Fact]
        public void EventFileHoldsThePreAndPostFramesAndTheTriggerRearms()
        {
            Mode(2);
            S.dEventPreSeconds = 1;
            S.dEventPostSeconds = 0.5;
            S.nRingBufferType = (int)RING_BUFFER_TYPE.BT_JPG;
            S.bAutoRearmTrigger = true;
            _rec.Call("btnRecord_Click", null, EventArgs.Empty);            // unlicensed: the About box, nothing armed
            Assert.StartsWith("About", _rec.LastDialog);
            Assert.False(Armed);

            // Buffer counts follow the frame rate measured at arming: 10 fps gives 10 pre and 5 post frames.
            _rec.Ui(f => { Ch(0).fCurrentFPS = Ch(1).fCurrentFPS = 10; _rec.Call("PrepareAndStartRecordingList", Both); });
            Assert.True(Armed);
            RecorderFixture.WaitFor(() => Ch(0).NumPreEventBufsUsed == 10 && Ch(1).NumPreEventBufsUsed == 10, 5000);
            _rec.Ui(f => f.FireTrigger());
            // Written, then re-armed: buffering again on every camera.
            RecorderFixture.WaitFor(() => _rec.Ui(f => Directory.GetFiles(_dir).Length == 2 && Ch(0).EventBuffering && Ch(1).EventBuffering), 10000);
            Assert.All(Directory.GetFiles(_dir, "*.mjpg"), file => Assert.Equal(15, RecorderFixture.MjpgFrames(file)));
            Assert.True(Armed);
            _rec.Call("PrepareAndStartRecordingList", Both);                // Disarm
            Assert.False(Armed);
            Assert.False(Ch(0).EventBuffering);
        }

        [Fact]
        public void TimelapseKeepsOneFramePerIntervalOrEveryNthFrame()
        {
            Mode(3);
            S.nTimeLapseUnit = (int)TIMELAPSEUNIT.TLUNIT_SECOND;
            S.nTimeLapseDuration = 1;
            _rec.Call("PrepareAndStartRecordingList", Cam1);
            Thread.Sleep(3500);
            _rec.Call("StopRecordingList", Cam1, false);
            Assert.InRange(RecorderFixture.MjpgFrames(Ch(0).szFilename), 3, 4);                // one a second, at 25 fps

            S.nTimeLapseUnit = (int)TIMELAPSEUNIT.TLUNIT_FRAME;
            S.nTimeLapseDuration = 5;
            long acquired = Ch(0).NumAcquiredFrames;
            _rec.Call("PrepareAndStartRecordingList", Cam1);
            RecorderFixture.WaitFor(() => Ch(0).NumRecordedFrames >= 6, 10000);
            _rec.Call("StopRecordingList", Cam1, false);
            acquired = Ch(0).NumAcquiredFrames - acquired;
            long recorded = Ch(0).NumRecordedFrames;
            Assert.Equal(recorded, RecorderFixture.MjpgFrames(Ch(0).szFilename));
            Assert.InRange(acquired, 5 * recorded - 1, 5 * recorded + 12); // every 5th frame
        }

        [Fact]
        public void ScheduleStartsAndStopsTheCamerasOfAGroupOnTimeAndClosingWarnsOfIt()
        {
            Mode(0);
            S.bShowScheduleControl = true;
            _rec.Call("tsbSettings_Click", null, EventArgs.Empty);          // the settings dialog puts the schedule panel up
            var sched = _rec.Field<ctrlSchedule>("ctrlSchedule1");
            Assert.True(_rec.Ui(f => sched.Visible));
            _rec.Call("SetMultiMode", MULTIRECORDINGMODE.GROUP_CAMERAS);
            _rec.Call("GroupAssignmentChange", 0, 0);                        // camera 1 in group A: the panel edits its schedule
            Action<DateTime, DateTime> set = (from, to) => _rec.Ui(f =>
            {
                var pickers = sched.Controls[0].Controls.OfType<DateTimePicker>().ToArray();
                pickers[0].Value = from; pickers[0].Checked = true;
                pickers[1].Value = to; pickers[1].Checked = true;
                sched.Controls[0].Controls.OfType<Button>().First(b => b.Text == "Set").PerformClick();
            });
            // The pickers show the minute, so times set with 32 seconds fire on the minute; the panel's
            // timer is given those clock times here rather than waiting for them.
            DateTime now = DateTime.Now, start = now.Date.AddHours(now.Hour).AddMinutes(now.Minute + 2), stop = start.AddMinutes(1);
            set(start.AddSeconds(32), stop.AddSeconds(32));
            _rec.Call("GroupAssignmentChange", 1, 0);                        // camera 2 joins group A and takes its schedule
            Action<DateTime> clock = t => _rec.Ui(f => typeof(ctrlSchedule).GetMethod("CheckSchedule", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(sched, new object[] { t }));
            try
            {
                clock(start.AddSeconds(-1));
                Assert.False(Ch(0).IsRecording());
                clock(start);
                RecorderFixture.WaitFor(() => Ch(0).IsRecording() && Ch(1).IsRecording(), 5000);
                clock(stop);
                RecorderFixture.WaitFor(() => !Ch(0).IsRecording() && !Ch(1).IsRecording(), 5000);
                Assert.Equal(2, Directory.GetFiles(_dir, "*.mjpg").Length);
                Assert.False(sched.IsAnythingScheduledToStart());

                // Closing with a recording still to start asks first; Cancel keeps the program open.
                set(DateTime.Now.AddHours(1), DateTime.Now.AddHours(2));
                var closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
                _rec.Call("Form1_FormClosing", null, closing);
                Assert.True(closing.Cancel);
                Assert.EndsWith("Are you sure?", _rec.LastDialog);
            }
            finally
            {
                _rec.Ui(f => sched.Controls[0].Controls.OfType<Button>().First(b => b.Text == "Clear").PerformClick());
                _rec.Call("GroupAssignmentRemove", 0);
                _rec.Call("GroupAssignmentRemove", 1);
                _rec.Call("SetMultiMode", MULTIRECORDINGMODE.ALL_CAMERAS);
            }
        }
    }
}
