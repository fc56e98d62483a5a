// Stand-in for the Rebex.Net library (proxy settings and its HTTP request creator), which no
// registry serves without a paid licence. Hands on to System.Net.
using System;
using System.Net;

namespace Rebex.Net
{
    public enum ProxyType
    {
        None,
        Socks4,
        Socks4a,
        Socks5,
        HttpConnect
    }

    public enum ProxyAuthentication
    {
        Basic,
        Ntlm,
        Digest
    }

    /// <summary>
    /// Proxy settings usable as an IWebProxy: requests go through Host:Port unless ProxyType is None.
    /// </summary>
    public class Proxy : IWebProxy
    {
        private ICredentials _credentials;

        public ProxyType ProxyType { get; set; }
        public ProxyAuthentication AuthenticationMethod { get; set; }
        public string Host { get; set; }
        public int Port { get; set; } = 1080;
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Domain { get; set; }

        /// <summary>
        /// Credentials set here win; otherwise UserName, Password and Domain are used when a user is set.
        /// </summary>
        public ICredentials Credentials
        {
            get
            {
                if (_credentials != null) return _credentials;
                if (string.IsNullOrEmpty(UserName)) return null;
                return new NetworkCredential(UserName, Password, Domain);
            }
            set { _credentials = value; }
        }

        public Uri GetProxy(Uri destination)
        {
            if (IsBypassed(destination)) return destination;
            return new UriBuilder(Uri.UriSchemeHttp, Host, Port).Uri;
        }

        public bool IsBypassed(Uri host)
        {
            return ProxyType == ProxyType.None || string.IsNullOrEmpty(Host);
        }
    }

    /// <summary>
    /// Registers TLS 1.2 support for HTTP requests; the framework's own stack does the work.
    /// </summary>
    public class HttpRequestCreator
    {
        public void Register()
        {
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
        }
    }
}
