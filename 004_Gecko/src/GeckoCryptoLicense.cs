/*
 * Supplies the machine code that the CryptoLicensing license is bound to. It prefers the processor
 * identifier reported by WMI and falls back to the library's own machine code when that lookup
 * throws or yields nothing.
 */
namespace Gecko
{
    using System;
    using System.Text;
    using LogicNP.CryptoLicensing;
    using System.Management;
    


    public class GeckoCryptoLicense : CryptoLicense
    {
        #region Public Methods

        public override Byte[] GetLocalMachineCode()
        {
            Byte[] b = null;
            
            try
            {
                b = GetCPUId();
            }
            catch
            {
                // Nothing
            }
            // An exception from the WMI query leaves b null, so both failure paths reach the
            // base-class fallback.
            if (b == null || b.Length == 0)
            {
                b = base.GetLocalMachineCode();
            }

            return b;
        }

        #endregion

        #region Methods

        internal static Byte[] GetCPUId()
        {
            Byte[] b = null;

            ManagementClass managementClass = new
                System.Management.ManagementClass("Win32_Processor");
            foreach (ManagementObject obj in managementClass.GetInstances())
            {
                string sMachineCode = obj.Properties["ProcessorId"].Value.ToString();
                // Only the first processor with a non-empty identifier is used, and later
                // instances are ignored.
                if (sMachineCode != null && sMachineCode.Length > 0)
                {
                    b = Encoding.UTF8.GetBytes(sMachineCode);
                    break;
                }
            }

            return b;
        }

        #endregion
    }
}
