/*
 * Drives DAQ board 0 through the MccDaq library, using FirstPortA as eight inputs and FirstPortB
 * as eight outputs. Init configures both ports, loads the trigger, output and name-line settings,
 * and then starts the base polling thread. Each poll reads the trigger bit and, when enabled, a
 * run of name bits decoded into a number. Outputs are addressed as bit numbers offset by 8 from
 * FirstPortA. Read or write errors clear the active flag, which stops further I/O until Init runs
 * again.
 */
using MccDaq;
using System;
using System.Windows.Forms;

namespace Gecko
{
    class DigIO_MCC : DigIO_Base
    {
       #region Variables

        /// <summary>
        /// Created in Init and dropped in DeInit. UpdateDI checks it for null, while UpdateDO and
        /// SetDO rely on the active flag alone.
        /// </summary>
        MccBoard DaqBoard = null;

        #endregion Variables

        #region Constructors

        public DigIO_MCC()
        {
            m_nInputs = 8;
            m_nOutputs = 8;
            m_IOType = DigIOType.MCC_IO;
        }

        /// <summary>
        /// Sets the same 8-line limits and MCC_IO type as the parameterless constructor.
        /// </summary>
        public DigIO_MCC(DigIOTrigDelegate callback) : base(callback)
        {
            m_nInputs = 8;
            m_nOutputs = 8;
            m_IOType = DigIOType.MCC_IO;
        }

        #endregion Constructors


        public override bool Init()
        {
            if (this.IsActive())
            {
                return true; // Already initialised
            }

            #region Create the board interface

            try
            {
                EventLogger.LogMsg("DigIO MCC Init...", EventLogger.EVENTTYPE.INFO);
                m_szStatusMessage = "Starting";

                DaqBoard = new MccBoard(0);

                // Check init works.
                ErrorInfo DaqError = MccDaq.MccService.ErrHandling(MccDaq.ErrorReporting.DontPrint, MccDaq.ErrorHandling.DontStop);
                // The preceding ErrHandling call makes library calls return errors instead of
                // printing or stopping, so each configuration result is checked here. A failure
                // leaves the board object assigned but the device inactive.
                DaqError = DaqBoard.DConfigPort(DigitalPortType.FirstPortA, DigitalPortDirection.DigitalIn); // all bits are input
                 if (DaqError.Value != ErrorInfo.ErrorCode.NoErrors)
                {
                    m_szStatusMessage = DaqError.Message;
                    return false;
                }

                DaqError = DaqBoard.DConfigPort(DigitalPortType.FirstPortB, DigitalPortDirection.DigitalOut); // all bits are output
                if (DaqError.Value != ErrorInfo.ErrorCode.NoErrors)
                {
                    m_szStatusMessage = DaqError.Message;
                    return false;
                }
            }
            catch( Exception ex)
            {
                EventLogger.LogMsg("DigIO MCC Init Fail:" + ex.Message, EventLogger.EVENTTYPE.ERROR);
                MessageBox.Show("Problem starting DIGIO:" + ex.Message);

                m_szStatusMessage = "MCC Error";
                return false;
            }

            #endregion Create the board interface

            #region Load Settings

            // If any setting read throws, the catch restores the trigger and output defaults, but
            // the name lines and name flag keep whatever was assigned before the throw.
            try
            {
                // The setting is a rate in Hz, converted as in the base constructors.
                m_SleepTimeMilliSec = Math.Max(1, 1000 / Properties.Settings.Default.nNodeCheckPollRate); // convert Hz to ms, at least 1 ms.
                m_bInvertInput      = Properties.Settings.Default.bDigIOInvertTrigger;
                m_nRecOutputChannel = Properties.Settings.Default.nDigtIOOutLine;
                m_nHealthOutputChannel = Properties.Settings.Default.nDigIOHealthLine;

                m_nTriggerInputChannel = Properties.Settings.Default.nDigIOInputLine;
                m_nNameInputChannelStart = Properties.Settings.Default.nDigIONameStartLine;
                m_nNameInputChannelEnd = Properties.Settings.Default.nDigIONameEndLine;
                // Called after both name lines are loaded, because it checks that the end line is
                // above the start line.
                SetNumericNameActive(Properties.Settings.Default.nDigIONameFromIO);
            }
            catch
            {
                m_bInvertInput = false;
                m_nHealthOutputChannel = 1;
                m_nRecOutputChannel = 0;
                m_nTriggerInputChannel = 0;
            }
            #endregion Load Settings

            // Start the poll thread
            m_szStatusMessage = "Starting...";
            // The thread starts before m_bActive is set, so its first passes return at the
            // IsActive check until the flag is written.
            StartPolling();

            m_bActive = true;
            m_szStatusMessage = "Running";

            // Drives the recording output low at start-up and records that state in
            // m_bOutputStateRec.
            SetRecordingState(false);
            EventLogger.LogMsg( "DigIO MCC Init OK", EventLogger.EVENTTYPE.INFO);

            return true;
        }

        public override void DeInit()
        {
            // Stop the poll thread nicely
            RequestStop();
            m_bActive = false;

            // The board reference is dropped without further library calls; a later Init creates
            // it anew.
            DaqBoard = null;
            m_szStatusMessage = "Not running";

        }

        public override void UpdateDI()
        {
            if (!IsActive())
                return;

            if (DaqBoard == null)
                return;

            MccDaq.DigitalLogicState lState;

            // A failed read disables the device, as a failed write does, instead of reading as low.
            ErrorInfo DaqError = DaqBoard.DBitIn(DigitalPortType.FirstPortA, m_nTriggerInputChannel, out lState);
            if (DaqError.Value != ErrorInfo.ErrorCode.NoErrors)
            {
                EventLogger.LogMsg("DigIO MCC UpdateDI error:" + DaqError.Message, EventLogger.EVENTTYPE.ERROR);
                m_szStatusMessage = DaqError.Message;
                m_bActive = false;
                return;
            }
            if (lState == MccDaq.DigitalLogicState.High)
            {
              UpdateTriggerState(true);
            }
            else
            {
                UpdateTriggerState(false);
            }

            // The name lines read as a binary number, the start line being the lowest bit.
            if (m_bNumericNameActive)
            {
                UInt32 nName = 0;
                for (int nLine = m_nNameInputChannelEnd; nLine >= m_nNameInputChannelStart; nLine--)
                {
                    DaqBoard.DBitIn(DigitalPortType.FirstPortA, nLine, out lState);
                    nName = (nName << 1) | (lState == MccDaq.DigitalLogicState.High ? 1u : 0u);
                }
                // The name callback fires only when the decoded value differs from the previous
                // one.
                UpdateNumericName(nName);
            }
        }

        public override void UpdateDO()
        {
            // Check we are active
            if (!IsActive())
                return;

            try
            {
                MccDaq.DigitalLogicState lState;

                DaqBoard.DBitIn(DigitalPortType.FirstPortA, m_nRecOutputChannel + 8, out lState); // map out lines to the second half
                if (lState == MccDaq.DigitalLogicState.High)
                {
                    m_bOutputStateRec = true;
                }
                else
                {
                    m_bOutputStateRec = false;
                }
            }
            catch( Exception ex)
            {
                EventLogger.LogMsg("DigIO MCC UpdateDO exception." + ex.Message, EventLogger.EVENTTYPE.ERROR);
                m_bActive = false;
            }
        }

        public override void SetDO(ushort line, bool bState)
        {
            // Check we are active
            if (!IsActive())
                return;

            try
            {
                if (bState == true)
                {
                    DaqBoard.DBitOut(DigitalPortType.FirstPortA, line + 8, MccDaq.DigitalLogicState.High);
                }
                else
                {
                    DaqBoard.DBitOut(DigitalPortType.FirstPortA, line + 8, MccDaq.DigitalLogicState.Low);
                }

                // Only the recording line updates the cached output state; the health line is not
                // cached.
                if (line == m_nRecOutputChannel)
                {
                    m_bOutputStateRec = bState;
                }
            }
            catch
            {
                EventLogger.LogMsg( "DigIO MCC SetDO exception.", EventLogger.EVENTTYPE.ERROR);
                // Any exception marks the device inactive, so every later UpdateDI, UpdateDO and
                // SetDO returns early until Init runs again.
                m_bActive = false;
            }
        }
    }
}
