using System;
using System.IO;

namespace Gecko
{
    /// <summary>
    /// Application debug log. Messages go to the trace listeners always, and to
    /// %APPDATA%\Gecko\GeckoEventLog.txt between StartLogger and StopLogger.
    /// </summary>
    public static class EventLogger
    {
        public enum EVENTTYPE { INFO, WARN, ERROR }

        static readonly object _lock = new object();
        static StreamWriter _writer;

        public static void StartLogger()
        {
            lock (_lock)
            {
                if (_writer != null) return;
                try
                {
                    string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Gecko");
                    Directory.CreateDirectory(dir);
                    _writer = new StreamWriter(Path.Combine(dir, "GeckoEventLog.txt"), true);
                    _writer.AutoFlush = true;
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine("Gecko log file could not be opened: " + ex.Message);
                }
            }
        }

        public static void StopLogger()
        {
            lock (_lock)
            {
                if (_writer == null) return;
                _writer.Dispose();
                _writer = null;
            }
        }

        public static void LogMsg(string msg, EVENTTYPE type)
        {
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + type.ToString() + " " + msg;
            System.Diagnostics.Trace.WriteLine(line);
            lock (_lock)
            {
                if (_writer != null) _writer.WriteLine(line);
            }
        }
    }
}
