
/// <summary>
/// Declares shared enums, constants and delegates: camera kinds, grab states, recording and
/// time-lapse modes, integer compression mode codes, ring and channel buffer kinds, multi-camera
/// recording modes and digital IO sources.
/// </summary>
public delegate void CallbackDelegate();

namespace Gecko
{
  #region Enums

  public enum CameraType
  {
    DALSA,
    AVT,
    IDS,
    JAI,
    XCELERACLPX4
  }

  public enum GrabState
  {
    RCS_NotInit,
    RCS_Init,
    RCS_StartingAcquisition,
    RCS_Acquiring,
    RCS_Interrupted,
    RCS_Stopped,
    RCS_Disconnected
  }
  
  public enum RECORDINGTYPE
  {
    RECTYPE_MANUAL,
    RECTYPE_BLOCK,
    RECTYPE_EVENT,
    RECTYPE_TIMELAPSE
  }

  public enum TIMELAPSEUNIT
  {
    TLUNIT_SECOND,
    TLUNIT_MINUTE,
    TLUNIT_FRAME
  }
	
  #endregion	

	public struct FolderSettingData
	{
		public string[] szPaths;
	}

	public static class COMPRESSIONMODES
	{
    public const int CM_MJPG_AVI = 0;
    public const int CM_MPG2_AVI = 1;
    public const int CM_DSHW_AVI = 2;
    public const int CM_MJPG_SEQ = 3;
    public const int CM_RAW_SEQ	 = 4;
    public const int CM_BMP_IMG	 = 5;
    public const int CM_JPG_IMG	 = 6;
    public const int CM_USER_SEQ = 7;

    /// <summary>
    /// Marks a starting code for imported modes that sits above the built-in codes 0 to 7.
    /// </summary>
    public const int CM_IMPORTED_START = 100;
	} 

  #region RecManager
	#region RingBuffer
  /// <summary>
  /// The explicit values pin BT_JPG, BT_CVB and BT_RAW to 0, 1 and 2.
  /// </summary>
  public enum RING_BUFFER_TYPE { BT_JPG = 0, BT_CVB = 1, BT_RAW = 2 };
	#endregion

  public enum RecChannelBufferMode
  {
		BUF_RAW,
    BUF_JPG,
    BUF_BAYER,
    BUF_CVBRING,
    BUF_CVBRING_BAYER
	}

  public enum MULTIRECORDINGMODE 
  {
    ALL_CAMERAS, SINGLE_CAMERAS, GROUP_CAMERAS 
  }

  public enum DigIOType
  {		
    /// <summary>
    /// None is -1, so Gecko_USB is 0 and Camera_IO, MCC_IO and Adlink_IO follow as 1, 2 and 3.
    /// </summary>
    None = -1,
    Gecko_USB = 0,
    Camera_IO,
    MCC_IO,
    Adlink_IO
	};
	
	#endregion

  public delegate void SplashScreenCustomizerEventHandler(SplashScreenSurface surface);	
}
