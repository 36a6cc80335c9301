using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Gecko.Tests
{
    /// <summary>
    /// Runs the recorder's main form as Program does (Application.Run on an STA thread), from default
    /// settings. Dialogs that the form opens on its own thread (the unlicensed About at start-up among
    /// them) are closed and counted. Tests reach the form through Ui() and its private handlers
    /// through Call().
    /// </summary>
    public sealed class RecorderFixture : IDisposable
    {
        public Form1 Form { get; private set; }
        public int DialogsClosed;
        public string LastDialog;
        /// <summary>Set by a test to answer a dialog itself (returns true) instead of having it closed.</summary>
        public Func<Form, bool> Answer;
        readonly Thread _thread;
        readonly ManualResetEventSlim _ready = new ManualResetEventSlim();

        public RecorderFixture()
        {
            Properties.Settings.Default.Reset();
            _thread = new Thread(() =>
            {
                var closer = new System.Windows.Forms.Timer { Interval = 200 };
                closer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && !f.InvokeRequired).ToList())
                    {
                        if (Answer != null && Answer(f)) continue;
                        DialogsClosed++;
                        LastDialog = f.GetType().Name + ":" + f.Text;
                        f.Close();
                    }
                };
                closer.Start();
                Form = new Form1();
                Form.Shown += (s, e) => _ready.Set();
                Application.Run(Form);
            });
            _thread.SetApartmentState(ApartmentState.STA);
            _thread.Start();
            Assert.True(_ready.Wait(TimeSpan.FromSeconds(60)), "Gecko's main window did not show");
            WaitFor(() => Ui(f => f.Cursor == Cursors.Default), 30000);
        }

        /// <summary>Runs a call on the form's thread.</summary>
        public T Ui<T>(Func<Form1, T> call) { return (T)Form.Invoke(call, Form); }
        public void Ui(Action<Form1> call) { Form.Invoke(call, Form); }

        /// <summary>Calls one of Form1's private methods on the form's thread.</summary>
        public object Call(string method, params object[] args)
        {
            MethodInfo m = typeof(Form1).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .First(mi => mi.Name == method && mi.GetParameters().Length == args.Length);
            return Ui(f => m.Invoke(f, args));
        }

        /// <summary>Reads one of Form1's private fields.</summary>
        public T Field<T>(string name)
        {
            return (T)typeof(Form1).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(Form);
        }

        /// <summary>Connects n simulated cameras through Form1's own connect path and starts them grabbing.</summary>
        public void Connect(int n)
        {
            Properties.Settings.Default.nActiveCameras = n;
            var setup = Field<FormSystemSetup>("m_FormSetup");
            Ui(f => { setup.LoadMySettings(); f.ReConnectToCameras(); f.ToggleAllGrabbers(true, true); });
            for (int i = 0; i < n; i++)
            {
                int ch = i;
                WaitFor(() => Form.m_RInfo[ch].NumAcquiredFrames > 2, 10000);
            }
        }

        /// <summary>
        /// Every setting's value, to put back with RestoreSettings: a Reset while the grab threads read
        /// the settings races under Mono.
        /// </summary>
        public static Dictionary<string, object> SaveSettings()
        {
            var saved = new Dictionary<string, object>();
            foreach (System.Configuration.SettingsProperty p in Properties.Settings.Default.Properties)
                saved[p.Name] = Properties.Settings.Default[p.Name];
            return saved;
        }

        public static void RestoreSettings(Dictionary<string, object> saved)
        {
            foreach (var kv in saved)
                Properties.Settings.Default[kv.Key] = kv.Value;
        }

        /// <summary>Frame count of an .mjpg recording, read with the player's reader.</summary>
        public static int MjpgFrames(string file)
        {
            IntPtr h = IntPtr.Zero;
            int n = 0;
            Assert.Equal(ZENNERIO.JPG.RETCODE.OK, ZENNERIO.JPG.Init(ref h));
            Assert.Equal(ZENNERIO.JPG.RETCODE.OK, ZENNERIO.JPG.MJPGOpenFileForReading(h, file, ref n));
            ZENNERIO.JPG.MJPGCloseFile(h);
            ZENNERIO.JPG.Destroy(h);
            return n;
        }

        public static void WaitFor(Func<bool> condition, int ms)
        {
            var until = DateTime.Now.AddMilliseconds(ms);
            while (!condition())
            {
                Assert.True(DateTime.Now < until, "timed out waiting");
                Thread.Sleep(50);
            }
        }

        public void Dispose()
        {
            try { Ui(f => f.DisconnectFromCameras()); } catch (Exception) { }
            Form.BeginInvoke(new Action(() => Form.Close()));
            _thread.Join(TimeSpan.FromSeconds(30));
            Properties.Settings.Default.Reset();
        }
    }
}
