using System.IdentityModel.Tokens;
using System.Runtime.Serialization;
using TelriTor.Crm.DynamicsCrm.Organization2011;

// The discovery service (2011 SOAP endpoint): its request, response and organization contracts
// and the client that sends them.
namespace TelriTor.Crm.DynamicsCrm.Discovery2011
{
    /// <summary>
    /// Names and namespaces here must match the service's WSDL exactly, because the serializer
    /// matches elements by them. KnownType lets a RetrieveOrganizationsRequest travel where a
    /// DiscoveryRequest is declared.
    /// </summary>
    [DataContract(Name = "DiscoveryRequest", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts/Discovery")]
    [KnownType(typeof(RetrieveOrganizationsRequest))]
    public class DiscoveryRequest : ContractBase
    {
    }

    [DataContract(Name = "DiscoveryResponse", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts/Discovery")]
    [KnownType(typeof(RetrieveOrganizationsResponse))]
    public class DiscoveryResponse : ContractBase
    {
    }

    [DataContract(Name = "RetrieveOrganizationsRequest", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts/Discovery")]
    public class RetrieveOrganizationsRequest : DiscoveryRequest
    {
    }

    [DataContract(Name = "RetrieveOrganizationsResponse", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts/Discovery")]
    public class RetrieveOrganizationsResponse : DiscoveryResponse
    {
        [DataMember]
        public OrganizationDetailCollection Details { get; set; }
    }

    [CollectionDataContract(Name = "OrganizationDetailCollection", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts/Discovery", ItemName = "OrganizationDetail")]
    public class OrganizationDetailCollection : System.Collections.Generic.List<OrganizationDetail>
    {
    }

    [DataContract(Name = "OrganizationDetail", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts/Discovery")]
    public class OrganizationDetail : ContractBase
    {
        [DataMember]
        public EndpointCollection Endpoints { get; set; }

        [DataMember]
        public string FriendlyName { get; set; }

        [DataMember]
        public string OrganizationVersion { get; set; }

        [DataMember]
        public string UniqueName { get; set; }
    }

    /// <summary>
    /// ItemName must equal, character for character, the element name the service sends for each
    /// pair.
    /// </summary>
    [CollectionDataContract(Name = "EndpointCollection", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts/Discovery", ItemName = "KeyValuePairOfEndpointTypestringztYlk6OT")]
    public class EndpointCollection : System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<EndpointType, string>>
    {
    }

    public class DiscoveryServiceClient : System.ServiceModel.ClientBase<IDiscoveryService>, IDiscoveryService
    {
        /// <summary>
        /// The issued token the channel is created with; null for a channel without one.
        /// </summary>
        public SecurityToken Token { get; set; }

        /// <summary>
        /// The binding and address come from the caller, so no configuration section is read.
        /// </summary>
        public DiscoveryServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
            base(binding, remoteAddress) {
        }

        /// <summary>
        /// Every channel this client makes goes through Token. ClientBase makes its channel once,
        /// on first use, so set Token before the first call.
        /// </summary>
        protected override IDiscoveryService CreateChannel() {
            return ClientBaseExtensions.CreateChannel<IDiscoveryService>(this, this.Token);
        }

        public DiscoveryResponse Execute(DiscoveryRequest request) {
            return base.Channel.Execute(request);
        }
    }
}
