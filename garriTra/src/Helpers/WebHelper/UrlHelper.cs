/*
 * URL utilities for encoding, joining a base URL with a path, and opening http, https or mailto
 * links. OpenUrl first asks the shell to open the URL. If that raises Win32Exception, it launches
 * the browser found by GetDefaultBrowserPath with the URL as argument. Failures in either attempt
 * are logged through an ILogger resolved from the MvvmCross container and never rethrown, while
 * unsupported or relative URLs are ignored silently.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using Microsoft.Win32;
using MvvmCross;
using Microsoft.Extensions.Logging;

namespace garriTra.Helpers.WebHelper
{
    public static class UrlHelper
    {
        public static string Encode(string url)
        {
            // Spaces become '+' and reserved characters such as '/' and '?' are percent-encoded.
            return WebUtility.UrlEncode(url);
        }
        
        public static void OpenUrl(string url)
        {
            // Validate the URL format
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uriResult) 
                || (uriResult.Scheme != Uri.UriSchemeHttp 
                    && uriResult.Scheme != Uri.UriSchemeHttps 
                    && uriResult.Scheme != Uri.UriSchemeMailto))
            {
                return;
            }
            
            try
            {
                Process.Start(url);
            }
            catch (Win32Exception)
            {
                try
                {
                    // The registry command may carry arguments after the executable.
                    string browser = GetDefaultBrowserPath();
                    // Example: a command of "C:\App\app.exe" -- "%1" is unquoted to
                    // C:\App\app.exe" -- "%1 and cut after ".exe" to C:\App\app.exe. An empty path
                    // leaves exe at -1, and Process.Start then throws, which is logged below.
                    int exe = browser.IndexOf(".exe", StringComparison.OrdinalIgnoreCase);
                    if (exe >= 0)
                        browser = browser.Substring(0, exe + 4);
                    Process.Start(browser, url);
                }
                catch (Exception e)
                {
                    Mvx.IoCProvider.Resolve<ILogger>().LogError(e, "cannot open url");
                }
            }
            catch (Exception e)
            {
                Mvx.IoCProvider.Resolve<ILogger>().LogError(e, "cannot open url");
            }
        }
        
        public static string Combine(string baseUrl, string uri)
        {
            return baseUrl.TrimEnd('/') + '/' + uri.TrimStart('/');
        }
        
        /// <summary>
        /// Prefers the per-user UserChoice ProgId and reads the default value of
        /// HKCR\{ProgId}\shell\open\command. Without UserChoice, it falls back to the HTTP class
        /// command or the per-user http association key. A missing key or value throws inside the
        /// try and yields an empty string.
        /// </summary>
        private static string GetDefaultBrowserPath()
        {
            try
            {
                string progId;
                using (RegistryKey userChoiceKey = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice", false))
                {
                    // 若用户没有设置默认浏览器打开操作 则使用系统用于打开html的默认操作
                    if (userChoiceKey == null)
                    {
                        RegistryKey browserKey = Registry.ClassesRoot.OpenSubKey(@"HTTP\shell\open\command", false) ??
                             Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http", false);

                        if (browserKey == null)
                            return string.Empty;

                        // 获取默认浏览器路径
                        string result = UnQuote(browserKey.GetValue(null) as string);

                        browserKey.Close();

                        return result;
                    }

                    progId = userChoiceKey.GetValue( "ProgId" ).ToString();
                }

                string path = $@"{progId}\shell\open\command";
                
                using (RegistryKey pathKey = Registry.ClassesRoot.OpenSubKey(path, false))
                {
                    // 获取默认浏览器路径
                    string result = UnQuote( pathKey.GetValue( null ) as string );
                    
                    pathKey.Close();
                    return result;
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
        
        internal static string UnQuote(string path)
        {
            // Strips every leading and trailing double quote, not only one matched pair.
            return path.Trim(new[] { '"' });
        }
    }
}
