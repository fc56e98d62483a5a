/*
 * Holds the image-specific part of an attribute's metadata as a data contract, extending the
 * inherited AttributeMetadata with three optional nullable members. Its contract namespace differs
 * from the one DecimalAttributeMetadata uses. Each getter returns its backing field. Each setter
 * stores the value and calls the inherited RaisePropertyChanged only when Nullable equality
 * reports a change.
 */
namespace TelriTor.Crm.DynamicsCrm.Organization2011 {
    /// <remarks/>
    [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2013/Metadata", Name="ImageAttributeMetadata")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public class ImageAttributeMetadata : AttributeMetadata {
        
        /// <summary>
        /// This is three-state: null marks a value that is absent or unset, which is different from
        /// an explicit false.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> IsPrimaryImageField;
        
        /// <summary>
        /// Stored as a short, so any value from -32768 to 32767 is accepted, and nothing here
        /// rejects zero or negatives.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<short> MaxHeightField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<short> MaxWidthField;
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> IsPrimaryImage {
            get {
                return this.IsPrimaryImageField;
            }
            set {
                // Assigning false over null counts as a change and notifies, but assigning null
                // over null does nothing.
                if ((this.IsPrimaryImageField.Equals(value) != true)) {
                    this.IsPrimaryImageField = value;
                    this.RaisePropertyChanged("IsPrimaryImage");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<short> MaxHeight {
            get {
                return this.MaxHeightField;
            }
            set {
                if ((this.MaxHeightField.Equals(value) != true)) {
                    this.MaxHeightField = value;
                    this.RaisePropertyChanged("MaxHeight");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<short> MaxWidth {
            get {
                return this.MaxWidthField;
            }
            set {
                if ((this.MaxWidthField.Equals(value) != true)) {
                    this.MaxWidthField = value;
                    this.RaisePropertyChanged("MaxWidth");
                }
            }
        }
    }
}
