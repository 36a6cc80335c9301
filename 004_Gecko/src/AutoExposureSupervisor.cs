/*
 * Runs a background thread that forwards per-channel exposure corrections from sixteen
 * AutoExposureController instances to a caller-supplied handler. Frames enter through Update,
 * which feeds a channel's controller only after Start has confirmed the thread is alive. The
 * thread repeatedly visits each channel under software control, takes its pending Adjustment,
 * resets it to zero and invokes the handler with the value and channel index. RequestStop disables
 * frame updates before signalling the thread to end. Channel options can be read as copies,
 * replaced, and saved to or loaded from an XML file under the user's application data folder.
 */
using System;
using System.Linq;

namespace Gecko
{
    /// <summary>
    /// Supervisor Class that has a thread that will check the current AcquisitionControl mode for changes
    /// and will update the Exp Controller appropriately
    /// </summary>
    class AutoExposureSupervisor
    {
        /// <summary>
        /// Receives a nonzero correction of magnitude at most 0.05, positive when the image read
        /// darker than target; it is invoked on the supervisor thread, not the frame thread.
        /// </summary>
        public delegate void CamExposureCtrlHandler( float ProportionalChange, int Channel );

        /// <summary>
        /// Fixed at 16 entries, so every channel argument must be 0 to 15 or the array access
        /// throws.
        /// </summary>
        AutoExposureController[] _AEControls;
        /// <summary>
        /// Set by RequestStop on the caller's thread and read by the worker loop; volatile so the
        /// loop sees the change.
        /// </summary>
        private volatile bool _shouldStop;

        private System.Threading.Thread m_ChkThread;

        /// <summary>
        /// Sleep at the start of each polling pass; RequestStop polls at half this interval.
        /// </summary>
        int _PauseMilliSec = 100;
        /// <summary>
        /// Gates Update; set only after Start sees the thread alive and cleared by RequestStop.
        /// </summary>
        bool EnableUpdates;
        CamExposureCtrlHandler _ExposureChangeHandler;

        public AutoExposureSupervisor()
        {
            EnableUpdates = false;
            _AEControls = new AutoExposureController[16];
            for (int c = 0; c < _AEControls.Length; c++)
            {
                _AEControls[c] = new AutoExposureController();
            }
        }

        /// <summary>
        /// Start overwrites this handler with its own argument, so a handler set here before Start
        /// is replaced.
        /// </summary>
        public void SetCamCtrlHandler(CamExposureCtrlHandler handler)
        {
            _ExposureChangeHandler = handler;
        }
 
        /// <summary>
        /// Returns a copy of the auto exposure options of a capture channel
        /// </summary>
        /// <param name="Channel">Capture Channel for this check</param>
        public AutoExposureOptions GetOptions( int Channel)
        {
            // Copy constructor, so edits to the returned object reach the channel only if passed
            // back through SetOptions.
            return new AutoExposureOptions(_AEControls[Channel].Options);
        }

        public void SetOptions(int Channel, AutoExposureOptions options)
        {
            // Stores the reference itself, so later edits by the caller to this object are seen by
            // the controller on its next frame.
            _AEControls[Channel].Options = options;
        }

        public bool Start( CamExposureCtrlHandler handler )
        {
            EventLogger.LogMsg("AutoExposure Supervisor Start()", EventLogger.EVENTTYPE.INFO);
            // Error Checking...
            if( IsRunning() )
            {
                EventLogger.LogMsg("AutoExposure Supervisor is already running", EventLogger.EVENTTYPE.WARN);
                return false;
            }
            _ExposureChangeHandler = handler;
            // Create thread object
            if (m_ChkThread == null)
            {
                m_ChkThread = new System.Threading.Thread(this.CommandUpdateThread);
            }
            else
            {
                if (m_ChkThread.IsAlive)
                {
                    return true;
                }
                // A finished Thread object cannot be restarted, so a fresh one is created.
                m_ChkThread = new System.Threading.Thread(this.CommandUpdateThread);
            }

            EventLogger.LogMsg("AutoExposure Supervisor Thread", EventLogger.EVENTTYPE.INFO);
            // Start thread
            _shouldStop = false;
            m_ChkThread.Start();
            // Waits up to 1000 × 20 ms = 20 s for the thread to report alive.
            for (int c = 0; c < 1000; c++)
            {
                if (m_ChkThread.IsAlive)
                {
                    break;
                }
                System.Threading.Thread.Sleep(20);
            }
            if (!m_ChkThread.IsAlive)
            {
                EventLogger.LogMsg("AutoExposure Thread did not start.", EventLogger.EVENTTYPE.WARN);
                return false;
            }
            // Enabled only once the thread is alive, so no frames are measured while nothing
            // delivers their results.
            EnableUpdates = true;
            EventLogger.LogMsg("AutoExposure Thread started.", EventLogger.EVENTTYPE.INFO);
            return true;
        }
        public void RequestStop()
        {
            // Cleared first so frame-side Update calls stop measuring before the thread is asked
            // to end.
            EnableUpdates = false;
            if (m_ChkThread == null)
            {
                return;
            }
            EventLogger.LogMsg("AutoExposure Thread stopping...", EventLogger.EVENTTYPE.INFO);

            _shouldStop = true;
            // Waits at most 20 × 50 ms = 1 s; a polling pass takes about 100 ms plus 16 × 10 ms =
            // 260 ms and the flag is checked only between passes, and the stopped message is
            // logged whether or not the thread has ended.
            for (int c = 0; c < 20; c++)
            {
                System.Threading.Thread.Sleep(_PauseMilliSec / 2);
                if (!m_ChkThread.IsAlive)
                {
                    break;
                }
            }
            EventLogger.LogMsg("AutoExposure Thread stopped.", EventLogger.EVENTTYPE.INFO);
        }
        public bool IsRunning()
        {
            if (m_ChkThread == null)
            {
                return false;
            }
            return m_ChkThread.IsAlive;
        }

        /// <summary>
        /// Call this method each time in your calling routine to have the supervisor look 
        /// at the current stats
        /// </summary>
        /// <param name="Img">Pixel float image</param>
        /// <param name="nChannel">Capture Channel for this check</param>
        public bool Update(Cvb.Image.IMG Img, int nChannel)
        {
            // Frames before Start or after RequestStop are discarded; every path returns true.
            if( !EnableUpdates)
            {
                return true;
            }
            // Measurement runs on the calling thread; its result reaches the handler only through
            // the worker loop.
            _AEControls[nChannel].Update(Img);
            return true;
        }

        /// <summary>
        /// This is the thread that is scheduled once a user starts the supervisor.
        /// It runs until the supervisor is stopped.
        /// </summary>
        private void CommandUpdateThread()
        {
            while (!_shouldStop)
            {
                System.Threading.Thread.Sleep(_PauseMilliSec);
                // For each channel, see if there is a change...
                for (int c = 0; c < _AEControls.Count(); c++)
                {
                    // Channels in manual or camera mode are skipped, so any Adjustment left in
                    // them stays undelivered.
                    if (_AEControls[c].Options.ControlMode == AutoExposureOptions.AEControlMode.SOFTWACTRL)
                    {
                        if (_ExposureChangeHandler != null)
                        {
                            // Results is written by the frame thread in Update without locking, so
                            // the correction is read and zeroed in one step; zeroing makes each
                            // measurement deliver at most one correction.
                            float Adjustment = System.Threading.Interlocked.Exchange(ref _AEControls[c].Results.Adjustment, 0); // One shot adjustment
                            // Zero means no measurement since the last read or a correction inside
                            // the deadband; both are skipped.
                            if (Adjustment != 0 )
                            {
                                _ExposureChangeHandler.Invoke(Adjustment , c );
                            }
                        }
                    }
                    // Pause after each channel, so sixteen channels add 160 ms to every pass.
                    System.Threading.Thread.Sleep(10);
                } // for
            }
        }

        public bool LoadSettings()
        {
            try
            {
                // Expects the file to hold an array of options, assigned to channels in index
                // order.
                AutoExposureOptions[] opts = new AutoExposureOptions[16];
                System.Xml.Serialization.XmlSerializer xmlstr = new System.Xml.Serialization.XmlSerializer(opts.GetType());

                // Missing folder returns false before any option is changed, while a missing file
                // throws and is caught below.
                string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + @"\Gecko";
                // If directory does not exist...
                if (!System.IO.Directory.Exists(path))
                {
                    EventLogger.LogMsg("SaveSettings() No AutoExposure settings folder found." + path, EventLogger.EVENTTYPE.INFO);
                    return false;
                }

                using (System.IO.StreamReader str = new System.IO.StreamReader(path + @"\AutoExposureSettings.xml"))
                {
                    // DTDs are rejected and no resolver is set; if the array has fewer than 16
                    // elements, the loop throws after assigning the earlier channels.
                    opts = (AutoExposureOptions[])xmlstr.Deserialize(System.Xml.XmlReader.Create(str, new System.Xml.XmlReaderSettings { DtdProcessing = System.Xml.DtdProcessing.Prohibit, XmlResolver = null }));
                    for (int c = 0; c < _AEControls.Length; c++ )
                    {
                        _AEControls[c].Options = opts[c];
                    }
                    str.Close();
                }
                EventLogger.LogMsg("SaveSettings() Loaded AutoExposure settings:" + path + @"\AutoExposureSettings.xml", EventLogger.EVENTTYPE.INFO);
            }
            catch (Exception ex)
            {
                // Any failure, including a missing or malformed file, is logged and reported as
                // false.
                EventLogger.LogMsg("Exception caught in LoadSettings() for AutoExposure:" + ex.Message , EventLogger.EVENTTYPE.ERROR);
                return false;
            }
            return true;
        }

        public bool SaveSettings()
        {
            try
            {
                // Filled with the live option objects, not copies, in channel order.
                AutoExposureOptions[] opts = new AutoExposureOptions[16];
                System.Xml.Serialization.XmlSerializer xmlstr = new System.Xml.Serialization.XmlSerializer(opts.GetType());

                string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + @"\Gecko";
                // If directory does not exist...
                if(!System.IO.Directory.Exists(path) )
                {
                    EventLogger.LogMsg("SaveSettings() Creating AutoExposure settings folder:" + path, EventLogger.EVENTTYPE.INFO);
                    // Created on first save so the StreamWriter below can open the file.
                    System.IO.Directory.CreateDirectory(path );
                }

                // StreamWriter replaces any existing file with the current options of all 16
                // channels.
                using (System.IO.StreamWriter str = new System.IO.StreamWriter(path + @"\AutoExposureSettings.xml"))
                {
                    for (int c = 0; c < _AEControls.Length; c++)
                    {
                        opts[c] = _AEControls[c].Options;
                    }
                    xmlstr.Serialize(str, opts );
                    str.Close();
                }
                EventLogger.LogMsg("SaveSettings() Saved AutoExposure settings:" + path + @"\AutoExposureSettings.xml", EventLogger.EVENTTYPE.INFO);
            }
            catch (Exception ex)
            {
                // Failures, such as an unwritable folder, are logged and reported as false.
                EventLogger.LogMsg("Exception caught in SaveSettings() for AutoExposure:" + ex.Message, EventLogger.EVENTTYPE.ERROR);
                return false;
            }
            return true;
        }

    }
}
