// Stands in for the product's web service: the ribbon's account menu and the update settings, from the
// data it holds. A signed-out user's menu is the login button alone; a signed-in user's is a button with
// the user's name and the rows under it.
using System;
using Newtonsoft.Json.Linq;

namespace garriTra.WebService
{
    public partial class Routes
    {
        private void AddRibbonRoutes()
        {
            Add("GET /ribbon/portal", RibbonPortal);
            Add("GET /update/settings", r => ApiReply.Ok(_data.Data["updateSettings"]));
        }

        /// <summary>The account menu: its button and its rows, as the client's RibbonPortalModel reads them.</summary>
        private ApiReply RibbonPortal(ApiRequest request)
        {
            var portal = _data.Data["ribbonPortal"];
            var user = SessionUser(request);
            if (user == null)
            {
                // the login button opens the service's sign-in page for the device that asks
                var login = (JObject) portal?["login"]?.DeepClone() ?? new JObject();
                if (((string) login["url"])?.StartsWith("/") == true)
                    login["url"] = request.BaseAddress.TrimEnd('/') + login["url"] + "?appKey=" + Uri.EscapeDataString(request.AppKey ?? "");
                return ApiReply.Ok(new JObject { ["action"] = login, ["rows"] = new JArray() });
            }
            var action = (JObject) portal?["account"]?.DeepClone() ?? new JObject();
            action["label"] = user["name"];
            action["name"] = new JObject { ["en"] = user["name"] };
            return ApiReply.Ok(new JObject { ["action"] = action, ["rows"] = portal?["rows"] });
        }
    }
}
