/*
 * Lets the user pick a Bayer pattern, saves the choice to settings and exposes it through
 * BayerMode. The dropdown follows the owner's camera availability.
 */
using System;
using System.Windows.Forms;
using Gecko;
using Gecko.Properties;
using BufferManager = Gecko.BufferManager;

namespace Gecko.CameraSetupCustomControls
{
    public partial class ColourConversion : CameraSetupBase
    {

        private int m_nBayerMode;


        public ColourConversion()
        {
            InitializeComponent();
        }

        public ColourConversion(Form1 ownerForm1, int sortPriority):base(ownerForm1,sortPriority)
        {
            InitializeComponent();

            // A stored value outside 0 to 4 makes the ComboBox throw. Setting the index usually
            // fires SelectedIndexChanged, and the next line covers both cases.
            comboBayer.SelectedIndex = Settings.Default.nBayerMode;
            m_nBayerMode = comboBayer.SelectedIndex;

            ownerForm1.cameraAvailable += OwnerForm1OnCameraAvailable;

        }

        private void OwnerForm1OnCameraAvailable(bool available)
        {
            comboBayer.Enabled = available;
        }

        private void comboBayer_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_nBayerMode = comboBayer.SelectedIndex;
            Settings.Default.nBayerMode = comboBayer.SelectedIndex;
        }

        /// <summary>
        /// Returns the dropdown index: 0 means no conversion, and 1 to 4 follow the item order RG,
        /// GR, BG, GB.
        /// </summary>
        public int BayerMode()
        {
            return m_nBayerMode;
        }
      
    }//end class
}//end namespace
