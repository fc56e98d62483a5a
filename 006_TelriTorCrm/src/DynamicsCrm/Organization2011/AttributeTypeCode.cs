using System;
using System.Linq;

namespace TelriTor.Crm.DynamicsCrm.Organization2011 {
	/// <summary>
	/// 'AttributeTypeCode'.<br />
	/// 
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2011/Metadata", Name="AttributeTypeCode")]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	public enum AttributeTypeCode: int {
		
		[System.Runtime.Serialization.EnumMember]
		Boolean = 0,
		
		[System.Runtime.Serialization.EnumMember]
		Customer = 1,
		
		[System.Runtime.Serialization.EnumMember]
		DateTime = 2,
		
		[System.Runtime.Serialization.EnumMember]
		Decimal = 3,
		
		[System.Runtime.Serialization.EnumMember]
		Double = 4,
		
		[System.Runtime.Serialization.EnumMember]
		Integer = 5,
		
		[System.Runtime.Serialization.EnumMember]
		Lookup = 6,
		
		[System.Runtime.Serialization.EnumMember]
		Memo = 7,
		
		[System.Runtime.Serialization.EnumMember]
		Money = 8,
		
		[System.Runtime.Serialization.EnumMember]
		Owner = 9,
		
		[System.Runtime.Serialization.EnumMember]
		PartyList = 10,
		
		[System.Runtime.Serialization.EnumMember]
		Picklist = 11,
		
		[System.Runtime.Serialization.EnumMember]
		State = 12,
		
		[System.Runtime.Serialization.EnumMember]
		Status = 13,
		
		[System.Runtime.Serialization.EnumMember]
		String = 14,
		
		[System.Runtime.Serialization.EnumMember]
		Uniqueidentifier = 15,
		
		[System.Runtime.Serialization.EnumMember]
		CalendarRules = 16,
		
		[System.Runtime.Serialization.EnumMember]
		Virtual = 17,
		
		[System.Runtime.Serialization.EnumMember]
		BigInt = 18,
		
		[System.Runtime.Serialization.EnumMember]
		ManagedProperty = 19,
		
		[System.Runtime.Serialization.EnumMember]
		EntityName = 20,
	}
}
