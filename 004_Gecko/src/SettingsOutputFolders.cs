/*
 * Holds one output folder path per camera channel, seeds each from the application's default
 * folder setting, and stores them as XML in a Gecko folder under the user's application data. The
 * nOutputFolderMode setting picks between the single default folder (0) and the per-channel paths
 * (1); GetPathList and VerifyFolder branch on it, while GetPath and SetPath work on the
 * per-channel array directly. LoadSettings replaces the whole stored value, so paths set before a
 * successful load are discarded. SaveSettings writes the current array back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;


namespace Gecko
{
    public class SettingsOutputFolders
    {
        private FolderSettingData FolderSettings;
        public SettingsOutputFolders()
        {
            // Every slot starts with the default path, so an instance that is never loaded still
            // has a path for each channel.
            FolderSettings.szPaths = new string[Constant.MAXIMUM_CAMERAS];
            for (int i = 0; i < Constant.MAXIMUM_CAMERAS; i++)
            {
                FolderSettings.szPaths[i] = Gecko.Properties.Settings.Default.szDefaultFolderPath;
            }
        }

        /// <summary>
        /// Falls back to the default folder when the channel is at or past the array length. With
        /// four slots, channel 4 returns the default. A negative channel or a null slot throws
        /// inside the try, and the default is returned then as well.
        /// </summary>
        public string GetPath(int nChannel)
        {
            string szPath = Gecko.Properties.Settings.Default.szDefaultFolderPath;
            try
            {
                if (nChannel < FolderSettings.szPaths.Length)
                {
                    szPath = String.Copy(FolderSettings.szPaths[nChannel]);
                }
            }
            catch
            {
                
            }
            return szPath;
        }

        public List<string> GetPathList()
        {
            List<string> szSrc = new List<string>();
            // Any mode other than 0 or 1 returns an empty list.
            if (Gecko.Properties.Settings.Default.nOutputFolderMode == 0)
            {
                szSrc.Add(String.Copy(Gecko.Properties.Settings.Default.szDefaultFolderPath));
            }
            else if (Gecko.Properties.Settings.Default.nOutputFolderMode == 1)
            {
                foreach (string szPath in FolderSettings.szPaths)
                {
                    szSrc.Add(String.Copy(szPath));
                }
            }
            return szSrc;
        }

        /// <summary>
        /// An out-of-range channel or a null source throws and is ignored, which leaves the array
        /// unchanged.
        /// </summary>
        public void SetPath(int nChannel, string szSrc)
        {
            try
            {
                FolderSettings.szPaths[nChannel] = String.Copy(szSrc);
            }
            catch
            {

            }
        }
      
        public SettingsOutputFolders(SettingsOutputFolders src)
        {
            // Gives this instance its own array before copying, so later SetPath calls do not
            // touch the source.
            FolderSettings.szPaths = new string[Constant.MAXIMUM_CAMERAS];
            Copy(src);
        }

        public void Copy(SettingsOutputFolders szSrc)
        {
            // Using the shorter length lets arrays of different sizes copy without index errors.
            // Slots past that length keep their current values.
            int nLen = Math.Min(szSrc.FolderSettings.szPaths.Length,FolderSettings.szPaths.Length);

            for (int i = 0; i < nLen; i++)
            {                
                // Null source slots are skipped, so the destination keeps its existing path there.
                if (szSrc.FolderSettings.szPaths[i] != null)
                {
                    FolderSettings.szPaths[i] = String.Copy(szSrc.GetPath(i));
                }
            }
        }

        public bool LoadSettings()
        {
            try
            {
                XmlSerializer writer = new XmlSerializer(FolderSettings.GetType());
                String szPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\Gecko";

                // A missing folder returns false without logging, and the current paths stay in
                // place.
                if (!Directory.Exists(szPath))
                {
                    return (false);
                }

                using (StreamReader sr = new StreamReader(szPath + "\\OutputPathSettings.xml"))
                {
                    FolderSettingData LoadedSettings;
                    LoadedSettings = (FolderSettingData)writer.Deserialize(sr);
                    // Assigned only after deserializing succeeds. On any exception the previous
                    // paths remain and the error is logged.
                    this.FolderSettings = LoadedSettings;
                    sr.Close();
                }
            }
            catch (Exception e)
            {
                EventLogger.LogMsg("Exception caught in LoadSettings:" + e.Message, EventLogger.EVENTTYPE.ERROR);
                return (false);
            }

            return true;
        }
       
        public bool SaveSettings()
        {
            try
            {               
                XmlSerializer mySerializer = new XmlSerializer(FolderSettings.GetType());

                String szPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\Gecko";
                if (!Directory.Exists(szPath))
                {
                    // Creating the folder lets the first save succeed on a fresh profile.
                    Directory.CreateDirectory(szPath);
                }

                using (StreamWriter myWriter = new StreamWriter(szPath + "\\OutputPathSettings.xml"))
                {
                    mySerializer.Serialize(myWriter, FolderSettings);
                    myWriter.Close();
                }
             
            }
            catch (System.Exception e)
            {
                // Save failures are shown to the user, while load failures are only logged.
                MessageBox.Show("A problem occured whilst attempting to save the folder path settings:" + e.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// A channel of -1 checks every slot, and any other value checks only its own slot. A
        /// channel outside the array matches no slot and returns true. Mode 0 ignores the channel.
        /// The check stops at the first null slot (which gives no message) or at the first missing
        /// folder.
        /// </summary>
        public bool VerifyFolder(int nChannel)
        {
            if (Gecko.Properties.Settings.Default.nOutputFolderMode == 0)
            {
                if (!Directory.Exists(Gecko.Properties.Settings.Default.szDefaultFolderPath))
                {
                    MessageBox.Show("The default output video folder does not exist.  Please change settings and try again.", "Output Folder Problem", MessageBoxButtons.OK);
                    return false;
                }
            }
            else
            {
                try
                {
                    if (FolderSettings.szPaths == null)
                        return false;

                    for (int i = 0; i < FolderSettings.szPaths.Length; i++)
                    {
                        if (nChannel == i || nChannel == -1)
                        {
                            if (FolderSettings.szPaths[i] == null)
                                return false;

                            if (!Directory.Exists(String.Copy(FolderSettings.szPaths[i])))
                            {
                                // Adding one shows cameras numbered from one.
                                MessageBox.Show(string.Format("The output video folder for Camera{0} does not exist.  Please change settings and try again.", i + 1), "Output Folder Problem", MessageBoxButtons.OK);
                                return false;
                            }

                        }
                    }
                }
                catch
                {
                    return false;
                }

               
            }
            return true;
        }

    }
}
