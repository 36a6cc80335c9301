using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Gecko
{
    /// <summary>
    /// Window helpers for the recorder and its player (vxGeckoPlayer.exe).
    /// </summary>
    public static class Utilities
    {
        [DllImport("user32.dll")]
        static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// True if the player is running; its window is raised where the platform allows it.
        /// </summary>
        public static bool BringGeckoPlayerToFront()
        {
            Process[] players = Process.GetProcessesByName("vxGeckoPlayer");
            // Under Mono the player's process bears the runtime's name (this process's main module file); it is known
            // by vxGeckoPlayer.exe on its command line.
            if (players.Length == 0)
                players = Array.FindAll(Process.GetProcessesByName(Path.GetFileNameWithoutExtension(Process.GetCurrentProcess().MainModule.FileName)), RunsPlayer);
            if (players.Length == 0)
                return false;
            try
            {
                if (players[0].MainWindowHandle != IntPtr.Zero)
                    SetForegroundWindow(players[0].MainWindowHandle);
            }
            catch (Exception ex)
            {
                EventLogger.LogMsg("Unable to raise the player window:" + ex.Message, EventLogger.EVENTTYPE.WARN);
            }
            return true;
        }

        static bool RunsPlayer(Process p)
        {
            try
            {
                return File.ReadAllText("/proc/" + p.Id + "/cmdline").Contains("vxGeckoPlayer.exe");
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Shows and activates the recorder's main window.
        /// </summary>
        public static bool BringGeckoToFront()
        {
            foreach (Form f in Application.OpenForms)
            {
                if (f is Form1)
                {
                    f.Show();
                    f.Activate();
                    f.BringToFront();
                    return true;
                }
            }
            return false;
        }
    }
}
