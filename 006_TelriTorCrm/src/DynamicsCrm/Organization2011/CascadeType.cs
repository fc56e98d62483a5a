namespace TelriTor.Crm.DynamicsCrm.Organization2011 {
	/// <summary>
	/// 'CascadeType'.<br />
	/// 
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2011/Metadata", Name="CascadeType")]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	public enum CascadeType: int {
		
		[System.Runtime.Serialization.EnumMember]
		NoCascade = 0,
		
		[System.Runtime.Serialization.EnumMember]
		Cascade = 1,
		
		[System.Runtime.Serialization.EnumMember]
		Active = 2,
		
		[System.Runtime.Serialization.EnumMember]
		UserOwned = 3,
		
		[System.Runtime.Serialization.EnumMember]
		RemoveLink = 4,
		
		[System.Runtime.Serialization.EnumMember]
		Restrict = 5,
	}
}
