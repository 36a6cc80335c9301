using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Gecko.Tests
{
    public class StartupTests
    {
        /// <summary>
        /// Runs Gecko.exe's own Main on an STA thread: splash, Form1_Load with the licence check
        /// (unlicensed here, so the About dialog comes up and is closed), then the shown main window.
        /// </summary>
        [Fact]
        public void ProgramStartsToTheMainWindowUnlicensed()
        {
            Exception error = null;
            bool sawAbout = false, mainShown = false;
            var others = new List<string>();
            Properties.Settings.Default.Reset();   // start as on a fresh machine
            var t = new Thread(() =>
            {
                Application.ThreadException += (s, e) => error = e.Exception;
                var timer = new System.Windows.Forms.Timer { Interval = 250 };
                timer.Tick += (s, e) =>
                {
                    // Only forms of this thread: other tests may show their own dialogs meanwhile.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => !f.InvokeRequired).ToList())
                    {
                        if (f is About) { sawAbout = true; f.Close(); }
                        else if (f is Form1)
                        {
                            // Form1_Load sets the wait cursor back to default as its last step.
                            if (f.Visible && f.Cursor == Cursors.Default && sawAbout) { mainShown = true; timer.Stop(); f.Close(); }
                        }
                        else if (f.Modal) { others.Add(f.GetType().Name + ":" + f.Text); f.Close(); }
                    }
                };
                timer.Start();
                try { typeof(Form1).Assembly.EntryPoint.Invoke(null, null); }
                catch (Exception ex) { error = ex; }
            });
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            Assert.True(t.Join(TimeSpan.FromSeconds(120)), "Gecko did not reach and close its main window");
            Assert.Null(error);
            Assert.Empty(others);
            Assert.True(sawAbout);
            Assert.True(mainShown);
            Assert.False(GeckoLicManager.IsLicensed());
        }
    }
}
