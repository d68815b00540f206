/*
 * Keeps the app's proxy choice, loads it from and saves it to JSON in the application settings,
 * and tells subscribers when it changes. Reads reload the saved value each time and fall back to a
 * system proxy when nothing loads. A system-proxy choice is filled with the live Windows values.
 * The constructor starts a registry monitor on the current user's Internet Settings key. When
 * ProxyServer or ProxyEnable differ from the last snapshot and the current choice is the system
 * proxy, the setting is reloaded and Changed fires. Dispose stops that monitor.
 */
using System;
using System.Net;
using Microsoft.Extensions.Logging;
using garriTra.Client.Core.Proxy.Models;
using garriTra.Models.Client;
using garriTra.Helpers.SettingsHelper;
using garriTra.Models.Event;
using garriTra.Helpers.RegistryHelper;
using Microsoft.Win32;

namespace garriTra.Client.Core.Proxy
{
    public partial class ProxyManager : IProxyManager, IDisposable
    {
        private readonly ILogger _logger;

        /// <summary>
        /// Snapshots of ProxyEnable and ProxyServer taken at construction and at the last accepted
        /// registry change, used to drop notifications where neither value differs.
        /// </summary>
        private int? _internetSettingsProxyEnableRegKeyValue;
        private string? _internetSettingsProxyProxyServerRegKeyValue;
        /// <summary>
        /// Last loaded or set choice. It stays null until GetProxySetting, CurrentSetting or
        /// SetProxySetting runs, and registry changes are ignored while it is null.
        /// </summary>
        private IProxySetting? _proxySetting;
        private RegistryMonitor? _registryMonitor;
        /// <summary>
        /// Single delegate behind both Changed and ProxyChanged.
        /// </summary>
        private EventHandler<EventArgs<IProxySetting>>? _changed;

        public ProxyManager(ILogger logger)
        {
            _logger = logger;
            InitRegistryMonitor();
        }

        public event EventHandler<EventArgs<IProxySetting>>? Changed
        {
            add => _changed += value;
            remove => _changed -= value;
        }

        /// <summary>
        /// The same event as Changed.
        /// </summary>
        public event EventHandler<EventArgs<IProxySetting>>? ProxyChanged
        {
            // Shares the delegate with Changed, so a handler added through both events is called
            // twice per change.
            add => _changed += value;
            remove => _changed -= value;
        }

        /// <summary>
        /// Not cached: every read reloads from settings and repopulates a system proxy.
        /// </summary>
        public IProxySetting CurrentSetting => GetProxySetting();

        /// <summary>
        /// A system proxy setting filled with what Windows uses now, whatever the saved choice.
        /// </summary>
        public IProxySetting GetSystemProxy()
        {
            var proxySetting = new ProxySetting(ProxyKind.SystemProxy);
            EnsureProxy(proxySetting);
            return proxySetting;
        }

        /// <summary>
        /// Converts a fresh GetProxySetting result, so the proxy reflects the saved choice at the
        /// time of the call.
        /// </summary>
        public IWebProxy GetProxy() => GetProxySetting().ToWebProxy();

        public IProxySetting GetProxySetting()
        {
            try
            {
                // If loading throws, the assignment is skipped and the previous _proxySetting
                // stays. A null result from the helper falls through to the default below.
                _proxySetting =
                    garriTra.Helpers.SettingsHelper.SettingsHelper.GetJsonSetting<ProxySetting>(
                        Properties.Settings.Default, nameof(Properties.Settings.ProxySetting), false, default);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"{nameof(GetProxySetting)}发生异常",
                    System.Array.Empty<object>());
            }
            
            // Example: a first run with nothing saved, or a failed first load, gives a new
            // SystemProxy setting, which EnsureProxy then fills.
            if (_proxySetting is null)
            {
                _proxySetting = new ProxySetting(ProxyKind.SystemProxy);
            }
            EnsureProxy(_proxySetting);
            return _proxySetting;
        }

        public void SetProxySetting(IProxySetting value)
        {
            try
            {
                // The field is updated before persisting, so if SetJsonSetting throws, the
                // in-memory choice has changed but Changed is not raised. The exception is logged
                // and not rethrown.
                _proxySetting = value;
                EnsureProxy(_proxySetting);

                garriTra.Helpers.SettingsHelper.SettingsHelper.SetJsonSetting<IProxySetting>(
                    Properties.Settings.Default, nameof(Properties.Settings.ProxySetting), value, false);
                // Passes the value so OnChanged does not reload it from settings.
                OnChanged(value);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"{nameof(SetProxySetting)}发生异常",
                    System.Array.Empty<object>());
            }
        }
        
        /// <summary>
        /// The system proxy choice is filled with the host, port and credentials Windows uses now.
        /// </summary>
        private static void EnsureProxy(IProxySetting proxySetting)
        {
            // Other kinds keep the host and port they already carry.
            if (proxySetting.Kind == ProxyKind.SystemProxy)
            {
                proxySetting.Populate();
            }
        }

        private void OnChanged(IProxySetting? proxySetting = null)
        {
            // With no argument the setting is reloaded from settings, which also refreshes a
            // system proxy with the new registry values.
            _proxySetting = proxySetting ?? GetProxySetting();
            // Exceptions from subscribers are swallowed, so a failing handler cannot stop a save
            // or the registry notification path.
            try
            {
                _changed?.Invoke(this, new EventArgs<IProxySetting>(_proxySetting));
            }
            catch (Exception)
            {
                // ignored
            }
        }


        private void InitRegistryMonitor()
        {
            const string InternetSettingsRegKey =
                @"Software\Microsoft\Windows\CurrentVersion\Internet Settings";
            const string InternetSettingsProxyEnableRegKeyName = "ProxyEnable";
            const string InternetSettingsProxyProxyServerRegKeyName = "ProxyServer";
            _registryMonitor =
                new RegistryMonitor(RegistryHive.CurrentUser, InternetSettingsRegKey);
            // Only value changes under the key raise notifications.
            _registryMonitor.RegChangeNotifyFilter = RegChangeNotifyFilter.Value;
            // The baseline is taken before Start, so the first notification is compared against
            // the state at construction.
            _internetSettingsProxyProxyServerRegKeyValue =
                GetRegValue(InternetSettingsProxyProxyServerRegKeyName);
            _internetSettingsProxyEnableRegKeyValue =
                GetRegDwordValue(InternetSettingsProxyEnableRegKeyName);
            // Removing before adding keeps the handler from being attached twice.
            _registryMonitor.RegChanged -= RegistryMonitorOnRegChanged;
            _registryMonitor.RegChanged += RegistryMonitorOnRegChanged;
            _registryMonitor.Start();
        }

        private void ReleaseRegistryMonitor()
        {
            if (_registryMonitor is not null)
            {
                _registryMonitor.RegChanged -= RegistryMonitorOnRegChanged;
                _registryMonitor?.Dispose();
            }

            // Clearing the field makes a second Dispose a no-op.
            _registryMonitor = default;
        }

        private void RegistryMonitorOnRegChanged(object? sender, EventArgs e)
        {
            // Changes seen while another kind is chosen do not update the snapshot. After
            // switching to the system proxy, the next notification therefore compares against
            // older values.
            if (_proxySetting is null || _proxySetting.ProxyKind != ProxyKind.SystemProxy)
            {
                return;
            }

            var strRegValue = GetRegValue(@"ProxyServer");
            var intRegValue = GetRegDwordValue(@"ProxyEnable");

            // Example: ProxyEnable going from 0 to 1 with the same ProxyServer text fails this
            // test and raises Changed. A notification for some other value in the key leaves both
            // equal and returns here.
            if (string.Equals(_internetSettingsProxyProxyServerRegKeyValue, strRegValue,
                    StringComparison.Ordinal) && _internetSettingsProxyEnableRegKeyValue == intRegValue)
            {
                return;
            }

            _internetSettingsProxyProxyServerRegKeyValue = strRegValue;
            _internetSettingsProxyEnableRegKeyValue = intRegValue;
            OnChanged();
        }
        
        private static string? GetRegValue(string strValueName)
        {
            const string InternetSettingsRegKey =
                @"Software\Microsoft\Windows\CurrentVersion\Internet Settings";
            var regKey = Registry.CurrentUser.OpenSubKey(InternetSettingsRegKey);
            // Returns null when the key or value is missing or the value is not a string.
            return regKey?.GetValue(strValueName, default, RegistryValueOptions.None) as string;
        }

        private static int? GetRegDwordValue(string strValueName)
        {
            const string InternetSettingsRegKey =
                @"Software\Microsoft\Windows\CurrentVersion\Internet Settings";
            var regKey = Registry.CurrentUser.OpenSubKey(InternetSettingsRegKey);
            // DWORD values come back as int; a missing value or any other type gives null.
            return regKey?.GetValue(strValueName, default, RegistryValueOptions.None) as int?;
        }

        public void Dispose()
        {
            ReleaseRegistryMonitor();
        }
    }
}
