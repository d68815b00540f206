/*
 * Runs the registration program's Main in-process against the current user's hive and checks what
 * it writes and removes. The first test registers the built garriTra.dll and reads the class,
 * ProgId, in-process server, category and add-in keys back in both the 32- and 64-bit views. It
 * then unregisters in a finally block and checks that the keys are gone. The other tests check the
 * exit codes: 2 for a wrong argument count, 1 for a missing or unloadable assembly. Each run's
 * outcome is also read from registrator.log, which is written next to the given assembly.
 */
using System;
using System.IO;
using garriTra.Core;
using Microsoft.Win32;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// The registration program (006) on Mono's registry, a file store whose 32- and 64-bit views are
    /// one tree: it registers the built garriTra.dll into HKCU, the keys are read back in both views,
    /// then it unregisters and the keys are gone.
    /// </summary>
    public class RegAsmTests
    {
        private static readonly string AssemblyFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "garriTra.dll");
        /// <summary>
        /// Braced form of the add-in GUID, which is how it appears both as the CLSID key name and
        /// as the ProgId's CLSID default value.
        /// </summary>
        private static readonly string ClassId = "{" + ThisAddinRegistry.Guid + "}";

        /// <summary>
        /// OpenSubKey returns null for a missing subkey, so the removal checks can assert null and
        /// the presence checks use ?. to turn a missing key into a plain assertion failure.
        /// </summary>
        private static RegistryKey Open(RegistryView view, string subKey) =>
            RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, view).OpenSubKey(subKey);

        [Fact]
        public void RegisterWritesTheClassesAndTheAddinKeyAndUnregisterRemovesThem()
        {
            var logFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "registrator.log");
            // Deleting the log first means the Contains checks below only see lines written by
            // this run.
            File.Delete(logFilePath);

            // Registration is asserted before the try, so unregistering only runs once
            // registration has reported success.
            Assert.Equal(0, RegAsm.Program.Main(new[] { "/register", AssemblyFilePath }));
            try
            {
                // Every key is read in both views, so a write that reached only one view would
                // fail here.
                foreach (var view in new[] { RegistryView.Registry32, RegistryView.Registry64 })
                {
                    using (var clsid = Open(view, $@"Software\Classes\{ThisAddinRegistry.ProgId}\CLSID"))
                        Assert.Equal(ClassId, clsid?.GetValue(null));
                    using (var progId = Open(view, $@"Software\Classes\CLSID\{ClassId}\ProgId"))
                        Assert.Equal(ThisAddinRegistry.ProgId, progId?.GetValue(null));
                    using (var server = Open(view, $@"Software\Classes\CLSID\{ClassId}\InprocServer32"))
                    {
                        // Only this first read needs ?.: if the key were missing this Equal fails
                        // before server is used again.
                        Assert.Equal(ThisAddinRegistry.ClassName, server?.GetValue("Class"));
                        Assert.Equal("Apartment", server.GetValue("ThreadingModel"));
                        Assert.Equal(typeof(ThisAddin).Assembly.FullName, server.GetValue("Assembly"));
                    }
                    // The category key only has to exist; no value under it is read.
                    using (var category = Open(view, $@"Software\Classes\CLSID\{ClassId}\Implemented Categories\{{62C8FE65-4EBB-45E7-B440-6E39B2CDBF29}}"))
                        Assert.NotNull(category);
                    using (var addin = Open(view, $@"Software\Microsoft\Office\PowerPoint\Addins\{ThisAddinRegistry.ProgId}"))
                    {
                        // GetValue returns an object, so this compares the boxed integer 3 and a
                        // value stored as a string would not match.
                        Assert.Equal(3, addin?.GetValue("LoadBehavior"));
                        Assert.Equal(ProductInfos.Name, addin.GetValue("FriendlyName"));
                        Assert.NotNull(addin.GetValue("Description"));
                    }
                    // The value named by the ProgId under AddinsWL is written with no text.
                    using (var wps = Open(view, @"Software\Kingsoft\Office\WPP\AddinsWL"))
                        Assert.Equal("", wps?.GetValue(ThisAddinRegistry.ProgId));
                }
                Assert.Contains("register com add-in successfully.", File.ReadAllText(logFilePath));
            }
            finally
            {
                // In finally, so a failed assertion above still unregisters and leaves no keys
                // behind for the next run.
                Assert.Equal(0, RegAsm.Program.Main(new[] { "/unregister", AssemblyFilePath }));
            }

            // After unregistering, the ProgId, CLSID and add-in keys must be gone entirely; for
            // AddinsWL only the value has to go, so the key itself may stay.
            foreach (var view in new[] { RegistryView.Registry32, RegistryView.Registry64 })
            {
                Assert.Null(Open(view, $@"Software\Classes\{ThisAddinRegistry.ProgId}"));
                Assert.Null(Open(view, $@"Software\Classes\CLSID\{ClassId}"));
                Assert.Null(Open(view, $@"Software\Microsoft\Office\PowerPoint\Addins\{ThisAddinRegistry.ProgId}"));
                using (var wps = Open(view, @"Software\Kingsoft\Office\WPP\AddinsWL"))
                    Assert.Null(wps?.GetValue(ThisAddinRegistry.ProgId));
            }
            Assert.Contains("un-register com add-in successfully.", File.ReadAllText(logFilePath));
        }

        [Fact]
        public void NoActionOrTwoPathsPrintTheUsageAndAMissingAssemblyFails()
        {
            // Exit code 2 covers both no arguments at all and two paths after the action.
            Assert.Equal(2, RegAsm.Program.Main(new string[0]));
            Assert.Equal(2, RegAsm.Program.Main(new[] { "/register", "a.dll", "b.dll" }));
            // Exit code 1 for a path into a folder that does not exist.
            Assert.Equal(1, RegAsm.Program.Main(new[] { "/register", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "missing", "garriTra.dll") }));
        }

        [Fact]
        public void ADllThatCannotBeLoadedIsNotRegistered()
        {
            // A fresh folder per run, named with 32 hex digits, so leftovers from another run
            // cannot be read.
            var folder = Path.Combine(Path.GetTempPath(), "garriTra.RegAsmTests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // The file exists under the right name but holds text, so only loading it can
                // fail.
                File.WriteAllText(Path.Combine(folder, "garriTra.dll"), "not an assembly");

                Assert.Equal(1, RegAsm.Program.Main(new[] { "/register", Path.Combine(folder, "garriTra.dll") }));

                var log = File.ReadAllText(Path.Combine(folder, "registrator.log"));
                Assert.Contains("register failed", log);
                // Since this text is also part of the un-register line, no success line of either
                // kind may appear.
                Assert.DoesNotContain("register com add-in successfully.", log);
            }
            finally
            {
                // Recursive delete removes the fake dll and the log together.
                Directory.Delete(folder, true);
            }
        }
    }
}
