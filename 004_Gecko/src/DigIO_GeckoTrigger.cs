/*
 * Drives a Phidgets InterfaceKit as a two-input, one-output trigger device. Init creates and opens
 * a single kit shared by all instances, attaches the attach, detach, error and input-change
 * handlers, waits briefly for the hardware, and loads line settings. Trigger levels arrive mainly
 * through the InputChange event, which feeds the base trigger handling. No polling thread is
 * started here, though UpdateDI can read the input directly. The event handlers keep
 * m_szStatusMessage current.
 */
using Phidgets;
using Phidgets.Events;
using System;

namespace Gecko
{
    class DigIO_GeckoTrigger : DigIO_Base
    {
        /// <summary>
        /// Static, so one kit is shared by every instance, and DeInit on any instance closes it for
        /// all of them.
        /// </summary>
        static InterfaceKit ifKit = null;


        #region Constructors
        public DigIO_GeckoTrigger()
            : base()
        {
            m_nInputs = 2;
            m_nOutputs = 1;
            m_IOType = DigIOType.Gecko_USB;
        }

        public DigIO_GeckoTrigger(DigIOTrigDelegate callback)
            : base(callback)
        {
        }
        #endregion Constructors

        #region Control

        public override bool Init()
        {

            if (this.IsActive())
            {
                return true;
            }

            #region Initialiase The Hardware

            try
            {
                // When a kit already exists, Init returns true without attaching handlers, loading
                // settings or marking this instance active.
                if (ifKit != null)
                {
                    return true;
                }

                ifKit = new InterfaceKit();

            }
            catch (System.DllNotFoundException exx)
            {
                m_szStatusMessage = "Unable to find the Trigger DLL.";
                EventLogger.LogMsg("Gecko IO:" + exx.Message, EventLogger.EVENTTYPE.ERROR);
                return false;
               
            }
            catch (System.EntryPointNotFoundException exx)
            {
                m_szStatusMessage = "Wrong entry point in Trigger DLL.";
                EventLogger.LogMsg("Gecko IO:" + exx.Message, EventLogger.EVENTTYPE.ERROR);
               
                return false;
            }
            catch (System.BadImageFormatException exx)
            {
                m_szStatusMessage = "Incorrect x86/x64 Trigger DLL.";
                EventLogger.LogMsg("Gecko IO:" + exx.Message, EventLogger.EVENTTYPE.ERROR);
                return false;
            }
            catch (System.Exception ex)
            {
                m_szStatusMessage = "Problem initialising Trigger.";
                EventLogger.LogMsg("Gecko IO:" + ex.Message, EventLogger.EVENTTYPE.ERROR);
                // Exception! Possibly serial number missing, or driver not installed, or another program with the usb device open.
              
                return false;
            }
            #endregion Initialiase The Hardware

            #region Open the device and attach the events

            // Attach event handlers for devices
            try
            {
                // The handlers are attached before open, so they receive events from the moment
                // the device is opened.
                ifKit.Attach += new AttachEventHandler(ifKit_Attach);
                ifKit.Detach += new DetachEventHandler(ifKit_Detach);
                ifKit.Error += new ErrorEventHandler(ifKit_Error);

                // Attach event handler for sensor data. This transmission sends a singletask
                // send event (behaves like a digital input)
                 ifKit.InputChange += new InputChangeEventHandler(ifKit_InputChange);
                 ifKit.open();
                 // A device not attached within 250 ms throws, and Init fails with the kit closed
                 // again, so a later Init opens it anew.
                 ifKit.waitForAttachment(250); // Wait 250mS for Attach event, then assume timeout and Throw PhidgetException
                
                 // The status reflects attachment, but Init goes on to succeed in both cases.
                 if (ifKit.Attached == false)
                 {
                    m_szStatusMessage = "No device";
                 }
                 else
                 {
                    m_szStatusMessage = "Running";
                 }
           }
            catch (PhidgetException phidgetExept)
            {
                // The status message carries the library's own description of the failure.
                m_szStatusMessage = "Error:" + phidgetExept.Description;
                ifKit.close();
                ifKit = null;

                return false;
            }

        #endregion Open the device and attach the events

            #region Load Settings

            // If any setting read throws, the defaults below apply, and the poll period keeps
            // whatever value it held before the failure.
            try
            {
                // The setting is a rate in Hz, converted as in the base constructors.
                m_SleepTimeMilliSec = Math.Max(1, 1000 / Properties.Settings.Default.nNodeCheckPollRate); // convert Hz to ms, at least 1 ms.
                m_bInvertInput = Properties.Settings.Default.bDigIOInvertTrigger;
                m_nRecOutputChannel = Properties.Settings.Default.nDigtIOOutLine;

                m_nTriggerInputChannel = Properties.Settings.Default.nDigIOInputLine;
            }
            catch
            {
                m_bInvertInput = false;
                m_nRecOutputChannel = 0;
                m_nTriggerInputChannel = 0;
            }
            #endregion Load Settings

            // All ok, we are now active
            m_bActive = true;
            return (true);
        }

        public override void DeInit()
        {
            // Clears the active flag first, so UpdateDI, UpdateDO and SetDO return early from then
            // on, even while the kit is being closed.
            m_bActive = false;

            if (ifKit != null)
            {
                ifKit.close();
                ifKit = null;
                m_szStatusMessage = "Not active";
            }
        }

        public override void UpdateDI()
        {
            if (!IsActive())
                return;

            if (ifKit != null)
            {
                if (ifKit.Attached != false)
                {
                    // Reads the level directly from the kit. Because UpdateTriggerState acts only
                    // on change, a read that agrees with the last InputChange event has no effect.
                    UpdateTriggerState(ifKit.inputs[m_nTriggerInputChannel]);
                }
            }
        }

        public override void UpdateDO()
        {
            if (!IsActive())
                return;

            if (ifKit != null)
            {
                if (ifKit.Attached != false)
                {
                }
            }
        }

       
        public override void SetDO(ushort line, bool nState)
        {
            if (!IsActive())
                return;

            if (line < 0)
                return;
            if (line >= m_nOutputs)
                return;

            try
            {
                if (ifKit != null)
                {
                    if (ifKit.Attached != false)
                    {

                        // Library exceptions from this write are logged below and leave the device
                        // active.
                        ifKit.outputs[line] = nState;
                    }
                }
            }
            catch (Exception ex)
            {
                // Uh oh no access.
                EventLogger.LogMsg("Gecko IO SetDO exception:" + ex.Message, EventLogger.EVENTTYPE.ERROR);
            }
        }

        #endregion Control
        #region Event handlers

        /// <summary>
        /// If the kit attaches before Init sets m_bActive, this reports Device Found, and Init's
        /// own status assignment then sets Running.
        /// </summary>
        void ifKit_Attach(object sender, AttachEventArgs e)
        {
            if (IsActive())
            {
                m_szStatusMessage = "Running";
            }
            else
            {
                m_szStatusMessage = "Device Found";
            }
        }

        /// <summary>
        /// Reports Disconnected whether active or not. The active flag stays set, so UpdateDI and
        /// SetDO rely on the Attached check to skip the kit.
        /// </summary>
        void ifKit_Detach(object sender, DetachEventArgs e)
        {
            if (IsActive())
            {
                m_szStatusMessage= "Disconnected";
            }
            else
            {
                m_szStatusMessage = "Disconnected";
            }
        }

        void ifKit_Error(object sender, ErrorEventArgs e)
        {
            
            m_szStatusMessage = "Device Error";
        }

        /// <summary>
        /// Events for lines other than the configured trigger line are ignored. This handler does
        /// not check IsActive, so input changes seen during Init, before the flag is set, already
        /// update the trigger state.
        /// </summary>
        void ifKit_InputChange(object sender, InputChangeEventArgs e)
        {
            if( e.Index == m_nTriggerInputChannel)
            {
                UpdateTriggerState(e.Value);
            }
        }


        #endregion Event Handlers


    }
}
