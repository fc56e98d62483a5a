/*
 * Defines an SSIS pipeline transform that produces CSV text from incoming rows.
 * CsvGeneratorTransform registers the component with the designer and passes fixed capability
 * flags to CsvGeneratorBase, which holds the CSV-specific logic on top of GeneratorTransformBase.
 * CreateGenProperties declares the CSV settings on the component, and GetCsvGenArgs later reads
 * those same settings back into a CsvGenArgs, falling back to the same defaults. The two methods
 * must therefore agree on names, defaults and the IsFileWriter condition. Static helpers convert
 * between the CSV-specific and generic output-mode enums.
 */
using System;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.PowerPack.Common;
using System.ComponentModel;

using TelriTor.PowerPack.Transform.CsvParserTransform;
using TelriTor.PowerPack.Transform.GeneratorTransform;
using TelriTor.Common.Data.MapFile;

namespace TelriTor.PowerPack.Transform.CsvGeneratorTransform
{
    [DtsPipelineComponent(
        CurrentVersion = Consts.CUR_VERSION, DisplayName = Consts.DISPLAY_NAME_TOOLBOX, Description = Consts.DESCRIPTION,
        UITypeName = Consts.UI_TYPE_NAME,
        ComponentType = ComponentType.Transform,
        IconResource = Consts.ICO_FILE)]

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class CsvGeneratorTransform : CsvGeneratorBase, IGeneratorTransform, ISupportHeaderFotter
    {
        /// <summary>
        /// The toolbox name, description, icon, UI type and the error-output, connection,
        /// external-metadata and async flags all come from Consts.
        /// </summary>
        public CsvGeneratorTransform() : base(Consts.CLASSNAME, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform)
        {
        }

        #region Properties

        /// <summary>
        /// These are instance properties with fixed text here, not values read from Consts.
        /// </summary>
        public string DISPLAY_NAME_BASE => "ZS CSV Generator Transform";
        public string DESCRIPTION => "The CSV generator transform can be used to create CSV strings.";
        public string CONTACT_INFO => "The CSV generator transform;TelriTor LLC (c) All Rights Reserved; SSIS Productivity Pack 2012; http://www.telritor.com";

        #endregion
    }

    /// <summary>
    /// Holds the CSV settings shared by CSV generator components, plus the conversions between CSV
    /// and generic output modes.
    /// </summary>
    public class CsvGeneratorBase : GeneratorTransformBase
    {
        protected CsvGeneratorBase(string className, ComponentType componentType, bool supportErrorOutput, bool supportConnection, bool supportExternalMetadata, bool isAsyncTransform)
            : base(className, componentType, supportErrorOutput, supportConnection, supportExternalMetadata, isAsyncTransform)
        {
        }

        public string OUTPUT_COL_NAME => Consts.OUTPUT_COL_NAME;
        public string OUTPUT_COL_NAME_DESC => Consts.OUTPUT_COL_NAME_DESC;
        public string INPUT_PREFIX => Consts.INPUT_PREFIX;
        public string PROP_DONT_INCLUDE_NULL_ATTR_DESC => Consts.PROP_DONT_INCLUDE_NULL_ATTR_DESC;
        public string PROP_DONT_INCLUDE_EMPTY_NESTED_ATTR_DESC { get; set; }
        public string PROP_DONT_INCLUDE_EMPTY_ARRAY_ATTR_DESC { get; set; }
        public string PROP_INDENT_OUTPUT_DESC => Consts.PROP_INDENT_OUTPUT_DESC;
        public string PROP_LAYOUT_DESC => Consts.PROP_LAYOUT_DESC;
        public string PROP_OUTPUT_MODE_DESC => Consts.PROP_OUTPUT_MODE_DESC;
        public string PROP_INPUT_DATASET_INPUT_ID_DESC => Consts.PROP_INPUT_DATASET_INPUT_ID_DESC;
        public object PROP_OUTPUT_MODE_DEFAULT => Consts.PROP_OUTPUT_MODE_DEFAULT;
        public string PROP_RUNTIMECONNECTION_DESC => Consts.PROP_RUNTIMECONNECTION_DESC;

        public string PROP_RUNTIMECONNECTION => Consts.PROP_RUNTIMECONNECTION;

        // The CSV settings' names and defaults, as 013's copy of this class names them. Its row
        // delimiter "<CRLF>" is no keyword CsvGenArgs.ParseDelimeter knows, so CR LF stands itself.
        public const string PROP_ROWDELIMITER = "RowDelimiter";
        public const string PROP_ROWDELIMITER_DESC = "Row Delimiter";
        /// <summary>
        /// The default row delimiter is a carriage return followed by a line feed.
        /// </summary>
        public const string PROP_ROWDELIMITER_DEFAULT = "\r\n";
        public const string PROP_COLUMNDELIMITER = "ColumnDelimiter";
        public const string PROP_COLUMNDELIMITER_DESC = "Column Delimiter";
        public const string PROP_COLUMNDELIMITER_DEFAULT = ",";
        public const string PROP_FIRST_ROW_HAS_COLUMNNAMES = "FirstRowHasColumnNames";
        public const string PROP_QUOTES_AROUND_VALUE = "QuotesAroundValue";
        public const string PROP_ALWAYS_QUOTE = "AlwaysQuoteRegardlessDataType";
        public const string PROP_SPLIT_FILES = "SplitFiles";
        public const string PROP_SPLIT_MODE = "SplitMode";
        public const string PROP_MAX_ROW_PER_FILE = "MaxRowsPerFile";
        public const string PROP_MAX_SIZE_PER_FILE = "MaxSizePerFile";
        public const string PROP_MAX_SIZE_PER_FILE_DEFAULT = "10 MB";

        /// <summary>
        /// Calls the base first so common generator properties exist, then adds the CSV ones; the
        /// boolean settings carry empty descriptions.
        /// </summary>
        public override void CreateGenProperties()
        {
            base.CreateGenProperties();

            CreatePropertySafe(PROP_ROWDELIMITER, PROP_ROWDELIMITER_DESC, PROP_ROWDELIMITER_DEFAULT);
            CreatePropertySafe(PROP_COLUMNDELIMITER, PROP_COLUMNDELIMITER_DESC, PROP_COLUMNDELIMITER_DEFAULT);
            CreatePropertySafe(PROP_FIRST_ROW_HAS_COLUMNNAMES, "", true);
            CreatePropertySafe(PROP_QUOTES_AROUND_VALUE, "", true);

            CreatePropertySafe(PROP_ALWAYS_QUOTE, "", false);

            // File-splitting settings exist only on file-writing components; GetCsvGenArgs reads
            // them under the same condition.
            if (IsFileWriter == true)
            {
                CreatePropertySafe(PROP_SPLIT_FILES, "", false);
                // default(SplitMode) is the enum member with value zero.
                CreatePropertySafe(PROP_SPLIT_MODE, "", default(SplitMode));
                // The 100000-row limit is repeated as the fallback in GetCsvGenArgs, so both
                // places must change together.
                CreatePropertySafe(PROP_MAX_ROW_PER_FILE, "", 100000);
                CreatePropertySafe(PROP_MAX_SIZE_PER_FILE, "", PROP_MAX_SIZE_PER_FILE_DEFAULT);
            }
        }

        /// <summary>
        /// Starts from the common CSV arguments, overwrites the CSV-specific fields from component
        /// properties and then applies file-writer settings. For example, if ColumnDelimiter was
        /// never set, Columndelimiter falls back to ",".
        /// </summary>
        public CsvGenArgs GetCsvGenArgs(bool multiContentMode)
        {
            CsvGenArgs args = GetCsvGenArgsCommon(FileFormat.CSV);

            // Other settings
            args.Columndelimiter = GetProperty<string>(PROP_COLUMNDELIMITER, PROP_COLUMNDELIMITER_DEFAULT);
            args.Rowdelimiter = GetProperty<string>(PROP_ROWDELIMITER, PROP_ROWDELIMITER_DEFAULT);

            args.FirstRowHasColumnNames = GetProperty(PROP_FIRST_ROW_HAS_COLUMNNAMES, true);
            args.QuotesAroundValue = GetProperty(PROP_QUOTES_AROUND_VALUE, true);
            args.AlwaysQuoteRegardlessDataType = GetProperty(PROP_ALWAYS_QUOTE, false);
            

            // On components that do not write files, the split fields keep whatever
            // GetCsvGenArgsCommon put there.
            if (IsFileWriter == true)
            {
                args.SplitFiles = GetProperty(PROP_SPLIT_FILES, false);
                args.SplitMode = GetProperty<SplitMode>(PROP_SPLIT_MODE, default(SplitMode));
                args.MaxRowsPerFile = GetProperty(PROP_MAX_ROW_PER_FILE, 100000);
                args.MaxSizePerFile = GetProperty<string>(PROP_MAX_SIZE_PER_FILE, PROP_MAX_SIZE_PER_FILE_DEFAULT);
            }

            // Runs after every other field is filled, so it sees the final CSV settings together
            // with multiContentMode.
            SetFileWriterArgs(multiContentMode, args);

            return args;
        }

        #region Lot Less Used Functions

        /// <summary>
        /// Maps by member name; any value other than the two handled ones throws
        /// ArgumentOutOfRangeException with the mode's text as the parameter name.
        /// </summary>
        public static GenOutputMode ToGenModeFromCsv(CsvOutputMode mode)
        {
            switch (mode)
            {
                case CsvOutputMode.SingleFileFormat:
                    return GenOutputMode.SingleFileFormat;
                case CsvOutputMode.MultiFileFormat:
                    return GenOutputMode.MultiFileFormat;
                default:
                    throw new ArgumentOutOfRangeException(mode.ToString());
            }
        }

        /// <summary>
        /// Inverse of ToGenModeFromCsv, with the same two members and the same exception for
        /// anything else.
        /// </summary>
        public static CsvOutputMode ToCsvModeFromGen(GenOutputMode mode)
        {
            switch (mode)
            {
                case GenOutputMode.SingleFileFormat:
                    return CsvOutputMode.SingleFileFormat;
                case GenOutputMode.MultiFileFormat:
                    return CsvOutputMode.MultiFileFormat;
                default:
                    throw new ArgumentOutOfRangeException(mode.ToString());
            }
        }

        public GenOutputMode GetOutputModeGeneric()
        {
            // Reads the stored mode as CsvOutputMode, so an unset property yields
            // GenOutputMode.MultiFileFormat.
            return ToGenModeFromCsv(GetProperty(PROP_OUTPUT_MODE, CsvOutputMode.MultiFileFormat));
        }

        /// <summary>
        /// Returns a new CsvMapInfo with input support switched on on every call; callers do not
        /// share an instance.
        /// </summary>
        public MapInfo GetMapInfoInstance()
        {
            MapInfo mapInfo = new CsvMapInfo();
            mapInfo.EnableInputSupport = true;

            return mapInfo;
        }

        #endregion
    }
}
