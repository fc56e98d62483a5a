namespace TelriTor.Office.Excel
{
	public enum ExcelVersion
	{
		Default,
		v2003,
		v2007,
		v2010,
		/// <summary>
		/// Explicit 4 equals the implicit count, so the numeric values stay 0 to 4.
		/// </summary>
		v2013 = 4
	}
}
