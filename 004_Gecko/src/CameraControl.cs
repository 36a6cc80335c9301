using System;
using Cvb;

namespace Gecko
{
    /// <summary>
    /// Camera parameters of one channel through the GenICam node map of its Cvb image: exposure
    /// (µs), gain, frame rate, user-named custom nodes, timestamp reset, iris and user set.
    /// </summary>
    public class CameraControl
    {
        private readonly GenApi.NODEMAP m_NodeMap;
        private readonly bool m_bHasNodeMap;
        private readonly CameraControlType m_CamType;

        public CameraControl(Cvb.Image.IMG img, CameraType type)
        {
            m_CamType = new CameraControlType(type);
            m_bHasNodeMap = GenApi.NMHGetNodeMap(img, out m_NodeMap) >= 0;
            if (!m_bHasNodeMap)
                EventLogger.LogMsg("Camera has no node map - camera controls disabled.", EventLogger.EVENTTYPE.WARN);
        }

        public CameraControlType CamType()
        {
            return m_CamType;
        }

        private bool Node(string szName, out GenApi.NODE node)
        {
            node = default(GenApi.NODE);
            return m_bHasNodeMap && GenApi.NMGetNode(m_NodeMap, szName, out node) >= 0;
        }

        private double GetFloat(string szName)
        {
            GenApi.NODE node;
            double value = 0;
            if (!Node(szName, out node) || GenApi.NGetAsFloat(node, out value) < 0)
                EventLogger.LogMsg("Unable to read camera node " + szName, EventLogger.EVENTTYPE.WARN);
            return value;
        }

        private bool SetFloat(string szName, double value)
        {
            GenApi.NODE node;
            if (Node(szName, out node) && GenApi.NSetAsFloat(node, value) >= 0)
                return true;
            EventLogger.LogMsg("Unable to set camera node " + szName + " to " + value, EventLogger.EVENTTYPE.WARN);
            return false;
        }

        private bool Execute(string szName)
        {
            GenApi.NODE node;
            if (Node(szName, out node) && GenApi.NExecute(node) >= 0)
                return true;
            EventLogger.LogMsg("Unable to execute camera node " + szName, EventLogger.EVENTTYPE.WARN);
            return false;
        }

        /// <summary>The node for the Digital IO poller, or null when the camera has no such node.</summary>
        public vxImageNET.Node GetNode(string szName)
        {
            GenApi.NODE node;
            return Node(szName, out node) ? new vxImageNET.Node(node) : null;
        }

        public long GetExposure() { return (long)Math.Round(GetFloat("ExposureTime")); }
        public bool SetExposure(long nMicroseconds) { return SetFloat("ExposureTime", nMicroseconds); }
        public long GetGain() { return (long)Math.Round(GetFloat("Gain")); }
        public bool SetGain(int nGain) { return SetFloat("Gain", nGain); }
        public int GetCamFrameRate() { return (int)Math.Round(GetFloat("AcquisitionFrameRate")); }

        public bool SetFrameRate(long nFramesPerSecond)
        {
            GenApi.NODE enable;
            if (Node("AcquisitionFrameRateEnable", out enable))
                GenApi.NSetAsBoolean(enable, true);
            return SetFloat("AcquisitionFrameRate", nFramesPerSecond);
        }

        public bool SetCustom(string szNode, int nValue)
        {
            GenApi.NODE node;
            return Node(szNode, out node) && GenApi.NSetAsInteger(node, nValue) >= 0;
        }

        public bool SetCustom(string szNode, bool bValue)
        {
            GenApi.NODE node;
            return Node(szNode, out node) && GenApi.NSetAsBoolean(node, bValue) >= 0;
        }

        public bool ResetTimestamp()
        {
            return Execute("TimestampReset");
        }

        /// <summary>
        /// AVT cameras with a video iris are put back into automatic (video) iris control; other
        /// cameras have no iris to reset.
        /// </summary>
        public bool ResetIris()
        {
            if (!m_CamType.IsAVT())
                return true;
            GenApi.NODE node;
            return Node("IrisMode", out node) && GenApi.NSetAsString(node, "Video") >= 0;
        }

        /// <summary>Loads the camera's Default user set.</summary>
        public bool LoadUserDefaultSet()
        {
            GenApi.NODE selector;
            if (Node("UserSetSelector", out selector))
                GenApi.NSetAsString(selector, "Default");
            return Execute("UserSetLoad");
        }
    }
}
