using System.Configuration;

namespace GeckoPlayer.Properties
{
    /// <summary>
    /// User settings, written by FormSettings and saved per user, with their defaults.
    /// </summary>
    internal sealed partial class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// One shared instance, wrapped for access from more than one thread.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        // Mono saves a setting still at its default as empty (and reads it back so): set each one before saving.
        public override void Save()
        {
            foreach (SettingsProperty p in Properties) this[p.Name] = this[p.Name];
            base.Save();
        }

        /// <summary>
        /// This is the AVI frame rate and the divisor of 1000000 in the header. It must be
        /// positive, because 0 throws DivideByZeroException.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("25")]
        public int DefaultFrameRate
        {
            get { return (int)this["DefaultFrameRate"]; }
            set { this["DefaultFrameRate"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool EnterQuickPreviewOnLoad
        {
            get { return (bool)this["EnterQuickPreviewOnLoad"]; }
            set { this["EnterQuickPreviewOnLoad"] = value; }
        }

        /// <summary>
        /// This is read on each attempt to close, so a change applies at once.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool BlockFormClosing
        {
            get { return (bool)this["BlockFormClosing"]; }
            set { this["BlockFormClosing"] = value; }
        }

        /// <summary>
        /// This is read when the window is created. The context menu toggles the menu without
        /// writing this setting.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool MenuVisibleOnStartup
        {
            get { return (bool)this["MenuVisibleOnStartup"]; }
            set { this["MenuVisibleOnStartup"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool StartMaximised
        {
            get { return (bool)this["StartMaximised"]; }
            set { this["StartMaximised"] = value; }
        }

        /// <summary>
        /// This is read at start and again after the settings dialog closes.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool GroupListEnabled
        {
            get { return (bool)this["GroupListEnabled"]; }
            set { this["GroupListEnabled"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool TranscodeConvert24bpp
        {
            get { return (bool)this["TranscodeConvert24bpp"]; }
            set { this["TranscodeConvert24bpp"] = value; }
        }
    }
}
