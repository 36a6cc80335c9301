/*
 * Shows camera frames in tiles on a maximized window, either as a grid of two rows of four or as
 * one focused tile that fills the window. SetDisplayImage stores a frame on its tile, grows the
 * shared image size and raises that channel's redraw flag. UpdateDisplay(index) repaints a flagged
 * tile and clears the flag, both under that tile's lock. _DisplayRefreshActive gates repainting:
 * Load turns it on after tiles are added and laid out, VisibleChanged toggles it, and FormClosing
 * clears it before Stop and before emptying the tiles. Layout is recomputed on load, on resize, on
 * becoming visible and on selecting a single channel.
 */
#region "Using Directives"
using System;
using System.Windows.Forms;
using Gecko;
#endregion

namespace Gecko
{
    public class FormFullScreenOctaDisplay : FormFullScreenDisplayBase
    {
        public FormFullScreenOctaDisplay()
            : base(8)
        {
            m_nFocusChannel = 0;
            m_nDisplayMode = DISPLAYMODE.OCTA;
            // One tile per display slot; this array's length is what the range checks in
            // SetDisplayImage, UpdateDisplay and SetRecordingState compare against.
            ctrlMaxiDisplays = new ctrlMaxiDisplay[DisplayCount];
            int i;
            for (i = 0; i < DisplayCount; i++)
            {
                ctrlMaxiDisplays[i] = new ctrlMaxiDisplay();
            }

            InitializeComponent();
        }

        private void FormFullScreenOctaDisplay_Load(System.Object sender, System.EventArgs e)
        {
            int i;
            {
                for (i = 0; i < DisplayCount; i++)
                {
                    int label0 = i + 1;
                    ctrlMaxiDisplays[i].Visible = true;
                    ctrlMaxiDisplays[i].AutoSizeMode = AutoSizeMode.GrowAndShrink;
                    ctrlMaxiDisplays[i].BackColor = System.Drawing.SystemColors.Control;
                    // Every tile starts at the same spot and size until UpdateDisplayLayout below
                    // moves it into the grid; titles are 1-based, so tile 0 is titled Camera 1.
                    ctrlMaxiDisplays[i].Location = new System.Drawing.Point(12, 12);
                    ctrlMaxiDisplays[i].Name = "Camera " + label0;
                    ctrlMaxiDisplays[i].Size = new System.Drawing.Size(286, 299);
                    ctrlMaxiDisplays[i].TabIndex = i;

                    ctrlMaxiDisplays[i].Click += ctrlMaxiDisplay_Click;
                    ctrlMaxiDisplays[i].SetTitle(ctrlMaxiDisplays[i].Name); ;
                }
            }

            for (i = 0; i < DisplayCount; i++)
            {
                this.Controls.Add(ctrlMaxiDisplays[i]);
            }

            // Layout runs after the tiles are on the form and before refresh is enabled, so the
            // first repaint happens on tiles that are already positioned.
            UpdateDisplayLayout();
            this.BringToFront();
            _DisplayRefreshActive = true;
            this.Start();
        }

        private void FormFullScreenOctaDisplay_FormClosing(System.Object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // Refresh is switched off before the images are cleared, so UpdateDisplay returns
            // early instead of repainting a tile that is being emptied.
            _DisplayRefreshActive = false;
            this.Stop();

            int i;
            for (i = 0; i < ctrlMaxiDisplays.Length; i++)
            {
                // This is the same per-tile lock that SetDisplayImage and UpdateDisplay take, so a
                // frame arriving now cannot interleave with the clear.
                lock (ctrlMaxiDisplays[i])
                {
                    ctrlMaxiDisplays[i].SetImage(0);
                }
            }
        }

        /// <summary>
        /// Out-of-range channels are dropped silently. The tile lock is held while the image is
        /// stored and the redraw flag is raised, so a raised flag always means the new image is
        /// already in place.
        /// </summary>
        public override void SetDisplayImage(int nDisplayChannel, Cvb.Image.IMG Img)
        {
            if (nDisplayChannel < 0) return;
            if (nDisplayChannel >= ctrlMaxiDisplays.Length) return;

            lock (ctrlMaxiDisplays[nDisplayChannel])
            {
                ctrlMaxiDisplays[nDisplayChannel].SetImage(Img);
                // Image size only ever grows, so the grid is sized for the largest frame any
                // channel has delivered so far. The size is shared by all tiles, so it is updated
                // under the array's lock.
                lock (ctrlMaxiDisplays)
                {
                    // Starting from the 640x480 defaults, a first 320x240 frame leaves the size at
                    // 640x480, while a 1280x1024 frame raises it to 1280x1024.
                    m_nImageWidth = Math.Max(m_nImageWidth, Cvb.Image.ImageWidth(Img));
                    m_nImageHeight = Math.Max(m_nImageHeight, Cvb.Image.ImageHeight(Img));
                }

                _bRedrawSignal[nDisplayChannel] = true;
            }
        }

        
        /// <summary>
        /// A frame that arrives during a repaint waits for the tile lock and raises the flag again
        /// afterward, so the next call repaints it rather than losing it.
        /// </summary>
        public override void UpdateDisplay(int index)
        {
            if (ctrlMaxiDisplays == null)
                return;

            if (index < 0) return;
            if (index >= ctrlMaxiDisplays.Length) return;

            if (_DisplayRefreshActive == false)
                return;

            if (_bRedrawSignal[index] == true)
            {
                lock (ctrlMaxiDisplays[index])
                {
                    ctrlMaxiDisplays[index].RefreshDisplay();
                    _bRedrawSignal[index] = false;
                }
            }
        }

        private void FormFullScreenOctaDisplay_Resize(System.Object sender, System.EventArgs e)
        {
            UpdateDisplayLayout();
        }

        private void FormFullScreenOctaDisplay_VisibleChanged(System.Object sender, System.EventArgs e)
        {
            if (this.Visible == true)
            {
                // Refresh is held off while tiles are moved and resized, then re-enabled; hiding
                // the form leaves refresh off until it is shown again.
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
            // Any mode without a case leaves the tiles where they are.
            switch (m_nDisplayMode)
            {
                case DISPLAYMODE.SINGLE:
                    UpdateDisplayLayoutSingle();
                    break;

                case DISPLAYMODE.OCTA:
                    UpdateDisplayLayoutOcta();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Only the focused tile is moved and resized; the other tiles keep their grid positions
        /// and sizes behind it.
        /// </summary>
        private void UpdateDisplayLayoutSingle()
        {
            if (m_nImageWidth == 0) return;

            // matched AOI....
            float fImageAspectRatio = (float)m_nImageWidth / (float)m_nImageHeight;

            // Padding to subtract from window size to account for title region of the window...
            System.Drawing.Size WindowPaddingOffset = new System.Drawing.Size(20, 40);

            System.Drawing.Size clientArea = new System.Drawing.Size();
            // Example: a 1600x900 window gives a 1580x850 tile, since the height loses 40 and then
            // 10 more.
            clientArea.Width = this.Size.Width - WindowPaddingOffset.Width;
            clientArea.Height = this.Size.Height - WindowPaddingOffset.Height - 10;

            // The focused tile covers the window, in front of the other tiles.
            System.Drawing.Point InsertionPt = new System.Drawing.Point(0, 0);
            ctrlMaxiDisplays[m_nFocusChannel].Location = InsertionPt;
            ctrlMaxiDisplays[m_nFocusChannel].Size = clientArea;
            ctrlMaxiDisplays[m_nFocusChannel].BringToFront();
        }

        private void UpdateDisplayLayoutOcta()
        {
            if (ctrlMaxiDisplays == null)
                return;

            // Both sides must be nonzero because the height divides in the aspect ratio and the
            // width drives the tile size.
            if (m_nImageWidth == 0) return;
            if (m_nImageHeight == 0) return;

            // matched AOI....
            float fImageAspectRatio = (float)m_nImageWidth / (float)m_nImageHeight;

            // Padding to subtract from window size to account for title region of the window...
            System.Drawing.Size WindowPaddingOffset = new System.Drawing.Size(16, 40);

            int DisplayTextHeight = 24;

            // Padding to add between the display panels
            int Padding = 6;

            // entire client area....
            System.Drawing.Size clientArea = new System.Drawing.Size();
          
            clientArea.Height = this.Size.Height - WindowPaddingOffset.Height - 10;
            clientArea.Width = (this.Size.Width - WindowPaddingOffset.Width);
            // The grid is centred on the whole window size, not on the padded client area.
            System.Drawing.Point Center = new System.Drawing.Point(this.Size.Width/2, this.Size.Height/2);
        
            System.Drawing.Size quadDisplaySize = new System.Drawing.Size();
            // Four tiles per row, each with padding on both sides. With a client width of 1584:
            // 1584 / 4 - 12 = 384 wide; at 640x480 (ratio 1.333) the height is 384 / 1.333 = 288,
            // plus 24 for the title, giving 312.
            quadDisplaySize.Width = clientArea.Width / 4 - (2 * Padding) ;
            quadDisplaySize.Height  = (int)(quadDisplaySize.Width / fImageAspectRatio) + DisplayTextHeight;
        
            // matched with sliced display region...
            if (quadDisplaySize.Height * 2 > clientArea.Height)
            {
                // When two rows would be taller than the client area, the height is capped at half
                // of it and the width is taken from the ratio, with the title strip still counted
                // in the height. With a client height of 500 at 4:3, the tile becomes 333x250.
                quadDisplaySize.Height = clientArea.Height / 2;
                quadDisplaySize.Width =(int)(quadDisplaySize.Height*fImageAspectRatio);
            }

            // Rows sit one tile-plus-padding above the centre and at the centre, and columns sit
            // -2, -1, 0 and +1 steps from it, so tiles 0 to 3 form the top row. For a 1600x900
            // window with 384x312 tiles, the centre is (800,450), the rows start at y=132 and
            // y=450, and the columns start at x=20, 410, 800 and 1190.
            int i = 0;
            for (int y = 0; y < 2; y++)
            {
                System.Drawing.Point InsertionPt = new System.Drawing.Point();
                InsertionPt.Y = Center.Y + (y-1) * (quadDisplaySize.Height + Padding);
                for (int x = 0; x < 4; x++)
                {
                    InsertionPt.X = Center.X + (x-2) * (quadDisplaySize.Width + Padding);

                    // A null tile is skipped but i still advances, so every other index keeps its
                    // slot.
                    if (ctrlMaxiDisplays[i] != null)
                    {
                        ctrlMaxiDisplays[i].Location = InsertionPt;
                        ctrlMaxiDisplays[i].Size = quadDisplaySize;
                    }
                    i++;
                }
            }
        }

        /// <summary>
        /// Channels at or past the array length are ignored and leave the mode and focus unchanged.
        /// </summary>
        public void SelectSingleChannelFullscreen(int nChannel)
        {
            if (ctrlMaxiDisplays == null)
                return;

            if (nChannel >= ctrlMaxiDisplays.Length)
                return;

            m_nDisplayMode = DISPLAYMODE.SINGLE;
            m_nFocusChannel = nChannel;
      
            UpdateDisplayLayout();
        }

        private void DisplayClickedUpdate(int DisplayChannelClicked)
        {
        }

        /// <summary>
        /// The sender is compared against each tile to find its index, and that index is passed on.
        /// </summary>
        private void ctrlMaxiDisplay_Click(System.Object sender, System.EventArgs e)
        {
            if (ctrlMaxiDisplays == null)
                return;

            int i = 0;
            foreach (ctrlMaxiDisplay displayer in ctrlMaxiDisplays)
            {
                if (sender.Equals(displayer))
                {
                    DisplayClickedUpdate(i);
                }
                i++;
            }
        }

        /// <summary>
        /// Channels outside 0..DisplayCount-1 are ignored.
        /// </summary>
        public override void SetRecordingState(int Channel, bool IsRecording)
        {
            if (ctrlMaxiDisplays == null)
                return;

            if (Channel < 0 || Channel >= ctrlMaxiDisplays.Length)
                return;

            if (ctrlMaxiDisplays[Channel] == null)
                return;

            ctrlMaxiDisplays[Channel].SetRecordingButton(IsRecording);
        }

        private void timerVisible_Tick(object sender, EventArgs e)
        {
            if (this.Visible == false)
            {
            }
        }

        /// <summary>
        /// Mode and focus channel together decide what UpdateDisplayLayout does; the focus channel
        /// is read only in single mode.
        /// </summary>
        private DISPLAYMODE m_nDisplayMode = DISPLAYMODE.OCTA;
        private int m_nFocusChannel;
        /// <summary>
        /// These defaults let the first layout run before any frame arrives; SetDisplayImage only
        /// ever raises them.
        /// </summary>
        private int m_nImageWidth = 640;
        private int m_nImageHeight = 480;
        /// <summary>
        /// Each element is also the lock for its own channel, and the array object itself locks the
        /// shared image size.
        /// </summary>
        private ctrlMaxiDisplay[] ctrlMaxiDisplays;

        private enum DISPLAYMODE
        {
            SINGLE = 0,
            OCTA = 1
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer timerVisible;

        /// <summary>
        /// Disposing the designer container also releases timerVisible, which is created inside it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires the Load, VisibleChanged, FormClosing and Resize handlers, and creates the timer
        /// disabled with a one-second interval.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormFullScreenOctaDisplay));
            this.timerVisible = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // timerVisible
            // 
            this.timerVisible.Enabled = false;
            this.timerVisible.Interval = 1000;
            this.timerVisible.Tick += new System.EventHandler(this.timerVisible_Tick);
            // 
            // FormFullScreenOctaDisplay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.DimGray;
            this.ClientSize = new System.Drawing.Size(1280, 720);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(640, 480);
            this.Name = "FormFullScreenOctaDisplay";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Live View";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FormFullScreenOctaDisplay_Load);
            this.VisibleChanged += new System.EventHandler(this.FormFullScreenOctaDisplay_VisibleChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormFullScreenOctaDisplay_FormClosing);
            this.Resize += new System.EventHandler(this.FormFullScreenOctaDisplay_Resize);
            this.ResumeLayout(false);

        }
    }
}
