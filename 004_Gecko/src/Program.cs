using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

[assembly: InternalsVisibleTo("Gecko.Tests")]

namespace Gecko
{
    static class Program
    {
        /// <summary>
        /// Shows the start-up splash, then runs the main form; Form1_Load takes over from the splash.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            SplashWindow.Current.Show();
            Application.DoEvents();
            Application.Run(new Form1());
        }
    }
}
