using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security.Tokens;
using TelriTor.Common.Web;

namespace TelriTor.Crm.DynamicsCrm
{
    /// <summary>
    /// Channel helpers for the CRM SOAP clients: a channel carrying the signed-in token, the
    /// online issued-token binding, and the connection's web proxy on the transport.
    /// </summary>
    public static class ClientBaseExtensions
    {
        /// <summary>
        /// A channel that presents the token to the service; without a token, a plain channel.
        /// </summary>
        public static T CreateChannel<T>(ClientBase<T> client, SecurityToken token) where T : class
        {
            if (token == null)
                return client.ChannelFactory.CreateChannel();
            return CreateChannelWithIssuedToken(client, token);
        }

        // Kept apart so that a runtime without issued-token channels still builds plain ones.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static T CreateChannelWithIssuedToken<T>(ClientBase<T> client, SecurityToken token) where T : class
        {
            return client.ChannelFactory.CreateChannelWithIssuedToken(token);
        }

        /// <summary>
        /// Secures the client's binding with a token issued by the online sign-in service at
        /// issuerUri, sent over https.
        /// </summary>
        public static CustomBinding ConfigureCrmOnlineBinding<T>(this ClientBase<T> client, string issuerUri) where T : class
        {
            IssuedSecurityTokenParameters tokenParams = new IssuedSecurityTokenParameters();
            tokenParams.IssuerAddress = new EndpointAddress(issuerUri);
            tokenParams.KeyType = System.IdentityModel.Tokens.SecurityKeyType.BearerKey;

            CustomBinding binding = new CustomBinding(client.Endpoint.Binding);
            SecurityBindingElement oldSecurity = binding.Elements.Find<SecurityBindingElement>();
            if (oldSecurity != null) binding.Elements.Remove(oldSecurity);
            binding.Elements.Insert(0, SecurityBindingElement.CreateIssuedTokenOverTransportBindingElement(tokenParams));
            client.Endpoint.Binding = binding;
            return binding;
        }

        /// <summary>
        /// Sends the binding's HTTP transport through the connection's proxy when one is enabled.
        /// </summary>
        public static void SetProxy(List<BindingElement> bindingElements, string url, ProxyInfo proxy)
        {
            if (proxy == null || !proxy.EnableProxy) return;

            HttpTransportBindingElement transport = bindingElements.Find(e => e is HttpTransportBindingElement) as HttpTransportBindingElement;
            if (transport == null) return;

            if (!string.IsNullOrEmpty(proxy.ProxyUrl))
            {
                transport.UseDefaultWebProxy = false;
                transport.ProxyAddress = new Uri(proxy.ProxyUrl);
                transport.BypassProxyOnLocal = false;
            }
            else
            {
                transport.UseDefaultWebProxy = true;
            }
        }
    }
}
