/*
 * Collects details about the running environment as display strings: the operating system's name,
 * version and bitness, the client version, the host process's file version and bitness, and the
 * screen resolutions. Each method stands alone. Most of them log a failure through the logger
 * resolved from the MvvmCross container and return a fallback text instead of throwing.
 */
using System.Diagnostics;

namespace garriTra.Helpers.SystemHelper
{
	using System;
	using System.Linq;
	using Microsoft.VisualBasic.Devices;
	using MvvmCross;
	using Vanara.PInvoke;
	using System.Windows.Forms;
	using Microsoft.Extensions.Logging;
	
	/// <summary>
	/// 设备帮助类
	/// </summary>
	public static class DeviceHelper
	{
		/// <summary>
		/// 获取系统信息
		/// </summary>
		public static string GetSystem()
		{
			try
			{
				return new ComputerInfo().OSFullName;
			}
			catch (Exception e)
			{
				Mvx.IoCProvider.Resolve<ILogger>().LogError(e, @"GetSystem Error: ");
				return @"Unknown";
			}
		}

		/// <summary>
		/// 获取系统版本
		/// </summary>
		public static string GetSystemVersion()
		{
			try
			{
				return new ComputerInfo().OSVersion;
			}
			catch (Exception e)
			{
				Mvx.IoCProvider.Resolve<ILogger>().LogError(e, @"GetSystemVersion Error: ");
				// The ComputerInfo failure has already been logged, so this fallback only returns
				// the runtime's OS version string or "Unknown".
				try
				{
					return Environment.OSVersion.ToString();
				}
				catch (Exception)
				{
					return @"Unknown";
				}
			}
		}

		public static string GetSystemBit()
		{
			return Environment.Is64BitOperatingSystem ? @"x64" : @"x32";
		}

		/// <summary>
		/// 获取客户端版本
		/// </summary>
		public static string GetClientVersion()
		{
			return garriTra.Core.ProductInfos.VersionString;
		}

		/// <summary>
		/// 获取Office版本
		/// </summary>
		public static string GetOfficeVersion()
		{
			try
			{
				return Process.GetCurrentProcess().MainModule.FileVersionInfo.FileVersion;
			}
			catch (Exception e)
			{
				Mvx.IoCProvider.Resolve<ILogger>().LogError(e, @"GetOfficeVersion Error: ");
				return @"Unknown";
			}
		}

		/// <summary>
		/// 获取Office位数
		/// </summary>
		public static string GetOfficeBit()
		{
			try
			{
				var h = Process.GetCurrentProcess().Handle;
				var b = false;
				if (Environment.Is64BitOperatingSystem)
				{
					// The out argument is written before "& b" reads it. A successful call that
					// reports a 32-bit process under WOW64 gives !(true) = false, which returns
					// "x32". A failed call or a non-WOW64 process gives true, which returns "x64".
					b = !(Kernel32.IsWow64Process(h, out b) & b);
				}
				return b ? @"x64" : @"x32";
			}
			catch (Exception e)
			{
				Mvx.IoCProvider.Resolve<ILogger>().LogError(e, @"GetOfficeBit Error: ");
				return @"Unknown";
			}
		}

		/// <summary>
		/// 获取屏幕分辨率
		/// </summary>
		public static string GetDisplayResolution()
		{
			try
			{
				// Each screen becomes "width*height". For example, two screens give "1920*1080
				// ||    1280*720".
				var screens = Screen.AllScreens
							.Select(userScreen =>
								$"{userScreen.Bounds.Width}*{userScreen.Bounds.Height}"
							).ToArray();
				return string.Join(@"    ||    ", screens);
			}
			catch (Exception e)
			{
				Mvx.IoCProvider.Resolve<ILogger>().LogError(e, @"GetDisplayResolution Error: ");
				return @"Unknwon";
			}
		}
	}
}
