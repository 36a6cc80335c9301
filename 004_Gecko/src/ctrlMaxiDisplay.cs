/*
 * Shows one camera's image in a large display control, with a title label and a recording status
 * label. A constructor stores the camera index and group, and on Load the title becomes "Camera
 * N", where N is the index plus one. The owner pushes content in through SetImage, SetStatus and
 * SetRecordingButton. A mouse-down on the display is passed back out through ClickSelected, with
 * this control as the sender.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Gecko
{
    public partial class ctrlMaxiDisplay : UserControl
    {
        int CameraIndex = 0;
        int CameraGroup = -1;
        bool bUIUpdate = false;

        /// <summary>
        /// A plain delegate field rather than an event, so an owner can assign it with =, which
        /// replaces any handler set before.
        /// </summary>
        public EventHandler ClickSelected;

        public event EventHandler RecordingStateChange;

        public ctrlMaxiDisplay(int Camera, int Group)
        {
            this.CameraIndex = Camera;
            this.CameraGroup = Group;

            this.InitializeComponent();
        }

        public ctrlMaxiDisplay(int Camera)
        {
            this.CameraIndex = Camera;
            this.CameraGroup = -1;

            this.InitializeComponent();
        }

        public ctrlMaxiDisplay()
        {
            this.InitializeComponent();

            CameraIndex = 0;
            CameraGroup = -1;
        }

        public void SetTitle(string sztitle)
        {
            this.lblMaxiDispTitle.Text = sztitle;
        }

        private void ctrlMaxiDisplay_Load(object sender, EventArgs e)
        {
            // Runs when the control first loads; a title set earlier through SetTitle is kept.
            int n = CameraIndex + 1;
            // Compares against the designer's initial text, including its trailing space; for
            // example, index 2 yields "Camera 3".
            if (lblMaxiDispTitle.Text == "Camera ")
                lblMaxiDispTitle.Text = "Camera " + n.ToString();
        }

        public void SetImage(Cvb.Image.IMG Img)
        {
            if (Img == null)
            {
                // A null image is passed to the display as 0 rather than as null, and the display
                // is still repainted.
                m_CVdisplayMaxi.Image = 0;
                m_CVdisplayMaxi.Refresh();
                return;
            }
            m_CVdisplayMaxi.Image = Img;
            m_CVdisplayMaxi.Refresh();
        }

        public void SetStatus(string szStatus)
        {
            lblRecording.Text = szStatus;
        }

        public void SetRecordingButton(bool State)
        {
            bUIUpdate = true;
            // OrangeRed marks recording on; Gray, the designer's starting colour, marks it off.
            if (State)
            {
                lblRecording.BackColor = Color.OrangeRed;
            }
            else
            {
                lblRecording.BackColor = Color.Gray;
            }
            bUIUpdate = false;
        }

        public void RefreshDisplay()
        {
            m_CVdisplayMaxi.Refresh();
        }

        private void m_CVdisplayMaxi_MouseDownEvent(object sender, AxCVDISPLAYLib._DCVdisplayEvents_MouseDownEvent e)
        {
            // With no handler assigned the click is ignored; the arguments carry no camera data,
            // so a handler tells displays apart by the sender.
            if (this.ClickSelected != null)
            {
                this.ClickSelected(this, new EventArgs());
            }
        }
    }

    #region " EVENT ARGS CLASS "
    public class MaxiDisplayEventArgs : System.EventArgs
    {
        public int CameraIndex { get; set; }
        public bool RecordingOn { get; set; }
    }

    #endregion
}
