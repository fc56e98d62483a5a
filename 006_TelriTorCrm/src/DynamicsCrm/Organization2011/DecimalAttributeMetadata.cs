/*
 * Holds the decimal-specific part of an attribute's metadata as a data contract, adding six
 * nullable or string members to the inherited AttributeMetadata. Each getter returns its backing
 * field as is. Each setter stores the new value only when it differs from the current one, then
 * calls the inherited RaisePropertyChanged with the property's name, so assigning an unchanged
 * value raises nothing. Every field is optional for deserialization, so a payload that omits a
 * member leaves it null.
 */
namespace TelriTor.Crm.DynamicsCrm.Organization2011 {
    /// <remarks/>
    [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2011/Metadata", Name="DecimalAttributeMetadata")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public class DecimalAttributeMetadata : AttributeMetadata {
        
        /// <summary>
        /// Null means the mode was absent from the payload or was never assigned, which is
        /// different from any set mode.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<ImeMode> ImeModeField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<decimal> MaxValueField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<decimal> MinValueField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> PrecisionField;
        
        /// <summary>
        /// Backs FormulaDefinition, which the serializer writes after all members that have no
        /// Order, and before SourceTypeMask at Order 5.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FormulaDefinitionField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> SourceTypeMaskField;
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<decimal> MaxValue {
            get {
                return this.MaxValueField;
            }
            set {
                // Nullable equality compares decimal values and ignores their scale. If MaxValue
                // holds 5.0 and 5.00 is assigned, the two count as equal, so the field keeps 5.0
                // and nothing is raised. Assigning null over null is skipped the same way.
                if ((this.MaxValueField.Equals(value) != true)) {
                    this.MaxValueField = value;
                    this.RaisePropertyChanged("MaxValue");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<decimal> MinValue {
            get {
                return this.MinValueField;
            }
            set {
                // Nothing here checks MinValue against MaxValue, so the two bounds can be set in
                // either order.
                if ((this.MinValueField.Equals(value) != true)) {
                    this.MinValueField = value;
                    this.RaisePropertyChanged("MinValue");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public string FormulaDefinition {
            get {
                return this.FormulaDefinitionField;
            }
            set {
                // This compares references, not text. A different string instance with the same
                // characters counts as a change, so it replaces the stored instance and raises the
                // notification. Assigning the same instance, or null over null, does nothing.
                if ((object.ReferenceEquals(this.FormulaDefinitionField, value) != true)) {
                    this.FormulaDefinitionField = value;
                    this.RaisePropertyChanged("FormulaDefinition");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute(Order=5)]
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
}
