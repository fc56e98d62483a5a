using System;

namespace TelriTor.Crm.DynamicsCrm.Organization2011 {
	/// <summary>
	/// 'IntegerFormat'.<br />
	/// 
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2011/Metadata", Name="IntegerFormat")]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	public enum IntegerFormat: int {
		
		[System.Runtime.Serialization.EnumMember]
		None = 0,
		
		[System.Runtime.Serialization.EnumMember]
		Duration = 1,
		
		[System.Runtime.Serialization.EnumMember]
		TimeZone = 2,
		
		[System.Runtime.Serialization.EnumMember]
		Language = 3,
		
		[System.Runtime.Serialization.EnumMember]
		Locale = 4,
	}
}
