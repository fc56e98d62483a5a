using System.Xml;
using TelriTor.Common;
using TelriTor.Common.Connectivity;

namespace TelriTor.PowerPack.Common
{
    /// <summary>
    /// Written from its callers (in no part): the base of the connection managers whose
    /// connection signs in with OAuth (OAuth, Google). The connection string leaves the OAuth
    /// secrets out; they are kept as sensitive elements of the manager's XML, beside the secrets
    /// DtsBaseConnection keeps, and so are the password and the client certificate's password when
    /// the manager takes a password (SupportPassword), as its LoadSecureProps reads them back.
    /// </summary>
    public abstract class OAuthConnectionManagerBase : HttpConnectionManagerBase
    {
        const string PROP_PASSWORD = "Password";
        const string PROP_CERT_PASSWORD = "ClientCertificatePassword";

        public virtual bool SupportPassword { get { return false; } }

        OAuthConnectionBase OAuthBag { get { return ConnectionPropBag as OAuthConnectionBase; } }

        public string Password { set { OAuthBag.Password = value; } }

        public string ClientCertificatePassword { set { OAuthBag.ClientCertificateInfo.CertificatePassword = value; } }

        /// <summary>
        /// The licence check for a feature of the manager (named for the message), against the
        /// PowerPack licences.
        /// </summary>
        protected void CheckLicenseDts(bool freeTaskOrComp, string feature, LicenseType singleLicTypeToChk, bool forceValidate)
        {
            CheckLicenseDts(freeTaskOrComp, Lic.O.PA, singleLicTypeToChk, forceValidate);
        }

        protected override void SaveSecureProps(XmlDocument doc, XmlNode rootElement)
        {
            base.SaveSecureProps(doc, rootElement);
            var bag = OAuthBag;
            if (bag == null) return;
            SaveSecret(doc, rootElement, OAuthConnectionBase.PROP_CLIENT_SECRET, bag.ClientSecret);
            SaveSecret(doc, rootElement, OAuthConnectionBase.PROP_ACCESS_TOKEN, bag.AccessToken);
            SaveSecret(doc, rootElement, OAuthConnectionBase.PROP_ACCESS_TOKEN_SECRET, bag.AccessTokenSecret);
            SaveSecret(doc, rootElement, OAuthConnectionBase.PROP_REFRESH_TOKEN, bag.RefreshToken);
            if (!SupportPassword) return;
            SaveSecret(doc, rootElement, PROP_PASSWORD, bag.Password);
            SaveSecret(doc, rootElement, PROP_CERT_PASSWORD, bag.ClientCertificateInfo.CertificatePassword);
        }

        protected override void LoadSecureProps(XmlElement rootElement)
        {
            base.LoadSecureProps(rootElement);
            var bag = OAuthBag;
            if (bag == null) return;
            bag.ClientSecret = GetElement(rootElement, OAuthConnectionBase.PROP_CLIENT_SECRET, bag.ClientSecret);
            bag.AccessToken = GetElement(rootElement, OAuthConnectionBase.PROP_ACCESS_TOKEN, bag.AccessToken);
            bag.AccessTokenSecret = GetElement(rootElement, OAuthConnectionBase.PROP_ACCESS_TOKEN_SECRET, bag.AccessTokenSecret);
            bag.RefreshToken = GetElement(rootElement, OAuthConnectionBase.PROP_REFRESH_TOKEN, bag.RefreshToken);
        }

        void SaveSecret(XmlDocument doc, XmlNode rootElement, string name, string value)
        {
            if (!string.IsNullOrEmpty(value))
                CreateSensetiveElement(doc, rootElement, name, value);
        }
    }
}
