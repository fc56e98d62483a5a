namespace TelriTor.Crm.DynamicsCrm.Organization2011 {

    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://schemas.microsoft.com/xrm/2011/Metadata", Name = "StatusOptionMetadata")]
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class StatusOptionMetadata : OptionMetadata {

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> StateField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TransitionDataField;

        public StatusOptionMetadata()
            : base() {
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> State {
            get {
                return this.StateField;
            }
            set {
                if ((this.StateField.Equals(value) != true)) {
                    this.StateField = value;
                    this.RaisePropertyChanged("State");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TransitionData {
            get {
                return this.TransitionDataField;
            }
            set {
                if ((object.ReferenceEquals(this.TransitionDataField, value) != true)) {
                    this.TransitionDataField = value;
                    this.RaisePropertyChanged("TransitionData");
                }
            }
        }
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://schemas.microsoft.com/xrm/2011/Metadata", Name = "OptionSetMetadata")]
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class OptionSetMetadata : OptionSetMetadataBase {

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private OptionMetadata[] OptionsField;

        public OptionSetMetadata()
            : base() {
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public OptionMetadata[] Options {
            get {
                return this.OptionsField;
            }
            set {
                if ((object.ReferenceEquals(this.OptionsField, value) != true)) {
                    this.OptionsField = value;
                    this.RaisePropertyChanged("Options");
                }
            }
        }
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://schemas.microsoft.com/xrm/2011/Metadata", Name = "EntityNameAttributeMetadata")]
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class EntityNameAttributeMetadata : EnumAttributeMetadata {

        public EntityNameAttributeMetadata()
            : base() {
        }
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://schemas.microsoft.com/xrm/2011/Metadata", Name = "StatusAttributeMetadata")]
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class StatusAttributeMetadata : EnumAttributeMetadata {

        public StatusAttributeMetadata()
            : base() {
        }
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://schemas.microsoft.com/xrm/2011/Metadata", Name = "PicklistAttributeMetadata")]
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class PicklistAttributeMetadata : EnumAttributeMetadata {

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FormulaDefinitionField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> SourceTypeMaskField;

        public PicklistAttributeMetadata()
            : base() {
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string FormulaDefinition {
            get {
                return this.FormulaDefinitionField;
            }
            set {
                if ((object.ReferenceEquals(this.FormulaDefinitionField, value) != true)) {
                    this.FormulaDefinitionField = value;
                    this.RaisePropertyChanged("FormulaDefinition");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> SourceTypeMask {
            get {
                return this.SourceTypeMaskField;
            }
            set {
                if ((this.SourceTypeMaskField.Equals(value) != true)) {
                    this.SourceTypeMaskField = value;
                    this.RaisePropertyChanged("SourceTypeMask");
                }
            }
        }
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://schemas.microsoft.com/xrm/2011/Metadata", Name = "StateAttributeMetadata")]
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class StateAttributeMetadata : EnumAttributeMetadata {

        public StateAttributeMetadata()
            : base() {
        }
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://schemas.microsoft.com/xrm/2011/Metadata", Name = "BigIntAttributeMetadata")]
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class BigIntAttributeMetadata : AttributeMetadata {

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> MaxValueField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> MinValueField;

        public BigIntAttributeMetadata()
            : base() {
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> MaxValue {
            get {
                return this.MaxValueField;
            }
            set {
                if ((this.MaxValueField.Equals(value) != true)) {
                    this.MaxValueField = value;
                    this.RaisePropertyChanged("MaxValue");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> MinValue {
            get {
                return this.MinValueField;
            }
            set {
                if ((this.MinValueField.Equals(value) != true)) {
                    this.MinValueField = value;
                    this.RaisePropertyChanged("MinValue");
                }
            }
        }
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://schemas.microsoft.com/xrm/2011/Metadata", Name = "LookupAttributeMetadata")]
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class LookupAttributeMetadata : AttributeMetadata {

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string[] TargetsField;

        public LookupAttributeMetadata()
            : base() {
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string[] Targets {
            get {
                return this.TargetsField;
            }
            set {
                if ((object.ReferenceEquals(this.TargetsField, value) != true)) {
                    this.TargetsField = value;
                    this.RaisePropertyChanged("Targets");
                }
            }
        }
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://schemas.microsoft.com/xrm/2011/Metadata", Name = "MemoAttributeMetadata")]
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class MemoAttributeMetadata : AttributeMetadata {

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<StringFormat> FormatField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<ImeMode> ImeModeField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> MaxLengthField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> IsLocalizableField;

        public MemoAttributeMetadata()
            : base() {
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<StringFormat> Format {
            get {
                return this.FormatField;
            }
            set {
                if ((this.FormatField.Equals(value) != true)) {
                    this.FormatField = value;
                    this.RaisePropertyChanged("Format");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<ImeMode> ImeMode {
            get {
                return this.ImeModeField;
            }
            set {
                if ((this.ImeModeField.Equals(value) != true)) {
                    this.ImeModeField = value;
                    this.RaisePropertyChanged("ImeMode");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> MaxLength {
            get {
                return this.MaxLengthField;
            }
            set {
                if ((this.MaxLengthField.Equals(value) != true)) {
                    this.MaxLengthField = value;
                    this.RaisePropertyChanged("MaxLength");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public System.Nullable<bool> IsLocalizable {
            get {
                return this.IsLocalizableField;
            }
            set {
                if ((this.IsLocalizableField.Equals(value) != true)) {
                    this.IsLocalizableField = value;
                    this.RaisePropertyChanged("IsLocalizable");
                }
            }
        }
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://schemas.microsoft.com/xrm/2011/Metadata", Name = "DoubleAttributeMetadata")]
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class DoubleAttributeMetadata : AttributeMetadata {

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<ImeMode> ImeModeField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<double> MaxValueField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<double> MinValueField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> PrecisionField;

        public DoubleAttributeMetadata()
            : base() {
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<ImeMode> ImeMode {
            get {
                return this.ImeModeField;
            }
            set {
                if ((this.ImeModeField.Equals(value) != true)) {
                    this.ImeModeField = value;
                    this.RaisePropertyChanged("ImeMode");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<double> MaxValue {
            get {
                return this.MaxValueField;
            }
            set {
                if ((this.MaxValueField.Equals(value) != true)) {
                    this.MaxValueField = value;
                    this.RaisePropertyChanged("MaxValue");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<double> MinValue {
            get {
                return this.MinValueField;
            }
            set {
                if ((this.MinValueField.Equals(value) != true)) {
                    this.MinValueField = value;
                    this.RaisePropertyChanged("MinValue");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> Precision {
            get {
                return this.PrecisionField;
            }
            set {
                if ((this.PrecisionField.Equals(value) != true)) {
                    this.PrecisionField = value;
                    this.RaisePropertyChanged("Precision");
                }
            }
        }
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://schemas.microsoft.com/xrm/2011/Metadata", Name = "StringAttributeMetadata")]
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class StringAttributeMetadata : AttributeMetadata {

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<StringFormat> FormatField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<ImeMode> ImeModeField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> MaxLengthField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string YomiOfField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private StringFormatName FormatNameField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FormulaDefinitionField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> IsLocalizableField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> SourceTypeMaskField;

        public StringAttributeMetadata()
            : base() {
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<StringFormat> Format {
            get {
                return this.FormatField;
            }
            set {
                if ((this.FormatField.Equals(value) != true)) {
                    this.FormatField = value;
                    this.RaisePropertyChanged("Format");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<ImeMode> ImeMode {
            get {
                return this.ImeModeField;
            }
            set {
                if ((this.ImeModeField.Equals(value) != true)) {
                    this.ImeModeField = value;
                    this.RaisePropertyChanged("ImeMode");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> MaxLength {
            get {
                return this.MaxLengthField;
            }
            set {
                if ((this.MaxLengthField.Equals(value) != true)) {
                    this.MaxLengthField = value;
                    this.RaisePropertyChanged("MaxLength");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string YomiOf {
            get {
                return this.YomiOfField;
            }
            set {
                if ((object.ReferenceEquals(this.YomiOfField, value) != true)) {
                    this.YomiOfField = value;
                    this.RaisePropertyChanged("YomiOf");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public StringFormatName FormatName {
            get {
                return this.FormatNameField;
            }
            set {
                if ((object.ReferenceEquals(this.FormatNameField, value) != true)) {
                    this.FormatNameField = value;
                    this.RaisePropertyChanged("FormatName");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public string FormulaDefinition {
            get {
                return this.FormulaDefinitionField;
            }
            set {
                if ((object.ReferenceEquals(this.FormulaDefinitionField, value) != true)) {
                    this.FormulaDefinitionField = value;
                    this.RaisePropertyChanged("FormulaDefinition");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public System.Nullable<bool> IsLocalizable {
            get {
                return this.IsLocalizableField;
            }
            set {
                if ((this.IsLocalizableField.Equals(value) != true)) {
                    this.IsLocalizableField = value;
                    this.RaisePropertyChanged("IsLocalizable");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=7)]
        public System.Nullable<int> SourceTypeMask {
            get {
                return this.SourceTypeMaskField;
            }
            set {
                if ((this.SourceTypeMaskField.Equals(value) != true)) {
                    this.SourceTypeMaskField = value;
                    this.RaisePropertyChanged("SourceTypeMask");
                }
            }
        }
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://schemas.microsoft.com/xrm/2011/Metadata", Name = "ManagedPropertyAttributeMetadata")]
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class ManagedPropertyAttributeMetadata : AttributeMetadata {

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ManagedPropertyLogicalNameField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ParentAttributeNameField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> ParentComponentTypeField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private AttributeTypeCode ValueAttributeTypeCodeField;

        public ManagedPropertyAttributeMetadata()
            : base() {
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
        public string ParentAttributeName {
            get {
                return this.ParentAttributeNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ParentAttributeNameField, value) != true)) {
                    this.ParentAttributeNameField = value;
                    this.RaisePropertyChanged("ParentAttributeName");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> ParentComponentType {
            get {
                return this.ParentComponentTypeField;
            }
            set {
                if ((this.ParentComponentTypeField.Equals(value) != true)) {
                    this.ParentComponentTypeField = value;
                    this.RaisePropertyChanged("ParentComponentType");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public AttributeTypeCode ValueAttributeTypeCode {
            get {
                return this.ValueAttributeTypeCodeField;
            }
            set {
                if ((this.ValueAttributeTypeCodeField.Equals(value) != true)) {
                    this.ValueAttributeTypeCodeField = value;
                    this.RaisePropertyChanged("ValueAttributeTypeCode");
                }
            }
        }
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://schemas.microsoft.com/xrm/2011/Metadata", Name = "MoneyAttributeMetadata")]
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class MoneyAttributeMetadata : AttributeMetadata {

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CalculationOfField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<ImeMode> ImeModeField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<double> MaxValueField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<double> MinValueField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> PrecisionField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> PrecisionSourceField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FormulaDefinitionField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> IsBaseCurrencyField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> SourceTypeMaskField;

        public MoneyAttributeMetadata()
            : base() {
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CalculationOf {
            get {
                return this.CalculationOfField;
            }
            set {
                if ((object.ReferenceEquals(this.CalculationOfField, value) != true)) {
                    this.CalculationOfField = value;
                    this.RaisePropertyChanged("CalculationOf");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<ImeMode> ImeMode {
            get {
                return this.ImeModeField;
            }
            set {
                if ((this.ImeModeField.Equals(value) != true)) {
                    this.ImeModeField = value;
                    this.RaisePropertyChanged("ImeMode");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<double> MaxValue {
            get {
                return this.MaxValueField;
            }
            set {
                if ((this.MaxValueField.Equals(value) != true)) {
                    this.MaxValueField = value;
                    this.RaisePropertyChanged("MaxValue");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<double> MinValue {
            get {
                return this.MinValueField;
            }
            set {
                if ((this.MinValueField.Equals(value) != true)) {
                    this.MinValueField = value;
                    this.RaisePropertyChanged("MinValue");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> Precision {
            get {
                return this.PrecisionField;
            }
            set {
                if ((this.PrecisionField.Equals(value) != true)) {
                    this.PrecisionField = value;
                    this.RaisePropertyChanged("Precision");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> PrecisionSource {
            get {
                return this.PrecisionSourceField;
            }
            set {
                if ((this.PrecisionSourceField.Equals(value) != true)) {
                    this.PrecisionSourceField = value;
                    this.RaisePropertyChanged("PrecisionSource");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public string FormulaDefinition {
            get {
                return this.FormulaDefinitionField;
            }
            set {
                if ((object.ReferenceEquals(this.FormulaDefinitionField, value) != true)) {
                    this.FormulaDefinitionField = value;
                    this.RaisePropertyChanged("FormulaDefinition");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=7)]
        public System.Nullable<bool> IsBaseCurrency {
            get {
                return this.IsBaseCurrencyField;
            }
            set {
                if ((this.IsBaseCurrencyField.Equals(value) != true)) {
                    this.IsBaseCurrencyField = value;
                    this.RaisePropertyChanged("IsBaseCurrency");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=8)]
        public System.Nullable<int> SourceTypeMask {
            get {
                return this.SourceTypeMaskField;
            }
            set {
                if ((this.SourceTypeMaskField.Equals(value) != true)) {
                    this.SourceTypeMaskField = value;
                    this.RaisePropertyChanged("SourceTypeMask");
                }
            }
        }
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://schemas.microsoft.com/xrm/2011/Metadata", Name = "IntegerAttributeMetadata")]
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class IntegerAttributeMetadata : AttributeMetadata {

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<IntegerFormat> FormatField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> MaxValueField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> MinValueField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FormulaDefinitionField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> SourceTypeMaskField;

        public IntegerAttributeMetadata()
            : base() {
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<IntegerFormat> Format {
            get {
                return this.FormatField;
            }
            set {
                if ((this.FormatField.Equals(value) != true)) {
                    this.FormatField = value;
                    this.RaisePropertyChanged("Format");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> MaxValue {
            get {
                return this.MaxValueField;
            }
            set {
                if ((this.MaxValueField.Equals(value) != true)) {
                    this.MaxValueField = value;
                    this.RaisePropertyChanged("MaxValue");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> MinValue {
            get {
                return this.MinValueField;
            }
            set {
                if ((this.MinValueField.Equals(value) != true)) {
                    this.MinValueField = value;
                    this.RaisePropertyChanged("MinValue");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public string FormulaDefinition {
            get {
                return this.FormulaDefinitionField;
            }
            set {
                if ((object.ReferenceEquals(this.FormulaDefinitionField, value) != true)) {
                    this.FormulaDefinitionField = value;
                    this.RaisePropertyChanged("FormulaDefinition");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public System.Nullable<int> SourceTypeMask {
            get {
                return this.SourceTypeMaskField;
            }
            set {
                if ((this.SourceTypeMaskField.Equals(value) != true)) {
                    this.SourceTypeMaskField = value;
                    this.RaisePropertyChanged("SourceTypeMask");
                }
            }
        }
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://schemas.microsoft.com/xrm/2011/Metadata", Name = "BooleanAttributeMetadata")]
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class BooleanAttributeMetadata : AttributeMetadata {

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> DefaultValueField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private BooleanOptionSetMetadata OptionSetField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FormulaDefinitionField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> SourceTypeMaskField;

        public BooleanAttributeMetadata()
            : base() {
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> DefaultValue {
            get {
                return this.DefaultValueField;
            }
            set {
                if ((this.DefaultValueField.Equals(value) != true)) {
                    this.DefaultValueField = value;
                    this.RaisePropertyChanged("DefaultValue");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public BooleanOptionSetMetadata OptionSet {
            get {
                return this.OptionSetField;
            }
            set {
                if ((object.ReferenceEquals(this.OptionSetField, value) != true)) {
                    this.OptionSetField = value;
                    this.RaisePropertyChanged("OptionSet");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public string FormulaDefinition {
            get {
                return this.FormulaDefinitionField;
            }
            set {
                if ((object.ReferenceEquals(this.FormulaDefinitionField, value) != true)) {
                    this.FormulaDefinitionField = value;
                    this.RaisePropertyChanged("FormulaDefinition");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public System.Nullable<int> SourceTypeMask {
            get {
                return this.SourceTypeMaskField;
            }
            set {
                if ((this.SourceTypeMaskField.Equals(value) != true)) {
                    this.SourceTypeMaskField = value;
                    this.RaisePropertyChanged("SourceTypeMask");
                }
            }
        }
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://schemas.microsoft.com/xrm/2011/Metadata", Name = "DateTimeAttributeMetadata")]
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class DateTimeAttributeMetadata : AttributeMetadata {

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<DateTimeFormat> FormatField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<ImeMode> ImeModeField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FormulaDefinitionField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> SourceTypeMaskField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private BooleanManagedProperty CanChangeDateTimeBehaviorField;

        public DateTimeAttributeMetadata()
            : base() {
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<DateTimeFormat> Format {
            get {
                return this.FormatField;
            }
            set {
                if ((this.FormatField.Equals(value) != true)) {
                    this.FormatField = value;
                    this.RaisePropertyChanged("Format");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<ImeMode> ImeMode {
            get {
                return this.ImeModeField;
            }
            set {
                if ((this.ImeModeField.Equals(value) != true)) {
                    this.ImeModeField = value;
                    this.RaisePropertyChanged("ImeMode");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public string FormulaDefinition {
            get {
                return this.FormulaDefinitionField;
            }
            set {
                if ((object.ReferenceEquals(this.FormulaDefinitionField, value) != true)) {
                    this.FormulaDefinitionField = value;
                    this.RaisePropertyChanged("FormulaDefinition");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public System.Nullable<int> SourceTypeMask {
            get {
                return this.SourceTypeMaskField;
            }
            set {
                if ((this.SourceTypeMaskField.Equals(value) != true)) {
                    this.SourceTypeMaskField = value;
                    this.RaisePropertyChanged("SourceTypeMask");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public BooleanManagedProperty CanChangeDateTimeBehavior {
            get {
                return this.CanChangeDateTimeBehaviorField;
            }
            set {
                if ((object.ReferenceEquals(this.CanChangeDateTimeBehaviorField, value) != true)) {
                    this.CanChangeDateTimeBehaviorField = value;
                    this.RaisePropertyChanged("CanChangeDateTimeBehavior");
                }
            }
        }
    }
}
