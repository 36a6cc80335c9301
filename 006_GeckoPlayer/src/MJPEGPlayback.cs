/*
 * Plays MJPEG files frame by frame through the native JPG library and pushes each decoded Bitmap
 * to the inherited m_UpdateMyPictureBox callback. The constructor creates the library handle.
 * OpenFile opens a file and decodes frame 0, which also records m_SizeOfFrame. FetchFrame then
 * seeks to an absolute index, and FetchNextFrame steps forward by m_FrameSkip. Both keep the
 * shared _currentFrameIndex up to date. A black placeholder sized from m_SizeOfFrame is shown when
 * a seek fails. Dispose clears the picture, closes the file and destroys the handle.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using ZENNERIO;

namespace GeckoPlayer
{
    public class MJPEGPlayback : IFormatPlayback
    {
        /// <summary>
        /// Native library handle. It is set to IntPtr.Zero on dispose, and CloseFile checks for
        /// that to skip native calls.
        /// </summary>
        private IntPtr _hJPGLibrary;
        bool disposed;
        public MJPEGPlayback()
        {
            JPG.RETCODE result = 0;

            result = JPG.Init(ref _hJPGLibrary);
            // Any nonzero RETCODE counts as failure and aborts construction.
            if (result != 0)
            {
                throw new DllNotFoundException("Initialisation failure");
            }
        }

        ~MJPEGPlayback()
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
        /// disposeManagedToo is not read, so Dispose() and the finalizer take the same steps. The
        /// disposed flag turns a second call into a no-op.
        /// </summary>
        protected virtual void Dispose(bool disposeManagedToo)
        {
            // Check to see if Dispose has already been called. 
            if (!this.disposed)
            {
                // Don't wish to hold onto an invalid resource.
                m_UpdateMyPictureBox?.Invoke(null);
                // The file is closed while the handle is still valid, because CloseFile returns
                // early once the handle is zero.
                CloseFile();

                try
                {
                    JPG.Destroy(_hJPGLibrary);
                }
                catch //incase attempt to destroy lib when init failed.
                {
                }
                _hJPGLibrary = IntPtr.Zero;
                // Note that this is disposed already.
                this.disposed = true;
            }
        }

        public override bool OpenFile(String filename)
        {
            // Closing first lets one instance move from file to file.
            CloseFile();

            m_TotalFrames = 0;
            if (JPG.MJPGOpenFileForReading(_hJPGLibrary, filename, ref m_TotalFrames) != JPG.RETCODE.OK)
            {
                return false;
            }

            _currentFrameIndex = 0;
            // Each newly opened file starts with single-frame steps and no offset.
            m_FrameSkip = 1;
            m_FrameOffset = 0;
            try
            {
                // frame == 0 here, so the decode also records the frame size. A read or decode
                // error surfaces as BadImageFormatException and becomes a false return.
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
            if (_hJPGLibrary == IntPtr.Zero)
            {
                return;
            }
            try
            {
                JPG.MJPGCloseFile(_hJPGLibrary);
                _currentFrameIndex = 0;
                m_TotalFrames = 0;
            }
            catch
            {
            }
        }

        /// <summary>
        /// The target is frame + m_FrameOffset. With offset 10 and frame 5, it seeks to 15 and ends
        /// with _currentFrameIndex = 15. If the seek fails, a black Bitmap of the last recorded
        /// size is shown, the index is still set, and no exception is raised.
        /// </summary>
        public override void FetchFrame(int frame)
        {
            if (DoSeekFrame(frame + m_FrameOffset) != true)
            {
                Bitmap emptyFrame;
                emptyFrame = new Bitmap(m_SizeOfFrame.Width, m_SizeOfFrame.Height);
                using (Graphics g = Graphics.FromImage(emptyFrame))
                {
                    Rectangle frameRect = new Rectangle(0, 0, m_SizeOfFrame.Width, m_SizeOfFrame.Height);
                    g.FillRectangle(Brushes.Black, frameRect);
                }
                m_UpdateMyPictureBox(emptyFrame);
                _currentlyDisplayingBlank = true;
            }
            else
            {
                _currentlyDisplayingBlank = false;

                // The size refresh depends on the requested frame being 0, not on the offset
                // target.
                if (GrabAndDisplayCurrentFrame(frame == 0) == false)
                {
                    throw new System.BadImageFormatException("MJPEG Read/Decompress error for frame: " + frame.ToString());
                }
            }
            _currentFrameIndex = m_FrameOffset + frame;
        }

        /// <summary>
        /// Steps forward by m_FrameSkip and clamps near the end. With index 95, skip 10 and 100
        /// frames, 105 &gt; 99, so the else branch steps MaxFrameIndex - 95 frames instead.
        /// </summary>
        public override bool FetchNextFrame()
        {
            // In this case the index moves by m_FrameSkip, but the seek goes to frame 0 and
            // nothing is decoded. The return value reports only that seek.
            if (CurrentFrameIndex < 0)// Handle currently null frame
            {
                _currentFrameIndex += m_FrameSkip;
                return DoSeekFrame(0);
            }

            int skip;
            // A skip of 1 bypasses the range check. Running past the end then shows up as
            // MJPGSeekNextFrame failing.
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
                if (JPG.MJPGSeekNextFrame(_hJPGLibrary) != JPG.RETCODE.OK)
                {
                    return false;
                }
            }
            else
            {
                if (JPG.MJPGSeekRelativeFrame(_hJPGLibrary, skip) != JPG.RETCODE.OK)
                {
                    return false;
                }
            }

            // The index advances only after a successful seek. A failed read after this point
            // leaves it advanced but returns false.
            _currentFrameIndex += skip;
            if (GrabAndDisplayCurrentFrame(false) == false)
            {
                return false;// Finished
            }
            return true;
        }

        private Boolean DoSeekFrame(int frame)
        {
            return JPG.MJPGSeekAbsoluteFrame(_hJPGLibrary, frame) == JPG.RETCODE.OK;
        }

        /// <summary>
        /// Reads the compressed frame into a native buffer and decodes it to a Bitmap. The buffer
        /// is freed on both the decode-failure and success paths. When FillJPEGData is true, the
        /// frame size is refreshed before display.
        /// </summary>
        private Boolean GrabAndDisplayCurrentFrame(Boolean FillJPEGData)
        {
            IntPtr hRawData = IntPtr.Zero;
            int rawDataSize = 0;

            if (JPG.MJPGReadFrame(_hJPGLibrary, ref hRawData, ref rawDataSize) != JPG.RETCODE.OK)
            {
                return false;
            }

            // A 128-character buffer passed by ref as room for the library's error text. It is not
            // read afterwards.
            String errString = new String(' ', 128);
            Bitmap nxtFrame = null;

            if (JPG.Decompress(_hJPGLibrary, ref nxtFrame, hRawData, rawDataSize, ref errString) != JPG.RETCODE.OK)
            {
                JPG.DestroyBuffer(hRawData);
                return false;
            }

            if (FillJPEGData)
            {// Update Bitmap Handle
                m_SizeOfFrame.Width = nxtFrame.Width;
                m_SizeOfFrame.Height = nxtFrame.Height;
            }
            m_UpdateMyPictureBox(nxtFrame);
            JPG.DestroyBuffer(hRawData);
            return true;
        }
    }
}
