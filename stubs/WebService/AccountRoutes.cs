// Stands in for the product's web service: its account endpoints (sign-up, forgotten and changed
// password, new and changed bindings of an e-mail address or phone number), each a verification code
// sent to the address, then checked, then the step it opens. Codes are "sent" into the data's outbox
// (SentCodes) in place of an e-mail or text message. Sign-in stays refused.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace garriTra.WebService
{
    public partial class Routes
    {
        /// <summary>Seconds before another code may be asked for.</summary>
        private const int CodeInterval = 60;

        private void AddAccountRoutes()
        {
            // sign-up and forgotten password: the device asks, no session
            Add("GET /sign-up/code", r => OnDevice(r, device => SendCode(r, "sign-up/" + device, r.Value("accountName"), mustExist: false)));
            Add("POST /sign-up/code", r => OnDevice(r, device => CheckCode(r, "sign-up/" + device)));
            Add("POST /sign-up", r => OnDevice(r, device => SetPassword(r, "sign-up/" + device, flow => CreateUser(flow))));
            Add("GET /password/code", r => OnDevice(r, device => SendCode(r, "password/" + device, r.Value("accountName"), mustExist: true)));
            Add("POST /password/code", r => OnDevice(r, device => CheckCode(r, "password/" + device)));
            Add("POST /password", r => OnDevice(r, device => SetPassword(r, "password/" + device, UserOf)));

            // the signed-in user's password and bindings
            Add("GET /user/password/code", r => WithUser(r, null, user => SendCode(r, "user/password/" + r.SessionId, OwnAddress(user, r.Value("type")), user)));
            Add("POST /user/password/code", r => WithUser(r, null, user => CheckCode(r, "user/password/" + r.SessionId)));
            Add("POST /user/password", r => WithUser(r, null, user => SetPassword(r, "user/password/" + r.SessionId, flow => user)));
            Add("GET /user/bind/code", r => WithUser(r, null, user => SendCode(r, "user/bind/" + r.SessionId, r.Value("accountName"), mustExist: false, kind: r.Value("type"))));
            Add("POST /user/bind/code", r => WithUser(r, null, user => CheckCode(r, "user/bind/" + r.SessionId, flow => Bind(r, user, flow, user["passwordHash"] == null ? null : "user/bind/" + r.SessionId))));
            Add("POST /user/bind/password", r => WithUser(r, null, user => SetPassword(r, "user/bind/" + r.SessionId, flow => user)));
            Add("GET /user/bind/old/code", r => WithUser(r, null, user => SendCode(r, "user/bind/old/" + r.SessionId, OwnAddress(user, r.Value("type")), user)));
            Add("POST /user/bind/old/code", r => WithUser(r, null, user => CheckCode(r, "user/bind/old/" + r.SessionId)));
            Add("GET /user/bind/new/code", r => WithUser(r, null, user => SendNewBindingCode(r, user)));
            Add("POST /user/bind/new/code", r => WithUser(r, null, user => CheckCode(r, "user/bind/new/" + r.SessionId, flow =>
            {
                // the new address replaces the current one only once that one's code is verified too
                if (!_data.Verifications.TryGetValue("user/bind/old/" + r.SessionId, out var old) || !(bool) old["verified"])
                    return ApiReply.Error(ErrorCode.AuthorizationRequired, "verify the current address first");
                _data.Verifications.TryRemove("user/bind/old/" + r.SessionId, out _);
                return Bind(r, user, flow, "user/bind/new/" + r.SessionId);
            })));
        }

        private static ApiReply OnDevice(ApiRequest request, Func<string, ApiReply> reply)
        {
            if (string.IsNullOrEmpty(request.AppKey))
                return ApiReply.Error(ErrorCode.DeviceNotRegistered, "register the device first");
            return reply(request.AppKey);
        }

        /// <summary>"email" or "phone" for an address of that form, else null.</summary>
        private static string KindOf(string address)
        {
            if (string.IsNullOrWhiteSpace(address))
                return null;
            if (Regex.IsMatch(address, @"^[^@\s]+@[^@\s]+$"))
                return "email";
            return Regex.IsMatch(address, @"^\+?[0-9]{5,15}$") ? "phone" : null;
        }

        private JObject UserByAddress(string address)
        {
            return _data.Array("users").OfType<JObject>().FirstOrDefault(u =>
                string.Equals((string) u["email"], address, StringComparison.OrdinalIgnoreCase) || (string) u["phone"] == address);
        }

        private JObject UserOf(JObject flow) => UserByAddress((string) flow["account"]);

        /// <summary>The user's own address the code goes to, named by its kind or by the address itself.</summary>
        private static string OwnAddress(JObject user, string name)
        {
            if (string.IsNullOrEmpty(name))
                return (string) user["email"] ?? (string) user["phone"];
            if (name == "email" || name == "phone")
                return (string) user[name];
            return name == (string) user["email"] || name == (string) user["phone"] ? name : null;
        }

        private ApiReply SendCode(ApiRequest request, string key, string address, JObject owner)
        {
            if (address == null)
                return ApiReply.Error(ErrorCode.NotFound, "the account has no such address");
            return SendCode(request, key, address, mustExist: true, owner: owner);
        }

        /// <summary>
        /// Sends a code to the address for the flow under key: a known address for a password, an
        /// address nobody has for a sign-up or a binding (of the kind asked for, when one is).
        /// </summary>
        private ApiReply SendCode(ApiRequest request, string key, string address, bool mustExist, string kind = null, JObject owner = null)
        {
            var addressKind = KindOf(address);
            if (addressKind == null)
                return ApiReply.Error(ErrorCode.BadRequest, "an e-mail address or phone number is required", 400);
            if (kind != null && !string.Equals(kind, addressKind, StringComparison.OrdinalIgnoreCase))
                return ApiReply.Error(ErrorCode.BadRequest, $"{address} is no {kind}", 400);
            var user = UserByAddress(address);
            if (mustExist && (user == null || (owner != null && user != owner)))
                return ApiReply.Error(ErrorCode.NotFound, $"no account has {address}");
            if (!mustExist && user != null)
                return ApiReply.Error(ErrorCode.Failed, $"{address} belongs to an account already");

            var code = NewCode();
            _data.SentCodes[address] = code;
            _data.Verifications[key] = new JObject { ["account"] = address, ["kind"] = addressKind, ["code"] = code, ["verified"] = false };
            return ApiReply.Ok(new JObject { ["interval"] = CodeInterval, ["description"] = $"a code was sent to {address}" });
        }

        /// <summary>The code to the new address of a changed binding, once a code went to the current address.</summary>
        private ApiReply SendNewBindingCode(ApiRequest request, JObject user)
        {
            if (!_data.Verifications.TryGetValue("user/bind/old/" + request.SessionId, out var old))
                return ApiReply.Error(ErrorCode.AuthorizationRequired, "ask for a code to the current address first");
            var address = request.Value("accountName");
            return SendCode(request, "user/bind/new/" + request.SessionId, address, mustExist: false, kind: (string) old["kind"]);
        }

        /// <summary>Checks the code sent for the flow under key; a right code opens the flow's next step.</summary>
        private ApiReply CheckCode(ApiRequest request, string key, Func<JObject, ApiReply> next = null)
        {
            if (!_data.Verifications.TryGetValue(key, out var flow))
                return ApiReply.Error(ErrorCode.Failed, "ask for a code first");
            if (string.IsNullOrEmpty(request.Value("code")) || request.Value("code") != (string) flow["code"])
                return ApiReply.Error(ErrorCode.Failed, "the code is not valid");
            flow["verified"] = true;
            return next != null ? next(flow) : ApiReply.Ok(new JObject { ["description"] = "choose a password of at least 8 characters, with letters and digits" });
        }

        /// <summary>Sets the password of the flow's user once its code is verified; ends the flow.</summary>
        private ApiReply SetPassword(ApiRequest request, string key, Func<JObject, JObject> user)
        {
            if (!_data.Verifications.TryGetValue(key, out var flow) || !(bool) flow["verified"])
                return ApiReply.Error(ErrorCode.AuthorizationRequired, "verify the code first");
            var password = request.Value("password");
            if (string.IsNullOrEmpty(password) || password.Length < 8)
                return ApiReply.Error(ErrorCode.BadRequest, "the password needs at least 8 characters", 400);
            if (password != request.Value("passwordConfirmed"))
                return ApiReply.Error(ErrorCode.BadRequest, "the passwords are not the same", 400);
            var account = user(flow);
            if (account == null)
                return ApiReply.Error(ErrorCode.NotFound, "no such account");
            lock (_data.Data)
                account["passwordHash"] = Hash(password);
            _data.Verifications.TryRemove(key, out _);
            _data.SentCodes.TryRemove((string) flow["account"], out _);
            return ApiReply.Ok(new JObject { ["thumbnail"] = JValue.CreateNull(), ["description"] = "the password is set" });
        }

        private JObject CreateUser(JObject flow)
        {
            var address = (string) flow["account"];
            lock (_data.Data)
            {
                if (UserByAddress(address) != null)
                    return null;
                var users = _data.Data["users"] as JArray ?? (JArray) (_data.Data["users"] = new JArray());
                var user = new JObject
                {
                    ["id"] = (1000 + users.Count + 1).ToString(),
                    ["account"] = address,
                    ["name"] = address,
                    ["group"] = "free",
                    [(string) flow["kind"]] = address
                };
                users.Add(user);
                return user;
            }
        }

        /// <summary>
        /// Binds the flow's verified address to the user (in place of the address of that kind it had)
        /// and ends the flow under endKey; a user without a password keeps the flow (endKey null) to
        /// set one. The user's device is told the binding changed.
        /// </summary>
        private ApiReply Bind(ApiRequest request, JObject user, JObject flow, string endKey)
        {
            var address = (string) flow["account"];
            lock (_data.Data)
            {
                if (UserByAddress(address) is JObject other && other != user)
                    return ApiReply.Error(ErrorCode.Failed, $"{address} belongs to an account already");
                user[(string) flow["kind"]] = address;
            }
            _data.SentCodes.TryRemove(address, out _);
            if (endKey != null)
                _data.Verifications.TryRemove(endKey, out _);
            _data.Post(request.AppKey, "{\"event\":\"bindingChanged\"}");
            return ApiReply.Ok(new JObject
            {
                ["thumbnail"] = JValue.CreateNull(),
                ["description"] = $"{address} is bound to the account",
                ["needSetPassword"] = endKey == null
            });
        }

        private static string NewCode()
        {
            var bytes = new byte[4];
            using (var random = RandomNumberGenerator.Create())
                random.GetBytes(bytes);
            return (BitConverter.ToUInt32(bytes, 0) % 1000000).ToString("D6");
        }

        private static string Hash(string password)
        {
            using (var sha = SHA256.Create())
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(password)));
        }
    }
}
