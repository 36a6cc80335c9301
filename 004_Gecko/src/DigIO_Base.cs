/*
 * Defines the shared base for digital I/O devices that watch a record-trigger input and optional
 * binary-coded name inputs, and that drive recording and health outputs. Derived classes supply
 * Init, DeInit, UpdateDI, UpdateDO and SetDO. The base owns a polling thread whose loop calls
 * UpdateDI at a fixed period. Derived UpdateDI reports readings through UpdateTriggerState and
 * UpdateNumericName, which fire the registered callbacks only on change. CreateDigIO picks the
 * concrete device from the nDigIODeviceType setting; for camera I/O it also binds a camera node,
 * which must happen before that device's Init.
 */
using System;
using System.Linq;
using System.Threading;
using vxImageNET;
using System.Windows.Forms;

namespace Gecko
{
    abstract class DigIO_Base
    {
        /// <summary>
        /// Receives the decoded name value; UpdateNumericName invokes it only when the value
        /// differs from the one last stored.
        /// </summary>
        public delegate void DigIONameDelegate(UInt32 NumericName);
        /// <summary>
        /// Receives the trigger level after any configured inversion; it is invoked only when the
        /// level changes.
        /// </summary>
        public delegate void DigIOTrigDelegate(bool bState);

        /// <summary>
        /// Set by derived Init on success and cleared by DeInit or after I/O errors; derived Update
        /// and SetDO methods return early while it is false.
        /// </summary>
        protected bool m_bActive;
        public bool m_bDLLNotFound;

        /// <summary>
        /// Poll period used by DigioLoop; the parameterless constructor keeps this 50 ms default
        /// unless a derived Init reloads it from settings.
        /// </summary>
        protected int m_SleepTimeMilliSec = 50; //20 Hz similar to Pulnix Trigger

        /// <summary>
        /// Line counts fixed by each derived constructor; the Set...Line methods accept only
        /// indices below them.
        /// </summary>
        protected int m_nInputs;
        protected int m_nOutputs;

        public string m_szStatusMessage = "Not initialised";
        /// <summary>
        /// Last trigger level after inversion, which UpdateTriggerState compares against to detect
        /// changes.
        /// </summary>
        private bool m_bTriggerInputState;
        public bool m_bOutputStateRec;
        public bool m_bOutputStateHealth;

        public UInt32 m_nNumericName;

        public int m_nTriggerInputChannel;
        public bool m_bInvertInput;

        public int m_nRecOutputChannel;
        public int m_nHealthOutputChannel;

        public bool m_bNumericNameActive;
        public int m_nNameInputChannelStart = 1;
        public int m_nNameInputChannelEnd = 9;

        protected DigIOType m_IOType = DigIOType.None;

        /// <summary>
        /// Volatile so the polling thread sees a stop request written by another thread at its next
        /// loop check.
        /// </summary>
        private volatile bool _shouldStop;
        private Thread m_ChkThread;

        private DigIOTrigDelegate m_TriggerCallback;
        private DigIONameDelegate m_NameCallback;

        #region Functions to be implemented by derived classes

        public abstract bool Init();
        public abstract void DeInit();
        public abstract void UpdateDI();
        public abstract void UpdateDO();
        public abstract void SetDO(ushort line, bool nState);

        #endregion Functions to be implemented by derived classes.

        protected Node m_nNodeToMonitor;

        #region Constructors

        public DigIO_Base()
        {
            m_bDLLNotFound = false;
            m_bActive = false;
        }

        public DigIO_Base(DigIOTrigDelegate callback)
        {
            m_bDLLNotFound = false;
            m_bActive = false;
            m_TriggerCallback = callback;
            m_NameCallback = null;
            // Example: a rate of 20 Hz gives 1000 / 20 = 50 ms, while 2000 Hz gives 0, which is
            // raised to the 1 ms floor. A rate of 0 makes the integer division throw
            // DivideByZeroException out of the constructor.
            m_SleepTimeMilliSec = Math.Max(1, 1000/Properties.Settings.Default.nNodeCheckPollRate); // convert Hz to ms, at least 1 ms.
           
        }

        public DigIO_Base(DigIOTrigDelegate trigcallback, DigIONameDelegate namecallback)
        {
            m_bDLLNotFound = false;
            m_bActive = false;
            m_TriggerCallback = trigcallback;
            m_NameCallback = namecallback;
            m_SleepTimeMilliSec = Math.Max(1,1000 / Properties.Settings.Default.nNodeCheckPollRate); // convert Hz to ms, at least 1 ms.
        }

        #endregion Constructors

        /// <summary>
        /// The read side returns the last level recorded by UpdateTriggerState, already inverted
        /// when m_bInvertInput is set.
        /// </summary>
        public bool TriggerState
        {
            get
            {
                return m_bTriggerInputState;
            }
            set
            {
                return;
            }
        }

        public void SetTriggerCallback(DigIOTrigDelegate callback)
        {
            m_TriggerCallback = callback;
        }

        public void SetNameChangeCallback(DigIONameDelegate callback)
        {
            m_NameCallback = callback;
        }

        #region Control over what lines to monitor

        /// <summary>
        /// Only stores the node and returns true; DigIO_Camera reads it in Init and UpdateDI.
        /// </summary>
        public bool SetNode(Node TrigNode)
        {
            m_nNodeToMonitor = TrigNode;
            return true;
        }

        public int NumInputLines()
        {
            return m_nInputs;
        }

        public int NumOutputLines()
        {
            return m_nOutputs;
        }

        public DigIOType Type()
        {
            return m_IOType;
        }

        public bool SetTriggerLine(int nLine)
        {
            if (nLine < NumInputLines())
            {
                m_nTriggerInputChannel = nLine;
                return true;
            }

            return false;
        }

        public bool SetRecordingLine(int nLine)
        {
            if (nLine < NumOutputLines())
            {
                m_nRecOutputChannel = nLine;
                return true;
            }
            return false;

        }

        public bool SetHealthStatusLine(int nLine)
        {
            if (nLine < NumOutputLines())
            {
                m_nHealthOutputChannel = nLine;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The end line must be strictly above the start line, so set both lines before calling
        /// this. With the defaults 1 and 9 the requested flag is kept, while equal lines force it
        /// off.
        /// </summary>
        public void SetNumericNameActive(bool bActive)
        {
            if (m_nNameInputChannelEnd > m_nNameInputChannelStart)
            {
                m_bNumericNameActive = bActive;
            }
            else
            {
                m_bNumericNameActive = false;
            }
        }

        public bool SetNameStartLine(int nLine)
        {
            if (nLine < NumInputLines())
            {
                m_nNameInputChannelStart = nLine;
                return true;
            }
            return false;
        }

        public bool SetNameEndLine(int nLine)
        {
            if (nLine < NumInputLines())
            {
                m_nNameInputChannelEnd = nLine;
                return true;
            }
            return false;
        }

        #endregion control over which lines to monitor

        #region Accessors

        public bool IsActive()
        {
            return m_bActive;
        }

        /// <summary>
        /// Reports whether the polling thread is alive, which is separate from IsActive:
        /// DigIO_GeckoTrigger becomes active without starting a thread.
        /// </summary>
        public bool IsRunning()
        {
            if (m_ChkThread == null)
            {
                return false;
            }
            return m_ChkThread.IsAlive;
        }

        /// <summary>
        /// Stores the requested level before writing it, so m_bOutputStateRec holds the request
        /// even when SetDO returns early, as it does when inactive or on a device without outputs.
        /// </summary>
        public void SetRecordingState(bool bIsRecording)
        {
            m_bOutputStateRec = bIsRecording;
            SetDO((ushort)m_nRecOutputChannel, bIsRecording);
        }

        /// <summary>
        /// Unlike the recording line, the health level is written without updating
        /// m_bOutputStateHealth.
        /// </summary>
        public void SetHealthState(bool bIsHealthy)
        {
            SetDO((ushort)m_nHealthOutputChannel, bIsHealthy);
        }
        #endregion accessors

        /// <summary>
        /// Idempotent while the thread runs, and a thread still finishing after RequestStop is kept
        /// polling; a finished thread cannot be restarted, so a new Thread object is made in that
        /// case.
        /// </summary>
        public bool StartPolling()
        {
            EventLogger.LogMsg("DigIO Poll Start()", EventLogger.EVENTTYPE.INFO);
            if (m_ChkThread == null)
            {
                EventLogger.LogMsg("Creating new Thread", EventLogger.EVENTTYPE.INFO);
                m_ChkThread = new Thread(this.DigioLoop);
            }
            else
            {
                if (m_ChkThread.IsAlive)
                {
                    EventLogger.LogMsg("Existing thread is alive", EventLogger.EVENTTYPE.INFO);
                    _shouldStop = false;
                    return true;
                }

                EventLogger.LogMsg("Creating new Thread", EventLogger.EVENTTYPE.INFO);
                m_ChkThread = new Thread(this.DigioLoop);
            }

            // Start the polling thread
            EventLogger.LogMsg("Starting DigIO Thread", EventLogger.EVENTTYPE.INFO);
            _shouldStop = false;
            m_ChkThread.Start();
            // Waits up to 100 × 20 ms = 2 s for the new thread to report alive before treating the
            // start as failed.
            for (int i = 0; i < 100; i++)
            {
                if (m_ChkThread.IsAlive)
                {
                    break;
                }
                Thread.Sleep(20); // Wait for thread to start.
            }
            EventLogger.LogMsg("New thread is now alive", EventLogger.EVENTTYPE.INFO);

            if (m_ChkThread.IsAlive == false)
            {
                EventLogger.LogMsg("DigIO Thread did not start.", EventLogger.EVENTTYPE.WARN);
                return false;
            }

            EventLogger.LogMsg("DigIO Thread started.", EventLogger.EVENTTYPE.INFO);
            return true;
        }

        /// <summary>
        /// Runs on m_ChkThread. Each pass calls the derived UpdateDI and then sleeps, so the real
        /// period is the sleep plus the read time, and a stop request is noticed within about one
        /// period.
        /// </summary>
        public void DigioLoop()
        {
            while (!_shouldStop)
            {
                UpdateDI();
                Thread.Sleep(m_SleepTimeMilliSec); 
            }
          
        }

        protected void UpdateTriggerState(bool bState)
        {
            // Inversion is applied before the comparison, so both the stored level and the
            // callback argument are the inverted value.
            if (m_bInvertInput == true)
            {
                bState = !bState;
            }

            // The stored level updates even when no callback is set, so a callback registered
            // later fires only on the next real change.
            if (m_bTriggerInputState != bState)
            {
                m_bTriggerInputState = bState;

                // The callback runs on whichever thread called this, which is either the polling
                // thread or a device event thread.
                if (m_TriggerCallback != null)
                {
                    EventLogger.LogMsg("Record Trigger Changed to " + bState.ToString(), EventLogger.EVENTTYPE.INFO);
                    m_TriggerCallback(bState);
                }
            }
        }

        protected void UpdateNumericName(UInt32 numericName)
        {
            if (m_nNumericName != numericName)
            {
                m_nNumericName = numericName;

                if (m_NameCallback != null)
                {
                    EventLogger.LogMsg("Numeric Name changed to " + numericName.ToString(), EventLogger.EVENTTYPE.INFO);
                    m_NameCallback(m_nNumericName);
                    // Holds the calling thread for 100 ms after each reported name change, which
                    // delays the next poll by that amount.
                    Thread.Sleep(100);
                }
            }
        }

        public void RequestStop()
        {
            // Sets the flag first so the loop exits at its next check, then waits at most five
            // poll periods (250 ms at the 50 ms default). The thread is not joined, so it may
            // still be alive when this returns; StartPolling then reuses it.
            _shouldStop = true;

            if (m_ChkThread != null)
            {
                for (int i = 0; i < 5; i++)
                {
                    Thread.Sleep(m_SleepTimeMilliSec); // wait for polling thread to die
                    if (!m_ChkThread.IsAlive)
                        break; // it has died
                }
                EventLogger.LogMsg("DigIO Thread stopped.", EventLogger.EVENTTYPE.INFO);
            }
        }

       /// <summary>
       /// Uses parameterless constructors, so the new device has no callbacks; callers attach them
       /// with SetTriggerCallback and SetNameChangeCallback.
       /// </summary>
       public static bool CreateDigIO(out DigIO_Base NewIO, CameraControl CurrentCamCtrl)
       {

            #region Create the acutal device
            // First create the device
            try
            {
                String szMsg;
                szMsg = "Selected Digital IO device type=" + Properties.Settings.Default.nDigIODeviceType.ToString();
                EventLogger.LogMsg( szMsg, EventLogger.EVENTTYPE.INFO); 

                switch (Properties.Settings.Default.nDigIODeviceType)
                {
                    // Setting values 0 to 3 each select one device class; any other value gives a
                    // null device and a false result.
                    case 0:
                        NewIO = new DigIO_GeckoTrigger();
                        EventLogger.LogMsg("Created Digital IO GeckoTrigger", EventLogger.EVENTTYPE.INFO);
                        break;
                    case 1:
                        NewIO = new DigIO_Camera();
                        EventLogger.LogMsg("Created Digital IO CameraIO", EventLogger.EVENTTYPE.INFO);
                        break;
                    case 2:
                        NewIO = new DigIO_MCC();
                        EventLogger.LogMsg("Created Digital IO MCC", EventLogger.EVENTTYPE.INFO);
                        break;
                    case 3:
                        NewIO = new DigIO_EOS1200();
                        EventLogger.LogMsg("Created Digital IO EOS1200", EventLogger.EVENTTYPE.INFO);
                        break;
                    default:
                        NewIO = null;
                        EventLogger.LogMsg("Invalid Digital IO device type", EventLogger.EVENTTYPE.WARN);
                        return false;
                }
            }
            catch (Exception ex)
            {
                EventLogger.LogMsg("Exception creating Digital IO device:" + ex.Message, EventLogger.EVENTTYPE.ERROR);
                NewIO = null;
                return false;
            }
            #endregion Create the actual device

            #region Set the node for genicam camera based device

            try
            {
                // Only camera I/O needs a node, and its name depends on the camera make. A make
                // that matches none of the checks leaves the node null, so DigIO_Camera.Init later
                // fails.
                if (Properties.Settings.Default.nDigIODeviceType == 1)
                {
                    if (CurrentCamCtrl == null)
                    {
                        EventLogger.LogMsg("Error creating Nodemap Digital IO control without a CameraCtrl object", EventLogger.EVENTTYPE.WARN);
                        MessageBox.Show("Unable to configure the Digital IO for a camera since there is no camera nodemap interface.");
                        // NewIO is already assigned at this point, so a false result can come with
                        // a non-null device.
                        return false;
                    }

                    if (CurrentCamCtrl.CamType().IsAVT())
                    {
                        NewIO.SetNode(CurrentCamCtrl.GetNode("SyncInLevels"));
                    }

                    if (CurrentCamCtrl.CamType().IsDALSA())
                    {
                        NewIO.SetNode(CurrentCamCtrl.GetNode("LineStatus"));
                    }

                    if (CurrentCamCtrl.CamType().IsJAI())
                    {
                        NewIO.SetNode(CurrentCamCtrl.GetNode("LineStatus"));
                    }

                    if (CurrentCamCtrl.CamType().IsIDS())
                    {
                        EventLogger.LogMsg("Error creating Nodemap Digital IO control for IDS", EventLogger.EVENTTYPE.WARN);
                        MessageBox.Show("Unable to configure the Digital IO for an IDS camera since there is no camera nodemap interface.");
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                EventLogger.LogMsg("Error creating Nodemap Digital IO control:" + ex.Message, EventLogger.EVENTTYPE.ERROR);
                return false;
            }

            #endregion Set the node for genicam camera based device

            return true;
        }

    }
}
