/*
 * Wraps one native recorder from vxGecko_acq.dll: CreateRecorder stores the handle from
 * vxGK_Create in m_Rec, each other method passes that handle as the first argument to one cdecl
 * export, and DestroyRecorder releases it and sets m_Rec back to IntPtr.Zero. Most wrappers turn
 * the native int status into a bool, 0 meaning success and any other value failure. Boolean
 * arguments are converted to 1 or 0 before crossing, and the Is... queries return true only when
 * the call succeeds and the flag it wrote is non-zero. Enum arguments cross as their underlying
 * numbers, so those numbers must match the native definitions.
 */
using System;
using System.Runtime.InteropServices; // for DLLIMPORT
using System.Windows.Forms;

namespace ZENNERIO
{
    /// <summary>
    /// Managed wrapper for the vxGecko_acq.dll video recorder
    /// </summary>
    public partial class GeckoRecorder
    {

        #region public enums

        /// <summary>
        /// Values are explicit and not contiguous (6 to 8 are absent), so any conversion between
        /// these names and integers must use the listed numbers rather than positions.
        /// </summary>
        public enum VXGK_REC_FORMAT
        {
            VXGK_REC_DIGITALVIDEO = 0,
            VXGK_REC_MICROSOFTAVI = 1,
            VXGK_REC_BMP = 2,
            VXGK_REC_TIF = 3,
            VXGK_REC_TARGA = 4,
            VXGK_REC_RAW = 5,
            VXGK_REC_EXR = 9,
            VXGK_REC_MP4 = 10
        };

        /// <summary>
        /// AcqRecordState() casts the raw native value to this enum. A value with no name here, such
        /// as 2, still comes through, as an unnamed member.
        /// </summary>
        public enum VXGR_REC_STATE
        {
            IDLE = 0,
            RECORDING = 1,
            BUFFERING = 3
        };

        /// <summary>
        /// Passed as its underlying number to vxGK_SetJPGSubsampleMode.
        /// </summary>
        public enum VXGK_JPG_SUBSAMPLE_MODE
        {
            YUV420 = 0,
            YUV422 = 1,
            YUV444 = 2,
            GREY = 3
        };

        /// <summary>
        /// Passed as its number to vxGK_SetMonoMode; MM_MONO16 is 0, so a default-initialised value
        /// selects it.
        /// </summary>
        public enum VXGK_MONO_MODE
        {
            MM_MONO16 = 0,
            MM_MONO8 = 1
        };

        /// <summary>
        /// Used by both SetMonoSubTraction and SetSubtraction, each sending its number to the
        /// native call.
        /// </summary>
        public enum VXGE_SUBTRACTION_MODE
        {
            SB_NOSUBTRACTION   = 0,
            SB_FIXEDBACKGROUND = 1
        };

        /// <summary>
        /// Number sent to vxGK_SetSelectTimingMode to choose how overlay time is expressed.
        /// </summary>
        public enum VXGK_OVERLAYTIME_MODE
        {
            VXGK_OT_FRAMECOUNT      = 0,
            VXGK_OT_ABSOLUTETIME    = 1,
            VXGK_OT_DURATION        = 2
        };

        /// <summary>
        /// Used both to place an element with AddOverlayTextElement and to set that element's text
        /// with SetOverlayText.
        /// </summary>
        public enum VXGK_OVERLAY_TEXT_ELEMENTS
        {
            VXGK_TE_TAG             = 0,
            VXGK_TE_FRAMECOUNTER    = 1,
            VXGK_TE_TIMESTAMP       = 2,
        }

        public enum VXGK_OVERLAY_TEXT_POSITION
        {
            VXGK_OP_BOTTOMLEFT      = 0,
            VXGK_OP_BOTTOMRIGHT     = 1
        }

        /// <summary>
        /// Sent by number to vxGK_SetDemuxMode through SetDemuxMode.
        /// </summary>
        public enum VXGK_DEMUX_MODE
        {
            VXGK_DM_NONE            = 0, // no demuxing
            VXGK_DM_HALFRES         = 1, // even and odd refers to first and second images
            VXGK_DM_HALFRES_STACKED = 2  // same as above but the two images are composited vertically
        }

        /// <summary>
        /// Both SetDemosiacMode and SetDemosaicMode cast these to int for vxGK_SetBayerCodec, so 0
        /// to 3 are the codes sent; DEBYAER_FULL_AHD keeps its spelling because Form1 refers to it
        /// by that name.
        /// </summary>
        public enum VXGK_DEBAYER_MODE
        {
            DEBAYER_HALF          = 0,
            DEBAYER_FULL_OPENCV   = 1,
            DEBAYER_FULL_RAW      = 2,
            DEBYAER_FULL_AHD      = 3
        }

        #endregion public enums

        /// <summary>
        /// m_Rec is set only here and every other wrapper passes it, so this must run first; the
        /// result is true whatever vxGK_Create returns.
        /// </summary>
        public bool CreateRecorder()
        {
            vxGK_Create(out m_Rec);
            return true;
        }

        /// <summary>
        /// The frame rate is passed unsigned and unchecked; the native status decides the result.
        /// </summary>
        public bool SetDigitalVideoParams(uint nFramesPerSecond)
        {
            return (vxGK_SetDigitalVideoParams(this.m_Rec, nFramesPerSecond) == 0);
        }

        /// <summary>
        /// Frame rate and quality go to the native call as given, with no range check here.
        /// </summary>
        public bool SetMJPEGParams(int nFramesPerSecond, int nQuality)
        {
            return (vxGK_SetMJPEGParams(this.m_Rec, nFramesPerSecond, nQuality) == 0);
        }

        public bool SetMp4Params(int nFramesPerSecond)
        {
            return (vxGK_SetMp4Params(this.m_Rec, nFramesPerSecond) == 0);
        }
                    
        public bool SetEXROutputFormat(int nOutputFormat)
        {
            return (vxGK_SetEXROutputFormat(this.m_Rec, nOutputFormat) == 0);
        }

        /// <summary>
        /// Colour and mono JPEG quality are set separately in one call.
        /// </summary>
        public bool SetAcqJPGQuality(int nColour, int nMono)
        {
            return (vxGK_SetJPGQuality(this.m_Rec, nColour, nMono) == 0);
        }

        /// <summary>
        /// The argument name says colour, but it carries a subsample mode for
        /// vxGK_SetJPGSubsampleMode.
        /// </summary>
        public bool SetJPGSubsamplemode(VXGK_JPG_SUBSAMPLE_MODE nColour)
        {
            return (vxGK_SetJPGSubsampleMode(this.m_Rec, nColour) == 0);
        }

        public bool SetMonoSubTraction(VXGE_SUBTRACTION_MODE nSubMode, float fGain, float fBackgroundRange)
        {
            return (vxGK_SetMonoSubtraction(this.m_Rec, nSubMode, fGain, fBackgroundRange) == 0);
        }

        /// <summary>
        /// The two flags are sent as 1 or 0, colour first, then packed.
        /// </summary>
        public bool SetRawParams(bool bIsColour, bool bIsPacked)
        {
            return (vxGK_SetRawParams(this.m_Rec, (bIsColour? 1:0), (bIsPacked?1:0)) == 0);
        }

        /// <summary>
        /// Calls the same export as SetDemosaicMode with the same cast, so either name has the same
        /// effect.
        /// </summary>
        public bool SetDemosiacMode(VXGK_DEBAYER_MODE nMode)
        {
            return (vxGK_SetBayerCodec(this.m_Rec, (int)nMode) == 0);
        }

        public bool SetBayerParams(bool bDebayer, bool bWhiteBalance, bool bColourCorrection)
        {
            // debayer is now no longer optional, left in for backwards compatibility
            bDebayer = true;
            // White balance and colour correction are still sent as 1 or 0, alongside the forced
            // debayer flag.
            return (vxGK_SetBayerParams(m_Rec, (bDebayer ? 1 : 0), (bWhiteBalance ? 1 : 0), (bColourCorrection ? 1 : 0)) == 0);
        }

        public bool SetBayerConversionParams(int nMode, int oddX, int oddY)
        {
            // Mode and odd-row/odd-column offsets are passed unchecked to
            // vxGK_SetBayerConversionParams.
            return (vxGK_SetbayerConversionParams(m_Rec, nMode, oddX, oddY) == 0);
        }

        public bool SetSubtraction(VXGE_SUBTRACTION_MODE nSubMode, string szSubFile)
        {
            // The file name crosses as a string marshalled by the extern's LPTStr attribute.
            return (vxGK_SetSubtraction(this.m_Rec, nSubMode, szSubFile) == 0);
        }

        public bool SetSubtractionUpdateMode(bool bUpdateOnNoMovement, int nMagnitude, int nRowsToCheck, bool bRefLastFrame, int nTimeWindow)
        {
            // bRefLastFrame is turned into an int here, while bUpdateOnNoMovement stays bool and
            // is marshalled as a one-byte value by the extern.
            int bIsRefLastframeInt = bRefLastFrame ? 1 : 0;
            return (vxGK_SetSubtractionUpdateMode(m_Rec, bUpdateOnNoMovement, nMagnitude, nRowsToCheck, bIsRefLastframeInt, nTimeWindow) == 0);
        }

        public bool SetCropParams(uint nLeft, uint nTop, uint nWidth, uint nHeight)
        {
            // The crop rectangle goes in left, top, width, height order, all unsigned.
            return (vxGK_SetCropParams(this.m_Rec, nLeft, nTop, nWidth, nHeight) == 0);
        }

        public bool SetRecordFolder(string szFolder)
        {
            return (vxGK_SetRecordFolder(this.m_Rec, szFolder) == 0);
        }

        public bool SetJumpGap(uint nMinFramesMissingToDetectAGap, uint nNewFrameNumberOffsetToApply)
        {
            // Both gap settings are sent unchanged as unsigned numbers.
            return (vxGK_SetJumpGap(this.m_Rec, nMinFramesMissingToDetectAGap, nNewFrameNumberOffsetToApply) == 0);
        }

        public bool SetMicrosoftAVIOutputCompressor(string szFourCCCode)
        {
            // The four-character compressor code is sent as a string; its contents are not checked
            // here.
            return (vxGK_SetMicrosoftAviOutputCompressor(this.m_Rec, szFourCCCode) == 0);
        }

        public bool SetAutoIncrementTitle(bool bAutoIncrement)
        {
            // The flag becomes 1 or 0 for the native call.
            return (vxGK_SetAutoIncrementTitle(this.m_Rec, bAutoIncrement ? 1 : 0) == 0);
        }

        public bool SetSplitNotify(UInt32 nMessage, IntPtr Hwnd)
        {
            // Registers a window handle and message number with the recorder; the handle must
            // belong to a window that exists while the recorder uses it.
            return (vxGK_SetSplitNotify(m_Rec, nMessage, Hwnd) == 0);
        }

        public bool SetSplitTimeThreshold(uint nTimeThresholdPeriodMs)
        {
            // The threshold is in milliseconds, per the parameter name, and passed unsigned.
            return (vxGK_SetSplitTimeThreshold(m_Rec, nTimeThresholdPeriodMs) == 0);
        }

        public bool SetSplitFileSize(uint nChunkSizeMB)
        {
            // The chunk size is in megabytes, per the parameter name, and passed unsigned.
            return (vxGK_SetSplitFileSize(m_Rec, nChunkSizeMB) == 0);
        }

        public bool SetTitle(string szTitle)
        {
            return (vxGK_SetTitle(this.m_Rec, szTitle) == 0);
        }

        public bool GetTitle(out string szTitle)
        {
            // Because szTitle is an out parameter, this placeholder is not sent to the native
            // side; the returned string is built by the marshaller from what the call writes.
            szTitle = new string('0',255);
            return (vxGK_GetTitle(this.m_Rec, out szTitle) == 0);
        }

        public bool CalcRecordPath(out string szRecordPath)
        {
            // As in GetTitle, the placeholder is replaced by the marshalled out string and is
            // never read by the native call.
            szRecordPath = new string('0', 255);
            return (vxGK_CalcRecordPath(this.m_Rec, out szRecordPath) == 0);
        }

        public bool StartRecord()
        {
            // Start, stop and pause report only whether the native call returned 0.
            return (vxGK_StartRecord(this.m_Rec) == 0);
        }

        public bool StopRecord()
        {
            return (vxGK_StopRecord(this.m_Rec) == 0);
        }

        public bool PauseRecord()
        {
            return (vxGK_PauseRecord(this.m_Rec) == 0);
        }

        /// <summary>
        /// Reads the native state and casts it to VXGR_REC_STATE; the status code of the call is
        /// not checked.
        /// </summary>
        public VXGR_REC_STATE AcqRecordState()
        {
            // Starts at 0, which is IDLE.
            uint State = 0;
            vxGK_RecordState(this.m_Rec, out State);
            return (VXGR_REC_STATE)State;
        }

        public bool ResetTimer()
        {
            return (vxGK_ResetTimer(this.m_Rec) == 0);
        }

        /// <summary>
        /// Returns true only when a non-zero handle is destroyed successfully; a zero handle, or a
        /// failed native destroy, returns false and leaves m_Rec unchanged.
        /// </summary>
        public bool DestroyRecorder()
        {
            if(IntPtr.Zero != this.m_Rec) 
            {
                int nRet = vxGK_Destory(this.m_Rec);
                if( nRet == 0 ) 
                {
                    // Zeroing the field means a second call returns false instead of passing the
                    // same handle again.
                    this.m_Rec = IntPtr.Zero;
                    return true;
                }
            }
            return false;
        }

        public bool SetMonoMode(GeckoRecorder.VXGK_MONO_MODE eMode)
        {
            // The mono mode crosses as its number.
            return (vxGK_SetMonoMode(this.m_Rec, eMode) == 0);
        }

        public bool SetDemosaicMode(GeckoRecorder.VXGK_DEBAYER_MODE eMode)
        {
            return (vxGK_SetBayerCodec(this.m_Rec, (int)eMode) == 0);
        }

        public bool SetTIFFSubSampleRate(uint nRate)
        {
            // The rate is sent unsigned to vxGK_SetTIFFSubSampleRate.
            return (vxGK_SetTIFFSubSampleRate(this.m_Rec, nRate) == 0);
        }

        public bool SetDumpOverlapStatisticToDisk(bool bEnable)
        {
            int nVal = bEnable ? 1 : 0;
            // The flag becomes 1 or 0.
            return (vxGK_SetDumpOverlapStatisticsToDisk(this.m_Rec, nVal) == 0);
        }

        public bool SetOverlayFont(int nFontHeight, int nFont, int nFontSpace)
        {
            // Height, font and spacing are passed as plain integers in that order.
            return (vxGK_SetOverlayFont(this.m_Rec, nFontHeight, nFont, nFontSpace) == 0);
        }

        public bool SetOverlayForeColour(int nColour)
        {
            // The colour is one integer, passed unchanged.
            return (vxGK_SetOverlayForeColour(this.m_Rec, nColour) == 0);
        }

        public bool SetEnableOverlay(bool bEnable)
        {
            int nVal = bEnable ? 1 : 0;
            // The flag becomes 1 or 0 for vxGK_SetOverlayEnable.
            return (vxGK_SetOverlayEnable(this.m_Rec, nVal) == 0);
        }

        public bool SetSelectTimingMode(VXGK_OVERLAYTIME_MODE eMode)
        {
            // Sends the timing mode by its number.
            return (vxGK_SetSelectTimingMode(this.m_Rec, eMode) == 0);
        }


        public bool SetFPS(uint nFPS)
        {
            return (vxGK_SetFPS(this.m_Rec, nFPS) == 0);
        }

        /// <summary>
        /// nFrameNumber is passed by reference, so the caller's variable holds whatever the native
        /// call writes back; the pointers are handed through unchanged, so the caller owns those
        /// buffers and must keep them valid for the call, and the two flags go as 1 or 0 ahead of
        /// x, y, cx, cy.
        /// </summary>
        public bool ExecuteStream(ref uint nFrameNumber, float fTotalSeconds, bool bIsNewFrameGap,
                        IntPtr pszFilename, IntPtr pInfoText, IntPtr pImg, IntPtr pExtImg,
                        bool bDoAnnotate, int x, int y, int cx, int cy)
        {
            if (this.m_Rec == null)
                return false;

            return vxGK_ExecuteStream(this.m_Rec, ref nFrameNumber, fTotalSeconds, (bIsNewFrameGap? 1:0), pszFilename, pInfoText, pImg, pExtImg, (bDoAnnotate?1:0), x, y, cx, cy) == 0;
        }

        /// <summary>
        /// The image pointer is passed as is; the caller owns the image.
        /// </summary>
        public bool ExecutePreview(IntPtr pImg)
        {
            if (this.m_Rec == null)
                return false;

            return vxGK_ExecutePreview(this.m_Rec, pImg) == 0;
        }

        public bool IsTimeOverlayEnabled()
        {
            int enabled = 0;
            // A failed call gives false even if the flag was set; for example, status 1 with
            // enabled 1 returns false.
            return vxGK_IsTimeOverlayEnabled(this.m_Rec, ref enabled) == 0 && enabled != 0;
        }

        public bool IsRecord()
        {
            int recording = 0;
            // Same rule as IsTimeOverlayEnabled: both a 0 status and a non-zero flag are needed
            // for true.
            return vxGK_IsRecord(this.m_Rec, ref recording) == 0 && recording != 0;
        }

        public bool IsPreview()
        {
            int previewing = 0;
            // A non-zero status makes the result false regardless of the flag.
            return vxGK_IsPreview(this.m_Rec, ref previewing) == 0 && previewing != 0;
        }

        public bool EnableTimeOverlay(bool bEnable)
        {
            int nEnable = bEnable ? 1 : 0;
            // The flag becomes 1 or 0.
            return vxGK_EnableTimeOverlay(this.m_Rec, nEnable) == 0;
        }
        
        /// <summary>
        /// The format string is a pointer the caller prepares and keeps alive, since the import
        /// takes an IntPtr rather than a string.
        /// </summary>
        public bool SetOverlayTimeFormat(IntPtr pszTimeFormat)
        {
            if (null == this.m_Rec)
                return false;

            return (vxGK_SetOverlayTimeFormat(this.m_Rec, pszTimeFormat) == 0);
        }

        /// <summary>
        /// The caller supplies a buffer and its length nLen; the native call fills it and this
        /// wrapper does no conversion.
        /// </summary>
        public bool GetFileName(IntPtr szFilename, uint nLen)
        {
            return (vxGK_GetFilename(this.m_Rec, szFilename, nLen) == 0);
        }

        public bool SetMP4Output(int nMP4Output)
        {
            if (null == this.m_Rec)
                return false;

            // The MP4 output selector is passed as a plain integer.
            return (vxGK_SetMP4Output(this.m_Rec, nMP4Output) == 0);
        }

        #region Overlay Text
        public bool AddOverlayTextElement(VXGK_OVERLAY_TEXT_POSITION nPosition, VXGK_OVERLAY_TEXT_ELEMENTS nElementType)
        {
            // Adds one text element at a corner; both enums cross as numbers.
            return (vxGK_AddOverlayTextElement(this.m_Rec, nPosition, nElementType) == 0);
        }

        public bool ClearOverlayTextElements()
        {
            // Removes the configured text elements in a single call.
            return (vxGK_ClearOverlayTextElements(this.m_Rec) == 0);
        }

        public bool SetOverlayText(VXGK_OVERLAY_TEXT_ELEMENTS nElementType, string szNewText)
        {
            // Sets the text for one element kind; the string is marshalled by the extern's LPTStr
            // attribute.
            return (vxGK_SetOverlayText(this.m_Rec, nElementType, szNewText) == 0);
        }

        public bool ClearAllOverlayText()
        {
            return (vxGK_ClearAllOverlayText(this.m_Rec) == 0);
        }
        #endregion Overlay Text
       
        public bool SetAutoIncrementNumericName(bool bAutoIncrement)
        {
            if (null == this.m_Rec)
                return false;

            // The flag becomes 1 or 0 for the native call.
            return (vxGK_SetAutoIncrementNumericName(this.m_Rec, bAutoIncrement ? 1 : 0) == 0);
        }

        public bool SetNumericNameStart(uint dwNumericNameStart)
        {
            if (null == this.m_Rec)
                return false;

            // The start number is sent unsigned.
            return (vxGK_SetNumericNameStart(this.m_Rec, dwNumericNameStart) == 0);
        }

        public bool GetNumericNameLast(ref uint dwNumericNameLast)
        {
            if (null == this.m_Rec)
                return false;

            // The ref argument is forwarded as an out parameter, so its incoming value is not sent
            // and is overwritten by the native result.
            return (vxGK_GetNumericNameLast(this.m_Rec, out dwNumericNameLast) == 0);
        }

        public bool SetDemuxMode(VXGK_DEMUX_MODE nMode)
        {
            if (null == this.m_Rec)
                return false;

            // The demux mode crosses as its number.
            return (vxGK_SetDemuxMode(this.m_Rec, nMode) == 0);
        }

        public bool SetOutputMonoFormat(int nMode)
        {
            if (null == this.m_Rec)
                return false;

            // The mode is a plain integer passed unchanged.
            return (vxGK_SetOutputMonoFormat(this.m_Rec, nMode) == 0);
        }

        #region private data, api

        /// <summary>
        /// the main object handle
        /// </summary>
        private IntPtr m_Rec;

        /// <summary>
        /// deliver the CreateRecorder() function
        /// </summary>
        /// <param name="rec">pointer to the handle of the newly created recorder</param>
        /// <returns>0 on success</returns>
        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_Create", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_Create(out IntPtr rec);

        /// <summary>
        /// Each import names its EntryPoint explicitly and uses cdecl, so the export names and
        /// calling convention must match the DLL.
        /// </summary>
        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_SetDigitalVideoParams", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_SetDigitalVideoParams(
            IntPtr rec, uint nFramesPerSecond);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_SetMJPEGParams", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_SetMJPEGParams(
            IntPtr rec, int nFramesPerSecond, int nQuality);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_SetMp4Params", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_SetMp4Params(
            IntPtr rec, int nFramesPerSecond);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_SetEXROutputFormat", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_SetEXROutputFormat(
            IntPtr rec, int nOutputFormat);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_SetJPGQuality", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_SetJPGQuality(
            IntPtr rec, int nColour, int nMono);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_SetJPGSubsampleMode", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_SetJPGSubsampleMode(
            IntPtr rec, VXGK_JPG_SUBSAMPLE_MODE nColour);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_SetMonoSubtraction", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_SetMonoSubtraction(
            IntPtr rec, VXGE_SUBTRACTION_MODE nSubMode, float fGain, float fBackgroundRange);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_SetRawParams", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_SetRawParams(
            IntPtr rec, int nColour, int nPacked);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_SetBayerParams", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_SetBayerParams(
            IntPtr rec, int nDebayer, int nWhiteBalance, int nColourCorrection);

        /// <summary>
        /// The managed name differs in case from the EntryPoint; the EntryPoint string is what is
        /// looked up in the DLL.
        /// </summary>
        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_SetBayerConversionParams", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_SetbayerConversionParams(
            IntPtr rec, int nMode, int oddX, int oddY);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_SetSubtraction", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_SetSubtraction(
            IntPtr rec, VXGE_SUBTRACTION_MODE nScale, string szSubFile);

        /// <summary>
        /// The first bool is marshalled as a single byte; nWindowSec defaults to 0 here, but
        /// SetSubtractionUpdateMode always passes a value.
        /// </summary>
        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_SetSubtractionUpdateMode", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_SetSubtractionUpdateMode(
            IntPtr rec, [MarshalAs(UnmanagedType.I1)] bool bUpdateOnNoMovement, int nMagnitude, int nRowsToCheck, int nRefLasFrame, int nWindowSec = 0);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_SetCropParams", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_SetCropParams(
            IntPtr rec,
            uint nLeft, uint nTop, uint nWidth, uint nHeight);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_SetFPS", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_SetFPS(
            IntPtr rec, uint nFramesPerSecond);

        /// <summary>
        /// Ansi character set with an input-only string parameter.
        /// </summary>
        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_SetRecordFolder", CallingConvention = CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
        private static extern int vxGK_SetRecordFolder(
            IntPtr rec, [In(), MarshalAs(UnmanagedType.LPTStr)] string szFolder);

        /// <summary>
        /// The path comes back as an out string created by the marshaller.
        /// </summary>
        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_CalcRecordPath", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern int vxGK_CalcRecordPath(
            IntPtr rec, [Out(), MarshalAs(UnmanagedType.LPTStr)] out string szRecordPath);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_SetJumpGap", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_SetJumpGap(
            IntPtr rec,
            uint nMinFramesMissingToDetectAGap,
            uint nNewFrameNumberOffsetToApply);

        /// <summary>
        /// As with the Bayer conversion import, the managed name differs from the EntryPoint, which
        /// is the name used for lookup.
        /// </summary>
        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_SetMicrosoftAVIOutputCompressor", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern int vxGK_SetMicrosoftAviOutputCompressor(
            IntPtr rec, [In(), MarshalAs(UnmanagedType.LPTStr)] string szCompressorFourCC);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_SetAutoIncrementTitle", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_SetAutoIncrementTitle(
            IntPtr rec, int nAutoIncrement);

        /// <summary>
        /// These three split imports are public, so they can be called directly with a handle as
        /// well as through the wrappers.
        /// </summary>
        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_SetSplitNotify", CallingConvention = CallingConvention.Cdecl)]
        public static extern int vxGK_SetSplitNotify(
            IntPtr rec, UInt32 uMsg, IntPtr hWind);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_SetSplitTimeThreshold", CallingConvention = CallingConvention.Cdecl)]
        public static extern int vxGK_SetSplitTimeThreshold(
            IntPtr rec, uint nTimeThresholdPeriodMs);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_SetSplitFileSize", CallingConvention = CallingConvention.Cdecl)]
        public static extern int vxGK_SetSplitFileSize(
             IntPtr rec, uint nChunkSizeMB);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_SetTitle", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_SetTitle(
            IntPtr rec, [In(), MarshalAs(UnmanagedType.LPTStr)] string szTitle);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_GetTitle", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern int vxGK_GetTitle(
            IntPtr rec, [Out(), MarshalAs(UnmanagedType.LPTStr)] out string szTitle);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_StartRecord", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_StartRecord(IntPtr rec);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_StopRecord", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_StopRecord(IntPtr rec);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_PauseRecord", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_PauseRecord(IntPtr rec);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_RecordState", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_RecordState(IntPtr rec, out uint State);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_ResetTimer", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_ResetTimer(IntPtr rec);

        /// <summary>
        /// The EntryPoint spelling must match the DLL's export exactly.
        /// </summary>
        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_Destory", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_Destory(IntPtr rec);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_SetMonoMode", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_SetMonoMode(IntPtr rec, VXGK_MONO_MODE eMode);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_SetBayerCodec", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_SetBayerCodec(IntPtr rec, int nMode);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_SetTIFFSubSampleRate", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_SetTIFFSubSampleRate(IntPtr rec, uint nRate);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_SetDumpOverlapStatisticsToDisk", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_SetDumpOverlapStatisticsToDisk(IntPtr rec, int nEnable);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_SetOverlayFont", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_SetOverlayFont(IntPtr rec, int nFontHeight, int nFont, int nFontSpace);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_SetOverlayForeColour", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_SetOverlayForeColour(IntPtr rec, int nColour);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_SetOverlayEnable", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_SetOverlayEnable(IntPtr rec, int nEnable);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_SetSelectTimingMode", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_SetSelectTimingMode(IntPtr rec, VXGK_OVERLAYTIME_MODE eMode);

        /// <summary>
        /// The frame number crosses by reference and both flags as ints, matching what
        /// ExecuteStream converts.
        /// </summary>
        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_ExecuteStream", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_ExecuteStream(IntPtr rec,
                        ref uint nextFrameNumberAsExpected, float fTotalSeconds, int bIsNewFrameGap,
                        IntPtr pszFilename, IntPtr pInfoText, IntPtr pImg, IntPtr pExtImg,
                        int bDoAnnotate, int x, int y, int cx, int cy);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_ExecutePreview", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_ExecutePreview(IntPtr rec, IntPtr pImg);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_IsTimeOverlayEnabled", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_IsTimeOverlayEnabled(IntPtr rec, ref int pBool);
        
        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_IsRecord", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_IsRecord(IntPtr rec, ref int pBool);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_IsPreview", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_IsPreview(IntPtr rec, ref int pBool);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_EnableTimeOverlay", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_EnableTimeOverlay(IntPtr rec,int nEnable);

        /// <summary>
        /// The format crosses as a raw pointer, so the Ansi character set here does not convert it.
        /// </summary>
        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_SetOverlayTimeFormat", CallingConvention = CallingConvention.Cdecl, CharSet=CharSet.Ansi)]
        private static extern int vxGK_SetOverlayTimeFormat(IntPtr rec, IntPtr pszTimeFormat);

        /// <summary>
        /// The buffer is a raw pointer with its length in nLen.
        /// </summary>
        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_GetFilename", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_GetFilename(IntPtr rec, IntPtr szFilename, uint nLen);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_AddOverlayTextElement", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_AddOverlayTextElement(IntPtr rec,
                                VXGK_OVERLAY_TEXT_POSITION nPosition, VXGK_OVERLAY_TEXT_ELEMENTS nElementType);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_ClearOverlayTextElements", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_ClearOverlayTextElements(IntPtr rec);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_SetOverlayText", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern int vxGK_SetOverlayText(IntPtr rec,
                                VXGK_OVERLAY_TEXT_ELEMENTS nElementType, [In(), MarshalAs(UnmanagedType.LPTStr)] string szText);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_ClearAllOverlayText", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_ClearAllOverlayText(IntPtr rec);
                 
        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_GetNumericNameLast", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_GetNumericNameLast(IntPtr rec,out UInt32 pdwNumericNameLast);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_SetAutoIncrementNumericName", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_SetAutoIncrementNumericName(IntPtr rec, int nAutoIncrement);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_SetNumericNameStart", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_SetNumericNameStart(IntPtr rec, UInt32 dwNumericNameStart);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_SetDemuxMode", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_SetDemuxMode(IntPtr rec, VXGK_DEMUX_MODE nMode);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_SetOutputMonoFormat", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_SetOutputMonoFormat(IntPtr rec, int nMode);

        [DllImport("vxGecko_acq.dll", EntryPoint = "vxGK_SetMP4Output", CallingConvention = CallingConvention.Cdecl)]
        private static extern int vxGK_SetMP4Output(IntPtr rec, int nMP4Output);

        #endregion private data, api


    }
}
