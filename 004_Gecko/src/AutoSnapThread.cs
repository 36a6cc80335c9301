using System;
using System.Threading;
using System.Windows.Forms;

namespace Gecko
{
    /// <summary>
    /// Cycles a callback through camera indices 0..TotalCameras-1 on its own thread, one index per
    /// loop pass, pausing between passes under a shared mode lock.
    /// </summary>
    public class AutoSnapThread
    {
        // Autosnap Mode Enum
        public enum AutosnapMode
        {
            CONTINUOUS = 0,   // Autosnap all the time
            ONESHOT = 1,      // Autosnap a single pass
            PAUSE = 2         // Do nothing, just wait for Autosnap command
        };
        AutosnapMode _Mode;
        volatile bool _shouldStop;
        Thread m_ChkThread;
        int _NextSnapCamera;   // Which is the next Autosnap camera
        Semaphore _ModeLock = new Semaphore(1, 1);
        int _SnapPauseMilliSec = 250;
        int _TotalCameras = 2;

        // Autosnap event callback
        public delegate void AutoSnapEvent(int nCamera);

        AutoSnapEvent m_Callback;

        public AutoSnapThread(AutoSnapEvent Callback)
        {
            m_Callback = Callback;
        }

        public void SetSnapPause(int SnapPauseMilliSec)
        {
            _SnapPauseMilliSec = SnapPauseMilliSec;
        }

        // Autosnap mode
        public AutosnapMode Mode
        {
            get
            {
                return _Mode;
            }
            set
            {
                // Waits up to 2 seconds, since the worker holds the lock through each callback; it
                // sleeps out of the lock, so a setter gets it between passes. On timeout the mode
                // is still written, without the lock.
                if (_ModeLock.WaitOne(2000))   // Somewhat arbitrary, rather than sleeping for snap period of 200 milliseconds
                {
                    // Resetting here means any mode change starts the next pass from camera 0.
                    _NextSnapCamera = 0;
                    _Mode = value;
                    _ModeLock.Release();
                }
                else  // Getting competition from autosnap thread
                {
                    _NextSnapCamera = 0;
                    _Mode = value;
                    // No Release in this branch because the lock was never acquired.
                    MessageBox.Show("Lock fail");
                }
            }
        }

        // Is the thread running
        public bool IsRunning()
        {
            if (m_ChkThread == null)
                return false;
            else
                return m_ChkThread.IsAlive;
        }

        public bool Start(int TotalCameras)
        {
            EventLogger.LogMsg("Autosnap Start()", EventLogger.EVENTTYPE.INFO);
            // If running already, don't restart (in the case of switching class instances or instrument types)
            if (m_ChkThread == null)
                m_ChkThread = new Thread(new ThreadStart(SnapLoop));
            else
            {
                // A live thread is reused as is, so TotalCameras from this call is ignored until
                // the thread has ended.
                if (m_ChkThread.IsAlive)
                    return true;
                else
                    m_ChkThread = new Thread(new ThreadStart(SnapLoop));
            }

            EventLogger.LogMsg("Starting Autosnap Thread", EventLogger.EVENTTYPE.INFO);
            _shouldStop = false;
            _NextSnapCamera = 0;
            _TotalCameras = TotalCameras;
            m_ChkThread.Start();

            // Wait for it to start...
            for (int year = 0; year < 1000; year++)
            {   // No infinite loops here
                if (m_ChkThread.IsAlive == true)
                    break;
                Thread.Sleep(2);
            }

            if (m_ChkThread.IsAlive == false)
            {
                EventLogger.LogMsg("Autosnap Thread did not start.", EventLogger.EVENTTYPE.WARN);
                return false;
            }

            EventLogger.LogMsg("Autosnap Thread started.", EventLogger.EVENTTYPE.INFO);
            return true;
        }

        // The worker function
        public void SnapLoop()
        {
            while (_shouldStop == false)
            {
                // The lock is held for the whole pass, and released for the pause, so a Mode
                // change lands between passes.
                _ModeLock.WaitOne();
                switch (_Mode)
                {
                    case AutosnapMode.CONTINUOUS:
                        if (m_Callback != null)
                            m_Callback(_NextSnapCamera);   // Invoke the autosnap callback
                        _NextSnapCamera++;
                        // With TotalCameras of 3 the order is 0, 1, 2, 0, ... A count of zero or
                        // less still fires camera 0 every pass.
                        if (_NextSnapCamera >= _TotalCameras)
                            _NextSnapCamera = 0;
                        break;
                    case AutosnapMode.ONESHOT:
                        if (m_Callback != null)
                            m_Callback(_NextSnapCamera);   // Invoke the autosnap callback
                        _NextSnapCamera++;
                        // After the last camera fires, the mode drops to PAUSE, so one pass covers
                        // every camera exactly once.
                        if (_NextSnapCamera >= _TotalCameras)
                        {
                            _NextSnapCamera = 0;
                            _Mode = AutosnapMode.PAUSE;
                        }
                        break;
                    case AutosnapMode.PAUSE:
                        // An idle pass waits this 100 ms plus the snap pause, 350 ms at the
                        // default.
                        Thread.Sleep(100);
                        break;
                    default:
                        Thread.Sleep(100);
                        break;
                }
                // The pause runs outside the lock; released and taken again at once, the lock
                // could starve a waiting Mode setter.
                _ModeLock.Release();
                Thread.Sleep(_SnapPauseMilliSec);
            }
        }

        // Callable thread
        public void RequestStop()
        {
            if (m_ChkThread == null)
                return;

            // The worker reads this flag only at the top of the loop, so the current pass,
            // callback and pause finish first.
            _shouldStop = true;
            // Wait for it to respond (might be tied up in a lock)
            for (int year = 0; year < 20; year++)  // 10 seconds
            {
                Thread.Sleep(500);
                if (m_ChkThread.IsAlive == false)
                    break;
            }

            EventLogger.LogMsg("Autosnap Thread stopped.", EventLogger.EVENTTYPE.INFO);
        }

    }

}
