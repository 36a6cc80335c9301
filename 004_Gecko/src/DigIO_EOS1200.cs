using System;

namespace Gecko
{
    /// <summary>
    /// Device type 3, the EOS1200 PCMe_1432 isolated DIO card (shown as such in FormDigitalIO).
    /// No driver library for the card is part of this build, so Init reports the driver missing and
    /// the device stays inactive; inputs then never trigger and outputs are not written.
    /// </summary>
    class DigIO_EOS1200 : DigIO_Base
    {
        public DigIO_EOS1200()
        {
            m_nInputs = 8;
            m_nOutputs = 8;
            m_IOType = DigIOType.Adlink_IO;
        }

        public override bool Init()
        {
            if (IsActive())
                return true;
            m_bInvertInput = Properties.Settings.Default.bDigIOInvertTrigger;
            m_nRecOutputChannel = Properties.Settings.Default.nDigtIOOutLine;
            m_nHealthOutputChannel = Properties.Settings.Default.nDigIOHealthLine;
            m_nTriggerInputChannel = Properties.Settings.Default.nDigIOInputLine;
            m_bDLLNotFound = true;
            m_szStatusMessage = "EOS1200 driver not installed";
            EventLogger.LogMsg("DigIO EOS1200 Init failed: driver not installed", EventLogger.EVENTTYPE.WARN);
            return false;
        }

        public override void DeInit()
        {
            RequestStop();
            m_bActive = false;
            m_szStatusMessage = "Not running";
        }

        public override void UpdateDI()
        {
        }

        public override void UpdateDO()
        {
        }

        public override void SetDO(ushort line, bool nState)
        {
            if (!IsActive())
                return;
            if (line == m_nRecOutputChannel)
                m_bOutputStateRec = nState;
        }
    }
}
