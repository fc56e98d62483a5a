namespace TelriTor.Crm.DynamicsCrm.Organization2011 {
	/// <summary>
	/// 'ImeMode'.<br />
	/// 
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2011/Metadata", Name="ImeMode")]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	public enum ImeMode: int {
		
		[System.Runtime.Serialization.EnumMember]
		Auto = 0,
		
		[System.Runtime.Serialization.EnumMember]
		Inactive = 1,
		
		[System.Runtime.Serialization.EnumMember]
		Active = 2,
		
		[System.Runtime.Serialization.EnumMember]
		Disabled = 3,
	}
}
