/*
 * Two Windows Forms windows show live images in Cvb ActiveX display controls, one with a single
 * view and one with left and right views. Callers push an image with SetDisplayImage and later
 * call UpdateDisplay per channel. A view repaints there only while the form is active and the base
 * class's redraw flag for that view is set, and the flag is cleared once it has repainted. Load
 * sets the active flag and calls Start, hiding the form clears the flag, and closing clears it,
 * calls Stop and detaches each image. Every access to a display control here happens under a lock
 * on that control.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Cvb;

namespace Gecko
{
    public class FormFullScreenDisplay : FormFullScreenDisplayBase
    {
        /// <summary>
        /// Not assigned in this class; with its default of 0, UpdateDisplay reacts only to channel
        /// 0.
        /// </summary>
        protected int m_nDisplayChannel;

        private System.ComponentModel.IContainer components;
        private Panel panel1;
        private AxCVDISPLAYLib.AxCVdisplay m_CVDisplayMain;

        public FormFullScreenDisplay()
            : base(1)
        {
            InitializeComponent();
        }

        ~FormFullScreenDisplay()
        {
        }

        private void FormFullScreenDisplay_Load(object sender, EventArgs e)
        {
            _DisplayRefreshActive = true;
            Start();
        }

        /// <summary>
        /// The channel argument is not used, so the image always goes to the one view. The
        /// control's Image property takes a long handle, so Img is converted through Cvb.Image.OBJ
        /// first.
        /// </summary>
        public override void SetDisplayImage(int nDisplayChannel, Cvb.Image.IMG Img)
        {
            lock (m_CVDisplayMain)
            {
                m_CVDisplayMain.Image = (long)(Cvb.Image.OBJ)Img;
                m_CVDisplayMain.Refresh();
            }
        }

        public override void UpdateDisplay(int nChannel)
        {
            // Skipped while the form is hidden or closing, since the visibility and closing
            // handlers clear this flag.
            if (!_DisplayRefreshActive)
                return;

            if (nChannel != m_nDisplayChannel)
                return;

            // Repaints only when a new image has been flagged. The flag is cleared under the same
            // lock, so a repaint and its flag reset are not split by another locked call.
            if (_bRedrawSignal[0])
            {
                lock (m_CVDisplayMain)
                {
                    m_CVDisplayMain.Refresh();
                    _bRedrawSignal[0] = false;
                }
            }
        }

        private void FormFullScreenDisplay_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The flag is cleared before the image is detached, so UpdateDisplay stops repainting
            // before the view loses its image; Image 0 leaves the control holding no image.
            _DisplayRefreshActive = false;
            Stop();
            lock (m_CVDisplayMain)
            {
                m_CVDisplayMain.Image = 0;
            }
        }

        private void FormFullScreenDisplay_VisibleChanged(object sender, EventArgs e)
        {
            // Showing the form again turns repainting back on.
            if (Visible)
                _DisplayRefreshActive = true;
            else
                _DisplayRefreshActive = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Anchoring on all four sides makes the panel and the display stretch with the maximized
        /// form.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormFullScreenDisplay));
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_CVDisplayMain = new AxCVDISPLAYLib.AxCVdisplay();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_CVDisplayMain)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.m_CVDisplayMain);
            this.panel1.Location = new System.Drawing.Point(-5, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(646, 484);
            this.panel1.TabIndex = 0;
            // 
            // m_CVDisplayMain
            // 
            this.m_CVDisplayMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_CVDisplayMain.Location = new System.Drawing.Point(17, 4);
            this.m_CVDisplayMain.Name = "m_CVDisplayMain";
            this.m_CVDisplayMain.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("m_CVDisplayMain.OcxState")));
            this.m_CVDisplayMain.Size = new System.Drawing.Size(615, 477);
            this.m_CVDisplayMain.TabIndex = 0;
            this.m_CVDisplayMain.TabStop = false;
            // 
            // FormFullScreenDisplay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Gray;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(639, 489);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(640, 480);
            this.Name = "FormFullScreenDisplay";
            this.Text = "Full Live Display";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FormFullScreenDisplay_Load);
            this.VisibleChanged += new System.EventHandler(this.FormFullScreenDisplay_VisibleChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormFullScreenDisplay_FormClosing);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_CVDisplayMain)).EndInit();
            this.ResumeLayout(false);

        }
    }//FormFullScreenDisplay

    public class FormFullScreenDualDisplay : FormFullScreenDisplayBase
    {
        /// <summary>
        /// Maps each view to a channel: the left view shows channel 0 and the right view shows
        /// channel 1.
        /// </summary>
        private int[] m_nDisplayChannel = new int[2];
        private int m_nNextDisplayToChange;

        private System.ComponentModel.IContainer components;
        private AxCVDISPLAYLib.AxCVdisplay m_CVdisplayLeft;
        private AxCVDISPLAYLib.AxCVdisplay m_CVdisplayRight;

        public FormFullScreenDualDisplay()
            : base(2)
        {
            m_nDisplayChannel[0] = 0;
            m_nDisplayChannel[1] = 1;
            InitializeComponent();
        }

        private void FormFullScreenDualDisplay_Load(object sender, EventArgs e)
        {
            _DisplayRefreshActive = true;
            Start();
        }

        private void FormFullScreenDualDisplay_FormClosing(object sender, FormClosingEventArgs e)
        {
            _DisplayRefreshActive = false;
            Stop();
            lock (m_CVdisplayLeft)
            {
                m_CVdisplayLeft.Image = 0;
            }
            lock (m_CVdisplayRight)
            {
                m_CVdisplayRight.Image = 0;
            }
        }

        private void FormFullScreenDualDisplay_SizeChanged(object sender, EventArgs e)
        {
            // Layout keeps both views the same size and centres them vertically, with a margin
            // left, between and right. Example: Width 1920 and Height 1080 give nAvailWidth 1881,
            // nRectHeight 705, each view 940 wide, nY 181, and the right view at x 966.
            int margin = 13;
            int nAvailWidth = Width - 3 * margin;
            int nRectHeight = (int)Math.Min((long)nAvailWidth * 3 / 8, // 3 / 8 = 3 / 2 (3:2 aspect for each IMG rect) * 1 / 4 (half of width to each) 
                                            this.Height);
            Size size = new Size(nAvailWidth / 2, nRectHeight);
            m_CVdisplayLeft.Size = size;
            m_CVdisplayRight.Size = size;
            // Clamped to the margin when the views fill the height: Width 1920 and Height 400 give
            // nRectHeight 400, then (400 - 13 - 400) / 2 = -6, so nY becomes 13.
            int nY = Math.Max(margin, (Height - margin - nRectHeight) / 2);
            Point pt1 = new Point(nAvailWidth / 2 + 2 * margin, nY);
            Point pt0 = new Point(margin, nY);
            m_CVdisplayLeft.Location = pt0;
            m_CVdisplayRight.Location = pt1;
        }

        /// <summary>
        /// Channel 0 goes to the left view and 1 to the right; any other channel is ignored. The
        /// view is repainted here, so its redraw flag is cleared to avoid a second repaint in
        /// UpdateDisplay.
        /// </summary>
        public override void SetDisplayImage(int nDisplayChannel, Cvb.Image.IMG Img)
        {
            if (nDisplayChannel == 0)
            {
                lock (m_CVdisplayLeft)
                {
                    m_CVdisplayLeft.Image = (long)(Cvb.Image.OBJ)Img;
                    m_CVdisplayLeft.Refresh();
                    _bRedrawSignal[0] = false;
                }
            }

            if (nDisplayChannel == 1)
            {
                lock (m_CVdisplayRight)
                {
                    m_CVdisplayRight.Image = (long)(Cvb.Image.OBJ)Img;
                    m_CVdisplayRight.Refresh();
                    _bRedrawSignal[1] = false;
                }
            }
        }

        public override void UpdateDisplay(int nChannel)
        {
            // Also checks Visible directly, so a hidden form skips repainting even while the
            // active flag is still set.
            if (!Visible)
                return;
            if (!_DisplayRefreshActive)
                return;

            //redraw the image if a new one has arrived
            if (m_nDisplayChannel[0] == nChannel && _bRedrawSignal[0])
            {
                lock (m_CVdisplayLeft)
                {
                    m_CVdisplayLeft.Refresh();
                    _bRedrawSignal[0] = false;
                }
            }

            // Each view is checked on its own, so with channels 0 and 1 a call repaints at most
            // the one view mapped to nChannel.
            if (m_nDisplayChannel[1] == nChannel && _bRedrawSignal[1])
            {
                lock (m_CVdisplayRight)
                {
                    m_CVdisplayRight.Refresh();
                    _bRedrawSignal[1] = false;
                }
            }
        }

        private void FormFullScreenDualDisplay_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
                _DisplayRefreshActive = true;
            else
                _DisplayRefreshActive = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// These designer positions and sizes are only a starting point; the SizeChanged handler
        /// recomputes them whenever the form's size changes.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormFullScreenDualDisplay));
            this.m_CVdisplayLeft = new AxCVDISPLAYLib.AxCVdisplay();
            this.m_CVdisplayRight = new AxCVDISPLAYLib.AxCVdisplay();
            ((System.ComponentModel.ISupportInitialize)(this.m_CVdisplayLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_CVdisplayRight)).BeginInit();
            this.SuspendLayout();
            // 
            // m_CVdisplayLeft
            // 
            this.m_CVdisplayLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.m_CVdisplayLeft.Location = new System.Drawing.Point(13, 13);
            this.m_CVdisplayLeft.Name = "m_CVdisplayLeft";
            this.m_CVdisplayLeft.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("m_CVdisplayLeft.OcxState")));
            this.m_CVdisplayLeft.Size = new System.Drawing.Size(265, 355);
            this.m_CVdisplayLeft.TabIndex = 0;
            // 
            // m_CVdisplayRight
            // 
            this.m_CVdisplayRight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_CVdisplayRight.Location = new System.Drawing.Point(299, 13);
            this.m_CVdisplayRight.Name = "m_CVdisplayRight";
            this.m_CVdisplayRight.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("m_CVdisplayRight.OcxState")));
            this.m_CVdisplayRight.Size = new System.Drawing.Size(272, 355);
            this.m_CVdisplayRight.TabIndex = 1;
            // 
            // FormFullScreenDualDisplay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Gray;
            this.ClientSize = new System.Drawing.Size(584, 426);
            this.Controls.Add(this.m_CVdisplayRight);
            this.Controls.Add(this.m_CVdisplayLeft);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(600, 400);
            this.Name = "FormFullScreenDualDisplay";
            this.Text = "Live Dual Display";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FormFullScreenDualDisplay_Load);
            this.SizeChanged += new System.EventHandler(this.FormFullScreenDualDisplay_SizeChanged);
            this.VisibleChanged += new System.EventHandler(this.FormFullScreenDualDisplay_VisibleChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormFullScreenDualDisplay_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.m_CVdisplayLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_CVdisplayRight)).EndInit();
            this.ResumeLayout(false);
        }
    }//FormFullScreenDualDisplay
}//Gecko
