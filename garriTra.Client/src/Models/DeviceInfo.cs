/*
 * Collects a one-time snapshot of the machine when the singleton is first accessed. It records the
 * OS name, version and bitness, the current process's product name and bitness, and screen sizes.
 * It also reads selected WMI properties for BIOS, base board, disk, video controller and the first
 * IP-enabled network adapter. Those readings are hashed with MD5 into two identifiers: a current
 * one built from JSON per device, and an older one built from concatenated raw values with a
 * MAC-only adapter entry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using garriTra.Models.Helpers;
using System.Linq;
using System.Management;
using System.Security.Cryptography;
using System.Text;
using MvvmCross;
using MvvmCross.Logging;
using Vanara.PInvoke;
using System.Windows.Forms;

namespace garriTra.Client.Models
{
    public sealed class DeviceInfo
    {
        /// <summary>
        /// Key for the per-device maps: Id prefixes each hash line and Name becomes the key in
        /// Details.
        /// </summary>
        public class DeviceIdWithName
        {
            public DeviceIdWithName(string id, string name)
            {
                Id = id;
                Name = name;
            }

            public string Id { get; }
            public string Name { get; }
            /// <summary>
            /// Value equality on both strings lets two separately built instances with the same Id
            /// and Name find the same dictionary entry.
            /// </summary>
            protected bool Equals(DeviceIdWithName other)
            {
                return string.Equals(Id, other.Id) && string.Equals(Name, other.Name);
            }
            public override bool Equals(object obj)
            {
                if (obj is null) return false;
                if (ReferenceEquals(this, obj)) return true;
                if (obj.GetType() != GetType()) return false;
                return Equals((DeviceIdWithName)obj);
            }
            public override int GetHashCode()
            {
                unchecked
                {
                    // Combines both hashes with the common multiply-by-397 XOR pattern; unchecked
                    // lets the multiplication wrap instead of throwing on overflow.
                    return ((Id != null ? Id.GetHashCode() : 0) * 397) ^ (Name != null ? Name.GetHashCode() : 0);
                }
            }
        }

        /// <summary>
        /// Initialized with the type, so every WMI and process query below runs once and all
        /// callers share the result.
        /// </summary>
        public static DeviceInfo Instance { get; } = new DeviceInfo();

        public string HardwareId { get; }
        public string OldHardwareId { get; }

        // device
        public string System { get; }
        public string SystemBit { get; }
        public string SystemVersion { get; }

        // app info
        public string ClientVersion { get; }

        // office
        public string OfficeVersion { get; }
        public string OfficeBit { get; }

        // display
        public string Display { get; }

        // details
        public Dictionary<string, string> Details { get; }

        /// <summary>
        /// The order matters: Details and HardwareId are computed from the full adapter entry
        /// before the MAC entry is replaced for OldHardwareId.
        /// </summary>
        private DeviceInfo()
        {
            System = GetSystemName();
            SystemBit = GetSystemBit();
            SystemVersion = GetSystemVersion();
            ClientVersion = GetAppVersion();
            OfficeVersion = GetOfficeVersion();
            OfficeBit = GetOfficeBit();
            Display = GetDisplays();

            var macId = new DeviceIdWithName("MAC", "NetworkAdapter");
            var deviceIds = new Dictionary<DeviceIdWithName, Dictionary<string, string>>()
            {
                {new DeviceIdWithName("BIOS", "Bios"), GetBios()},
                {new DeviceIdWithName("BASE", "BaseBoard"), GetBaseDevice()},
                {new DeviceIdWithName("DISK", "DiskDrive"), GetDiskDrive()},
                {new DeviceIdWithName("VIDEO", "VideoController"), GetVideoController()},
                {macId, GetMac()},
            };

            // Details
            var deviceLines = deviceIds.ToDictionary(pair => pair.Key, pair => JsonHelper.SerializeObject(pair.Value));

            // HardwareId
            var deviceIdsJoinedByLine = string.Join("\r\n", deviceLines.Select(pair => $"{pair.Key.Id} >> {pair.Value}"));
            // Each line reads like "BIOS >> {json}", joined with CRLF in the dictionary's
            // enumeration order, so any change to names, properties or order changes the hash.
            HardwareId = GetMd5HashToString(deviceIdsJoinedByLine);
            // Details maps the Name values such as "Bios" or "NetworkAdapter" to the same JSON
            // strings that went into the hash.
            Details = deviceLines.ToDictionary(pair => pair.Key.Name, pair => pair.Value);

            // old logic
            deviceIds[macId] = GetMacOld();
            // deviceLines was already materialized by ToDictionary, so overwriting the MAC entry
            // only affects this old-format string, whose values are concatenated without property
            // names or separators.
            var oldDeviceIdsJoinedByLine =
                string.Join("\r\n", deviceIds.Select(pair => $"{pair.Key.Id} >> {string.Join("", pair.Value.Values)}"));
            OldHardwareId = GetMd5HashToString(oldDeviceIdsJoinedByLine);
        }

        private static string GetMd5HashToString(string source)
        {
            var md5 = new MD5CryptoServiceProvider();
            // ASCII encoding turns any non-ASCII character from WMI text into '?' before hashing,
            // so such characters do not affect the hash individually.
            var byteKey = Encoding.ASCII.GetBytes(source);
            var encryp = md5.ComputeHash(byteKey);
            return ByteArrayToString(encryp);
        }

        /// <summary>
        /// Emits uppercase hex, two characters per byte, with a dash after every second byte except
        /// the last. For example, bytes 0x3A,0xF0,0x01 give "3AF0-01", and a 16-byte MD5 gives 32
        /// hex digits in 8 dash-separated groups.
        /// </summary>
        private static string ByteArrayToString(IList<byte> bt)
        {
            var result = string.Empty;
            for (var i = 0; i < bt.Count; i++)
            {
                var b = bt[i];
                var b0 = (int)(b & 0x0f);
                var b1 = (int)((b & 0xf0) >> 4);
                // Nibbles 10–15 map to 'A'–'F' through their ASCII codes; the high nibble is
                // written first.
                if (b1 > 9) result += ((char)(b1 - 10 + 65)).ToString(CultureInfo.InvariantCulture);
                else result += b1.ToString(CultureInfo.InvariantCulture);
                if (b0 > 9) result += ((char)(b0 - 10 + 65)).ToString(CultureInfo.InvariantCulture);
                else result += b0.ToString(CultureInfo.InvariantCulture);
                if (i + 1 != bt.Count && (i + 1) % 2 == 0) result += "-";
            }

            return result;
        }

        /// <summary>
        /// Uses only the first WMI instance that passes the filter, or the first instance when
        /// there is no filter. It keeps the requested properties in the order of the properties
        /// list. A missing instance yields an empty dictionary rather than null.
        /// </summary>
        private static Dictionary<string, string> GetDeviceDetails(
            string deviceIdClassName,
            List<string> properties,
            Func<ManagementBaseObject, bool> filter = null)
        {
            var mc = new ManagementClass(deviceIdClassName);
            var managementBaseObject = mc.GetInstances().OfType<ManagementBaseObject>().FirstOrDefault(mo =>
                filter is null || filter(mo));
            var infoDict = managementBaseObject?
                .Properties.OfType<PropertyData>()
                .Where(data => properties.Contains(data.Name))
                .OrderBy(data => properties.IndexOf(data.Name))
                .ToDictionary(data => data.Name, data =>
                {
                    try
                    {
                        // A null WMI value is stored as null, while a value whose ToString throws
                        // is stored as an empty string.
                        return data.Value?.ToString();
                    }
                    catch (Exception)
                    {
                        return string.Empty;
                    }
                });
            return infoDict ?? new Dictionary<string, string>();
        }

        private static Dictionary<string, string> GetCpu()
        {
            return GetDeviceDetails("Win32_Processor", new List<string>() { "UniqueId", "ProcessorId", "Name", "SerialNumber", "Manufacturer", "MaxClockSpeed" });
        }

        private static Dictionary<string, string> GetBios()
        {
            return GetDeviceDetails("Win32_BIOS", new List<string>() { "Manufacturer", "SMBIOSBIOSVersion", "IdentificationCode", "SerialNumber", "ReleaseDate", "Version" });
        }

        private static Dictionary<string, string> GetBaseDevice()
        {
            return GetDeviceDetails("Win32_BaseBoard", new List<string>() { "Model", "Manufacturer", "Name", "SerialNumber" });
        }

        private static Dictionary<string, string> GetDiskDrive()
        {
            return GetDeviceDetails("Win32_DiskDrive", new List<string>() { "Model", "Manufacturer", "Signature", "TotalHeads" });
        }

        private static Dictionary<string, string> GetVideoController()
        {
            return GetDeviceDetails("Win32_VideoController", new List<string>() { "DriverVersion", "Name" });
        }

        private static Dictionary<string, string> GetMac()
        {
            // The filter compares IPEnabled's text with "True", so only an adapter whose IPEnabled
            // value converts to "True" is chosen.
            return GetDeviceDetails("Win32_NetworkAdapterConfiguration",
                new List<string>() { "Caption", "MACAddress" }, o => o["IPEnabled"].ToString() == $"{true}");
        }

        private static Dictionary<string, string> GetMacOld()
        {
            return GetDeviceDetails("Win32_NetworkAdapterConfiguration",
                new List<string>() { "MACAddress" }, o => o["IPEnabled"].ToString() == $"{true}");
        }

        private static string GetSystemName()
        {
            // Returns the Caption value, or null when no operating system instance or Caption was
            // found.
            return GetDeviceDetails("Win32_OperatingSystem", new List<string>() { "Caption" })
                ?.Values.FirstOrDefault();
        }

        internal static string GetSystemVersion()
        {
            return global::System.Environment.OSVersion.ToString();
        }

        internal static string GetSystemBit()
        {
            return FormatBit(global::System.Environment.Is64BitOperatingSystem);
        }

        private string GetAppVersion()
        {
            return "6.2.1.1";
        }

        internal static string GetOfficeVersion()
        {
            try
            {
                // Reports the product name of the current process's main executable; any failure
                // is logged and becomes "Unknown".
                return Process.GetCurrentProcess().MainModule?.FileVersionInfo.ProductName;
            }
            catch (Exception e)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Error(e, "fail to get office version");
                return "Unknown";
            }
        }

        internal static string GetOfficeBit()
        {
            try
            {
                var handle = Process.GetCurrentProcess().Handle;
                var is64Bit = false;
                if (global::System.Environment.Is64BitOperatingSystem)
                {
                    // IsWow64Process reporting true means a 32-bit process on a 64-bit OS, so the
                    // negation yields x64 otherwise. If the call itself fails, the result is also
                    // x64.
                    is64Bit = !(Kernel32.IsWow64Process(handle, out is64Bit) && is64Bit);
                }
                return FormatBit(is64Bit);
            }
            catch (Exception e)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Error(e, "fail to get office bit");
                return "Unknown";
            }
        }

        private static string GetDisplays()
        {
            // Produces a list like "1920x1080,1280x1024" in Screen.AllScreens order, using bounds
            // rather than working area.
            var allScreens = Screen.AllScreens.Select(userScreen => $"{userScreen.Bounds.Width}x{userScreen.Bounds.Height}")
                .ToArray();
            return string.Join(",", allScreens);
        }

        private static string FormatBit(bool is64Bit)
        {
            return is64Bit ? "x64" : "x86";
        }
    }
}
