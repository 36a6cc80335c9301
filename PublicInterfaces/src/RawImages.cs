using System;
using System.Runtime.InteropServices;

namespace Gecko.RawImages
{
    /// <summary>
    /// Colour layout of a raw frame. The values are shared with the native libraries
    /// (stubs/native/rawframe.h).
    /// </summary>
    public enum COLORTYPE
    {
        BAYERGB = 0,
        BAYERBG = 1,
        BAYERRG = 2,
        BAYERGR = 3,
        MONOCHROME = 4,
        RGB = 5,
        RGB16 = 6,
    }

    /// <summary>
    /// An uncompressed frame as the native libraries hand it over. The layout is mirrored by the C
    /// struct RAWFRAME in stubs/native/rawframe.h: keep both in step.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RAWFRAME
    {
        public IntPtr pData;
        public int Width;
        public int Height;
        public int Pitch;
        public int Channels;
        public COLORTYPE CT;
    }
}
