/*
 * Adds file-filter settings to the base task. Every filter property reads and writes one
 * FileFilterInfo held in _filter, so the object GetFilter returns always matches the current
 * property values. The constructor sets TreatRegXForFullPath to true, except when the class name
 * contains "directory" in any letter case. The description constants supply the Description
 * attribute text for these properties.
 */
using System.ComponentModel;
using TelriTor.Common;
using TelriTor.Common.IO;
using TelriTor.Common.Ssis;

namespace TelriTor.PowerPack.Common
{
    public class SourceWithFilterBase : DtsBaseTask
    {
        #region Properties

        /// <summary>
        /// Constants rather than fields because attribute arguments must be compile-time values.
        /// </summary>
        public const string PROP_WHERE_DESC =
            "Where clause expression to filter items. (e.g. Size>100 and Extension IN ('.txt','.csv') )";

        public const string PROP_SORT_ORDER_DESC = "Sort order (e.g. Ascending or Descending)";

        public const string PROP_INCLUDE_PATTERN_DESC =
            "Regular expression pattern to include items from selection (if you apply MyFile*.* filter for source path and then use IncludeRegXPattern=(\\.txt$|\\.csv$) then it will include only txt and csv files with matching name pattern";

        public const string PROP_EXCLUDE_PATTERN_DESC =
            "Regular expression pattern to exclude items from selection  (if you apply MyFile*.* filter for source path and then use ExcludeRegXPattern=(\\.msi$|\\.exe$) then it will include all files with matching name but exclude *.msi and *.exe";

        public const string PROP_TREAT_REGX_FOR_FULL_PATH_DESC =
            "Treat include/exclude Regular Expression as Full Path expression rather than file name. If you have a use case of checking against Folder name pattern along with file name then use this option. When you check this option then using ^ in the front of expression will not work for File name pattern so instead of something like this ^MyFile\\w+\\.csv$ you need to change prefix check like this  [\\\\|/]MyFile\\w+\\.csv$ this way it works against full path check.";

        public const string PROP_SORT_BY_DESC = "Property by which you want to sort result";

        public const string PROP_ENABLE_SORT_DESC = "Sort items by specified attribute";

        public const string PROP_MAX_ITEMS_DESC = "Maximum items to return (e.g. TOP)";

        public const string PROP_SKIP_ITEMS_DESC = "Maximum items to skip (e.g. SKIP)";

        #endregion

        /// <summary>
        /// Single store behind all filter properties; protected so subclasses can pass it directly
        /// to file listing code.
        /// </summary>
        protected FileFilterInfo _filter;

        /// <summary>
        /// Example: a class name "ListDirectoryTask" lowercases to contain "directory", so regex
        /// matching is against the name only; "ListFilesTask" keeps full-path matching.
        /// </summary>
        public SourceWithFilterBase(string task, string className) : base(task, className)
        {
            _filter = new FileFilterInfo();
            _filter.TreatRegXForFullPath = true;
            if (className.ToLowerInvariant().Contains("directory"))
                _filter.TreatRegXForFullPath = false;
        }

        #region Filter Props

        [TaskProperty]
        [Category("Source")]
        [Description(PROP_EXCLUDE_PATTERN_DESC)]
        public string ExcludeRegXPattern
        {
            get { return _filter.ExcludeRegXPattern; }
            set { _filter.ExcludeRegXPattern = value; }
        }

        [TaskProperty]
        [Category("Source")]
        [Description(PROP_INCLUDE_PATTERN_DESC)]
        public string IncludeRegXPattern
        {
            get { return _filter.IncludeRegXPattern; }
            set { _filter.IncludeRegXPattern = value; }
        }

        /// <summary>
        /// The attribute says true, which matches the constructor except for directory class names,
        /// where the constructed value is false.
        /// </summary>
        [TaskProperty]
        [Category("Source")]
        [Description(PROP_TREAT_REGX_FOR_FULL_PATH_DESC)]
        [DefaultValue(true)]
        public virtual bool TreatRegXForFullPath
        {
            get { return _filter.TreatRegXForFullPath; }
            set { _filter.TreatRegXForFullPath = value; }
        }

        [TaskProperty]
        [Category("Source")]
        [Description(PROP_SORT_BY_DESC)]
        public FileProperty SortBy
        {
            get { return _filter.SortBy; }
            set { _filter.SortBy = value; }
        }

        [TaskProperty]
        [Category("Source")]
        [Description(PROP_SORT_ORDER_DESC)]
        public SortDirection SortDirection
        {
            get { return _filter.SortDirection; }
            set { _filter.SortDirection = value; }
        }

        [TaskProperty]
        [Category("Source")]
        [Description(PROP_WHERE_DESC)]
        public string WhereClause
        {
            get { return _filter.WhereClause; }
            set { _filter.WhereClause = value; }
        }

        [TaskProperty]
        [Category("Source")]
        [Description(PROP_ENABLE_SORT_DESC)]
        public bool EnableSort
        {
            get { return _filter.EnableSort; }
            set { _filter.EnableSort = value; }
        }

        /// <summary>
        /// Stored as given; no range check happens here, so zero or negative values mean whatever
        /// FileFilterInfo's consumer makes of them.
        /// </summary>
        [TaskProperty]
        [Category("Source")]
        [Description(PROP_MAX_ITEMS_DESC)]
        public int MaxItems
        {
            get { return _filter.MaxItems; }
            set { _filter.MaxItems = value; }
        }

        [TaskProperty]
        [Category("Source")]
        [Description(PROP_SKIP_ITEMS_DESC)]
        public int SkipItems
        {
            get { return _filter.SkipItems; }
            set { _filter.SkipItems = value; }
        }

        #endregion

        /// <summary>
        /// After _filter is replaced, each setter writes fi's own value back into fi, so the net
        /// effect is adopting fi by reference; later property changes modify the caller's object.
        /// </summary>
        public void SetFilter(FileFilterInfo fi)
        {
            _filter = fi;

            EnableSort = fi.EnableSort;
            SortBy = fi.SortBy;
            SortDirection = fi.SortDirection;
            WhereClause = fi.WhereClause;
            MaxItems = fi.MaxItems;
            SkipItems = fi.SkipItems;
            IncludeRegXPattern = fi.IncludeRegXPattern;
            ExcludeRegXPattern = fi.ExcludeRegXPattern;
            TreatRegXForFullPath = fi.TreatRegXForFullPath;
        }

        /// <summary>
        /// Returns the live instance rather than a copy, so changes made through it show up in the
        /// task's properties.
        /// </summary>
        public FileFilterInfo GetFilter()
        {
            return _filter;
        }
    }
}
