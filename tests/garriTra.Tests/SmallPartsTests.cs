/*
 * Small checks of separate pieces: the message relay with no client, which PluginConfig members
 * survive DataContract serialisation, the temp folder setting kept in the registry, the embedded
 * theme strings, and the _360Sdk and LenovoSdk wrappers answering payments and sign-in with
 * refusals. Apart from the registry value written by the temp-folder test, which its finally
 * resets, the tests share no state.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System;
using System.Text;
using ExternalSdk._360;
using ExternalSdk.Lenovo;
using garriTra.Client.Server;
using garriTra.Core.Product;
using garriTra.PluginsManager.Models;
using garriTra.Theme.Localization;
using Xunit;

namespace garriTra.Tests
{
    public class SmallPartsTests
    {
        [Fact]
        public async Task Relay_reports_success_with_no_client_registered()
        {
            // Mono has no named-pipe channels, so no client can be registered here.
            var reply = await new ServerService().SendMessage("{}");

            // The reply carries 200 even though no client received the message.
            Assert.Equal(200, reply.Code);
        }

        [Fact]
        public void Plugin_config_keeps_only_its_data_members()
        {
            // PluginFolderPath is set here but reads back null, so it is not written by the
            // serializer; IsEnabled is never set yet reads back true.
            var config = new PluginConfig { PluginId = "p", PluginVersion = "1.2", PluginFolderPath = "dir" };
            var serializer = new DataContractSerializer(typeof(PluginConfig));
            var stream = new MemoryStream();
            serializer.WriteObject(stream, config);
            // Rewound so ReadObject starts from the first byte written.
            stream.Position = 0;

            var read = (PluginConfig)serializer.ReadObject(stream);

            Assert.Equal("p", read.PluginId);
            Assert.Equal("1.2", read.PluginVersion);
            Assert.True(read.IsEnabled);
            Assert.Null(read.PluginFolderPath);
            // The id is the file name without folder or extension: plugins/foo.xml gives foo.
            Assert.Equal("foo", new PluginConfigModel(Path.Combine("plugins", "foo.xml")).Id);
        }

        [Fact]
        public void Temp_folder_is_the_one_set_until_it_is_reset_to_the_default()
        {
            // The folder does not exist yet; SetTempFolder is expected to create it.
            var folder = Path.Combine(Path.GetTempPath(), "garriTra-temp-" + Guid.NewGuid().ToString("N"));
            try
            {
                Core.ProductPaths.SetTempFolder(folder);

                Assert.True(Directory.Exists(folder));
                Assert.Equal(folder, Core.ProductPaths.GetTempFolder());
                // Kept in the registry, under the settings class's name.
                using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(Core.ProductPaths.SettingsRegistryPath + @"\garriTra.Core.AppSettings"))
                {
                    Assert.Equal(folder, key.GetValue("TempPath"));
                }
            }
            finally
            {
                // Passing null restores the default; in finally so later tests see the default
                // even when an assertion above fails.
                Core.ProductPaths.SetTempFolder(null);
            }
            // The default is a garriTra folder under the system temp path.
            Assert.Equal(Path.Combine(Path.GetTempPath(), "garriTra"), Core.ProductPaths.GetTempFolder());
        }

        [Fact]
        public void Theme_strings_come_from_the_embedded_table()
        {
            Assert.Equal("Cancel", Strings.Cancel);
            Assert.Equal("Standard Colors", Strings.ColorSelectorStandardPaletteHeaderText);
        }

        [Fact]
        public void A_store_payment_through_the_360_wrapper_answers_unpaid()
        {
            // The stand-in accepts the structs only when their marshaled sizes match its layout.
            var env = new _360Sdk.EnvInfo("app", 1);
            // Init takes the environment struct by ref and answers 0.
            Assert.Equal(0, _360Sdk.SDK360_Init(ref env));
            // The amount 100 here is checked again in the response's dwAmount.
            var request = new _360Sdk.OrderRequest("order-1", 100, 0, "user", "product", "description", "", 0, 0, 0, 0, "");

            var status = _360Sdk.SDK360_Pay(ref request, out var response, null);

            // A non-zero status, repeated in the response's nErrno, with the message unpaid.
            Assert.NotEqual(0u, status);
            Assert.Equal(status, response.nErrno);
            Assert.Equal("unpaid", response.wszMsg);
            Assert.Equal(100u, response.dwAmount);
            // Shutting the SDK down answers 0 after the refused payment.
            Assert.Equal(0, _360Sdk.SDK360_UnInit());
        }

        [Fact]
        public void Lenovo_sign_in_and_payment_are_refused()
        {
            // Init with no callbacks answers 0; only the calls after it are refused.
            Assert.Equal(0, LenovoSdk.LYSDK_LidInit("app", null, null));
            // One buffer serves both the status and the payment output, and its capacity of 256 is
            // passed as the size.
            var buffer = new StringBuilder(256);

            // Login with a null window handle returns a non-zero code, as do the status query and
            // the payment.
            Assert.NotEqual(0, LenovoSdk.LYSDK_LidLogin(IntPtr.Zero));
            Assert.NotEqual(0, LenovoSdk.LYSDK_LidGetLoginStatus(buffer, buffer.Capacity));
            Assert.NotEqual(0, LenovoSdk.LYSDK_PayByDeviceID(IntPtr.Zero, "key", new byte[1], buffer, buffer.Capacity, null));
            // Closing still answers 0 after the refused calls.
            Assert.Equal(0, LenovoSdk.LYSDK_LidClose());
        }
    }
}
