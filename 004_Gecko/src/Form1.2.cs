/*
 * Handles each grabbed frame and the start and stop of recording for one or more camera channels.
 * Per frame, GrabCallback either merges the frame into a shared composite image or takes it on the
 * per-channel path. Either way, AddNewFrameToVideo applies text and logo overlays and sends the
 * frame to the recorder or the event ring buffer. The display refreshes are throttled by
 * m_DispTicker signals: index 0 for the main view and channel+1 for each mini view. Record
 * requests go from the button, through the multi-camera mode, to one of the Toggle methods and
 * then PrepareAndStartRecordingList. That method applies the mode-specific setup before
 * StartRecordingList configures and starts the recorders. Stopping goes through StopRecordingList,
 * which pre-stops every channel before it fully stops any.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Management;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using Gecko.Properties;
using LogicNP.CryptoLicensing;

namespace Gecko
{
    public partial class Form1 : Form
    {

        /// <summary>
        /// Saves a duplicate of the image currently on the main display, so later grabs cannot
        /// change what gets written. The duplicate is disposed whether the user saves or cancels;
        /// if duplication fails, no dialog is shown.
        /// </summary>
        private void m_btnSave_Click(object sender, EventArgs e)
        {
            Cvb.SharedImg tempShImg = new Cvb.SharedImg();
            if (!Cvb.Image.CreateDuplicateImage(m_cvDisplay.Image, out tempShImg)) return;


            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Title = "Save Bitmap";
            sfd.InitialDirectory = Settings.Default.szDefaultFolderPath;
            sfd.OverwritePrompt = true;
            sfd.FileName = "GeckoImage.bmp";
            sfd.Filter = "Bitmap (*.bmp)|*.bmp";
            if(sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {  
                try
                {
                    // A write failure is reported to the user rather than thrown, and the
                    // duplicate is still disposed afterwards.
                    Cvb.Image.WriteImageFile(tempShImg, sfd.FileName);
                }
                catch(Exception ex)
                {
                    MessageBox.Show("An error occured whilst attempting to save the image." + ex.Message, "Error", MessageBoxButtons.OK);   
                }
            }
            tempShImg.Dispose();
        }

        private void m_btnProperties_Click(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Composite mode merges every channel into m_ImgComposite, but only channel 0 drives
        /// output: its arrival records and shows a snapshot of the merged image, so the video
        /// advances at channel 0's rate. If no composite exists, the frame is dropped here.
        /// </summary>
        private void DoComposite(int nChannel, Cvb.Image.IMG Img, double dTimestamp)
        {
            if(m_ImgComposite == null) return;
            m_ImgComposite.Compose(Img, nChannel);

            //Copy the composite Img for next stage.  
            if (nChannel == 0 && m_RInfo[0].Recorder != null)
            {
                // The snapshot is taken so the recorder and the full-screen view see a fixed image
                // while other channels keep composing into the live one; it is released once both
                // have used it.
                Cvb.Image.IMG compImg = m_ImgComposite.CopyCurrentImg();
                AddNewFrameToVideo(compImg, 0, dTimestamp);
                FullScreenDisplayRefresh(compImg, nChannel);
                Cvb.Image.ReleaseObj(compImg);
            }
        }

        /// <summary>
        /// A single FormReconnect instance is created on first use and reused, so repeated timeouts
        /// re-show the same form instead of stacking new ones. It gets the channel info array by
        /// ref.
        /// </summary>
        private void ShowConnectionStatusDialog()
        {
            if (m_FormReconnect == null)
            {
                m_FormReconnect = new FormReconnect(ref m_RInfo);
            }
            
            m_FormReconnect.Show();
        }


        /// <summary>
        /// Called per channel when acquisition times out; the return value tells the caller whether
        /// to retry. Outside event mode it only logs and shows the reconnect form. In event mode it
        /// asks whether to keep the partial event.
        /// </summary>
        private bool TimeoutCallback(int nChannel)
        {

            if (m_bEventTriggerArmed == false)  // regular recording mode
            {
                EventLogger.LogMsg("Timeout to Camera on Channel " + nChannel.ToString(), EventLogger.EVENTTYPE.WARN);

                // Show a form to say a camera has disconnected, and start auto-reconnect cycle. 
                MethodInvoker displayDisconnect = delegate
                {
                    ShowConnectionStatusDialog();
                };

                // BeginInvoke queues the dialog onto the form's UI thread and returns at once, so
                // the callback can report its retry decision without waiting for the form.
                this.BeginInvoke(displayDisconnect);

                return true;  // should retry acq.
            }
            else  // event acquisition mode (recording still active/events still in progress)
            {
                // A dialog to cancel the current grab or continue waiting for the trigger.
                if (DialogResult.No == MessageBox.Show("Acquisition Timeout during Event acquisition - buffers may be only partially complete.  Write event anyway?", "Acquisition Failed", MessageBoxButtons.YesNo))
                {
                    // Answering No leaves event recording mode on the UI thread and stops
                    // retrying.
                    this.BeginInvoke(new EventModeLeave(LeaveEventRecMode));
                    return false;
                }

                // Answering Yes marks the channel's event as done, which stops AddNewFrameToVideo
                // from buffering more frames into it. The partial buffers are kept for writing.
                m_RInfo[nChannel].bDoneEvent = true;
                return false;
            }

        }

        /// <summary>
        /// Per-frame entry point for every channel. In composite mode the auto-exposure supervisor
        /// is not updated and recording is driven from DoComposite. In separate mode each channel's
        /// frame is recorded and shown on its own. Mini views refresh in both modes.
        /// </summary>
        private void GrabCallback(Cvb.Image.IMG Img, int nChannel, double dTimestamp)
        {
            // Composite Image Mode.  Update a common image with all channels.
            if (Settings.Default.nCompositeMode > 0)
            {
                DoComposite(nChannel, Img, dTimestamp);
                DisplayRefreshMain(nChannel);
            }
            else  // Each camera separate.
            {
                // Running AE?
                _AutoExposureSupervisor.Update(Img, nChannel);

                AddNewFrameToVideo(Img,nChannel,dTimestamp);
                DisplayRefreshMain(nChannel);
                FullScreenDisplayRefresh(m_RInfo[nChannel].CvbImg, nChannel);
            }
            DisplayRefreshMini(nChannel);
        }

        private void AddOverlays(Cvb.Image.IMG Img, int nChannel)
        {
        }

        /// <summary>
        /// Does nothing unless the full-screen form exists. In composite mode only channel 0's
        /// composite snapshot is pushed. In individual mode the form is only told which channel
        /// changed, and Img is not used.
        /// </summary>
        private void FullScreenDisplayRefresh(Cvb.Image.IMG Img, int nChannel)
        {
            if(m_FormFullDisplay == null) return;

            if(Gecko.Properties.Settings.Default.nCompositeMode > 0) //composite
            {
                if(nChannel != 0) return;
                m_FormFullDisplay.SetDisplayImage(0, Img);
            }
            else // individual
                m_FormFullDisplay.UpdateDisplay(nChannel);
        }

        private void DisplayRefreshMini(int nChannel)
        {
            // A collapsed Panel1 means the mini displays are not visible, so skipping the refresh
            // saves the work.
            if(splitContainer1.Panel1Collapsed) return; // no need to update if hidden?  Or preview mode?

            // Mini view n uses ticker signal n+1 because signal 0 belongs to the main display; for
            // example, channel 2 checks and resets signal 3. The refresh then waits until the
            // ticker signals again.
            if (m_DispTicker.IsSignalled(nChannel+1))
            {
                m_DispTicker.ResetSignal(nChannel+1);
                m_MiniDisp[nChannel].RefreshDisplay();
            }
        }

        /// <summary>
        /// Refreshes the large display only for the channel selected as the main window camera. In
        /// both recording and idle states the refresh is limited by ticker signal 0, whose period
        /// UpdateDisplayRefreshTimer sets. The status text is then rebuilt from the same channel's
        /// counters.
        /// </summary>
        private void DisplayRefreshMain(int nChannel)
        {
            //if nChannel is not the primary channel, skip display update.
            if (m_nMainWindowCamera != nChannel)
            {
                return;

            }

            // Event buffering counts as recording here, so the status line can show buffer usage
            // while waiting for or capturing an event.
            if (m_RInfo[nChannel].IsRecording() || m_RInfo[nChannel].EventBuffering)
            {
                // Max Update Rate Limit for the big display when recording to improve system performance.
                if (!m_DispTicker.IsSignalled(0)) return;  // too early to refresh display - wait.

                //if debayer during rec
                if (m_FormSetup.BayerMode() != 0 && Settings.Default.bDebayerWhenRec)
                {
                    // The grabbed image is duplicated before debayering, and the copy is released
                    // right after. The colour result goes into the channel's persistent RGBImg,
                    // which DoColorConvert reuses between frames.
                    Cvb.Image.IMG ShImgCopy = new Cvb.Image.IMG();

                    Cvb.Image.CreateDuplicateImage(m_RInfo[nChannel].CvbImg, out ShImgCopy);
                    DoColorConvert(ShImgCopy, ref m_RInfo[nChannel].RGBImg);

                    m_cvDisplay.Image = m_RInfo[nChannel].RGBImg;
                    Cvb.Image.ReleaseObj(ShImgCopy);
                }
                else
                {
                    m_cvDisplay.Image = m_RInfo[nChannel].CvbImg;
                }

                // Resetting signal 0 only after a refresh means at most one main-display update
                // happens per ticker period.
                m_DispTicker.ResetSignal(0);
                m_cvDisplay.Refresh();

                if (m_RInfo[nChannel].EventBuffering)
                {
                    string szFPS = m_RInfo[m_nMainWindowCamera].fCurrentFPS.ToString("F1");
                    m_cvDisplay.StatusUserText = "Pre-Buffered: " + m_RInfo[m_nMainWindowCamera].NumPreEventBufsUsed +
                                            " | Post-Buffered: " + m_RInfo[m_nMainWindowCamera].NumPostEventBufsUsed + " | Recorded/sec: " + szFPS;
                }

                else if (Settings.Default.nRecordingType == 3)
                {
                    string szFPS = m_RInfo[m_nMainWindowCamera].fCurrentFPS.ToString("F1");
                    m_cvDisplay.StatusUserText = " Timelapse Recorded: " + m_RInfo[m_nMainWindowCamera].NumRecordedFrames + " Frames.";
                }
                else
                {
                    string szFPS = m_RInfo[m_nMainWindowCamera].fCurrentFPS.ToString("F1");
                    long drop = m_RInfo[m_nMainWindowCamera].NumDroppedFrames;
                    string szDrop = drop.ToString();
                    m_cvDisplay.StatusUserText = " Recorded: " + m_RInfo[m_nMainWindowCamera].NumRecordedFrames + " | Recorded/sec: " + szFPS +
                        " Dropped:" + szDrop;
                }

            }
            else  // refresh display independent of recording rate.
            {
                // Max Update Rate Limit for the big display when acquiring only .
                if (!m_DispTicker.IsSignalled(0)) return;  // too early to refresh display - wait.

                // Debayering while idle has its own setting, bDebayerWhenNotRec, separate from
                // bDebayerWhenRec. This lets the colour preview be turned off while recording
                // without losing it when idle.
                if (m_FormSetup.BayerMode() != 0 && Gecko.Properties.Settings.Default.bDebayerWhenNotRec)
                {
                    Cvb.Image.IMG ImgCopy = new Cvb.Image.IMG();
                    Cvb.Image.CreateDuplicateImage(m_RInfo[nChannel].CvbImg, out ImgCopy);
                    DoColorConvert(ImgCopy, ref m_RInfo[nChannel].RGBImg);
                    m_cvDisplay.Image = m_RInfo[nChannel].RGBImg;
                    Cvb.Image.ReleaseObj(ImgCopy);
                }
                else
                {
                    m_cvDisplay.Image = m_RInfo[nChannel].CvbImg;
                }

                m_DispTicker.ResetSignal(0);
                m_cvDisplay.Refresh();

                string szFPS = m_RInfo[m_nMainWindowCamera].fCurrentFPS.ToString("F1");
                long drop = m_RInfo[m_nMainWindowCamera].NumDroppedFrames;
                string szDrop = drop.ToString();
                m_cvDisplay.StatusUserText = " Frames Acquired: " + m_RInfo[m_nMainWindowCamera].NumAcquiredFrames
                    + " | Frm/sec: " + szFPS + " Dropped:" + szDrop + "";

            }
        }

        /// <summary>
        /// Fills RGBImg with a colour version of the Bayer image Img, using the Photex method
        /// selected by BayerMode. RGBImg is passed by ref because it may be released and
        /// reallocated here.
        /// </summary>
        private void DoColorConvert(Cvb.Image.IMG Img, ref Cvb.Image.IMG RGBImg)
        {

            // Acquire an RGB image to convert data into.
            if (Cvb.Image.IsImage(RGBImg))
            {
                // A 3-plane image is reallocated only when its size differs from the source. For
                // example, an existing 1280x1024 buffer fed a 640x480 frame is released and a
                // 640x480 one is created. Same-size frames reuse the buffer.
                if (Cvb.Image.ImageWidth(RGBImg) != Cvb.Image.ImageWidth(Img) ||
                    Cvb.Image.ImageHeight(RGBImg) != Cvb.Image.ImageHeight(Img))
                {
                    Cvb.Image.ReleaseObj(RGBImg);
                    Cvb.Image.CreateGenericImage(3, Cvb.Image.ImageWidth(Img), Cvb.Image.ImageHeight(Img),
                        false, out RGBImg);
                }
            }
            else
            {
                Cvb.Image.CreateGenericImage(3, Cvb.Image.ImageWidth(Img), Cvb.Image.ImageHeight(Img),
                        false, out RGBImg);
            }

            // Mode 0 and any unrecognised value leave RGBImg allocated but unconverted. Modes 1 to
            // 4 pick nearest, 2x2, high-quality 5x5 or edge-aware interpolation.
            switch (m_FormSetup.BayerMode())
            {
                case 0:  // no decode
                default:
                    break;
                case 1:  // out=bayer in - as non interp (not done now)
                    ZENNERIO.Photex.ConvertBayerToRGB(Img, ref RGBImg, ZENNERIO.Photex.VXGK_DEBAYER_MODE.VXGK_DEBAYER_MODE_NEAREST);
                    break;
                case 2:  // 2x2 (web std - simple)
                    ZENNERIO.Photex.ConvertBayerToRGB(Img, ref RGBImg, ZENNERIO.Photex.VXGK_DEBAYER_MODE.VXGK_DEBAYER_MODE_2X2);
                    break;
                case 3:  // 5x5 (high quality)
                    ZENNERIO.Photex.ConvertBayerToRGB(Img, ref RGBImg, ZENNERIO.Photex.VXGK_DEBAYER_MODE.VXGK_DEBAYER_MODE_HS_5X5);
                    break;
                case 4:  // Edge	
                    ZENNERIO.Photex.ConvertBayerToRGB(Img, ref RGBImg, ZENNERIO.Photex.VXGK_DEBAYER_MODE.VXGK_DEBAYER_MODE_EDGE);
                    break;
            }
        }



        /// <summary>
        /// Applies text and logo overlays to the frame, then routes it either to the active
        /// recorder or to the event ring buffer. Both overlays run before AddFrame and
        /// AddFrameToBuffer, so the recorder receives the frame after the overlays are applied.
        /// </summary>
        private void AddNewFrameToVideo(Cvb.Image.IMG Img, int nChannel, double dTimestamp)
        {


            // < Overlay text onto video is active.
            if (FormSession.OverlayActive())
            {
                // Only entries whose index is already enabled (greater than -1) get it replaced by
                // the live channel number; a -1 entry stays disabled.
                if (m_OverlayTextDesc[nChannel].nChannelIndex > -1)
                {
                    // Re-use overlay camera number from winform object list(0,1,2) as generic index for specific output camera. e.g. if cam=1 but selected for only output 2, then cam1 index is 0.
                    m_OverlayTextDesc[nChannel].nChannelIndex = nChannel;
                }

                // Update timestamp from camera as milliseconds.
                if(m_OverlayTextDesc[nChannel].fTimestampMilli != 0) m_OverlayTextDesc[nChannel].fTimestampMilli = (float)dTimestamp;
                
                // Copy the Video title in to a separate string to overlay since we are going to modify them.
                string szUsertext = string.Copy(tbVideoTitle.Text);

                // The string must be non-zero length for this to work properly.  If it's not, test insertion fails.
                if(szUsertext.Length == 0) szUsertext = " ";

                // If the recorder rejects the overlay, all of its show flags and the timestamp are
                // zeroed for this channel. Later frames then carry no start time, current time,
                // user text or timestamp until something sets them again.
                if(!m_RInfo[nChannel].Recorder.InsertOverlayText(Img, m_OverlayTextDesc[nChannel], szUsertext))
                {
                    m_OverlayTextDesc[nChannel].nShowStartTime = 0;
                    m_OverlayTextDesc[nChannel].nShowCurntTime = 0;
                    m_OverlayTextDesc[nChannel].nShowUserString = 0;
                    m_OverlayTextDesc[nChannel].fTimestampMilli = 0;
                }
            }
            // Overlay text onto video is active >

            // < Add static user logo overlay in to video.
            if (m_LogoActive)
            {
                // m_LogoActive is shared by all channels, so one failed logo overlay turns the
                // logo off for every camera from then on.
                if(!ZENNERIO.Photex.OverlayImage(Img, m_LogoPosX, m_LogoPosY, m_ImgLogo)) m_LogoActive = false;
            }
            // Add static user logo overlay in to video.>

            if (!(m_RInfo[nChannel].EventBuffering) && m_RInfo[nChannel].IsRecording() && (m_RInfo[nChannel].IsRecording()))
            {
                // Ok, we need to discard every Nth frame for slow time-lapse (depending upon setting Decimation).
                if (Settings.Default.nRecordingType == 3)
                {
                    // In timelapse mode, a frame is recorded only when bRecordThisFrame has been
                    // set. Clearing the flag right after means one frame is taken per time the
                    // flag is raised, and every other frame is discarded.
                    if (m_RInfo[nChannel].bRecordThisFrame == false)
                        return;
                    else
                        m_RInfo[nChannel].bRecordThisFrame = false;
                }

                if (m_RInfo[nChannel].AddFrame(Img) == false)
                {
                    // A failed AddFrame stops all channels, not just this one. The stop is queued
                    // to the UI thread with BeginInvoke, and the message box is then shown from
                    // this method.
                    RecordStopper StopRec = new RecordStopper(StopRecordingAll);
                    this.BeginInvoke(StopRec);
                    MessageBox.Show("Recording unexpectedly stopped - failed to add the latest frame to the video.");
                }
            }

            // Once bDoneEvent is set, for example by TimeoutCallback, no more frames enter this
            // channel's event buffer.
            if (m_RInfo[nChannel].EventBuffering && !m_RInfo[nChannel].bDoneEvent)
            {
                m_RInfo[nChannel].AddFrameToBuffer(Img, m_OverlayEventInfo);
            }
        }
        /// <summary>
        /// Dispatches the record button by multi-camera mode: all cameras, only the main window
        /// camera, or that camera's group. An unknown mode only resets the mode to all cameras and
        /// does not record.
        /// </summary>
        private void btnRecord_Click(object sender, EventArgs e)
        {
            EventLogger.LogMsg("Record Button Clicked.", EventLogger.EVENTTYPE.INFO);


            switch (m_MultiCamMode)
            {
                
                case MULTIRECORDINGMODE.ALL_CAMERAS:
                    ToggleRecordingAll();
                    break;

                case MULTIRECORDINGMODE.SINGLE_CAMERAS:
                    ToggleRecording(m_nMainWindowCamera);
                    break;


                case MULTIRECORDINGMODE.GROUP_CAMERAS:
                    ToggleRecordingGroup(m_RInfo[m_nMainWindowCamera].CameraGroup);
                    break;

                default:
                    SetMultiMode(MULTIRECORDINGMODE.ALL_CAMERAS);
                    break;
            }
        }

        private void itemRecordAll_Click(object sender, EventArgs e)
        {
            SetMultiMode(MULTIRECORDINGMODE.ALL_CAMERAS);
            UpdateUI();
        }

        private void itemRecordCurrent_Click(object sender, EventArgs e)
        {
            SetMultiMode(MULTIRECORDINGMODE.SINGLE_CAMERAS);
            UpdateUI();
        }

        private void itemRecordGroup_Click(object sender, EventArgs e)
        {
            SetMultiMode(MULTIRECORDINGMODE.GROUP_CAMERAS);
            UpdateUI();
        }

        /// <summary>
        /// Keeps the three menu checks, the group control, the button subtext, the field and the
        /// persisted setting in step for the chosen mode. Any unknown value is redirected to
        /// ALL_CAMERAS through a recursive call.
        /// </summary>
        private void SetMultiMode(MULTIRECORDINGMODE multimode)
        {
            switch(multimode)
            {

                case MULTIRECORDINGMODE.ALL_CAMERAS:
                    itemRecordAll.Checked = true;
                    itemRecordCurrent.Checked = false;
                    itemRecordGroup.Checked = false;
                    ctrlGroupAssignment.Enabled = false;
                    btnRecord.SubText = "All Cameras";
                    m_MultiCamMode = MULTIRECORDINGMODE.ALL_CAMERAS;
                    // Writing the mode into Settings.Default lets the choice be saved with the
                    // other user settings.
                    Properties.Settings.Default.nMultiCamMode = (int)m_MultiCamMode;
                    break;

                case MULTIRECORDINGMODE.GROUP_CAMERAS:
                    itemRecordCurrent.Checked = false;
                    itemRecordAll.Checked = false;
                    itemRecordGroup.Checked = true;
                    ctrlGroupAssignment.Enabled = true;
                    btnRecord.SubText = "Camera Group";
                    m_MultiCamMode = MULTIRECORDINGMODE.GROUP_CAMERAS;
                    Properties.Settings.Default.nMultiCamMode = (int)m_MultiCamMode;
                    break;

                case MULTIRECORDINGMODE.SINGLE_CAMERAS:
                    itemRecordCurrent.Checked = true;
                    itemRecordAll.Checked = false;
                    itemRecordGroup.Checked = false;
                    ctrlGroupAssignment.Enabled = false;
                    btnRecord.SubText = "Single Camera";
                    m_MultiCamMode = MULTIRECORDINGMODE.SINGLE_CAMERAS;
                    Properties.Settings.Default.nMultiCamMode = (int)m_MultiCamMode;
                    break;

                default:
                    SetMultiMode(MULTIRECORDINGMODE.ALL_CAMERAS);
                    break;
            }
        }

        /// <summary>
        /// Starts or stops every connected channel whose CameraGroup equals Group. For example, if
        /// channels 0 and 2 are in group 1, both are toggled together. A group with no connected
        /// members does nothing.
        /// </summary>
        private void ToggleRecordingGroup(int Group)
        {
            // Safety net in case called from dynamic drop-down, and none exist.
            if (Group == -1) return;

            //Generate list of channels from Group Number
            List<int> ChannelList = new List<int>();
            for (int i = 0; i < m_nConnectedCameras; i++)
            {
                if (m_RInfo[i].CameraGroup == Group)
                    ChannelList.Add(i);
            }
            // Validate >0
            if (ChannelList.Count == 0) return;


            // If any channel in the group is recording, the whole group is stopped rather than
            // started.
            if (IsRecordingInGroup(Group))
            {
                StopRecordingList(ChannelList, false);
                UpdateUI();
            }
            else
            {
                // Starting requires a license. Without one, the About dialog is shown modally and
                // nothing starts; stopping is allowed unlicensed.
                if (!GeckoLicManager.IsLicensed())
                {
                    About frmAbout = new About();
                    frmAbout.ShowDialog();
                    return;
                }

                PrepareAndStartRecordingList(ChannelList);                
            }
        }

        /// <summary>
        /// If any channel is recording, this stops all connected channels, including ones started
        /// singly or by group. Otherwise, after the license check, it starts all of them.
        /// </summary>
        private void ToggleRecordingAll()
        {
            EventLogger.LogMsg("ToggleRecordingAll()", EventLogger.EVENTTYPE.INFO);
            // normal logic.

            if (IsRecordingAny())
            {
                StopRecordingAll();
                UpdateUI();
            }
            else
            {
                if (!GeckoLicManager.IsLicensed())
                {
                    About frmAbout = new About();
                    frmAbout.ShowDialog();
                    return;
                }

                PrepareAndStartRecordingAll();

            }
        }

        /// <summary>
        /// Toggles one channel. As with the group and all-camera toggles, only starting is gated by
        /// the license check.
        /// </summary>
        private void ToggleRecording(int Channel)
        {
            if (IsRecording(Channel))
            {
                StopRecording(Channel);
                UpdateUI();
            }
            else
            {
                if (!GeckoLicManager.IsLicensed())
                {
                    About frmAbout = new About();
                    frmAbout.ShowDialog();
                    return;
                }

                PrepareAndStartRecording(Channel);
            }

        }

        /// <summary>
        /// Wraps a single channel in a list so that single, group and all-camera starts share the
        /// same validation and mode setup.
        /// </summary>
        private void PrepareAndStartRecording(int nChannel)
        {
            List<int> temp = new List<int>();
            temp.Add(nChannel);
            PrepareAndStartRecordingList(temp);
        }

        private void PrepareAndStartRecordingAll()
        {
            List<int> temp = new List<int>();
            for (int i=0; i < m_nConnectedCameras; i++)
            {
                temp.Add(i);
            }
            PrepareAndStartRecordingList(temp);
        }
        /// <summary>
        /// Validates the request, applies the global per-mode setup, and then starts recording
        /// through StartRecordingList. The checks run in order: a non-empty title (it becomes the
        /// filename), a non-empty list, and at least one connected camera. Event mode (type 2)
        /// returns early, having only armed or disarmed the trigger, so StartRecordingList is never
        /// reached for it.
        /// </summary>
        private void PrepareAndStartRecordingList(List<int> ChannelList)
        {
            // Validate Video Title.
            if (tbVideoTitle.Text.Length < 1)
            {
                MessageBox.Show("Please enter a valid filename for the video before recording.");
                return;
            }

            //Validate Channel List
            if (ChannelList.Count == 0)
            {
                return;
            }

            // Validate some connected cameras to record from!
            if (m_nConnectedCameras == 0)
            {
                MessageBox.Show("No cameras connected.  Cannot start recording!");
                return;
            }


            #region GlobalPreConfigMode

            // GLOBAL Setup things for various different modes.

            // Event Trigger mode is selected.
            if (Properties.Settings.Default.nRecordingType == 2)  
            {
                // This mode demands all cameras to be started //
                if (ChannelList.Count != m_nConnectedCameras)
                {
                    MessageBox.Show("Event mode can only be started on all cameras together, not individual cameras.");
                    return;
                }

                if (m_bEventTriggerArmed == true)  // event trigger mode armed already - turn it off.
                {
                    // Disarming is bracketed by two ToggleAllGrabbers calls, with
                    // LeaveEventRecMode in between, so the grabbers are reset around the mode
                    // change and end up running again.
                    ToggleAllGrabbers(false, false);  // leave them running.
                    LeaveEventRecMode();
                    ToggleAllGrabbers(true, true);    // reset buffers flag
                    toolStripLabelStatus.Text = "Event mode - Click Start to Arm";
                }
                else
                {
                    // rebuild image buffers based on default pre and post buffer lengths.

                    toolStripLabelStatus.Text = "Allocating Ring Buffers...";
                    // EnterEventRecMode allocates the ring buffers; the status text shows whether
                    // arming succeeded. UpdateUI runs in both cases.
                    if (EnterEventRecMode())
                    {
                        toolStripLabelStatus.Text = "Trigger Armed - Waiting for Event";
                    }
                    else
                    {
                        toolStripLabelStatus.Text = "Event mode - Click Start to Arm";
                    }
                }

                UpdateUI();

                return;
            }


            //Timelapse mode
            if (Properties.Settings.Default.nRecordingType == 3)
            {

                // With timelapse unit 2, the timelapse duration is used as a frame decimation
                // factor, the countdown is cleared and timerTimelapse is enabled. Other units
                // disable decimation and count down seconds between frames instead.
                if (Properties.Settings.Default.nTimeLapseUnit == 2)
                {
                    foreach (int nChannel in ChannelList)
                    {
                        if (m_RInfo[nChannel] != null)
                        {
                            m_RInfo[nChannel].nTimelapseCountdown = 0;
                            m_RInfo[nChannel].SetDecimation(Properties.Settings.Default.nTimeLapseDuration);
                        }
                    }

                    timerTimelapse.Enabled = true;
                }
                else
                {                    
                    foreach (int nChannel in ChannelList)
                    {
                        if (m_RInfo[nChannel] != null)
                        {
                            m_RInfo[nChannel].SetDecimation(0);
                            m_RInfo[nChannel].nTimelapseCountdown = FormSession.TimelapseInterval();  // time in seconds to next frame image
                        }
                    }


                }
            }

            // Record repeated fixed time lengths
            if (Properties.Settings.Default.nRecordingType == 1)  // fixed length
            {

                foreach (int nChannel in ChannelList)
                {
                    if (m_RInfo[nChannel] != null)
                    {
                        // Check how many restarts should happen.
                        if (Properties.Settings.Default.bAutoRestart)
                        {
                            // -1 because first recording doesn't count as a "restart".
                            m_RInfo[nChannel].nRestartsRemaining = Properties.Settings.Default.nRestartCycles - 1;
                        }
                        else
                        {
                            m_RInfo[nChannel].nRestartsRemaining = 0;
                        }

                        // Add specified delay to next start.
                        m_RInfo[nChannel].dtRestartTime = DateTime.Now.Add(FormSession.RestartIntervalTimespan());
                    }
                }
            }
            #endregion

            #region ConfirmHighSpeedImageFolder
            // If we're recording images rather than saving to LMR etc., confirm user is OK with high
            // speed rate frame losses before we start.
            if (Properties.Settings.Default.nRecordingType == 0)
            {
                // File types 5 and 6 write individual image files. A channel above 10 frames per
                // second triggers the warning. Answering OK ends the loop, so the user is asked at
                // most once per start; Cancel aborts the whole start.
                if (Properties.Settings.Default.nRecordingFileType == 5 || Properties.Settings.Default.nRecordingFileType == 6)
                {
                    // individual image recording mode - BMP+IMG
                    // Over 10 fps warn.
                    foreach (int nChannel in ChannelList)
                    {
                        if ((m_RInfo[nChannel] != null) && (m_RInfo[nChannel].fCurrentFPS) > 10)
                        {
                            if (DialogResult.Cancel != MessageBox.Show("High speed recording to individual images can cause dropped frames - continue?", "Warning", MessageBoxButtons.OKCancel))
                            {
                                break;
                            }
                            else
                            {
                                return;
                            }


                        }
                    }
                }
            }
            #endregion

            if (StartRecordingList(ChannelList) == false)
            {
                MessageBox.Show("A problem occurred initialising and starting the recording.");
                UpdateUI();
                return;
            }

            UpdateUI();
        }

        private bool StartRecordingAll()
        {

            List<int> temp = new List<int>();
            for (int i = 0; i < m_nConnectedCameras; i++)
            {
                temp.Add(i);
            }
            return StartRecordingList(temp);
        }
        private bool StartRecording(int nChannel)
        {
            List<int> temp = new List<int>();
            temp.Add(nChannel);

            return StartRecordingList(temp);
        }
        /// <summary>
        /// Works in two passes over the list. The first pass sets up the filename, plugin manager,
        /// compression, JPG quality and MJPG thread count for each channel that passes its checks,
        /// and gives all of them the same start time. The second pass resets stats and starts each
        /// recorder. Channels that failed to start are then stopped individually. Start scripts run
        /// for the rest, and the display ticker is switched to the recording rate.
        /// </summary>
        private bool StartRecordingList(List<int> ChannelList)
        {
            EventLogger.LogMsg("StartRecordingList()", EventLogger.EVENTTYPE.INFO);
            // One shared timestamp keeps the start times and generated filenames of all channels
            // started together identical.
            DateTime rightNow = DateTime.Now;

            // Configure and start each channel.
            foreach (int nChannel in ChannelList)
            {
                // Validate it's not recording already.

                if (IsRecording(nChannel))
                {
                    EventLogger.LogMsg(string.Format("StartRecording({0}) - Already recording.", nChannel), EventLogger.EVENTTYPE.WARN);
                    continue;
                }

                if (!m_SettingsOutputFolders.VerifyFolder(nChannel))
                {
                    EventLogger.LogMsg(string.Format("Verify folder failed for camera {0}.", (nChannel + 1)), EventLogger.EVENTTYPE.WARN);
                    toolStripLabelStatus.Text = string.Format("Verify folder failed for camera {0}.", (nChannel + 1));
                    // The filename is cleared so this channel's stale name from the last recording
                    // cannot be reused and overwritten.
                    m_RInfo[nChannel].szFilename = "";  // not the last recording's name, which it would overwrite
                    continue;
                }
              


                EventLogger.LogMsg("Configuring recorder " + nChannel.ToString(), EventLogger.EVENTTYPE.INFO);


                // Disconnected channels keep their previous recorder configuration; the second
                // pass may still try to start them.
                if ((m_RInfo[nChannel] != null) && (m_RInfo[nChannel].nChannelState != GrabState.RCS_Disconnected))
                {
                    // < Once-off time setup for recording.

                    // Filename output Mode
                    if (Properties.Settings.Default.nOutputFolderMode == 0)
                    {
                        m_RInfo[nChannel].ConfigureFilename(
                            Settings.Default.szDefaultFolderPath,
                            tbVideoTitle.Text.Trim(),
                            Properties.Settings.Default.bAppendTimeToFilename,
                            Properties.Settings.Default.bAppendTitleToPath);
                    }
                    else if(Properties.Settings.Default.nOutputFolderMode == 1)
                    {
                        m_RInfo[nChannel].ConfigureFilename(
                            m_SettingsOutputFolders.GetPath(nChannel),
                            tbVideoTitle.Text.Trim(),
                            Properties.Settings.Default.bAppendTimeToFilename,
                            Properties.Settings.Default.bAppendTitleToPath); 
                    }

                    m_RInfo[nChannel].SetPluginManager(ref pluginHandler);

                    // Set the recording mode (select lmr or select avi)
                    m_RInfo[nChannel].SetRecordingCompressionMode(Properties.Settings.Default.nRecordingFileType);
                    
                    m_RInfo[nChannel].Recorder.SetJPGQuality(
                        Properties.Settings.Default.nAppSettingJPGQuality,
                        Properties.Settings.Default.nAppSettingJPGQuality);

                    m_RInfo[nChannel].Recorder.SetMJPGThreads(Properties.Settings.Default.nMJPGThreads);
                    // > Once-off time setup for recording.


                    m_RInfo[nChannel].dtStartTime = rightNow;
                    m_RInfo[nChannel].dtStopTime = m_RInfo[nChannel].dtStartTime;
                    m_RInfo[nChannel].dtDuration = new DateTime();  // empty.
                    m_RInfo[nChannel].MakeFilename(m_RInfo[nChannel].dtStartTime, false);
                }
            }

            UpdateFilenameDisplay();

            // Indexed by channel number rather than by list position, so it is sized for the
            // maximum camera count.
            bool[] bStarted = new bool[Constant.MAXIMUM_CAMERAS];

            // Try configure/start each channel specifically.
            foreach (int nChannel in ChannelList)
            {
                bStarted[nChannel] = true;

                if (m_RInfo[nChannel] == null)
                {
                    bStarted[nChannel] = false;
                    continue;
                }

                if (m_RInfo[nChannel].Recorder == null)
                {
                    bStarted[nChannel] = false;
                    continue;
                }

                m_RInfo[nChannel].ResetStats();

                Cvb.Image.IMG ImgCam = m_RInfo[nChannel].CvbImg;

                // Record at least 1FPS - or at frame rate as best we can.
                int nPlayFPS = Math.Max(1, (int)m_RInfo[nChannel].fCurrentFPS);

                { // Controllable playback rate for movies.  If specified >0.
                    if (Properties.Settings.Default.nPlaybackRate > 0)
                        nPlayFPS = Properties.Settings.Default.nPlaybackRate;
                }

                EventLogger.LogMsg("PlaybackFPS:" + nPlayFPS.ToString(), EventLogger.EVENTTYPE.INFO);
                
                EventLogger.LogMsg("Starting Recorder Object...", EventLogger.EVENTTYPE.INFO);
                if (m_RInfo[nChannel].Start(ImgCam, m_RInfo[nChannel].szFilename, nPlayFPS) == false)
                {
                    EventLogger.LogMsg("Starting Recorder Object...FAIL", EventLogger.EVENTTYPE.WARN);
                    bStarted[nChannel] = false;
                    continue;
                }
                EventLogger.LogMsg("Starting Recorder Object...OK", EventLogger.EVENTTYPE.INFO);
            }

            // < Check all were started successfully.
            bool allStarted = true;
            foreach (int nChannel in ChannelList)
            {
                if (bStarted[nChannel] == false)
                {
                    allStarted = false;
                }
            }
            // Check all were started successfully. >


            // < StatusStrip Info
            if (allStarted)
            {
                EventLogger.LogMsg("RecordingType:" + Properties.Settings.Default.nRecordingType, EventLogger.EVENTTYPE.INFO);

                // Default
                if (Properties.Settings.Default.nRecordingType == (int)RECORDINGTYPE.RECTYPE_MANUAL)
                {
                    toolStripLabelStatus.Text = "Started recording.";
                }

                if (Properties.Settings.Default.nRecordingType == (int)RECORDINGTYPE.RECTYPE_BLOCK)
                {
                    toolStripLabelStatus.Text = "Started fixed length recording...";
                }

                if (Properties.Settings.Default.nRecordingType == (int)RECORDINGTYPE.RECTYPE_TIMELAPSE)
                {
                    toolStripLabelStatus.Text = "Started timelapse recording...";
                }

                // The digital output is raised only when at least one channel is actually
                // recording after the starts.
                if (m_DigitalIODevice != null)
                {
                    if (IsRecordingAny() == true)
                    {
                        m_DigitalIODevice.SetRecordingState(true);
                    }
                }
                
            }
            else
            {
                toolStripLabelStatus.Text = "One or more channels did not start recording.";
            }
            // StatusStrip Info >


            // Run a setup script on record start.
            foreach (int nChannel in ChannelList)
            {
                // A channel that did not start is passed to StopRecording to undo its partial
                // start, and its start script is skipped.
                if(bStarted[nChannel] == false)
                {
                    EventLogger.LogMsg(string.Format("StartRecording({0}) - FAIL", nChannel), EventLogger.EVENTTYPE.WARN);
                    StopRecording(nChannel);
                    continue;
                }

                if (m_ProcessHandler.StartIsEnabled(nChannel))
                {
                    EventLogger.LogMsg("Doing ProcessHandler Start call", EventLogger.EVENTTYPE.INFO);
                    
                    // Use pre-defined Exec report functionality
                    m_ProcessHandler.ExecuteStart(nChannel);
                }
            }



            // Switches the display ticker to the recording refresh limit now that channels may be
            // recording.
            UpdateDisplayRefreshTimer();
            EventLogger.LogMsg("StartRecording() - OK", EventLogger.EVENTTYPE.INFO);

            UpdateUI();
            return true;
        
        }


        private bool StopRecording(int nChannel)
        {
            return StopRecording(nChannel, false);
        }
        private bool StopRecording(int nChannel, bool bSuppressStopEvents)
        {
            List<int> temp = new List<int>();
            temp.Add(nChannel);
            return StopRecordingList(temp, bSuppressStopEvents);
        }
        private bool StopRecordingAll()
        {
            return StopRecordingAll(false);
        }
        private bool StopRecordingAll(bool bSuppressStopEvents)
        {
            List<int> temp = new List<int>();
            for (int i = 0; i < m_nConnectedCameras; i++)
            {
                temp.Add(i);
            }
            return StopRecordingList(temp, bSuppressStopEvents);
        }

      
        /// <summary>
        /// Stops the listed channels in two phases: first RecorderPreStop on each that is
        /// recording, then, after a 100 ms pause, RecorderStop on every non-null channel in the
        /// list. When bFixedLengthRestartPending is true, the digital output and stop scripts are
        /// left untouched, so a fixed-length restart does not look like a stop from outside.
        /// </summary>
        private bool StopRecordingList(List<int> ChannelList, bool bFixedLengthRestartPending)
        {
            EventLogger.LogMsg(string.Format("StopRecordingList(...)"), EventLogger.EVENTTYPE.INFO);
                        
            toolStripLabelStatus.Text = "Stopping...";

            // Mark timestamps as stopped (even if restarting later)
            foreach (int nChannel in ChannelList)
            {
                if (IsRecording(nChannel))
                {
                    if (m_RInfo[nChannel] != null)
                    {
                        m_RInfo[nChannel].RecorderPreStop();
                    }
                }
            }

            Thread.Sleep(100);
            foreach (int nChannel in ChannelList)
            {
                if (m_RInfo[nChannel] != null)
                {
                    EventLogger.LogMsg(string.Format("Stopping Channel {0}",nChannel), EventLogger.EVENTTYPE.INFO);

                    m_RInfo[nChannel].RecorderStop();
                    // Decimation 1 puts the channel back on every frame after a timelapse, which
                    // had set it to skip frames.
                    m_RInfo[nChannel].SetDecimation(1);  // resume normal frame rate.

                    // The status text is updated only for the channel shown in the main window.
                    if (nChannel == m_nMainWindowCamera)  // only update the GUI if its the camera being viewed.
                    {
                        toolStripLabelStatus.Text = "Stopped Recording Camera " + (nChannel + 1);
                    }
                }
            }

            UpdateUI();

            UpdateDisplayRefreshTimer();

            if (!bFixedLengthRestartPending)
            {
                // Signal digital line state if applicable.
                if (m_DigitalIODevice != null)
                {
                    // The digital output reflects the state after this stop, so it stays high
                    // while other channels are still recording.
                    if (IsRecordingAny() == true)
                    {
                        m_DigitalIODevice.SetRecordingState(true);
                    }
                    else
                    {
                        m_DigitalIODevice.SetRecordingState(false);
                    }
                }
            }

            // Run a clean-up / stop script //
            if (!bFixedLengthRestartPending)
            {
                foreach (int nChannel in ChannelList)
                {
                    if (m_ProcessHandler.StopIsEnabled(nChannel))
                    {
                        m_ProcessHandler.ExecuteStop(nChannel);
                    }
                }
            }

            return true;
        }


        /// <summary>
        /// Sets the main display refresh period in milliseconds as 1000 divided by a rate in frames
        /// per second. For example, a rate of 5 gives 200 ms. Recording uses nDisplayRecRateLimit.
        /// An active full-screen form uses nDisplayFullScreenEnabledLimit here and gives the
        /// full-screen form the normal rate limit. Otherwise nDisplayRateLimit is used.
        /// </summary>
        private void UpdateDisplayRefreshTimer()
        {
            if (m_DispTicker == null)
            {
                EventLogger.LogMsg("Unable to update display ticker.", EventLogger.EVENTTYPE.WARN);
                return;
            }

            // A rate setting of 0 makes the integer division throw DivideByZeroException. That
            // exception is caught and logged, and the previous tick time stays in effect.
            try
            {
                if (IsRecordingAny())
                {
                    m_DispTicker.SetTickTime(1000 / Settings.Default.nDisplayRecRateLimit);
                }
                else if (m_FormFullDisplay != null)  // full screen display?  is it on?
                {
                    if(m_FormFullDisplay.RefreshActive())
                    {
                        m_DispTicker.SetTickTime(1000 / Settings.Default.nDisplayFullScreenEnabledLimit);
                        m_FormFullDisplay.SetDisplayMaxRate(Settings.Default.nDisplayRateLimit);
                    }
                    else
                    {
                        m_DispTicker.SetTickTime(1000 / Settings.Default.nDisplayRateLimit);
                    }
                }
                else
                {
                    m_DispTicker.SetTickTime(1000 / Settings.Default.nDisplayRateLimit);
                }
               
            }
            catch (Exception ex)
            {
                EventLogger.LogMsg("Unable to update display ticker:" + ex.Message, EventLogger.EVENTTYPE.ERROR);
            }
        }

          
        /// <summary>
        /// Estimates the ring buffer memory for event mode in MB and compares it with nMaxEventBuf.
        /// Returns false only if the user cancels a warning, and true if the user accepts one. For
        /// a JPG ring buffer that stays under the limit, no branch below matches, so it reaches the
        /// final return true.
        /// </summary>
        private bool VerifyEventBufferMode()
        {
            long totalNeeded = 0;
            
            for (int nChannel = 0; nChannel < m_nConnectedCameras; nChannel++)
            {
                long buffersNeeded = FormSession.TotalEventBuffers(m_RInfo[nChannel].fCurrentFPS);    
                // Bytes are converted to whole MB per channel before summing. For example, 300
                // buffers of 5,242,880 bytes give 1500 MB; a channel needing less than 1 MB adds
                // 0.
                totalNeeded += (buffersNeeded * m_RInfo[nChannel].nImageSize) / (1024 * 1024);  // 1024*1024 to == MB-meg.
            }
            
            // for JPG mode give him the benefit of the doubt and assume 10x compression.
            if (FormSession.RingBufferType() == RING_BUFFER_TYPE.BT_JPG)
            {
                if (m_FormSetup.BayerMode() != 0)
                {
                    // This warning applies only when a JPG ring buffer is combined with Bayer
                    // conversion, and Cancel aborts before any size check.
                    if (DialogResult.Cancel == MessageBox.Show("You have selected JPG compressed memory buffers combined with Bayer colour conversion.  The JPG compression is very likely to distort the colours in the Bayer image.",
                                                    "Continue with event buffers?", MessageBoxButtons.OKCancel))
                    {
                        return false;
                    }
                }

                // For example, an estimate of 1500 MB becomes 150 MB before it is compared with
                // the limit.
                totalNeeded /= 10;  // gotta be generous!
                if (totalNeeded > Settings.Default.nMaxEventBuf)
                {
                    if (DialogResult.Cancel == MessageBox.Show("The total estimated memory for selected JPG ring buffers may exceed the maximum.  It is recommended that the pre and/or post buffer sizes are reduced.",
                                                    "Continue with event buffers?", MessageBoxButtons.OKCancel))
                    {
                        return false;
                    }
                    else
                    {
                        return true;  // ok if user insists
                    }
                }
            }

            // CVB and raw ring buffers are checked at their full uncompressed estimate.
            if (FormSession.RingBufferType() == RING_BUFFER_TYPE.BT_CVB ||
                FormSession.RingBufferType() == RING_BUFFER_TYPE.BT_RAW)
            {
                if (totalNeeded > Settings.Default.nMaxEventBuf)
                {
                    if (DialogResult.Cancel == MessageBox.Show("Total required memory for ring buffers is more than the specified maximum.  It is recommended that the pre and/or post buffer sizes are reduced.",
                                                    "Continue allocating event buffers?", MessageBoxButtons.OKCancel))
                    {
                        return false;
                    }
                    else
                    {
                        return true;  // ok if user insists
                    }
                }
            }

            return true;
        }
        
    }
}
