/*
 * Handles the operator's UI events for the main form and routes them to the camera channels held
 * in m_RInfo, which is indexed by channel and read against m_nConnectedCameras and
 * m_nMainWindowCamera. Slider and tick-box events push gain, frame rate, exposure and custom-node
 * values to the camera in the main window. Mini-display events start or stop recording, feed the
 * full-screen form, or make a camera the main one. Full-screen forms are built from whichever
 * drop-down item is checked. Toolstrip dialogs are mostly gated by VerifyPassword, and their
 * results are re-applied once they close. Group assignment keeps schedules shared across grouped
 * cameras, and a timer reports camera health to the digital I/O device.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Management;
using Cvb;
using AxCVDISPLAYLib;
using LogicNP.CryptoLicensing;
using MccDaq;
using Phidgets;

namespace Gecko
{
    public partial class Form1 : Form
    {
        #region Private UI Methods
        /// <summary>
        /// Reads the gain back from the main-window camera so the slider shows the camera's own
        /// value; it returns early only when that channel has no camera control.
        /// </summary>
        private void UpdateUI_Gain()
        {
            if( m_RInfo[m_nMainWindowCamera].CamCtrl == null )
                return;

            long gain = m_RInfo[m_nMainWindowCamera].CamCtrl.GetGain();
            GainControl.SetValue(gain);
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Sends the custom slider value to the camera node named in szCustomNodeName, but only
        /// while the main camera is acquiring. An empty node name means nothing is sent.
        /// </summary>
        void _customUpdateHandler(object sender, ctrlBase.ControlDataEventArgs e)
        {
            if (m_RInfo[m_nMainWindowCamera] == null)
                return;

            if (m_RInfo[m_nMainWindowCamera].CamCtrl == null)
                return;

            if (m_RInfo[m_nMainWindowCamera].nChannelState != GrabState.RCS_Acquiring)
                return;

            if( Properties.Settings.Default.szCustomNodeName.Length > 0)
                m_RInfo[m_nMainWindowCamera].CamCtrl.SetCustom(Properties.Settings.Default.szCustomNodeName, (int)e.Value1);
        }

        /// <summary>
        /// Tick-box counterpart of the custom slider: it sends a bool to the node named in
        /// szCustomNodeName2, under the same acquiring-only rule.
        /// </summary>
        void _customTBUpdateHandler(object sender, ctrlBase.ControlDataEventArgs e)
        {
            if (m_RInfo[m_nMainWindowCamera] == null)
                return;

            if (m_RInfo[m_nMainWindowCamera].CamCtrl == null)
                return;

            if (m_RInfo[m_nMainWindowCamera].nChannelState != GrabState.RCS_Acquiring)
                return;

            if (Properties.Settings.Default.szCustomNodeName2.Length > 0)
                m_RInfo[m_nMainWindowCamera].CamCtrl.SetCustom(Properties.Settings.Default.szCustomNodeName2, (bool)e.Value1);
        }


        /// <summary>
        /// Unlike the custom handlers, the frame rate is applied whether or not the camera is
        /// acquiring. The exposure limit is then recomputed from the rate the camera reports back,
        /// not from the requested value.
        /// </summary>
        void _FramerateUpdateHandler(object sender, ctrlBase.ControlDataEventArgs e)
        {
            if (m_RInfo[m_nMainWindowCamera] == null)
                return;

            if (m_RInfo[m_nMainWindowCamera].CamCtrl == null)
                return;

            long fr = (long)e.Value1;
            m_RInfo[m_nMainWindowCamera].CamCtrl.SetFrameRate(fr);

            try
            {
                int nCamFR = m_RInfo[m_nMainWindowCamera].CamCtrl.GetCamFrameRate(); 
                long exp = m_RInfo[m_nMainWindowCamera].CamCtrl.GetExposure();
                // For example, a camera that reports 25 fps gives 1000000 / 25 = 40000; an
                // exposure of 50000 is then cut to 39990 and the slider maximum becomes 40000. A
                // reported rate of 0 throws DivideByZeroException, which the empty catch swallows,
                // so the slider maximum stays as it was.
                int nMaxExp = 1000000 / nCamFR;
                if (exp > nMaxExp)
                {
                    // Read back current framerate and set max exposure to be 1000000/Framerate;
                    ExposureControl.SetValue((long)(nMaxExp - 10));
                    // Both the slider and the camera are set to the same reduced value so that
                    // they stay in agreement.
                    SetExposure(m_nMainWindowCamera, nMaxExp - 10);
                }
                // The maximum is set even when the exposure was already within range, so the
                // slider cannot later be dragged past the new limit.
                ExposureControl.SetMaximum(nMaxExp);
            }
            catch
            {
            }
        }

#region MiniDispHandlers
        /// <summary>
        /// Moving the splitter changes the space available to the mini displays, so they are laid
        /// out again.
        /// </summary>
        private void splitContainer1_SplitterMoved(object sender, SplitterEventArgs e)
        {
            UpdateUI_MiniDisplayPanelLayout();
        }


        // Delegate handeler for toggle recording switch.
        private void MiniDispStateChange(object sender, EventArgs e)
        {
            // The cast throws InvalidCastException if a mini display raises this event with any
            // other EventArgs type.
            MiniDisplayEventArgs mEvent = (MiniDisplayEventArgs)e;

            if (m_RInfo == null)
                return;

            // Drops events whose camera index is greater than the length of the channel array.
            if (m_RInfo.Length < mEvent.CameraIndex)
                return;

            // A failure to start or stop is logged as an error and not rethrown, so UpdateUI is
            // skipped for that event.
            try
            {
                if (mEvent.RecordingOn == true)
                    StartRecording(mEvent.CameraIndex);
                else
                    StopRecording(mEvent.CameraIndex);

                UpdateUI();
            }
            catch(Exception ex)
            {
                EventLogger.LogMsg("Exception starting record:" + ex.Message, EventLogger.EVENTTYPE.ERROR);
            }
        }

        private void MiniDispFullscreenChange(object sender, EventArgs e)
        {
            MiniDisplayEventArgs mEvent = (MiniDisplayEventArgs)e;

            // The full-screen form follows mini-display clicks only when it has at most two panes,
            // using the single-image SetDisplayImage. Larger layouts keep the per-pane images set
            // in ShowFullScreen.
            if ((m_FormFullDisplay != null) && (m_FormFullDisplay.DisplayCount <= 2))
            {
                // Update fullscreen visiblity.
                if (m_RInfo[mEvent.CameraIndex] != null)
                    m_FormFullDisplay.SetDisplayImage(m_RInfo[mEvent.CameraIndex].CvbImg);
            }
        }

        private void MiniDispMainscreenChange(object sender, EventArgs e)
        {
            MiniDisplayEventArgs mEvent = (MiniDisplayEventArgs)e;

            // Delegates to AssignMiniImageToMainDisplay, which also retargets the schedule control
            // and refreshes the UI.
            AssignMiniImageToMainDisplay(mEvent.CameraIndex);
        }

        #endregion

        /// <summary>
        /// Returns a list of camera numbers that are in the same group as the passed in channel number.
        /// If the camera is not in a group then the list will contain a single entry with only the supplied
        /// channel number.
        /// </summary>
        /// <param name="nChannel">The camera channel number to check for group.</param>
        /// <returns>List of camera numbers in the nChannel camera's group.</returns>
        List<int> GetGroupCameraList(int nChannel)
        {
            List<int> GroupList = new List<int>();
            // An empty slot gives an empty list, so callers must cope with zero entries.
            if (m_RInfo[nChannel] == null)
                return(GroupList);


            int nGroup = m_RInfo[nChannel].CameraGroup;
            // A group of -1 means ungrouped, so the list holds the channel alone.
            if (nGroup == -1)
            {
                GroupList.Add(nChannel);
                return (GroupList);
            }

            // The channel itself is included because its group matches. For example, if cameras 0
            // to 3 have groups 2, -1, 2 and 1, channel 0 gives [0, 2] and channel 1 gives [1].
            // This loop reads each slot without a null check.
            for (int i = 0; i < m_nConnectedCameras; i++)
            {
                if (nGroup == m_RInfo[i].CameraGroup)
                    GroupList.Add(i);
            }

            return(GroupList);
        }
        // Assigns the selected mini image to the main display.
        private void AssignMiniImageToMainDisplay(int nCamIndx)
        {
            // The main camera index is set first because GetGroupCameraList, UpdateDisplayImages
            // and UpdateUI all read m_nMainWindowCamera.
            m_nMainWindowCamera = nCamIndx;

            List<int> list = GetGroupCameraList(m_nMainWindowCamera);
            // The schedule control receives the whole group, so a schedule edit applies to every
            // camera in the main camera's group.
            ctrlSchedule1.SetCameras(list);
    
            UpdateDisplayImages();

            UpdateUI();
        }

        private void UpdateDisplayImages()
        {
            // With no cameras connected, nothing is touched and the displays keep whatever they
            // last showed.
            if (m_nConnectedCameras == 0)
                return;

            // Set main display image.
            if ((m_nConnectedCameras > 0) && (m_RInfo[m_nMainWindowCamera] != null))
            {
                // The image is assigned as a long, and Refresh redraws the main display at once.
                m_cvDisplay.Image = (long)m_RInfo[m_nMainWindowCamera].CvbImg;
                m_cvDisplay.Refresh();
            }

            // Update mini displays with image
            for (int i = 0; i < m_nConnectedCameras; i++)
            {
                // Channels with no data, or with no mini display, are skipped.
                if (m_RInfo[i] != null)
                {
                    if (m_MiniDisp[i] != null)
                        m_MiniDisp[i].SetImage(m_RInfo[i].CvbImg);
                }
            }
        }
#endregion

#region Full Screen Handlers
        private void tssbFullScreen_ButtonClick(object sender, EventArgs e)
        {
            ShowFullScreen();
        }

        void ShowFullScreen()
        {
            // Any open full-screen form is stopped and closed before a new one is built, so at
            // most one is shown at a time.
            if (m_FormFullDisplay != null)
            {
                m_FormFullDisplay.Stop();
                m_FormFullDisplay.Close();
            }
            for (int i = 0; i < tssbFullScreen.DropDownItems.Count; i++)
            {
                // Only the checked item's position picks the layout, so the drop-down order must
                // stay Single, Dual, Quad, Octa, Matrix, Custom. Every item must be a
                // ToolStripMenuItem, or the cast throws. If several items are checked, the last
                // one wins.
                if (((ToolStripMenuItem)tssbFullScreen.DropDownItems[i]).Checked)
                {
                    switch (i)
                    {
                        case 0: // Single
                            m_FormFullDisplay = new FormFullScreenDisplay();
                            break;
                        case 1: // Dual
                            m_FormFullDisplay = new FormFullScreenDualDisplay();
                            break;
                        case 2: // Quad
                            m_FormFullDisplay = new FormFullScreenQuadDisplay();
                            break;
                        case 3: // Octa
                            m_FormFullDisplay = new FormFullScreenOctaDisplay();
                            break;
			case 4: // Matrix
			    m_FormFullDisplay = new FormFullScreenMatrixDisplay();
			    break;
			case 5: // Custom
			    // The auto-snap thread is created lazily on the first Custom view and reused by
			    // later Custom forms. It calls SnapCamera.
			    if( _AutoSnapThread == null )
				_AutoSnapThread = _AutoSnapThread = new AutoSnapThread(new AutoSnapThread.AutoSnapEvent(SnapCamera));

			    m_FormFullDisplay = new FormFullScreenCustomDisplay(_AutoSnapThread, m_RInfo);

			    // Custom forms report title changes to TitleChangedHandler on this form.
			    m_FormFullDisplay.TitleChangedHandler += new FormFullScreenDisplayBase.TitleChangeEvent(TitleChangedHandler);
			    break;
                    }
                }
            }

            if (m_FormFullDisplay != null)
            {
                // Panes are filled in channel order, 0 up to DisplayCount - 1. A null channel
                // leaves its pane without an image.
                for (int i = 0; i < (m_FormFullDisplay.DisplayCount); i++)
                {
                    if (m_RInfo[i] != null)
                        m_FormFullDisplay.SetDisplayImage(i, m_RInfo[i].CvbImg);
                }

                m_FormFullDisplay.Show();
                m_FormFullDisplay.BringToFront();

                // The refresh timer is recomputed now that the full-screen form shows (its Load
                // switched refresh on), and again on close through FullScreenFormClosedHandler.
                UpdateDisplayRefreshTimer();
                // Each new form gets its own close handler, so the refresh timer is recomputed
                // whenever any full-screen form closes.
                m_FormFullDisplay.FormClosed += new System.Windows.Forms.FormClosedEventHandler(FullScreenFormClosedHandler);
            }
        }

        // Event handler for FormFullScreen closed.
        void FullScreenFormClosedHandler(object sender, FormClosedEventArgs e)
        {
            UpdateDisplayRefreshTimer();
        }

        /// <summary>
        /// Clears the other five layout items so that exactly one stays checked, then opens the
        /// Single view, which is position 0 in ShowFullScreen.
        /// </summary>
        private void tsmiSingleFullScreen_Click(object sender, EventArgs e)
        {
            if (tsmiDualFullScreen.Checked == true)
                tsmiDualFullScreen.Checked = false;

            if (tsmiQuadFullScreen.Checked == true)
                tsmiQuadFullScreen.Checked = false;

            if (tsmiOctaFullScreen.Checked == true)
                tsmiOctaFullScreen.Checked = false;

	    if (tsmiMatrixFullScreen.Checked == true)
                tsmiMatrixFullScreen.Checked = false;

	    if (tsmiCustomFullscreen.Checked == true)
                tsmiCustomFullscreen.Checked = false;

            tsmiSingleFullScreen.Checked = true;
            // The split button takes the chosen layout's icon. Clicking the button itself later
            // reopens the same checked layout through tssbFullScreen_ButtonClick.
            tssbFullScreen.Image = tsmiSingleFullScreen.Image;

            ShowFullScreen();
        }

        /// <summary>
        /// Same pattern as the Single handler, for the Dual view at position 1.
        /// </summary>
        private void tsmiDualFullScreen_Click(object sender, EventArgs e)
        {
            if (tsmiSingleFullScreen.Checked == true)
                tsmiSingleFullScreen.Checked = false;

            if (tsmiQuadFullScreen.Checked == true)
                tsmiQuadFullScreen.Checked = false;

            if (tsmiOctaFullScreen.Checked == true)
                tsmiOctaFullScreen.Checked = false;

	    if (tsmiMatrixFullScreen.Checked == true)
                tsmiMatrixFullScreen.Checked = false;

	    if (tsmiCustomFullscreen.Checked == true)
                tsmiCustomFullscreen.Checked = false;

            tsmiDualFullScreen.Checked = true;
            tssbFullScreen.Image = tsmiDualFullScreen.Image;

            ShowFullScreen();
        }

        /// <summary>
        /// Same pattern, for the Quad view at position 2.
        /// </summary>
        private void tsmiQuadFullScreen_Click(object sender, EventArgs e)
        {
            if (tsmiSingleFullScreen.Checked == true)
                tsmiSingleFullScreen.Checked = false;

            if (tsmiDualFullScreen.Checked == true)
                tsmiDualFullScreen.Checked = false;

            if (tsmiOctaFullScreen.Checked == true)
                tsmiOctaFullScreen.Checked = false;

	    if (tsmiMatrixFullScreen.Checked == true)
                tsmiMatrixFullScreen.Checked = false;

	    if (tsmiCustomFullscreen.Checked == true)
                tsmiCustomFullscreen.Checked = false;

            tsmiQuadFullScreen.Checked = true;
            tssbFullScreen.Image = tsmiQuadFullScreen.Image;

            ShowFullScreen();
        }

        /// <summary>
        /// Same pattern, for the Octa view at position 3.
        /// </summary>
        private void tsmiOctaFullScreen_Click(object sender, EventArgs e)
        {
            if (tsmiSingleFullScreen.Checked == true)
                tsmiSingleFullScreen.Checked = false;

            if (tsmiDualFullScreen.Checked == true)
                tsmiDualFullScreen.Checked = false;

            if (tsmiQuadFullScreen.Checked == true)
                tsmiQuadFullScreen.Checked = false;

	    if (tsmiMatrixFullScreen.Checked == true)
                tsmiMatrixFullScreen.Checked = false;

	    if (tsmiCustomFullscreen.Checked == true)
                tsmiCustomFullscreen.Checked = false;

            tsmiOctaFullScreen.Checked = true;
            tssbFullScreen.Image = tsmiOctaFullScreen.Image;

            ShowFullScreen();
        }

        /// <summary>
        /// Same pattern, for the Matrix view at position 4.
        /// </summary>
        private void tsmiMatrixFullScreen_Click(object sender, EventArgs e)
        {
            if (tsmiSingleFullScreen.Checked == true)
                tsmiSingleFullScreen.Checked = false;

            if (tsmiDualFullScreen.Checked == true)
                tsmiDualFullScreen.Checked = false;

            if (tsmiQuadFullScreen.Checked == true)
                tsmiQuadFullScreen.Checked = false;

            if (tsmiOctaFullScreen.Checked == true)
                tsmiOctaFullScreen.Checked = false;

	    if (tsmiCustomFullscreen.Checked == true)
                tsmiCustomFullscreen.Checked = false;

            tsmiMatrixFullScreen.Checked = true;
            tssbFullScreen.Image = tsmiMatrixFullScreen.Image;

            ShowFullScreen();
        }


        /// <summary>
        /// Same pattern, for the Custom view at position 5, which also sets up the shared auto-snap
        /// thread.
        /// </summary>
        private void tsmiCustomFullscreen_Click(object sender, EventArgs e)
        {
            if (tsmiSingleFullScreen.Checked == true)
                tsmiSingleFullScreen.Checked = false;

            if (tsmiDualFullScreen.Checked == true)
                tsmiDualFullScreen.Checked = false;

            if (tsmiQuadFullScreen.Checked == true)
                tsmiQuadFullScreen.Checked = false;

            if (tsmiOctaFullScreen.Checked == true)
                tsmiOctaFullScreen.Checked = false;

            if (tsmiMatrixFullScreen.Checked == true)
                tsmiMatrixFullScreen.Checked = false;

            tsmiCustomFullscreen.Checked = true;
            tssbFullScreen.Image = tsmiCustomFullscreen.Image;

            ShowFullScreen();
        }

#endregion

        void _ManualTriggerUpdateHandler(object sender, ctrlBase.ControlDataEventArgs e)
        {
            // A non-null Value1 fires the trigger at once. A null Value1 opens FormMouseTrigger
            // modally, passing it this form.
            if (e.Value1 != null)
            {
                FireTrigger();
                return;
            }
            FormMouseTrigger f = new FormMouseTrigger(this);
            f.ShowDialog();
        }

        #region Exposed Functions
        public void FireTrigger()
        {
            // Triggers that arrive while m_bEventTriggerArmed is false are dropped without any
            // message.
            if (m_bEventTriggerArmed == false)
                return;


            ProcessTrigger();

        }

        public void ResetTimeStamps()
        {
            for (int i = 0; i < m_nConnectedCameras; i++)
            {
                // Only non-null channels are reset, and their CamCtrl is called without a null
                // check.
                if (m_RInfo[i] != null)
                    m_RInfo[i].CamCtrl.ResetTimestamp();
            }
        }

        public void ResetIris()
        {
            if (m_nConnectedCameras == 0)
                return;
            for (int i = 0; i < m_nConnectedCameras; i++)
            {
                if (m_RInfo[i] != null)
                {
                    // The loop stops at the first camera whose iris reset returns false, so later
                    // cameras are not reset. The failure is not reported to the caller.
                    if (m_RInfo[i].CamCtrl.ResetIris() == false)
                        return;
                }
            }
        }

        public void LoadDefaultSet()
        {
            if (m_nConnectedCameras == 0)
                return;
            for (int i = 0; i < m_nConnectedCameras; i++)
            {
                // Unlike ResetIris, this goes through every non-null channel whatever each load
                // does.
                if (m_RInfo[i] != null)
                    m_RInfo[i].CamCtrl.LoadUserDefaultSet();
            }
        }

        #endregion

        private void btnPlay_Click(object sender, EventArgs e)
        {
            // If the player is already running, it is brought to the front and nothing else
            // happens.
            if (Utilities.BringGeckoPlayerToFront())
                return;

            if ((m_RInfo[m_nMainWindowCamera] == null) || (m_RInfo[m_nMainWindowCamera].szFilename.Length == 0))
                return;

            try
            {
                // The main camera's file is opened through the shell's file association. A missing
                // file does nothing, and a launch failure shows a message box.
                if (File.Exists(m_RInfo[m_nMainWindowCamera].szFilename) == true)
                    Process.Start(m_RInfo[m_nMainWindowCamera].szFilename);
            }
            catch
            {
                MessageBox.Show("Unable to launch media player.", "Error");
            }
        }

        #region Combo box Event Handlers
        private void comboCompression_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Cannot change recording type whilst some cameras are recording.
            if (IsRecordingAny())
            {
                // While any channel records, the compression type cannot change.
                MessageBox.Show("Cannot change recording compression type whilst any channels are recording.");
                // The box goes back to the type in use, without coming here again.
                comboCompression.SelectedIndexChanged -= comboCompression_SelectedIndexChanged;
                comboCompression.SetSelectedCompressionMode(Properties.Settings.Default.nRecordingFileType);
                comboCompression.SelectedIndexChanged += comboCompression_SelectedIndexChanged;
                return;
            }

            // The item's type is stored as the recording file type. A matching entry in the custom
            // codec dictionary also stores its plugin name; otherwise the plugin name is set to
            // null, so no earlier plugin choice remains.
            ComboBoxImgTxtItem item = (ComboBoxImgTxtItem)comboCompression.SelectedItem;
            Properties.Settings.Default.nRecordingFileType = (int)item.nItemType;

            string customPlugin;
            if(pluginHandler.CustomCodecDictionary.TryGetValue((int)item.nItemType, out customPlugin))
            {
                Properties.Settings.Default.SelectedCustomPlugin = customPlugin;
            }
            else
            {
                Properties.Settings.Default.SelectedCustomPlugin = null;
            }
        }

        private void comboBoxRecordingType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Cannot change recording type whilst some cameras are recording.
            if (IsRecordingAny())
            {
                MessageBox.Show("Cannot change recording mode whilst any channels are recording.");
                // The box goes back to the mode in use, without coming here again.
                comboBoxRecordingType.SelectedIndexChanged -= comboBoxRecordingType_SelectedIndexChanged;
                comboBoxRecordingType.SelectedIndex = Properties.Settings.Default.nRecordingType;
                comboBoxRecordingType.SelectedIndexChanged += comboBoxRecordingType_SelectedIndexChanged;
                return;
            }

            // Future schedules only trigger a warning; the change still goes ahead.
            if((ctrlSchedule1 != null) && (ctrlSchedule1.IsAnythingScheduledToStart()))
            {
                MessageBox.Show("You have recordings scheduled in the future - these will record in the newly selected mode!");
            }

            // The combo index is cast straight to RECORDINGTYPE, so the item order must match the
            // enum order.
            RECORDINGTYPE recType = (RECORDINGTYPE)comboBoxRecordingType.SelectedIndex;

            if (m_RInfo != null)
            {
                for (int i = 0; i < m_RInfo.Length; i++)
                {
		    // Channels that are recording at this point keep their current type.
		    if (m_RInfo[i] != null && !m_RInfo[i].IsRecording())
		    {
			m_RInfo[i].SetRecordingType(recType);
		    }
		}
            }

            // Event recording forces all-cameras mode and disables the current-camera and group
            // record items. Any other type re-enables them.
            if (recType == RECORDINGTYPE.RECTYPE_EVENT)
            {
                SetMultiMode(MULTIRECORDINGMODE.ALL_CAMERAS);
                itemRecordCurrent.Enabled = false;
                itemRecordGroup.Enabled = false;
            }
            else
            {
                itemRecordCurrent.Enabled = true;
                itemRecordGroup.Enabled = true;
            }

            // The setting stores the combo index, which lets the revert above use it directly as
            // SelectedIndex.
            Properties.Settings.Default.nRecordingType = (int)recType;

            UpdateUI();
        }
        #endregion
        #region ToolStrip Event Handlers
        private void tsbtnCommandControl_Click(object sender, EventArgs e)
        {
            if (VerifyPassword() == false)
                return;

            // The socket control dialog works on the form's shared m_SocketCtrl.
            FormSocketControl frmSock = new FormSocketControl(m_SocketCtrl);
            frmSock.ShowDialog();
        }
        #endregion


        #region Settings
        // Options (Settings)..
        private void tsbSettings_Click(object sender, EventArgs e)
        {
            if (VerifyPassword() == false)
                return;

            // The settings are re-applied only after the modal dialog closes.
            FormSettings frmSettings = new FormSettings();
            frmSettings.ShowDialog();
            UpdateDisplayRefreshTimer();
	    if (Properties.Settings.Default.bCustomNodeEnable == true)
	    {
		// Optional controls are found by name, so these strings must match each control's Name.
		// The existence check stops a control from being added twice.
		if (flowLayoutPanel1.ControlExists("ctrlUserSlider") == false)
		{
		    flowLayoutPanel1.Controls.Add(CustomControl);
		}
		// The range and node name are refreshed on every pass, even when the slider is already in
		// the panel.
		CustomControl.SetMinimum(Properties.Settings.Default.nCustomNodeMin);
		CustomControl.SetMaximum(Properties.Settings.Default.nCustomNodeMax);
		CustomControl.SetCustomName(Properties.Settings.Default.szCustomNodeName);
	    }
            else
            {
		flowLayoutPanel1.RemoveControl("ctrlUserSlider");
            }

	    if (Properties.Settings.Default.bCustomNodeEnable2 == true)
	    {
		if (flowLayoutPanel1.ControlExists("ctrlUserTickbox") == false)
		{
		    flowLayoutPanel1.Controls.Add(CustomControl2);
		}
		CustomControl2.SetCustomName(Properties.Settings.Default.szCustomNodeName2);
	    }
	    else
	    {
		flowLayoutPanel1.RemoveControl("ctrlUserTickbox");
	    }

	    if (Properties.Settings.Default.bShowScheduleControl == true)
	    {
		if (flowLayoutPanel1.ControlExists("ctrlSchedule") == false)
		{
		    flowLayoutPanel1.Controls.Add(ctrlSchedule1);
		}
	    }
	    else
	    {
		flowLayoutPanel1.RemoveControl("ctrlSchedule");
	    }

	    if (Properties.Settings.Default.bShowGroupControl == true)
	    {
		if (flowLayoutPanel1.ControlExists("ctrlGroup") == false)
		{
		    flowLayoutPanel1.Controls.Add(ctrlGroupAssignment);
		}
	    }
	    else
	    {
		flowLayoutPanel1.RemoveControl("ctrlGroup");
	    }

            // The password key is updated only when the dialog reports a changed password.
            if (frmSettings.m_bPasswordChanged == true)
                FormPassword.SetKey(Properties.Settings.Default.szAdminPassword);

            UpdateUI();

        }

        private void tsbPassword_Click(object sender, EventArgs e)
        {
            // The dialog is seeded with the stored admin password, and its result is not read
            // here.
            FormPassword frmPwd = new FormPassword(Properties.Settings.Default.szAdminPassword);
            frmPwd.ShowDialog();
        }
        #endregion

        #region Folder Display Settings
        // Folders button called from the toolstrip.
        private void tsbtnFolders_Click(object sender, EventArgs e)
        {
            ShowFolderSelection();
        }

        void ShowFolderSelection()
        {
            if (VerifyPassword() == false)
                return;

            FormOutputFolders f = new FormOutputFolders(m_SettingsOutputFolders, m_nConnectedCameras);
            // Cancel leaves everything unchanged. On OK, the settings are saved, the result is
            // copied into m_SettingsOutputFolders and saved, and only then does the folder monitor
            // get the new path list.
            if (f.ShowDialog() == DialogResult.OK)
            {
                Properties.Settings.Default.Save();

                m_SettingsOutputFolders.Copy(f.GetResult());
                m_SettingsOutputFolders.SaveSettings();
                m_VFMonitor.SetFoldersToWatch(m_SettingsOutputFolders.GetPathList());
            }
        }
        #endregion

        #region Session Settings
        // Session details (output folder path, usb channels and overlays).
        private void tsbSession_Click(object sender, EventArgs e)
        {
            if (VerifyPassword() == false)
                return;

            FormSession frmSession = new FormSession();
            frmSession.ShowDialog();
            // The disk settings form takes the default folder path, which the session dialog may
            // have changed.
            m_formDiskSettings.szOutputPath = Properties.Settings.Default.szDefaultFolderPath;

            // All MAXIMUM_CAMERAS overlay slots are refreshed, not just the connected ones. Each
            // slot gets the result of its own OverlayDesc call.
            for (int i = 0; i < Constant.MAXIMUM_CAMERAS; i++)
                m_OverlayTextDesc[i] = FormSession.OverlayDesc();

            m_OverlayEventInfo = FormSession.OverlayEventActive();
        }
        #endregion

        #region Codecs Button
        private void tsbVideoCodec_Click(object sender, EventArgs e)
        {
            if (VerifyPassword() == false)
                return;

            // The codecs form is kept alive and toggled between hidden and shown, not created
            // anew.
            if (m_FormCodecs.Visible == true)
                m_FormCodecs.Hide();
            else
            {
                m_FormCodecs.Show();
                m_FormCodecs.BringToFront();
            }
        }
        #endregion

        #region DiskSpace Button
        private void tsbDiskSpace_Click(object sender, EventArgs e)
        {
            // Unlike most toolstrip buttons, this one has no password check. The output path is
            // refreshed each time the form is shown.
            if (m_formDiskSettings.Visible == true)
                m_formDiskSettings.Hide();
            else
            {
                m_formDiskSettings.szOutputPath = Properties.Settings.Default.szDefaultFolderPath;
                m_formDiskSettings.Show();
                m_formDiskSettings.BringToFront();
            }
        }
        #endregion

        #region Digital I/O
        // Allows setup of phidget device.
        private void tsbDigitalIO_Click(object sender, EventArgs e)
        {
            if (VerifyPassword() == false)
                return;

            CameraControl ctrl = null;
            // Camera 0's control is passed when that slot exists; otherwise the dialog gets null.
            if (m_RInfo[0] != null)
                ctrl = m_RInfo[0].CamCtrl;

            FormDigitalIO frmDig = new FormDigitalIO(m_DigitalIODevice, ctrl);
            frmDig.ShowDialog();
            // The dialog may replace the device through the ref argument. Callbacks are then
            // registered on whatever device results, so a newly chosen device also reports
            // triggers and name changes.
            frmDig.GetCurrentIODevice(ref m_DigitalIODevice);


            if (m_DigitalIODevice != null)
            {
                m_DigitalIODevice.SetTriggerCallback(TriggerCallbackHandler);
                m_DigitalIODevice.SetNameChangeCallback(NumericNameCallbackHandler);
            }
        }
        #endregion

        #region ProcessEvents
        private void tsbtnProcessEvents_Click(object sender, EventArgs e)
        {
            if (VerifyPassword() == false)
                return;

            FormProcessSetup frmProc = new FormProcessSetup(m_ProcessHandler, m_nConnectedCameras);
            frmProc.ShowDialog();
            // The process-event status is refreshed after the modal dialog closes.
            UpdateUI_ProcessEventStatus();
        }
        #endregion

        #region DOG
        private void tsbDOG_Click(object sender, EventArgs e)
        {
            FormDOG dog = new FormDOG();
            dog.ShowDialog();
        }
        #endregion

        #region About/Help
        private void tsbAbout_Click(object sender, EventArgs e)
        {
            About aboutForm = new About();
            aboutForm.ShowDialog();
        }

        private void tsbHelp_Click(object sender, EventArgs e)
        {
            if (File.Exists("Gecko.chm") == true)
                Process.Start("Gecko.chm");
            else
                MessageBox.Show("The Gecko help file (Gecko.chm) was not found in the application folder.");
        }
        #endregion

        #region Group Handling
        /// <summary>
        /// Returns the first connected camera in the given group, or -1 when there is none. Passing
        /// -1 would return the first ungrouped camera.
        /// </summary>
        int GetIndexOfCameraInGroup(int Group)
        {
            for (int i = 0; i < m_nConnectedCameras; i++)
            {
                if (m_RInfo[i] != null)
                {
                    if (m_RInfo[i].CameraGroup == Group)
                    {
                        return (i);
                    }
                }
            }
            return (-1);
        }

        void ConfigureGroupAssignmentControl()
        {
            // Each call adds one more subscription to SelectedGroupChanged.
            ctrlGroupAssignment.SelectedGroupChanged += new EventHandler(GroupAssignmentChanged);
        }

        void GroupAssignmentChanged(object sender, EventArgs e)
        {
            if (m_RInfo[m_nMainWindowCamera] == null)
                return;

            // Group changes are ignored unless the multi-camera mode is GROUP_CAMERAS.
            if (m_MultiCamMode != MULTIRECORDINGMODE.GROUP_CAMERAS)
                return;

            ctrlGroup.CameraGroupArgs groupArgs = (ctrlGroup.CameraGroupArgs)e;
            if (groupArgs.SelectedGroup == -1)
            {
                // New group is 'none', so remove current camera from a group.
                GroupAssignmentRemove(m_nMainWindowCamera);
            }
            else
            {
                GroupAssignmentChange(m_nMainWindowCamera, groupArgs.SelectedGroup);
            }
        }

        void GroupAssignmentRemove( int nCamera)
        {
            // The schedule control is pointed at this one camera before any unscheduling.
            ctrlSchedule1.SetCamera(nCamera);

            // An ungrouped camera keeps its own schedules; only a camera leaving a group loses
            // them.
            if (m_RInfo[nCamera].CameraGroup != -1)
            {
                // Past group was not the same, so remove any previous schedules.
                ctrlSchedule1.UnScheduleCamera(nCamera);
            }

            // Set new group.
            m_RInfo[nCamera].CameraGroup = -1;

            // Reset UI to reflect current state.
            ctrlSchedule1.RefreshUI();
            // The mini display and record button are updated so they show the camera as ungrouped.
            m_MiniDisp[nCamera].SetCameraGroup(-1);
            UpdateUI_RecordButton();
        }

        void GroupAssignmentChange(int nCamera, int nNewGroup)
        {
            ctrlSchedule1.SetCamera(nCamera);
            // The camera's group is cleared before the search below, so GetIndexOfCameraInGroup
            // cannot return this camera as the group's first member.
            m_RInfo[nCamera].CameraGroup = -1;

            // We still want to remove any other schedules
            ctrlSchedule1.UnScheduleCamera(nCamera);

            // Get first camera that has the same group name and copy it's schedule.
            int Indx = GetIndexOfCameraInGroup(nNewGroup);
            // For example, if cameras 0 and 2 are in group 1 and camera 3 moves into it, camera 3
            // is unscheduled, takes camera 0's schedule, and the list becomes [0, 2, 3]. If the
            // group is empty, the camera joins with no schedule and becomes its first member.
            if (Indx != -1)
            {
                // Get each schedule slot and copy it.
                ctrlSchedule1.CopyCameraSchedule(Indx, nCamera);
            }

            
            // Set new group.
            m_RInfo[nCamera].CameraGroup = nNewGroup;

            List<int> liGroup = GetGroupCameraList(nCamera);
            ctrlSchedule1.SetCameras(liGroup);

            // Reset UI to reflect current state.
            ctrlSchedule1.RefreshUI();
            m_MiniDisp[nCamera].SetCameraGroup(nNewGroup);
            UpdateUI_RecordButton();
        }
        #endregion

        private void tsstatusSchedule_Click(object sender, EventArgs e)
        {

        }

        private void toolStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

        }

        private void timerHealthCheck_Tick(object sender, EventArgs e)
        {
            // Health is reported only when a digital I/O mode is set and a device exists.
            if(Properties.Settings.Default.nDigitalIOMode == 0)
                return;

            if (m_DigitalIODevice == null)
                return;

            bool bHealthy = true;
            // For example, with nActiveCameras at 4 and three cameras connected, the state is
            // unhealthy before any channel is checked.
            if (m_nConnectedCameras < Properties.Settings.Default.nActiveCameras)
                bHealthy = false;

            // The scan stops at the first missing channel or the first channel that is not
            // acquiring.
            for (int i = 0; i < m_nConnectedCameras; i++)
            {
                if (m_RInfo[i] == null)
                {
                    bHealthy = false;
                    break;
                }
                
                if (m_RInfo[i].nChannelState != GrabState.RCS_Acquiring)
                {
                    bHealthy = false;
                    break;
                }
            }
            SetHealthyStatus(bHealthy);
        }

        void SetHealthyStatus(bool bIsHealthy)
        {
            if (Properties.Settings.Default.nDigitalIOMode == 0)
                return;

            if (m_DigitalIODevice == null)
                return;

            try
            {
                // Device errors are logged and not thrown, so a failure does not propagate out of
                // the health-check timer.
                m_DigitalIODevice.SetHealthState(bIsHealthy);
            }
            catch (Exception e)
            {
                EventLogger.LogMsg("Set DigitalIO Health state failed:" + e.Message, EventLogger.EVENTTYPE.ERROR);
            }
        }

        private void tbVideoTitle_TextChanged(object sender, EventArgs e)
        {

        }

        // Camera disconnection event handler to set off states, buttons etc.
        protected virtual void OnCameraAvailable(bool available)
        {
            // The event is raised only when it has subscribers, which avoids a
            // NullReferenceException.
            if (cameraAvailable != null)
                cameraAvailable(available);
        }

	private void tsbGraticule_Click(object sender, EventArgs e)
	{
	    // The button is hidden after the message, so the message appears once per run.
	    MessageBox.Show("Graphical Destructive Overlays are not included in this release.");
	    tsbGraticule.Visible = false;
	}

        void GraticuleUpdatedEventHandler(object sender, EventArgs e)
        {
        }

	void _GraticuleUpdateHandler(object sender, ctrlBase.ControlDataEventArgs e)
	{
	}
    }
}
