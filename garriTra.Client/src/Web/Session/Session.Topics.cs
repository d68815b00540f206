/*
 * Keeps a server push subscription alive and acts on what it delivers. GetTopic requests
 * subscription details and stores them in fields that ReceiveTopicAsync later passes to the pull
 * and ack calls. RunHeartbeatAsync rebuilds the subscription: it stops the listener, fetches a new
 * topic, then restarts the listener. Pulled messages go to HandleTopicMessage, which raises
 * bulletin or premium events, logs in with a pushed code, or resends the device, and can post a
 * receipt. GetStatus checks server reachability and updates IsConnected.
 */
using garriTra.Client.HttpModels.Responses;
using garriTra.Client.Models;
using garriTra.Helpers.EventHelper;
using garriTra.Models.Session;
using garriTra.Models.Topic;
using garriTra.Models.Topic.Bulletin;
using garriTra.Models.Topic.Event;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace garriTra.Client.Web.Session

{
    public partial class Session : IDisposable
    {

        #region API 相关
        /// <summary>
        /// 获取 Topic 验证信息，用于订阅。
        /// </summary>
        private async Task<TopicModel> GetTopic(CancellationToken token)
        {
            ApplyStatus(Models.Status.Busy);
            const string api = "/sp/topic/new";
            var response = await ApiClient.ApiClient.GetAsync<TopicResponse>(api, accessToken, authorizationHeader, userEmail, null, token);
            TopicModel rt;
            // A null response also counts as failure and goes to the retry branch.
            if (response?.Errno == ErrorCode.Ok)
            {
                rt = response.Response;
                // The subscription fields are rebuilt from the reply: Topic goes to
                // currentTopicName, Url to currentLanguage and Token to currentRegion, and
                // PullTopicAsync and AckTopicAsync read them back in that order.
                currentTopicName = rt.Topic;
                currentLanguage = rt.Url;
                currentRegion = rt.Token;
            }
            else
            {
                HandleErrorResponse(api, response);
                // 失败了无限重试
                await Task.Delay(10000, token);
                // Retries every 10 seconds with no attempt limit, so this returns only after a
                // success, or throws once the token is cancelled and Task.Delay gives up.
                return await GetTopic(token);
            }
            // Reaching here means Errno was Ok, so Error is shown only when the reply carried no
            // payload.
            ApplyStatus(rt == null ? Models.Status.Error : Models.Status.Online);
            return rt;
        }
        #endregion

        #region 订阅 相关

        /// <summary>
        /// 拉取推送信息并分发。
        /// </summary>
        private async Task ReceiveTopicAsync(CancellationToken token)
        {
            // Nothing is pulled until RunHeartbeatAsync has stored a topic.
            if (currentTopic == null)
            {
                return;
            }
            // A null result means there was nothing to handle, and no ack is sent.
            var json = await ApiClient.ApiClient.PullTopicAsync(currentLanguage, currentTopicName, currentRegion, token);
            if (json == null)
            {
                return;
            }
            var topic = JsonConvert.DeserializeObject<garriTra.Models.Topic.Topic>(json, ApiClient.ApiClient.JsonSettings);
            if (topic == null)
            {
                return;
            }
            switch (topic.Type)
            {
                case TopicMessageType.Message:
                    var data = topic.Data;
                    if (data == null)
                    {
                        return;
                    }
                    // HandleTopicMessage is async void, so this runs only up to its first await,
                    // and the ack below can go out before login or device sending has finished.
                    HandleTopicMessage(data.Body, token);
                    await ApiClient.ApiClient.AckTopicAsync(currentLanguage, data.Id, currentTopicName, token);
                    break;
                // 订阅失效，稍后重新建立
                case TopicMessageType.Expired:
                case TopicMessageType.Closed:
                    // Waits 10 seconds before resubscribing. The rebuild then blocks inside
                    // GetTopic until the server grants a new topic.
                    await Task.Delay(10000, token);
                    await RunHeartbeatAsync(token);
                    break;
            }
        }

        /// <summary>
        /// 建立订阅
        /// </summary>
        private async Task RunHeartbeatAsync(CancellationToken token)
        {
            // The listener is stopped first so nothing pulls while the subscription fields are
            // being overwritten.
            StopTopicListener();
            currentTopic = await GetTopic(token);
            StartTopicListener();
            // Runs only after GetTopic has succeeded, because GetTopic retries until then.
            RefreshUserStatus();
        }
        /// <summary>
        /// 接收到推送时分发信息
        /// </summary>
        private async void HandleTopicMessage(string topicString, CancellationToken token)
        {
            // A null or Unknown result ends here, before the receipt step, so invalid content is
            // never acknowledged with a receipt.
            var content = TopicContent.FromString(topicString);
            // 不是正确的信息，跳过
            if (content == null || content.Type == TopicType.Unknown)
            {
                return;
            }

            string body = content.Body;
            var type = content.Type;
            string code;

            switch (type)
            {
                // 绑定橙阅分析账户状态
                case TopicType.BulletinNewAnalytic:
                    var analytic = ApiClient.ApiClient.FromJson<BulletinTopicBody>(body);
                    bulletinHandler?.Invoke(this, new EventArgs<BulletinTopicBody>(analytic));
                    break;
                // 常规事件操作。
                case TopicType.NormalEvent:
                    var ev = ApiClient.ApiClient.FromJson<NormalTopicEventBody>(body)?.Event;
                    // A body that fails to parse, or has no Event, skips every event action but
                    // still reaches the receipt step.
                    if (ev.HasValue)
                    {
                        switch (ev.Value)
                        {
                            // 用户登录
                            case BodyEvent.UserLogin:
                                var r = ApiClient.ApiClient.FromJson<UserLoginCodeTopicBody>(body);
                                // A login code is used only if its State matches this session's
                                // guid. Otherwise nothing happens, though a receipt is still
                                // posted.
                                if (!ValidateSessionGuid(r.State))
                                {
                                    break;
                                }
                                code = r.Code;
                                await LoginWithCodeAsync(code, token);
                                break;
                            // 获取付费用户的状态。
                            case BodyEvent.UpgradePremiumSucceed:
                                // The upgrade browser window is closed before subscribers get the
                                // premium data.
                                CloseLocalBrowser(BrowserUrl.UpgradePremium);
                                var data = ApiClient.ApiClient.FromJson<PremiumUpgradedTopicBody>(body);
                                premiumUpgradedHandler?.Invoke(this, new EventArgs<PremiumUpgradedTopicBody>(data));
                                break;
                            // 重载账户
                            case BodyEvent.Reload:

                                await SendDeviceAsync(token);
                                break;
                        }
                    }
                    break;
            }
            // 发送收据信息
            if (content.Receipt)
            {
                // The receipt is posted for every valid known message that asks for one, whatever
                // happened in the switch above.
                string ticketApi = $"/sp/topic/receipt/{content.Ticket}";
                // Blocks on .Result inside the async method and waits for the receipt reply.
                var result = ApiClient.ApiClient.PostAsync<NullResponse>(ticketApi, null, accessToken, authorizationHeader, userEmail, null, token).Result;
                if (result.Errno != ErrorCode.Ok)
                {
                    HandleErrorResponse(ticketApi, result);
                }
            }
        }

        #endregion

        #region 状态 相关
        /// <summary>
        /// 获取服务器状态。
        /// </summary>
        private async Task<bool> GetStatus()
        {
            ApplyStatus(Models.Status.Busy);
            bool result;
            try
            {
                // Sent without a token or user headers, so it checks only whether the server is
                // reachable.
                var response = await ApiClient.ApiClient.SendAsync<NullResponse>(HttpMethod.Get, "/sp/server/status", null, null, null, default(CancellationToken));
                // The server time is synced even when Errno is not Ok. A null response throws here
                // and is reported as false.
                SyncServerTime(response.ServerTime);
                result = response.Errno == ErrorCode.Ok;
            }
            catch (Exception)
            {
                // Any failure, whether network, parsing or a null reply, is treated as
                // disconnected.
                result = false;
            }
            IsConnected = result;
            ApplyStatus(result ? Models.Status.Idle : Models.Status.Error);
            return result;
        }
        #endregion
    }
}
