/*
 * Wraps the native Bayer-to-RGB conversion in vxPhotex.dll, exposing a private stdcall import
 * through a bool-returning public method.
 */
using System.Runtime.InteropServices;
using Gecko.RawImages;  

namespace ZENNERIO
{
    public class Photex
    {
        public enum VXGK_RETCODE
        {
            VXGK_OK,
            VXGK_ERR,
            VXGK_NOTINIT,
            VXGK_INVALIDHANDLE,
            VXGK_INVALIDIMG,
            VXGK_INVALIDPARAM
        };

        /// <summary>
        /// These values reach the native call by position starting at 0, so the order of the four
        /// patterns must match the library's.
        /// </summary>
        public enum VXGK_DEBAYER_MODE
        {
            VXGK_DEBAYER_RG,
            VXGK_DEBAYER_GR,
            VXGK_DEBAYER_BG,
            VXGK_DEBAYER_GB
        };

        [DllImport("vxPhotex.dll", EntryPoint = "vxPtxConvert_Bayer_To_RGB", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern private VXGK_RETCODE _Convert_Bayer_To_RGB(ref RAWFRAME RawFrame, ref RAWFRAME RGBImg, VXGK_DEBAYER_MODE nDeBayerMode);

        /// <summary>
        /// Both frames are passed by ref so the native call can read RawFrame and fill RGBImg in
        /// place. Every non-OK code becomes false, so the specific error is lost.
        /// </summary>
        public static bool ConvertBayerToRGB(ref RAWFRAME RawFrame, ref RAWFRAME RGBImg, VXGK_DEBAYER_MODE nMode)
        {
            if (_Convert_Bayer_To_RGB(ref RawFrame, ref RGBImg, nMode) != VXGK_RETCODE.VXGK_OK)
            {
                return false;
            }
            return true;
        }

    }
}
