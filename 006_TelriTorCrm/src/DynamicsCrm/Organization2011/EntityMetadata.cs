namespace TelriTor.Crm.DynamicsCrm.Organization2011 {
    using System.Runtime.Serialization;
    
    
    /// <summary>
    /// The metadata that defines an entity or table.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Serializable()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2011/Metadata", Name="EntityMetadata")]
    public class EntityMetadata : MetadataBase {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int? ActivityTypeMaskField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private AttributeMetadata[] AttributesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private TelriTor.Crm.DynamicsCrm.Organization2011.EntityKeyMetadata[] KeysField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool? AutoCreateAccessTeamsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool? AutoRouteToOwnerQueueField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private BooleanManagedProperty CanBeInManyToManyField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private BooleanManagedProperty CanBePrimaryEntityInRelationshipField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private BooleanManagedProperty CanBeRelatedEntityInRelationshipField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private BooleanManagedProperty CanChangeTrackingBeEnabledField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private BooleanManagedProperty CanCreateAttributesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private BooleanManagedProperty CanCreateChartsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private BooleanManagedProperty CanCreateFormsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private BooleanManagedProperty CanCreateViewsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private BooleanManagedProperty CanEnableSyncToExternalSearchIndexField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private BooleanManagedProperty CanModifyAdditionalSettingsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool? CanTriggerWorkflowField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool? ChangeTrackingEnabledField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Label DescriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Label DisplayCollectionNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Label DisplayNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool? EnforceStateTransitionsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string IconLargeNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string IconMediumNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string IconSmallNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool? IsAIRUpdatedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool? IsActivityField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool? IsActivityPartyField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private BooleanManagedProperty IsAuditEnabledField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool? IsAvailableOfflineField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool? IsBusinessProcessEnabledField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool? IsChildEntityField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private BooleanManagedProperty IsConnectionsEnabledField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool? IsCustomEntityField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private BooleanManagedProperty IsCustomizableField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool? IsDocumentManagementEnabledField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool? IsDocumentRecommendationsEnabledField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private BooleanManagedProperty IsDuplicateDetectionEnabledField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool? IsEnabledForChartsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool? IsEnabledForTraceField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool? IsImportableField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool? IsInteractionCentricEnabledField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool? IsIntersectField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool? IsKnowledgeManagementEnabledField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private BooleanManagedProperty IsMailMergeEnabledField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool? IsManagedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private BooleanManagedProperty IsMappableField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool? IsOneNoteIntegrationEnabledField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool? IsQuickCreateEnabledField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private BooleanManagedProperty IsReadOnlyInMobileClientField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool? IsReadingPaneEnabledField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private BooleanManagedProperty IsRenameableField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool? IsStateModelAwareField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool? IsValidForAdvancedFindField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private BooleanManagedProperty IsValidForQueueField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private BooleanManagedProperty IsVisibleInMobileField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private BooleanManagedProperty IsVisibleInMobileClientField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LogicalNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ManyToManyRelationshipMetadata[] ManyToManyRelationshipsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private OneToManyRelationshipMetadata[] ManyToOneRelationshipsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int? ObjectTypeCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private OneToManyRelationshipMetadata[] OneToManyRelationshipsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private TelriTor.Crm.DynamicsCrm.Organization2011.OwnershipTypes? OwnershipTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PrimaryIdAttributeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PrimaryNameAttributeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private TelriTor.Crm.DynamicsCrm.Organization2011.SecurityPrivilegeMetadata[] PrivilegesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string RecurrenceBaseEntityLogicalNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ReportViewNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SchemaNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool? SyncToExternalSearchIndexField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string IntroducedVersionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PrimaryImageAttributeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private BooleanManagedProperty CanChangeHierarchicalRelationshipField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EntityHelpUrlField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool? EntityHelpUrlEnabledField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CollectionSchemaNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EntityColorField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool? IsOptimisticConcurrencyEnabledField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LogicalCollectionNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int? DaysSinceRecordLastModifiedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EntitySetNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool? IsEnabledForExternalChannelsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private BooleanManagedProperty IsOfflineInMobileClientField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool? IsPrivateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool? IsSLAEnabledField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MobileOfflineFiltersField;
        
        public EntityMetadata() {
        }

        /// <summary>
        /// Optional  Int32 field that indicates whether the entity may, or must be an activity
        /// type entity.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? ActivityTypeMask {
            get {
                return this.ActivityTypeMaskField;
            }
            set {
                if ((this.ActivityTypeMaskField.Equals(value) != true)) {
                    this.ActivityTypeMaskField = value;
                    this.RaisePropertyChanged("ActivityTypeMask");
                }
            }
        }
        
        /// <summary>
        /// Array of AttributeMetadata or classes derived from AttributeMetadata for each attribute
        /// in the entity.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public AttributeMetadata[] Attributes {
            get {
                return this.AttributesField;
            }
            set {
                if ((object.ReferenceEquals(this.AttributesField, value) != true)) {
                    this.AttributesField = value;
                    this.RaisePropertyChanged("Attributes");
                }
            }
        }
        
        /// <summary>
        /// Optional array of EntityKeyMetadata for the alternate keys for the entity.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=76)]
        public TelriTor.Crm.DynamicsCrm.Organization2011.EntityKeyMetadata[] Keys {
            get {
                return this.KeysField;
            }
            set {
                if ((object.ReferenceEquals(this.KeysField, value) != true)) {
                    this.KeysField = value;
                    this.RaisePropertyChanged("Keys");
                }
            }
        }
        
        /// <summary>
        /// Optional Boolean field that indicates whether access teams are automatically created
        /// when this entity record is created.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool? AutoCreateAccessTeams {
            get {
                return this.AutoCreateAccessTeamsField;
            }
            set {
                if ((this.AutoCreateAccessTeamsField.Equals(value) != true)) {
                    this.AutoCreateAccessTeamsField = value;
                    this.RaisePropertyChanged("AutoCreateAccessTeams");
                }
            }
        }
        
        /// <summary>
        /// Optional Boolean field that indicates whether records of this entity are routed
        /// automatically to their owner's queue.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool? AutoRouteToOwnerQueue {
            get {
                return this.AutoRouteToOwnerQueueField;
            }
            set {
                if ((this.AutoRouteToOwnerQueueField.Equals(value) != true)) {
                    this.AutoRouteToOwnerQueueField = value;
                    this.RaisePropertyChanged("AutoRouteToOwnerQueue");
                }
            }
        }
        
        /// <summary>
        /// Optional BooleanManagedProperty field that determines if this entity can be included in a many to many relationship.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BooleanManagedProperty CanBeInManyToMany {
            get {
                return this.CanBeInManyToManyField;
            }
            set {
                if ((object.ReferenceEquals(this.CanBeInManyToManyField, value) != true)) {
                    this.CanBeInManyToManyField = value;
                    this.RaisePropertyChanged("CanBeInManyToMany");
                }
            }
        }
        
        /// <summary>
        /// Optional BooleanManagedProperty field that determines if this entity can take part
        /// as the primary entity in a one to many relationship.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BooleanManagedProperty CanBePrimaryEntityInRelationship {
            get {
                return this.CanBePrimaryEntityInRelationshipField;
            }
            set {
                if ((object.ReferenceEquals(this.CanBePrimaryEntityInRelationshipField, value) != true)) {
                    this.CanBePrimaryEntityInRelationshipField = value;
                    this.RaisePropertyChanged("CanBePrimaryEntityInRelationship");
                }
            }
        }
        
        /// <summary>
        /// Optional BooleanManagedProperty field that determines if this entity can take part
        /// as the related entity in a one to many relationship.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BooleanManagedProperty CanBeRelatedEntityInRelationship {
            get {
                return this.CanBeRelatedEntityInRelationshipField;
            }
            set {
                if ((object.ReferenceEquals(this.CanBeRelatedEntityInRelationshipField, value) != true)) {
                    this.CanBeRelatedEntityInRelationshipField = value;
                    this.RaisePropertyChanged("CanBeRelatedEntityInRelationship");
                }
            }
        }
        
        /// <summary>
        /// Optional BooleanManagedProperty field that determines if change tracking enabled
        /// property can be changed.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BooleanManagedProperty CanChangeTrackingBeEnabled {
            get {
                return this.CanChangeTrackingBeEnabledField;
            }
            set {
                if ((object.ReferenceEquals(this.CanChangeTrackingBeEnabledField, value) != true)) {
                    this.CanChangeTrackingBeEnabledField = value;
                    this.RaisePropertyChanged("CanChangeTrackingBeEnabled");
                }
            }
        }
        
        /// <summary>
        /// Optional BooleanManagedProperty field that determines if a custom attribute can be
        /// created for this entity.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BooleanManagedProperty CanCreateAttributes {
            get {
                return this.CanCreateAttributesField;
            }
            set {
                if ((object.ReferenceEquals(this.CanCreateAttributesField, value) != true)) {
                    this.CanCreateAttributesField = value;
                    this.RaisePropertyChanged("CanCreateAttributes");
                }
            }
        }
        
        /// <summary>
        /// Optional BooleanManagedProperty field that determines if a custom chart can be created
        /// for this entity.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BooleanManagedProperty CanCreateCharts {
            get {
                return this.CanCreateChartsField;
            }
            set {
                if ((object.ReferenceEquals(this.CanCreateChartsField, value) != true)) {
                    this.CanCreateChartsField = value;
                    this.RaisePropertyChanged("CanCreateCharts");
                }
            }
        }
        
        /// <summary>
        /// Optional BooleanManagedProperty field that determines if a Form can be created for
        /// this entity.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BooleanManagedProperty CanCreateForms {
            get {
                return this.CanCreateFormsField;
            }
            set {
                if ((object.ReferenceEquals(this.CanCreateFormsField, value) != true)) {
                    this.CanCreateFormsField = value;
                    this.RaisePropertyChanged("CanCreateForms");
                }
            }
        }
        
        /// <summary>
        /// Optional BooleanManagedProperty field that determines if a new view can be created
        /// for this entity.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BooleanManagedProperty CanCreateViews {
            get {
                return this.CanCreateViewsField;
            }
            set {
                if ((object.ReferenceEquals(this.CanCreateViewsField, value) != true)) {
                    this.CanCreateViewsField = value;
                    this.RaisePropertyChanged("CanCreateViews");
                }
            }
        }
        
        /// <summary>
        /// Optional BooleanManagedProperty field that determines if this entity supports sync
        /// to the external search index.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BooleanManagedProperty CanEnableSyncToExternalSearchIndex {
            get {
                return this.CanEnableSyncToExternalSearchIndexField;
            }
            set {
                if ((object.ReferenceEquals(this.CanEnableSyncToExternalSearchIndexField, value) != true)) {
                    this.CanEnableSyncToExternalSearchIndexField = value;
                    this.RaisePropertyChanged("CanEnableSyncToExternalSearchIndex");
                }
            }
        }
        
        /// <summary>
        /// Optional BooleanManagedProperty field that determines if any additional settings
        /// can be changed for this entity.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BooleanManagedProperty CanModifyAdditionalSettings {
            get {
                return this.CanModifyAdditionalSettingsField;
            }
            set {
                if ((object.ReferenceEquals(this.CanModifyAdditionalSettingsField, value) != true)) {
                    this.CanModifyAdditionalSettingsField = value;
                    this.RaisePropertyChanged("CanModifyAdditionalSettings");
                }
            }
        }
        
        /// <summary>
        /// Optional Boolean field that determines if this entity definition can be used to
        /// expose workflows.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool? CanTriggerWorkflow {
            get {
                return this.CanTriggerWorkflowField;
            }
            set {
                if ((this.CanTriggerWorkflowField.Equals(value) != true)) {
                    this.CanTriggerWorkflowField = value;
                    this.RaisePropertyChanged("CanTriggerWorkflow");
                }
            }
        }
        
        /// <summary>
        /// Optional Boolean field that determines if change tracking is enabled for this entity.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool? ChangeTrackingEnabled {
            get {
                return this.ChangeTrackingEnabledField;
            }
            set {
                if ((this.ChangeTrackingEnabledField.Equals(value) != true)) {
                    this.ChangeTrackingEnabledField = value;
                    this.RaisePropertyChanged("ChangeTrackingEnabled");
                }
            }
        }
        
        /// <summary>
        /// Optional Label field that contains the description for this entity.
        /// </summary>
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
        
        /// <summary>
        /// Optional Label field that contains the display collection name for this entity.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Label DisplayCollectionName {
            get {
                return this.DisplayCollectionNameField;
            }
            set {
                if ((object.ReferenceEquals(this.DisplayCollectionNameField, value) != true)) {
                    this.DisplayCollectionNameField = value;
                    this.RaisePropertyChanged("DisplayCollectionName");
                }
            }
        }
        
        /// <summary>
        /// Optional Label field that contains the display name of this entity.
        /// </summary>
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
        
        /// <summary>
        /// Optional Boolean field that determines if enforcement of state (active/inactive)
        /// payload validations are to be bypassed.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool? EnforceStateTransitions {
            get {
                return this.EnforceStateTransitionsField;
            }
            set {
                if ((this.EnforceStateTransitionsField.Equals(value) != true)) {
                    this.EnforceStateTransitionsField = value;
                    this.RaisePropertyChanged("EnforceStateTransitions");
                }
            }
        }
        
        /// <summary>
        /// Optional  String field that contains the relative path to the 32x32 icon for this
        /// entity.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string IconLargeName {
            get {
                return this.IconLargeNameField;
            }
            set {
                if ((object.ReferenceEquals(this.IconLargeNameField, value) != true)) {
                    this.IconLargeNameField = value;
                    this.RaisePropertyChanged("IconLargeName");
                }
            }
        }
        
        /// <summary>
        /// Optional  String field that contains the relative path to the 16x16 icon for this
        /// entity.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string IconMediumName {
            get {
                return this.IconMediumNameField;
            }
            set {
                if ((object.ReferenceEquals(this.IconMediumNameField, value) != true)) {
                    this.IconMediumNameField = value;
                    this.RaisePropertyChanged("IconMediumName");
                }
            }
        }
        
        /// <summary>
        /// Optional  String field that contains the path to the 10x10 icon for this entity.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string IconSmallName {
            get {
                return this.IconSmallNameField;
            }
            set {
                if ((object.ReferenceEquals(this.IconSmallNameField, value) != true)) {
                    this.IconSmallNameField = value;
                    this.RaisePropertyChanged("IconSmallName");
                }
            }
        }
        
        /// <summary>
        /// Optional Boolean field that determines whether this entity is just updated flag set
        /// to be picked by the AIR.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool? IsAIRUpdated {
            get {
                return this.IsAIRUpdatedField;
            }
            set {
                if ((this.IsAIRUpdatedField.Equals(value) != true)) {
                    this.IsAIRUpdatedField = value;
                    this.RaisePropertyChanged("IsAIRUpdated");
                }
            }
        }
        
        /// <summary>
        /// Optional Boolean field that determines whether this entity is an activity entity.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool? IsActivity {
            get {
                return this.IsActivityField;
            }
            set {
                if ((this.IsActivityField.Equals(value) != true)) {
                    this.IsActivityField = value;
                    this.RaisePropertyChanged("IsActivity");
                }
            }
        }
        
        /// <summary>
        /// Optional Boolean field that determines whether this entity is activity party entity.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool? IsActivityParty {
            get {
                return this.IsActivityPartyField;
            }
            set {
                if ((this.IsActivityPartyField.Equals(value) != true)) {
                    this.IsActivityPartyField = value;
                    this.RaisePropertyChanged("IsActivityParty");
                }
            }
        }
        
        /// <summary>
        /// Optional BooleanManagedProperty field that determines whether audit is enabled for
        /// this entity.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BooleanManagedProperty IsAuditEnabled {
            get {
                return this.IsAuditEnabledField;
            }
            set {
                if ((object.ReferenceEquals(this.IsAuditEnabledField, value) != true)) {
                    this.IsAuditEnabledField = value;
                    this.RaisePropertyChanged("IsAuditEnabled");
                }
            }
        }
        
        /// <summary>
        /// Optional Boolean field that determines whether this entity is available offline.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool? IsAvailableOffline {
            get {
                return this.IsAvailableOfflineField;
            }
            set {
                if ((this.IsAvailableOfflineField.Equals(value) != true)) {
                    this.IsAvailableOfflineField = value;
                    this.RaisePropertyChanged("IsAvailableOffline");
                }
            }
        }
        
        /// <summary>
        /// Optional Boolean field that determines whether this entity is enabled for business
        /// processflow display.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool? IsBusinessProcessEnabled {
            get {
                return this.IsBusinessProcessEnabledField;
            }
            set {
                if ((this.IsBusinessProcessEnabledField.Equals(value) != true)) {
                    this.IsBusinessProcessEnabledField = value;
                    this.RaisePropertyChanged("IsBusinessProcessEnabled");
                }
            }
        }
        
        /// <summary>
        /// Optional Boolean field that determines whether this entity is a child entity.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool? IsChildEntity {
            get {
                return this.IsChildEntityField;
            }
            set {
                if ((this.IsChildEntityField.Equals(value) != true)) {
                    this.IsChildEntityField = value;
                    this.RaisePropertyChanged("IsChildEntity");
                }
            }
        }
        
        /// <summary>
        /// Optional BooleanManagedProperty field that determines whether this entity supports
        /// connections.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BooleanManagedProperty IsConnectionsEnabled {
            get {
                return this.IsConnectionsEnabledField;
            }
            set {
                if ((object.ReferenceEquals(this.IsConnectionsEnabledField, value) != true)) {
                    this.IsConnectionsEnabledField = value;
                    this.RaisePropertyChanged("IsConnectionsEnabled");
                }
            }
        }
        
        /// <summary>
        /// Optional Boolean field that determines whether this entity is a custom entity.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool? IsCustomEntity {
            get {
                return this.IsCustomEntityField;
            }
            set {
                if ((this.IsCustomEntityField.Equals(value) != true)) {
                    this.IsCustomEntityField = value;
                    this.RaisePropertyChanged("IsCustomEntity");
                }
            }
        }
        
        /// <summary>
        /// Optional BooleanManagedProperty field that determines whether this entity definition
        /// can be customized.
        /// </summary>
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
        
        /// <summary>
        /// Optional Boolean field that determines whether this entity is enabled for Document
        /// Management.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool? IsDocumentManagementEnabled {
            get {
                return this.IsDocumentManagementEnabledField;
            }
            set {
                if ((this.IsDocumentManagementEnabledField.Equals(value) != true)) {
                    this.IsDocumentManagementEnabledField = value;
                    this.RaisePropertyChanged("IsDocumentManagementEnabled");
                }
            }
        }
        
        /// <summary>
        /// Optional Boolean field that determines whether document recommendations are enabled
        /// for this entity.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool? IsDocumentRecommendationsEnabled {
            get {
                return this.IsDocumentRecommendationsEnabledField;
            }
            set {
                if ((this.IsDocumentRecommendationsEnabledField.Equals(value) != true)) {
                    this.IsDocumentRecommendationsEnabledField = value;
                    this.RaisePropertyChanged("IsDocumentRecommendationsEnabled");
                }
            }
        }
        
        /// <summary>
        /// Optional BooleanManagedProperty field that determines whether duplicate detection
        /// is enabled for this entity.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BooleanManagedProperty IsDuplicateDetectionEnabled {
            get {
                return this.IsDuplicateDetectionEnabledField;
            }
            set {
                if ((object.ReferenceEquals(this.IsDuplicateDetectionEnabledField, value) != true)) {
                    this.IsDuplicateDetectionEnabledField = value;
                    this.RaisePropertyChanged("IsDuplicateDetectionEnabled");
                }
            }
        }
        
        /// <summary>
        /// Optional Boolean field that determines whether this entity is enabled for charts.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool? IsEnabledForCharts {
            get {
                return this.IsEnabledForChartsField;
            }
            set {
                if ((this.IsEnabledForChartsField.Equals(value) != true)) {
                    this.IsEnabledForChartsField = value;
                    this.RaisePropertyChanged("IsEnabledForCharts");
                }
            }
        }
        
        /// <summary>
        /// Optional Boolean field that determines whether this entity is enabled for trace
        /// logging.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool? IsEnabledForTrace {
            get {
                return this.IsEnabledForTraceField;
            }
            set {
                if ((this.IsEnabledForTraceField.Equals(value) != true)) {
                    this.IsEnabledForTraceField = value;
                    this.RaisePropertyChanged("IsEnabledForTrace");
                }
            }
        }
        
        /// <summary>
        /// Optional Boolean field that determines if this entity can be imported.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool? IsImportable {
            get {
                return this.IsImportableField;
            }
            set {
                if ((this.IsImportableField.Equals(value) != true)) {
                    this.IsImportableField = value;
                    this.RaisePropertyChanged("IsImportable");
                }
            }
        }
        
        /// <summary>
        /// Optional Boolean field that determines whether this entity is interaction centric
        /// enabled.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool? IsInteractionCentricEnabled {
            get {
                return this.IsInteractionCentricEnabledField;
            }
            set {
                if ((this.IsInteractionCentricEnabledField.Equals(value) != true)) {
                    this.IsInteractionCentricEnabledField = value;
                    this.RaisePropertyChanged("IsInteractionCentricEnabled");
                }
            }
        }
        
        /// <summary>
        /// Optional Boolean field that determines whether this entity is an intersect entity.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool? IsIntersect {
            get {
                return this.IsIntersectField;
            }
            set {
                if ((this.IsIntersectField.Equals(value) != true)) {
                    this.IsIntersectField = value;
                    this.RaisePropertyChanged("IsIntersect");
                }
            }
        }
        
        /// <summary>
        /// Optional Boolean field that determines whether this entity is KM enabled  for Knowledge
        /// Management.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool? IsKnowledgeManagementEnabled {
            get {
                return this.IsKnowledgeManagementEnabledField;
            }
            set {
                if ((this.IsKnowledgeManagementEnabledField.Equals(value) != true)) {
                    this.IsKnowledgeManagementEnabledField = value;
                    this.RaisePropertyChanged("IsKnowledgeManagementEnabled");
                }
            }
        }
        
        /// <summary>
        /// Optional BooleanManagedProperty field that determines whether this entity is mail
        /// merge enabled.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BooleanManagedProperty IsMailMergeEnabled {
            get {
                return this.IsMailMergeEnabledField;
            }
            set {
                if ((object.ReferenceEquals(this.IsMailMergeEnabledField, value) != true)) {
                    this.IsMailMergeEnabledField = value;
                    this.RaisePropertyChanged("IsMailMergeEnabled");
                }
            }
        }
        
        /// <summary>
        /// Optional Boolean field that determines whether this entity is a system entity or
        /// a custom entity set by default.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool? IsManaged {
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
        
        /// <summary>
        /// Optional BooleanManagedProperty field that determines whether field data can be
        /// mapped to another entity.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BooleanManagedProperty IsMappable {
            get {
                return this.IsMappableField;
            }
            set {
                if ((object.ReferenceEquals(this.IsMappableField, value) != true)) {
                    this.IsMappableField = value;
                    this.RaisePropertyChanged("IsMappable");
                }
            }
        }
        
        /// <summary>
        /// Optional Boolean field that determines whether this entity is enabled for OneNote
        /// integration.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool? IsOneNoteIntegrationEnabled {
            get {
                return this.IsOneNoteIntegrationEnabledField;
            }
            set {
                if ((this.IsOneNoteIntegrationEnabledField.Equals(value) != true)) {
                    this.IsOneNoteIntegrationEnabledField = value;
                    this.RaisePropertyChanged("IsOneNoteIntegrationEnabled");
                }
            }
        }
        
        /// <summary>
        /// Optional Boolean field that determines whether this entity is enabled for quick create.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool? IsQuickCreateEnabled {
            get {
                return this.IsQuickCreateEnabledField;
            }
            set {
                if ((this.IsQuickCreateEnabledField.Equals(value) != true)) {
                    this.IsQuickCreateEnabledField = value;
                    this.RaisePropertyChanged("IsQuickCreateEnabled");
                }
            }
        }
        
        /// <summary>
        /// Optional BooleanManagedProperty field that determines whether this entity is read
        /// only in the mobile client.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BooleanManagedProperty IsReadOnlyInMobileClient {
            get {
                return this.IsReadOnlyInMobileClientField;
            }
            set {
                if ((object.ReferenceEquals(this.IsReadOnlyInMobileClientField, value) != true)) {
                    this.IsReadOnlyInMobileClientField = value;
                    this.RaisePropertyChanged("IsReadOnlyInMobileClient");
                }
            }
        }
        
        /// <summary>
        /// Optional Boolean field that determines whether this entity is enabled for reading
        /// pane.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool? IsReadingPaneEnabled {
            get {
                return this.IsReadingPaneEnabledField;
            }
            set {
                if ((this.IsReadingPaneEnabledField.Equals(value) != true)) {
                    this.IsReadingPaneEnabledField = value;
                    this.RaisePropertyChanged("IsReadingPaneEnabled");
                }
            }
        }
        
        /// <summary>
        /// Optional BooleanManagedProperty field that determines whether the record names of
        /// this entity can be customized.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BooleanManagedProperty IsRenameable {
            get {
                return this.IsRenameableField;
            }
            set {
                if ((object.ReferenceEquals(this.IsRenameableField, value) != true)) {
                    this.IsRenameableField = value;
                    this.RaisePropertyChanged("IsRenameable");
                }
            }
        }
        
        /// <summary>
        /// Optional Boolean field that determines whether this entity is state model aware.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool? IsStateModelAware {
            get {
                return this.IsStateModelAwareField;
            }
            set {
                if ((this.IsStateModelAwareField.Equals(value) != true)) {
                    this.IsStateModelAwareField = value;
                    this.RaisePropertyChanged("IsStateModelAware");
                }
            }
        }
        
        /// <summary>
        /// Optional Boolean field that determines whether this entity is valid for advanced
        /// find queries.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool? IsValidForAdvancedFind {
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
        
        /// <summary>
        /// Optional BooleanManagedProperty field that determines whether this entity is valid
        /// for queue.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BooleanManagedProperty IsValidForQueue {
            get {
                return this.IsValidForQueueField;
            }
            set {
                if ((object.ReferenceEquals(this.IsValidForQueueField, value) != true)) {
                    this.IsValidForQueueField = value;
                    this.RaisePropertyChanged("IsValidForQueue");
                }
            }
        }
        
        /// <summary>
        /// Optional BooleanManagedProperty field that determines whether this entity is available
        /// in the mobile client.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BooleanManagedProperty IsVisibleInMobile {
            get {
                return this.IsVisibleInMobileField;
            }
            set {
                if ((object.ReferenceEquals(this.IsVisibleInMobileField, value) != true)) {
                    this.IsVisibleInMobileField = value;
                    this.RaisePropertyChanged("IsVisibleInMobile");
                }
            }
        }
        
        /// <summary>
        /// Optional BooleanManagedProperty field that determines whether the entity is visible
        /// in the mobile client.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BooleanManagedProperty IsVisibleInMobileClient {
            get {
                return this.IsVisibleInMobileClientField;
            }
            set {
                if ((object.ReferenceEquals(this.IsVisibleInMobileClientField, value) != true)) {
                    this.IsVisibleInMobileClientField = value;
                    this.RaisePropertyChanged("IsVisibleInMobileClient");
                }
            }
        }
        
        /// <summary>
        /// Optional String field that contains the logical name of this entity.
        /// </summary>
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
        
        /// <summary>
        /// Optional array of ManyToManyRelationshipMetadata containing the list of many-to-many
        /// entity relationships in which this entity can take part.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ManyToManyRelationshipMetadata[] ManyToManyRelationships {
            get {
                return this.ManyToManyRelationshipsField;
            }
            set {
                if ((object.ReferenceEquals(this.ManyToManyRelationshipsField, value) != true)) {
                    this.ManyToManyRelationshipsField = value;
                    this.RaisePropertyChanged("ManyToManyRelationships");
                }
            }
        }
        
        /// <summary>
        /// Optional array of OneToManyRelationshipMetadata containing the list of many-to-one
        /// entity relationships in which this entity can take part.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public OneToManyRelationshipMetadata[] ManyToOneRelationships {
            get {
                return this.ManyToOneRelationshipsField;
            }
            set {
                if ((object.ReferenceEquals(this.ManyToOneRelationshipsField, value) != true)) {
                    this.ManyToOneRelationshipsField = value;
                    this.RaisePropertyChanged("ManyToOneRelationships");
                }
            }
        }
        
        /// <summary>
        /// Optional Int32 field that contains the object type code for this entity.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? ObjectTypeCode {
            get {
                return this.ObjectTypeCodeField;
            }
            set {
                if ((this.ObjectTypeCodeField.Equals(value) != true)) {
                    this.ObjectTypeCodeField = value;
                    this.RaisePropertyChanged("ObjectTypeCode");
                }
            }
        }
        
        /// <summary>
        /// Optional array of OneToManyRelationshipMetadata containing the list of one-to-many
        /// entity relationships in which this entity can take part.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public OneToManyRelationshipMetadata[] OneToManyRelationships {
            get {
                return this.OneToManyRelationshipsField;
            }
            set {
                if ((object.ReferenceEquals(this.OneToManyRelationshipsField, value) != true)) {
                    this.OneToManyRelationshipsField = value;
                    this.RaisePropertyChanged("OneToManyRelationships");
                }
            }
        }
        
        /// <summary>
        /// Optional  OwnershipType enumeration value that indicates if ownership is user, team,
        /// organization . pa e.g. User, Team, Organization or None. Please refer OwnershipType
        /// enum class.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TelriTor.Crm.DynamicsCrm.Organization2011.OwnershipTypes? OwnershipType {
            get {
                return this.OwnershipTypeField;
            }
            set {
                if ((this.OwnershipTypeField.Equals(value) != true)) {
                    this.OwnershipTypeField = value;
                    this.RaisePropertyChanged("OwnershipType");
                }
            }
        }
        
        /// <summary>
        /// Optional String field that contains the name of primary identifying field of this
        /// entity.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PrimaryIdAttribute {
            get {
                return this.PrimaryIdAttributeField;
            }
            set {
                if ((object.ReferenceEquals(this.PrimaryIdAttributeField, value) != true)) {
                    this.PrimaryIdAttributeField = value;
                    this.RaisePropertyChanged("PrimaryIdAttribute");
                }
            }
        }
        
        /// <summary>
        /// Optional String field that contains the name of primary attribute of string type
        /// to display name of records.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PrimaryNameAttribute {
            get {
                return this.PrimaryNameAttributeField;
            }
            set {
                if ((object.ReferenceEquals(this.PrimaryNameAttributeField, value) != true)) {
                    this.PrimaryNameAttributeField = value;
                    this.RaisePropertyChanged("PrimaryNameAttribute");
                }
            }
        }
        
        /// <summary>
        /// Optional array of SecurityPrivilegeMetadata containing the list of security privileges
        /// that can be assigned to the entity.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TelriTor.Crm.DynamicsCrm.Organization2011.SecurityPrivilegeMetadata[] Privileges {
            get {
                return this.PrivilegesField;
            }
            set {
                if ((object.ReferenceEquals(this.PrivilegesField, value) != true)) {
                    this.PrivilegesField = value;
                    this.RaisePropertyChanged("Privileges");
                }
            }
        }
        
        /// <summary>
        /// Optional String field that contains the name of recurrence base entity.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string RecurrenceBaseEntityLogicalName {
            get {
                return this.RecurrenceBaseEntityLogicalNameField;
            }
            set {
                if ((object.ReferenceEquals(this.RecurrenceBaseEntityLogicalNameField, value) != true)) {
                    this.RecurrenceBaseEntityLogicalNameField = value;
                    this.RaisePropertyChanged("RecurrenceBaseEntityLogicalName");
                }
            }
        }
        
        /// <summary>
        /// Optional String field that contains the name of entity view that should be displayed
        /// to user.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ReportViewName {
            get {
                return this.ReportViewNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ReportViewNameField, value) != true)) {
                    this.ReportViewNameField = value;
                    this.RaisePropertyChanged("ReportViewName");
                }
            }
        }
        
        /// <summary>
        /// Optional String field that contains the schema name i.e. display name qualified with
        /// customization prefix e.g. MicrosoftDynamicsSDK_Member.
        /// </summary>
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
        
        /// <summary>
        /// Optional Boolean field that determines if tis entity sync to the external search
        /// index.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool? SyncToExternalSearchIndex {
            get {
                return this.SyncToExternalSearchIndexField;
            }
            set {
                if ((this.SyncToExternalSearchIndexField.Equals(value) != true)) {
                    this.SyncToExternalSearchIndexField = value;
                    this.RaisePropertyChanged("SyncToExternalSearchIndex");
                }
            }
        }
        
        /// <summary>
        /// Optional String field that represents the version in which the entity was introduced.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=68)]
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
        
        /// <summary>
        /// Optional String field that contains the name of primary attribute to display an image.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=69)]
        public string PrimaryImageAttribute {
            get {
                return this.PrimaryImageAttributeField;
            }
            set {
                if ((object.ReferenceEquals(this.PrimaryImageAttributeField, value) != true)) {
                    this.PrimaryImageAttributeField = value;
                    this.RaisePropertyChanged("PrimaryImageAttribute");
                }
            }
        }
        
        /// <summary>
        /// Optional BooleanManagedProperty field that determines if CanChangeHierarchicalRelationship
        /// property can be changed.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=70)]
        public BooleanManagedProperty CanChangeHierarchicalRelationship {
            get {
                return this.CanChangeHierarchicalRelationshipField;
            }
            set {
                if ((object.ReferenceEquals(this.CanChangeHierarchicalRelationshipField, value) != true)) {
                    this.CanChangeHierarchicalRelationshipField = value;
                    this.RaisePropertyChanged("CanChangeHierarchicalRelationship");
                }
            }
        }
        
        /// <summary>
        /// Optional String field that contains the entity help URL.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=71)]
        public string EntityHelpUrl {
            get {
                return this.EntityHelpUrlField;
            }
            set {
                if ((object.ReferenceEquals(this.EntityHelpUrlField, value) != true)) {
                    this.EntityHelpUrlField = value;
                    this.RaisePropertyChanged("EntityHelpUrl");
                }
            }
        }
        
        /// <summary>
        /// Optional Boolean field that determines if EntityHelpUrl property can be changed.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=72)]
        public bool? EntityHelpUrlEnabled {
            get {
                return this.EntityHelpUrlEnabledField;
            }
            set {
                if ((this.EntityHelpUrlEnabledField.Equals(value) != true)) {
                    this.EntityHelpUrlEnabledField = value;
                    this.RaisePropertyChanged("EntityHelpUrlEnabled");
                }
            }
        }
        
        /// <summary>
        /// Optional String field that contains the name of collection that is used in the web
        /// api urls.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=73)]
        public string CollectionSchemaName {
            get {
                return this.CollectionSchemaNameField;
            }
            set {
                if ((object.ReferenceEquals(this.CollectionSchemaNameField, value) != true)) {
                    this.CollectionSchemaNameField = value;
                    this.RaisePropertyChanged("CollectionSchemaName");
                }
            }
        }
        
        /// <summary>
        /// Optional String field that contains the selected color for entity.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=74)]
        public string EntityColor {
            get {
                return this.EntityColorField;
            }
            set {
                if ((object.ReferenceEquals(this.EntityColorField, value) != true)) {
                    this.EntityColorField = value;
                    this.RaisePropertyChanged("EntityColor");
                }
            }
        }
        
        /// <summary>
        /// Optional Boolean field that determines if this entity supports optimistic concurrency.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=75)]
        public bool? IsOptimisticConcurrencyEnabled {
            get {
                return this.IsOptimisticConcurrencyEnabledField;
            }
            set {
                if ((this.IsOptimisticConcurrencyEnabledField.Equals(value) != true)) {
                    this.IsOptimisticConcurrencyEnabledField = value;
                    this.RaisePropertyChanged("IsOptimisticConcurrencyEnabled");
                }
            }
        }
        
        /// <summary>
        /// Optional String field that contains the name of collection of this entity.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=76)]
        public string LogicalCollectionName {
            get {
                return this.LogicalCollectionNameField;
            }
            set {
                if ((object.ReferenceEquals(this.LogicalCollectionNameField, value) != true)) {
                    this.LogicalCollectionNameField = value;
                    this.RaisePropertyChanged("LogicalCollectionName");
                }
            }
        }
        
        /// <summary>
        /// Optional Int32 field that represents the number of days after which you can delete
        /// records from the entity.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=77)]
        public int? DaysSinceRecordLastModified {
            get {
                return this.DaysSinceRecordLastModifiedField;
            }
            set {
                if ((this.DaysSinceRecordLastModifiedField.Equals(value) != true)) {
                    this.DaysSinceRecordLastModifiedField = value;
                    this.RaisePropertyChanged("DaysSinceRecordLastModified");
                }
            }
        }
        
        /// <summary>
        /// Optional String field that contains the name of entity set, used in the web api urls.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=78)]
        public string EntitySetName {
            get {
                return this.EntitySetNameField;
            }
            set {
                if ((object.ReferenceEquals(this.EntitySetNameField, value) != true)) {
                    this.EntitySetNameField = value;
                    this.RaisePropertyChanged("EntitySetName");
                }
            }
        }
        
        /// <summary>
        /// Optional Boolean field that determines whether this entity is enabled for external
        /// channels.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=79)]
        public bool? IsEnabledForExternalChannels {
            get {
                return this.IsEnabledForExternalChannelsField;
            }
            set {
                if ((this.IsEnabledForExternalChannelsField.Equals(value) != true)) {
                    this.IsEnabledForExternalChannelsField = value;
                    this.RaisePropertyChanged("IsEnabledForExternalChannels");
                }
            }
        }
        
        /// <summary>
        /// Optional BooleanManagedProperty field that determines if this entity is available
        /// when the device is offline.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=80)]
        public BooleanManagedProperty IsOfflineInMobileClient {
            get {
                return this.IsOfflineInMobileClientField;
            }
            set {
                if ((object.ReferenceEquals(this.IsOfflineInMobileClientField, value) != true)) {
                    this.IsOfflineInMobileClientField = value;
                    this.RaisePropertyChanged("IsOfflineInMobileClient");
                }
            }
        }
        
        /// <summary>
        /// Optional Boolean field that determines if entity is private.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=81)]
        public bool? IsPrivate {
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
        
        /// <summary>
        /// Optional Boolean field that determines if entity is SLA enabled.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=82)]
        public bool? IsSLAEnabled {
            get {
                return this.IsSLAEnabledField;
            }
            set {
                if ((this.IsSLAEnabledField.Equals(value) != true)) {
                    this.IsSLAEnabledField = value;
                    this.RaisePropertyChanged("IsSLAEnabled");
                }
            }
        }
        
        /// <summary>
        /// Optional String field that contains the xml data used to filter records of this entity
        /// for mobile offline.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=83)]
        public string MobileOfflineFilters {
            get {
                return this.MobileOfflineFiltersField;
            }
            set {
                if ((object.ReferenceEquals(this.MobileOfflineFiltersField, value) != true)) {
                    this.MobileOfflineFiltersField = value;
                    this.RaisePropertyChanged("MobileOfflineFilters");
                }
            }
        }
    }
}
