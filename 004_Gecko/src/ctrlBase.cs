/*
 * Base user control that stores camera connection and recording flags and calls an overridable
 * hook after each change, so derived controls react by overriding CameraConnectedChangedEvent or
 * CameraRecordingChangedEvent. Handlers passed to the constructors are kept in protected fields
 * for derived controls to use with ControlDataEventArgs, and the Set methods do nothing unless
 * overridden.
 */
using System;
using System.Windows.Forms;

namespace Gecko
{
    public class ctrlBase : UserControl
    {
        #region Public Variables

        /// <summary>
        /// Write-only; the field is set before the hook runs, so an override already sees the new
        /// value.
        /// </summary>
        public bool CameraConnected
        {
            set
            {
                _cameraConnected = value;

                CameraConnectedChangedEvent();
            }
        }

        public bool CameraRecording
        {
            set
            {
                _cameraRecording = value;

                CameraRecordingChangedEvent();
            }
        }

        #endregion

        /// <summary>
        /// Carries one or two untyped values; with the one-argument constructor Value2 stays null.
        /// </summary>
        public class ControlDataEventArgs : EventArgs
        {
            public ControlDataEventArgs(object value1)
            {
                Value1 = value1;
            }

            public ControlDataEventArgs(object value1, object value2)
            {
                Value1 = value1;
                Value2 = value2;
            }

            public object Value1 { get; private set; }
            public object Value2 { get; private set; }
        }
        #region Protected Variables

        protected EventHandler<ControlDataEventArgs> ControlValueChangedHandler;
        protected EventHandler<ControlDataEventArgs> ConfigurationHandler;

        protected bool _cameraConnected;
        protected bool _cameraRecording;
        protected bool _suppresscallback;

        #endregion

        #region Constructor

        protected ctrlBase(EventHandler<ControlDataEventArgs> valueChangeHandler)
        {
            ControlValueChangedHandler = valueChangeHandler;
        }

        protected ctrlBase(EventHandler<ControlDataEventArgs> valueChangeHandler, EventHandler<ControlDataEventArgs> ConfigHandler)
        {
            ControlValueChangedHandler = valueChangeHandler;
            ConfigurationHandler = ConfigHandler;
        }

        /// <summary>
        /// Replaces any configuration handler given to the two-handler constructor; passing null
        /// clears it.
        /// </summary>
        public void SetAutoConfigurationHandler(EventHandler<ControlDataEventArgs> ConfigHandler)
        {
            ConfigurationHandler = ConfigHandler;
        }

        /// <summary>
        /// Leaves both handlers null; only the configuration handler can be set later, through
        /// SetAutoConfigurationHandler.
        /// </summary>
        protected ctrlBase() : base() { }

        #endregion

        #region Public Methods

        /// <summary>
        /// The default does nothing; derived controls override these to apply a value, limits or a
        /// name.
        /// </summary>
        public virtual void SetValue(object newValue)
        {
        }

        public virtual void SetMinimum(object newMin)
        {
        }

        public virtual void SetMaximum(object newMax)
        {
        }

        public virtual void SetCustomName(string newName)
        {
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Empty hooks; the property setters call them on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        protected virtual void CameraConnectedChangedEvent() { }

        protected virtual void CameraRecordingChangedEvent() { }
        #endregion
    }
}
