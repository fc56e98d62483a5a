namespace TelriTor.Crm.DynamicsCrm.Organization2011 {
	/// <summary>
	/// 'MetadataConditionOperator'.<br />
	/// 
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2011/Metadata/Query", Name="MetadataConditionOperator")]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	public enum MetadataConditionOperator: int {
		
		[System.Runtime.Serialization.EnumMember]
		Equals = 0,
		
		[System.Runtime.Serialization.EnumMember]
		NotEquals = 1,
		
		[System.Runtime.Serialization.EnumMember]
		In = 2,
		
		[System.Runtime.Serialization.EnumMember]
		NotIn = 3,
		
		[System.Runtime.Serialization.EnumMember]
		GreaterThan = 4,
		
		[System.Runtime.Serialization.EnumMember]
		LessThan = 5,
	}
}
