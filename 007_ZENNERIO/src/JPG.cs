/*
 * Wraps the native vxJPG.dll JPEG and MJPG library through P/Invoke and adds managed helpers that
 * move pixels between GDI+ bitmaps and the native encoder and decoder. Init returns a handle
 * through its ref argument, and the handle-taking calls below take it as their first argument. To
 * decode into a bitmap, DecompressInfo reads the image geometry into a BufDesc. A bitmap is then
 * created or checked against that geometry, locked, and filled in place by the native decoder.
 * Encoding locks a bitmap and picks the BGR or Y8 encoder by pixel format. The string overloads
 * turn APP1 text into the StringBuilder buffers the native calls expect.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace ZENNERIO
{
	/// <summary>
	/// Holds only static members, so any per-instance native state lives behind the IntPtr handle
	/// passed to each call.
	/// </summary>
	public class JPG
	{
		/// <summary>
		/// The native entry points return these values as plain integers, and OK is zero, so the
		/// helpers test success by comparing against RETCODE.OK.
		/// </summary>
		public enum RETCODE {
			OK=0,
			ERR=1,
			ERRINIT=2,
			NOTINIT=3,
			INVALIDPARAM=4,
			INVALIDHANDLE=5,
			INVALIDIMG=6,
			INCOMPATIBLEIMG=7,
			INVALIDMJPGFILE=8,
			INVALIDMJPGFRM=9,
			FILEERROR=10,
			ENDOFFILE=11,
		}
		/// <summary>
		/// Y8 is the one-channel type; GetJPGBufferDescriptor treats every other value, RGB24 or
		/// BGR24, as three channels.
		/// </summary>
		public enum COLORTYPE {
			Y8=0,
			RGB24=1,
			BGR24=2,
		}
		/// <summary>
		/// The caller fills pJPGData and nJPGBytes. DecompressInfo fills the geometry, colour type
		/// and APP1 size, and GetJPGBufferDescriptor derives nColChannels from CType rather than
		/// from native output.
		/// </summary>
		public struct BufDesc
		{
			public IntPtr pJPGData;				// IN
			public int nJPGBytes;				// IN
			public int nWidth;					// OUT
			public int nPitch;					// OUT
			public int nHeight;					// OUT
			public int nColChannels;			// OUT - either 1 or 3
			public int nAPP1Bytes;				// OUT
			public COLORTYPE CType;				// OUT
		}

		#region External Methods

		/// <summary>
		/// Takes no handle, so it does not depend on Init.
		/// </summary>
		[DllImport("vxJPG.dll",EntryPoint="vxJPGGetVersion",CharSet=CharSet.Ansi,CallingConvention=CallingConvention.StdCall)  ]
		public static extern int GetVersion();	
		
		/// <summary>
		/// The handle comes back through the ref argument and is valid only when the result is OK.
		/// </summary>
		[DllImport("vxJPG.dll",EntryPoint="vxJPGInit",CharSet=CharSet.Ansi,CallingConvention=CallingConvention.StdCall)  ]
		public static extern RETCODE Init(ref IntPtr hJPG );

		[DllImport("vxJPG.dll",EntryPoint="vxJPGDestroy",CharSet=CharSet.Ansi,CallingConvention=CallingConvention.StdCall)  ]
		public static extern void Destroy(IntPtr hJPG );

		[DllImport("vxJPG.dll",EntryPoint="vxJPGFinish_Async",CharSet=CharSet.Ansi,CallingConvention=CallingConvention.StdCall)  ]
		public static extern void Finish_Async(IntPtr hJPG );
		
		[DllImport("vxJPG.dll",EntryPoint="vxJPGDestroyBuffer",CharSet=CharSet.Ansi,CallingConvention=CallingConvention.StdCall)  ]
		public static extern void DestroyBuffer(IntPtr Buffer );

		/// <summary>
		/// nPitch is the byte distance between row starts and may exceed nWidth. The encoded
		/// buffer's address and length come back through the two ref arguments, and the APP1 string
		/// is marshalled as a null-terminated ANSI string.
		/// </summary>
		[DllImport("vxJPG.dll",EntryPoint="vxJPGConvertY8ToJPG",CharSet=CharSet.Ansi,CallingConvention=CallingConvention.StdCall)  ]
		public static extern RETCODE ConvertY8ToJPG(
				IntPtr hJPG,
				IntPtr pInput,
				int nWidth,
				int nPitch,
				int nHeight,
				ref IntPtr pJPGData,
				ref int nJPGBytes,
				int nQual,
				[MarshalAs(UnmanagedType.LPStr)]string pAPP1Data,
				int nAPP1Bytes);
		
		/// <summary>
		/// The asynchronous encoders take no APP1 arguments; Finish_Async takes only the handle.
		/// </summary>
		[DllImport("vxJPG.dll",EntryPoint="vxJPGConvertY8ToJPG_Async",CharSet=CharSet.Ansi,CallingConvention=CallingConvention.StdCall)  ]
		public static extern RETCODE ConvertY8ToJPG_Async(
				IntPtr hJPG,
				IntPtr pInput,
				int nWidth,
				int nPitch,
				int nHeight,
				ref IntPtr pJPGData,
				ref int nJPGBytes,
				int nQual);

		[DllImport("vxJPG.dll",EntryPoint="vxJPGConvertRGBToJPG",CharSet=CharSet.Ansi,CallingConvention=CallingConvention.StdCall)  ]
		public static extern RETCODE ConvertRGBToJPG(
				IntPtr hJPG,
				IntPtr pInput,
				int nWidth,
				int nPitch,
				int nHeight,
				ref IntPtr pJPGData,
				ref int nJPGBytes,
				int nQual,
				[MarshalAs(UnmanagedType.LPStr)]string pAPP1Data,
				int nAPP1Bytes);
		
		[DllImport("vxJPG.dll",EntryPoint="vxJPGConvertRGBToJPG_Async",CharSet=CharSet.Ansi,CallingConvention=CallingConvention.StdCall)  ]
		public static extern RETCODE ConvertRGBToJPG_Async(
				IntPtr hJPG,
				IntPtr pInput,
				int nWidth,
				int nPitch,
				int nHeight,
				ref IntPtr pJPGData,
				ref int nJPGBytes,
				int nQual);

		[DllImport("vxJPG.dll",EntryPoint="vxJPGConvertBGRToJPG",CharSet=CharSet.Ansi,CallingConvention=CallingConvention.StdCall)  ]
		public static extern RETCODE ConvertBGRToJPG(
				IntPtr hJPG,
				IntPtr pInput,
				int nWidth,
				int nPitch,
				int nHeight,
				ref IntPtr pJPGData,
				ref int nJPGBytes,
				int nQual,
				[MarshalAs(UnmanagedType.LPStr)]string pAPP1Data,
				int nAPP1Bytes);
		
		[DllImport("vxJPG.dll",EntryPoint="vxJPGConvertBGRToJPG_Async",CharSet=CharSet.Ansi,CallingConvention=CallingConvention.StdCall)  ]
		public static extern RETCODE ConvertBGRToJPG_Async(
				IntPtr hJPG,
				IntPtr pInput,
				int nWidth,
				int nPitch,
				int nHeight,
				ref IntPtr pJPGData,
				ref int nJPGBytes,
				int nQual);

		/// <summary>
		/// Reads only the header, so it gives geometry and colour type without needing a pixel
		/// buffer; GetJPGBufferDescriptor uses it before any pixels are written.
		/// </summary>
		[DllImport("vxJPG.dll",EntryPoint="vxJPGDecompressInfo",CharSet=CharSet.Ansi,CallingConvention=CallingConvention.StdCall)  ]
		public static extern RETCODE DecompressInfo(
				IntPtr hJPG,					// IN
				IntPtr pJPGData,				// IN
				int nJPGBytes,					// IN
				ref int W,						// OUT
				ref int P,						// OUT
				ref int H,						// OUT
				ref COLORTYPE CT,				// OUT
				ref int nAPP1Bytes);			// OUT/IN - Use NULL for no comments, SIZE for Comments

		/// <summary>
		/// Unlike DecompressToBuffer, the output pixel pointer comes back from native code by ref
		/// instead of being supplied by the caller. The StringBuilder is passed as a writable ANSI
		/// buffer whose size is given in nAPP1Bytes.
		/// </summary>
		[DllImport("vxJPG.dll",EntryPoint="vxJPGDecompress",CharSet=CharSet.Ansi,CallingConvention=CallingConvention.StdCall)  ]
		private static extern RETCODE Decompress(
				IntPtr hJPG,					// IN
				IntPtr pJPGData,				// IN
				int nJPGBytes,					// IN
				ref IntPtr pDibOut,				// OUT - output
				ref int W,						// OUT
				ref int P,						// OUT
				ref int H,						// OUT
				ref COLORTYPE CT,				// OUT
				[MarshalAs(UnmanagedType.LPStr)]
		        StringBuilder pAPP1Data,		// IN/OUT - Use NULL for no comments, buffer otherwise
				ref int nAPP1Bytes);			// OUT/IN - Use NULL for no comments, SIZE for Comments

		/// <summary>
		/// The caller owns pDibOut and describes it with W, P, H and CT; the Bitmap overload of
		/// Decompress passes locked bitmap memory here.
		/// </summary>
		[DllImport("vxJPG.dll",EntryPoint="vxJPGDecompressToBuffer",CharSet=CharSet.Ansi,CallingConvention=CallingConvention.StdCall)  ]
		private static extern RETCODE DecompressToBuffer(
				IntPtr hJPG,					// IN
				IntPtr pJPGData,				// IN
				int nJPGBytes,					// IN
				IntPtr pDibOut,					// IN
				int W,							// IN
				int P,							// IN
				int H,							// IN
				COLORTYPE CT,					// IN
				[MarshalAs(UnmanagedType.LPStr)]
		        StringBuilder pAPP1Data,		// IN/OUT - Use NULL for no comments, buffer otherwise
				ref int nAPP1Bytes);			// OUT/IN - Use NULL for no comments, SIZE for Comments

		/// <summary>
		/// The MJPG calls bind a file to the handle, then write, read or seek frames on it. The Ex
		/// variants also carry the capture and playback rates.
		/// </summary>
		[DllImport("vxJPG.dll",EntryPoint="vxMJPGOpenFileForWriting",CharSet=CharSet.Ansi,CallingConvention=CallingConvention.StdCall)  ]
		public static extern RETCODE MJPGOpenFileForWriting(
				IntPtr hJPG,					// IN
				string Filename );				// IN

		[DllImport("vxJPG.dll",EntryPoint="vxMJPGOpenFileForWritingEx",CharSet=CharSet.Ansi,CallingConvention=CallingConvention.StdCall)  ]
		public static extern RETCODE MJPGOpenFileForWritingEx(
				IntPtr hJPG,					// IN
				string Filename,				// IN
				int CapRate,					// IN
				int PlaybackRate);				// IN

		/// <summary>
		/// The frame count of the opened file is returned through nFrames.
		/// </summary>
		[DllImport("vxJPG.dll",EntryPoint="vxMJPGOpenFileForReading",CharSet=CharSet.Ansi,CallingConvention=CallingConvention.StdCall)  ]
		public static extern RETCODE MJPGOpenFileForReading(
				IntPtr hJPG,					// IN
				string pFilename,				// IN
				ref int nFrames);				// OUT

		[DllImport("vxJPG.dll",EntryPoint="vxMJPGOpenFileForReadingEx",CharSet=CharSet.Ansi,CallingConvention=CallingConvention.StdCall)  ]
		public static extern RETCODE MJPGOpenFileForReadingEx(
				IntPtr hJPG,					// IN
				string Filename,				// IN
				ref int CapRate,				// OUT
				ref int PlaybackRate);			// OUT

		[DllImport("vxJPG.dll",EntryPoint="vxMJPGCloseFile",CharSet=CharSet.Ansi,CallingConvention=CallingConvention.StdCall)  ]
		public static extern RETCODE MJPGCloseFile(
				IntPtr hJPG);					// IN

		[DllImport("vxJPG.dll",EntryPoint="vxMJPGWriteNextFrame",CharSet=CharSet.Ansi,CallingConvention=CallingConvention.StdCall)  ]
		public static extern RETCODE MJPGWriteNextFrame(
				IntPtr hJPG,					// IN
				IntPtr pJPGData,				// IN
				int nJPGBytes);					// IN

		/// <summary>
		/// Returns the current frame as a native pointer and byte count, which GetJPGBufferData can
		/// copy into a managed array.
		/// </summary>
		[DllImport("vxJPG.dll",EntryPoint="vxMJPGReadFrame",CharSet=CharSet.Ansi,CallingConvention=CallingConvention.StdCall)  ]
		public static extern RETCODE MJPGReadFrame(
				IntPtr hJPG,					// IN
				ref IntPtr pJPGData,			// OUT
				ref int nJPGBytes);				// OUT

		[DllImport("vxJPG.dll",EntryPoint="vxMJPGSeekRelativeFrame",CharSet=CharSet.Ansi,CallingConvention=CallingConvention.StdCall)  ]
		public static extern RETCODE MJPGSeekRelativeFrame(
				IntPtr hJPG,					// IN
				int nFrameRelative);			// IN

		[DllImport("vxJPG.dll",EntryPoint="vxMJPGSeekNextFrame",CharSet=CharSet.Ansi,CallingConvention=CallingConvention.StdCall)  ]
		public static extern RETCODE MJPGSeekNextFrame(
				IntPtr hJPG);					// IN

		[DllImport("vxJPG.dll",EntryPoint="vxMJPGSeekAbsoluteFrame",CharSet=CharSet.Ansi,CallingConvention=CallingConvention.StdCall)  ]
		public static extern RETCODE MJPGSeekAbsoluteFrame(
				IntPtr hJPG,					// IN
				int nFrameAbsolute);			// IN

		#endregion
		#region External Method helpers
		/// <summary>
		/// Copies nJpgBytes bytes from native memory into a new managed array. Any exception, such
		/// as a negative count making the array allocation fail, is caught and reported as false
		/// with a null array. A count of zero gives an empty array and true.
		/// </summary>
		public static bool GetJPGBufferData(IntPtr pJpgData, int nJpgBytes, out byte[] ManagedJpgBuffer)
		{
			try
			{
				ManagedJpgBuffer = new byte[nJpgBytes];
				Marshal.Copy(pJpgData, ManagedJpgBuffer, 0, nJpgBytes);
			}
			catch
			{
				ManagedJpgBuffer=null;
				return false;
			}
			return true;
		}
		/// <summary>
		/// Requires pJPGData and nJPGBytes to be set in the descriptor beforehand. On a non-OK
		/// result it returns false, and the descriptor may already hold partly written values.
		/// nAPP1Bytes is passed in with whatever value it holds.
		/// </summary>
		public static bool GetJPGBufferDescriptor(IntPtr hJPG, ref BufDesc JPGDesc)
		{
			if((RETCODE.OK != DecompressInfo( hJPG,
											JPGDesc.pJPGData,
											JPGDesc.nJPGBytes,
											ref JPGDesc.nWidth,
											ref JPGDesc.nPitch,
											ref JPGDesc.nHeight,
											ref JPGDesc.CType,
											ref JPGDesc.nAPP1Bytes)))
			{
				return false;
			}

			// Derived rather than read: Y8 gives 1, any other colour type gives 3.
			JPGDesc.nColChannels=1;
			if(COLORTYPE.Y8 != JPGDesc.CType)
			{
				JPGDesc.nColChannels=3;
			}
			
			return true;
		}

		/// <summary>
		/// Decodes a JPEG buffer straight into a GDI+ bitmap. With bmp null, a bitmap of the right
		/// size and format is created and returned through the ref. Otherwise the supplied bitmap
		/// must already match, or INCOMPATIBLEIMG is returned before any pixels are written. A
		/// header the native code cannot read gives ERR.
		/// </summary>
		public static RETCODE Decompress(   IntPtr hJPG,               // IN
											ref Bitmap bmp,				// IN/OUT - use NULL if bitmap unknown
											IntPtr pJPGData,			// IN
											int nJPGBytes,				// IN
											ref string APP1Data)		// IN/OUT
		{
			BufDesc JPGDesc = new BufDesc();
			JPGDesc.nJPGBytes=nJPGBytes;
			JPGDesc.pJPGData=pJPGData;

			if(!GetJPGBufferDescriptor(hJPG,ref JPGDesc))
			{
				return RETCODE.ERR;
			}

			if(null == bmp)
			{
				try
				{
					// Create the Bitmap to the known height, width and format.
					if(1 == JPGDesc.nColChannels)
					{
						// A new 8bpp indexed bitmap's palette is not guaranteed to be gray, so all
						// 256 entries are set to gray. The palette must be assigned back because
						// Bitmap.Palette returns a copy, so edits to it alone do not reach the
						// bitmap.
						bmp = new Bitmap(JPGDesc.nWidth, JPGDesc.nHeight, PixelFormat.Format8bppIndexed);
						ColorPalette palette = bmp.Palette;
						for (int i = 0; i < 256; i++)
						{
							palette.Entries[i] = Color.FromArgb(i, i, i);	//grayscale
						}
						bmp.Palette = palette;
					}
					else
					{
						bmp = new Bitmap(JPGDesc.nWidth, JPGDesc.nHeight, PixelFormat.Format24bppRgb);
					}
				}
				catch(Exception Ex)
				{
					string ErrMsg = "Unable to create new Bitmap for decompress buffer.\n";
					ErrMsg += "Width="+JPGDesc.nWidth+"\n";
					ErrMsg += "Height="+JPGDesc.nHeight+"\n";
					ErrMsg += "Exception:"+Ex.Message;

					MessageBox.Show(ErrMsg);
					return RETCODE.ERR;
				}
			}

			// GDI+ Format24bppRgb stores each pixel in blue, green, red byte order. Forcing BGR24
			// makes the decoder write that order even when the header reported RGB24.
			if(3 == JPGDesc.nColChannels)
			{
				JPGDesc.CType = COLORTYPE.BGR24;
				if(PixelFormat.Format24bppRgb != bmp.PixelFormat)
				{
					return RETCODE.INCOMPATIBLEIMG;
				}
			}
			// A one-channel image can only go into an 8bpp indexed bitmap; a caller-supplied 24bpp
			// bitmap is rejected here.
			if(1 == JPGDesc.nColChannels)
			{
				if(PixelFormat.Format8bppIndexed != bmp.PixelFormat)
				{
					return RETCODE.INCOMPATIBLEIMG;
				}
			}
			
			// Sizes must match exactly; for example, a 640x480 JPEG into a 640x479 bitmap returns
			// INCOMPATIBLEIMG.
			if(bmp.Width != JPGDesc.nWidth || bmp.Height != JPGDesc.nHeight)
			{
				return RETCODE.INCOMPATIBLEIMG;
			}

			if(PixelFormat.Format24bppRgb != bmp.PixelFormat &&
				PixelFormat.Format8bppIndexed != bmp.PixelFormat)
			{
				return RETCODE.INVALIDIMG;
			}

			Rectangle rect = new Rectangle(0, 0, bmp.Width, bmp.Height);
			// Stride, not width, is passed as the pitch because GDI+ pads rows to a multiple of 4
			// bytes. For example, a 101-pixel 24bpp row holds 303 bytes of pixels, so its stride
			// is 304.
			BitmapData bmpData = bmp.LockBits(rect, ImageLockMode.WriteOnly, bmp.PixelFormat);	//write only to save time.
			// Resolves to the public string overload below, so APP1Data is sized and returned in
			// the way that overload describes.
			RETCODE retcode=DecompressToBuffer(hJPG,
												pJPGData,
												nJPGBytes,
												bmpData.Scan0,
												bmpData.Width,
												bmpData.Stride,
												bmpData.Height,
												JPGDesc.CType,
												ref APP1Data);
			// The pixels the native decoder wrote into locked memory become part of the bitmap
			// once it is unlocked.
			bmp.UnlockBits(bmpData);
			return retcode;
		}

		/// <summary>
		/// Convert a bitmap to JPG
		/// </summary>
		/// <param name="pJPGData">out</param>
		/// <param name="nJPGBytes">out</param>
		public static RETCODE ConvertBitmapToJPG(	IntPtr hJPG,   // IN
													ref Bitmap bmp,// IN
													ref IntPtr pJPGData,//out
													ref int nJPGBytes,
													int nQual,
													string APP1Data)
		{
			// Encodes a 24bpp or 8bpp indexed bitmap. The encoded buffer's address and size come
			// back through pJPGData and nJPGBytes.
			RETCODE retcode;
			int nAPP1Bytes=0;
			// A null APP1Data leaves nAPP1Bytes at 0, so no comment length is passed.
			if( APP1Data != null)
			{
				// The limit is on the string's character count. Up to that limit, the size passed
				// counts the terminator: "abc" gives 4.
				if(APP1Data.Length > 65536)//64k
				{
					return RETCODE.INVALIDPARAM;
				}
				nAPP1Bytes=APP1Data.Length+1;//include null term, that's why we +1
			} 
			// Other formats, such as 32bpp ARGB, are refused before any lock is taken.
			if(bmp.PixelFormat != PixelFormat.Format24bppRgb && bmp.PixelFormat != PixelFormat.Format8bppIndexed)
			{
				return RETCODE.INVALIDIMG;
			}
			Rectangle rect = new Rectangle(0, 0, bmp.Width, bmp.Height);
			BitmapData bmpData = bmp.LockBits(rect, ImageLockMode.ReadOnly, bmp.PixelFormat);
			try
			{
				// 24bpp goes to the BGR encoder because of GDI+ byte order. 8bpp goes to the Y8
				// encoder, which receives the raw index bytes; this code does not pass the
				// palette.
				if(bmp.PixelFormat == PixelFormat.Format24bppRgb)
				{
					retcode=ZENNERIO.JPG.ConvertBGRToJPG(hJPG,//handle
													bmpData.Scan0,//IntPtr pInput,
													bmpData.Width,//int nWidth,
													bmpData.Stride,//int nPitch,
													bmpData.Height,//int nHeight,
													ref pJPGData,//ref IntPtr pJPGData,
													ref nJPGBytes,//ref int nJPGBytes,
													nQual,//int nQual,
													APP1Data,//	[MarshalAs(UnmanagedType.LPStr)]string pAPP1Data,
													nAPP1Bytes);//int nAPP1Bytes);
				}
				else
				{
					retcode=ZENNERIO.JPG.ConvertY8ToJPG(hJPG,//handle
													bmpData.Scan0,//IntPtr pInput,
													bmpData.Width,//int nWidth,
													bmpData.Stride,//int nPitch,
													bmpData.Height,//int nHeight,
													ref pJPGData,//ref IntPtr pJPGData,
													ref nJPGBytes,//ref int nJPGBytes,
													nQual,//int nQual,
													APP1Data,//	[MarshalAs(UnmanagedType.LPStr)]string pAPP1Data,
													nAPP1Bytes);//int nAPP1Bytes);
				}
			}
			catch(Exception)
			{
				bmp.UnlockBits(bmpData);
				return RETCODE.ERR;
			}

			bmp.UnlockBits(bmpData);

			return retcode;
		}

		/// <summary>
		/// When APP1Data is non-empty, its length sets the size of the receiving buffer, and after
		/// the call APP1Data is replaced with what the native code wrote. A caller wanting up to
		/// 256 comment characters passes a 256-character string. Null or empty passes a null buffer
		/// and a size of 0, and leaves APP1Data unchanged.
		/// </summary>
		public static RETCODE DecompressToBuffer(IntPtr hJPG, // IN
										IntPtr pJPGData,	// IN
										int nJPGBytes,		// IN
										IntPtr pDibData,	// IN
										int Width,			// IN
										int Pitch,			// IN
										int Height,			// IN
										COLORTYPE ColType,	// IN
										ref string APP1Data)	// IN/OUT
		{
			int nApp1Bytes=0;

			if(null!= APP1Data && APP1Data.Length > 0)
			{
				nApp1Bytes=APP1Data.Length;
				// Capacity matches the size given in nApp1Bytes, so the native side is told no
				// more than the buffer holds.
				StringBuilder pStr = new StringBuilder(APP1Data.Length);
				RETCODE RetCode = DecompressToBuffer(hJPG,
													pJPGData,
													nJPGBytes,
													pDibData,
													Width,
													Pitch,
													Height,
													ColType,
													pStr,
													ref nApp1Bytes);
				APP1Data=pStr.ToString();
				return RetCode;
			}

			return DecompressToBuffer(hJPG,
													pJPGData,
													nJPGBytes,
													pDibData,
													Width,
													Pitch,
													Height,
													ColType,
													(StringBuilder)null,
													ref nApp1Bytes);

		}

		/// <summary>
		/// Decodes into a pixel buffer returned by native code and reports its geometry through the
		/// out arguments. APP1 handling is the same as in the string overload of
		/// DecompressToBuffer.
		/// </summary>
		public static RETCODE Decompress(	IntPtr hJPG,				// IN
											IntPtr pJPGData,			// IN
											int nJPGBytes,				// IN
											out IntPtr pDibOut,			// OUT
											out int Width,				// OUT
											out int Pitch,				// OUT
											out int Height,				// OUT
											ref COLORTYPE ColType,		// OUT
											ref string APP1Data)		// IN/OUT
		{
			// The out arguments must be assigned before they can be passed by ref to the native
			// call, so they are zeroed first. ColType is reset to Y8 whatever the caller passed.
			Width=0;
			Pitch=0;
			Height=0;
			ColType=COLORTYPE.Y8;
			pDibOut = new IntPtr(0);
			int nApp1Bytes=0;

			if(null!= APP1Data && APP1Data.Length > 0)
			{
				nApp1Bytes=APP1Data.Length;
				StringBuilder pStr = new StringBuilder(APP1Data.Length);
				RETCODE RetCode = Decompress(hJPG,
											pJPGData,
											nJPGBytes,
											ref pDibOut,
											ref Width,
											ref Pitch,
											ref Height,
											ref ColType,
											pStr,
											ref nApp1Bytes);
				APP1Data=pStr.ToString();
				return RetCode;
			}

			return Decompress(hJPG,
											pJPGData,
											nJPGBytes,
											ref pDibOut,
											ref Width,
											ref Pitch,
											ref Height,
											ref ColType,
											(StringBuilder)null,
											ref nApp1Bytes);
		}

		#endregion
	}
}
