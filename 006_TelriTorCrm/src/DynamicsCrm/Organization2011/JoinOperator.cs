namespace TelriTor.Crm.DynamicsCrm.Organization2011 {
	/// <summary>
	/// 'JoinOperator'.<br />
	/// 
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2011/Contracts", Name="JoinOperator")]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	public enum JoinOperator: int {
		
		[System.Runtime.Serialization.EnumMember]
		Inner = 0,
		
		[System.Runtime.Serialization.EnumMember]
		LeftOuter = 1,
		
		[System.Runtime.Serialization.EnumMember]
		Natural = 2,
	}
}
