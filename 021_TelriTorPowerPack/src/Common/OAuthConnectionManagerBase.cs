using System.Xml;
using TelriTor.Common.Connectivity;

namespace TelriTor.PowerPack.Common
{
    /// <summary>
    /// Base of the connection managers whose connection is an OAuth connection (written from the
    /// managers that derive from it). The connection string leaves the OAuth secrets out; they are
    /// kept as sensitive elements of the manager's XML, beside the secrets DtsBaseConnection keeps.
    /// </summary>
    public class OAuthConnectionManagerBase : DtsBaseConnection
    {
        OAuthConnectionBase OAuthBag
        {
            get { return ConnectionPropBag as OAuthConnectionBase; }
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
