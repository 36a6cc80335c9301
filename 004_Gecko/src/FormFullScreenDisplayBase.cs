using System;
using System.Windows.Forms;

namespace Gecko
{
    /// <summary>
    /// Base of the full-screen viewers. A rate timer, running between Start and Stop at the rate set
    /// by SetDisplayMaxRate, sets every _bRedrawSignal while refresh is active, so a viewer redraws
    /// each display at most once per tick when UpdateDisplay is called for it.
    /// </summary>
    public class FormFullScreenDisplayBase : Form
    {
        public delegate bool TitleChangeEvent(string szNewTitle);
        public event TitleChangeEvent TitleChangedHandler;

        protected bool _DisplayRefreshActive;
        protected bool[] _bRedrawSignal;

        private readonly int m_nDisplayCount;
        private int m_nNextDisplay;
        private readonly Timer m_RateTimer = new Timer();


        public FormFullScreenDisplayBase(int displayCount)
        {
            m_nDisplayCount = displayCount;
            _bRedrawSignal = new bool[displayCount];
            m_RateTimer.Interval = 1000 / Math.Max(1, Properties.Settings.Default.nDisplayRateLimit);
            m_RateTimer.Tick += RateTimer_Tick;
        }

        public int DisplayCount
        {
            get { return m_nDisplayCount; }
        }

        public bool RefreshActive()
        {
            return _DisplayRefreshActive;
        }

        public void Start()
        {
            m_RateTimer.Start();
        }

        public void Stop()
        {
            m_RateTimer.Stop();
        }

        /// <summary>
        /// Most redraws per second of each display; 0 or less is taken as 1.
        /// </summary>
        public void SetDisplayMaxRate(int nMaxFps)
        {
            m_RateTimer.Interval = Math.Max(1, 1000 / Math.Max(1, nMaxFps));
        }

        private void RateTimer_Tick(object sender, EventArgs e)
        {
            if (!_DisplayRefreshActive)
                return;
            for (int i = 0; i < _bRedrawSignal.Length; i++)
                _bRedrawSignal[i] = true;
        }

        /// <summary>
        /// Shows the image in one display; the base only flags that display for a redraw.
        /// </summary>
        public virtual void SetDisplayImage(int nDisplayChannel, Cvb.Image.IMG Img)
        {
            if (nDisplayChannel >= 0 && nDisplayChannel < _bRedrawSignal.Length)
                _bRedrawSignal[nDisplayChannel] = true;
        }

        /// <summary>
        /// Puts a camera picked elsewhere into the displays in turn (the left, then the right one of
        /// a dual view; always the one display of a single view).
        /// </summary>
        public void SetDisplayImage(Cvb.Image.IMG Img)
        {
            if (m_nDisplayCount == 0)
                return;
            int n = m_nNextDisplay % m_nDisplayCount;
            m_nNextDisplay = n + 1;
            SetDisplayImage(n, Img);
        }

        /// <summary>
        /// Called when a new frame of a camera is there; the base clears the display's redraw flag.
        /// </summary>
        public virtual void UpdateDisplay(int nChannel)
        {
            if (nChannel >= 0 && nChannel < _bRedrawSignal.Length)
                _bRedrawSignal[nChannel] = false;
        }

        /// <summary>
        /// Shows a camera's recording state; viewers without a state lamp keep the base, which does nothing.
        /// </summary>
        public virtual void SetRecordingState(int nChannel, bool bIsRecording)
        {
        }

        /// <summary>
        /// Asks the owner to take a new video title; false when nobody listens or the owner refuses.
        /// </summary>
        protected bool RaiseTitleChanged(string szNewTitle)
        {
            TitleChangeEvent handler = TitleChangedHandler;
            return handler != null && handler(szNewTitle);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                m_RateTimer.Dispose();
            base.Dispose(disposing);
        }
    }
}
