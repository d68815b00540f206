// Stands in for the product's web service: the program that starts the local server on 127.0.0.1.
using System;
using System.Configuration;
using System.IO;
using System.Threading;

namespace garriTra.WebService
{
    public static class Program
    {
        /// <summary>
        /// garriTra.WebService.exe [port N] [data FILE] — the port and the data file default to the
        /// settings Port and Data of the program's config. Runs until Enter is pressed or the process ends.
        /// </summary>
        public static int Main(string[] args)
        {
            var port = ReadPort(ConfigurationManager.AppSettings["Port"]);
            var dataFile = ConfigurationManager.AppSettings["Data"];
            for (var i = 0; i < args.Length; i++)
            {
                var name = args[i].TrimStart('-', '/').ToLowerInvariant();
                if (i + 1 >= args.Length)
                    break;
                if (name == "port")
                    port = ReadPort(args[++i]);
                else if (name == "data")
                    dataFile = args[++i];
            }

            if (string.IsNullOrWhiteSpace(dataFile))
                dataFile = ServiceData.DefaultFile;
            if (!File.Exists(dataFile))
            {
                Console.Error.WriteLine($"data file not found: {dataFile}");
                return 2;
            }

            using (var server = new WebServer(port, ServiceData.Load(dataFile)))
            {
                server.Start();
                Console.WriteLine($"listening on {server.BaseAddress}");
                using (var stop = new ManualResetEventSlim())
                {
                    Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                    if (!Console.IsInputRedirected)
                        new Thread(() => { Console.ReadLine(); stop.Set(); }) { IsBackground = true }.Start();
                    stop.Wait();
                }
            }
            return 0;
        }

        private static int ReadPort(string value)
        {
            return int.TryParse(value, out var port) && port > 0 && port < 65536 ? port : 48080;
        }
    }
}
