namespace TelriTor.Crm.DynamicsCrm.Organization2011 {
	/// <summary>
	/// 'ConditionOperator'.<br />
	/// 
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.microsoft.com/xrm/2011/Contracts", Name="ConditionOperator")]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	public enum ConditionOperator: int {
		
		[System.Runtime.Serialization.EnumMember]
		Equal = 0,
		
		[System.Runtime.Serialization.EnumMember]
		NotEqual = 1,
		
		[System.Runtime.Serialization.EnumMember]
		GreaterThan = 2,
		
		[System.Runtime.Serialization.EnumMember]
		LessThan = 3,
		
		[System.Runtime.Serialization.EnumMember]
		GreaterEqual = 4,
		
		[System.Runtime.Serialization.EnumMember]
		LessEqual = 5,
		
		[System.Runtime.Serialization.EnumMember]
		Like = 6,
		
		[System.Runtime.Serialization.EnumMember]
		NotLike = 7,
		
		[System.Runtime.Serialization.EnumMember]
		In = 8,
		
		[System.Runtime.Serialization.EnumMember]
		NotIn = 9,
		
		[System.Runtime.Serialization.EnumMember]
		Between = 10,
		
		[System.Runtime.Serialization.EnumMember]
		NotBetween = 11,
		
		[System.Runtime.Serialization.EnumMember]
		Null = 12,
		
		[System.Runtime.Serialization.EnumMember]
		NotNull = 13,
		
		[System.Runtime.Serialization.EnumMember]
		Yesterday = 14,
		
		[System.Runtime.Serialization.EnumMember]
		Today = 15,
		
		[System.Runtime.Serialization.EnumMember]
		Tomorrow = 16,
		
		[System.Runtime.Serialization.EnumMember]
		Last7Days = 17,
		
		[System.Runtime.Serialization.EnumMember]
		Next7Days = 18,
		
		[System.Runtime.Serialization.EnumMember]
		LastWeek = 19,
		
		[System.Runtime.Serialization.EnumMember]
		ThisWeek = 20,
		
		[System.Runtime.Serialization.EnumMember]
		NextWeek = 21,
		
		[System.Runtime.Serialization.EnumMember]
		LastMonth = 22,
		
		[System.Runtime.Serialization.EnumMember]
		ThisMonth = 23,
		
		[System.Runtime.Serialization.EnumMember]
		NextMonth = 24,
		
		[System.Runtime.Serialization.EnumMember]
		On = 25,
		
		[System.Runtime.Serialization.EnumMember]
		OnOrBefore = 26,
		
		[System.Runtime.Serialization.EnumMember]
		OnOrAfter = 27,
		
		[System.Runtime.Serialization.EnumMember]
		LastYear = 28,
		
		[System.Runtime.Serialization.EnumMember]
		ThisYear = 29,
		
		[System.Runtime.Serialization.EnumMember]
		NextYear = 30,
		
		[System.Runtime.Serialization.EnumMember]
		LastXHours = 31,
		
		[System.Runtime.Serialization.EnumMember]
		NextXHours = 32,
		
		[System.Runtime.Serialization.EnumMember]
		LastXDays = 33,
		
		[System.Runtime.Serialization.EnumMember]
		NextXDays = 34,
		
		[System.Runtime.Serialization.EnumMember]
		LastXWeeks = 35,
		
		[System.Runtime.Serialization.EnumMember]
		NextXWeeks = 36,
		
		[System.Runtime.Serialization.EnumMember]
		LastXMonths = 37,
		
		[System.Runtime.Serialization.EnumMember]
		NextXMonths = 38,
		
		[System.Runtime.Serialization.EnumMember]
		LastXYears = 39,
		
		[System.Runtime.Serialization.EnumMember]
		NextXYears = 40,
		
		[System.Runtime.Serialization.EnumMember]
		EqualUserId = 41,
		
		[System.Runtime.Serialization.EnumMember]
		NotEqualUserId = 42,
		
		[System.Runtime.Serialization.EnumMember]
		EqualBusinessId = 43,
		
		[System.Runtime.Serialization.EnumMember]
		NotEqualBusinessId = 44,
		
		[System.Runtime.Serialization.EnumMember]
		ChildOf = 45,
		
		[System.Runtime.Serialization.EnumMember]
		Mask = 46,
		
		[System.Runtime.Serialization.EnumMember]
		NotMask = 47,
		
		[System.Runtime.Serialization.EnumMember]
		MasksSelect = 48,
		
		[System.Runtime.Serialization.EnumMember]
		Contains = 49,
		
		[System.Runtime.Serialization.EnumMember]
		DoesNotContain = 50,
		
		[System.Runtime.Serialization.EnumMember]
		EqualUserLanguage = 51,
		
		[System.Runtime.Serialization.EnumMember]
		NotOn = 52,
		
		[System.Runtime.Serialization.EnumMember]
		OlderThanXMonths = 53,
		
		[System.Runtime.Serialization.EnumMember]
		BeginsWith = 54,
		
		[System.Runtime.Serialization.EnumMember]
		DoesNotBeginWith = 55,
		
		[System.Runtime.Serialization.EnumMember]
		EndsWith = 56,
		
		[System.Runtime.Serialization.EnumMember]
		DoesNotEndWith = 57,
		
		[System.Runtime.Serialization.EnumMember]
		ThisFiscalYear = 58,
		
		[System.Runtime.Serialization.EnumMember]
		ThisFiscalPeriod = 59,
		
		[System.Runtime.Serialization.EnumMember]
		NextFiscalYear = 60,
		
		[System.Runtime.Serialization.EnumMember]
		NextFiscalPeriod = 61,
		
		[System.Runtime.Serialization.EnumMember]
		LastFiscalYear = 62,
		
		[System.Runtime.Serialization.EnumMember]
		LastFiscalPeriod = 63,
		
		[System.Runtime.Serialization.EnumMember]
		LastXFiscalYears = 64,
		
		[System.Runtime.Serialization.EnumMember]
		LastXFiscalPeriods = 65,
		
		[System.Runtime.Serialization.EnumMember]
		NextXFiscalYears = 66,
		
		[System.Runtime.Serialization.EnumMember]
		NextXFiscalPeriods = 67,
		
		[System.Runtime.Serialization.EnumMember]
		InFiscalYear = 68,
		
		[System.Runtime.Serialization.EnumMember]
		InFiscalPeriod = 69,
		
		[System.Runtime.Serialization.EnumMember]
		InFiscalPeriodAndYear = 70,
		
		[System.Runtime.Serialization.EnumMember]
		InOrBeforeFiscalPeriodAndYear = 71,
		
		[System.Runtime.Serialization.EnumMember]
		InOrAfterFiscalPeriodAndYear = 72,
		
		[System.Runtime.Serialization.EnumMember]
		EqualUserTeams = 73,
		
		[System.Runtime.Serialization.EnumMember]
		EqualUserOrUserTeams = 74,
		
		[System.Runtime.Serialization.EnumMember]
		Under = 75,
		
		[System.Runtime.Serialization.EnumMember]
		NotUnder = 76,
		
		[System.Runtime.Serialization.EnumMember]
		UnderOrEqual = 77,
		
		[System.Runtime.Serialization.EnumMember]
		Above = 78,
		
		[System.Runtime.Serialization.EnumMember]
		AboveOrEqual = 79,
		
		[System.Runtime.Serialization.EnumMember]
		EqualUserOrUserHierarchy = 80,
		
		[System.Runtime.Serialization.EnumMember]
		EqualUserOrUserHierarchyAndTeams = 81,
		
		[System.Runtime.Serialization.EnumMember]
		OlderThanXYears = 82,
		
		[System.Runtime.Serialization.EnumMember]
		OlderThanXWeeks = 83,
		
		[System.Runtime.Serialization.EnumMember]
		OlderThanXDays = 84,
		
		[System.Runtime.Serialization.EnumMember]
		OlderThanXHours = 85,
		
		[System.Runtime.Serialization.EnumMember]
		OlderThanXMinutes = 86,
	}
}
