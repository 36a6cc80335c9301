/*
 * Shows up to sixteen camera channels as tiles in one maximized window, either as a 4x4 grid or
 * with one channel enlarged over the rest. Producers hand frames to SetDisplayImage, which stores
 * the frame in the tile under that tile's lock and raises a per-channel redraw flag. UpdateDisplay
 * later refreshes only flagged tiles, and only while the base class's refresh switch is on. Load,
 * VisibleChanged and FormClosing toggle that switch around layout, start and stop. Every layout
 * pass sizes tiles from the largest frame dimensions seen so far.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Cvb;

namespace Gecko
{
    public partial class FormFullScreenMatrixDisplay : Gecko.FormFullScreenDisplayBase
    {
        /// <summary>
        /// Index of the tile that fills the window in SINGLE mode; ignored by the grid layout.
        /// </summary>
        private int m_nFocusChannel=0;
        private DISPLAYMODE m_nDisplayMode = DISPLAYMODE.MATRIX;
        /// <summary>
        /// One tile per channel; the array index is the channel number used by SetDisplayImage,
        /// UpdateDisplay and SetRecordingState.
        /// </summary>
        private ctrlMaxiDisplay[] ctrlMaxiDisplays;

        enum DISPLAYMODE { SINGLE, MATRIX }

        /// <summary>
        /// Largest frame width and height seen so far, starting at 640x480, so frames smaller than
        /// that never shrink the tiles.
        /// </summary>
        private int m_nImageWidth = 640;
        private int m_nImageHeight = 480;

        public FormFullScreenMatrixDisplay()
            : base(16)
        {
            m_nFocusChannel = 0;
            m_nDisplayMode = DISPLAYMODE.MATRIX;

            // The array is filled before InitializeComponent wires the Load, Resize and
            // VisibleChanged handlers that index into it.
            this.ctrlMaxiDisplays = new ctrlMaxiDisplay[this.DisplayCount];
            for (int i = 0; i < this.DisplayCount; i++)
            {
                this.ctrlMaxiDisplays[i] = new ctrlMaxiDisplay();
            }

            InitializeComponent();
        }

        private void FormFullScreenMatrixDisplay_Load(object sender, EventArgs e)
        {
            int i;

            for (i = 0; i < this.DisplayCount; i++)
            {
                // Titles are one-based while indexes are zero-based: tile 0 is "Camera 1" and tile
                // 15 is "Camera 16".
                int j = i + 1;
                this.ctrlMaxiDisplays[i].Visible = true;
                ctrlMaxiDisplays[i].AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
                ctrlMaxiDisplays[i].BackColor = System.Drawing.SystemColors.Control;
                // Location and Size are placeholders; UpdateDisplayLayout below overwrites them.
                this.ctrlMaxiDisplays[i].Location = new System.Drawing.Point(12, 12);
                this.ctrlMaxiDisplays[i].Name = "Camera " + j.ToString();
                this.ctrlMaxiDisplays[i].Size = new System.Drawing.Size(286, 299);
                this.ctrlMaxiDisplays[i].TabIndex = i;

                this.ctrlMaxiDisplays[i].Click += new System.EventHandler(this.ctrlMaxiDisplay_Click);
                this.ctrlMaxiDisplays[i].SetTitle(ctrlMaxiDisplays[i].Name);
            }

            for (i = 0; i < this.DisplayCount; i++)
            {
                this.Controls.Add(ctrlMaxiDisplays[i]);
            }

            UpdateDisplayLayout();
            this.BringToFront();

            // Refresh is switched on only after the tiles are added and laid out, so UpdateDisplay
            // returns early until then.
            base._DisplayRefreshActive = true;
            Start();
        }

        private void FormFullScreenMatrixDisplay_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Refresh is switched off before Stop so UpdateDisplay stops touching tiles whose
            // images are about to be cleared.
            base._DisplayRefreshActive = false;
            Stop();

            for (int i = 0; i < this.ctrlMaxiDisplays.Length; i++)
            {
                lock (this.ctrlMaxiDisplays[i])
                {
                    // Clearing happens under the same tile lock that SetDisplayImage and
                    // UpdateDisplay take, so it cannot overlap a store or a redraw.
                    this.ctrlMaxiDisplays[i].SetImage(default(Cvb.Image.IMG));
                }
            }
        }

        public override void SetDisplayImage(int nDisplayChannel, Cvb.Image.IMG Img)
        {

            // Channels outside the tile array are dropped without error.
            if ((nDisplayChannel < 0) || (nDisplayChannel >= this.ctrlMaxiDisplays.Length))
            { return; }

            ctrlMaxiDisplay o = this.ctrlMaxiDisplays[nDisplayChannel];
            Monitor.Enter(o);
            try
            {
                this.ctrlMaxiDisplays[nDisplayChannel].SetImage(Img);

                // Image size only grows: the largest frame seen on any channel drives the aspect
                // ratio for all tiles, and a smaller frame never shrinks it. The size is shared by
                // all tiles, so it is updated under the array's lock.
                lock (this.ctrlMaxiDisplays)
                {
                    // Width and height grow independently, so the result can match no single
                    // frame: after 1280x720 and then 640x1024, the stored size is 1280x1024.
                    int w = Math.Max(this.m_nImageWidth, Cvb.Image.ImageWidth(Img));
                    int h = Math.Max(this.m_nImageHeight, Cvb.Image.ImageHeight(Img));
                    this.m_nImageWidth = w;
                    this.m_nImageHeight = h;
                }

                // The flag is raised only after the new image is stored; UpdateDisplay clears it
                // once it has redrawn the tile.
                base._bRedrawSignal[nDisplayChannel] = true;
            }
            finally
            {
                Monitor.Exit(o);
            }
        }

        public override void UpdateDisplay(int index)
        {
            if (null == this.ctrlMaxiDisplays) { return; }
            if ((index < 0) || (index >= this.ctrlMaxiDisplays.Length)) { return; }

            if (base._DisplayRefreshActive == false) { return; }

            // The flag is read without the lock; a frame that arrives between the refresh and the
            // reset is drawn on the next frame's signal.
            if (base._bRedrawSignal[index] == true)
            {
                lock (this.ctrlMaxiDisplays[index])
                {
                    this.ctrlMaxiDisplays[index].RefreshDisplay();
                    base._bRedrawSignal[index] = false;
                }
            }
        }

        private void FormFullScreenMatrixDisplay_Resize(object sender, EventArgs e)
        {
            UpdateDisplayLayout();
        }

        private void FormFullScreenMatrixDisplay_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible == true)
            {
                // Refresh stays off while tiles move and resize. Redraw flags stay set, so frames
                // that arrived meanwhile are drawn once it is back on.
                base._DisplayRefreshActive = false;
                UpdateDisplayLayout();
                base._DisplayRefreshActive = true;
            }
            else
            {
                base._DisplayRefreshActive = false;
            }
        }


        private void UpdateDisplayLayout()
        {
            switch (m_nDisplayMode)
            {
                case DISPLAYMODE.SINGLE:
                    UpdateDisplayLayoutSingle();
                    break;
                case DISPLAYMODE.MATRIX:
                    UpdateDisplayLayoutMatrix();
                    break;
            }
        }

        private void UpdateDisplayLayoutSingle()
        {
            // Only width is guarded; a zero height would make the unused ratio infinite rather
            // than throw.
            if (this.m_nImageWidth == 0) { return; }
            float aspectRatio = ((float)this.m_nImageWidth) / ((float)this.m_nImageHeight);

            Size margins = new Size(20, 40);

            Size size = new Size();
            size.Width = this.Size.Width - margins.Width;
            // Example: a 1296x760 form gives a 1276x710 tile at the top-left corner.
            size.Height = this.Size.Height - margins.Height - 10;

            // The focused tile covers the window, in front of the other tiles.
            Point offset = new Point(0, 0);
            this.ctrlMaxiDisplays[m_nFocusChannel].Location = offset;
            this.ctrlMaxiDisplays[m_nFocusChannel].Size = size;
            this.ctrlMaxiDisplays[m_nFocusChannel].BringToFront();
        }

        private void UpdateDisplayLayoutMatrix()
        {
            if (this.ctrlMaxiDisplays == null) { return; }

            if (this.m_nImageWidth == 0) { return; }
            if (this.m_nImageHeight == 0) { return; }

            Size margins = new Size(16, 40);
            int spacing = 4;
            int yShift = 20;

            float aspectRatio = ((float)this.m_nImageWidth) / ((float)this.m_nImageHeight);

            Size size = new Size();

            // Tile budget is the form size less the 16-pixel horizontal and 40-pixel vertical
            // margins.
            size.Height = this.Size.Height - margins.Height;
            size.Width = this.Size.Width - margins.Width;


            // The center point sits 20 pixels above the middle to leave room for the form's title
            // bar.
            Point center = new Point(this.Size.Width / 2, this.Size.Height / 2 - 20);

            Size sizeMini = new Size();
            // Four tiles and three gaps must fit the width; each tile is 20 pixels taller than the
            // image to fit the tile's caption area.
            sizeMini.Width = (size.Width - 3 * spacing) / 4;
            sizeMini.Height = ((int)(sizeMini.Width / aspectRatio)) + yShift;

            // Example: a 1296x760 form gives a 1280x720 budget. Width-first yields 317x257
            // (317/1.333 = 237, plus 20), but 4x257 exceeds 720. Height-first then yields 720/4 -
            // 12 = 168 high and 224 wide.
            if ((sizeMini.Height * 4) > size.Height)
            {
                sizeMini.Height = (size.Height / 4) - 3 * spacing;
                sizeMini.Width = (int)(sizeMini.Height * aspectRatio);
            }

            int index = 0;
            for (int j = 0; j < 4; j++)
            {

                Point offset = new Point();
                // Rows and columns run from two steps before the center to one step after it. For
                // the example above, with center (648, 360), tile 0 sits at (192, 16).
                offset.Y = center.Y + (j - 2) * (sizeMini.Height + spacing);
                for (int i = 0; i < 4; i++)
                {
                    offset.X = center.X + (i - 2) * (sizeMini.Width + spacing);


                    if (this.ctrlMaxiDisplays[index] != null)
                    {
                        this.ctrlMaxiDisplays[index].Location = offset;
                        this.ctrlMaxiDisplays[index].Size = sizeMini;
                    }
                    index++;
                }
            }
        }

        public void SelectSingleChannelFullscreen(int nChannel)
        {
            if (this.ctrlMaxiDisplays == null) { return; }

            // Negative channels are not rejected here.
            if (nChannel >= this.ctrlMaxiDisplays.Length) { return; }
            // Mode and focus are set before relayout; later Resize events keep using SINGLE mode.
            this.m_nDisplayMode = DISPLAYMODE.SINGLE;
            this.m_nFocusChannel = nChannel;

            UpdateDisplayLayout();
        }

        private void DisplayClickedUpdate(int DisplayChannelClicked)
        {
        }

        private void ctrlMaxiDisplay_Click(object sender, EventArgs e)
        {
            if (this.ctrlMaxiDisplays == null) { return; }

            // The clicked tile's index is found by comparing sender against each tile in array
            // order.
            int index = 0;
            foreach (ctrlMaxiDisplay clickedCtrlMaxiDisplay in this.ctrlMaxiDisplays)
            {
                if (sender.Equals(clickedCtrlMaxiDisplay) == true)
                {
                    DisplayClickedUpdate(index);
                }
                index++;
            }
        }

        public override void SetRecordingState(int Channel, bool IsRecording)
        {
            if (this.ctrlMaxiDisplays == null) { return; }
            // Channels outside the tiles are ignored.
            if ((Channel < 0) || (Channel >= this.ctrlMaxiDisplays.Length)) { return; }
            if (this.ctrlMaxiDisplays[Channel] == null) { return; }

            // The recording indicator is set on the tile's own control; no lock is taken because
            // the image is not touched.
            this.ctrlMaxiDisplays[Channel].SetRecordingButton(IsRecording);
        }

        private void timerVisible_Tick(object sender, EventArgs e)
        {
        }
    }
}
