using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace TelriTor.Crm.DynamicsCrm.Organization2011
{
	[SerializableAttribute()]
	[GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	[DebuggerStepThroughAttribute()]
	[CollectionDataContractAttribute(Name="EntityMetadataCollection", Namespace="http://schemas.microsoft.com/xrm/2011/Contracts", ItemName="EntityMetadata")]
	public class EntityMetadataCollection : List<EntityMetadata>
	{
	}
}
