namespace TelriTor.Crm.DynamicsCrm.Organization2011 {
	/// <summary>
	/// 'PrivilegeDepth'.<br />
	/// 
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/crm/2011/Contracts", Name="PrivilegeDepth")]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	public enum PrivilegeDepth: int {
		
		[System.Runtime.Serialization.EnumMember]
		Basic = 0,
		
		[System.Runtime.Serialization.EnumMember]
		Local = 1,
		
		[System.Runtime.Serialization.EnumMember]
		Deep = 2,
		
		[System.Runtime.Serialization.EnumMember]
		Global = 3,
	}
}
