using System;

namespace TelriTor.Crm.DynamicsCrm.Organization2011 {
	/// <summary>
	/// 'ManagedPropertyType'.<br />
	/// 
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2011/Metadata", Name="ManagedPropertyType")]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	public enum ManagedPropertyType: int {
		
		[System.Runtime.Serialization.EnumMember]
		Operation = 0,
		
		[System.Runtime.Serialization.EnumMember]
		Attribute = 1,
		
		[System.Runtime.Serialization.EnumMember]
		CustomEvaluator = 2,
		
		[System.Runtime.Serialization.EnumMember]
		Custom = 3,
	}
}
