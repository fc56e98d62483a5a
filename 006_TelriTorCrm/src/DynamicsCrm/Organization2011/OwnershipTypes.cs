using System;

namespace TelriTor.Crm.DynamicsCrm.Organization2011 {
	/// <summary>
	/// 'OwnershipTypes'.<br />
	/// 
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2011/Metadata", Name="OwnershipTypes")]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	[System.FlagsAttribute()]
	public enum OwnershipTypes: int {
		
		[System.Runtime.Serialization.EnumMember]
		None = 0,
		
		[System.Runtime.Serialization.EnumMember]
		UserOwned = 1,
		
		[System.Runtime.Serialization.EnumMember]
		TeamOwned = 2,
		
		[System.Runtime.Serialization.EnumMember]
		BusinessOwned = 4,
		
		[System.Runtime.Serialization.EnumMember]
		OrganizationOwned = 8,
		
		[System.Runtime.Serialization.EnumMember]
		BusinessParented = 16,
	}
}
