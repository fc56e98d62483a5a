namespace TelriTor.Common.Data
{
    /// <summary>
    /// Style of the HTML table that wraps a body (see HtmlTableStyleHelper.FixBadHtmlAndAddStyle).
    /// </summary>
    public class TableStyle
    {
        /// <summary>
        /// CSS of the table element.
        /// </summary>
        public string Style { get; set; }

        /// <summary>
        /// Also set the base font inline on the wrapping cell.
        /// </summary>
        public bool UseInlineStyle { get; set; }
    }

    /// <summary>
    /// Paper size of a printed sheet. Unknown keeps the writer's default; other names match the
    /// writer's own paper size names.
    /// </summary>
    public enum PaperSize
    {
        Unknown
    }
}
