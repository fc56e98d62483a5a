/*
 * Declares the component's custom properties and builds its design-time output metadata. The
 * concrete component kind decides which property groups exist: CSV, XML or JSON parser, pipeline
 * transform, or cloud source. DeclareProperties is the single declaration list: it is passed to
 * the base when the component is created and also to the base upgrade routine. The default given
 * to each property matches the fallback used when LoadProps or LoadFilterInfo reads it back, so
 * the two must change together. ReinitializeMetaData loads the properties, samples the configured
 * source through GetJsonStringList and turns the sample into output columns, plus optional file
 * name/path columns and, in pipeline mode, copies of the upstream columns.
 */
using System;
using System.Collections.Generic;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;
using TelriTor.Common.Web;
using TelriTor.Json;
using TelriTor.PowerPack.Common;
using DataType = Microsoft.SqlServer.Dts.Runtime.Wrapper.DataType;

using IDTSCustomProperty = Microsoft.SqlServer.Dts.Pipeline.Wrapper.IDTSCustomProperty100;

namespace TelriTor.PowerPack.Adapter.JsonSource
{
    partial class JsonParserBase
    {
        /// <summary>
        /// Groups are created in a fixed order. A pipeline transform gets only the common, CSV and
        /// pipeline groups and then returns, so access mode, path, HTTP, compression and archive
        /// properties never exist on it. Cloud sources skip the access mode, direct value and
        /// variable inputs, but still get the path, error, format, output, archive-name, pivot and
        /// number groups.
        /// </summary>
        private void DeclareProperties()
        {
            base.CreateDefaultProperties();

            CreateCommonProps();
            // CSV parser settings are added only for CSV components; LoadCsvOptions reads them
            // with the same fallbacks (comma delimiter, header row on, double-quote quote char).
            if (IsCsvMode) CreateFileFormatProps_CsvMode();

            if (isPipelineMode)
            {
                CreatePipelineModeProps();
                return;
            }

            // The cloud decision is taken once and also passed to CreateHttpProps, so the HTTP
            // groups follow the same choice.
            bool cloudMode = isCloudMode;
            if (!cloudMode)
            {
                CreateAccessModeProp();
                CreateDirectValueProps();
                CreateFileOrPathPropsDynamicInput();
                CreatePathVariableProp();
            }
            // Every non-pipeline component gets the path property. In cloud mode no access mode is
            // declared, and LoadProps reads the access mode with FilePath as its fallback.
            CreateFileOrPathProps();
            CreateContinueOnErrorProp();
            CreateHttpProps(cloudMode);
            SetPropsForPathSupportProps();
            CreateFileCompressionProp();
            CreateFileFormatProps();
            // DateTime and Double become the declared defaults; LoadFilterInfo reads both with the
            // same fallbacks.
            DeclareDateParseHandlingProp(DateParseHandling.DateTime);
            DeclareFloatParseHandlingProp(FloatParseHandling.Double);
            CreateOutputModeProps();
            if (IsXmlMode) CreateXmlModeProps();
            CreateFileArchiveProps();
            CreatePivotProps();
            // The number-as-string property exists only for JSON components; LoadFilterInfo still
            // reads it in every mode with false as fallback.
            if (IsJsonMode) CreateBigNumberProps();
        }

        /// <summary>
        /// All three groups are guarded by !cloudMode, so a cloud source gets none of the header,
        /// auth, proxy, paging, security, compression or connection manager properties.
        /// LoadCloudHttpComponent still reads several of those names and relies on the defaults it
        /// passes to GetProperty.
        /// </summary>
        private void CreateHttpProps(bool cloudMode)
        {
            if (!cloudMode)
            {
                CreateHttpHeaderProps();
                CreateHttpRequestProps();
                CreateHttpMethodProp();
                CreateHttpContentTypeProp();
                CreateHttpMultiPartProp();
                CreateHttpProps_AuthProps();
                CreateJsonFormatProp();
                CreateHttpProps_ProxyProps();
                CreateHttpNextUrlProps();
                CreateHttpNextUrlSuffixProp();
                CreateHttpPagingWaitProp();
                CreateHttpErrorHandlingOptions();
                CreateHttpBodyProps();
            }
            if (!cloudMode)
            {
                CreateHttpPropsRequestOptions();
                CreateHttpsSecurityProps();
                CreateHttpCompressionProps();
                CreateHttpConnOptions();
            }
            if (!cloudMode)
            {
                // The connection manager flag is read by both HTTP loaders, and the paging
                // properties by LoadHttpPagination.
                CreateConnectionManagerProps();
                CreateHttpPagingProps();
            }
        }

        /// <summary>
        /// Pipeline transforms take their document from an upstream column. They therefore only
        /// declare the direct-value group (StreamRequestData and empty-document handling), the path
        /// filter, parsing, output, pivot and array-format groups.
        /// </summary>
        private void CreatePipelineModeProps()
        {
            CreateDirectValueProps();
            SetPropsForPathSupportProps();
            DeclareDateParseHandlingProp(DateParseHandling.DateTime);
            DeclareFloatParseHandlingProp(FloatParseHandling.Double);
            CreateOutputModeProps();
            if (IsXmlMode) CreateXmlModeProps();
            CreatePivotProps();
            CreateFileFormatProps();
        }

        /// <summary>
        /// Each default mirrors the fallback in LoadCsvOptions. CsvEmptyLineAsNull is the property
        /// LoadCsvOptions stores as CsvIgnoreBlankLines, matching its "Ignore Blank Lines" label.
        /// </summary>
        private void CreateFileFormatProps_CsvMode()
        {
            CreatePropertySafe(CN.CsvColumnDelimiter, "Column Separator", ",", "", true);
            CreatePropertySafe(CN.FirstRowHasColumnNames, "First Row Has Column Names", true, "", true);
            CreatePropertySafe(CN.CsvThrowErrorOnColumnMismatch, "Throw Error On Column Mismatch", false, "", true);
            CreatePropertySafe(CN.CsvThrowErrorOnNoRecord, "Throw Error On No Record", false, "", true);
            CreatePropertySafe(CN.CsvAllowComments, "Skip Comment Rows", false, "", true);
            CreatePropertySafe(CN.CsvCommentChar, "Comment Char", "#", "", true);
            CreatePropertySafe(CN.CsvSkipRows, "Skip Rows", 0, "", true);
            CreatePropertySafe(CN.CsvSkipHeaderCommentRows, "Skip Header Comment Rows", 0, "", true);
            CreatePropertySafe(CN.CsvTreatBlankAsNull, "Treat Blank As NULL", false, "", true);
            CreatePropertySafe(CN.CsvEmptyLineAsNull, "Ignore Blank Lines", false, "", true);
            CreatePropertySafe(CN.CsvSkipEmptyRecords, "Skip Empty Records", false, "", true);
            CreatePropertySafe(CN.CsvTrimHeaders, "Trim Headers", false, "", true);
            CreatePropertySafe(CN.CsvTrimFields, "Trim Fields", false, "", true);
            CreatePropertySafe(CN.CsvDoNotUseQuote, "Ignore Quotes", false, "", true);
            CreatePropertySafe(CN.CsvQuoteChar, "Quote Char", "\"", "", true);
        }

        /// <summary>
        /// Encoding defaults to UTF-8 with an empty manual charset. LoadHttpEncodingProps copies
        /// both to the request, and LoadCsvOptions combines them through SetEncoding.
        /// </summary>
        private void CreateEncodingProps()
        {
            IDTSCustomProperty encodingType = CreatePropertySafe(CN.EncodingType, "Encoding Type", EncodingType.Utf8, "", true);
            CreatePropertySafe(CN.ResponseCharset, "Manual Response Charset", "", "", true);
            if (IsCsvMode || IsXmlMode)
            {
                // CultureInfo exists only for CSV and XML. LoadCsvOptions copies it to the CSV
                // settings, and the XML branch of LoadFilterInfo copies it to the filter.
                CreatePropertySafe(CN.CultureInfo, "CultureInfo [en-US, fr-BE..]", "", "", true);
            }
        }

        /// <summary>
        /// Paging settings consumed by LoadHttpPagination. The mode defaults to Off:
        /// LoadHttpPagination derives a start page only for PageNumber, Offset and UrlFindPage, and
        /// ProcessInternal and GetEffectivePath rewrite URLs only when the mode is not Off.
        /// </summary>
        private void CreateHttpPagingProps()
        {
            // The enum's assembly-qualified name is stored as TypeConverter, as for the other
            // enum-valued properties declared the same way.
            CreatePropertySafe(CN.HttpPagingMode, "Http Paging Mode", RestApiPagingMode.Off, "", true).TypeConverter = typeof(RestApiPagingMode).AssemblyQualifiedName;
            CreatePropertySafe(CN.EnablePageTokenForBody, "Enable Page Token In Request Body", false, "", true);
            CreatePropertySafe(CN.HasDifferentFirstPageInfo, "2nd Page Has Different Request Info", false, "", true);
            IDTSCustomProperty paginationExample = CreatePropertySafe(CN.HttpDemoPagePlaceholders, "Example/Demo Page Placholder In Request", "", "", true);

            IDTSCustomProperty httpPgBodyFirst = CreatePropertySafe(CN.FirstBodyPart, "1st Page Request Body", "", "", true);
            IDTSCustomProperty httpPgBodySecond = CreatePropertySafe(CN.PagedBodyPart, "Other Page Request Body", "", "", true);
            // Both page body templates get the multi-line editor; LoadHttpPagination stores them
            // as FirstPageBodyPart and NextPageBodyPart.
            SsisHelper.SetPropEditor_MultiLineEdit(httpPgBodyFirst);
            SsisHelper.SetPropEditor_MultiLineEdit(httpPgBodySecond);

            IDTSCustomProperty maxPagesExpr = CreatePropertySafe(CN.PagingMaxPagesExpr, "Max Pages [Expression]", "", "", true);
            IDTSCustomProperty maxRowsExpr = CreatePropertySafe(CN.PagingMaxRowsExpr, "Max Rows [Expression]", "", "", true);
            IDTSCustomProperty maxRowsDtExpr = CreatePropertySafe(CN.PagingMaxRowsDataPathExpr, @"Max Rows Data Json Path [\data\total_rows]", "", "", true);

            CreatePropertySafe(CN.PageAttributeName, "Paging URL Parameter Name", "", "", true);
            // Max Pages 0 and Increment By 1 become PagingByUrlMaxPages and PagingIncrementBy on
            // the filter.
            IDTSCustomProperty httpPaginationMaxPages = CreatePropertySafe(CN.PagingByUrlMaxPages, "Max Pages", 0, "", true);
            CreatePropertySafe(CN.PagingEndRules, "Paging End Rules", "", "", true);
            // Names an SSIS variable. For PageNumber and Offset modes, LoadHttpPagination converts
            // its value with Convert.ToInt32 to get the starting page; a variable holding 5 starts
            // paging at 5.
            CreatePropertySafe(CN.PagingStartNumberVariable, "Variable that holds paging value", "", "", true);
            IDTSCustomProperty httpPaginationIncrementBy = CreatePropertySafe(CN.PagingIncrementBy, "Paging Increment By", 1, "", true);

            // End-detection defaults: stop on FileNotFound, a response-size window of 0 to 3 bytes
            // with the less-than-or-equal condition on, the default error phrases, and status 404.
            // LoadHttpPagination copies each one into the matching PagingByUrl* filter field.
            CreatePropertySafe(CN.HttpPagingEndStrategy, "Stop Calling Url When", UrlPagingEndDetectionStrategy.FileNotFound, "", true).TypeConverter = typeof(UrlPagingEndDetectionStrategy).AssemblyQualifiedName;
            CreatePropertySafe(CN.ErrCheckLessThanEqualToResponseCheck, "Use (Less Than Equal To) condition", true, "", true);
            CreatePropertySafe(CN.HttpPagingErrCheckMinBytes, "Response Status Check Min Bytes", 0, "", true);
            CreatePropertySafe(CN.HttpPagingErrCheckMaxBytes, "Response Status Check Max Bytes", 3, "", true);
            CreatePropertySafe(CN.HttpPagingErrCheckText, "Response Status Check Text Contains", StringHelper.DEFAULT_ERROR_PHRASES, "", true);
            IDTSCustomProperty httpPagingErrCode = CreatePropertySafe(CN.HttpPagingErrCheckHttpStatusCode, "Ignore Http code", 404, "", true);
        }

        private void CreateConnectionManagerProps()
        {
            // Both HTTP loaders read this flag. The UseConnectionManager property still returns
            // true for cloud sources, whatever is stored here.
            IDTSCustomProperty useConnection = CreatePropertySafe(CN.UseConnectionManager, "Use Connection Manager", false, "", true);
        }

        private void CreatePivotProps()
        {
            // LoadFilterInfo copies the pivot settings straight into EnablePivot, IncludePivotPath
            // and the PivotPath* search/replace fields.
            IDTSCustomProperty enablePivot = CreatePropertySafe(CN.EnablePivot, "Enable Pivot", false, "", true);
            CreatePropertySafe(CN.IncludePivotPath, "Include Pivot Path", false, "", true);
            IDTSCustomProperty enableSearchReplace = CreatePropertySafe(CN.EnablePivotPathSearchReplace, "Enable Pivot Path Search/Replace", false, "", true);
            IDTSCustomProperty searchFor = CreatePropertySafe(CN.PivotPathSearchFor, "Pivot Path Search For", "", "", true);
            IDTSCustomProperty replaceWith = CreatePropertySafe(CN.PivotPathReplaceWith, "Pivot Path Replace With", "", "", true);
        }

        private void CreateBigNumberProps()
        {
            IDTSCustomProperty treatNumberAsString = CreatePropertySafe(CN.TreatNumberAsString, "Treat Number As String", false, "", true);
        }

        /// <summary>
        /// The handling argument becomes the declared default, and both callers pass DateTime. The
        /// .NET date format string starts empty.
        /// </summary>
        private void DeclareDateParseHandlingProp(DateParseHandling handling = DateParseHandling.DateTime)
        {
            IDTSCustomProperty dateFormat = CreatePropertySafe(CN.DateFormatString, "Input Date Format (.NET)", "", "", true);
            CreatePropertySafe(CN.DateParseHandling, "Date Parse Handling", handling, "", true).TypeConverter = typeof(DateParseHandling).AssemblyQualifiedName;
        }

        private void DeclareFloatParseHandlingProp(FloatParseHandling handling = FloatParseHandling.Double)
        {
            CreatePropertySafe(CN.FloatParseHandling, "Float Parse Handling", handling, "", true).TypeConverter = typeof(FloatParseHandling).AssemblyQualifiedName;
        }

        /// <summary>
        /// Indent and raw-output flags are not declared for CSV, ConvertFormat is declared only for
        /// XML, and Response Body On Error only when IsSource is true. LoadHttpOption reads that
        /// last flag only when an attached error output exists.
        /// </summary>
        private void CreateOutputModeProps()
        {
            if (!IsCsvMode)
            {
                CreatePropertySafe(CN.IndentOutput, "Indent Output", false, "", true);
                IDTSCustomProperty rawOutput = CreatePropertySafe(CN.EnableRawOutputMode, "Enable Raw Output Mode", false, "", true);
            }
            if (IsXmlMode)
            {
                CreatePropertySafe(CN.ConvertFormat, "Convert Format", false, "", true);
            }
            if (IsSource)
            {
                CreatePropertySafe(CN.ErrorOutputResponseBody, "Response Body On Error", false, "", true);
            }
        }

        private void CreateHttpPropsRequestOptions()
        {
            // LoadHttpOption multiplies this value by 1000 into RequestTimeoutMs, so 30 becomes
            // 30000.
            IDTSCustomProperty timeoutProp = CreatePropertySafe(CN.RequestTimeout, "Timeout [Seconds]", 0, "", true); //0=60seconds
        }

        /// <summary>
        /// File name output defaults to on and file path output to off. GetExtraColumns turns them
        /// into output columns only for FilePath and PathFromVariable access.
        /// </summary>
        private void CreateFileArchiveProps()
        {
            IDTSCustomProperty outputFilePath = CreatePropertySafe(CN.OutputFilePath, "Output File Path", false, "", true);
            IDTSCustomProperty outputFileName = CreatePropertySafe(CN.OutputFileName, "Output File Name", true, "", true);
            // Archive settings exist only outside cloud mode. ArchiveFileAfterUse builds target
            // names from the folder and naming convention, and ArchiveFile moves the files during
            // Cleanup.
            if (!isCloudMode)
            {
                IDTSCustomProperty enableArchive = CreatePropertySafe(CN.EnableArchiveFile, "Enable Archive File", false, "", true);
                IDTSCustomProperty archiveFolder = CreatePropertySafe(CN.ArchiveFolderPath, "Target Archive Folder Path", "", "", true);
                CreatePropertySafe(CN.OverwriteExistingArchiveFile, "Target Archive Folder Path", false, "", true);
                IDTSCustomProperty namingConvention = CreatePropertySafe(CN.ArchiveFileNamingConvention, "Archive File Naming Convention", "", "", true);
            }
        }

        private void CreateHttpCompressionProps()
        {
            IDTSCustomProperty compression = CreatePropertySafe(CN.SupportCompression, "Support Compression", true, "", true);
        }

        private void CreateHttpConnOptions()
        {
            // Both flags default to false; the HTTP loaders copy them to
            // IgnoreSSLCertificateErrors and AllowUnsecureSuite.
            IDTSCustomProperty ignoreSSLError = CreatePropertySafe(CN.IgnoreSSLErrors, "Ignore SSL Errors", false, "", true);
            IDTSCustomProperty allowInsecureSuites = CreatePropertySafe(CN.AllowInsecureSuites, "Allow Insecure Cipher Suites (only for .Net >= 4.7.2 )", false, "", true);
        }

        private void CreateHttpsSecurityProps()
        {
            // Enum picker for the protocol override. When the HTTP settings load, the chosen value
            // is applied through SsisHelper.SetSsl.
            SsisHelper.SetPropEditor_EnumPicker(CreatePropertySafe(CN.HttpsSecurityProtocolType, "HTTP/HTTPs Security Protocol Override", HttpsSecurityProtocolType.Default, "", true), typeof(HttpsSecurityProtocolType));
        }

        public override void PerformUpgrade(int pipelineVersion)
        {
            // The base upgrade routine receives the same declaration list used for new components.
            base.PerformUpgrade(pipelineVersion, DeclareProperties);
        }

        /// <summary>
        /// LoadHttpProxy uses these values only when no HTTP connection is available; otherwise it
        /// takes the connection's proxy. The stored password goes through SsisHelper.DecPwd when
        /// read.
        /// </summary>
        private void CreateHttpProps_ProxyProps()
        {
            IDTSCustomProperty enableProxy = CreatePropertySafe(CN.EnableProxy, "Enable Proxy", false, "", true);
            IDTSCustomProperty proxyUrl = CreatePropertySafe(CN.ProxyUrl, "Proxy Url [http://proxyip:proxyport]", "", "", true);
            IDTSCustomProperty proxyUseCreds = CreatePropertySafe(CN.ProxyUseCreds, "Use Proxy Credentials", false, "", true);
            IDTSCustomProperty proxyUser = CreatePropertySafe(CN.ProxyUser, "Proxy Username", "", "", true);
            CreatePropertySafe(CN.ProxyPassword, "Proxy Password", "", "", true);
        }

        /// <summary>
        /// Properties must be loaded first, because SetRestColumns reads FilterInfo, the access
        /// mode and the output file flags. LoadProps(false) also lets the HTTP loader attach the
        /// connection so the sample can be fetched.
        /// </summary>
        public override void ReinitializeMetaData()
        {
            base.ReinitializeMetaData();
            AlwaysUseAllVirtualInputColumns = false; //Needed when we load dynamic input and then we change HttpConnectionManager
            LoadProps(false);
            SetRestColumns();
            // Error output columns are refreshed after the regular output columns are generated.
            AddOrUpdateErrorOutputColumnsIfNeeded();
        }

        private void SetRestColumns()
        {
            // Destinations have no output to describe, so nothing is generated for them.
            if (ComponentType == ComponentType.DestinationAdapter)
                return;

            JsonFilterInfo filterInfo = FilterInfo;
            // Marks the filter as metadata-only before sampling; the same filter is then handed to
            // the column builder.
            filterInfo.MetaDataMode = true;

            // Output columns are inferred from the documents GetJsonStringList returns with a
            // limit of 100, plus the file name/path columns from GetExtraColumns.
            var cols = SsisHelper.PopulateOutputColumnsFromJson(GetJsonStringList(ref filterInfo, 100), true, GetOutput(), filterInfo, 0, null, GetExtraColumns(), this.ScanOptions);
            // In pipeline mode with pass-through enabled, output columns are generated for the
            // input, so CopyDataFromUpstreamCols has mapped targets.
            if (isPipelineMode)
            {
                if (this.OutputAllUpstreamColumns)
                {
                    GenerateUpstreamOutputColumns();
                }
            }
        }

        private void GenerateUpstreamOutputColumns()
        {
            SsisHelper.GenerateRequiredOutputColumnsForInputSync(base.ComponentMetaData, GetInput(), GetOutput());
        }

        List<IColumnInfo> GetExtraColumns()
        {
            // Forwards the instance flags loaded by LoadProps to the static overload.
            return GetExtraColumns(this.OutputFileName, this.OutputFilePath, this.AccessMode);
        }

        /// <summary>
        /// Example: both flags true with FilePath access gives [File Name, DT_WSTR 150] and [File
        /// Path, DT_WSTR 255]. DirectValue access gives an empty list, which is what pipeline
        /// transforms always get, because LoadProps fixes their mode to DirectValue.
        /// </summary>
        public static List<IColumnInfo> GetExtraColumns(bool outputFileName, bool outputFilePath, FileValueAccessMode AccessMode)
        {
            List<IColumnInfo> extraCols = new List<IColumnInfo>();
            if (outputFileName)
                if (AccessMode == FileValueAccessMode.FilePath || AccessMode == FileValueAccessMode.PathFromVariable)
                    extraCols.Add(new ColumnInfoBase(FileNameColumnName, DataType.DT_WSTR, 150, 0, null));

            if (outputFilePath)
                if (AccessMode == FileValueAccessMode.FilePath || AccessMode == FileValueAccessMode.PathFromVariable)
                    extraCols.Add(new ColumnInfoBase(FilePathColumnName, DataType.DT_WSTR, 255, 0, null));

            return extraCols;
        }

        /// <summary>
        /// Overwrites jsonFilter with the current FilterInfo and hands it back through ref. It then
        /// resolves the effective path (which changes when paging is on) and lets JsonHelper read
        /// documents up to maxRows.
        /// </summary>
        List<string> GetJsonStringList(ref JsonFilterInfo jsonFilter, int maxRows = 100)
        {
            jsonFilter = FilterInfo;
            FileValueAccessMode accessMode;
            string directPath;
            GetEffectivePath(jsonFilter, out accessMode, out directPath);

            return JsonHelper.GetJsonStringList(accessMode, directPath, DirectValue, PathVariable, ValueVariable, jsonFilter, s => FireInformation(s), (v) => ReadVariable(v), HttpRequestInfo, maxRows);
        }

        /// <summary>
        /// In XML mode, the StringDelimiters open and close markers in display text become &lt;&lt;
        /// and &gt;&gt;; other modes return the text unchanged. It is applied to labels and to the
        /// component's name, description and contact text.
        /// </summary>
        private string ReplaceWithOldPlaceHolders(string text)
        {
            if (IsXmlMode)
                return text.Replace(StringDelimiters.CurlyBracketOpen, "<<").Replace(StringDelimiters.CurlyBracketClose, ">>");

            return text;
        }

        private void CreateFileOrPathPropsDynamicInput()
        {
            SsisHelper.SetPropEditor_VariablePicker(CreatePropertySafe(CN.ValueVariable, ReplaceWithOldPlaceHolders("Variable that has document text"), "", "", true));
        }

        private void CreateAccessModeProp()
        {
            SsisHelper.SetPropEditor_EnumPicker(CreatePropertySafe(CN.AccessModePropName, ReplaceWithOldPlaceHolders("Access Mode"), FileValueAccessMode.FilePath, null, true), typeof(FileValueAccessMode));
        }

        /// <summary>
        /// Pipeline mode declares StreamRequestData instead of DirectValue, together with
        /// pass-through and empty-document options, and then returns. LoadProps reads these same
        /// names in pipeline mode.
        /// </summary>
        private void CreateDirectValueProps()
        {
            if (isPipelineMode)
            {
                SsisHelper.SetPropEditor_MultiLineEdit(CreatePropertySafe(CN.StreamRequestData, ReplaceWithOldPlaceHolders("Direct Value"), "", "", true));
                IDTSCustomProperty outputAllUpstream = CreatePropertySafe(CN.OutputAllUpstreamColumns, ReplaceWithOldPlaceHolders("Output All Upstream Columns"), false, "", true);
                // Empty-document handling defaults to SetRaw_Text. TreatEmptyDocAsQuery holds the
                // text used by the Custom choice in HandleEmptyDocument, "[Error]" by default.
                SsisHelper.SetPropEditor_EnumPicker(CreatePropertySafe(CN.TreatEmptyDocAs, ReplaceWithOldPlaceHolders("Treat Empty Document As"), EmptyInputProcessingMode.SetRaw_Text, null, true), typeof(EmptyInputProcessingMode));
                IDTSCustomProperty emptyDocText = CreatePropertySafe(CN.TreatEmptyDocAsQuery, ReplaceWithOldPlaceHolders("Treat Empty Document As"), "[Error]", null, true);
                return;
            }
            SsisHelper.SetPropEditor_MultiLineEdit(CreatePropertySafe(CN.DirectValue, ReplaceWithOldPlaceHolders("Direct Value"), "", "", true));
        }

        /// <summary>
        /// LoadFilterInfo copies Recursive and MultiPathMode to the filter, and
        /// PrimeOutput_InNonPipelineMode passes both to the file listing.
        /// </summary>
        private void CreateFileOrPathProps()
        {
            SsisHelper.SetPropEditor_MultiLineEdit(CreatePropertySafe(CN.DirectPath, ReplaceWithOldPlaceHolders("Directory/File Path or HTTP URL"), "", "", true));
            IDTSCustomProperty recursive = CreatePropertySafe(CN.Recursive, "Include Files in SubFolders", false, "", true);
            IDTSCustomProperty multiPath = CreatePropertySafe(CN.MultiPathMode, "Allow Multiple File Handling In Pipeline", false, "", true);
        }

        private void CreateContinueOnErrorProp()
        {
            // When true, PrimeOutput_InNonPipelineMode skips missing local files with a warning.
            IDTSCustomProperty prop = CreatePropertySafe(CN.ContinueOnFileNotFoundError, "Continue With Next File On Error", false, "", true);
        }

        private void CreatePathVariableProp()
        {
            SsisHelper.SetPropEditor_VariablePicker(CreatePropertySafe(CN.PathVariable, ReplaceWithOldPlaceHolders("Use Path from Variable"), "", "", true));
        }

        private void CreateCustomFormatProp()
        {
            // LoadFilterInfo parses this filter text with JsonHelper.ParseFilter to create the
            // filter object itself.
            SsisHelper.SetPropEditor_MultiLineEdit(CreatePropertySafe(CN.FormatString, ReplaceWithOldPlaceHolders("Json Path Filter"), "", "", true));
        }

        /// <summary>
        /// Shared by every mode: the blank-as-null flags, encoding, max rows, and the
        /// search/replace trio that LoadHttpOption copies onto the request.
        /// </summary>
        private void CreateCommonProps()
        {
            CreateBlankValueIsNullProps();
            CreateEncodingProps();
            CreateMaxRowsProp();
            IDTSCustomProperty customReplace = CreatePropertySafe(CN.SupportCustomReplace, ReplaceWithOldPlaceHolders("Enable Custom Search/Replace"), false, "", true);
            IDTSCustomProperty searchFor = CreatePropertySafe(CN.CustomReplaceFind, ReplaceWithOldPlaceHolders("Search For"), "", "", true);
            IDTSCustomProperty replaceWith = CreatePropertySafe(CN.CustomReplaced, ReplaceWithOldPlaceHolders("Replace With"), "", "", true);
        }

        private void CreateMaxRowsProp()
        {
            // Passed to ProcessInternal as maxRows. Its limit check applies only when maxRows > 0,
            // so 0 means no limit.
            IDTSCustomProperty maxRows = CreatePropertySafe(CN.MaxRows, ReplaceWithOldPlaceHolders("Max Rows"), 0, "", true);
        }

        private void CreateFileCompressionProp()
        {
            IDTSCustomProperty fileCompType = CreatePropertySafe(CN.FileCompressionType, ReplaceWithOldPlaceHolders("File Compression Type"), FileCompressionType.None, "", true);
        }

        private void CreateFileFormatProps()
        {
            // Array element and single-column raw output settings are not declared for CSV.
            // LoadFilterInfo still reads them in every mode with matching fallbacks.
            if (!IsCsvMode)
            {
                IDTSCustomProperty arrayTransformType = CreatePropertySafe(CN.ArrayTransformType, "Array Element Handling Type", ArrayTransformType.Blank, "", true);
                IDTSCustomProperty arrayColumnName = CreatePropertySafe(CN.ArrayTransColumnName, "Array Element Column Name Filter", "", "", true);
                IDTSCustomProperty arrayRowValue = CreatePropertySafe(CN.ArrayTransRowValue, "Array Element Value Filter", "", "", true);
                IDTSCustomProperty prop1 = CreatePropertySafe(CN.ArrayTransEnableCustomColumns, "Enable Array Custom Columns", false, "", true);
                IDTSCustomProperty prop2 = CreatePropertySafe(CN.ArrayTransCustomColumns, "Array Custom Columns Mapping", "", "", true);
                IDTSCustomProperty prop10 = CreatePropertySafe(CN.EnableRawOutputModeSingleRow, "Enable Output Eeach Row In Single Column", false, "", true); //single csv column
                IDTSCustomProperty prop11 = CreatePropertySafe(CN.RawOutputDataRowTemplate, "Output Text Format [Mustache Syntax]", "", "", true); //Can have placeholders
            }
        }

        private void CreateParentColumnProps()
        {
            // Parent column options, non-CSV only. Include Parent Columns defaults to true,
            // matching LoadFilterInfo.
            if (!IsCsvMode)
            {
                IDTSCustomProperty includeParent = CreatePropertySafe(CN.IncludeParentColumns, ReplaceWithOldPlaceHolders("Include Parent Columns"), true, "", true);
                IDTSCustomProperty includeParentWhenNull = CreatePropertySafe(CN.IncludeParentWhenChildNull, ReplaceWithOldPlaceHolders("Include Parent If Child Is Null/Blanks"), false, "", true);
                IDTSCustomProperty includeParentArray = CreatePropertySafe(CN.IncludeParentColumnsWithArrayType, ReplaceWithOldPlaceHolders("Include Parent Columns With Array Type"), false, "", true);
                CreatePropertySafe(CN.FilterForParentColumnsWithArrayType, ReplaceWithOldPlaceHolders("Filter For Parent Columns With Array Type"), "", "", true);
            }
        }

        private void CreateThrowErrorWhenNoMatchProp()
        {
            if (!IsCsvMode)
            {
                IDTSCustomProperty throwError = CreatePropertySafe(CN.ThrowErrorWhenNoMatch, ReplaceWithOldPlaceHolders("Throw Error When No Match Found"), false, "", true);
            }
        }

        private void CreateParentColumnPrefixProp()
        {
            IDTSCustomProperty prefix = CreatePropertySafe(CN.ParentColumnPrefix, ReplaceWithOldPlaceHolders("Parent Column Prefix"), ".", "", true);
        }

        private void CreateHttpHeaderProps()
        {
            // The default header text is L.Udq with the WebAPIDefaultHeaders id, the same
            // expression LoadHttpOption uses as fallback before WebUtil.ParseHeadersAsNameValue
            // splits it into name/value pairs.
            CreatePropertySafe(CN.RequestHeaders, ReplaceWithOldPlaceHolders("Request Raw Headers"), L.Udq(L.UID.WebAPIDefaultHeaders), "", true);
        }

        private void CreateHttpMethodProp()
        {
            // GET is the default method, and LoadHttpOption falls back to it too; the content type
            // in the next group defaults to UrlEncoded.
            CreatePropertySafe(CN.RequestMethod, ReplaceWithOldPlaceHolders("Method"), "GET", "", true);
        }

        private void CreateHttpContentTypeProp()
        {
            IDTSCustomProperty httpReqContentType = CreatePropertySafe(CN.RequestContentType, ReplaceWithOldPlaceHolders("Request Content-Type"), HttpRequestContentType.UrlEncoded, "", true);
        }

        private void CreateHttpNextUrlProps()
        {
            // LoadHttpPagination resolves variable placeholders in the end indicator and stop
            // indicator when loading, but stores the next/previous URL expressions as typed.
            IDTSCustomProperty nextUrl = CreatePropertySafe(CN.HttpPagingNextUrlPathOrExpr, ReplaceWithOldPlaceHolders("Next Url Attribute Or Expression"), "", "", true);
            CreatePropertySafe(CN.HttpPagingPrevUrlPathOrExpr, ReplaceWithOldPlaceHolders("Previous Url Attribute Or Expression"), "", "", true);
            IDTSCustomProperty endIndicator = CreatePropertySafe(CN.HttpPageEndIndicator, ReplaceWithOldPlaceHolders("Next Url End Indicator"), "", "", true);
            CreatePropertySafe(CN.HttpPagingStopIndicatorAttributeOrExpr, ReplaceWithOldPlaceHolders("Stop Indicator Attribute Or Expression"), "", "", true);
        }

        private void CreateHttpNextUrlSuffixProp()
        {
            CreatePropertySafe(CN.HttpPagingNextUrlSuffix, ReplaceWithOldPlaceHolders("Next Url Suffix"), "", "", true);
        }

        private void CreateHttpPagingWaitProp()
        {
            // Milliseconds to wait between pages, copied to NextUrlWaitInMs.
            IDTSCustomProperty waitMs = CreatePropertySafe(CN.HttpPagingWaitMs, ReplaceWithOldPlaceHolders("Wait Time Between Pages (ms)"), 0, "", true);
        }

        private void CreateExcludeColumnsProp()
        {
            // The default depends on the mode: setIfRawMode yields "XMLRaw" in XML mode and an
            // empty string otherwise.
            CreatePropertySafe(CN.ExcludeColumns, ReplaceWithOldPlaceHolders("Exclude Columns"), setIfRawMode(CN.ExcludeColumns, "", true), "", true);
        }

        private void CreatePropSeparatorProp()
        {
            IDTSCustomProperty separator = CreatePropertySafe(CN.PropSeparator, ReplaceWithOldPlaceHolders("Property Separator"), ".", "", true);
        }

        private void CreateLevelsToScanProp()
        {
            // 0 is the declared and loaded default for LevelsToScan.
            CreatePropertySafe(CN.LevelsToScan, ReplaceWithOldPlaceHolders("Levels To Scan"), 0, "", true);
        }

        private void CreateHttpBodyProps()
        {
            // Names a variable; in path modes, ValidateColumnOptions checks it whenever it is not
            // empty.
            IDTSCustomProperty protCookieContainer = CreatePropertySafe(CN.CookieContainer, ReplaceWithOldPlaceHolders("Cookie container / session variable to preserve authentication"), "", "", true);
        }

        private void CreateXmlModeProps()
        {
            // XML only. LoadFilterInfo trims the element list, and GetElementArray turns it into
            // the element map. The performance flag is passed to SetConvertFunction.
            IDTSCustomProperty elementsAsArray = CreatePropertySafe(CN.ElementsToTreatAsArray, ReplaceWithOldPlaceHolders("Elements To Treat As Array"), "", "", true);
            IDTSCustomProperty performanceMode = CreatePropertySafe(CN.EnablePerformanceMode, ReplaceWithOldPlaceHolders("Enable Performance Mode"), false, "", true);
        }

        private void CreateJsonFormatProp()
        {
            // The JSON format picker is declared only outside CSV mode.
            if (!IsCsvMode)
            {
                SsisHelper.SetPropEditor_EnumPicker(CreatePropertySafe(CN.JsonFormat, ReplaceWithOldPlaceHolders("Json Format"), JsonFormat.Json, "", true), typeof(JsonFormat));
            }
        }

        private void CreateHttpMultiPartProp()
        {
            CreatePropertySafe(CN.IsMultiPart, ReplaceWithOldPlaceHolders("Is Multipart/form-data"), false, "", true);
        }

        private void CreateHttpProps_AuthProps()
        {
            CreatePropertySafe(CN.EnablePreEmptiveAuthentication, "Enable PreEmptive Authentication", false, "", true);
        }

        private void CreateHttpRequestProps()
        {
            IDTSCustomProperty postData = CreatePropertySafe(CN.RequestData, ReplaceWithOldPlaceHolders("Request Body"), "", "", true); //Can have placeholders
        }

        private void CreateBlankValueIsNullProps()
        {
            CreatePropertySafe(CN.TreatBlankNumberAsNull, ReplaceWithOldPlaceHolders("Treat Blank Number as NULL"), true, "", true);
            IDTSCustomProperty treatBlankBoolAsNull = CreatePropertySafe(CN.TreatBlankBoolAsNull, ReplaceWithOldPlaceHolders("Treat Blank Boolean as NULL"), true, "", true);
            IDTSCustomProperty treatBlankDateAsNull = CreatePropertySafe(CN.TreatBlankDateAsNull, ReplaceWithOldPlaceHolders("Treat Blank Date as NULL"), true, "", true);
        }

        /// <summary>
        /// Only ExcludeColumns in XML mode gets a replaced default; every other name and mode
        /// returns value unchanged.
        /// </summary>
        object setIfRawMode(string name, object value, bool checkBoolIfRaw)
        {
            if (IsXmlMode)
            {
                if (name == CN.ExcludeColumns)
                    return "XMLRaw";
            }
            return value;
        }

        /// <summary>
        /// Public entry that adds the custom JSON column flag plus the whole path-support group.
        /// </summary>
        public void CreateJsonPathSupportProps()
        {
            IDTSCustomProperty prop = CreatePropertySafe(CN.IsJsonColumn, "Return Custom Json Columns", false, "", true);
            SetPropsForPathSupportProps();
        }

        /// <summary>
        /// Non-CSV only. Because DeclareProperties and CreatePipelineModeProps both call it, every
        /// non-CSV component gets the path filter, parent column, scan depth, exclusion, separator
        /// and array flattening properties.
        /// </summary>
        private void SetPropsForPathSupportProps()
        {
            if (!IsCsvMode)
            {
                CreateCustomFormatProp();
                CreateParentColumnProps();
                CreateParentColumnPrefixProp();
                CreateThrowErrorWhenNoMatchProp();
                CreateLevelsToScanProp();
                CreateExcludeColumnsProp();
                CreatePropSeparatorProp();
                CreateSchemaQuoteHandlingProps();
            }
        }

        private void CreateSchemaQuoteHandlingProps()
        {
            // Array flattening is off by default with a maximum of 10 items; LoadFilterInfo reads
            // MaxArrayItemsToFlatten with the same fallback.
            IDTSCustomProperty prop21 = CreatePropertySafe(CN.EnableArrayFlattening, ReplaceWithOldPlaceHolders("Enable Array Flattening"), false, "", true);
            CreatePropertySafe(CN.MaxArrayItemsToFlatten, ReplaceWithOldPlaceHolders("Max Array Size"), 10, "", true);
        }

    }
}
