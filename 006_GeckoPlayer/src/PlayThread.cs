/*
 * Runs a loop on its own thread that raises ShowNextFrameEvent at a fixed interval while playing,
 * for frame-by-frame playback. Start creates the thread in the paused state, and Play and Pause
 * toggle a flag that the loop checks on each pass. RequestStop sets a volatile stop flag and waits
 * briefly for the loop to end.
 */
using System.Threading;

namespace GeckoPlayer
{
    public  class PlayThread
    {
        public delegate void PlayThreadCB();
        public event PlayThreadCB ShowNextFrameEvent;

        private volatile bool _shouldStop;
        private  Thread m_ChkThread;

        /// <summary>
        /// Pause between frames; the constructor replaces this default with 1000 /
        /// DefaultFrameRate, so 25 fps gives 40 ms. The real frame period is this sleep plus the
        /// time the handlers take.
        /// </summary>
        private int    m_SleepTimeMilliSec = 40;
        private  bool   m_bPause;

        // Constructors
        public PlayThread()
        {
            m_SleepTimeMilliSec = (int)((1f/ Properties.Settings.Default.DefaultFrameRate)*1000f);
        }
        public PlayThread(PlayThreadCB PlayCallback) : this()
        {
            ShowNextFrameEvent += PlayCallback;
        }

        // commands:
        // adjust frame rate e.g. SetTickTime(33) -> 30 fps, SetTickTime(49) ->20 fps, etc.
        public  void SetTickTime(int TickTimeMilliSecs) { m_SleepTimeMilliSec = TickTimeMilliSecs; }

        public void ClearSubscriptions()
        {
            ShowNextFrameEvent =null;
        }
        public  bool IsRunning()
        {
            if (m_ChkThread == null)
                return false;
            return m_ChkThread.IsAlive;
        }
        public  bool Start()
        {
            // A finished thread cannot be restarted, so a new one is made. If the loop is still
            // running, Start returns true and leaves the pause state unchanged.
            if (m_ChkThread == null)
                m_ChkThread = new Thread(PlayThreadLoop);
            else if (m_ChkThread.IsAlive)
                return true;
            else
                m_ChkThread = new Thread(PlayThreadLoop);

            _shouldStop = false;

            // Playback starts paused; Play must be called before any frame is shown.
            m_bPause = true;
            m_ChkThread.Start();
            // Waits through at most 1000 checks, 2 ms apart, for the thread to report alive.
            for (int i = 0; i < 1000; i++)
            {
                if (m_ChkThread.IsAlive)
                    break;
                Thread.Sleep(2);
            }
            if (!m_ChkThread.IsAlive)
            {
                return false;
            }
            return true;
        }
        public  void Pause()
        {
            m_bPause = true;
        }
        public  void Play()
        {
            m_bPause = false;
        }
        public bool IsPaused(){ return m_bPause; }

        public void PlayThreadLoop()
        {
            while (!_shouldStop)
            {
                if (!m_bPause)
                {
                     // Read once, so a ClearSubscriptions from another thread cannot leave it
                     // null between the check and the call.
                     var showNextFrame = ShowNextFrameEvent;
                     if (showNextFrame != null)
                         showNextFrame();
                }
                else
                    Thread.Sleep(50);

                Thread.Sleep(m_SleepTimeMilliSec);
            }
        }

        public void RequestStop()
        {
            _shouldStop = true;
            // Waits at most five frame intervals and returns whether or not the loop has ended.
            for (int i = 0; i < 5; i++)
            {
                Thread.Sleep(m_SleepTimeMilliSec);
                if (!m_ChkThread.IsAlive)
                    break;
            }
        }
    }
}
