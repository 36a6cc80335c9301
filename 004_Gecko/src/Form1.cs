namespace Gecko
{
	using Microsoft.Win32;
	using System;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.IO;
	using System.Threading;
	using System.Windows.Forms;
	using System.Linq;
	using Gecko.Codecs;

	public partial class Form1 : Form
	{
		#region Form-level handlers

		private void Form1_Load(object sender, EventArgs e)
		{
			Cursor = Cursors.WaitCursor;

			// Init debug logger
			if (Gecko.Properties.Settings.Default.bDebugLogging) { EventLogger.StartLogger(); }
			EventLogger.LogMsg("Form Load...", EventLogger.EVENTTYPE.INFO);

			// Splash screen to display during load
			FormSplash splash = new FormSplash();
			splash.Show();
			SplashWindow.Current.Hide(this);
			Application.DoEvents();

			// Create the controls for the camera controls...
			EventLogger.LogMsg("Create Camera Controls...", EventLogger.EVENTTYPE.INFO);
			ExposureControl = new ctrlExposure(_exposureUpdatedHandler, _autoexposureConfigHandler);
			GainControl = new ctrlGain(_gainUpdateHandler);
			
			CustomControl = new ctrlUserSlider(_customUpdateHandler);
			CustomControl2 = new ctrlUserTickbox(_customTBUpdateHandler);
			ctrlGroupAssignment = new ctrlGroup();
			ctrlSchedule1 = new ctrlSchedule();

			FramerateControl = new ctrlFramerate(_FramerateUpdateHandler);
			ManualTriggerControl = new ctrlTrigger(_ManualTriggerUpdateHandler);
			
			//... and add them to the right places in the UI.

			EventLogger.LogMsg("Add Camera Controls to flow panel...", EventLogger.EVENTTYPE.INFO);
			flowLayoutPanel1.Controls.Add(GainControl); //Gain first
			flowLayoutPanel1.Controls.Add(ManualTriggerControl);
			flowLayoutPanel1.Controls.Add(ExposureControl); //Exposure second

			if (Gecko.Properties.Settings.Default.bCustomNodeEnable) //Customer Controls (note old user.fff files will not be updated to this during upgrade)
				flowLayoutPanel1.Controls.Add(CustomControl);
			if (Gecko.Properties.Settings.Default.bCustomNodeEnable2) //Customer Controls2
				flowLayoutPanel1.Controls.Add(CustomControl2);

			if (Gecko.Properties.Settings.Default.bShowGroupControl) //Recording group LED selection
				flowLayoutPanel1.Controls.Add(ctrlGroupAssignment);

			if (Gecko.Properties.Settings.Default.bShowScheduleControl)
				flowLayoutPanel1.Controls.Add(ctrlSchedule1);

			flowLayoutPanel1.Controls.Add(FramerateControl);
			flowLayoutPanel1.SortControls();

			// Check License is valid
			splash.labelProgress.Text = "Checking License...";
			Thread.Sleep(100);
			EventLogger.LogMsg("Checking License...", EventLogger.EVENTTYPE.INFO);
			if (!GeckoLicManager.CheckLic())
			{
				EventLogger.LogMsg("License not valid - recording disabled", EventLogger.EVENTTYPE.WARN);
			}

			//// Set Recording Format so correct controls are visible in this list
			comboBoxRecordingType.CreateDefaultItems();

			//// Create list of compression methods.
			////    Do not set selection until after LoadMySettings() has returned
			comboCompression.CreateDefaultItems();

			m_cvDisplay.LeftButtonMode = CVDISPLAYLib.LeftButtonMode.LB_DRAWPOINT;

			m_cvDisplay.StatusImageSize = true;

			//// CVB: Should always default to DirectDraw output rather than GDI
			m_cvDisplay.DirectDrawEnabled = true;

			// Find any plugins in the Plugins directory
			splash.labelProgress.Text = "Finding plugins...";
			Application.DoEvents();
			Initialise_Plugins();

			//												CREATE FORMS
			splash.labelProgress.Text = "Creating Forms...";
			Application.DoEvents();
			m_FormSetup = new FormSystemSetup(this);
			EventLogger.LogMsg("Creating FormCodec...", EventLogger.EVENTTYPE.INFO);   //Form contructor cannot reliably contain LoadMySettings(), and we might want to recreate the form
			m_FormCodecs = new FormCodec(this);

			EventLogger.LogMsg("Creating Video Objects...", EventLogger.EVENTTYPE.INFO);
			splash.labelProgress.Text = "Creating objects...";
			Application.DoEvents();
			Thread.Sleep(100);
			bool bSuccess = CreateRecorderObjects();
			if (!bSuccess) { MessageBox.Show("Unable to create the recorder objects."); }

			//												LOAD SETTINGS
			//Load previous settings
			EventLogger.LogMsg("Loading Settings...", EventLogger.EVENTTYPE.INFO);
			splash.labelProgress.Text = "Loading Settings...";
			Application.DoEvents();
			Thread.Sleep(100);
			LoadMySettings();
			m_FormSetup.LoadMySettings();
			m_FormCodecs.LoadMySettings();

			m_formDiskSettings.szOutputPath = Gecko.Properties.Settings.Default.szDefaultFolderPath;
			m_formDiskSettings.StartMonitoring();

			FormPassword.SetKey(Gecko.Properties.Settings.Default.szAdminPassword);

			//Processing after recording has completed is managed by this object
			EventLogger.LogMsg("Loading Folder Settings...", EventLogger.EVENTTYPE.INFO);
			m_SettingsOutputFolders = new SettingsOutputFolders();
			m_SettingsOutputFolders.LoadSettings();

			//Processing when recording has been triggered is managed by this object
			EventLogger.LogMsg("Loading Process Handler Settings...", EventLogger.EVENTTYPE.INFO);
			// One process handler slot per camera up to the fixed maximum.
			m_ProcessHandler = new ProcessHandler(Constant.MAXIMUM_CAMERAS); //Static class definiting maximum number of cameras
			m_ProcessHandler.LoadSettings();

			for (int lp = 0; lp < Constant.MAXIMUM_CAMERAS; lp++)
			{
				m_OverlayTextDesc[lp] = FormSession.OverlayDesc();
			}
			m_OverlayEventInfo = FormSession.OverlayEventActive();

			this.Show();
			// Pumps messages for about 180 ms so the shown form lays out before the mini displays
			// take the panel's final width.
			for (int i = 1; i < 10; i++)
			{
				Thread.Sleep(20);
				Application.DoEvents();
			}

			Form_Load_CreateMiniDisplays();



			//												START TIMERS/TICKER THREAD
			EventLogger.LogMsg("Starting Gecko DNA...", EventLogger.EVENTTYPE.INFO);
			splash.labelProgress.Text = "Starting Gecko DNA...";
			Application.DoEvents();
			Thread.Sleep(100);

			//Start display running
			splash.labelProgress.Text = "Starting display...";
			Application.DoEvents();
			Thread.Sleep(100);
			try
			{
				// One extra ticker slot beyond the camera maximum, used alongside the per-camera
				// slots.
				m_DispTicker = new TickerThread(Constant.MAXIMUM_CAMERAS + 1);
				m_DispTicker.Start();
			}
			catch
			{
				EventLogger.LogMsg("Problem starting display ticker", EventLogger.EVENTTYPE.ERROR);
			}

			//														CONNECT TO CAMERAS
			if (m_FormSetup.cbAutoConnect.Checked)  //sometimes there is a compatibility issue with the exposure slider Exposure slider causes invalid cast.
			{
				splash.labelProgress.Text = "Opening cameras...";
				Application.DoEvents();
				Thread.Sleep(100);
				EventLogger.LogMsg("Autoconnect is set.  Connecting...", EventLogger.EVENTTYPE.INFO);
				OpenDefaultCam();
			}

			// Create Digital IO
			if (Gecko.Properties.Settings.Default.nDigitalIOMode == 1)
			{
				splash.labelProgress.Text = "Starting Digital IO...";
				Application.DoEvents();
				EventLogger.LogMsg("Creating Digital IO device...", EventLogger.EVENTTYPE.INFO);
				CameraControl ctrl = null;
				// Camera 0's control is passed only when present; with no camera connected the IO
				// device is created without one.
				if (m_RInfo[0] != null)
				{ ctrl = m_RInfo[0].CamCtrl; }
				if (!DigIO_Base.CreateDigIO(out m_DigitalIODevice, ctrl))
				{
					EventLogger.LogMsg("Failed to create Digital IO device.", EventLogger.EVENTTYPE.WARN);
				}
				else
				{
					//Initialising the DigitalIO handler
					m_DigitalIODevice.SetTriggerCallback(TriggerCallbackHandler);
					m_DigitalIODevice.SetNameChangeCallback(NumericNameCallbackHandler);
					m_DigitalIODevice.Init();				//create lines if required
					// Recording and health outputs start cleared so the IO lines do not show a
					// stale state.
					m_DigitalIODevice.SetRecordingState(false); //both reset when camera is connected and form is first loaded
					m_DigitalIODevice.SetHealthState(false);
					EventLogger.LogMsg("Created Digital IO device OK", EventLogger.EVENTTYPE.WARN);
				}
			}

			//Run the command listener
			if (m_SocketCtrl != null)
			{
				m_SocketCtrl.Command1Event = new SocketCommandControl.SocketCommandHandler(RecordingStartAllCommandHandler);
				m_SocketCtrl.Command2Event = new SocketCommandControl.SocketCommandHandler(RecordingStopAllCommandHandler);
				m_SocketCtrl.Command3Event = new SocketCommandControl.SocketCommandHandler(UpdateFilenameCommandHandler);
				m_SocketCtrl.Command4Event = new SocketCommandControl.SocketCommandHandler(EventTriggerCommandHandler);

				if (Gecko.Properties.Settings.Default.nSocketCtrlMode == 1)
				{
					EventLogger.LogMsg("m_SocketCtrl.DoServerStart() - starting.", EventLogger.EVENTTYPE.INFO);
					if (!m_SocketCtrl.DoServerStart())
					{
						EventLogger.LogMsg("m_SocketCtrl.DoServerStart() - failed.", EventLogger.EVENTTYPE.WARN);
					}
				}
			}

			MsgCommand1Event = new MsgCommandHandler(RecordingStartAllCommandHandler);
			MsgCommand2Event = new MsgCommandHandler(RecordingStopAllCommandHandler);
			MsgCommand4Event = new MsgCommandHandler(EventTriggerCommandHandler);

			//Setup Grouped recording mode
			ConfigureGroupAssignmentControl();

			try
			{
				// An out-of-range stored mode that SetMultiMode rejects falls back to recording
				// all cameras.
				SetMultiMode((MULTIRECORDINGMODE)Gecko.Properties.Settings.Default.nMultiCamMode);
			}
			catch
			{
				SetMultiMode(MULTIRECORDINGMODE.ALL_CAMERAS);
			}
			
			//Scheduled recordings
			try
			{
				EventLogger.LogMsg("ctrlSchedule1 Init", EventLogger.EVENTTYPE.WARN);
				// The schedule starts and stops single recordings through these handlers, so it
				// must be set up after the command handlers exist.
				ctrlSchedule1.Init(RecordingStartSingleCommandHandler, RecordingStopSingleCommandHandler);
				if (ctrlSchedule1.IsAnythingScheduledToStart())
				{
					toolStripLabelStatus.Text = "Recordings are scheduled";
				}
			}
			catch
			{
			}


			//Configure folder monitor
			EventLogger.LogMsg("Creating Folder Monitor...", EventLogger.EVENTTYPE.INFO);
			m_VFMonitor = new VideoFileMonitor();
			// Folders come from m_SettingsOutputFolders, which must be loaded earlier in this
			// method.
			m_VFMonitor.SetFoldersToWatch(m_SettingsOutputFolders.GetPathList());
			m_VFMonitor.Start();

			//Ready!
			splash.labelProgress.Text = "Ready!";
			Thread.Sleep(500);
			splash.Hide();
			Cursor = Cursors.Default;
			EventLogger.LogMsg("Gecko Main Form Load Completed.", EventLogger.EVENTTYPE.INFO);
		}
		private void Initialise_Plugins()
		{
			pluginHandler = new PluginManager(Path.Combine(Application.StartupPath, "Plugins"));

			// Add any found encoders to the compression dropdown menu
			CodecDllWrappers = pluginHandler.GetEncoderList();

			// With no encoder list, even the saved selected plugin is not added, and
			// nRecordingFileType keeps its stored value.
			if (CodecDllWrappers == null) return;

			CustomerCodecDllWrapper SelectedPlugin = PluginManager.ValidPluginExists(Properties.Settings.Default.SelectedCustomPlugin);
			if (SelectedPlugin != null)
			{
				Gecko.PublicInterfaces.CodecInformation codecInformation = SelectedPlugin.GetCodecInformation();
				int codecDropDownID = comboCompression.AddNewCompressionItem(codecInformation.CodecName, codecInformation.CodecShortDescription);
				// The dropdown id is the key into CustomCodecDictionary, so the compression mode
				// setting stored as nRecordingFileType refers to this id.
				pluginHandler.CustomCodecDictionary.Add(codecDropDownID, SelectedPlugin.LoadedDll);
				comboCompression.SetSelectedCompressionMode(codecDropDownID);
				Properties.Settings.Default.nRecordingFileType = codecDropDownID;

				// Remove the codecs that are not being used from the drop down to avoid dynamic reasigning of the ids based on user detection
				CodecDllWrappers.RemoveAt(CodecDllWrappers.FindIndex(codec => codec.LoadedDll == SelectedPlugin.LoadedDll));
			}

			// Apply the remaining detected codecs
			foreach (CustomerCodecDllWrapper codec in CodecDllWrappers)
			{
				Gecko.PublicInterfaces.CodecInformation codecInformation = codec.GetCodecInformation();
				int codecDropDownID = comboCompression.AddNewCompressionItem(codecInformation.CodecName, codecInformation.CodecShortDescription);
				pluginHandler.CustomCodecDictionary.Add(codecDropDownID, codec.LoadedDll);
			}
		}

		/// <summary>
		/// Creates a set of 10 mini display windows, suspends the form layout whilst
		/// these are created.
		/// 
		/// </summary>
		private void Form_Load_CreateMiniDisplays()
		{
			splitContainer1.Panel1.SuspendLayout();
			

			for (int lp = 0; lp < m_RInfo.Length; lp++)
			{
				try
				{
					int marginLeft = 2;
					int marginTop = 2;

					// Each mini display fills the panel width less 6 pixels but never drops below
					// minWidth, with height at 80% of width; for example width 200 gives height
					// 160 and a 162 pixel step between displays.
					int width = Math.Max(Gecko.Form1.minWidth, splitContainer1.Panel1.Width - 6);
					int gap = 2;
					int height = (int)(width * 0.8f);

					ctrlMiniDisplay item = new ctrlMiniDisplay(lp);
					item.Location = new System.Drawing.Point(marginLeft,marginTop + (lp * (height + gap)));
					item.Name = "ctrlMiniDisplay" + lp.ToString();
					item.Size = new System.Drawing.Size(width, height);

					item.RecordingStateChange += MiniDispStateChange;
					item.FullscreenChange += MiniDispFullscreenChange;
					item.MainscreenChange += MiniDispMainscreenChange;

					m_MiniDisp[lp] = item;
					splitContainer1.Panel1.Controls.Add(m_MiniDisp[lp]);
				}
				catch
				{
					// Stops creating on the first failure, so later entries of m_MiniDisp stay
					// null; users of m_MiniDisp check for null.
					break;
				}
			}
			splitContainer1.Panel1.ResumeLayout(false);

			UpdateUI_MiniDisplayPanel(Gecko.Properties.Settings.Default.nActiveCameras);
			UpdateUI_MiniDisplayPanelLayout();
			splitContainer1.Panel1.AutoScrollPosition = new System.Drawing.Point(0, 0);
		}
		private bool CreateRecorderObjects()
		{
			EventLogger.LogMsg("CreateRecorderObjects()", EventLogger.EVENTTYPE.INFO);
			if(m_RInfo == null)
			{
				EventLogger.LogMsg("RecInfo NULL", EventLogger.EVENTTYPE.WARN);
				return false;
			}

			//check whether objects already exist...
			for (int lp = 0; lp < m_RInfo.Length; lp++)
			{
				try
				{
					// Stops and destroys any recorder left from an earlier call so that recreating
					// does not leave the previous native object running.
					if (m_RInfo[lp].Recorder != null)
					{
						m_RInfo[lp].Recorder.Stop();
						m_RInfo[lp].Recorder.Destroy();
					}
				}
				catch //Object didnt exist.  Item was not destroyed properly
				{
					//Just Ignore this Dispose - the internal variable was possibly initialised incorrectly.
				}
			}


			// The encoder/recorder object
			for (int lp = 0; lp < m_RInfo.Length; lp++)
			{
				EventLogger.LogMsg("Allocating Core GeckoRecorder library.", EventLogger.EVENTTYPE.INFO); 
				m_RInfo[lp].Recorder = new ZENNERIO.GeckoRecorder();

				try
				{
					EventLogger.LogMsg("Creating Core recording library...", EventLogger.EVENTTYPE.INFO);
					if (!m_RInfo[lp].Recorder.Create())
					{
						MessageBox.Show("Gecko was unable to create the encoder library object.");
						return false;
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show("Gecko encountered an error whilst creating the encoder library object:" + ex.Message);
					return false;
				}

				try
				{
					Graphics graph = CreateGraphics();
					EventLogger.LogMsg("Initialising Core recording library.", EventLogger.EVENTTYPE.INFO);
					// Recorder initialisation needs a device context handle from this form's
					// Graphics; it is released again so the Graphics can be disposed.
					IntPtr hdc = graph.GetHdc();
					bool bInit = m_RInfo[lp].Recorder.Init(hdc);
					graph.ReleaseHdc(hdc);
					graph.Dispose();
					if (!bInit)
					{

						MessageBox.Show("Gecko was unable to initialise the encoder library.");
						return false;
					}
				}
				catch(Exception ex)
				{
					EventLogger.LogMsg("Recorder Init Exception:" + ex.Message, EventLogger.EVENTTYPE.ERROR);
					// An initialisation exception is reported but the loop continues, unlike a
					// false return, which aborts creation.
					MessageBox.Show("Gecko library DLL initialisation exception:" + ex.Message);
				}

			}

			//Present the available list of codec capabilities
			try
			{
				// The codec list is read from recorder 0 only, assuming every recorder offers the
				// same codecs.
				int ncodecs = m_RInfo[0].Recorder.NumCodecs();

				for (int lp = 0; lp < ncodecs; lp++)
				{
					string name = m_RInfo[0].Recorder.CodecName(lp);
					m_FormCodecs.m_CodecsList.Items.Add(name);
				}
			}
			catch (Exception ex)
			{
				EventLogger.LogMsg("Recorder Codec enumeration Exception:" + ex.Message, EventLogger.EVENTTYPE.ERROR);
				MessageBox.Show("Gecko encountered a problem whilst forming the codec list:" + ex.Message);
				return false;
			}

			LoadGroupSettings();

			return true;
		}

		private void LoadGroupSettings()
		{
			//Read from registry
			try
			{
				char[] caStrings = Gecko.Properties.Settings.Default.szMultiCamGroups.ToCharArray();
				for (int lp = 0; lp < m_RInfo.Length; lp++)
				{
					// Each character maps one camera to group a, b or c (0 to 2); 'x' or any other
					// character means no group (-1). A string shorter than m_RInfo throws and
					// leaves the remaining cameras unchanged.
					switch (caStrings[lp])
					{
						case 'a': m_RInfo[lp].CameraGroup = 0; break;
						case 'b': m_RInfo[lp].CameraGroup = 1; break;
						case 'c': m_RInfo[lp].CameraGroup = 2; break;
						case 'x':
						default: m_RInfo[lp].CameraGroup = -1; break;
					}
				}
			}
			catch (Exception ex)
			{
				EventLogger.LogMsg("Unable to retrieve Group assignments" + ex.Message, EventLogger.EVENTTYPE.ERROR);
			}

			UpdateUI_GroupMembership();
		}
		private void SaveGroupSettings()
		{
			//Write to registry
			try
			{

				// Sized by MAXIMUM_CAMERAS, so if m_RInfo were longer the loop would throw and
				// nothing would be saved; unused entries stay as '\0' characters in the stored
				// string.
				char[] caStrings = new char[Constant.MAXIMUM_CAMERAS];
				for (int lp = 0; lp < m_RInfo.Length; lp++)
				{
					switch (m_RInfo[lp].CameraGroup)
					{
						case 0: caStrings[lp] = 'a'; break;
						case 1: caStrings[lp] = 'b'; break;
						case 2: caStrings[lp] = 'c'; break;
						case -1:
						default: caStrings[lp] = 'x'; break;
					}
				}
				string temp = new string(caStrings);
				Gecko.Properties.Settings.Default.szMultiCamGroups = temp;
				Gecko.Properties.Settings.Default.Save();
			}
			catch (Exception ex)
			{
				EventLogger.LogMsg("Unable to store Group assignments" + ex.Message, EventLogger.EVENTTYPE.ERROR);
			}
		}

		private void Form1_FormClosing(object sender, FormClosingEventArgs e)
		{
			EventLogger.LogMsg("Form Closing...", EventLogger.EVENTTYPE.INFO);
			//make sure the user really wants to leave the program, before anything is stopped..
			if (ctrlSchedule1.IsAnythingScheduledToStart())
			{
				if (MessageBox.Show("There are Scheduled recordings, exiting now will miss these recordings.", "Are you sure?", System.Windows.Forms.MessageBoxButtons.OKCancel) == DialogResult.Cancel)
				{
					e.Cancel = true;
					return;
				}
			}

			if (_AutoSnapThread != null)
			{
				_AutoSnapThread.RequestStop();
				//Yes, I'm sorry.  It seems that there are call backs in the Cvb library
				//that need to complete or we get unexpected exceptions.  This is just a 
				//quick fix so that the recorder library can complete its call back.
				Thread.Sleep(5000);
			}

			if (_AutoExposureSupervisor != null)
			{
				_AutoExposureSupervisor.RequestStop();
			}


			if (m_FormFullDisplay != null)
			{
				m_FormFullDisplay.Stop();
				// Gives the full-screen display time to stop before the cameras are closed below.
				Thread.Sleep(1000);
			}
			m_VFMonitor.Stop();

			timerHealthCheck.Enabled = false;
			SetHealthyStatus(false);

			SaveGroupSettings();					//Write to registry

			// An empty title is not saved, so the previous default filename is kept.
			if (tbVideoTitle.Text.Length > 0)
			{
				Gecko.Properties.Settings.Default.szDefaultFilename = tbVideoTitle.Text;
			}

			Gecko.Properties.Settings.Default.Save();
			ctrlSchedule1.SaveSettings();

			if (m_SocketCtrl != null)
			{
				if (Gecko.Properties.Settings.Default.nSocketCtrlMode == 1)
				{
					m_SocketCtrl.DoServerStop();
				}
			}

			if (m_DispTicker != null) { m_DispTicker.RequestStop(); }

			// Digital IO is closed before the cameras because a camera-type IO device reads a node
			// of camera 0.
			CloseDigitalIO(false);
			CloseCamerasDown();

			try
			{
				if (m_FormFullDisplay != null) { m_FormFullDisplay.Close(); }
			}
			catch  //if someone has moved the fullscreen display window this will fail.
			{ 
			}

			EventLogger.LogMsg("Form Closing Done.", EventLogger.EVENTTYPE.INFO);
			EventLogger.StopLogger();
		}

		/// <summary>
		/// Destructs the Digital IO device of certain type if exists
		/// </summary>
		/// <param name="OnlyCloseIfCameraIO">True if only device of camera I/O type is to be destructed</param>
		public void CloseDigitalIO(bool OnlyCloseIfCameraIO)
		{
			if (m_DigitalIODevice == null) { return; }

			if (OnlyCloseIfCameraIO)
			{
				// Only camera-based IO depends on the open camera; other device types survive a
				// camera disconnect.
				if (m_DigitalIODevice.Type() != DigIOType.Camera_IO) { return; }
			}

			m_DigitalIODevice.RequestStop();
			m_DigitalIODevice.DeInit();
			m_DigitalIODevice = null;
		}
		#endregion

		#region Utility Fuctions

		/// <summary>
		/// Disconnect from the camera and revert the UI
		/// </summary>
		public void CloseCamerasDown()
		{
			StopRecordingAll(true);

			if (_AutoExposureSupervisor != null)
			{
				_AutoExposureSupervisor.RequestStop();
			}

			ToggleAllGrabbers(false, false);
			LeaveEventRecMode();

			UpdateUI();

			// Camera 0 becomes the main window camera again after disconnect, ready for the next
			// connection.
			m_nMainWindowCamera = 0;

			//Free the display handles and reset mini displays to 0.
			for (int lp = 0; lp < m_MiniDisp.Length; lp++)
			{
				if (m_MiniDisp[lp] != null)
				{ m_MiniDisp[lp].SetImage(null); }
			}			

			// Camera-type digital IO is closed before the CVB handles are released because it
			// reads nodes of camera 0's control.
			CloseDigitalIO(true);
			CloseAllCvbHandles();

			//Camera is closed so previously connected No of cameras is invalid
			m_nConnectedCameras = 0;
		}

		public void LoadMySettings()
		{
			try
			{
				string temp = Gecko.Properties.Settings.Default.szDefaultFilename;
				// An empty stored name falls back to "Capture" so the title box is never blank.
				if (temp.Length == 0) { temp = "Capture"; }
				tbVideoTitle.Text = temp;
			}
			catch
			{
			}

			try
			{
				// Selection is applied only after the plugin codecs were added in
				// Initialise_Plugins, so stored plugin ids resolve to their entries.
				comboBoxRecordingType.SelectedIndex = Gecko.Properties.Settings.Default.nRecordingType;
				comboCompression.SetSelectedCompressionMode(Gecko.Properties.Settings.Default.nRecordingFileType);

			}
			catch
			{
			}

			try
			{
				CustomControl.SetMinimum(Gecko.Properties.Settings.Default.nCustomNodeMin);
				CustomControl.SetMaximum(Gecko.Properties.Settings.Default.nCustomNodeMax);
			}
			catch
			{
			}
		}

		public void ReConnectToCameras()
		{
			OpenDefaultCam();
			m_nMainWindowCamera = 0;
		}
		public void DisconnectFromCameras()
		{
			ToggleAllGrabbers(false, false);
			CloseCamerasDown();
			UpdateUI();
		}

		void OpenDefaultCam()
		{
			string szCVBPath;
			Cvb.Utilities.GetCVBDirectory(out szCVBPath, 512);
			EventLogger.LogMsg("GetCVBDirectory returned:" + szCVBPath, EventLogger.EVENTTYPE.INFO);
			string vin = Gecko.Properties.Settings.Default.DefaultVIN;
			string strVINFilePath = szCVBPath + "Drivers\\" + vin;
			if (!File.Exists(strVINFilePath))
			{
				EventLogger.LogMsg("Failed checking existence of CVB vin:" + strVINFilePath, EventLogger.EVENTTYPE.WARN);
				MessageBox.Show("Could not find the CVB driver:" + strVINFilePath);
				return;
			}
			EventLogger.LogMsg("Verified existence of CVB vin:" + strVINFilePath, EventLogger.EVENTTYPE.INFO);

			//Reset any previous attempts
			for (int lp = 0; lp < m_RInfo.Length; lp++)
			{
				m_RInfo[lp].nChannelState = GrabState.RCS_NotInit;
				m_RInfo[lp].CvbImg = (Cvb.Image.IMG)0;
			}

			// Closing first releases handles from a previous connection using the old
			// m_nConnectedCameras, before it is reset to 0 below.
			CloseCamerasDown();

			int nActivateCameras = (int)m_FormSetup.nudNumberOfCameras.Value;
			m_nConnectedCameras = 0;

			int nCamerasAvailable = 0;

			FormProgress dlgProg = new FormProgress();
			dlgProg.Show();
			dlgProg.progressBar.Value = 10;
			dlgProg.labelProgress.Text = "Loading camera drivers...";
			toolStripLabelStatus.Text = "Loading camera drivers...";
			Application.DoEvents();

			//Load the required CVB object for each camera (may be the same image object being used for multiple sources)

			EventLogger.LogMsg("Opening cameras. Entering loop for nActivateCameras=" + nActivateCameras.ToString(), EventLogger.EVENTTYPE.INFO);
			for (int lp = 0; lp < nActivateCameras; lp++)
			{
				EventLogger.LogMsg("Opening camera " + lp.ToString(), EventLogger.EVENTTYPE.INFO);
				//Update progress on form
				
				dlgProg.progressBar.Value = 30 + (lp * 50 / nActivateCameras);
				int cameraIndex = lp + 1;

				//Create CVB instances
				Cvb.Image.IMG cvbCamPortImage = (Cvb.Image.IMG)0;
				Cvb.Image.IMG cvbSourceImage = (Cvb.Image.IMG)0;
				toolStripLabelStatus.Text = "Connect to camera " + cameraIndex.ToString();


				EventLogger.LogMsg("LoadImageFile " + strVINFilePath, EventLogger.EVENTTYPE.INFO);
				if (!Cvb.Image.LoadImageFile(strVINFilePath, out cvbSourceImage))
				{
					MessageBox.Show("Camera " + cameraIndex.ToString() + ": Unable to load camera driver - " + strVINFilePath + " - check camera configuration and connection");
					toolStripLabelStatus.Text = "Failed to connect to camera " + cameraIndex.ToString();
					dlgProg.Hide();
					dlgProg.Dispose();
					// Returns before the auto-exposure supervisor, grab start and UI update,
					// leaving the app disconnected with m_nConnectedCameras at the count reached
					// so far.
					return; //already displayed a messagebox 														//This catastrophe is unrecoverable, so we exit the entire form_load method.
				}
				EventLogger.LogMsg("LoadImageFile OK ", EventLogger.EVENTTYPE.INFO);
				Cvb.Image.RefCount(cvbSourceImage);  // Lock / increment the reference count of the source object containing the port selector.


				// Support either Port or Board selectors.  Legacy (PC/104+) image grabbers used Boards with multiple grabbers connected,
				// newer systems (PC/104 or vxTools) can use Port selection 
				if (Cvb.Driver.ICameraSelect2.CanCameraSelect2(cvbSourceImage))	//Are we using PortSelectors (i.e. PC/104+ or vxTools)?
				{
					//Using PortSelect (VisionPro)

					// Find out how many ports there are and store the maximum number of cameras allowed
					int numPorts;
					Cvb.Driver.ICameraSelect2.CS2GetNumPorts(cvbSourceImage, out numPorts);
					
					// Stops opening further cameras once the driver reports fewer ports than
					// requested; cameras already opened stay connected and m_nConnectedCameras
					// holds only those.
					if (numPorts <= lp)
					{
						MessageBox.Show("CVB reports only " + numPorts.ToString() + " cameras connected & configured.");
						Cvb.Image.ReleaseObj(cvbSourceImage);
						break;
					}

					Cvb.Driver.ICameraSelect2.CS2SetCamPort(cvbSourceImage, lp, 0, out cvbCamPortImage);
					//Display locking - increase reference count 
					Cvb.Image.RefCount(cvbCamPortImage); //increment reference count (from null to 1)

					//Release the 'base' reference count - we only need to lock the 'child' (port selected device) now.
					Cvb.Image.ReleaseObj(cvbSourceImage);
					Cvb.Image.RefCount(cvbCamPortImage); //increment again (from 0 to 1), pointing to the right place

				}
				else if (Cvb.Driver.IBoardSelect2.CanBoardSelect2(cvbSourceImage))
				{
					//Using BoardSelect (Legacy PC/104)

					//How many channels (boards) do we have to work with?
					Cvb.Driver.IBoardSelect2.BS2GetNumBoards(cvbSourceImage, out nCamerasAvailable);

					//Board selector works as follows - Board 0 is the source image itself.
					if (lp == 0) { cvbCamPortImage = cvbSourceImage; }

					//Higher boards have to be selected
					else
					{
						Cvb.Driver.IBoardSelect2.BS2SetBoard(cvbSourceImage, lp, out cvbCamPortImage);
					}
				}
				else
				{
					MessageBox.Show("Loaded camera driver cannot select board or port - only a single channel can be used.");
					// Without either selector every channel gets the same source image, so
					// requesting several cameras opens the one channel repeatedly.
					cvbCamPortImage = cvbSourceImage;
				}


				EventLogger.LogMsg("m_RInfo[" + lp.ToString() + "].SetCvbImage()", EventLogger.EVENTTYPE.INFO);
				m_RInfo[lp].SetCvbImage(cvbCamPortImage);
				m_RInfo[lp].nChannelNumber = lp;
				// Each opened channel takes one more lock here; CloseAllCvbHandles and
				// CloseDisplayHandle must be kept in step with these increments or the driver
				// stays open after disconnect.
				Cvb.Image.RefCount(cvbCamPortImage);  // Lock / increment the reference count of the port selected object

		
				//Increment the number of camerars actually opened
				m_nConnectedCameras++;

				//Since we dont know how many cameras there are, lets give the CVB shared library a chance to notice this and complain to us now...
				Application.DoEvents();
				if (m_MiniDisp[lp] != null)
				{ m_MiniDisp[lp].SetImage(m_RInfo[lp].CvbImg); }

				//Locking of connected object
				// display now, and make camera 0 the primary one.
				if (lp == 0)
				{
					m_cvDisplay.Image = (long)m_RInfo[0].CvbImg;
					m_cvDisplay.Refresh();
				}
			}

			EventLogger.LogMsg("Starting Cam Ctrl Init...", EventLogger.EVENTTYPE.INFO);
			for(int lp1=0; lp1< m_nConnectedCameras; lp1++)
			{	
				EventLogger.LogMsg("Cam Ctrl Init " + lp1.ToString(), EventLogger.EVENTTYPE.INFO);
				if(m_RInfo[lp1] != null)
				{
					m_RInfo[lp1].InitCamCtrl(m_FormSetup.GetCameraType());
				}
			}
			EventLogger.LogMsg("Completed Cam Ctrl Init.", EventLogger.EVENTTYPE.INFO);

			// Define the digital IO line

			if (m_RInfo[0].CamCtrl != null && m_DigitalIODevice != null)
			{
				EventLogger.LogMsg("Gecko.Properties.Settings.Default.nDigIODeviceType=" + Gecko.Properties.Settings.Default.nDigIODeviceType.ToString(), EventLogger.EVENTTYPE.INFO);
				if (Gecko.Properties.Settings.Default.nDigIODeviceType == 1) //Use Camera I/O
				{
					if (m_FormSetup.GetCameraType() == CameraType.AVT)
					{
						m_DigitalIODevice.SetNode(m_RInfo[0].CamCtrl.GetNode("SyncInLevels"));
					}
					if (m_FormSetup.GetCameraType() == CameraType.DALSA)
					{
						m_DigitalIODevice.SetNode(m_RInfo[0].CamCtrl.GetNode("LineStatus"));
					}
					if (m_FormSetup.GetCameraType() == CameraType.JAI)
					{
						m_DigitalIODevice.SetNode(m_RInfo[0].CamCtrl.GetNode("LineStatus"));
					}
				}
			}

			_AutoExposureSupervisor.LoadSettings();
			_AutoExposureSupervisor.Start(_autoexposureUpdateExposureHandler);

			// If so chosen, load default settings
			if (Gecko.Properties.Settings.Default.bAutoLoadDefaultSet)
			{
				dlgProg.labelProgress.Text = "Auto-load default set...";
				LoadDefaultSet();
			}

			// Check if grabbing is needed on startup
			dlgProg.progressBar.Value = 90;

			if (Gecko.Properties.Settings.Default.bAcqOnStartup)
			{
				EventLogger.LogMsg("Auto-Starting Grab loop on all cameras...", EventLogger.EVENTTYPE.INFO);
				dlgProg.labelProgress.Text = "Starting Acquisition...";
				ToggleAllGrabbers(true, true);
			}
			else
			{
				ToggleAllGrabbers(false, false);
				if (Gecko.Properties.Settings.Default.bAutoSnapOnStartup)
				{
					EventLogger.LogMsg("Auto-Starting Sequence Snap on all cameras...", EventLogger.EVENTTYPE.INFO);
					ToggleAllAutosnap(true);
					dlgProg.labelProgress.Text = "Starting Auto-snap...";
				}
			}

			dlgProg.progressBar.Value = 100;
			dlgProg.labelProgress.Text = "Done";
			Application.DoEvents(); //Let users see some status update
			Thread.Sleep(100);
			dlgProg.Hide();
			dlgProg.Dispose();

			m_FormSetup.m_btnLoad.Enabled = false;
			toolStripLabelStatus.Text = "Connected";

			ResetIris();
			AcqTimer.Enabled = true;

			UpdateUI_MiniDisplayPanel(nActivateCameras);

			UpdateUI();
		}

		/// <summary>
		/// Called whenever a removal of a cvbImg handle connected to a display, so that the 
		/// cvbImg object refernece count remains exactly matched to the number of cvbSourceObject opens.
		/// 
		/// If we do not close all the handles prior to disconnecting the camera or closing the, the 
		/// cvbSourceObject reference cannot go to 0, and it will remain 'open'.  This will cause the 
		/// camera connection to maintain its polling of the camera. 
		/// </summary>
		/// <param name="nChannel"></param>
		private void CloseDisplayHandle(int nChannel)
		{
			if (m_RInfo[nChannel] == null) { return; }

			// The counts are logged or checked before and after clearing the main display to
			// confirm the display's lock was dropped.
			Cvb.Image.RefCount(m_RInfo[nChannel].CvbImg);

			//Only change the main display
			if (m_nMainWindowCamera == nChannel)
			{
				// Clearing the display image removes the main display's reference to this
				// channel's image.
				m_cvDisplay.Image = 0;
				m_cvDisplay.Refresh();
				Cvb.Image.RefCount(m_RInfo[nChannel].CvbImg);
			}

			//Update the minidisplay.
			if (m_MiniDisp[nChannel] != null)
			{
				m_MiniDisp[nChannel].SetImage(null);
			}			
		}
		private void CloseAllCvbHandles()
		{
			//Iterate across all active cameras

			for (int lp = 0; lp < m_nConnectedCameras; lp++)
			{
				Cvb.Image.RefCount(m_RInfo[lp].CvbImg);
				CloseDisplayHandle(lp);
				Cvb.Image.RefCount(m_RInfo[lp].CvbImg);

				if(m_RInfo[lp] != null)
				{
					// Release display
					m_RInfo[lp].ReleaseCvbImage();
					m_RInfo[lp].ReleaseCamCtrl();
				}
			}
		}
		#endregion
	}
}
