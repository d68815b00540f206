// Stands in for the product's web service: the ribbon's account menu and the update settings, from the
// data it holds. A signed-out user's menu is the login button alone; a signed-in user's is a button with
// the user's name and the rows under it. The buttons' picture is a blank placeholder it makes.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace garriTra.WebService
{
    public partial class Routes
    {
        private void AddRibbonRoutes()
        {
            Add("GET /ribbon/portal", RibbonPortal);
            Add("GET /update/settings", r => ApiReply.Ok(_data.Data["updateSettings"]));
            Add("GET /ribbon/blank.png", r => BlankPicture());
        }

        /// <summary>The placeholder picture of the buttons: a transparent PNG of a large ribbon button's size.</summary>
        private static ApiReply BlankPicture()
        {
            using (var bitmap = new Bitmap(32, 32))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                return new ApiReply { Raw = stream.ToArray(), ContentType = "image/png" };
            }
        }

        /// <summary>Buttons as served: their pictures' site paths made full addresses of this server, for the client to download.</summary>
        private static JToken ServedButtons(JToken buttons, ApiRequest request)
        {
            var copy = buttons.DeepClone();
            foreach (var image in copy.SelectTokens("..image").OfType<JValue>().ToList())
                if (((string) image)?.StartsWith("/") == true)
                    image.Value = request.BaseAddress.TrimEnd('/') + (string) image;
            return copy;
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
                return ApiReply.Ok(ServedButtons(new JObject { ["action"] = login, ["rows"] = new JArray() }, request));
            }
            var action = (JObject) portal?["account"]?.DeepClone() ?? new JObject();
            action["label"] = user["name"];
            action["name"] = new JObject { ["en"] = user["name"] };
            return ApiReply.Ok(ServedButtons(new JObject { ["action"] = action, ["rows"] = portal?["rows"] }, request));
        }
    }
}
