using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace TelriTor.Crm.DynamicsCrm.Organization2011
{
	[Serializable]
	[GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
	[DebuggerStepThrough]
	[DataContract(Name = "FetchExpression", Namespace = "http://schemas.microsoft.com/xrm/2011/Contracts")]
	public class FetchExpression : QueryBase
	{
        [OptionalField]
        private string QueryField;

		public FetchExpression()
		{
		}

		[DataMember]
		public string Query
		{
			get
			{
				return QueryField;
			}
			set
			{
                if ((object.ReferenceEquals(QueryField, value) != true))
				{
					QueryField = value;
                    RaisePropertyChanged(A.a.dr(122006));
				}
			}
		}
	}
}
