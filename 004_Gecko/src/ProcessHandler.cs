/*
 * Keeps, per camera channel, one external program to launch when recording starts and one when it
 * stops, and stores them as XML in the user's application-data folder. The constructor's channel
 * count fixes the size of both arrays. LoadSettings then lays whatever the saved file holds over
 * the defaults, and SaveSettings writes the whole set back. Launches do not wait for the program
 * to finish, and failures are only logged.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;

namespace Gecko
{
    /// <summary>
    /// One external program run when recording starts or stops on a camera.
    /// </summary>
    public class ProcessEvent
    {
        /// <summary>
        /// An event counts as runnable only when this is set and Program is non-empty, as checked
        /// in IsEnabled.
        /// </summary>
        public bool Enabled;
        public string Program = "";
        public string Arguments = "";
    }

    /// <summary>
    /// The serialized form. Both arrays are indexed by channel number and are written together as
    /// one XML document.
    /// </summary>
    public class ProcessSettingData
    {
        public ProcessEvent[] StartEvents;
        public ProcessEvent[] StopEvents;
    }

    /// <summary>
    /// Runs the programs configured per camera (FormProcessSetup) at record start and stop; kept in
    /// %APPDATA%\Gecko\ProcessSettings.xml.
    /// </summary>
    public class ProcessHandler
    {
        private ProcessSettingData m_Settings = new ProcessSettingData();

        /// <summary>
        /// Fills every slot with an empty, disabled event, so lookups by channel never see null
        /// until a load replaces them. An nMaxCameras of 0 gives empty arrays, and every channel
        /// then reports disabled.
        /// </summary>
        public ProcessHandler(int nMaxCameras)
        {
            m_Settings.StartEvents = new ProcessEvent[nMaxCameras];
            m_Settings.StopEvents = new ProcessEvent[nMaxCameras];
            for (int i = 0; i < nMaxCameras; i++)
            {
                m_Settings.StartEvents[i] = new ProcessEvent();
                m_Settings.StopEvents[i] = new ProcessEvent();
            }
        }

        public int NumCameras { get { return m_Settings.StartEvents.Length; } }
        /// <summary>
        /// A channel outside the array throws here, unlike StartIsEnabled and StopIsEnabled, which
        /// return false.
        /// </summary>
        public ProcessEvent GetStart(int nChannel) { return m_Settings.StartEvents[nChannel]; }
        public ProcessEvent GetStop(int nChannel) { return m_Settings.StopEvents[nChannel]; }

        public bool StartIsEnabled(int nChannel) { return IsEnabled(m_Settings.StartEvents, nChannel); }
        public bool StopIsEnabled(int nChannel) { return IsEnabled(m_Settings.StopEvents, nChannel); }
        /// <summary>
        /// These launch the program whatever Enabled says; the enabled check is a separate call.
        /// </summary>
        public void ExecuteStart(int nChannel) { Execute(m_Settings.StartEvents[nChannel]); }
        public void ExecuteStop(int nChannel) { Execute(m_Settings.StopEvents[nChannel]); }

        /// <summary>
        /// Returns false rather than throwing for a channel outside the array, a null slot, a
        /// disabled event or an empty program path.
        /// </summary>
        private static bool IsEnabled(ProcessEvent[] events, int nChannel)
        {
            return nChannel >= 0 && nChannel < events.Length && events[nChannel] != null &&
                   events[nChannel].Enabled && !string.IsNullOrEmpty(events[nChannel].Program);
        }

        private static void Execute(ProcessEvent ev)
        {
            try
            {
                // With shell execute off, Program must name an executable file, not a document
                // opened through a file association. A null argument string is passed as empty.
                ProcessStartInfo psi = new ProcessStartInfo(ev.Program, ev.Arguments ?? "");
                psi.UseShellExecute = false;
                // The started process is neither waited on nor kept; only the launch itself is
                // logged.
                Process.Start(psi);
                EventLogger.LogMsg("Process event started: " + ev.Program + " " + ev.Arguments, EventLogger.EVENTTYPE.INFO);
            }
            catch (Exception ex)
            {
                EventLogger.LogMsg("Process event failed: " + ev.Program + " :" + ex.Message, EventLogger.EVENTTYPE.ERROR);
            }
        }

        private static string SettingsFolder()
        {
            return System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\Gecko";
        }
        private static string SettingsFile() { return SettingsFolder() + "\\ProcessSettings.xml"; }

        public bool LoadSettings()
        {
            try
            {
                // A missing file returns false without logging and leaves the current events as
                // they are.
                if (!File.Exists(SettingsFile()))
                    return false;
                XmlSerializer reader = new XmlSerializer(typeof(ProcessSettingData));
                using (StreamReader sr = new StreamReader(SettingsFile()))
                {
                    ProcessSettingData loaded = (ProcessSettingData)reader.Deserialize(sr);
                    // Only as many cameras as both hold are taken over.
                    for (int i = 0; i < NumCameras; i++)
                    {
                        // Null or absent entries in the file keep the current event. A file saved
                        // with fewer cameras therefore leaves the remaining channels unchanged,
                        // and entries beyond NumCameras are ignored.
                        if (loaded.StartEvents != null && i < loaded.StartEvents.Length && loaded.StartEvents[i] != null)
                            m_Settings.StartEvents[i] = loaded.StartEvents[i];
                        if (loaded.StopEvents != null && i < loaded.StopEvents.Length && loaded.StopEvents[i] != null)
                            m_Settings.StopEvents[i] = loaded.StopEvents[i];
                    }
                }
            }
            catch (Exception e)
            {
                // Read or parse errors are logged and reported as false instead of being thrown.
                EventLogger.LogMsg("Exception caught in ProcessHandler.LoadSettings:" + e.Message, EventLogger.EVENTTYPE.ERROR);
                return false;
            }
            return true;
        }

        public bool SaveSettings()
        {
            try
            {
                // The folder may not exist before the first save, and CreateDirectory does nothing
                // if it already does. The writer replaces any earlier file.
                Directory.CreateDirectory(SettingsFolder());
                XmlSerializer writer = new XmlSerializer(typeof(ProcessSettingData));
                using (StreamWriter sw = new StreamWriter(SettingsFile()))
                    writer.Serialize(sw, m_Settings);
            }
            catch (Exception e)
            {
                EventLogger.LogMsg("Exception caught in ProcessHandler.SaveSettings:" + e.Message, EventLogger.EVENTTYPE.ERROR);
                return false;
            }
            return true;
        }
    }
}
