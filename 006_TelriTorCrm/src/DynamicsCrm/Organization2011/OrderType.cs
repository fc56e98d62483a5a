namespace TelriTor.Crm.DynamicsCrm.Organization2011 {
	/// <summary>
	/// 'OrderType'.<br />
	/// 
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2011/Contracts", Name="OrderType")]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	public enum OrderType: int {
		
		[System.Runtime.Serialization.EnumMember]
		Ascending = 0,
		
		[System.Runtime.Serialization.EnumMember]
		Descending = 1,
	}
}
