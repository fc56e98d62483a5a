/*
 * Runs a data export from an SSIS task. Almost every task property reads or writes one shared
 * CsvGenArgs object (_gen), and that object is later passed to DataExportHelper.ExportFile.
 * Validate checks row header and footer placeholders, the target selection, and which format and
 * target combinations are allowed. PerformAction first expands header and footer templates and
 * settles the output format with its escape functions or writer factory. It then loads optional
 * mapping text, applies limits, and resolves the target into a path, a connection string or a
 * variable writer. Finally it exports from a database connection built from the source connection
 * manager.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.Data.MapFile;
using TelriTor.Common.Ssis;
using TelriTor.Office.Excel;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Task
{
    /// <summary>
    /// Keeps its settings in _gen rather than in its own fields, apart from the target and mapping
    /// selectors. A derived task may preset _gen.Format; if it stays Default, the format is
    /// detected from Target at run time.
    /// </summary>
    public class ExportTaskBase : DtsBaseTask
    {
        /// <summary>
        /// Copied onto each loaded map by OnBeforeMapLoad, so it affects only runs that use a
        /// mapping file.
        /// </summary>
        protected bool _singleDatasetArray = false;
        /// <summary>
        /// Placeholders in this path and in the relations text are expanded in PerformAction only
        /// when the format is Excel; this class itself never assigns either field.
        /// </summary>
        protected string _excelReportTemplatePath;
        protected string _excelReportTemplateRelations;

        /// <summary>
        /// Raw source text (objects, query or proc), kept unexpanded; PerformAction expands its
        /// placeholders just before export.
        /// </summary>
        protected string SourceInternal;
        /// <summary>
        /// The single settings object behind most properties; SetDefaults replaces it with a fresh
        /// instance, so values written into it before that call are lost.
        /// </summary>
        protected CsvGenArgs _gen;

        /// <summary>
        /// Set by the DateFormat setter whatever the value, so assigning an empty string still
        /// marks the format as set.
        /// </summary>
        protected bool _dateformatset = false;
        
        public ExportTaskBase(string task, string className) : base(task, className)
        {
        }


        /// <summary>
        /// Builds a new _gen: Format Default defers the format choice to detection from Target,
        /// splitting starts off with 100000 rows per file preset, and an empty source does not fail
        /// the task.
        /// </summary>
        protected override void SetDefaults()
        {
            base.SetDefaults();

            _gen = new CsvGenArgs();
            _gen.Format = FileFormat.Default;
            _gen.SuffixFormatOnPart = true;
            _gen.ThrowErrorIfSourceDataMissing = false;
            _gen.SplitFiles = false;
            _gen.MaxRowsPerFile = 100000;
        }

        public CsvGenArgs InnerObject { get { return _gen; } }

        protected CsvGenArgs Gen { get { return _gen; } }
        protected bool Dateformatset { get { return _dateformatset; } }

        /// <summary>
        /// The setter raises _dateformatset as well as storing the format, so Dateformatset tells
        /// whether DateFormat was ever assigned.
        /// </summary>
        [TaskPropertyAttribute]
        [Category("Settings")]
        [Description("Custom display format for date/time value with time part. Keep blank to use default format (e.g. yyyy-MM-dd HH:mm:ss). You can use any valid Standard or custom format specifiers. For standard Date Format use short letters (e.g. d, D, f, F, g, G...) listed here https://learn.microsoft.com/en-us/dotnet/standard/base-types/standard-date-and-time-format-strings. For custom Format specifiers (e.g. yyyy-MM-dd) use any valid values (e.g. d,dd,M,MM,MMM,MMMM,yy,yyyy,H,HH,h,hh,m,mm,s,ss,f,ff,fff,K,t,tt,T,TT,z,zzz...) from here https://learn.microsoft.com/en-us/dotnet/standard/base-types/custom-date-and-time-format-strings. Enter just dot (.) to use default format. This is useful when PreserveFormatting=true and you don't want to use custom format for date time cells. By default PreserveFormatting option is ignored for Int64, Date and DateTime cells and custom format is applied. All other datatypes will respect PreserveFormatting option. If you do not use format for date time then by default numeric value is displayed which you manually have to adjust first time and then PreserveFormatting option helps going forward.")]
        public string DateFormat { get { return Gen.DatetimeFormat; } set { _dateformatset = true; Gen.DatetimeFormat = value; } }


        [TaskPropertyAttribute]
        [Category("Settings")]
        [Description("Specify after how may rows you want to report progress in log")]
        public int ProgressIntervalRows { get { return _gen.ProgressIntervalRows; } set { _gen.ProgressIntervalRows = value; } }

        [TaskPropertyAttribute]
        [Category("Source")]
        [Description("Command Timeout for source query. 0 means no timeout")]
        public int Timeout { get { return _gen.Timeout; } set { _gen.Timeout = value; } }

        [TaskPropertyAttribute]
        [Category("Settings")]
        [Description("When this setting is true then Source data must have one or more records otherwise task will fail with error.")]
        public bool ThrowErrorIfSourceDataMissing { get { return _gen.ThrowErrorIfSourceDataMissing; } set { _gen.ThrowErrorIfSourceDataMissing = value; } }

        #region SourceConnection

        /// <summary>
        /// Holds the connection manager's ID. Connection accepts a name or an ID, turns it into an
        /// ID through GetConnectionID, and reads back the name through GetConnectionName.
        /// </summary>
        string _connectionId;
        [TaskPropertyAttribute]
        [Category("Source")]
        [Description("Connection for source table/query from which you want to export data. This can be valid ADO.net or OLEDB connection Manager Name or ID")]
        public string Connection
        {
            get
            {
                return GetConnectionName(Connections, _connectionId);
            }
            set
            {
                _connectionId = GetConnectionID(Connections, value);
            }
        }
        #endregion

        [TaskPropertyAttribute]
        [Category("Source")]
        [Description("Source for the data. This can be table(s), query, view(s) or proc. If its other than table or view then you must specify --proc or --query parameter to indicate access mode. You may list multiple objects by separating them using vertical bar (e.g table1|table2|view1). You can also use pattern for objects (e.g.  cust%|prod%) ")]
        public string Source { get { return SourceInternal; } set { SourceInternal = value; } }


        [TaskPropertyAttribute]
        [Category("Source")]
        [Description("Separator to split multiple source objects / sql queries. If certain characters found in your sql query (e.g. | ) then use this property to specify custom split character.")]
        public string SourceSplitChar { get { return _gen.SourceSplitChar; } set { _gen.SourceSplitChar = value; } }

        /// <summary>
        /// Has no TaskPropertyAttribute; the value passes through SchemaNameInternal into
        /// _gen.SchemaPattern.
        /// </summary>
        [Description("Schema name or pattern to search for objects when object name contains pattern (e.g. Cust%)")]
        [Category("Source")]
        public string Schema { get { return SchemaNameInternal; } set { SchemaNameInternal = value; } }

        [TaskPropertyAttribute]
        [Category("Settings")]
        [Description("If pattern used on object name then do not include matching views in the objects to export.")]
        public bool ExcludeViews { get { return _gen.ExcludeViews; } set { _gen.ExcludeViews = value; } }

        [TaskPropertyAttribute]
        [Category("Settings")]
        [Description("If pattern used on object name then do not include matching views in the objects to export.")]
        public bool ExcludeTables { get { return _gen.ExcludeTables; } set { _gen.ExcludeTables = value; } }

        #region Mapping Setup
                
        /// <summary>
        /// Only when this is true does LoadMapInfo read any mapping source; otherwise _gen.MapInfo
        /// becomes null for the run.
        /// </summary>
        bool _useMappingFile;
        [TaskPropertyAttribute]
        [Category("Mapping")]
        [Description("Use custom layout and additional processing instructions per column. This option is only valid for JSON Export at this moment.")]
        public bool UseMappingFile { get { return _useMappingFile; } set { _useMappingFile = value; } }

        /// <summary>
        /// Chooses which of MappingDirectValue, MappingVariable, MappingFilePathVariable or
        /// MappingFilePath LoadMapInfo reads.
        /// </summary>
        FileValueAccessMode _mappingAccessMode;
        [TaskPropertyAttribute]
        [Category("Mapping")]
        [Description("AccessMode for Mapping file. This determines how mapping information will be read at runtime")]
        public FileValueAccessMode MappingAccessMode { get { return _mappingAccessMode; } set { _mappingAccessMode = value; } }

        string _mappingDirectValue;
        [TaskPropertyAttribute]
        [Category("Mapping")]
        [Description("Mapping information in the format of XML")]
        public string MappingDirectValue { get { return _mappingDirectValue; } set { _mappingDirectValue = value; } }

        string _mappingVariable;
        [TaskPropertyAttribute]
        [Category("Mapping")]
        [Description("Variable which holds mapping information")]
        public string MappingVariable { get { return _mappingVariable; } set { _mappingVariable = value; } }

        string _mappingFilePathVariable;
        [TaskPropertyAttribute]
        [Category("Mapping")]
        [Description("Variable which holds mapping file path")]
        public string MappingFilePathVariable { get { return _mappingFilePathVariable; } set { _mappingFilePathVariable = value; } }

        /// <summary>
        /// Used as the map path only in File mode, and the path is taken as written, without
        /// placeholder expansion.
        /// </summary>
        [TaskPropertyAttribute]
        [Category("Mapping")]
        [Description("Mapping file path which contains custom layout and additional information")]
        public string MappingFilePath { get { return _gen.MapFile; } set { _gen.MapFile = value; } }
        #endregion

        #region Target Setup
        /// <summary>
        /// How Target is used depends on TargetAccessMode. It becomes the expanded path for
        /// DirectValue and for stream connections, and it is unused for Variable and plain
        /// connections. Format detection still reads its raw text whenever the format is Default.
        /// </summary>
        string _target;
        [TaskPropertyAttribute]
        [Category("Target")]
        [Description("Target file or folder path")]
        public string Target { get { return _target; } set { _target = value; } }

        ValueAccessMode _targetAccessMode;
        [TaskPropertyAttribute]
        [Category("Target")]
        [Description("AccessMode for response content write")]
        public ValueAccessMode TargetAccessMode { get { return _targetAccessMode; } set { _targetAccessMode = value; } }

        /// <summary>
        /// Receives the whole output through DestinationSetter when TargetAccessMode is Variable.
        /// </summary>
        string _targetVariable;
        [TaskPropertyAttribute]
        [Category("Target")]
        [Description("Variable in which you want to save response content")]
        public string TargetVariable { get { return _targetVariable; } set { _targetVariable = value; } }

        /// <summary>
        /// Stored as an ID and shown as a name, like Connection.
        /// </summary>
        string _targetConnectionId;
        [TaskPropertyAttribute]
        [Category("Target")]
        [Description("Target file connection where you want to write response content")]
        public string TargetConnection
        {
            get
            {
                return GetConnectionName(Connections, _targetConnectionId);
            }
            set
            {
                _targetConnectionId = GetConnectionID(Connections, value);
            }
        }

        [TaskPropertyAttribute]
        [Category("Target")]
        [Description("Append data at the end of file")]
        public bool Append { get { return _gen.Append; } set { _gen.Append = value; } }

        [TaskPropertyAttribute]
        [Category("Target")]
        [Description("Overwrite target file if exists")]
        public bool Overwrite { get { return _gen.Overwrite; } set { _gen.Overwrite = value; } }

        #endregion Target Section

        [TaskPropertyAttribute]
        [Category("Settings")]
        [Description("Compress file in gzip format")]
        public bool Compress { get { return Gen.CompressFile; } set { Gen.CompressFile = value; } }

        [TaskPropertyAttribute]
        [Category("Settings")]
        [Description("Keep source file after compressing it when --gzip option enabled. By default source file is deleted once its compressed.")]
        public bool KeepRaw { get { return Gen.KeepRawFile; } set { Gen.KeepRawFile = value; } }

        [TaskPropertyAttribute]
        [Category("Settings")]
        [Description("Split files by group by column value. e.g. if you group by Country field then you will have one file for each country. Country name will be used as file name suffix. If you specify --split option then you may have more than one file for each value in group by field depending on split size/rows you specify")]
        public string GroupByColumn { get { return Gen.GroupByColumn; } set { Gen.GroupByColumn = value; } }

        /// <summary>
        /// Public but without TaskPropertyAttribute; it is the backing path that Schema uses.
        /// </summary>
        public string SchemaNameInternal { get { return Gen.SchemaPattern; } set { Gen.SchemaPattern = value; } }


        [TaskPropertyAttribute]
        [Category("Settings")]
        [Description("Enable this option to define custom replacement rules (See also CustomEscapeSequenceRule). Replacement rule should contain key=value pairs separated by semicolon. You can hard code character directly or use designated keyword (e.g. supported keywords are {doublequote} {semicolon} {tab}, {cr}, {lf}, {null}). You can also use Hex chars to search (e.g. \\xff44=something). Use blank value in the second part to replace with blank. Example: {null}=\\0;\"=\"\";{semicolon}=\\{semicolon};{cr}=\\r;{lf}=\\n;{tab}=\\t;{columndelimiter}=\\{columndelimiter};\\xff32=;\\xff31=;{null}=;")]
        public bool EnableCustomEscapeSequence { get { return _gen.EnableCustomEscapeSequence; } set { _gen.EnableCustomEscapeSequence = value; } }

        [TaskPropertyAttribute]
        [Category("Settings")]
        [Description("Define custom replacement rules to search and replace certain characters. This option is only valid when EnableCustomEscapeSequence=true. Replacement rule should contain key=value pairs separated by semicolon (i.e. ; ). In the key=value pairs, left side you have to define character to be searched and on the right side replacement value. You can hard code character directly or use designated keyword (e.g. supported keywords are {doublequote} {semicolon} {tab}, {cr}, {lf}, {null}). You can also use Hex chars to search (e.g. \\xff44=something). Use blank value in the second part to replace with blank. Example: {null}=\\0;\"=\"\";{semicolon}=\\{semicolon};{cr}=\\r;{lf}=\\n;{tab}=\\t;{columndelimiter}=\\{columndelimiter};\\xff32=;\\xff31=;{null}=;")]
        public string CustomEscapeSequenceRule { get { return _gen.CustomEscapeSequenceRule; } set { _gen.CustomEscapeSequenceRule = value; } }


        [TaskPropertyAttribute]
        [Category("Settings")]
        [Description("Split into multiple files (when split enabled you can split by filesize or rowcount. Check --splitsize and --splitrows options).")]
        public bool SplitFiles { get { return _gen.SplitFiles; } set { _gen.SplitFiles = value; } }

        [TaskPropertyAttribute]
        [Category("Settings")]
        [Description("Maximum size per file. You can specify in bytes,kb,mb or gb. Example: 10mb, 5000kb, 1gb, 2000bytes")]
        public string MaxSizePerFile { get { return _gen.MaxSizePerFile; } set { _gen.MaxSizePerFile = value; } }

        [TaskPropertyAttribute]
        [Category("Settings")]
        [Description("Maximum rows per file")]
        public long MaxRowsPerFile { get { return _gen.MaxRowsPerFile; } set { _gen.MaxRowsPerFile = value; } }

     
        [TaskPropertyAttribute]
        [Category("Settings")]
        [Description("Maximum number of rows to export.")]
        public long MaxRowsToExport { get { return _gen.MaxRowsToExport; } set { _gen.MaxRowsToExport = value; } }


        #region Custom Formatting
        [TaskPropertyAttribute]
        [Category("Settings")]
        [Description("Culture setting for this task. This option is useful to control output format for certain data types (e.g. number, decimal) based on regional settings. In USA dot is used for decimal indicator but in Germany it may be comma. Leave this blank if you want to use system default settings.")]
        public string Culture {
            get { return _gen.Culture; }
            set { _gen.Culture = value; }
        }

       

        [TaskPropertyAttribute]
        [Category("Settings")]
        [Description("By default Boolean and numeric values are not placed around quotes (when quoted value setting enabled). If you want to change this behavior set this option to true")]
        public bool AlwaysQuoteRegardlessDataType
        {
            get { return _gen.AlwaysQuoteRegardlessDataType; }
            set { _gen.AlwaysQuoteRegardlessDataType = value; }
        }
        #endregion



        /// <summary>
        /// Records each failure in isValid instead of returning at the first one, so every problem
        /// is reported in one pass. An exception becomes a reported error and a Failure result.
        /// </summary>
        public override DTSExecResult Validate(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log)
        {
            bool isValid = true;
            if (base.Validate(connections, varDispenser, events, log) == DTSExecResult.Failure)
            {
                isValid = false;
            }

            try
            {
                // Only tasks that implement ISupportHeaderFooter and have row-level output on get
                // their row header and footer placeholders checked; document-level text is not
                // checked here.
                if (this is ISupportHeaderFooter ISupportHeaderFooter)
                {
                    if (ISupportHeaderFooter.UseRowLevelHeaderFooter)
                    {
                        if (!ValidatePlaceHolders(ISupportHeaderFooter.RowHeader, "Row Header", false)) isValid = false;
                        if (!ValidatePlaceHolders(ISupportHeaderFooter.RowFooter, "Row Footer", false)) isValid = false;
                    }
                }

                // Checks the target against TargetAccessMode, using the same four target
                // properties that PerformAction reads.
                if (ValidatePathSelection(connections,varDispenser , events,log, "Target", TargetAccessMode, Target, TargetVariable, TargetConnection,true) == DTSExecResult.Failure)
                {
                    isValid = false;
                }


                // Splitting writes several outputs, while a variable target receives a single
                // value through DestinationSetter, so this pair is rejected.
                if (SplitFiles && TargetAccessMode == ValueAccessMode.Variable)
                {
                    FireError("Cannot use SplitFiles option when TargetAccessMode=DirectValue not supported");
                    isValid = false;
                }

                // The check sees _gen.Format before PerformAction detects it, so it only catches
                // Excel set explicitly, not Excel that would be inferred from Target.
                if (_gen.Format == FileFormat.Excel)
                {
                    if (TargetAccessMode == ValueAccessMode.Variable)
                    {
                        FireError("VariableValue access mode for target is not supported with ExcelTemplate");
                        isValid = false;
                    }
                }

     
            }
            catch (Exception ex)
            {
                FireError(ex.Message);
                isValid = false;
            }

            if(!isValid) return DTSExecResult.Failure;

            return DTSExecResult.Success;
        }

        /// <summary>
        /// Order matters: format settings come first, so the escape functions and writer factory
        /// exist; then the map and limits; all of this is done before ExportFile reads _gen.
        /// </summary>
        protected void PerformAction()
        {
            PrepareFormatSettings();

            // Looked up by the name that the Connection property returns.
            ConnectionManager cmSource = Connections[Connection];
            

            _gen.MapInfo = LoadMapInfo();

            // Runs after MapInfo is assigned and before export.
            _gen.SetLimits();

            // Checked after PrepareFormatSettings, so a format detected as Excel from Target also
            // gets its template paths expanded.
            if (_gen.Format == FileFormat.Excel)
            {
                _gen.ExcelReportTemplatePath = ReplacePlaceHolders(_excelReportTemplatePath);
                _gen.ExcelReportTemplateRelations = ReplacePlaceHolders(_excelReportTemplateRelations);
            }

            // The source connection is disposed when ExportFile returns or throws.
            using (IDbConnection cn = GetDBConnectionFromSsisConnectionMgr(cmSource))
            {
                // The target passed to ExportFile: an expanded path, a connection string, or empty
                // when the output goes to a variable.
                string data;
                switch (TargetAccessMode)
                {
                    case ValueAccessMode.DirectValue:
                        data = ReplacePlaceHolders(Target);
                        break;
                    case ValueAccessMode.Variable:
                        // No path is used here; output comes back through OutputSetter, which
                        // writes the text into TargetVariable.
                        data = string.Empty;
                        _gen.OutputSetter = DestinationSetter;
                        break;
                    case ValueAccessMode.Connection:
                        // Resolved from the name that TargetConnection returns.
                        ConnectionManager cmTarget = GetConnectionManager(TargetConnection);

                        // A stream-capable connection manager provides an IStreamConnection, and
                        // the expanded Target is passed as the data to write through it; a license
                        // check follows.
                        if (cmTarget.InnerObject is ISupportStream)
                        {
                            // The as-cast gives null when the acquired object is not an
                            // IStreamConnection.
                            IStreamConnection csS3 = cmTarget.AcquireConnection(null) as IStreamConnection;
                            _gen.StreamConnection = csS3;
                            data = ReplacePlaceHolders(Target);
                            FireInformation("Connection will be used as target to save data: " + cmTarget.CreationName);
                            CheckLicenseDts(false, GetLicenseTypes(LicenseType.Free, LicenseType.Starter, LicenseType.Standard, LicenseType.Premium));
                            
                        }
                        else
                        {
                            // Any other connection manager supplies its connection string as the
                            // target.
                            data = GetConnectionString(TargetConnection);
                        }
                        

                        // An empty value from either branch stops the run before anything is
                        // exported.
                        if (string.IsNullOrEmpty(data))
                        {
                            throw new Exception("Target object must be properly configured. Check your connection batches");
                        }
                        break;
                    default:
                        // Any access mode other than the three handled above fails the run.
                        throw new ArgumentOutOfRangeException();
                }

                // Expanded at run time, so placeholders in the source can resolve differently
                // between executions.
                string sourceExp = ReplacePlaceHolders(SourceInternal);
                DataExportHelper.ExportFile(_gen, cn, sourceExp, data,logger:this);

            }
        }


   

        /// <summary>
        /// DirectValue and Variable load the mapping text itself after expansion. FileVariable and
        /// File first read a file whose text is then expanded and loaded; for example, in
        /// FileVariable mode a variable holding a path leads to that file's content being expanded
        /// and parsed. Any other mode throws.
        /// </summary>
        MapInfo LoadMapInfo()
        {
            if (!UseMappingFile) return null;
            MapFileLoader MapFileLoader=new MapFileLoader();
            // Subscribed before LoadMap, so the single-dataset flag is set on the map while it
            // loads.
            MapFileLoader.BeforeMapLoad += OnBeforeMapLoad;

            if (MappingAccessMode == FileValueAccessMode.DirectValue)
            {
                return MapFileLoader.LoadMap(ReplacePlaceHolders(MappingDirectValue), false, true);
            }

            if (MappingAccessMode == FileValueAccessMode.Variable)
            {
                // The variable value is cast to string, so a non-string variable throws
                // InvalidCastException.
                return MapFileLoader.LoadMap(ReplacePlaceHolders((string)ReadVariable(MappingVariable)), false, true);
            }

            // File mode keeps MappingFilePath as written; FileVariable replaces it with the
            // expanded value of the path variable.
            string mapFilePath = MappingFilePath;
            bool readVariableContent = false;
            if (MappingAccessMode == FileValueAccessMode.FileVariable)
            {
                readVariableContent = true;
                mapFilePath = ReplacePlaceHolders((string)ReadVariable(MappingFilePathVariable));
            }

            if (MappingAccessMode == FileValueAccessMode.File)
            {
                readVariableContent = true;
            }

                
            if (readVariableContent)
            {
                string sampleMappingContent =
                    ReplacePlaceHolders(File.ReadAllText(mapFilePath));

                return MapFileLoader.LoadMap(sampleMappingContent, false, true);
            }

            throw new Exception(@"Unsupported MappingAccessMode: " + MappingAccessMode.ToString());


           
 
        }

        void OnBeforeMapLoad(object sender, MapLoadEventArgs map)
        {
            map.Map.IsSingleDataset = _singleDatasetArray;
        }

        /// <summary>
        /// Each template and expanded pair remembers the original placeholder text and the last
        /// result, so repeated runs expand again from the original text rather than from output
        /// that was already expanded.
        /// </summary>
        string _docHeaderTemplate, _docHeaderExpanded, _docFooterTemplate, _docFooterExpanded;
        string _rowHeaderTemplate, _rowHeaderExpanded, _rowFooterTemplate, _rowFooterExpanded;

        /// <summary>
        /// When current still equals the last expansion, the stored template is kept; on the first
        /// call, or for any other value, current becomes the new template. Example: a header with a
        /// placeholder expands to text A, and _gen then holds A. On the next run current equals A,
        /// so the original template is expanded again and may now give text B. A user edit differs
        /// from A and replaces the template.
        /// </summary>
        private string ExpandTemplate(string current, ref string template, ref string expanded)
        {
            if (expanded == null || current != expanded) template = current;
            expanded = ReplacePlaceHolders(template);
            return expanded;
        }

        /// <summary>
        /// Expands header and footer templates first, then resolves a Default format and assigns
        /// format-specific functions onto _gen. These assignments stay in place across runs until
        /// SetDefaults replaces _gen.
        /// </summary>
        void PrepareFormatSettings()
        {
            // Document-level and row-level text are changed only when this task implements
            // ISupportHeaderFooter and the matching flag on _gen is on.
            ISupportHeaderFooter task = this as ISupportHeaderFooter;
            if (task != null)
            {
                if (_gen.UseDocLevelHeaderFooter)
                {
                    _gen.DocumentHeader = ExpandTemplate(_gen.DocumentHeader, ref _docHeaderTemplate, ref _docHeaderExpanded);
                    _gen.DocumentFooter = ExpandTemplate(_gen.DocumentFooter, ref _docFooterTemplate, ref _docFooterExpanded);
                }
            }

            if (task != null && _gen.UseRowLevelHeaderFooter)
            {
                _gen.RowHeader = ExpandTemplate(_gen.RowHeader, ref _rowHeaderTemplate, ref _rowHeaderExpanded);
                _gen.RowFooter = ExpandTemplate(_gen.RowFooter, ref _rowFooterTemplate, ref _rowFooterExpanded);
            }


            // A detected format then goes through the branches below in this same call, so the
            // JSON, Raw, XML and custom-writer setups run for it.
            if (_gen.Format == FileFormat.Default)
            {
                // Detection reads Target as written, before any placeholder expansion.
                _gen.Format = FileHelper.DetectFormat(Target);
            }

            if (_gen.Format == FileFormat.Json)
            {
                // In JSON, EscapeFun is set to JSON escaping. Date/time escaping is installed only
                // when DateFormat, read through ExportTaskFileBase, is blank, so a custom format
                // stays in effect; DateTimeOffset values are JSON-escaped in every case.
                _gen.EscapeFun = x => TelriTor.Json.JsonHelper.EscapeForJson(x);
                if(string.IsNullOrEmpty(((ExportTaskFileBase)this).DateFormat)) _gen.FormatDateTimeFun = x => TelriTor.Json.JsonHelper.EscapeForJson(x);
                _gen.FormatDateTimeOffsetFun = x => TelriTor.Json.JsonHelper.EscapeForJson(x);
            }
            else if (_gen.Format == FileFormat.Raw)
            {
                // Raw and Xml use the JSON escape without quotes for dates, again only when no
                // DateFormat is set.
                if (string.IsNullOrEmpty(((ExportTaskFileBase)this).DateFormat)) _gen.FormatDateTimeFun = x => TelriTor.Json.JsonHelper.EscapeForJsonNoQuote(x);
                _gen.FormatDateTimeOffsetFun = x => TelriTor.Json.JsonHelper.EscapeForJsonNoQuote(x);
            }
            else if (_gen.Format == FileFormat.Xml)
            {
                if (string.IsNullOrEmpty(((ExportTaskFileBase)this).DateFormat)) _gen.FormatDateTimeFun = x => TelriTor.Json.JsonHelper.EscapeForJsonNoQuote(x);
                _gen.FormatDateTimeOffsetFun = x => TelriTor.Json.JsonHelper.EscapeForJsonNoQuote(x);
            }
            else if (_gen.Format == FileFormat.Excel)
            {
                // Excel, PDF and HTML output goes through a custom writer created by a factory
                // that receives the output path and the shared args.
                _gen.CreateCustomDataWriter = (path, args) => new ExcelDataWriter(path, args);
            }
            else if (_gen.Format == FileFormat.PDF)
            {
                _gen.CreateCustomDataWriter = (path, args) => new PdfDataWriter(path, args);
            }
            else if (_gen.Format == FileFormat.HTML)
            {
                _gen.CreateCustomDataWriter = (path, args) => new HtmlDataWriter(path, args);
            }
        }


        /// <summary>
        /// Called through _gen.OutputSetter with the produced text, which it stores in
        /// TargetVariable through the task's VariableDispenser.
        /// </summary>
        void DestinationSetter(string newValue)
        {
            SsisHelper.SetVariable(VariableDispenser, TargetVariable, newValue);
        }

    }

}
