/*
 * Drives one camera channel from acquisition to disk. GrabStart runs a background thread that
 * waits on the Cvb driver for each frame, updates the acquired and dropped counts, and passes the
 * frame to a capture callback; Snap does the same for a single frame when no thread is running.
 * Start chooses either a core codec and container or a plug-in encoder from the compression mode,
 * and AddFrame writes frames through it under m_RecLock, applying timelapse decimation. For event
 * recording, AddFrameToBuffer fills m_hEventBufferList around a TriggerEvent, and
 * DumpBuffersToRecorder writes those frames into a started recording and frees them.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Gecko.Codecs;
using Gecko.RawImages;
using ZENNERIO;
using IMG = Cvb.Image.IMG;
using IGrab2 = Cvb.Driver.IGrab2;

namespace Gecko
{
    /// <summary>
    /// One camera channel: its Cvb image and camera control, the grab thread that hands every frame
    /// to the capture callback, statistics, the recorder (core, image files or plug-in encoder),
    /// file naming, and the pre/post event ring buffer.
    /// </summary>
    public class RecChannelInfo
    {
        public delegate void CapCallback(IMG img, int nChannel, double dTimestamp);
        public delegate bool TimeoutCallback(int nChannel);

        public IMG CvbImg;
        public IMG RGBImg;
        public CameraControl CamCtrl;
        public GeckoRecorder Recorder;
        public int CameraGroup = -1;
        public int nChannelNumber;
        /// <summary>
        /// Written by the grab thread and read from other threads, hence volatile.
        /// </summary>
        public volatile GrabState nChannelState = GrabState.RCS_NotInit;
        public RecChannelBufferMode nBufferMode = RecChannelBufferMode.BUF_JPG;
        public GeckoRecorder.VXGK_DEBAYER_MODE nBayerMode;
        /// <summary>
        /// Bytes in one uncompressed frame (width × height × planes). It is used both for
        /// throughput figures and for sizing event buffers.
        /// </summary>
        public long nImageSize;

        public string szFilename = "";
        public DateTime dtStartTime, dtStopTime, dtDuration, dtRestartTime;
        public TimeSpan tsRestartCountdown;
        public int nRestartsRemaining;
        public int nTimelapseCountdown;
        public int nRecordDecimate_Counter;
        /// <summary>
        /// Set by DeliverFrame while a timelapse recording is running.
        /// </summary>
        public volatile bool bRecordThisFrame;
        public volatile bool EventBuffering;
        /// <summary>
        /// Once true, AddFrameToBuffer ignores frames until ResetEventBuffer clears it.
        /// </summary>
        public volatile bool bDoneEvent;

        public float fCurrentFPS;
        public long CurrentBytesperSec;
        public long NumAcquiredFrames, NumDroppedFrames, NumRecordedFrames;
        public long NumPreEventBufsUsed, NumPostEventBufsUsed;

        /// <summary>Event buffers, oldest first: pre-event frames, then post-event frames.
        /// Items are JPG buffer handles (IntPtr), pixel copies (byte[]) or Cvb images (IMG).</summary>
        public List<object> m_hEventBufferList = new List<object>();

        // Grabbing
        private Thread m_GrabThread;
        private IMG m_GrabImg;
        private volatile bool m_bStopGrab;
        private CapCallback m_CapCallback;
        private TimeoutCallback m_TimeoutCallback;
        /// <summary>
        /// The driver's lost-image count at the last reset; NumDroppedFrames is reported relative
        /// to it.
        /// </summary>
        private long m_nLostBase;

        // Statistics
        private DateTime m_dtLastStats = DateTime.Now;
        private long m_nLastAcquired, m_nLastRecorded;

        // Recording
        private readonly object m_RecLock = new object();
        /// <summary>
        /// Until SetRecordingCompressionMode is called, the output is a Gecko MJPG sequence.
        /// </summary>
        private int m_nCompressionMode = COMPRESSIONMODES.CM_MJPG_SEQ;
        private RECORDINGTYPE m_RecType = RECORDINGTYPE.RECTYPE_MANUAL;
        /// <summary>
        /// A value of 1 or less makes AddFrame write every frame.
        /// </summary>
        private int m_nDecimation = 1;
        private PluginManager m_PluginManager;
        private CustomerCodecDllWrapper m_Plugin;
        /// <summary>
        /// Set only once a plug-in has started. IsRecording reads it from other threads.
        /// </summary>
        private volatile bool m_bPluginRecording;
        private string m_szFolder = "", m_szTitle = "Capture";
        private bool m_bAppendTime, m_bAppendTitleToPath;

        // Event buffering
        private long m_nPreBuffers, m_nPostBuffers, m_nBufferBytes;
        /// <summary>
        /// Once m_bEventOverlayFailed is set, no further overlay is attempted in AddFrameToBuffer
        /// on this channel.
        /// </summary>
        private bool m_bTriggered, m_bEventOverlayFailed;

        #region Camera
        public void SetCvbImage(IMG img)
        {
            CvbImg = img;
            // Casting to long before multiplying keeps large frames from overflowing int; for
            // example, 1920 × 1080 × 3 gives 6,220,800 bytes.
            nImageSize = (long)Cvb.Image.ImageWidth(img) * Cvb.Image.ImageHeight(img) * Cvb.Image.ImageDimension(img);
            nChannelState = GrabState.RCS_Init;
        }

        /// <summary>Stops grabbing, frees the event buffers and releases the camera and colour images.</summary>
        public void ReleaseCvbImage()
        {
            // The grab thread must stop before the image it waits on is released. JPG event
            // buffers are freed through Recorder at this point.
            GrabStop();
            EmptyRingBuffers();
            if (Cvb.Image.IsImage(RGBImg))
                Cvb.Image.ReleaseObj(RGBImg);
            // Zero marks the handle as gone, so later IsImage checks and repeated calls skip the
            // release.
            RGBImg = 0;
            if (Cvb.Image.IsImage(CvbImg))
                Cvb.Image.ReleaseObj(CvbImg);
            CvbImg = 0;
            nChannelState = GrabState.RCS_Disconnected;
        }

        public void InitCamCtrl(CameraType type)
        {
            CamCtrl = new CameraControl(CvbImg, type);
        }

        public void ReleaseCamCtrl()
        {
            CamCtrl = null;
        }

        public bool IsGrabbing()
        {
            // The field is read once because GrabStop may null it meanwhile. A thread that has
            // ended on its own counts as not grabbing.
            Thread t = m_GrabThread;
            return t != null && t.IsAlive;
        }

        /// <summary>
        /// Starts the grab thread: every frame goes to capCallback with its timestamp (ms); on a
        /// grab timeout timeoutCallback decides whether to keep waiting (true) or end the grab.
        /// </summary>
        public void GrabStart(CapCallback capCallback, TimeoutCallback timeoutCallback, bool bResetCounters)
        {
            // Any earlier grab thread is stopped first, so only one thread waits on the image.
            GrabStop();
            if (bResetCounters)
                ResetAcqCounters();
            m_CapCallback = capCallback;
            m_TimeoutCallback = timeoutCallback;
            // The thread works on this captured handle rather than reading CvbImg, which
            // SetCvbImage can replace.
            m_GrabImg = CvbImg;
            m_bStopGrab = false;
            nChannelState = GrabState.RCS_StartingAcquisition;
            // If the driver fails to start, the channel is left Stopped and the method throws, so
            // no thread is created.
            if (IGrab2.G2Grab(m_GrabImg) < 0)
            {
                nChannelState = GrabState.RCS_Stopped;
                throw new InvalidOperationException("Camera " + (nChannelNumber + 1) + " could not start grabbing.");
            }
            m_GrabThread = new Thread(GrabLoop);
            // Runs as a background thread, so an active grab does not keep the process alive.
            m_GrabThread.IsBackground = true;
            m_GrabThread.Name = "Grab" + nChannelNumber;
            m_GrabThread.Start();
        }

        public void GrabStop()
        {
            Thread t = m_GrabThread;
            if (t == null)
                return;
            // The flag is set before freezing, so the wait that G2Freeze releases sees the stop
            // request and the loop exits instead of reporting a timeout.
            m_bStopGrab = true;
            IGrab2.G2Freeze(m_GrabImg, true);
            // The join is skipped when a callback running on the grab thread calls GrabStop, which
            // would otherwise wait on itself. The wait is capped at five seconds.
            if (t != Thread.CurrentThread)
                t.Join(5000);
            m_GrabThread = null;
            nChannelState = GrabState.RCS_Stopped;
        }

        private void GrabLoop()
        {
            IMG img = m_GrabImg;
            while (!m_bStopGrab)
            {
                // A negative result comes either from the freeze in GrabStop or from a driver
                // timeout.
                if (IGrab2.G2Wait(img) < 0)
                {
                    if (m_bStopGrab)
                        break;
                    nChannelState = GrabState.RCS_Interrupted;
                    EventLogger.LogMsg("Grab timeout on camera " + (nChannelNumber + 1), EventLogger.EVENTTYPE.WARN);
                    // A missing callback or a false answer ends the loop; true re-arms the grab
                    // and waits again.
                    if (m_TimeoutCallback == null || !m_TimeoutCallback(nChannelNumber))
                        break;
                    // Re-arm the acquisition in case the driver stopped it.
                    IGrab2.G2Grab(img);
                    continue;
                }
                nChannelState = GrabState.RCS_Acquiring;
                DeliverFrame(img, m_CapCallback);
            }
            // When GrabStop ended the loop, GrabStop sets the state itself.
            if (!m_bStopGrab)
                nChannelState = GrabState.RCS_Stopped;
        }

        private void DeliverFrame(IMG img, CapCallback callback)
        {
            double dTimestamp, dLost;
            IGrab2.G2GetGrabStatus(img, IGrab2.TGrabInfoCMD.GRAB_INFO_TIMESTAMP, out dTimestamp);
            IGrab2.G2GetGrabStatus(img, IGrab2.TGrabInfoCMD.GRAB_INFO_NUMBER_IMAGES_LOST, out dLost);
            NumAcquiredFrames++;
            // The driver's lost count is cumulative, so it is taken relative to the last reset: 12
            // lost with a base of 10 reports 2.
            NumDroppedFrames = Math.Max(0, (long)dLost - m_nLostBase);
            // Timelapse by frames: every frame goes on to AddFrame, which keeps every Nth.
            if (m_RecType == RECORDINGTYPE.RECTYPE_TIMELAPSE && m_nDecimation > 0 && IsRecording())
                bRecordThisFrame = true;
            // The callback runs on the grab thread (or on the caller's thread for Snap), and the
            // next wait does not start until it returns.
            if (callback != null)
                callback(img, nChannelNumber, dTimestamp);
        }

        /// <summary>Grabs one frame (only while the grab thread is not running) and hands it to the callback.</summary>
        public bool Snap(CapCallback callback)
        {
            // Refuses while the grab thread owns the image. The freeze afterwards stops the driver
            // even when the wait failed, and a delivered frame counts as acquired.
            if (IsGrabbing() || !Cvb.Image.IsImage(CvbImg))
                return false;
            IMG img = CvbImg;
            if (IGrab2.G2Grab(img) < 0)
                return false;
            bool bOK = IGrab2.G2Wait(img) >= 0;
            IGrab2.G2Freeze(img, true);
            if (bOK)
                DeliverFrame(img, callback);
            return bOK;
        }
        #endregion

        #region Statistics
        /// <summary>Called once a second: frame rate acquired and bytes per second recorded since the last call.</summary>
        public void UpdateStats()
        {
            DateTime dtNow = DateTime.Now;
            double dSeconds = (dtNow - m_dtLastStats).TotalSeconds;
            // Two calls within one clock tick would otherwise divide by zero.
            if (dSeconds <= 0)
                return;
            long nAcquired = NumAcquiredFrames, nRecorded = NumRecordedFrames;
            // Max(0, …) keeps a counter reset between calls from giving a negative rate. For
            // example, 250 new frames over 2.0 s give 125 fps, and 60 recorded frames of 6,220,800
            // bytes in 1 s give 373,248,000 bytes per second, counted at uncompressed size.
            fCurrentFPS = (float)(Math.Max(0, nAcquired - m_nLastAcquired) / dSeconds);
            CurrentBytesperSec = (long)(Math.Max(0, nRecorded - m_nLastRecorded) * nImageSize / dSeconds);
            m_dtLastStats = dtNow;
            m_nLastAcquired = nAcquired;
            m_nLastRecorded = nRecorded;
        }

        /// <summary>Clears the recording counts (recorded, dropped); the frame rate is kept.</summary>
        public void ResetStats()
        {
            NumRecordedFrames = 0;
            m_nLastRecorded = 0;
            ResetDropped();
        }

        public void ResetAcqCounters()
        {
            NumAcquiredFrames = 0;
            m_nLastAcquired = 0;
            m_dtLastStats = DateTime.Now;
            ResetDropped();
        }

        private void ResetDropped()
        {
            double dLost = 0;
            // The driver's current lost count becomes the new baseline, so earlier losses no
            // longer show. Without an image the baseline is 0.
            if (Cvb.Image.IsImage(CvbImg))
                IGrab2.G2GetGrabStatus(CvbImg, IGrab2.TGrabInfoCMD.GRAB_INFO_NUMBER_IMAGES_LOST, out dLost);
            m_nLostBase = (long)dLost;
            NumDroppedFrames = 0;
        }
        #endregion

        #region Recording
        public void SetRecordingType(RECORDINGTYPE recType)
        {
            m_RecType = recType;
        }

        /// <summary>A COMPRESSIONMODES code, or a plug-in id (CM_IMPORTED_START and up).</summary>
        public void SetRecordingCompressionMode(int nMode)
        {
            m_nCompressionMode = nMode;
        }

        public void SetPluginManager(ref PluginManager pluginManager)
        {
            m_PluginManager = pluginManager;
        }

        /// <summary>Timelapse by frames: only every Nth frame is recorded (0 or 1 = every frame).</summary>
        public void SetDecimation(int nDecimation)
        {
            m_nDecimation = nDecimation;
            // Restarting the counter makes the first written frame the Nth one.
            nRecordDecimate_Counter = nDecimation;
        }

        public bool IsImageFileType()
        {
            return m_nCompressionMode == COMPRESSIONMODES.CM_BMP_IMG || m_nCompressionMode == COMPRESSIONMODES.CM_JPG_IMG;
        }

        public bool IsRecording()
        {
            // A plug-in recording has no state in the core Recorder, so its own flag is checked as
            // well.
            return m_bPluginRecording || (Recorder != null && Recorder.IsRecording());
        }

        public void ConfigureFilename(string szFolder, string szTitle, bool bAppendTime, bool bAppendTitleToPath)
        {
            m_szFolder = szFolder;
            m_szTitle = szTitle;
            m_bAppendTime = bAppendTime;
            m_bAppendTitleToPath = bAppendTitleToPath;
        }

        /// <summary>
        /// folder[/title]/title_ChN[_ddMMyyyy_HHmmss][_frame].ext (N from 0; the player groups the channels of one
        /// recording by this name); bImageFrame adds the number of the next frame, naming the file the core
        /// writes for it in an image sequence.
        /// </summary>
        public void MakeFilename(DateTime dtTime, bool bImageFrame)
        {
            // With the title added to the path, appended time and an image frame, title Run on
            // channel 1 at frame 42 gives folder\Run\Run_Ch1_ddMMyyyy_HHmmss_000042.jpg.
            string szFolder = m_bAppendTitleToPath ? Path.Combine(m_szFolder, m_szTitle) : m_szFolder;
            string szName = m_szTitle + "_Ch" + nChannelNumber;
            if (m_bAppendTime)
                szName += dtTime.ToString("_ddMMyyyy_HHmmss", CultureInfo.InvariantCulture);
            if (bImageFrame)
                szName += "_" + NumRecordedFrames.ToString("D6");
            int nContainer;
            string szExt;
            // Only the extension is used here; plug-in modes get none.
            CodecIndex(out nContainer, out szExt);
            szFilename = Path.Combine(szFolder, szName + szExt);
        }

        /// <summary>The core's codec and container for the output type, and the file extension.</summary>
        private int CodecIndex(out int nContainer, out string szExt)
        {
            // AVI is the container unless a case below overrides it.
            nContainer = GeckoRecorder.VXGK_VID_CONTAINER.VXGK_AVI;
            szExt = ".avi";
            switch (m_nCompressionMode)
            {
                case COMPRESSIONMODES.CM_MJPG_AVI: return GeckoRecorder.VX_CODEC_MJPG;
                case COMPRESSIONMODES.CM_MPG2_AVI:
                    nContainer = GeckoRecorder.VXGK_VID_CONTAINER.VXGK_MPG;
                    szExt = ".mpg";
                    return GeckoRecorder.VX_CODEC_MPG2;
                case COMPRESSIONMODES.CM_DSHW_AVI:
                    // The codec and container chosen in FormCodec.
                    nContainer = Properties.Settings.Default.nCodecContainer;
                    if (nContainer == GeckoRecorder.VXGK_VID_CONTAINER.VXGK_MPG)
                        szExt = ".mpg";
                    return Properties.Settings.Default.DefaultCodec;
                case COMPRESSIONMODES.CM_MJPG_SEQ: szExt = ".mjpg"; return GeckoRecorder.VX_GECKO_MJPG;
                case COMPRESSIONMODES.CM_RAW_SEQ: szExt = ".mraw"; return GeckoRecorder.VX_GECKO_MRAW;
                case COMPRESSIONMODES.CM_BMP_IMG:
                    nContainer = GeckoRecorder.VXGK_VID_CONTAINER.VXGK_IMAGE;
                    szExt = ".bmp";
                    return GeckoRecorder.VX_IMAGES_BMP;
                case COMPRESSIONMODES.CM_JPG_IMG:
                    nContainer = GeckoRecorder.VXGK_VID_CONTAINER.VXGK_IMAGE;
                    szExt = ".jpg";
                    return GeckoRecorder.VX_IMAGES_JPG;
                default:
                    // Plug-in encoders name their own file type.
                    nContainer = GeckoRecorder.VXGK_VID_CONTAINER.VXGK_CUSTOM;
                    szExt = "";
                    // int.MinValue means that no core codec exists for this mode, and Start
                    // rejects it.
                    return int.MinValue;
            }
        }

        /// <summary>Opens the output for the selected type, using img as the frame format.</summary>
        public bool Start(IMG img, string szFile, int nFPS)
        {
            lock (m_RecLock)
            {
                // An empty file name returns false before anything is created.
                if (szFile.Length == 0)
                    return false;
                nRecordDecimate_Counter = m_nDecimation;
                try
                {
                    // A failure here is only logged, and the start carries on.
                    Directory.CreateDirectory(Path.GetDirectoryName(szFile));
                }
                catch (Exception ex)
                {
                    EventLogger.LogMsg("Unable to create output folder for " + szFile + ":" + ex.Message, EventLogger.EVENTTYPE.WARN);
                }

                // Plug-in ids are handled before CodecIndex, whose default case would reject them.
                if (m_nCompressionMode >= COMPRESSIONMODES.CM_IMPORTED_START)
                    return StartPlugin(img, szFile);

                int nContainer;
                string szExt;
                int nCodec = CodecIndex(out nContainer, out szExt);
                if (nCodec == int.MinValue || Recorder == null)
                {
                    EventLogger.LogMsg("No recorder for output type " + m_nCompressionMode, EventLogger.EVENTTYPE.WARN);
                    return false;
                }
                if (!Recorder.SetCodecIndex(nCodec, nContainer))
                    return false;
                return Recorder.Start(img, szFile, nFPS);
            }
        }

        private bool StartPlugin(IMG img, string szFile)
        {
            string szDll;
            if (m_PluginManager == null || !m_PluginManager.CustomCodecDictionary.TryGetValue(m_nCompressionMode, out szDll))
            {
                EventLogger.LogMsg("No plugin encoder for output type " + m_nCompressionMode, EventLogger.EVENTTYPE.WARN);
                return false;
            }
            // The id is looked up in the plug-in manager's dictionary and the encoder is loaded
            // from its DLL. A failure at either step returns false with no plug-in kept.
            m_Plugin = PluginManager.ValidPluginExists(szDll);
            if (m_Plugin == null)
                return false;
            // The first frame gives Start its format. A non-zero result from Init or Start tears
            // the encoder down, so AddFrame then skips frames instead of using it.
            if (m_Plugin.Init() != 0 || m_Plugin.Start(szFile, MakeRawFrame(img)) != 0)
            {
                EventLogger.LogMsg("Plugin encoder failed to start: " + szDll, EventLogger.EVENTTYPE.WARN);
                m_Plugin.Destroy();
                m_Plugin = null;
                return false;
            }
            m_bPluginRecording = true;
            return true;
        }

        /// <summary>The frame as a RAWFRAME over the image's own pixels (no copy).</summary>
        private static RAWFRAME MakeRawFrame(IMG img)
        {
            RAWFRAME frame = new RAWFRAME();
            int nPitch;
            frame.pData = PixelData(img, out nPitch);
            frame.Width = Cvb.Image.ImageWidth(img);
            frame.Height = Cvb.Image.ImageHeight(img);
            frame.Pitch = nPitch;
            frame.Channels = Cvb.Image.ImageDimension(img);
            // Three planes are treated as RGB, and any other count as monochrome.
            frame.CT = frame.Channels == 3 ? COLORTYPE.RGB : COLORTYPE.MONOCHROME;
            return frame;
        }

        /// <summary>Start of the pixel memory (first byte of the first line) and the line pitch.</summary>
        private static IntPtr PixelData(IMG img, out int nPitch)
        {
            IntPtr pBase;
            int nXInc;
            int nPlanes = Cvb.Image.ImageDimension(img);
            Cvb.Utilities.GetLinearAccess(img, nPlanes == 3 ? 2 : 0, out pBase, out nXInc, out nPitch);
            return pBase;
        }

        /// <summary>
        /// Records one frame. In timelapse mode with a decimation N only every Nth frame is written;
        /// skipped frames still return true.
        /// </summary>
        public bool AddFrame(IMG img)
        {
            lock (m_RecLock)
            {
                // The counter counts down from N. With N = 3, frames 1 and 2 return early at 2 and
                // 1, frame 3 reaches 0, is written and resets the counter, so frames 3, 6, 9 and
                // so on are recorded.
                if (m_RecType == RECORDINGTYPE.RECTYPE_TIMELAPSE && m_nDecimation > 1)
                {
                    if (--nRecordDecimate_Counter > 0)
                        return true;
                    nRecordDecimate_Counter = m_nDecimation;
                }
                // RecorderStop may clear the plug-in between frames; the frame is then skipped
                // without an error.
                if (m_nCompressionMode >= COMPRESSIONMODES.CM_IMPORTED_START && m_Plugin == null)
                    return true;  // stopped in the meantime
                if (!WriteFrame(img, false))
                    return false;
                // Only frames that were actually written are counted.
                NumRecordedFrames++;
                return true;
            }
        }

        /// <summary>To the plug-in, or to the core (which numbers image files base_000000.ext on).</summary>
        private bool WriteFrame(IMG img, bool bBayer)
        {
            if (m_Plugin != null)
                return m_Plugin.AddFrame(MakeRawFrame(img)) == 0;
            if (IsImageFileType())
                MakeFilename(dtStartTime, true);
            // Bayer frames go through the debayering path with nBayerMode.
            return bBayer ? Recorder.AddBayerFrame(img, nBayerMode) : Recorder.AddFrame(img);
        }

        /// <summary>Marks the stop time; IsRecording turns false so no more frames are added.</summary>
        public void RecorderPreStop()
        {
            m_bPluginRecording = false;
            if (Recorder != null)
                Recorder.PreStop();
            dtStopTime = DateTime.Now;
            // The elapsed time is stored as a DateTime counted from tick 0, so 90 s reads as
            // 00:01:30. A stop time earlier than the start gives zero.
            dtDuration = new DateTime(Math.Max(0, (dtStopTime - dtStartTime).Ticks));
        }

        /// <summary>Finishes and closes the output (core recorder or plug-in encoder).</summary>
        public void RecorderStop()
        {
            // Taking m_RecLock waits for any AddFrame or buffer dump in progress to finish before
            // the output is closed.
            lock (m_RecLock)
            {
                m_bPluginRecording = false;
                if (m_Plugin != null)
                {
                    m_Plugin.Stop();
                    m_Plugin.Destroy();
                    m_Plugin = null;
                }
                if (Recorder != null)
                    Recorder.Stop();
            }
        }
        #endregion

        #region Event buffers
        /// <summary>Frees the buffers and sets the pre/post event buffer counts; disarms the trigger.</summary>
        public void ResetEventBuffer(long nPreBuffers, long nPostBuffers)
        {
            lock (m_hEventBufferList)
            {
                // EmptyRingBuffers takes the same lock again, which a Monitor allows on the same
                // thread.
                EmptyRingBuffers();
                m_nPreBuffers = nPreBuffers;
                m_nPostBuffers = nPostBuffers;
                m_bTriggered = false;
                bDoneEvent = false;
            }
        }

        public void EmptyRingBuffers()
        {
            lock (m_hEventBufferList)
            {
                foreach (object buf in m_hEventBufferList)
                    FreeBuffer(buf);
                m_hEventBufferList.Clear();
                NumPreEventBufsUsed = 0;
                NumPostEventBufsUsed = 0;
                m_nBufferBytes = 0;
            }
        }

        /// <summary>The event happened: frames from now on fill the post-event buffers.</summary>
        public bool TriggerEvent()
        {
            lock (m_hEventBufferList)
            {
                // Returns false when not buffering or already triggered, so a second trigger does
                // not restart the post-event phase.
                if (!EventBuffering || m_bTriggered)
                    return false;
                m_bTriggered = true;
                // With no post-event buffers, the event is complete at once.
                if (m_nPostBuffers <= 0)
                    bDoneEvent = true;
                return true;
            }
        }

        /// <summary>
        /// Before the trigger the frame goes into the pre-event ring (the oldest is dropped when it is
        /// full or the memory cap nMaxEventBuf (MB) is reached); after it, into the post-event
        /// buffers until they are full, which marks the event done.
        /// </summary>
        public void AddFrameToBuffer(IMG img, bool bOverlay)
        {
            if (bDoneEvent)
                return;
            // A false result from the overlay disables overlays for the rest of this channel's
            // life, since the flag is never cleared.
            if (bOverlay && !m_bEventOverlayFailed && Recorder != null)
                m_bEventOverlayFailed = !Recorder.InsertOverlayTextEvent(img, m_bTriggered ? "POST EVENT" : "PRE EVENT");

            // The copy is made outside the lock. A failed copy counts as a dropped frame.
            object buf = CreateBuffer(img);
            if (buf == null)
            {
                NumDroppedFrames++;
                return;
            }
            long nBytes = BufferBytes(buf);
            // nMaxEventBuf is in megabytes. For example, 100 gives 104,857,600 bytes, which holds
            // 16 raw frames of 6,220,800 bytes; a 17th would reach 105,753,600.
            long nCap = Properties.Settings.Default.nMaxEventBuf * 1024L * 1024L;
            lock (m_hEventBufferList)
            {
                if (!m_bTriggered)
                {
                    m_hEventBufferList.Add(buf);
                    m_nBufferBytes += nBytes;
                    NumPreEventBufsUsed++;
                    // The oldest entries go first. With m_nPreBuffers of 3 the fourth frame pushes
                    // out the first, and with 0 each new frame is dropped at once. Before the
                    // trigger the list holds only pre-event frames, so index 0 is always one of
                    // them.
                    while (NumPreEventBufsUsed > 0 && (NumPreEventBufsUsed > m_nPreBuffers || m_nBufferBytes > nCap))
                    {
                        m_nBufferBytes -= BufferBytes(m_hEventBufferList[0]);
                        FreeBuffer(m_hEventBufferList[0]);
                        m_hEventBufferList.RemoveAt(0);
                        NumPreEventBufsUsed--;
                    }
                }
                else if (bDoneEvent || m_nBufferBytes + nBytes > nCap)
                {
                    FreeBuffer(buf);
                    bDoneEvent = true;
                }
                else
                {
                    m_hEventBufferList.Add(buf);
                    m_nBufferBytes += nBytes;
                    NumPostEventBufsUsed++;
                    // The event is complete once the configured number of post-event frames has
                    // been stored.
                    if (NumPostEventBufsUsed >= m_nPostBuffers)
                        bDoneEvent = true;
                }
            }
        }

        private object CreateBuffer(IMG img)
        {
            switch (nBufferMode)
            {
                case RecChannelBufferMode.BUF_JPG:
                    IntPtr hJPG = IntPtr.Zero;
                    return Recorder != null && Recorder.CreateFrameJPG(img, ref hJPG) ? (object)hJPG : null;
                case RecChannelBufferMode.BUF_RAW:
                case RecChannelBufferMode.BUF_BAYER:
                    int nPitch;
                    IntPtr pData = PixelData(img, out nPitch);
                    // The copy spans pitch × height bytes, including any line padding.
                    byte[] pixels = new byte[nPitch * Cvb.Image.ImageHeight(img)];
                    Marshal.Copy(pData, pixels, 0, pixels.Length);
                    return pixels;
                default:
                    // Other modes keep a full Cvb duplicate, which FreeBuffer releases.
                    IMG copy;
                    return Cvb.Image.CreateDuplicateImage(img, out copy) ? (object)copy : null;
            }
        }

        private long BufferBytes(object buf)
        {
            if (buf is byte[])
                return ((byte[])buf).Length;
            // JPG buffers are taken as a tenth of the raw size, as VerifyEventBufferMode does.
            return buf is IntPtr ? nImageSize / 10 : nImageSize;
        }

        /// <summary>
        /// byte[] buffers need no release, since the garbage collector reclaims them.
        /// </summary>
        private void FreeBuffer(object buf)
        {
            if (buf is IntPtr)
            {
                if (Recorder != null)
                    Recorder.DestroyFrameJPG((IntPtr)buf);
            }
            else if (buf is IMG)
                Cvb.Image.ReleaseObj((IMG)buf);
        }

        /// <summary>
        /// Writes the pre and post event frames, oldest first, to the started recording, optionally
        /// with the event overlay; the buffers are freed afterwards.
        /// </summary>
        public bool DumpBuffersToRecorder(bool bOverlay)
        {
            bool bOK = true;
            IMG scratch = 0;
            // m_RecLock is taken first, as in AddFrame and RecorderStop, so frames from the live
            // path cannot interleave with the dump.
            lock (m_RecLock)
            lock (m_hEventBufferList)
            {
                // The loop stops at the first failed write; the remaining buffers are still freed
                // by EmptyRingBuffers below.
                for (int i = 0; i < m_hEventBufferList.Count && bOK; i++)
                {
                    // Pre-event frames sit first in the list, so positions below
                    // NumPreEventBufsUsed are pre-event. With 3 pre and 2 post frames the labels
                    // run from PRE EVENT 1/5 to POST EVENT 5/5.
                    string szText = (i < NumPreEventBufsUsed ? "PRE EVENT " : "POST EVENT ") + (i + 1) + "/" + m_hEventBufferList.Count;
                    object buf = m_hEventBufferList[i];
                    if (buf is IntPtr)
                    {
                        IntPtr hJPG = (IntPtr)buf;
                        bOK = DumpJPGBuffer(ref hJPG, bOverlay ? szText : null);
                        m_hEventBufferList[i] = hJPG;  // the overlay may replace the buffer
                    }
                    else
                    {
                        IMG img;
                        if (buf is byte[])
                        {
                            // One scratch image, sized like the camera image, is created when
                            // first needed and reused for every pixel copy. It is released after
                            // the loop.
                            if (!Cvb.Image.IsImage(scratch))
                                Cvb.Image.CreateGenericImage(Cvb.Image.ImageDimension(CvbImg), Cvb.Image.ImageWidth(CvbImg), Cvb.Image.ImageHeight(CvbImg), false, out scratch);
                            int nPitch;
                            byte[] pixels = (byte[])buf;
                            // Copies no more than both the buffer and the scratch image can hold.
                            Marshal.Copy(pixels, 0, PixelData(scratch, out nPitch), Math.Min(pixels.Length, nPitch * Cvb.Image.ImageHeight(scratch)));
                            img = scratch;
                        }
                        else
                            img = (IMG)buf;
                        if (bOverlay)
                            Recorder.InsertOverlayTextEvent(img, szText);
                        // Raw Bayer buffers are written through the debayering path.
                        bOK = WriteFrame(img, nBufferMode == RecChannelBufferMode.BUF_BAYER || nBufferMode == RecChannelBufferMode.BUF_CVBRING_BAYER);
                    }
                    if (bOK)
                        NumRecordedFrames++;
                }
                if (Cvb.Image.IsImage(scratch))
                    Cvb.Image.ReleaseObj(scratch);
                // Every buffer is freed and the counts cleared, whether or not all writes
                // succeeded.
                EmptyRingBuffers();
            }
            return bOK;
        }

        private bool DumpJPGBuffer(ref IntPtr hJPG, string szOverlay)
        {
            if (szOverlay != null)
                Recorder.InsertOverlayTextEventJPG(ref hJPG, szOverlay);
            // The core recorder takes the JPG handle directly; image sequences first get their
            // per-frame file name.
            if (m_Plugin == null)
            {
                if (IsImageFileType())
                    MakeFilename(dtStartTime, true);
                return Recorder.AddFrameJPG(hJPG);
            }
            // Plug-ins take the decoded frame.
            IMG img = 0;
            if (!Recorder.GetFrameJPG(hJPG, ref img))
                return false;
            bool bOK = WriteFrame(img, false);
            Cvb.Image.ReleaseObj(img);
            return bOK;
        }
        #endregion
    }
}
