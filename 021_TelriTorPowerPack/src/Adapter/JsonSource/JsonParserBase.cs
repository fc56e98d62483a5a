/*
 * Runs the shared engine of the JSON, XML and CSV parser components in SSIS. The concrete subclass
 * picks the format and whether the component is a pipeline transform reading documents from an
 * upstream column, or a source reading files, URLs, variables or cloud storage. LoadProps turns
 * stored properties into shared state (access mode, paths, the filter and the HTTP request info)
 * before validation, metadata rebuilds and execution. Sources do all their work in PrimeOutput;
 * transforms only keep the output buffer there and parse each input row in ProcessInput. Both
 * paths meet in ProcessInternal, which loops over pages with a JsonProcessor; local files are
 * queued for archiving and moved in Cleanup unless PrimeOutput failed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;
using TelriTor.Common.Util;
using TelriTor.Common.Web;
using TelriTor.Json;
using TelriTor.PowerPack.Adapter.XmlSource;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Transform.XmlParserTransform;
using DataType = Microsoft.SqlServer.Dts.Runtime.Wrapper.DataType;
using IDTSOutput100 = Microsoft.SqlServer.Dts.Pipeline.Wrapper.IDTSOutput100;
using PipelineBuffer = Microsoft.SqlServer.Dts.Pipeline.PipelineBuffer;

namespace TelriTor.PowerPack.Adapter.JsonSource
{
    public abstract partial class JsonParserBase : PipelineComponentBase, ISupportMetaScanOptions
    {
        /// <summary>
        /// Names of the optional extra output columns. GetExtraColumns creates them, and the
        /// getFileName/getFilePath lookups find them by these names.
        /// </summary>
        private const string FileNameColumnName = "File Name";
        private const string FilePathColumnName = "File Path";
        /// <summary>
        /// Attribute for the whole-document raw column used when the old EntireDocAsText output
        /// mode is set; getFirstOutColInfo also accepts a column with this name.
        /// </summary>
        private const string RawDocAttrName = "!INLINE";
        /// <summary>
        /// A file list item starting with this prefix carries content instead of a path and is
        /// processed in DirectValue mode.
        /// </summary>
        private const string DirectContentPrefix = "data:";
        /// <summary>
        /// Placeholders in the archive naming convention, replaced in ArchiveFileAfterUse.
        /// </summary>
        private const string ARCHIVE_FILE_NAME = FileHelper.PLACEHOLDER_NAME;
        private const string ARCHIVE_FILE_EXT = FileHelper.PLACEHOLDER_EXT;
        private const string ARCHIVE_FILE_DATE_YYYYMMDD = FileHelper.PLACEHOLDER_TIMESTAMP;

        #region public  props

        /// <summary>
        /// When true, InfoFromJustHandler drops the reader's information messages.
        /// </summary>
        public bool IsIndirectUse = false;
        /// <summary>
        /// Extra runtime connection setup invoked by CreateRuntimeConnections after the cloud
        /// connection; null means none.
        /// </summary>
        protected Action CreateRuntimeConnectionsFun = null;
        #endregion

        private string _displayName;
        private string _description;
        private string _contactInfo;

        /// <summary>
        /// Rebuilt by every LoadFilterInfo call and shared by the JsonProcessor, GetReader,
        /// GetEffectivePath and the paging logic.
        /// </summary>
        private JsonFilterInfo _filterInfo;
        private List<string> _httpReqPathList;
        /// <summary>
        /// The input buffer of the row being parsed, kept so CopyDataFromUpstreamCols can read its
        /// other columns.
        /// </summary>
        private PipelineBuffer _inputBuffer;
        private object _inputColValue;
        /// <summary>
        /// Output buffer in pipeline mode. PrimeOutput_InPipelineMode sets it, and ProcessInput
        /// closes it at end of input.
        /// </summary>
        private PipelineBuffer _pipelineOutputBuffer;
        /// <summary>
        /// Path or URL currently processed and its short name, set by ProcessInternal;
        /// _archiveFiles is the path that gets queued for archiving.
        /// </summary>
        private string _archiveFiles = string.Empty;
        private string _archiveFile = string.Empty;
        /// <summary>
        /// Source path to archive target. ArchiveFileAfterUse fills it during processing and
        /// ArchiveFile drains it in Cleanup; it stays null until the first file is queued.
        /// </summary>
        private Dictionary<string, string> _archive;
        /// <summary>
        /// Output column infos found lazily and cached after the first successful lookup.
        /// </summary>
        private IColumnInfo _outColInfos_FirstVarcharCol;
        private IColumnInfo _outColInfos_FileNameCol;
        private IColumnInfo _outColInfos_FilePathCol;
        /// <summary>
        /// Set when PrimeOutput throws; ArchiveFile then leaves every source file in place.
        /// </summary>
        private bool _hasError;
        /// <summary>
        /// Backing field of UseConnectionManager; its getter ignores it for cloud sources.
        /// </summary>
        private bool _useConnectionManager;

        public JsonParserBase(string className, ComponentType type, bool supportErrorOut, bool supportConnection, bool supportMeta, bool asyncTrans, string displayName, string desc, string contactInfo)
            : base(className, type, supportErrorOut, supportConnection, supportMeta, asyncTrans, true)
        {
            // The display strings are kept for ProvideComponentProperties, which passes them
            // through ReplaceWithOldPlaceHolders.
            _displayName = displayName;
            _contactInfo = contactInfo;
            _description = desc;
        }


        #region Custom Props Getter/Setter
        /// <summary>
        /// Filled from custom properties by LoadProps, and refreshed on every LoadProps call.
        /// </summary>
        private bool OutputAllUpstreamColumns { get; set; }
        private FileValueAccessMode AccessMode { get; set; }
        private string DirectValue { get; set; }
        private EmptyInputProcessingMode EmptyDocProcessingMode { get; set; }
        private string TreatEmptyDocAs { get; set; }
        private string ValueVariable { get; set; }
        private string DirectPath { get; set; }
        private bool ContinueOnFileNotFoundError { get; set; }
        private string PathVariable { get; set; }
        private bool OutputFileName { get; set; }
        private bool OutputFilePath { get; set; }
        private bool EnableArchiveFile { get; set; }
        private string ArchiveFolderPath { get; set; }
        private bool OverwriteFileInArchiveFolder { get; set; }
        private string ArchiveFileNamingConvention { get; set; }
        private ProxyInfo Proxy { get; set; }
        private HttpRequestInfo HttpRequestInfo { get; set; }

        public JsonFilterInfo FilterInfo { get { return _filterInfo; } }
        private int MaxRows { get; set; }
        #endregion

        #region ProvideComponentProperties
        /// <summary>
        /// Mode comes from the runtime type: pipeline transforms implement IParserTransform, and
        /// cloud sources implement ICloudStorageSource.
        /// </summary>
        private bool isPipelineMode => this is IParserTransform;
        private bool isCloudMode => this is ICloudStorageSource;
        /// <summary>
        /// Same test as isCloudMode; CheckLicense uses it to skip the license check.
        /// </summary>
        private bool MultiInputColMode => this is ICloudStorageSource;

        public override void ProvideComponentProperties()
        {
            // The base receives the creation callbacks; DeclareProperties decides the property set
            // from the component's mode.
            ProvideComponentPropertiesInternal(ReplaceWithOldPlaceHolders(_displayName), ReplaceWithOldPlaceHolders(_description), ReplaceWithOldPlaceHolders(_contactInfo), CreateInputs, CreateOutputs, DeclareProperties, CreateRuntimeConnections);
        }

        private void CreateRuntimeConnections()
        {
            // Cloud sources read their files through the storage connection of their runtime
            // connection, as the cloud destinations write theirs.
            if (isCloudMode) CreateRuntimeConnections(SupportConnection, "FILE", "https://help.example/cloud-storage");
            // Runs after the cloud connection so subclasses can add their own runtime connections;
            // the null-conditional call skips it when none is set.
            CreateRuntimeConnectionsFun?.Invoke();
        }

        #endregion

        #region ValidateProperties

        public override DTSValidationStatus Validate()
        {
            // Loads properties with true, which the HTTP loaders treat as skipConnections. Only a
            // VS_ISCORRUPT result from the common checks returns here; the later checks then run
            // in order, and the first non-valid result wins.
            LoadProps(true);
            DTSValidationStatus status = ValidateCommonThings(false);
            if (status == DTSValidationStatus.VS_ISCORRUPT) return status;

            //Extra checks
            status = ValidateColumnOptions();
            if (status != DTSValidationStatus.VS_ISVALID) return status;

            if (isPipelineMode)
            {
                DTSValidationStatus inputStatus = ValidateInputExtraCheck();
                if (inputStatus != DTSValidationStatus.VS_ISVALID) return inputStatus;
            }


            // Raw output needs the default output column, so this is checked only when the filter
            // enables raw mode.
            if (_filterInfo != null && _filterInfo.EnableRawOutputMode)
            {
                status = ValidateOutputColumnIfEnableRawOutput();
                if (status != DTSValidationStatus.VS_ISVALID) return status;
            }

            return DTSValidationStatus.VS_ISVALID;
        }


        /// <summary>
        /// Scans the output's external metadata for a column named CN.DefaultColumnName. When none
        /// exists, it raises an error and asks for new metadata so the column can be generated.
        /// </summary>
        private DTSValidationStatus ValidateOutputColumnIfEnableRawOutput()
        {
            bool isNotraw = false;
            IDTSExternalMetadataColumnCollection100 externalMetaColumnCollection = GetOutput().ExternalMetadataColumnCollection;

            if (externalMetaColumnCollection != null)
            {
                foreach (IDTSExternalMetadataColumn100 item_3 in (IEnumerable)externalMetaColumnCollection)
                {

                    if (item_3.Name == CN.DefaultColumnName)
                    {
                        isNotraw = true;
                        break;
                    }
                }
            }
            if (!isNotraw)
            {
                FireError(string.Format("To Enable Output Column [Encoding:Raw] either enable asDocument under path instance or Eenable Output Each Row In Single column", CN.DefaultColumnName));
                return DTSValidationStatus.VS_NEEDSNEWMETADATA;
            }
            return DTSValidationStatus.VS_ISVALID;
        }

        /// <summary>
        /// Pipeline checks: an input must exist (VS_ISCORRUPT), and it must have columns with at
        /// least one read-only string column (VS_ISBROKEN). The output must also have external
        /// columns already (warning, VS_NEEDSNEWMETADATA). An input with one DT_I4 and one DT_WSTR
        /// read-only column passes, since strColCount reaches 1.
        /// </summary>
        private DTSValidationStatus ValidateInputExtraCheck()
        {
            if (ComponentMetaData.InputCollection.Count == 0)
            {
                FireError("Input must be connected to pass dynamic JSON Path from txt file");
                return DTSValidationStatus.VS_ISCORRUPT;
            }
            IDTSInputColumnCollection100 inputCols = ComponentMetaData.InputCollection[0].InputColumnCollection;

            if (inputCols.Count == 0)
            {
                FireError(ReplaceWithOldPlaceHolders("Incorrect Input Col Count"));
                return DTSValidationStatus.VS_ISBROKEN;

            }
            if (inputCols.Count >= 1)
            {
                int strColCount = 0;
                foreach (IDTSInputColumn100 inputCol in inputCols)
                {
                    if (inputCol.UsageType == DTSUsageType.UT_READONLY)
                    {
                        if (SsisCommonUtil.IsStringDataType(SsisHelper.ToDtsTypeGen(inputCol.DataType)))
                            strColCount++;
                    }
                }
                if (strColCount == 0)
                {
                    FireError(ReplaceWithOldPlaceHolders("Incorrect Input Col DataType(Must be DT_WSTR OR DT_STR)!"));
                    return DTSValidationStatus.VS_ISBROKEN;
                }
            }


            if (ComponentMetaData.OutputCollection[0].ExternalMetadataColumnCollection.Count == 0)
            {
                FireWarning(ReplaceWithOldPlaceHolders("No output columns found! Select right option in component => Import Output Columns => from diff source"));
                return DTSValidationStatus.VS_NEEDSNEWMETADATA;
            }

            return DTSValidationStatus.VS_ISVALID;
        }

        private DTSValidationStatus ValidateColumnOptions()
        {
            // Direct values must contain valid placeholders. In path modes, the cookie container
            // variable is checked when it is set.
            if (AccessMode == FileValueAccessMode.DirectValue)
            {
                if (!ValidatePlaceHolders(DirectValue, "", false)) return DTSValidationStatus.VS_ISBROKEN;
            }

            if (SsisCommonUtil.IsPathMode(AccessMode))//path
            {
                if (!ValidateVariableIfNotEmpty(HttpRequestInfo.CookieContainer, CN.CookieContainer, false))
                    return DTSValidationStatus.VS_ISBROKEN;
            }

            return DTSValidationStatus.VS_ISVALID;
        }


        #endregion

        #region LoadProps

        private void LoadProps(bool suppressExceptions = false)
        {
            // Order matters: common properties, then access settings, then blank-as-null flags,
            // then LoadFilterInfo, which replaces the filter object. Only after that do the HTTP
            // loaders run, and they write paging settings into the new filter.
            LoadCommonProperties();

            if (isPipelineMode)
            {
                // Pipeline transforms always parse the current row's text, so the access mode is
                // fixed to DirectValue and the value template comes from StreamRequestData.
                AccessMode = FileValueAccessMode.DirectValue;
                DirectValue = this.GetProperty(CN.StreamRequestData, "");
                EmptyDocProcessingMode = this.GetProperty(CN.TreatEmptyDocAs, EmptyInputProcessingMode.SetRaw_Text);
                TreatEmptyDocAs = this.GetProperty(CN.TreatEmptyDocAsQuery, "[Error]");
                OutputAllUpstreamColumns = this.GetProperty(CN.OutputAllUpstreamColumns, false);
            }
            else
            {
                //General
                AccessMode = this.GetProperty(CN.AccessModePropName, FileValueAccessMode.FilePath);
                DirectValue = this.GetProperty(CN.DirectValue, "");
                ValueVariable = this.GetProperty(CN.ValueVariable, "");
                DirectPath = this.GetProperty(CN.DirectPath, "");
                ContinueOnFileNotFoundError = this.GetProperty(CN.ContinueOnFileNotFoundError, false);
                DirectPath = this.GetProperty(CN.DirectPath, "");
                PathVariable = this.GetProperty(CN.PathVariable, "");
                OutputFileName = this.GetProperty(CN.OutputFileName, true);
                OutputFilePath = this.GetProperty(CN.OutputFilePath, false);
                EnableArchiveFile = this.GetProperty(CN.EnableArchiveFile, false);
                OverwriteFileInArchiveFolder = this.GetProperty(CN.OverwriteExistingArchiveFile, false);
                ArchiveFolderPath = this.GetProperty(CN.ArchiveFolderPath, "", true);
                ArchiveFileNamingConvention = this.GetProperty(CN.ArchiveFileNamingConvention, "", true);
            }

            TreatBlankNumberAsNull = this.GetProperty(CN.TreatBlankNumberAsNull, true);
            TreatBlankDateAsNull = this.GetProperty(CN.TreatBlankDateAsNull, true);
            TreatBlankBoolAsNull = this.GetProperty(CN.TreatBlankBoolAsNull, true);


            LoadFilterInfo();
            MaxRows = this.GetProperty(CN.MaxRows, 0);
            // Pipeline and ordinary components share LoadHttpComponent; only cloud sources use the
            // stream-connection loader.
            if (isPipelineMode)
                LoadHttpComponent(suppressExceptions);
            else if (isCloudMode)
                LoadCloudHttpComponent(suppressExceptions);
            else
                LoadHttpComponent(suppressExceptions);
            // With a connection manager and FilePath access, an empty path is filled from the
            // connection's URL when the connection exposes one through ISupportUrl.
            if (UseConnectionManager)
            {
                if (AccessMode == FileValueAccessMode.FilePath)
                {
                    if (string.IsNullOrEmpty(DirectPath))
                    {
                        if (HttpRequestInfo != null)
                        {
                            ISupportUrl urlConn = HttpRequestInfo.HttpConnection as ISupportUrl;
                            if (urlConn != null)
                                DirectPath = urlConn.Url;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Must run after LoadFilterInfo has created _filterInfo, because SetCsvMode stores the
        /// settings on it. Each fallback matches the default declared in
        /// CreateFileFormatProps_CsvMode.
        /// </summary>
        private void LoadCsvOptions()
        {
            CsvGenArgs csv = new CsvGenArgs();
            csv.Format = FileFormat.CSV;
            
            csv.Columndelimiter = this.GetProperty(CN.CsvColumnDelimiter, ",");
            csv.FirstRowHasColumnNames = this.GetProperty(CN.FirstRowHasColumnNames, true);
            csv.CsvThrowErrorOnColumnMismatch = this.GetProperty(CN.CsvThrowErrorOnColumnMismatch, false);
            csv.CsvThrowErrorOnNoRecord = this.GetProperty(CN.CsvThrowErrorOnNoRecord, false);

            csv.CsvAllowComments = this.GetProperty(CN.CsvAllowComments, false);
            csv.CsvCommentChar = this.GetProperty(CN.CsvCommentChar, "#");

            csv.CsvSkipRows = this.GetProperty(CN.CsvSkipRows, 0);
            csv.CsvSkipHeaderCommentRows = this.GetProperty(CN.CsvSkipHeaderCommentRows, 0);

            csv.CsvTreatBlankAsNull = this.GetProperty(CN.CsvTreatBlankAsNull, false);

            csv.CsvIgnoreBlankLines = this.GetProperty(CN.CsvEmptyLineAsNull, false);
            csv.CsvSkipEmptyRecords = this.GetProperty(CN.CsvSkipEmptyRecords, false);
            csv.CsvTrimHeaders = this.GetProperty(CN.CsvTrimHeaders, false);
            csv.CsvTrimFields = this.GetProperty(CN.CsvTrimFields, false);

            csv.CsvIgnoreQuotes = this.GetProperty(CN.CsvDoNotUseQuote, false);

            csv.CsvQuoteChar = this.GetProperty(CN.CsvQuoteChar, "\"");

            string encodingName = this.GetProperty(CN.ResponseCharset, "");

            // SetEncoding combines the encoding type with the optional manual charset name.
            csv.SetEncoding(this.GetProperty(CN.EncodingType, EncodingType.Utf8), encodingName);
            csv.Culture = this.GetProperty(CN.CultureInfo, "");
            _filterInfo.SetCsvMode(csv);
        }

        private HttpRequestInfo LoadHttpOption()
        {
            // Builds a fresh request object from the request properties. The timeout property is
            // in seconds: 30 gives RequestTimeoutMs 30000, and 0 stays 0.
            string httpMethod = this.GetProperty(CN.RequestMethod, "GET");
            HttpRequestContentType contentTypeCode = this.GetProperty(CN.RequestContentType, HttpRequestContentType.UrlEncoded);
            string sHeaders = this.GetProperty(CN.RequestHeaders, L.Udq(L.UID.WebAPIDefaultHeaders));
            string reqData = this.GetProperty(CN.RequestData, "");

            bool isMultipart = this.GetProperty(CN.IsMultiPart, false);

            bool enableCustomReplacePostData = this.GetProperty(CN.SupportCustomReplace, false);

            string postDataFind = this.GetProperty(CN.CustomReplaceFind, "");
            string postDataReplace = this.GetProperty(CN.CustomReplaced, "");

            HttpErrorHandlingOptions errHandlingOptions = LoadHttpErrorHandlingOptions();

            int timeoutInSec = this.GetProperty(CN.RequestTimeout, 0);

            var req = new HttpRequestInfo()
            {
                ErrorHandlingOptions = errHandlingOptions,
                RequestData = reqData,
                RequestContentTypeCode = contentTypeCode,
                RequestMethod = httpMethod,
                RequestHeaders = WebUtil.ParseHeadersAsNameValue(sHeaders),
                RequestTimeoutMs = timeoutInSec * 1000,
                IsMultiPart = isMultipart,
            };
            req.EnableCustomReplace = enableCustomReplacePostData;
            req.SearchFor = postDataFind;
            req.ReplaceWith = postDataReplace;
            req.Logger = this;
            // Response-body capture on error is enabled only when an error output exists and is
            // attached. ProcessInternal then turns HTTP errors into error rows instead of
            // failures.
            IDTSOutput100 errorOutput = GetErrorOutput();
            if (errorOutput != null)
            {
                if (errorOutput.IsAttached)
                {
                    req.OnErrorOutputResponseBody = this.GetProperty(CN.ErrorOutputResponseBody, false);
                }
            }

            req.FileCompressionType = this.GetProperty(CN.FileCompressionType, FileCompressionType.None);
            // The file format sent with the request follows the component kind.
            if (IsCsvMode)
                req.FileFormat = FileFormat.CSV;
            if (IsXmlMode)
                req.FileFormat = FileFormat.XML;
            if (IsJsonMode)
                req.FileFormat = FileFormat.JSON;
            return req;
        }

        private void LoadCloudHttpComponent(bool skipConnections)
        {
            // Cloud variant. It takes a stream connection instead of an HTTP one, always overrides
            // the connection URL and loads no pagination settings. LoadHttpProxy runs even when
            // skipConnections is true, and it acquires the connection if none is held.
            UseConnectionManager = this.GetProperty(CN.UseConnectionManager, false);

            Proxy = LoadHttpProxy();
            HttpRequestInfo = LoadHttpOption();
            if (!skipConnections)
                HttpRequestInfo.StreamConnection = GetStreamConnection();

            HttpRequestInfo.Proxy = Proxy;

            HttpRequestInfo.CookieContainer = this.GetProperty(CN.CookieContainer, "");

            HttpRequestInfo.IgnoreSSLCertificateErrors = this.GetProperty(CN.IgnoreSSLErrors, false);
            HttpRequestInfo.AllowUnsecureSuite = this.GetProperty(CN.AllowInsecureSuites, false);
            HttpRequestInfo.SupportCompression = this.GetProperty(CN.SupportCompression, true);
            HttpRequestInfo.ReadVariableFunc = (v) => ReadVariable(v);
            HttpsSecurityProtocolType securityType = this.GetProperty(CN.HttpsSecurityProtocolType, HttpsSecurityProtocolType.Default);
            HttpRequestInfo.SecurityProtocolSetter = () => SsisHelper.SetSsl(securityType);
            // The protocol setting is applied now and also kept as SecurityProtocolSetter.
            SsisHelper.SetSsl(HttpRequestInfo, securityType);
            HttpRequestInfo.OverrideConnectionUrl = true;
            // In XML mode this installs the XML-to-JSON converter and the element array map; in
            // other modes both are null.
            HttpRequestInfo.SetConvertFunction(GetJsonPreHandler(), GetElementArray(), _filterInfo.EnablePerformanceMode);
            LoadHttpEncodingProps();
        }

        private void LoadHttpEncodingProps()
        {
            HttpRequestInfo.EncodingType = this.GetProperty(CN.EncodingType, EncodingType.Utf8);
            HttpRequestInfo.ResponseCharset = this.GetProperty(CN.ResponseCharset, "");
        }

        public void LoadFilterInfo()
        {
            // Creates a new filter from the FormatString property. This discards everything set on
            // the previous filter, paging settings included, until LoadHttpPagination runs again.
            string excludeDefColVal = this.GetProperty(CN.FormatString, "");
            _filterInfo = JsonHelper.ParseFilter(excludeDefColVal, false);

            _filterInfo.Recursive = this.GetProperty(CN.Recursive, false);

            _filterInfo.EnableMultiPathMode = this.GetProperty(CN.MultiPathMode, false);
            _filterInfo.ArrayTransformType = this.GetProperty(CN.ArrayTransformType, ArrayTransformType.Blank);
            _filterInfo.ArrayTransColumnNameFilter = this.GetProperty(CN.ArrayTransColumnName, "");
            _filterInfo.ArrayTransRowValueFilter = this.GetProperty(CN.ArrayTransRowValue, "");
            _filterInfo.ArrayTransEnableCustomColumns = this.GetProperty(CN.ArrayTransEnableCustomColumns, false);
            _filterInfo.ArrayTransCustomColumns = this.GetProperty(CN.ArrayTransCustomColumns, "");

            _filterInfo.EnableRawOutputModeSingleRow = this.GetProperty(CN.EnableRawOutputModeSingleRow, false);
            _filterInfo.RawOutputDataRowTemplate = this.GetProperty(CN.RawOutputDataRowTemplate, "");

            if (_filterInfo.EnableRawOutputModeSingleRow)
                _filterInfo.ReadVariableFunc = (v) => ReadVariable(v);

            _filterInfo.IncludeParentColumns = this.GetProperty(CN.IncludeParentColumns, true);
            _filterInfo.IncludeParentWhenChildNull = this.GetProperty(CN.IncludeParentWhenChildNull, false);
            _filterInfo.ParentColumnPrefix = this.GetProperty(CN.ParentColumnPrefix, ".");

            _filterInfo.JsonFormat = this.GetProperty(CN.JsonFormat, JsonFormat.Json);

            _filterInfo.ThrowErrorWhenNoMatch = this.GetProperty(CN.ThrowErrorWhenNoMatch, false);
            _filterInfo.LevelsToScan = this.GetProperty(CN.LevelsToScan, 0);

            _filterInfo.ExcludeColumns = this.GetProperty(CN.ExcludeColumns, "");//Comma seperated
            _filterInfo.PropSeparator = this.GetProperty(CN.PropSeparator, ".");
            _filterInfo.IsXmlMode = IsXmlMode;

            _filterInfo.DateFormatString = this.GetProperty(CN.DateFormatString, "");
            
            _filterInfo.DateParseHandling = this.GetProperty(CN.DateParseHandling, DateParseHandling.DateTime);
            _filterInfo.FloatParseHandling = this.GetProperty(CN.FloatParseHandling, FloatParseHandling.Double);


            _filterInfo.EnableRawOutputMode= this.GetProperty(CN.EnableRawOutputMode, false);
            _filterInfo.IndentOutput = this.GetProperty(CN.IndentOutput, false);
            _filterInfo.ConvertFormat = this.GetProperty(CN.ConvertFormat, false);

            // The legacy EntireDocAsText mode forces raw output with the !INLINE attribute,
            // overriding the EnableRawOutputMode value read just above.
            if (this.GetProperty(CN.OldOutFormatMode, JsonColumnOutputMode.ValueOnly) == JsonColumnOutputMode.EntireDocAsText)
            {
                _filterInfo.EnableRawOutputMode = true;
                _filterInfo.DefaultRawDocAttr = RawDocAttrName;
            }


            _filterInfo.IncludeParentColumnsWithArrayType = this.GetProperty(CN.IncludeParentColumnsWithArrayType, false);
            _filterInfo.FilterForParentColumnsWithArrayType = this.GetProperty(CN.FilterForParentColumnsWithArrayType, "");

            // ProgressInterval is 25000 by default, 100000 with low log detail and 10000 with high
            // log detail.
            _filterInfo.ProgressInterval = 25000;
            if (LogLevel == LogDetailLevel.Low)
                _filterInfo.ProgressInterval = 100000;
            else if (LogLevel == LogDetailLevel.High)
                _filterInfo.ProgressInterval = 10000;


            _filterInfo.EnablePivot = this.GetProperty(CN.EnablePivot, false);
            _filterInfo.IncludePivotPath = this.GetProperty(CN.IncludePivotPath, false);
            _filterInfo.EnablePivotPathSearchReplace = this.GetProperty(CN.EnablePivotPathSearchReplace, false);
            _filterInfo.PivotPathSearchFor = this.GetProperty(CN.PivotPathSearchFor, "");
            _filterInfo.PivotPathReplaceWith = this.GetProperty(CN.PivotPathReplaceWith, "");
            _filterInfo.EnableBigNumberHandling = this.GetProperty(CN.TreatNumberAsString, false);


            _filterInfo.EnableArrayFlattening = this.GetProperty(CN.EnableArrayFlattening, false);
            _filterInfo.MaxArrayItemsToFlatten = this.GetProperty(CN.MaxArrayItemsToFlatten, 10);

            // When a filter is set, logs which parse path applies: root-node reading if
            // RootProperty is not empty, full parsing otherwise.
            if (LoggingMode >= LoggingMode.Normal)
            {
                if (!string.IsNullOrEmpty(_filterInfo.OriginalFilter))
                {
                    if (!String.IsNullOrEmpty(_filterInfo.RootProperty))
                        FireInfo("Reading root node from source Json file..");
                    else
                        FireInfo("Parsing Json document completely (This might take time for large documents)..");
                }
            }

            _filterInfo.Logger = this;

            // XML settings are read and the method returns here, so the CSV branch below runs only
            // for non-XML components.
            if (IsXmlMode)
            {

                string hasArrayTypeCols = this.GetProperty(CN.ElementsToTreatAsArray, "");
                _filterInfo.ElementsToTreatAsArray = hasArrayTypeCols.Trim();
                _filterInfo.EnablePerformanceMode = this.GetProperty(CN.EnablePerformanceMode, false);
                _filterInfo.Culture = this.GetProperty(CN.CultureInfo, "");
                return;
            }
            if (IsCsvMode)
                LoadCsvOptions();
        }

        private bool UseConnectionManager
        {
            get
            {
                // Cloud sources always use a connection; for other components the value comes from
                // the UseConnectionManager property.
                if (isCloudMode) return true;
                return _useConnectionManager;
            }
            set { _useConnectionManager = value; }
        }

        private void LoadHttpComponent(bool skipConnections)
        {
            // skipConnections leaves Proxy unchanged and does not attach HttpConnection to the
            // request.
            UseConnectionManager = this.GetProperty(CN.UseConnectionManager, false);

            if (!skipConnections)
                Proxy = LoadHttpProxy();
            HttpRequestInfo = LoadHttpOption();
            if (!skipConnections)
                HttpRequestInfo.HttpConnection = GetHttpConnection();

            HttpRequestInfo.Proxy = Proxy;

            HttpRequestInfo.CookieContainer = this.GetProperty(CN.CookieContainer, "");

            HttpRequestInfo.IgnoreSSLCertificateErrors = this.GetProperty(CN.IgnoreSSLErrors, false);
            HttpRequestInfo.AllowUnsecureSuite = this.GetProperty(CN.AllowInsecureSuites, false);
            HttpRequestInfo.SupportCompression = this.GetProperty(CN.SupportCompression, true);
            HttpRequestInfo.ReadVariableFunc = (v) => ReadVariable(v);
            HttpsSecurityProtocolType securityType = this.GetProperty(CN.HttpsSecurityProtocolType, HttpsSecurityProtocolType.Default);
            HttpRequestInfo.SecurityProtocolSetter = () => SsisHelper.SetSsl(securityType);
            SsisHelper.SetSsl(HttpRequestInfo, securityType);
            // A connection that disables custom URLs keeps its own URL, except in the case
            // UpdateHttpOverrideOnConnectionFlag handles. In every other case the component's path
            // overrides the connection URL.
            if (UseConnectionManager && HttpRequestInfo.HttpConnection != null && HttpRequestInfo.HttpConnection.DisableCustomUrl)
            {
                UpdateHttpOverrideOnConnectionFlag();
            }
            else
            {
                HttpRequestInfo.OverrideConnectionUrl = true;
            }
            HttpRequestInfo.SetConvertFunction(GetJsonPreHandler(), GetElementArray(), _filterInfo.EnablePerformanceMode);
            // Pagination loads into the filter, and the filter's PagingInfo is then shared with
            // the request.
            LoadHttpPagination();
            HttpRequestInfo.PagingInfo = _filterInfo.PagingInfo;
            LoadHttpEncodingProps();
        }

        private void UpdateHttpOverrideOnConnectionFlag()
        {
            // For the connection type tested here, a path that IsSoapEndpoint rejects still
            // overrides the connection URL; any other connection keeps its own URL.
            if (HttpRequestInfo.HttpConnection is TelriTor.Crm.Salesforce.SalesforceConnection)
            {
                //Only allow custom url if its soap url
                if (!TelriTor.Crm.Salesforce.SalesforceConnection.IsSoapEndpoint(GetFileOrDirPathOrUrl()))
                {
                    HttpRequestInfo.OverrideConnectionUrl = true;
                    return;
                }
            }

            HttpRequestInfo.OverrideConnectionUrl = false;
        }
        private void LoadHttpPagination()
        {
            // Reads the paging settings into the filter. The suffix, end indicator, stop indicator
            // and original URL have variable placeholders resolved once here, not per page.
            _filterInfo.NextUrlAttributeOrExpr = this.GetProperty(CN.HttpPagingNextUrlPathOrExpr, "");
            _filterInfo.PrevUrlAttributeOrExpr = this.GetProperty(CN.HttpPagingPrevUrlPathOrExpr, "");

            _filterInfo.NextUrlWaitInMs = this.GetProperty(CN.HttpPagingWaitMs, 0);

            _filterInfo.NextUrlSuffix = StringHelper.ReplacePlaceHolders(
                v => ReadVariable(v),
                FireInformation,
                this.GetProperty(CN.HttpPagingNextUrlSuffix, ""));

            _filterInfo.NextUrlEndIndicator = StringHelper.ReplacePlaceHolders(
            v => ReadVariable(v),
            FireInformation,
            this.GetProperty(CN.HttpPageEndIndicator, ""));

            _filterInfo.StopIndicatorAttributeOrExpr = StringHelper.ReplacePlaceHolders(
            v => ReadVariable(v),
            FireInformation,
            this.GetProperty(CN.HttpPagingStopIndicatorAttributeOrExpr, ""));

            _filterInfo.OriginalUrl = StringHelper.ReplacePlaceHolders
                (
                v => ReadVariable(v),
                FireInformation,
                GetFileOrDirPathOrUrl()
                );
            _filterInfo.PagingMode = this.GetProperty(CN.HttpPagingMode, RestApiPagingMode.Off);
            _filterInfo.HasDifferentNextPageInfo = this.GetProperty(CN.HasDifferentFirstPageInfo, false);

            _filterInfo.PagePlaceholders = this.GetProperty(CN.HttpDemoPagePlaceholders, "");

            _filterInfo.EnablePageTokenForBody = this.GetProperty(CN.EnablePageTokenForBody, false);
            _filterInfo.FirstPageBodyPart = this.GetProperty(CN.FirstBodyPart, "");
            _filterInfo.NextPageBodyPart = this.GetProperty(CN.PagedBodyPart, "");

            _filterInfo.PagingMaxPagesExpr = this.GetProperty(CN.PagingMaxPagesExpr, "");
            _filterInfo.PagingMaxRowsExpr = this.GetProperty(CN.PagingMaxRowsExpr, "");
            _filterInfo.PagingMaxRowsDataPathExpr = this.GetProperty(CN.PagingMaxRowsDataPathExpr, "");
            _filterInfo.PagingByUrlAttributeName = this.GetProperty(CN.PageAttributeName, "");
            _filterInfo.PagingByUrlMaxPages = this.GetProperty(CN.PagingByUrlMaxPages, 0);
            _filterInfo.PagingEndRules = this.GetProperty(CN.PagingEndRules, "");
            _filterInfo.PagingIncrementBy = this.GetProperty(CN.PagingIncrementBy, 1);
            _filterInfo.PagingStartNumberVariable = this.GetProperty(CN.PagingStartNumberVariable, "");

            _filterInfo.PagingByUrlEndStrategy = this.GetProperty(CN.HttpPagingEndStrategy, UrlPagingEndDetectionStrategy.FileNotFound);
            _filterInfo.PagingByUrlLastPageWhenConditionEqualsTo = this.GetProperty(CN.ErrCheckLessThanEqualToResponseCheck, true);
            _filterInfo.PagingByUrlCheckResponseMinBytes = this.GetProperty(CN.HttpPagingErrCheckMinBytes, 0);
            _filterInfo.PagingByUrlCheckResponseMaxBytes = this.GetProperty(CN.HttpPagingErrCheckMaxBytes, 3);
            _filterInfo.PagingByUrlCheckResponseErrString = this.GetProperty(CN.HttpPagingErrCheckText, StringHelper.DEFAULT_ERROR_PHRASES);
            _filterInfo.PagingByUrlCheckResponseStatusCode = this.GetProperty(CN.HttpPagingErrCheckHttpStatusCode, 404);


            // Starting page. PageNumber and Offset read it from the named variable via
            // Convert.ToInt32. UrlFindPage reads the query-string parameter named by
            // PagingByUrlAttributeName from the original URL, with 1 passed as the fallback:
            // ...?page=3 with attribute "page" gives 3.
            if (_filterInfo.PagingMode == RestApiPagingMode.PageNumber || _filterInfo.PagingMode == RestApiPagingMode.Offset)
            {
                _filterInfo.PagingByUrlCurrentPage = Convert.ToInt32(ReadVariable(_filterInfo.PagingStartNumberVariable));
            }
            else if (_filterInfo.PagingMode == RestApiPagingMode.UrlFindPage)
            {
                _filterInfo.PagingByUrlCurrentPage = WebUtil.GetQueryStringValue<int>(
                    _filterInfo.OriginalUrl,
                    _filterInfo.PagingByUrlAttributeName, 1);
            }

            // Set here for every component that loads pagination, independent of the raw-output
            // case in LoadFilterInfo.
            _filterInfo.ReadVariableFunc = (v) => ReadVariable(v);
        }

        private string GetFileOrDirPathOrUrl()
        {
            // FilePath uses DirectPath with variable placeholders resolved, PathFromVariable reads
            // the variable, and other modes give an empty string. With a connection manager, an
            // empty result falls back to the URL of an HttpConnection with placeholders resolved.
            string directPath = "";
            if (AccessMode == FileValueAccessMode.FilePath)
            {
                directPath = ReplaceVariablePlaceholders(DirectPath, null, true);
            }
            if (AccessMode == FileValueAccessMode.PathFromVariable)
            {
                directPath = (string)ReadVariable(PathVariable);
            }

            if (UseConnectionManager)
            {
                if (string.IsNullOrEmpty(directPath))
                {

                    TelriTor.Common.Connectivity.HttpConnection connection = GetHttpConnection() as TelriTor.Common.Connectivity.HttpConnection;
                    if (connection != null)
                    {
                        directPath = ReplaceVariablePlaceholders(connection.Url, null, true);
                    }
                }
            }
            return directPath;
        }

        public override void AcquireConnections(object transaction)
        {
            // With a connection manager, connections are acquired only when the component has
            // runtime connections; otherwise nothing is acquired.
            if (UseConnectionManager)
            {
                if (this.ComponentMetaData.RuntimeConnectionCollection.Count > 0)
                {
                    this.AcquireConnectionsInternal<ConnectionPropBag>(transaction);
                    return;
                }
            }
            else if (isCloudMode)
            {
                ValidateConnection();
                return;
            }
        }

        public override void ReleaseConnections()
        {
            ReleaseConnectionsInternal();
        }

        private IStreamConnection GetStreamConnection()
        {
            // Both getters acquire lazily when no connection is held. The as-cast returns null
            // when the held connection is not of the requested kind.
            if (m_connection == null)
                AcquireConnections(null);
            return m_connection as IStreamConnection;
        }

        private IHttpConnection GetHttpConnection()
        {
            if (m_connection == null)
                AcquireConnections(null);
            return m_connection as IHttpConnection;
        }

        private ProxyInfo LoadHttpProxy()
        {
            // Uses the proxy of the acquired HTTP connection when there is one, and otherwise the
            // component's proxy properties.
            IHttpConnection connection = GetHttpConnection();
            if (connection != null)
                return ((IProxySupport)connection).Proxy;

            return new ProxyInfo()
            {
                EnableProxy = this.GetProperty(CN.EnableProxy, false),
                ProxyUrl = this.GetProperty(CN.ProxyUrl, ""),
                ProxyUseCreds = this.GetProperty(CN.ProxyUseCreds, false),
                ProxyUser = this.GetProperty(CN.ProxyUser, ""),
                ProxyPassword = SsisHelper.DecPwd(this.GetProperty(CN.ProxyPassword, ""))
            };
        }

        #endregion

        #region Execution Code

        public override void PostExecute()
        {
            base.PostExecute();
        }

        public override void Cleanup()
        {
            // After the base cleanup, queued files are archived and any open HTTP response is
            // closed; errors while closing are swallowed.
            base.Cleanup();
            ArchiveFile();
            try
            {
                if (HttpRequestInfo != null)
                {
                    if (HttpRequestInfo.ResponseObject != null)
                        HttpRequestInfo.ResponseObject.Close();
                }
            }
            catch
            {
            }
        }

        private void CheckLicense()
        {
            // Picks the license family, component and extra by mode. A JSON source checks
            // JsonComponents, JsonSource and WebApiSource with the default bundles, while a JSON
            // parser transform gets no extra. CSV uses the CSV bundle list and never an extra.
            if (MultiInputColMode) return;

            LicenseType family;
            LicenseType component;
            LicenseType extra;
            List<LicenseType> bundles = LicenseGroups.DefaultProducts;
            bool pipelineMode = isPipelineMode;
            if (IsXmlMode)
            {
                family = LicenseType.XmlComponents;
                component = pipelineMode ? LicenseType.XmlParserTransform : LicenseType.XmlSource;
                extra = component == LicenseType.XmlSource ? LicenseType.WebApiSource : LicenseType.None;
            }
            else if (IsCsvMode)
            {
                family = LicenseType.CsvComponents;
                component = pipelineMode ? LicenseType.CsvParserTransform : LicenseType.CsvSource;
                extra = LicenseType.None;
                bundles = LicenseGroups.CsvProducts;
            }
            else
            {
                family = LicenseType.JsonComponents;
                component = pipelineMode ? LicenseType.JsonParserTransform : LicenseType.JsonSource;
                extra = component == LicenseType.JsonSource ? LicenseType.WebApiSource : LicenseType.None;
            }
            CheckLicenseDts(false, GetLicenseTypes(family, component, extra, bundles), LicenseType.None, false);
        }

        public override void PreExecute()
        {
            // The license is checked first, then state is cleared, properties are loaded with
            // connections, and column maps are built: inputs for destinations and transforms,
            // outputs for sources and transforms.
            CheckLicense();
            base.PreExecute();

            ResetData();

            LoadProps(false);

            if (ComponentType == ComponentType.DestinationAdapter || ComponentType == ComponentType.Transform)
            {
                LoadInputCols(null, false);
            }

            if (ComponentType == ComponentType.SourceAdapter || ComponentType == ComponentType.Transform)
            {
                LoadOutputCols();
            }
        }

        protected override void ResetData()
        {
            base.ResetData(); //Clears CustomConnectionManager cache

            CleanupRes();
        }

        public void CleanupRes()
        {
        }

        public override void ProcessInput(int inputID, PipelineBuffer inputbuffer)
        {
            // Pipeline mode treats each input row as one document. The value is read from the
            // first entry of GetColInfos and parsed into the output buffer kept by
            // PrimeOutput_InPipelineMode.
            _inputBuffer = inputbuffer;
            _httpReqPathList = new List<string>();
            var inpObj = GetInputInfo(inputID);
            var inputCols = GetColInfos(inputID);
            try
            {
                int rowIdx = 0;
                while (inputbuffer.NextRow())
                {
                    // The start time, and outside pipeline mode a start message, are recorded on
                    // the first row only.
                    if (rowIdx == 0)
                    {
                        inpObj.Stats.startTime = DateTime.Now;
                        if (!isPipelineMode)
                        {
                            FireInformation("Started Processing InputID " + inputID.ToString() + " ...");
                        }
                    }
                    _inputColValue = SsisHelper.GetBufferValue(SsisHelper.ToDtsType(inputCols[0].DataTypeBase), inputCols[0].BufferColumnIndex, inputbuffer, false);
                    ProcessSingleRowToOutput(_inputColValue);

                    rowIdx++;
                }
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                // COM errors are rethrown with the description SSIS gives for their error code.
                throw new Exception(
                    ComponentMetaData.GetErrorDescription(ex.ErrorCode)
                    );
            }

            // End of input is forwarded to the output and error buffers. The output buffer must
            // already have been set by PrimeOutput.
            if (inputbuffer.EndOfRowset)
            {
                _pipelineOutputBuffer.SetEndOfRowset();
                if (BufferErr != null)
                    BufferErr.SetEndOfRowset();
            }
        }
        private void CopyDataFromUpstreamCols()
        {
            // Copies pass-through values into the current output row. This happens only in
            // pipeline mode with OutputAllUpstreamColumns on, and only for input columns mapped to
            // an output column (MappedColumnId > 0), found by id.
            if (OutputAllUpstreamColumns)
            {
                if (isPipelineMode)
                {
                    var inBuf = this._inputBuffer;
                    var inpuColsInfo = GetInputColInfos(false, false);
                    for (int i = 1; i < inpuColsInfo.Count; i++)
                    {
                        //Since we are appending all columns (except first dynamic column) first column has index=0 so start from index=1
                        var inpCol = inpuColsInfo[i];
                        if (inpCol.MappedColumnId > 0)
                        {
                            DataType type = SsisHelper.ToDtsType(inpCol.DataTypeBase);
                            object value = SsisHelper.GetBufferValue(type, inpCol.BufferColumnIndex, inBuf, false);

                            SsisHelper.SetBufferValue(Buffer, _outColInfoLookupById[inpCol.MappedColumnId].BufferColumnIndex, value, type, null, null, null, false, false, false);
                        }
                    }
                }
            }
        }

        public override void PrimeOutput(int outputs, int[] outputIDs, PipelineBuffer[] buffers)
        {

            // Any exception sets _hasError before it is rethrown, so Cleanup does not archive
            // files from a failed run.
            try
            {
                if (isPipelineMode)
                {
                    PrimeOutput_InPipelineMode(outputs, outputIDs, buffers);
                }
                else
                {
                    PrimeOutput_InNonPipelineMode(outputs, outputIDs, buffers, null);
                }
            }
            catch
            {
                _hasError = true;
                throw;
            }
        }

        internal void SetFilter(JsonFilterInfo f)
        {
            // Replaces the processing filter; the next LoadFilterInfo call builds a new one.
            _filterInfo = f;
        }

        private void GetEffectivePath(JsonFilterInfo filterInfo, out FileValueAccessMode accessMode, out string directPath)
        {
            // Without paging, the configured path and mode are returned. With paging, the path is
            // the original URL with page placeholders replaced by PagingInfo, and PathFromVariable
            // becomes FilePath because the path is already resolved.
            directPath = this.DirectPath;
            accessMode = this.AccessMode;

            if (filterInfo.PagingMode != RestApiPagingMode.Off)
            {
                directPath = filterInfo.PagingInfo.ReplacePathPlaceholders(filterInfo.OriginalUrl);

                if (this.AccessMode == FileValueAccessMode.PathFromVariable)
                    accessMode = FileValueAccessMode.FilePath;
            }
        }

        private void ProcessSingleRowToOutput(object jsonText)
        {
            // The row value is cast to string; after empty-document handling it is parsed as
            // direct content, capped at MaxRows.
            DirectValue = (string)jsonText;

            if (HandleEmptyDocument())
                return;

            ProcessInternal(DirectValue, FileValueAccessMode.DirectValue, MaxRows);
        }

        /// <summary>
        /// Applies the configured handling for an empty upstream document. Returns true when the row must be skipped.
        /// </summary>
        private bool HandleEmptyDocument()
        {
            // Non-empty text skips all handling and the row is processed.
            if (string.IsNullOrEmpty(DirectValue))
            {
                switch (EmptyDocProcessingMode)
                {
                    case EmptyInputProcessingMode.SetRaw_Text:
                        // SetRaw_Text skips the row only for XML; JSON and CSV continue with the
                        // empty text.
                        if (IsXmlMode)
                            return true;
                        break;
                    case EmptyInputProcessingMode.UseEmptyJsonInfo:
                        // Substitutes a minimal empty document of the component's format.
                        if (IsCsvMode)
                            DirectValue = "\r\n";
                        else if (IsXmlMode)
                            DirectValue = "<root></root>";
                        else
                            DirectValue = "{}";
                        break;
                    case EmptyInputProcessingMode.ThrowError:
                        throw new Exception("Received empty document from upstream component");
                    case EmptyInputProcessingMode.Custom:
                        // Custom uses the TreatEmptyDocAsQuery text, "[Error]" unless changed.
                        DirectValue = TreatEmptyDocAs;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(EmptyDocProcessingMode.ToString());
                }
            }
            return false;
        }

        private void PrimeOutput_InPipelineMode(int outputs, int[] outputIDs, PipelineBuffer[] buffers)
        {
            // Pipeline mode produces no rows here: it keeps the first buffer for ProcessInput and
            // throws if none was passed.
            PreCacheForPrimeOutput(outputs, outputIDs, buffers, ComponentMetaData);
            if (buffers.Length != 0)
            {
                _pipelineOutputBuffer = buffers[0];
                return;
            }
            throw new Exception("Output buffer not found");
        }

        internal void PrimeOutput_InNonPipelineMode(int outputs, int[] outputIDs, PipelineBuffer[] buffers, string directValue)
        {
            // Source path. A non-empty directValue is parsed directly; otherwise the effective
            // path is expanded into a file list and each item is processed in turn. _rowIdx is
            // reset once here, and the final log reports it as the total.
            PreCacheForPrimeOutput(outputs, outputIDs, buffers, ComponentMetaData);
            _rowIdx = 0;
            DateTime startTime = DateTime.Now;
            if (!string.IsNullOrEmpty(directValue))
            {
                DirectValue = directValue;
                ProcessInternal(directValue, FileValueAccessMode.DirectValue, MaxRows);
            }
            else
            {
                string directPath;
                FileValueAccessMode accessMode;
                GetEffectivePath(_filterInfo, out accessMode, out directPath);
                bool recursive = false;
                bool multiPathMode = false;
                if (_filterInfo != null)
                {
                    multiPathMode = _filterInfo.EnableMultiPathMode;
                    recursive = _filterInfo.Recursive;
                }

                // The list starts with one empty entry that GetFileListToProcess may replace; the
                // access mode it returns is then applied to the items.
                IEnumerable<string> files = new List<string>() { "" };
                FileValueAccessMode fileAccessMode = FileHelper.GetFileListToProcess(ref files, accessMode, directPath, PathVariable, v => ReadVariable(v), s => FireInformation(s), HttpRequestInfo, recursive, multiPathMode, 0);
                foreach (string file in files)
                {
                    if (fileAccessMode != FileValueAccessMode.DirectValue && file != null)
                    {
                        // Items with the data: prefix carry content, so the access mode switches
                        // to DirectValue.
                        if (file.StartsWith(DirectContentPrefix))
                            fileAccessMode = FileValueAccessMode.DirectValue;
                    }

                    // With continue-on-error, missing local files are skipped with a warning; URLs
                    // and non-local paths are not checked.
                    if (ContinueOnFileNotFoundError && fileAccessMode != FileValueAccessMode.DirectValue)
                    {
                        if (FileHelper.IsLocalPath(file) && !FileHelper.FileExists(file, false))
                        {
                            FireWarning("File not found, skipping: " + file);
                            continue;
                        }
                    }

                    ProcessInternal(file, fileAccessMode, MaxRows);
                }
            }

            // End of rowset and the timing summary are issued only when an output buffer exists;
            // the error buffer is closed separately.
            if (Buffer != null)
            {
                Buffer.SetEndOfRowset();
                DateTime endTime = DateTime.Now;
                FireInfo("Total time taken: " + (endTime - startTime).ToString() + ", Total rows processed: " + _rowIdx.ToString() + ".");
            }

            if (BufferErr != null)
                BufferErr.SetEndOfRowset();
        }

        internal long ProvideDynamicSource(string jsonText, long maxRows)
        {
            // Parses supplied text. The null path makes GetReader fall back to the effective path
            // while the DirectValue mode reads DirectValue; returns _rowIdx.
            DirectValue = jsonText;
            return ProcessInternal(null, FileValueAccessMode.DirectValue, maxRows);
        }

        private long ProcessInternal(string value, FileValueAccessMode accessMode, long maxRows)
        {
            // Parses one source, repeating while pagination continues, and returns the running row
            // count.
            string sFileFilter = value;

            if (!String.IsNullOrEmpty(sFileFilter))
            {
                if (!isPipelineMode)
                    FireInformation("Processing Data from value: " + sFileFilter);
            }
            bool processAgain = true;

            bool isVirtualFile = false;

            // A local file from a FilePath or PathFromVariable configuration (not direct content
            // and not a URI) is eligible for archiving.
            if (accessMode != FileValueAccessMode.DirectValue && !WebUtil.IsUri(value)
                && (AccessMode == FileValueAccessMode.FilePath || AccessMode == FileValueAccessMode.PathFromVariable))
            {
                isVirtualFile = true;
                _archiveFiles = value;
                _archiveFile = FileSpecs.GetFileName(value, false);
            }

            while (processAgain)
            {
                #region HTTP REQUEST FLOW

                // Cancellation is checked before every page.
                _filterInfo?.CancelCheck();

                // For paged URLs, page placeholders are replaced before each request, and the
                // current page number becomes the archive short name.
                if (_filterInfo.PagingMode != RestApiPagingMode.Off && WebUtil.IsUri(sFileFilter))
                {
                    if (sFileFilter != null)
                        sFileFilter = _filterInfo.PagingInfo.ReplacePathPlaceholders(sFileFilter);

                    _archiveFiles = sFileFilter;
                    _archiveFile = _filterInfo.PagingByUrlCurrentPage.ToString();
                }

                try
                {
                    // The reader is disposed after each page. The processor calls AddRow for rows,
                    // routes parse errors through ProvideTroubleShootMaterial and rethrows only
                    // when asked, and writes values through HandleFilterInclusion.
                    using (TextReader texReader = GetReader(accessMode, sFileFilter))
                    {
                        var jsonProc = new JsonProcessor(
                            _filterInfo,
                             texReader,
                            () => AddRow(maxRows),
                            (ex, throwErr) =>
                            {
                                ProvideTroubleShootMaterial(ex);
                                if (throwErr)
                                    throw ex;
                            },
                            maxRows,
                            HandleFilterInclusion, _outColInfoLookupByName, HttpRequestInfo);

                        jsonProc.Process();
                    }
                }
                #region catch blocks
                catch (System.Net.WebException webEx)
                {
                    // With Response Body On Error, an HTTP error becomes an error row carrying the
                    // status code and response URI, and the last page is marked as found. Failures
                    // while filling the error row are swallowed.
                    if (HttpRequestInfo != null && HttpRequestInfo.OnErrorOutputResponseBody)
                    {
                        ProvideTroubleShootMaterial(webEx, webEx.Message);
                        try
                        {
                            var httpTestResCode = HttpRequestInfo.ResponseStatusCode;
                            BufferErr.SetErrorInfo(ErrorOutputID, httpTestResCode, -1);
                            SetExtraErrorInfo(null, HttpRequestInfo.ResponseUri.ToString(), BufferErr, null);
                        }
                        catch
                        {
                            //Ignore error
                        }
                        _filterInfo.LastPageFound = true;
                    }
                    else
                    {
                        // Otherwise the error fails the component; when an error output is
                        // attached, the message is wrapped in a hint about capturing the response
                        // body.
                        IDTSOutput100 errObj = GetErrorOutput();
                        if (errObj != null && errObj.IsAttached)
                        {
                            throw new System.Net.WebException(
                                "Note: If you want to capture full http response body in pipeline on http error(Http Status between 400-499) use *Error Output*. See Property page Http Options section:Response Body On Error. Full Message=" +
                                webEx.Message + @". You can enable ""Error Output"" and set Response Body On Error = True");
                        }

                        throw;
                    }
                }
                catch (MalformedDocumentException ex)
                {
                    // A malformed document becomes an error row and marks the last page as found
                    // instead of failing the component.
                    ProvideTroubleShootMaterial(ex, null);

                    _filterInfo.LastPageFound = true;
                }
                finally
                {
                    // The response is closed whether the page succeeded or not.
                    WebUtil.CloseResponse(HttpRequestInfo);
                }
                #endregion

                // Row cap: with maxRows 500, processing stops once _rowIdx reaches 500; 0 means no
                // cap.
                if (maxRows > 0 && _rowIdx >= maxRows)
                {
                    FireInformation("Max rows limit reached, stopping. Max rows: " + maxRows.ToString());
                    break;
                }

                // Without pagination support the loop runs once. Otherwise UpdateNextUrl rewrites
                // sFileFilter to the next page and decides whether to continue.
                if (!_filterInfo.SupportPagination())
                    processAgain = false;
                else
                    processAgain = JsonHelper.UpdateNextUrl(ref sFileFilter, _filterInfo, value);

                if (HttpRequestInfo != null)
                {
                    if (HttpRequestInfo.UrlNotFoundFlag)
                    {
                        FireWarning(string.Format("Requested url was not found. Skipping {0}", sFileFilter));
                    }
                }

                if (isVirtualFile)
                {
                    // When archiving is enabled, the file is queued to be moved during Cleanup.
                    if (EnableArchiveFile)
                    {
                        ArchiveFileAfterUse(_archiveFiles);
                    }
                }
                #endregion
            }

            return _rowIdx;
        }

        private void ProvideTroubleShootMaterial(Exception ex, string orgInput = null)
        {
            // Adds a row, fills pass-through columns and lets HandleErrorForOutput record the
            // error. When cleanupRow stays false the row is removed again, and removal failures
            // are swallowed. The reported input is the row's document in pipeline mode and
            // orgInput otherwise.
            Buffer.AddRow(); //because error output for XMLSource significant (shows last row info)
            CopyDataFromUpstreamCols();
            bool cleanupRow = false;
            int tmp = 0;
            string input = null;
            if (isPipelineMode)
            {
                input = DirectValue;
            }
            else
            {
                input = orgInput;
            }

            HandleErrorForOutput(ref tmp, ex, ref cleanupRow, null, input, true); //uri is only valid if not using connection manager
            if (!cleanupRow)
            {
                try //if We add error row and remove it then End of rowsetset is not called that why we call here
                {
                    Buffer.RemoveRow(); //Remove error row and only add in case of last exception 
                }
                catch (Exception) { }
            }
        }

        private void ArchiveFileAfterUse(string filePath)
        {
            // Computes the archive target for a path. Without a naming convention the name is
            // kept: C:\in\orders.json with folder D:\arch gives D:\arch\orders.json. With a
            // convention, the name and extension placeholders get "orders" and ".json" (dot
            // included), the timestamp placeholder gets today's date as yyyyMMdd, and variables
            // are resolved. Each path can be queued once, because Dictionary.Add throws on a
            // repeated key.
            if (_archive == null)
                _archive = new Dictionary<string, string>();

            string archiveFileName;
            string archiveFile = Path.GetFileNameWithoutExtension(filePath);
            string archiveExtension = Path.GetExtension(filePath);

            if (string.IsNullOrEmpty(ArchiveFileNamingConvention))
            {
                archiveFileName = Path.Combine(ArchiveFolderPath, archiveFile + archiveExtension);
            }
            else
            {
                archiveFileName = Path.Combine(ArchiveFolderPath, ArchiveFileNamingConvention.Replace(ARCHIVE_FILE_NAME, archiveFile)
                                                                                    .Replace(ARCHIVE_FILE_EXT, archiveExtension))
                                                                                    .Replace(ARCHIVE_FILE_DATE_YYYYMMDD, DateTime.Now.ToString("yyyyMMdd"));

                archiveFileName = ReplaceVariablePlaceholders(archiveFileName, null, true);
            }

            _archive.Add(filePath, archiveFileName);
        }

        private void ArchiveFile()
        {
            // Moves queued files unless nothing was queued or PrimeOutput failed. It iterates a
            // copy so each entry can be removed once its move succeeds; if a move throws, the
            // remaining entries stay queued.
            if (_archive == null) return;
            if (_hasError) return;
            Dictionary<string, string> archTemp = new Dictionary<string, string>(_archive);
            foreach (KeyValuePair<string, string> keyValue in archTemp)
            {
                string sourcefile = keyValue.Key;
                string fileName = Path.GetFileName(sourcefile);
                string destnfile = keyValue.Value;
                FireInfo(string.Format("Moving file {0} => {1}", fileName, destnfile));

                // With overwrite on and an existing target, the file is copied over the target and
                // then deleted. Otherwise File.Move is used, and it throws if the target exists.
                if (OverwriteFileInArchiveFolder && File.Exists(destnfile))
                {
                    File.Copy(sourcefile, destnfile, true);
                    File.Delete(sourcefile);
                }

                else
                {
                    File.Move(sourcefile, destnfile);
                }
                _archive.Remove(keyValue.Key);
            }
        }

        private void HandleFilterInclusion(object value, IColumnInfo outColInfo, string outColValue, string node)
        {
            // Callback from JsonProcessor that writes one value into the current output row,
            // applying raw mode and the blank-as-null flags. Warnings go to FireWarning, and raw
            // mode gets the default/raw column from getFirstOutColInfo.
            bool rawMode = _filterInfo != null && _filterInfo.EnableRawOutputMode;
            SsisHelper.SetBufferValue(Buffer, Output, rawMode, value, outColInfo, outColValue, node, TreatBlankDateAsNull,
                TreatBlankNumberAsNull, TreatBlankBoolAsNull, LoggingMode, s => FireWarning(s), () => getFirstOutColInfo());

        }

        private IColumnInfo getFirstOutColInfo()
        {
            // Finds the output column named CN.DefaultColumnName or !INLINE and caches it; a
            // failed lookup is tried again on the next call.
            if (_outColInfos_FirstVarcharCol != null) return _outColInfos_FirstVarcharCol;
            _outColInfos_FirstVarcharCol = _outColInfos.Find(x => x.ExternalColumnName == CN.DefaultColumnName || x.ExternalColumnName == RawDocAttrName);
            return _outColInfos_FirstVarcharCol;
        }

        private IColumnInfo getFileNameOutColInfo()
        {
            if (_outColInfos_FileNameCol != null) return _outColInfos_FileNameCol;
            _outColInfos_FileNameCol = _outColInfos.Find(kV => kV.ExternalColumnName == FileNameColumnName);
            return _outColInfos_FileNameCol;
        }

        private IColumnInfo getFilePathOutColInfo()
        {
            if (_outColInfos_FilePathCol != null) return _outColInfos_FilePathCol;
            _outColInfos_FilePathCol = _outColInfos.Find(k => k.ExternalColumnName == FilePathColumnName);
            return _outColInfos_FilePathCol;
        }

        private TextReader GetReader(FileValueAccessMode accessMode, string directPath)
        {
            // An empty path falls back to the effective path. In FilePath mode variables are
            // resolved, then the converter is refreshed, the path is adjusted for paging and
            // FileHelper opens the stream. XML parse errors become MalformedDocumentException, so
            // ProcessInternal records them instead of failing.
            string directPath2;
            FileValueAccessMode accessMode2;
            GetEffectivePath(_filterInfo, out accessMode2, out directPath2);

            if (string.IsNullOrEmpty(directPath))
                directPath = directPath2;


            if (accessMode == FileValueAccessMode.FilePath)
            {
                directPath = StringHelper.ReplacePlaceHolders(v => ReadVariable(v), FireInformation, directPath);
            }

            try
            {
                HttpRequestInfo requestInfo = HttpRequestInfo;
                if (requestInfo != null)
                {
                    requestInfo.SetConvertFunction(GetJsonPreHandler(), GetElementArray(), _filterInfo.EnablePerformanceMode);
                }
                Action<string> infoHandler = InfoFromJustHandler;
                // Pipeline transforms pass no info handler, so reader messages are not logged for
                // each row's document.
                if (isPipelineMode)
                    infoHandler = null;
                directPath = JsonHelper.GetPathForPagination(directPath, _filterInfo, requestInfo);
                return FileHelper.GetTextStream(accessMode, directPath, DirectValue, PathVariable, ValueVariable, infoHandler, (v) => ReadVariable(v), HttpRequestInfo, null);
            }
            catch (XmlException ex)
            {
                throw new MalformedDocumentException(ex.Message, ex);
            }
        }

        private void InfoFromJustHandler(string msg)
        {
            // Indirect use suppresses reader messages.
            if (IsIndirectUse) return;//For indirect use we don't want to show this message- for Directues its correct message
            FireInformation(msg);
        }

        private Func<string, Dictionary<string, XmlAttribute>, string> GetJsonPreHandler()
        {
            // Only XML mode converts documents, through JsonHelper.ConvertXmlToJson; a null
            // handler means the text is used as read.
            if (IsXmlMode)
            {
                return JsonHelper.ConvertXmlToJson;
            }

            return null;
        }

        private Dictionary<string, XmlAttribute> GetElementArray()
        {
            // Element map built from the trimmed ElementsToTreatAsArray list; null outside XML
            // mode.
            if (IsXmlMode)
            {
                return JsonHelper.GetElementArray(_filterInfo.ElementsToTreatAsArray);
            }
            return null;
        }

        /// <summary>
        /// The format flags come from the concrete component type; each is a plain type check.
        /// </summary>
        private bool IsXmlMode => this is XmlParserBase || this is XmlParserTransform;
        private bool IsJsonMode => this is JsonSource || this is TelriTor.PowerPack.Transform.JsonParserTransform.JsonParserTransform;
        private bool IsCsvMode => this is TelriTor.PowerPack.Adapter.CsvSource.CsvParserBase || this is TelriTor.PowerPack.Transform.CsvParserTransform.CsvParserTransform;

        #endregion

        public MetaDataScanMode GetDefaultScanMode()
        {
            // Metadata scanning uses automatic mode by default.
            return MetaDataScanMode.Auto;
        }
    }
}
