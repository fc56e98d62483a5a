using System;
using System.ComponentModel;
using TelriTor.Common;
using TelriTor.Common.IO;
using TelriTor.Common.Ssis;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using System.IO;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common.Connectivity;



namespace TelriTor.PowerPack.Common
{
    /// <summary>
    /// abstract class which is base class for all SSIS task version of custom Source with filter functionlity.
    /// </summary>
    public class SourceWithFilterBase : DtsBaseTask
    {
        /// <summary>
        /// Description for where clause expression parameter
        /// </summary>
        /// <summary>
        /// Written from its callers (the transfer task pages, which append RTF to it): the filter
        /// tab's help, an open RTF document.
        /// </summary>
        public const string DefaultFileFilterHelp = @"{\rtf1 {\b Include/Exclude:} a wildcard (e.g. *.csv) or, with regular expressions on, a pattern; a filter starting with - excludes.";

        public const string PROP_WHERE_DESC = "Where clause expression to filter items. (e.g. Size>100 and Extension IN ('.txt','.csv') )";
        /// <summary>
        /// Description for sort order parameter
        /// </summary>
        public const string PROP_SORT_ORDER_DESC = "Sort order (e.g. Ascending or Descending)";
        /// <summary>
        /// Description for include pattern parameter
        /// </summary>
        public const string PROP_INCLUDE_PATTERN_DESC = @"Regular expression pattern to include items from selection (if you apply MyFile*.* filter for source path and then use IncludeRegXPattern=(\.txt$|\.csv$) then it will include only txt and csv files with matching name pattern";
        /// <summary>
        /// Description for exclude pattern parameter
        /// </summary>
        public const string PROP_EXCLUDE_PATTERN_DESC = @"Regular expression pattern to exclude items from selection  (if you apply MyFile*.* filter for source path and then use ExcludeRegXPattern=(\.msi$|\.exe$) then it will include all files with matching name but exclude *.msi and *.exe";


        /// <summary>
        /// Description for option to check against full path
        /// </summary>
        public const string PROP_TREAT_REGX_FOR_FULL_PATH_DESC = @"Treat include/exclude Regular Expression as Full Path expression rather than file name. If you have a use case of checking against Folder name pattern along with file name then use this option. When you check this option then using ^ in the front of expression will not work for File name pattern so instead of something like this ^MyFile\w+\.csv$ you need to change prefix check like this  [\\\\|/]MyFile\w+\.csv$ this way it works against full path check.";
        /// <summary>
        /// Description for sort by parameter
        /// </summary>
        public const string PROP_SORT_BY_DESC = "Property by which you want to sort result";
        /// <summary>
        /// Description for sort items enable/disable parameter
        /// </summary>
        public const string PROP_ENABLE_SORT_DESC = "Sort items by specified attribute";

        /// <summary>
        /// Description for top or max items parameter
        /// </summary>
        public const string PROP_MAX_ITEMS_DESC = "Maximum items to return (e.g. TOP)";
        /// <summary>
        /// Description for skip items parameter
        /// </summary>
        public const string PROP_SKIP_ITEMS_DESC = "Maximum items to skip (e.g. SKIP)";

        /// <summary>
        /// Runtime variable used for filter ues
        /// </summary>
        protected TelriTor.Common.IO.FileFilterInfo _filter;


        /// <summary>
        /// Initializes a new instance of the <see cref="SourceWithFilterBase" /> class.
        /// </summary>
        /// <param name="task">The task.</param>
        /// <param name="className">Name of the class.</param>
        public SourceWithFilterBase(string task, string className)
            : base(task, className)
        {
            // Every filter setting is stored in this object, so the public properties below are
            // only views over it.
            _filter = new FileFilterInfo();

            // Regex patterns match the full path by default; a class name containing "dynamodb"
            // (compared in lower case) switches to name-only matching.
            _filter.TreatRegXForFullPath = true;
            if (className.ToLowerInvariant().Contains("dynamodb"))
                _filter.TreatRegXForFullPath = false;
        }


        /// <summary>
        /// Gets or sets regular expression expression to exclude items from selection  (if you apply MyFile*.* filter for source path and then use ExcludeRegXPattern=(\.msi$|\.exe$) then it will include all files with matching name but exclude *.msi and *.exe
        /// </summary>
        /// <value>
        /// The exclude reg x pattern.
        /// </value>
        [Category("Source")]
        [Description(PROP_EXCLUDE_PATTERN_DESC)]
        [TaskProperty()]
        public string ExcludeRegXPattern { get { return _filter.ExcludeRegXPattern; } set { _filter.ExcludeRegXPattern = value; } }

        /// <summary>
        /// Gets or sets regular expression pattern to include items from selection (if you apply MyFile*.* filter for source path and then use IncludeRegXPattern=(\.txt$|\.csv$) then it will include only txt and csv files with matching name pattern
        /// </summary>
        /// <value>
        /// The include reg x pattern.
        /// </value>
        [Category("Source")]
        [Description(PROP_INCLUDE_PATTERN_DESC)]
        [TaskProperty()]
        public string IncludeRegXPattern { get { return _filter.IncludeRegXPattern; } set { _filter.IncludeRegXPattern = value; } }

        /// <summary>
        /// Gets or sets a value indicating whether [treat reg x for full path]. Treat include/exclude Regular Expression as Full Path expression rather than file name. If you have a use case of checking against Folder name pattern along with file name then use this option. When you check this option then using ^ in the front of expression will not work for File name pattern so instead of something like this ^MyFile\w+\.csv$ you need to change prefix check like this  [\\\\|/]MyFile\w+\.csv$ this way it works against full path check.
        /// </summary>
        /// <value>
        /// <c>true</c> if [treat reg x for full path]; otherwise, <c>false</c>.
        /// </value>
        [Category("Source")]
        [Description(PROP_TREAT_REGX_FOR_FULL_PATH_DESC)]
        [TaskProperty()]
        [DefaultValue(true)]
        public virtual bool TreatRegXForFullPath
        {
            // Both accessors go through _filter, so after SetFilter the value comes from the new
            // filter object, not the one made in the constructor.
            get { return _filter.TreatRegXForFullPath; }
            set { _filter.TreatRegXForFullPath = value; }
        }


        /// <summary>
        /// Gets or sets the sort by. Property by which you want to sort result
        /// </summary>
        /// <value>
        /// The sort by.
        /// </value>
        [Category("Source")]
        [Description(PROP_SORT_BY_DESC)]
        [TaskProperty()]
        public FileProperty SortBy { get { return _filter.SortBy; } set { _filter.SortBy = value; } }

        /// <summary>
        /// Gets or sets the sort direction. Sort order (e.g. Ascending or Descending)
        /// </summary>
        /// <value>
        /// The sort direction.
        /// </value>
        [Category("Source")]
        [Description(PROP_SORT_ORDER_DESC)]
        [TaskProperty()]
        public SortDirection SortDirection { get { return _filter.SortDirection; } set { _filter.SortDirection = value; } }

        /// <summary>
        /// Gets or sets the where clause. Where clause expression to filter items. (e.g. Size>100 and Extension IN ('.txt','.csv') )
        /// </summary>
        /// <value>
        /// The where clause.
        /// </value>
        [Category("Source")]
        [Description(PROP_WHERE_DESC)]
        [TaskProperty()]
        public string WhereClause { get { return _filter.WhereClause; } set { _filter.WhereClause = value; } }

        /// <summary>
        /// Gets or sets a value indicating whether [enable sort]. Sort items by specified attribute
        /// </summary>
        /// <value>
        ///   <c>true</c> if [enable sort]; otherwise, <c>false</c>.
        /// </value>
        [Category("Source")]
        [Description(PROP_ENABLE_SORT_DESC)]
        [TaskProperty()]
        public bool EnableSort { get { return _filter.EnableSort; } set { _filter.EnableSort = value; } }

        /// <summary>
        /// Gets or sets the maximum items. Maximum items to return (e.g. TOP)
        /// </summary>
        /// <value>
        /// The maximum items.
        /// </value>
        [Category("Source")]
        [Description(PROP_MAX_ITEMS_DESC)]
        [TaskProperty()]
        public int MaxItems { get { return _filter.MaxItems; } set { _filter.MaxItems = value; } }

        /// <summary>
        /// Gets or sets the skip items. Maximum items to skip (e.g. SKIP)
        /// </summary>
        /// <value>
        /// The skip items.
        /// </value>
        [Category("Source")]
        [Description(PROP_SKIP_ITEMS_DESC)]        
        [TaskProperty()]
        public int SkipItems { get { return _filter.SkipItems; } set { _filter.SkipItems = value; } }

        /// <summary>
        /// Sets the filter.
        /// </summary>
        /// <param name="fi">The fi.</param>
        public void SetFilter(FileFilterInfo fi)
        {
            // From here on the task and the caller share this same object, so later changes on
            // either side show up on the other.
            _filter = fi;

            // These assignments write each value back into the object just assigned, so they
            // change nothing; a null fi throws on this first read.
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
        /// Gets the filter.
        /// </summary>
        /// <returns></returns>
        public FileFilterInfo GetFilter()
        {
            // Returns the live filter object rather than a copy, so changes the caller makes reach
            // this task.
            return _filter;
        }


    }
}
