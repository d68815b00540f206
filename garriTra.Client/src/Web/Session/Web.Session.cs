/*
 * Session calls for update checks, user status, usage reports and plugin product data, each made
 * through the ApiClient.ApiClient request helpers. All but the update check send the session's
 * accessToken, authorizationHeader and userEmail. Each checks the response's Errno and passes
 * failures to HandleErrorResponse, after which the product getters return null.
 */
using System;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.WebSockets;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using garriTra.Client.HttpModels.Requests;
using garriTra.Client.HttpModels.Responses;
using garriTra.Client.Models;
using garriTra.Client.Proxy;
using garriTra.Helpers;
using garriTra.Models.Report;
using garriTra.Models.Store;
using garriTra.Models.Updates;
using garriTra.Models.User;
using Newtonsoft.Json;
using garriTra.Logger;

namespace garriTra.Client.Web.Session
{
  /// <summary>
  /// 会话对象
  /// </summary>
  public partial class Session : IDisposable
  {
    #region 检查客户端的更新
    /// <summary>
    /// 检查客户端的更新
    /// </summary>
    public async Task CheckClientUpdateAsync(CancellationToken token)
    {
      // Raised with true before the request and with false after it returns, marking the checking
      // period.
      OnCheckingUpdate(true);

      var requestizUri = "client/checkupdate" + "?ty=release"; //发布版选择对应的CDN文件

      var result = await ApiClient.ApiClient.CreateRequest<UpdateResponse>(HttpMethod.Get, requestizUri,
        null, null, null, token);

      // A null result raises neither the update event nor the error handler.
      if (result != null && result.Errno == ErrorCode.Ok)
      {
        UpdateModel response = result.Response;
        checkedUpdate?.Invoke(this, new EventHelper.EventArgs<UpdateModel>(response));
      }
      else if (result != null)
      {
        HandleErrorResponse(requestizUri, result);
      }

      OnCheckingUpdate(false);
    }
    #endregion

    #region 初始化

    /// <summary>
    /// 更新用户状态
    /// </summary>
    public async Task UpdateUserStatus(CancellationToken token)
    {
      const string requestUri = "user/status";

      UserStatusResponse result = await ApiClient.ApiClient.CreateGetRequest<UserStatusResponse>(requestUri,
        accessToken,
        authorizationHeader,
        userEmail, null, token);
      UserStatusModel status = null;
      // A null result gives a null Errno, which matches no case and goes to the default branch.
      switch (result?.Errno)
      {
        case ErrorCode.NeedLogin:
        case ErrorCode.DeviceNotBind:
          // These two codes are expected states rather than errors, so status stays null and no
          // error is handled.
          break;
        case ErrorCode.Ok:
          status = result.Response;
          break;
        default:
          HandleErrorResponse(requestUri, result);
          break;
      }
      // Reached on every path after the request returns, with null unless the server answered Ok.
      SetUserStatus(status);
    }
    #endregion

    #region 检查掉线状态
    /// <summary>
    /// 上传报表用量
    /// </summary>
    public async void ReportUsage(Usage usage)
    {
      // The method is async void, so exceptions are caught here and none reach the caller;
      // failures are otherwise reported only through HandleErrorResponse.
      try
      {
        // Nothing is sent while disconnected, and the usage is dropped rather than kept for later.
        if (!IsConnected) return;

        // The single usage is wrapped in a Usages collection inside the request body.
        var requestModel = new ReportUsageRequest { Request = new Usages { usage } };
        const string requestUri = "feed/usage";

        // A default token is passed, so this post cannot be cancelled.
        var result = await ApiClient.ApiClient.CreatePostRequest<UpdateResponse>(requestUri, requestModel,
          accessToken,
          authorizationHeader,
          userEmail, null, default(CancellationToken));

        if (result == null || result.Errno != ErrorCode.Ok)
        {
          HandleErrorResponse(requestUri, result);
        }
      }
      catch (Exception) { }
    }
    #endregion

    /// <summary>
    /// 获取插件产品信息
    /// </summary>
    public async Task<ProductModel> GetProductInfo(string pluginId)
    {
      // A plugin id of abc gives plugins/abc?md=3.
      var requestUri = string.Format("plugins/{0}?md=3", pluginId);

      var result = await ApiClient.ApiClient.CreateGetRequest<ProductInfoResponse>(requestUri,
        accessToken,
        authorizationHeader,
        userEmail, null, default(CancellationToken));

      // A null result also takes this branch, since its null Errno is not Ok.
      if (result?.Errno != ErrorCode.Ok)
      {
        HandleErrorResponse(requestUri, result);
      }
      else
      {
        return result.Response;
      }

      // Reached only after the error handler has run.
      return null;
    }

    /// <summary>
    /// 获取推广档期
    /// </summary>
    public async Task<ProductsModel> GetProducts()
    {
      var requestUri = "promotion/plugins";
      
      var result = await ApiClient.ApiClient.CreateGetRequest<ProductsResponse>(requestUri,
        accessToken,
        authorizationHeader,
        userEmail, null, default(CancellationToken));

      // As in GetProductInfo, a null result counts as a failure and leads to a null return.
      if (result?.Errno != ErrorCode.Ok)
      {
        HandleErrorResponse(requestUri, result);
      }
      else
      {
        return result.Response;
      }

      return null;
    }
  }
}
