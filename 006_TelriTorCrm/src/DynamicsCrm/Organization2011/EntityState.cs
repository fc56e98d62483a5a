namespace TelriTor.Crm.DynamicsCrm.Organization2011 {
	/// <summary>
	/// 'EntityState'.<br />
	/// 
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2011/Contracts", Name="EntityState")]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	public enum EntityState: int {
		
		[System.Runtime.Serialization.EnumMember]
		Unchanged = 0,
		
		[System.Runtime.Serialization.EnumMember]
		Created = 1,
		
		[System.Runtime.Serialization.EnumMember]
		Changed = 2,
	}
}
