// Stands in for the product's web service: the signed-in user's verification codes and bindings. A code
// is "sent" to an e-mail address or phone number (kept in the data's outbox, SentCodes, in place of an
// e-mail or text message), then checked; a checked code for a new address binds it to the user, and a
// changed binding needs the codes of both the current and the new address. Passwords are not kept here
// (setting one stays refused).
using System;
using System.Linq;
using System.Security.Cryptography;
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
            // the code for the account's password goes to the account's own address
            Add("GET /user/password/code", r => WithUser(r, null, user => SendOwnCode(r, "user/password", user)));
            Add("POST /user/password/code", r => WithUser(r, null, user => CheckAccountCode(r, "user/password")));
            // a new binding: a code to an address nobody has, then the address is the user's
            Add("GET /user/bind/code", r => WithUser(r, null, user => SendAccountCode(r, "user/bind", r.Value("accountName"), r.Value("type"))));
            Add("POST /user/bind/code", r => WithUser(r, null, user => CheckAccountCode(r, "user/bind", flow => Bind(r, user, flow, "user/bind"))));
            // a changed binding: a code to the current address, one to the new address, then both checked
            Add("GET /user/bind/old/code", r => WithUser(r, null, user => SendOwnCode(r, "user/bind/old", user)));
            Add("POST /user/bind/old/code", r => WithUser(r, null, user => CheckAccountCode(r, "user/bind/old")));
            Add("GET /user/bind/new/code", r => WithUser(r, null, user => SendNewBindingCode(r)));
            Add("POST /user/bind/new/code", r => WithUser(r, null, user => CheckAccountCode(r, "user/bind/new", flow =>
            {
                // the new address takes the current one's place only once that one's code is checked too
                if (!_data.AccountCodes.TryGetValue(FlowKey(r, "user/bind/old"), out var old) || !(bool) old["verified"])
                    return ApiReply.Error(ErrorCode.AuthorizationRequired, "verify the current address first");
                _data.AccountCodes.TryRemove(FlowKey(r, "user/bind/old"), out _);
                return Bind(r, user, flow, "user/bind/new");
            })));
        }

        /// <summary>A flow of the signed-in user's session.</summary>
        private static string FlowKey(ApiRequest request, string flow) => flow + "/" + request.SessionId;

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

        /// <summary>The code to the user's own address, named by the address itself or by its kind (type).</summary>
        private ApiReply SendOwnCode(ApiRequest request, string flow, JObject user)
        {
            var name = request.Value("type");
            var address = name == "email" || name == "phone" ? (string) user[name]
                : name == (string) user["email"] || name == (string) user["phone"] ? name : null;
            if (string.IsNullOrEmpty(address))
                return ApiReply.Error(ErrorCode.NotFound, "the account has no such address");
            return Sent(request, flow, address);
        }

        /// <summary>The code to an address nobody has (of the kind asked for, when one is).</summary>
        private ApiReply SendAccountCode(ApiRequest request, string flow, string address, string kind)
        {
            var addressKind = KindOf(address);
            if (addressKind == null)
                return ApiReply.Error(ErrorCode.BadRequest, "an e-mail address or phone number is required", 400);
            if (!string.IsNullOrEmpty(kind) && !string.Equals(kind, addressKind, StringComparison.OrdinalIgnoreCase))
                return ApiReply.Error(ErrorCode.BadRequest, $"{address} is no {kind}", 400);
            if (UserByAddress(address) != null)
                return ApiReply.Error(ErrorCode.Failed, $"{address} belongs to an account already");
            return Sent(request, flow, address);
        }

        /// <summary>The code to the new address of a changed binding, once a code went to the current one.</summary>
        private ApiReply SendNewBindingCode(ApiRequest request)
        {
            if (!_data.AccountCodes.TryGetValue(FlowKey(request, "user/bind/old"), out var old))
                return ApiReply.Error(ErrorCode.AuthorizationRequired, "ask for a code to the current address first");
            return SendAccountCode(request, "user/bind/new", request.Value("accountName"), (string) old["kind"]);
        }

        private ApiReply Sent(ApiRequest request, string flow, string address)
        {
            var code = NewCode();
            _data.SentCodes[address] = code;
            _data.AccountCodes[FlowKey(request, flow)] = new JObject
            {
                ["account"] = address, ["kind"] = KindOf(address), ["code"] = code, ["verified"] = false
            };
            return ApiReply.Ok(new JObject { ["interval"] = CodeInterval, ["description"] = $"a code was sent to {address}" });
        }

        /// <summary>Checks the code sent for the flow; a right code opens the flow's next step.</summary>
        private ApiReply CheckAccountCode(ApiRequest request, string flow, Func<JObject, ApiReply> next = null)
        {
            if (!_data.AccountCodes.TryGetValue(FlowKey(request, flow), out var sent))
                return ApiReply.Error(ErrorCode.Failed, "ask for a code first");
            if (string.IsNullOrEmpty(request.Value("code")) || request.Value("code") != (string) sent["code"])
                return ApiReply.Error(ErrorCode.Failed, "the code is not valid");
            sent["verified"] = true;
            return next != null ? next(sent) : ApiReply.Ok(new JObject { ["description"] = "the code is right" });
        }

        /// <summary>
        /// Binds the checked address to the user in place of the address of that kind it had, and ends the
        /// flow; no password is asked for (none is kept here). The user's device is told the binding changed.
        /// </summary>
        private ApiReply Bind(ApiRequest request, JObject user, JObject sent, string flow)
        {
            var address = (string) sent["account"];
            lock (_data.Data)
            {
                if (UserByAddress(address) is JObject other && other != user)
                    return ApiReply.Error(ErrorCode.Failed, $"{address} belongs to an account already");
                user[(string) sent["kind"]] = address;
            }
            _data.SentCodes.TryRemove(address, out _);
            _data.AccountCodes.TryRemove(FlowKey(request, flow), out _);
            _data.Post(request.AppKey, "{\"event\":\"bindingChanged\"}");
            return ApiReply.Ok(new JObject
            {
                ["thumbnail"] = JValue.CreateNull(),
                ["description"] = $"{address} is bound to the account",
                ["needSetPassword"] = false
            });
        }

        private static string NewCode()
        {
            var bytes = new byte[4];
            using (var random = RandomNumberGenerator.Create())
                random.GetBytes(bytes);
            return (BitConverter.ToUInt32(bytes, 0) % 1000000).ToString("D6");
        }
    }
}
