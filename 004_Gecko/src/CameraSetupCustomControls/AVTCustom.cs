/*
 * Hosts three camera actions for its owning window. Zeroing timestamps and resetting the iris are
 * passed on to that window, and the auto-load checkbox mirrors a stored user setting.
 */
using System;
using System.Windows.Forms;
using Gecko;
using Gecko.Properties;
using BufferManager = Gecko.BufferManager;

namespace Gecko.CameraSetupCustomControls
{
    public partial class AVTCustom : CameraSetupBase
    {
        public AVTCustom()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The base constructor stores the owner and sort priority. If reading the setting fails,
        /// the failure is ignored and the checkbox keeps its designer default of unchecked.
        /// </summary>
        public AVTCustom(Form1 ownerForm1, int sortPriority) :base(ownerForm1,sortPriority)
        {
            InitializeComponent();
            try
            {
                cbAutoLoadDefault.Checked = Settings.Default.bAutoLoadDefaultSet;
            }
            catch
            {
                //Unimportant failure
            }
        }


        private void btnResetTimestamps_Click(object sender, EventArgs e)
        {
            // Controls built with the parameterless constructor have no owner, so the click does
            // nothing.
            if (OwnerForm1 == null)
            {
                return;
            }
            OwnerForm1.ResetTimeStamps();
        }

        private void btnResetIris_Click(object sender, EventArgs e)
        {
            if (OwnerForm1 == null)
            {
                return;
            }
            OwnerForm1.ResetIris();
        }

        private void cbAutoLoadDefault_CheckedChanged(object sender, EventArgs e)
        {
            Settings.Default.bAutoLoadDefaultSet = cbAutoLoadDefault.Checked;
        }
    }
}
