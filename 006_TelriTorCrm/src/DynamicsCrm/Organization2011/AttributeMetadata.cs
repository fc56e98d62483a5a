namespace TelriTor.Crm.DynamicsCrm.Organization2011 {

    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AttributeMetadata", Namespace="http://schemas.microsoft.com/xrm/2011/Metadata")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TelriTor.Crm.DynamicsCrm.Organization2011.StatusAttributeMetadata))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TelriTor.Crm.DynamicsCrm.Organization2011.PicklistAttributeMetadata))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TelriTor.Crm.DynamicsCrm.Organization2011.StateAttributeMetadata))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TelriTor.Crm.DynamicsCrm.Organization2011.MultiSelectPicklistAttributeMetadata))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TelriTor.Crm.DynamicsCrm.Organization2011.EntityNameAttributeMetadata))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TelriTor.Crm.DynamicsCrm.Organization2011.EnumAttributeMetadata))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TelriTor.Crm.DynamicsCrm.Organization2011.BigIntAttributeMetadata))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TelriTor.Crm.DynamicsCrm.Organization2011.MoneyAttributeMetadata))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TelriTor.Crm.DynamicsCrm.Organization2011.IntegerAttributeMetadata))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TelriTor.Crm.DynamicsCrm.Organization2011.ManagedPropertyAttributeMetadata))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TelriTor.Crm.DynamicsCrm.Organization2011.DoubleAttributeMetadata))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TelriTor.Crm.DynamicsCrm.Organization2011.StringAttributeMetadata))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TelriTor.Crm.DynamicsCrm.Organization2011.BooleanAttributeMetadata))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TelriTor.Crm.DynamicsCrm.Organization2011.MemoAttributeMetadata))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TelriTor.Crm.DynamicsCrm.Organization2011.LookupAttributeMetadata))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TelriTor.Crm.DynamicsCrm.Organization2011.ImageAttributeMetadata))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TelriTor.Crm.DynamicsCrm.Organization2011.DateTimeAttributeMetadata))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TelriTor.Crm.DynamicsCrm.Organization2011.DecimalAttributeMetadata))]
    public class AttributeMetadata : TelriTor.Crm.DynamicsCrm.Organization2011.MetadataBase {
        
        [System.Runtime.Serialization.OptionalField()]
        private string AttributeOfField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<TelriTor.Crm.DynamicsCrm.Organization2011.AttributeTypeCode> AttributeTypeField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<bool> CanBeSecuredForCreateField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<bool> CanBeSecuredForReadField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<bool> CanBeSecuredForUpdateField;
        
        [System.Runtime.Serialization.OptionalField()]
        private TelriTor.Crm.DynamicsCrm.Organization2011.BooleanManagedProperty CanModifyAdditionalSettingsField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<int> ColumnNumberField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string DeprecatedVersionField;
        
        [System.Runtime.Serialization.OptionalField()]
        private TelriTor.Crm.DynamicsCrm.Organization2011.Label DescriptionField;
        
        [System.Runtime.Serialization.OptionalField()]
        private TelriTor.Crm.DynamicsCrm.Organization2011.Label DisplayNameField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string EntityLogicalNameField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string InheritsFromField;
        
        [System.Runtime.Serialization.OptionalField()]
        private TelriTor.Crm.DynamicsCrm.Organization2011.BooleanManagedProperty IsAuditEnabledField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<bool> IsCustomAttributeField;
        
        [System.Runtime.Serialization.OptionalField()]
        private TelriTor.Crm.DynamicsCrm.Organization2011.BooleanManagedProperty IsCustomizableField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<bool> IsFilterableField;
        
        [System.Runtime.Serialization.OptionalField()]
        private TelriTor.Crm.DynamicsCrm.Organization2011.BooleanManagedProperty IsGlobalFilterEnabledField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<bool> IsManagedField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<bool> IsPrimaryIdField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<bool> IsPrimaryNameField;
        
        [System.Runtime.Serialization.OptionalField()]
        private TelriTor.Crm.DynamicsCrm.Organization2011.BooleanManagedProperty IsRenameableField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<bool> IsRetrievableField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<bool> IsSearchableField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<bool> IsSecuredField;
        
        [System.Runtime.Serialization.OptionalField()]
        private TelriTor.Crm.DynamicsCrm.Organization2011.BooleanManagedProperty IsSortableEnabledField;
        
        [System.Runtime.Serialization.OptionalField()]
        private TelriTor.Crm.DynamicsCrm.Organization2011.BooleanManagedProperty IsValidForAdvancedFindField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<bool> IsValidForCreateField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<bool> IsValidForReadField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<bool> IsValidForUpdateField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<System.Guid> LinkedAttributeIdField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string LogicalNameField;
        
        [System.Runtime.Serialization.OptionalField()]
        private TelriTor.Crm.DynamicsCrm.Organization2011.AttributeRequiredLevelManagedProperty RequiredLevelField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string SchemaNameField;
        
        [System.Runtime.Serialization.OptionalField()]
        private TelriTor.Crm.DynamicsCrm.Organization2011.AttributeTypeDisplayName AttributeTypeNameField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string IntroducedVersionField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<bool> IsLogicalField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<int> SourceTypeField;

        public AttributeMetadata() {
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AttributeOf {
            get {
                return this.AttributeOfField;
            }
            set {
                if ((object.ReferenceEquals(this.AttributeOfField, value) != true)) {
                    this.AttributeOfField = value;
                    this.RaisePropertyChanged(A.a.dr(114871));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<TelriTor.Crm.DynamicsCrm.Organization2011.AttributeTypeCode> AttributeType {
            get {
                return this.AttributeTypeField;
            }
            set {
                if ((this.AttributeTypeField.Equals(value) != true)) {
                    this.AttributeTypeField = value;
                    this.RaisePropertyChanged(A.a.dr(54854));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> CanBeSecuredForCreate {
            get {
                return this.CanBeSecuredForCreateField;
            }
            set {
                if ((this.CanBeSecuredForCreateField.Equals(value) != true)) {
                    this.CanBeSecuredForCreateField = value;
                    this.RaisePropertyChanged(A.a.dr(114894));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> CanBeSecuredForRead {
            get {
                return this.CanBeSecuredForReadField;
            }
            set {
                if ((this.CanBeSecuredForReadField.Equals(value) != true)) {
                    this.CanBeSecuredForReadField = value;
                    this.RaisePropertyChanged(A.a.dr(114937));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> CanBeSecuredForUpdate {
            get {
                return this.CanBeSecuredForUpdateField;
            }
            set {
                if ((this.CanBeSecuredForUpdateField.Equals(value) != true)) {
                    this.CanBeSecuredForUpdateField = value;
                    this.RaisePropertyChanged(A.a.dr(114976));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TelriTor.Crm.DynamicsCrm.Organization2011.BooleanManagedProperty CanModifyAdditionalSettings {
            get {
                return this.CanModifyAdditionalSettingsField;
            }
            set {
                if ((object.ReferenceEquals(this.CanModifyAdditionalSettingsField, value) != true)) {
                    this.CanModifyAdditionalSettingsField = value;
                    this.RaisePropertyChanged(A.a.dr(115019));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> ColumnNumber {
            get {
                return this.ColumnNumberField;
            }
            set {
                if ((this.ColumnNumberField.Equals(value) != true)) {
                    this.ColumnNumberField = value;
                    this.RaisePropertyChanged(A.a.dr(115074));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DeprecatedVersion {
            get {
                return this.DeprecatedVersionField;
            }
            set {
                if ((object.ReferenceEquals(this.DeprecatedVersionField, value) != true)) {
                    this.DeprecatedVersionField = value;
                    this.RaisePropertyChanged(A.a.dr(115099));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TelriTor.Crm.DynamicsCrm.Organization2011.Label Description {
            get {
                return this.DescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.DescriptionField, value) != true)) {
                    this.DescriptionField = value;
                    this.RaisePropertyChanged(A.a.dr(53813));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TelriTor.Crm.DynamicsCrm.Organization2011.Label DisplayName {
            get {
                return this.DisplayNameField;
            }
            set {
                if ((object.ReferenceEquals(this.DisplayNameField, value) != true)) {
                    this.DisplayNameField = value;
                    this.RaisePropertyChanged(A.a.dr(115134));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string EntityLogicalName {
            get {
                return this.EntityLogicalNameField;
            }
            set {
                if ((object.ReferenceEquals(this.EntityLogicalNameField, value) != true)) {
                    this.EntityLogicalNameField = value;
                    this.RaisePropertyChanged(A.a.dr(115157));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string InheritsFrom {
            get {
                return this.InheritsFromField;
            }
            set {
                if ((object.ReferenceEquals(this.InheritsFromField, value) != true)) {
                    this.InheritsFromField = value;
                    this.RaisePropertyChanged(A.a.dr(115192));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TelriTor.Crm.DynamicsCrm.Organization2011.BooleanManagedProperty IsAuditEnabled {
            get {
                return this.IsAuditEnabledField;
            }
            set {
                if ((object.ReferenceEquals(this.IsAuditEnabledField, value) != true)) {
                    this.IsAuditEnabledField = value;
                    this.RaisePropertyChanged(A.a.dr(115217));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> IsCustomAttribute {
            get {
                return this.IsCustomAttributeField;
            }
            set {
                if ((this.IsCustomAttributeField.Equals(value) != true)) {
                    this.IsCustomAttributeField = value;
                    this.RaisePropertyChanged(A.a.dr(115246));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TelriTor.Crm.DynamicsCrm.Organization2011.BooleanManagedProperty IsCustomizable {
            get {
                return this.IsCustomizableField;
            }
            set {
                if ((object.ReferenceEquals(this.IsCustomizableField, value) != true)) {
                    this.IsCustomizableField = value;
                    this.RaisePropertyChanged(A.a.dr(115281));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> IsFilterable {
            get {
                return this.IsFilterableField;
            }
            set {
                if ((this.IsFilterableField.Equals(value) != true)) {
                    this.IsFilterableField = value;
                    this.RaisePropertyChanged(A.a.dr(115310));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TelriTor.Crm.DynamicsCrm.Organization2011.BooleanManagedProperty IsGlobalFilterEnabled {
            get {
                return this.IsGlobalFilterEnabledField;
            }
            set {
                if ((object.ReferenceEquals(this.IsGlobalFilterEnabledField, value) != true)) {
                    this.IsGlobalFilterEnabledField = value;
                    this.RaisePropertyChanged(A.a.dr(115335));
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
                    this.RaisePropertyChanged(A.a.dr(114806));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> IsPrimaryId {
            get {
                return this.IsPrimaryIdField;
            }
            set {
                if ((this.IsPrimaryIdField.Equals(value) != true)) {
                    this.IsPrimaryIdField = value;
                    this.RaisePropertyChanged(A.a.dr(115378));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> IsPrimaryName {
            get {
                return this.IsPrimaryNameField;
            }
            set {
                if ((this.IsPrimaryNameField.Equals(value) != true)) {
                    this.IsPrimaryNameField = value;
                    this.RaisePropertyChanged(A.a.dr(115401));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TelriTor.Crm.DynamicsCrm.Organization2011.BooleanManagedProperty IsRenameable {
            get {
                return this.IsRenameableField;
            }
            set {
                if ((object.ReferenceEquals(this.IsRenameableField, value) != true)) {
                    this.IsRenameableField = value;
                    this.RaisePropertyChanged(A.a.dr(115428));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> IsRetrievable {
            get {
                return this.IsRetrievableField;
            }
            set {
                if ((this.IsRetrievableField.Equals(value) != true)) {
                    this.IsRetrievableField = value;
                    this.RaisePropertyChanged(A.a.dr(115453));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> IsSearchable {
            get {
                return this.IsSearchableField;
            }
            set {
                if ((this.IsSearchableField.Equals(value) != true)) {
                    this.IsSearchableField = value;
                    this.RaisePropertyChanged(A.a.dr(115480));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> IsSecured {
            get {
                return this.IsSecuredField;
            }
            set {
                if ((this.IsSecuredField.Equals(value) != true)) {
                    this.IsSecuredField = value;
                    this.RaisePropertyChanged(A.a.dr(115505));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TelriTor.Crm.DynamicsCrm.Organization2011.BooleanManagedProperty IsSortableEnabled {
            get {
                return this.IsSortableEnabledField;
            }
            set {
                if ((object.ReferenceEquals(this.IsSortableEnabledField, value) != true)) {
                    this.IsSortableEnabledField = value;
                    this.RaisePropertyChanged(A.a.dr(115524));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TelriTor.Crm.DynamicsCrm.Organization2011.BooleanManagedProperty IsValidForAdvancedFind {
            get {
                return this.IsValidForAdvancedFindField;
            }
            set {
                if ((object.ReferenceEquals(this.IsValidForAdvancedFindField, value) != true)) {
                    this.IsValidForAdvancedFindField = value;
                    this.RaisePropertyChanged(A.a.dr(115559));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> IsValidForCreate {
            get {
                return this.IsValidForCreateField;
            }
            set {
                if ((this.IsValidForCreateField.Equals(value) != true)) {
                    this.IsValidForCreateField = value;
                    this.RaisePropertyChanged(A.a.dr(115604));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> IsValidForRead {
            get {
                return this.IsValidForReadField;
            }
            set {
                if ((this.IsValidForReadField.Equals(value) != true)) {
                    this.IsValidForReadField = value;
                    this.RaisePropertyChanged(A.a.dr(115637));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> IsValidForUpdate {
            get {
                return this.IsValidForUpdateField;
            }
            set {
                if ((this.IsValidForUpdateField.Equals(value) != true)) {
                    this.IsValidForUpdateField = value;
                    this.RaisePropertyChanged(A.a.dr(115666));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.Guid> LinkedAttributeId {
            get {
                return this.LinkedAttributeIdField;
            }
            set {
                if ((this.LinkedAttributeIdField.Equals(value) != true)) {
                    this.LinkedAttributeIdField = value;
                    this.RaisePropertyChanged(A.a.dr(115699));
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
                    this.RaisePropertyChanged(A.a.dr(56832));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TelriTor.Crm.DynamicsCrm.Organization2011.AttributeRequiredLevelManagedProperty RequiredLevel {
            get {
                return this.RequiredLevelField;
            }
            set {
                if ((object.ReferenceEquals(this.RequiredLevelField, value) != true)) {
                    this.RequiredLevelField = value;
                    this.RaisePropertyChanged(A.a.dr(115734));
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
                    this.RaisePropertyChanged(A.a.dr(114512));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=33)]
        public TelriTor.Crm.DynamicsCrm.Organization2011.AttributeTypeDisplayName AttributeTypeName {
            get {
                return this.AttributeTypeNameField;
            }
            set {
                if ((object.ReferenceEquals(this.AttributeTypeNameField, value) != true)) {
                    this.AttributeTypeNameField = value;
                    this.RaisePropertyChanged(A.a.dr(115761));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=34)]
        public string IntroducedVersion {
            get {
                return this.IntroducedVersionField;
            }
            set {
                if ((object.ReferenceEquals(this.IntroducedVersionField, value) != true)) {
                    this.IntroducedVersionField = value;
                    this.RaisePropertyChanged(A.a.dr(115796));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=35)]
        public System.Nullable<bool> IsLogical {
            get {
                return this.IsLogicalField;
            }
            set {
                if ((this.IsLogicalField.Equals(value) != true)) {
                    this.IsLogicalField = value;
                    this.RaisePropertyChanged(A.a.dr(115831));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=36)]
        public System.Nullable<int> SourceType {
            get {
                return this.SourceTypeField;
            }
            set {
                if ((this.SourceTypeField.Equals(value) != true)) {
                    this.SourceTypeField = value;
                    this.RaisePropertyChanged(A.a.dr(115850));
                }
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="EntityKeyMetadata", Namespace="http://schemas.microsoft.com/xrm/7.1/Metadata")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(string[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TelriTor.Crm.DynamicsCrm.Organization2011.Label))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TelriTor.Crm.DynamicsCrm.Organization2011.AliasedValue))]
    public sealed class EntityKeyMetadata : TelriTor.Crm.DynamicsCrm.Organization2011.MetadataBase {
        
        [System.Runtime.Serialization.OptionalField()]
        private TelriTor.Crm.DynamicsCrm.Organization2011.Label DisplayNameField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string[] KeyAttributesField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string LogicalNameField;

        public EntityKeyMetadata() {
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public TelriTor.Crm.DynamicsCrm.Organization2011.Label DisplayName {
            get {
                return this.DisplayNameField;
            }
            set {
                if ((object.ReferenceEquals(this.DisplayNameField, value) != true)) {
                    this.DisplayNameField = value;
                    this.RaisePropertyChanged(A.a.dr(115134));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string[] KeyAttributes {
            get {
                return this.KeyAttributesField;
            }
            set {
                if ((object.ReferenceEquals(this.KeyAttributesField, value) != true)) {
                    this.KeyAttributesField = value;
                    this.RaisePropertyChanged(A.a.dr(115871));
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
                    this.RaisePropertyChanged(A.a.dr(56832));
                }
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="OptionSetMetadataBase", Namespace="http://schemas.microsoft.com/xrm/2011/Metadata")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TelriTor.Crm.DynamicsCrm.Organization2011.BooleanOptionSetMetadata))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TelriTor.Crm.DynamicsCrm.Organization2011.OptionSetMetadata))]
    public class OptionSetMetadataBase : TelriTor.Crm.DynamicsCrm.Organization2011.MetadataBase {
        
        [System.Runtime.Serialization.OptionalField()]
        private TelriTor.Crm.DynamicsCrm.Organization2011.Label DescriptionField;
        
        [System.Runtime.Serialization.OptionalField()]
        private TelriTor.Crm.DynamicsCrm.Organization2011.Label DisplayNameField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<bool> IsCustomOptionSetField;
        
        [System.Runtime.Serialization.OptionalField()]
        private TelriTor.Crm.DynamicsCrm.Organization2011.BooleanManagedProperty IsCustomizableField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<bool> IsGlobalField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<bool> IsManagedField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string NameField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<TelriTor.Crm.DynamicsCrm.Organization2011.OptionSetType> OptionSetTypeField;
        
        [System.Runtime.Serialization.OptionalField()]
        private string IntroducedVersionField;

        public OptionSetMetadataBase() {
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TelriTor.Crm.DynamicsCrm.Organization2011.Label Description {
            get {
                return this.DescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.DescriptionField, value) != true)) {
                    this.DescriptionField = value;
                    this.RaisePropertyChanged(A.a.dr(53813));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TelriTor.Crm.DynamicsCrm.Organization2011.Label DisplayName {
            get {
                return this.DisplayNameField;
            }
            set {
                if ((object.ReferenceEquals(this.DisplayNameField, value) != true)) {
                    this.DisplayNameField = value;
                    this.RaisePropertyChanged(A.a.dr(115134));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> IsCustomOptionSet {
            get {
                return this.IsCustomOptionSetField;
            }
            set {
                if ((this.IsCustomOptionSetField.Equals(value) != true)) {
                    this.IsCustomOptionSetField = value;
                    this.RaisePropertyChanged(A.a.dr(115950));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TelriTor.Crm.DynamicsCrm.Organization2011.BooleanManagedProperty IsCustomizable {
            get {
                return this.IsCustomizableField;
            }
            set {
                if ((object.ReferenceEquals(this.IsCustomizableField, value) != true)) {
                    this.IsCustomizableField = value;
                    this.RaisePropertyChanged(A.a.dr(115281));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> IsGlobal {
            get {
                return this.IsGlobalField;
            }
            set {
                if ((this.IsGlobalField.Equals(value) != true)) {
                    this.IsGlobalField = value;
                    this.RaisePropertyChanged(A.a.dr(115985));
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
                    this.RaisePropertyChanged(A.a.dr(114806));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                if ((object.ReferenceEquals(this.NameField, value) != true)) {
                    this.NameField = value;
                    this.RaisePropertyChanged(A.a.dr(114729));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<TelriTor.Crm.DynamicsCrm.Organization2011.OptionSetType> OptionSetType {
            get {
                return this.OptionSetTypeField;
            }
            set {
                if ((this.OptionSetTypeField.Equals(value) != true)) {
                    this.OptionSetTypeField = value;
                    this.RaisePropertyChanged(A.a.dr(116002));
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=8)]
        public string IntroducedVersion {
            get {
                return this.IntroducedVersionField;
            }
            set {
                if ((object.ReferenceEquals(this.IntroducedVersionField, value) != true)) {
                    this.IntroducedVersionField = value;
                    this.RaisePropertyChanged(A.a.dr(115796));
                }
            }
        }
    }
}
