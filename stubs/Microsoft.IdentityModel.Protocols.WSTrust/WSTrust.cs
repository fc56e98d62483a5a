// Stand-in for the WS-Trust channel and binding helpers of Windows Identity Foundation 3.5
// (Microsoft.IdentityModel.dll, not served by any registry). It hands on to the issued-token
// support that .NET Framework 4.5+ has in System.ServiceModel.
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;
using System.ServiceModel.Security.Tokens;

namespace Microsoft.IdentityModel.Protocols.WSTrust
{
    public static class ChannelFactoryOperations
    {
        /// <summary>
        /// Readies a channel factory for channels that carry an issued token. The framework's
        /// ChannelFactory already creates such channels (CreateChannelWithIssuedToken); this only
        /// stops it from asking the user for credentials.
        /// </summary>
        public static void ConfigureChannelFactory<T>(ChannelFactory<T> channelFactory)
        {
            channelFactory.Credentials.SupportInteractive = false;
        }
    }
}

namespace Microsoft.IdentityModel.Protocols.WSTrust.Bindings
{
    /// <summary>
    /// A binding whose messages carry a token issued by a WS-Trust issuer reached over
    /// issuerBinding at issuerAddress.
    /// </summary>
    public class IssuedTokenWSTrustBinding : Binding
    {
        private readonly Binding _issuerBinding;
        private readonly EndpointAddress _issuerAddress;
        private readonly SecurityMode _mode;
        private readonly TrustVersion _trustVersion;
        private readonly EndpointAddress _issuerMetadataAddress;

        public IssuedTokenWSTrustBinding(Binding issuerBinding, EndpointAddress issuerAddress, SecurityMode mode, TrustVersion trustVersion, EndpointAddress issuerMetadataAddress)
        {
            _issuerBinding = issuerBinding;
            _issuerAddress = issuerAddress;
            _mode = mode;
            _trustVersion = trustVersion;
            _issuerMetadataAddress = issuerMetadataAddress;
        }

        public override string Scheme { get { return _mode == SecurityMode.Message ? "http" : "https"; } }

        public override BindingElementCollection CreateBindingElements()
        {
            IssuedSecurityTokenParameters tokenParams = new IssuedSecurityTokenParameters();
            tokenParams.IssuerAddress = _issuerAddress;
            tokenParams.IssuerBinding = _issuerBinding;
            tokenParams.IssuerMetadataAddress = _issuerMetadataAddress;
            tokenParams.KeyType = System.IdentityModel.Tokens.SecurityKeyType.BearerKey;

            SecurityBindingElement security = _mode == SecurityMode.Message
                ? SecurityBindingElement.CreateIssuedTokenBindingElement(tokenParams)
                : SecurityBindingElement.CreateIssuedTokenOverTransportBindingElement(tokenParams);
            security.MessageSecurityVersion = _trustVersion == TrustVersion.WSTrust13
                ? MessageSecurityVersion.WSSecurity11WSTrust13WSSecureConversation13WSSecurityPolicy12BasicSecurityProfile10
                : MessageSecurityVersion.WSSecurity11WSTrustFebruary2005WSSecureConversationFebruary2005WSSecurityPolicy11BasicSecurityProfile10;

            BindingElementCollection elements = new BindingElementCollection();
            elements.Add(security);
            elements.Add(new TextMessageEncodingBindingElement(MessageVersion.Soap12WSAddressing10, System.Text.Encoding.UTF8));
            elements.Add(_mode == SecurityMode.Message ? new HttpTransportBindingElement() : new HttpsTransportBindingElement());
            return elements;
        }
    }
}
