/*
 * Logs each finished video file in the watched folders. Watchers on each folder and its subfolders
 * put the file path, with the time of its last event, into m_Pending. A thread-pool timer checks
 * every 500 ms and moves out files that have been quiet for 2000 ms, then logs each one that still
 * exists with its size. A file written at time t is therefore reported between about 2.0 and 2.5 s
 * later. Any further write restarts the wait. Stop disposes everything and forgets pending files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Gecko
{
    /// <summary>
    /// Watches the output folders and reports each video file once it has stopped growing (the
    /// recorder has finished it) in the event log.
    /// </summary>
    public class VideoFileMonitor
    {
        private static readonly string[] VideoExtensions = { ".avi", ".mpg", ".mjpg", ".mraw" };
        private const int QuietMilliseconds = 2000;

        /// <summary>
        /// A copy of the caller's list, so later changes to that list are not seen.
        /// </summary>
        private List<string> m_Folders = new List<string>();
        private readonly List<FileSystemWatcher> m_Watchers = new List<FileSystemWatcher>();
        /// <summary>
        /// Shared between the watcher callbacks and the timer callback, so it is always locked.
        /// </summary>
        private readonly Dictionary<string, DateTime> m_Pending = new Dictionary<string, DateTime>();
        private Timer m_Timer;

        public void SetFoldersToWatch(List<string> folders)
        {
            // Keeps the running state, so new folders are watched at once only if monitoring was
            // already on.
            bool bRunning = m_Timer != null;
            Stop();
            m_Folders = new List<string>(folders);
            if (bRunning)
                Start();
        }

        public void Start()
        {
            // Clears any earlier watchers and timer, so calling Start again does not double the
            // events.
            Stop();
            foreach (string szFolder in m_Folders)
            {
                // Blank, missing and repeated folders are skipped; a folder created later is not
                // watched until Start runs again.
                if (string.IsNullOrEmpty(szFolder) || !Directory.Exists(szFolder) || m_Watchers.Exists(w => w.Path == szFolder))
                    continue;
                try
                {
                    FileSystemWatcher w = new FileSystemWatcher(szFolder);
                    w.IncludeSubdirectories = true;
                    w.Created += OnChanged;
                    w.Changed += OnChanged;
                    // The lambda adapts the rename handler's signature to OnChanged, which then
                    // sees the new path.
                    w.Renamed += (s, e) => OnChanged(s, e);
                    w.EnableRaisingEvents = true;
                    m_Watchers.Add(w);
                }
                catch (Exception ex)
                {
                    EventLogger.LogMsg("Unable to watch folder " + szFolder + ":" + ex.Message, EventLogger.EVENTTYPE.WARN);
                }
            }
            // The first check runs 500 ms after start, then every 500 ms.
            m_Timer = new Timer(CheckPending, null, 500, 500);
        }

        public void Stop()
        {
            if (m_Timer != null)
            {
                m_Timer.Dispose();
                m_Timer = null;
            }
            foreach (FileSystemWatcher w in m_Watchers)
            {
                w.EnableRaisingEvents = false;
                w.Dispose();
            }
            m_Watchers.Clear();
            lock (m_Pending)
                m_Pending.Clear();
        }

        private void OnChanged(object sender, FileSystemEventArgs e)
        {
            // The extension is compared in lower case, so ".AVI" counts, and other files are
            // ignored.
            if (Array.IndexOf(VideoExtensions, Path.GetExtension(e.FullPath).ToLowerInvariant()) < 0)
                return;
            lock (m_Pending)
                m_Pending[e.FullPath] = DateTime.Now;
        }

        private void CheckPending(object state)
        {
            List<string> finished = new List<string>();
            lock (m_Pending)
            {
                foreach (KeyValuePair<string, DateTime> kv in m_Pending)
                    if ((DateTime.Now - kv.Value).TotalMilliseconds >= QuietMilliseconds)
                        finished.Add(kv.Key);
                foreach (string szFile in finished)
                    m_Pending.Remove(szFile);
            }
            // Logging happens outside the lock, so new events are not held up.
            foreach (string szFile in finished)
            {
                // A file deleted or renamed away during the wait is dropped without a log entry.
                if (!File.Exists(szFile))
                    continue;
                EventLogger.LogMsg("Video file finished: " + szFile + " (" + new FileInfo(szFile).Length + " bytes)", EventLogger.EVENTTYPE.INFO);
            }
        }
    }
}
