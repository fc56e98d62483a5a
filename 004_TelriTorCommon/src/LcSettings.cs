/*
 * Holds license folder, HTTP logging and proxy settings in a serializable class, and its
 * constructor creates a ProxyInfo so new instances never start with a null proxy.
 */
using TelriTor.Common.Web;

namespace TelriTor.Common
{
    [System.Serializable]
    public class LcSettings
    {
        public LcSettings()
        {
            ProxyInfo=new ProxyInfo();
        }

        public string LicenseFolder { get; set; }
        public bool EnableHttpLog { get; set; }
        public bool LogHttpResponse { get; set; }
        public string LogFolder { get; set; }
        public ProxyInfo ProxyInfo { get; set; }
    }
}
