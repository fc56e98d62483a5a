using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace TelriTor.Crm.DynamicsCrm.Organization2011
{
	[Serializable]
	[GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
	[DebuggerStepThrough]
	[DataContract(Name = "AttributePrivilege", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts")]
    public class AttributePrivilege : IExtensibleDataObject, INotifyPropertyChanged
	{
        [NonSerialized]
        private ExtensionDataObject extensionDataField;

        [OptionalField]
        private Guid AttributeIdField;

        [OptionalField]
        private int CanCreateField;

        [OptionalField]
        private int CanReadField;

        [OptionalField]
        private int CanUpdateField;

        private PropertyChangedEventHandler propertyChangedHandler;

		public AttributePrivilege()
		{
		}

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
		public Guid AttributeId
		{
			get
			{
				return AttributeIdField;
			}
			set
			{
				if ((AttributeIdField.Equals(value) != true))
				{
					AttributeIdField = value;
					RaisePropertyChanged(A.a.dr(122017));
				}
			}
		}

		[DataMember]
		public int CanCreate
		{
			get
			{
				return CanCreateField;
			}
			set
			{
				if ((CanCreateField.Equals(value) != true))
				{
					CanCreateField = value;
					RaisePropertyChanged(A.a.dr(122040));
				}
			}
		}

		[DataMember]
		public int CanRead
		{
			get
			{
				return CanReadField;
			}
			set
			{
				if ((CanReadField.Equals(value) != true))
				{
					CanReadField = value;
					RaisePropertyChanged(A.a.dr(122059));
				}
			}
		}

		[DataMember]
		public int CanUpdate
		{
			get
			{
				return CanUpdateField;
			}
			set
			{
				if ((CanUpdateField.Equals(value) != true))
				{
					CanUpdateField = value;
					RaisePropertyChanged(A.a.dr(122074));
				}
			}
		}

        public event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				PropertyChangedEventHandler previous = propertyChangedHandler;
				PropertyChangedEventHandler comparand;
				do{
                    comparand = previous;
                    PropertyChangedEventHandler updated = (PropertyChangedEventHandler)Delegate.Combine(comparand, value);
                    previous = System.Threading.Interlocked.CompareExchange(ref propertyChangedHandler,updated,comparand);
				}
				while ((object)previous != (object)comparand);
			}
			remove
			{
				PropertyChangedEventHandler previous = propertyChangedHandler;
				PropertyChangedEventHandler comparand;
				do{
                    comparand = previous;
                    PropertyChangedEventHandler updated = (PropertyChangedEventHandler)Delegate.Remove(comparand, value);
                    previous = System.Threading.Interlocked.CompareExchange(ref propertyChangedHandler,updated,comparand);
				}
				while ((object)previous != (object)comparand);
			}
		}

        protected void RaisePropertyChanged(string propertyName)
		{
            PropertyChangedEventHandler propertyChanged = propertyChangedHandler;
			if ((propertyChanged != null))
			{
				propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
