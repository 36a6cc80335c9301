/*
 * Wraps the native recording library vxGeckoCore.dll in a stateful class that owns one native
 * recorder handle, m_hGecko, from Create until Destroy or finalization. Most instance methods
 * check that handle and then forward to a P/Invoke import, turning the library's return code into
 * a bool. The intended call order is Create, then Init, then optional codec and quality settings,
 * then Start, then one frame call per image, then Stop, then Destroy. The volatile RecordingState
 * field and the m_nNumAddedFrames counter track that lifecycle so other threads can poll them.
 * Several failure paths show modal Windows Forms message boxes, and the static exposure and
 * frame-rate helpers work on an image pointer alone, without a recorder handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Text; 

namespace ZENNERIO
{
  public partial class GeckoRecorder
  {
    // Public definitions
    public enum RecordState
    {
      /// <summary>
      /// NotInit is set by the constructor, Create, Destroy, the finalizer and a failed Init; it is
      /// the only state that makes Start refuse to run.
      /// </summary>
      NotInit = 0,
      /// <summary>
      /// Idle is set by Init, by every completed Stop and by a failed or throwing Start, so Start
      /// can be retried from here.
      /// </summary>
      Idle = 1,
      /// <summary>
      /// Starting is only visible to other threads while the native start call is running inside
      /// Start.
      /// </summary>
      Starting = 2,
      Started = 3,
      /// <summary>
      /// Stopping is set by PreStop (only from Started) and while Stop runs; IsRecording reports
      /// false for as long as it holds.
      /// </summary>
      Stopping = 4,

      /// <summary>
      /// Error is set when AddFrame fails or when IsRecording's status query fails; Start does not
      /// block on it, so a new Start moves the state on.
      /// </summary>
      Error = -1
    }

    public const int VX_CODEC_MJPG = -1;
    public const int VX_CODEC_MPG2 = -2;
    public const int VX_CODEC_H264 = -3;

    public const int VX_GECKO_MJPG = -4;
    public const int VX_GECKO_MRAW = -5;

    public const int VX_IMAGES_BMP = -6;
    public const int VX_IMAGES_JPG = -7;


    /// <summary>
    /// These are plain int constants rather than enum members, so they can be passed to the int
    /// container parameter of SetCodecIndex without a cast.
    /// </summary>
    public static class VXGK_VID_CONTAINER
    {
      public const int VXGK_AVI = 0;
      public const int VXGK_MPG = 1;
      public const int VXGK_ISO = 2;
      public const int VXGK_CUSTOM = 3;
      public const int VXGK_IMAGE = 4;
    };
    

    /// <summary>
    /// Visible state of GeckoRecorder
    /// </summary>
    private volatile RecordState RecordingState;


    /// <summary>
    /// dll function calls result codes
    /// </summary>
    public enum VXGK_RETCODE : int
    {
      /// <summary>
      /// Every wrapper treats only VXGK_OK (0) as success; any other code becomes false or an error
      /// state.
      /// </summary>
      VXGK_OK = 0,
      VXGK_ERR = 1,
      VXGK_NOTINIT = 2,
      VXGK_INVALIDHANDLE = 3,
      VXGK_INVALIDIMG = 4,
      VXGK_INVALIDPARAM = 5,
      VXGK_BADALLOC = 6,
      VXGK_INVALIDVPAT = 7,
      VXGK_LEADMMERR = 8,
      VXGK_LEADMMFORMAT = 9,
      VXGK_FILENAME = 10,
      VXGK_INVALIDPATH = 11,
      /// <summary>
      /// Without an explicit value this member takes 12, one more than VXGK_INVALIDPATH; Start
      /// tests for it to show a folder-specific message.
      /// </summary>
      VXGK_WRITEACCESSDENIED
    }	

    /// <summary>
    /// Used by both GetVersion and the static Version; only Version catches DllNotFoundException if
    /// the library cannot be loaded.
    /// </summary>
    [DllImport("vxGeckoCore.dll", EntryPoint = "vxGeckoGetVersion", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
    private static extern int _GetVersion();


    // Imports of GeckoCore library functions
    // Any API API change should be reflected here
    [DllImport("vxGeckoCore.dll", EntryPoint = "vxGeckoCreate", SetLastError = false, CharSet = CharSet.Ansi, 
                ExactSpelling = false, CallingConvention = CallingConvention.StdCall)] 
    private static extern VXGK_RETCODE
      _Create(ref System.IntPtr hGecko);

    /// <summary>
    /// Returns nothing, so a failed release cannot be detected or reported by Destroy or the
    /// finalizer.
    /// </summary>
    [DllImport("vxGeckoCore.dll", EntryPoint = "vxGeckoDestroy", SetLastError = false, CharSet = CharSet.Ansi, 
                ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
    private static extern void
      _Destroy(System.IntPtr hGecko);

    /// <summary>
    /// Receives a device-context handle from Init, and Init passes it through unchanged.
    /// </summary>
    [DllImport("vxGeckoCore.dll", EntryPoint = "vxGeckoInit", SetLastError = false, CharSet = CharSet.Ansi, 
               ExactSpelling = false, CallingConvention = CallingConvention.StdCall)] 
    private static extern VXGK_RETCODE
      _Init(System.IntPtr hGecko, System.IntPtr hDC);

    /// <summary>
    /// The filename is marshalled as a null-terminated ANSI string, so characters outside the ANSI
    /// code page are not carried through unchanged.
    /// </summary>
    [DllImport("vxGeckoCore.dll", EntryPoint = "vxGeckoStart", SetLastError = false, CharSet = CharSet.Ansi,
               ExactSpelling = false, CallingConvention = CallingConvention.StdCall)] 
    private static extern VXGK_RETCODE
      _Start(System.IntPtr hGecko, System.IntPtr Img, [MarshalAs(UnmanagedType.LPStr)] string pFilename, int nFrameRate);

    /// <summary>
    /// Reports the running state through an int that IsRecording treats as true when it is nonzero.
    /// </summary>
    [DllImport("vxGeckoCore.dll", EntryPoint = "vxGeckoHasStarted", SetLastError = false, CharSet = CharSet.Ansi,
               ExactSpelling = false, CallingConvention = CallingConvention.StdCall)] 
    private static extern VXGK_RETCODE
      _HasStarted(System.IntPtr hGecko, out int bStarted);

    [DllImport("vxGeckoCore.dll", EntryPoint = "vxGeckoGetNumCompressors", SetLastError = false, CharSet = CharSet.Ansi, 
               ExactSpelling = false, CallingConvention = CallingConvention.StdCall)] 
    private static extern VXGK_RETCODE
      _GetNumCompressors(System.IntPtr hGecko, out Int32 nCodecs);

    /// <summary>
    /// The StringBuilder acts as the output buffer; CodecName creates it with a capacity of 128
    /// characters before the call.
    /// </summary>
    [DllImport("vxGeckoCore.dll", EntryPoint = "vxGeckoGetCompressorName", SetLastError = false, CharSet = CharSet.Ansi, 
               ExactSpelling = false, CallingConvention = CallingConvention.StdCall)] 
    private static extern VXGK_RETCODE
      _GetCompressorName(System.IntPtr hGecko, int nIndex,
      [MarshalAs(UnmanagedType.LPStr)] StringBuilder pCodecName);

    /// <summary>
    /// Takes a parent window handle and a codec index; ShowCompressorOptions ignores its return
    /// code.
    /// </summary>
    [DllImport("vxGeckoCore.dll", EntryPoint = "vxGeckoShowCompressorOptions", SetLastError = false, CharSet = CharSet.Ansi, 
               ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
    private static extern VXGK_RETCODE
      _ShowCompressorOptions(System.IntPtr hGecko, IntPtr hWnd, int nIndex);

    [DllImport("vxGeckoCore.dll", EntryPoint = "vxGeckoGetCodecIndex", SetLastError = false, CharSet = CharSet.Ansi, 
               ExactSpelling = false, CallingConvention = CallingConvention.StdCall)] 
    private static extern VXGK_RETCODE
      _GetCodecIndex(IntPtr hGecko, out int nCurrentCodec);

    /// <summary>
    /// The second argument is the container value; SetCodecIndex passes its container parameter
    /// through unchanged.
    /// </summary>
    [DllImport("vxGeckoCore.dll", EntryPoint = "vxGeckoSetCodecIndex", SetLastError = false, CharSet = CharSet.Ansi, 
               ExactSpelling = false, CallingConvention = CallingConvention.StdCall)] 
    private static extern VXGK_RETCODE
      _SetCodecIndex(System.IntPtr hGecko, int nCurrentCodec, int nContainer);

    [DllImport("vxGeckoCore.dll", EntryPoint = "vxGeckoAddFrame", SetLastError = false, CharSet = CharSet.Ansi, 
               ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
    private static extern VXGK_RETCODE
      _AddFrame(System.IntPtr hGecko, System.IntPtr Img);

    /// <summary>
    /// Unlike _AddFrame, this takes its own target filename per call.
    /// </summary>
    [DllImport("vxGeckoCore.dll", EntryPoint = "vxGeckoWriteFrame", SetLastError = false, CharSet = CharSet.Ansi, 
               ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
    private static extern VXGK_RETCODE
      _WriteFrame(System.IntPtr hGecko, System.IntPtr Img, [MarshalAs(UnmanagedType.LPStr)] string Filename);

    /// <summary>
    /// The de-Bayer mode enum is marshalled as its underlying integer value.
    /// </summary>
    [DllImport("vxGeckoCore.dll", EntryPoint = "vxGeckoAddBayerFrame", SetLastError = false, CharSet = CharSet.Ansi, 
               ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
    private static extern VXGK_RETCODE
      _AddBayerFrame(System.IntPtr hGecko, System.IntPtr Img, VXGK_DEBAYER_MODE nDeBayerMode);

    /// <summary>
    /// Sequential layout with Pack=4 matches the native struct field by field: six 4-byte ints and
    /// one 4-byte float, 28 bytes with no padding.
    /// </summary>
    [StructLayout(LayoutKind.Sequential,Pack=4)]
    public struct OVERLAYTEXTDESC
    {
      public int nChannelIndex;
      public int nFrameRate;
      /// <summary>
      /// The nShow… fields are ints rather than bools, so the native side reads them as 4-byte
      /// values in which nonzero means on.
      /// </summary>
      public int nShowStartTime;			// Show start time in string
      public int nShowCurntTime;			// Show current time in string
      public int nShowUserString;			// Show user defined string
      public int nShowAtBottom;		  	// Show string at bottom of picture
      public float fTimestampMilli;     // Optional: external timestamp to display
    }
    
    /// <summary>
    /// The descriptor is passed by value, so the native side gets a copy and any change it makes is
    /// not seen by the caller.
    /// </summary>
    [DllImport("vxGeckoCore.dll", EntryPoint = "vxGeckoInsertOverlayText", SetLastError = false, CharSet = CharSet.Ansi, 
               ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
    private static extern VXGK_RETCODE
      _InsertOverlayText(System.IntPtr hGecko, System.IntPtr Img, OVERLAYTEXTDESC pOT, [MarshalAs(UnmanagedType.LPStr)] String pszUsertext);

    [DllImport("vxGeckoCore.dll", EntryPoint = "vxGeckoInsertOverlayTextEvent", SetLastError = false, CharSet = CharSet.Ansi,
               ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
    private static extern VXGK_RETCODE
      _InsertOverlayTextEvent(System.IntPtr hGecko, System.IntPtr Img, [MarshalAs(UnmanagedType.LPStr)] String pszUsertext);

    /// <summary>
    /// The buffer handle is passed by ref, so the native side can replace it;
    /// InsertOverlayTextEventJPG passes the caller's own ref variable straight through.
    /// </summary>
    [DllImport("vxGeckoCore.dll", EntryPoint = "vxGeckoInsertOverlayTextEventJPG", SetLastError = false, CharSet = CharSet.Ansi,
               ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
    private static extern VXGK_RETCODE
      _InsertOverlayTextEventJPG(System.IntPtr hGecko, ref System.IntPtr hJPGBUF, [MarshalAs(UnmanagedType.LPStr)] String pszUsertext);

    [DllImport("vxGeckoCore.dll", EntryPoint = "vxGeckoStop", SetLastError = false, CharSet = CharSet.Ansi, 
               ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
    private static extern VXGK_RETCODE 
      _Stop(System.IntPtr hGecko);

    /// <summary>
    /// Writes the new JPG buffer handle through the ref argument; CreateFrameJPG gives it a local
    /// variable so the caller's handle changes only on success.
    /// </summary>
    [DllImport("vxGeckoCore.dll", EntryPoint = "vxGeckoCreateFrameJPGBuf", SetLastError = false, CharSet = CharSet.Ansi, 
               ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
    private static extern VXGK_RETCODE
      _CreateFrameJPGBuf(System.IntPtr hGecko, System.IntPtr Img, ref System.IntPtr hJPGBUF);

    /// <summary>
    /// The image pointer is passed by ref so the library can return an image pointer; GetFrameJPG
    /// decides whether to keep it.
    /// </summary>
    [DllImport("vxGeckoCore.dll", EntryPoint = "vxGeckoGetFrameJPGBuf", SetLastError = false, CharSet = CharSet.Ansi, 
               ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
    private static extern VXGK_RETCODE
      _GetFrameJPGBuf(System.IntPtr hGecko, System.IntPtr hJPGBUF, ref System.IntPtr Img);

    [DllImport("vxGeckoCore.dll", EntryPoint = "vxGeckoAddFrameJPGBuf", SetLastError = false, CharSet = CharSet.Ansi, 
               ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
    private static extern VXGK_RETCODE
      _AddFrameJPGBuf(System.IntPtr hGecko, System.IntPtr hJPGBUF);

    [DllImport("vxGeckoCore.dll", EntryPoint = "vxGeckoWriteFrameJPGBuf", SetLastError = false, CharSet = CharSet.Ansi, 
               ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
    private static extern VXGK_RETCODE
      _WriteFrameJPGBuf(System.IntPtr hGecko, System.IntPtr hJPGBUF,[MarshalAs(UnmanagedType.LPStr)] string Filename);

    [DllImport("vxGeckoCore.dll", EntryPoint = "vxGeckoDestroyFrameJPGBuf", SetLastError = false, CharSet = CharSet.Ansi, 
               ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
    private static extern VXGK_RETCODE
      _DestroyFrameJPGBuf(System.IntPtr hGecko, System.IntPtr hJPGBUF);
    
    /// <summary>
    /// Takes two qualities, one for buffers and one for files; SetJPGQuality clamps both to 10–100
    /// before the call.
    /// </summary>
    [DllImport("vxGeckoCore.dll", EntryPoint = "vxGeckoSetJPGBufQual", SetLastError = false, CharSet = CharSet.Ansi,
           ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
    private static extern VXGK_RETCODE
      _SetJPGBufQual(System.IntPtr hGecko, int nQualbuf, int nQualFile);

    /// <summary>
    /// SetMJPGThreads catches any exception here, including a library that does not export this
    /// entry point.
    /// </summary>
    [DllImport("vxGeckoCore.dll", EntryPoint = "vxGeckoSetMJPGThreads", SetLastError = false, CharSet = CharSet.Ansi, 
               ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
    private static extern VXGK_RETCODE
      _SetMJPGThreads(System.IntPtr hGecko, int Threads);

    /// <summary>
    /// The four IDS imports take only an image pointer and no recorder handle, so their wrappers
    /// are static and work without Create.
    /// </summary>
    [DllImport("vxGeckoCore.dll", EntryPoint = "vxGeckoGetExposureIDS", SetLastError = false, CharSet = CharSet.Ansi,
               ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
    private static extern VXGK_RETCODE
      _GetExposureIDS(System.IntPtr Img, ref int nBrightness);

    [DllImport("vxGeckoCore.dll", EntryPoint = "vxGeckoSetExposureIDS", SetLastError = false, CharSet = CharSet.Ansi,
               ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
    private static extern VXGK_RETCODE
      _SetExposureIDS(System.IntPtr Img, int nBrightness);

    [DllImport("vxGeckoCore.dll", EntryPoint = "vxGeckoGetFrameRateIDS", SetLastError = false, CharSet = CharSet.Ansi,
               ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
    private static extern VXGK_RETCODE
      _GetFrameRateIDS(System.IntPtr Img, ref int nFrameRate);

    [DllImport("vxGeckoCore.dll", EntryPoint = "vxGeckoSetFrameRateIDS", SetLastError = false, CharSet = CharSet.Ansi,
               ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
    private static extern VXGK_RETCODE
      _SetFrameRateIDS(System.IntPtr Img, int nFrameRate);

    [DllImport("vxGeckoCore.dll", EntryPoint = "vxGeckoSetAutoExposureInc", SetLastError = false, CharSet = CharSet.Ansi,
               ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
    private static extern VXGK_RETCODE
      SetAutoExposureInc(System.IntPtr Img, int nStep);

    [DllImport("vxGeckoCore.dll", EntryPoint = "vxGeckoSetAutoExposureDec", SetLastError = false, CharSet = CharSet.Ansi,
               ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
    private static extern VXGK_RETCODE
      SetAutoExposureDec(System.IntPtr Img, int nStep);
    
    // Class data
    private System.IntPtr m_hGecko;
    /// <summary>
    /// Incremented on success by AddFrame, WriteFrame, WriteFrameJPGBuffer, AddBayerFrame and
    /// AddFrameJPG; reset to 0 by the constructor, Create, Init, Start, Destroy and the finalizer.
    /// </summary>
    private int m_nNumAddedFrames;

    // Number of demo frames allowed
    private const int MAX_DEMO_FRAMES = 1500;

    
    // Class methods
    public int NumAddedFrames
    {
      get
      {
        return m_nNumAddedFrames;
      }
    }

    /// <summary>
    /// No native call is made here; the handle stays zero until Create succeeds.
    /// </summary>
    public GeckoRecorder()
    {
      m_hGecko = System.IntPtr.Zero;
      m_nNumAddedFrames = 0;
      RecordingState = RecordState.NotInit;
    }

    /// <summary>
    /// Runs on the finalizer thread if Destroy was never called; unlike Destroy it calls _Destroy
    /// directly without calling Stop first.
    /// </summary>
    ~GeckoRecorder()
    {
      if (m_hGecko != System.IntPtr.Zero)
      {
        _Destroy(m_hGecko);
        m_hGecko=System.IntPtr.Zero;
      }

      m_nNumAddedFrames = 0;
      RecordingState = RecordState.NotInit;
    }


    /// <summary>
    /// Return the visible state of the GeckoRecorder component
    /// </summary>
    public RecordState GetState()
    {
      // RecordingState is volatile, so a polling thread reads the latest value written by the
      // recording thread.
      return RecordingState;
    }


    /// <summary>
    /// Report an error to the UI, usually the VDO will
    /// be stopped later as a result of this
    /// </summary>
    public void ReportError(string FunctionName)
    {
      // Modal box; the detail text comes from GetInternalErrorString, which always yields the same
      // fixed text.
      System.Windows.Forms.MessageBox.Show( "A function in the Gecko Core Library returned an error. \n"
                                           +"The function originally called was:"+FunctionName+" \n"
                                           +"Additional error information was:"+GetInternalErrorString(),
                                           "Gecko encountered a problem.",
                                           System.Windows.Forms.MessageBoxButtons.OK);
    }

    /// <summary>
    /// Get an error string
    /// </summary>
    public string GetInternalErrorString()
    {
      return "No Error";
    }
  
    /// <summary>
    /// Create the recorder object
    /// </summary>
    /// <returns>True on success</returns>
        public bool Create()
        {
            // A second Create on a live handle is refused with a message box, so the first native
            // object is not overwritten and lost.
            if (m_hGecko != System.IntPtr.Zero)
            {
                System.Windows.Forms.MessageBox.Show("Cannot create - Destroy previous object first.");
                return false;
            }
            // _Create writes the new handle straight into m_hGecko through the ref argument.
            if (_Create(ref m_hGecko) != VXGK_RETCODE.VXGK_OK)
            {
                RecordingState = RecordState.NotInit;
                return false;
            }

            m_nNumAddedFrames = 0;
            // A successful Create still leaves NotInit; Init must follow, or Start will refuse to
            // run.
            RecordingState = RecordState.NotInit;
            return true;
    }

    /// <summary>
    /// Destroy our recorder object
    /// </summary>
    public void Destroy()
    {
      // Stop runs first so an active recording is ended before its handle is released.
      Stop();
      // m_hGecko is cleared, so a later Create is accepted and the finalizer does not destroy it again.
      _Destroy(m_hGecko);
      m_hGecko = System.IntPtr.Zero;
      m_nNumAddedFrames = 0;
      RecordingState = RecordState.NotInit;
    }

    /// <summary>
    /// Initialize the Recorder object - sets the initial state
    /// </summary>
    public bool Init(System.IntPtr hDC)
    {
      // Init only calls into the library when a handle exists.
      if (m_hGecko != System.IntPtr.Zero)
      {
        if (_Init(m_hGecko, hDC) != VXGK_RETCODE.VXGK_OK)
        {
          RecordingState = RecordState.NotInit;
          return false;
        }

        RecordingState = RecordState.Idle;
        m_nNumAddedFrames = 0;
        return true;
      }
      else
      {
        // Without a handle Init still reports success and moves to Idle; Start then fails on its
        // own handle check instead of the state check.
        RecordingState = RecordState.Idle;
        m_nNumAddedFrames = 0;
        return true;
      }
    }

    /// <summary>
    /// Start the recorder object
    /// </summary>
    public bool Start(Cvb.Image.IMG Img, string Filename, int nFrameRate)
    {
      // The counter is reset before the checks, so even a failed Start leaves NumAddedFrames at 0.
      m_nNumAddedFrames = 0;

      if (m_hGecko == System.IntPtr.Zero)
      {
        System.Windows.Forms.MessageBox.Show("Unable to start recording - Gecko recorder is not initialised properly.", "Recording Start");
        return false;
      }
    
      // Only NotInit blocks here; Idle, Error or even Started pass and trigger a new native start.
      if (RecordingState==RecordState.NotInit)
      {
        System.Windows.Forms.MessageBox.Show("Unable to start recording - Recording state is NotInit", "Recording Start");
        return false;
      }

      // Set before the native call so other threads polling GetState see the transition while
      // _Start runs.
      RecordingState = RecordState.Starting;

      try
      {
        VXGK_RETCODE retval;

        // The image is converted to its native pointer by casting through Cvb.Image.OBJ to IntPtr.
        retval=_Start(m_hGecko, (IntPtr)(Cvb.Image.OBJ)Img, Filename, nFrameRate);
        if(retval!= VXGK_RETCODE.VXGK_OK)
        {
          if( retval == VXGK_RETCODE.VXGK_WRITEACCESSDENIED )
          {
              // String.Format prints the enum's name, so the box ends with
              // "(VXGK_WRITEACCESSDENIED)".
              System.Windows.Forms.MessageBox.Show(String.Format("Unable to start recording to the specified output folder. ({0})",retval), "Recording Start");
          }
          else
          {
              System.Windows.Forms.MessageBox.Show("Unable to start recording. (Core library returned:" + retval.ToString() +")");
          }
          // Returning to Idle rather than NotInit lets the caller retry Start without calling Init
          // again.
          RecordingState = RecordState.Idle;
          return false;
        }
       }
       catch
       {
         // Any exception, such as a DllNotFoundException, is swallowed without a message box; the
         // caller only gets false and Idle.
         RecordingState = RecordState.Idle;
         return false;
       }

      RecordingState = RecordState.Started;
      return true;
    }

    /// <summary>
    /// Add a single picture frame to the recording process
    /// </summary>
    public bool AddFrame(Cvb.Image.IMG Img)
    {
      // With no handle AddFrame returns false and leaves both the state and the counter untouched.
      if (m_hGecko != System.IntPtr.Zero)
      {

        if (_AddFrame(m_hGecko, (IntPtr)(Cvb.Image.OBJ)Img) != VXGK_RETCODE.VXGK_OK)
        {
          // Only AddFrame turns a failure into the Error state; after three successes and one
          // failure, NumAddedFrames is 3 and GetState returns Error.
          RecordingState = RecordState.Error;
          return false;
        }
        else
        {
          m_nNumAddedFrames++;
          return true;
        }
      }

      return false;
    }
    /// <summary>
    /// Write a single picture frame from the Cvb image
    /// </summary>
    /// <returns>true on success</returns>
    public bool WriteFrame(Cvb.Image.IMG Img,string filename)
    {
      if (m_hGecko != System.IntPtr.Zero)
      {

        // A successful single-file write is also counted in NumAddedFrames, so the count is not
        // limited to frames added to a running recording.
        if (_WriteFrame(m_hGecko, (IntPtr)(Cvb.Image.OBJ)Img,filename) != VXGK_RETCODE.VXGK_OK)
        {
          return false;
        }
        else
        {
          m_nNumAddedFrames++;
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Write a single picture frame from a JPG buffer 
    /// </summary>
    /// <returns>true on success</returns>
    public bool WriteFrameJPGBuffer(IntPtr pJPGBuf, string szFilename)
    {
      if (m_hGecko != System.IntPtr.Zero)
      {

        // Same pattern as WriteFrame, but the source is a JPG buffer handle instead of an image.
        if (_WriteFrameJPGBuf(m_hGecko, pJPGBuf, szFilename) != VXGK_RETCODE.VXGK_OK)
        {
          return false;
        }
        else
        {
          m_nNumAddedFrames++;
          return true;
        }
      }

      return false;
    }
    /// <summary>
    /// Add a single picture frame to the recording process
    /// </summary>
    public bool AddBayerFrame(Cvb.Image.IMG Img, GeckoRecorder.VXGK_DEBAYER_MODE nMode)
    {
      if (m_hGecko != System.IntPtr.Zero)
      {

        // A failure here returns false but, unlike AddFrame, does not set the Error state.
        if (_AddBayerFrame(m_hGecko, (IntPtr)(Cvb.Image.OBJ)Img, nMode) != VXGK_RETCODE.VXGK_OK)
        {
          return false;
        }
        else
        {
          m_nNumAddedFrames++;
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Lets a caller mark an upcoming stop so IsRecording returns false at once, before the
    /// blocking Stop runs; states other than Started are left alone.
    /// </summary>
    public void PreStop()
    {
      if (RecordingState == RecordState.Started)
        RecordingState = RecordState.Stopping;
    }

    /// <summary>
    /// Stop a recording cycle
    /// </summary>
    public void Stop()
    {
        // With no handle Stop does nothing, including leaving the state as it is.
        if (m_hGecko != System.IntPtr.Zero)
        {
            RecordingState = RecordState.Stopping;

            // The native result is ignored and the state becomes Idle regardless; a created but
            // not initialised recorder also becomes Idle here, which then passes Start's state
            // check.
            _Stop(m_hGecko);

            RecordingState = RecordState.Idle;
        }
    }

    /// <summary>
    /// Is there a running capture operation?
    /// </summary>
    /// <returns>True if yes</returns>
    public bool IsRecording()
    {
      // We wait out the current process
      if (RecordingState == RecordState.Stopping)
        return false;

      // Starts at 0 so that no handle or a zero result both mean not recording.
      int bStarted = 0;

      if (m_hGecko != System.IntPtr.Zero)
      {
        if (_HasStarted(m_hGecko, out bStarted) != VXGK_RETCODE.VXGK_OK)
        {
          // When _HasStarted fails the state is set to Error and bStarted keeps its value from
          // the call, starting at 0.
          RecordingState = RecordState.Error;
        }
      }

      // If the library writes 1 into bStarted, this returns true; any nonzero value does the same.
      return (bStarted != 0);
    }

    /// <summary>
    /// Get the Number of VCM's in GeckoCore
    /// </summary>
    /// <returns>The number, zero if no codecs registered or found</returns>
    public int NumCodecs()
    {
      // Returned as 0 when no handle exists; the library's return code is ignored.
      int nCodecs = 0;

      if (m_hGecko != System.IntPtr.Zero)
      {
        _GetNumCompressors(m_hGecko, out nCodecs);
      }
      return nCodecs;
    }

    /// <summary>
    /// Get the name of the codec with the specified ID
    /// </summary>
    /// <param name="Index">The codec index</param>
    /// <returns>The name</returns>
    public string CodecName(int Index)
    {
      // Created with a capacity of 128 characters; with no handle the builder's empty content is
      // returned.
      StringBuilder sCodecName = new StringBuilder(128);

      if (m_hGecko != System.IntPtr.Zero)
      {
        GeckoRecorder._GetCompressorName(m_hGecko, Index, sCodecName);
      }

      return sCodecName.ToString();
    }

    /// <summary>
    /// Show the Video Compression Manager Dialog Box
    /// </summary>
    /// <param name="hWnd">The parent window handle</param>
    /// <returns>True on success</returns>
    public bool ShowCompressorOptions(IntPtr hWnd,Int32 nIndex)
    {
      if (m_hGecko!=System.IntPtr.Zero)
      {
        _ShowCompressorOptions(m_hGecko, hWnd, nIndex);
      }

      // Always returns true, whether or not a handle exists and whatever the dialog call returned.
      return true;
    }

    /// <summary>
    /// Get current codec index
    /// </summary>
    /// <returns>The index</returns>
    public int CurCodecIndex()
    {
      // A result of 0 is returned when there is no handle, which looks the same as a real index of
      // 0.
      int nCurrentCodec = 0;
      if (m_hGecko != System.IntPtr.Zero)
      {
        _GetCodecIndex(m_hGecko, out nCurrentCodec);
      }
      return nCurrentCodec;
    }

    /// <summary>
    /// Set the current codec index
    /// </summary>
    /// <param name="nCodecIndex">Codec Index to set</param>
    public bool SetCodecIndex(int nCodecIndex, int container)
    {
      // Unlike Start, this failure is silent; only a library error shows a message box.
      if (m_hGecko == System.IntPtr.Zero)
      {
        return false;
      }

      if (_SetCodecIndex(m_hGecko, nCodecIndex, container) != VXGK_RETCODE.VXGK_OK)
      {
        System.Windows.Forms.MessageBox.Show("Unable to set Codec index");
        return false;
      }
      return true;
    }

    /// <summary>
    /// Get the GeckoCore Library version number
    /// </summary>
    public int GetVersion()
    {
      // Needs no handle; unlike the static Version, a DllNotFoundException propagates to the
      // caller.
      return _GetVersion();
    }

    /// <summary>
    /// Insert Text into a picture
    /// </summary>
    public bool InsertOverlayText(Cvb.Image.IMG Img,OVERLAYTEXTDESC OT, string szUsertext)
    {
      if (m_hGecko != System.IntPtr.Zero)
      {
        // The descriptor is copied into the native call; on a library error a modal box is shown
        // before returning false.
        if (_InsertOverlayText(m_hGecko, ((Cvb.Image.OBJ)Img).ToIntPtr(), OT,szUsertext) != VXGK_RETCODE.VXGK_OK)
        {
          System.Windows.Forms.MessageBox.Show("Unable to write overlay into image");
          return false;
        }
        return true;
      }

      return false;
    }

    /// <summary>
    /// Insert Text into a picture using Event Time for right part of overlay
    /// </summary>
    public bool InsertOverlayTextEvent(Cvb.Image.IMG Img, string szUsertext)
    {
      if (m_hGecko != System.IntPtr.Zero)
      {
        // Only the user text is passed; the library supplies the rest of the overlay.
        if (_InsertOverlayTextEvent(m_hGecko, ((Cvb.Image.OBJ)Img).ToIntPtr(),szUsertext) != VXGK_RETCODE.VXGK_OK)
        {
          System.Windows.Forms.MessageBox.Show("Unable to write post event overlay into image");
          return false;
        }
        return true;
      }

      return false;
    }
    /// <summary>
    /// Insert Text into a JPG buffer using Event Time for right part of overlay
    /// </summary>
    public bool InsertOverlayTextEventJPG(ref IntPtr JPGBuf, string szUsertext)
    {
      if (m_hGecko != System.IntPtr.Zero)
      {
        // The caller's ref variable is passed straight through, so a buffer handle replaced by the
        // library reaches the caller directly.
        if (_InsertOverlayTextEventJPG(m_hGecko, ref JPGBuf, szUsertext) != VXGK_RETCODE.VXGK_OK)
        {
          System.Windows.Forms.MessageBox.Show("Unable to write post event overlay into JPG buffer");
          return false;
        }
        return true;
      }

      return false;
    }


    /// <summary>
    /// Create a JPG buffer from the image
    /// </summary>
    /// <param name="Img">Original image</param>
    /// <param name="hJPGBuf">JPG Buf handle</param>
    public bool CreateFrameJPG(Cvb.Image.IMG Img, ref IntPtr hJPGBuf)
    {
      // The library writes into this local, so the caller's hJPGBuf keeps its old value unless
      // creation succeeds.
      IntPtr hJPG=System.IntPtr.Zero;

      if (m_hGecko != System.IntPtr.Zero)
      {
        if (_CreateFrameJPGBuf(m_hGecko, ((Cvb.Image.OBJ)Img).ToIntPtr(),ref hJPG) != VXGK_RETCODE.VXGK_OK)
        {
          return false;
        }

        // The new buffer handle goes back to the caller; DestroyFrameJPG forwards it to the
        // library's buffer-release call.
        hJPGBuf = hJPG;
        return true;
      }

      return false;
    }

    /// <summary>
    /// Get a JPG buffer from the image
    /// </summary>
    /// <param name="Img">Original image</param>
    /// <param name="hJPGBuf">JPG Buf handle</param>
    public bool GetFrameJPG(IntPtr hJPGBuf, ref Cvb.Image.IMG Img)
    {
      if (m_hGecko != System.IntPtr.Zero)
      {
        // The caller's current image pointer is sent in, and the library may write a different
        // pointer back into ImgView.
        IntPtr ImgView = ((Cvb.Image.OBJ)Img).ToIntPtr();
        if (_GetFrameJPGBuf(m_hGecko, hJPGBuf,ref ImgView) != VXGK_RETCODE.VXGK_OK)
        {
          return false;
        }

        // A returned pointer is wrapped in a new IMG only when the caller's image had a null
        // pointer; otherwise the caller's image is kept and ImgView is dropped.
        if (((Cvb.Image.OBJ)Img).ToIntPtr()==System.IntPtr.Zero)
          Img = new Cvb.Image.IMG(ImgView);

        return true;
      }

      return false;
    }

    /// <summary>
    /// Submit a Jpg buffer
    /// </summary>
    /// <param name="hJPGBuf">JPG Buf handle</param>
    public bool AddFrameJPG(IntPtr hJPGBuf)
    {
      if (m_hGecko != System.IntPtr.Zero)
      {
        // A successful submit increments NumAddedFrames, but a failure does not set the Error
        // state.
        if (_AddFrameJPGBuf(m_hGecko, hJPGBuf) != VXGK_RETCODE.VXGK_OK)
        {
          return false;
        }

        m_nNumAddedFrames++;
        return true;
      }

      return false;
    }

    /// <summary>
    /// Free a Jpg buffer
    /// </summary>
    /// <param name="hJPGBuf">JPG Buf handle</param>
    public void DestroyFrameJPG(IntPtr hJPGBuf)
    {
      // After Destroy the handle is zero, so buffers must be freed through this method before
      // Destroy or they are not released.
      if (m_hGecko != System.IntPtr.Zero)
      {
        _DestroyFrameJPGBuf(m_hGecko, hJPGBuf);
      }
      else
        return;
    }
    /// <summary>
    /// Set the JPG Quality for Buffers and File 
    /// </summary>
    /// <param name="nQualBuffers">quality for video stream</param>
    /// <param name="nQualFile">quality image result witten to disk</param>
    public void SetJPGQuality(int nQualBuffers, int nQualFile)
    {
      // Both values are clamped to 10–100: 5 becomes 10, 150 becomes 100 and 75 stays 75.
      nQualBuffers = Math.Max(10, nQualBuffers);
      nQualBuffers = Math.Min(100, nQualBuffers);
      nQualFile = Math.Max(10, nQualFile);
      nQualFile = Math.Min(100, nQualFile);

      // With no handle the clamped values are dropped and not stored for a later Create.
      if (m_hGecko != System.IntPtr.Zero)
      {
        _SetJPGBufQual(m_hGecko, nQualBuffers, nQualFile);
      }
      else
        return;
    }

    /// <summary>
    /// Set the number of threads usecdf for MJPG 
    /// </summary>
    /// <param name="nThreads">number of threads</param>
    /// <returns>true if successful or no recorder created yet. false if unsuccessful</returns>
    public bool SetMJPGThreads(int nThreads)
    {
      if (m_hGecko != System.IntPtr.Zero)
      {
        try
        {
          // A rejected thread count returns false.
          if (_SetMJPGThreads(m_hGecko, nThreads) != VXGK_RETCODE.VXGK_OK)
            return false;
        }
        catch
        {
          // this happens if there's no method available in the core library
          return false;
        }
        // The else branch also returns true with no handle, although nothing is applied or stored.
        return true;
      }
      else
        return true;
    }

    /// <summary>
    /// Get the core library version number
    /// </summary>
    static public int Version()
    {
      // Static, so the version can be checked before any recorder exists; 0 is returned if the
      // call fails.
      int nCoreVer = 0;
      try
      {
        nCoreVer = _GetVersion();
      }
      catch (DllNotFoundException)
      {
        // Only DllNotFoundException is caught; other exceptions, such as
        // EntryPointNotFoundException, reach the caller.
        System.Windows.Forms.MessageBox.Show("The GeckoCORE Dll or one of its dependencies was not found.", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
      }
      return nCoreVer;
    }

    /// <summary>
    /// Get the Exposure Publish value
    /// </summary>
    static public bool GetExposureIDS(IntPtr Img, ref int nExposure)
    {
      try
      {
        // A catch-all around the call means an exception and a library error both give the same
        // false.
        if (_GetExposureIDS(Img, ref nExposure) != VXGK_RETCODE.VXGK_OK)
        {
          return false;
        }
      }
      catch
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Set the exposure the IDS UI (no autoexposure)
    /// </summary>
    static public bool SetExposureIDS(IntPtr Img, int nExposure)
    {
      try
      {
        // The value is passed as given, with no range check on this side.
        if (_SetExposureIDS(Img, nExposure) != VXGK_RETCODE.VXGK_OK)
        {
          return false;
        }
      }
      catch
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Get the Framerate Publish value
    /// </summary>
    static public bool GetFrameRateIDS(IntPtr Img, ref int nFrameRate)
    {
      try
      {
        // nFrameRate is passed by ref, so it holds whatever the library wrote there, even when
        // false is returned.
        if (_GetFrameRateIDS(Img, ref nFrameRate) != VXGK_RETCODE.VXGK_OK)
        {
          return false;
        }
      }
      catch
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Set the FrameRate the IDS UI (no autoexposure)
    /// </summary>
    static public bool SetFrameRateIDS(IntPtr Img, int nFrameRate)
    {
      try
      {
        // Same pattern as SetExposureIDS: a library error or any exception both give false.
        if (_SetFrameRateIDS(Img, nFrameRate) != VXGK_RETCODE.VXGK_OK)
        {
          return false;
        }
      }
      catch
      {
        return false;
      }
      return true;
    }
  }
}
