/*
 * Detects whether the FIPS algorithm policy blocks MD5 by creating an MD5 provider. The fix turns
 * that policy off by writing 0 to its Enabled value under the local machine Lsa key.
 */
using System;
using System.Security.Cryptography;
using garriTra.Toolbox.Models;
using Microsoft.Win32;

namespace garriTra.Toolbox.ViewModels
{
    public class FixEncryption : FixItemInfo
    {
        private const string SubKey = @"SYSTEM\CurrentControlSet\Control\Lsa\FipsAlgorithmPolicy\";
        private const string KeyName = "Enabled";
        public override FixType CheckFixType => FixType.Encryption;

        internal override void Check()
        {
            try
            {
                // On .NET Framework this constructor throws when FIPS mode is enforced, so
                // reaching the next line means MD5 is usable.
                var md5 = new MD5CryptoServiceProvider();
                md5.Initialize();
                Status = StatusType.Success;
            }
            catch (Exception ex)
            {
                Information = ex.ToString();
                Status = StatusType.Repairable;
            }
        }

        internal override void ExecuteFixCommand()
        {
            try
            {
                // Opening a local machine key for writing needs administrator rights; a denial
                // throws and the catch reports Failed with the exception text.
                using (var subKey = Registry.LocalMachine.OpenSubKey(SubKey, true))
                {
                    subKey?.SetValue(KeyName, 0, RegistryValueKind.DWord);
                }
                Status = StatusType.Success;
            }
            catch (Exception ex)
            {
                Information = ex.ToString();
                Status = StatusType.Failed;
            }
        }
    }
}
