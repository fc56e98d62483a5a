namespace TelriTor.Office.Excel
{
	public enum ExcelVersion
	{
		Default,
		Excel2003,
		Excel2007,
		Excel2010,
		/// <summary>
		/// Explicit 4 equals the implicit count, so the numeric values stay 0 to 4.
		/// </summary>
		Excel2013 = 4
	}

	public class ExcelConsts
	{
		/// <summary>
		/// The runtime connection of the Excel components: the Excel connection manager's type.
		/// </summary>
		public const string Prop_EXCEL = "ZS-EXCEL";
	}
}
