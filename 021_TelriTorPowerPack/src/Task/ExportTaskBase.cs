/*
 * Runs a database-to-file export as an SSIS task and exposes its settings as task properties, most
 * of which read and write straight into one shared CsvGenArgs object (_gen). Validate checks the
 * target selection and rejects Variable target mode together with file splitting or Excel output.
 * PerformAction first calls DoBeforePerformAction, which resolves header and footer templates and
 * picks escaping functions or a custom writer for the output format. It then loads the optional
 * mapping, works out the output path from the direct path, a variable or a connection, opens the
 * source connection and hands everything to DataExportHelper.ExportFile. _gen carries state from
 * one run to the next: the detected format and the expanded templates persist.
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
using TelriTor.Json;
using TelriTor.Office.Excel;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Task {
    using ConnectionManager = Microsoft.SqlServer.Dts.Runtime.ConnectionManager;
    /// <summary>
    /// Base class for export tasks. Nearly every property reads or writes a member of _gen, so
    /// setting a property is the same as setting that export argument. PerformAction is protected
    /// and is not called anywhere in this class, so a derived task has to invoke it.
    /// </summary>
    public class ExportTaskBase : DtsBaseTask {
        /// <summary>
        /// Copied into each loaded map's IsSingleDataset by the BeforeMapLoad handler in
        /// GetMapInfo. Nothing in this class sets it to true.
        /// </summary>
        protected bool _singleDatasetArray = false;

        /// <summary>
        /// Raw template path as set, possibly containing placeholders. PerformAction resolves it
        /// into _gen only when the format is Excel.
        /// </summary>
        protected string _excelReportTemplatePath;
        protected string _excelReportTemplateRelations;
        /// <summary>
        /// Backing store for Source. It stays unresolved, and placeholders are replaced on each run
        /// just before the export call.
        /// </summary>
        protected string SourceInternal;
        /// <summary>
        /// The single argument object shared by all properties and by the export call. Replacing it
        /// drops every value set through the properties.
        /// </summary>
        protected CsvGenArgs _gen;
        /// <summary>
        /// Becomes true on any DateFormat assignment, including a blank or null value. It records
        /// that the setter ran, not that a format is present.
        /// </summary>
        protected bool _dateformatset = false;
        /// <summary>
        /// Holds the connection manager ID rather than its name. The Connection property converts
        /// in both directions.
        /// </summary>
        private string _sourceConnectionID;

        private const string TargetAccessModeDescription = "AccessMode for response content write";
        private const string TargetConnectionDescription = "Target file connection where you want to write response content";
        private const string TargetVariableDescription = "Variable in which you want to save response content";

        public ExportTaskBase(string task, string className) : base(task, className) {
        }

        /// <summary>
        /// Format starts as Unknown, which DoBeforePerformAction later swaps for a format detected from
        /// Target. A missing source row no longer fails the task unless
        /// ThrowErrorIfSourceDataMissing is turned on.
        /// </summary>
        protected override void SetDefaults() {
            base.SetDefaults();
            // A new CsvGenArgs replaces any earlier one. Property values set before this call are
            // therefore lost, because every delegating property writes into _gen.
            _gen = new CsvGenArgs();
            _gen.Format = FileFormat.Unknown;
            _gen.SuffixFormatOnPart = true;
            _gen.ThrowErrorIfSourceDataMissing = false; //New default value
            _gen.SplitFiles = false;
            // Default row cap per part file. SplitFiles is left false here, so splitting itself is
            // off until turned on.
            _gen.MaxRowsPerFile = 100000;
        }

        /// <summary>
        /// Returns the live _gen instance rather than a copy. Changes made through it are the same
        /// changes the properties make.
        /// </summary>
        public CsvGenArgs InnerObject {
            get { return _gen; }
        }

        protected CsvGenArgs Gen {
            get { return _gen; }
        }

        /// <summary>
        /// Read-only view of _dateformatset, which reports whether the DateFormat setter has been
        /// called.
        /// </summary>
        protected bool Dateformatset => _dateformatset;

        [DescriptionAttribute(
            "Custom display format for date/time value with time part. Keep blank to use default format (e.g. yyyy-MM-dd HH:mm:ss). You can use any valid Standard or custom format specifiers. For standard Date Format use short letters (e.g. d, D, f, F, g, G...) listed here https://learn.microsoft.com/en-us/dotnet/standard/base-types/standard-date-and-time-format-strings. For custom Format specifiers (e.g. yyyy-MM-dd) use any valid values (e.g. d,dd,M,MM,MMM,MMMM,yy,yyyy,H,HH,h,hh,m,mm,s,ss,f,ff,fff,K,t,tt,T,TT,z,zzz...) from here https://learn.microsoft.com/en-us/dotnet/standard/base-types/custom-date-and-time-format-strings. Enter just dot (.) to use default format. This is useful when PreserveFormatting=true and you don't want to use custom format for date time cells. By default PreserveFormatting option is ignored for Int64, Date and DateTime cells and custom format is applied. All other datatypes will respect PreserveFormatting option. If you do not use format for date time then by default numeric value is displayed which you manually have to adjust first time and then PreserveFormatting option helps going forward.")]
        [CategoryAttribute("Settings")] [TaskProperty]
        public string DateFormat {
            // Backed by Gen.DatetimeFormat. DoBeforePerformAction installs the JSON escaping
            // functions for DateTime values only when a DateFormat read comes back empty.
            get { return Gen.DatetimeFormat; }
            set {
                // The flag is raised before the value is stored, and it is raised whatever the
                // value is.
                _dateformatset = true;
                Gen.DatetimeFormat = value;
            }
        }

        [TaskProperty]
        [CategoryAttribute("Settings")]
        [DescriptionAttribute("Specify after how may rows you want to report progress in log")]
        public int ProgressIntervalRows {
            get { return _gen.ProgressIntervalRows; }
            set { _gen.ProgressIntervalRows = value; }
        }

        [TaskProperty]
        [CategoryAttribute("Source")]
        [DescriptionAttribute("Command Timeout for source query. 0 means no timeout")]
        public int Timeout {
            get { return _gen.Timeout; }
            set { _gen.Timeout = value; }
        }

        [TaskProperty]
        [CategoryAttribute("Settings")]
        [DescriptionAttribute("When this setting is true then Source data must have one or more records otherwise task will fail with error.")]
        public bool ThrowErrorIfSourceDataMissing {
            get { return _gen.ThrowErrorIfSourceDataMissing; }
            set { _gen.ThrowErrorIfSourceDataMissing = value; }
        }

        [CategoryAttribute("Source")]
        [DescriptionAttribute(
            "Connection for source table/query from which you want to export data. This can be valid ADO.net or OLEDB connection Manager Name or ID")]
        [TaskProperty]
        public string Connection {
            // The getter turns the stored ID back into the manager's current name. The setter
            // converts whatever it is given into an ID through GetConnectionID.
            get { return GetConnectionName(Connections, _sourceConnectionID); }
            set { _sourceConnectionID = GetConnectionID(Connections, value); }
        }

        [TaskProperty]
        [CategoryAttribute("Source")]
        [DescriptionAttribute(
            "Source for the data. This can be table(s), query, view(s) or proc. If its other than table or view then you must specify --proc or --query parameter to indicate access mode. You may list multiple objects by separating them using vertical bar (e.g table1|table2|view1). You can also use pattern for objects (e.g.  cust%|prod%) ")]
        public string Source {
            // Kept as typed. PerformAction replaces placeholders in it on every run, so each run
            // sees current values.
            get { return SourceInternal; }
            set { SourceInternal = value; }
        }

        [TaskProperty]
        [CategoryAttribute("Source")]
        [DescriptionAttribute(
            "Separator to split multiple source objects / sql queries. If certain characters found in your sql query (e.g. | ) then use this property to specify custom split character.")]
        public string SourceSplitChar {
            // Lets a query that itself contains the default separator be split on another
            // character instead.
            get { return _gen.SourceSplitChar; }
            set { _gen.SourceSplitChar = value; }
        }

        [CategoryAttribute("Source")]
        [DescriptionAttribute(
            "Schema name or pattern to search for objects when object name contains pattern (e.g. Cust%)")]
        public string Schema {
            // Not marked as a TaskProperty. It routes through SchemaNameInternal to
            // Gen.SchemaPattern, the same storage that SchemaNameInternal exposes.
            get { return SchemaNameInternal; }
            set { SchemaNameInternal = value; }
        }

        [TaskProperty]
        [CategoryAttribute("Settings")]
        [DescriptionAttribute(
            "If pattern used on object name then do not include matching views in the objects to export.")]
        public bool ExcludeViews {
            get { return _gen.ExcludeViews; }
            set { _gen.ExcludeViews = value; }
        }

        [TaskProperty]
        [CategoryAttribute("Settings")]
        [DescriptionAttribute(
            "If pattern used on object name then do not include matching views in the objects to export.")]
        public bool ExcludeTables {
            get { return _gen.ExcludeTables; }
            set { _gen.ExcludeTables = value; }
        }

        private bool _useMappingFile;

        [TaskProperty]
        [DescriptionAttribute(
            "Use custom layout and additional processing instructions per column. This option is only valid for JSON Export at this moment.")]
        [CategoryAttribute("Mapping")]
        public bool UseMappingFile {
            // When this is false, GetMapInfo returns null and the run has no mapping.
            get => _useMappingFile;
            set => _useMappingFile = value;
        }

        private FileValueAccessMode _mappingAccessMode;

        [TaskProperty]
        [DescriptionAttribute(
            "AccessMode for Mapping file. This determines how mapping information will be read at runtime")]
        [CategoryAttribute("Mapping")]
        public FileValueAccessMode MappingAccessMode {
            // Decides which of MappingDirectValue, MappingVariable, MappingFilePathVariable or
            // MappingFilePath GetMapInfo reads. Any other mode makes GetMapInfo throw.
            get => _mappingAccessMode;
            set => _mappingAccessMode = value;
        }

        private string _mappingDirectValue;

        [TaskProperty]
        [DescriptionAttribute("Mapping information in the format of XML")]
        [CategoryAttribute("Mapping")]
        public string MappingDirectValue {
            get => _mappingDirectValue;
            set => _mappingDirectValue = value;
        }

        private string _mappingVariable;

        [TaskProperty]
        [DescriptionAttribute("Variable which holds mapping information")]
        [CategoryAttribute("Mapping")]
        public string MappingVariable {
            get => _mappingVariable;
            set => _mappingVariable = value;
        }

        private string _mappingFilePathVariable;

        [TaskProperty]
        [DescriptionAttribute("Variable which holds mapping file path")]
        [CategoryAttribute("Mapping")]
        public string MappingFilePathVariable {
            get => _mappingFilePathVariable;
            set => _mappingFilePathVariable = value;
        }

        [TaskProperty]
        [DescriptionAttribute("Mapping file path which contains custom layout and additional information")]
        [CategoryAttribute("Mapping")]
        public string MappingFilePath {
            // Stored as _gen.MapFile. GetMapInfo reads it only in DirectPath mode and uses it as
            // given, without placeholder replacement of the path.
            get { return _gen.MapFile; }
            set { _gen.MapFile = value; }
        }

        private string _targetDirect;

        [TaskProperty]
        [DescriptionAttribute("Target file or folder path")]
        [CategoryAttribute("Target")]
        public string Target {
            // Serves as the output path in Direct mode and in Connection mode with a
            // stream-capable connection. When the format is still Unknown, DoBeforePerformAction
            // also uses it to detect the format.
            get { return _targetDirect; }
            set { _targetDirect = value; }
        }

        private ValueAccessMode _targetAccessMode;

        [TaskProperty]
        [DescriptionAttribute(TargetAccessModeDescription)]
        [CategoryAttribute("Target")]
        public ValueAccessMode TargetAccessMode {
            // Selects the branch PerformAction takes to build the output destination. Only Direct,
            // Variable and Connection are handled; any other value throws
            // ArgumentOutOfRangeException.
            get => _targetAccessMode;
            set => _targetAccessMode = value;
        }

        private string _targetVariable;

        [TaskProperty]
        [DescriptionAttribute(TargetVariableDescription)]
        [CategoryAttribute("Target")]
        public string TargetVariable {
            get => _targetVariable;
            set => _targetVariable = value;
        }

        private string _targetConnection;

        [TaskProperty]
        [DescriptionAttribute(TargetConnectionDescription)]
        [CategoryAttribute("Target")]
        public string TargetConnection {
            // Uses the same ID-to-name conversion as Connection. The stored value is an ID.
            get => GetConnectionName(Connections, _targetConnection);
            set => _targetConnection = GetConnectionID(Connections, value);
        }


        [TaskProperty]
        [CategoryAttribute("Target")]
        [DescriptionAttribute("Append data at the end of file")]
        public bool Append {
            get { return _gen.Append; }
            set { _gen.Append = value; }
        }

        [TaskProperty]
        [CategoryAttribute("Target")]
        [DescriptionAttribute("Overwrite target file if exists")]
        public bool Overwrite {
            get { return _gen.Overwrite; }
            set { _gen.Overwrite = value; }
        }


        [TaskProperty]
        [CategoryAttribute("Settings")]
        [DescriptionAttribute(
            "Split files by group by column value. e.g. if you group by Country field then you will have one file for each country. Country name will be used as file name suffix. If you specify --split option then you may have more than one file for each value in group by field depending on split size/rows you specify")]
        public string GroupByColumn {
            get { return Gen.GroupByColumn; }
            set { Gen.GroupByColumn = value; }
        }

        [TaskProperty]
        [CategoryAttribute("Settings")]
        [DescriptionAttribute("Compress file in gzip format")]
        public bool Compress {
            get { return Gen.CompressFile; }
            set { Gen.CompressFile = value; }
        }

        [TaskProperty]
        [CategoryAttribute("Settings")]
        [DescriptionAttribute(
            "Keep source file after compressing it when --gzip option enabled. By default source file is deleted once its compressed.")]
        public bool KeepRaw {
            get { return Gen.KeepRawFile; }
            set { Gen.KeepRawFile = value; }
        }

        /// <summary>
        /// Public, unattributed bridge to Gen.SchemaPattern. The Schema property delegates to it.
        /// </summary>
        public string SchemaNameInternal {
            get { return Gen.SchemaPattern; }
            set { Gen.SchemaPattern = value; }
        }

        [TaskProperty]
        [CategoryAttribute("Settings")]
        [DescriptionAttribute(
            "Enable this option to define custom replacement rules (See also CustomEscapeSequenceRule). Replacement rule should contain key=value pairs separated by semicolon. You can hard code character directly or use designated keyword (e.g. supported keywords are {doublequote} {semicolon} {tab}, {cr}, {lf}, {null}). You can also use Hex chars to search (e.g. \\xff44=something). Use blank value in the second part to replace with blank. Example: {null}=\\0;\"=\"\";{semicolon}=\\{semicolon};{cr}=\\r;{lf}=\\n;{tab}=\\t;{columndelimiter}=\\{columndelimiter};\\xff32=;\\xff31=;{null}=;")]
        public bool EnableCustomEscapeSequence {
            get { return _gen.EnableCustomEscapeSequence; }
            set { _gen.EnableCustomEscapeSequence = value; }
        }

        [TaskProperty]
        [CategoryAttribute("Settings")]
        [DescriptionAttribute(
            "Define custom replacement rules to search and replace certain characters. This option is only valid when EnableCustomEscapeSequence=true. Replacement rule should contain key=value pairs separated by semicolon (i.e. ; ). In the key=value pairs, left side you have to define character to be searched and on the right side replacement value. You can hard code character directly or use designated keyword (e.g. supported keywords are {doublequote} {semicolon} {tab}, {cr}, {lf}, {null}). You can also use Hex chars to search (e.g. \\xff44=something). Use blank value in the second part to replace with blank. Example: {null}=\\0;\"=\"\";{semicolon}=\\{semicolon};{cr}=\\r;{lf}=\\n;{tab}=\\t;{columndelimiter}=\\{columndelimiter};\\xff32=;\\xff31=;{null}=;")]
        public string CustomEscapeSequenceRule {
            get { return _gen.CustomEscapeSequenceRule; }
            set { _gen.CustomEscapeSequenceRule = value; }
        }

        [TaskProperty]
        [CategoryAttribute("Settings")]
        [DescriptionAttribute(
            "Split into multiple files (when split enabled you can split by filesize or rowcount. Check --splitsize and --splitrows options).")]
        public bool SplitFiles {
            get { return _gen.SplitFiles; }
            set { _gen.SplitFiles = value; }
        }

        [TaskProperty]
        [CategoryAttribute("Settings")]
        [DescriptionAttribute(
            "Maximum size per file. You can specify in bytes,kb,mb or gb. Example: 10mb, 5000kb, 1gb, 2000bytes")]
        public string MaxSizePerFile {
            get { return _gen.MaxSizePerFile; }
            set { _gen.MaxSizePerFile = value; }
        }

        [TaskProperty]
        [CategoryAttribute("Settings")]
        [DescriptionAttribute("Maximum rows per file")]
        public long MaxRowsPerFile {
            get { return _gen.MaxRowsPerFile; }
            set { _gen.MaxRowsPerFile = value; }
        }

        [TaskProperty]
        [CategoryAttribute("Settings")]
        [DescriptionAttribute("Maximum number of rows to export.")]
        public long MaxRowsToExport {
            get { return _gen.MaxRowsToExport; }
            set { _gen.MaxRowsToExport = value; }
        }


        [TaskProperty]
        [CategoryAttribute("Settings")]
        [DescriptionAttribute(
            "Culture setting for this task. This option is useful to control output format for certain data types (e.g. number, decimal) based on regional settings. In USA dot is used for decimal indicator but in Germany it may be comma. Leave this blank if you want to use system default settings.")]
        public string Culture {
            get { return _gen.Culture; }
            set { _gen.Culture = value; }
        }

        [TaskProperty]
        [CategoryAttribute("Settings")]
        [DescriptionAttribute(
            "By default Boolean and numeric values are not placed around quotes (when quoted value setting enabled). If you want to change this behavior set this option to true")]
        public bool AlwaysQuoteRegardlessDataType {
            get { return _gen.AlwaysQuoteRegardlessDataType; }
            set { _gen.AlwaysQuoteRegardlessDataType = value; }
        }


        /// <summary>
        /// Starts from the base validation and adds checks for row header and footer placeholders,
        /// the target selection, and unsupported combinations with Variable target mode.
        /// </summary>
        public override DTSExecResult Validate(Connections connections, VariableDispenser varDispenser,
            IDTSComponentEvents events, IDTSLogging log) {
            // The flag is only ever cleared, never set back to true. Every check therefore runs
            // and reports its own error before a single Failure is returned.
            bool ok = true;

            if (base.Validate(connections, varDispenser, events, log) == DTSExecResult.Failure)
                ok = false;

            try {
                // Row-level header and footer placeholders are checked only when the task
                // implements ISupportHeaderFooter and row-level mode is on. Document-level header
                // and footer text is not checked here.
                if (this is ISupportHeaderFooter) {
                    var tsk = (ISupportHeaderFooter)this;
                    if (tsk.UseRowLevelHeaderFooter) {
                        if (!ValidatePlaceHolders(tsk.RowHeader, "Row Header", false))
                            ok = false;
                        if (!ValidatePlaceHolders(tsk.RowFooter, "Row Footer", false))
                            ok = false;
                    }
                }

                // Validates the path source that matches TargetAccessMode: Target, TargetVariable
                // or TargetConnection.
                if (ValidatePathSelection(connections, varDispenser, events, log,
                        "Target", TargetAccessMode, Target, TargetVariable, TargetConnection, true, false) ==
                    DTSExecResult.Failure) ok = false;

                // A split export produces several part files. This combination is refused when the
                // target is a Variable.
                if (SplitFiles) {
                    if (TargetAccessMode == ValueAccessMode.Variable) {
                        FireError("You can't use Variable AccessMode while Splitting large files into parts ");
                        ok = false;
                    }
                }
                
                // Excel output is built by ExcelDataWriter from a file path, so the Variable
                // target mode is rejected for this format as well.
                if (_gen.Format == FileFormat.Excel) 
                {
                    // Format is read as it stands at validation time. Detection from Target
                    // happens only later, in DoBeforePerformAction, so this check fires only when
                    // Format was already set to Excel.
                    if (TargetAccessMode == ValueAccessMode.Variable) 
                    {
                        FireError("You can't use Variable AccessMode with ExcelReport export options. Please use File or Connection (e.g. Local File Storage Connection or File in Azure) as AccessMode for the target.");
                        ok = false;
                    }
                }

            }
            catch (Exception ex) {
                // Any exception thrown by the checks above is turned into one error event and a
                // Failure result rather than propagating.
                FireError(ex.Message);
                ok = false;
            }


            if (!ok)
                return DTSExecResult.Failure;

            return DTSExecResult.Success;
        }

        /// <summary>
        /// Installed as _gen.OutputSetter in Variable mode. It receives the produced content and
        /// writes it into TargetVariable through the variable dispenser.
        /// </summary>
        void VariableOutputSetter(string val) {
            SsisHelper.SetVariable(VariableDispenser, TargetVariable, val);
        }

        /// <summary>
        /// Runs one export. It prepares _gen, resolves the source connection, the mapping and the
        /// destination, then calls DataExportHelper.ExportFile with this task.
        /// </summary>
        protected void PerformAction() {
            // Has to run first, because it settles _gen.Format, and the Excel template branch
            // below depends on that value.
            DoBeforePerformAction();

            ConnectionManager cm = Connections[Connection]; //This will throw not found error if not exists

            // Reassigned on every run. Turning UseMappingFile off therefore clears a map loaded by
            // an earlier run.
            _gen.MapInfo = GetMapInfo();
            _gen.SetLimits(null);

            // Template paths are resolved only for Excel. For other formats they are ignored.
            if (_gen.Format == FileFormat.Excel) {
                _gen.ExcelReportTemplatePath = ReplacePlaceHolders(_excelReportTemplatePath, false);
                _gen.ExcelReportTemplateRelations = ReplacePlaceHolders(_excelReportTemplateRelations, false);
            }

            // The using block disposes the source connection whether ExportFile returns or throws.
            using (IDbConnection conSrc = GetDBConnectionFromSsisConnectionMgr(cm)) {
                string outputFile;
                switch (TargetAccessMode) {
                    case ValueAccessMode.Direct:
                        // Direct mode: placeholders in Target are replaced and the result is the
                        // output path.
                        outputFile = ReplacePlaceHolders(Target, false);
                        break;
                    case ValueAccessMode.Variable:
                        outputFile =
                            string.Empty; //Dummy because we have OutputSetter Action to catch out data later we return back
                        // No file path exists in this mode. The content reaches the variable only
                        // through this callback.
                        _gen.OutputSetter = VariableOutputSetter;
                        break;
                    case ValueAccessMode.Connection:
                        ConnectionManager ssisConTarget = GetConnectionManager(TargetConnection);
                        // A stream-capable connection keeps Target as the path within that
                        // connection. The acquired IStreamConnection travels to the export through
                        // _gen.StreamConnection.
                        if (ssisConTarget.InnerObject is ISupportStream) {
                            IStreamConnection acq = ssisConTarget.AcquireConnection(null) as IStreamConnection;

                            _gen.StreamConnection = acq;
                            outputFile = ReplacePlaceHolders(Target, false);
                            FireInformation("Connection used " + ssisConTarget.CreationName);
                            // A license check runs on this stream-connection branch only.
                            CheckLicenseDts(false,
                                GetLicenseTypes(LicenseType.None, LicenseType.None, LicenseType.None,
                                    LicenseType.Trial), LicenseType.None, false);
                        }
                        else {
                            outputFile =
                                GetConnectionString(TargetConnection); //eg: HttpConnection has ConnectionString
                        }

                        // Either Connection branch can yield an empty path, for example a blank
                        // Target or connection string. An empty path stops the run here, before
                        // any export starts.
                        if (string.IsNullOrEmpty(outputFile))
                            throw new Exception("Could not get Target or TargetConnection from the Connection");
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // Source is resolved at run time, so a placeholder in a table name or query picks
                // up the current value.
                string starCnt = ReplacePlaceHolders(SourceInternal, false);

                // The output path passed here is empty in Variable mode, where the content returns
                // through OutputSetter instead.
                DataExportHelper.ExportFile(
                    _gen,
                    conSrc,
                    starCnt,
                    outputFile,
                    null,
                    null,
                    this);
            }
        }

        /// <summary>
        /// Builds the mapping for this run, or returns null when UseMappingFile is off. DirectValue
        /// and ValueFromVariable supply the map text itself. PathFromVariable and DirectPath supply
        /// a file path whose contents are read. For example, in PathFromVariable mode a variable
        /// holding a path is resolved, that file is read, placeholders in its text are replaced,
        /// and then the text is parsed.
        /// </summary>
        MapInfo GetMapInfo() {
            if (!UseMappingFile) return null;

            MapFileLoader map_loader = new MapFileLoader();
            // The handler is attached to a new loader on each call, so IsSingleDataset on the
            // loaded map always matches _singleDatasetArray at load time.
            map_loader.BeforeMapLoad += (sender, e) => { e.Map.IsSingleDataset = _singleDatasetArray; };
            if (MappingAccessMode == FileValueAccessMode.DirectValue) {
                // The stored mapping text is resolved for placeholders and parsed directly.
                return map_loader.LoadMap(ReplacePlaceHolders(MappingDirectValue, false), false);
            }

            if (MappingAccessMode == FileValueAccessMode.ValueFromVariable) {
                // The variable is cast to string, so it must hold text; placeholders in that text
                // are resolved before parsing.
                return map_loader.LoadMap(ReplacePlaceHolders((string)ReadVariable(MappingVariable), false), false);
            }


            // Defaults to MappingFilePath, which is the path used in DirectPath mode.
            string content_load_file = MappingFilePath;
            bool load_as_text = false;

            if (MappingAccessMode == FileValueAccessMode.PathFromVariable) {
                load_as_text = true;
                // Only in this mode are placeholders replaced in the path itself.
                content_load_file = ReplacePlaceHolders((string)ReadVariable(MappingFilePathVariable), false);
            }

            if (MappingAccessMode == FileValueAccessMode.DirectPath) { //ConnectionManger Path
                load_as_text = true;
            }


            if (load_as_text) {
                // In both path modes, placeholders are replaced in the file contents as well,
                // after the file is read.
                string mapJson = ReplacePlaceHolders(File.ReadAllText(content_load_file), false);
                return map_loader.LoadMap(mapJson, false);
            }

            // Reached only for an access mode other than the four handled above.
            throw new Exception("Invalid access mode specified for response content  : " +
                                MappingAccessMode.ToString());
        }

        /// <summary>
        /// Each template/expanded pair remembers the header or footer text as set and its last
        /// resolved value. ExpandTemplate uses the pair to tell a fresh user value from its own
        /// earlier output.
        /// </summary>
        string _docHeaderTemplate, _docHeaderExpanded, _docFooterTemplate, _docFooterExpanded;
        string _rowHeaderTemplate, _rowHeaderExpanded, _rowFooterTemplate, _rowFooterExpanded;

        /// <summary>
        /// On the first call, expanded is null and current becomes the template. For example, with
        /// current "Run {x}": template = "Run {x}", expanded = "Run 5". On the next run, current is
        /// "Run 5", which equals expanded, so the template is kept and resolved again, perhaps
        /// giving "Run 6". If current has since been set to new text, that text replaces the
        /// template.
        /// </summary>
        private string ExpandTemplate(string current, ref string template, ref string expanded) {
            if (expanded == null || current != expanded) template = current;
            expanded = ReplacePlaceHolders(template, false);
            return expanded;
        }

        /// <summary>
        /// This runs once per execution and rewrites _gen in place. Header and footer text with
        /// placeholders is replaced by its resolved value; the text as set is kept, so each run
        /// resolves it again.
        /// </summary>
        void DoBeforePerformAction() {
            // The cast and the `is` test below check the same condition. Both header and footer
            // blocks need the task to implement ISupportHeaderFooter.
            ISupportHeaderFooter tskHdrFtr = this as ISupportHeaderFooter;

            if (this is ISupportHeaderFooter) {
                if (_gen.UseDocLevelHeaderFooter) {
                    _gen.DocumentHeader = ExpandTemplate(_gen.DocumentHeader, ref _docHeaderTemplate, ref _docHeaderExpanded);
                    _gen.DocumentFooter = ExpandTemplate(_gen.DocumentFooter, ref _docFooterTemplate, ref _docFooterExpanded);
                }
            }

            if (tskHdrFtr != null && _gen.UseRowLevelHeaderFooter) {
                _gen.RowHeader = ExpandTemplate(_gen.RowHeader, ref _rowHeaderTemplate, ref _rowHeaderExpanded);
                _gen.RowFooter = ExpandTemplate(_gen.RowFooter, ref _rowFooterTemplate, ref _rowFooterExpanded);
            }

            // Unknown means the format is detected from the Target path. Because it is overwritten
            // here, later runs use the detected format instead of detecting it again.
            if (_gen.Format == FileFormat.Unknown)
                _gen.Format = FileHelper.DetectFormat(Target);
            // JSON escapes every value and, when no DateFormat is read, every DateTime value too.
            // DateTimeOffset values are always escaped, whatever DateFormat holds.
            if (_gen.Format == FileFormat.Json) {
                _gen.EscapeFun = JsonHelper.EscapeForJson;
                if (string.IsNullOrEmpty(((ExportTaskFileBase)this).DateFormat))
                    _gen.FormatDateTimeFun = JsonHelper.EscapeForJson;
                _gen.FormatDateTimeOffsetFun = JsonHelper.EscapeForJson;
            }
            else if (_gen.Format == FileFormat.JsonArray) {
                // JsonArray installs no general escape function here. It uses only the unquoted
                // escaping for date values, under the same DateFormat rule as JSON.
                if (string.IsNullOrEmpty(((ExportTaskFileBase)this).DateFormat))
                    _gen.FormatDateTimeFun = JsonHelper.EscapeForJsonNoQuote;
                _gen.FormatDateTimeOffsetFun = JsonHelper.EscapeForJsonNoQuote;
            }
            else if (_gen.Format == FileFormat.Xml) {
                // XML follows the same rule: unquoted escaped dates unless a DateFormat is
                // set.
                if (string.IsNullOrEmpty(((ExportTaskFileBase)this).DateFormat))
                    _gen.FormatDateTimeFun = JsonHelper.EscapeForJsonNoQuote;
                // DateTimeOffset values always go through the unquoted escaper, regardless of
                // DateFormat.
                _gen.FormatDateTimeOffsetFun = JsonHelper.EscapeForJsonNoQuote;
            }
            else if (_gen.Format == FileFormat.Excel) {
                // Excel, Pdf and Html are written by custom writers, created per output
                // path, for Excel, PDF and HTML output.
                _gen.CreateCustomDataWriter =
                    (outputFilePath, options) => new ExcelDataWriter(outputFilePath, options);
            }
            else if (_gen.Format == FileFormat.Pdf) {
                // The lambda defers writer creation until the export supplies the output path and
                // options.
                _gen.CreateCustomDataWriter =
                    (outputFilePath, options) => new PdfDataWriter(outputFilePath, options);
            }
            else if (_gen.Format == FileFormat.Html) {
                // Any format not named in these branches, such as CSV, keeps whatever functions
                // and writer factory _gen already had.
                _gen.CreateCustomDataWriter =
                    (outputFilePath, options) => new HtmlDataWriter(outputFilePath, options); 
            }
        }
    }
}
