/*
 * Wraps the native vxMRAW library and turns its frames into GDI+ bitmaps. Init writes an IntPtr
 * handle into its ref argument, and the file, frame and seek entry points take that handle as
 * their first argument. ReadFrameToBitmap reads one frame into a RAWFRAME and, when the caller
 * passes no bitmap, creates one sized and formatted for the frame's colour type. It then lets
 * MarshalImageData copy the pixels row by row and frees the native frame with DestroyFrame.
 * ReadFrameToRaw instead hands the filled RAWFRAME back without calling DestroyFrame on it.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing; 
using Gecko.RawImages;  


namespace ZENNERIO
{
    public class MRAW
    {
        /// <summary>
        /// The native functions return these codes as integers that map by position, with OK as 0,
        /// so the member order must not change.
        /// </summary>
        public enum RETCODE
        {
            OK,
            ERR,
            ERRINIT,
            NOTINIT,
            INVALIDPARAM,
            INVALIDHANDLE,
            INVALIDIMG,
            INCOMPATIBLEIMG,
            INVALIDMRAWFILE,
            INVALIDMRAWFRM,
            FILEERROR,
            ENDOFFILE
        }

        /* 
         * INITILIAZTION and DESTRUCTION
         */

        #region DLL imports
        [DllImport("vxMRAW.dll", EntryPoint = "vxMRAWInit", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern RETCODE Init( ref IntPtr hRAW );
        /// <summary>
        /// Takes the handle that Init wrote into its ref argument.
        /// </summary>
        [DllImport("vxMRAW.dll", EntryPoint = "vxMRAWDestroy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern void Destroy( IntPtr hRAW );
        [DllImport("vxMRAW.dll", EntryPoint = "vxMRAWDestroyBuffer", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern void DestroyBuffer( IntPtr Buffer );
        /// <summary>
        /// The frame is passed by ref so the native side receives the same RAWFRAME struct that
        /// ReadFrame filled. ReadFrameToBitmap calls it on every exit that follows a successful
        /// read.
        /// </summary>
        [DllImport("vxMRAW.dll", EntryPoint = "vxMRAWDestroyFrame", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern void DestroyFrame(ref RAWFRAME RAWFrame);
        
        /*
         * File IO ops
         */
        [DllImport("vxMRAW.dll", EntryPoint = "vxMRAWOpenFileForWriting", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern RETCODE OpenFileForWriting(IntPtr hRAW, string Filename);
        /// <summary>
        /// nFrames is passed by ref so the native call can write a value back into it. Because of
        /// CharSet.Ansi, the file name is marshalled as an ANSI string.
        /// </summary>
        [DllImport("vxMRAW.dll", EntryPoint = "vxMRAWOpenFileForReading", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern RETCODE OpenFileForReading(IntPtr hRAW, String pFilename, ref Int32 nFrames); 
        [DllImport("vxMRAW.dll", EntryPoint = "vxMRAWCloseFile", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern RETCODE CloseFile(IntPtr hRAW);
        
  
        /*
         * Frame IO ops
         */
        [DllImport("vxMRAW.dll", EntryPoint = "vxMRAWWriteNextFrame", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern RETCODE WriteNextFrame(IntPtr hRAW, ref RAWFRAME RAWData);
        /// <summary>
        /// RAWData is passed by ref so the native call fills the caller's struct in place. This
        /// includes the pData, Pitch, Width, Height and CT fields that MarshalImageData later
        /// reads.
        /// </summary>
        [DllImport("vxMRAW.dll", EntryPoint = "vxMRAWReadFrame", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern RETCODE ReadFrame(IntPtr hRAW, ref RAWFRAME RAWData);
        
        /*
         * Frame Navigation
         */
        [DllImport("vxMRAW.dll", EntryPoint = "vxMRAWSeekRelativeFrame", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern RETCODE SeekRelativeFrame(IntPtr hRAW, Int32 nFrameRelative);
        [DllImport("vxMRAW.dll", EntryPoint = "vxMRAWSeekNextFrame", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern RETCODE SeekNextFrame(IntPtr hRAW);
        [DllImport("vxMRAW.dll", EntryPoint = "vxMRAWSeekAbsoluteFrame", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern RETCODE SeekAbsoluteFrame(IntPtr hRAW, Int32 nFrameAbsolute); 
        #endregion

        /// <summary>
        /// Every failure becomes ERR, whether it is a non-OK code or an exception such as
        /// DllNotFoundException, so the specific native code is lost. Unlike ReadFrameToBitmap, the
        /// frame is not passed to DestroyFrame here.
        /// </summary>
        public static RETCODE ReadFrameToRaw( IntPtr hMRAW, ref RAWFRAME rawframe, ref string MetaData)
        {
            try
            {
                if (ReadFrame(hMRAW, ref rawframe) != RETCODE.OK)
                {
                    return RETCODE.ERR;
                }
            }
            catch
            {
                return RETCODE.ERR;
            }

            return RETCODE.OK;
        }

        /// <summary>
        /// Returns INVALIDIMG when a bitmap must be created for a colour type with no case below.
        /// Returns ERR for read, allocation or copy failures, including a caller-supplied bitmap
        /// whose size differs from the frame.
        /// </summary>
        public static RETCODE ReadFrameToBitmap(IntPtr hMRAW, ref Bitmap bmp, ref string MetaData)
        {
            RAWFRAME RAW;

            RAW = new RAWFRAME();

            try
            {
                if (ReadFrame(hMRAW, ref RAW) != RETCODE.OK)
                {
                    return RETCODE.ERR;
                }
            }
            catch
            {
                return RETCODE.ERR;
            }

            // Only a null bitmap is created here, and a caller-supplied bitmap keeps its own pixel
            // format. For such a bitmap the colour type is checked later, by MarshalImageData's
            // default case.
            if (bmp == null)
            {
                try
                {
                    switch (RAW.CT)
                    {
                        /*
                         * Bayer masks are 1 channel but we need to use RGB 
                         * to accommodate the de-bayering
                         */
                        case COLORTYPE.BAYERGB:
                        case COLORTYPE.BAYERBG:
                        case COLORTYPE.BAYERRG:
                        case COLORTYPE.BAYERGR:

                            // The 24bpp format makes MarshalImageData write each Bayer byte into
                            // all three channels.
                            bmp = new Bitmap(RAW.Width, RAW.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                            
                            break;

                        /*
                        * Monochrome images in MRAW are greyscale only
                        * so we can place the receiving bitmap in indexed mode.
                        */
                        case COLORTYPE.MONOCHROME:

                            bmp = new Bitmap(RAW.Width, RAW.Height, System.Drawing.Imaging.PixelFormat.Format8bppIndexed);

                            // greyscale palette
                            System.Drawing.Imaging.ColorPalette pal;
                            // Bitmap.Palette returns a copy, so the entries are edited on pal and
                            // assigned back below. Without that assignment the bitmap keeps its
                            // default palette.
                            pal = bmp.Palette;
                            for (int nIndex = 0; nIndex < 256; nIndex++)
                            {
                                // Index n maps to grey level n; for example, raw byte 128 displays
                                // as RGB(128,128,128).
                                pal.Entries[nIndex] = Color.FromArgb(nIndex, nIndex, nIndex);
                            }
                            bmp.Palette = pal;
                            break;

                        /*
                         * RGB in MRAW can be RGB or BGR so we can set it as RGB always and expect a snip in the 
                         * marshalling routine. 
                         */
                        case COLORTYPE.RGB:
                           
                            bmp = new Bitmap(RAW.Width, RAW.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                         
                            break;

                        case COLORTYPE.RGB16:

                            // 16-bit-per-channel frames are narrowed to 8 bits per channel, so
                            // they share the 24bpp layout of plain RGB.
                            bmp = new Bitmap(RAW.Width, RAW.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                            
                            break;

                        // Any other colour type is refused before a bitmap exists, and the frame
                        // is still freed.
                        default:
                            DestroyFrame(ref RAW);
                            return RETCODE.INVALIDIMG;
                    }
                }
                catch (System.Exception exc)
                {
                    // new Bitmap throws for a zero or negative size or when memory runs out. The
                    // sizes are shown so the offending frame can be identified, and the frame is
                    // freed before returning.
                    string msg = "Unable to create new Bitmap for MRAW buffer.\n";
                    msg += "Width=" + RAW.Width + "\n";
                    msg += "Height=" + RAW.Height + "\n";
                    msg += "Exception:" + exc.Message;
                    MessageBox.Show(msg);
                    DestroyFrame(ref RAW);
                    return RETCODE.ERR;
                }
            }

            // What for the creation routine above, now try to marshal.
            if (MarshalImageData(RAW, ref bmp) == false)
            {
                // This branch is also reached when a caller-supplied bitmap's size differs from
                // the frame.
                DestroyFrame(ref RAW);
                return RETCODE.ERR;
            }
      

            // The pixels have been copied into the bitmap's own buffer, so the native frame can be
            // released while bmp stays valid.
            DestroyFrame(ref RAW);
            return RETCODE.OK;
        }

        /// <summary>
        /// Locks the bitmap's bits write-only in its own pixel format and walks both buffers row by
        /// row. Returns false without locking when the width or height differ. Also returns false,
        /// after a message box, for an unhandled colour type or an exception. Once LockBits
        /// succeeds, every exit path unlocks the bitmap.
        /// </summary>
        private static unsafe bool MarshalImageData(RAWFRAME Rawframe, ref Bitmap bmp)
        {
            if (bmp.Width != Rawframe.Width || bmp.Height != Rawframe.Height)
            {
                // not compatible images
                return false;
            }

            Rectangle brect = new Rectangle(0, 0, bmp.Width, bmp.Height);
            System.Drawing.Imaging.BitmapData bmpdata = bmp.LockBits(brect, System.Drawing.Imaging.ImageLockMode.WriteOnly, bmp.PixelFormat);
            // Scan0 points at the first row of the locked buffer and is valid only until
            // UnlockBits.
            byte* pOut = (byte*)(void*)bmpdata.Scan0;

            byte* pMRAW = (byte*)(void*)Rawframe.pData;  // pitch (sometimes call stride) 
            // Rows are addressed as base plus row times stride on each side, because both buffers
            // may pad their rows. For example, a 10-pixel 24bpp row holds 30 bytes of pixels, but
            // GDI+ rounds its stride up to 32. Pitch is used the same way for the native frame.
            int nOutStride = bmpdata.Stride;
            int nInPitch = Rawframe.Pitch;


            try
            {

                switch (Rawframe.CT)
                {
                    case COLORTYPE.BAYERGB: // single channel data, shown as greyscale
                    case COLORTYPE.BAYERBG:
                    case COLORTYPE.BAYERRG:
                    case COLORTYPE.BAYERGR:

                        byte* p, p1;
                        int y, x;

                        byte* ppixelOut, ppixelIn;
                        int yy, xx;

                        /*
                         * Make a bitmap with 1 byte per pixel
                         */
                        if (bmp.PixelFormat == System.Drawing.Imaging.PixelFormat.Format8bppIndexed)
                        {
                            // Only Width bytes are copied per row, so any padding between Width
                            // and the stride or pitch is left untouched.
                            for (y = 0; y < Rawframe.Height; y++)
                            {
                                p = pOut + (y * nOutStride);
                                p1 = pMRAW + (y * nInPitch);
                                for (x = 0; x < Rawframe.Width; x++)
                                {
                                    *p++ = *p1++;
                                }
                            }
                        }
                        /*
                         * Make a bitmap with 3 bytes per pixel
                         */
                        else if (bmp.PixelFormat == System.Drawing.Imaging.PixelFormat.Format24bppRgb)
                        {
                            // Each source byte is written three times so that B, G and R are
                            // equal; for example, raw value 200 becomes the pixel (200,200,200).
                            for (yy = 0; yy < Rawframe.Height; yy++)
                            {
                                ppixelOut = pOut + (yy * nOutStride);
                                ppixelIn = pMRAW + (yy * nInPitch);
                                for (xx = 0; xx < Rawframe.Width; xx++)
                                {
                                    *ppixelOut++ = *ppixelIn;
                                    *ppixelOut++ = *ppixelIn;
                                    *ppixelOut++ = *ppixelIn;
                                    // The source advances one byte per pixel while the destination
                                    // advances three.
                                    ppixelIn++;
                                }
                            }
                        }

                        break;

                    /*
                     * 8 bit monochrome
                     */
                    case COLORTYPE.MONOCHROME:

                        int i;
                        byte* o, oo;
                        int j, ii;

                        byte* ppixelOut8, ppixelIn2;
                        int jj;

                        /*
                         * Make a bitmap with 1 bytes per pixel
                         */
                        if (bmp.PixelFormat == System.Drawing.Imaging.PixelFormat.Format8bppIndexed)
                        {
                            // This is the same byte-for-byte copy as the Bayer 8bpp path. When the
                            // bitmap came from ReadFrameToBitmap, its greyscale palette shows each
                            // byte as its own grey level.
                            for (i = 0; i < Rawframe.Height; i++)
                            {
                                o = pOut + (i * nOutStride);
                                oo = pMRAW + (i * nInPitch);
                                for (j = 0; j < Rawframe.Width; j++)
                                {
                                    *o++ = *oo++;
                                }
                            }
                        }
                        /*
                         * Make a bitmap with 3 bytes per pixel
                         */
                        else if (bmp.PixelFormat == System.Drawing.Imaging.PixelFormat.Format24bppRgb)
                        {
                            // With a 24bpp target, the grey byte is replicated into all three
                            // channels, as for Bayer data.
                            for (ii = 0; ii < Rawframe.Height; ii++)
                            {
                                ppixelOut8 = pOut + (ii * nOutStride);
                                ppixelIn2 = pMRAW + (ii * nInPitch);
                                for (jj = 0; jj < Rawframe.Width; jj++)
                                {
                                    *ppixelOut8++ = *ppixelIn2;
                                    *ppixelOut8++ = *ppixelIn2;
                                    *ppixelOut8++ = *ppixelIn2;
                                    ppixelIn2++;
                                }
                            }
                        }

                        break;

                    case COLORTYPE.RGB:
                        byte* px, pxmraw;
                        int x1, y1;

                        // for 24 bit outputs
                        if (bmp.PixelFormat == System.Drawing.Imaging.PixelFormat.Format24bppRgb)
                        {
 
                            // For example, source bytes 10,20,30 (R=10, G=20, B=30) are written
                            // out as 30,20,10.
                            for (y1 = 0; y1 < Rawframe.Height; y1++)
                            {
                                px = pOut + (y1 * nOutStride);
                                pxmraw = pMRAW + (y1 * nInPitch);
                                for (x1 = 0; x1 < Rawframe.Width; x1++)   
                                {   // red green blue to bgr
                                    *px++ = pxmraw[2];  // blue
                                    *px++ = pxmraw[1];  // Green
                                    *px++ = pxmraw[0];  // Red

                                    // Three source bytes are consumed per pixel, so each row reads
                                    // Width*3 bytes from its pitch-aligned start.
                                    pxmraw += 3;
                                }
                            }
                        }

                        break;

                    case COLORTYPE.RGB16:
                        byte* px16, px16mraw;
                        int x16, y16;

                        // for 24 bit outputs
                        if (bmp.PixelFormat == System.Drawing.Imaging.PixelFormat.Format24bppRgb)
                        {

                            // For example, source bytes 01 AA 02 BB 03 CC yield B=CC, G=BB, R=AA,
                            // so the other byte of each sample is dropped.
                            for (y16 = 0; y16 < Rawframe.Height; y16++)
                            {
                                px16 = pOut + (y16 * nOutStride);
                                px16mraw = pMRAW + (y16 * nInPitch);
                                for (x16 = 0; x16 < Rawframe.Width; x16++)
                                {   // 16 bit red green blue to 8 bit bgr, the high byte of each
                                    *px16++ = px16mraw[5];  // blue
                                    *px16++ = px16mraw[3];  // Green
                                    *px16++ = px16mraw[1];  // Red

                                    // Each source pixel takes six bytes: two for each of the three
                                    // channels.
                                    px16mraw += 6;
                                }
                            }
                        }
                        break;

                    default:
                        // This is reached only with a caller-supplied bitmap, since
                        // ReadFrameToBitmap rejects these colour types before creating one.
                        MessageBox.Show("Unable to convert this type of RAW image to Bitmap. Channels=" + Rawframe.Channels.ToString() );
                        // The bits are unlocked before returning; a bitmap left locked makes later
                        // LockBits or drawing calls fail.
                        bmp.UnlockBits(bmpdata);
                        return false;
                }
            }
            catch (System.Exception exc)
            {
                MessageBox.Show("Exception whilst marshalling data to bitmap:" + exc.Message );

                // The lock is released here too, so the bitmap stays usable after a failed copy.
                bmp.UnlockBits(bmpdata);
                return false;
            }


            bmp.UnlockBits(bmpdata);

            return true;
        }


    }
}
