using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Gecko.Codecs;

namespace Gecko
{
    public partial class Form1 : Form
    {
        #region Designer controls
        private System.Windows.Forms.Timer AcqTimer, timerDumpEventBuffer, timerTimelapse, timerStartupDelayActions, timerHealthCheck, timerUIFullScreen;
        private ToolTip _TimestampMetaDataToolTip, toolTipMain;
        private Button m_btnSave, btnPlay;
        private TextBox tbVideoTitle;
        private Label lblFilename, lblCurrentCam, labelFile, labelVideoTitle, labelRecordingMode, labelCompressionType;
        private ComboBoxCompression comboCompression;
        private ComboBoxRecordingMode comboBoxRecordingType;
        private SplitButton btnRecord;
        private RecordAwareFlowPanel flowLayoutPanel1;
        private AxCVDISPLAYLib.AxCVdisplay m_cvDisplay;
        private ContextMenuStrip btnRecordMenu;
        private ToolStripMenuItem itemRecordAll, itemRecordCurrent, itemRecordGroup, tsmiSingleFullScreen, tsmiDualFullScreen,
            tsmiQuadFullScreen, tsmiOctaFullScreen, tsmiMatrixFullScreen, tsmiCustomFullscreen;
        private ImageList ImListRec, ImListFullSc, ImListLED;
        private GroupBox groupCameraDisplay;
        private SplitContainer splitContainer1;
        private StatusStrip statusStripCamera;
        private ToolStripStatusLabel toolStripLabelStatus, tsstatusEvents;
        private Panel panelTitle;
        private HelpProvider helpProvider1;
        private ToolStrip toolStrip1;
        private ToolStripButton tsbConnectConfigure, tsbtnFolders, tsbSession, tsbVideoCodec, tsbDiskSpace, tsbDigitalIO,
            tsbtnProcessEvents, tsbtnCommandControl, tsbGraticule, tsbSettings, tsbHelp, tsbPassword, tsbAbout, tsbDOG, btnDNA;
        private ToolStripSeparator toolStripSeparator1, toolStripSeparator3;
        private ToolStripSplitButton tssbFullScreen;
        #endregion

        #region State
        /// <summary>Smallest mini display width and smallest width of the main display side, in pixels.</summary>
        public const int minWidth = 100;
        const int WM_COPYDATA = 0x004A;

        public RecChannelInfo[] m_RInfo;
        public int m_nMainWindowCamera = 0;
        int m_nConnectedCameras = 0;
        DigIO_Base m_DigitalIODevice;
        FormFullScreenDisplayBase m_FormFullDisplay;
        FormSystemSetup m_FormSetup;
        FormCodec m_FormCodecs;
        FormDiskSpace m_formDiskSettings;
        SettingsOutputFolders m_SettingsOutputFolders;
        ProcessHandler m_ProcessHandler;
        ZENNERIO.GeckoRecorder.OVERLAYTEXTDESC[] m_OverlayTextDesc;
        bool m_OverlayEventInfo;
        TickerThread m_DispTicker;
        SocketCommandControl m_SocketCtrl;
        MsgCommandHandler MsgCommand1Event, MsgCommand2Event, MsgCommand4Event;
        string _MsgLastCommand;

        ctrlExposure ExposureControl;
        ctrlGain GainControl;
        ctrlUserSlider CustomControl;
        ctrlUserTickbox CustomControl2;
        ctrlGroup ctrlGroupAssignment;
        ctrlSchedule ctrlSchedule1;
        ctrlFramerate FramerateControl;
        ctrlTrigger ManualTriggerControl;

        ctrlMiniDisplay[] m_MiniDisp;
        AutoSnapThread _AutoSnapThread;
        AutoExposureSupervisor _AutoExposureSupervisor;
        bool m_bEventTriggerArmed;
        MULTIRECORDINGMODE m_MultiCamMode = MULTIRECORDINGMODE.ALL_CAMERAS;
        CompositeCvbImg m_ImgComposite;
        Cvb.Image.IMG m_ImgLogo;
        bool m_LogoActive;
        int m_LogoPosX, m_LogoPosY;
        VideoFileMonitor m_VFMonitor;
        PluginManager pluginHandler;
        List<CustomerCodecDllWrapper> CodecDllWrappers;
        FormReconnect m_FormReconnect;
        bool m_bCameraAvailable;

        /// <summary>Raised by UpdateUI when cameras become connected or all are disconnected.</summary>
        public event CameraAvailable cameraAvailable;
        #endregion

        public Form1()
        {
            InitializeComponent();
            _MsgLastCommand = "";
            m_RInfo = new RecChannelInfo[Constant.MAXIMUM_CAMERAS];
            for (int i = 0; i < m_RInfo.Length; i++)
                m_RInfo[i] = new RecChannelInfo();
            m_MiniDisp = new ctrlMiniDisplay[Constant.MAXIMUM_CAMERAS];
            m_OverlayTextDesc = new ZENNERIO.GeckoRecorder.OVERLAYTEXTDESC[Constant.MAXIMUM_CAMERAS];
            _AutoExposureSupervisor = new AutoExposureSupervisor();
            m_formDiskSettings = new FormDiskSpace();
            m_SocketCtrl = new SocketCommandControl();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Recording state
        public bool IsRecording(int nChannel)
        {
            return nChannel >= 0 && nChannel < m_RInfo.Length && m_RInfo[nChannel] != null && m_RInfo[nChannel].IsRecording();
        }

        public bool IsRecordingAny()
        {
            for (int i = 0; i < m_nConnectedCameras; i++)
                if (IsRecording(i)) return true;
            return false;
        }

        public bool IsRecordingInGroup(int group)
        {
            // -1 is no group (ToggleRecordingGroup ignores it), so ungrouped cameras never count.
            for (int i = 0; i < m_nConnectedCameras && group != -1; i++)
                if (m_RInfo[i] != null && m_RInfo[i].CameraGroup == group && IsRecording(i)) return true;
            return false;
        }
        #endregion

        #region UI refresh
        /// <summary>
        /// Brings buttons, camera controls and mini displays in line with the connection and recording state.
        /// </summary>
        public void UpdateUI()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(UpdateUI));
                return;
            }
            bool bConnected = m_nConnectedCameras > 0;
            bool bRecording = IsRecordingAny();
            bool bBusy = bRecording || m_bEventTriggerArmed;

            foreach (ctrlBase ctrl in new ctrlBase[] { ExposureControl, GainControl, CustomControl, CustomControl2, FramerateControl, ManualTriggerControl })
            {
                if (ctrl == null) continue;
                ctrl.CameraConnected = bConnected;
                ctrl.CameraRecording = bRecording;
            }

            m_btnSave.Enabled = bConnected;
            comboBoxRecordingType.Enabled = !bBusy;
            comboCompression.Enabled = !bBusy;
            tbVideoTitle.Enabled = !bRecording;
            lblCurrentCam.Text = "Camera " + (m_nMainWindowCamera + 1).ToString();

            for (int i = 0; i < m_MiniDisp.Length; i++)
            {
                if (m_MiniDisp[i] == null) continue;
                m_MiniDisp[i].SetRecordingButton(IsRecording(i));
                m_MiniDisp[i].EnableRecordingButton(i < m_nConnectedCameras && Properties.Settings.Default.nRecordingType != 2);
            }

            UpdateUI_RecordButton();
            UpdateFilenameDisplay();
            UpdateUI_GroupMembership();
            if (bConnected && m_RInfo[m_nMainWindowCamera] != null)
            {
                try
                {
                    UpdateUI_Gain();
                    UpdateUI_ExposureTime();
                }
                catch (Exception ex)
                {
                    EventLogger.LogMsg("UpdateUI camera read failed:" + ex.Message, EventLogger.EVENTTYPE.WARN);
                }
            }

            if (bConnected != m_bCameraAvailable)
            {
                m_bCameraAvailable = bConnected;
                OnCameraAvailable(bConnected);
            }
        }

        void UpdateUI_RecordButton()
        {
            bool bRecording;
            switch (m_MultiCamMode)
            {
                case MULTIRECORDINGMODE.SINGLE_CAMERAS: bRecording = IsRecording(m_nMainWindowCamera); break;
                case MULTIRECORDINGMODE.GROUP_CAMERAS: bRecording = IsRecordingInGroup(m_RInfo[m_nMainWindowCamera].CameraGroup); break;
                default: bRecording = IsRecordingAny(); break;
            }

            if (m_nConnectedCameras == 0)
            {
                btnRecord.Text = "Not Ready";
                btnRecord.ImageIndex = 0;
                btnRecord.BackColor = SystemColors.ControlDark;
                btnRecord.Enabled = false;
                return;
            }
            btnRecord.Enabled = true;
            if (Properties.Settings.Default.nRecordingType == 2)
            {
                btnRecord.Text = m_bEventTriggerArmed ? "Disarm" : "Arm Trigger";
                btnRecord.ImageIndex = m_bEventTriggerArmed ? 2 : 1;
                btnRecord.BackColor = m_bEventTriggerArmed ? Color.Yellow : SystemColors.Control;
            }
            else if (bRecording)
            {
                btnRecord.Text = "Stop";
                btnRecord.ImageIndex = 2;
                btnRecord.BackColor = Color.Red;
            }
            else
            {
                btnRecord.Text = "Record";
                btnRecord.ImageIndex = 1;
                btnRecord.BackColor = SystemColors.Control;
            }
        }

        void UpdateUI_MiniDisplayPanel(int nCameras)
        {
            for (int i = 0; i < m_MiniDisp.Length; i++)
            {
                if (m_MiniDisp[i] != null)
                    m_MiniDisp[i].Visible = i < nCameras;
            }
            UpdateUI_MiniDisplayPanelLayout();
        }

        void UpdateUI_MiniDisplayPanelLayout()
        {
            int width = Math.Max(minWidth, splitContainer1.Panel1.Width - 6);
            int height = (int)(width * 0.8f);
            int y = 2 + splitContainer1.Panel1.AutoScrollPosition.Y;
            for (int i = 0; i < m_MiniDisp.Length; i++)
            {
                if (m_MiniDisp[i] == null || !m_MiniDisp[i].Visible) continue;
                m_MiniDisp[i].SetBounds(2, y, width, height);
                y += height + 2;
            }
        }

        /// <summary>
        /// Green while start/stop events are enabled, red if an enabled event names no program.
        /// </summary>
        void UpdateUI_ProcessEventStatus()
        {
            bool bActive = false, bBad = false;
            for (int i = 0; m_ProcessHandler != null && i < m_ProcessHandler.NumCameras; i++)
                foreach (ProcessEvent ev in new ProcessEvent[] { m_ProcessHandler.GetStart(i), m_ProcessHandler.GetStop(i) })
                    if (ev != null && ev.Enabled) { if (string.IsNullOrEmpty(ev.Program)) bBad = true; else bActive = true; }
            tsstatusEvents.Enabled = bActive || bBad;
            tsstatusEvents.BackColor = bBad ? Color.Red : (bActive ? Color.LightGreen : SystemColors.Control);
        }

        void UpdateUI_GroupMembership()
        {
            for (int i = 0; i < m_RInfo.Length && i < m_MiniDisp.Length; i++)
            {
                if (m_MiniDisp[i] != null && m_RInfo[i] != null)
                    m_MiniDisp[i].SetCameraGroup(m_RInfo[i].CameraGroup);
            }
            if (ctrlGroupAssignment != null && m_RInfo[m_nMainWindowCamera] != null)
                ctrlGroupAssignment.SetGroup(m_RInfo[m_nMainWindowCamera].CameraGroup);
        }

        void UpdateFilenameDisplay()
        {
            RecChannelInfo info = m_RInfo[m_nMainWindowCamera];
            bool bHasFile = info != null && !string.IsNullOrEmpty(info.szFilename);
            lblFilename.Text = bHasFile ? info.szFilename : "None";
            btnPlay.Enabled = bHasFile;
        }

        /// <summary>
        /// Marks the Full Screen button while a full-screen window is open, and shows each camera's recording state in it.
        /// </summary>
        private void timerUIFullScreen_Tick(object sender, EventArgs e)
        {
            bool bOn = m_FormFullDisplay != null && !m_FormFullDisplay.IsDisposed && m_FormFullDisplay.Visible;
            Color c = bOn ? Color.LightGreen : Color.Empty;
            if (tssbFullScreen.BackColor != c)
                tssbFullScreen.BackColor = c;
            for (int i = 0; bOn && i < m_FormFullDisplay.DisplayCount && i < m_nConnectedCameras; i++)
                m_FormFullDisplay.SetRecordingState(i, IsRecording(i));
        }
        #endregion
    }
}
