/*
 * Shows four radio buttons that map to group numbers, None to -1 and A, B and C to 0, 1 and 2, and
 * raises SelectedGroupChanged with a CameraGroupArgs when the user picks one. SetGroup selects a
 * button from code with _UpdateUI set, so that choice is not reported back.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;


namespace Gecko
{    
    public partial class ctrlGroup : UserControl
    {
        /// <summary>
        /// A public delegate field rather than an event; subscribers receive the args typed as
        /// EventArgs and cast them to CameraGroupArgs.
        /// </summary>
        public EventHandler SelectedGroupChanged;

        /// <summary>
        /// True only while SetGroup is changing the buttons.
        /// </summary>
        bool _UpdateUI = false;
        

        /// <summary>
        /// Carries the chosen group number, -1 for none or 0 to 2.
        /// </summary>
        public class CameraGroupArgs : EventArgs
        {
            public CameraGroupArgs(int current)
            {
                SelectedGroup = current;                
            }

            public int SelectedGroup { get; private set; }
        }

        public ctrlGroup()
        {
            InitializeComponent();
            this.Tag = 49;
        }

        public void SetGroup(int CameraGroup)
        {
            _UpdateUI = true;
            // Numbers other than -1 to 2 change nothing. Checking one button unchecks the others
            // in the group box, and the CheckedChanged events from both are skipped through
            // _UpdateUI.
            switch (CameraGroup)
            {
                case -1:                    
                    rbNoGroup.Checked = true;
                    break;
                case 0:
                    rbGroupA.Checked = true;
                    break;
                case 1:
                    rbGroupB.Checked = true;
                    break;
                case 2:
                    rbGroupC.Checked = true;
                    break;
            }
            _UpdateUI = false;
        }

        private void rbNoGroup_CheckedChanged(object sender, EventArgs e)
        {
            // Skips changes made by SetGroup and the button being unchecked, so only the group
            // chosen is reported; the same check guards every button below.
            if (_UpdateUI || !rbNoGroup.Checked)
                return;

            if (SelectedGroupChanged != null)
            {
                SelectedGroupChanged(this, new CameraGroupArgs((int)-1));
            }            
        }       

        private void rbGroupA_CheckedChanged(object sender, EventArgs e)
        {
            if (_UpdateUI || !rbGroupA.Checked)
                return;

            if (SelectedGroupChanged != null)
            {
                // Group A is reported as 0, B as 1 and C as 2.
                SelectedGroupChanged(this, new CameraGroupArgs((int)0));
            }
        }

        private void rbGroupB_CheckedChanged(object sender, EventArgs e)
        {
            if (_UpdateUI || !rbGroupB.Checked)
                return;

            if (SelectedGroupChanged != null)
            {
                SelectedGroupChanged(this, new CameraGroupArgs((int)1));
            }
        }

        private void rbGroupC_CheckedChanged(object sender, EventArgs e)
        {
            if (_UpdateUI || !rbGroupC.Checked)
                return;

            if (SelectedGroupChanged != null)
            {
                SelectedGroupChanged(this, new CameraGroupArgs((int)2));
            }
        }

    }
}
