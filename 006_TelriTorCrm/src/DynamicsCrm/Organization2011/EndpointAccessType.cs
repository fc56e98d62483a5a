namespace TelriTor.Crm.DynamicsCrm.Organization2011 {
	/// <summary>
	/// 'EndpointAccessType'.<br />
	/// 
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2014/Contracts", Name="EndpointAccessType")]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	public enum EndpointAccessType: int {
		
		[System.Runtime.Serialization.EnumMember]
		Default = 0,
		
		[System.Runtime.Serialization.EnumMember]
		Internet = 1,
		
		[System.Runtime.Serialization.EnumMember]
		Intranet = 2,
	}
}
