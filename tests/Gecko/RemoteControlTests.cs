/*
 * Drives the form from outside through four paths: text commands over a local TCP socket,
 * WM_COPYDATA messages delivered straight to WndProc, input lines on three kinds of digital IO
 * device, and the health-check timer's outputs. Each test connects one camera if needed, sets the
 * title to "Remote" and polls the form's state with WaitFor, because the commands take effect on
 * other threads. Dispose stops recording, closes the IO device and the server, and drives all
 * eight input lines low on every device kind before it restores the settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Gecko.Properties;
using MccDaq;
using Phidgets;
using Xunit;
using ZENNERIO;

namespace Gecko.Tests
{
    /// <summary>Remote control of Form1: socket commands, WM_COPYDATA messages and digital IO on the stand-in boards.</summary>
    public class RemoteControlTests : IClassFixture<RecorderFixture>, IDisposable
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        readonly RecorderFixture _rec;
        readonly string _dir = Path.Combine(Path.GetTempPath(), "gecko-remote-" + Guid.NewGuid().ToString("N"));
        readonly Dictionary<string, object> _saved = RecorderFixture.SaveSettings();
        static Settings S { get { return Settings.Default; } }

        public RemoteControlTests(RecorderFixture rec)
        {
            _rec = rec;
            Directory.CreateDirectory(_dir);
            if (_rec.Field<int>("m_nConnectedCameras") != 1)
                _rec.Connect(1);
            S.szDefaultFolderPath = _dir;
            // The Title setter does not switch threads itself, so it is called inside Ui here.
            _rec.Ui(f => Title = "Remote");
        }

        public void Dispose()
        {
            _rec.Call("RecordingStopAllCommandHandler");
            // IO is closed before the lines are reset, so dropping the lines cannot fire another
            // start or stop.
            _rec.Ui(f => f.CloseDigitalIO(false));
            _rec.Field<SocketCommandControl>("m_SocketCtrl").DoServerStop();
            for (int line = 0; line < 8; line++)
            {
                InterfaceKit.SimulateInput(line, false);
                MccBoard.SimulateInput(line, false);
                Cvb.Driver.SimulatedCamera.SetInputLine(0, line, false);
            }
            RecorderFixture.RestoreSettings(_saved);
            Directory.Delete(_dir, true);
        }

        string Title
        {
            get { return _rec.Ui(f => _rec.Field<TextBox>("tbVideoTitle").Text); }
            set { _rec.Field<TextBox>("tbVideoTitle").Text = value; }
        }

        bool Recording { get { return (bool)_rec.Call("IsRecordingAny"); } }

        bool Armed { get { return _rec.Ui(f => _rec.Field<bool>("m_bEventTriggerArmed")); } }

        string Send(string command)
        {
            string reply = null;
            var replied = new ManualResetEventSlim();
            // Empty strings from the client are ignored, and the first non-empty one is taken as
            // the reply and wakes the waiting test.
            var client = new SystemClient(s => { if (s.Length > 0) { reply = s; replied.Set(); } });
            try
            {
                Assert.True(client.Connect("127.0.0.1", _rec.Field<SocketCommandControl>("m_SocketCtrl").Port));
                client.SendCommand(command + "\n");
                // A reply must arrive within 5 seconds or the test fails.
                Assert.True(replied.Wait(5000));
                return reply;
            }
            finally { client.Close(); }
        }

        void StartServer()
        {
            var ctrl = _rec.Field<SocketCommandControl>("m_SocketCtrl");
            ctrl.IPAddress = "127.0.0.1";
            // The server listens on loopback at a fixed port, and DoServerStart must report
            // success.
            ctrl.Port = 47421;
            Assert.True(ctrl.DoServerStart());
        }

        /// <summary>Delivers a WM_COPYDATA message carrying the text to Form1's WndProc.</summary>
        void CopyData(string text)
        {
            byte[] data = Encoding.Unicode.GetBytes(text);
            // The text is sent as UTF-16 bytes, and cbData is their length in bytes, not in
            // characters.
            var cds = new Form1.COPYDATASTRUCT { cbData = data.Length, lpData = Marshal.AllocHGlobal(data.Length) };
            Marshal.Copy(data, 0, cds.lpData, data.Length);
            IntPtr pCds = Marshal.AllocHGlobal(Marshal.SizeOf(cds));
            Marshal.StructureToPtr(cds, pCds, false);
            try
            {
                // WndProc is called on the UI thread, and the call returns only after the message
                // is handled. That is why both unmanaged blocks can be freed right after it.
                _rec.Ui(f => typeof(Form1).GetMethod("WndProc", Any).Invoke(f, new object[] { Message.Create(f.Handle, 0x004A, IntPtr.Zero, pCds) }));
            }
            finally { Marshal.FreeHGlobal(pCds); Marshal.FreeHGlobal(cds.lpData); }
        }

        static T Get<T>(object o, string field) { return (T)o.GetType().GetField(field, Any).GetValue(o); }

        /// <summary>Opens FormDigitalIO from the tool bar button, picks the device type and enables the IO, as a user would.</summary>
        void EnableDigitalIO(int deviceType)
        {
            _rec.Ui(f =>
            {
                // The posted action can run only once the UI thread pumps messages, which happens
                // inside the dialog that the click handler below opens. So it is posted first and
                // then finds that dialog open.
                f.BeginInvoke(new Action(() =>
                {
                    var dlg = Application.OpenForms.OfType<FormDigitalIO>().Single();
                    Get<ComboBox>(dlg, "comboDigitalIODeviceType").SelectedIndex = deviceType;
                    var enable = Get<CheckBox>(dlg, "cbEnableDigIO");
                    // The checkbox is ticked only when the dialog enables it for the chosen
                    // device.
                    if (enable.Enabled) enable.Checked = true;
                    dlg.Close();
                }));
                typeof(Form1).GetMethod("tsbDigitalIO_Click", Any).Invoke(f, new object[] { null, EventArgs.Empty });
            });
            Assert.True(_rec.Field<DigIO_Base>("m_DigitalIODevice").IsActive());
        }

        [Fact]
        public void SocketCommandsStartStopAndNameTheRecording()
        {
            StartServer();
            // CMD3 with an argument sets the title, and the file name must then start with that
            // title inside the default folder.
            Assert.Equal("OK", Send("CMD3 Remote7"));
            RecorderFixture.WaitFor(() => Title == "Remote7", 5000);
            Assert.Equal("OK", Send("CMD1"));
            RecorderFixture.WaitFor(() => Recording, 5000);
            Assert.StartsWith(Path.Combine(_dir, "Remote7"), _rec.Form.m_RInfo[0].szFilename);
            // A lower-case command is still accepted, while a short or unknown command gets "ERR".
            Assert.Equal("OK", Send("cmd2"));
            RecorderFixture.WaitFor(() => !Recording, 5000);
            Assert.Equal("ERR", Send("CM"));
            Assert.Equal("ERR", Send("CMD9"));
        }

        [Fact]
        public void SocketTriggerFiresTheArmedEvent()
        {
            // At this recording type CMD1 arms the event trigger instead of recording at once,
            // CMD4 fires it, and CMD2 disarms it.
            S.nRecordingType = 2;
            StartServer();
            Assert.Equal("OK", Send("CMD1"));
            RecorderFixture.WaitFor(() => Armed, 10000);
            Assert.Equal("OK", Send("CMD4"));
            RecorderFixture.WaitFor(() => _rec.Ui(f => _rec.Field<Button>("btnRecord").Text) == "Triggered", 5000);
            Assert.Equal("OK", Send("CMD2"));
            RecorderFixture.WaitFor(() => !Armed, 10000);
        }

        [Fact]
        public void CopyDataMessagesStartAndStopButRefuseTitlesAndShortCommands()
        {
            CopyData("CMD1");
            Assert.True(Recording);
            CopyData("CMD2");
            Assert.False(Recording);
            // Unlike the socket, this path must leave the title unchanged, and DoCustomMsgCommand
            // must return false for it and for a one-letter command.
            CopyData("CMD3 Other");
            Assert.Equal("Remote", Title);
            Assert.False((bool)_rec.Call("DoCustomMsgCommand", "CMD3 Other"));
            Assert.False((bool)_rec.Call("DoCustomMsgCommand", "C"));
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        [InlineData(2)]
        public void InputEdgeOnEachDeviceStartsAndStopsRecording(int deviceType)
        {
            // Device index 0 uses the InterfaceKit, index 1 the camera's input line and index 2
            // the MCC board, matching the dialog's device list.
            Action<bool> line = deviceType == 0 ? v => InterfaceKit.SimulateInput(0, v)
                : deviceType == 1 ? v => Cvb.Driver.SimulatedCamera.SetInputLine(0, 0, v)
                : (Action<bool>)(v => MccBoard.SimulateInput(0, v));
            EnableDigitalIO(deviceType);
            // A rising edge on input 0 starts recording and the falling edge stops it.
            line(true);
            RecorderFixture.WaitFor(() => Recording, 5000);
            line(false);
            RecorderFixture.WaitFor(() => !Recording, 5000);
        }

        [Fact]
        public void AnUnknownSavedDeviceTypeCanStillBeChangedInTheDialog()
        {
            S.nDigIODeviceType = 4;   // no such device in this build
            EnableDigitalIO(2);
            // After index 2 is picked, the device must be the MCC type, even though the saved type
            // was unknown.
            Assert.Equal(DigIOType.MCC_IO, _rec.Field<DigIO_Base>("m_DigitalIODevice").Type());
        }

        [Fact]
        public void ADeviceWithFewerLinesFallsBackToItsFirstLine()
        {
            S.nDigIOInputLine = 3;   // chosen on the 8-line board; camera IO has one input and no outputs
            EnableDigitalIO(1);
            // The saved line is reset to 0 when the dialog enables camera IO.
            Assert.Equal(0, S.nDigIOInputLine);
        }

        [Fact]
        public void PollingRestartedWhileTheOldThreadFinishesKeepsPolling()
        {
            S.nNodeCheckPollRate = 1000;
            S.nDigIONameFromIO = true;
            S.nDigIONameStartLine = 1;
            S.nDigIONameEndLine = 4;
            EnableDigitalIO(2);
            var io = _rec.Field<DigIO_Base>("m_DigitalIODevice");
            MccBoard.SimulateInput(1, true);
            // A name change holds the polling thread 100 ms, longer than RequestStop waits at 1000 Hz;
            // stop and start again then, as leaving and re-entering event mode do.
            Assert.True(SpinWait.SpinUntil(() => io.m_nNumericName == 1, 5000));
            io.RequestStop();
            // The new start must succeed even though the old thread may still be in its 100 ms
            // hold.
            Assert.True(io.StartPolling());
            // After the old thread's hold ends, input 0 must still start recording, which shows
            // that the restarted thread is the one polling.
            Thread.Sleep(300);
            MccBoard.SimulateInput(0, true);
            RecorderFixture.WaitFor(() => Recording, 5000);
        }

        [Fact]
        public void InvertedInputGoingLowFiresTheArmedEvent()
        {
            S.nRecordingType = 2;
            S.bDigIOInvertTrigger = true;
            // The line is already high before IO is enabled, so with the inverted trigger the idle
            // state is high.
            MccBoard.SimulateInput(0, true);
            EnableDigitalIO(2);
            _rec.Call("PrepareAndStartRecordingAll");
            // Arming happens within the start call itself, so no wait is needed here.
            Assert.True(Armed);
            MccBoard.SimulateInput(0, false);
            RecorderFixture.WaitFor(() => _rec.Ui(f => _rec.Field<Button>("btnRecord").Text) == "Triggered", 5000);
            _rec.Call("RecordingStopAllCommandHandler");
        }

        [Fact]
        public void NumericNameFromTheInputLinesBecomesTheTitle()
        {
            S.nDigIONameFromIO = true;
            S.nDigIONameStartLine = 1;
            S.nDigIONameEndLine = 4;
            EnableDigitalIO(2);
            MccBoard.SimulateInput(1, true);
            MccBoard.SimulateInput(3, true);
            // With inputs 1 and 3 high, the title is expected to become CarriageID5.
            RecorderFixture.WaitFor(() => Title == "CarriageID5", 5000);
        }

        [Fact]
        public void HealthLineShowsWhetherAllCamerasAcquire()
        {
            // At the default settings the health line (1) is not the recording line (0).
            EnableDigitalIO(2);
            // The timer handler is called directly. With one acquiring camera, board output 9 is
            // set and output 8 stays clear.
            _rec.Call("timerHealthCheck_Tick", null, EventArgs.Empty);
            Assert.True(MccBoard.GetOutput(9));
            Assert.False(MccBoard.GetOutput(8));
            // Expecting more active cameras than are connected must clear output 9 on the next
            // tick.
            S.nActiveCameras = 2;
            _rec.Call("timerHealthCheck_Tick", null, EventArgs.Empty);
            Assert.False(MccBoard.GetOutput(9));
        }
    }
}
