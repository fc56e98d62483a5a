namespace TelriTor.Crm.DynamicsCrm.Organization2011 {
	/// <summary>
	/// 'ManagedPropertyEvaluationPriority'.<br />
	/// 
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2011/Metadata", Name="ManagedPropertyEvaluationPriority")]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	public enum ManagedPropertyEvaluationPriority: int {
		
		[System.Runtime.Serialization.EnumMember]
		None = 0,
		
		[System.Runtime.Serialization.EnumMember]
		Low = 1,
		
		[System.Runtime.Serialization.EnumMember]
		Normal = 2,
		
		[System.Runtime.Serialization.EnumMember]
		High = 3,
		
		[System.Runtime.Serialization.EnumMember]
		Essential = 4,
	}
}
