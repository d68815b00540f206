/*
 * Tests run the toolbox fixes against the registry. Each test writes the keys or values a fix
 * looks at, calls Check and, where there is one, the fix command, then reads back Status,
 * Solution, Information or the registry. The cleanup in finally removes what was written even when
 * an assertion fails, so leftover values cannot change a later Check. The registry and file paths
 * these tests use are process-wide, so each test sets up and tears down its own state.
 */
using System;
using System.IO;
using System.Linq;
using garriTra.Core;
using garriTra.Core.ViewModels;
using garriTra.Toolbox.Models;
using garriTra.Toolbox.Properties;
using garriTra.Toolbox.ViewModels;
using Microsoft.Win32;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// The repair tool's (003) checks and repairs on Mono's registry, a file store (HKCU under the home
    /// folder, HKLM under /etc/mono, one tree for both views); each test removes what it wrote.
    /// </summary>
    public class ToolboxTests
    {
        /// <summary>
        /// The add-in's own key in PowerPoint's add-in list, named by its ProgId.
        /// </summary>
        private const string AddinKey = @"Software\Microsoft\Office\PowerPoint\AddIns\" + ThisAddinRegistry.ProgId;

        /// <summary>
        /// Passing false means no exception is raised when the key is already gone.
        /// </summary>
        private static void DeleteTree(RegistryKey root, string subKey) => root.DeleteSubKeyTree(subKey, false);

        [Fact]
        public void The_list_holds_one_entry_per_fix_in_FixType_order()
        {
            var items = new CommonViewModel().FixItems;

            // FixItems must match the enum's declared order one for one, so every FixType needs an
            // item in that same position.
            Assert.Equal(Enum.GetValues(typeof(FixType)).Cast<FixType>().ToArray(), items.Select(item => item.CheckFixType).ToArray());
        }

        [Fact]
        public void ComAddIn_is_repairable_until_the_fix_sets_LoadBehavior_3()
        {
            // LoadBehavior is written as a DWord 2, which the check reports as repairable. Check
            // is called again after the fix so that the status comes from the registry and not
            // from the command.
            using (var key = Registry.CurrentUser.CreateSubKey(AddinKey))
                key.SetValue("LoadBehavior", 2, RegistryValueKind.DWord);
            try
            {
                var fix = new FixComAddIn();
                fix.Check();
                Assert.Equal(StatusType.Repairable, fix.Status);

                fix.FixCommand.Execute(null);
                fix.Check();

                Assert.Equal(StatusType.Success, fix.Status);
                // A DWord value reads back as a boxed int, which is why it is compared with 3.
                using (var key = Registry.CurrentUser.OpenSubKey(AddinKey))
                    Assert.Equal(3, key.GetValue("LoadBehavior"));
            }
            finally
            {
                DeleteTree(Registry.CurrentUser, AddinKey);
            }
        }

        [Fact]
        public void TrustAddIn_fix_clears_RequireAddinSig_of_the_installed_versions_only()
        {
            // Only the 16.0 security key is created, so only that version counts as installed. The
            // 15.0 key being absent afterwards shows the fix did not create keys for other
            // versions.
            const string security = @"Software\Microsoft\Office\16.0\PowerPoint\Security";
            using (var key = Registry.CurrentUser.CreateSubKey(security))
                key.SetValue("RequireAddinSig", 1, RegistryValueKind.DWord);
            try
            {
                var fix = new FixTrustAddIn();
                fix.Check();
                Assert.Equal(StatusType.Repairable, fix.Status);

                fix.FixCommand.Execute(null);
                fix.Check();

                Assert.Equal(StatusType.Success, fix.Status);
                Assert.Null(Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Office\15.0\PowerPoint\Security"));
            }
            finally
            {
                DeleteTree(Registry.CurrentUser, @"Software\Microsoft\Office\16.0");
            }
        }

        [Fact]
        public void InstallDirectory_needs_both_path_and_version()
        {
            var fix = new FixInstallDirectory();
            // Set deletes the value when given null, ignoring a value that is already missing, and
            // otherwise writes it as a string. CreateSubKey makes sure the key exists in both
            // cases.
            void Set(string name, string value)
            {
                using (var key = Registry.CurrentUser.CreateSubKey(fix.SubKey))
                    if (value == null) key.DeleteValue(name, false); else key.SetValue(name, value);
            }
            try
            {
                Set("Path", "C:\\lorneRix");
                Set("Version", null);
                fix.Check();
                Assert.Equal(StatusType.Failed, fix.Status);
                Assert.Equal(Resources.Toolbox_DownloadiSlide, fix.Solution);

                Set("Version", "5.1.0");
                fix.Check();
                Assert.Equal(StatusType.Success, fix.Status);
                // Information is built from both values, the path and then the version.
                Assert.Equal("Installed in C:\\lorneRix, version 5.1.0", fix.Information);
            }
            finally
            {
                // Only the two values are removed; the key at fix.SubKey itself stays.
                Set("Path", null);
                Set("Version", null);
            }
        }

        /// <summary>
        /// The rows sit on each side of the threshold: one below it fails, and the value itself and
        /// one above succeed.
        /// </summary>
        [Theory]
        [InlineData(378388, StatusType.Failed)]
        [InlineData(378389, StatusType.Success)]
        [InlineData(528040, StatusType.Success)]
        public void DotNetFramework_needs_release_378389(int release, StatusType expected)
        {
            const string ndp = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full";
            using (var key = Registry.LocalMachine.CreateSubKey(ndp))
                key.SetValue("Release", release, RegistryValueKind.DWord);
            try
            {
                var fix = new FixDotNetFramework();
                fix.Check();
                Assert.Equal(expected, fix.Status);
            }
            finally
            {
                // The whole setup tree is removed, not just the key the test wrote into.
                DeleteTree(Registry.LocalMachine, @"SOFTWARE\Microsoft\NET Framework Setup");
            }
        }

        /// <summary>
        /// Same boundary pattern: a lower build fails, while the exact version and a later one
        /// pass.
        /// </summary>
        [Theory]
        [InlineData("10.0.50903", StatusType.Failed)]
        [InlineData("10.0.60724", StatusType.Success)]
        [InlineData("10.0.60833", StatusType.Success)]
        public void VisualStudioToolsForOffice_needs_version_10_0_60724(string version, StatusType expected)
        {
            const string vsto = @"SOFTWARE\Microsoft\VSTO Runtime Setup\v4R";
            using (var key = Registry.LocalMachine.CreateSubKey(vsto))
                key.SetValue("Version", version);
            try
            {
                var fix = new FixVisualStudioToolsForOffice();
                fix.Check();
                Assert.Equal(expected, fix.Status);
            }
            finally
            {
                DeleteTree(Registry.LocalMachine, @"SOFTWARE\Microsoft\VSTO Runtime Setup");
            }
        }

        [Fact]
        public void VisualCPlusPlus2010_needs_both_runtimes()
        {
            // Each product key gets a version value. With only one key present, the check fails
            // and offers the no-runtime text as its solution; with both present, it succeeds.
            const string products = @"SOFTWARE\Classes\Installer\Products\";
            using (var key = Registry.LocalMachine.CreateSubKey(products + "1926E8D15D0BCE53481466615F760A7F"))
                key.SetValue("Version", "10.0.40219");
            try
            {
                var fix = new FixVisualCPlusPlus2010();
                fix.Check();
                Assert.Equal(StatusType.Failed, fix.Status);
                Assert.Equal(Resources.Toolbox_NoVCPlusPlus, fix.Solution);

                using (var key = Registry.LocalMachine.CreateSubKey(products + "1D5E3C0FEDA1E123187686FED06E995A"))
                    key.SetValue("Version", "10.0.40219");
                fix.Check();
                Assert.Equal(StatusType.Success, fix.Status);
            }
            finally
            {
                DeleteTree(Registry.LocalMachine, @"SOFTWARE\Classes\Installer");
            }
        }

        [Fact]
        public void MicrosoftOffice_without_PowerPoint_fails()
        {
            // Nothing is written here, so the check reads whatever the registry store holds. The
            // test relies on no PowerPoint being registered there and expects the no-Office text
            // as Information.
            var fix = new FixMicrosoftOffice();
            fix.Check();

            Assert.Equal(StatusType.Failed, fix.Status);
            Assert.Equal(Resources.Toolbox_NoOffice, fix.Information);
        }

        [Fact]
        public void Encryption_checks_MD5_and_the_fix_turns_the_FIPS_policy_off()
        {
            const string fips = @"SYSTEM\CurrentControlSet\Control\Lsa\FipsAlgorithmPolicy";
            using (var key = Registry.LocalMachine.CreateSubKey(fips))
                key.SetValue("Enabled", 1, RegistryValueKind.DWord);
            try
            {
                // The status is Success both before and after the fix, so only the registry value
                // shows that the command ran: it changes Enabled from 1 to 0.
                var fix = new FixEncryption();
                fix.Check();
                Assert.Equal(StatusType.Success, fix.Status);

                fix.FixCommand.Execute(null);

                Assert.Equal(StatusType.Success, fix.Status);
                using (var key = Registry.LocalMachine.OpenSubKey(fips))
                    Assert.Equal(0, key.GetValue("Enabled"));
            }
            finally
            {
                DeleteTree(Registry.LocalMachine, @"SYSTEM\CurrentControlSet\Control\Lsa");
            }
        }

        [Fact]
        public void RegAsm_fix_registers_the_addin_beside_the_program_through_RegAsm()
        {
            var assemblyFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "garriTra.dll");
            // Unregistering first makes the check report Repairable whatever earlier runs left
            // behind.
            RegAsm.Program.Main(new[] { "/unregister", assemblyFilePath });
            var fix = new FixRegAsm();
            fix.Check();
            Assert.Equal(StatusType.Repairable, fix.Status);
            try
            {
                // The command sets Status and Information itself; Check afterwards confirms the
                // result from the registry.
                fix.FixCommand.Execute(null);

                Assert.Equal(StatusType.Success, fix.Status);
                Assert.Contains("register com add-in successfully.", fix.Information);
                fix.Check();
                // The COM class's InprocServer32 default value must start with the loader's path
                // in the program folder, and the add-in key must carry the product name as
                // FriendlyName.
                Assert.Equal(StatusType.Success, fix.Status);
                // The add-in class is loaded through the shim beside the program.
                using (var server = Registry.CurrentUser.OpenSubKey($@"Software\Classes\CLSID\{{{ThisAddinRegistry.Guid}}}\InprocServer32"))
                    Assert.StartsWith(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "garriTra.Loader"), server?.GetValue(null) as string);
                using (var addin = Registry.CurrentUser.OpenSubKey(AddinKey))
                    Assert.Equal(ProductInfos.Name, addin?.GetValue("FriendlyName"));
            }
            finally
            {
                // Unregistering again keeps the registration written by the fix from outliving the
                // test.
                RegAsm.Program.Main(new[] { "/unregister", assemblyFilePath });
            }
        }
    }
}
