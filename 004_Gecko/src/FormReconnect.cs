using System;
using System.Drawing;
using System.Windows.Forms;

namespace Gecko
{
    /// <summary>
    /// Shown when a camera stops delivering frames. The grab threads keep retrying (TimeoutCallback
    /// returns true); this form lists the cameras still waiting and closes itself once every
    /// camera delivers again.
    /// </summary>
    public class FormReconnect : Form
    {
        private readonly RecChannelInfo[] m_RInfo;
        private Label labelStatus;
        private ProgressBar progressWait;
        private Button btnHide;
        private Timer timerPoll;

        public FormReconnect(ref RecChannelInfo[] rInfo)
        {
            m_RInfo = rInfo;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.labelStatus = new Label();
            this.progressWait = new ProgressBar();
            this.btnHide = new Button();
            this.timerPoll = new Timer();
            this.SuspendLayout();
            this.labelStatus.Location = new Point(12, 12);
            this.labelStatus.Size = new Size(380, 60);
            this.progressWait.Location = new Point(12, 78);
            this.progressWait.Size = new Size(380, 20);
            this.progressWait.Style = ProgressBarStyle.Marquee;
            this.btnHide.Location = new Point(317, 108);
            this.btnHide.Size = new Size(75, 25);
            this.btnHide.Text = "Hide";
            this.btnHide.Click += (s, e) => Hide();
            this.timerPoll.Interval = 500;
            this.timerPoll.Tick += new EventHandler(timerPoll_Tick);
            this.ClientSize = new Size(404, 145);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.progressWait);
            this.Controls.Add(this.btnHide);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Camera Disconnected - Reconnecting";
            this.VisibleChanged += (s, e) => { timerPoll.Enabled = Visible; if (Visible) UpdateStatus(); };
            // Form1 keeps and re-shows this instance, so closing only hides it.
            this.FormClosing += (s, e) => { if (e.CloseReason == CloseReason.UserClosing) { e.Cancel = true; Hide(); } };
            this.ResumeLayout(false);
        }

        private void timerPoll_Tick(object sender, EventArgs e)
        {
            if (UpdateStatus() == 0)
                Hide();
        }

        /// <summary>
        /// Lists the cameras whose grab is interrupted and returns how many there are.
        /// </summary>
        private int UpdateStatus()
        {
            string szWaiting = "";
            int nWaiting = 0;
            for (int i = 0; i < m_RInfo.Length; i++)
            {
                if (m_RInfo[i] != null && m_RInfo[i].nChannelState == GrabState.RCS_Interrupted)
                {
                    szWaiting += (nWaiting++ > 0 ? ", " : "") + (i + 1).ToString();
                }
            }
            labelStatus.Text = nWaiting == 0 ? "All cameras are delivering images again."
                : "No images from camera " + szWaiting + ".\nCheck the cable and power; acquisition resumes automatically when the camera delivers again.";
            return nWaiting;
        }
    }
}
