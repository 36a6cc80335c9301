namespace Gecko.Properties
{
	// User settings (what Visual Studio generates from Settings.settings), with their defaults.
	internal sealed partial class Settings : System.Configuration.ApplicationSettingsBase
	{
		private static Settings defaultInstance = (Settings)Synchronized(new Settings());
		public static Settings Default { get { return defaultInstance; } }
		// Mono saves a setting still at its default as empty (and reads it back so): set each one before saving.
		public override void Save() { foreach (System.Configuration.SettingsProperty p in Properties) this[p.Name] = this[p.Name]; base.Save(); }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("0")] public int DefaultCodec { get { return (int)this["DefaultCodec"]; } set { this["DefaultCodec"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("GeckoSim.vin")] public string DefaultVIN { get { return (string)this["DefaultVIN"]; } set { this["DefaultVIN"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("")] public string SelectedCustomPlugin { get { return (string)this["SelectedCustomPlugin"]; } set { this["SelectedCustomPlugin"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("False")] public bool bAcqOnStartup { get { return (bool)this["bAcqOnStartup"]; } set { this["bAcqOnStartup"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("True")] public bool bAppendTimeToFilename { get { return (bool)this["bAppendTimeToFilename"]; } set { this["bAppendTimeToFilename"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("False")] public bool bAppendTitleToPath { get { return (bool)this["bAppendTitleToPath"]; } set { this["bAppendTitleToPath"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("False")] public bool bAutoLoadDefaultSet { get { return (bool)this["bAutoLoadDefaultSet"]; } set { this["bAutoLoadDefaultSet"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("False")] public bool bAutoRearmTrigger { get { return (bool)this["bAutoRearmTrigger"]; } set { this["bAutoRearmTrigger"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("True")] public bool bAutoRestart { get { return (bool)this["bAutoRestart"]; } set { this["bAutoRestart"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("False")] public bool bAutoSnapOnStartup { get { return (bool)this["bAutoSnapOnStartup"]; } set { this["bAutoSnapOnStartup"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("False")] public bool bCustomNodeEnable { get { return (bool)this["bCustomNodeEnable"]; } set { this["bCustomNodeEnable"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("False")] public bool bCustomNodeEnable2 { get { return (bool)this["bCustomNodeEnable2"]; } set { this["bCustomNodeEnable2"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("True")] public bool bDebayerWhenNotRec { get { return (bool)this["bDebayerWhenNotRec"]; } set { this["bDebayerWhenNotRec"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("True")] public bool bDebayerWhenRec { get { return (bool)this["bDebayerWhenRec"]; } set { this["bDebayerWhenRec"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("True")] public bool bDebugLogging { get { return (bool)this["bDebugLogging"]; } set { this["bDebugLogging"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("False")] public bool bDigIOInvertTrigger { get { return (bool)this["bDigIOInvertTrigger"]; } set { this["bDigIOInvertTrigger"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("False")] public bool bDoOverlayEventBuffers { get { return (bool)this["bDoOverlayEventBuffers"]; } set { this["bDoOverlayEventBuffers"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("False")] public bool bShowGroupControl { get { return (bool)this["bShowGroupControl"]; } set { this["bShowGroupControl"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("False")] public bool bShowScheduleControl { get { return (bool)this["bShowScheduleControl"]; } set { this["bShowScheduleControl"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("1")] public int nActiveCameras { get { return (int)this["nActiveCameras"]; } set { this["nActiveCameras"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("85")] public int nAppSettingJPGQuality { get { return (int)this["nAppSettingJPGQuality"]; } set { this["nAppSettingJPGQuality"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("0")] public int nBayerMode { get { return (int)this["nBayerMode"]; } set { this["nBayerMode"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("10")] public int nCVBRingbuffer { get { return (int)this["nCVBRingbuffer"]; } set { this["nCVBRingbuffer"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("0")] public int nCodecContainer { get { return (int)this["nCodecContainer"]; } set { this["nCodecContainer"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("0")] public int nCompositeMargin { get { return (int)this["nCompositeMargin"]; } set { this["nCompositeMargin"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("0")] public int nCompositeMode { get { return (int)this["nCompositeMode"]; } set { this["nCompositeMode"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("100")] public int nCustomNodeMax { get { return (int)this["nCustomNodeMax"]; } set { this["nCustomNodeMax"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("0")] public int nCustomNodeMin { get { return (int)this["nCustomNodeMin"]; } set { this["nCustomNodeMin"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("0")] public int nDigIODeviceType { get { return (int)this["nDigIODeviceType"]; } set { this["nDigIODeviceType"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("1")] public int nDigIOHealthLine { get { return (int)this["nDigIOHealthLine"]; } set { this["nDigIOHealthLine"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("0")] public int nDigIOInputLine { get { return (int)this["nDigIOInputLine"]; } set { this["nDigIOInputLine"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("0")] public int nDigIONameEndLine { get { return (int)this["nDigIONameEndLine"]; } set { this["nDigIONameEndLine"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("False")] public bool nDigIONameFromIO { get { return (bool)this["nDigIONameFromIO"]; } set { this["nDigIONameFromIO"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("0")] public int nDigIONameStartLine { get { return (int)this["nDigIONameStartLine"]; } set { this["nDigIONameStartLine"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("0")] public int nDigitalIOMode { get { return (int)this["nDigitalIOMode"]; } set { this["nDigitalIOMode"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("0")] public int nDigtIOOutLine { get { return (int)this["nDigtIOOutLine"]; } set { this["nDigtIOOutLine"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("25")] public int nDisplayFullScreenEnabledLimit { get { return (int)this["nDisplayFullScreenEnabledLimit"]; } set { this["nDisplayFullScreenEnabledLimit"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("25")] public int nDisplayRateLimit { get { return (int)this["nDisplayRateLimit"]; } set { this["nDisplayRateLimit"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("10")] public int nDisplayRecRateLimit { get { return (int)this["nDisplayRecRateLimit"]; } set { this["nDisplayRecRateLimit"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("0")] public int nLogoPosn { get { return (int)this["nLogoPosn"]; } set { this["nLogoPosn"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("2")] public int nMJPGThreads { get { return (int)this["nMJPGThreads"]; } set { this["nMJPGThreads"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("512")] public int nMaxEventBuf { get { return (int)this["nMaxEventBuf"]; } set { this["nMaxEventBuf"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("0")] public int nMultiCamMode { get { return (int)this["nMultiCamMode"]; } set { this["nMultiCamMode"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("10")] public int nNodeCheckPollRate { get { return (int)this["nNodeCheckPollRate"]; } set { this["nNodeCheckPollRate"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("0")] public int nOutputFolderMode { get { return (int)this["nOutputFolderMode"]; } set { this["nOutputFolderMode"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("0")] public int nPlaybackRate { get { return (int)this["nPlaybackRate"]; } set { this["nPlaybackRate"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("3")] public int nRecordingFileType { get { return (int)this["nRecordingFileType"]; } set { this["nRecordingFileType"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("0")] public int nRecordingType { get { return (int)this["nRecordingType"]; } set { this["nRecordingType"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("3")] public int nRestartCycles { get { return (int)this["nRestartCycles"]; } set { this["nRestartCycles"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("0")] public int nSocketCtrlMode { get { return (int)this["nSocketCtrlMode"]; } set { this["nSocketCtrlMode"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("10")] public int nTimeLapseDuration { get { return (int)this["nTimeLapseDuration"]; } set { this["nTimeLapseDuration"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("0")] public int nTimeLapseUnit { get { return (int)this["nTimeLapseUnit"]; } set { this["nTimeLapseUnit"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("")] public string szAdminPassword { get { return (string)this["szAdminPassword"]; } set { this["szAdminPassword"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("")] public string szCustomNodeName { get { return (string)this["szCustomNodeName"]; } set { this["szCustomNodeName"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("")] public string szCustomNodeName2 { get { return (string)this["szCustomNodeName2"]; } set { this["szCustomNodeName2"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("CapturedVideo")] public string szDefaultFilename { get { return (string)this["szDefaultFilename"]; } set { this["szDefaultFilename"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("/tmp")] public string szDefaultFolderPath { get { return (string)this["szDefaultFolderPath"]; } set { this["szDefaultFolderPath"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("")] public string szLogoFile { get { return (string)this["szLogoFile"]; } set { this["szLogoFile"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("xxxxxxxxxxxxxxxx")] public string szMultiCamGroups { get { return (string)this["szMultiCamGroups"]; } set { this["szMultiCamGroups"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("False")] public bool bAutoConnect { get { return (bool)this["bAutoConnect"]; } set { this["bAutoConnect"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("0")] public int nCameraType { get { return (int)this["nCameraType"]; } set { this["nCameraType"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("False")] public bool bOverlayText { get { return (bool)this["bOverlayText"]; } set { this["bOverlayText"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("False")] public bool bOverlayEventText { get { return (bool)this["bOverlayEventText"]; } set { this["bOverlayEventText"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("True")] public bool bOverlayStartTime { get { return (bool)this["bOverlayStartTime"]; } set { this["bOverlayStartTime"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("True")] public bool bOverlayCurrentTime { get { return (bool)this["bOverlayCurrentTime"]; } set { this["bOverlayCurrentTime"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("True")] public bool bOverlayUserString { get { return (bool)this["bOverlayUserString"]; } set { this["bOverlayUserString"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("False")] public bool bOverlayAtBottom { get { return (bool)this["bOverlayAtBottom"]; } set { this["bOverlayAtBottom"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("False")] public bool bOverlayCamTimestamp { get { return (bool)this["bOverlayCamTimestamp"]; } set { this["bOverlayCamTimestamp"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("60")] public int nRestartInterval { get { return (int)this["nRestartInterval"]; } set { this["nRestartInterval"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("2")] public double dEventPreSeconds { get { return (double)this["dEventPreSeconds"]; } set { this["dEventPreSeconds"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("2")] public double dEventPostSeconds { get { return (double)this["dEventPostSeconds"]; } set { this["dEventPostSeconds"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("0")] public int nRingBufferType { get { return (int)this["nRingBufferType"]; } set { this["nRingBufferType"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("")] public string szSchedule { get { return (string)this["szSchedule"]; } set { this["szSchedule"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("127.0.0.1")] public string szSocketCtrlIP { get { return (string)this["szSocketCtrlIP"]; } set { this["szSocketCtrlIP"] = value; } }
		[System.Configuration.UserScopedSetting, System.Configuration.DefaultSettingValue("5050")] public int nSocketCtrlPort { get { return (int)this["nSocketCtrlPort"]; } set { this["nSocketCtrlPort"] = value; } }
	}
}
