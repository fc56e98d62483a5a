/*
 * Names the three output formats a save can target: Excel, PDF or HTML.
 */
namespace TelriTor.Office.Excel
{
	public enum SaveFormat
	{
		/// <summary>
		/// First member, so its value is 0 and the enum's default.
		/// </summary>
		Excel,
		Pdf,
		Html
	}
}
