/*
 * Holds proxy settings and turns them into a proxy object for either of two stacks. ToRebexProxy
 * builds a Rebex.Net.Proxy from the type, host, port, credential and auth-mode fields. ToWebProxy
 * builds a System.Net proxy and uses only EnableProxy, ProxyUrl, the credential fields and
 * DoNotUseDefaultProxy. GetHostAndPort parses ProxyUrl on its own.
 */
using System;
using System.Net;
using TelriTor.Common;
using TelriTor.Common.IO;
using TelriTor.Common.Util;

namespace TelriTor.Common.Web
{
    [Serializable]
    public class ProxyInfo
    {
        public const string PROP_USE_PROXY = "UseProxy";
        public const string PROP_PROXY_USERNAME = "ProxyUserName";
        public const string PROP_PROXY_PASSWORD = "ProxyPassword";

        public ProxyInfo()
        {
            ProxyPort = 1080;
        }
        public bool EnableProxy { get; set; }
        public SocketProxyType ProxyType { get; set; }
        public string ProxyHost { get; set; }
        public int ProxyPort { get; set; }
        public string ProxyDomain { get; set; }
        public string ProxyUrl { get; set; }
        public bool ProxyUseCreds { get; set; }
        public string ProxyUser { get; set; }
        public string ProxyPassword { get; set; }
        public bool DoNotUseDefaultProxy { get; set; }

        public SocketProxyAuthMode ProxyAuthMode { get; set; }

        /// <summary>
        /// Always returns a Rebex.Net.Proxy. When the proxy is disabled, or the converted type is
        /// None, the object is left as constructed. The port is copied only when it is positive, so
        /// 0 keeps Rebex's default. NTLM with an empty user name falls back to the current Windows
        /// network credentials.
        /// </summary>
        public IWebProxy ToRebexProxy()
        {
            Rebex.Net.Proxy proxyObj = new Rebex.Net.Proxy();

            if (EnableProxy)
            {
                proxyObj.ProxyType = EnumHelper.ConvertEnumTypeByName<SocketProxyType, Rebex.Net.ProxyType>(ProxyType);
                if (proxyObj.ProxyType != Rebex.Net.ProxyType.None)
                {
                    proxyObj.AuthenticationMethod= EnumHelper.ConvertEnumTypeByName<SocketProxyAuthMode, Rebex.Net.ProxyAuthentication>(ProxyAuthMode);

                    proxyObj.Host = ProxyHost;
                    if (ProxyPort > 0)
                        proxyObj.Port = ProxyPort;

                    proxyObj.UserName = ProxyUser;
                    proxyObj.Password = ProxyPassword;
                    proxyObj.Domain = ProxyDomain;


                    if (proxyObj.AuthenticationMethod==Rebex.Net.ProxyAuthentication.Ntlm)
                    {
                    if (String.IsNullOrEmpty(ProxyUser))
                    {
                        proxyObj.Credentials=CredentialCache.DefaultNetworkCredentials;
                    }
                    }

                }
            }

            return proxyObj;
        }


        /// <summary>
        /// Three outcomes. An enabled proxy with a URL gets a new WebProxy that uses either the
        /// given user and password or the default credentials. An enabled proxy without a URL gets
        /// the system default proxy. A disabled proxy gets either null, which means no proxy, or
        /// the system default, depending on DoNotUseDefaultProxy.
        /// </summary>
        public IWebProxy ToWebProxy(Action<string> fireInformation=null)
        {
            
            if (this.EnableProxy)
            {
                IWebProxy proxyObj;

                if (!string.IsNullOrEmpty(this.ProxyUrl))
                {
                    proxyObj = new WebProxy(this.ProxyUrl);
                    if (this.ProxyUseCreds)
                    {
                        proxyObj.Credentials= CommonUtil.GetCredentials(this.ProxyUser, this.ProxyPassword);
                    }
                    else
                    {
                        (proxyObj as WebProxy).UseDefaultCredentials = true;
                    }
                }
                else
                {

                    // WebRequest.DefaultWebProxy is a process-wide object, so the credentials set
                    // here apply to every request that uses it.
                    proxyObj = WebRequest.DefaultWebProxy;
                    proxyObj.Credentials = CredentialCache.DefaultCredentials;
                }

                return proxyObj;
            }


            if (DoNotUseDefaultProxy)
            {
                if (fireInformation != null)
                    fireInformation("No proxy is used...");
                return null;;
            }

            return WebRequest.DefaultWebProxy;

        }

        public void GetHostAndPort(out string host, out int port)
        {
            string url = ProxyUrl;
            if (!url.StartsWith("http://"))
                if (!url.StartsWith("https://"))
                    url = "http://" + url;

            Uri uri = new Uri(url);
            host = uri.Host;
            if (uri.IsDefaultPort)
                port = 0;
            else port = uri.Port;

        }
    }
}
