// Stands in for the product's web service: its endpoints, answered from the data it holds. Sign-in
// takes the data's user with its own account and password (a device that sends neither gets a session of
// its own); the licence always refuses; orders stay unpaid; functions outside the free list are not permitted.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace garriTra.WebService
{
    public partial class Routes
    {
        private readonly ServiceData _data;
        private readonly Dictionary<string, Func<ApiRequest, ApiReply>> _routes =
            new Dictionary<string, Func<ApiRequest, ApiReply>>(StringComparer.OrdinalIgnoreCase);

        public Routes(ServiceData data)
        {
            _data = data;

            // device, time and host
            Add("GET /ping", r => ApiReply.Ok(new JObject { ["time"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() }));
            Add("POST /device", RegisterDevice);
            Add("GET /portal", r => ApiReply.Ok(Portal(r)));
            Add("GET /embed/portal", r => ApiReply.Ok(Portal(r)));
            Add("GET /globalization", r => ApiReply.Ok(_data.Data["globalization"]));
            Add("POST /feedback", Feedback);

            // sign-in, session, messages
            Add("POST /sign-in", SignIn);
            Add("GET /sign-in", SignInPage);
            Add("GET /auth", Authenticate);
            Add("GET /sign-in/connections", r => ApiReply.Ok(Items(_data.Array("singleSignOns"))));
            Add("GET /user/token", ExchangeCode);
            Add("PUT /embed/token", ExchangeCode);
            Add("POST /user/sign-out", SignOut);
            Add("GET /message/pull", r => ApiReply.Ok(new JObject { ["messages"] = new JArray(_data.Pull(r.AppKey)) }));
            Add("GET /profile", r => WithUser(r, user => new JObject { ["user"] = UserJson(user), ["permission"] = Permissions(user) }));
            Add("GET /user", r => WithUser(r, UserJson));
            Add("GET /user/permissions", r => WithUser(r, Permissions));
            Add("PUT /profile", UpdateProfile);

            // paid features, licence, orders
            Add("GET /function/permission", ValidateFunction);
            Add("GET /license", r => WithUser(r, user => Unlicensed()));
            Add("GET /license/display", r => WithUser(r, user => _data.Data["licenseDisplay"]));
            Add("POST /license", r => WithUser(r, user => (JToken) null, _ => ApiReply.Error(ErrorCode.AuthorizationRequired, "the licence code is not valid")));
            Add("GET /products", r => ApiReply.Ok(_data.Data["products"]));
            Add("GET /order/charge", Charge);
            Add("POST /order", r => WithUser(r, user => (JToken) null, _ => CreateOrder(r)));
            Add("GET /order", GetOrder);

            // update
            Add("GET /package/latest", r => LatestPackage(r, r.Value("level")));
            Add("POST /manage/client/GetLatestPackage", r => LatestPackage(r, r.Value("channel")));

            // bulletins, ads, tracking
            Add("POST /bulletins/track", TrackBulletin);
            // no advertisements here: the ribbon's is absent, the lists are empty
            Add("GET /ads/ribbon", r => ApiReply.Ok(null));
            Add("GET /ads/content", r => ApiReply.Ok(Items(new JArray())));
            Add("GET /ads/sign-in", r => ApiReply.Ok(Items(new JArray())));
            Add("POST /ads/track", Track);
            // the analytics id: none, so nothing is reported anywhere
            Add("GET /track", r => ApiReply.Ok(new JObject { ["id"] = JValue.CreateNull() }));
            Add("POST /presentation/rating/track", Track);
            Add("POST /api/Profile/AddPresentationRatingData", Track);

            // contents
            Add("GET /contents", ListContents);
            Add("GET /contents/filters", r => ApiReply.Ok(Items(_data.Array("contentFilters"))));
            Add("GET /contents/groups", r => ApiReply.Ok(Items(_data.Array("contentGroups"))));
            Add("GET /contents/tags", r => ApiReply.Ok(Items(Tags())));
            Add("GET /contents/tags/popular", r => ApiReply.Ok(new JObject { ["id"] = "popular", ["name"] = "Popular", ["items"] = Tags() }));
            Add("GET /contents/keywords/popular", r => ApiReply.Ok(Items(new JArray())));
            Add("GET /content", GetContent);
            Add("POST /content/favorite", r => Favorite(r, true));
            Add("DELETE /content/favorite", r => Favorite(r, false));
            Add("POST /content/thumbs-up", r => Favorite(r, true, ThumbsUpMark));
            Add("DELETE /content/thumbs-up", r => Favorite(r, false, ThumbsUpMark));
            // uploads: nobody has an upload space here
            Add("GET /contents/upload/spaces", r => WithUser(r, user => Items(new JArray())));
            Add("DELETE /contents", r => WithUser(r, user => (JToken) null, _ => ApiReply.Error(ErrorCode.NotFound, "no such upload")));
            // the older library windows' contents, the new contents' counts and the bulletins (LibraryRoutes.cs)
            AddLibraryRoutes();

            // website library (ideas)
            Add("GET /idea/groups", r => ApiReply.Ok(Items(_data.Array("ideaGroups"))));
            Add("GET /idea/tags", r => ApiReply.Ok(_data.Data["ideaTags"]));
            Add("GET /ideas", ListIdeas);
            Add("GET /idea/section1", r => ApiReply.Ok(Section("section1")));
            Add("GET /idea/section2", r => ApiReply.Ok(Section("section2")));

            // documents, help, area codes, the about window's texts
            Add("GET /document", r => ApiReply.Ok(_data.Data["document"]));
            Add("GET /about", r => ApiReply.Ok(_data.Data["about"]));
            Add("GET /help", r => ApiReply.Ok(_data.Data["help"]));
            Add("GET /area-codes", r => ApiReply.Ok(_data.Data["areaCodes"]));

            // the steps before a new account or password: a captcha, then a code "sent" to the account
            // (the data's code) and checked; the account or the password itself is not made (below)
            Add("GET /captcha", Captcha);
            Add("GET /sign-up/code", r => SendCode(r, false));
            Add("POST /sign-up/code", CheckCode);
            Add("GET /password/code", r => SendCode(r, true));
            Add("POST /password/code", CheckCode);

            // account management (sign-up, passwords, bindings, enterprise, invitations) is not offered
            // by the stand-in
            foreach (var route in new[]
            {
                "POST /sign-up", "POST /password",
                "GET /user/password/code", "POST /user/password", "POST /user/password/verifications",
                "GET /user/bind/code", "GET /user/bind/new/code", "GET /user/bind/old/code", "POST /user/bind/password",
                "POST /user/unbind", "POST /enterprise", "POST /enterprise/code", "POST /enterprise/leave",
                "POST /invitation", "POST /invitation/redeem"
            })
                Add(route, NotOffered);
            // the signed-in user's verification codes and bindings (AccountRoutes.cs) take the place of some
            AddAccountRoutes();
            // the ribbon's account menu and the update settings (RibbonRoutes.cs)
            AddRibbonRoutes();
            Add("GET /sign-up/protocol", r => ApiReply.Ok(_data.Data["signUpProtocols"]));
            Add("GET /user/accounts", r => WithUser(r, Accounts));
            // nobody belongs to a company here: the page offers to join one, which is not offered
            Add("GET /enterprise", r => WithUser(r, user => _data.Data["enterprise"]));
            Add("GET /enterprise/display", r => WithUser(r, user => _data.Data["enterpriseDisplay"]));
            // invitations: nobody has been invited, so there is no reward to redeem
            Add("GET /invitation", r => WithUser(r, user => _data.Data["invitations"]));
            Add("GET /invitation/users", r => WithUser(r, user => _data.Data["invitedUsers"]));
        }

        private static ApiReply NotOffered(ApiRequest request) =>
            ApiReply.Error(ErrorCode.Failed, $"{request.Path} is not offered by this service");

        private static JObject Items(JArray items) => new JObject { ["items"] = items };

        private void Add(string route, Func<ApiRequest, ApiReply> handler) => _routes[route] = handler;

        public ApiReply Dispatch(ApiRequest request)
        {
            if (_routes.TryGetValue(request.Method + " " + request.Path, out var handler))
                return handler(request);
            // the files the contents point at
            if (request.Method == "GET" && request.Path.StartsWith("/files/", StringComparison.OrdinalIgnoreCase))
                return GetFile(request.Path.Substring("/files/".Length));
            // uploads (POST /contents/{space}/{kind}) and their changes (PUT /contents/{id}): there are no spaces
            if (request.Path.StartsWith("/contents/", StringComparison.OrdinalIgnoreCase) && (request.Method == "POST" || request.Method == "PUT"))
                return WithUser(request, user => (JToken) null, _ => ApiReply.Error(ErrorCode.AuthorizationRequired, "no upload space"));
            // online ribbon buttons: the client asks for the button set by its name ("Feedback", "Ribbon.Plugins.Outline"...)
            if (request.Method == "GET" && _data.Data["ribbonButtons"] is JObject sets
                && sets.TryGetValue(request.Path.TrimStart('/'), StringComparison.OrdinalIgnoreCase, out var buttons))
                return ApiReply.Ok(ServedButtons(buttons, request));
            if (_routes.Keys.Any(k => k.Substring(k.IndexOf(' ') + 1).Equals(request.Path, StringComparison.OrdinalIgnoreCase)))
                return ApiReply.Error(ErrorCode.NotFound, $"{request.Method} is not allowed on {request.Path}", 405);
            return ApiReply.Error(ErrorCode.NotFound, $"no endpoint {request.Method} {request.Path}", 404);
        }

        private static JObject Portal(ApiRequest request) =>
            new JObject { ["private"] = request.BaseAddress, ["public"] = request.BaseAddress, ["api"] = request.BaseAddress };

        private ApiReply RegisterDevice(ApiRequest request)
        {
            var hardwareId = request.Value("hardwareId");
            if (string.IsNullOrWhiteSpace(hardwareId))
                return ApiReply.Error(ErrorCode.BadRequest, "hardwareId is required", 400);
            var appKey = _data.Devices.GetOrAdd(hardwareId, _ => Guid.NewGuid().ToString("N"));
            return ApiReply.Ok(new JObject { ["appKey"] = appKey });
        }

        /// <summary>
        /// A captcha picture for the token the client sends with it; its answer is the data's.
        /// </summary>
        private ApiReply Captcha(ApiRequest request)
        {
            var token = request.Value("token");
            if (string.IsNullOrEmpty(token))
                return ApiReply.Error(ErrorCode.BadRequest, "token is required", 400);
            _data.Captchas[token] = (string) _data.Data["captcha"]?["answer"];
            return ApiReply.Ok(new JObject { ["captcha"] = new JObject { ["data"] = _data.Data["captcha"]?["image"] } });
        }

        /// <summary>
        /// "Sends" the verification code to the account when the captcha of the token is answered (and, to
        /// sign up, the protocols agreed; to reset a password, the account known here); the device's next
        /// code check is for that account.
        /// </summary>
        private ApiReply SendCode(ApiRequest request, bool knownAccount)
        {
            var account = request.Value("accountName");
            var token = request.Value("token");
            if (string.IsNullOrWhiteSpace(account))
                return ApiReply.Error(ErrorCode.BadRequest, "accountName is required", 400);
            if (string.IsNullOrEmpty(token) || !_data.Captchas.TryGetValue(token, out var answer)
                || !string.Equals(answer, request.Value("captcha"), StringComparison.OrdinalIgnoreCase))
                return ApiReply.Error(ErrorCode.Failed, "the captcha is not right");
            if (!knownAccount && request.Value("isAgreedProtocol") != "1")
                return ApiReply.Error(ErrorCode.Failed, "the protocols are not agreed");
            if (knownAccount && !_data.Array("users").OfType<JObject>().Any(u => string.Equals((string) u["account"], account, StringComparison.OrdinalIgnoreCase)))
                return ApiReply.Error(ErrorCode.NotFound, "no such account");
            var verification = _data.Data["verification"];
            _data.CodeAccounts[request.AppKey ?? ""] = account;
            return ApiReply.Ok(new JObject
            {
                ["interval"] = verification?["interval"],
                ["description"] = string.Format((string) verification?["sent"] ?? "{0}", account)
            });
        }

        /// <summary>The code sent to the device's account: right, it answers the password's rule.</summary>
        private ApiReply CheckCode(ApiRequest request)
        {
            var verification = _data.Data["verification"];
            if (!_data.CodeAccounts.TryGetValue(request.AppKey ?? "", out _))
                return ApiReply.Error(ErrorCode.Failed, "no code was sent");
            if (request.Value("code") != (string) verification?["code"])
                return ApiReply.Error(ErrorCode.Failed, "the code is not right");
            return ApiReply.Ok(new JObject { ["description"] = verification?["passwordRule"] });
        }

        /// <summary>
        /// Sign-in. With neither account nor password, the device its app key names signs in without a
        /// user: a session of its own. Else the data's user whose account and password they are (anything
        /// else, an empty account too, is refused): the client's own sign-in gets the user's session; the
        /// sign-in page's form (it names the device) has a sign-in code pushed to the device, which the
        /// client exchanges for the session at /user/token.
        /// </summary>
        private ApiReply SignIn(ApiRequest request)
        {
            var account = request.Value("accountName");
            var password = request.Value("password");
            var sessionId = Guid.NewGuid().ToString("N");
            if (account == null && password == null)
            {
                if (string.IsNullOrEmpty(request.AppKey))
                    return ApiReply.Error(ErrorCode.DeviceNotRegistered, "the device is not named (X-LORNERIX-APPKEY)", 401);
                // a session with no user
                _data.Sessions[sessionId] = null;
                return ApiReply.Ok(new JObject { ["sessionId"] = sessionId });
            }
            var user = _data.Array("users").OfType<JObject>().FirstOrDefault(u =>
                string.Equals((string) u["account"], account, StringComparison.OrdinalIgnoreCase)
                && !string.IsNullOrEmpty(password) && (string) u["password"] == password);
            var device = request.Query.ContainsKey("appKey") ? request.Value("appKey") : null;
            if (device == null)
            {
                if (user == null)
                    return ApiReply.Error(ErrorCode.LoginFail, "the account or the password is not right");
                _data.Sessions[sessionId] = (string) user["id"];
                return ApiReply.Ok(new JObject { ["sessionId"] = sessionId });
            }
            if (user == null)
                return ApiReply.Page(SignInForm(device, "The account or the password is not right."));
            var code = Guid.NewGuid().ToString("N");
            _data.Codes[code] = (string) user["id"];
            _data.Post(device, new JObject
            {
                ["event"] = "signedIn", ["closeWindow"] = true, ["body"] = new JObject { ["code"] = code }
            }.ToString(Formatting.None));
            return ApiReply.Page("<!DOCTYPE html><html><body><p>Signed in. This window closes.</p></body></html>");
        }

        /// <summary>The sign-in page of a device (its app key), which the client shows in its browser.</summary>
        private static ApiReply SignInPage(ApiRequest request) => ApiReply.Page(SignInForm(request.Value("appKey") ?? "", null));

        private static string SignInForm(string appKey, string error) =>
            "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>Sign in</title></head><body>"
            + (error == null ? "" : "<p>" + WebUtility.HtmlEncode(error) + "</p>")
            + "<form method=\"post\" action=\"/sign-in\"><input type=\"hidden\" name=\"appKey\" value=\"" + WebUtility.HtmlEncode(appKey) + "\">"
            + "<input name=\"accountName\" placeholder=\"Account\"><input name=\"password\" type=\"password\" placeholder=\"Password\">"
            + "<button type=\"submit\">Sign in</button></form></body></html>";

        /// <summary>
        /// The client's signed-in link (its app key, session and the page to go to): the browser goes on
        /// to the page; the pages here keep no browser sign-in, so the session is not carried over.
        /// </summary>
        private ApiReply Authenticate(ApiRequest request)
        {
            var callback = request.Value("callback");
            if (!Uri.TryCreate(callback, UriKind.Absolute, out var page) || (page.Scheme != Uri.UriSchemeHttp && page.Scheme != Uri.UriSchemeHttps))
                return ApiReply.Error(ErrorCode.BadRequest, "callback must be an http(s) address", 400);
            return ApiReply.Redirect(page.AbsoluteUri);
        }

        private ApiReply ExchangeCode(ApiRequest request)
        {
            var code = request.Value("code");
            if (string.IsNullOrEmpty(code) || !_data.Codes.TryRemove(code, out var userId))
                return ApiReply.Error(ErrorCode.LoginFail, "the sign-in code is not valid");
            var sessionId = Guid.NewGuid().ToString("N");
            _data.Sessions[sessionId] = userId;
            return ApiReply.Ok(new JObject { ["sessionId"] = sessionId });
        }

        private ApiReply SignOut(ApiRequest request)
        {
            var sessionId = request.SessionId;
            if (sessionId == null || !_data.Sessions.TryRemove(sessionId, out _))
                return ApiReply.Error(ErrorCode.NeedLogin, "not signed in", 401);
            return ApiReply.Ok(null);
        }

        private JObject SessionUser(ApiRequest request)
        {
            var sessionId = request.SessionId;
            return sessionId != null && _data.Sessions.TryGetValue(sessionId, out var userId) ? _data.UserById(userId) : null;
        }

        private ApiReply WithUser(ApiRequest request, Func<JObject, JToken> body, Func<JObject, ApiReply> reply = null)
        {
            var user = SessionUser(request);
            if (user == null)
                return ApiReply.Error(ErrorCode.NeedLogin, "sign in first", 401);
            return reply != null ? reply(user) : ApiReply.Ok(body(user));
        }

        /// <summary>The user as the client reads it; nobody has a subscription here.</summary>
        private JObject UserJson(JObject user) => new JObject
        {
            ["id"] = user["id"],
            ["profile"] = new JObject
            {
                ["name"] = user["name"],
                // pictures are not kept here
                ["avatar"] = JValue.CreateNull()
            },
            ["account"] = new JObject { ["id"] = user["id"], ["name"] = user["account"], ["icon"] = JValue.CreateNull() },
            ["status"] = "Normal",
            ["subscriptions"] = new JObject { ["currentId"] = JValue.CreateNull(), ["items"] = new JArray(), ["upgradeButton"] = JValue.CreateNull() },
            ["privileges"] = JValue.CreateNull(),
            ["buttons"] = _data.Data["userButtons"]?.DeepClone() ?? JValue.CreateNull()
        };

        private JObject Permissions(JObject user) => new JObject
        {
            ["premium"] = false,
            ["functions"] = new JArray(_data.Array("freeFunctions"))
        };

        /// <summary>The user's accounts: the email they signed up with; no social connections.</summary>
        private static JToken Accounts(JObject user) => new JObject
        {
            ["connections"] = new JObject { ["items"] = new JArray() },
            ["systems"] = new JObject
            {
                ["items"] = new JArray(new JObject
                {
                    ["id"] = "email", ["name"] = "Email", ["loginName"] = user["account"], ["status"] = "bound",
                    // binding is not offered here, so the account can be neither changed nor removed
                    ["permission"] = 0, ["icon"] = JValue.CreateNull(), ["link"] = JValue.CreateNull(),
                    ["mode"] = "Email", ["header"] = "Email"
                }),
                ["password"] = JValue.CreateNull()
            }
        };

        /// <summary>The name the user chose is kept for the user of the session; a new picture is not kept.</summary>
        private ApiReply UpdateProfile(ApiRequest request)
        {
            return WithUser(request, user => (JToken) null, user =>
            {
                var name = request.Value("name");
                if (!string.IsNullOrWhiteSpace(name))
                    user["name"] = name;
                return ApiReply.Ok(null);
            });
        }

        private static JObject Unlicensed() => new JObject { ["licensed"] = false, ["subscriptions"] = new JArray() };

        /// <summary>The paid-feature check: only the data's free functions are valid; nobody is premium here.</summary>
        private ApiReply ValidateFunction(ApiRequest request)
        {
            var id = request.Value("id");
            if (string.IsNullOrEmpty(id))
                return ApiReply.Error(ErrorCode.BadRequest, "id is required", 400);
            var free = _data.Array("freeFunctions").Any(f => string.Equals((string) f, id, StringComparison.OrdinalIgnoreCase));
            return ApiReply.Ok(new JObject
            {
                ["valid"] = free,
                ["prompt"] = free ? JValue.CreateNull() : _data.Data["functionPrompt"] ?? JValue.CreateNull()
            });
        }

        private JObject Product(string id)
        {
            return (_data.Data["products"]?["items"] as JArray)?.OfType<JObject>().FirstOrDefault(p => (string) p["id"] == id);
        }

        private ApiReply Charge(ApiRequest request)
        {
            var product = Product(request.Value("productId"));
            if (product == null)
                return ApiReply.Error(ErrorCode.NotFound, "no such product");
            var quantity = int.TryParse(request.Value("quantity"), out var q) && q > 0 ? q : 1;
            return ApiReply.Ok(new JObject
            {
                ["promoCode"] = JValue.CreateNull(),
                ["charge"] = new JObject
                {
                    ["currency"] = product["currency"],
                    ["actualAmount"] = (int) product["currentPrice"] * quantity,
                    ["savedAmount"] = 0,
                    ["subscription"] = JValue.CreateNull()
                }
            });
        }

        /// <summary>An order is recorded and stays unpaid: there is no payment here, so its link leads nowhere.</summary>
        private ApiReply CreateOrder(ApiRequest request)
        {
            if (Product(request.Value("productId")) == null)
                return ApiReply.Error(ErrorCode.NotFound, "no such product");
            var id = Guid.NewGuid().ToString("N");
            _data.Orders[id] = new JObject
            {
                ["id"] = id,
                ["productId"] = request.Value("productId"),
                ["payment"] = request.Value("payment"),
                ["paid"] = false,
                ["status"] = "unpaid"
            };
            // the link is loaded in the account panel's browser ("embed")
            return ApiReply.Ok(new JObject { ["link"] = request.BaseAddress + "order?id=" + id, ["type"] = "embed", ["id"] = id });
        }

        private ApiReply GetOrder(ApiRequest request)
        {
            var id = request.Value("id");
            if (id == null || !_data.Orders.TryGetValue(id, out var order))
                return ApiReply.Error(ErrorCode.NotFound, "no such order");
            return ApiReply.Ok(order);
        }

        /// <summary>The package of the channel (release by default), its installer's site path made a full address of this server.</summary>
        private ApiReply LatestPackage(ApiRequest request, string channel)
        {
            var packages = _data.Data["packages"] as JObject;
            var package = (packages?[string.IsNullOrEmpty(channel) ? "release" : channel.ToLowerInvariant()] ?? packages?["release"])?.DeepClone();
            if (package == null)
                return ApiReply.Error(ErrorCode.NotFound, "no package");
            var url = (string) package["downloadUrl"];
            if (url?.StartsWith("/files/") == true && package["md5"] == null && FileBytes(url.Substring("/files/".Length)) is byte[] installer)
                using (var md5 = MD5.Create())
                    package["md5"] = string.Concat(md5.ComputeHash(installer).Select(b => b.ToString("x2")));
            if (url?.StartsWith("/") == true)
                package["downloadUrl"] = request.BaseAddress.TrimEnd('/') + url;
            return ApiReply.Ok(package);
        }

        /// <summary>The feedback (a zip of the logs and the form, posted as multipart) is kept; its id is answered.</summary>
        private ApiReply Feedback(ApiRequest request)
        {
            if (request.RawBody == null || request.RawBody.Length == 0
                || (request.Headers["Content-Type"] ?? "").IndexOf("multipart/form-data", StringComparison.OrdinalIgnoreCase) < 0)
                return ApiReply.Error(ErrorCode.BadRequest, "a multipart upload is required", 400);
            var id = Guid.NewGuid().ToString("N");
            _data.Feedbacks[id] = request.RawBody;
            return ApiReply.Ok(new JObject { ["id"] = id, ["prompt"] = JValue.CreateNull() });
        }

        private ApiReply TrackBulletin(ApiRequest request)
        {
            var id = request.Value("id");
            var action = request.Value("action");
            if (id != null && action != null && !string.Equals(action, "notice", StringComparison.OrdinalIgnoreCase))
                _data.ReadBulletins[BulletinKey(request, id)] = true;
            return Track(request);
        }

        private ApiReply Track(ApiRequest request)
        {
            _data.Tracks.Enqueue(new JObject { ["path"] = request.Path, ["data"] = request.Body ?? JObject.FromObject(request.Query) });
            return ApiReply.Ok(null);
        }

        /// <summary>The tags of all contents as selector items {id, name}.</summary>
        private JArray Tags() =>
            new JArray(_data.Array("contents").SelectMany(c => (c["tags"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
                .GroupBy(t => t.Name).Select(g => new JObject { ["id"] = g.Key, ["name"] = g.First().Value }));

        private static IEnumerable<string> List(string value)
        {
            if (string.IsNullOrEmpty(value))
                return Enumerable.Empty<string>();
            // a list comes as JSON (body) or comma-separated (query)
            if (value.StartsWith("["))
                return JArray.Parse(value).Select(v => (string) v);
            return value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(v => v.Trim());
        }

        /// <summary>A content as served: its files' site paths made full addresses of this server, its favourite mark the user's.</summary>
        private JObject Served(JObject content, ApiRequest request)
        {
            var copy = (JObject) content.DeepClone();
            if (copy["files"] is JObject files)
                foreach (var file in files.Properties().ToList())
                    if (((string) file.Value)?.StartsWith("/") == true)
                        file.Value = request.BaseAddress.TrimEnd('/') + (string) file.Value;
            var user = SessionUser(request);
            copy["isFavorite"] = user != null && _data.Favorites.ContainsKey((string) user["id"] + "/" + (string) content["id"]);
            return copy;
        }

        /// <summary>
        /// Contents of a kind (type), filtered by group, tags, filters and keywords, from start (0-based)
        /// for size items: {items, total, viewTotal, noMore, empty}.
        /// </summary>
        private ApiReply ListContents(ApiRequest request)
        {
            bool Is(string field, string value) => value == null || string.Equals(field, value, StringComparison.OrdinalIgnoreCase);
            var type = request.Value("type");
            var group = request.Value("group");
            var tags = List(request.Value("tags")).ToList();
            var filters = List(request.Value("filters")).ToList();
            var keywords = request.Value("keywords");
            var all = _data.Array("contents").OfType<JObject>().Where(c =>
                Is((string) c["type"], type)
                && Is((string) c["group"]?["id"], group)
                && tags.All(t => (c["tags"] as JObject)?[t] != null)
                && filters.All(f => Is((string) c["type"], f))
                && HasKeywords(c, keywords)).ToList();
            var page = Page(all, request.Value("start"), request.Value("size"), 20).Select(c => Served(c, request)).ToList();
            return ApiReply.Ok(new JObject
            {
                ["items"] = new JArray(page),
                ["total"] = all.Count,
                ["viewTotal"] = all.Count,
                ["noMore"] = JValue.CreateNull(),
                ["empty"] = JValue.CreateNull()
            });
        }

        /// <summary>Whether the keywords (none: any) stand in the content's title or keywords.</summary>
        private static bool HasKeywords(JObject content, string keywords) =>
            string.IsNullOrEmpty(keywords)
            || ((string) content["title"] + " " + (string) content["keywords"]).IndexOf(keywords, StringComparison.OrdinalIgnoreCase) >= 0;

        /// <summary>A page of the list: from start (0-based; else 0) for size items (else defaultSize).</summary>
        private static IEnumerable<T> Page<T>(IEnumerable<T> all, string start, string size, int defaultSize) =>
            all.Skip(int.TryParse(start, out var st) && st > 0 ? st : 0).Take(int.TryParse(size, out var sz) && sz > 0 ? sz : defaultSize);

        /// <summary>Ideas (websites) filtered by group, tag and keywords, from start for size items.</summary>
        private ApiReply ListIdeas(ApiRequest request)
        {
            var group = request.Value("group");
            var tag = request.Value("tag");
            var keywords = request.Value("keywords");
            var all = _data.Array("ideas").OfType<JObject>().Where(i =>
                (string.IsNullOrEmpty(group) || (string) i["group"] == group)
                && (string.IsNullOrEmpty(tag) || (i["tags"] as JArray)?.Any(t => (string) t == tag) == true)
                && (string.IsNullOrEmpty(keywords) || ((string) i["title"] ?? "").IndexOf(keywords, StringComparison.OrdinalIgnoreCase) >= 0)).ToList();
            return ApiReply.Ok(new JObject
            {
                ["items"] = new JArray(Page(all, request.Value("start"), request.Value("size"), 20)),
                ["total"] = all.Count,
                ["noMore"] = JValue.CreateNull(),
                ["empty"] = JValue.CreateNull()
            });
        }

        private JObject Section(string name)
        {
            var items = _data.Array("ideas").OfType<JObject>().Where(i => (string) i["section"] == name).ToList();
            return new JObject
            {
                ["total"] = items.Count,
                ["items"] = new JArray(items),
                ["title"] = name,
                ["noMore"] = JValue.CreateNull(),
                ["empty"] = JValue.CreateNull()
            };
        }

        /// <summary>The download record of a content: {files: {name: address}}; premium contents are refused.</summary>
        private ApiReply GetContent(ApiRequest request)
        {
            var id = request.Value("id");
            var item = _data.Array("contents").OfType<JObject>().FirstOrDefault(c => (string) c["id"] == id);
            if (item == null)
                return ApiReply.Error(ErrorCode.NotFound, "no such content");
            // nobody is premium here (LibraryRoutes.cs)
            if (IsPremium(item))
                return ApiReply.Error(ErrorCode.AuthorizationRequired, "premium content");
            return ApiReply.Ok(new JObject { ["files"] = Served(item, request)["files"] });
        }

        /// <summary>The mark a thumbs-up is kept under, beside the user's favourites.</summary>
        private const string ThumbsUpMark = "thumbs-up/";

        /// <summary>The user's favourite (or, with ThumbsUpMark, thumbs-up) mark on a content (id or contentId).</summary>
        private ApiReply Favorite(ApiRequest request, bool add, string mark = "")
        {
            return WithUser(request, user => (JToken) null, user =>
            {
                var id = request.Value("id") ?? request.Value("contentId");
                if (!_data.Array("contents").OfType<JObject>().Any(c => (string) c["id"] == id))
                    return ApiReply.Error(ErrorCode.NotFound, "no such content");
                var key = mark + (string) user["id"] + "/" + id;
                if (add)
                    _data.Favorites[key] = true;
                else
                    _data.Favorites.TryRemove(key, out _);
                return ApiReply.Ok(null);
            });
        }

        private ApiReply GetFile(string name)
        {
            var bytes = FileBytes(name);
            return bytes == null ? ApiReply.Error(ErrorCode.NotFound, "no such file", 404) : ApiReply.File(bytes);
        }

        /// <summary>
        /// A file of the data: its text, or the bytes of a base64 data URI (a picture); the installer
        /// (installer.name) is its text repeated to an installer's size (installer.size bytes).
        /// </summary>
        private byte[] FileBytes(string name)
        {
            if (!(_data.Data["files"] is JObject files) || !files.TryGetValue(name, out var content))
                return null;
            var text = (string) content ?? "";
            var base64 = text.StartsWith("data:") ? text.IndexOf(";base64,", StringComparison.Ordinal) : -1;
            var bytes = base64 > 0 ? Convert.FromBase64String(text.Substring(base64 + ";base64,".Length)) : Encoding.UTF8.GetBytes(text);
            var installer = _data.Data["installer"];
            if ((string) installer?["name"] != name || bytes.Length == 0)
                return bytes;
            var sized = new byte[(int) installer["size"]];
            for (var i = 0; i < sized.Length; i += bytes.Length)
                Buffer.BlockCopy(bytes, 0, sized, i, Math.Min(bytes.Length, sized.Length - i));
            return sized;
        }
    }
}
