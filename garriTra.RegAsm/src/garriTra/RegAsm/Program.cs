/*
 * Turns the command line into a register or unregister run and carries it out against HKCU or
 * HKLM. The dll path comes from the arguments, or defaults to a file beside the executable. The
 * loaders and the log file are taken from the dll's folder, and the chosen run goes to Install or
 * Uninstall. Install writes the COM classes first and adds the PowerPoint/WPS add-in keys only
 * when no exception was reported. Uninstall removes both and only logs its errors. The exit code
 * is 0 on success, 1 when the dll is missing or registration failed, and 2 for a usage error.
 */
using System;
using System.IO;
using garriTra.RegAsm.Shared;
using Microsoft.Win32;
using RegistryViewExtensions;

namespace garriTra.RegAsm;

/// <summary>
/// 注册程序: garriTra.RegAsm.exe /register|/unregister [/machine] [/noshim] [garriTra.dll 的路径]
/// 注册 (或删除) dll 的 COM 类和 PowerPoint/WPS 的加载项键; /machine 写入 HKLM, 否则 HKCU.
/// 日志写入 dll 旁的 registrator.log, 加载器为 dll 旁的 adxloader(64).dll.
/// </summary>
public static class Program {
    public static int Main(string[] args) {
        // Nullable so that a run with neither /register nor /unregister is caught below; when both
        // are given, the last one wins.
        bool? register = null;
        ComPrivilege privilege = ComPrivilege.CU;
        InstallOptions options = InstallOptions.None;
        string assemblyFilePath = null;
        foreach (string arg in args) {
            // Switches are matched case-insensitively, so "/Machine" selects HKLM too.
            switch (arg.ToLowerInvariant()) {
                case "/register":
                    register = true;
                    break;
                case "/unregister":
                    register = false;
                    break;
                case "/machine":
                    privilege = ComPrivilege.LM;
                    break;
                case "/noshim":
                    options |= InstallOptions.NoShim;
                    break;
                default:
                    // Any unrecognised argument is taken as the dll path, so a second path or a
                    // mistyped switch such as "/machin" ends the run with usage code 2.
                    if (assemblyFilePath != null)
                        return Usage();
                    assemblyFilePath = arg;
                    break;
            }
        }
        if (register == null)
            return Usage();

        // A relative path is resolved against the current directory, not the executable's folder.
        // With no path given, the default dll beside the executable is used.
        assemblyFilePath = Path.GetFullPath(assemblyFilePath ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, RegistryParameters.DefaultAssemblyFileName));
        if (!File.Exists(assemblyFilePath)) {
            Console.Error.WriteLine($"assembly not found: {assemblyFilePath}");
            return 1;
        }
        string folder = Path.GetDirectoryName(assemblyFilePath);
        // IsShim is true unless /noshim was passed, so by default the add-in class goes through
        // the adxloader files built just above.
        RegistryParameters parameters = new RegistryParameters(assemblyFilePath,
            Path.Combine(folder, RegistryParameters.DefaultAdxLoader32FileName),
            Path.Combine(folder, RegistryParameters.DefaultAdxLoader64FileName),
            Path.Combine(folder, RegistryParameters.DefaultRegistratorLogFileName),
            privilege, !options.HasFlag(InstallOptions.NoShim), RegistryParameters.BuildAttribute(), RegistryParameters.BuidDetails());

        // 出错只写入日志, 其余的键照常写入或删除
        Action<object> log = message => {
            string line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {message}";
            Console.WriteLine(line);
            // Each message is appended as one timestamped line, and AppendAllText creates the log
            // file on first use.
            File.AppendAllText(parameters.LogFilePath, line + Environment.NewLine);
        };
        // Unregistering always exits with 0, because its errors only reach the log.
        if (!register.Value) {
            Uninstall(parameters, log);
            return 0;
        }
        return Install(parameters, log) ? 0 : 1;
    }

    private static int Usage() {
        Console.Error.WriteLine("usage: garriTra.RegAsm.exe /register|/unregister [/machine] [/noshim] [path to garriTra.dll]");
        return 2;
    }

    /// <summary>
    /// 注册 dll 的 COM 类, 再把加载项写入 PowerPoint 和 WPS; dll 无法载入或注册出错时不写加载项, 返回 false
    /// </summary>
    internal static bool Install(RegistryParameters parameters, Action<object> log) {
        RegistryHive hive = parameters.Privilege.ToRegistryHive();
        bool failed = false;
        // The callback sets failed once any reported message is an Exception, and |= keeps it set;
        // plain text messages are only logged.
        ComAttribute attribute = RegisterHelper.Register(hive,
            new RegisterInfo(parameters.AssemblyFilePath, parameters.LoaderX86FilePath, parameters.LoaderX64FilePath, parameters.IsShim),
            message => { failed |= message is Exception; log(message); });
        if (failed) {
            log("register failed: the dll could not be registered, so the add-in is not.");
            return false;
        }
        // 没有找到实现 IDTExtensibility2 的类时, 用产品的加载项属性
        ComAddinHelper.RegisterAddin(attribute ?? parameters.Attribute, hive, log);
        return true;
    }

    /// <summary>
    /// 删除 dll 的 COM 类和 PowerPoint、WPS 的加载项
    /// </summary>
    internal static void Uninstall(RegistryParameters parameters, Action<object> log) {
        RegistryHive hive = parameters.Privilege.ToRegistryHive();
        // Unregister returns the attribute found in the dll. When it returns null, the product's
        // attribute still names the add-in keys to delete.
        ComAttribute attribute = RegisterHelper.Unregister(hive, parameters.AssemblyFilePath, log);
        ComAddinHelper.UnregisterAddin(attribute ?? parameters.Attribute, hive, log);
    }
}
