using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Gecko
{
    /// <summary>
    /// Modeless monitor of the free space on the output folder's drive and of the recording time
    /// left there at the data rate Form1 reports (DATARATE, bytes per second).
    /// </summary>
    public class FormDiskSpace : Form
    {
        public string szOutputPath = "";
        public long DATARATE = 0;

        private Timer timerUpdate;
        private Label lblPath;
        private Label lblFree;
        private Label lblRate;
        public Label lblTimeLeft;
        private ProgressBar pbUsed;
        private Button btnClose;

        public FormDiskSpace()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            timerUpdate = new Timer { Interval = 1000 };
            timerUpdate.Tick += new EventHandler(timerUpdate_Tick);
            string[] captions = { "Folder:", "Free space:", "Data rate:", "Time left:" };
            for (int i = 0; i < captions.Length; i++)
                Controls.Add(new Label { Location = new Point(12, 12 + i * 24), Size = new Size(80, 18), Text = captions[i] });
            lblPath = new Label { Location = new Point(95, 12), Size = new Size(280, 18), AutoEllipsis = true, Name = "lblPath" };
            lblFree = new Label { Location = new Point(95, 36), Size = new Size(280, 18), Name = "lblFree" };
            lblRate = new Label { Location = new Point(95, 60), Size = new Size(280, 18), Name = "lblRate" };
            lblTimeLeft = new Label { Location = new Point(95, 84), Size = new Size(280, 18), Font = new Font(FontFamily.GenericSansSerif, 9F, FontStyle.Bold), Name = "lblTimeLeft" };
            pbUsed = new ProgressBar { Location = new Point(12, 110), Size = new Size(360, 16), Name = "pbUsed" };
            btnClose = new Button { Location = new Point(297, 134), Size = new Size(75, 25), Text = "Close", Name = "btnClose" };
            btnClose.Click += new EventHandler(btnClose_Click);
            Controls.AddRange(new Control[] { lblPath, lblFree, lblRate, lblTimeLeft, pbUsed, btnClose });
            CancelButton = btnClose;
            ClientSize = new Size(384, 171);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            Text = "Disk Space";
            Name = "FormDiskSpace";
            FormClosing += new FormClosingEventHandler(FormDiskSpace_FormClosing);
        }

        public void StartMonitoring()
        {
            UpdateDisplay();
            timerUpdate.Start();
        }

        private void timerUpdate_Tick(object sender, EventArgs e)
        {
            UpdateDisplay();
        }

        /// <summary>
        /// The drive is the mounted volume whose root is the longest prefix of the folder path.
        /// </summary>
        private static DriveInfo FindDrive(string szPath)
        {
            string szFull = Path.GetFullPath(szPath);
            DriveInfo best = null;
            foreach (DriveInfo d in DriveInfo.GetDrives())
            {
                string root = d.RootDirectory.FullName;
                if (d.IsReady && szFull.StartsWith(root, StringComparison.OrdinalIgnoreCase) && (best == null || root.Length > best.RootDirectory.FullName.Length))
                    best = d;
            }
            return best;
        }

        private void UpdateDisplay()
        {
            lblPath.Text = szOutputPath;
            lblRate.Text = (DATARATE / 1048576.0).ToString("0.00") + " MB/s";
            DriveInfo drive = null;
            try
            {
                if (!string.IsNullOrEmpty(szOutputPath) && Directory.Exists(szOutputPath))
                    drive = FindDrive(szOutputPath);
            }
            catch (Exception ex)
            {
                EventLogger.LogMsg("Disk space check failed: " + ex.Message, EventLogger.EVENTTYPE.WARN);
            }
            if (drive == null)
            {
                lblFree.Text = "Folder not found";
                lblTimeLeft.Text = "-";
                pbUsed.Value = 0;
                return;
            }
            long nFree = drive.AvailableFreeSpace;
            long nTotal = drive.TotalSize;
            lblFree.Text = (nFree / 1073741824.0).ToString("0.00") + " GB of " + (nTotal / 1073741824.0).ToString("0.00") + " GB";
            pbUsed.Value = nTotal > 0 ? (int)(100 - nFree * 100 / nTotal) : 0;
            // Form1's total starts at one byte per second, so a rate of 1 means nothing records.
            if (DATARATE <= 1)
            {
                lblTimeLeft.Text = "-";
                return;
            }
            TimeSpan ts = TimeSpan.FromSeconds(nFree / DATARATE);
            lblTimeLeft.Text = ((long)ts.TotalHours).ToString() + ":" + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Hide();
        }

        private void FormDiskSpace_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closed by the user it only hides, so Form1 can show it again; the monitor keeps running.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }
    }
}
