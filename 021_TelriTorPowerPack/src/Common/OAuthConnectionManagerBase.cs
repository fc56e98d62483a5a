using System.Xml;
using TelriTor.Common;
using TelriTor.Common.Connectivity;

namespace TelriTor.PowerPack.Common
{
    /// <summary>
    /// Written from its callers (in no part): the base of the connection managers whose
    /// connection signs in with OAuth (OAuth, Google). The password and the client certificate's
    /// password are kept as sensitive elements of the manager's XML when the manager takes a
    /// password (SupportPassword), as its LoadSecureProps reads them back.
    /// </summary>
    public abstract class OAuthConnectionManagerBase : HttpConnectionManagerBase
    {
        const string PROP_PASSWORD = "Password";
        const string PROP_CERT_PASSWORD = "ClientCertificatePassword";

        public virtual bool SupportPassword { get { return false; } }

        OAuthConnectionBase OAuthBag { get { return (OAuthConnectionBase)ConnectionPropBag; } }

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
            if (!SupportPassword) return;
            if (!string.IsNullOrEmpty(OAuthBag.Password))
                CreateSensetiveElement(doc, rootElement, PROP_PASSWORD, OAuthBag.Password);
            if (!string.IsNullOrEmpty(OAuthBag.ClientCertificateInfo.CertificatePassword))
                CreateSensetiveElement(doc, rootElement, PROP_CERT_PASSWORD, OAuthBag.ClientCertificateInfo.CertificatePassword);
        }
    }
}
