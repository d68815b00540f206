/*
 * Holds several small test classes for the client core: the string and JSON helpers used by the
 * page-to-native bridge, the download manager, the proxy manager and its settings, and a
 * page-range parser reached through reflection. The download and proxy tests reset the MvvmCross
 * singletons and IoC before they build anything. They run in the shared container collection, so
 * these resets never overlap. The proxy tests write to the current user's registry and to
 * WebRequest.DefaultWebProxy, and they put the earlier values back in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using garriTra.Client.Core.Proxy;
using garriTra.Client.Core.Proxy.Models;
using garriTra.Models.Client;
using garriTra.Models;
using garriTra.Models.Client.Session;
using garriTra.Helpers.TextHelper;
using garriTra.Models.Helpers;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Win32;
using MvvmCross.Base;
using MvvmCross.IoC;
using Newtonsoft.Json.Linq;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// The plain parts of the page-to-native bridge. NativeHelper itself (and so NativeFile, whose
    /// calls go through it) cannot start under Mono: its type initializer scans the garriTra
    /// assemblies with GetTypes, which fails on their WPF types, and no IBrowserHost can be made
    /// here for the same reason.
    /// </summary>
    public class NativeBridgeTests
    {
        [Fact]
        public void A_dotted_name_part_becomes_a_member_name_by_upper_casing_its_first_letter()
        {
            // Splitting gives three parts, and each part has its first letter upper-cased:
            // application becomes Application and getHWnd becomes GetHWnd.
            Assert.Equal(new[] { "Application", "ActiveWindow", "GetHWnd" },
                "application.activeWindow.getHWnd".Split('.').Select(StringHelper.ToPascalCase));
            Assert.Equal("Globals", "Globals".ToPascalCase());
            // One letter or none is left as it is.
            Assert.Equal("x", "x".ToPascalCase());
            Assert.Equal("", "".ToPascalCase());
        }

        [Fact]
        public void A_reply_is_camel_case_json_that_reads_back_through_its_json_constructor()
        {
            // Serializes a reply with code 200, message OK and a body saying the file exists. The
            // names come out in camel case, and time is filled in by the Response itself.
            var json = JsonHelper.Serialize(new Response<NativeFile.FileExistConfig>(200, "OK", new NativeFile.FileExistConfig(true)));

            var reply = JObject.Parse(json);
            Assert.Equal(200, (int)reply["code"]);
            Assert.Equal("OK", (string)reply["message"]);
            Assert.True((bool)reply["body"]["exists"]);
            Assert.True((long)reply["time"] > 0);

            var back = JsonHelper.Deserialize<Response<NativeFile.FileExistConfig>>(json);
            // Comparing all four values as one tuple shows that the round trip keeps the original
            // time, not a new one.
            Assert.Equal((200, "OK", true, (long)reply["time"]), (back.Code, back.Message, back.Body.Exists, back.Time));
        }
    }

    /// <summary>
    /// The client's download cache (Client/Core/Download) against the stand-in web service.
    /// </summary>
    [Collection("container")]
    public class DownloadManagerTests
    {
        [Fact]
        public async System.Threading.Tasks.Task A_download_with_progress_that_the_server_refuses_fails_and_caches_nothing()
        {
            // Clearing the singletons and making a new IoC stops registrations left by earlier
            // tests from reaching the manager.
            MvxSingleton.ClearAllSingletons();
            MvxIoCProvider.Initialize();
            // A GUID in the name makes sure the server has no such file and no earlier run has
            // cached it.
            var fileName = "missing-" + Guid.NewGuid().ToString("N") + ".zip";
            using (var server = AddinStart.StartWebServer())
            {
                var manager = new garriTra.Client.Core.Download.DownloadManager(NullLogger.Instance);

                // Passing a progress callback, even an empty one, takes the download-with-progress
                // path, and the server's refusal must surface as HttpRequestException.
                await Assert.ThrowsAsync<System.Net.Http.HttpRequestException>(() => manager.Download(server.BaseAddress + fileName, fileName, _ => { }));
                // The expected cache location is the Downloads folder under the product's temp
                // folder, and no file may be left there after the failure.
                Assert.False(File.Exists(Path.Combine(garriTra.Core.ProductPaths.GetTempFolder(), "Downloads", fileName)));
            }
        }
    }

    /// <summary>
    /// The proxy choice: the Windows proxy in HKCU Internet Settings is watched while the system
    /// proxy is chosen; a manual choice becomes a WebProxy.
    /// </summary>
    [Collection("container")]
    public class ProxySettingsTests
    {
        private const string InternetSettings = @"Software\Microsoft\Windows\CurrentVersion\Internet Settings";

        private static void Setup()
        {
            MvxSingleton.ClearAllSingletons();
            var ioc = MvxIoCProvider.Initialize();
            // ILogger is registered for anything that resolves it from the container, besides the
            // logger passed in directly.
            ioc.RegisterSingleton<ILogger>(NullLogger.Instance);
        }

        [Fact]
        public void A_change_of_the_windows_proxy_in_the_registry_is_reported_while_the_system_proxy_is_chosen()
        {
            Setup();
            // CreateSubKey opens the key if it exists. The current values are read first so the
            // finally block can restore them.
            var key = Registry.CurrentUser.CreateSubKey(InternetSettings);
            var oldServer = key.GetValue("ProxyServer");
            var oldEnable = key.GetValue("ProxyEnable");
            try
            {
                key.SetValue("ProxyServer", "proxy.invalid:8080");
                // Even with the Windows proxy switched off, the manager is expected to start on
                // the system-proxy choice.
                key.SetValue("ProxyEnable", 0, RegistryValueKind.DWord);
                key.Flush();
                using var manager = new ProxyManager(NullLogger.Instance);
                Assert.Equal(ProxyKind.SystemProxy, manager.GetProxySetting().Kind);
                var changed = new SemaphoreSlim(0);
                // Each Changed event releases the semaphore once, and Wait with a timeout returns
                // false if no event came in time.
                manager.Changed += (_, _) => changed.Release();

                // The same values written again are no change.
                key.SetValue("ProxyServer", "proxy.invalid:8080");
                key.Flush();
                // Writing back the same server value must raise no event during a 2.5-second wait.
                Assert.False(changed.Wait(TimeSpan.FromSeconds(2.5)));

                key.SetValue("ProxyServer", "other.invalid:3128");
                key.Flush();
                // A new server address must raise one event within 5 seconds.
                Assert.True(changed.Wait(TimeSpan.FromSeconds(5)));

                key.SetValue("ProxyEnable", 1, RegistryValueKind.DWord);
                key.Flush();
                // Turning the enable flag on is also reported, so both values are watched.
                Assert.True(changed.Wait(TimeSpan.FromSeconds(5)));
            }
            finally
            {
                Restore(key, "ProxyServer", oldServer);
                Restore(key, "ProxyEnable", oldEnable);
                key.Dispose();
            }
        }

        [Fact]
        public void The_system_choice_takes_host_port_and_credentials_from_the_process_proxy()
        {
            Setup();
            var old = WebRequest.DefaultWebProxy;
            try
            {
                using var manager = new ProxyManager(NullLogger.Instance);
                // The process proxy is replaced after the manager is built, so GetSystemProxy has
                // to read it at call time. Host, port and all three parts of the credential are
                // expected to carry over.
                WebRequest.DefaultWebProxy = new WebProxy("http://proxy.invalid:8080") { Credentials = new NetworkCredential("user", "secret", "corp") };
                var system = manager.GetSystemProxy();
                Assert.Equal(ProxyKind.SystemProxy, system.Kind);
                Assert.Equal(("proxy.invalid", 8080), (system.Host, system.Port));
                Assert.Equal((true, "user", "secret", "corp"), (system.Auth, system.Account, system.Password, system.Domain));

                // A credential without a password is dropped.
                WebRequest.DefaultWebProxy = new WebProxy("http://proxy.invalid:8080") { Credentials = new NetworkCredential("user", "") };
                system = manager.GetSystemProxy();
                // An empty password turns Auth off and leaves both account and password null, not
                // empty.
                Assert.Equal((false, null, null), (system.Auth, system.Account, system.Password));

                // An address the proxy bypasses means no proxy.
                WebRequest.DefaultWebProxy = new WebProxy();
                system = manager.GetSystemProxy();
                // A WebProxy with no address leaves the host null and the port 0.
                Assert.Equal((null, 0), (system.Host, system.Port));
            }
            finally
            {
                WebRequest.DefaultWebProxy = old;
            }
        }

        private static void Restore(RegistryKey key, string name, object value)
        {
            // A null value means the name was absent before the test, so it is deleted. Passing
            // false stops DeleteValue from throwing when the name is already gone.
            if (value is null)
                key.DeleteValue(name, false);
            else
                key.SetValue(name, value);
        }

        [Fact]
        public void A_manual_setting_becomes_a_web_proxy_with_its_address_and_credentials()
        {
            Setup();

            var manual = new ProxySetting(ProxyKind.ManualProxy) { Host = "proxy.invalid", Port = 3128, Auth = true, Account = "user", Password = "secret", Domain = "corp" };
            var proxy = Assert.IsType<WebProxy>(manual.ToWebProxy());
            Assert.Equal(new Uri("http://proxy.invalid:3128/"), proxy.Address);
            Assert.True(proxy.BypassProxyOnLocal);
            var credential = Assert.IsType<NetworkCredential>(proxy.Credentials);
            Assert.Equal(("user", "secret", "corp"), (credential.UserName, credential.Password, credential.Domain));

            // Without authorization the default credentials go along.
            manual.Auth = false;
            Assert.Same(CredentialCache.DefaultCredentials, ((WebProxy)manual.ToWebProxy()).Credentials);

            // A host that makes no address, and no proxy at all, give an empty proxy.
            Assert.Null(((WebProxy)new ProxySetting(ProxyKind.ManualProxy) { Host = "bad host", Port = 1 }.ToWebProxy()).Address);
            Assert.Null(((WebProxy)new ProxySetting(ProxyKind.NoProxy) { Host = "proxy.invalid", Port = 1 }.ToWebProxy()).Address);
            // A kind value outside the enum is rejected with ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>(() => new ProxySetting((ProxyKind)7).ToWebProxy());
        }

        [Fact]
        public void Only_a_manual_setting_needs_a_host_a_port_in_range_and_with_authorization_an_account_and_password()
        {
            Assert.True(new ProxySetting(ProxyKind.NoProxy).IsValid);
            Assert.True(new ProxySetting(ProxyKind.SystemProxy).IsValid);

            // Port 65535 is the highest value accepted. The next steps show that 65536, 0 and an
            // empty host each fail.
            var manual = new ProxySetting(ProxyKind.ManualProxy) { Host = "proxy.invalid", Port = 65535 };
            Assert.True(manual.IsValid);
            manual.Port = 65536;
            Assert.False(manual.IsValid);
            manual.Port = 0;
            Assert.False(manual.IsValid);
            manual.Port = 1;
            manual.Host = "";
            Assert.False(manual.IsValid);

            manual.Host = "proxy.invalid";
            manual.Auth = true;
            manual.Account = "user";
            // With Auth on, an account alone fails; the setting passes only once a password is
            // added as well.
            Assert.False(manual.IsValid);
            manual.Password = "secret";
            Assert.True(manual.IsValid);
        }
    }

    /// <summary>
    /// Page-range text such as "1,3-5" (PageRanges.PageRangeParser, internal).
    /// </summary>
    public class PageRangeParserTests
    {
        /// <summary>
        /// The parser is internal, so it is loaded by name from the assembly that defines INative.
        /// The true argument makes a missing type throw at once rather than return null.
        /// </summary>
        private static readonly Type Parser = typeof(garriTra.Models.Plugin.INative).Assembly.GetType("PageRanges.PageRangeParser", true);

        /// <summary>
        /// The parser's methods are static, so Invoke gets a null target.
        /// </summary>
        private static bool IsPageRange(string input) =>
            (bool)Parser.GetMethod("IsPageRange").Invoke(null, new object[] { input });

        private static List<int> Parse(string input) =>
            ((IEnumerable<int>)Parser.GetMethod("ParsePageNumbers").Invoke(null, new object[] { input })).ToList();

        [Fact]
        public void A_list_of_pages_and_ranges_gives_each_page_once()
        {
            Assert.True(IsPageRange("1,2,3-5,12"));
            // The test sorts the pages before comparing, so the order Parse returns them in is not
            // fixed. A reversed range such as 5-3 still gives 3, 4 and 5.
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 12 }, Parse("1,2,3-5,12").OrderBy(n => n));
            Assert.Equal(new[] { 3, 4, 5 }, Parse("5-3").OrderBy(n => n));
            // An empty item between commas and a range with no end are both rejected.
            Assert.False(IsPageRange("1,,3"));
            Assert.False(IsPageRange("2-"));
        }

        [Fact]
        public void Blank_text_is_a_valid_empty_range_and_text_without_a_page_gives_no_pages()
        {
            Assert.True(IsPageRange(null));
            Assert.True(IsPageRange("  "));
            Assert.Empty(Parse(null));
            Assert.Empty(Parse(" "));

            // 0 is not a valid page, and a run of zeros parses to no pages at all.
            Assert.False(IsPageRange("0"));
            Assert.False(IsPageRange("a"));
            Assert.Empty(Parse("000"));
            Assert.Empty(Parse("x"));
        }
    }
}
