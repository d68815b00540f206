/*
 * Fetches a ribbon button through the client with one GET request and unwraps it from its response
 * wrapper.
 */
using garriTra.Models.Client.Session;
using System.Threading.Tasks;
using RibbonVM = garriTra.Models.Client.Session.Response<garriTra.Models.Client.Session.RibbonButton>;

namespace SessionRibbonExtensions
{
    static class RibbonButtonExtensions
    {
        public static async Task<RibbonButton> GetRibbonButtonAsync(this IClient client)
        {
            // Sends no request body and a token that never cancels.
            return (await client.Request<RibbonVM>(System.Net.Http.HttpMethod.Get, "The_Ribbon_/v1/", null, default(System.Threading.CancellationToken))).Body;
        }
    }
}
