/*
 * Calls RestClient's private instance method ConfigureHttp through reflection, as an extension, to
 * get the IHttp it builds for a request.
 */
#region

using System.Reflection;
using RestSharp;

#endregion

namespace garriTra.Client.Helpers
{
    public static class RestClientHelper
    {
        public static IHttp ConfigureHttp(this RestClient restClient, RestRequest request)
        {
            // Gives null if no such method exists or its result is not an IHttp.
            return restClient.GetType().GetMethod("ConfigureHttp",
                    BindingFlags.NonPublic | BindingFlags.Instance)?
                .Invoke(restClient, new object[] { request }) as IHttp;
        }
    }
}
