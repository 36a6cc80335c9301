/*
 * Draws straight horizontal and vertical lines directly into the pixel memory of a Cvb image, for
 * 8-bit mono or three-byte colour pixels. OverlayRenderer.Render checks the image, obtains a
 * linear-access base pointer and pitch, and DoRender passes them to each line's Draw in list
 * order, so later lines paint over earlier ones. Each Draw first clips the line's stored extent to
 * the current image size, overwriting LT, RB and Len. It then either writes the colour directly or
 * alpha-blends it with the existing bytes. Only horizontal lines honour the dash settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Cvb;

namespace Gecko
{
    /// <summary>
    /// LT and RB are the clipped start and end, with RB exclusive, along the line's own axis. Pos
    /// is the fixed row for horizontal lines or the fixed column for vertical lines. Color.G alone
    /// is used on mono images.
    /// </summary>
    abstract class OverlayLine
    {
        protected int LT;
        protected int RB;
        // The extent as constructed; Limit clips LT and RB from these for each image drawn.
        protected int From;
        protected int To;
        protected int Pos;
        protected int Len;
        protected int SpaceLen = 1;
        protected Orientation O;
        protected Color Color;
        protected int DashLen;

        public enum Orientation { Horizontal, Vertical };

        /// <summary>
        /// pImgData must point at pixel (0, 0). Pitch is the byte step between rows, and Bpp is
        /// both the byte step between pixels and the selector of the mono or colour path.
        /// </summary>
        public abstract unsafe void Draw(byte* pImgData, int Width, int Pitch, int Height, int Bpp);

        /// <summary>
        /// DashLen becomes the full period of dash plus gap. For example, SetDash(3, 5) gives
        /// SpaceLen 3 and DashLen 8, so starting at x = 0 the horizontal Draw paints 0, then 4 to
        /// 8, then 12 to 16, leaving gaps of three pixels.
        /// </summary>
        public void SetDash(int SpaceLength, int DashLength)
        {
            SpaceLen = SpaceLength;
            DashLen = DashLength + SpaceLen;
        }
    }

    class OverlayHorizontalLine : OverlayLine
    {
        public OverlayHorizontalLine(int Left, int Right, int YPos, Color C)
        {
            O = Orientation.Horizontal;
            LT = From = Left;
            RB = To = Right;
            Pos = YPos;
            Len = RB - LT;
            Color = C;
            DashLen = 0;
            SpaceLen = 1;
        }

        public override unsafe void Draw(byte* pImgData, int Width, int Pitch, int Height, int Bpp)
        {
            // A row outside the image draws nothing. The column range is clipped below instead.
            if (Pos < 0 || Pos >= Height)
                return;

            if (Color.A < 16) //Probably a catch-all test for transparent
                return;

            // Limit clips LT, RB and Len from the line's own extent, so a line drawn once on a
            // narrower image is drawn whole again on a wider one.
            Limit(Width, Height);
            if (Len <= 0)
                return;

            // The pointer now addresses the start of row Pos, so i indexes pixels within that row.
            pImgData += Pos * Pitch; 

            int  opaqueAlpha = Color.A;    
            int  transparentAlpha = 255 - Color.A; 

            // Above this alpha the blended result would differ from the plain colour by very
            // little, so the bytes are written directly.
            if (opaqueAlpha >= 248) //Just draw a pixel, don't bother blending
            {
                // DashLen stays 0 unless SetDash is called, and a value of 1 or less takes the
                // solid path.
                if (DashLen > 1)
                    switch (Bpp)
                    {
                        case 1:
                            for (int i = LT; i < RB; i++)
                            {
                                *(pImgData + i) = Color.G;
                                // The modulo uses the absolute column i, not i - LT, so the dash
                                // pattern stays aligned to the image when the line is clipped. A
                                // skip past RB simply ends the loop.
                                if (i % DashLen == 0)
                                    i += SpaceLen; //Skip over space
                            }
                            break;
                        // The three bytes are written B, G, R at increasing addresses from the
                        // base chosen in OverlayRenderer.Render, the interleaved order of a
                        // three-plane image. Any Bpp other than 1 or 3 draws nothing.
                        case 3:
                            for (int i = LT; i < RB; i++)
                            {
                                *(pImgData + 3 * i + 0) = Color.B;
                                *(pImgData + 3 * i + 1) = Color.G;
                                *(pImgData + 3 * i + 2) = Color.R;
                                if (i % DashLen == 0)
                                    i += SpaceLen;
                            }
                            break;
                    }
                else
                    switch (Bpp)
                    {
                        case 1:
                            for (int i = LT; i < RB; i++)
                            {
                                *(pImgData + i) = Color.G;
                            }
                            break;
                        case 3:
                            for (int i = LT; i < RB; i++)
                            {
                                *(pImgData + 3 * i + 0) = Color.B;
                                *(pImgData + 3 * i + 1) = Color.G;
                                *(pImgData + 3 * i + 2) = Color.R;
                            }
                            break;
                    }
            }
            else //Do some blending
            {
                // Each byte becomes (a*colour + (255-a)*old)/255 with integer division. For
                // example, a = 128, colour 255 and old 0 give 128. The sum is at most 65025, so
                // the result always fits in a byte.
                if (DashLen > 1)
                    switch (Bpp)
                    {
                        case 1:
                            for (int i = LT; i < RB; i++)
                            {
                                *(pImgData + i) = (byte)((opaqueAlpha * Color.G + transparentAlpha * (*(pImgData + i))) / 255);
                                if (i % DashLen == 0)
                                    i += SpaceLen;
                            }
                            break;
                        case 3:
                            for (int i = LT; i < RB; i++)
                            {
                                *(pImgData + i * 3 + 0) = (byte)((opaqueAlpha * (Color.B) + transparentAlpha * (*(pImgData + i * 3 + 0))) / 255);
                                *(pImgData + i * 3 + 1) = (byte)((opaqueAlpha * (Color.G) + transparentAlpha * (*(pImgData + i * 3 + 1))) / 255);
                                *(pImgData + i * 3 + 2) = (byte)((opaqueAlpha * (Color.R) + transparentAlpha * (*(pImgData + i * 3 + 2))) / 255);
                                if (i % DashLen == 0)
                                    i += SpaceLen;
                            }
                            break;
                    }
                else
                    switch (Bpp)
                    {
                        case 1:
                            for (int i = LT; i < RB; i++)
                            {
                                *(pImgData + i) = (byte)((opaqueAlpha * Color.G + transparentAlpha * (*(pImgData + i))) / 255);
                            }
                            break;
                        case 3:
                            for (int i = LT; i < RB; i++)
                            {
                                *(pImgData + i * 3 + 0) = (byte)((opaqueAlpha * (Color.B) + transparentAlpha * (*(pImgData + i * 3 + 0))) / 255);
                                *(pImgData + i * 3 + 1) = (byte)((opaqueAlpha * (Color.G) + transparentAlpha * (*(pImgData + i * 3 + 1))) / 255);
                                *(pImgData + i * 3 + 2) = (byte)((opaqueAlpha * (Color.R) + transparentAlpha * (*(pImgData + i * 3 + 2))) / 255);
                            }
                            break;
                    }
            }
        }

        /// <summary>
        /// For a line from -20 to 700 on a 640-wide image, LT becomes 0 and RB becomes 640. A line
        /// lying entirely off one side gets Len 0 and is skipped by Draw.
        /// </summary>
        protected void Limit(int Width, int Height)
        {
            LT = Math.Max(0, From);
            LT = Math.Min(Width, LT);
            RB = Math.Max(0, To);
            RB = Math.Min(Width, RB);
            Len = RB - LT;
        }
    }

    class OverlayVerticalLine : OverlayLine
    {
        public OverlayVerticalLine(int Top, int Bottom, int XPos, Color C)
        {
            O = Orientation.Vertical;
            LT = From = Top;
            RB = To = Bottom;
            Pos = XPos;
            Len = RB - LT;
            Color = C;
        }

        public override unsafe void Draw(byte* pImgData, int Width, int Pitch, int Height, int Bpp)
        {
            // A column outside the image draws nothing. The row range is clipped below instead.
            if (Pos < 0 || Pos >= Width)
                return;

            if (Color.A < 16) //Probably a catch-all test for transparent
                return;

            Limit(Width, Height);
            if (Len <= 0)
                return;

            // The pointer moves to column Pos in row 0, and each step of i adds one Pitch to move
            // down a row.
            pImgData += Bpp * Pos;

            int opaqueAlpha = Color.A;
            int transparentAlpha = 255 - Color.A;

            if (opaqueAlpha >= 248) //Just draw a pixel, don't bother blending
            {
                // This class has no dash path, so SetDash has no effect on how vertical lines are
                // drawn.
                switch (Bpp)
                {
                    case 1:
                        for (int i = LT; i < RB; i++)
                        {
                            *(pImgData + i * Pitch) = Color.G;
                        }
                        break;
                    case 3:
                        for (int i = LT; i < RB; i++)
                        {
                            *(pImgData + i * Pitch + 0) = Color.B;
                            *(pImgData + i * Pitch + 1) = Color.G;
                            *(pImgData + i * Pitch + 2) = Color.R;
                        }
                        break;
                }
            }
            else //Do some blending
            {
                switch (Bpp)
                {
                    case 1:
                        for (int i = LT; i < RB; i++)
                        {
                            *(pImgData + i * Pitch) = (byte)((opaqueAlpha * Color.G + transparentAlpha * (*(pImgData + i * Pitch))) / 255);
                        }
                        break;
                    case 3:
                        for (int i = LT; i < RB; i++)
                        {
                            *(pImgData + i * Pitch + 0) = (byte)((opaqueAlpha * (Color.B) + transparentAlpha * (*(pImgData + i * Pitch + 0))) / 255);
                            *(pImgData + i * Pitch + 1) = (byte)((opaqueAlpha * (Color.G) + transparentAlpha * (*(pImgData + i * Pitch + 1))) / 255);
                            *(pImgData + i * Pitch + 2) = (byte)((opaqueAlpha * (Color.R) + transparentAlpha * (*(pImgData + i * Pitch + 2))) / 255);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Same clipping as the horizontal version, but against Height, because LT and RB are rows
        /// here.
        /// </summary>
        protected void Limit(int Width, int Height)
        {
            LT = Math.Max(0, From);
            LT = Math.Min(Height, LT);
            RB = Math.Max(0, To);
            RB = Math.Min(Height, RB);
            Len = RB - LT;
        }
    }

    class OverlayRenderer
    {
        public OverlayRenderer()
        {
        }

        /// <summary>
        /// An empty list returns true without touching the image. A null image handle, a failed
        /// pointer query, or a dimension other than 1 or 3 returns false.
        /// </summary>
        public bool Render(Cvb.Image.IMG Img, List<OverlayLine> OverlayLines)
        {
            if (OverlayLines.Count == 0)
                return true;
            // The image converts to its underlying object handle, and a zero handle means there is
            // no image to draw on.
            if ((IntPtr)(Cvb.Image.OBJ)Img == IntPtr.Zero)
                return false;

            IntPtr pImgFrame, pImgAlphaFrame;
            int XIncFrame = 0, PitchFrame = 0;
            int Width = 0, Height = 0;
            int Bpp = 1;

            Width = Cvb.Image.ImageWidth(Img);
            Height = Cvb.Image.ImageHeight(Img);
            Bpp = Cvb.Image.ImageDimension(Img);

            switch (Bpp)
            {
                case 1:
                case 3:
                    // XIncFrame is read but never used, and Draw assumes the step between pixels
                    // equals Bpp.
                    if (!Cvb.Utilities.GetLinearAccess(Img, 0, out pImgFrame, out XIncFrame, out PitchFrame))
                        return false;
                    IntPtr ToDec = pImgFrame;
                    if (Bpp > 1)
                    {
                        // For colour images the base pointer is the lower address of plane 0 and
                        // plane 2, the blue byte of a blue-green-red interleaved pixel. Draw then
                        // writes blue, green and red at +0, +1 and +2 from that base.
                        if (!Cvb.Utilities.GetLinearAccess(Img, 2, out pImgAlphaFrame, out XIncFrame, out PitchFrame))
                            return false;
                        // Whichever of plane 0 and plane 2 sits at the lower address becomes the
                        // base, so the +0/+1/+2 offsets in Draw stay within the pixel.
                        if (pImgAlphaFrame.ToInt64() < pImgFrame.ToInt64()) //Work out which is the leftmost pixel
                            ToDec = pImgAlphaFrame;
                    }
                    // For colour images, PitchFrame comes from the plane 2 query, which overwrote
                    // the plane 0 value.
                    return DoRender(ToDec, Width, PitchFrame, Height, Bpp, OverlayLines);

            }
            return false;
        }

        /// <summary>
        /// An exception thrown by any line stops the loop and returns false. Lines already drawn
        /// stay in the image.
        /// </summary>
        unsafe bool DoRender(IntPtr pDataBase, int Width, int Pitch, int Height, int Bpp, List<OverlayLine> OverlayLines)
        {
            byte* pbgra = (byte*)pDataBase.ToPointer();
            try
            {
                foreach (OverlayLine type in OverlayLines)
                {
                    type.Draw(pbgra, Width, Pitch, Height, Bpp);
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
