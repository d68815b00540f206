/*
 * Holds the user's proxy choice as a bindable view model, loads it from the stored JSON setting
 * and turns it into a usable IWebProxy, URI and credentials. PopulateFromSettings fills the
 * persisted fields, then, by proxy type, either asks the system proxy about the API base address,
 * clears everything, or builds a WebProxy from Host and Port. Proxy, ProxyUri and Credentials are
 * derived from the other fields and are set only inside this class. SaveSettings hands the object
 * to the session before writing it back to the same setting as JSON.
 */
using System;
using System.Net;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalaSoft.MvvmLight;
using garriTra.Client.Web.Session;
using garriTra.Logger;
using Newtonsoft.Json;
using garriTra.Client.Properties;

namespace garriTra.Client.Proxy
{
  /// <summary>
  /// With DataContract, Json.NET serializes only the DataMember properties, so
  /// IsProxySettingEditable and the derived Proxy, ProxyUri and Credentials are never written to or
  /// read from the stored JSON.
  /// </summary>
  [DataContract]
  public class ProxySetting : ViewModelBase
  {
    private string _domain;
    private string _host;
    private bool _isProxySettingEditable;
    private string _password;
    private int? _port;
    private ProxyType _proxyType;
    private string _userName;
    private IWebProxy _proxy;
    private Uri _proxyUri;
    private ICredentials _credentials;

    [DataMember]
    public ProxyType ProxyType
    {
      get
      {
        return _proxyType;
      }
      set
      {
        // Set returns false when the value is unchanged, and then editability is not recomputed;
        // otherwise only ManualProxy makes the host fields editable.
        if (!Set(() => ProxyType, ref _proxyType, value)) return;

        IsProxySettingEditable = value == ProxyType.ManualProxy;
      }
    }

    /// <summary>
    /// 代理服务器设置是否可编辑
    /// </summary>
    public bool IsProxySettingEditable
    {
      get { return _isProxySettingEditable; }
      set { Set(() => IsProxySettingEditable, ref _isProxySettingEditable, value); }
    }

    /// <summary>
    /// 代理服务器地址
    /// </summary>
    [DataMember]
    public string Host
    {
      get { return _host; }
      set { Set(() => Host, ref _host, value); }
    }

    /// <summary>
    /// 代理服务器端口
    /// </summary>
    [DataMember]
    public int? Port
    {
      get { return _port; }
      set { Set(() => Port, ref _port, value); }
    }

    /// <summary>
    /// 代理服务器用户名
    /// </summary>
    [DataMember]
    public string UserName
    {
      get { return _userName; }
      set { Set(() => UserName, ref _userName, value); }
    }

    /// <summary>
    /// 代理服务器密码
    /// </summary>
    [DataMember]
    public string Password
    {
      get { return _password; }
      set { Set(() => Password, ref _password, value); }
    }

    /// <summary>
    /// 代理服务器域
    /// </summary>
    [DataMember]
    public string Domain
    {
      get { return _domain; }
      set { Set(() => Domain, ref _domain, value); }
    }

    /// <summary>
    /// 最后设置的代理
    /// </summary>
    public IWebProxy Proxy
    {
      get { return _proxy; }
      private set { _proxy = value; }
    }

    /// <summary>
    /// 最后设置的代理对应的服务器URI
    /// </summary>
    public Uri ProxyUri
    {
      get { return _proxyUri; }
      private set { _proxyUri = value; }
    }

    /// <summary>
    /// 最后设置的代理对应的证书
    /// </summary>
    public ICredentials Credentials
    {
      get { return _credentials; }
      private set { _credentials = value; }
    }

    /// <summary> 从设置文件中读取代理配置 </summary>
    public void PopulateFromSettings()
    {
      var proxySettingJSON = Settings.Default.ProxySetting;
      try
      {
        if (!string.IsNullOrWhiteSpace(proxySettingJSON))
        {
          // PopulateObject writes the JSON values into this instance through the property setters,
          // so the ProxyType setter also updates IsProxySettingEditable.
          JsonConvert.PopulateObject(proxySettingJSON, this);
        }
        else
        {
          ProxyType = ProxyType.AutoDetectProxy;
        }
      }
      catch (Exception exception)
      {
        Log.Error(exception, "抛了个异常。");
        // JSON that cannot be read falls back to auto detection, the same as an empty setting.
        ProxyType = ProxyType.AutoDetectProxy;
      }

      switch (ProxyType)
      {
        case ProxyType.AutoDetectProxy:
          SetProxyFromIe();
          break;
        case ProxyType.NoProxy:
          UnsetProxy();
          break;
        case ProxyType.ManualProxy:
          Uri proxyUri;

          if (!Uri.TryCreate(string.Format("http://{0}:{1}", Host, Port), UriKind.Absolute, out proxyUri)) return;

          ProxyUri = proxyUri;
          // The true argument makes the proxy bypass local addresses.
          Proxy = new WebProxy(proxyUri, true);
          Credentials = new NetworkCredential(UserName, Password, Domain);
          break;
      }
    }

    private void SetProxyFromIe()
    {
      var serverUri = new Uri(ApiClient.ApiClient.BaseUrl);
      var system = WebRequest.GetSystemWebProxy();
      // GetProxy returns the destination itself when no proxy applies, which is why the result is
      // compared with the server address below.
      Uri proxyUri = system.GetProxy(serverUri);
      string urlString = proxyUri != null ? proxyUri.ToString() : null;

      if (!string.IsNullOrWhiteSpace(urlString) && urlString != serverUri.AbsoluteUri)
      {
        NetworkCredential credential = CredentialCache.DefaultNetworkCredentials;
        string username = credential.UserName;
        string password = credential.Password;
        string domain = credential.Domain;

        Host = proxyUri.Host;
        Port = proxyUri.Port;

        UserName = username;
        Password = password;
        Domain = domain;

        ProxyUri = proxyUri;
        // The system proxy object itself is kept rather than a fixed WebProxy, so other
        // destinations are still resolved by the system rules.
        Proxy = system;
        Credentials = credential;

        Log.Info(string.Format("检测到IE代理，服务器：{0}，用户名：{1}，密码：{2}，域名：{3}。",
          urlString, username, string.IsNullOrEmpty(password) ? password : "******", domain));
      }
      else
      {
        UnsetProxy();
      }
    }

    /// <summary>
    /// Clears both the persisted fields and the derived proxy objects, so saving afterwards stores
    /// empty host and credential values.
    /// </summary>
    private void UnsetProxy()
    {
      Host = null;
      Port = null;
      UserName = null;
      Password = null;
      Domain = null;

      ProxyUri = null;
      Proxy = null;
      Credentials = null;
    }

    /// <summary> 保存当前设置到配置文件和会话代理 </summary>
    public void SaveSettings()
    {
      // The session is given the new setting before it is persisted.
      Session.Instance.ChangeProxy(this, true);
      Settings.Default.ProxySetting = JsonConvert.SerializeObject(this);
      Settings.Default.Save();
    }
  }
}
