using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AxCVDISPLAYLib;
using System.Management;
using System.Threading;
using System.IO.Ports;
using LogicNP.CryptoLicensing;
using System.Security.Principal;
using System.Security.AccessControl;
using Gecko.PublicInterfaces;
using System.Net.Sockets;

namespace Gecko
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

     

 


        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.AcqTimer = new System.Windows.Forms.Timer(this.components);
            this._TimestampMetaDataToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_btnSave = new System.Windows.Forms.Button();
            this.toolTipMain = new System.Windows.Forms.ToolTip(this.components);
            this.tbVideoTitle = new System.Windows.Forms.TextBox();
            this.lblFilename = new System.Windows.Forms.Label();
            this.btnPlay = new System.Windows.Forms.Button();
            this.comboCompression = new ComboBoxCompression();
            this.btnRecord = new SplitButton();
            this.btnRecordMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.itemRecordAll = new System.Windows.Forms.ToolStripMenuItem();
            this.itemRecordCurrent = new System.Windows.Forms.ToolStripMenuItem();
            this.itemRecordGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.ImListRec = new System.Windows.Forms.ImageList(this.components);
            this.comboBoxRecordingType = new ComboBoxRecordingMode();
            this.ImListFullSc = new System.Windows.Forms.ImageList(this.components);
            this.ImListLED = new System.Windows.Forms.ImageList(this.components);
            this.groupCameraDisplay = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel1 = new RecordAwareFlowPanel();
            this.lblCurrentCam = new System.Windows.Forms.Label();
            this.labelFile = new System.Windows.Forms.Label();
            this.m_cvDisplay = new AxCVDISPLAYLib.AxCVdisplay();
            this.timerDumpEventBuffer = new System.Windows.Forms.Timer(this.components);
            this.labelVideoTitle = new System.Windows.Forms.Label();
            this.labelRecordingMode = new System.Windows.Forms.Label();
            this.labelCompressionType = new System.Windows.Forms.Label();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.statusStripCamera = new System.Windows.Forms.StatusStrip();
            this.toolStripLabelStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsstatusEvents = new System.Windows.Forms.ToolStripStatusLabel();
            this.panelTitle = new System.Windows.Forms.Panel();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbConnectConfigure = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbtnFolders = new System.Windows.Forms.ToolStripButton();
            this.tsbSession = new System.Windows.Forms.ToolStripButton();
            this.tsbVideoCodec = new System.Windows.Forms.ToolStripButton();
            this.tsbDiskSpace = new System.Windows.Forms.ToolStripButton();
            this.tsbDigitalIO = new System.Windows.Forms.ToolStripButton();
            this.tsbtnProcessEvents = new System.Windows.Forms.ToolStripButton();
            this.tsbtnCommandControl = new System.Windows.Forms.ToolStripButton();
            this.tsbGraticule = new System.Windows.Forms.ToolStripButton();
            this.tssbFullScreen = new System.Windows.Forms.ToolStripSplitButton();
            this.tsmiSingleFullScreen = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDualFullScreen = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiQuadFullScreen = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiOctaFullScreen = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMatrixFullScreen = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbHelp = new System.Windows.Forms.ToolStripButton();
            this.tsbPassword = new System.Windows.Forms.ToolStripButton();
            this.tsbAbout = new System.Windows.Forms.ToolStripButton();
            this.tsbDOG = new System.Windows.Forms.ToolStripButton();
            this.btnDNA = new System.Windows.Forms.ToolStripButton();
            this.timerTimelapse = new System.Windows.Forms.Timer(this.components);
            this.timerStartupDelayActions = new System.Windows.Forms.Timer(this.components);
            this.timerHealthCheck = new System.Windows.Forms.Timer(this.components);
            this.timerUIFullScreen = new System.Windows.Forms.Timer(this.components);
            this.tsmiCustomFullscreen = new System.Windows.Forms.ToolStripMenuItem();
            this.btnRecordMenu.SuspendLayout();
            this.groupCameraDisplay.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_cvDisplay)).BeginInit();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.statusStripCamera.SuspendLayout();
            this.panelTitle.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // AcqTimer
            // 
            this.AcqTimer.Interval = 1000;
            this.AcqTimer.Tick += new System.EventHandler(this.AcqTimer_Tick);
            // 
            // _TimestampMetaDataToolTip
            // 
            this._TimestampMetaDataToolTip.IsBalloon = true;
            // 
            // m_btnSave
            // 
            this.m_btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnSave.Enabled = false;
            this.m_btnSave.Image = ((System.Drawing.Image)(resources.GetObject("m_btnSave.Image")));
            this.m_btnSave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_btnSave.Location = new System.Drawing.Point(680, 542);
            this.m_btnSave.Name = "m_btnSave";
            this.m_btnSave.Size = new System.Drawing.Size(95, 38);
            this.m_btnSave.TabIndex = 14;
            this.m_btnSave.Text = "Snap Image";
            this._TimestampMetaDataToolTip.SetToolTip(this.m_btnSave, "Acquire and Save a single BMP image");
            this.m_btnSave.UseVisualStyleBackColor = true;
            this.m_btnSave.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.m_btnSave.Click += new System.EventHandler(this.m_btnSave_Click);
            // 
            // tbVideoTitle
            // 
            this.tbVideoTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbVideoTitle.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbVideoTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.helpProvider1.SetHelpKeyword(this.tbVideoTitle, "21");
            this.helpProvider1.SetHelpNavigator(this.tbVideoTitle, System.Windows.Forms.HelpNavigator.TopicId);
            this.tbVideoTitle.Location = new System.Drawing.Point(2, 8);
            this.tbVideoTitle.MaxLength = 64;
            this.tbVideoTitle.MinimumSize = new System.Drawing.Size(4, 20);
            this.tbVideoTitle.Name = "tbVideoTitle";
            this.helpProvider1.SetShowHelp(this.tbVideoTitle, true);
            this.tbVideoTitle.Size = new System.Drawing.Size(245, 15);
            this.tbVideoTitle.TabIndex = 2;
            this.tbVideoTitle.Text = "CapturedVideo";
            this.toolTipMain.SetToolTip(this.tbVideoTitle, "Specifies the short title for the video");
            this.tbVideoTitle.TextChanged += new System.EventHandler(this.tbVideoTitle_TextChanged);
            // 
            // lblFilename
            // 
            this.lblFilename.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFilename.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblFilename.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFilename.Location = new System.Drawing.Point(249, 548);
            this.lblFilename.Name = "lblFilename";
            this.lblFilename.Size = new System.Drawing.Size(425, 23);
            this.lblFilename.TabIndex = 61;
            this.lblFilename.Text = "None";
            this.lblFilename.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTipMain.SetToolTip(this.lblFilename, "This is the last completed video file");
            // 
            // btnPlay
            // 
            this.btnPlay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPlay.BackColor = System.Drawing.SystemColors.Control;
            this.btnPlay.Enabled = false;
            this.btnPlay.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.btnPlay.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.btnPlay.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.btnPlay.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnPlay.Image = ((System.Drawing.Image)(resources.GetObject("btnPlay.Image")));
            this.btnPlay.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnPlay.Location = new System.Drawing.Point(781, 542);
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnPlay.Size = new System.Drawing.Size(95, 38);
            this.btnPlay.TabIndex = 13;
            this.btnPlay.Text = "Replay";
            this.toolTipMain.SetToolTip(this.btnPlay, "Play this recorded file");
            this.btnPlay.UseVisualStyleBackColor = false;
            this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
            // 
            // comboCompression
            // 
            this.comboCompression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.comboCompression.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboCompression.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboCompression.FormattingEnabled = true;
            this.helpProvider1.SetHelpKeyword(this.comboCompression, "21");
            this.helpProvider1.SetHelpNavigator(this.comboCompression, System.Windows.Forms.HelpNavigator.TopicId);
            this.comboCompression.ItemHeight = 32;
            this.comboCompression.Location = new System.Drawing.Point(676, 23);
            this.comboCompression.Name = "comboCompression";
            this.helpProvider1.SetShowHelp(this.comboCompression, true);
            this.comboCompression.Size = new System.Drawing.Size(210, 38);
            this.comboCompression.TabIndex = 4;
            this.toolTipMain.SetToolTip(this.comboCompression, "Select the video output type");
            this.comboCompression.SelectedIndexChanged += new System.EventHandler(this.comboCompression_SelectedIndexChanged);
            // 
            // btnRecord
            // 
            this.btnRecord.AutoSize = true;
            this.btnRecord.BackColor = System.Drawing.SystemColors.ControlDark;
            this.btnRecord.ContextMenuStrip = this.btnRecordMenu;
            this.btnRecord.Enabled = false;
            this.btnRecord.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.helpProvider1.SetHelpKeyword(this.btnRecord, "21");
            this.helpProvider1.SetHelpNavigator(this.btnRecord, System.Windows.Forms.HelpNavigator.TopicId);
            this.btnRecord.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnRecord.ImageIndex = 0;
            this.btnRecord.ImageList = this.ImListRec;
            this.btnRecord.Location = new System.Drawing.Point(4, 18);
            this.btnRecord.Name = "btnRecord";
            this.btnRecord.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.helpProvider1.SetShowHelp(this.btnRecord, true);
            this.btnRecord.Size = new System.Drawing.Size(183, 48);
            this.btnRecord.SplitMenuStrip = this.btnRecordMenu;
            this.btnRecord.TabIndex = 1;
            this.btnRecord.Text = "Not Ready";
            this.btnRecord.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTipMain.SetToolTip(this.btnRecord, "Start/Stop recording or Arm/Disarm the Event Trigger on all or selected camera");
            this.btnRecord.UseVisualStyleBackColor = false;
            this.btnRecord.Click += new System.EventHandler(this.btnRecord_Click);
            // 
            // btnRecordMenu
            // 
            this.btnRecordMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.itemRecordAll,
            this.itemRecordCurrent,
            this.itemRecordGroup});
            this.btnRecordMenu.Name = "btnRecordMenu";
            this.btnRecordMenu.Size = new System.Drawing.Size(180, 72);
            // 
            // itemRecordAll
            // 
            this.itemRecordAll.AutoSize = false;
            this.itemRecordAll.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.itemRecordAll.Name = "itemRecordAll";
            this.itemRecordAll.Size = new System.Drawing.Size(158, 22);
            this.itemRecordAll.Text = "All Cameras";
            this.itemRecordAll.Click += new System.EventHandler(this.itemRecordAll_Click);
            // 
            // itemRecordCurrent
            // 
            this.itemRecordCurrent.AutoSize = false;
            this.itemRecordCurrent.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.itemRecordCurrent.Name = "itemRecordCurrent";
            this.itemRecordCurrent.Size = new System.Drawing.Size(158, 22);
            this.itemRecordCurrent.Text = "Current Camera";
            this.itemRecordCurrent.Click += new System.EventHandler(this.itemRecordCurrent_Click);
            // 
            // itemRecordGroup
            // 
            this.itemRecordGroup.AutoSize = false;
            this.itemRecordGroup.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.itemRecordGroup.Name = "itemRecordGroup";
            this.itemRecordGroup.Size = new System.Drawing.Size(179, 24);
            this.itemRecordGroup.Text = "Current Group";
            this.itemRecordGroup.Click += new System.EventHandler(this.itemRecordGroup_Click);
            // 
            // ImListRec
            // 
            this.ImListRec.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ImListRec.ImageStream")));
            this.ImListRec.TransparentColor = System.Drawing.Color.Transparent;
            this.ImListRec.Images.SetKeyName(0, "RecordInactive_32.png");
            this.ImListRec.Images.SetKeyName(1, "RecordStart_32.png");
            this.ImListRec.Images.SetKeyName(2, "RecordStop_32.png");
            // 
            // comboBoxRecordingType
            // 
            this.comboBoxRecordingType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxRecordingType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxRecordingType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxRecordingType.FormattingEnabled = true;
            this.helpProvider1.SetHelpKeyword(this.comboBoxRecordingType, "22");
            this.helpProvider1.SetHelpNavigator(this.comboBoxRecordingType, System.Windows.Forms.HelpNavigator.TopicId);
            this.comboBoxRecordingType.ItemHeight = 32;
            this.comboBoxRecordingType.Location = new System.Drawing.Point(449, 23);
            this.comboBoxRecordingType.Name = "comboBoxRecordingType";
            this.helpProvider1.SetShowHelp(this.comboBoxRecordingType, true);
            this.comboBoxRecordingType.Size = new System.Drawing.Size(224, 38);
            this.comboBoxRecordingType.TabIndex = 3;
            this.toolTipMain.SetToolTip(this.comboBoxRecordingType, "Set the recording type to be used");
            this.comboBoxRecordingType.SelectedIndexChanged += new System.EventHandler(this.comboBoxRecordingType_SelectedIndexChanged);
            // 
            // ImListFullSc
            // 
            this.ImListFullSc.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ImListFullSc.ImageStream")));
            this.ImListFullSc.TransparentColor = System.Drawing.Color.Transparent;
            this.ImListFullSc.Images.SetKeyName(0, "full_screen_16.png");
            this.ImListFullSc.Images.SetKeyName(1, "full_screen_on_16.png");
            // 
            // ImListLED
            // 
            this.ImListLED.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ImListLED.ImageStream")));
            this.ImListLED.TransparentColor = System.Drawing.Color.Transparent;
            this.ImListLED.Images.SetKeyName(0, "RedLEDOff.png");
            this.ImListLED.Images.SetKeyName(1, "RedLEDOn.png");
            // 
            // groupCameraDisplay
            // 
            this.groupCameraDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupCameraDisplay.Controls.Add(this.flowLayoutPanel1);
            this.groupCameraDisplay.Controls.Add(this.lblFilename);
            this.groupCameraDisplay.Controls.Add(this.btnPlay);
            this.groupCameraDisplay.Controls.Add(this.labelFile);
            this.groupCameraDisplay.Controls.Add(this.m_cvDisplay);
            this.groupCameraDisplay.Controls.Add(this.m_btnSave);
            this.groupCameraDisplay.Location = new System.Drawing.Point(3, 72);
            this.groupCameraDisplay.Name = "groupCameraDisplay";
            this.groupCameraDisplay.Size = new System.Drawing.Size(883, 586);
            this.groupCameraDisplay.TabIndex = 31;
            this.groupCameraDisplay.TabStop = false;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.lblCurrentCam);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 16);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(176, 567);
            this.flowLayoutPanel1.TabIndex = 62;
            // 
            // lblCurrentCam
            // 
            this.lblCurrentCam.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCurrentCam.Location = new System.Drawing.Point(3, 0);
            this.lblCurrentCam.Name = "lblCurrentCam";
            this.lblCurrentCam.Size = new System.Drawing.Size(173, 23);
            this.lblCurrentCam.TabIndex = 0;
            this.lblCurrentCam.Text = "Camera";
            this.lblCurrentCam.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelFile
            // 
            this.labelFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelFile.AutoSize = true;
            this.labelFile.Location = new System.Drawing.Point(188, 553);
            this.labelFile.Name = "labelFile";
            this.labelFile.Size = new System.Drawing.Size(49, 13);
            this.labelFile.TabIndex = 53;
            this.labelFile.Text = "Last File:";
            // 
            // m_cvDisplay
            // 
            this.m_cvDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cvDisplay.Location = new System.Drawing.Point(185, 19);
            this.m_cvDisplay.Name = "m_cvDisplay";
            this.m_cvDisplay.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("m_cvDisplay.OcxState")));
            this.m_cvDisplay.Size = new System.Drawing.Size(691, 519);
            this.m_cvDisplay.TabIndex = 0;
            // 
            // timerDumpEventBuffer
            // 
            this.timerDumpEventBuffer.Tick += new System.EventHandler(this.timerDumpEventBuffer_Tick);
            // 
            // labelVideoTitle
            // 
            this.labelVideoTitle.AutoSize = true;
            this.labelVideoTitle.Location = new System.Drawing.Point(193, 7);
            this.labelVideoTitle.Name = "labelVideoTitle";
            this.labelVideoTitle.Size = new System.Drawing.Size(92, 13);
            this.labelVideoTitle.TabIndex = 39;
            this.labelVideoTitle.Text = "Master Video Title";
            // 
            // labelRecordingMode
            // 
            this.labelRecordingMode.AutoSize = true;
            this.labelRecordingMode.Location = new System.Drawing.Point(446, 7);
            this.labelRecordingMode.Name = "labelRecordingMode";
            this.labelRecordingMode.Size = new System.Drawing.Size(86, 13);
            this.labelRecordingMode.TabIndex = 55;
            this.labelRecordingMode.Text = "Recording Mode";
            this.labelRecordingMode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // labelCompressionType
            // 
            this.labelCompressionType.AutoSize = true;
            this.labelCompressionType.Location = new System.Drawing.Point(673, 7);
            this.labelCompressionType.Name = "labelCompressionType";
            this.labelCompressionType.Size = new System.Drawing.Size(96, 13);
            this.labelCompressionType.TabIndex = 57;
            this.labelCompressionType.Text = "Output Video Type";
            this.labelCompressionType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitContainer1.Location = new System.Drawing.Point(0, 70);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.splitContainer1.Panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.splitContainer1.Panel1MinSize = 100;
            this.splitContainer1.Panel2.Controls.Add(this.statusStripCamera);
            this.splitContainer1.Panel2.Controls.Add(this.panelTitle);
            this.splitContainer1.Panel2.Controls.Add(this.comboCompression);
            this.splitContainer1.Panel2.Controls.Add(this.groupCameraDisplay);
            this.splitContainer1.Panel2.Controls.Add(this.labelCompressionType);
            this.splitContainer1.Panel2.Controls.Add(this.btnRecord);
            this.splitContainer1.Panel2.Controls.Add(this.labelVideoTitle);
            this.splitContainer1.Panel2.Controls.Add(this.comboBoxRecordingType);
            this.splitContainer1.Panel2.Controls.Add(this.labelRecordingMode);
            this.splitContainer1.Panel2MinSize = minWidth;
            this.splitContainer1.Size = new System.Drawing.Size(1064, 689);
            this.splitContainer1.SplitterDistance = 167;
            this.splitContainer1.TabIndex = 58;
            this.splitContainer1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer1_SplitterMoved);
            // 
            // statusStripCamera
            // 
            this.statusStripCamera.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelStatus,
            this.tsstatusEvents});
            this.statusStripCamera.Location = new System.Drawing.Point(0, 661);
            this.statusStripCamera.Name = "statusStripCamera";
            this.statusStripCamera.Size = new System.Drawing.Size(889, 24);
            this.statusStripCamera.TabIndex = 61;
            this.statusStripCamera.Text = "statusStrip1";
            // 
            // toolStripLabelStatus
            // 
            this.toolStripLabelStatus.Name = "toolStripLabelStatus";
            this.toolStripLabelStatus.Size = new System.Drawing.Size(822, 19);
            this.toolStripLabelStatus.Spring = true;
            this.toolStripLabelStatus.Text = "Initialising"; 
            // 
            // tsstatusEvents
            // 
            this.tsstatusEvents.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.tsstatusEvents.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
            this.tsstatusEvents.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsstatusEvents.Enabled = false;
            this.tsstatusEvents.Name = "tsstatusEvents";
			this.tsstatusEvents.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.tsstatusEvents.Size = new System.Drawing.Size(52, 19);
            this.tsstatusEvents.Text = "EVENTS";
			this.tsstatusEvents.ToolTipText = "Will be Green when Events are active, RED if events improperly configured";
            // 
            // panelTitle
            // 
            this.panelTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelTitle.BackColor = System.Drawing.SystemColors.Window;
            this.panelTitle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelTitle.Controls.Add(this.tbVideoTitle);
            this.panelTitle.Location = new System.Drawing.Point(190, 23);
            this.panelTitle.Name = "panelTitle";
            this.panelTitle.Size = new System.Drawing.Size(253, 38);
            this.panelTitle.TabIndex = 60;
            // 
            // helpProvider1
            // 
            this.helpProvider1.HelpNamespace = "Gecko.chm";
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.Color.White;
            this.toolStrip1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("toolStrip1.BackgroundImage")));
            this.toolStrip1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.helpProvider1.SetHelpKeyword(this.toolStrip1, "17");
            this.helpProvider1.SetHelpNavigator(this.toolStrip1, System.Windows.Forms.HelpNavigator.TopicId);
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(48, 48);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbConnectConfigure,
            this.toolStripSeparator1,
            this.tsbtnFolders,
            this.tsbSession,
            this.tsbVideoCodec,
            this.tsbDiskSpace,
            this.tsbDigitalIO,
            this.tsbtnProcessEvents,
            this.tsbtnCommandControl,
            this.tsbGraticule,
            this.tssbFullScreen,
            this.tsbSettings,
            this.toolStripSeparator3,
            this.tsbHelp,
            this.tsbPassword,
            this.tsbAbout,
            this.tsbDOG,
            this.btnDNA});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.helpProvider1.SetShowHelp(this.toolStrip1, true);
            this.toolStrip1.Size = new System.Drawing.Size(1064, 70);
            this.toolStrip1.TabIndex = 38;
            this.toolStrip1.Text = "Tools";
            this.toolStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStrip1_ItemClicked);
            // 
            // tsbConnectConfigure
            // 
            this.tsbConnectConfigure.Image = ((System.Drawing.Image)(resources.GetObject("tsbConnectConfigure.Image")));
            this.tsbConnectConfigure.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbConnectConfigure.Name = "tsbConnectConfigure";
            this.tsbConnectConfigure.Size = new System.Drawing.Size(85, 67);
            this.tsbConnectConfigure.Text = "Camera Setup";
            this.tsbConnectConfigure.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.tsbConnectConfigure.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbConnectConfigure.ToolTipText = "Adjust camera settings to set up the system and start/stop acquisition.";
            this.tsbConnectConfigure.Click += new System.EventHandler(this.tsbConnectConfigure_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 70);
            // 
            // tsbtnFolders
            // 
            this.tsbtnFolders.Image = ((System.Drawing.Image)(resources.GetObject("tsbtnFolders.Image")));
            this.tsbtnFolders.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbtnFolders.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnFolders.Name = "tsbtnFolders";
            this.tsbtnFolders.Size = new System.Drawing.Size(85, 67);
            this.tsbtnFolders.Text = "Output Folder";
            this.tsbtnFolders.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.tsbtnFolders.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbtnFolders.ToolTipText = "Change the output path for recorded video";
            this.tsbtnFolders.Click += new System.EventHandler(this.tsbtnFolders_Click);
            // 
            // tsbSession
            // 
            this.tsbSession.Image = ((System.Drawing.Image)(resources.GetObject("tsbSession.Image")));
            this.tsbSession.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbSession.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSession.Name = "tsbSession";
            this.tsbSession.Size = new System.Drawing.Size(104, 67);
            this.tsbSession.Text = "Recording Modes";
            this.tsbSession.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.tsbSession.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbSession.ToolTipText = "Change the recording configuration options for each recording type";
            this.tsbSession.Click += new System.EventHandler(this.tsbSession_Click);
            // 
            // tsbVideoCodec
            // 
            this.tsbVideoCodec.Image = ((System.Drawing.Image)(resources.GetObject("tsbVideoCodec.Image")));
            this.tsbVideoCodec.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbVideoCodec.Name = "tsbVideoCodec";
            this.tsbVideoCodec.Size = new System.Drawing.Size(81, 67);
            this.tsbVideoCodec.Text = "Compression";
            this.tsbVideoCodec.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbVideoCodec.ToolTipText = "Select the Video compression method when using DirectShow codecs";
            this.tsbVideoCodec.Click += new System.EventHandler(this.tsbVideoCodec_Click);
            // 
            // tsbDiskSpace
            // 
            this.tsbDiskSpace.Image = ((System.Drawing.Image)(resources.GetObject("tsbDiskSpace.Image")));
            this.tsbDiskSpace.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbDiskSpace.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDiskSpace.Name = "tsbDiskSpace";
            this.tsbDiskSpace.Size = new System.Drawing.Size(67, 67);
            this.tsbDiskSpace.Text = "Disk Space";
            this.tsbDiskSpace.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbDiskSpace.ToolTipText = "Show the free disk space on the PC";
            this.tsbDiskSpace.Click += new System.EventHandler(this.tsbDiskSpace_Click);
			// 
            // tsbDigitalIO
            //
            this.tsbDigitalIO.AutoSize = false;
            this.tsbDigitalIO.Image = ((System.Drawing.Image)(resources.GetObject("tsbDigitalIO.Image")));
            this.tsbDigitalIO.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDigitalIO.Name = "tsbDigitalIO";
			this.tsbDigitalIO.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.tsbDigitalIO.Size = new System.Drawing.Size(67, 67);
            this.tsbDigitalIO.Text = "Digital IO";
            this.tsbDigitalIO.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbDigitalIO.ToolTipText = "Change IO trigger settings";
            this.tsbDigitalIO.Click += new System.EventHandler(this.tsbDigitalIO_Click);
			// 
            // tsbtnProcessEvents
            // 
            this.tsbtnProcessEvents.AutoSize = false;
            this.tsbtnProcessEvents.Image = ((System.Drawing.Image)(resources.GetObject("tsbtnProcessEvents.Image")));
            this.tsbtnProcessEvents.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnProcessEvents.Name = "tsbtnProcessEvents";
            this.tsbtnProcessEvents.Size = new System.Drawing.Size(67, 67);
            this.tsbtnProcessEvents.Text = "Events";
            this.tsbtnProcessEvents.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbtnProcessEvents.ToolTipText = "Configure applications to be launched when recording starts and stops";
            this.tsbtnProcessEvents.Click += new System.EventHandler(this.tsbtnProcessEvents_Click);
            // 
            // tsbtnCommandControl
            // 
            this.tsbtnCommandControl.AutoSize = false;
            this.tsbtnCommandControl.Image = ((System.Drawing.Image)(resources.GetObject("tsbtnCommandControl.Image")));
            this.tsbtnCommandControl.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnCommandControl.Name = "tsbtnCommandControl";
            this.tsbtnCommandControl.Size = new System.Drawing.Size(67, 67);
            this.tsbtnCommandControl.Text = "Control";
            this.tsbtnCommandControl.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbtnCommandControl.ToolTipText = "Configure Recording Control via Socket communications";
            this.tsbtnCommandControl.Click += new System.EventHandler(this.tsbtnCommandControl_Click);
            // 
            // tsbGraticule
            // 
            this.tsbGraticule.AutoSize = false;
            this.tsbGraticule.Image = ((System.Drawing.Image)(resources.GetObject("tsbGraticule.Image")));
            this.tsbGraticule.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbGraticule.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbGraticule.Name = "tsbGraticule";
            this.tsbGraticule.Size = new System.Drawing.Size(67, 67);
            this.tsbGraticule.Text = "Graticule";
            this.tsbGraticule.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.tsbGraticule.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbGraticule.ToolTipText = "Adjust the misc application settings";
            this.tsbGraticule.Visible = false;
            this.tsbGraticule.Click += new System.EventHandler(this.tsbGraticule_Click);
            // 
            // tssbFullScreen
            // 
            this.tssbFullScreen.DropDownButtonWidth = 16;
            this.tssbFullScreen.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSingleFullScreen,
            this.tsmiDualFullScreen,
            this.tsmiQuadFullScreen,
            this.tsmiOctaFullScreen,
            this.tsmiMatrixFullScreen,
            this.tsmiCustomFullscreen});
            this.tssbFullScreen.Image = ((System.Drawing.Image)(resources.GetObject("tssbFullScreen.Image")));
            this.tssbFullScreen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tssbFullScreen.Name = "tssbFullScreen";
            this.tssbFullScreen.Size = new System.Drawing.Size(85, 67);
            this.tssbFullScreen.Text = "Full Screen";
            this.tssbFullScreen.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tssbFullScreen.ToolTipText = "Open a Full Screen window";
            this.tssbFullScreen.ButtonClick += new System.EventHandler(this.tssbFullScreen_ButtonClick);
            // 
            // tsmiSingleFullScreen
            // 
            this.tsmiSingleFullScreen.Checked = true;
            this.tsmiSingleFullScreen.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsmiSingleFullScreen.Image = ((System.Drawing.Image)(resources.GetObject("tsmiSingleFullScreen.Image")));
            this.tsmiSingleFullScreen.Name = "tsmiSingleFullScreen";
            this.tsmiSingleFullScreen.Size = new System.Drawing.Size(155, 22);
            this.tsmiSingleFullScreen.Text = "Single Camera";
            this.tsmiSingleFullScreen.Click += new System.EventHandler(this.tsmiSingleFullScreen_Click);
            // 
            // tsmiDualFullScreen
            // 
            this.tsmiDualFullScreen.Image = ((System.Drawing.Image)(resources.GetObject("tsmiDualFullScreen.Image")));
            this.tsmiDualFullScreen.Name = "tsmiDualFullScreen";
            this.tsmiDualFullScreen.Size = new System.Drawing.Size(155, 22);
            this.tsmiDualFullScreen.Text = "Dual Camera";
            this.tsmiDualFullScreen.Click += new System.EventHandler(this.tsmiDualFullScreen_Click);
            // 
            // tsmiQuadFullScreen
            // 
            this.tsmiQuadFullScreen.Image = ((System.Drawing.Image)(resources.GetObject("tsmiQuadFullScreen.Image")));
            this.tsmiQuadFullScreen.Name = "tsmiQuadFullScreen";
            this.tsmiQuadFullScreen.Size = new System.Drawing.Size(155, 22);
            this.tsmiQuadFullScreen.Text = "Quad Camera";
            this.tsmiQuadFullScreen.Click += new System.EventHandler(this.tsmiQuadFullScreen_Click);
            // 
            // tsmiOctaFullScreen
            // 
            this.tsmiOctaFullScreen.Image = ((System.Drawing.Image)(resources.GetObject("tsmiOctaFullScreen.Image")));
            this.tsmiOctaFullScreen.Name = "tsmiOctaFullScreen";
            this.tsmiOctaFullScreen.Size = new System.Drawing.Size(155, 22);
            this.tsmiOctaFullScreen.Text = "Eight Camera";
            this.tsmiOctaFullScreen.Click += new System.EventHandler(this.tsmiOctaFullScreen_Click);
            // 
            // tsmiMatrixFullScreen
            // 
            this.tsmiMatrixFullScreen.Image = ((System.Drawing.Image)(resources.GetObject("tsmiMatrixFullScreen.Image")));
            this.tsmiMatrixFullScreen.Name = "tsmiMatrixFullScreen";
            this.tsmiMatrixFullScreen.Size = new System.Drawing.Size(155, 22);
            this.tsmiMatrixFullScreen.Text = "Sixteen Camera";
            this.tsmiMatrixFullScreen.Click += new System.EventHandler(this.tsmiMatrixFullScreen_Click);
            // 
            // tsmiCustomFullscreen
			//
			this.tsmiCustomFullscreen.Image = ((System.Drawing.Image)(resources.GetObject("tsmiCustomFullscreen.Image")));
			this.tsmiCustomFullscreen.Name = "tsmiCustomFullscreen";
			this.tsmiCustomFullscreen.Size = new System.Drawing.Size(187, 54);
			this.tsmiCustomFullscreen.Text = "Custom Layout";
			this.tsmiCustomFullscreen.Click += new System.EventHandler(this.tsmiCustomFullscreen_Click);
            // 
            // tsbSettings
            // 
            this.tsbSettings.AutoSize = false;
            this.tsbSettings.Image = ((System.Drawing.Image)(resources.GetObject("tsbSettings.Image")));
            this.tsbSettings.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSettings.Name = "tsbSettings";
            this.tsbSettings.Size = new System.Drawing.Size(67, 67);
            this.tsbSettings.Text = "Settings";
            this.tsbSettings.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.tsbSettings.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbSettings.ToolTipText = "Adjust the misc application settings";
            this.tsbSettings.Click += new System.EventHandler(this.tsbSettings_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 70);
            // 
            // tsbHelp
            // 
            this.tsbHelp.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsbHelp.Image = ((System.Drawing.Image)(resources.GetObject("tsbHelp.Image")));
            this.tsbHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbHelp.Name = "tsbHelp";
            this.tsbHelp.Size = new System.Drawing.Size(52, 67);
            this.tsbHelp.Text = "Help";
            this.tsbHelp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbHelp.Click += new System.EventHandler(this.tsbHelp_Click);
            // 
            // tsbPassword
            // 
            this.tsbPassword.Image = ((System.Drawing.Image)(resources.GetObject("tsbPassword.Image")));
            this.tsbPassword.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbPassword.Name = "tsbPassword";
            this.tsbPassword.Size = new System.Drawing.Size(61, 67);
            this.tsbPassword.Text = "Password";
            this.tsbPassword.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbPassword.Visible = false;
            this.tsbPassword.Click += new System.EventHandler(this.tsbPassword_Click);
            // 
            // tsbAbout
            // 
            this.tsbAbout.Image = ((System.Drawing.Image)(resources.GetObject("tsbAbout.Image")));
            this.tsbAbout.ImageTransparentColor = System.Drawing.Color.White;
            this.tsbAbout.Name = "tsbAbout";
            this.tsbAbout.Size = new System.Drawing.Size(52, 67);
            this.tsbAbout.Text = "About";
            this.tsbAbout.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbAbout.ToolTipText = "About this version of Gecko and License Application";
            this.tsbAbout.Click += new System.EventHandler(this.tsbAbout_Click);
            // 
            // tsbDOG
            // 
            this.tsbDOG.Image = ((System.Drawing.Image)(resources.GetObject("tsbDOG.Image")));
            this.tsbDOG.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDOG.Name = "tsbDOG";
            this.tsbDOG.Size = new System.Drawing.Size(52, 67);
            this.tsbDOG.Text = "DOG";
            this.tsbDOG.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbDOG.Visible = false;
            this.tsbDOG.Click += new System.EventHandler(this.tsbDOG_Click);
            // 
            // btnDNA
			//
			this.btnDNA.Enabled = false;
            this.btnDNA.Image = ((System.Drawing.Image)(resources.GetObject("btnDNA.Image")));
            this.btnDNA.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDNA.Name = "btnDNA";
            this.btnDNA.Size = new System.Drawing.Size(52, 67);
            this.btnDNA.Text = "DNA";
            this.btnDNA.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnDNA.ToolTipText = "Configure the DNA settings";
            this.btnDNA.Visible = false;
            // 
            // timerTimelapse
            // 
            this.timerTimelapse.Tick += new System.EventHandler(this.timerTimelapse_Tick);
            this.timerStartupDelayActions.Interval = 2000;
            // 
            // timerHealthCheck
            // 
            this.timerHealthCheck.Enabled = true;
            this.timerHealthCheck.Interval = 2000;
            this.timerHealthCheck.Tick += new System.EventHandler(this.timerHealthCheck_Tick);
            // 
            // timerUIFullScreen
            // 
            this.timerUIFullScreen.Enabled = true;
            this.timerUIFullScreen.Interval = 500;
            this.timerUIFullScreen.Tick += new System.EventHandler(this.timerUIFullScreen_Tick);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1064, 762);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip1);
            this.HelpButton = true;
            this.helpProvider1.SetHelpKeyword(this, "3");
            this.helpProvider1.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.TopicId);
            this.helpProvider1.SetHelpString(this, "Gecko Main window");
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(960, 695);
            this.Name = "Form1";
            this.helpProvider1.SetShowHelp(this, true);
            this.Text = "Gecko GigE Recorder";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.btnRecordMenu.ResumeLayout(false);
            this.groupCameraDisplay.ResumeLayout(false);
            this.groupCameraDisplay.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_cvDisplay)).EndInit();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.statusStripCamera.ResumeLayout(false);
            this.statusStripCamera.PerformLayout();
            this.panelTitle.ResumeLayout(false);
            this.panelTitle.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
