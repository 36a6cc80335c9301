/*
 * Lets the user pick a digital IO device type, switch it on or off, and choose the lines used for
 * the record trigger input, the recording-status and health-status outputs and the numeric-name
 * input range, storing each choice in application settings. Load restores the device type and
 * these choices from settings, creating a device through DigIO_Base.CreateDigIO when none was
 * passed in, then fills the line combos from the device's line counts. Every handler returns
 * before writing settings or touching the device while m_InitialUpdate is true, so the values set
 * during loading neither reconfigure the device nor re-save. Once the device is active, a 50 ms
 * timer polls it and repaints the LED images, and settings are saved when the form closes.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Gecko
{
    partial class FormDigitalIO : Form
    {
        /// <summary>
        /// Current device; every method checks it for null because it stays null when creation
        /// fails, including after a failed device type change.
        /// </summary>
        DigIO_Base m_IO = null;
        protected CameraControl m_CamCtrl;

        /// <summary>
        /// True from construction until Load finishes on either path; it stops the change handlers
        /// acting on values the form sets itself.
        /// </summary>
        bool m_InitialUpdate = true;

        /// <summary>
        /// IO may be null, in which case Load creates a device for the saved type.
        /// </summary>
        public FormDigitalIO( DigIO_Base IO, CameraControl CurrentCamCtrl )
        {
            InitializeComponent();

            m_IO = IO;
            m_CamCtrl = CurrentCamCtrl;
            m_InitialUpdate = true;
        }

        /// <summary>
        /// Pass back a reference to the current input device
        /// </summary>
        /// <param name="IOdevice"></param>
        public void GetCurrentIODevice( ref DigIO_Base IOdevice )
        {
            // Returns the form's current device, which differs from the one given to the
            // constructor after the user changes device type.
            IOdevice = m_IO;
        }

        /// <summary>
        /// Set the current input device
        /// </summary>
        /// <param name="IOdevice"></param>
        public void SetCurrentIODevice( DigIO_Base IOdevice )
        {
            // Only swaps the reference; the previous device is not deinitialised and the line
            // combos are not refilled here.
            m_IO = IOdevice;
        }

        private void FormDigitalIO_Load(object sender, EventArgs e)
        {
            // An out-of-range saved index makes SelectedIndex throw, so the first device type is
            // used instead; the four listed types accept 0 to 3.
            try
            {
                comboDigitalIODeviceType.SelectedIndex = Properties.Settings.Default.nDigIODeviceType;
            }
            catch
            {
                comboDigitalIODeviceType.SelectedIndex = 0;
            }

            // A device is only created here when the caller did not supply one.
            if ( m_IO == null )
            {
                DigIO_Base.CreateDigIO( out m_IO, m_CamCtrl );
            }

            // With no device, the controls that would drive it are disabled, but the device type
            // combo stays usable.
            if ( m_IO == null )
            {
                cbEnableDigIO.Enabled = false;
                comboDigCtrl0.Enabled = false;
                comboDigIOOutputRec.Enabled = false;
                comboDigIOOutputHealth.Enabled = false;
                cbNameFromDigIO.Enabled = false;
                // Cleared here as well, so the user can still pick a device type that works.
                m_InitialUpdate = false;
                return;
            }

            cbEnableDigIO.Enabled = true;
            comboDigCtrl0.Enabled = true;
            comboDigIOOutputRec.Enabled = true ;
            comboDigIOOutputHealth.Enabled = true;
            cbNameFromDigIO.Enabled = true;

            // Taken from the device rather than from the bDigIOInvertTrigger setting that
            // cbInvert_CheckedChanged writes.
            cbInvert.Checked = m_IO.m_bInvertInput;

            // Checking the box here does not call Init because its handler is suppressed; the
            // device keeps whatever state it already had.
            if ( Properties.Settings.Default.nDigitalIOMode > 0 )
                cbEnableDigIO.Checked = true;

            if ( Properties.Settings.Default.nDigIONameFromIO )
                cbNameFromDigIO.Checked = true;
            else
                cbNameFromDigIO.Checked = false;

            // Combos are filled before the LED update, which starts the polling timer if the
            // device is already active.
            PopulateLineSelectCombos();
            UpdateGUI_LEDs();

            // Cleared last so that every selection made above stays suppressed.
            m_InitialUpdate = false;
        }

        private void FormDigitalIO_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The timer is stopped first so no tick polls the device while the form closes.
            timerUpdateUI.Enabled = false;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Fill the line selection combo boxes from the device and select the saved lines
        /// </summary>
        private void PopulateLineSelectCombos()
        {
            // Clears the designer's placeholder items too, so with no device all five combos are
            // left empty.
            comboDigCtrl0.Items.Clear();
            comboDigIOOutputRec.Items.Clear();
            comboDigIOOutputHealth.Items.Clear();
            comboDigIOInputTitleStartBit.Items.Clear();
            comboDigIOInputTitleEndBit.Items.Clear();

            if ( m_IO == null )
                return;

            try
            {
                // The trigger combo needs at least one input line; with none it is disabled and
                // its saved selection is skipped below.
                if ( m_IO.NumInputLines() > 0 )
                {
                    for ( int iLine = 0; iLine < m_IO.NumInputLines(); iLine++ )
                    {
                        string szTemp = "Line " + iLine.ToString();
                        comboDigCtrl0.Items.Add( szTemp );
                    }
                    comboDigCtrl0.Enabled = true;
                }
                else
                    comboDigCtrl0.Enabled = false;

                if ( m_IO.NumInputLines() > 2 )
                {
                    for ( int iLine = 0; iLine < m_IO.NumInputLines(); iLine++ )
                    {
                        string szTemp = "Line " + iLine.ToString();
                        comboDigIOInputTitleStartBit.Items.Add( szTemp );
                        comboDigIOInputTitleEndBit.Items.Add( szTemp );
                    }
                    cbNameFromDigIO.Enabled = true;
                }
                else
                    cbNameFromDigIO.Enabled = false;


                // The recording-status output needs at least one output line.
                if ( m_IO.NumOutputLines() > 0 )
                {
                    for ( int iLine = 0; iLine < m_IO.NumOutputLines(); iLine++ )
                    {
                        string szTemp = "Line " + iLine.ToString();
                        comboDigIOOutputRec.Items.Add( szTemp );
                    }
                    comboDigIOOutputRec.Enabled = true;
                }
                else
                    comboDigIOOutputRec.Enabled = false;

                if ( m_IO.NumOutputLines() > 1 )
                {
                    for ( int iLine = 0; iLine < m_IO.NumOutputLines(); iLine++ )
                    {
                        string szTemp = "Line " + iLine.ToString();
                        comboDigIOOutputHealth.Items.Add( szTemp );
                    }
                    comboDigIOOutputHealth.Enabled = true;
                }
                else
                    comboDigIOOutputHealth.Enabled = false;
            }
            catch
            {

            }



            // Setting SelectedIndex fires each combo's handler; during Load these return early,
            // but after a device type change they pass the saved lines to the new device and
            // re-save them. An out-of-range saved index jumps to the catch, skipping the
            // assignments after it.
            try
            {
                if ( comboDigCtrl0.Enabled )
                {
                        comboDigCtrl0.SelectedIndex = Properties.Settings.Default.nDigIOInputLine;
                }

                if ( comboDigIOOutputRec.Enabled )
                {
                        comboDigIOOutputRec.SelectedIndex = Properties.Settings.Default.nDigtIOOutLine;
                }


                if ( comboDigIOOutputHealth.Enabled )
                {
                        comboDigIOOutputHealth.SelectedIndex = Properties.Settings.Default.nDigIOHealthLine;
                }

                // Setting Checked fires cbNameFromDigIO_CheckedChanged only when the value
                // changes, and that handler then sets the range combos' Enabled to match.
                if ( cbNameFromDigIO.Enabled )
                {
                    comboDigIOInputTitleStartBit.Enabled = true;
                    comboDigIOInputTitleEndBit.Enabled = true;
                    cbNameFromDigIO.Checked = Properties.Settings.Default.nDigIONameFromIO;
                    comboDigIOInputTitleStartBit.SelectedIndex = Properties.Settings.Default.nDigIONameStartLine;
                    comboDigIOInputTitleEndBit.SelectedIndex = Properties.Settings.Default.nDigIONameEndLine;
                }
            }
            catch
            {
                // Only combos that hold lines can fall back to the first one.
                if ( comboDigCtrl0.Enabled )
                    comboDigCtrl0.SelectedIndex = 0;
                // The name range combos get no fallback, so they keep whatever selection they had.
                if ( comboDigIOOutputRec.Enabled )
                    comboDigIOOutputRec.SelectedIndex = 0;
                if ( comboDigIOOutputHealth.Enabled )
                    comboDigIOOutputHealth.SelectedIndex = 0;
            }

           
        }

        /// <summary>
        /// Fired at 20Hz (50ms timer) to update UI elements
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timerUpdateUI_Tick( object sender, EventArgs e )
        {
            // Runs only after UpdateGUI_LEDs has enabled the timer, which it does once the device
            // is active.
            UpdateUI_IO_Lines();
        }

        /// <summary>
        /// Update the status of the IO LEDs and record buttons to show state controls etc
        /// </summary>
        private void UpdateUI_IO_Lines()
        {
            // While the device is inactive the LEDs keep their last images.
            if ( m_IO == null )
                return;

            if ( !m_IO.IsActive() )
                return;

            // Inputs and outputs are refreshed before the trigger and output flags below are read.
            m_IO.UpdateDI();
            m_IO.UpdateDO();

            // Image 1 is the green light and 0 the off light in imageListLED; image 2, red, is
            // used only for the enable button.
            btnLine0.ImageIndex = ( m_IO.TriggerState ) ? 1 : 0;

            btnOPLineRec.ImageIndex = ( m_IO.m_bOutputStateRec ) ? 1 : 0;
            btnOPLineHealth.ImageIndex = ( m_IO.m_bOutputStateHealth ) ? 1 : 0;

            // Shows 0 whenever numeric naming is off on the device.
            if ( m_IO.m_bNumericNameActive )
                lblNumericName.Text = m_IO.m_nNumericName.ToString();
            else
                lblNumericName.Text = "0";
        }

        /// <summary>
        /// Update state of IO human interface and LEDs etc.
        /// </summary>
        private void UpdateGUI_LEDs()
        {
            // Checked before the device, so with IO switched off the status reads as not active
            // even when no device exists.
            if ( Properties.Settings.Default.nDigitalIOMode == 0 )
            {
                lblDigIOStatus.Text = "IO not active";
                cbEnableDigIO.ImageIndex = 0;
                return;
            }

            // IO switched on but no device: red light, and the enable button is disabled so it
            // cannot be toggled.
            if ( m_IO == null )
            {
                lblDigIOStatus.Text = "No IO initialised.";
                cbEnableDigIO.ImageIndex = 2;
                cbEnableDigIO.Enabled = false;
                return;
            }

            // Inactive device: a missing library gets a fixed message, any other failure shows the
            // device's own status text; both show red.
            if ( !m_IO.IsActive() )
            {
                if ( m_IO.m_bDLLNotFound )
                {
                    lblDigIOStatus.Text = "IO library not found.";
                    cbEnableDigIO.ImageIndex = 2;
                    return;
                }
    
                lblDigIOStatus.Text = m_IO.m_szStatusMessage;
                cbEnableDigIO.ImageIndex = 2;
                return;
            }
            else
            {
                // The timer is not stopped when IO is later disabled; ticks then return early
                // because the device is inactive.
                if ( m_IO.IsActive() )
                {
                    cbEnableDigIO.ImageIndex = 1;
                    lblDigIOStatus.Text = m_IO.m_szStatusMessage;
                    timerUpdateUI.Enabled = true;
                }
            }

        }

        /// <summary>
        /// Message handler to enable digital IO
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbEnableDigIO_CheckedChanged( object sender, EventArgs e )
        {
            if ( m_InitialUpdate )
                return;

            // Enabling stores mode 1 and calls Init only on a device that exists and is not
            // already active; disabling stores mode 0 and always calls DeInit on an existing
            // device.
            if ( cbEnableDigIO.Checked )
            {
                Properties.Settings.Default.nDigitalIOMode = 1;
                if ( m_IO != null )
                {
                    if ( !m_IO.IsActive() )
                    {
                        this.Cursor = Cursors.WaitCursor;
                        m_IO.Init();
                    }
                }
            }
            else
            {
                Properties.Settings.Default.nDigitalIOMode = 0;
                if ( m_IO != null )
                {
                    this.Cursor = Cursors.WaitCursor;
                    m_IO.DeInit();
                }
            }
            // Restores the cursor after either path.
            this.Cursor = Cursors.Default;

            UpdateGUI_LEDs();
        }

        /// <summary>
        /// Change the type of IO class in use
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboDigitalIODeviceType_SelectedIndexChanged( object sender, EventArgs e )
        {
            if ( m_InitialUpdate )
                return;

            // Unchecking cbEnableDigIO here fires its handler, which stores mode 0 and skips
            // DeInit because m_IO is already null; after a type change IO is off until the user
            // enables it again.
            if ( m_IO != null )
            {
                m_IO.DeInit();
                m_IO = null;
                cbEnableDigIO.Checked = false;
            }

            // The new type index is stored before CreateDigIO is called.
            Properties.Settings.Default.nDigIODeviceType = comboDigitalIODeviceType.SelectedIndex;

            DigIO_Base newIO;

            // On failure m_IO stays null and the combos keep the previous device's lines; on
            // success the combos are refilled and saved lines reapplied.
            if ( DigIO_Base.CreateDigIO( out newIO, m_CamCtrl ) )
            {
                m_IO = newIO;
                cbEnableDigIO.Enabled = true;
                PopulateLineSelectCombos();
            }
        }

        /// <summary>
        /// Select which input lines to use on the device 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboDigCtrl0_SelectedIndexChanged( object sender, EventArgs e )
        {
            if ( m_InitialUpdate )
                return;

            if ( m_IO == null )
                return;

            // A false return leaves the saved setting unchanged; on success the stored value is
            // read back from the device, not from the combo.
            if ( !m_IO.SetTriggerLine( comboDigCtrl0.SelectedIndex ) )
            {
                MessageBox.Show( "Unable to set the input line requested." );
                return;
            }

            Properties.Settings.Default.nDigIOInputLine = m_IO.m_nTriggerInputChannel;
        }

        /// <summary>
        /// Select which lines to use for recording state control.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboDigIOOutput_SelectedIndexChanged( object sender, EventArgs e )
        {
            if ( m_InitialUpdate )
                return;

            if ( m_IO == null )
                return;

            // Same pattern as the trigger line: the setting is written only if the device accepts
            // the line.
            if ( !m_IO.SetRecordingLine( comboDigIOOutputRec.SelectedIndex ) )
            {
                MessageBox.Show( "Unable to set the output line requested." );
                return;
            }

            Properties.Settings.Default.nDigtIOOutLine = m_IO.m_nRecOutputChannel;

        }

        /// <summary>
        /// Select which lines to use to tell bin or other device that we are healthy.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboDigIOOutputHealth_SelectedIndexChanged( object sender, EventArgs e )
        {
            if ( m_InitialUpdate )
                return;

            if ( m_IO == null )
                return;

            // Same pattern for the health output line.
            if ( !m_IO.SetHealthStatusLine( comboDigIOOutputHealth.SelectedIndex ) )
            {
                MessageBox.Show( "Unable to set the output line requested." );
                return;
            }

            Properties.Settings.Default.nDigIOHealthLine = m_IO.m_nHealthOutputChannel;
        }

        private void cbInvert_CheckedChanged( object sender, EventArgs e )
        {
            if ( m_InitialUpdate )
                return;

            if ( m_IO == null )
                return;

            // Written straight to the device field, with no Set method to reject it.
            m_IO.m_bInvertInput = cbInvert.Checked;
            Properties.Settings.Default.bDigIOInvertTrigger = m_IO.m_bInvertInput;
        }

        private void cbNameFromDigIO_CheckedChanged( object sender, EventArgs e )
        {
            // Runs before the guard so the range controls follow the checkbox during Load as well.
            comboDigIOInputTitleStartBit.Enabled = cbNameFromDigIO.Checked;
            comboDigIOInputTitleEndBit.Enabled = cbNameFromDigIO.Checked;
            lblNumericName.Enabled = cbNameFromDigIO.Checked;

            if ( m_InitialUpdate )
                return;

            // Saved even when there is no device to apply it to.
            Properties.Settings.Default.nDigIONameFromIO = cbNameFromDigIO.Checked;

            if ( m_IO == null )
                return;

            m_IO.SetNumericNameActive( Properties.Settings.Default.nDigIONameFromIO );
        }

        /// <summary>
        /// The start index for the bits to be used to read in numeric name 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboDigIOInputTitleStartBit_SelectedIndexChanged( object sender, EventArgs e )
        {
            if ( m_InitialUpdate )
                return;

            if ( m_IO == null )
                return;

            // Start and end lines are set independently; any check of their order is left to the
            // device.
            if ( !m_IO.SetNameStartLine( comboDigIOInputTitleStartBit.SelectedIndex ) )
            {
                MessageBox.Show( "Unable to set the input name start line requested." );
                return;
            }

            Properties.Settings.Default.nDigIONameStartLine = m_IO.m_nNameInputChannelStart;
        }

        // The end index for the bits to be used to read in the numeric name
        private void comboDigIOInputTitleEndBit_SelectedIndexChanged( object sender, EventArgs e )
        {
            if ( m_InitialUpdate )
                return;

            if ( m_IO == null )
                return;

            // On success the device's stored end line, not the combo index, is saved.
            if ( !m_IO.SetNameEndLine( comboDigIOInputTitleEndBit.SelectedIndex ) )
            {
                MessageBox.Show( "Unable to set the input name end line requested." );
                return;
            }

            Properties.Settings.Default.nDigIONameEndLine = m_IO.m_nNameInputChannelEnd;
        }
        
    }
}
