using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.ServiceModel;
using TelriTor.Crm.DynamicsCrm.Soap2011.Messages;

// The organization service (2011 SOAP endpoint) data contracts and service contract that the
// proxies in this folder build on: entities, queries, requests, responses, labels and faults.
namespace TelriTor.Crm.DynamicsCrm.Organization2011
{
    /// <summary>
    /// Base of every contract in this folder: keeps unknown members and raises PropertyChanged.
    /// </summary>
    [DataContract(Name = "ContractBase", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts")]
    [Serializable]
    public abstract class ContractBase : IExtensibleDataObject, INotifyPropertyChanged
    {
        /// <summary>
        /// Binary serialization skips the unknown members. The data-contract serializer keeps them
        /// through ExtensionData, so members this contract does not declare survive a
        /// receive-and-send round trip.
        /// </summary>
        [NonSerialized]
        private ExtensionDataObject extensionDataField;

        [Browsable(false)]
        public ExtensionDataObject ExtensionData { get { return extensionDataField; } set { extensionDataField = value; } }

        /// <summary>
        /// Subscribers are kept out of binary serialization, since a handler's target need not be
        /// serializable.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            // Copying to a local keeps the null check and the call on the same delegate, even if a
            // handler unsubscribes on another thread in between.
            PropertyChangedEventHandler propertyChanged = PropertyChanged;
            if (propertyChanged != null)
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// KnownType names every derived type that may arrive where MetadataBase is declared. A derived
    /// type that is not listed fails to deserialize.
    /// </summary>
    [DataContract(Name = "MetadataBase", Namespace = "http://schemas.microsoft.com/xrm/2011/Metadata")]
    [KnownType(typeof(AttributeMetadata))]
    [KnownType(typeof(EntityMetadata))]
    [KnownType(typeof(EntityKeyMetadata))]
    [KnownType(typeof(OptionMetadata))]
    [KnownType(typeof(OptionSetMetadataBase))]
    [KnownType(typeof(RelationshipMetadataBase))]
    [KnownType(typeof(ManagedPropertyMetadata))]
    [Serializable]
    public class MetadataBase : ContractBase
    {
        /// <summary>
        /// Nullable members stay null when the service leaves them out, so "not sent" differs from
        /// false.
        /// </summary>
        [DataMember]
        public bool? HasChanged { get; set; }

        [DataMember]
        public Guid? MetadataId { get; set; }
    }

    [DataContract(Name = "Label", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts")]
    [Serializable]
    public class Label : ContractBase
    {
        [DataMember]
        public LocalizedLabelCollection LocalizedLabels { get; set; }

        /// <summary>
        /// UserLocalizedLabel holds the text in the signed-in user's language, while
        /// LocalizedLabels holds every language.
        /// </summary>
        [DataMember]
        public LocalizedLabel UserLocalizedLabel { get; set; }
    }

    [DataContract(Name = "LocalizedLabel", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts")]
    [Serializable]
    public class LocalizedLabel : MetadataBase
    {
        [DataMember]
        public bool? IsManaged { get; set; }

        [DataMember]
        public string Label { get; set; }

        /// <summary>
        /// This member is not nullable, so a missing element leaves 0.
        /// </summary>
        [DataMember]
        public int LanguageCode { get; set; }
    }

    [CollectionDataContract(Name = "LocalizedLabelCollection", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts", ItemName = "LocalizedLabel")]
    [Serializable]
    public class LocalizedLabelCollection : List<LocalizedLabel>
    {
    }

    /// <summary>
    /// The serializer writes enum members by name, so renaming one changes the wire value. The
    /// numbers only count for casts in code.
    /// </summary>
    [DataContract(Name = "OptionSetType", Namespace = "http://schemas.microsoft.com/xrm/2011/Metadata")]
    public enum OptionSetType
    {
        [EnumMember] Picklist = 0,
        [EnumMember] State = 1,
        [EnumMember] Status = 2,
        [EnumMember] Boolean = 3,
        [EnumMember] MultiSelectPicklist = 4
    }

    [DataContract(Name = "StringFormat", Namespace = "http://schemas.microsoft.com/xrm/2011/Metadata")]
    public enum StringFormat
    {
        [EnumMember] Email = 0,
        [EnumMember] Text = 1,
        [EnumMember] TextArea = 2,
        [EnumMember] Url = 3,
        [EnumMember] TickerSymbol = 4,
        [EnumMember] PhoneticGuide = 5,
        [EnumMember] VersionNumber = 6,
        [EnumMember] Phone = 7
    }

    [DataContract(Name = "DateTimeFormat", Namespace = "http://schemas.microsoft.com/xrm/2011/Metadata")]
    public enum DateTimeFormat
    {
        [EnumMember] DateOnly = 0,
        [EnumMember] DateAndTime = 1
    }

    /// <summary>
    /// Combined flag values travel as a space-separated list of member names. Each member must
    /// therefore stay a single bit, with None as zero.
    /// </summary>
    [DataContract(Name = "SecurityTypes", Namespace = "http://schemas.microsoft.com/xrm/2011/Metadata")]
    [Flags]
    public enum SecurityTypes
    {
        [EnumMember] None = 0,
        [EnumMember] Append = 1,
        [EnumMember] ParentChild = 2,
        [EnumMember] Pointer = 4,
        [EnumMember] Inheritance = 8
    }

    [DataContract(Name = "RelationshipType", Namespace = "http://schemas.microsoft.com/xrm/2011/Metadata")]
    public enum RelationshipType
    {
        [EnumMember] OneToManyRelationship = 0,
        [EnumMember] ManyToManyRelationship = 1
    }

    /// <summary>
    /// This namespace, like the 2016 one below, differs from the 2011 ones. Each must stay exactly
    /// as the service declares the type.
    /// </summary>
    [DataContract(Name = "StringFormatName", Namespace = "http://schemas.microsoft.com/xrm/2013/Metadata")]
    [Serializable]
    public class StringFormatName : ConstantsBase
    {
    }

    [DataContract(Name = "MultiSelectPicklistAttributeMetadata", Namespace = "http://schemas.microsoft.com/xrm/2016/Metadata")]
    [Serializable]
    public class MultiSelectPicklistAttributeMetadata : EnumAttributeMetadata
    {
    }

    [DataContract(Name = "AssociatedMenuConfiguration", Namespace = "http://schemas.microsoft.com/xrm/2011/Metadata")]
    [Serializable]
    public class AssociatedMenuConfiguration : ContractBase
    {
        [DataMember]
        public Label Label { get; set; }

        [DataMember]
        public int? Order { get; set; }
    }

    [DataContract(Name = "CascadeConfiguration", Namespace = "http://schemas.microsoft.com/xrm/2011/Metadata")]
    [Serializable]
    public class CascadeConfiguration : ContractBase
    {
        [DataMember] public CascadeType? Assign { get; set; }
        [DataMember] public CascadeType? Delete { get; set; }
        [DataMember] public CascadeType? Merge { get; set; }
        [DataMember] public CascadeType? Reparent { get; set; }
        [DataMember] public CascadeType? Share { get; set; }
        [DataMember] public CascadeType? Unshare { get; set; }
    }

    [DataContract(Name = "SecurityPrivilegeMetadata", Namespace = "http://schemas.microsoft.com/xrm/2011/Metadata")]
    [Serializable]
    public class SecurityPrivilegeMetadata : ContractBase
    {
        [DataMember] public string Name { get; set; }
        [DataMember] public Guid PrivilegeId { get; set; }
    }

    [DataContract(Name = "AttributeMapping", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts")]
    [Serializable]
    public class AttributeMapping : ContractBase
    {
        [DataMember] public string SourceAttributeName { get; set; }
        [DataMember] public string TargetAttributeName { get; set; }
    }

    [DataContract(Name = "LabelQueryExpression", Namespace = "http://schemas.microsoft.com/xrm/2011/Metadata/Query")]
    [Serializable]
    public class LabelQueryExpression : MetadataQueryBase
    {
        [DataMember] public int[] FilterLanguages { get; set; }
        [DataMember] public int? MissingLabelBehavior { get; set; }
    }

    [DataContract(Name = "MetadataFilterExpression", Namespace = "http://schemas.microsoft.com/xrm/2011/Metadata/Query")]
    [Serializable]
    public class MetadataFilterExpression : ContractBase
    {
        [DataMember] public LogicalOperator FilterOperator { get; set; }
    }

    [DataContract(Name = "MetadataPropertiesExpression", Namespace = "http://schemas.microsoft.com/xrm/2011/Metadata/Query")]
    [Serializable]
    public class MetadataPropertiesExpression : ContractBase
    {
        [DataMember] public bool AllProperties { get; set; }
        [DataMember] public string[] PropertyNames { get; set; }
    }

    [DataContract(Name = "BaseServiceFault", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts")]
    [KnownType(typeof(OrganizationServiceFault))]
    [KnownType(typeof(DiscoveryServiceFault))]
    [Serializable]
    public class BaseServiceFault : ContractBase
    {
        [DataMember] public int ErrorCode { get; set; }
        [DataMember] public ErrorDetailCollection ErrorDetails { get; set; }
        [DataMember] public string Message { get; set; }
        [DataMember] public DateTime Timestamp { get; set; }
    }

    /// <summary>
    /// A list of pairs that also looks up, sets and tests values by key, as the parameter and
    /// result bags of requests and responses do. Values held as object may be any of the known
    /// types listed here.
    /// </summary>
    [KnownType(typeof(Entity))]
    [KnownType(typeof(EntityCollection))]
    [KnownType(typeof(EntityReference))]
    [KnownType(typeof(EntityReferenceCollection))]
    [KnownType(typeof(OptionSetValue))]
    [KnownType(typeof(OptionSetValueCollection))]
    [KnownType(typeof(Money))]
    [KnownType(typeof(AliasedValue))]
    [KnownType(typeof(EntityFilters))]
    [KnownType(typeof(EntityMetadata))]
    [KnownType(typeof(EntityMetadata[]))]
    [KnownType(typeof(OrganizationRequestCollection))]
    [KnownType(typeof(ExecuteMultipleSettings))]
    [KnownType(typeof(ExecuteMultipleResponseItemCollection))]
    [KnownType(typeof(Guid[]))]
    [KnownType(typeof(string[]))]
    [Serializable]
    public class DataCollection<TKey, TValue> : Collection<KeyValuePair<TKey, TValue>>
    {
        /// <summary>
        /// Keys are searched front to back. Get throws KeyNotFoundException with the key's text
        /// when the key is missing. Set replaces a pair in place, keeping its position, or appends
        /// a new one.
        /// </summary>
        public TValue this[TKey key]
        {
            get
            {
                int idx = IndexOf(key);
                if (idx < 0) throw new KeyNotFoundException(Convert.ToString(key));
                return Items[idx].Value;
            }
            set
            {
                int idx = IndexOf(key);
                if (idx < 0) Add(key, value);
                else Items[idx] = new KeyValuePair<TKey, TValue>(key, value);
            }
        }

        public bool Contains(TKey key)
        {
            return IndexOf(key) >= 0;
        }

        /// <summary>
        /// There is no duplicate check. After Add("a", 1) and Add("a", 2), both pairs stay, and
        /// this["a"] returns 1.
        /// </summary>
        public void Add(TKey key, TValue value)
        {
            Add(new KeyValuePair<TKey, TValue>(key, value));
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            int idx = IndexOf(key);
            // A missing key yields default(TValue): null for references and 0 for numbers.
            value = idx < 0 ? default(TValue) : Items[idx].Value;
            return idx >= 0;
        }

        private int IndexOf(TKey key)
        {
            for (int i = 0; i < Items.Count; i++)
                if (EqualityComparer<TKey>.Default.Equals(Items[i].Key, key)) return i;
            return -1;
        }
    }

    [Serializable]
    public class DataCollection<T> : Collection<T>
    {
        public DataCollection()
        {
        }

        /// <summary>
        /// The list is copied, so later changes to it do not show here. A null list throws
        /// ArgumentNullException.
        /// </summary>
        public DataCollection(IList<T> list) : base(new List<T>(list))
        {
        }
    }

    /// <summary>
    /// Attribute values held as object may be these types. Any other type fails to deserialize.
    /// </summary>
    [DataContract(Name = "Entity", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts")]
    [KnownType(typeof(EntityCollection))]
    [KnownType(typeof(EntityReference))]
    [KnownType(typeof(OptionSetValue))]
    [KnownType(typeof(OptionSetValueCollection))]
    [KnownType(typeof(Money))]
    [KnownType(typeof(AliasedValue))]
    [Serializable]
    public class Entity : ContractBase
    {
        private KeyAttributeCollection keyAttributes;

        /// <summary>
        /// Initializers only run for objects built with new. The data-contract serializer skips
        /// constructors, so a received entity without this member has null Attributes.
        /// </summary>
        [DataMember]
        public AttributeCollection Attributes { get; set; } = new AttributeCollection();

        [DataMember]
        public EntityState? EntityState { get; set; }

        [DataMember]
        public FormattedValueCollection FormattedValues { get; set; } = new FormattedValueCollection();

        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public KeyAttributeCollection KeyAttributes
        {
            // Lazy creation covers that case here: reading never yields null, even after null was
            // assigned.
            get { return keyAttributes ?? (keyAttributes = new KeyAttributeCollection()); }
            set { keyAttributes = value; }
        }

        [DataMember]
        public string LogicalName { get; set; }

        [DataMember]
        public RelatedEntityCollection RelatedEntities { get; set; }
    }

    [DataContract(Name = "EntityCollection", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts")]
    [Serializable]
    public class EntityCollection : ContractBase
    {
        [DataMember]
        public Entity[] Entities { get; set; }

        [DataMember]
        public string EntityName { get; set; }

        /// <summary>
        /// While this is true, the next page is requested by sending this PagingCookie back in
        /// PagingInfo with PageNumber one higher.
        /// </summary>
        [DataMember]
        public bool MoreRecords { get; set; }

        [DataMember]
        public string PagingCookie { get; set; }

        [DataMember]
        public int TotalRecordCount { get; set; }
    }

    [DataContract(Name = "EntityReference", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts")]
    [Serializable]
    public class EntityReference : ContractBase
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string LogicalName { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    [CollectionDataContract(Name = "EntityReferenceCollection", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts", ItemName = "EntityReference")]
    [Serializable]
    public class EntityReferenceCollection : List<EntityReference>
    {
    }

    [DataContract(Name = "AliasedValue", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts")]
    [Serializable]
    public class AliasedValue : ContractBase
    {
        [DataMember]
        public string AttributeLogicalName { get; set; }

        [DataMember]
        public string EntityLogicalName { get; set; }

        [DataMember]
        public object Value { get; set; }
    }

    [DataContract(Name = "Money", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts")]
    [Serializable]
    public class Money : ContractBase
    {
        [DataMember]
        public decimal Value { get; set; }
    }

    [DataContract(Name = "OptionSetValue", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts")]
    [Serializable]
    public class OptionSetValue : ContractBase
    {
        [DataMember]
        public int Value { get; set; }
    }

    [DataContract(Name = "Relationship", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts")]
    [Serializable]
    public class Relationship : ContractBase
    {
        [DataMember]
        public EntityRole? PrimaryEntityRole { get; set; }

        [DataMember]
        public string SchemaName { get; set; }
    }

    [DataContract(Name = "EntityRole", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts")]
    public enum EntityRole
    {
        [EnumMember] Referencing = 0,
        [EnumMember] Referenced = 1
    }

    [DataContract(Name = "ColumnSet", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts")]
    [Serializable]
    public class ColumnSet : ContractBase
    {
        [DataMember]
        public bool AllColumns { get; set; }

        [DataMember]
        public string[] Columns { get; set; }
    }

    [DataContract(Name = "PagingInfo", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts")]
    [Serializable]
    public class PagingInfo : ContractBase
    {
        [DataMember]
        public int Count { get; set; }

        [DataMember]
        public int PageNumber { get; set; }

        [DataMember]
        public string PagingCookie { get; set; }

        [DataMember]
        public bool ReturnTotalRecordCount { get; set; }
    }

    /// <summary>
    /// A FetchExpression or QueryExpression may be sent where QueryBase is declared. Any other
    /// query type would have to be added here.
    /// </summary>
    [DataContract(Name = "QueryBase", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts")]
    [KnownType(typeof(FetchExpression))]
    [KnownType(typeof(QueryExpression))]
    [Serializable]
    public class QueryBase : ContractBase
    {
    }

    [DataContract(Name = "QueryExpression", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts")]
    [Serializable]
    public class QueryExpression : QueryBase
    {
        [DataMember]
        public ColumnSet ColumnSet { get; set; }

        [DataMember]
        public bool Distinct { get; set; }

        [DataMember]
        public string EntityName { get; set; }

        [DataMember]
        public PagingInfo PageInfo { get; set; }
    }

    /// <summary>
    /// A response type missing from this list fails to deserialize into its own class.
    /// </summary>
    [DataContract(Name = "OrganizationResponse", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts")]
    [KnownType(typeof(CreateResponse))]
    [KnownType(typeof(DeleteResponse))]
    [KnownType(typeof(AssignResponse))]
    [KnownType(typeof(RetrieveVersionResponse))]
    [KnownType(typeof(UpdateResponse))]
    [KnownType(typeof(UpsertResponse))]
    [KnownType(typeof(ExecuteMultipleResponse))]
    [Serializable]
    public class OrganizationResponse : ContractBase
    {
        private ParameterCollection results;

        [DataMember]
        public string ResponseName { get; set; }

        [DataMember]
        public ParameterCollection Results
        {
            // This works like Entity.KeyAttributes: Results is never null, even on a received
            // response that lacked it.
            get { return results ?? (results = new ParameterCollection()); }
            set { results = value; }
        }
    }

    [CollectionDataContract(Name = "OrganizationRequestCollection", Namespace = "http://schemas.microsoft.com/xrm/2012/Contracts", ItemName = "OrganizationRequest")]
    [Serializable]
    public class OrganizationRequestCollection : List<OrganizationRequest>
    {
    }

    [DataContract(Name = "ExecuteMultipleSettings", Namespace = "http://schemas.microsoft.com/xrm/2012/Contracts")]
    [Serializable]
    public class ExecuteMultipleSettings : ContractBase
    {
        /// <summary>
        /// False stops the batch at the first fault. True runs every request and reports faults per
        /// item.
        /// </summary>
        [DataMember]
        public bool ContinueOnError { get; set; }

        /// <summary>
        /// When false, only faulted requests get a response item.
        /// </summary>
        [DataMember]
        public bool ReturnResponses { get; set; }
    }

    [DataContract(Name = "ExecuteMultipleResponseItem", Namespace = "http://schemas.microsoft.com/xrm/2012/Contracts")]
    [Serializable]
    public class ExecuteMultipleResponseItem : ContractBase
    {
        [DataMember]
        public OrganizationServiceFault Fault { get; set; }

        /// <summary>
        /// This ties the item to its request by position in the request collection that was sent.
        /// </summary>
        [DataMember]
        public int RequestIndex { get; set; }

        [DataMember]
        public OrganizationResponse Response { get; set; }
    }

    [CollectionDataContract(Name = "ExecuteMultipleResponseItemCollection", Namespace = "http://schemas.microsoft.com/xrm/2012/Contracts", ItemName = "ExecuteMultipleResponseItem")]
    [Serializable]
    public class ExecuteMultipleResponseItemCollection : List<ExecuteMultipleResponseItem>
    {
    }

    /// <summary>
    /// The organization service. Values held as object (parameters, results, attributes) may be
    /// any of the known types listed here.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts/Services", ConfigurationName = "IOrganizationService")]
    [ServiceKnownType(typeof(Entity))]
    [ServiceKnownType(typeof(EntityCollection))]
    [ServiceKnownType(typeof(EntityReference))]
    [ServiceKnownType(typeof(EntityReferenceCollection))]
    [ServiceKnownType(typeof(OptionSetValue))]
    [ServiceKnownType(typeof(OptionSetValueCollection))]
    [ServiceKnownType(typeof(Money))]
    [ServiceKnownType(typeof(AliasedValue))]
    [ServiceKnownType(typeof(EntityFilters))]
    [ServiceKnownType(typeof(EntityMetadata))]
    [ServiceKnownType(typeof(EntityMetadata[]))]
    [ServiceKnownType(typeof(OrganizationRequestCollection))]
    [ServiceKnownType(typeof(ExecuteMultipleSettings))]
    [ServiceKnownType(typeof(ExecuteMultipleResponseItemCollection))]
    [ServiceKnownType(typeof(FetchExpression))]
    [ServiceKnownType(typeof(QueryExpression))]
    [ServiceKnownType(typeof(Guid[]))]
    [ServiceKnownType(typeof(string[]))]
    public interface IOrganizationService
    {
        /// <summary>
        /// Each Action string must match, character for character, what the service dispatches on,
        /// or the call is not routed.
        /// </summary>
        [OperationContract(Action = "http://schemas.microsoft.com/xrm/2011/Contracts/Services/IOrganizationService/Create", ReplyAction = "http://schemas.microsoft.com/xrm/2011/Contracts/Services/IOrganizationService/CreateResponse")]
        [FaultContract(typeof(OrganizationServiceFault), Name = "OrganizationServiceFault", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts")]
        Guid Create(Entity entity);

        [OperationContract(Action = "http://schemas.microsoft.com/xrm/2011/Contracts/Services/IOrganizationService/Retrieve", ReplyAction = "http://schemas.microsoft.com/xrm/2011/Contracts/Services/IOrganizationService/RetrieveResponse")]
        [FaultContract(typeof(OrganizationServiceFault), Name = "OrganizationServiceFault", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts")]
        Entity Retrieve(string entityName, Guid id, ColumnSet columnSet);

        [OperationContract(Action = "http://schemas.microsoft.com/xrm/2011/Contracts/Services/IOrganizationService/Update", ReplyAction = "http://schemas.microsoft.com/xrm/2011/Contracts/Services/IOrganizationService/UpdateResponse")]
        [FaultContract(typeof(OrganizationServiceFault), Name = "OrganizationServiceFault", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts")]
        void Update(Entity entity);

        [OperationContract(Action = "http://schemas.microsoft.com/xrm/2011/Contracts/Services/IOrganizationService/Delete", ReplyAction = "http://schemas.microsoft.com/xrm/2011/Contracts/Services/IOrganizationService/DeleteResponse")]
        [FaultContract(typeof(OrganizationServiceFault), Name = "OrganizationServiceFault", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts")]
        void Delete(string entityName, Guid id);

        [OperationContract(Action = "http://schemas.microsoft.com/xrm/2011/Contracts/Services/IOrganizationService/Execute", ReplyAction = "http://schemas.microsoft.com/xrm/2011/Contracts/Services/IOrganizationService/ExecuteResponse")]
        [FaultContract(typeof(OrganizationServiceFault), Name = "OrganizationServiceFault", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts")]
        OrganizationResponse Execute(OrganizationRequest request);

        [OperationContract(Action = "http://schemas.microsoft.com/xrm/2011/Contracts/Services/IOrganizationService/Associate", ReplyAction = "http://schemas.microsoft.com/xrm/2011/Contracts/Services/IOrganizationService/AssociateResponse")]
        [FaultContract(typeof(OrganizationServiceFault), Name = "OrganizationServiceFault", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts")]
        void Associate(string entityName, Guid entityId, Relationship relationship, EntityReferenceCollection relatedEntities);

        [OperationContract(Action = "http://schemas.microsoft.com/xrm/2011/Contracts/Services/IOrganizationService/Disassociate", ReplyAction = "http://schemas.microsoft.com/xrm/2011/Contracts/Services/IOrganizationService/DisassociateResponse")]
        [FaultContract(typeof(OrganizationServiceFault), Name = "OrganizationServiceFault", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts")]
        void Disassociate(string entityName, Guid entityId, Relationship relationship, EntityReferenceCollection relatedEntities);

        /// <summary>
        /// The concrete query goes into the message with its type, and both query types are listed
        /// as service known types.
        /// </summary>
        [OperationContract(Action = "http://schemas.microsoft.com/xrm/2011/Contracts/Services/IOrganizationService/RetrieveMultiple", ReplyAction = "http://schemas.microsoft.com/xrm/2011/Contracts/Services/IOrganizationService/RetrieveMultipleResponse")]
        [FaultContract(typeof(OrganizationServiceFault), Name = "OrganizationServiceFault", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts")]
        EntityCollection RetrieveMultiple(QueryBase query);
    }
}
