/*
 * Checks the recorder's start path end to end on two cameras that stay connected across tests
 * through the shared fixture. Each test changes settings or UI controls on the form's thread,
 * starts channels through the form's private methods, and then reads the written files back with
 * the player's own readers or with plain file access. It also checks the dialogs the fixture
 * closes and the form's state. The constructor takes a copy of the settings before it changes any,
 * and Dispose stops every recording before it restores them and deletes the per-test folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Gecko.Properties;
using Gecko.PublicInterfaces;
using Gecko.RawImages;
using Xunit;
using ZENNERIO;

namespace Gecko.Tests
{
    /// <summary>An encoder plug-in as a customer would supply it; counts what the recorder hands it.</summary>
    public class CountingEncoder : IEncoderCodec
    {
        /// <summary>
        /// Counters are static because the recorder creates its own instance from the plug-in DLL;
        /// a test must reset them before it records.
        /// </summary>
        public static int Starts, Frames, Stops;
        public static string File;
        public int Init() { return 0; }
        public int Destroy() { return 0; }
        public int Start(string outputFileName, RAWFRAME exampleImage) { Starts++; File = outputFileName; return 0; }
        /// <summary>
        /// Only frames that carry image data are counted, so a test can compare this count with the
        /// channel's recorded-frame count.
        /// </summary>
        public int AddFrame(RAWFRAME newFrame) { if (newFrame.pData != IntPtr.Zero) Frames++; return 0; }
        public int Stop() { Stops++; return 0; }
        public CodecInformation GetCodecInformation() { return new CodecInformation { CodecName = "Counting", CodecShortDescription = "test" }; }
    }

    /// <summary>Recording through Form1's start path (the one the licence check guards) on two simulated cameras.</summary>
    public class RecordingTests : IClassFixture<RecorderFixture>, IDisposable
    {
        readonly RecorderFixture _rec;
        readonly string _dir = Path.Combine(Path.GetTempPath(), "gecko-rec-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initializers run before the constructor body, so this copy holds the settings as
        /// they were before the constructor changed the folder and file-name options.
        /// </summary>
        readonly Dictionary<string, object> _saved = RecorderFixture.SaveSettings();
        static Settings S { get { return Settings.Default; } }

        public RecordingTests(RecorderFixture rec)
        {
            _rec = rec;
            Directory.CreateDirectory(_dir);
            // The fixture is shared with the other test class, which connects one camera, so the
            // count is checked and cameras are reconnected only when needed.
            if (_rec.Field<int>("m_nConnectedCameras") != 2)
                _rec.Connect(2);
            S.szDefaultFolderPath = _dir;
            S.bAppendTimeToFilename = false;
            // A non-empty title is needed, because the start path refuses to record without one.
            _rec.Ui(f => _rec.Field<TextBox>("tbVideoTitle").Text = "Run");
        }

        public void Dispose()
        {
            // Recording is stopped first so the files are closed before the folder is deleted at
            // the end.
            _rec.Call("StopRecordingAll");
            _rec.Call("SetMultiMode", MULTIRECORDINGMODE.ALL_CAMERAS);
            for (int ch = 0; ch < 2; ch++)
                Ch(ch).CamCtrl.SetFrameRate(25);
            RecorderFixture.RestoreSettings(_saved);
            // Selecting the restored type again keeps the compression combo in step with the
            // restored setting for the next test.
            SelectOutputType(S.nRecordingFileType);
            Directory.Delete(_dir, true);
        }

        RecChannelInfo Ch(int n) { return _rec.Form.m_RInfo[n]; }

        void SelectOutputType(int nType)
        {
            // The selection runs on the UI thread, and the assertion confirms that choosing a mode
            // in the combo writes it through to the setting that the recorder reads.
            _rec.Ui(f => _rec.Field<ComboBoxCompression>("comboCompression").SetSelectedCompressionMode(nType));
            Assert.Equal(nType, S.nRecordingFileType);
        }

        ctrlMiniDisplay Mini(int n) { return _rec.Field<ctrlMiniDisplay[]>("m_MiniDisp")[n]; }

        void Click(string handler) { _rec.Call(handler, null, EventArgs.Empty); }

        /// <summary>Starts the listed channels, waits for n frames on each, stops them; returns the file names.</summary>
        string[] Record(int nFrames, params int[] channels)
        {
            // Both start and stop take the same channel list, and each channel is waited on
            // separately for up to 10 seconds. The file name is read only after the stop.
            _rec.Call("PrepareAndStartRecordingList", channels.ToList());
            foreach (int ch in channels)
                RecorderFixture.WaitFor(() => Ch(ch).NumRecordedFrames >= nFrames, 10000);
            _rec.Call("StopRecordingList", channels.ToList(), false);
            return channels.Select(ch => Ch(ch).szFilename).ToArray();
        }

        /// <summary>Frame count and size of a recording, read back with the readers the player uses.</summary>
        static Tuple<int, Size> ReadBack(string file)
        {
            // The extension picks the reader. The MJPG branch takes the frame count from the open
            // call and the size by decoding the first JPEG.
            switch (Path.GetExtension(file))
            {
                case ".mjpg":
                {
                    IntPtr h = IntPtr.Zero, p = IntPtr.Zero;
                    int n = 0, bytes = 0;
                    JPG.Init(ref h);
                    Assert.Equal(JPG.RETCODE.OK, JPG.MJPGOpenFileForReading(h, file, ref n));
                    Assert.Equal(JPG.RETCODE.OK, JPG.MJPGReadFrame(h, ref p, ref bytes));
                    byte[] jpg;
                    JPG.GetJPGBufferData(p, bytes, out jpg);
                    JPG.MJPGCloseFile(h);
                    JPG.Destroy(h);
                    using (var img = Image.FromStream(new MemoryStream(jpg)))
                        return Tuple.Create(n, img.Size);
                }
                case ".mraw":
                {
                    Size size;
                    byte[] top;
                    return Tuple.Create(ReadMraw(file, out size, out top), size);
                }
                case ".avi":
                {
                    byte[] b = File.ReadAllBytes(file);
                    // Adding 8 skips the four-byte chunk id and the four-byte size of the RIFF
                    // chunk, so the offset points at the header data.
                    int avih = System.Text.Encoding.ASCII.GetString(b).IndexOf("avih") + 8;   // MainAVIHeader: TotalFrames at +16, Width at +32, Height at +36
                    return Tuple.Create(BitConverter.ToInt32(b, avih + 16), new Size(BitConverter.ToInt32(b, avih + 32), BitConverter.ToInt32(b, avih + 36)));
                }
                default:   // an image sequence: one file per frame beside the last one
                {
                    // Every file in the folder with the same extension is counted, so the folder
                    // must hold one camera's frames only.
                    string[] files = Directory.GetFiles(Path.GetDirectoryName(file), "*" + Path.GetExtension(file));
                    using (var img = Image.FromFile(file))
                        return Tuple.Create(files.Length, img.Size);
                }
            }
        }

        /// <summary>
        /// Both cameras are set to 8 fps, and the method waits up to 5 seconds until each one's
        /// measured rate falls below 10, because the check uses the measured rate and not the
        /// setting.
        /// </summary>
        void SlowCameras()
        {
            for (int ch = 0; ch < 2; ch++)
                Ch(ch).CamCtrl.SetFrameRate(8);
            RecorderFixture.WaitFor(() => Ch(0).fCurrentFPS < 10 && Ch(1).fCurrentFPS < 10, 5000);
        }

        /// <summary>Frame count and first frame's size and top 9 lines of an .mraw file.</summary>
        static int ReadMraw(string file, out Size size, out byte[] top)
        {
            IntPtr h = IntPtr.Zero;
            int n = 0;
            var frame = new Gecko.RawImages.RAWFRAME();
            MRAW.Init(ref h);
            Assert.Equal(MRAW.RETCODE.OK, MRAW.OpenFileForReading(h, file, ref n));
            Assert.Equal(MRAW.RETCODE.OK, MRAW.ReadFrame(h, ref frame));
            size = new Size(frame.Width, frame.Height);
            // Pitch is the row stride in bytes, so the buffer holds exactly the first 9 rows,
            // including any row padding.
            top = new byte[frame.Pitch * 9];
            System.Runtime.InteropServices.Marshal.Copy(frame.pData, top, 0, top.Length);
            // The frame is destroyed only after its pixels have been copied into the managed
            // buffer.
            MRAW.DestroyFrame(ref frame);
            MRAW.CloseFile(h);
            MRAW.Destroy(h);
            return n;
        }

        [Theory]
        [InlineData(COMPRESSIONMODES.CM_MJPG_AVI, ".avi")]
        [InlineData(COMPRESSIONMODES.CM_DSHW_AVI, ".avi")]
        [InlineData(COMPRESSIONMODES.CM_MJPG_SEQ, ".mjpg")]
        [InlineData(COMPRESSIONMODES.CM_RAW_SEQ, ".mraw")]
        [InlineData(COMPRESSIONMODES.CM_BMP_IMG, ".bmp")]
        [InlineData(COMPRESSIONMODES.CM_JPG_IMG, ".jpg")]
        public void EachOutputTypeGivesFilesThatReadBackFrameCountAndSize(int nType, string szExt)
        {
            SelectOutputType(nType);
            S.nOutputFolderMode = 1;   // one folder per camera, so image sequences stay apart
            var folders = _rec.Field<SettingsOutputFolders>("m_SettingsOutputFolders");
            for (int ch = 0; ch < 2; ch++)
                folders.SetPath(ch, Directory.CreateDirectory(Path.Combine(_dir, "cam" + ch)).FullName);
            if (nType == COMPRESSIONMODES.CM_DSHW_AVI)   // the codec chosen in FormCodec: the core's uncompressed AVI
                _rec.Ui(f => _rec.Field<FormCodec>("m_FormCodecs").m_CodecsList.SelectedIndex = 1);
            if (nType == COMPRESSIONMODES.CM_BMP_IMG || nType == COMPRESSIONMODES.CM_JPG_IMG)
                SlowCameras();   // above 10 fps image sequences ask first (see below)
            // Both channels record at least 6 frames. The count that is read back must equal the
            // channel's own count and not 6, since frames keep arriving until the stop.
            string[] files = Record(6, 0, 1);
            for (int ch = 0; ch < 2; ch++)
            {
                Assert.EndsWith(szExt, files[ch]);
                var read = ReadBack(files[ch]);
                Assert.Equal(Ch(ch).NumRecordedFrames, read.Item1);
                // Every output type is expected to keep the cameras' 640 by 480 frame size.
                Assert.Equal(new Size(640, 480), read.Item2);
            }
        }

        [Fact]
        public void DiskSpaceShowsNoTimeLeftWhileNothingRecords()
        {
            // The same handler is called again in the finally block, so the disk-space window is
            // toggled back after the check.
            _rec.Call("tsbDiskSpace_Click", null, EventArgs.Empty);
            var disk = _rec.Field<FormDiskSpace>("m_formDiskSettings");
            try
            {
                // Form1's one-second tick reports the rate and the window's own one-second update shows it;
                // the first tick may still count frames that the last test's recording wrote.
                _rec.Call("AcqTimer_Tick", null, EventArgs.Empty);
                System.Threading.Thread.Sleep(1100);
                RecorderFixture.WaitFor(() => _rec.Ui(f => disk.lblTimeLeft.Text) == "-", 5000);
            }
            finally { _rec.Call("tsbDiskSpace_Click", null, EventArgs.Empty); }
        }

        [Fact]
        public void UnlicensedRecordButtonShowsAboutAndRecordsNothing()
        {
            // The fixture counts the dialogs it closes. Comparing with this value proves exactly
            // one dialog appeared, and LastDialog gives its title.
            int dialogs = _rec.DialogsClosed;
            Click("btnRecord_Click");
            Assert.Equal(dialogs + 1, _rec.DialogsClosed);
            Assert.StartsWith("About", _rec.LastDialog);
            Assert.False(Ch(0).IsRecording() || Ch(1).IsRecording());
            // The folder must stay empty, which shows that no file was even created before the
            // refusal.
            Assert.Empty(Directory.GetFileSystemEntries(_dir));
        }

        [Fact]
        public void StartRefusesWithoutATitleAndImageSequencesAbove10FpsAskFirst()
        {
            // The empty title makes the first start attempt fail with one dialog, and the title is
            // restored before the second attempt.
            _rec.Ui(f => _rec.Field<TextBox>("tbVideoTitle").Text = "");
            int dialogs = _rec.DialogsClosed;
            _rec.Call("PrepareAndStartRecordingList", new List<int> { 0, 1 });
            _rec.Ui(f => _rec.Field<TextBox>("tbVideoTitle").Text = "Run");
            SelectOutputType(COMPRESSIONMODES.CM_JPG_IMG);
            // The wait makes sure the measured rate is above 10, since an earlier test may have
            // slowed the cameras and the warning depends on this rate.
            RecorderFixture.WaitFor(() => Ch(0).fCurrentFPS > 10, 5000);
            _rec.Call("PrepareAndStartRecordingList", new List<int> { 0, 1 });   // the warning is closed: Cancel
            Assert.Equal(dialogs + 2, _rec.DialogsClosed);
            Assert.False(Ch(0).IsRecording() || Ch(1).IsRecording());
            Assert.Empty(Directory.GetFileSystemEntries(_dir));
        }

        [Fact]
        public void PluginEncoderInThePluginsFolderIsOfferedAndReceivesStartEveryFrameAndStop()
        {
            string plugins = Path.Combine(Application.StartupPath, "Plugins");
            Directory.CreateDirectory(plugins);
            // The test assembly copies itself, so the plug-in loader finds CountingEncoder inside
            // Counting.dll.
            File.Copy(typeof(CountingEncoder).Assembly.Location, Path.Combine(plugins, "Counting.dll"), true);
            try
            {
                _rec.Call("Initialise_Plugins");
                // A newly loaded plug-in is expected as the last item of the combo, with a type
                // number at or above the first imported mode.
                var item = _rec.Ui(f => _rec.Field<ComboBoxCompression>("comboCompression").Items.Cast<ComboBoxImgTxtItem>().Last());
                Assert.Equal("Counting", item.Text);
                Assert.True(item.nItemType >= COMPRESSIONMODES.CM_IMPORTED_START);
                SelectOutputType(item.nItemType);
                CountingEncoder.Starts = CountingEncoder.Frames = CountingEncoder.Stops = 0;
                // Only channel 1 records, so the encoder should see exactly one Start, one Stop
                // and the output file name that the channel reports.
                string file = Record(5, 1)[0];
                Assert.Equal(1, CountingEncoder.Starts);
                Assert.Equal(Ch(1).NumRecordedFrames, CountingEncoder.Frames);
                Assert.Equal(1, CountingEncoder.Stops);
                Assert.Equal(file, CountingEncoder.File);
            }
            finally { Directory.Delete(plugins, true); }
        }

        [Fact]
        public void FileNamesFollowTitleTimeAndFolderSettings()
        {
            S.bAppendTimeToFilename = true;
            S.bAppendTitleToPath = true;
            // The spaces around the title are expected to be trimmed: the pattern below has "Run"
            // both as a subfolder and as the name prefix.
            _rec.Ui(f => _rec.Field<TextBox>("tbVideoTitle").Text = " Run ");
            string[] files = Record(2, 0, 1);
            Assert.True(File.Exists(files[1]));
            // With time appended, the name ends in eight digits, an underscore and six digits, and
            // the default type gives an .mjpg file.
            Assert.Matches("^" + System.Text.RegularExpressions.Regex.Escape(Path.Combine(_dir, "Run", "Run_Ch1_")) + @"\d{8}_\d{6}\.mjpg$", files[1]);
            // The player takes the two channels for one recording.
            var grouping = new GeckoPlayer.FileGrouping();
            grouping.NewGroupCreated += (g, i) => { };
            foreach (string f in files) grouping.AddNewFile(f);
            // Both channel files, in channel order, must fall into the player's first group, named
            // after the title.
            Assert.Equal(files, grouping.GetGroup(0).pathList);
            Assert.Equal("Run", grouping.GetGroup(0).UserFacingName);

            S.bAppendTimeToFilename = false;
            S.bAppendTitleToPath = false;
            // At folder mode 1, channel 1 writes into its own folder, and with time and title
            // options off the name is just the title and the channel.
            S.nOutputFolderMode = 1;
            string camDir = Directory.CreateDirectory(Path.Combine(_dir, "second")).FullName;
            _rec.Field<SettingsOutputFolders>("m_SettingsOutputFolders").SetPath(1, camDir);
            Assert.Equal(Path.Combine(camDir, "Run_Ch1.mjpg"), Record(2, 1)[0]);

            // A camera whose folder has gone records nothing, rather than over its last file.
            Directory.Delete(camDir, true);
            int dialogs = _rec.DialogsClosed;
            // The folder was deleted above, so the start must show one dialog, leave channel 1
            // idle and not recreate the folder.
            _rec.Call("PrepareAndStartRecordingList", new List<int> { 1 });
            Assert.Equal(dialogs + 1, _rec.DialogsClosed);
            Assert.False(Ch(1).IsRecording());
            Assert.False(Directory.Exists(camDir));
        }

        [Fact]
        public void OverlayTextFromTheSessionSettingsIsDrawnIntoTheFrames()
        {
            // A raw sequence is used because the check needs exact 0 and 255 pixel values, which
            // lossy JPEG would not keep.
            SelectOutputType(COMPRESSIONMODES.CM_RAW_SEQ);
            Assert.False(TopBandIsText(Record(2, 0)[0]));
            S.bOverlayText = true;
            Assert.True(TopBandIsText(Record(2, 0)[0]));

            // The camera's timestamp goes into every frame's overlay, not only the first one's.
            S.bOverlayCamTimestamp = true;
            Click("tsbSession_Click");   // the session dialog (closed here) reloads the overlay settings
            // The stamp is read from the first overlay descriptor. It must first pass 1 and then
            // grow again, which shows that it is refreshed while frames arrive and not set once.
            Func<float> stamp = () => _rec.Field<GeckoRecorder.OVERLAYTEXTDESC[]>("m_OverlayTextDesc")[0].fTimestampMilli;
            RecorderFixture.WaitFor(() => stamp() > 1, 2000);
            float first = stamp();
            RecorderFixture.WaitFor(() => stamp() > first, 2000);
        }

        /// <summary>True when the first frame's top 9 lines over the left 300 pixels hold only black and white, both present.</summary>
        static bool TopBandIsText(string file)
        {
            Size size;
            byte[] top;
            ReadMraw(file, out size, out top);
            // Each row starts at a multiple of the stride, which is the buffer length divided by
            // 9, and the first 300 bytes of every row are taken.
            var left = Enumerable.Range(0, 9).SelectMany(y => top.Skip(y * top.Length / 9).Take(300)).ToList();
            // A band that is all black or all white would fail, so an empty top of the image does
            // not pass as text.
            return left.All(v => v == 0 || v == 255) && left.Contains(255) && left.Contains(0);
        }

        [Fact]
        public void RecordButtonStopsTheCurrentCameraOrItsGroupAndShowsTheState()
        {
            var button = _rec.Field<SplitButton>("btnRecord");
            _rec.Call("PrepareAndStartRecordingList", new List<int> { 0, 1 });
            // Both channels must record more than 2 frames before the button text, the mini
            // displays and the status line are checked.
            RecorderFixture.WaitFor(() => Ch(0).NumRecordedFrames > 2 && Ch(1).NumRecordedFrames > 2, 5000);
            Assert.Equal("Stop", _rec.Ui(f => button.Text));
            Assert.True(_rec.Ui(f => Mini(0).RecordingOn() && Mini(1).RecordingOn()));
            RecorderFixture.WaitFor(() => _rec.Ui(f => _rec.Field<AxCVDISPLAYLib.AxCVdisplay>("m_cvDisplay").StatusUserText).StartsWith(" Recorded: "), 5000);

            // Stopping is not behind the licence check, so the button's scope shows on stop.
            Click("itemRecordCurrent_Click");
            Assert.Equal("Single Camera", _rec.Ui(f => button.SubText));
            // With the single-camera scope, only the current camera, channel 0, stops; channel 1
            // keeps recording.
            Click("btnRecord_Click");
            Assert.False(Ch(0).IsRecording());
            Assert.True(Ch(1).IsRecording());
            // The button shows "Record" once the current camera stops, even though channel 1 is
            // still recording.
            Assert.Equal("Record", _rec.Ui(f => button.Text));
            Assert.False(_rec.Ui(f => Mini(0).RecordingOn()));

            Click("itemRecordGroup_Click");
            Assert.Equal("Record", _rec.Ui(f => button.Text));   // ungrouped cameras are no group
            // Both channels are put in group 0 so that the group scope now covers channel 1.
            Ch(0).CameraGroup = Ch(1).CameraGroup = 0;
            Click("btnRecord_Click");   // camera 1 is in the main camera's group
            Assert.False(Ch(1).IsRecording());
            Assert.False(_rec.Ui(f => Mini(1).RecordingOn()));
        }

        [Fact]
        public void ProcessEventsRunAtStartAndStopAndTheMonitorReportsTheFinishedFile()
        {
            string marks = Path.Combine(_dir, "marks.txt");
            var handler = _rec.Field<ProcessHandler>("m_ProcessHandler");
            var log = new StringWriter();
            var listener = new System.Diagnostics.TextWriterTraceListener(log);
            handler.GetStart(0).Enabled = handler.GetStop(0).Enabled = true;
            // The start and stop events of channel 0 run a shell that appends a word to the marks
            // file.
            handler.GetStart(0).Program = handler.GetStop(0).Program = "/bin/sh";
            handler.GetStart(0).Arguments = "-c \"echo start >> " + marks + "\"";
            handler.GetStop(0).Arguments = "-c \"echo stop >> " + marks + "\"";
            // The monitor is pointed at the test folder so it reports the new file through the
            // trace listener added below.
            _rec.Field<VideoFileMonitor>("m_VFMonitor").SetFoldersToWatch(new List<string> { _dir });
            System.Diagnostics.Trace.Listeners.Add(listener);
            try
            {
                string file = Record(3, 0)[0];
                // The exact text "start\nstop\n" shows that each event ran once and in order.
                RecorderFixture.WaitFor(() => File.Exists(marks) && File.ReadAllText(marks) == "start\nstop\n", 5000);
                // The writer is locked while it is read because the monitor may write to it
                // through the listener from another thread.
                RecorderFixture.WaitFor(() => { lock (log) return log.ToString().Contains("Video file finished: " + file); }, 10000);
            }
            finally
            {
                System.Diagnostics.Trace.Listeners.Remove(listener);
                handler.GetStart(0).Enabled = handler.GetStop(0).Enabled = false;
                // The monitor is set back to the configured output folders so later tests are not
                // watched from the temp folder.
                _rec.Field<VideoFileMonitor>("m_VFMonitor").SetFoldersToWatch(_rec.Field<SettingsOutputFolders>("m_SettingsOutputFolders").GetPathList());
            }
        }
    }
}
