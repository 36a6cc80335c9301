namespace Gecko
{
    using System;
    using System.Windows.Forms;
    using LogicNP.CryptoLicensing;
    using System.Collections;

    internal static class GeckoLicManager
    {
        public const String GeckoValidationKey = "YOUR_VALIDATION_KEY";
        public const String evalcode = "YOUR_EVALUATION_LICENSE_CODE";
                       
        private static int m_nMaxCams = 2;
        private static bool m_bDatabase = false;
        private static bool m_bPhotex = false;
        private static bool m_bLicensed = false;        
        private static bool m_bEvaluation = false;
        public static string m_szCompany = "Unregistered";
        public static string m_szProject = "Unlicensed";
        public static string m_szUser = "Unlicensed";

        // Licensed Features
        private enum MyFeatures
        {
            Standard = 1,
            Professional = 2,   //Reserved
            Enterprise = 3,     //Reserved

            //Product Level 2 Features
            FourChannel = 4,

            //Add on Features
            Database = 5,
            Photex = 6,
            EightChannel = 7
        }

        #region Public Methods

        /// <summary>
        /// Reloads the registry licence and resets every cached flag; always returns true, even
        /// when unlicensed.
        /// </summary>
        public static bool RefreshLicInfo()
        {
            // Create the CryptoLicense component and set its properties.
            CryptoLicense cryptoLicense = new GeckoCryptoLicense();
            cryptoLicense.ValidationKey = GeckoValidationKey;
            cryptoLicense.StorageMode = LicenseStorageMode.StoreOnRegistry;

            // Try to load the license, each time validating it against the specified validation key.
            if (cryptoLicense.Load() == false)
            {
                //License not saved to registry, inject our evaluation code
                cryptoLicense.LicenseCode = evalcode;

                //Mark as evaluation
                m_szCompany = "None";
                // Evaluation text is built here and again below, so both paths show the same day
                // count.
                m_szProject = "Evaluation Day " + cryptoLicense.CurrentUsageDays.ToString() + " of " + cryptoLicense.MaxUsageDays.ToString();
                m_szUser = "Unregistered";

                //Save now as evaluation license is installed
                cryptoLicense.Save();
            } 
            

            // Load succeeded?
            if (cryptoLicense.Status == LicenseStatus.Loaded)
            {
                // Licensed stays true for evaluation licences; callers must also check
                // IsEvaluation.
                m_bLicensed = true;

                if (cryptoLicense.IsEvaluationLicense() == true)
                {

                    //Mark as evaluation
                    m_szCompany = "None";
                    m_szProject = "Evaluation Day " + cryptoLicense.CurrentUsageDays.ToString() + " of " + cryptoLicense.MaxUsageDays.ToString();
                    m_szUser = "Unregistered";
                    m_bEvaluation = true;                    
                }
                else
                {
                    //Get License data

                    Hashtable data = cryptoLicense.ParseUserData("#");

                    // Missing keys in the user data give null strings, not defaults.
                    m_szCompany = (data["Company"]) as string;
                    m_szProject = (data["Project"]) as string;
                    m_szUser = (data["User"]) as string;
                    
                    m_bEvaluation = false;                    
                }
            }
            else
            {
                //License load filed, set to unlicensed
                m_szCompany = "Unregistered";
                m_szProject = "Unlicensed";
                m_szUser = "Unregistered";

                // Unlicensed means zero cameras, overriding the default of two.
                m_nMaxCams = 0;
                m_bDatabase = false;
                m_bPhotex = false;
                m_bLicensed = false;
                m_bEvaluation = false;

                // Early return skips feature checks, so nothing from a failed licence leaks into
                // the cached state.
                cryptoLicense.Dispose();
                return true;
            }


            // Check/set the license options.

            //Default is standard 
            m_nMaxCams = 2;
            
            //If features present---Only show highest avail
            if (cryptoLicense.IsFeaturePresentEx((int)MyFeatures.Standard))
            {
                // Checks run from lowest to highest tier so the last match wins; Standard alone
                // lowers the default of two to one.
                m_nMaxCams = 1;
            }
            if (cryptoLicense.IsFeaturePresentEx((int)MyFeatures.FourChannel))
            {
                m_nMaxCams = 4;
            }
            if (cryptoLicense.IsFeaturePresentEx((int)MyFeatures.EightChannel))
            {
                // EightChannel grants 16 cameras, matching Constant.MAXIMUM_CAMERAS rather than
                // the feature name.
                m_nMaxCams = 16;
            }

            
            // Reset before checking so a refresh after a downgrade clears the add-on.
            m_bDatabase = false;
            if (cryptoLicense.IsFeaturePresentEx((int)MyFeatures.Database))
            {
                m_bDatabase = true;
            }

            m_bPhotex = false;
            if (cryptoLicense.IsFeaturePresentEx((int)MyFeatures.Photex))
            {
                m_bPhotex = true;
            }


            //Clean up
            cryptoLicense.Dispose();


            return true;
        }


        /// <summary>
        /// Returns "No code" unless a registry licence loads, since the machine code is read from a
        /// loaded licence.
        /// </summary>
        public static string GetMachineCodeString()
        {
            string szMachineCode = "No code";

            // Create the CryptoLicense component and set its properties.
            CryptoLicense cryptoLicense = new GeckoCryptoLicense();
            cryptoLicense.ValidationKey = GeckoValidationKey;
            cryptoLicense.StorageMode = LicenseStorageMode.StoreOnRegistry;

            // Try to load the license, each time validating it against the specified validation key.
            if (cryptoLicense.Load() == true)
            {
                // Load succeeded.
                szMachineCode = cryptoLicense.GetLocalMachineCodeAsString();
            }

            //Clean up
            cryptoLicense.Dispose();

            return szMachineCode;


        }

        /// <summary>
        /// Validates a licence file and copies it into the registry, where RefreshLicInfo reads it;
        /// the file itself is left unchanged.
        /// </summary>
        public static bool LoadLic(string szFilename)
        {
            // Create the CryptoLicense component and set its properties.
            CryptoLicense cryptoLicense = new GeckoCryptoLicense();
            cryptoLicense.ValidationKey = GeckoValidationKey;
            cryptoLicense.StorageMode = LicenseStorageMode.StoreOnFile;
            cryptoLicense.FileStoragePath = szFilename;

            // Try to load the license from the file specified in the FileStoragePath 
            // property, each time validating it against the specified validation key.
            if (cryptoLicense.Load() == true)
            {
                // Load succeeded, save now
                cryptoLicense.StorageMode = LicenseStorageMode.StoreOnRegistry;
                cryptoLicense.Save();


                // Failure shows no message; the caller gets only the false result.
                MessageBox.Show("Success: License opened and Saved to Registry");

                cryptoLicense.Dispose();

                return true;
            }

            cryptoLicense.Dispose();

            return false;
        }



        //CheckLic shows rights message if not licensed or in evaluation
        public static bool CheckLic()
        {
            // Refresh first so the checks below use current registry state.
            RefreshLicInfo();

            //If not licensed or is evaluation, do rights
            //otherwise pass thru
            if (IsLicensed())
            {
                // Evaluation users see the About dialog but still pass the check.
                if (IsEvaluation())
                {
                    About aboutDlg = new About();
                    aboutDlg.ShowDialog();
                }
            }
            else  //Not Licensed
            {                
                About aboutDlg = new About();
                aboutDlg.ShowDialog();
            }

            return IsLicensed();
        }

        

        /// <summary>
        /// Modal dialog; returns only after the user closes it.
        /// </summary>
        private static void ShowMachineCode(string machinecode)
        {
            // Say something to the user.
            FormMachineCode fmd = new FormMachineCode();
            fmd.tbCode.Text = machinecode;
            fmd.ShowDialog();
        }


        //Simple accessors
        public static int MaxCams()
        {
            return m_nMaxCams;
        }

        public static bool Database()
        {
            return m_bDatabase;
        }

        public static bool Photex()
        {
            return m_bPhotex;
        }


        public static bool IsLicensed()
        {
            return m_bLicensed;
        }

        public static bool IsEvaluation()
        {
            return m_bEvaluation;
        }

        #endregion
    }
}
