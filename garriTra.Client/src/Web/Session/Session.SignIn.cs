/*
 * Runs the device and session handshake for the client session. RegisterDeviceAsync gets a device
 * key, which becomes accessToken. ProbeServerAsync trades that key for the session value kept in
 * authorizationHeader, and it also derives userEmail and WebUrl from hosts the server returns. The
 * later login, login-status and byte-fetch calls send these values. The device key is stored
 * through DeviceKeyManager, so a key that is already saved skips registration. Server error codes
 * decide recovery. An unregistered device leads to a new registration and a repeated probe. An
 * existing device leads to clearing the local key and user before registering again.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using garriTra.Models.User;
using garriTra.Client.HttpModels.Requests;
using garriTra.Client.Models;
using garriTra.Models.Session;
using garriTra.Validation.Device;
using garriTra.Logger;

namespace garriTra.Client.Web.Session
{
    public partial class Session : IDisposable
    {

        /// <summary>
        /// Returns true only for ErrorCode.Ok. Any other code goes to HandleErrorResponse and the
        /// method returns false.
        /// </summary>
        private async Task<bool> ProbeServerAsync(CancellationToken token)
        {
            var url = "/api/v2/check-session";

            var response = await ApiClient.ApiClient.GetObjectAsync<HttpModels.Responses.SessionResponse>(url, accessToken,
                "", null, null, token);


            var res = response.Response;
            var err = response.Errno;

            switch (err)
            {
                case ErrorCode.Ok:
                    {
                        authorizationHeader = res.Session;

                        // Only the host of each returned URL is kept and put into the client's own
                        // format strings, so the scheme, port and path the server sent are not
                        // used.
                        var apiHost = new UriBuilder(res.ApiUrl).Host;
                        userEmail = string.Format(ApiClient.ApiClient.ApiUrlFormat, apiHost);

                        var webHost = new UriBuilder(res.WebUrl).Host;
                        WebUrl = string.Format(ApiClient.ApiClient.WebUrlFormat, webHost);

                        return true;
                    }
                case ErrorCode.DeviceNotRegistered:
                    // The stored key is cleared first, so RegisterDeviceAsync cannot return it and
                    // must request a new one. The probe is then repeated with the new accessToken.
                    DeviceKeyManager.Instance.Reset();
                    await KeepAliveAsync(token);
                    return await ProbeServerAsync(token);
                default:
                    {
                        HandleErrorResponse(url, response);
                        break;
                    }   
            }


            return false;
        }

        private async Task KeepAliveAsync(CancellationToken token)
        {
            var deviceRequest = new DeviceRequest();
            accessToken = await RegisterDeviceAsync(deviceRequest, token);
        }

        private async Task<string> RegisterDeviceAsync(DeviceRequest deviceRequest, CancellationToken token)
        {
            ApplyStatus(Status.ActiveDevice);
            var key = DeviceKeyManager.Instance.Value;
            // A non-blank stored key ends registration early, so no request is sent.
            if (!string.IsNullOrWhiteSpace(key))
            {
                return key;
            }
            var url = "/api/v2/device";
            var response = await ApiClient.ApiClient.PostObjectAsync<HttpModels.Responses.DeviceResponse>(url, deviceRequest,
                accessToken, authorizationHeader, null, null, token);

            var err = response?.Errno;
            if (err != null)
                switch (err)
                {
                    case ErrorCode.Ok:
                        key = response.Response.DeviceKey;
                        DeviceKeyManager.Instance.Save(key);
                        return key;
                    case ErrorCode.DeviceExist:
                        //del local key
                        DeviceKeyManager.Instance.Reset();
                        //del local user
                        DeviceUserManager.Instance.Reset();
                        // After both resets the stored key is blank, so this recursive call posts
                        // a new registration.
                        return await RegisterDeviceAsync(deviceRequest, token);
                    default:
                        break;
                }
            //error
            HandleErrorResponse(url, response);
            // On a null response or an unhandled code, the blank stored key read at the start is
            // returned and the status is set to NotReady.
            ApplyStatus(Status.NotReady);
            return key;
        }

        private async Task HandleLoginStatus()
        {
            // Does nothing unless the session is both ready and logged in.
            if (!IsReady || !IsLogin)
            {
                return;
            }
            ApplyStatus(Status.Busy);
            // Sent with a default token, so a caller cannot cancel this request. Only an Ok reply
            // changes state, by passing null to SetUserStatus.
            var response = await ApiClient.ApiClient.PostObjectAsync<HttpModels.Responses.NullResponse>(
                "/api/v2/login-status", null, accessToken, authorizationHeader,
                userEmail, null, default(CancellationToken));

            var err = response?.Errno;
            if (err != null)
                switch (err)
                {
                    case ErrorCode.Ok:
                        SetUserStatus(null);
                        return;
                }
        }

        private async Task HandleLogin(string code, CancellationToken token)
        {
            ApplyStatus(Status.Busy);
            var payload = new UserBindRequest
            {
                Request = new UserCode()
                {
                    Code = code
                }
            };
            var url = "/api/v2/user";
            var resp = await ApiClient.ApiClient.PostObjectAsync<HttpModels.Responses.OauthCodeResponse>(url, payload,
                accessToken, authorizationHeader,
                userEmail, null, token);

            var err = resp?.Errno;
            if (err != null)
                switch (err)
                {
                    case ErrorCode.Ok:
                        var res = resp.Response;
                        SetUserStatus(res);
                        return;
                    // Both rejection codes send the user back to the login page instead of going
                    // to HandleErrorResponse.
                    case ErrorCode.LoginFail:
                    case ErrorCode.OauthCodeInvalid:
                        OpenLoginPage();
                        return;
                }

            //error
            HandleErrorResponse(url, resp);
        }

        private async Task AuthCheckSeesionLoop(CancellationToken token)
        {
            while (true)
            {
                try
                {
                    await HeartbeatAsync(token);
                }
                catch (OperationCanceledException)
                {

                }
                catch (Exception e)
                {
                    Log.Error(e, $"check status failure");
                }
                // Cancellation exceptions are ignored and other exceptions are logged, so the loop
                // keeps calling HeartbeatAsync. It exits only here, once the token reports
                // cancellation.
                if (token.IsCancellationRequested)
                {
                    break;
                }
            }
        }

        private async Task<byte[]> InstantForUrl(string url, CancellationToken token)
        {
            // Downloads raw bytes, sending both the device key and the session value with the
            // request.
            return await ApiClient.ApiClient.GetBytesAsync(url, accessToken, authorizationHeader, null, token);
        }


    }
}
