/*
 * Runs the session's startup chain and fetches server files for it. StartAsync moves forward only
 * while each check passes: a ping, a keep-alive, an access token, a server probe that leaves an
 * authorization header, and a non-null topic. Only after all of these does it run the listener,
 * device, content-count, update and session calls in order. Content downloads first ask the server
 * whether the content id is valid, then reuse or fetch a cached file whose path comes from the
 * URL. Images and plain files go straight to a caller-given path without that check, and requests
 * share the accessToken, authorizationHeader and userEmail fields.
 */
using System;
using System.IO;
using System.Security.Authentication;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using garriTra.Client.HttpModels.Responses;
using garriTra.Client.Models;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.ImageHelper;
using garriTra.Logger;
using garriTra.Models.Content;
using garriTra.Models.Session;

namespace garriTra.Client.Web.Session
{
    public partial class Session : IDisposable
    {
        /// <summary>
        /// Any exception in the chain is logged and not rethrown, so the returned task completes
        /// normally even when setup stopped partway.
        /// </summary>
        private async Task StartAsync(CancellationToken token)
        {
            try
            {
                var connected = await Ping();
                // Only a failed ping closes the session; a blank token or header below just ends
                // the method without closing.
                if (connected)
                {
                    await KeepAliveAsync(token);

                    if (!string.IsNullOrWhiteSpace(accessToken))
                    {
                        await ProbeServerAsync(token);
                        if (!string.IsNullOrWhiteSpace(authorizationHeader))
                        {
                            //get topics info
                            var topic = await GetTopic(token);
                            // currentTopic is assigned before the null check, so a null topic also
                            // replaces any earlier value.
                            currentTopic = topic;
                            if (currentTopic != null)
                            {
                                StartTopicListener();

                                await SendDeviceAsync(token);

                                // 首次打开直接拉取主页数据
                                await GetContentCount(token);

                                // 首次打开获取应用信息并缓存（需要等待完成）
                                await CheckForUpdates(token);

                                await StartSessionAsync(token);
                            }
                        }
                    }
                }
                else
                {
                    Close();
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "begin session failed..");
            }
        }

        public async Task<string> DownloadContentById(int contentId, string fileUrl, CancellationToken token)
        {
            // No validator and overwrite false, so an existing cached file for this URL is
            // returned unchecked.
            return await DownloadContent(contentId, fileUrl: fileUrl, validFile: null, overwrite: false, token: token);
        }

        /// <summary>
        /// 直接下载并写入文件（不允许中间处理）
        /// </summary>
        public async Task DownloadFile(string fileUrl, string destFilePath,
            Action<int, int, double> reportProgress, CancellationToken token)
        {
            await ApiClient.ApiClient.DownloadFileAsync(fileUrl, destFilePath, reportProgress, token);
        }

        /// <summary>
        /// 获取云端文件
        /// </summary>
        public async Task<string> DownloadContent(int contentId = -1, string fileUrl = null,
            Func<string, bool> validFile = null, bool overwrite = false, CancellationToken token = default)
        {
            // ValidContentFile returns false only from its default branch; missing-file and login
            // errors throw instead, so callers get null only for other error codes.
            if (await ValidContentFile(contentId, token))
                return await DownloadContentFile(fileUrl, validFile, overwrite, token);

            return null;
        }

        private async Task<bool> ValidContentFile(int contentId, CancellationToken token)
        {
            // Content is a format string that takes the id; the default -1 is sent as is.
            var url = string.Format(Content, contentId);
            var response =
                await ApiClient.ApiClient.GetAsync<NullResponse>(url, null, accessToken, authorizationHeader,
                        userEmail, null, token);
            // A null response makes Errno null, which matches no case and goes to the default
            // branch.
            switch (response?.Errno)
            {
                case ErrorCode.Ok:
                    return true;
                case ErrorCode.FileNotFound:
                    //缓存文件不存在，需要重新获取
                    throw new FileNotFoundException("contents ping result: file not found ...");
                case ErrorCode.AuthorizationRequired:
                    throw new AuthenticationException("session ping result: need to login again ...");
                case ErrorCode.NeedLogin:
                    throw new Exception("need login again ...");
                default:
                    HandleErrorResponse(url, response);
                    return false;
            }
        }

        /// <summary>
        /// 下载文件到指定临时目录，返回保存路径
        /// </summary>
        private async Task<string> DownloadContentFile(
            string fileUrl, Func<string, bool> validFile = null, bool overwrite = false, CancellationToken token = default)
        {
            //计算保存文件名
            var destFilePath = FileHelper.GenerateTempUrlFilePath(fileUrl);
            // Cache hit needs the file to exist, overwrite to be false, and the validator to be
            // absent or accept it; a rejected file falls through to a fresh download.
            if (File.Exists(destFilePath) && !overwrite)
            {
                if (validFile == null || validFile(destFilePath))
                    return destFilePath;
            }

            //缓存文件并校验
            var filePath = await DownloadBytesAsync(fileUrl, token);
            if (filePath == null)
            {
                throw new NullReferenceException("download content file failed...");
            }

            //分析内容 ：异常
            var filePathStr = Encoding.UTF8.GetString(filePath);
            // A successful download can still be a JSON error body; if the bytes parse as a
            // NullResponse, it is treated as a server error rather than file content, and
            // nothing is written to destFilePath.
            var response = ApiClient.ApiClient.TryDeserialize<NullResponse>(filePathStr);
            if (response != null)
            {
                throw new InvalidDataException(
                    $"download content failed...errno:{response.Errno},error:{response.Error}");
            }

            // The parent folder is created first because the temp path may point into a folder
            // that does not exist yet.
            DirectoryHelper.CreateDirectory(Path.GetDirectoryName(destFilePath));
            File.WriteAllBytes(destFilePath, filePath);

            // A rejected file is still left on disk, but the next call with the same validator
            // rejects it at the cache check and downloads again.
            if (validFile?.Invoke(destFilePath) ?? true)
                return destFilePath;
            //校验
            throw new InvalidDataException("File Path Result Not Valid =>");
        }

        /// <summary>
        /// 下载网络文件到指定位置
        /// </summary>
        public async Task DownloadImage(string imageUrl, string imageFilePath,
            bool overwrite = false, CancellationToken token = default)
        {
            // Short-circuiting means IsValid runs only on an existing file; a missing, invalid or
            // overwritten image is fetched again.
            if (!File.Exists(imageFilePath) || !BitmapImageHelper.IsValid(imageFilePath) ||
                overwrite)
            {
                if (Path.GetDirectoryName(imageFilePath) is { } dir &&
                    !Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                var bytes = await ApiClient.ApiClient.GetBytesAsync(imageUrl, token);
                // Bytes are written without the JSON error check used for content files, so an
                // error body would be saved as the image.
                File.WriteAllBytes(imageFilePath, bytes);
            }
        }
    }
}
