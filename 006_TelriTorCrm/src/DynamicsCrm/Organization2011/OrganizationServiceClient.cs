using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IdentityModel.Tokens;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml.Serialization;
using TelriTor.Crm.DynamicsCrm.Soap2011.Messages;

namespace TelriTor.Crm.DynamicsCrm.Organization2011
{
     
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class OrganizationServiceClient : System.ServiceModel.ClientBase<IOrganizationService>, IOrganizationService
    {
        /// <summary>
        /// Gets or sets the SecurityToken service client
        /// </summary>
        public SecurityToken Token { get; set; }
        public OrganizationServiceClient() {
        }
        
        public OrganizationServiceClient(string endpointConfigurationName) : 
            base(endpointConfigurationName) {
        }
        
        public OrganizationServiceClient(string endpointConfigurationName, string remoteAddress) : 
            base(endpointConfigurationName, remoteAddress) {
        }
        
        public OrganizationServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(endpointConfigurationName, remoteAddress) {
        }
        
        public OrganizationServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(binding, remoteAddress) {
        }

        protected override IOrganizationService CreateChannel() {
            return ClientBaseExtensions.CreateChannel<IOrganizationService>(this, this.Token);
        }

        private static void ClientBase_IOrganizationService_CertificateValidation() {
        }

        public System.Guid Create(Entity entity) {
            ClientBase_IOrganizationService_CertificateValidation();
            return base.Channel.Create(entity);
        }
        
        public Entity Retrieve(string entityName, System.Guid id, ColumnSet columnSet) {
            ClientBase_IOrganizationService_CertificateValidation();
            return base.Channel.Retrieve(entityName, id, columnSet);
        }
        
        public void Update(Entity entity) {
            ClientBase_IOrganizationService_CertificateValidation();
            base.Channel.Update(entity);
        }
        
        public void Delete(string entityName, System.Guid id) {
            ClientBase_IOrganizationService_CertificateValidation();
            base.Channel.Delete(entityName, id);
        }
        
        public OrganizationResponse Execute(OrganizationRequest request) {
            ClientBase_IOrganizationService_CertificateValidation();
            return base.Channel.Execute(request);
        }
        
        public void Associate(string entityName, System.Guid entityId, Relationship relationship, EntityReferenceCollection relatedEntities) {
            ClientBase_IOrganizationService_CertificateValidation();
            base.Channel.Associate(entityName, entityId, relationship, relatedEntities);
        }
        
        public void Disassociate(string entityName, System.Guid entityId, Relationship relationship, EntityReferenceCollection relatedEntities) {
            ClientBase_IOrganizationService_CertificateValidation();
            base.Channel.Disassociate(entityName, entityId, relationship, relatedEntities);
        }
        
        public EntityCollection RetrieveMultiple(QueryBase query) {
            ClientBase_IOrganizationService_CertificateValidation();
            return base.Channel.RetrieveMultiple(query);
        }
    }
    
    [System.SerializableAttribute()]    
    [CollectionDataContract(Name = "KeyAttributeCollection", 
            Namespace = "http://schemas.microsoft.com/xrm/7.1/Contracts")]
    public sealed class KeyAttributeCollection : DataCollection<string, object>
    {
        public KeyAttributeCollection()
        {
        }

    }
    
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="AttributeCollection", Namespace="http://schemas.microsoft.com/xrm/2011/Contracts", ItemName="KeyValuePairOfstringanyType")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public class AttributeCollection : System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, object>> {
    }
    
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="OptionSetValueCollection", Namespace="http://schemas.microsoft.com/xrm/9.0/Contracts")]
    public sealed class OptionSetValueCollection : DataCollection<OptionSetValue>
    {
        public OptionSetValueCollection() : base()
        {
        }

        public OptionSetValueCollection(IList<OptionSetValue> list) : base(list)
        {
        }
    }
    
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="FormattedValueCollection", Namespace="http://schemas.microsoft.com/xrm/2011/Contracts", ItemName="KeyValuePairOfstringstring")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public class FormattedValueCollection : System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>> {
    }
    
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="RelatedEntityCollection", Namespace="http://schemas.microsoft.com/xrm/2011/Contracts", ItemName="KeyValuePairOfRelationshipEntityCollectionX_PsK4FkN")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public class RelatedEntityCollection : System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<Relationship, EntityCollection>> {
    }
}
