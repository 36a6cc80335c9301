/*
 * Abstract base for one decoder per pane. Subclasses open a file, fetch a given frame or the next
 * one, and push each image through the callback set by SetBitmapCallback. The base holds the frame
 * count, current index, offset and frame-skip step.
 */
using System;
using System.Drawing;

namespace GeckoPlayer
{
    public abstract class IFormatPlayback : IDisposable
    {
         protected Action<Bitmap> m_UpdateMyPictureBox;
         public string FileToLoad;
         protected int m_TotalFrames;
         protected int m_FrameOffset;

        public abstract void Dispose();
        public abstract bool FetchNextFrame();
        public abstract void FetchFrame(int frame);
        public abstract bool OpenFile(string filename);
        public abstract void CloseFile();

        public int CurrentFrameIndex
        {
            get { return _currentFrameIndex; }
        }

        /// <summary>
        /// Holds -1 until a subclass sets it.
        /// </summary>
        protected int _currentFrameIndex = -1;

        public int CurrentOffset
        {
            get { return m_FrameOffset; }
            set { m_FrameOffset = value; }
        }

        public virtual int TotalFrameCount
        {
            get { return m_TotalFrames; }
        }

        public int MaxFrameIndex
        {
            // For example, 100 frames give a max index of 99; with no frames it is -1.
            get { return m_TotalFrames - 1; }
        }

        protected float m_FrameMultiplier = 1f;
        protected int m_FrameSkip = 1;
        protected bool _currentlyDisplayingBlank;
        protected Size m_SizeOfFrame;
        
        /// <summary>
        /// Only stores the step. The subclass's FetchNextFrame decides how it is used.
        /// </summary>
        public void ChangePlaySpeed(int NewFrameSkip)
        {
            m_FrameSkip = NewFrameSkip;
        }

        public void SetBitmapCallback(Action<Bitmap> Callback)
        {
            m_UpdateMyPictureBox = Callback;
        }
    }
}
