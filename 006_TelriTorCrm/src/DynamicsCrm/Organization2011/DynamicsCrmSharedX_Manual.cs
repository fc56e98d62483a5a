namespace TelriTor.Crm.DynamicsCrm.Organization2011 {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2011/Metadata", Name="RelationshipMetadataBase")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(OneToManyRelationshipMetadata))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ManyToManyRelationshipMetadata))]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class RelationshipMetadataBase : MetadataBase {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> IsCustomRelationshipField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private BooleanManagedProperty IsCustomizableField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> IsManagedField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> IsValidForAdvancedFindField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SchemaNameField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<SecurityTypes> SecurityTypesField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string IntroducedVersionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private RelationshipType RelationshipTypeField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> IsCustomRelationship {
            get {
                return this.IsCustomRelationshipField;
            }
            set {
                if ((this.IsCustomRelationshipField.Equals(value) != true)) {
                    this.IsCustomRelationshipField = value;
                    this.RaisePropertyChanged("IsCustomRelationship");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BooleanManagedProperty IsCustomizable {
            get {
                return this.IsCustomizableField;
            }
            set {
                if ((object.ReferenceEquals(this.IsCustomizableField, value) != true)) {
                    this.IsCustomizableField = value;
                    this.RaisePropertyChanged("IsCustomizable");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> IsManaged {
            get {
                return this.IsManagedField;
            }
            set {
                if ((this.IsManagedField.Equals(value) != true)) {
                    this.IsManagedField = value;
                    this.RaisePropertyChanged("IsManaged");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> IsValidForAdvancedFind {
            get {
                return this.IsValidForAdvancedFindField;
            }
            set {
                if ((this.IsValidForAdvancedFindField.Equals(value) != true)) {
                    this.IsValidForAdvancedFindField = value;
                    this.RaisePropertyChanged("IsValidForAdvancedFind");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SchemaName {
            get {
                return this.SchemaNameField;
            }
            set {
                if ((object.ReferenceEquals(this.SchemaNameField, value) != true)) {
                    this.SchemaNameField = value;
                    this.RaisePropertyChanged("SchemaName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<SecurityTypes> SecurityTypes {
            get {
                return this.SecurityTypesField;
            }
            set {
                if ((this.SecurityTypesField.Equals(value) != true)) {
                    this.SecurityTypesField = value;
                    this.RaisePropertyChanged("SecurityTypes");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public string IntroducedVersion {
            get {
                return this.IntroducedVersionField;
            }
            set {
                if ((object.ReferenceEquals(this.IntroducedVersionField, value) != true)) {
                    this.IntroducedVersionField = value;
                    this.RaisePropertyChanged("IntroducedVersion");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=7)]
        public RelationshipType RelationshipType {
            get {
                return this.RelationshipTypeField;
            }
            set {
                if ((this.RelationshipTypeField.Equals(value) != true)) {
                    this.RelationshipTypeField = value;
                    this.RaisePropertyChanged("RelationshipType");
                }
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2011/Metadata", Name="OneToManyRelationshipMetadata")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class OneToManyRelationshipMetadata : RelationshipMetadataBase {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private AssociatedMenuConfiguration AssociatedMenuConfigurationField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private CascadeConfiguration CascadeConfigurationField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> IsHierarchicalField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ReferencedAttributeField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ReferencedEntityField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ReferencedEntityNavigationPropertyNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ReferencingAttributeField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ReferencingEntityField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ReferencingEntityNavigationPropertyNameField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public AssociatedMenuConfiguration AssociatedMenuConfiguration {
            get {
                return this.AssociatedMenuConfigurationField;
            }
            set {
                if ((object.ReferenceEquals(this.AssociatedMenuConfigurationField, value) != true)) {
                    this.AssociatedMenuConfigurationField = value;
                    this.RaisePropertyChanged("AssociatedMenuConfiguration");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CascadeConfiguration CascadeConfiguration {
            get {
                return this.CascadeConfigurationField;
            }
            set {
                if ((object.ReferenceEquals(this.CascadeConfigurationField, value) != true)) {
                    this.CascadeConfigurationField = value;
                    this.RaisePropertyChanged("CascadeConfiguration");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> IsHierarchical {
            get {
                return this.IsHierarchicalField;
            }
            set {
                if ((this.IsHierarchicalField.Equals(value) != true)) {
                    this.IsHierarchicalField = value;
                    this.RaisePropertyChanged("IsHierarchical");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ReferencedAttribute {
            get {
                return this.ReferencedAttributeField;
            }
            set {
                if ((object.ReferenceEquals(this.ReferencedAttributeField, value) != true)) {
                    this.ReferencedAttributeField = value;
                    this.RaisePropertyChanged("ReferencedAttribute");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ReferencedEntity {
            get {
                return this.ReferencedEntityField;
            }
            set {
                if ((object.ReferenceEquals(this.ReferencedEntityField, value) != true)) {
                    this.ReferencedEntityField = value;
                    this.RaisePropertyChanged("ReferencedEntity");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ReferencedEntityNavigationPropertyName {
            get {
                return this.ReferencedEntityNavigationPropertyNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ReferencedEntityNavigationPropertyNameField, value) != true)) {
                    this.ReferencedEntityNavigationPropertyNameField = value;
                    this.RaisePropertyChanged("ReferencedEntityNavigationPropertyName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ReferencingAttribute {
            get {
                return this.ReferencingAttributeField;
            }
            set {
                if ((object.ReferenceEquals(this.ReferencingAttributeField, value) != true)) {
                    this.ReferencingAttributeField = value;
                    this.RaisePropertyChanged("ReferencingAttribute");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ReferencingEntity {
            get {
                return this.ReferencingEntityField;
            }
            set {
                if ((object.ReferenceEquals(this.ReferencingEntityField, value) != true)) {
                    this.ReferencingEntityField = value;
                    this.RaisePropertyChanged("ReferencingEntity");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ReferencingEntityNavigationPropertyName {
            get {
                return this.ReferencingEntityNavigationPropertyNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ReferencingEntityNavigationPropertyNameField, value) != true)) {
                    this.ReferencingEntityNavigationPropertyNameField = value;
                    this.RaisePropertyChanged("ReferencingEntityNavigationPropertyName");
                }
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2011/Metadata", Name="ManyToManyRelationshipMetadata")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class ManyToManyRelationshipMetadata : RelationshipMetadataBase {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private AssociatedMenuConfiguration Entity1AssociatedMenuConfigurationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Entity1IntersectAttributeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Entity1LogicalNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Entity1NavigationPropertyNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private AssociatedMenuConfiguration Entity2AssociatedMenuConfigurationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Entity2IntersectAttributeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Entity2LogicalNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Entity2NavigationPropertyNameField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string IntersectEntityNameField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public AssociatedMenuConfiguration Entity1AssociatedMenuConfiguration {
            get {
                return this.Entity1AssociatedMenuConfigurationField;
            }
            set {
                if ((object.ReferenceEquals(this.Entity1AssociatedMenuConfigurationField, value) != true)) {
                    this.Entity1AssociatedMenuConfigurationField = value;
                    this.RaisePropertyChanged("Entity1AssociatedMenuConfiguration");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Entity1IntersectAttribute {
            get {
                return this.Entity1IntersectAttributeField;
            }
            set {
                if ((object.ReferenceEquals(this.Entity1IntersectAttributeField, value) != true)) {
                    this.Entity1IntersectAttributeField = value;
                    this.RaisePropertyChanged("Entity1IntersectAttribute");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Entity1LogicalName {
            get {
                return this.Entity1LogicalNameField;
            }
            set {
                if ((object.ReferenceEquals(this.Entity1LogicalNameField, value) != true)) {
                    this.Entity1LogicalNameField = value;
                    this.RaisePropertyChanged("Entity1LogicalName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Entity1NavigationPropertyName {
            get {
                return this.Entity1NavigationPropertyNameField;
            }
            set {
                if ((object.ReferenceEquals(this.Entity1NavigationPropertyNameField, value) != true)) {
                    this.Entity1NavigationPropertyNameField = value;
                    this.RaisePropertyChanged("Entity1NavigationPropertyName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public AssociatedMenuConfiguration Entity2AssociatedMenuConfiguration {
            get {
                return this.Entity2AssociatedMenuConfigurationField;
            }
            set {
                if ((object.ReferenceEquals(this.Entity2AssociatedMenuConfigurationField, value) != true)) {
                    this.Entity2AssociatedMenuConfigurationField = value;
                    this.RaisePropertyChanged("Entity2AssociatedMenuConfiguration");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Entity2IntersectAttribute {
            get {
                return this.Entity2IntersectAttributeField;
            }
            set {
                if ((object.ReferenceEquals(this.Entity2IntersectAttributeField, value) != true)) {
                    this.Entity2IntersectAttributeField = value;
                    this.RaisePropertyChanged("Entity2IntersectAttribute");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Entity2LogicalName {
            get {
                return this.Entity2LogicalNameField;
            }
            set {
                if ((object.ReferenceEquals(this.Entity2LogicalNameField, value) != true)) {
                    this.Entity2LogicalNameField = value;
                    this.RaisePropertyChanged("Entity2LogicalName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Entity2NavigationPropertyName {
            get {
                return this.Entity2NavigationPropertyNameField;
            }
            set {
                if ((object.ReferenceEquals(this.Entity2NavigationPropertyNameField, value) != true)) {
                    this.Entity2NavigationPropertyNameField = value;
                    this.RaisePropertyChanged("Entity2NavigationPropertyName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string IntersectEntityName {
            get {
                return this.IntersectEntityNameField;
            }
            set {
                if ((object.ReferenceEquals(this.IntersectEntityNameField, value) != true)) {
                    this.IntersectEntityNameField = value;
                    this.RaisePropertyChanged("IntersectEntityName");
                }
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2011/Metadata", Name="ManagedPropertyMetadata")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class ManagedPropertyMetadata : MetadataBase {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Label DescriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Label DisplayNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EnablesAttributeNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EnablesEntityNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> ErrorCodeField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<ManagedPropertyEvaluationPriority> EvaluationPriorityField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> IsGlobalForOperationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> IsPrivateField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LogicalNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<ManagedPropertyType> ManagedPropertyTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<ManagedPropertyOperation> OperationField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string IntroducedVersionField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Label Description {
            get {
                return this.DescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.DescriptionField, value) != true)) {
                    this.DescriptionField = value;
                    this.RaisePropertyChanged("Description");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Label DisplayName {
            get {
                return this.DisplayNameField;
            }
            set {
                if ((object.ReferenceEquals(this.DisplayNameField, value) != true)) {
                    this.DisplayNameField = value;
                    this.RaisePropertyChanged("DisplayName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string EnablesAttributeName {
            get {
                return this.EnablesAttributeNameField;
            }
            set {
                if ((object.ReferenceEquals(this.EnablesAttributeNameField, value) != true)) {
                    this.EnablesAttributeNameField = value;
                    this.RaisePropertyChanged("EnablesAttributeName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string EnablesEntityName {
            get {
                return this.EnablesEntityNameField;
            }
            set {
                if ((object.ReferenceEquals(this.EnablesEntityNameField, value) != true)) {
                    this.EnablesEntityNameField = value;
                    this.RaisePropertyChanged("EnablesEntityName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> ErrorCode {
            get {
                return this.ErrorCodeField;
            }
            set {
                if ((this.ErrorCodeField.Equals(value) != true)) {
                    this.ErrorCodeField = value;
                    this.RaisePropertyChanged("ErrorCode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<ManagedPropertyEvaluationPriority> EvaluationPriority {
            get {
                return this.EvaluationPriorityField;
            }
            set {
                if ((this.EvaluationPriorityField.Equals(value) != true)) {
                    this.EvaluationPriorityField = value;
                    this.RaisePropertyChanged("EvaluationPriority");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> IsGlobalForOperation {
            get {
                return this.IsGlobalForOperationField;
            }
            set {
                if ((this.IsGlobalForOperationField.Equals(value) != true)) {
                    this.IsGlobalForOperationField = value;
                    this.RaisePropertyChanged("IsGlobalForOperation");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> IsPrivate {
            get {
                return this.IsPrivateField;
            }
            set {
                if ((this.IsPrivateField.Equals(value) != true)) {
                    this.IsPrivateField = value;
                    this.RaisePropertyChanged("IsPrivate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LogicalName {
            get {
                return this.LogicalNameField;
            }
            set {
                if ((object.ReferenceEquals(this.LogicalNameField, value) != true)) {
                    this.LogicalNameField = value;
                    this.RaisePropertyChanged("LogicalName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<ManagedPropertyType> ManagedPropertyType {
            get {
                return this.ManagedPropertyTypeField;
            }
            set {
                if ((this.ManagedPropertyTypeField.Equals(value) != true)) {
                    this.ManagedPropertyTypeField = value;
                    this.RaisePropertyChanged("ManagedPropertyType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<ManagedPropertyOperation> Operation {
            get {
                return this.OperationField;
            }
            set {
                if ((this.OperationField.Equals(value) != true)) {
                    this.OperationField = value;
                    this.RaisePropertyChanged("Operation");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=11)]
        public string IntroducedVersion {
            get {
                return this.IntroducedVersionField;
            }
            set {
                if ((object.ReferenceEquals(this.IntroducedVersionField, value) != true)) {
                    this.IntroducedVersionField = value;
                    this.RaisePropertyChanged("IntroducedVersion");
                }
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2011/Contracts", Name="BooleanManagedProperty")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class BooleanManagedProperty : ManagedPropertyboolean {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2011/Metadata", Name="AttributeRequiredLevelManagedProperty")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class AttributeRequiredLevelManagedProperty : ManagedPropertyAttributeRequiredLevel {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2013/Metadata", Name="AttributeTypeDisplayName")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class AttributeTypeDisplayName : ConstantsBase {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2011/Contracts", Name="ManagedPropertyboolean")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BooleanManagedProperty))]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class ManagedPropertyboolean : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool CanBeChangedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ManagedPropertyLogicalNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ValueField;
        
        private System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent;

        [System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool CanBeChanged {
            get {
                return this.CanBeChangedField;
            }
            set {
                if ((this.CanBeChangedField.Equals(value) != true)) {
                    this.CanBeChangedField = value;
                    this.RaisePropertyChanged("CanBeChanged");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ManagedPropertyLogicalName {
            get {
                return this.ManagedPropertyLogicalNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ManagedPropertyLogicalNameField, value) != true)) {
                    this.ManagedPropertyLogicalNameField = value;
                    this.RaisePropertyChanged("ManagedPropertyLogicalName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Value {
            get {
                return this.ValueField;
            }
            set {
                if ((this.ValueField.Equals(value) != true)) {
                    this.ValueField = value;
                    this.RaisePropertyChanged("Value");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler previous = this.PropertyChangedEvent;
                System.ComponentModel.PropertyChangedEventHandler comparand;
                do {
                    comparand = previous;
                    System.ComponentModel.PropertyChangedEventHandler updated = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(comparand, value)));
                    previous = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedEvent, updated, comparand);
                }
                    while ((object.ReferenceEquals(previous, comparand) != true));
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler previous = this.PropertyChangedEvent;
                System.ComponentModel.PropertyChangedEventHandler comparand;
                do {
                    comparand = previous;
                    System.ComponentModel.PropertyChangedEventHandler updated = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(comparand, value)));
                    previous = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedEvent, updated, comparand);
                }
                    while ((object.ReferenceEquals(previous, comparand) != true));
            }
        }

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChangedEvent;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2011/Contracts", Name="ManagedPropertyAttributeRequiredL" +
        "evel")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AttributeRequiredLevelManagedProperty))]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class ManagedPropertyAttributeRequiredLevel : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool CanBeChangedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ManagedPropertyLogicalNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private AttributeRequiredLevel ValueField;
        
        private System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent;

        [System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool CanBeChanged {
            get {
                return this.CanBeChangedField;
            }
            set {
                if ((this.CanBeChangedField.Equals(value) != true)) {
                    this.CanBeChangedField = value;
                    this.RaisePropertyChanged("CanBeChanged");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ManagedPropertyLogicalName {
            get {
                return this.ManagedPropertyLogicalNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ManagedPropertyLogicalNameField, value) != true)) {
                    this.ManagedPropertyLogicalNameField = value;
                    this.RaisePropertyChanged("ManagedPropertyLogicalName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public AttributeRequiredLevel Value {
            get {
                return this.ValueField;
            }
            set {
                if ((this.ValueField.Equals(value) != true)) {
                    this.ValueField = value;
                    this.RaisePropertyChanged("Value");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler previous = this.PropertyChangedEvent;
                System.ComponentModel.PropertyChangedEventHandler comparand;
                do {
                    comparand = previous;
                    System.ComponentModel.PropertyChangedEventHandler updated = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(comparand, value)));
                    previous = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedEvent, updated, comparand);
                }
                    while ((object.ReferenceEquals(previous, comparand) != true));
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler previous = this.PropertyChangedEvent;
                System.ComponentModel.PropertyChangedEventHandler comparand;
                do {
                    comparand = previous;
                    System.ComponentModel.PropertyChangedEventHandler updated = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(comparand, value)));
                    previous = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedEvent, updated, comparand);
                }
                    while ((object.ReferenceEquals(previous, comparand) != true));
            }
        }

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChangedEvent;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AttributeTypeDisplayName))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(StringFormatName))]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2013/Metadata", Name="ConstantsBase")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class ConstantsBase : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ValueField;
        
        private System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent;

        [System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Value {
            get {
                return this.ValueField;
            }
            set {
                if ((object.ReferenceEquals(this.ValueField, value) != true)) {
                    this.ValueField = value;
                    this.RaisePropertyChanged("Value");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler previous = this.PropertyChangedEvent;
                System.ComponentModel.PropertyChangedEventHandler comparand;
                do {
                    comparand = previous;
                    System.ComponentModel.PropertyChangedEventHandler updated = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(comparand, value)));
                    previous = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedEvent, updated, comparand);
                }
                    while ((object.ReferenceEquals(previous, comparand) != true));
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler previous = this.PropertyChangedEvent;
                System.ComponentModel.PropertyChangedEventHandler comparand;
                do {
                    comparand = previous;
                    System.ComponentModel.PropertyChangedEventHandler updated = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(comparand, value)));
                    previous = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedEvent, updated, comparand);
                }
                    while ((object.ReferenceEquals(previous, comparand) != true));
            }
        }

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChangedEvent;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
