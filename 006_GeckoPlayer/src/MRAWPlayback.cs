/*
 * Plays MRAW files through the native MRAW library, following the same open, seek, step and
 * dispose flow as the MJPEG player. Frames are read straight into a Bitmap, so there is no
 * intermediate buffer to free. FetchFrame differs from the MJPEG version: it does nothing while
 * the current index is negative, it moves the index only on a successful seek, and it keeps no
 * blank-frame flag.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using ZENNERIO;

namespace GeckoPlayer
{
    public class MRAWPlayback : IFormatPlayback
    {
        /// <summary>
        /// Native library handle, zeroed on dispose so CloseFile can skip native calls.
        /// </summary>
        private IntPtr MRAWHandle;
        bool disposed;
        public MRAWPlayback()
        {
            MRAW.RETCODE result = 0;

            result = MRAW.Init(ref MRAWHandle);
            // Any nonzero RETCODE counts as failure and aborts construction.
            if (result != 0)
            {
                throw new DllNotFoundException("Initialisation failure");
            }
        }


        ~MRAWPlayback()
        {
            Dispose(false);
        }
        public override void Dispose()
        {
            Dispose(true);
            //tell the GC that the Finalize process no longer needs 
            //to be run for this object.
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// disposeManagedToo is not read, so both paths behave the same. The disposed flag makes
        /// repeat calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposeManagedToo)
        {
            // Check to see if Dispose has already been called. 
            if (!this.disposed)
            {
                // Don't wish to hold onto an invalid resource.
                m_UpdateMyPictureBox?.Invoke(null);
                // This must run before the handle is zeroed, since CloseFile returns early on a
                // zero handle.
                CloseFile();

                try
                {
                    MRAW.Destroy(MRAWHandle);
                }
                catch //incase attempt to destroy lib when init failed.
                {
                }
                MRAWHandle = IntPtr.Zero;
                // Note that this is disposed already.
                this.disposed = true;
            }
        }

        public override bool OpenFile(String filename)
        {
            // Any file already open is closed, so the instance can be reused.
            CloseFile();

            m_TotalFrames = 0;
            if (MRAW.OpenFileForReading(MRAWHandle, filename, ref m_TotalFrames) != MRAW.RETCODE.OK)
            {
                return false;
            }

            _currentFrameIndex = 0;
            m_FrameSkip = 1;
            m_FrameOffset = 0;
            try
            {
                // Decodes frame 0, which records m_SizeOfFrame. Any read error is turned into a
                // false return.
                FetchFrame(0 + m_FrameOffset);
            }
            catch
            {
                return false;
            }
            return true;
        }


        public override void CloseFile()
        {
            if (MRAWHandle == IntPtr.Zero)
            {
                return;
            }
            try
            {
                MRAW.CloseFile(MRAWHandle);
                _currentFrameIndex = 0;
                m_TotalFrames = 0;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Unlike the MJPEG version, a negative current index makes this return without seeking or
        /// drawing anything.
        /// </summary>
        public override void FetchFrame(int frame)
        {
            if (CurrentFrameIndex < 0)
            {
                return;
            }

            // A failed seek shows a black frame of the last recorded size and leaves
            // _currentFrameIndex unchanged.
            if (DoSeekFrame(frame + m_FrameOffset) == false)
            {
                Bitmap emptyFrame;
                emptyFrame = new Bitmap(m_SizeOfFrame.Width, m_SizeOfFrame.Height);
                using (Graphics g = Graphics.FromImage(emptyFrame))
                {
                    Rectangle frameRect = new Rectangle(0, 0, m_SizeOfFrame.Width, m_SizeOfFrame.Height);
                    g.FillRectangle(Brushes.Black, frameRect);
                }
                m_UpdateMyPictureBox(emptyFrame);
            }
            else
            {
                // The index is set before decoding, so if the decode throws, the index already
                // points at the new frame.
                _currentFrameIndex = frame + m_FrameOffset;
                if (GrabAndDisplayCurrentFrame(frame == 0) == false)
                {
                    throw new System.BadImageFormatException("MJPEG Read/Decompress error for frame: " + frame.ToString());
                }
            }
        }

        /// <summary>
        /// Clamps the step near the end. With index 95, skip 10 and 100 frames, 105 &gt; 99, so it
        /// steps MaxFrameIndex - 95 instead.
        /// </summary>
        public override bool FetchNextFrame()
        {
            if (CurrentFrameIndex < 0)// Handle currently null frame
            {
                // The index moves by m_FrameSkip, but the seek goes to frame 0 and no frame is
                // decoded.
                _currentFrameIndex += m_FrameSkip;
                return DoSeekFrame(0);
            }

            int skip;
            // Single steps skip the range check and rely on SeekNextFrame failing at the end.
            if (m_FrameSkip == 1)
            {
                skip = 1;
            }
            else if ((CurrentFrameIndex + m_FrameSkip) <= (m_TotalFrames - 1))
            {
                skip = m_FrameSkip;
            }
            else
            {
                skip = MaxFrameIndex - CurrentFrameIndex;
                // Already on the last frame: there is nothing left to step to.
                if (skip <= 0)
                    return false;
            }

            if (skip == 1)
            {
                if (MRAW.SeekNextFrame(MRAWHandle) != MRAW.RETCODE.OK)
                {
                    return false;
                }
            }
            else
            {
                if (MRAW.SeekRelativeFrame(MRAWHandle, skip) != MRAW.RETCODE.OK)
                {
                    return false;
                }
            }

            // Only reached after a successful seek, so a failed seek leaves the index where it
            // was.
            _currentFrameIndex += skip;
            if (GrabAndDisplayCurrentFrame(false) == false)
            {
                return false;// Finished
            }
            return true;
        }

        private Boolean DoSeekFrame(int frame)
        {
            return MRAW.SeekAbsoluteFrame(MRAWHandle, frame) == MRAW.RETCODE.OK;
        }

        /// <summary>
        /// ReadFrameToBitmap hands back a finished Bitmap. The frame size is updated only when
        /// fillJPEGData is true, which happens when frame 0 is fetched.
        /// </summary>
        private Boolean GrabAndDisplayCurrentFrame(Boolean fillJPEGData)
        {
            Bitmap nxtFrame = null;
            String errString = new String(' ', 128);
            if (MRAW.ReadFrameToBitmap(MRAWHandle, ref nxtFrame, ref errString) != MRAW.RETCODE.OK)
            {
                return false;
            }
            if (fillJPEGData)
            {
                m_SizeOfFrame.Width = nxtFrame.Width;
                m_SizeOfFrame.Height = nxtFrame.Height;
            }
            m_UpdateMyPictureBox(nxtFrame);
            return true;
        }
    }
}
