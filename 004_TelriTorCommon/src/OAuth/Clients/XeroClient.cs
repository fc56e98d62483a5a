/*
 * Configures OAuth 1.0a clients for Xero in two variants. The private app passes its certificate
 * through, and the partner app always passes none. The base class picks the signature method from
 * the certificate and decides what AccessToken reports, while the subclasses only fix the flag,
 * the certificate and the provider name.
 */
using System;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using Nemiro.OAuth;
using Nemiro.OAuth.LoginForms;

namespace TelriTor.Common.OAuth.Clients
{
    public class XeroClientBase : OAuthClient
    {
        private bool _privateApp;

        /// <summary>
        /// With a certificate, requests are signed with RSA-SHA1 using its private key; without one,
        /// with HMAC-SHA1.
        /// </summary>
        public XeroClientBase(string consumerKey, string consumerSecret, bool privateApp, X509Certificate2 cert)
            : base(string.Empty, string.Empty, string.Empty, consumerKey, consumerSecret, cert == null ? "HMAC-SHA1" : "RSA-SHA1", string.Empty)
        {
            // This flag only affects what the AccessToken getter returns.
            _privateApp = privateApp;
            // The certificate is stored on the authorization even when it is null.
            Authorization.Certificate = cert;
        }

        public override string ProviderName { get { return "Xero"; } }

        public override AccessToken AccessToken
        {
            get
            {
                // A private app reports its ApplicationId, a partner app its obtained access token.
                if (_privateApp) return ApplicationId;
                return base.AccessToken;
            }
            protected set
            {
                // The setter always writes the base token, even for private apps, whose getter
                // never reads it.
                base.AccessToken = value;
            }
        }

    }

    public class XeroClientPrivateApp : XeroClientBase
    {

        public XeroClientPrivateApp(string consumerKey, string consumerSecret,X509Certificate2 cert):base(consumerKey,consumerSecret,true,cert)
        {
        }

        public override string ProviderName { get { return "Xero Private App"; } }
    }

    public class XeroClientParnerApp : XeroClientBase
    {
        /// <summary>
        /// Partner apps always pass false and no certificate, so they sign with HMAC-SHA1 and
        /// report the token they obtained.
        /// </summary>
        public XeroClientParnerApp(string consumerKey, string consumerSecret) :base(consumerKey,consumerSecret,false,null) { }

        public override string ProviderName { get { return "Xero Partner App"; } }
    }


}
