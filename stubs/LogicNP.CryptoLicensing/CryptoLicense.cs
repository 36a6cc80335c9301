// Stand-in for LogicNP CryptoLicensing (LogicNP.CryptoLicensing.dll), written for this project.
// It holds no verification at all: no licence code ever validates, nothing is saved, no evaluation is granted,
// so Status never becomes Loaded and the program stays unlicensed.
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;

namespace LogicNP.CryptoLicensing
{
    public enum LicenseStorageMode { StoreOnRegistry, StoreOnFile }

    public enum LicenseStatus { NotLoaded, Loaded, InvalidSignature }

    public class CryptoLicense : IDisposable
    {
        LicenseStatus status = LicenseStatus.NotLoaded;
        string licenseCode;

        public string ValidationKey { get; set; }
        public LicenseStorageMode StorageMode { get; set; }
        public string FileStoragePath { get; set; }
        public LicenseStatus Status => status;
        public int CurrentUsageDays => 0;
        public int MaxUsageDays => 0;

        // A code given here cannot be verified, so it is marked invalid.
        public string LicenseCode
        {
            get => licenseCode;
            set { licenseCode = value; status = string.IsNullOrEmpty(value) ? LicenseStatus.NotLoaded : LicenseStatus.InvalidSignature; }
        }

        // Nothing is ever stored, so there is nothing to load.
        public bool Load() { status = LicenseStatus.NotLoaded; return false; }

        // Only a validated licence is saved; none ever is.
        public bool Save() => status == LicenseStatus.Loaded;

        public bool IsEvaluationLicense() => false;

        public bool IsFeaturePresentEx(int feature) => false;

        // An unvalidated licence carries no user data.
        public Hashtable ParseUserData(string separator) => new Hashtable();

        // Machine code: a hash of the machine name, unless a subclass supplies its own bytes.
        public virtual byte[] GetLocalMachineCode()
        {
            using (SHA1 sha = SHA1.Create())
                return sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName));
        }

        public string GetLocalMachineCodeAsString() => Convert.ToBase64String(GetLocalMachineCode());

        public void Dispose() { }
    }
}
