/*
 * Holds a start time and a stop time for each camera, where DateTime.MinValue means nothing is
 * set. Set and Clear apply the pickers to every camera chosen by SetCameras, while the panel shows
 * only the first of them. A WinForms timer (every 500 ms, on the UI thread) runs CheckSchedule.
 * That timer, the callbacks and the stored schedule all begin with Init, so Init must come before
 * anything can fire. Nothing is written back until SaveSettings is called, which stores one
 * "camera|startTicks|stopTicks;" entry for each camera that has a time set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Gecko
{
    /// <summary>
    /// Scheduled recordings: a start and a stop time per camera. The panel edits the schedule of the
    /// cameras given by SetCameras (the main camera or its group); a timer calls the start and stop
    /// callbacks from Init when the times come. SaveSettings keeps the schedule in szSchedule.
    /// </summary>
    public class ctrlSchedule : UserControl
    {
        public delegate void ScheduleEvent(int nCamera);

        /// <summary>
        /// Indexed by camera number; both arrays have the same length, which bounds every camera
        /// index.
        /// </summary>
        private readonly DateTime[] m_dtStart = new DateTime[Constant.MAXIMUM_CAMERAS];
        private readonly DateTime[] m_dtStop = new DateTime[Constant.MAXIMUM_CAMERAS];
        /// <summary>
        /// Before SetCameras is called, the panel edits camera 0.
        /// </summary>
        private List<int> m_Cameras = new List<int> { 0 };
        private ScheduleEvent m_StartCallback, m_StopCallback;

        private Label lblCameras, lblStatus;
        private DateTimePicker dtpStart, dtpStop;
        private Timer timerSchedule;

        public ctrlSchedule()
        {
            InitializeComponent();
            // Int sort priority used by RecordAwareFlowPanel; it comes after controls with lower
            // tags such as ctrlTrigger's 3.
            Tag = 50;
        }

        public void Init(ScheduleEvent startCallback, ScheduleEvent stopCallback)
        {
            m_StartCallback = startCallback;
            m_StopCallback = stopCallback;
            // Loaded here, not at construction, so Form1's load does not warn of a schedule before it is set up.
            LoadSettings();
            timerSchedule.Start();
            RefreshUI();
        }

        public bool IsAnythingScheduledToStart()
        {
            // Only start times count; a camera with only a stop pending does not.
            return m_dtStart.Any(dt => dt != DateTime.MinValue);
        }

        public void SetCameras(List<int> cameras)
        {
            // Numbers outside the array are dropped, so [-1, 0] becomes [0]; an empty result shows
            // "No camera".
            m_Cameras = new List<int>(cameras.Where(n => n >= 0 && n < m_dtStart.Length));
            RefreshUI();
        }

        public void SetCamera(int nCamera)
        {
            SetCameras(new List<int> { nCamera });
        }

        public void UnScheduleCamera(int nCamera)
        {
            m_dtStart[nCamera] = DateTime.MinValue;
            m_dtStop[nCamera] = DateTime.MinValue;
        }

        public void CopyCameraSchedule(int nFrom, int nTo)
        {
            m_dtStart[nTo] = m_dtStart[nFrom];
            m_dtStop[nTo] = m_dtStop[nFrom];
        }

        /// <summary>
        /// Shows the schedule of the first of the current cameras.
        /// </summary>
        public void RefreshUI()
        {
            if (m_Cameras.Count == 0)
            {
                lblCameras.Text = "No camera";
                lblStatus.Text = "";
                return;
            }
            // Camera numbers are shown 1-based, so [0, 2] reads "Cameras 1, 3".
            lblCameras.Text = (m_Cameras.Count == 1 ? "Camera " : "Cameras ") + string.Join(", ", m_Cameras.Select(n => (n + 1).ToString()));
            int cam = m_Cameras[0];
            ShowTime(dtpStart, m_dtStart[cam]);
            ShowTime(dtpStop, m_dtStop[cam]);
            if (m_dtStart[cam] != DateTime.MinValue)
                lblStatus.Text = "Starts " + m_dtStart[cam].ToString("g");
            else if (m_dtStop[cam] != DateTime.MinValue)
                lblStatus.Text = "Stops " + m_dtStop[cam].ToString("g");
            else
                lblStatus.Text = "Nothing scheduled";
        }

        private static void ShowTime(DateTimePicker dtp, DateTime dt)
        {
            // An unchecked picker keeps its old value but is read as no time by PickedTime.
            dtp.Checked = dt != DateTime.MinValue;
            if (dtp.Checked)
                dtp.Value = dt;
        }

        /// <summary>
        /// The picker's time to the minute it shows (the seconds it holds are dropped), or MinValue when unchecked.
        /// </summary>
        private static DateTime PickedTime(DateTimePicker dtp)
        {
            // For example, 10:15:42 becomes 10:15:00.
            return dtp.Checked ? dtp.Value.AddTicks(-(dtp.Value.Ticks % TimeSpan.TicksPerMinute)) : DateTime.MinValue;
        }

        public void SaveSettings()
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < m_dtStart.Length; i++)
            {
                // Cameras with neither time are left out, so an empty schedule saves as an empty
                // string.
                if (m_dtStart[i] != DateTime.MinValue || m_dtStop[i] != DateTime.MinValue)
                    sb.AppendFormat(CultureInfo.InvariantCulture, "{0}|{1}|{2};", i, m_dtStart[i].Ticks, m_dtStop[i].Ticks);
            }
            Properties.Settings.Default.szSchedule = sb.ToString();
            Properties.Settings.Default.Save();
        }

        private void LoadSettings()
        {
            foreach (string entry in (Properties.Settings.Default.szSchedule ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] f = entry.Split('|');
                int cam;
                long start, stop;
                // Entries that are malformed or name a camera outside the range are skipped;
                // cameras with no entry keep their current values.
                if (f.Length == 3 && int.TryParse(f[0], out cam) && cam >= 0 && cam < m_dtStart.Length
                    && long.TryParse(f[1], out start) && long.TryParse(f[2], out stop))
                {
                    m_dtStart[cam] = new DateTime(start);
                    m_dtStop[cam] = new DateTime(stop);
                }
            }
        }

        /// <summary>
        /// A due start fires once and is cleared; a due stop fires once for a camera that was started.
        /// A start still pending when its stop time has passed (e.g. the program was closed) is dropped.
        /// </summary>
        private void CheckSchedule(DateTime now)
        {
            bool changed = false;
            for (int cam = 0; cam < m_dtStart.Length; cam++)
            {
                bool startPending = m_dtStart[cam] != DateTime.MinValue;
                if (m_dtStop[cam] != DateTime.MinValue && now >= m_dtStop[cam])
                {
                    // Both times are cleared, so this camera does not fire again on the next tick.
                    m_dtStop[cam] = DateTime.MinValue;
                    m_dtStart[cam] = DateTime.MinValue;
                    changed = true;
                    if (!startPending && m_StopCallback != null)
                    {
                        EventLogger.LogMsg("Scheduled stop, camera " + cam.ToString(), EventLogger.EVENTTYPE.INFO);
                        m_StopCallback(cam);
                    }
                }
                else if (startPending && now >= m_dtStart[cam])
                {
                    // The stop time is kept, so the same camera stops later once it is reached.
                    m_dtStart[cam] = DateTime.MinValue;
                    changed = true;
                    if (m_StartCallback != null)
                    {
                        EventLogger.LogMsg("Scheduled start, camera " + cam.ToString(), EventLogger.EVENTTYPE.INFO);
                        m_StartCallback(cam);
                    }
                }
            }
            if (changed)
                RefreshUI();
        }

        private void btnSet_Click(object sender, EventArgs e)
        {
            DateTime start = PickedTime(dtpStart);
            DateTime stop = PickedTime(dtpStop);
            // The times are compared only when both are set, and equal times are refused as well.
            if (start != DateTime.MinValue && stop != DateTime.MinValue && stop <= start)
            {
                MessageBox.Show("The stop time must be after the start time.");
                return;
            }
            // Every selected camera gets the same pair, which replaces what it had; an unchecked
            // picker clears that time.
            foreach (int cam in m_Cameras)
            {
                m_dtStart[cam] = start;
                m_dtStop[cam] = stop;
            }
            RefreshUI();
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            foreach (int cam in m_Cameras)
                UnScheduleCamera(cam);
            RefreshUI();
        }

        private void InitializeComponent()
        {
            GroupBox gb = new GroupBox { Text = "Schedule", Location = new Point(0, 0), Size = new Size(170, 160) };
            lblCameras = new Label { Location = new Point(6, 16), Size = new Size(158, 16) };
            dtpStart = new DateTimePicker { Location = new Point(36, 34), Width = 128, Format = DateTimePickerFormat.Custom, CustomFormat = "dd/MM HH:mm", ShowCheckBox = true, Checked = false };
            dtpStop = new DateTimePicker { Location = new Point(36, 62), Width = 128, Format = DateTimePickerFormat.Custom, CustomFormat = "dd/MM HH:mm", ShowCheckBox = true, Checked = false };
            Button btnSet = new Button { Text = "Set", Location = new Point(6, 92), Size = new Size(76, 23) };
            Button btnClear = new Button { Text = "Clear", Location = new Point(88, 92), Size = new Size(76, 23) };
            lblStatus = new Label { Location = new Point(6, 122), Size = new Size(158, 30) };
            btnSet.Click += btnSet_Click;
            btnClear.Click += btnClear_Click;
            gb.Controls.AddRange(new Control[] {
                lblCameras, new Label { Text = "Start", Location = new Point(6, 38), AutoSize = true }, dtpStart,
                new Label { Text = "Stop", Location = new Point(6, 66), AutoSize = true }, dtpStop, btnSet, btnClear, lblStatus });
            timerSchedule = new Timer { Interval = 500 };
            timerSchedule.Tick += (s, e) => CheckSchedule(DateTime.Now);
            Controls.Add(gb);
            Name = "ctrlSchedule";
            Size = new Size(170, 160);
        }

        protected override void Dispose(bool disposing)
        {
            // The timer is not in Controls, so it is disposed here.
            if (disposing)
                timerSchedule.Dispose();
            base.Dispose(disposing);
        }
    }
}
