/*
 * Wraps native image functions from vxPhotex.dll for Cvb images: Bayer-to-RGB conversion, overlay,
 * blending, mirroring, resizing, histogram statistics and change detection. Most wrappers pass raw
 * image pointers obtained with ToIntPtr and turn the native return code into a bool, true only for
 * VXGK_OK, while CvbResize is imported publicly and returns the code as is. The nested
 * VisualTrigger class owns one native handle: callers Create it with a window size, may move the
 * window with SetPos and restart detection with Reset, feed frames through Update, then ask
 * TestTrigger whether the measured change reaches a threshold. All VisualTrigger calls into the
 * native handle are serialized on one semaphore.
 */
using System;
using System.Runtime.InteropServices;

namespace ZENNERIO
{
    public class Photex
    {
        /// <summary>
        /// Return codes of the native calls; the wrappers compare only against VXGK_OK, so callers
        /// of the bool methods cannot tell the failure codes apart.
        /// </summary>
        public enum VXGK_RETCODE : int
        {
            VXGK_OK = 0,
            VXGK_ERR = 1,
            VXGK_NOTINIT = 2,
            VXGK_INVALIDHANDLE = 3,
            VXGK_INVALIDIMG = 4,
            VXGK_INVALIDPARAM = 5
        };
        

        /// <summary>
        /// RG..GB select the Bayer colour-filter order of the sensor, NEAREST..EDGE the
        /// interpolation. They are passed straight through, so they must match the native numbering.
        /// </summary>
        public enum VXGK_DEBAYER_MODE: int
        {
	        VXGK_DEBAYER_RG = 0,
	        VXGK_DEBAYER_GR = 1,
	        VXGK_DEBAYER_BG = 2,
	        VXGK_DEBAYER_GB = 3,
	        VXGK_DEBAYER_MODE_NEAREST = 4,
	        VXGK_DEBAYER_MODE_2X2 = 5,
	        VXGK_DEBAYER_MODE_HS_5X5 = 6,
	        VXGK_DEBAYER_MODE_EDGE = 7
        };


        //
        //		DLL Imports
        //

        [DllImport("vxPhotex.dll", EntryPoint = "vxPtxCvbConvert_Bayer_To_RGB", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern VXGK_RETCODE _CvbConvert_Bayer_To_RGB(IntPtr Img, ref IntPtr RGBImg, VXGK_DEBAYER_MODE nDeBayerMode);
        [DllImport("vxPhotex.dll", EntryPoint = "vxPtxCvbOverlayImage", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern VXGK_RETCODE _CvbOverlayImage(IntPtr ImgSrcBG, int Px, int Py, IntPtr ImgSrcOverlay);
        [DllImport("vxPhotex.dll", EntryPoint = "vxPtxCvbBlendImages", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern VXGK_RETCODE _CvbBlendImages(IntPtr ImgSrcA, IntPtr ImgSrcB, float Alpha);
        [DllImport("vxPhotex.dll", EntryPoint = "vxPtxCvbMirrorImage", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern VXGK_RETCODE _CvbMirrorImage(IntPtr ImgSrcA);
        [DllImport("vxPhotex.dll", EntryPoint = "vxPtxCvbMirrorImage2", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern VXGK_RETCODE _CvbMirrorImage2(IntPtr ImgSrcA, IntPtr ImgSrcB);
        [DllImport("vxPhotex.dll", EntryPoint = "vxPtxCvbResize", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern VXGK_RETCODE CvbResize(IntPtr ImgSrcA, IntPtr ImgDst);
        /// <summary>
        /// The four ref ints are output slots the native call fills; Subsamp is forwarded
        /// unchanged.
        /// </summary>
        [DllImport("vxPhotex.dll", EntryPoint = "vxPtxCvbHistogramStats", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern VXGK_RETCODE _CvbHistogramStats(IntPtr ImgSrc, int Subsamp, ref int HCount, ref int HBlack, ref int HWhite, ref int HAvg);

        // Visual trigger functions
        [DllImport("vxPhotex.dll", EntryPoint = "vxPtxVTrigCreate", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern VXGK_RETCODE VTrigCreate(ref IntPtr HVTRIG, int W, int H);
        [DllImport("vxPhotex.dll", EntryPoint = "vxPtxVTrigDestroy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern void VTrigDestroy(IntPtr HVTRIG);
        [DllImport("vxPhotex.dll", EntryPoint = "vxPtxVTrigReset", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern void VTrigReset(IntPtr HVTRIG);
        [DllImport("vxPhotex.dll", EntryPoint = "vxPtxVTrigSetTestMode", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern void VTrigSetTestMode(IntPtr HVTRIG, int nMode);
        /// <summary>
        /// Overload bound to the raw-buffer entry point: a pixel pointer with its dimensions and
        /// step values plus the window origin.
        /// </summary>
        [DllImport("vxPhotex.dll", EntryPoint = "vxPtxVTrigUpdate", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern VXGK_RETCODE VTrigUpdate(IntPtr HVTRIG, IntPtr pData, int W, int P, int H, int XStep, int px, int py);
        /// <summary>
        /// Overload bound to the Cvb entry point, taking an image object instead of a raw buffer;
        /// the two overloads differ only by parameter list.
        /// </summary>
        [DllImport("vxPhotex.dll", EntryPoint = "vxPtxCvbVTrigUpdate", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern VXGK_RETCODE VTrigUpdate(IntPtr HVTRIG, IntPtr ImgSrc, int px, int py);
        /// <summary>
        /// Returns an int change measure that TestTrigger compares against the caller's threshold.
        /// </summary>
        [DllImport("vxPhotex.dll", EntryPoint = "vxPtxVTrigTestChange", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int VTrigTestChange(IntPtr HVTRIG);
        [DllImport("vxPhotex.dll", EntryPoint = "vxPtxVTrigTestMotion", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int VTrigTestMotion(IntPtr HVTRIG, int nDirectionDeg);


        //
        //		Public exported methods
        //
        public static bool ConvertBayerToRGB(Cvb.Image.IMG Img, ref Cvb.Image.IMG RGBImg, VXGK_DEBAYER_MODE nMode)
        {
            // Only the source is checked; RGBImg is not tested with IsImage before its pointer is
            // read.
            if (!Cvb.Image.IsImage(Img)) return false;

            // The current pointer of RGBImg is passed by ref so the native call can write an image
            // pointer back into PResult.
            IntPtr PResult = RGBImg.ToIntPtr();

            if (_CvbConvert_Bayer_To_RGB(Img.ToIntPtr(), ref PResult, nMode) != VXGK_RETCODE.VXGK_OK)
                return false;

            // On success RGBImg is replaced by a new IMG built from whatever pointer the native
            // call left in PResult.
            RGBImg = new Cvb.Image.IMG(PResult);

            return true;
        }

        public static bool OverlayImage(Cvb.Image.IMG ImgBG, int px, int py, Cvb.Image.IMG ImgOverlay)
        {
            if (!Cvb.Image.IsImage(ImgBG)) return false;
            if (!Cvb.Image.IsImage(ImgOverlay)) return false;

            // px and py are forwarded without any range check, so any handling of offsets outside
            // the background is up to the native call.
            if (_CvbOverlayImage(ImgBG.ToIntPtr(), px, py, ImgOverlay.ToIntPtr()) != VXGK_RETCODE.VXGK_OK)
                return false;
            return true;
        }



        public static bool BlendImages(Cvb.Image.IMG ImgA, Cvb.Image.IMG ImgB, float Alpha)
        {
            if (!Cvb.Image.IsImage(ImgA)) return false;
            if (!Cvb.Image.IsImage(ImgB)) return false;

            // Alpha is passed through unclamped; this wrapper puts no range on it.
            if (_CvbBlendImages(ImgA.ToIntPtr(), ImgB.ToIntPtr(), Alpha) != VXGK_RETCODE.VXGK_OK)
                return false;
            return true;
        }

        public static bool MirrorImage(Cvb.Image.IMG ImgSrcA)
        {
            // Unlike the wrappers above, there is no IsImage check here, so the pointer goes
            // straight to the native call.
            if (_CvbMirrorImage(ImgSrcA.ToIntPtr()) != VXGK_RETCODE.VXGK_OK)
                return false;
            return true;
        }

        /// <summary>
        /// Two-image overload that calls the separate vxPtxCvbMirrorImage2 entry point.
        /// </summary>
        public static bool MirrorImage(Cvb.Image.IMG ImgSrcA, Cvb.Image.IMG ImgSrcB)
        {
            if (_CvbMirrorImage2(ImgSrcA.ToIntPtr(), ImgSrcB.ToIntPtr()) != VXGK_RETCODE.VXGK_OK)
                return false;
            return true;
        }

        public static bool HistogramStats(Cvb.Image.IMG ImgSrc, int Subsamp, ref int HCount, ref int HBlack, ref int HWhite, ref int HAvg)
        {
            // No IsImage check and no defaults are set here; the ref outputs are handed directly
            // to the native call.
            if (_CvbHistogramStats(ImgSrc.ToIntPtr(), Subsamp, ref HCount, ref HBlack, ref HWhite, ref HAvg) != VXGK_RETCODE.VXGK_OK)
                return false;
            return true;
        }



        //
        //	Class VisualTrigger - detects changes in a window of the incoming images
        //	
        public class VisualTrigger
        {
            // members
            public int Width;
            /// <summary>
            /// Width and Height are recorded by Create and are public, so callers can read the size
            /// the trigger was created with.
            /// </summary>
            public int Height;
            /// <summary>
            /// Origin of the trigger window, read by every Update call and changed by SetPos or
            /// Create.
            /// </summary>
            int PosX;
            int PosY;
            /// <summary>
            /// Native handle; zero means no trigger exists, which is how Create decides whether to
            /// release one first.
            /// </summary>
            IntPtr HVTRIG;
            /// <summary>
            /// One-slot semaphore used as a mutex around every native call; a thread that already
            /// holds it and calls WaitOne again blocks, since a semaphore does not track its owner.
            /// </summary>
            System.Threading.Semaphore m_Lck = new System.Threading.Semaphore(1, 1);

            //
            // Constructor
            //
            public VisualTrigger()
            {
                HVTRIG = (IntPtr)0;
            }

            ~VisualTrigger()
            {
                // Releases the native handle when the object is collected; Destroy runs even if no
                // handle was ever created.
                Destroy();
            }

            //
            // Sets the test mode
            //
            public void SetTestMode(int nMode)
            {
                // nMode is passed to the native call unchanged.
                m_Lck.WaitOne();
                VTrigSetTestMode(HVTRIG, nMode);
                m_Lck.Release();
            }

            //
            // Create allocates and initializes internal buffer by defined Width and Height, and initializes position for update
            //
            public bool Create(int W, int H)
            {
                bool bResult = false;
                if (HVTRIG != IntPtr.Zero)
                {
                    // Destroy takes the semaphore itself, so it must run before WaitOne below;
                    // calling it while holding the single slot would block this thread.
                    Destroy(); // destroy first
                }
                m_Lck.WaitOne();
                try
                {
                    // Width, Height and the position are set even when creation fails; the result
                    // tells the caller whether the handle was made.
                    bResult = VTrigCreate(ref HVTRIG, W, H) == VXGK_RETCODE.VXGK_OK;
                    Width = W; Height = H;
                    // The window returns to the origin, so a position set by SetPos before
                    // re-creation does not carry over.
                    PosX = 0; PosY = 0;
                }
                catch
                {
                }
                finally
                {
                    m_Lck.Release();
                }
                return bResult;
            }

            //
            // Destroy frees all internal system memory
            //
            public void Destroy()
            {
                m_Lck.WaitOne();
                try
                {
                    VTrigDestroy(HVTRIG);
                    // Zeroing the handle lets a later Create skip its Destroy step.
                    HVTRIG = (IntPtr)0;
                }
                catch
                {
                }
                finally
                {
                    m_Lck.Release();
                }
            }

            //
            // Reset ... should be called after creation or change of window position
            //
            public void Reset()
            {
                m_Lck.WaitOne();
                try
                {
                    // Clears the native detection state without changing size or window position.
                    VTrigReset(HVTRIG);
                }
                catch
                {
                }
                finally
                {
                    m_Lck.Release();
                }
            }

            //
            // SetPos changes the position of visual trigger window
            //
            public void SetPos(int X, int Y)
            {
                m_Lck.WaitOne();
                try
                {
                    PosX = X;
                    PosY = Y;
                    // Detection restarts after a move, so frames from the old window position are
                    // not compared with frames from the new one.
                    VTrigReset(HVTRIG);
                }
                catch
                {
                }
                finally
                {
                    m_Lck.Release();
                }
            }

            //
            // Update processes the incoming new data image
            // 
            // The Img should be provided by the user from any valid Cvb:IMG source. The frame is update at the window(Px, Py), 
            // to capture the whole image set Px = 0, Py = 0
            //
            public bool Update(Cvb.Image.IMG Img)
            {
                bool bResult = false;
                m_Lck.WaitOne();
                try
                {
                    // PosX and PosY are read inside the lock, so a concurrent SetPos cannot supply
                    // X from one call and Y from another.
                    bResult = VTrigUpdate(HVTRIG, (IntPtr)(Cvb.Image.OBJ)Img, PosX, PosY) == VXGK_RETCODE.VXGK_OK;
                }
                catch
                {
                    // do nothing here - the state of change will not be updated
                }
                finally
                {
                    m_Lck.Release();
                }
                return bResult;
            }

            //
            // TestTrigger returns true if change in the image was detected
            //
            public bool TestTrigger(int nThreshold)
            {
                int nChange = 0;
                m_Lck.WaitOne();
                try
                {
                    // If the native call throws, nChange is set to 0 in the catch block below.
                    nChange = VTrigTestChange(HVTRIG);
                }
                catch
                {
                    nChange = 0;
                }
                finally
                {
                    m_Lck.Release();
                }
                // The trigger fires when nChange is at least nThreshold: with threshold 10, a
                // change of 9 gives false and 10 gives true; with threshold 0, a change of 0,
                // including the exception path, gives true.
                if (nChange < nThreshold) return false;
                return true;
            }
        }
    }
}
