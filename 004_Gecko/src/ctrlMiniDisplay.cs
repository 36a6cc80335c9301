/*
 * Shows one camera's image in a small display control, with a title, a group tag, a recording
 * banner and three buttons. The camera index and group come from the constructor or from
 * SetCameraGroup, and on Load they set the "CamN" title and the "(A)"-"(C)" tag. User actions
 * become events whose arguments are a MiniDisplayEventArgs holding the camera index and the
 * checkbox state. Toggling the record checkbox raises RecordingStateChange, the full button raises
 * FullscreenChange, and the Select button or a title click raises MainscreenChange.
 * SetRecordingButton sets the checkbox from code while bUIUpdate stops that change from coming
 * back as RecordingStateChange.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Gecko
{
    public partial class ctrlMiniDisplay : UserControl
    {
        int CameraIndex = 0;
        int CameraGroup = -1;
        /// <summary>
        /// Is true only while SetRecordingButton runs; the CheckedChanged handler reads it to tell
        /// code changes from user clicks.
        /// </summary>
        bool bUIUpdate = false;

        // events
        public event EventHandler RecordingStateChange;

        /// <summary>
        /// Declared as EventHandler, so handlers must cast the arguments to MiniDisplayEventArgs to
        /// read the camera index.
        /// </summary>
        public event EventHandler FullscreenChange;
        public event EventHandler MainscreenChange;

        public ctrlMiniDisplay(int Camera, int Group)
        {
            this.CameraIndex = Camera;
            this.CameraGroup = Group;

            this.InitializeComponent();
        }

        public ctrlMiniDisplay(int Camera)
        {
            this.CameraIndex = Camera;
            this.CameraGroup = -1;

            this.InitializeComponent();
        }

        public ctrlMiniDisplay()
        {
            this.InitializeComponent();

            CameraIndex = 0;
            CameraGroup = -1;
        }

        public void SetTitle(string sztitle)
        {
            this.lblMiniDispTitle.Text = sztitle;
        }

        private void ctrlMiniDisplay_Load(object sender, EventArgs e)
        {
            int n = CameraIndex + 1;
            // Overwrites the title every time, so a SetTitle call made before Load does not last;
            // index 0 yields "Cam1".
            lblMiniDispTitle.Text = "Cam" + n.ToString();

            UpdateGroupTitle();
        }

        public void SetImage(Cvb.Image.IMG Img)
        {
            if (Img == null)
            {
                m_CVdisplayMini.Image = 0;
                m_CVdisplayMini.Refresh();
                return;
            }
            m_CVdisplayMini.Image = Img;
            m_CVdisplayMini.Refresh();
        }

        public void RefreshDisplay()
        {
            m_CVdisplayMini.Refresh();
        }

        public void EnableRecordingButton(bool bEnable)
        {
            cbMiniDispRecEnable.Enabled = bEnable;
        }

        public void SetCameraGroup(int nGroup)
        {
            // Can be called before or after Load; the group label is updated at once.
            this.CameraGroup = nGroup;

            UpdateGroupTitle();
        }

        private void UpdateGroupTitle()
        {
            // Maps 0, 1 and 2 to A, B and C; any other value, including the default -1, hides the
            // label and resets it to "(-)".
            switch (CameraGroup)
            {
                case 0:
                    lblGroup.Visible = true;
                    lblGroup.Text = "(A)";
                    break;
                case 1:
                    lblGroup.Visible = true;
                    lblGroup.Text = "(B)";
                    break;
                case 2:
                    lblGroup.Visible = true;
                    lblGroup.Text = "(C)";
                    break;
                default:
                    lblGroup.Visible = false;
                    lblGroup.Text = "(-)";
                    break;
            }
        }

        public void SetRecordingButton(bool State)
        {
            // Must be set before Checked changes, because a WinForms CheckBox raises
            // CheckedChanged while the assignment runs; without it the owner's own call would come
            // back to it as RecordingStateChange.
            bUIUpdate = true;
            cbMiniDispRecEnable.Checked = State;
            // Index 1 picks the lit LED image from ImListLED and 0 the unlit one.
            cbMiniDispRecEnable.ImageIndex = cbMiniDispRecEnable.Checked ? 1 : 0;
            lblRecording.Visible = State;
            bUIUpdate = false;
        }

        public bool RecordingOn()
        {
            return cbMiniDispRecEnable.Checked;
        }

        private void cbMiniDispRecEnable_CheckedChanged(object sender, EventArgs e)
        {
            // Leaves here when the change came from SetRecordingButton rather than from the user.
            if (bUIUpdate)
            {
                return;
            }

            if (this.RecordingStateChange != null)
            {
                MiniDisplayEventArgs mDea = new MiniDisplayEventArgs();
                // Carries the new checked state after the user's toggle.
                mDea.RecordingOn = cbMiniDispRecEnable.Checked;
                mDea.CameraIndex = this.CameraIndex;
                this.RecordingStateChange(this, mDea);
            }
        }

        private void btnMiniDispToFull_Click(object sender, EventArgs e)
        {
            if (this.FullscreenChange != null)
            {
                MiniDisplayEventArgs mDea = new MiniDisplayEventArgs();
                // Reports the current recording state alongside the request; the checkbox itself
                // is not changed.
                mDea.RecordingOn = cbMiniDispRecEnable.Checked;
                mDea.CameraIndex = this.CameraIndex;
                this.FullscreenChange(this, mDea);
            }

        }

        private void btnMiniDispToMain_Click(object sender, EventArgs e)
        {
            if (MainscreenChange != null)
            {
                MiniDisplayEventArgs mDea = new MiniDisplayEventArgs();
                mDea.RecordingOn = cbMiniDispRecEnable.Checked;
                mDea.CameraIndex = this.CameraIndex;
                this.MainscreenChange(this, mDea);
            }
        }

        private void lblMiniDispTitle_Click(object sender, EventArgs e)
        {
            // A title click raises the same event, with the same arguments, as the Select button.
            if (MainscreenChange != null)
            {
                MiniDisplayEventArgs mDea = new MiniDisplayEventArgs();
                mDea.RecordingOn = cbMiniDispRecEnable.Checked;
                mDea.CameraIndex = this.CameraIndex;
                this.MainscreenChange(this, mDea);
            }
        }
    }

    #region " EVENT ARGS CLASS "
    public class MiniDisplayEventArgs : System.EventArgs
    {
        public int CameraIndex { get; set; }
        public bool RecordingOn { get; set; }
    }

    #endregion
}
