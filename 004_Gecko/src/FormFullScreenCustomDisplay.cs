using System;
using System.Drawing;
using System.Windows.Forms;

namespace Gecko
{
    /// <summary>
    /// Custom live view: one tile per connected camera in a near-square grid, a click on a tile shows
    /// that camera alone and a second click shows all again. Its tool bar snaps every camera once or
    /// in sequence through the shared AutoSnapThread, and sets the video title through
    /// TitleChangedHandler (refused by Form1 while recording).
    /// </summary>
    public class FormFullScreenCustomDisplay : FormFullScreenDisplayBase
    {
        private readonly AutoSnapThread m_AutoSnap;
        private readonly RecChannelInfo[] m_RInfo;
        private readonly ctrlMaxiDisplay[] ctrlMaxiDisplays;
        private int m_nFocusChannel = -1;          // -1 shows all cameras
        private int m_nImageWidth = 640;
        private int m_nImageHeight = 480;
        private bool m_bSequentialSnap;

        private FlowLayoutPanel toolBar;
        private CheckBox cbSequence;
        private TextBox tbTitle;

        public FormFullScreenCustomDisplay(AutoSnapThread autoSnap, RecChannelInfo[] rinfo)
            : base(ConnectedCount(rinfo))
        {
            m_AutoSnap = autoSnap;
            m_RInfo = rinfo;
            ctrlMaxiDisplays = new ctrlMaxiDisplay[DisplayCount];
            for (int i = 0; i < DisplayCount; i++)
                ctrlMaxiDisplays[i] = new ctrlMaxiDisplay(i);
            InitializeComponent();
        }

        /// <summary>
        /// Cameras 0..n-1 that hold an image; at least one tile.
        /// </summary>
        private static int ConnectedCount(RecChannelInfo[] rinfo)
        {
            int n = 0;
            while (rinfo != null && n < rinfo.Length && rinfo[n] != null && Cvb.Image.IsImage(rinfo[n].CvbImg))
                n++;
            return Math.Max(1, n);
        }

        private void FormFullScreenCustomDisplay_Load(object sender, EventArgs e)
        {
            for (int i = 0; i < DisplayCount; i++)
            {
                ctrlMaxiDisplays[i].ClickSelected += ctrlMaxiDisplay_ClickSelected;
                Controls.Add(ctrlMaxiDisplays[i]);
                if (m_RInfo != null && i < m_RInfo.Length && m_RInfo[i] != null)
                    SetRecordingState(i, m_RInfo[i].IsRecording());
            }
            UpdateDisplayLayout();
            _DisplayRefreshActive = true;
            Start();
        }

        private void FormFullScreenCustomDisplay_FormClosing(object sender, FormClosingEventArgs e)
        {
            _DisplayRefreshActive = false;
            Stop();
            if (m_bSequentialSnap)
                SetSequentialSnap(false);
            for (int i = 0; i < ctrlMaxiDisplays.Length; i++)
            {
                lock (ctrlMaxiDisplays[i])
                {
                    ctrlMaxiDisplays[i].SetImage(Cvb.Image.IMG.INVALID);
                }
            }
        }

        public override void SetDisplayImage(int nDisplayChannel, Cvb.Image.IMG Img)
        {
            if (nDisplayChannel < 0 || nDisplayChannel >= ctrlMaxiDisplays.Length)
                return;
            lock (ctrlMaxiDisplays[nDisplayChannel])
            {
                ctrlMaxiDisplays[nDisplayChannel].SetImage(Img);
                if (Cvb.Image.ImageWidth(Img) > 0 && Cvb.Image.ImageHeight(Img) > 0)
                {
                    m_nImageWidth = Math.Max(m_nImageWidth, Cvb.Image.ImageWidth(Img));
                    m_nImageHeight = Math.Max(m_nImageHeight, Cvb.Image.ImageHeight(Img));
                }
                _bRedrawSignal[nDisplayChannel] = true;
            }
        }

        public override void UpdateDisplay(int nChannel)
        {
            if (!_DisplayRefreshActive || nChannel < 0 || nChannel >= ctrlMaxiDisplays.Length)
                return;
            if (m_nFocusChannel >= 0 && nChannel != m_nFocusChannel)
                return;
            if (_bRedrawSignal[nChannel])
            {
                lock (ctrlMaxiDisplays[nChannel])
                {
                    ctrlMaxiDisplays[nChannel].RefreshDisplay();
                    _bRedrawSignal[nChannel] = false;
                }
            }
        }

        public override void SetRecordingState(int nChannel, bool bIsRecording)
        {
            if (nChannel >= 0 && nChannel < ctrlMaxiDisplays.Length)
                ctrlMaxiDisplays[nChannel].SetRecordingButton(bIsRecording);
        }

        private void ctrlMaxiDisplay_ClickSelected(object sender, EventArgs e)
        {
            int index = Array.IndexOf(ctrlMaxiDisplays, sender);
            m_nFocusChannel = (m_nFocusChannel == index) ? -1 : index;
            UpdateDisplayLayout();
        }

        /// <summary>
        /// All tiles in a grid of ceil(sqrt(n)) columns, or the focused tile alone, each keeping the
        /// image's aspect ratio (plus the 20 pixel title strip) and centred in its cell.
        /// </summary>
        private void UpdateDisplayLayout()
        {
            if (ctrlMaxiDisplays == null || toolBar == null)
                return;
            Rectangle area = new Rectangle(0, toolBar.Height, ClientSize.Width, ClientSize.Height - toolBar.Height);
            int n = m_nFocusChannel >= 0 ? 1 : ctrlMaxiDisplays.Length;
            int cols = (int)Math.Ceiling(Math.Sqrt(n));
            int rows = (n + cols - 1) / cols;
            int spacing = 4, yTitle = 20;
            int cellW = (area.Width - (cols + 1) * spacing) / cols;
            int cellH = (area.Height - (rows + 1) * spacing) / rows;
            float aspect = (float)m_nImageWidth / m_nImageHeight;
            int w = Math.Max(1, Math.Min(cellW, (int)((cellH - yTitle) * aspect)));
            Size size = new Size(w, Math.Max(1, (int)(w / aspect) + yTitle));
            int k = 0;
            for (int i = 0; i < ctrlMaxiDisplays.Length; i++)
            {
                bool show = m_nFocusChannel < 0 || m_nFocusChannel == i;
                ctrlMaxiDisplays[i].Visible = show;
                if (!show)
                    continue;
                int col = k % cols, row = k / cols;
                ctrlMaxiDisplays[i].Size = size;
                ctrlMaxiDisplays[i].Location = new Point(area.X + spacing + col * (cellW + spacing) + (cellW - size.Width) / 2,
                                                         area.Y + spacing + row * (cellH + spacing) + (cellH - size.Height) / 2);
                k++;
            }
        }

        private void btnSnapAll_Click(object sender, EventArgs e)
        {
            if (m_AutoSnap == null)
                return;
            SetSequentialSnap(false);
            m_AutoSnap.Start(DisplayCount);
            m_AutoSnap.Mode = AutoSnapThread.AutosnapMode.ONESHOT;
        }

        private void cbSequence_Click(object sender, EventArgs e)
        {
            SetSequentialSnap(!m_bSequentialSnap);
        }

        private void SetSequentialSnap(bool bOn)
        {
            if (m_AutoSnap == null)
                return;
            if (bOn)
                m_AutoSnap.Start(DisplayCount);
            if (bOn || m_bSequentialSnap)
                m_AutoSnap.Mode = bOn ? AutoSnapThread.AutosnapMode.CONTINUOUS : AutoSnapThread.AutosnapMode.PAUSE;
            m_bSequentialSnap = bOn;
            cbSequence.Checked = bOn;
        }

        private void btnSetTitle_Click(object sender, EventArgs e)
        {
            string title = tbTitle.Text.Trim();
            if (title.Length == 0)
                return;
            if (!RaiseTitleChanged(title))
                MessageBox.Show("The video title cannot be changed while recording.");
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            toolBar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 30, BackColor = SystemColors.Control, Padding = new Padding(2) };
            Button btnSnapAll = new Button { Text = "Snap all", AutoSize = true };
            btnSnapAll.Click += btnSnapAll_Click;
            cbSequence = new CheckBox { Text = "Sequential snap", Appearance = Appearance.Button, AutoCheck = false, AutoSize = true };
            cbSequence.Click += cbSequence_Click;
            tbTitle = new TextBox { Width = 200, Margin = new Padding(20, 5, 3, 3) };
            Button btnSetTitle = new Button { Text = "Set video title", AutoSize = true };
            btnSetTitle.Click += btnSetTitle_Click;
            toolBar.Controls.AddRange(new Control[] { btnSnapAll, cbSequence, tbTitle, btnSetTitle });
            Controls.Add(toolBar);
            BackColor = Color.DimGray;
            ClientSize = new Size(1280, 720);
            MinimumSize = new Size(640, 480);
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Live View";
            WindowState = FormWindowState.Maximized;
            Load += FormFullScreenCustomDisplay_Load;
            FormClosing += FormFullScreenCustomDisplay_FormClosing;
            Resize += (s, e) => UpdateDisplayLayout();
            VisibleChanged += (s, e) => _DisplayRefreshActive = Visible;
            ResumeLayout(false);
        }
    }
}
