namespace TelriTor.Crm.DynamicsCrm.Organization2011 {
	/// <summary>
	/// 'ManagedPropertyOperation'.<br />
	/// 
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2011/Metadata", Name="ManagedPropertyOperation")]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	public enum ManagedPropertyOperation: int {
		
		[System.Runtime.Serialization.EnumMember]
		None = 0,
		
		[System.Runtime.Serialization.EnumMember]
		Create = 1,
		
		[System.Runtime.Serialization.EnumMember]
		Update = 2,
		
		[System.Runtime.Serialization.EnumMember]
		Delete = 4,
		
		[System.Runtime.Serialization.EnumMember]
		CreateUpdate = 3,
		
		[System.Runtime.Serialization.EnumMember]
		UpdateDelete = 6,
		
		[System.Runtime.Serialization.EnumMember]
		All = 7,
	}
}
