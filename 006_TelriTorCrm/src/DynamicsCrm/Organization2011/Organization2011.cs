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
