/*
 * Provides the windows shown while the recorder starts. SplashWindow is a borderless, self-painted
 * card that is kept as one shared instance through Current. FormSplash is a separate top-most
 * progress form whose label the loader updates. SplashScreenSurface only pairs a Graphics with the
 * area to draw in.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Gecko
{
    /// <summary>
    /// What a SplashScreenCustomizerEventHandler draws on: the splash window's graphics and area.
    /// </summary>
    public class SplashScreenSurface
    {
        public Graphics Graphics { get; private set; }
        public Rectangle Bounds { get; private set; }

        public SplashScreenSurface(Graphics graphics, Rectangle bounds)
        {
            Graphics = graphics;
            Bounds = bounds;
        }
    }

    /// <summary>
    /// The start-up splash that Main shows before the main form is created; Form1_Load hides it
    /// once its own progress splash (FormSplash) is up.
    /// </summary>
    public class SplashWindow : Form
    {
        /// <summary>
        /// The single shared instance handed out by Current.
        /// </summary>
        static SplashWindow _current;

        public static SplashWindow Current
        {
            get
            {
                // A new window is made on first use and after the previous one is disposed, so
                // Current never returns a disposed form.
                if (_current == null || _current.IsDisposed)
                    _current = new SplashWindow();
                return _current;
            }
        }

        SplashWindow()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            BackColor = Color.White;
            Size = new Size(420, 220);
            Text = "Gecko";
        }

        /// <summary>
        /// Hides the splash and gives focus back to the owner, but only when the owner is a visible
        /// Form.
        /// </summary>
        public void Hide(IWin32Window owner)
        {
            Hide();
            Form form = owner as Form;
            if (form != null && form.Visible)
                form.Activate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The title font is created for each paint and disposed right after it is used.
            using (Font title = new Font(FontFamily.GenericSansSerif, 28F, FontStyle.Bold))
                e.Graphics.DrawString("Gecko", title, Brushes.DarkGreen, 24, 40);
            e.Graphics.DrawString("Recorder starting...", Font, Brushes.Black, 28, 110);
            // The size is reduced by one so the right and bottom edges of the border fall inside
            // the window.
            e.Graphics.DrawRectangle(Pens.DarkGreen, 0, 0, Width - 1, Height - 1);
        }
    }

    /// <summary>
    /// Load-progress splash shown by Form1_Load; the current step is written to labelProgress.
    /// </summary>
    public class FormSplash : Form
    {
        public Label labelProgress;

        public FormSplash()
        {
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            ControlBox = false;
            // Kept above the main form while that form loads.
            TopMost = true;
            Text = "Gecko";
            ClientSize = new Size(360, 90);
            Label title = new Label { Text = "Gecko is loading...", Font = new Font(Font.FontFamily, 12F, FontStyle.Bold), Location = new Point(12, 12), AutoSize = true };
            // Public so the loading code can write each step into it.
            labelProgress = new Label { Text = "Starting...", Location = new Point(12, 52), Size = new Size(336, 20) };
            Controls.Add(title);
            Controls.Add(labelProgress);
        }
    }
}
