using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using TelriTor.Crm.DynamicsCrm.Soap2011.Messages;

namespace TelriTor.Crm.DynamicsCrm.Organization2011
{
	[Serializable]
	[GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
	[DebuggerStepThrough]
	[DataContract(Name = "OrganizationRequest", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts")]
	[KnownType(typeof(CreateRequest))]
	[KnownType(typeof(AliasedValue))]
	[KnownType(typeof(UpdateRequest))]
	[KnownType(typeof(DeleteRequest))]
	[KnownType(typeof(ExecuteMultipleRequest))]
	[KnownType(typeof(UpsertRequest))]
	[KnownType(typeof(AssignRequest))]
	public class OrganizationRequest : IExtensibleDataObject, INotifyPropertyChanged
	{

        [NonSerialized]
        private ExtensionDataObject extensionDataField;

        [OptionalField]
        private ParameterCollection ParametersField;

        [OptionalField]
        private Nullable<Guid> RequestIdField;

        [OptionalField]
        private string RequestNameField;

        private PropertyChangedEventHandler propertyChangedHandler;

        public OrganizationRequest()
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
		public ParameterCollection Parameters
		{
			get
			{
				if (ParametersField == null)
				{
					ParametersField = new ParameterCollection();
				}
				return ParametersField;
			}
            set
            {
                if ((ParametersField != value))
                {
                    ParametersField = value;
                    RaisePropertyChanged(A.a.dr(122093));
                }
            }
		}

		[DataMember]
		public Nullable<Guid> RequestId
		{
			get
			{
				return RequestIdField;
			}
			set
			{
				if ((RequestIdField.Equals(value) != true))
				{
					RequestIdField = value;
					RaisePropertyChanged(A.a.dr(122114));
				}
			}
		}

		[DataMember]
		public string RequestName
		{
			get
			{
				return RequestNameField;
			}
			set
			{
				if ((object.ReferenceEquals(RequestNameField, value) != true))
				{
					RequestNameField = value;
					RaisePropertyChanged(A.a.dr(122133));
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
