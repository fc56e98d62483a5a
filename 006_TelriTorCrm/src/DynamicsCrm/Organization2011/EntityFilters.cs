using System;

namespace TelriTor.Crm.DynamicsCrm.Organization2011 {
	/// <summary>
	/// 'EntityFilters'.<br />
	/// 
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2011/Metadata", Name="EntityFilters")]
	[System.FlagsAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	public enum EntityFilters: int {
		
		[System.Runtime.Serialization.EnumMember]
		Entity = 1,
		
		[System.Runtime.Serialization.EnumMember]
		Attributes = 2,
		
		[System.Runtime.Serialization.EnumMember]
		Privileges = 4,
		
		[System.Runtime.Serialization.EnumMember]
		Relationships = 8,
	}
}
