namespace TelriTor.Common.IO
{
    /// <summary>
    /// The file filter a task keeps (SourceWithFilterBase) and its filter page edits: which
    /// files to take by pattern, in which order, how many, and a row filter on the file list.
    /// </summary>
    public class FileFilterInfo
    {
        public string IncludeRegXPattern { get; set; }
        public string ExcludeRegXPattern { get; set; }
        public bool TreatRegXForFullPath { get; set; }
        public bool EnableSort { get; set; }
        public FileProperty SortBy { get; set; }
        public SortDirection SortDirection { get; set; }
        public string WhereClause { get; set; }
        public int MaxItems { get; set; }
        public int SkipItems { get; set; }
    }
}
