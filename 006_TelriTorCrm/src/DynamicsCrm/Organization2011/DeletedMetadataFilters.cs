using System;

namespace TelriTor.Crm.DynamicsCrm.Organization2011 {
	/// <summary>
	/// 'DeletedMetadataFilters'.<br />
	/// 
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2011/Metadata/Query", Name="DeletedMetadataFilters")]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	[System.FlagsAttribute()]
	public enum DeletedMetadataFilters: int {
		
		[System.Runtime.Serialization.EnumMember]
		Entity = 1,
		
		[System.Runtime.Serialization.EnumMember]
		Attribute = 2,
		
		[System.Runtime.Serialization.EnumMember]
		Relationship = 4,
		
		[System.Runtime.Serialization.EnumMember]
		Label = 8,
		
		[System.Runtime.Serialization.EnumMember]
		OptionSet = 16,
	}
}
