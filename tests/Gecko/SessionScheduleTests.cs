/*
 * Tests three UI pieces in isolation without the recorder fixture: the session dialog's saved
 * values and the buffer counts and intervals worked out from them, the flow panel's ordering by
 * tag, and the full-screen base class's redraw-rate timer. Settings are reached by reflection
 * through FormSession's assembly. The timer test runs the message loop with Pump, because the
 * timer only fires while messages are processed.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Gecko.Tests
{
    public class SessionScheduleTests
    {
        /// <summary>
        /// The settings object is looked up by name in the program's assembly, so the test can
        /// read, set, reload and save values by key.
        /// </summary>
        static ApplicationSettingsBase Settings =>
            (ApplicationSettingsBase)typeof(FormSession).Assembly.GetType("Gecko.Properties.Settings").GetProperty("Default").GetValue(null);

        static void Pump(Func<bool> until, int ms)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            // The message loop is pumped every 10 ms until the condition holds or the time runs
            // out, so a call with a condition that never holds simply waits the full time.
            while (!until() && DateTime.Now < end) { Application.DoEvents(); Thread.Sleep(10); }
        }

        [Fact]
        public void SessionValuesAreSavedAndGiveBufferCountsAndIntervals()
        {
            string[] names = { "dEventPreSeconds", "dEventPostSeconds", "nRestartInterval", "nTimeLapseDuration", "nTimeLapseUnit" };
            // The old values are copied first and written back and saved in the finally block, so
            // the user's stored settings survive the test.
            object[] old = names.Select(n => Settings[n]).ToArray();
            try
            {
                using (var f = new FormSession())
                {
                    f.Shown += (s, e) =>
                    {
                        f.nudPre.Value = 2; f.nudPost.Value = 0.5m; f.nudLength.Value = 90;
                        f.nudTimelapse.Value = 3; f.comboTimelapseUnit.SelectedIndex = 1;
                        f.btnOK.PerformClick();
                    };
                    Assert.Equal(DialogResult.OK, f.ShowDialog());
                }
                Settings.Reload();   // what a restarted program reads
                // A 2 second pre-event time at 25 fps gives 50 buffers, and 0.5 seconds gives
                // 12.5, which rounds up to 13, so the total is 63.
                Assert.Equal(50, FormSession.EventPreBuffers(25f));
                Assert.Equal(13, FormSession.EventPostBuffers(25f));   // 12.5 frames round up
                Assert.Equal(63, FormSession.TotalEventBuffers(25f));
                Assert.Equal(1, FormSession.EventPreBuffers(0f));      // never an empty buffer
                Assert.Equal(TimeSpan.FromSeconds(90), FormSession.RestartIntervalTimespan());
                // Unit index 1 makes the 3 count as minutes, giving 180 seconds.
                Assert.Equal(180, FormSession.TimelapseInterval());    // 3 minutes
            }
            finally
            {
                for (int i = 0; i < names.Length; i++) Settings[names[i]] = old[i];
                Settings.Save();
            }
        }

        [Fact]
        public void FlowPanelSortsByTagAndRemovesByName()
        {
            using (var panel = new RecordAwareFlowPanel())
            {
                panel.Controls.Add(new Label { Name = "lblCurrentCam" });
                foreach (int tag in new[] { 99, 2, 49, 1 })
                    panel.Controls.Add(new Control { Name = "c" + tag, Tag = tag });
                panel.SortControls();
                // The label is set with no tag and stays first, while the tagged controls sort in
                // ascending order: 1, 2, 49, 99.
                Assert.Equal(new[] { "lblCurrentCam", "c1", "c2", "c49", "c99" }, panel.Controls.Cast<Control>().Select(c => c.Name));
                panel.Controls.Add(new Control { Name = "ctrlSchedule", Tag = 50 });
                // A control with tag 50 lands at index 4, between 49 and 99, without a second call
                // to SortControls.
                Assert.Equal("ctrlSchedule", panel.Controls[4].Name);
                panel.RemoveControl("c49");
                Assert.False(panel.ControlExists("c49"));
                Assert.True(panel.ControlExists("c99"));
            }
        }

        class RateView : FormFullScreenDisplayBase
        {
            /// <summary>
            /// The base is built with 3 redraw signals, which the test exposes together with the
            /// protected active flag.
            /// </summary>
            public RateView() : base(3) { }
            public bool[] Signals => _bRedrawSignal;
            public bool Active { set { _DisplayRefreshActive = value; } }
        }

        [Fact]
        public void FullScreenRateTimerSetsRedrawSignalsOnlyWhileActiveAndStarted()
        {
            using (var view = new RateView())
            {
                view.SetDisplayMaxRate(50);
                view.Start();
                Pump(() => false, 150);
                // Starting the timer without setting the active flag must not raise any signal.
                Assert.DoesNotContain(true, view.Signals);     // refresh not active
                view.Active = true;
                Pump(() => view.Signals.All(b => b), 1000);
                Assert.All(view.Signals, Assert.True);
                view.UpdateDisplay(1);
                view.Stop();
                // The signals are cleared after Stop, so any signal that is set during the next
                // wait could only come from a timer that is still running.
                Array.Clear(view.Signals, 0, 3);
                Pump(() => false, 150);
                Assert.DoesNotContain(true, view.Signals);     // stopped
            }
        }
    }
}
