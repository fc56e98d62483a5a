using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.Serialization;
using TelriTor.Crm.DynamicsCrm.Soap2011.Messages;

namespace TelriTor.Crm.DynamicsCrm.Organization2011
{
	[GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
	[SerializableAttribute()]
	[DebuggerStepThroughAttribute()]
	[CollectionDataContractAttribute(Name = "ParameterCollection", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts", ItemName = "KeyValuePairOfstringanyType")]
	public class ParameterCollection : DataCollection<string, object>
	{
	}
}
