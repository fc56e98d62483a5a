namespace TelriTor.Crm.DynamicsCrm.Organization2011
{
    using System.Runtime.Serialization;
    using System;
    
    
    [System.AttributeUsage(System.AttributeTargets.Property, AllowMultiple=false)]
    public sealed class AlternatekeyAttribute : System.Attribute
    {
        
        public AlternatekeyAttribute()
        {
        }
    }

    
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(PicklistAttributeMetadata))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(StatusAttributeMetadata))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(StateAttributeMetadata))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MultiSelectPicklistAttributeMetadata))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(EntityNameAttributeMetadata))]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2011/Metadata", Name="EnumAttributeMetadata")]
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class EnumAttributeMetadata : AttributeMetadata
    {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> DefaultFormValueField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private OptionSetMetadata OptionSetField;
        
        public EnumAttributeMetadata()
        {
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> DefaultFormValue
        {
            get
            {
                return this.DefaultFormValueField;
            }
            set
            {
                if ((this.DefaultFormValueField.Equals(value) != true))
                {
                    this.DefaultFormValueField = value;
                    this.RaisePropertyChanged("DefaultFormValue");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public OptionSetMetadata OptionSet
        {
            get
            {
                return this.OptionSetField;
            }
            set
            {
                if ((object.ReferenceEquals(this.OptionSetField, value) != true))
                {
                    this.OptionSetField = value;
                    this.RaisePropertyChanged("OptionSet");
                }
            }
        }
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2011/Metadata", Name="BooleanOptionSetMetadata")]
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class BooleanOptionSetMetadata : OptionSetMetadataBase
    {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private OptionMetadata FalseOptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private OptionMetadata TrueOptionField;
        
        public BooleanOptionSetMetadata()
        {
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public OptionMetadata FalseOption
        {
            get
            {
                return this.FalseOptionField;
            }
            set
            {
                if ((object.ReferenceEquals(this.FalseOptionField, value) != true))
                {
                    this.FalseOptionField = value;
                    this.RaisePropertyChanged("FalseOption");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public OptionMetadata TrueOption
        {
            get
            {
                return this.TrueOptionField;
            }
            set
            {
                if ((object.ReferenceEquals(this.TrueOptionField, value) != true))
                {
                    this.TrueOptionField = value;
                    this.RaisePropertyChanged("TrueOption");
                }
            }
        }
    }
    
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(StateOptionMetadata))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(StatusOptionMetadata))]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2011/Metadata", Name="OptionMetadata")]
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class OptionMetadata : MetadataBase
    {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ColorField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Label DescriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> IsManagedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Label LabelField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> ValueField;
        
        public OptionMetadata()
        {
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Color
        {
            get
            {
                return this.ColorField;
            }
            set
            {
                if ((object.ReferenceEquals(this.ColorField, value) != true))
                {
                    this.ColorField = value;
                    this.RaisePropertyChanged("Color");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Label Description
        {
            get
            {
                return this.DescriptionField;
            }
            set
            {
                if ((object.ReferenceEquals(this.DescriptionField, value) != true))
                {
                    this.DescriptionField = value;
                    this.RaisePropertyChanged("Description");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> IsManaged
        {
            get
            {
                return this.IsManagedField;
            }
            set
            {
                if ((this.IsManagedField.Equals(value) != true))
                {
                    this.IsManagedField = value;
                    this.RaisePropertyChanged("IsManaged");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Label Label
        {
            get
            {
                return this.LabelField;
            }
            set
            {
                if ((object.ReferenceEquals(this.LabelField, value) != true))
                {
                    this.LabelField = value;
                    this.RaisePropertyChanged("Label");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> Value
        {
            get
            {
                return this.ValueField;
            }
            set
            {
                if ((this.ValueField.Equals(value) != true))
                {
                    this.ValueField = value;
                    this.RaisePropertyChanged("Value");
                }
            }
        }
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2011/Metadata", Name="StateOptionMetadata")]
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class StateOptionMetadata : OptionMetadata
    {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> DefaultStatusField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string InvariantNameField;
        
        public StateOptionMetadata()
        {
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> DefaultStatus
        {
            get
            {
                return this.DefaultStatusField;
            }
            set
            {
                if ((this.DefaultStatusField.Equals(value) != true))
                {
                    this.DefaultStatusField = value;
                    this.RaisePropertyChanged("DefaultStatus");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string InvariantName
        {
            get
            {
                return this.InvariantNameField;
            }
            set
            {
                if ((object.ReferenceEquals(this.InvariantNameField, value) != true))
                {
                    this.InvariantNameField = value;
                    this.RaisePropertyChanged("InvariantName");
                }
            }
        }
    }
}

namespace TelriTor.Crm.DynamicsCrm.Organization2011
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.Threading;
    using System.Collections.Generic;
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts", Name = "OrganizationServiceFault")]
    [DebuggerStepThrough]
    [Serializable]
    public class OrganizationServiceFault : BaseServiceFault
    {
        [OptionalField]
        private string ExceptionSourceField;

        [OptionalField]
        private OrganizationServiceFault InnerFaultField;

        [OptionalField]
        private string OriginalExceptionField;

        [OptionalField]
        private string TraceTextField;
        [DataMember]
        public string ExceptionSource
        {
            get
            {
                return ExceptionSourceField;
            }
            set
            {
                if ((object)ExceptionSourceField != (object)value)
                {
                    ExceptionSourceField = value;
                    RaisePropertyChanged(A.a.dr(122196));
                }
            }
        }
        [DataMember]
        public OrganizationServiceFault InnerFault
        {
            get
            {
                return InnerFaultField;
            }
            set
            {
                if ((object)InnerFaultField != (object)value)
                {
                    InnerFaultField = value;
                    RaisePropertyChanged(A.a.dr(122227));
                }
            }
        }
        [DataMember]
        public string OriginalException
        {
            get
            {
                return OriginalExceptionField;
            }
            set
            {
                if ((object)OriginalExceptionField != (object)value)
                {
                    OriginalExceptionField = value;
                    RaisePropertyChanged(A.a.dr(122248));
                }
            }
        }
        [DataMember]
        public string TraceText
        {
            get
            {
                return TraceTextField;
            }
            set
            {
                if ((object)TraceTextField != (object)value)
                {
                    TraceTextField = value;
                    RaisePropertyChanged(A.a.dr(122283));
                }
            }
        }
    }


    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [CollectionDataContract(ItemName = "KeyValuePairOfstringanyType", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts", Name = "ErrorDetailCollection")]
    [DebuggerStepThrough]
    [Serializable]
    public class ErrorDetailCollection : List<KeyValuePair<string,object>>
    {
    }


    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts", Name = "DiscoveryServiceFault")]
    [DebuggerStepThrough]
    [Serializable]
    public class DiscoveryServiceFault : BaseServiceFault
    {
        [OptionalField]
        private DiscoveryServiceFault InnerFaultField;
        [DataMember]
        public DiscoveryServiceFault InnerFault
        {
            get
            {
                return InnerFaultField;
            }
            set
            {
                if ((object)InnerFaultField != (object)value)
                {
                    InnerFaultField = value;
                    RaisePropertyChanged(A.a.dr(122227));
                }
            }
        }
    }


    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [CollectionDataContract(ItemName = "QuickFindResult", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts", Name = "QuickFindResultCollection")]
    [DebuggerStepThrough]
    [Serializable]
    public class QuickFindResultCollection : List<QuickFindResult>
    {
    }


    [DebuggerStepThrough]
    [DataContract(Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts", Name = "QuickFindResult")]
    [Serializable]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    public class QuickFindResult : IExtensibleDataObject, INotifyPropertyChanged
    {
        [NonSerialized]
        private ExtensionDataObject extensionDataField;

        [OptionalField]
        private EntityCollection DataField;

        [OptionalField]
        private int ErrorCodeField;

        [OptionalField]
        private string[] QueryColumnSetField;

        private PropertyChangedEventHandler PropertyChangedField;
        [Browsable(false)]
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return extensionDataField;
            }
            set
            {
                extensionDataField = value;
            }
        }
        [DataMember]
        public EntityCollection Data
        {
            get
            {
                return DataField;
            }
            set
            {
                if ((object)DataField != (object)value)
                {
                    DataField = value;
                    RaisePropertyChanged(A.a.dr(122361));
                }
            }
        }
        [DataMember]
        public int ErrorCode
        {
            get
            {
                return ErrorCodeField;
            }
            set
            {
                if (!ErrorCodeField.Equals(value))
                {
                    ErrorCodeField = value;
                    RaisePropertyChanged(A.a.dr(120799));
                }
            }
        }
        [DataMember]
        public string[] QueryColumnSet
        {
            get
            {
                return QueryColumnSetField;
            }
            set
            {
                if ((object)QueryColumnSetField != (object)value)
                {
                    QueryColumnSetField = value;
                    RaisePropertyChanged(A.a.dr(122370));
                }
            }
        }
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler previous = PropertyChangedField;
                PropertyChangedEventHandler comparand;
                do
                {
                    comparand = previous;
                    var updated = (PropertyChangedEventHandler)Delegate.Combine(comparand, value);
                    previous = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref PropertyChangedField, updated, comparand);
                }
                while ((object)previous != comparand);
            }
            remove
            {
                PropertyChangedEventHandler previous = PropertyChangedField;
                PropertyChangedEventHandler comparand;
                do
                {
                    comparand = previous;
                    var updated = (PropertyChangedEventHandler)Delegate.Remove(comparand, value);
                    previous = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref PropertyChangedField, updated, comparand);
                }
                while ((object)previous != comparand);
            }
        }
        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = this.PropertyChangedField;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }


    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [CollectionDataContract(ItemName = "AttributeMapping", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts", Name = "AttributeMappingCollection")]
    [DebuggerStepThrough]
    [Serializable]
    public class AttributeMappingCollection : List<AttributeMapping>
    {
    }

    [KnownType(typeof(MetadataQueryExpression))]
    [KnownType(typeof(AttributeQueryExpression))]
    [KnownType(typeof(RelationshipQueryExpression))]
    [DataContract(Namespace = "http://schemas.microsoft.com/xrm/2011/Metadata/Query", Name = "MetadataQueryBase")]
    [KnownType(typeof(LabelQueryExpression))]
    [KnownType(typeof(EntityQueryExpression))]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DebuggerStepThrough]
    [Serializable]
    public class MetadataQueryBase : IExtensibleDataObject, INotifyPropertyChanged
    {
        [NonSerialized]
        private ExtensionDataObject extensionDataField;

        private PropertyChangedEventHandler PropertyChangedField;
        [Browsable(false)]
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return extensionDataField;
            }
            set
            {
                extensionDataField = value;
            }
        }
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler previous = PropertyChangedField;
                PropertyChangedEventHandler comparand;
                do
                {
                    comparand = previous;
                    var updated = (PropertyChangedEventHandler)Delegate.Combine(comparand, value);
                    previous = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref PropertyChangedField, updated, comparand);
                }
                while ((object)previous != comparand);
            }
            remove
            {
                PropertyChangedEventHandler previous = PropertyChangedField;
                PropertyChangedEventHandler comparand;
                do
                {
                    comparand = previous;
                    var updated = (PropertyChangedEventHandler)Delegate.Remove(comparand, value);
                    previous = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref PropertyChangedField, updated, comparand);
                }
                while ((object)previous != comparand);
            }
        }
        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = this.PropertyChangedField;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }


    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [KnownType(typeof(AttributeQueryExpression))]
    [KnownType(typeof(EntityQueryExpression))]
    [DebuggerStepThrough]
    [DataContract(Namespace = "http://schemas.microsoft.com/xrm/2011/Metadata/Query", Name = "MetadataQueryExpression")]
    [KnownType(typeof(RelationshipQueryExpression))]
    [Serializable]
    public class MetadataQueryExpression : MetadataQueryBase
    {
        [OptionalField]
        private MetadataFilterExpression CriteriaField;

        [OptionalField]
        private MetadataPropertiesExpression PropertiesField;
        [DataMember]
        public MetadataFilterExpression Criteria
        {
            get
            {
                return CriteriaField;
            }
            set
            {
                if ((object)CriteriaField != (object)value)
                {
                    CriteriaField = value;
                    RaisePropertyChanged(A.a.dr(121409));
                }
            }
        }
        [DataMember]
        public MetadataPropertiesExpression Properties
        {
            get
            {
                return PropertiesField;
            }
            set
            {
                if ((object)PropertiesField != (object)value)
                {
                    PropertiesField = value;
                    RaisePropertyChanged(A.a.dr(122459));
                }
            }
        }
    }


    [DataContract(Namespace = "http://schemas.microsoft.com/xrm/2011/Metadata/Query", Name = "AttributeQueryExpression")]
    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    public class AttributeQueryExpression : MetadataQueryExpression
    {
    }


    [DataContract(Namespace = "http://schemas.microsoft.com/xrm/2011/Metadata/Query", Name = "EntityQueryExpression")]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DebuggerStepThrough]
    [Serializable]
    public class EntityQueryExpression : MetadataQueryExpression
    {
        [OptionalField]
        private AttributeQueryExpression AttributeQueryField;

        [OptionalField]
        private LabelQueryExpression LabelQueryField;

        [OptionalField]
        private RelationshipQueryExpression RelationshipQueryField;
        [DataMember]
        public AttributeQueryExpression AttributeQuery
        {
            get
            {
                return AttributeQueryField;
            }
            set
            {
                if ((object)AttributeQueryField != (object)value)
                {
                    AttributeQueryField = value;
                    RaisePropertyChanged(A.a.dr(122534));
                }
            }
        }
        [DataMember]
        public LabelQueryExpression LabelQuery
        {
            get
            {
                return LabelQueryField;
            }
            set
            {
                if ((object)LabelQueryField != (object)value)
                {
                    LabelQueryField = value;
                    RaisePropertyChanged(A.a.dr(122563));
                }
            }
        }
        [DataMember]
        public RelationshipQueryExpression RelationshipQuery
        {
            get
            {
                return RelationshipQueryField;
            }
            set
            {
                if ((object)RelationshipQueryField != (object)value)
                {
                    RelationshipQueryField = value;
                    RaisePropertyChanged(A.a.dr(122584));
                }
            }
        }
    }


    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://schemas.microsoft.com/xrm/2011/Metadata/Query", Name = "RelationshipQueryExpression")]
    [DebuggerStepThrough]
    [Serializable]
    public class RelationshipQueryExpression : MetadataQueryExpression
    {
    }


    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [CollectionDataContract(ItemName = "KeyValuePairOfDeletedMetadataFiltersArrayOfguidPlUv_PKtF", Namespace = "http://schemas.microsoft.com/xrm/2011/Metadata/Query", Name = "DeletedMetadataCollection")]
    [Serializable]
    [DebuggerStepThrough]
    public class DeletedMetadataCollection : List<KeyValuePair<DeletedMetadataFilters, Guid[]>>
    {
    }
}
