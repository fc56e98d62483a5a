using TelriTor.Common.Web;

namespace TelriTor.Common.Connectivity
{
    /// <summary>
    /// Define client certificate support. Certificate is used to authenticate the conection by client (i.e. Only approved host can communicate with Server)
    /// </summary>
    public interface IClientCertificateSupport
    {
        /// <summary>
        /// Certificate the client presents so that the server can authenticate it.
        /// </summary>
        ClientCertificateInfo ClientCertificateInfo { get; set; }
    }
}
