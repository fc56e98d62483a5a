using System;
using System.IdentityModel.Protocols.WSTrust;
using System.IdentityModel.Tokens;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.Xml;

namespace TelriTor.Crm.DynamicsCrm
{
    /// <summary>
    /// The sign-in policy a CRM service publishes in its WSDL: the document itself and the
    /// address of the token issuer it names.
    /// </summary>
    public class OnlineAuthenticationPolicy
    {
        public OnlineAuthenticationPolicy(string wsdlUrl)
        {
            XmlDoc = new XmlDocument();
            XmlDoc.Load(wsdlUrl);
            IssuerUri = FindIssuer(XmlDoc);
        }

        public XmlDocument XmlDoc { get; private set; }

        public string IssuerUri { get; private set; }

        /// <summary>
        /// The first issuer address in the policy (Issuer/Address), or null when none is given.
        /// </summary>
        public static string FindIssuer(XmlDocument policy)
        {
            foreach (XmlNode node in policy.SelectNodes("//*[local-name()='Issuer']/*[local-name()='Address']"))
            {
                if (!string.IsNullOrEmpty(node.InnerText)) return node.InnerText.Trim();
            }
            return null;
        }
    }

    /// <summary>
    /// Gets a token for a CRM endpoint from the issuer its policy names, signing in with user
    /// name and password over WS-Trust 1.3. Without a policy, the endpoint's own WSDL is read.
    /// </summary>
    public class CrmSecurityTokenManager
    {
        private readonly bool _isOrg;
        private readonly Action<string> _log;

        public CrmSecurityTokenManager(bool isOrg, Action<string> log)
        {
            _isOrg = isOrg;
            _log = log;
        }

        public string UserName { get; set; }
        public string Password { get; set; }
        public string EndpointUrl { get; set; }
        public XmlDocument Policy { get; set; }

        public SecurityToken Authenticate()
        {
            XmlDocument policy = Policy ?? new OnlineAuthenticationPolicy(EndpointUrl + "?wsdl").XmlDoc;
            string issuer = OnlineAuthenticationPolicy.FindIssuer(policy);
            if (string.IsNullOrEmpty(issuer))
                throw new Exception("No token issuer found in the policy of " + EndpointUrl);

            if (_log != null)
                _log(string.Format("Requesting {0} token from {1}", _isOrg ? "organization" : "discovery", issuer));

            WS2007HttpBinding binding = new WS2007HttpBinding(SecurityMode.TransportWithMessageCredential);
            binding.Security.Message.ClientCredentialType = MessageCredentialType.UserName;
            binding.Security.Message.EstablishSecurityContext = false;

            WSTrustChannelFactory factory = new WSTrustChannelFactory(binding, new EndpointAddress(issuer));
            factory.TrustVersion = TrustVersion.WSTrust13;
            factory.Credentials.UserName.UserName = UserName;
            factory.Credentials.UserName.Password = Password;

            RequestSecurityToken rst = new RequestSecurityToken(RequestTypes.Issue)
            {
                AppliesTo = new EndpointReference(EndpointUrl),
                KeyType = KeyTypes.Bearer
            };

            try
            {
                return factory.CreateChannel().Issue(rst);
            }
            finally
            {
                factory.Abort();
            }
        }
    }
}
