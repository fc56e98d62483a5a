namespace TelriTor.Crm.DynamicsCrm.Organization2011 {
	/// <summary>
	/// 'AttributeRequiredLevel'.<br />
	/// 
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2011/Metadata", Name="AttributeRequiredLevel")]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	public enum AttributeRequiredLevel: int {
		
		[System.Runtime.Serialization.EnumMember]
		None = 0,
		
		[System.Runtime.Serialization.EnumMember]
		SystemRequired = 1,
		
		[System.Runtime.Serialization.EnumMember]
		ApplicationRequired = 2,
		
		[System.Runtime.Serialization.EnumMember]
		Recommended = 3,
	}
}
