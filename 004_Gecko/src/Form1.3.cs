/*
 * Runs the recorder window's acquisition and recording control: event (pre/post trigger)
 * recording, trigger and remote-command dispatch, per-second timer work for fixed-length and
 * timelapse recordings, grabber start/stop, CVB ring buffer sizing, and exposure and gain changes.
 * Event mode is armed by EnterEventRecMode, fed by TriggerCallbackHandler or
 * EventTriggerCommandHandler through ProcessTrigger, and completed when timerDumpEventBuffer_Tick
 * sees every channel finished and DumpEventBuffers writes the frames out and rearms or leaves the
 * mode. Callbacks that can arrive off the UI thread re-post themselves with BeginInvoke before
 * touching controls. Shared state is the per-channel m_RInfo array, m_bEventTriggerArmed and the
 * status label, and grabbers are stopped around every buffer-mode or ring-size change.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Gecko
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Arms event recording; returns false only if output folder 0 or the event buffer
        /// parameters fail their checks, and true otherwise, even when a channel's buffer setup or
        /// the digital IO arm reports a problem, since those only raise a message box.
        /// </summary>
        public bool EnterEventRecMode()
        {
            EventLogger.LogMsg("EnterEventRecMode()", EventLogger.EVENTTYPE.INFO);
            if (!m_SettingsOutputFolders.VerifyFolder(0))
            {
                EventLogger.LogMsg("EnterEventRecMode() - VerifyFolder() failed", EventLogger.EVENTTYPE.WARN);
                return false;
            }
            if (!VerifyEventBufferMode())
            {
                EventLogger.LogMsg("EnterEventRecMode() - invalid buffer params", EventLogger.EVENTTYPE.WARN);
                return false;
            }

            // Pre and post buffer counts come from each channel's current frame rate; for example,
            // if EventPreBuffers gives 50 and EventPostBuffers gives 100, the channel's ring needs
            // 150 frames, which is what the RAW and CVB set-up receive.
            long[] postBuffers = new long[m_nConnectedCameras];
            long[] preBuffers = new long[m_nConnectedCameras];
            long[] totalBuffers = new long[m_nConnectedCameras];
            for (int nChannel = 0; nChannel < m_nConnectedCameras; nChannel++)
            {
                postBuffers[nChannel] = FormSession.EventPostBuffers(m_RInfo[nChannel].fCurrentFPS);
                preBuffers[nChannel] = FormSession.EventPreBuffers(m_RInfo[nChannel].fCurrentFPS);
                totalBuffers[nChannel] = postBuffers[nChannel] + preBuffers[nChannel];
            }

            // Grabbing is stopped before buffer modes and ring sizes change, because
            // ReallocateCVBRingBuffers swaps the channel's CVB image, which cannot happen under a
            // running grab.
            ToggleAllGrabbers(false, false);

            for (int nChannel = 0; nChannel < m_nConnectedCameras; nChannel++)
            {
                // The event buffer list is emptied so frames from an earlier arming are not
                // written into the next dump.
                m_RInfo[nChannel].m_hEventBufferList.Clear();
                switch (FormSession.RingBufferType())
                {
                    case RING_BUFFER_TYPE.BT_JPG:
                        m_RInfo[nChannel].nBufferMode = RecChannelBufferMode.BUF_JPG;
                        // The same quality setting is used for both the colour and the mono
                        // argument.
                        m_RInfo[nChannel].Recorder.SetJPGQuality(Properties.Settings.Default.nAppSettingJPGQuality, Properties.Settings.Default.nAppSettingJPGQuality);
                        break;
                    case RING_BUFFER_TYPE.BT_RAW:
                        EnterEventRecModeRAWBuffer(nChannel, totalBuffers[nChannel]);
                        break;
                    case RING_BUFFER_TYPE.BT_CVB:
                        // A failed CVB ring resize is reported but the channel still continues
                        // into buffering with whatever ring size it has.
                        if (!EnterEventRecModeCVBRingBuffer(nChannel, totalBuffers[nChannel]))
                        {
                            MessageBox.Show("CVB Ringbuffers failed to initialise properly");
                        }
                        break;
                    default:
                        MessageBox.Show("The selected buffer mode for Event recording is not valid.");
                        break;
                }
                m_RInfo[nChannel].ResetStats();
                // The event buffer is sized to the pre/post split worked out above;
                // LeaveEventRecMode resets it with zero counts.
                m_RInfo[nChannel].ResetEventBuffer(preBuffers[nChannel], postBuffers[nChannel]);
                // Start and stop times are set equal and duration cleared so the per-channel stats
                // start from this arming.
                m_RInfo[nChannel].dtStartTime = DateTime.Now;
                m_RInfo[nChannel].dtStopTime = m_RInfo[nChannel].dtStartTime;
                m_RInfo[nChannel].dtDuration = default(DateTime);
                // Lets the window repaint between channels, since each channel may pay for a ring
                // reallocation.
                Application.DoEvents();
            }

            // Starts polling for the moment every channel reports its event complete; see
            // timerDumpEventBuffer_Tick.
            timerDumpEventBuffer.Enabled = true;
            // A missing IO device is allowed; only a device whose StartPolling fails triggers the
            // warning, and arming continues either way.
            if (m_DigitalIODevice != null && !m_DigitalIODevice.StartPolling())
            {
                MessageBox.Show("Unable to arm Digital IO trigger.");
            }
            // Set before grabbers restart so a trigger arriving as soon as frames flow is accepted
            // by TriggerCallbackHandler.
            m_bEventTriggerArmed = true;
            // bRealloc is false here so the ring length chosen above is not overwritten with the
            // default.
            ToggleAllGrabbers(true, false);
            // Buffering is switched on only after grabbers run, so each channel starts filling its
            // pre-event buffer from live frames.
            for (int nChannel = 0; nChannel < m_nConnectedCameras; nChannel++)
            {
                m_RInfo[nChannel].EventBuffering = true;
            }
            ManualTriggerControl.SetValue(true);
            return true;
        }

        /// <summary>
        /// Maps the setup's Bayer mode to a RAW buffer mode; nBuffers is not used, and the method
        /// returns true in every case.
        /// </summary>
        private bool EnterEventRecModeRAWBuffer(int nChannel, long nBuffers)
        {
            // Mode 0 stores frames undebayered; 1 to 4 pick a debayer method. Any other value
            // leaves nBufferMode as it was before.
            switch (m_FormSetup.BayerMode())
            {
                case 0:
                    m_RInfo[nChannel].nBufferMode = RecChannelBufferMode.BUF_RAW;
                    break;
                case 1:
                    m_RInfo[nChannel].nBufferMode = RecChannelBufferMode.BUF_BAYER;
                    m_RInfo[nChannel].nBayerMode = ZENNERIO.GeckoRecorder.VXGK_DEBAYER_MODE.DEBAYER_HALF;
                    break;
                case 2:
                    m_RInfo[nChannel].nBufferMode = RecChannelBufferMode.BUF_BAYER;
                    m_RInfo[nChannel].nBayerMode = ZENNERIO.GeckoRecorder.VXGK_DEBAYER_MODE.DEBAYER_FULL_OPENCV;
                    break;
                case 3:
                    m_RInfo[nChannel].nBufferMode = RecChannelBufferMode.BUF_BAYER;
                    m_RInfo[nChannel].nBayerMode = ZENNERIO.GeckoRecorder.VXGK_DEBAYER_MODE.DEBAYER_FULL_RAW;
                    break;
                case 4:
                    m_RInfo[nChannel].nBufferMode = RecChannelBufferMode.BUF_BAYER;
                    m_RInfo[nChannel].nBayerMode = ZENNERIO.GeckoRecorder.VXGK_DEBAYER_MODE.DEBYAER_FULL_AHD;
                    break;
            }
            return true;
        }

        /// <summary>
        /// Same mapping as the RAW variant, but with the CVB ring buffer modes, and its result is
        /// whether the ring could be resized to nBuffers.
        /// </summary>
        private bool EnterEventRecModeCVBRingBuffer(int nChannel, long nBuffers)
        {
            switch (m_FormSetup.BayerMode())
            {
                case 0:
                    m_RInfo[nChannel].nBufferMode = RecChannelBufferMode.BUF_CVBRING;
                    break;
                case 1:
                    m_RInfo[nChannel].nBufferMode = RecChannelBufferMode.BUF_CVBRING_BAYER;
                    m_RInfo[nChannel].nBayerMode = ZENNERIO.GeckoRecorder.VXGK_DEBAYER_MODE.DEBAYER_HALF;
                    break;
                case 2:
                    m_RInfo[nChannel].nBufferMode = RecChannelBufferMode.BUF_CVBRING_BAYER;
                    m_RInfo[nChannel].nBayerMode = ZENNERIO.GeckoRecorder.VXGK_DEBAYER_MODE.DEBAYER_FULL_OPENCV;
                    break;
                case 3:
                    m_RInfo[nChannel].nBufferMode = RecChannelBufferMode.BUF_CVBRING_BAYER;
                    m_RInfo[nChannel].nBayerMode = ZENNERIO.GeckoRecorder.VXGK_DEBAYER_MODE.DEBAYER_FULL_RAW;
                    break;
                case 4:
                    m_RInfo[nChannel].nBufferMode = RecChannelBufferMode.BUF_CVBRING_BAYER;
                    m_RInfo[nChannel].nBayerMode = ZENNERIO.GeckoRecorder.VXGK_DEBAYER_MODE.DEBYAER_FULL_AHD;
                    break;
            }
            return ReallocateCVBRingBuffers(nChannel, nBuffers);
        }

        /// <summary>
        /// Disarms event mode in the opposite order to arming: manual trigger off, IO polling
        /// stopped, then flags and buffers cleared; grabbers are left alone, so callers stop and
        /// restart them around this call.
        /// </summary>
        public void LeaveEventRecMode()
        {
            ManualTriggerControl.SetValue(false);
            if (m_DigitalIODevice != null)
            {
                m_DigitalIODevice.RequestStop();
            }
            // Cleared early so TriggerCallbackHandler and EventTriggerCommandHandler ignore
            // triggers from here on.
            m_bEventTriggerArmed = false;
            timerDumpEventBuffer.Enabled = false;
            for (int nChannel = 0; nChannel < m_nConnectedCameras; nChannel++)
            {
                m_RInfo[nChannel].EventBuffering = false;
                m_RInfo[nChannel].ResetAcqCounters();
                // Zero pre and post counts empty the channel's event buffer configuration.
                m_RInfo[nChannel].ResetEventBuffer(0L, 0L);
            }
            UpdateUI();
        }

        /// <summary>
        /// Resizes one channel's CVB ring buffer to nFramesRequested, replacing the channel's image
        /// with the one the driver returns; returns false when the size cannot be read, set or
        /// matched, and true when unchanged, resized, or the driver has no ring buffer support.
        /// </summary>
        public bool ReallocateCVBRingBuffers(int nChannel, long nFramesRequested)
        {
            EventLogger.LogMsg("Reallocate CVB RingBuffers Requesting " + nFramesRequested.ToString(), EventLogger.EVENTTYPE.INFO);
            Cvb.Image.IMG newImage;
            Cvb.Image.IMG currentImage;
            // The request is narrowed to int for the driver call; requests above int.MaxValue
            // would not survive this cast.
            int nNewBufferCount = (int)nFramesRequested;

            if (!Cvb.Driver.IRingBuffer.CanRingBuffer(m_RInfo[nChannel].CvbImg))
            {
                EventLogger.LogMsg("Reallocate CVB RingBuffers CanRingBuffer=false", EventLogger.EVENTTYPE.WARN);
                MessageBox.Show("The currently loaded camera driver does not support CVB ringbuffering.");
                // Returns true, not false, so callers such as EnterEventRecMode and
                // ToggleAllGrabbers do not add a second failure message.
                return true;
            }

            currentImage = m_RInfo[nChannel].CvbImg;
            Cvb.Image.RefCount((Cvb.Image.OBJ)currentImage);

            int nCurrentBufferCount = 0;
            // The GET command reads the current ring length into nCurrentBufferCount without
            // changing the image.
            if (Cvb.Driver.IRingBuffer.RBNumBuffer(currentImage, Cvb.Driver.IRingBuffer.TRingbufferNumbufferCMD.RINGBUFFER_NUMBUFFER_CMD_GET, ref nCurrentBufferCount, out newImage) < 0)
            {
                MessageBox.Show("Unable to get the current ring buffer size");
                return false;
            }
            EventLogger.LogMsg("CVB Current RBNumBuffer = " + nCurrentBufferCount.ToString(), EventLogger.EVENTTYPE.INFO);
            // Equal sizes mean no image swap is needed, so the display handle and image are left
            // untouched.
            if (nCurrentBufferCount == nFramesRequested)
            {
                EventLogger.LogMsg("CVB Ringbuffers ok.", EventLogger.EVENTTYPE.INFO);
                return true;
            }

            Cvb.Image.RefCount((Cvb.Image.OBJ)currentImage);
            // The display is detached from the current image before the ring is resized, since the
            // resize produces a new image and the old one is released below.
            CloseDisplayHandle(nChannel);
            Cvb.Image.RefCount((Cvb.Image.OBJ)currentImage);

            // SET writes back the count the driver actually allocated; for example, asking for 150
            // and getting 120 leaves nNewBufferCount at 120 and the method returns false.
            if (Cvb.Driver.IRingBuffer.RBNumBuffer(currentImage, Cvb.Driver.IRingBuffer.TRingbufferNumbufferCMD.RINGBUFFER_NUMBUFFER_CMD_SET, ref nNewBufferCount, out newImage) < 0)
            {
                EventLogger.LogMsg("CVB Ringbuffers size set failed.", EventLogger.EVENTTYPE.INFO);
                MessageBox.Show("Unable to set the ring buffer size.");
                return false;
            }
            EventLogger.LogMsg("CVB RBNumBuffer Changed to = " + nNewBufferCount.ToString(), EventLogger.EVENTTYPE.INFO);
            if (nNewBufferCount != nFramesRequested)
            {
                EventLogger.LogMsg("CVB RBNumBuffer change not successful.", EventLogger.EVENTTYPE.INFO);
                MessageBox.Show("Unable to allocate the number of requested buffers.");
                return false;
            }

            Cvb.Image.RefCount((Cvb.Image.OBJ)currentImage);
            Cvb.Image.RefCount((Cvb.Image.OBJ)newImage);
            // The old image is released from the channel before the new one is installed, so the
            // channel holds one image reference at a time.
            m_RInfo[nChannel].ReleaseCvbImage();
            Cvb.Image.RefCount((Cvb.Image.OBJ)currentImage);
            m_RInfo[nChannel].SetCvbImage(newImage);
            // Displays are rebuilt so they point at the new image rather than the released one.
            UpdateDisplayImages();
            Cvb.Image.RefCount((Cvb.Image.OBJ)currentImage);
            Cvb.Image.RefCount((Cvb.Image.OBJ)newImage);
            EventLogger.LogMsg("CVB Ringbuffers OK.", EventLogger.EVENTTYPE.INFO);
            return true;
        }

        /// <summary>
        /// Handles hardware trigger edges; bCurrentState true is a rising edge and false a falling
        /// one.
        /// </summary>
        private void TriggerCallbackHandler(bool bCurrentState)
        {
            // In event mode (type 2) unarmed triggers and falling edges are dropped on the calling
            // thread, before any UI marshalling.
            if (2 == Properties.Settings.Default.nRecordingType)
            {
                if (!m_bEventTriggerArmed)
                    return;
                if (!bCurrentState)
                    return;
            }

            if (this.InvokeRequired)
            {
                // Re-posts itself to the UI thread with the same state; the check above runs again
                // there.
                this.BeginInvoke(new SetRecordButtonDelegate(TriggerCallbackHandler), new object[] { bCurrentState });
                return;
            }

            EventLogger.LogMsg("TriggerCallbackHandler() - about to process trigger: State=" + bCurrentState.ToString(), EventLogger.EVENTTYPE.INFO);
            switch (Properties.Settings.Default.nRecordingType)
            {
                // Type 0 follows the trigger level: recording starts on true and stops on false.
                case 0:
                    if (bCurrentState)
                        PrepareAndStartRecordingAll();
                    else
                        StopRecordingAll();
                    break;
                // Type 1 (fixed length) only starts on a trigger; stopping is done by
                // UpdateAcqTimers when the length expires.
                case 1:
                    if (bCurrentState)
                        PrepareAndStartRecordingAll();
                    break;
                // Type 2 (event) turns a rising edge into an event trigger on every channel.
                case 2:
                    if (bCurrentState)
                        ProcessTrigger();
                    break;
                // Type 3 (timelapse) starts and stops with the trigger level; any other recording
                // type ignores triggers.
                case 3:
                    if (bCurrentState)
                        PrepareAndStartRecordingAll();
                    else
                        StopRecordingAll();
                    break;
            }
        }

        private void RecordingStartAllCommandHandler()
        {
            if (this.InvokeRequired)
            {
                // Remote commands may arrive on another thread; BeginInvoke queues the work on the
                // UI thread and returns at once.
                this.BeginInvoke(new Action(RecordingStartAllCommandHandler));
                return;
            }
            PrepareAndStartRecordingAll();
        }

        private void RecordingStopAllCommandHandler()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(RecordingStopAllCommandHandler));
                return;
            }
            // In armed event mode, Stop means disarm: grabbers stop, event mode is left, and
            // grabbing restarts with bRealloc true so rings return to the default length.
            if (m_bEventTriggerArmed)
            {
                ToggleAllGrabbers(false, false);
                LeaveEventRecMode();
                ToggleAllGrabbers(true, true);
                toolStripLabelStatus.Text = "Event mode - Click Start to Arm";
                return;
            }
            // Outside event mode the stop only acts when some channel is recording.
            if (IsRecordingAny())
            {
                StopRecordingAll();
                UpdateUI();
            }
        }

        private void UpdateFilenameCommandHandler()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(UpdateFilenameCommandHandler));
                return;
            }
            // The new title is the parameter of the most recent socket command.
            string szNewTitle = m_SocketCtrl.GetLastCommandParam();
            tbVideoTitle.Text = szNewTitle;
        }

        private void RecordingStartSingleCommandHandler(int camera)
        {
            if (this.InvokeRequired)
            {
                // The lambda captures camera so the queued call starts the same channel.
                this.BeginInvoke(new Action(() => RecordingStartSingleCommandHandler(camera)));
                return;
            }
            PrepareAndStartRecording(camera);
        }

        private void RecordingStopSingleCommandHandler(int camera)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(() => RecordingStopSingleCommandHandler(camera)));
                return;
            }
            if (IsRecording(camera))
            {
                StopRecording(camera);
                UpdateUI();
            }
        }

        /// <summary>
        /// Remote event trigger; it does nothing outside event mode (type 2) or while disarmed, and
        /// unlike the hardware path there is no edge state to filter.
        /// </summary>
        private void EventTriggerCommandHandler()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(EventTriggerCommandHandler));
                return;
            }
            if (2 == Properties.Settings.Default.nRecordingType)
            {
                if (!m_bEventTriggerArmed)
                    return;
                ProcessTrigger();
            }
        }

        /// <summary>
        /// Fires an event trigger on every channel and updates the record button if at least one
        /// accepted it.
        /// </summary>
        private void ProcessTrigger()
        {
            bool bTriggered = false;
            for (int nChannel = 0; nChannel < m_nConnectedCameras; nChannel++)
            {
                // The non-short-circuit |= makes sure TriggerEvent runs for every channel, not
                // just until the first returns true.
                bTriggered |= m_RInfo[nChannel].TriggerEvent();
            }
            if (bTriggered)
            {
                btnRecord.Text = "Triggered";
                toolStripLabelStatus.Text = "Event Triggered - Post event Buffering...";
                btnRecord.BackColor = Color.Orange;
            }
        }

        private void NumericNameCallbackHandler(uint NumericName)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(() => NumericNameCallbackHandler(NumericName)));
                return;
            }
            // The title is a fixed prefix plus the number, so 42 becomes "CarriageID42".
            tbVideoTitle.Text = "CarriageID" + NumericName.ToString();
        }

        /// <summary>
        /// Returns false if a recording is running, since the title must not change mid-recording;
        /// returns true once the title is set.
        /// </summary>
        public bool TitleChangedHandler(string szNewTitle)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(() => TitleChangedHandler(szNewTitle)));
                // Off the UI thread the answer is true at once, before the recording check has
                // run; the queued call's result is discarded.
                return true;
            }
            if (IsRecordingAny())
                return false;
            tbVideoTitle.Text = szNewTitle;
            return true;
        }

        /// <summary>
        /// Polls until every channel reports its event complete; one unfinished channel makes the
        /// tick return and try again next time.
        /// </summary>
        private void timerDumpEventBuffer_Tick(object sender, EventArgs e)
        {
            for (int nChannel = 0; nChannel < m_nConnectedCameras; nChannel++)
            {
                if (!m_RInfo[nChannel].bDoneEvent)
                    return;
            }
            // The timer is stopped before dumping so no further tick starts a second dump while
            // message boxes in DumpEventBuffers pump messages.
            timerDumpEventBuffer.Enabled = false;
            // Grabbing stops so the buffered frames are not overwritten while they are written
            // out.
            ToggleAllGrabbers(false, false);
            DumpEventBuffers();
        }

        /// <summary>
        /// Writes each channel's buffered event frames to file, then either rearms event mode or
        /// leaves it, depending on bAutoRearmTrigger.
        /// </summary>
        private void DumpEventBuffers()
        {
            // If no recording can start, the buffered frames are discarded so the next arming
            // begins with empty rings.
            if (!StartRecordingAll())
            {
                MessageBox.Show("Unable to start transcoding of event buffer to file.");
                for (int nChannel = 0; nChannel < m_nConnectedCameras; nChannel++)
                {
                    m_RInfo[nChannel].EmptyRingBuffers();
                }
            }
            else
            {
                for (int nChannel = 0; nChannel < m_nConnectedCameras; nChannel++)
                {
                    // Channels not recording, or with no pre-event frames, are skipped.
                    if (m_RInfo[nChannel].IsRecording() && m_RInfo[nChannel].NumPreEventBufsUsed > 0L)
                    {
                        btnRecord.Text = "Writing";
                        btnRecord.Enabled = false;
                        toolStripLabelStatus.Text = "Writing to file..";
                        btnRecord.BackColor = Color.Orange;
                        // For example, 50 pre-event plus 100 post-event frames gives "Ch1: Writing
                        // 150 frames" for channel index 0, as the label numbers channels from 1.
                        long nFramesToWrite = m_RInfo[nChannel].NumPostEventBufsUsed + m_RInfo[nChannel].NumPreEventBufsUsed;
                        string szFrames = nFramesToWrite.ToString();
                        int nChannelNumber = nChannel + 1;
                        toolStripLabelStatus.Text = "Ch" + nChannelNumber.ToString() + ": Writing " + szFrames + " frames to disc...(please wait)";
                        bool bDoOverlay = Properties.Settings.Default.bDoOverlayEventBuffers;
                        if (!m_RInfo[nChannel].DumpBuffersToRecorder(bDoOverlay))
                        {
                            MessageBox.Show("An error occured whilst dumping buffers to video file.");
                        }
                        toolStripLabelStatus.Text = "Completed.";
                    }
                }
                // The recordings opened only to receive the dump are closed once every channel is
                // written.
                StopRecordingAll();
            }

            btnRecord.Enabled = true;
            if (Properties.Settings.Default.bAutoRearmTrigger)
            {
                // Rearming goes through a full leave and enter, so buffers are recomputed from
                // current frame rates and EnterEventRecMode restarts grabbers.
                LeaveEventRecMode();
                EnterEventRecMode();
                toolStripLabelStatus.Text = "Trigger ReArmed - Waiting for Event";
            }
            else
            {
                // Without rearm, grabbing restarts with bRealloc true, restoring the default ring
                // length.
                LeaveEventRecMode();
                ToggleAllGrabbers(true, true);
            }
            UpdateUI();
        }

        /// <summary>
        /// For timelapse (type 3) with unit 2, frames are counted by decimation rather than
        /// seconds, so the status shows the main camera's decimation counter; other units are shown
        /// by UpdateAcqTimers.
        /// </summary>
        private void timerTimelapse_Tick(object sender, EventArgs e)
        {
            if (Properties.Settings.Default.nRecordingType == 3 && Properties.Settings.Default.nTimeLapseUnit == 2 && m_RInfo[m_nMainWindowCamera] != null && IsRecordingAny())
            {
                int nFramesToNext = m_RInfo[m_nMainWindowCamera].nRecordDecimate_Counter;
                toolStripLabelStatus.Text = "Timelapse recording.  Next frame in " + nFramesToNext.ToString() + " frames";
            }
        }

        private void AcqTimer_Tick(object sender, EventArgs e)
        {
            UpdateAcqTimers();
        }

        /// <summary>
        /// Formats as hh:mm:ss and drops whole days, so 1 day 2 h 3 m 4 s becomes "02:03:04"; a
        /// negative span, such as a countdown already past its deadline, gives "0".
        /// </summary>
        private static string FormatTimeSpan(TimeSpan span)
        {
            if (span < TimeSpan.Zero)
                return "0";
            return span.Hours.ToString("00") + ":" + span.Minutes.ToString("00") + ":" + span.Seconds.ToString("00");
        }

        /// <summary>
        /// Runs once per acquisition tick: sums data rates, drives fixed-length restarts and stops,
        /// and counts down timelapse frames.
        /// </summary>
        private void UpdateAcqTimers()
        {
            // The sum starts at 1, so the rate given to the disk settings form is at least 1 even
            // when no channel is acquiring.
            long nTotalBytesPerSec = 1L;
            DateTime dtNow;

            for (int nChannel = 0; nChannel < m_nConnectedCameras; nChannel++)
            {
                if (m_RInfo[nChannel].nChannelState == GrabState.RCS_Acquiring)
                {
                    m_RInfo[nChannel].UpdateStats();
                    nTotalBytesPerSec += m_RInfo[nChannel].CurrentBytesperSec;
                }
            }
            m_formDiskSettings.DATARATE = nTotalBytesPerSec;
            dtNow = DateTime.Now;

            // fixed length recordings
            if (Properties.Settings.Default.nRecordingType == 1 && IsRecordingAny())
            {
                // Each recording channel is checked against its own restart time; status text is
                // written only for the main window camera.
                for (int nChannel = 0; nChannel < m_nConnectedCameras; nChannel++)
                {
                    if (m_RInfo[nChannel] == null)
                        continue;

                    if (!IsRecording(nChannel))
                    {
                        if (nChannel == m_nMainWindowCamera)
                            toolStripLabelStatus.Text = "Not recording.";
                        continue;
                    }

                    // A time already past the restart time gives a negative countdown, which
                    // FormatTimeSpan shows as "0".
                    m_RInfo[nChannel].tsRestartCountdown = m_RInfo[nChannel].dtRestartTime.Subtract(dtNow);
                    if (nChannel == m_nMainWindowCamera)
                    {
                        // With 2 restarts left the text counts cycles, with 1 it says one cycle,
                        // and at 0 it shows when the sequence ends.
                        if (m_RInfo[nChannel].nRestartsRemaining > 0)
                        {
                            if (m_RInfo[nChannel].nRestartsRemaining > 1)
                                toolStripLabelStatus.Text = "Restart in " + FormatTimeSpan(m_RInfo[nChannel].tsRestartCountdown) + " (" + m_RInfo[nChannel].nRestartsRemaining.ToString() + " cycles remaining)";
                            else
                                toolStripLabelStatus.Text = "Restart in " + FormatTimeSpan(m_RInfo[nChannel].tsRestartCountdown) + " (One cycle remaining)";
                        }
                        else
                        {
                            toolStripLabelStatus.Text = "Sequence ends in " + FormatTimeSpan(m_RInfo[nChannel].tsRestartCountdown);
                        }
                    }

                    // The comparison uses dtNow taken once at the top of the tick, so every
                    // channel is judged against the same instant.
                    if (dtNow >= m_RInfo[nChannel].dtRestartTime)
                    {
                        // A restart needs bAutoRestart and a remaining count; for example, 2
                        // remaining allows two restarts, after which the next expiry stops the
                        // channel.
                        if (Properties.Settings.Default.bAutoRestart && m_RInfo[nChannel].nRestartsRemaining > 0)
                        {
                            if (nChannel == m_nMainWindowCamera)
                                toolStripLabelStatus.Text = "Auto restart new fixed length recording...";
                            StopRecording(nChannel, true);
                            if (!StartRecording(nChannel) && nChannel == m_nMainWindowCamera)
                                toolStripLabelStatus.Text = "Problem with restart of new fixed length recording...";
                            UpdateUI();
                            // The next deadline is measured from this tick's dtNow, not from when
                            // the new recording actually began.
                            m_RInfo[nChannel].dtRestartTime = dtNow.Add(FormSession.RestartIntervalTimespan());
                            m_RInfo[nChannel].nRestartsRemaining = m_RInfo[nChannel].nRestartsRemaining - 1;
                        }
                        else
                        {
                            if (nChannel == m_nMainWindowCamera)
                                toolStripLabelStatus.Text = "Auto stop fixed length recording...";
                            // False marks a final stop, as opposed to the restart stop above,
                            // which passes true.
                            StopRecording(nChannel, false);
                            UpdateUI();
                            if (nChannel == m_nMainWindowCamera)
                                toolStripLabelStatus.Text = "Completed.";
                        }
                    }
                }
            }

            // timelapse recordings
            if (Properties.Settings.Default.nRecordingType == 3 && IsRecordingAny() && Properties.Settings.Default.nTimeLapseUnit != 2)
            {
                // Unit 2 is skipped here because timerTimelapse_Tick reports that mode; other
                // units count down one per tick.
                for (int nChannel = 0; nChannel < m_nConnectedCameras; nChannel++)
                {
                    if (m_RInfo[nChannel] == null)
                        continue;

                    if (!m_RInfo[nChannel].IsRecording())
                    {
                        if (nChannel == m_nMainWindowCamera)
                            toolStripLabelStatus.Text = "Not recording.";
                        continue;
                    }

                    m_RInfo[nChannel].nTimelapseCountdown--;
                    // The countdown is clamped at 0 so a missed reset cannot drive it negative.
                    m_RInfo[nChannel].nTimelapseCountdown = Math.Max(0, m_RInfo[nChannel].nTimelapseCountdown);
                    if (nChannel == m_nMainWindowCamera)
                    {
                        // Above 60 the value is shown in whole minutes by integer division, so 125
                        // reads "2 minutes", while 60 itself still reads "60 seconds".
                        if (m_RInfo[nChannel].nTimelapseCountdown > 60)
                        {
                            int nMinutes = m_RInfo[nChannel].nTimelapseCountdown / 60;
                            toolStripLabelStatus.Text = "Timelapse recording.  Next frame in " + nMinutes.ToString() + " minutes";
                        }
                        else
                        {
                            toolStripLabelStatus.Text = "Timelapse recording.  Next frame in " + m_RInfo[nChannel].nTimelapseCountdown.ToString() + " seconds";
                        }
                    }

                    // At 0 the channel records one frame and the countdown restarts from
                    // TimelapseInterval; the next tick clears bRecordThisFrame, so the flag is set
                    // for one tick only.
                    if (m_RInfo[nChannel].nTimelapseCountdown <= 0)
                    {
                        m_RInfo[nChannel].bRecordThisFrame = true;
                        m_RInfo[nChannel].nTimelapseCountdown = FormSession.TimelapseInterval();
                    }
                    else
                    {
                        m_RInfo[nChannel].bRecordThisFrame = false;
                    }
                }
            }

            // Image-file recordings change file name per frame, so the label follows the main
            // camera's current file name.
            if (m_RInfo[m_nMainWindowCamera] != null && m_RInfo[m_nMainWindowCamera].IsImageFileType())
            {
                lblFilename.Text = m_RInfo[m_nMainWindowCamera].szFilename;
            }
        }

        /// <summary>
        /// Starts or pauses the auto-snap thread; the thread object is created once and reused on
        /// later starts, and the method returns true in every case.
        /// </summary>
        public bool ToggleAllAutosnap(bool bActivateAutoSnap)
        {
            if (bActivateAutoSnap)
            {
                for (int nChannel = 0; nChannel < m_nConnectedCameras; nChannel++)
                {
                    if (m_RInfo[nChannel].nChannelState != GrabState.RCS_Disconnected)
                        m_RInfo[nChannel].ResetStats();
                }
                // Created lazily with SnapCamera as its snap delegate.
                if (_AutoSnapThread == null)
                {
                    EventLogger.LogMsg("Creating AutoSnap Thread", EventLogger.EVENTTYPE.INFO);
                    _AutoSnapThread = new AutoSnapThread(new AutoSnapThread.AutoSnapEvent(SnapCamera));
                }
                EventLogger.LogMsg("Starting AutoSnap Thread", EventLogger.EVENTTYPE.INFO);
                // The camera count is passed at each start so the thread covers the cameras
                // connected now.
                _AutoSnapThread.Start(m_nConnectedCameras);
                _AutoSnapThread.Mode = AutoSnapThread.AutosnapMode.CONTINUOUS;
            }
            else if (_AutoSnapThread != null)
            {
                EventLogger.LogMsg("Pausing AutoSnap Thread", EventLogger.EVENTTYPE.INFO);
                // The mode is set to PAUSE before RequestStop; the thread object is kept for the
                // next activation.
                _AutoSnapThread.Mode = AutoSnapThread.AutosnapMode.PAUSE;
                _AutoSnapThread.RequestStop();
            }
            return true;
        }

        /// <summary>
        /// Snap delegate given to AutoSnapThread; a null m_RInfo or missing channel is ignored.
        /// </summary>
        public void SnapCamera(int nCameraToSnap)
        {
            if (m_RInfo == null)
                return;
            if (m_RInfo[nCameraToSnap] == null)
                return;

            // Snapped frames go through the same GrabCallback as grabbed ones.
            RecChannelInfo.CapCallback capCallback = new RecChannelInfo.CapCallback(GrabCallback);
            if (m_RInfo[nCameraToSnap].Snap(capCallback))
            {
                EventLogger.LogMsg("Snap frame from camera" + nCameraToSnap.ToString(), EventLogger.EVENTTYPE.INFO);
            }
        }

        /// <summary>
        /// Starts or stops grabbing on every connected channel; on start it can also rebuild the
        /// composite image, reload the logo and, with bRealloc, restore every CVB ring to the
        /// nCVBRingbuffer default.
        /// </summary>
        public void ToggleAllGrabbers(bool bGrab, bool bRealloc)
        {
            // A composite is only built when starting, with a composite mode above 0 and at least
            // two cameras.
            if (bGrab && Properties.Settings.Default.nCompositeMode > 0 && m_nConnectedCameras > 1)
            {
                Cvb.Image.IMG[] sourceImages = new Cvb.Image.IMG[m_nConnectedCameras];
                for (int nChannel = 0; nChannel < m_nConnectedCameras; nChannel++)
                {
                    sourceImages[nChannel] = m_RInfo[nChannel].CvbImg;
                }
                // A new composite is built from each channel's current CVB image every time
                // grabbing starts.
                m_ImgComposite = new CompositeCvbImg();
                m_ImgComposite.m_nCompositionMode = Properties.Settings.Default.nCompositeMode;
                m_ImgComposite.m_nOverlapWidthPix = Properties.Settings.Default.nCompositeMargin;
                m_ImgComposite.CreateComposite(sourceImages);
            }

            // The logo is marked inactive on each start and only set active again if it loads.
            if (bGrab)
                m_LogoActive = false;
            // File names of 4 characters or fewer are treated as no logo.
            if (bGrab && Properties.Settings.Default.szLogoFile.Length > 4)
            {
                // Any previously loaded logo image is released before the new one is loaded into
                // the same field.
                if (Cvb.Image.IsImage((Cvb.Image.OBJ)m_ImgLogo))
                {
                    Cvb.Image.ReleaseObj((Cvb.Image.OBJ)m_ImgLogo);
                }
                EventLogger.LogMsg("Attempting to Load DOG Logo:" + Properties.Settings.Default.szLogoFile, EventLogger.EVENTTYPE.INFO);
                try
                {
                    if (Cvb.Image.LoadImageFile(Properties.Settings.Default.szLogoFile, out m_ImgLogo))
                    {
                        EventLogger.LogMsg("Loaded DOG Logo OK", EventLogger.EVENTTYPE.INFO);
                        m_LogoActive = true;
                        // Spare space is measured against channel 0's image; for example, width
                        // 1920 with a 200-pixel logo gives 1720, so the right-hand positions use X
                        // = 1719.
                        int nSpareWidth = Cvb.Image.ImageWidth(m_RInfo[0].CvbImg) - Cvb.Image.ImageWidth(m_ImgLogo);
                        int nSpareHeight = Cvb.Image.ImageHeight(m_RInfo[0].CvbImg) - Cvb.Image.ImageHeight(m_ImgLogo);
                        // Positions 0 to 3 are top-left, top-right, bottom-left and bottom-right;
                        // other values keep the previous coordinates.
                        switch (Properties.Settings.Default.nLogoPosn)
                        {
                            case 0:
                                m_LogoPosX = 0;
                                m_LogoPosY = 0;
                                break;
                            case 1:
                                m_LogoPosX = nSpareWidth - 1;
                                m_LogoPosY = 0;
                                break;
                            case 2:
                                m_LogoPosX = 0;
                                m_LogoPosY = nSpareHeight - 1;
                                break;
                            case 3:
                                m_LogoPosX = nSpareWidth - 1;
                                m_LogoPosY = nSpareHeight - 1;
                                break;
                        }
                    }
                    else
                    {
                        EventLogger.LogMsg("DOG Logo not loaded. (LoadImageFile returned false)", EventLogger.EVENTTYPE.INFO);
                    }
                }
                catch (Exception ex)
                {
                    EventLogger.LogMsg("DOG Logo exception" + ex.Message, EventLogger.EVENTTYPE.INFO);
                }
            }

            // Reallocation happens only when starting, so stopping never resizes rings.
            if (bGrab && bRealloc)
            {
                for (int nChannel = 0; nChannel < m_nConnectedCameras; nChannel++)
                {
                    int nDefaultBuffers = Properties.Settings.Default.nCVBRingbuffer;
                    if (!ReallocateCVBRingBuffers(nChannel, nDefaultBuffers))
                    {
                        MessageBox.Show("Failed to change CVB ringbuffer to default length.");
                    }
                }
            }

            for (int nChannel = 0; nChannel < m_nConnectedCameras; nChannel++)
            {
                // Disconnected channels are neither started nor stopped.
                if (m_RInfo[nChannel].nChannelState != GrabState.RCS_Disconnected)
                    ToggleAcqChannel(bGrab, nChannel);
            }

            // Camera timestamps are reset on both start and stop, for every connected channel with
            // a camera control.
            for (int nChannel = 0; nChannel < m_nConnectedCameras; nChannel++)
            {
                if (m_RInfo[nChannel].nChannelState != GrabState.RCS_Disconnected && m_RInfo[nChannel].CamCtrl != null)
                    m_RInfo[nChannel].CamCtrl.ResetTimestamp();
            }

            if (!bGrab)
                toolStripLabelStatus.Text = "Acquisition Stopped.";
            else
                toolStripLabelStatus.Text = "Acquisition started.";

            UpdateDisplayRefreshTimer();
        }

        /// <summary>
        /// Starts or stops one channel's grab; errors are shown in a message box rather than
        /// thrown, and the result is true in every case.
        /// </summary>
        private bool ToggleAcqChannel(bool bGrab, int nChannel)
        {
            if (bGrab)
            {
                try
                {
                    // Grabbing starts only when the driver supports IGrab2, with GrabCallback for
                    // frames and TimeoutCallback for timeouts.
                    if (Cvb.Driver.IGrab2.CanGrab2(m_RInfo[nChannel].CvbImg))
                    {
                        RecChannelInfo.CapCallback capCallback = new RecChannelInfo.CapCallback(GrabCallback);
                        RecChannelInfo.TimeoutCallback timeoutCallback = new RecChannelInfo.TimeoutCallback(TimeoutCallback);
                        m_RInfo[nChannel].GrabStart(capCallback, timeoutCallback, false);
                    }
                    else
                    {
                        MessageBox.Show("The loaded CVB camera driver is reporting that it cannot Grab.");
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Something went wrong whilst trying to grab. Exception reported:" + ex.Message);
                }
            }
            else
            {
                try
                {
                    m_RInfo[nChannel].GrabStop();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Something went wrong whilst trying to stop grab. Exception reported:" + ex.Message);
                }
            }
            return true;
        }

        private bool QueryAcqChannelState(int nChannel)
        {
            // The null check comes first so a missing channel returns false before the CVB image
            // is touched.
            return m_RInfo[nChannel] != null && Cvb.Driver.IGrab2.CanGrab2(m_RInfo[nChannel].CvbImg) && m_RInfo[nChannel].IsGrabbing();
        }

        private void btnStartAcq_Click(object sender, EventArgs e)
        {
            // The button start restores default ring lengths; the stop button does not reallocate.
            ToggleAllGrabbers(true, true);
        }

        private void btnStopAcq_Click(object sender, EventArgs e)
        {
            ToggleAllGrabbers(false, false);
        }

        /// <summary>
        /// Returns true when unlocked, or when the password dialog unlocks it; cancelling or
        /// leaving it locked returns false.
        /// </summary>
        private bool VerifyPassword()
        {
            if (FormPassword.IsLocked())
            {
                using (FormPassword formPassword = new FormPassword(Properties.Settings.Default.szAdminPassword))
                    if (formPassword.ShowDialog() == DialogResult.Cancel)
                        return false;
                // Checked again because closing the dialog without cancelling does not by itself
                // mean the password was right.
                if (FormPassword.IsLocked())
                    return false;
            }
            return true;
        }

        private void tsbConnectConfigure_Click(object sender, EventArgs e)
        {
            if (!VerifyPassword())
                return;
            m_FormSetup.ShowDialog();
        }

        /// <summary>
        /// Exposure edits apply to the main window camera; Value1 is truncated to int.
        /// </summary>
        private void _exposureUpdatedHandler(object sender, ctrlBase.ControlDataEventArgs e)
        {
            SetExposure(m_nMainWindowCamera, (int)e.Value1);
        }

        /// <summary>
        /// Shows the auto exposure options for the main window camera; nothing happens without a
        /// supervisor or on cancel, and errors are logged rather than thrown.
        /// </summary>
        private void _autoexposureConfigHandler(object sender, ctrlBase.ControlDataEventArgs e)
        {
            if (_AutoExposureSupervisor == null)
                return;

            try
            {
                AutoExposureOptions currentOptions = _AutoExposureSupervisor.GetOptions(m_nMainWindowCamera);
                using (FormAutoExposure formAutoExposure = new FormAutoExposure(currentOptions))
                {
                    formAutoExposure.ShowDialog();
                    if (formAutoExposure.DialogResult == DialogResult.Cancel)
                        return;

                    // The dialog's options are copied into a new AutoExposureOptions before being
                    // handed to the supervisor and saved.
                    AutoExposureOptions newOptions = new AutoExposureOptions(formAutoExposure.Options());
                    _AutoExposureSupervisor.SetOptions(m_nMainWindowCamera, newOptions);
                    _AutoExposureSupervisor.SaveSettings();
                }
            }
            catch (Exception ex)
            {
                EventLogger.LogMsg("An error occured whilst configuring Auto exposure.:" + ex.Message, EventLogger.EVENTTYPE.ERROR);
            }
        }

        /// <summary>
        /// Applies a proportional exposure change to one channel, updating the exposure control and
        /// then the camera; errors are logged.
        /// </summary>
        private void _autoexposureUpdateExposureHandler(float ProportionalChange, int nChannel)
        {
            if (m_RInfo[nChannel].CamCtrl == null)
                return;

            try
            {
                long nCurrentExposure = m_RInfo[nChannel].CamCtrl.GetExposure();
                // The change is a fraction of the current exposure, truncated toward zero: 2000
                // with -0.25 gives -500, so 1500.
                long nChange = (long)(nCurrentExposure * ProportionalChange);
                // A floor of 10 stops large negative changes: 12 with -0.5 gives 6, which becomes
                // 10.
                long nNewExposure = Math.Max(10L, nCurrentExposure + nChange);
                ExposureControl.SetValue(nNewExposure);
                m_RInfo[nChannel].CamCtrl.SetExposure(nNewExposure);
            }
            catch (Exception ex)
            {
                EventLogger.LogMsg("An error occured whilst updating auto exposure:" + ex.Message, EventLogger.EVENTTYPE.ERROR);
            }
        }

        /// <summary>
        /// Missing channel or camera control makes the call do nothing.
        /// </summary>
        public void SetExposure(int nChannel, int nValue)
        {
            if (m_RInfo[nChannel] == null)
                return;
            if (m_RInfo[nChannel].CamCtrl == null)
                return;
            m_RInfo[nChannel].CamCtrl.SetExposure(nValue);
        }

        /// <summary>
        /// Refreshes the exposure control from the main window camera's actual exposure.
        /// </summary>
        private void UpdateUI_ExposureTime()
        {
            if (m_RInfo[m_nMainWindowCamera].CamCtrl == null)
                return;
            long nExposure = m_RInfo[m_nMainWindowCamera].CamCtrl.GetExposure();
            ExposureControl.SetValue(nExposure);
        }

        private void _gainUpdateHandler(object sender, ctrlBase.ControlDataEventArgs e)
        {
            SetGain(m_nMainWindowCamera, (int)e.Value1);
        }

        /// <summary>
        /// Same guards as SetExposure: a missing channel or camera control is ignored.
        /// </summary>
        private void SetGain(int channel, int newGain)
        {
            if (m_RInfo[channel] == null)
                return;
            if (m_RInfo[channel].CamCtrl == null)
                return;
            m_RInfo[channel].CamCtrl.SetGain(newGain);
        }
    }
}
