/*
 * Base for SSIS data flow components that turn input rows into JSON, XML or CSV text. The text
 * either goes down a single DT_NTEXT output column, alongside pass-through columns, or is written
 * to a file through a cached writer. At design time it creates the inputs, the text output, the
 * custom properties and the pass-through columns described by the loaded map. For non-CSV
 * components it adds a new input each time a path is attached. At run time PreExecute checks the
 * licence and loads settings and per-dataset DataTables, PrimeOutput keeps the output buffer, and
 * ProcessInput copies each row into the table for its dataset id. Depending on output mode, batch
 * size and input count, documents are produced per row, per batch or once after every input ends,
 * and the output is then closed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.Data.MapFile;
using TelriTor.Common.Ssis;
using TelriTor.PowerPack.Adapter;
using TelriTor.PowerPack.Adapter.JsonFileDestination;
using TelriTor.PowerPack.Adapter.XmlFileDestination;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Transform.CsvGeneratorTransform;
using TelriTor.PowerPack.Transform.JsonGeneratorTransform;
using TelriTor.PowerPack.Transform.XmlGeneratorTransform;

namespace TelriTor.PowerPack.Transform.GeneratorTransform
{
    /// <summary>
    /// Concrete generators and file destinations derive from this class and must also implement
    /// IGeneratorTransform, and ISupportFileWriter when they write files, because the class reads
    /// its property names and format-specific arguments through casts of itself to those
    /// interfaces.
    /// </summary>
    public class GeneratorTransformBase
        :
            PipelineComponentBase
                , ISupportMultiInputs
    {
        #region Fields

        /// <summary>
        /// Writer created on the first SetFileWriterArgs call and passed to every later CsvGenArgs
        /// as CachedWriter, so a file destination keeps one open target across rows and batches.
        /// PreExecute clears it and PostExecute disposes it.
        /// </summary>
        protected IDataWriter _writer;
        bool _overwriteIfExists;
        /// <summary>
        /// Starts at 1 and is not changed in this class, so ProvideInputs creates one input and
        /// OnInputPathDetached takes its first branch.
        /// </summary>
        int MultipleInputCounter = 1;
        /// <summary>
        /// Holds the value of the main input's header property, which Validate_DocHF matches
        /// against column lineage IDs; a value above zero, or a non-empty header column name, turns
        /// on OutputDocHeader. _docFooterIndex plays the same part for the footer.
        /// </summary>
        int _docHeaderIndex;
        int _docFooterIndex;
        string _docHeaderColumnName;
        string _docFooterColumnName;
        IColumnInfo _docHeaderColumnName_Info;
        IColumnInfo _docFooterColumnName_Info;
        /// <summary>
        /// SSIS input ID, not the dataset id, of the input feeding the main dataset when header and
        /// footer come from columns. ProcessInput compares incoming inputs with it, and
        /// PrepareExecute resolves the header and footer column infos against it only when it is
        /// above zero.
        /// </summary>
        int _docHeaderColumnName_InputId;
        /// <summary>
        /// Output buffer captured in PrimeOutput; rows carrying generated text are added to it, and
        /// it is closed with SetEndOfRowset once all inputs are consumed.
        /// </summary>
        PipelineBuffer _buffer;
        /// <summary>
        /// Maps a dataset id to the DataTable that collects that input's rows during execution; the
        /// map reads these tables through the delegates wired in LoadInputCollectionProps.
        /// </summary>
        Dictionary<int, DataTable> _dataTableLookup;
        /// <summary>
        /// Second set of tables with the same layout, built only for MultiFileFormat and
        /// SingleDatasetArrayFormat; the main dataset's table serves as a one-row scratch table
        /// when documents are built row by row.
        /// </summary>
        Dictionary<int, DataTable> _dataTableLookupSingleRow;
        /// <summary>
        /// Per-dataset column lookups filled by SsisHelper.GetInputDataTables, by name here and by
        /// lineage ID in the next field, and handed to the map per input in
        /// LoadInputCollectionProps.
        /// </summary>
        Dictionary<int, Dictionary<string, KeyColumnInfo>> _inColInfosLookup;
        Dictionary<int, Dictionary<int, KeyColumnInfo>> _inColInfosLookupByLineageID;
        /// <summary>
        /// Attached inputs with their dataset ids; its count is compared with the number of inputs
        /// that have reached end of rowset to decide when the final output is due.
        /// </summary>
        List<ListItem> g_AvailableInputs;
        int g_InputsCount;
        /// <summary>
        /// Rows read from all inputs in the current run; ResetData zeroes it, and in batch mode a
        /// document is emitted each time it reaches a multiple of BatchSize.
        /// </summary>
        long _totalRecCount;
        /// <summary>
        /// Per-row header texts, with _docFooterList for footers, collected only in MultiFileFormat
        /// with column-driven header/footer. Entry n belongs to the nth row added, and
        /// GenerateOutput clears both lists after each output.
        /// </summary>
        List<string> _docHeaderList;
        List<string> _docFooterList;

        #endregion

        #region Constructors

        protected GeneratorTransformBase(string className, ComponentType componentType, bool supportErrorOutput, bool supportConnection, bool supportExternalMetadata,
            bool isAsyncTransform)
            :
                base(className, componentType, supportErrorOutput, supportConnection, supportExternalMetadata, isAsyncTransform, true)
        {
        }

        #endregion

        #region  ----< Generic >-----

        #region Properties

        #region Append

        public string PROP_APPEND => "Append to Target File";

        public string PROP_APPEND_DESC => "Specify whether to Append to existing file";

        public bool PROP_APPEND_DEFAULT => false;

        #endregion

        #region OverwriteIfExists

        public string PROP_OVERWRITE_IF_EXISTS => "Overwrite If Exists";

        public string PROP_OVERWRITE_IF_EXISTS_DESC => "Specify whether to Overwrite existing file";

        public bool PROP_OVERWRITE_IF_EXISTS_DEFAULT => false;

        #endregion

        #region UseColumnForHeaderFooter

        public string PROP_USE_COL_FOR_HEADER_FOOTER => "Use Input Column For Header/Footer";
        public string PROP_USE_COL_FOR_HEADER_FOOTER_DESC => "Specify whether to use separate input column for writing Header/Footer.";
        public bool PROP_USE_COL_FOR_HEADER_FOOTER_DEFAULT => false;

        #endregion

        #region DocumentHeader

        public string PROP_DOCUMENT_HEADER => "Document Header";
        public string PROP_DOCUMENT_HEADER_DESC => "Start of the document content(For example: '<Root>', '{GEN:INPUT:2}')";
        public string PROP_DOCUMENT_HEADER_DEFAULT => "";
        public string PROP_DOCUMENT_HEADER_COL_INDEX => GeneratorTransformConsts.PROP_DOCUMENT_HEADER_COL_NAME;

        #endregion

        #region DocumentFooter

        public string PROP_DOCUMENT_FOOTER => "Document Footer";
        public string PROP_DOCUMENT_FOOTER_DESC => "End of the document content(For example: '</Root>', '{GEN:INPUT:3}')";
        public string PROP_DOCUMENT_FOOTER_DEFAULT => "";
        public string PROP_DOCUMENT_FOOTER_COL_INDEX => GeneratorTransformConsts.PROP_DOCUMENT_FOOTER_COL_NAME;

        #endregion

        #region Append

        protected bool Append { get; set; }

        #endregion

        #region OverwriteIfExists

        /// <summary>
        /// Reads true whenever the overwrite flag is set, and otherwise follows Append. Example:
        /// overwrite false with append true reads true, while overwrite false with append false
        /// reads false, so appending always counts as overwrite-permitted.
        /// </summary>
        protected bool OverwriteIfExists
        {
            get { return !_overwriteIfExists ? Append : true; }
            set { _overwriteIfExists = value; }
        }

        #endregion

        #region GenOutputMode

        /// <summary>
        /// These mode and formatting flags are refreshed from the component's custom properties in
        /// LoadInitValidate, which runs at validation, metadata reinitialisation and execution.
        /// </summary>
        GenOutputMode OutputMode { get; set; }

        #endregion

        #region DoNotOutputNullAttr

        bool DoNotOutputNullAttr { get; set; }

        #endregion

        #region IgnoreStaticAttributeForEmptyNestedPropertyCheck

        bool IgnoreStaticAttributeForEmptyNestedPropertyCheck { get; set; }

        #endregion

        #region DoNotOutputEmptyNestedAttr

        bool DoNotOutputEmptyNestedAttr { get; set; }

        #endregion

        #region DoNotOutputEmptyArrayAttr

        bool DoNotOutputEmptyArrayAttr { get; set; }

        #endregion

        #region IndentOutput

        bool IndentOutput { get; set; }

        #endregion

        #region UseColumnForHeaderFooter

        bool UseColumnForHeaderFooter { get; set; }

        #endregion

        #region DocumentHeader

        string DocumentHeader { get; set; }

        #endregion

        #region DocumentFooter

        string DocumentFooter { get; set; }

        #endregion

        #region DateTimeFormat

        string DateTimeFormat { get; set; }

        #endregion

        #region Culture

        string Culture { get; set; }

        #endregion

        #region MapInfo

        MapInfo MapInfo { get; set; }

        #endregion

        #region BatchSize

        /// <summary>
        /// Rows per emitted document in batch mode, where 0 means no batching. LoadInitValidate
        /// forces it to 0 when the mode is neither a single-output mode nor single-dataset, so
        /// MultiFileFormat never batches.
        /// </summary>
        int BatchSize { get; set; }

        #endregion

        #region PROP_INPUT_DATASET_INPUT_ID

        /// <summary>
        /// Name of the per-input custom property holding that input's dataset id;
        /// CreateInputDatasetIDProperty seeds it with the input's own SSIS ID, and GetIdFromInput
        /// falls back to 0 when it is absent.
        /// </summary>
        public string PROP_INPUT_DATASET_INPUT_ID => "INPUT ID";

        public int PROP_INPUT_DATASET_INPUT_ID_DEFAULT => 0;

        #endregion

        #region PROP_OUTPUT_MODE

        public string PROP_OUTPUT_MODE => "Output Mode";

        #endregion

        #region PROP_LAYOUT

        public string PROP_LAYOUT => "Layout";
        public string PROP_LAYOUT_DEFAULT => "";

        #endregion

        #region PROP_DONT_INCLUDE_NULL_ATTR

        public string PROP_DONT_INCLUDE_NULL_ATTR => "Don't include NULL attribute";

        public bool PROP_DONT_INCLUDE_NULL_ATTR_DEFAULT => false;

        #endregion

        #region PROP_DONT_INCLUDE_EMPTY_ARRAY_ATTR

        public string PROP_DONT_INCLUDE_EMPTY_ARRAY_ATTR => "Don't include empty array";
        public string PROP_DONT_INCLUDE_EMPTY_ARRAY_ATTR_DESC => "Enabling this option will remove all attribute which is (0-length) array object. " +
                                                                 "Sometimes you may not need to blank arrays in output. For example if you want to produce OData Entry / Feed from JSON File, " +
                                                                 "but feed output does not really have nested properties and all attribute containing blank ARRAY will be present which is not desired. " +
                                                                 "so if you enable this option it will skip empty arrays.";

        public bool PROP_DONT_INCLUDE_EMPTY_ARRAY_ATTR_DEFAULT => false;

        #endregion

        #region PROP_DONT_INCLUDE_EMPTY_NESTED_ATTR

        public string PROP_DONT_INCLUDE_EMPTY_NESTED_ATTR => "Don't include empty nested attribute";

        public string PROP_DONT_INCLUDE_EMPTY_NESTED_ATTR_DESC => "Enabling this option will remove all attribute which are empty(0-length or without child attributes) object/array. " +
                                                                  "Sometimes you may not need to blank arrays in output. For example if you want to produce OData Entry / Feed from JSON File, " +
                                                                  "but feed output does not really have nested properties and all attribute containing blank ARRAY will be present which is not desired. " +
                                                                  "so if you enable this option it will skip empty arrays.";

        public bool PROP_DONT_INCLUDE_EMPTY_NESTED_ATTR_DEFAULT => false;

        #endregion

        #region PROP_INDENT_OUTPUT

        public string PROP_INDENT_OUTPUT => "Indent output";

        public bool PROP_INDENT_OUTPUT_DEFAULT => false;

        #endregion

        #region PROP_DATETIME_FORMAT

        public string PROP_DATETIME_FORMAT => "DateTime format";
        public string PROP_DATETIME_FORMAT_DESC => "Formatting option for all DateTime/Date type (String or Number values are allowed Ex: 'yyyy-MM-dd HH:mm:ss.fff')";
        public string PROP_DATETIME_FORMAT_DEFAULT => "";

        #endregion

        #region PROP_CULTURE

        public string PROP_CULTURE => "Culture";
        public string PROP_CULTURE_DESC => "Culture to use when generating date / numbers(Ex: en-US, fr-FR etc)";
        public string PROP_CULTURE_DEFAULT => "";
        public string PROP_CULTURE_DEFAULT_MISSING_PROP => "";//Missing default value will be used PROP_CULTURE_DEFAULT if missing from component (usually if missing this property is old saved version)

        #endregion

        #endregion

        #region Methods

        #region ProvideComponentProperties

        /// <summary>
        /// Zeroing the record count matters because batch boundaries are computed with
        /// _totalRecCount % BatchSize; PrepareExecute calls this before LoadInitValidate for every
        /// run.
        /// </summary>
        protected override void ResetData()
        {
            base.ResetData();
            _totalRecCount = 0;
        }

        /// <summary>
        /// Hands the five setup callbacks to the shared initialiser. Any failure is rethrown as a
        /// plain Exception whose message carries the full text of the original, which is not kept
        /// as InnerException.
        /// </summary>
        public override void ProvideComponentProperties()
        {
            try
            {
                ProvideComponentPropertiesInternal(
                    bdr.DISPLAY_NAME_BASE
                    , bdr.DESCRIPTION
                    , bdr.CONTACT_INFO
                    , ProvideInputs
                    , ProvideOutputs
                    , AddAdditionalProperties
                    , ProvideRuntimeConnections
                );
            }
            catch (Exception ex)
            {
                throw new Exception("ProvideComponentProperties failed - " + ex);
            }
        }

        /// <summary>
        /// After the outputs are created, every output column is removed and only the generated
        /// text column is added, as DT_NTEXT with no length, precision, scale or code page.
        /// AddOutputColumns later adds the pass-through columns next to it.
        /// </summary>
        void ProvideOutputs()
        {
            CreateOutputs();
            var output = GetOutput();
            if (output != null)
            {
                output.OutputColumnCollection.RemoveAll();
                var outCol = output.OutputColumnCollection.New();
                outCol.Name = bdr.OUTPUT_COL_NAME;
                outCol.Description = bdr.OUTPUT_COL_NAME_DESC;
                SsisHelper.SetDataTypeForOutputColumn(outCol, DataType.DT_NTEXT, 0, 0, 0, 0);
            }
        }

        void ProvideInputs()
        {
            // Creates inputs named with the prefix plus a 1-based counter; with the counter at 1
            // this yields one input, and further inputs are added as paths are attached.
            for (int i = 1; i <= MultipleInputCounter; i++)
            {
                var input = SsisHelper.CreateInput(ComponentMetaData, ComponentType);
                input.Name = bdr.INPUT_PREFIX  + i;

                // Redirecting error and truncation rows needs an error output, so the dispositions
                // are set to not-used when the component has none.
                if (SupportErrorOutput)
                {
                    input.ErrorRowDisposition = DTSRowDisposition.RD_RedirectRow;
                    input.TruncationRowDisposition = DTSRowDisposition.RD_RedirectRow;
                }
                else
                {
                    input.ErrorRowDisposition = DTSRowDisposition.RD_NotUsed;
                    input.TruncationRowDisposition = DTSRowDisposition.RD_NotUsed;
                }

                input.ExternalMetadataColumnCollection.IsUsed = false;
            }
        }

        /// <summary>
        /// Declares every custom property the component exposes; PerformUpgrade runs it again for
        /// components saved at an older version, so each creation here can meet metadata that
        /// already holds the property.
        /// </summary>
        void AddAdditionalProperties()
        {
            CreateDefaultProperties();
            CreatePropertySafe(bdr.PROP_OUTPUT_MODE, bdr.PROP_OUTPUT_MODE_DESC, bdr.PROP_OUTPUT_MODE_DEFAULT);
            CreatePropertySafe(bdr.PROP_LAYOUT, bdr.PROP_LAYOUT_DESC, bdr.PROP_LAYOUT_DEFAULT);
            // CSV output has no nested attributes, so the null and empty-nested switches exist
            // only for JSON and XML, and the empty-array switch only for JSON.
            if (!IsCsv)
            {
                var propInfoNull = CreatePropertySafe(bdr.PROP_DONT_INCLUDE_NULL_ATTR, bdr.PROP_DONT_INCLUDE_NULL_ATTR_DESC,
                    bdr.PROP_DONT_INCLUDE_NULL_ATTR_DEFAULT);
                var propInfoEmptyNested = CreatePropertySafe(bdr.PROP_DONT_INCLUDE_EMPTY_NESTED_ATTR,
                    bdr.PROP_DONT_INCLUDE_EMPTY_NESTED_ATTR_DESC,
                    bdr.PROP_DONT_INCLUDE_EMPTY_NESTED_ATTR_DEFAULT);

                if (IsJson)
                {
                    var propInfoEmptyArray =
                        CreatePropertySafe(bdr.PROP_DONT_INCLUDE_EMPTY_ARRAY_ATTR, bdr.PROP_DONT_INCLUDE_EMPTY_ARRAY_ATTR_DESC,
                            bdr.PROP_DONT_INCLUDE_EMPTY_ARRAY_ATTR_DEFAULT);
                }
            }

            // Indentation is likewise offered only for JSON and XML.
            if (!IsCsv)
            {
                var propInfoIndent = CreatePropertySafe(bdr.PROP_INDENT_OUTPUT, bdr.PROP_INDENT_OUTPUT_DESC, bdr.PROP_INDENT_OUTPUT_DEFAULT);
            }

            var propInfoDateFormat = CreatePropertySafe(bdr.PROP_DATETIME_FORMAT, bdr.PROP_DATETIME_FORMAT_DESC, bdr.PROP_DATETIME_FORMAT_DEFAULT);
            var propInfoCulture = CreatePropertySafe(bdr.PROP_CULTURE, bdr.PROP_CULTURE_DESC, bdr.PROP_CULTURE_DEFAULT);

            var propUseColumnHF = CreatePropertySafe(bdr.PROP_USE_COL_FOR_HEADER_FOOTER, bdr.PROP_USE_COL_FOR_HEADER_FOOTER_DESC,
                bdr.PROP_USE_COL_FOR_HEADER_FOOTER_DEFAULT);

            var propInfoDocHeader = CreatePropertySafe(bdr.PROP_DOCUMENT_HEADER, bdr.PROP_DOCUMENT_HEADER_DESC, bdr.PROP_DOCUMENT_HEADER_DEFAULT);
            var propInfoDocFooter = CreatePropertySafe(bdr.PROP_DOCUMENT_FOOTER, bdr.PROP_DOCUMENT_FOOTER_DESC, bdr.PROP_DOCUMENT_FOOTER_DEFAULT);

            // BatchSize is created under a literal name rather than a named constant, and
            // LoadInitValidate reads it back with the same literal, so the two strings must stay
            // identical.
            CreatePropertySafe("BatchSize", "BatchSize", 0);

            // Format-specific properties come last, through the interface, so a subclass override
            // of CreateGenProperties can add its own properties after the common ones.
            bdr.CreateGenProperties();
        }

        void ProvideRuntimeConnections()
        {
            if (bdr.SupportConnection)
            {
                CreateRuntimeConnections(bdr.SupportConnection, bdr.PROP_RUNTIMECONNECTION, bdr.PROP_RUNTIMECONNECTION_DESC);
            }
        }

        #endregion

        #region PerformUpgrade

        /// <summary>
        /// Only components whose stored version is lower than the current one get the property set
        /// re-run; the stored version is then stamped with the current one, so the upgrade does not
        /// repeat.
        /// </summary>
        public override void PerformUpgrade(int pipelineVersion)
        {
            var currComVersion = GetCurrentVersion();
            if (ComponentMetaData.Version < currComVersion) AddAdditionalProperties();
            ComponentMetaData.Version = currComVersion;
        }

        #endregion

        #region Validate

        /// <summary>
        /// Reloads all settings first because validation works on the live property values. Checks
        /// then run in order: the common checks, header placeholders, the header/footer columns of
        /// each attached input, footer placeholders, map errors, the dataset id property on each
        /// input, and finally the multi-dataset mode rule.
        /// </summary>
        public override DTSValidationStatus Validate()
        {
            LoadInitValidate();
            var status = ValidateCommonThings(false);
            if (status != DTSValidationStatus.VS_ISVALID) return status;
            if (!string.IsNullOrEmpty(DocumentHeader))
            {
                if (!ValidatePlaceHolders(DocumentHeader, bdr.PROP_DOCUMENT_HEADER, false)) return DTSValidationStatus.VS_ISBROKEN;
            }

            // When header and footer come from columns, each attached input's header and footer
            // properties must point to an existing column; any miss breaks validation immediately.
            if (UseColumnForHeaderFooter)
            {
                for (int InputIdx = 0; InputIdx < ComponentMetaData.InputCollection.Count; InputIdx++)
                {
                    var componentMetaDataInput = ComponentMetaData.InputCollection[InputIdx];
                    if (!componentMetaDataInput.IsAttached) continue;
                    var docHeaderProp = SsisHelper.GetCustPropFromCollection(componentMetaDataInput.CustomPropertyCollection, bdr.PROP_DOCUMENT_HEADER);
                    var docFooterProp = SsisHelper.GetCustPropFromCollection(componentMetaDataInput.CustomPropertyCollection, bdr.PROP_DOCUMENT_FOOTER);
                    var docHeaderIndex = SsisHelper.GetCustPropFromCollection(componentMetaDataInput.CustomPropertyCollection,
                        bdr.PROP_DOCUMENT_HEADER_COL_INDEX + ComponentConst.CONST_ReadWriteProps);
                    var docFooterIndex = SsisHelper.GetCustPropFromCollection(componentMetaDataInput.CustomPropertyCollection,
                        bdr.PROP_DOCUMENT_FOOTER_COL_INDEX + ComponentConst.CONST_ReadWriteProps);
                    if (Validate_DocHF(docHeaderProp, docHeaderIndex, componentMetaDataInput, ComponentConst.STR_DOCUMENT_HEADER_CAPTION) !=
                        DTSValidationStatus.VS_ISVALID)
                    {
                        return DTSValidationStatus.VS_ISBROKEN;
                    }

                    if (Validate_DocHF(docFooterProp, docFooterIndex, componentMetaDataInput, ComponentConst.STR_DOCUMENT_FOOTER_CAPTION) !=
                        DTSValidationStatus.VS_ISVALID)
                    {
                        return DTSValidationStatus.VS_ISBROKEN;
                    }
                }
            }

            if (!string.IsNullOrEmpty(DocumentFooter))
            {
                if (!ValidatePlaceHolders(DocumentFooter, bdr.PROP_DOCUMENT_FOOTER, false)) return DTSValidationStatus.VS_ISBROKEN;
            }

            // A map error marks the status as broken but does not return, so the input checks
            // below still run and can return VS_NEEDSNEWMETADATA instead.
            if (!Validate_MapInfo()) status = DTSValidationStatus.VS_ISBROKEN;

            // An attached input without the dataset id property yields VS_NEEDSNEWMETADATA, which
            // leads the designer to call ReinitializeMetaData, and that method creates the
            // property.
            int attachedInputsCnt = 0;
            for (int InputIdx = 0; InputIdx < ComponentMetaData.InputCollection.Count; InputIdx++)
            {
                var componentMetaDataInput = ComponentMetaData.InputCollection[InputIdx];
                if (!componentMetaDataInput.IsAttached) continue;
                attachedInputsCnt++;
                if (SsisHelper.GetCustPropFromCollection(componentMetaDataInput.CustomPropertyCollection, bdr.PROP_INPUT_DATASET_INPUT_ID) ==
                    null)
                {
                    FireError($"Input Connector ID {componentMetaDataInput.ID} doesn't have custom proper '{bdr.PROP_INPUT_DATASET_INPUT_ID}");
                    return DTSValidationStatus.VS_NEEDSNEWMETADATA;
                }
            }

            // SingleDatasetArrayFormat builds its collection from one main dataset, so a map fed
            // by two or more attached inputs is rejected in that mode.
            if (MapInfo != null && attachedInputsCnt > 1)
            {
                if (OutputMode == GenOutputMode.SingleDatasetArrayFormat)
                {
                    FireError("SingleOutputArray mode for multiple Dataset map is not supported. use single dataset with relationship");
                    return DTSValidationStatus.VS_NEEDSNEWMETADATA;
                }
            }

            return status;
        }

        /// <summary>
        /// Checks that the header or footer property of one input names a real column. The property
        /// value is read as a lineage ID, and 0 means not set and passes. A value that matches no
        /// lineage ID gets a second chance: the name stored in the column-name property is compared
        /// with each column name. A missing property object also passes.
        /// </summary>
        DTSValidationStatus Validate_DocHF(IDTSCustomProperty100 propDocHF, IDTSCustomProperty100 propHfIndex, IDTSInput100 componentMetaDataInput, string caption)
        {
            DTSValidationStatus result = DTSValidationStatus.VS_ISVALID;


            if (propDocHF != null)
            {
                bool found = false;
                int val = (int)propDocHF.Value;
                // The property is cast straight to int, so it must hold an integer for this check
                // to run.
                if (val == 0) return result;
                foreach (IDTSInputColumn100 inputCol in componentMetaDataInput.InputColumnCollection)
                {
                    if (inputCol.LineageID == val)
                    {
                        found = true;
                        break;
                    }
                }

                if ((propHfIndex != null) && !found)
                {
                    foreach (IDTSInputColumn100 inputCol in componentMetaDataInput.InputColumnCollection)
                    {
                        if (inputCol.Name == (string)propHfIndex.Value)
                        {
                            found = true;
                            break;
                        }
                    }
                }


                if (!found)
                {
                    FireError($"{caption}-Can't locate INPUT Column for Document Header or footer. Column Name/LinageID -" +
                              propDocHF.Value + " Input-" + componentMetaDataInput.ID);
                    result = DTSValidationStatus.VS_ISBROKEN;
                }
            }

            return result;
        }

        /// <summary>
        /// Raises one error per message the map reports; the result follows the map's HasError flag
        /// after ValidateForErrors has run.
        /// </summary>
        bool Validate_MapInfo()
        {
            bool result = MapInfo.ValidateForErrors();
            if (MapInfo.HasError)
            {
                foreach (var error in MapInfo.GetAllErrorsAsList()) FireError(error);
            }

            return !MapInfo.HasError;
        }

        /// <summary>
        /// Loads every setting and builds the runtime structures from scratch: the property values,
        /// the map (from the layout text or the subclass default), the batch size rule, the
        /// available inputs, one DataTable per dataset, and the map's input wiring.
        /// LoadInputCollectionProps runs last because it needs the map, the column lookups and the
        /// available-input list prepared above.
        /// </summary>
        void LoadInitValidate()
        {
            LoadCommonProperties();

            OutputMode = bdr.GetOutputModeGeneric();

            DoNotOutputNullAttr = GetProperty(bdr.PROP_DONT_INCLUDE_NULL_ATTR, bdr.PROP_DONT_INCLUDE_NULL_ATTR_DEFAULT);
            DoNotOutputEmptyNestedAttr = GetProperty(bdr.PROP_DONT_INCLUDE_EMPTY_NESTED_ATTR, bdr.PROP_DONT_INCLUDE_EMPTY_NESTED_ATTR_DEFAULT);
            DoNotOutputEmptyArrayAttr = GetProperty(bdr.PROP_DONT_INCLUDE_EMPTY_ARRAY_ATTR, bdr.PROP_DONT_INCLUDE_EMPTY_ARRAY_ATTR_DEFAULT);
            IndentOutput = GetProperty(bdr.PROP_INDENT_OUTPUT, bdr.PROP_INDENT_OUTPUT_DEFAULT);

            UseColumnForHeaderFooter = GetProperty(bdr.PROP_USE_COL_FOR_HEADER_FOOTER, bdr.PROP_USE_COL_FOR_HEADER_FOOTER_DEFAULT);
            DocumentHeader = GetProperty(bdr.PROP_DOCUMENT_HEADER, bdr.PROP_DOCUMENT_HEADER_DEFAULT, true);
            DocumentFooter = GetProperty(bdr.PROP_DOCUMENT_FOOTER, bdr.PROP_DOCUMENT_FOOTER_DEFAULT, true);

            DateTimeFormat = GetProperty<string>(bdr.PROP_DATETIME_FORMAT, bdr.PROP_DATETIME_FORMAT_DEFAULT);
            // Culture falls back to the missing-property default rather than PROP_CULTURE_DEFAULT.
            Culture = GetProperty<string>(bdr.PROP_CULTURE, bdr.PROP_CULTURE_DEFAULT_MISSING_PROP);

            BatchSize = GetProperty("BatchSize", 0);

            // An empty layout selects the map the subclass supplies; otherwise the layout text is
            // parsed by MapFileLoader.
            string layout = GetProperty(bdr.PROP_LAYOUT, bdr.PROP_LAYOUT_DEFAULT, true);
            var loader = new MapFileLoader();
            if (String.IsNullOrEmpty(layout))
                MapInfo = DefaultMapInstance();
            else
                MapInfo = loader.LoadMap(layout, true, true, null);
            // The map is told it is single-dataset only in SingleDatasetArrayFormat.
            MapInfo.IsSingleDataset = OutputMode == GenOutputMode.SingleDatasetArrayFormat;
            // Example: in MultiFileFormat with BatchSize 500, the mode is not single-output and
            // the map is not single-dataset, so BatchSize becomes 0. A CSV component in
            // SingleDatasetArrayFormat fails the single-output test but keeps its batch size
            // because the map is single-dataset.
            if (!IsSingleOutputMode(OutputMode))
            {
                if (!MapInfo.IsSingleDataset)
                {
                    BatchSize = 0;
                }
            }

            g_AvailableInputs = SsisHelper.GetAvailableInputList(ComponentMetaData, bdr.PROP_INPUT_DATASET_INPUT_ID, false);
            g_InputsCount = g_AvailableInputs.Count;

            // Builds an empty DataTable per attached input, keyed by dataset id and shaped by the
            // map. ProcessRow fills these tables and the map reads them back.
            _dataTableLookup = SsisHelper.GetInputDataTables(ComponentMetaData, out _inColInfosLookup, out _inColInfosLookupByLineageID,
                true, bdr.PROP_INPUT_DATASET_INPUT_ID, MapInfo);


            // The row-by-row modes need a second, identically shaped set of tables that serves as
            // one-row scratch tables.
            if (OutputMode == GenOutputMode.MultiFileFormat || OutputMode == GenOutputMode.SingleDatasetArrayFormat)
            {
                _dataTableLookupSingleRow = SsisHelper.GetInputDataTables(ComponentMetaData, out _inColInfosLookup, out _inColInfosLookupByLineageID,
                    true, bdr.PROP_INPUT_DATASET_INPUT_ID, MapInfo);
            }

            if (IsFileWriter)
            {
                LoadFileWriterStuff();
            }

            LoadInputCollectionProps();
        }

        /// <summary>
        /// Decides whether the whole result forms one document. CSV counts only SingleFileFormat,
        /// while JSON and XML also count SingleFileArrayFormat and SingleDatasetArrayFormat.
        /// </summary>
        bool IsSingleOutputMode(GenOutputMode outputMode)
        {
            if (IsCsv)
                return outputMode == GenOutputMode.SingleFileFormat;

            return outputMode == GenOutputMode.SingleFileFormat || outputMode == GenOutputMode.SingleFileArrayFormat ||
                   outputMode == GenOutputMode.SingleDatasetArrayFormat;
        }

        void LoadFileWriterStuff()
        {
            // The two values are stored independently; the OverwriteIfExists getter combines them
            // when read, so the order of these assignments does not change the result.
            OverwriteIfExists = GetProperty(bds.PROP_OVERWRITE_IF_EXISTS, bds.PROP_OVERWRITE_IF_EXISTS_DEFAULT);
            Append = GetProperty(bds.PROP_APPEND, bds.PROP_APPEND_DEFAULT);
        }

        protected void CreateFileWriteProps()
        {
            var propOverwrite = CreatePropertySafe(bds.PROP_OVERWRITE_IF_EXISTS, bds.PROP_OVERWRITE_IF_EXISTS_DESC, bds.PROP_OVERWRITE_IF_EXISTS_DEFAULT);
            var propAppend = CreatePropertySafe(bds.PROP_APPEND, bds.PROP_APPEND_DESC, bds.PROP_APPEND_DEFAULT);
        }

        /// <summary>
        /// Format is decided by the runtime type. The JSON and XML file destinations count as their
        /// formats, while only the CSV generator transform counts as CSV.
        /// </summary>
        bool IsJson => (this is JsonGeneratorTransform.JsonGeneratorTransform) || (this is JsonFileDestination);
        bool IsXml => (this is XmlGeneratorTransform.XmlGeneratorTransform) || (this is XmlFileDestination);
        bool IsCsv => (this is CsvGeneratorTransform.CsvGeneratorTransform);

        MapInfo DefaultMapInstance()
        {
            return bdr.GetMapInfoInstance();
        }

        public string HeaderColumnName => _docHeaderColumnName;

        public string FooterColumnName => _docFooterColumnName;

        /// <summary>
        /// Header or footer output is switched on by either a positive property value or a
        /// non-empty column name; both are set only in LoadInputCollectionProps.
        /// </summary>
        bool OutputDocHeader => _docHeaderIndex > 0 || !String.IsNullOrEmpty(_docHeaderColumnName);
        bool OutputDocFooter => _docFooterIndex > 0 || !String.IsNullOrEmpty(_docFooterColumnName);

        #endregion

        #region AcquireConnections

        /// <summary>
        /// Connects the map to the pipeline: the map requests tables and readers by dataset id
        /// through the delegates below, and receives per-input column lookups. When header and
        /// footer come from columns, it also reads from the input feeding the main dataset which
        /// properties and column names hold them.
        /// </summary>
        void LoadInputCollectionProps()
        {
            MapInfo.EnableInputSupport = true;
            MapInfo.RequestDataTableFunction = GetDataTableDelegate_Inputs;
            MapInfo.RequestDataReaderFunction = GetDataReaderDelegate_Inputs;
            MapInfo.AvailableInputs = g_AvailableInputs;
            DatasetInfo docHeaderDataset = null;

            if (UseColumnForHeaderFooter)
            {
                docHeaderDataset = MapInfo.MainDataset;
            }

            foreach (IDTSInput100 input in ComponentMetaData.InputCollection)
            {
                if (!input.IsAttached) continue;

                // Lookups are keyed by dataset id, so every attached input needs an entry in both
                // dictionaries built by LoadInitValidate, or indexing throws KeyNotFoundException.
                int inputId = GetIdFromInput(input);

                var columnsLookupByName = _inColInfosLookup[inputId];
                var columnsLookupByLineageID = _inColInfosLookupByLineageID[inputId];
                MapInfo.SetPipleLineInfo(inputId, columnsLookupByName, columnsLookupByLineageID);

                if (UseColumnForHeaderFooter && docHeaderDataset != null)
                {
                    if (docHeaderDataset.InputId == inputId)
                    {
                        // The SSIS input ID is stored here, not the dataset id, because
                        // ProcessInput compares it with input.ID of the incoming buffer.
                        _docHeaderColumnName_InputId = input.ID; //Save the InputID of the docHeader

                        // Reads the component-level header property name from the input's own
                        // custom properties, with 0 when it is absent, so a non-positive value
                        // leaves any earlier value in place.
                        var docHeaderIndex = SsisHelper.GetCustomPropFromInput
                            (input, PROP_DOCUMENT_HEADER, 0);

                        var docHeaderColumnName = SsisHelper.GetCustPropFromCollection(input.CustomPropertyCollection,
                            bdr.PROP_DOCUMENT_HEADER_COL_INDEX + ComponentConst.CONST_ReadWriteProps);

                        if (docHeaderColumnName != null)
                        {
                            _docHeaderColumnName = (string)docHeaderColumnName.Value;
                        }

                        if (docHeaderIndex > 0)
                        {
                            _docHeaderIndex = docHeaderIndex;
                        }

                        var docFooterIndex = SsisHelper.GetCustomPropFromInput
                            (input, PROP_DOCUMENT_FOOTER, 0);

                        var docFooterColumnName = SsisHelper.GetCustPropFromCollection(input.CustomPropertyCollection,
                            bdr.PROP_DOCUMENT_FOOTER_COL_INDEX + ComponentConst.CONST_ReadWriteProps);

                        if (docFooterColumnName != null)
                        {
                            _docFooterColumnName = (string)docFooterColumnName.Value;
                        }

                        if (docFooterIndex > 0)
                        {
                            _docFooterIndex = docFooterIndex;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the dataset id stored on the input, or 0 when the property is missing; the id is
        /// seeded from the input's SSIS ID when the property is created.
        /// </summary>
        int GetIdFromInput(IDTSInput100 input)
        {
            return SsisHelper.GetCustomPropFromInput(input, bdr.PROP_INPUT_DATASET_INPUT_ID, bdr.PROP_INPUT_DATASET_INPUT_ID_DEFAULT);
        }

        /// <summary>
        /// Both delegates return the rows collected so far for a dataset; the reader version wraps
        /// the same table, so the map sees the current contents at the moment it asks.
        /// </summary>
        DataTable GetDataTableDelegate_Inputs(int inputId)
        {
            return _dataTableLookup[inputId];
        }

        IDataReader GetDataReaderDelegate_Inputs(int inputId)
        {
            return DataHelper.ConvertDataTableToDataReader(_dataTableLookup[inputId]);
        }

        #endregion

        #region OnInputPath*

        /// <summary>
        /// CSV generators keep their inputs when a path is removed; the others remove the detached
        /// input, passing 0 as the last argument while the counter is 1.
        /// </summary>
        public override void OnInputPathDetached(int inputID)
        {
            base.OnInputPathDetached(inputID);
            if (IsCsv)
                return;

            if (MultipleInputCounter == 1)
            {
                SsisHelper.RemoveInput(ComponentMetaData, inputID, 0);
            }
            else
            {
                SsisHelper.RemoveInput(ComponentMetaData, inputID, MultipleInputCounter);
            }
        }

        /// <summary>
        /// A newly attached input receives its dataset id property and uses all upstream columns.
        /// Non-CSV generators then get a new prefixed input for another upstream path. Metadata is
        /// rebuilt at the end so output columns follow the new input.
        /// </summary>
        public override void OnInputPathAttached(int inputID)
        {
            base.OnInputPathAttached(inputID);
            IDTSInput100 input = ComponentMetaData.InputCollection.GetObjectByID(inputID);
            CreateInputDatasetIDProperty(input);
            SsisHelper.UseAllInputColumns(ComponentMetaData, input);

            if (!IsCsv)
            {
                SsisHelper.CreateInput(ComponentMetaData, bdr.INPUT_PREFIX, true, ComponentType);
            }

            ReinitializeMetaData();
        }

        #endregion

        #region ReinitializeMetaData

        public override void ReinitializeMetaData()
        {
            //The AlwaysUseAllVirtualInputColumns seting forces all upstream columns to show up.  if the SSIS package uses external script component
            //for example. then the upstream script component may actually read only 10 columns and only map those 10 columns and allows all other
            // columns to pass through. However this would still show all columns in the Source Adapter where you can still use a throw away column
            // if AlwaysUseAllVirtualInputColumns=true it forces un-used or disconnect columns to actually disconnect
            AlwaysUseAllVirtualInputColumns = false;

            // Settings and the map are loaded before the base rebuild so ProvideOutputColumns
            // works from the current layout.
            LoadInitValidate();

            base.ReinitializeMetaData();
            // Inputs attached before the dataset id property existed get it here, which clears the
            // VS_NEEDSNEWMETADATA result from Validate.
            for (int InputIdx = 0; InputIdx < ComponentMetaData.InputCollection.Count; InputIdx++)
            {
                var componentMetaDataInput = ComponentMetaData.InputCollection[InputIdx];
                if (!componentMetaDataInput.IsAttached) continue;
                if (SsisHelper.GetCustPropFromCollection(componentMetaDataInput.CustomPropertyCollection, bdr.PROP_INPUT_DATASET_INPUT_ID) == null)
                {
                    CreateInputDatasetIDProperty(componentMetaDataInput);
                }
            }

            ProvideOutputColumns(MapInfo);
        }

        /// <summary>
        /// For each attached input, clears its selected columns and looks up the dataset with the
        /// same id in the map. Inputs with no matching dataset keep an empty column selection.
        /// Matching inputs get all virtual columns selected, and only the main dataset's input adds
        /// pass-through output columns.
        /// </summary>
        void ProvideOutputColumns(MapInfo mapInfo)
        {
            foreach (IDTSInput100 input in ComponentMetaData.InputCollection)
            {
                if (!input.IsAttached) continue;

                input.InputColumnCollection.RemoveAll();

                int inputId = GetIdFromInput(input);

                var dsInfo = mapInfo.Datasets.Find(ds => ds.InputId == inputId);
                if (dsInfo != null)
                {
                    AddInputColumns(input, dsInfo, mapInfo);
                    if (dsInfo.IsMain)
                        AddOutputColumns(input, dsInfo, mapInfo);
                }
            }
        }

        /// <summary>
        /// Rebuilds the pass-through columns: every output column except the generated text column
        /// is removed, then one column is added per distinct source column of a qualifying map
        /// entry. Each new column copies the input column's type.
        /// </summary>
        void AddOutputColumns(IDTSInput100 input, DatasetInfo dsInfo, MapInfo mapInfo)
        {
            if (!dsInfo.IsMain) return;
            IDTSOutput100 output = GetOutput();
            if (output == null) return;

            // The removal list is built with ToList first, so the collection is not changed while
            // it is being enumerated.
            var colToRemove = output.OutputColumnCollection.Cast<IDTSOutputColumn100>()
                .Where(ExcludeEmptyNoneColumnsPred).ToList();
            foreach (var col in colToRemove)
                output.OutputColumnCollection.RemoveObjectByID(col.ID);

            List<ColumnMapInfo> colMaps = new List<ColumnMapInfo>();
            AddOutputColumnsRecursively(mapInfo.ColumnMaps, colMaps);
            Dictionary<string, IDTSInputColumn100> inputColumns = new Dictionary<string, IDTSInputColumn100>();
            foreach (IDTSInputColumn100 inCol in input.InputColumnCollection)
                inputColumns.Add(inCol.Name, inCol);
            HashSet<string> addedCols = new HashSet<string>();
            foreach (var colMap in colMaps)
            {
                try
                {
                    // Several map entries can share a source column; only the first one adds an
                    // output column.
                    if (addedCols.Contains(colMap.SourceColumnInfo.ColumnName)) continue;
                    IDTSInputColumn100 inCol = inputColumns[colMap.SourceColumnInfo.ColumnName];
                    IDTSOutputColumn100 outCol = output.OutputColumnCollection.New();
                    outCol.Name = colMap.SourceColumnInfo.ColumnName;

                    // Binary input becomes text. DT_BYTES becomes DT_STR of twice the byte length,
                    // capped at 8000; for example 3000 bytes gives 6000 and 5000 bytes gives 8000.
                    // DT_IMAGE becomes DT_TEXT with length 0. Both use the default code page.
                    if (inCol.DataType == DataType.DT_BYTES || inCol.DataType == DataType.DT_IMAGE)
                    {
                        DataType outCollType = DataType.DT_TEXT;
                        int outColCodepage = SsisCommonUtil.GetDefaultCodePage();
                        int outColLength = 0;

                        if (inCol.DataType == DataType.DT_BYTES)
                        {
                            outCollType = DataType.DT_STR;
                            outColLength = inCol.Length * 2;
                            if (outColLength > 8000) outColLength = 8000; //Max Length is 8000 characters
                        }
                        SsisHelper.SetDataTypeForOutputColumn(outCol, outCollType, outColLength, 0, 0, outColCodepage);
                    }
                    else
                    {
                        SsisHelper.SetDataTypeForOutputColumn(outCol, inCol.DataType, inCol.Length, inCol.Precision, inCol.Scale,
                            inCol.CodePage);
                    }
                    addedCols.Add(colMap.SourceColumnInfo.ColumnName);
                }
                catch (Exception ex)
                {
                    // The lookup above throws when a map entry names a column the input does not
                    // have; it is reported with the map's source column text.
                    throw new Exception("Cannot find source column : " + colMap.SourceColumn, ex);
                }
            }
        }

        /// <summary>
        /// Collects the map entries that feed pass-through columns: an entry qualifies when its
        /// Parent is null, it has a source column and IncludeDownStream is set. Children are
        /// visited only through an entry whose Parent is null, and a child is collected only if its
        /// own Parent is also null.
        /// </summary>
        private static void AddOutputColumnsRecursively(IEnumerable<ColumnMapInfo> maps, List<ColumnMapInfo> colMaps)
        {
            foreach (var column in maps)
            {
                var colMap = column;
                if (colMap.Parent == null)
                {
                    if (!String.IsNullOrEmpty(colMap.SourceColumn))
                    {
                        if (colMap.IncludeDownStream)
                            colMaps.Add(colMap);
                    }

                    if (colMap.ColumnMaps != null && colMap.ColumnMaps.Count > 0)
                    {
                        AddOutputColumnsRecursively(colMap.ColumnMaps, colMaps);
                    }
                }
            }
        }

        /// <summary>
        /// Marks every virtual input column of the input as read-only through an instantiated
        /// design-time wrapper, so all upstream columns reach the buffer and can be copied into the
        /// DataTables.
        /// </summary>
        void AddInputColumns(IDTSInput100 input, DatasetInfo dsInfo, MapInfo map)
        {
            bool isInputFirstInList = true;

            IDTSVirtualInput100 vInput = input.GetVirtualInput();

            CManagedComponentWrapper wrapper = ComponentMetaData.Instantiate();
            if (isInputFirstInList)
            {
                foreach (IDTSVirtualInputColumn100 vColumn in vInput.VirtualInputColumnCollection)
                {
                    wrapper.SetUsageType(input.ID, vInput, vColumn.LineageID, DTSUsageType.UT_READONLY);
                }
            }
        }

        /// <summary>
        /// The dataset id defaults to the input's own SSIS ID, which is why Validate and
        /// ReinitializeMetaData only need to check that the property exists.
        /// </summary>
        void CreateInputDatasetIDProperty(IDTSInput100 input)
        {
            var prop = SsisHelper.CreateCustomPropertyInCollection(input.CustomPropertyCollection, bdr.PROP_INPUT_DATASET_INPUT_ID, bdr.PROP_INPUT_DATASET_INPUT_ID_DESC,
                input.ID); //set ID as  custProp._InputDatasetInputID default value
        }

        #endregion

        #region PreExecute

        /// <summary>
        /// Clears the cached writer and checks the licence group that fits the component. XML file
        /// writers check the XML file destination type, and other file writers check the delimited
        /// file destination type. Generators check the basic or advanced generator types for their
        /// format. The columns and settings are loaded only after this check.
        /// </summary>
        public override void PreExecute()
        {
            _writer = null;
            if (IsFileWriter)
            {
                // File writer requires only 1 license type
                if (IsXml)
                {
                    CheckLicenseDts(false, GetLicenseTypes(LicenseType.XmlFileDestination, LicenseType.None, LicenseType.None, LicenseGroups.Primary), LicenseType.None, false);
                }
                else
                {
                    CheckLicenseDts(false, GetLicenseTypes(LicenseType.DelimitedFileDestination, LicenseType.None, LicenseType.None, LicenseGroups.Primary), LicenseType.None, false);
                }
            }
            else
            {
                if (IsXml)
                {
                    CheckLicenseDts(false, GetLicenseTypes(LicenseType.XmlGenerator, LicenseType.AdvXmlGenerator, LicenseType.None, LicenseGroups.Secondary), LicenseType.None, false);
                }
                else if (IsCsv)
                {
                    CheckLicenseDts(false, GetLicenseTypes(LicenseType.CsvGenerator, LicenseType.AdvCsvGenerator, LicenseType.None, LicenseGroups.Primary), LicenseType.None, false);
                }
                else
                {
                    CheckLicenseDts(false, GetLicenseTypes(LicenseType.JsonGenerator, LicenseType.AdvJsonGenerator, LicenseType.None, LicenseGroups.Secondary), LicenseType.None, false);
                }
            }

            PrepareExecute();
        }

        /// <summary>
        /// What PreExecute does after the licence check: loads the columns and the settings.
        /// </summary>
        void PrepareExecute()
        {
            base.PreExecute();
            LoadInputCols(null, false);
            if (!IsFileWriter)
            {
                LoadOutputCols(null);
            }

            // ResetData runs before LoadInitValidate so the record count starts at zero and the
            // tables are rebuilt empty for this run.
            ResetData();
            LoadInitValidate();

            // Header and footer column infos are resolved only when LoadInputCollectionProps found
            // the main input and a positive property value; otherwise they stay null and
            // ProcessInput writes empty strings.
            if (_docHeaderColumnName_InputId > 0)
            {
                if (_docHeaderIndex > 0)
                {
                    _docHeaderColumnName_Info = GetColInfo(_docHeaderColumnName_InputId, _docHeaderIndex, _docHeaderColumnName);
                }

                if (_docFooterIndex > 0)
                {
                    _docFooterColumnName_Info = GetColInfo(_docHeaderColumnName_InputId, _docFooterIndex, _docFooterColumnName);
                }
            }
        }

        #endregion

        #region PostExecute

        /// <summary>
        /// Disposing the writer after base.PostExecute flushes and closes a target file that stayed
        /// open across rows and batches.
        /// </summary>
        public override void PostExecute()
        {
            base.PostExecute();
            DisposeFileWriterStuff();
        }

        #endregion

        #region PrimeOutput

        #region Prop helpers

        /// <summary>
        /// Each access casts this instance, so a subclass that does not implement the interface
        /// throws InvalidCastException the first time one of these is read.
        /// </summary>
        IGeneratorTransform bdr => (IGeneratorTransform)this;
        ISupportFileWriter bds => (ISupportFileWriter)this;

        #endregion

        #region GenerateOutput

        /// <summary>
        /// Routes the collected rows to a generator by output mode. SingleFileArrayFormat builds
        /// one document without multi-content, and SingleFileFormat builds one with it. The two
        /// row-based modes go through PrimeOutput_OutputMode_MultiFile. Any other mode throws.
        /// </summary>
        void GenerateOutput(bool flushBuffer, bool generateSingleRowOnly = false)
        {
            if (OutputMode == GenOutputMode.SingleFileArrayFormat)
            {
                PrimeOutput_OutputMode_SingleArray(false);
            }
            else if (OutputMode == GenOutputMode.SingleFileFormat)
            {
                PrimeOutput_OutputMode_SingleArray(true);
            }
            else if (OutputMode == GenOutputMode.MultiFileFormat || OutputMode == GenOutputMode.SingleDatasetArrayFormat)
            {
                PrimeOutput_OutputMode_MultiFile(flushBuffer, generateSingleRowOnly);
            }
            else
            {
                throw new Exception("Generate output failed becuase invalid OutputMode supplied. OutputMode is " + OutputMode);
            }

            // Clearing the header and footer lists after each output keeps their indexes aligned
            // with the rows of the next batch or row.
            ResetDocumentHeaderFooterList();
        }

        void ResetDocumentHeaderFooterList()
        {
            if (_docHeaderList != null)
            {
                _docHeaderList.Clear();
            }

            if (_docFooterList != null)
            {
                _docFooterList.Clear();
            }
        }

        #endregion

        /// <summary>
        /// Only the first buffer is kept because the component exposes one output; rows are added
        /// to it later from ProcessInput, and it is closed when the last input ends.
        /// </summary>
        public override void PrimeOutput(int outputs, int[] outputIDs, PipelineBuffer[] buffers)
        {
            if (buffers.Length != 0)
                _buffer = buffers[0];
            else
                throw new Exception("PrimeOutput failed becuase No Buffers available."); //This line of code is only reached when a component has no attached paths.
        }

        #region ProcessInput

        DataTable GetDataTableDelegate_Single(int inputId)
        {
            return _dataTableLookup[inputId];
        }

        /// <summary>
        /// Copies each incoming row into the DataTable of the input's dataset and decides when to
        /// generate. With one input in a row-based mode, or in a single mode with BatchSize above
        /// 0, documents are emitted during the loop. Otherwise every row is collected and the
        /// output is generated once all inputs have ended. The last input to finish also closes the
        /// output buffer.
        /// </summary>
        public override void ProcessInput(int inputID, PipelineBuffer buffer)
        {
            IDTSInput100 input = ComponentMetaData.InputCollection.FindObjectByID(inputID);
            int id = GetIdFromInput(input);
            var inputInfo = GetInputInfo(inputID);
            List<IColumnInfo> inCols = GetColInfos(inputID);
            DataTable dataTable = GetDataTableDelegate_Single(id);
            bool singleContentMode = IsSingleOutputMode(OutputMode);

            // Example: SingleFileFormat, BatchSize 500 and one attached input give true. The same
            // settings with two inputs give false, so all rows wait for the final output.
            // MultiFileFormat with one input is always true.
            bool multiContentMode =
                ((OutputMode == GenOutputMode.MultiFileFormat || OutputMode == GenOutputMode.SingleDatasetArrayFormat) ||
                (singleContentMode && BatchSize > 0)) && g_InputsCount == 1;

            try
            {
                int _rowCounter = 0;

                while (buffer.NextRow())
                {
                    _totalRecCount++;

                    // Timing and the start message are set on the first row of each buffer call;
                    // row-by-row modes skip the messages to avoid one per row.
                    if (_rowCounter == 0)
                    {
                        inputInfo.Stats.startTime = DateTime.Now;
                        if (!multiContentMode)
                            FireInformation("Generating Output for input ID - " + inputID);
                    }

                    // In MultiFileFormat with column-driven headers, each row of the main input
                    // sets DocumentHeader and DocumentFooter from its own columns before
                    // ProcessRow stores them in the per-row lists.
                    if (UseColumnForHeaderFooter && (input.ID == _docHeaderColumnName_InputId) &&
                        OutputMode == GenOutputMode.MultiFileFormat)
                    {
                        if (_docHeaderColumnName_Info != null)
                        {
                            DocumentHeader = (string)SsisHelper.GetBufferValue(
                                SsisHelper.ToDtsType(_docHeaderColumnName_Info.DataTypeBase),
                                _docHeaderColumnName_Info.BufferColumnIndex, buffer, false);
                        }
                        else
                        {
                            DocumentHeader = String.Empty;
                        }

                        if (_docFooterColumnName_Info != null)
                        {
                            DocumentFooter = (string)SsisHelper.GetBufferValue(
                                SsisHelper.ToDtsType(_docFooterColumnName_Info.DataTypeBase),
                                _docFooterColumnName_Info.BufferColumnIndex, buffer, false);
                        }
                        else
                        {
                            DocumentFooter = String.Empty;
                        }
                    }

                    if (multiContentMode)
                    {
                        // Batch path: rows accumulate, and every BatchSize-th row overall emits a
                        // document from the whole table, which is then emptied. Example: 1234 rows
                        // with BatchSize 500 emit at rows 500 and 1000, and the last 234 rows are
                        // emitted after the input ends. SingleDatasetArrayFormat with BatchSize 0
                        // only accumulates here.
                        if (OutputMode == GenOutputMode.SingleDatasetArrayFormat || (singleContentMode && BatchSize > 0))
                        {
                            ProcessRow(buffer, dataTable, inCols);
                            if (BatchSize > 0 && _totalRecCount >= 1 && _totalRecCount % BatchSize == 0)
                            {
                                GenerateOutput(true, true);
                                DataHelper.DeleteRowsFast(dataTable);
                            }
                        }
                        else
                        {
                            // Row-by-row path for MultiFileFormat: the table is emptied first, so
                            // each document is built from exactly the current row.
                            DataHelper.DeleteRowsFast(dataTable);
                            ProcessRow(buffer, dataTable, inCols);
                            GenerateOutput(true);
                        }
                    }
                    else
                    {
                        ProcessRow(buffer, dataTable, inCols);
                    }

                    _rowCounter++;
                }

                // Rows are kept across buffer calls; only the call that sees end of rowset counts
                // the input as consumed.
                if (buffer.EndOfRowset)
                {
                    inputInfo.Stats.endTime = DateTime.Now;
                    if (!multiContentMode)
                        FireInformation("Generating Output for input ID:" + inputID + " (" + dataTable.Rows.Count +
                                        ") rows took " + inputInfo.Stats.ElapsedTimeString);
                    _inputConsumed++;
                }
                else
                {
                    inputInfo.Stats.cntProcessed = dataTable.Rows.Count;
                    if (!multiContentMode)
                        FireInformation(
                            "Processing input is still not complete (Row Count: " + dataTable.Rows.Count + " for input ID:" + inputID + ")");
                }

                // Once every available input has ended, leftover rows are emitted: the single
                // combined output when no rows were emitted during the loop, the whole table in
                // SingleDatasetArrayFormat, or the remaining partial batch in batch mode.
                if (_inputConsumed == g_InputsCount)
                {
                    if (!multiContentMode && _totalRecCount > 0)
                    {
                        FireInformation("Single content mode enabled. #1 final output for all input will be generated now..");
                        GenerateOutput(false);
                    }
                    else
                    {
                        if (OutputMode == GenOutputMode.SingleDatasetArrayFormat && dataTable.Rows.Count > 0)
                        {
                            GenerateOutput(true);
                        }
                        else if (multiContentMode && (singleContentMode && BatchSize > 0))
                        {
                            // Skips the call when the rows ended exactly on a batch boundary,
                            // since the table was emptied after that batch.
                            if (dataTable.Rows.Count > 0)
                            {
                                GenerateOutput(true, true);
                            }
                        }
                    }

                    // Closing the output buffer lets downstream components finish; _buffer is null
                    // when PrimeOutput has not given one.
                    if (_buffer != null)
                        _buffer.SetEndOfRowset();
                }
            }
            catch (COMException COMex)
            {
                // COM failures from the pipeline are rethrown with the description SSIS gives for
                // their error code.
                throw new Exception(ComponentMetaData.GetErrorDescription(COMex.ErrorCode));
            }
        }

        /// <summary>
        /// A component is a file writer when it implements IStreamWriter; file writers write only
        /// to the target file and add no output rows.
        /// </summary>
        protected bool IsFileWriter => this is IStreamWriter;

        /// <summary>
        /// Builds one document from the current map data. A file writer needs a file path from
        /// AcquireConnections; otherwise the generated text becomes one output row. The first row
        /// of the main dataset's table fills that row's pass-through columns, and any failure while
        /// copying them is ignored.
        /// </summary>
        void PrimeOutput_OutputMode_SingleArray(bool multiContentMode)
        {
            var csvArgs = bdr.GetCsvGenArgs(multiContentMode);
            if (IsFileWriter)
            {
                if (m_connection is string)
                {
                    WriteOutputFile(csvArgs);
                }
                else
                {
                    throw new Exception(ComponentConst.STR_ERROR_FileConnectionNotSelected);
                }
            }
            else
            {
                // The text is generated into csvArgs.Output first, so the row added next can carry
                // it in the generated column.
                WriteOutputFile(csvArgs);
                _buffer.AddRow();
                IColumnInfo colInfo = _outColInfoLookupByName[bdr.OUTPUT_COL_NAME];
                _buffer.SetString(colInfo.BufferColumnIndex, csvArgs.Output);

                try
                {
                    var dataTable = _dataTableLookup[MapInfo.MainDataset.InputId];
                    if (dataTable.Rows.Count > 0)
                    {
                        var row = dataTable.Rows[0]; //Process only first row as it is a single datatable
                        ProcessSingleRow(row);
                    }
                }
                catch (Exception)
                {
                }
            }

            ResetDocumentHeaderFooterList();
        }

        #endregion

        /// <summary>
        /// Produces documents from the main dataset's collected rows. In batch calls it sends the
        /// whole table to the single-document path. Otherwise it loops over the rows, and each row
        /// gets its own document, its own header and footer text and, for generators, its own
        /// output row with pass-through values.
        /// </summary>
        void PrimeOutput_OutputMode_MultiFile(bool flushBuffer = false, bool generateSingleRowOnly = false)
        {
            {
                IColumnInfo colInfo = null;
                DataTable tempDataTable = null;
                // For batch output in SingleDatasetArrayFormat the main table is made current in
                // the map, so one document covers all batched rows.
                if (generateSingleRowOnly)
                {
                    if (OutputMode == GenOutputMode.SingleDatasetArrayFormat)
                    {
                        var mainDatatable = _dataTableLookup[MapInfo.MainDataset.InputId];
                        MapInfo.SetCurrentDatasetTable(mainDatatable);
                    }

                    PrimeOutput_OutputMode_SingleArray(true);
                    return;
                }

                // colInfo stays null for file writers; it is used only in the generator branch,
                // which adds output rows.
                tempDataTable = _dataTableLookupSingleRow[MapInfo.MainDataset.InputId];
                colInfo = null;
                if (!IsFileWriter)
                {
                    colInfo = _outColInfoLookupByName[bdr.OUTPUT_COL_NAME];
                }

                MapInfo.RequestDataTableFunction = GetDataTableDelegate_Inputs;
                _rowIdx = 0;

                var data = _dataTableLookup[MapInfo.MainDataset.InputId];

                // _rowIdx is 1-based; row n uses header and footer list entry n-1, matching the
                // order in which ProcessRow appended them.
                foreach (DataRow row in data.Rows)
                {
                    _rowIdx++; //Used for Document Header/Footer Index based on Row number.

                    if (OutputMode == GenOutputMode.SingleDatasetArrayFormat && _rowIdx > 1)
                    {
                        //For SingleDatasetArrayFormat it will always output only very first row. use Micro map to loop internally and produce collection
                        return;
                    }

                    // flushBuffer makes the map read every collected row, which
                    // SingleDatasetArrayFormat needs to build its collection. Without it, the
                    // scratch table is cleared and refilled with only the current row, so each
                    // document is built from one row.
                    if (flushBuffer)
                    {
                        if (OutputMode == GenOutputMode.SingleDatasetArrayFormat)
                        {
                            MapInfo.SetCurrentDatasetTable(data); //Make parent data also available in micro map
                        }

                        MapInfo.RequestDataReaderFunction = inputId => DataHelper.ConvertDataTableToDataReader(data); //For batch mode use all flushed data
                    }
                    else
                    {
                        // Example: three collected rows with flushBuffer false produce three
                        // documents, each built from a one-row scratch table.
                        DataHelper.DeleteRowsFast(tempDataTable);
                        tempDataTable.ImportRow(row);
                        MapInfo.RequestDataReaderFunction = inputId => DataHelper.ConvertDataTableToDataReader(tempDataTable);
                    }

                    var csvArgs = bdr.GetCsvGenArgs(true);
                    // A header list is present only in MultiFileFormat with column-driven header
                    // output; without it the header from GetCsvGenArgs stands.
                    if (_docHeaderList != null)
                    {
                        if (_docHeaderList.Count > 0)
                            csvArgs.DocumentHeader = _docHeaderList[(int)(_rowIdx - 1)];
                    }

                    if (_docFooterList != null && _docFooterList.Count > 0)
                        csvArgs.DocumentFooter = _docFooterList[(int)(_rowIdx - 1)];
                    if (IsFileWriter)
                    {
                        if (m_connection is string)
                        {
                            WriteOutputFile(csvArgs);
                        }
                        else
                        {
                            throw new Exception(ComponentConst.STR_ERROR_FileConnectionNotSelected);
                        }
                    }
                    else
                    {
                        // The document is generated first and then written as a new output row,
                        // followed by that row's pass-through values.
                        WriteOutputFile(csvArgs);
                        _buffer.AddRow();
                        _buffer.SetString(colInfo.BufferColumnIndex, csvArgs.Output);
                        ProcessSingleRow(row);
                    }
                }
            }
        }

        /// <summary>
        /// Copies pass-through values from a collected row into the output row just added; it does
        /// nothing when the buffer holds only the generated column. Values are read by output
        /// column name, so each pass-through column must also be a column of the DataTable.
        /// </summary>
        void ProcessSingleRow(DataRow row)
        {
            if (_buffer.ColumnCount > 1)
            {
                foreach (IColumnInfo outCol in _outColInfos)
                {
                    if (outCol.Name != bdr.OUTPUT_COL_NAME)
                    {
                        var val = row[outCol.Name];
                        // Binary columns are written as DT_STR, matching the text types
                        // AddOutputColumns gave them.
                        if (outCol.DataTypeBase.ToDtsType() == DataType.DT_BYTES || outCol.DataTypeBase.ToDtsType() == DataType.DT_IMAGE)
                        {
                            SsisHelper.SetBufferValue(
                                _buffer, outCol.BufferColumnIndex, val, DataType.DT_STR, null, null, null, false, false, false);
                        }
                        else
                        {
                            SsisHelper.SetBufferValue(
                                _buffer, val, (ColumnInfoBase)outCol, null);
                        }
                    }
                }
            }
        }

        int _fileWriteCount = 0;

        /// <summary>
        /// Every document after the first one written by this instance is forced to overwrite and
        /// append for file writers, so later rows or batches join the file instead of replacing it.
        /// Example: three documents give the configured flags for the first and Append for the next
        /// two. The count is not reset by ResetData.
        /// </summary>
        void WriteOutputFile(CsvGenArgs args)
        {
            if (_fileWriteCount > 0)
            {
                if (IsFileWriter)
                {
                    args.Overwrite = true;
                    args.Append = true;
                }
            }

            DataExportHelper.DumpSqlQueryToFile(args, null);
            _fileWriteCount++;
        }

        #region GetDataReaderDelegate

        /// <summary>
        /// Appends one buffer row to the dataset table, converting each buffer value with
        /// GetSafeValueForDataTable. In MultiFileFormat with column-driven headers, it also records
        /// the current header and footer text for this row.
        /// </summary>
        private void ProcessRow(PipelineBuffer buffer, DataTable dataTable, List<IColumnInfo> inCols)
        {
            //SET INPUT DATASET ROW
            DataRow dataRow = dataTable.NewRow();

            if (UseColumnForHeaderFooter)
            {
                if (OutputMode == GenOutputMode.MultiFileFormat)
                {
                    // The lists are created on the first row only; each is created only when its
                    // header or footer output is on, so a null list means that part is not written
                    // per row.
                    if (_docHeaderList == null && _docFooterList == null)
                    {
                        if (OutputDocHeader)
                        {
                            _docHeaderList = new List<string>();
                        }

                        if (OutputDocFooter)
                        {
                            _docFooterList = new List<string>();
                        }
                    }

                    if (_docHeaderList != null)
                        _docHeaderList.Add(DocumentHeader);
                    if (_docFooterList != null)
                        _docFooterList.Add(DocumentFooter);
                }
            }

            foreach (IColumnInfo inCol in inCols)
            {
                // Values are read by each column's buffer index and stored under its name, so the
                // DataTable must have a column for every input column info.
                var safeValue = SsisHelper.GetBufferValue(((ColumnInfoBase)inCol).DataType, inCol.BufferColumnIndex, buffer, true);
                dataRow[inCol.Name] = DataHelper.GetSafeValueForDataTable(safeValue);
            }

            dataTable.Rows.Add(dataRow);
        }

        /// <summary>
        /// The writer exists only for file destinations that called SetFileWriterArgs; otherwise
        /// nothing is disposed.
        /// </summary>
        void DisposeFileWriterStuff()
        {
            (_writer as IDisposable)?.Dispose();
        }

        #endregion

        #region AcquireConnections

        /// <summary>
        /// Builds the arguments shared by every format: the output filters, the header and footer
        /// settings, the map, indentation, date format, culture and encoding. Subclasses add their
        /// format-specific values on top.
        /// </summary>
        protected CsvGenArgs GetCsvGenArgsCommon(FileFormat format)
        {
            var arg = new CsvGenArgs { Format = format };
            arg.SetLimits(null);
            arg.FireInfoHandler = FireInfo;
            arg.DoNotOutputNullProperty = DoNotOutputNullAttr;
            arg.DoNotOutputEmptyArrayProperty = DoNotOutputEmptyArrayAttr;
            arg.DoNotOutputEmptyNestedProperty = DoNotOutputEmptyNestedAttr;
            arg.IgnoreStaticAttributeForEmptyNestedPropertyCheck = IgnoreStaticAttributeForEmptyNestedPropertyCheck;

            // The flag passed here is true for SingleFileArrayFormat and SingleFileFormat, the
            // modes where header and footer wrap the whole output rather than each row.
            CsvGenArgs.SetHeaderFooterArg(arg, DocumentHeader, DocumentFooter,
                (OutputMode == GenOutputMode.SingleFileArrayFormat || OutputMode == GenOutputMode.SingleFileFormat),
                UseColumnForHeaderFooter, OutputDocHeader, OutputDocFooter, HeaderColumnName, FooterColumnName);
            // The writers write the document header and footer only when this is on; where they
            // belong to each row instead, SetHeaderFooterArg has emptied them.
            arg.UseDocLevelHeaderFooter = true;
            arg.MapInfo = MapInfo;
            arg.IndentOutput = IndentOutput;
            arg.DatetimeFormat = DateTimeFormat;

            arg.Culture = Culture;
            SetGenArgsEncoding(arg);
            return arg;
        }

        /// <summary>
        /// Encoding defaults to UTF8. The code page property is read only for XML and CSV, the
        /// formats for which CreateGenProperties creates it, so JSON always passes an empty code
        /// page.
        /// </summary>
        void SetGenArgsEncoding(CsvGenArgs arg)
        {
            var encoding = GetProperty(ComponentConst.PROP_ENCODING, EncodingType.UTF8);
            string encodingCP = "";
            if (IsXml || IsCsv)
            {
                encodingCP = GetProperty(ComponentConst.PROP_ENCODING_CODEPAGE, "");
            }

            arg.SetEncoding(encoding, encodingCP);
        }

        /// <summary>
        /// Only file writer components get file settings: the overwrite and append flags, output
        /// that is not held in memory, and the target path from the connection. A connection that
        /// is not a path string throws. The writer is created once per run and shared by every
        /// later call.
        /// </summary>
        protected void SetFileWriterArgs(bool multiContentMode, CsvGenArgs arg)
        {
            if (this is ISupportFileWriter)
            {
                arg.Overwrite = OverwriteIfExists;
                arg.Append = Append;
                arg.DisableInMemory = true;

                if (m_connection is string)
                {
                    arg.DestinationFile = m_connection.ToString();
                }
                else
                {
                    throw new Exception(ComponentConst.STR_ERROR_FileConnectionNotSelected);
                }

                if (_writer == null)
                {
                    //Writer logic. When you have complex XML/CSV doc across multiple rows. Have to use writer to keep it effeciently opened and available
                    _writer = arg.CreateWriter(arg.DestinationFile);
                }

                // Every call attaches the same cached writer, so all documents of a run go through
                // one open writer until PostExecute disposes it.
                arg.CachedWriter = _writer;
            }
        }

        #endregion

        #region ReleaseConnections

        /// <summary>
        /// Adds the file writer properties for file writers, an encoding property for every format,
        /// and a code page property for XML and CSV; AddAdditionalProperties calls it last.
        /// </summary>
        public virtual void CreateGenProperties()
        {
            if (IsFileWriter)
            {
                CreateFileWriteProps();
            }

            var propInfoEncoding = CreatePropertySafe(ComponentConst.PROP_ENCODING, ComponentConst.PROP_ENCODING_DESC, EncodingType.UTF8);
            if (IsXml || IsCsv)
            {
                var propInfoEncodingCodePage =
                    CreatePropertySafe(ComponentConst.PROP_ENCODING_CODEPAGE, ComponentConst.PROP_ENCODING_CODEPAGE_DESC, "");
            }
        }

        /// <summary>
        /// Only the first runtime connection is used. A flat file connection manager yields the raw
        /// target path string that SetFileWriterArgs and the write paths expect; any other type
        /// goes through the shared connection handling.
        /// </summary>
        public override void AcquireConnections(object transaction)
        {
            if (ComponentMetaData.RuntimeConnectionCollection.Count > 0)
            {
                var connMan = SsisHelper.GetConnectionManagerFromRuntimeConnection(0, ComponentMetaData);
                if (connMan.CreationName == "FLATFILE")
                {
                    m_connection = connMan.AcquireConnection(null); //Raw target file path
                    return;
                }

                AcquireConnectionsInternal<ConnectionPropBag>(transaction);
            }
        }

        /// <summary>
        /// Nothing is released when no connection was acquired.
        /// </summary>
        public override void ReleaseConnections()
        {
            if (m_connection == null) return;
            ReleaseConnectionsInternal();
        }

        #endregion

        /// <summary>
        /// Keeps the generated text column when AddOutputColumns clears pass-through columns; every
        /// other output column matches and is removed.
        /// </summary>
        bool ExcludeEmptyNoneColumnsPred(IDTSOutputColumn100 o)
        {
            return o.Name != bdr.OUTPUT_COL_NAME;
        }

        #endregion

        #endregion

        #endregion
    }
}
