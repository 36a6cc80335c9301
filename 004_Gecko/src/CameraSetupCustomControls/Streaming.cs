/*
 * Start and stop buttons for streaming from all of the owner's grabbers. As with the snap panel,
 * Init must be called to attach the owner and load the startup checkbox. The owner's camera
 * availability enables Start. Each click swaps which button is enabled and raises
 * eventStreamStateChanged for listeners.
 */
using System;
using System.Windows.Forms;
using Gecko;
using Gecko.Properties;
using BufferManager = Gecko.BufferManager;

namespace Gecko.CameraSetupCustomControls
{
    public partial class Streaming : CameraSetupBase
    {
        public delegate void StreamStateChanged(bool bStarted);
        /// <summary>
        /// Carries true after streaming starts and false after it stops.
        /// </summary>
        public event StreamStateChanged eventStreamStateChanged;

        public Streaming()
        {
            InitializeComponent();
        }

        public void Init(Form1 ownerForm1, int sortPriority)
        {
            // Setting Checked can fire CheckedChanged, which saves the same value back to
            // settings.
            cbAcqOnStartup.Checked = Settings.Default.bAcqOnStartup;
            ownerForm1.cameraAvailable += OwnerForm1OnCameraAvailable;
            OwnerForm1 = ownerForm1;
            Tag = sortPriority;
        }

        private void OwnerForm1OnCameraAvailable(bool available)
        {
            btnStartAcq.Enabled = available;
        }

        private void cbAcqOnStartup_CheckedChanged(object sender, EventArgs e)
        {
            Settings.Default.bAcqOnStartup = cbAcqOnStartup.Checked;
        }


        private void btnStartAcq_Click(object sender, EventArgs e)
        {
            //
            // protect against the eventual case where the form
            // isn't initalised properly somehow
            //
            if (OwnerForm1 == null)
            {
                return;
            }

            // Start needs the owner's first camera entry; without it nothing is toggled and no
            // event fires.
            if (OwnerForm1.m_RInfo[0] != null)
            {
                OwnerForm1.ToggleAllGrabbers(true, true);

                btnStartAcq.Enabled = false;
                btnStopAcq.Enabled = true;

                //Callback - square away streaming buttons
                if (eventStreamStateChanged != null)
                {
                    eventStreamStateChanged.Invoke(true);
                }
            }
        }

        private void btnStopAcq_Click(object sender, EventArgs e)
        {
            //
            // protect against the eventual case where the form
            // isn't initalised properly somehow
            //
            if (OwnerForm1 == null)
            {
                return;
            }

           // Stop skips the camera-entry check. Once an owner is set, it always stops the
           // grabbers, swaps the buttons and raises the event.
           OwnerForm1.ToggleAllGrabbers(false, false);

                btnStartAcq.Enabled = true;
                btnStopAcq.Enabled = false;

                //Callback - square away streaming buttons
                if (eventStreamStateChanged != null)
                {
                    eventStreamStateChanged.Invoke(false);
                }
        }
    }//end class
}//end namespace
