using System;
using System.Collections.Generic;
using System.IO;
using Gecko.Codecs;

namespace Gecko
{
    /// <summary>
    /// Finds encoder plug-ins (assemblies implementing Gecko.PublicInterfaces.IEncoderCodec) in the
    /// Plugins folder. CustomCodecDictionary maps an output-type id (CM_IMPORTED_START and up, as
    /// given by the compression combo) to the plug-in's dll path.
    /// </summary>
    public class PluginManager
    {
        private readonly string m_szPluginDir;

        public Dictionary<int, string> CustomCodecDictionary = new Dictionary<int, string>();

        public PluginManager(string szPluginDir)
        {
            m_szPluginDir = szPluginDir;
        }

        /// <summary>
        /// One wrapper per loadable encoder dll, or null when the plug-in folder does not exist.
        /// </summary>
        public List<CustomerCodecDllWrapper> GetEncoderList()
        {
            if (!Directory.Exists(m_szPluginDir))
                return null;

            List<CustomerCodecDllWrapper> list = new List<CustomerCodecDllWrapper>();
            foreach (string szDll in Directory.GetFiles(m_szPluginDir, "*.dll"))
            {
                CustomerCodecDllWrapper codec = ValidPluginExists(szDll);
                if (codec != null)
                    list.Add(codec);
            }
            EventLogger.LogMsg("Plugins found: " + list.Count + " in " + m_szPluginDir, EventLogger.EVENTTYPE.INFO);
            return list;
        }

        /// <summary>
        /// A new encoder wrapper for the dll, or null when the path is empty, missing or holds no encoder.
        /// </summary>
        public static CustomerCodecDllWrapper ValidPluginExists(string szDllPath)
        {
            if (string.IsNullOrEmpty(szDllPath) || !File.Exists(szDllPath))
                return null;
            try
            {
                return new CustomerCodecDllWrapper(szDllPath);
            }
            catch (Exception ex)
            {
                EventLogger.LogMsg("Not an encoder plugin: " + szDllPath + " :" + ex.Message, EventLogger.EVENTTYPE.INFO);
                return null;
            }
        }
    }
}
