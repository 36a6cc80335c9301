using System;
using System.IO;
using System.Threading;
using Gecko.PublicInterfaces;
using Gecko.RawImages;
using Xunit;
using ZENNERIO;
using IMG = Cvb.Image.IMG;

namespace Gecko.Tests
{
    /// <summary>An encoder plug-in as a customer would supply it; counts what the recorder hands it.</summary>
    public class CountingEncoder : IEncoderCodec
    {
        public static int Starts, Frames, Stops, Width;
        public static string File;
        public int Init() { return 0; }
        public int Destroy() { return 0; }
        public int Start(string outputFileName, RAWFRAME exampleImage) { Starts++; File = outputFileName; Width = exampleImage.Width; return 0; }
        public int AddFrame(RAWFRAME newFrame) { if (newFrame.pData != IntPtr.Zero) Frames++; return 0; }
        public int Stop() { Stops++; return 0; }
        public CodecInformation GetCodecInformation() { return new CodecInformation { CodecName = "Counting", CodecShortDescription = "test" }; }
    }

    public class EngineTests
    {
        // Port 3 of the simulated camera, so these tests do not meet the cameras a Form1 test opens.
        const int Port = 3;

        static RecChannelInfo OpenChannel()
        {
            string dir;
            Cvb.Utilities.GetCVBDirectory(out dir, 512);
            IMG source, port;
            Assert.True(Cvb.Image.LoadImageFile(dir + "Drivers/GeckoSim.vin", out source));
            Assert.Equal(0, Cvb.Driver.ICameraSelect2.CS2SetCamPort(source, Port, 0, out port));
            Cvb.Image.ReleaseObj(source);
            var r = new RecChannelInfo { nChannelNumber = Port };
            r.SetCvbImage(port);
            return r;
        }

        static string Send(SocketCommandControl ctrl, string command)
        {
            string reply = null;
            var replied = new ManualResetEventSlim();
            var client = new SystemClient(s => { if (s.Length > 0) { reply = s; replied.Set(); } });
            try
            {
                Assert.True(client.Connect("127.0.0.1", ctrl.Port));
                client.SendCommand(command + "\n");
                Assert.True(replied.Wait(5000));
                return reply;
            }
            finally { client.Close(); }
        }

        [Fact]
        public void SocketCommandsRaiseTheirEventsAndKeepTheParameter()
        {
            var ctrl = new SocketCommandControl { IPAddress = "127.0.0.1", Port = 47331 };
            int starts = 0, titles = 0;
            ctrl.Command1Event = () => starts++;
            ctrl.Command3Event = () => titles++;
            Assert.True(ctrl.DoServerStart());
            try
            {
                Assert.Equal("OK", Send(ctrl, "cmd3 Run 42"));
                Assert.Equal(1, titles);
                Assert.Equal("Run 42", ctrl.GetLastCommandParam());
                Assert.Equal("OK", Send(ctrl, "CMD1"));
                Assert.Equal(1, starts);
                Assert.Equal("ERR", Send(ctrl, "CM"));       // too short
                Assert.Equal("ERR", Send(ctrl, "CMD2"));     // nobody handles stop
                Assert.Equal("ERR", Send(ctrl, "XYZ9"));     // unknown
            }
            finally { ctrl.DoServerStop(); }
        }

        [Fact]
        public void GrabDeliversFramesTimesOutWhenUnpluggedAndResumes()
        {
            RecChannelInfo r = OpenChannel();
            int frames = 0, timeouts = 0;
            double lastStamp = -1;
            bool stampsRise = true;
            try
            {
                r.GrabStart((img, ch, ts) => { stampsRise &= ts > lastStamp && ch == Port; lastStamp = ts; frames++; },
                            ch => { timeouts++; return true; }, false);
                Assert.True(SpinWait.SpinUntil(() => frames >= 5, 5000));
                Assert.True(stampsRise);
                Assert.Equal(GrabState.RCS_Acquiring, r.nChannelState);

                Cvb.Driver.SimulatedCamera.SetPortConnected(Port, false);
                Assert.True(SpinWait.SpinUntil(() => timeouts > 0, 5000));
                Assert.Equal(GrabState.RCS_Interrupted, r.nChannelState);

                Cvb.Driver.SimulatedCamera.SetPortConnected(Port, true);
                int resumedAt = frames;
                Assert.True(SpinWait.SpinUntil(() => frames >= resumedAt + 3, 5000));
                Assert.Equal(GrabState.RCS_Acquiring, r.nChannelState);
                Assert.True(r.IsGrabbing());
            }
            finally
            {
                Cvb.Driver.SimulatedCamera.SetPortConnected(Port, true);
                r.ReleaseCvbImage();
            }
            Assert.False(r.IsGrabbing());
            Assert.Equal(frames, r.NumAcquiredFrames);
        }

        static string RecordFrames(RecChannelInfo r, int nMode, int nFrames, int nDecimation = 1)
        {
            string dir = Path.Combine(Path.GetTempPath(), "gecko-rec-" + Guid.NewGuid().ToString("N"));
            r.SetRecordingCompressionMode(nMode);
            r.ConfigureFilename(dir, "Test", true, true);
            r.dtStartTime = DateTime.Now;
            r.MakeFilename(r.dtStartTime, false);
            r.ResetStats();
            r.SetRecordingType(nDecimation > 1 ? RECORDINGTYPE.RECTYPE_TIMELAPSE : RECORDINGTYPE.RECTYPE_MANUAL);
            r.SetDecimation(nDecimation);
            Assert.True(r.Start(r.CvbImg, r.szFilename, 25));
            Assert.True(r.IsRecording());
            int added = 0;
            bool allAdded = true;
            var done = new ManualResetEventSlim();
            r.GrabStart((img, ch, ts) => { if (added < nFrames && r.IsRecording()) { allAdded &= r.AddFrame(img); if (++added == nFrames) done.Set(); } },
                        ch => true, false);
            Assert.True(done.Wait(10000));
            Assert.True(allAdded);
            r.RecorderPreStop();
            Assert.False(r.IsRecording());
            r.RecorderStop();
            r.GrabStop();
            Assert.Equal(nFrames / nDecimation, r.NumRecordedFrames);
            return r.szFilename;
        }

        static RecChannelInfo OpenRecordingChannel()
        {
            RecChannelInfo r = OpenChannel();
            r.Recorder = new GeckoRecorder();
            Assert.True(r.Recorder.Create());
            Assert.True(r.Recorder.Init(IntPtr.Zero));
            return r;
        }

        [Fact]
        public void RecordsMjpgSequenceThatReadsBackWithTheFrameCount()
        {
            RecChannelInfo r = OpenRecordingChannel();
            try
            {
                string file = RecordFrames(r, COMPRESSIONMODES.CM_MJPG_SEQ, 12);
                Assert.EndsWith(".mjpg", file);
                Assert.Contains(Path.DirectorySeparatorChar + "Test" + Path.DirectorySeparatorChar + "Test_Ch3_", file);
                Assert.Equal(12, RecorderFixture.MjpgFrames(file));
            }
            finally
            {
                r.ReleaseCvbImage();
                r.Recorder.Destroy();
            }
        }

        [Fact]
        public void TimelapseByFramesRecordsEveryNthFrameToMraw()
        {
            RecChannelInfo r = OpenRecordingChannel();
            try
            {
                string file = RecordFrames(r, COMPRESSIONMODES.CM_RAW_SEQ, 12, 4);
                IntPtr h = IntPtr.Zero;
                int n = 0;
                Assert.Equal(MRAW.RETCODE.OK, MRAW.Init(ref h));
                Assert.Equal(MRAW.RETCODE.OK, MRAW.OpenFileForReading(h, file, ref n));
                MRAW.CloseFile(h);
                MRAW.Destroy(h);
                Assert.Equal(3, n);
            }
            finally
            {
                r.ReleaseCvbImage();
                r.Recorder.Destroy();
            }
        }

        [Fact]
        public void EventBufferKeepsLastPreFramesAndPostFramesAndDumpsThem()
        {
            RecChannelInfo r = OpenRecordingChannel();
            try
            {
                r.nBufferMode = RecChannelBufferMode.BUF_JPG;
                r.ResetEventBuffer(5, 3);
                r.EventBuffering = true;
                r.GrabStart((img, ch, ts) => { if (r.EventBuffering && !r.bDoneEvent) r.AddFrameToBuffer(img, false); }, ch => true, false);
                Assert.True(SpinWait.SpinUntil(() => r.NumAcquiredFrames >= 9, 5000));
                lock (r.m_hEventBufferList)
                    Assert.Equal(5, r.NumPreEventBufsUsed);               // the ring keeps only the newest 5
                Assert.True(r.TriggerEvent());
                Assert.False(r.TriggerEvent());                           // one event per arming
                Assert.True(SpinWait.SpinUntil(() => r.bDoneEvent, 5000));
                r.GrabStop();
                Assert.Equal(3, r.NumPostEventBufsUsed);

                r.SetRecordingCompressionMode(COMPRESSIONMODES.CM_MJPG_SEQ);
                r.ConfigureFilename(Path.GetTempPath(), "Event" + Guid.NewGuid().ToString("N"), false, false);
                r.MakeFilename(DateTime.Now, false);
                Assert.True(r.Start(r.CvbImg, r.szFilename, 25));
                Assert.True(r.DumpBuffersToRecorder(true));
                r.RecorderPreStop();
                r.RecorderStop();
                Assert.Equal(8, RecorderFixture.MjpgFrames(r.szFilename));
                Assert.Equal(0, r.m_hEventBufferList.Count);
            }
            finally
            {
                r.ReleaseCvbImage();
                r.Recorder.Destroy();
            }
        }

        [Fact]
        public void PluginEncoderReceivesStartEveryFrameAndStop()
        {
            RecChannelInfo r = OpenChannel();
            var plugins = new PluginManager(Path.GetTempPath());
            plugins.CustomCodecDictionary.Add(COMPRESSIONMODES.CM_IMPORTED_START, typeof(CountingEncoder).Assembly.Location);
            r.SetPluginManager(ref plugins);
            CountingEncoder.Starts = CountingEncoder.Frames = CountingEncoder.Stops = 0;
            try
            {
                string file = RecordFrames(r, COMPRESSIONMODES.CM_IMPORTED_START, 7);
                Assert.Equal(1, CountingEncoder.Starts);
                Assert.Equal(7, CountingEncoder.Frames);
                Assert.Equal(1, CountingEncoder.Stops);
                Assert.Equal(640, CountingEncoder.Width);
                Assert.Equal(file, CountingEncoder.File);
            }
            finally { r.ReleaseCvbImage(); }
        }
    }
}
