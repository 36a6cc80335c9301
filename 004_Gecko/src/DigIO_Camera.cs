/*
 * Reads a record trigger from a single GenICam camera node and has no outputs. CreateDigIO must
 * set the node with SetNode before Init. Init then loads the trigger settings, starts the base
 * polling thread and marks the device active. Each poll reads the node as a boolean and passes it
 * through the base trigger handling.
 */
using vxImageNET;

namespace Gecko
{
    class DigIO_Camera : DigIO_Base
    {
        public uint m_nNodeMask = 0x01;

        #region Constructors

        public DigIO_Camera()
            : base()
        {
            m_nInputs = 1;
            m_nOutputs = 0;
            m_IOType = DigIOType.Camera_IO;
        }

        public DigIO_Camera(DigIOTrigDelegate callback)
            : base(callback)
        {
        }
       
        #endregion Constructors

        /// <summary>
        /// Returns true at once when already active, without reloading settings or restarting
        /// polling.
        /// </summary>
        public override bool Init()
        {

            if (this.IsActive())
            {
                return true;
            }

            m_szStatusMessage = "Starting";

            #region Load Settings

            try
            {
                m_bInvertInput = Properties.Settings.Default.bDigIOInvertTrigger;
                m_nRecOutputChannel = Properties.Settings.Default.nDigtIOOutLine;

                m_nTriggerInputChannel = Properties.Settings.Default.nDigIOInputLine;
            }
            catch
            {
                m_bInvertInput = false;
                m_nRecOutputChannel = 0;
                m_nTriggerInputChannel = 0;
            }
            #endregion Load Settings

            // Without a node, which CreateDigIO sets only for supported camera makes, Init fails
            // before any thread starts.
            if (m_nNodeToMonitor == null)
            {
                m_szStatusMessage = "No Camera IO";
                EventLogger.LogMsg("DigIO Camera has no valid Genicam node to check.", EventLogger.EVENTTYPE.WARN);
                return false;
            }

            // Start the poll thread
            m_szStatusMessage = "Starting...";
            
            // The thread starts before m_bActive is set, so its first passes return at the
            // IsActive check until the flag is written.
            StartPolling();
            
            m_bActive = true;
            m_szStatusMessage = "Running";

            // SetDO does nothing on this device, so this call only resets m_bOutputStateRec to
            // false.
            SetRecordingState(false);
            EventLogger.LogMsg("DigIO Camera Init OK", EventLogger.EVENTTYPE.INFO);
            return true; // all ok
        }

        public void CountInputLines( Node lineselector)
        {
        }

        public override void DeInit()
        {
           
            // Stops polling before clearing the active flag; the node reference is kept, so a
            // later Init can reuse it.
            RequestStop();
           
            m_bActive = false;
            
        }


        public override void UpdateDI()
        {
            // Check we are active like we should be
            if (!IsActive())
                return;

            if (m_nNodeToMonitor != null)
            {
                bool bVal;
                // Read the Trigger

                Cvb.GenApi.NGetAsBoolean(m_nNodeToMonitor, out bVal);

                if (bVal == true)
                {
                    UpdateTriggerState(true);
                }
                else
                {
                    UpdateTriggerState(false);
                 }
            }
        }


        public override void UpdateDO()
        {
            // Check we are active
            if (!IsActive())
                return;

            // Baseclass Camera IO has no DOs

        }

        public override void SetDO(ushort line, bool nState)
        {
            // Check we are active
            if (!IsActive())
                return;

            // Baseclass Camera IO has no DOs
       }
    }
}
