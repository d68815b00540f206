// Stands in for the product's web service: the data it serves (loaded from webservice.json) and what it
// keeps while running (devices, sign-in codes, sessions, captchas and verification codes, pending messages, orders).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace garriTra.WebService
{
    public class ServiceData
    {
        /// <summary>
        /// webservice.json beside the program (or beside the host that loaded it, when the assembly was
        /// shadow-copied).
        /// </summary>
        public static string DefaultFile
        {
            get
            {
                var beside = Path.Combine(Path.GetDirectoryName(typeof(ServiceData).Assembly.Location) ?? ".", "webservice.json");
                var inBase = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "webservice.json");
                return File.Exists(beside) || !File.Exists(inBase) ? beside : inBase;
            }
        }

        public ServiceData(JObject data)
        {
            Data = data;
        }

        public JObject Data { get; }

        /// <summary>Hardware id → app key of the devices registered here.</summary>
        public ConcurrentDictionary<string, string> Devices { get; } = new ConcurrentDictionary<string, string>();

        /// <summary>Single-use sign-in code → user id.</summary>
        public ConcurrentDictionary<string, string> Codes { get; } = new ConcurrentDictionary<string, string>();

        /// <summary>Session id → user id.</summary>
        public ConcurrentDictionary<string, string> Sessions { get; } = new ConcurrentDictionary<string, string>();

        /// <summary>Captcha token → its answer.</summary>
        public ConcurrentDictionary<string, string> Captchas { get; } = new ConcurrentDictionary<string, string>();

        /// <summary>App key → the account a verification code was sent to.</summary>
        public ConcurrentDictionary<string, string> CodeAccounts { get; } = new ConcurrentDictionary<string, string>();

        /// <summary>App key → messages waiting for /message/pull.</summary>
        public ConcurrentDictionary<string, ConcurrentQueue<string>> Messages { get; } = new ConcurrentDictionary<string, ConcurrentQueue<string>>();

        /// <summary>Order id → order (all unpaid).</summary>
        public ConcurrentDictionary<string, JObject> Orders { get; } = new ConcurrentDictionary<string, JObject>();

        /// <summary>User id + "/" + content id of the favourite contents.</summary>
        public ConcurrentDictionary<string, bool> Favorites { get; } = new ConcurrentDictionary<string, bool>();

        /// <summary>Feedback id → the upload as received.</summary>
        public ConcurrentDictionary<string, byte[]> Feedbacks { get; } = new ConcurrentDictionary<string, byte[]>();

        /// <summary>
        /// The verification codes sent, by e-mail address or phone number (the stand-in's outbox in
        /// place of e-mails and text messages).
        /// </summary>
        public ConcurrentDictionary<string, string> SentCodes { get; } = new ConcurrentDictionary<string, string>();

        /// <summary>The codes sent for the signed-in users' flows (flow/session → {account, kind, code, verified}).</summary>
        public ConcurrentDictionary<string, JObject> AccountCodes { get; } = new ConcurrentDictionary<string, JObject>();

        /// <summary>App key + "/" + bulletin id of the bulletins a device has finished with.</summary>
        public ConcurrentDictionary<string, bool> ReadBulletins { get; } = new ConcurrentDictionary<string, bool>();

        /// <summary>Tracked events (bulletins, ads, ratings...), newest last.</summary>
        public ConcurrentQueue<JObject> Tracks { get; } = new ConcurrentQueue<JObject>();

        public static ServiceData Load(string file)
        {
            return new ServiceData(JObject.Parse(File.ReadAllText(file)));
        }

        public JArray Array(string name)
        {
            return Data[name] as JArray ?? new JArray();
        }

        public JObject UserById(string id)
        {
            return Array("users").OfType<JObject>().FirstOrDefault(u => (string) u["id"] == id);
        }

        public void Post(string appKey, string message)
        {
            if (string.IsNullOrEmpty(appKey))
                return;
            Messages.GetOrAdd(appKey, _ => new ConcurrentQueue<string>()).Enqueue(message);
        }

        public List<string> Pull(string appKey)
        {
            var list = new List<string>();
            if (!string.IsNullOrEmpty(appKey) && Messages.TryGetValue(appKey, out var queue))
                while (queue.TryDequeue(out var message))
                    list.Add(message);
            return list;
        }
    }
}
