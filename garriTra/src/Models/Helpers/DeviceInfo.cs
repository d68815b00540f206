/*
 * Builds one eagerly created snapshot of the machine. It copies system, Office and display strings
 * from Globals, then queries WMI for processor, network adapter, baseboard, BIOS and disk
 * properties and hashes them into hardware IDs. The current ID is the MD5 of each group name
 * joined with its JSON-serialized properties. The old ID swaps the disk group for an
 * operating-system group and concatenates raw values instead. If the WMI step throws, groups built
 * from the C: volume serial number and the first network interface replace them, and the old ID
 * stays empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using Microsoft.Extensions.Logging;
using MvvmCross;
using Vanara.PInvoke;

namespace garriTra.Models.Helpers
{
    /// <summary>
    /// 设备信息
    /// </summary>
    public sealed class DeviceInfo
    {
        /// <summary>
        /// 获取当前设备信息（单例）
        /// </summary>
        public static DeviceInfo Instance { get; } = new DeviceInfo();

        /// <summary>
        /// 硬件 ID
        /// </summary>
        public string HardwareId { get; }

        /// <summary>
        /// 旧算法的硬件 ID
        /// </summary>
        public string OldHardwareId { get; }

        /// <summary>
        /// 设备型号
        /// </summary>
        public string System { get; }

        /// <summary>
        /// 系统位数
        /// </summary>
        public string SystemBit { get; }

        /// <summary>
        /// 系统版本
        /// </summary>
        public string SystemVersion { get; }

        /// <summary>
        /// 软件版本
        /// </summary>
        public string ClientVersion { get; }

        /// <summary>
        /// Office 版本
        /// </summary>
        public string OfficeVersion { get; }

        /// <summary>
        /// Office 位数
        /// </summary>
        public string OfficeBit { get; }

        /// <summary>
        /// 屏幕信息
        /// </summary>
        public string Display { get; }

        /// <summary>
        /// 详细信息
        /// </summary>
        public Dictionary<string, string> Details { get; }

        /// <summary>
        /// All collection and hashing runs here, once, when the static Instance is initialized.
        /// </summary>
        private DeviceInfo()
        {
            System = Globals.System;
            SystemBit = Globals.SystemBit;
            SystemVersion = Globals.SystemVersion;
            ClientVersion = Globals.ClientVersion;
            OfficeVersion = Globals.OfficeVersion;
            OfficeBit = Globals.OfficeBit;
            Display = Globals.Display;

            // Name feeds the hash input, Id becomes the key in Details, and Detail holds the
            // property name/value pairs read from WMI.
            List<(string Name, string Id, Dictionary<string, string> Detail)> infos;
            // Stays empty when the try block fails, so on the fallback path OldHardwareId is an
            // empty string.
            var oldHwId = string.Empty;

            try
            {
                // Group order matters: both hashes join groups in list order, so reordering
                // entries changes the resulting IDs.
                infos = new List<(string Name, string Id, Dictionary<string, string> Detail)>
                {
                    ("CPU", "ProcessorId", qj5CcDYn8h())
                    , ("网卡", "MacAddress", P91Cp8JvSd())
                    , ("主板", "SerialNumber", c8nCdTSnum())
                    , ("BIOS", "SerialNumber", kCtC6nvBM0())
                    , ("磁盘", "SerialNumber", S2ECNulegc())
                };

                // 旧硬件 ID 算法
                var oldInfos = JsonHelper.Deserialize<List<(string Name, string Id, Dictionary<string, string> Detail)>>(JsonHelper.Serialize(infos));
                // The last entry, the disk group, is dropped and replaced by an operating-system
                // group, so the old hash covers CPU, network, baseboard, BIOS and system groups.
                oldInfos.Remove(oldInfos.Last());
                oldInfos.Add(("系统碎片", "62786-OEM-059451", P0DCePhdZL()));

                // Each group becomes Name#values with the values concatenated without separators,
                // and groups are joined by "|"; for example CPU values "X" and "4" give
                // "CPU#X4|网卡#...".
                var hwId = string.Join("|", oldInfos.Select(pair => pair.Name + "#" + string.Join(string.Empty, pair.Detail.Values.ToArray())));
                oldHwId = Vn0CqS5TE7(hwId);
            }
            catch (Exception e)
            {
                // After logging, the WMI-based groups are abandoned and two simpler groups are
                // built instead.
                Mvx.IoCProvider.Resolve<ILogger>().LogError("硬件算法创建失败", e);

                // 新算法创建失败
                // 备用方案 1
                Kernel32.GetVolumeInformation(@"C:\", out var vl, out var sn, out _, out _, out _);

                // 备用方案 2
                var mac = NetworkInterface.GetAllNetworkInterfaces()?.FirstOrDefault();
                // The first fallback group carries only the volume serial number of C:.
                var info = new List<(string Name, string Id, Dictionary<string, string> Detail)>
                {
                    ("设备信息", "Info", new Dictionary<string, string> { { "SerialNumber", sn.ToString() } })
                };

                // Reuses the disk group name but stores the first network interface's Id and
                // physical address, each falling back to an empty string when no interface exists.
                info.Add(("磁盘", "DriveLetter", new Dictionary<string, string>
                {
                    { "volumeLabel", mac?.Id ?? string.Empty },
                    { "devicePNPString", mac?.GetPhysicalAddress().ToString() ?? string.Empty }
                }));
                infos = info;
            }

            // Each group tuple maps to its Detail dictionary serialized as JSON; that string is
            // used both for the hash and for Details.
            var infoPairs = infos.ToDictionary(pair => pair, pair => JsonHelper.Serialize(pair.Detail));

            // 当前授权 id 算法
            var detailStr = string.Join(",", infoPairs.Select(pair => pair.Key.Name + "|" + pair.Value));
            // The input looks like "CPU|{json},网卡|{json},..." with one segment per group, hashed
            // to the same dashed hex form as the old ID.
            HardwareId = Vn0CqS5TE7(detailStr);
            OldHardwareId = oldHwId;

            // 详细硬件信息
            Details = infoPairs.ToDictionary(pair => pair.Key.Id, pair => pair.Value);
        }

        /// <summary>
        /// Encodes the text as UTF-8, takes its 16-byte MD5 digest and formats it with e6eCjgPG85,
        /// giving 32 hex digits in eight groups of four separated by dashes.
        /// </summary>
        private static string Vn0CqS5TE7(string a)
        {
            // 计算输入字符串的MD5散列。
            var hashValue = global::System.Text.Encoding.UTF8.GetBytes(a);
            var md5 = new global::System.Security.Cryptography.MD5CryptoServiceProvider();
            var dataMd5 = md5.ComputeHash(hashValue);

            // 将散列逐字节转换为十六进制表示。
            return e6eCjgPG85(dataMd5);
        }

        /// <summary>
        /// Formats bytes as uppercase hex with a dash after every second byte except at the end;
        /// bytes 0xAB, 0x01, 0xFF become "AB01-FF".
        /// </summary>
        private static string e6eCjgPG85(IList<byte> a)
        {
            var str = string.Empty;
            for (var index = 0; index < a.Count; ++index)
            {
                var num1 = a[index];
                // Low nibble, written second.
                var num2 = num1 & 0xF;
                // High nibble, written first so each byte reads most significant digit first.
                var num3 = num1 >> 4 & 0xF;
                if (num3 > 9)
                {
                    // Values 10 to 15 map to 'A' to 'F' by adding 55 (10 - 10 + 65 is 'A').
                    str += (char)(num3 - 10 + 65);
                }
                else
                {
                    // Appending the int adds its single decimal digit, 0 to 9.
                    str += num3;
                }

                if (num2 > 9)
                {
                    str += (char)(num2 - 10 + 65);
                }
                else
                {
                    str += num2;
                }

                // A dash follows every even byte count, and never after the final byte.
                if (index + 1 != a.Count && (index + 1) % 2 == 0)
                {
                    str += "-";
                }
            }

            return str;
        }

        /// <summary>
        /// Reads all instances of WMI class a, takes the first one that passes filter (or simply
        /// the first when filter is null), and keeps only the properties named in b, ordered by
        /// their position in b.
        /// </summary>
        private static Dictionary<string, string> WopC2l3tOP(string a, List<string> b, Func<ManagementBaseObject, bool> filter = null)
        {
            var manageObject = new ManagementClass(a).GetInstances();
            var managementBaseObject = manageObject.OfType<ManagementBaseObject>().FirstOrDefault(mo => filter == null || filter(mo));
            // Returns an empty dictionary when no instance matches, so callers always receive a
            // non-null result.
            return managementBaseObject?.Properties.OfType<PropertyData>().Where(data => b.Contains(data.Name)).OrderBy(data => b.IndexOf(data.Name)).ToDictionary(data => data.Name, data =>
            {
                try
                {
                    // Null property values become empty strings, and a failing conversion also
                    // yields an empty string instead of aborting the whole group.
                    return data.Value?.ToString() ?? string.Empty;
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }) ?? new Dictionary<string, string>();
        }

        /// <summary>
        /// Only the first processor instance is read, so on multi-socket machines the other
        /// processors do not affect the ID.
        /// </summary>
        private static Dictionary<string, string> qj5CcDYn8h() => WopC2l3tOP("Win32_Processor", new List<string> {
              "ProcessorId",
              "NumberOfCores",
              "SecondLevelAddressTranslationExtensions",
              "Manufacturer",
              "VirtualizationFirmwareEnabled",
              "VMMonitorModeExtensions"
        });

        /// <summary>
        /// Takes the first adapter configuration instance, which is not filtered to one that has a
        /// MAC address.
        /// </summary>
        private static Dictionary<string, string> P91Cp8JvSd() => WopC2l3tOP("Win32_NetworkAdapterConfiguration", new List<string> {
              "MacAddress",
              "DefaultIPGateway",
              "DHCPServer",
              "IPAddress",
              "Caption",
              "ServiceName"
        });

        /// <summary>
        /// Baseboard identity group.
        /// </summary>
        private static Dictionary<string, string> c8nCdTSnum() => WopC2l3tOP("Win32_BaseBoard", new List<string> {
              "SerialNumber",
              "Product",
              "Version",
              "Model"
        });

        /// <summary>
        /// BIOS identity group.
        /// </summary>
        private static Dictionary<string, string> kCtC6nvBM0() => WopC2l3tOP("Win32_BIOS", new List<string> {
              "SerialNumber",
              "Manufacturer",
              "Version",
              "Caption"
        });

        /// <summary>
        /// Only the first disk drive instance contributes.
        /// </summary>
        private static Dictionary<string, string> S2ECNulegc() => WopC2l3tOP("Win32_DiskDrive", new List<string> {
                                                                                                "SerialNumber",
                                                                                                "PNPDeviceID"
                                                                                              });

        /// <summary>
        /// Picks the first operating-system instance whose Caption contains "Microsoft"; a null
        /// Caption would throw inside the filter.
        /// </summary>
        private static Dictionary<string, string> P0DCePhdZL() => WopC2l3tOP("Win32_OperatingSystem", new List<string> {
                                                                               "SystemDirectory",
                                                                               "ProductType"
                                                                             }, o => o["Caption"].ToString().Contains("Microsoft") ? true : false);

        /// <summary>
        /// Reads CurOffset from the first partition whose Bootable value converts to true.
        /// </summary>
        private static Dictionary<string, string> jyDCV7AOGD() => WopC2l3tOP("Win32_DiskPartition", new List<string> {
                                                                                               "CurOffset"
                                                                                             }, o => Convert.ToBoolean(o["Bootable"]) == true);
    }
}
