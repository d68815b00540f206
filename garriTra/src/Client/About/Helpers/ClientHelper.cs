/*
 * Adds an extension on IClient that asks the server for the newest installer package on the user's
 * configured update channel and returns the response body.
 */
using System;
using System.Net.Http;
using System.Threading;
using garriTra.Models.Client.Session;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
using garriTra.Client.About.Models;

namespace garriTra.Client.About.Helpers
{
    /// <summary>
    /// Client类的扩展方法，用于获取最新安装包
    /// </summary>
    public static class ClientHelper
    {
        /// <summary>
        /// 获取最新安装包
        /// </summary>
        public static async Task<UpdateModel> GetLatestPackage(this IClient client, CancellationToken token = default)
        {
            // The enum name is lower-cased, so Release becomes "release"; an unparseable stored
            // setting falls back to Release.
            var channel = UpdateSettingsHelper.GetUpdateChannel().ToString().ToLower();
            var request = new UpdateChannelModel(channel);
            var response = await client.Request<Response<UpdateModel>>(HttpMethod.Post, "/manage/client/GetLatestPackage/", request, token);
            return response.Body;
        }
    }
}
