using System.Collections.Generic;
using System.Xml;
using TelriTor.Common;

namespace TelriTor.PowerPack.Common
{
    /// <summary>
    /// More of DtsBaseConnection, written from the connection managers that call it: the licence
    /// check a manager runs before it hands out a connection, and the bag's secrets that its
    /// connection string leaves out (the proxy password), kept as a sensitive element.
    /// </summary>
    public partial class DtsBaseConnection
    {
        const string PROP_PROXY_PASSWORD = "ProxyPassword";

        protected List<LicenseType> MergeLicenseTypes(LicenseType lc1, LicenseType lc2, LicenseType lc3, List<LicenseType> licTypes)
        {
            return A.d.aba(lc1, lc2, lc3, licTypes);
        }

        protected void CheckLicenseDts(bool freeTaskOrComp, List<LicenseType> supportedLic, LicenseType singleLicTypeToChk, bool forceValidate)
        {
            A.d.aba(this, supportedLic, singleLicTypeToChk, freeTaskOrComp, false, forceValidate);
        }

        protected virtual void SaveSecureProps(XmlDocument doc, XmlNode rootElement)
        {
            if (ConnectionPropBag != null && !string.IsNullOrEmpty(ConnectionPropBag.Proxy.ProxyPassword))
                CreateSensetiveElement(doc, rootElement, PROP_PROXY_PASSWORD, ConnectionPropBag.Proxy.ProxyPassword);
        }

        protected virtual void LoadSecureProps(XmlElement rootElement)
        {
            if (ConnectionPropBag != null)
                ConnectionPropBag.Proxy.ProxyPassword = GetElement(rootElement, PROP_PROXY_PASSWORD, ConnectionPropBag.Proxy.ProxyPassword);
        }
    }
}
