/*
 * Runs a command server on the configured address and port, and maps each command string it
 * receives onto one of four handler delegates. The server is built and started by DoServerStart,
 * and it calls CommandReceived with each raw string. CommandReceived stores the text after the
 * 4-character command under a lock, then raises the matching delegate. The delegates and
 * IPAddress/Port are plain public fields, so callers set them before starting the server. A
 * handler can read GetLastCommandParam to get the text that came with its command.
 */
using System;
using ZENNERIO;

namespace Gecko
{
    /// <summary>
    /// Remote control over TCP: runs ZENNERIO.SystemServer and turns the CMD1..CMD4 strings it
    /// receives into Command1Event..Command4Event (start, stop, title, trigger).
    /// </summary>
    public class SocketCommandControl
    {
        public delegate void SocketCommandHandler();

        /// <summary>
        /// An unassigned delegate makes its command report as not handled.
        /// </summary>
        public SocketCommandHandler Command1Event;
        public SocketCommandHandler Command2Event;
        public SocketCommandHandler Command3Event;
        public SocketCommandHandler Command4Event;

        private SystemServer m_Server;
        /// <summary>
        /// Written by CommandReceived and read by GetLastCommandParam, both under m_Lock.
        /// </summary>
        private string m_szLastCommandParam = "";
        private readonly object m_Lock = new object();

        /// <summary>
        /// Read from settings when the object is created; changes after DoServerStart take effect
        /// only after a stop and restart.
        /// </summary>
        public string IPAddress = Gecko.Properties.Settings.Default.szSocketCtrlIP;
        public int Port = Gecko.Properties.Settings.Default.nSocketCtrlPort;

        public bool IsRunning()
        {
            return m_Server != null && m_Server.IsRunning();
        }

        public bool DoServerStart()
        {
            // A second start keeps the existing server and still reports success.
            if (IsRunning())
                return true;
            m_Server = new SystemServer(new SystemServer.CommandCallback(CommandReceived));
            if (!m_Server.StartServer(IPAddress, Port))
            {
                EventLogger.LogMsg("Socket command server failed to start on " + IPAddress + ":" + Port, EventLogger.EVENTTYPE.WARN);
                // Cleared so that IsRunning is false and a later DoServerStart builds a new
                // server.
                m_Server = null;
                return false;
            }
            EventLogger.LogMsg("Socket command server listening on " + IPAddress + ":" + Port, EventLogger.EVENTTYPE.INFO);
            return true;
        }

        public void DoServerStop()
        {
            if (m_Server != null)
            {
                m_Server.Close();
                m_Server = null;
            }
        }

        /// <summary>
        /// The text after the 4-character command of the last command received (e.g. the title of CMD3).
        /// </summary>
        public string GetLastCommandParam()
        {
            lock (m_Lock)
            {
                return m_szLastCommandParam;
            }
        }

        /// <summary>
        /// Returns true only when a known command was taken; strings shorter than 4 characters are
        /// refused before anything is stored.
        /// </summary>
        private bool CommandReceived(string szCommandAll)
        {
            EventLogger.LogMsg("Socket command recd:" + szCommandAll, EventLogger.EVENTTYPE.INFO);
            if (szCommandAll.Length < 4)
            {
                EventLogger.LogMsg("Socket command unknown short cmd:" + szCommandAll, EventLogger.EVENTTYPE.WARN);
                return false;
            }

            lock (m_Lock)
            {
                // Set for every command of 4 or more characters, known or not, and before the
                // handler runs, so the handler sees its own text. For example, "ABCD  x " stores
                // "x", and exactly 4 characters store "".
                m_szLastCommandParam = szCommandAll.Substring(4).Trim();
            }

            // Upper-cased before matching, so the command name is not case-sensitive.
            switch (szCommandAll.Substring(0, 4).ToUpper())
            {
                case SystemCommand.COMMAND_START: return Raise(Command1Event);
                case SystemCommand.COMMAND_STOP: return Raise(Command2Event);
                case SystemCommand.COMMAND_FILENAME: return Raise(Command3Event);
                case SystemCommand.COMMAND_TRIGGER: return Raise(Command4Event);
                // Accepted and reported as handled, but no event is raised.
                case SystemCommand.COMMAND_5:
                case SystemCommand.COMMAND_6:
                    return true;
                default:
                    EventLogger.LogMsg("Socket command unknown cmd:" + szCommandAll, EventLogger.EVENTTYPE.WARN);
                    return false;
            }
        }

        /// <summary>
        /// An empty handler gives false, so the sender is told the command was not handled.
        /// </summary>
        private static bool Raise(SocketCommandHandler handler)
        {
            if (handler == null)
                return false;
            handler();
            return true;
        }
    }
}
