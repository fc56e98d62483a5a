namespace TelriTor.Crm.DynamicsCrm.Organization2011 {
	/// <summary>
	/// 'EndpointType'.<br />
	/// 
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2014/Contracts", Name="EndpointType")]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	public enum EndpointType: int {
		
		[System.Runtime.Serialization.EnumMember]
		OrganizationService = 0,
		
		[System.Runtime.Serialization.EnumMember]
		OrganizationDataService = 1,
		
		[System.Runtime.Serialization.EnumMember]
		WebApplication = 2,
	}
}
