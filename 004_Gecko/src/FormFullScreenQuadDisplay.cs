/*
 * Shows up to four live camera images in a 2×2 grid inside a maximized window, and a click on a
 * pane switches to a layout with one large pane and the other three stacked as thumbnails beside
 * it. Frames arrive through SetDisplayImage, which stores the image in its pane and repaints it at
 * once; UpdateDisplay repaints a pane later only when its _bRedrawSignal entry is set and
 * _DisplayRefreshActive is true. Pane positions are recomputed from the form size and channel 0's
 * image size whenever the form resizes or becomes visible, or the mode or focus channel changes.
 * Each pane control is its own lock object, so image swaps and repaints on one channel are
 * serialized. Load sets the refresh flag and calls the base's Start; FormClosing clears it, calls
 * Stop and puts IMG.INVALID into every pane.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using IMG = Cvb.Image.IMG;

namespace Gecko
{
    public partial class FormFullScreenQuadDisplay : FormFullScreenDisplayBase
    {
        /// <summary>
        /// Defaults used until a frame arrives. Only channel 0's frame updates these, so all four
        /// panes are proportioned by camera 1's aspect ratio.
        /// </summary>
        private int m_nImageWidth = 640;
        private int m_nImageHeight = 480;

        /// <summary>
        /// Index 0..3 of the pane drawn large in SINGLE mode. QUAD layout ignores it, and it keeps
        /// its last value when returning to QUAD.
        /// </summary>
        private int m_nFocusChannel;

        private enum DISPLAYMODE { SINGLE = 0, QUAD = 1 };
        private DISPLAYMODE m_nDisplayMode = DISPLAYMODE.QUAD;

        #region CONSTRUCTION
        /// <summary>
        /// The base receives 4 here. Load then compares the base's DisplayCount against 2, 3 and 4
        /// to decide which panes to hide.
        /// </summary>
        public FormFullScreenQuadDisplay()
            : base(4)
        {
            m_nFocusChannel = 0;
            m_nDisplayMode = DISPLAYMODE.QUAD;
            // Must run before the SetTitle calls, because the four pane controls are created
            // inside InitializeComponent.
            InitializeComponent();

            ctrlMaxiDisplayTL.SetTitle("Camera 1");
            ctrlMaxiDisplayTR.SetTitle("Camera 2");
            ctrlMaxiDisplayBL.SetTitle("Camera 3");
            ctrlMaxiDisplayBR.SetTitle("Camera 4");
        }
        #endregion
        #region FORM_LOAD_CLOSE
        private void FormFullScreenQuadDisplay_Load(object sender, EventArgs e)
        {
            // Panes are hidden from the bottom-right backwards. For example, DisplayCount 2 hides
            // BR and BL and leaves TL and TR. TL is never hidden here, and the layout methods
            // still size and place hidden panes.
            if (DisplayCount < 4)
            {
                ctrlMaxiDisplayBR.Visible = false;
            }
            if (DisplayCount < 3)
            {
                ctrlMaxiDisplayBL.Visible = false;
            }
            if (DisplayCount < 2)
            {
                ctrlMaxiDisplayTR.Visible = false;
            }

            // Force right click to login for setup menu 
            this.tsbtnSetup.MouseDown += new MouseEventHandler(tsbtnSetup_MouseDown);

            // Add Gecko system display focus on mouse click onto camera display
            this.ctrlMaxiDisplayTL.ClickSelected += new EventHandler(ctrlMaxiDisplayTL_Click);
            // Together with the Click handlers wired in InitializeComponent, these route a pane's
            // ClickSelected event into DisplayClickedUpdate with that pane's index.
            this.ctrlMaxiDisplayTR.ClickSelected += new EventHandler(ctrlMaxiDisplayTR_Click);
            this.ctrlMaxiDisplayBL.ClickSelected += new EventHandler(ctrlMaxiDisplayBL_Click);
            this.ctrlMaxiDisplayBR.ClickSelected += new EventHandler(ctrlMaxiDisplayBR_Click);

            this.BringToFront();

            // UpdateDisplay returns without drawing while this flag is false, so it is set before
            // Start.
            _DisplayRefreshActive = true;
            Start();
        }
        private void FormFullScreenQuadDisplay_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The flag is cleared first. An UpdateDisplay call already waiting on a pane lock
            // re-reads it inside the lock and skips its repaint, instead of drawing while the
            // image is replaced below.
            _DisplayRefreshActive = false;
            Stop();

            lock (ctrlMaxiDisplayTL)
            {
                ctrlMaxiDisplayTL.SetImage(IMG.INVALID);
            }
            lock (ctrlMaxiDisplayTR)
            {
                ctrlMaxiDisplayTR.SetImage(IMG.INVALID);
            }
            lock (ctrlMaxiDisplayBL)
            {
                ctrlMaxiDisplayBL.SetImage(IMG.INVALID);
            }
            lock (ctrlMaxiDisplayBR)
            {
                ctrlMaxiDisplayBR.SetImage(IMG.INVALID);
            }
        }
        #endregion
        #region DISPLAY
        /// <summary>
        /// Channels outside 0..3 are ignored. The pane repaints immediately and its redraw flag is
        /// cleared, so a later UpdateDisplay does not repaint the same frame. Unlike UpdateDisplay,
        /// this path does not check _DisplayRefreshActive.
        /// </summary>
        public override void SetDisplayImage(int nDisplayChannel, IMG CvbImg)
        {
            if ((nDisplayChannel < 0) || (nDisplayChannel > 3))
                return;

            switch (nDisplayChannel)
            {
                case 0:
                    lock (ctrlMaxiDisplayTL)
                    {
                        ctrlMaxiDisplayTL.SetImage(CvbImg);
                        // The new size only affects layout on the next layout pass (resize,
                        // visibility change or click). No layout is recomputed here.
                        m_nImageWidth = Cvb.Image.ImageWidth(CvbImg);
                        m_nImageHeight = Cvb.Image.ImageHeight(CvbImg);
                        ctrlMaxiDisplayTL.RefreshDisplay();
                        _bRedrawSignal[0] = false;
                    }
                    break;

                case 1:
                    lock (ctrlMaxiDisplayTR)
                    {
                        ctrlMaxiDisplayTR.SetImage(CvbImg);
                        ctrlMaxiDisplayTR.RefreshDisplay();
                        _bRedrawSignal[1] = false;
                    }
                    break;

                case 2:
                    lock (ctrlMaxiDisplayBL)
                    {
                        ctrlMaxiDisplayBL.SetImage(CvbImg);
                        ctrlMaxiDisplayBL.RefreshDisplay();
                        _bRedrawSignal[2] = false;
                    }
                    break;

                case 3:
                    lock (ctrlMaxiDisplayBR)
                    {
                        ctrlMaxiDisplayBR.SetImage(CvbImg);
                        ctrlMaxiDisplayBR.RefreshDisplay();
                        _bRedrawSignal[3] = false;
                    }
                    break;
            }
        }

        /// <summary>
        /// The refresh flag is tested twice. The first test is a cheap exit before locking. The
        /// second, inside the lock, catches the flag being cleared while this call waited, for
        /// example by FormClosing. A pane is repainted only if its redraw flag is set, and the flag
        /// is cleared afterwards.
        /// </summary>
        public override void UpdateDisplay(int index)
        {
            if ((index < 0) || (index > 3))
                return;

            if (!_DisplayRefreshActive)
            {
                return;
            }

            switch (index)
            {
                case 0:
                    if (_bRedrawSignal[0])
                    {
                        lock (ctrlMaxiDisplayTL)
                        {
                            if (_DisplayRefreshActive)
                            {
                                ctrlMaxiDisplayTL.RefreshDisplay();
                                _bRedrawSignal[0] = false;
                            }
                        }
                    }
                    break;

                case 1:
                    if (_bRedrawSignal[1])
                    {
                        lock (ctrlMaxiDisplayTR)
                        {
                            if (_DisplayRefreshActive)
                            {
                                ctrlMaxiDisplayTR.RefreshDisplay();
                                _bRedrawSignal[1] = false;
                            }
                        }
                    }
                    break;

                case 2:
                    if (_bRedrawSignal[2])
                    {
                        lock (ctrlMaxiDisplayBL)
                        {
                            if(_DisplayRefreshActive)
                            {
                                ctrlMaxiDisplayBL.RefreshDisplay();
                                _bRedrawSignal[2] = false;
                            }
                        }
                    }
                    break;

                case 3:
                    if (_bRedrawSignal[3])
                    {
                        lock (ctrlMaxiDisplayBR)
                        {
                            if (_DisplayRefreshActive)
                            {
                                // For channel 3 the redraw flag is re-read under the lock too. If
                                // SetDisplayImage cleared it while this call waited, the repaint
                                // is skipped.
                                if (_bRedrawSignal[3])
                                {
                                    ctrlMaxiDisplayBR.RefreshDisplay();
                                    _bRedrawSignal[3] = false;
                                }
                            }
                        }
                    }
                    break;
            }
        }
        #endregion

        #region SIZING DISPLAY
        private void FormFullScreenQuadDisplay_Resize(object sender, EventArgs e)
        {
            UpdateDisplayLayout();
        }
        private void FormFullScreenQuadDisplay_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                // Repaints are held off while the panes are moved and resized, then re-enabled.
                // Hiding the form turns repaints off until it is shown again.
                _DisplayRefreshActive = false;
                UpdateDisplayLayout();
                _DisplayRefreshActive = true;
            }
            else
            {
                _DisplayRefreshActive = false;
            }
        }

        private void UpdateDisplayLayout()
        {
	        // SINGLE mode uses the large-pane-plus-thumbnails layout, not UpdateDisplaySizeSingle.
	        switch (m_nDisplayMode)
            {
		        case DISPLAYMODE.SINGLE:
			        UpdateDisplaySizeSingleInQuad();
			        break;
		        case DISPLAYMODE.QUAD: 	 UpdateDisplaySizeQuad();
			        break;
	        }
        }
        /// <summary>
        /// Places the top-left pane at the form origin. Its width is the form width minus the
        /// toolbar width, and its height is the form height minus 50.
        /// </summary>
        private void UpdateDisplaySizeSingle()
        {
            if (m_nImageWidth == 0)
            {
                return;
            }
            float fScale = (float)m_nImageWidth / (float)m_nImageHeight;

            Size szOffsetSize = new Size(20, 40);
            Size szDisplayArea = new Size();
            szDisplayArea.Width = Size.Width - toolStrip1.Width;
            szDisplayArea.Height = (Size.Height - szOffsetSize.Height) - 10;

            Point DisplayLocation = new Point(0, 0);
            ctrlMaxiDisplayTL.Location = DisplayLocation;
            ctrlMaxiDisplayTL.Size = szDisplayArea;

        }
        /// <summary>
        /// Example with a 1280×720 form, 10 px toolbar and 640×480 image. The area is 1270×670 and
        /// the thumbnails start at 133×100. The large width is 1270−(133+10+6+10)=1111, with height
        /// 833. Since 833+20 exceeds 670, the height becomes 650 and the thumbnails become 139×104.
        /// The large pane sits at (6,20) sized 1111×650, and the thumbnails sit at x=1122, y=20,
        /// 130, 240.
        /// </summary>
        private void UpdateDisplaySizeSingleInQuad()
        {
            if (m_nImageWidth == 0)
            {
                return;
            }
           
            // A focus index above 3 leaves the layout unchanged, because DisplayArray has only
            // four entries.
            if (m_nFocusChannel > 3)
            {
                return;
            }

            float fScale = (float)m_nImageWidth / (float)m_nImageHeight;

            Size szOffsetSize = new Size(12 , 40);
            Size szDisplayArea = new Size();
            szDisplayArea.Width = Size.Width - toolStrip1.Width;
            szDisplayArea.Height = (Size.Height - szOffsetSize.Height) - 10;


            // Thumbnails start 100 px high, with the width following the image aspect ratio.
            Size szLocSize = new Size((int)(fScale * (float)100), 100);
            Size szDispSize = new Size();
            //  Use display width
            szDispSize.Width = (szDisplayArea.Width - (szLocSize.Width + toolStrip1.Width + (szOffsetSize.Width / 2) + 10));
            //  Calculate image height
            szDispSize.Height = (int)(szDispSize.Width / fScale);
            ctrlMaxiDisplay[] DisplayArray = new ctrlMaxiDisplay[4];

            DisplayArray[0] = ctrlMaxiDisplayTL;
            DisplayArray[1] = ctrlMaxiDisplayTR;
            DisplayArray[2] = ctrlMaxiDisplayBL;
            DisplayArray[3] = ctrlMaxiDisplayBR;

            Point LocationPoint = new Point(szOffsetSize.Width / 2, szOffsetSize.Height / 2);
            // When the large pane would overflow the bottom, it keeps its width and is shortened,
            // so it no longer matches the image aspect. The thumbnails are widened to fill the
            // strip left of the toolbar instead.
            if ((szDispSize.Height + LocationPoint.Y) > szDisplayArea.Height)
            {
                szDispSize.Height = szDisplayArea.Height - szOffsetSize.Height / 2;

                szLocSize.Width = szDisplayArea.Width - (szDispSize.Width + 20);
                szLocSize.Height = (int)(szLocSize.Width / fScale);
            }

            DisplayArray[m_nFocusChannel].Location = LocationPoint;
            DisplayArray[m_nFocusChannel].Size = szDispSize;

            // The thumbnail column starts 5 px right of the large pane, at the same top offset.
            // Thumbnails stack in channel order, skipping the focus pane, with a 6 px gap.
            LocationPoint.X = LocationPoint.X + szDispSize.Width + 5;
            LocationPoint.Y = szOffsetSize.Height / 2;

            for (int i = 0; i < 4; i++)
            {
                if (i != m_nFocusChannel)
                {
                    DisplayArray[i].Size = szLocSize;
                    DisplayArray[i].Location = LocationPoint;
                    LocationPoint.Y = LocationPoint.Y + (szLocSize.Height + 6);
                }
            }
        }
        /// <summary>
        /// Example with a 1280×720 form, 10 px toolbar and 640×480 image. The centre is (635,340)
        /// and the pane height is (720−50)/2=335, giving a width of 446. TL sits at (189,5), TR at
        /// (635,5), BL at (189,340) and BR at (635,340), all 446×335. The grid is centred left of
        /// the toolbar, and its width follows the aspect ratio rather than filling the form.
        /// </summary>
        private void UpdateDisplaySizeQuad()
        {
            if (m_nImageWidth == 0)
            {
                return;
            }
            int imgWidth = m_nImageWidth;
            int imgHeight =  m_nImageHeight;
            float fScale = (float)m_nImageWidth / (float)m_nImageHeight;

            Size szDisplaySize = new Size();
            Size szChDisplaySize = new Size();
            Size szOffsetSize = new Size(16, 40);
            int dxOffset = toolStrip1.Width;

            Point LocationCtr = new Point((Size.Width - toolStrip1.Width) / 2,  
                                          (Size.Height - szOffsetSize.Height) / 2);

            szDisplaySize.Height = (Size.Height - szOffsetSize.Height) - 10;
            szChDisplaySize.Height = szDisplaySize.Height / 2;
            szChDisplaySize.Width = (int)(szChDisplaySize.Height * fScale);
            szDisplaySize.Width = 2 * szChDisplaySize.Width;
            Point LocationUL = ctrlMaxiDisplayTL.Location;
            LocationUL.X = LocationCtr.X - szChDisplaySize.Width;
            LocationUL.Y = LocationCtr.Y - szChDisplaySize.Height;
            ctrlMaxiDisplayTL.Location = LocationUL;
            ctrlMaxiDisplayTL.Size = szChDisplaySize;

            Point LocationLL = ctrlMaxiDisplayBL.Location;
            LocationLL.X = LocationCtr.X - szChDisplaySize.Width;
            LocationLL.Y = LocationCtr.Y;
            ctrlMaxiDisplayBL.Location = LocationLL;
            ctrlMaxiDisplayBL.Size = szChDisplaySize;

            Point LocationUR = ctrlMaxiDisplayTR.Location;
            LocationUR.X = LocationCtr.X;
            LocationUR.Y = LocationCtr.Y - szChDisplaySize.Height;
            ctrlMaxiDisplayTR.Location = LocationUR;
            ctrlMaxiDisplayTR.Size = szChDisplaySize;

            Point LocationLR = ctrlMaxiDisplayBR.Location;
            LocationLR.X = LocationCtr.X;
            LocationLR.Y = LocationCtr.Y; ;
            ctrlMaxiDisplayBR.Location = LocationLR;
            ctrlMaxiDisplayBR.Size = szChDisplaySize;
        }

        #endregion
        /// <summary>
        /// Mode and focus are set before the layout call because UpdateDisplayLayout reads both.
        /// Values above 3 are ignored.
        /// </summary>
        public void SelectSingleChannelFullscreen(int nChannel)
        {
            if (nChannel > 3)
                return;

            m_nDisplayMode = DISPLAYMODE.SINGLE;
            m_nFocusChannel = nChannel;
            UpdateDisplayLayout();
        }
        #region EVENT HANDLERS
        /// <summary>
        /// In QUAD, a click enlarges that pane. In SINGLE, clicking the large pane returns to QUAD,
        /// and clicking a thumbnail moves that channel into the large slot.
        /// </summary>
        private void DisplayClickedUpdate(int DisplayChannelClicked)
        {
            switch (m_nDisplayMode)
            {
                case DISPLAYMODE.SINGLE:
                    {
                        if (m_nFocusChannel == DisplayChannelClicked)
                        {
                            m_nDisplayMode = DISPLAYMODE.QUAD;
                            UpdateDisplayLayout();
                        }
                        else
                        {
                            m_nFocusChannel = DisplayChannelClicked;
                            UpdateDisplayLayout();
                        }
                    }
                    break;

                case DISPLAYMODE.QUAD:
                    {
                        m_nDisplayMode = DISPLAYMODE.SINGLE;
                        m_nFocusChannel = DisplayChannelClicked;
                        UpdateDisplayLayout();
                    }
                    break;
            }
        }
        /// <summary>
        /// Pane-to-index mapping is TL=0, TR=1, BL=2, BR=3. This is the same order SetDisplayImage
        /// and SetRecordingState use for channels.
        /// </summary>
        private void ctrlMaxiDisplayTL_Click(object sender, EventArgs e)
        {
            DisplayClickedUpdate(0);
        }
        private void ctrlMaxiDisplayTR_Click(object sender, EventArgs e)
        {
            DisplayClickedUpdate(1);
        }
        private void ctrlMaxiDisplayBL_Click(object sender, EventArgs e)
        {
            DisplayClickedUpdate(2);
        }
        private void ctrlMaxiDisplayBR_Click(object sender, EventArgs e)
        {
            DisplayClickedUpdate(3);
        }

        #endregion

        /// <summary>
        /// Channel numbers outside 0..3 match no case and are ignored.
        /// </summary>
        public override void SetRecordingState(int Channel, bool IsRecording)
        {
            switch (Channel)
            {
                case 0:
                    ctrlMaxiDisplayTL.SetRecordingButton(IsRecording);
                    break;

                case 1:
                    ctrlMaxiDisplayTR.SetRecordingButton(IsRecording);
                    break;

                case 2:
                    ctrlMaxiDisplayBL.SetRecordingButton(IsRecording);
                    break;

                case 3:
                    ctrlMaxiDisplayBR.SetRecordingButton(IsRecording);
                    break;
            }
        }
        /// <summary>
        /// If Utilities.BringGeckoPlayerToFront returns true, no new process is started. Otherwise
        /// the player is started by file name alone, and any exception from Process.Start is
        /// reported in a message box.
        /// </summary>
        private void tsbtnPlayer_Click(object sender, EventArgs e)
        {
            if (Utilities.BringGeckoPlayerToFront())
            {
                return;
            }
            try
            {
                Process p = System.Diagnostics.Process.Start("vxGeckoPlayer.exe");
            }
            catch
            {
                MessageBox.Show("Unable to launch Gecko player.", "Error");
                return;
            }
        }
        /// <summary>
        /// The Setup button's Click is wired here by the designer. The button's behaviour is in
        /// tsbtnSetup_MouseDown, attached in Load.
        /// </summary>
        private void tsbtnHide_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Only the right button acts. When FormPassword reports a lock, the password dialog is
        /// shown with the szAdminPassword setting. Cancel aborts, and IsLocked is checked again so
        /// that closing the dialog without unlocking also aborts. Hiding the form then fires
        /// VisibleChanged, which turns repaints off before the main window is brought forward.
        /// </summary>
        private void tsbtnSetup_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (FormPassword.IsLocked())
                {
                    using (FormPassword pass = new FormPassword(Properties.Settings.Default.szAdminPassword))
                    {
                        if (pass.ShowDialog() == DialogResult.Cancel)
                        {
                            return;
                        }
                    }
                    if (FormPassword.IsLocked())
                    {
                        return;
                    }
                }
                this.Hide();
                Utilities.BringGeckoToFront();
            }
        }

        private void timerVisible_Tick(object sender, EventArgs e)
        {
            if(!Visible)
            {
            }
        }

        private void ctrlMaxiDisplayTL_Load(object sender, EventArgs e)
        {

        }
    }
}
