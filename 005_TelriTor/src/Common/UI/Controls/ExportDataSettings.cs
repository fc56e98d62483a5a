/*
 * Holds the options for a data export. Output is CSV by default, and a subclass adds Excel
 * options. Almost every property reads and writes one shared CsvGenArgs instance, so changing a
 * property here changes InnerObject and the reverse. A few values live only in fields or
 * auto-properties of this object: the target, its access details, the connection strings, the
 * source and the mapping options. The constructor creates the args object first and then runs the
 * virtual SetDefaults, so the defaults are in place before any property is assigned. The live
 * connection and the factory are left out of binary and XML serialization.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;

namespace TelriTor.Common.UI.Controls
{
    [Serializable]
    public class ExportDataSettingsBase
    {
        /// <summary>
        /// These description texts are constants because attribute arguments must be compile-time
        /// constants. They are reused by the three Target properties.
        /// </summary>
        private const string TargetAccessModeDescription = "AccessMode for response content write";
        private const string TargetConnectionDescription = "Target file connection where you want to write response content";
        private const string TargetVariableDescription = "Variable in which you want to save response content";

    /// <summary>
    /// The single CsvGenArgs behind most properties. It is created once in the constructor and
    /// never replaced in the code shown, so InnerObject keeps pointing at the same instance for the
    /// object's whole life.
    /// </summary>
    protected CsvGenArgs _gen;
        protected bool _singleDatasetArray = false;
        /// <summary>
        /// These Excel template fields are declared in the base class but exposed only by
        /// ExportDataSettingsExcel. On base instances they stay null.
        /// </summary>
        protected string _excelReportTemplatePath;
        protected string _excelReportTemplateRelations;
        protected string SourceInternal;
        /// <summary>
        /// Becomes true the first time DateFormat is assigned, even if the value is null or matches
        /// the current format. Nothing shown resets it, so it marks an explicit assignment rather
        /// than a changed value.
        /// </summary>
        protected bool _dateformatset = false;

        /// <summary>
        /// Not persisted by either serializer. After binary or XML deserialization this field is
        /// null until code assigns a connection again.
        /// </summary>
        [NonSerialized]
        [XmlIgnore]
		[Description("Connection for source table/query from which you want to export data. This can be valid ADO.net or OLEDB connection Manager Name or ID")]
        public System.Data.IDbConnection LiveConnection;
        
        /// <summary>
        /// Like LiveConnection, this is runtime-only and comes back null after deserialization.
        /// </summary>
        [NonSerialized]
        [XmlIgnore]
        public TelriTor.Common.Data.IDbFactory DbFactory;

        public ExportDataSettingsBase()
        {
            // Must come before SetDefaults, because every default is written into _gen. Reversing
            // the order would throw a NullReferenceException.
            _gen = new CsvGenArgs();
            //Defaults
            SetDefaults();
        }

        /// <summary>
        /// Sets the starting state: CSV format, part-file suffixes on, no failure on empty source,
        /// splitting off. The row limit is 100000, and MaxRowsPerFile reads that value until it is
        /// changed.
        /// </summary>
        protected virtual void SetDefaults()
        {
            _gen.Format = FileFormat.Csv;
            _gen.SuffixFormatOnPart = true;
            _gen.ThrowErrorIfSourceDataMissing = false;
            _gen.SplitFiles = false;
            _gen.MaxRowsPerFile = 100000;
        }

        /// <summary>
        /// Returns the live args object itself, not a copy. Callers that modify it change what this
        /// settings object reports.
        /// </summary>
        public CsvGenArgs InnerObject { get { return _gen; } }

        protected CsvGenArgs  Gen { get { return _gen; } }

        /// <summary>
        /// Lets derived classes tell a date format that was set explicitly from the one left at its
        /// default.
        /// </summary>
        protected bool Dateformatset
        {
            get
            {
                return _dateformatset;
            }
        }

        [Description("Character set for generated output. If you set this property then Encoding property is ignored. " +
                     "If you need to export data with encoding without BOM (preamble) then set this property to blank and use Encoding property (It has option to pick with BOM or without BOM).")]
        public string CharacterSet
        {
            get { return Gen.CharSet; }

            // Passes the current EncodingType together with the new character set. A later
            // Encoding assignment therefore keeps this CharSet, and neither setter loses the
            // other's value.
            set { Gen.SetEncoding(Gen.EncodingType, value); }
        }

        [Description("File encoding Type (e.g. ASCII, UTF8...)")]
        public EncodingType Encoding
        {
            get { return Gen.EncodingType; }

            // Mirrors CharacterSet: the current CharSet is passed back unchanged with the new
            // encoding type.
            set { Gen.SetEncoding(value, Gen.CharSet); }
        }

        [Description("Date/time format (e.g. yyyy-MM-dd HH:mm:ss.fff)")]
        public string DateFormat
        {
            get { return Gen.DatetimeFormat; }

            // The flag is raised before the value is stored. It stays true even if the assignment
            // to Gen fails.
            set { _dateformatset = true;
                Gen.DatetimeFormat = value; }
        }

        [Description("Specify after how may rows you want to report progress in log")]
        public int ProgressIntervalRows
        {
            get { return _gen.ProgressIntervalRows; }

            set { _gen.ProgressIntervalRows = value; }
        }

        [Description("Command Timeout for source query. 0 means no timeout")]
        public int Timeout
        {
            get { return _gen.Timeout; }

            set { _gen.Timeout = value; }
        }

        [Description("When this setting is true then Source data must have one or more records otherwise task will fail with error.")]
        public bool ThrowErrorIfSourceDataMissing
        {
            get { return _gen.ThrowErrorIfSourceDataMissing; }

            set { _gen.ThrowErrorIfSourceDataMissing = value; }
        }

        public string GetFullConnectionString()
        {
            return Connection +  Password;
        }

        public string Connection { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// Unlike most properties, the source text is kept in SourceInternal on this object and not
        /// in the args.
        /// </summary>
        [Description("Source for the data. This can be table(s), query, view(s) or proc. If its other than table or view then you must specify --proc or --query parameter to indicate access mode. You may list multiple objects by separating them using vertical bar (e.g table1|table2|view1). You can also use pattern for objects (e.g.  cust%|prod%) ")]
        public string Source { get
        {
            return SourceInternal;
        }
        set
        {
            SourceInternal = value;
        }
    }

        [Description("Separator to split multiple source objects / sql queries. If certain characters found in your sql query (e.g. | ) then use this property to specify custom split character.")]
        public string SourceSplitChar { get { return _gen.SourceSplitChar; } set { _gen.SourceSplitChar = value; } }

        /// <summary>
        /// Goes through SchemaNameInternal, which forwards to Gen.SchemaPattern. Schema and
        /// SchemaNameInternal are two public names for the same value.
        /// </summary>
        [Description("Schema name or pattern to search for objects when object name contains pattern (e.g. Cust%)")]
        public string Schema { get { return SchemaNameInternal; } set { SchemaNameInternal = value; } }

        [Description("If pattern used on object name then do not include matching views in the objects to export.")]
        public bool ExcludeViews { get { return _gen.ExcludeViews; } set { _gen.ExcludeViews = value; } }

        [Description("If pattern used on object name then do not include matching views in the objects to export.")]
        public bool ExcludeTables { get { return _gen.ExcludeTables; } set { _gen.ExcludeTables = value; } }

        [Description("Use custom layout and additional processing instructions per column. This option is only valid for JSON Export at this moment.")]
        public bool      UseMappingFile { get; set; }
        [Description("AccessMode for Mapping file. This determines how mapping information will be read at runtime")]
        public FileValueAccessMode MappingAccessMode { get; set; }
        public string MappingDirectValue { get; set; }
        [Description("Variable which holds mapping information")]
        public string MappingVariable { get; set; }
        [Description("Variable which holds mapping file path")]
        public string        MappingFilePathVariable { get; set; }
        [Description("Mapping file path which contains custom layout and additional information")]
        public string MappingFilePath { get { return _gen.MapFile; } set { _gen.MapFile = value; } }

        [Description("Target file or folder path")]
        public string Target { get { return _destinationPath; } set { _destinationPath = value; } }

        [Description(TargetAccessModeDescription)]
        public        ValueAccessMode TargetAccessMode { get; set; }
        [Description(TargetVariableDescription)]
        public string TargetVariable { get; set; }
        [Description(TargetConnectionDescription)]
        public string TargetConnection { get; set; }

        [Description("Append data at the end of file")]
        public bool         Append { get { return _gen.Append; } set { _gen.Append = value; } }

        [Description("Overwrite target file if exists")]
        public bool         Overwrite { get { return _gen.Overwrite; } set { _gen.Overwrite = value; } }

        [Description("Split files by group by column value. e.g. if you group by Country field then you will have one file for each country. Country name will be used as file name suffix. If you specify --split option then you may have more than one file for each value in group by field depending on split size/rows you specify")]
        public string GroupByColumn { get { return Gen.GroupByColumn; } set { Gen.GroupByColumn = value; } }

        [Description("Compress file in gzip format")]
        public bool         Compress { get { return Gen.CompressFile; } set { Gen.CompressFile = value; } }

        [Description("Keep source file after compressing it when --gzip option enabled. By default source file is deleted once its compressed.")]
        public bool         KeepRaw { get { return Gen.KeepRawFile; } set { Gen.KeepRawFile = value; } }

        public string SchemaNameInternal { get { return Gen.SchemaPattern; } set { Gen.SchemaPattern = value; } }
        /// <summary>
        /// The escape-sequence flag and its rule text are stored side by side in the args. The rule
        /// is kept whether or not the flag is on.
        /// </summary>
        public bool EnableCustomEscapeSequence { get { return _gen.EnableCustomEscapeSequence; } set { _gen.EnableCustomEscapeSequence = value; } }

        public string CustomEscapeSequenceRule
        {
            get { return _gen.CustomEscapeSequenceRule; }
            set { _gen.CustomEscapeSequenceRule = value; }
        }

        [Description("Split into multiple files (when split enabled you can split by filesize or rowcount. Check --splitsize and --splitrows options).")]
        public bool         SplitFiles { get { return _gen.SplitFiles; } set { _gen.SplitFiles = value; } }

        [Description("Maximum size per file. You can specify in bytes,kb,mb or gb. Example: 10mb, 5000kb, 1gb, 2000bytes")]
        public string       MaxSizePerFile { get { return _gen.MaxSizePerFile; } set { _gen.MaxSizePerFile = value; } }

        [Description("Maximum rows per file")]
        public long         MaxRowsPerFile { get { return _gen.MaxRowsPerFile; } set { _gen.MaxRowsPerFile = value; } }

        [Description("Maximum number of rows to export.")]
        public long         MaxRowsToExport { get { return _gen.MaxRowsToExport; } set { _gen.MaxRowsToExport = value; } }

        [Description("Culture setting for this task. This option is useful to control output format for certain data types (e.g. number, decimal) based on regional settings. In USA dot is used for decimal indicator but in Germany it may be comma. Leave this blank if you want to use system default settings.")]
        public string       Culture { get { return _gen.Culture; } set { _gen.Culture = value; } }

        [Description("By default Boolean and numeric values are not placed around quotes (when quoted value setting enabled). If you want to change this behavior set this option to true")]
        public bool         AlwaysQuoteRegardlessDataType { get { return _gen.AlwaysQuoteRegardlessDataType; } set { _gen.AlwaysQuoteRegardlessDataType = value; } }


        private string _destinationPath;
        private string _connection;


        private string _connectionTarget;


    }

    /// <summary>
    /// Excel-specific settings on top of the base options. Most of them forward to the same shared
    /// args object, and the template path and relations use the protected base fields.
    /// </summary>
    [Serializable]
    public class ExportDataSettingsExcel : ExportDataSettingsBase
    {
        /// <summary>
        /// The base constructor runs SetDefaults, so a new Excel settings object starts with Format
        /// set to Csv. Nothing in this class changes that.
        /// </summary>
        public ExportDataSettingsExcel() : base()
        {
        
        }

		[Description("Excel report template file path")]
        public string ExcelReportTemplatePath { get { return _excelReportTemplatePath; } set { _excelReportTemplatePath = value; } }

		[Description("Relationships for master-child datasets in Excel Report template. Use this option to define related datasets for Master-Child bands in Template. Left side of equal sign must be master_table_alias.relation_field and right side must be child_table_alias.relation_field. Example : cust.CustomerId=ord.CustomerId. For multiple tables you can do semi-colon separated key-value pairs (parentTbl1.IdCol=childTbl1.IdCol;parentTbl2.IdCol=childTbl2.IdCol;) Example ord.OrderId=ord_items.OrderId;prod.ProductId=ord_items.ProductId. Table aliases are declared using Source property (Example: ord=select * from orders|ord_items=select * from OrderItems|prod=select * from Products). This option is ignored if ExcelUseReportTemplate=false.")]
        public string ExcelReportTemplateRelations { get { return _excelReportTemplateRelations; } set { _excelReportTemplateRelations = value; } }

		[Description("Output excel file using report template approach (formatting, expressions, datasets)")]
        public bool   ExcelUseReportTemplate { get { return _gen.ExcelUseReportTemplate; } set { _gen.ExcelUseReportTemplate = value; } }

		[Description("Sheet name of excel workbook where you want to export data")]
        public string ExcelSheetName { get { return _gen.ExcelSheetName; } set { _gen.ExcelSheetName = value; } }

		[Description("Set this option to true if you want to save multiple datasets on tabs rather than split in files. Example if you want to save all tables with _stg% on tabs then set table name as _stg% and set this option to true. It will create one tab for each table.")]
        public bool         ExcelAlwaysSaveOnTabs { get { return _gen.ExcelAlwaysSaveOnTabs; } set { _gen.ExcelAlwaysSaveOnTabs = value; } }


		[Description("Excel cell location from where you want start writing data. (e.g. If you wish to export data at 3rd row of 2nd column then use B3). Default is A1 means first row first column")]
        public string       ExcelOffset { get { return _gen.ExcelStartLocation; } set { _gen.ExcelStartLocation = value; } }
        public bool         TreatValueAsFormula { get { return _gen.TreatValueAsFormula; } set { _gen.TreatValueAsFormula = value; } }
        public string       ExcelRangeToClearBeforeWrite { get { return _gen.ExcelRangeToClearBeforeWrite; } set { _gen.ExcelRangeToClearBeforeWrite = value; } }
        public bool ExcelClearTargetSheetBeforeWrite { get { return _gen.ExcelClearTargetSheetBeforeWrite; } set { _gen.ExcelClearTargetSheetBeforeWrite = value; } }
        public bool ExcelPreserveTargetFormat { get { return _gen.ExcelPreserveTargetFormat; } set { _gen.ExcelPreserveTargetFormat = value; } }
        /// <summary>
        /// Zero is treated as "not set" and stored as 2007. For example, assigning 0 reads back as
        /// 2007, while any other value, negative ones included, is stored unchanged.
        /// </summary>
        public int  ExcelVersion { get { return _gen.ExcelVersion; } set { if (value == 0) {  _gen.ExcelVersion = 2007; }
                else{ _gen.ExcelVersion = value; } } }

		[Description("Sets the password for open excel file action. So any time user open the file it will prompt for password.")]
        [PasswordPropertyText]
        public string ExcelOpenPassword { get { return _gen.ExcelOpenPassword; } set { _gen.ExcelOpenPassword = value; } }

		[Description("Sets the password for edit excel file action. So any time user tries to save the file it will prompt for password.")]
        [PasswordPropertyText]
        public string ExcelModifyPassword { get { return _gen.ExcelModifyPassword; } set { _gen.ExcelModifyPassword = value; } }

        [Description("When Groupby option specified along with this option then data is split on tabs rather than separate file for each group. e.g. if you set Groupby=> [Country] along with SplitOnTab then you will see tab for each country in excel workbook.")]
        public bool SplitOnTab { get { return _gen.SplitOnTab; } set { _gen.SplitOnTab = value; } }
    }
}
