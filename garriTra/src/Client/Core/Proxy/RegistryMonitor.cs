using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Microsoft.Win32;

namespace garriTra.Helpers.RegistryHelper
{
    /// <summary>
    /// 注册表监视器：watches one key and raises RegChanged when what RegChangeNotifyFilter selects
    /// has changed (Value: the key's values, Key: its subkey names). The key is read again every
    /// PollInterval and compared with the last reading, so it works on any registry store;
    /// Attribute and Security changes cannot be seen this way and are not reported.
    /// </summary>
    public class RegistryMonitor : IDisposable
    {
        private static readonly TimeSpan PollInterval = TimeSpan.FromSeconds(1);

        private readonly RegistryHive _hive;
        private readonly string _subKey;
        private readonly object _lock = new object();
        private Timer? _timer;
        private string? _snapshot;

        public RegistryMonitor(RegistryHive hive, string subKey)
        {
            _hive = hive;
            _subKey = subKey;
        }

        public RegChangeNotifyFilter RegChangeNotifyFilter { get; set; } = RegChangeNotifyFilter.Key | RegChangeNotifyFilter.Value;

        public bool IsMonitoring => _timer is not null;

        /// <summary>
        /// Raised on a thread-pool thread after a change is seen.
        /// </summary>
        public event EventHandler? RegChanged;

        /// <summary>
        /// The state at Start is the baseline; calling Start again while running does nothing.
        /// </summary>
        public void Start()
        {
            lock (_lock)
            {
                if (_timer is not null)
                {
                    return;
                }

                _snapshot = ReadSnapshot();
                _timer = new Timer(OnTick, null, PollInterval, PollInterval);
            }
        }

        public void Stop()
        {
            lock (_lock)
            {
                _timer?.Dispose();
                _timer = null;
            }
        }

        public void Dispose()
        {
            Stop();
        }

        private void OnTick(object? state)
        {
            lock (_lock)
            {
                if (_timer is null)
                {
                    return;
                }

                var snapshot = ReadSnapshot();
                if (string.Equals(snapshot, _snapshot, StringComparison.Ordinal))
                {
                    return;
                }

                _snapshot = snapshot;
            }

            RegChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A missing or unreadable key reads as empty, so its creation or removal counts as a change.
        /// </summary>
        private string ReadSnapshot()
        {
            try
            {
                using var baseKey = RegistryKey.OpenBaseKey(_hive, RegistryView.Default);
                using var key = baseKey.OpenSubKey(_subKey);
                if (key is null)
                {
                    return string.Empty;
                }

                var lines = new List<string>();
                if ((RegChangeNotifyFilter & RegChangeNotifyFilter.Value) != 0)
                {
                    lines.AddRange(key.GetValueNames()
                        .OrderBy(name => name, StringComparer.OrdinalIgnoreCase)
                        .Select(name => name + "=" + key.GetValueKind(name) + ":" +
                                        FormatValue(key.GetValue(name, null, RegistryValueOptions.DoNotExpandEnvironmentNames))));
                }

                if ((RegChangeNotifyFilter & RegChangeNotifyFilter.Key) != 0)
                {
                    lines.AddRange(key.GetSubKeyNames()
                        .OrderBy(name => name, StringComparer.OrdinalIgnoreCase)
                        .Select(name => "\\" + name));
                }

                return string.Join("\n", lines);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        private static string FormatValue(object? value) => value switch
        {
            null => string.Empty,
            byte[] bytes => BitConverter.ToString(bytes),
            string[] strings => string.Join("\0", strings),
            _ => Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty
        };
    }
}
