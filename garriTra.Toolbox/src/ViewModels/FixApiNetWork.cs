/*
 * Checks that the service API answers an HTTP GET. Its fix resets the Winsock catalog by running
 * netsh with no window, then shows what netsh printed.
 */
using System;
using System.Diagnostics;
using System.Net.Http;

using garriTra.Toolbox.Models;

namespace garriTra.Toolbox.ViewModels
{
    public class FixApiNetWork : FixItemInfo
    {
        internal override void Check()
        {
            Status = StatusType.Checking;
            using (var httpClient = new HttpClient())
            {
                try
                {
                    var url = "https://api.service.example/v3/client/3.1.0/ping";
                    // Result blocks the caller until the request finishes; a network failure or a
                    // non-success status code surfaces as an exception that the catch below
                    // handles.
                    var result = httpClient.GetStringAsync(url).Result;
                    Status = StatusType.Success;
                }
                catch (Exception ex)
                {
                    // The full exception text becomes Solution, so the user sees why the request
                    // failed.
                    Solution = ex.ToString();
                    Status = StatusType.Repairable;
                }
            }
        }

        internal override void ExecuteFixCommand()
        {
            var processStart = new ProcessStartInfo();
            processStart.FileName = "netsh.exe";
            processStart.Arguments = "winsock reset";
            processStart.CreateNoWindow = true;
            processStart.UseShellExecute = false;
            processStart.WindowStyle = ProcessWindowStyle.Hidden;
            processStart.RedirectStandardOutput = true;
            processStart.RedirectStandardError = true;
            // Reading standard output to its end waits until netsh closes it; if Process.Start
            // returns null, result and Information are null.
            var result = Process.Start(processStart)?.StandardOutput.ReadToEnd();
            Status = StatusType.Success;
            Information = result;
        }

        public override FixType CheckFixType { get; } = FixType.ApiNetwork;
    }
}
