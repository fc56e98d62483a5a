namespace TelriTor.Crm.DynamicsCrm.Organization2011 {
	/// <summary>
	/// 'LogicalOperator'.<br />
	/// 
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2011/Contracts", Name="LogicalOperator")]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	public enum LogicalOperator: int {
		
		[System.Runtime.Serialization.EnumMember]
		And = 0,
		
		[System.Runtime.Serialization.EnumMember]
		Or = 1,
	}
}
