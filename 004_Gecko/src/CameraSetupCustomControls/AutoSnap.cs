/*
 * Start and stop buttons for sequential snapping across the owner's cameras. Init must be called
 * after construction, because the parameterless constructor leaves no owner and every click then
 * returns early. The owner's camera availability enables Start. Each successful click swaps which
 * button is enabled and raises eventSnapStateChanged so listeners can update their own buttons.
 */
using System;
using System.Windows.Forms;
using Gecko;
using Gecko.Properties;
using BufferManager = Gecko.BufferManager;

namespace Gecko.CameraSetupCustomControls
{
    public partial class AutoSnap : CameraSetupBase
    {
        public delegate void SnapStateChanged(bool bStarted);
        /// <summary>
        /// Raised with true after snapping starts and false after it stops, but only when the
        /// owner's first camera entry exists.
        /// </summary>
        public event SnapStateChanged eventSnapStateChanged;


        public AutoSnap()
        {
            InitializeComponent();
        }

 

        public void Init(Form1 ownerForm1, int sortPriority)
        {
            // Loading the stored value can fire CheckedChanged, which writes the same value back.
            // Calling Init twice would subscribe the availability handler twice.
            cbAutosnapOnStartup.Checked = Settings.Default.bAutoSnapOnStartup;
            ownerForm1.cameraAvailable += OwnerForm1OnCameraAvailable;
            OwnerForm1 = ownerForm1;
            Tag = sortPriority;
        }

        private void OwnerForm1OnCameraAvailable(bool available)
        {
            // Only Start follows availability; Stop keeps whatever state the last click left.
            btnStartAutoSnap.Enabled = available;
        }

        private void btnStartAutoSnap_Click(object sender, EventArgs e)
        {
            //
            // protect against the eventual case where the form
            // isn't initalised properly somehow
            //
            if (OwnerForm1 == null)
            {
                return;
            }

            // With no first camera entry nothing changes: the buttons stay as they are and no
            // event fires.
            if (OwnerForm1.m_RInfo[0] != null)
            {
                EventLogger.LogMsg("Starting Sequential snap", EventLogger.EVENTTYPE.INFO);
                OwnerForm1.ToggleAllAutosnap(true);
                btnStartAutoSnap.Enabled = false;
                btnStopAutoSnap.Enabled = true;

                //Callback - square away streaming buttons
                if (eventSnapStateChanged != null)
                {
                    eventSnapStateChanged.Invoke(true);
                }
            }
        }

        private void btnStopAutoSnap_Click(object sender, EventArgs e)
        {
            //
            // protect against the eventual case where the form
            // isn't initalised properly somehow
            //
            if (OwnerForm1 == null)
            {
                return;
            }

            if (OwnerForm1.m_RInfo[0] != null)
            {
                EventLogger.LogMsg("Stopping Sequential snap", EventLogger.EVENTTYPE.INFO);
                OwnerForm1.ToggleAllAutosnap(false);

                btnStartAutoSnap.Enabled = true;
                btnStopAutoSnap.Enabled = false;

                //Callback - square away streaming buttons
                if (eventSnapStateChanged != null)
                {
                    eventSnapStateChanged.Invoke(false);
                }
            }
        }


        private void cbAutosnapOnStartup_CheckedChanged(object sender, EventArgs e)
        {
            Settings.Default.bAutoSnapOnStartup = cbAutosnapOnStartup.Checked;
        }


    }//end class
}//end namespace
