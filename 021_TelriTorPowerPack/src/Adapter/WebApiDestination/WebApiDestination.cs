/*
 * Implements an SSIS destination that turns incoming rows into HTTP requests and can pass each
 * response back out as a row. Design-time code does three things: it registers the custom
 * properties, adds three input columns named after the URL, body and header properties, and
 * creates a synchronous "Response Output" with ResponseText and StatusCode columns. At run time
 * PreExecute loads the properties and finds where the response columns sit in the input buffer.
 * ProcessInput copies rows into _rows, and StepBatchRequest flushes them either as one joined
 * request (DoBatchRequest) or as one request per row, optionally in parallel groups
 * (DoNonBatchRequest). Request text comes from property templates whose column placeholders are
 * filled per row, unless an input column named after the property supplies the whole value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;
using TelriTor.Common.Web;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Properties;
using DataType = Microsoft.SqlServer.Dts.Runtime.Wrapper.DataType;

namespace TelriTor.PowerPack.Adapter.WebApiDestination
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsPipelineComponent(
        DisplayName = "ZS Web API Destination"
        , Description = "The Web API destination can be used to send data to Web API URL (e.g. Submit or POST data to REST API/SOAP or other HTTP/HTTPS endpoints)"
        , ComponentType = ComponentType.DestinationAdapter
        , UITypeName = "TelriTor.PowerPack.Adapter.WebApiDestination.WebApiDestinationUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502"
        , IconResource = "TelriTor.PowerPack.Resources.Adapter.WebApiDestination.ico"
        , CurrentVersion = 7
    )]
    public partial class WebApiDestination : PipelineComponentBase, ISupportLongErrorMessage
    {
        #region Fields / Properties

        /// <summary>
        /// The synchronous response output found in PreExecuteAfterCheck; FireBatchReqInfo and
        /// WriteParallelResponse direct rows to its ID.
        /// </summary>
        private IDTSOutput100 _resultOutput;

        /// <summary>
        /// PreExecuteAfterCheck looks up the output and its two columns by these names, so they
        /// must match what CreateOutputForNew(IDTSInput100) created.
        /// </summary>
        private const string OUTPUT_NAME = "Response Output";
        private const string OUTPUT_COL_STATUS_CODE = "StatusCode";
        private const string OUTPUT_COL_RESPONSE = "ResponseText";

        /// <summary>
        /// Indexes of ResponseText and StatusCode in the input buffer, set in PreExecuteAfterCheck.
        /// They stay -1 when no response output is found, and they are only written through when
        /// _batchMode is true.
        /// </summary>
        private int _resultBodyColPos = -1;
        private int _resultCodeColPos = -1;

        #region BatchedRequestPrefs

        /// <summary>
        /// _batchSupport selects DoBatchRequest, which sends one request for many rows;
        /// ProcessInput flushes whenever the row count reaches a multiple of _maxBatchSize.
        /// </summary>
        private bool _batchSupport;
        private int _maxBatchSize;
        /// <summary>
        /// Text wrapped around a batched body: preamble first, join text between row bodies,
        /// postamble last. Example: "[", "," and "]" with row bodies {"a":1} and {"a":2} give
        /// [{"a":1},{"a":2}].
        /// </summary>
        private string _batchRequestPreamble;
        private string _batchRequestJoinWith;
        private string _batchRequestPostamble;

        /// <summary>
        /// _itemRequestLooping is read from the SaveResponse property and makes DoNonBatchRequest
        /// send rows in parallel groups of _currBatchRequestCount. LoadProperties replaces the
        /// initializer with the BatchSize property (default 3), and Validate requires a value from
        /// 1 to 64.
        /// </summary>
        private bool _itemRequestLooping;
        private int _currBatchRequestCount = 4;
        /// <summary>
        /// Set by LoadRequestTemplates when the URL, body or header template contains the
        /// placeholder token. Each list below holds the parsed placeholders and is filled only when
        /// its flag is true.
        /// </summary>
        private bool _urlTokenPresent;
        private bool _dataTokenPresent;
        private bool _headerTokenPresent;
        private List<ColumnPlaceholder> _urlPlaceholders;
        private List<ColumnPlaceholder> _dataPlaceholders;
        private List<ColumnPlaceholder> _headerPlaceholders;

        #endregion

        /// <summary>
        /// Request info built from the properties by LoadProperties; PrepareRequestInfo hands out
        /// this shared instance unless parallel sending or placeholders call for a fresh one.
        /// </summary>
        private HttpRequestInfo _HttpRequestInfo;
        private int _currProcessInputCall;
        /// <summary>
        /// Each flag/position pair caches where an input column named after the header, body or URL
        /// property sits in a Record. GetRecordValue fills the position on first use; -1 means
        /// there is no such column, so the template and its placeholders are used instead.
        /// </summary>
        private bool _headerTokenCIPosDone;
        private int _headerTokenPos = -1;
        private bool _bodyTokenCIPosDone;
        private int _bodyTokenPos = -1;
        private bool _urlTokenCIPosDone;
        private int _urlTokenPos = -1;
        /// <summary>
        /// True when the response output is attached downstream; only then is the response read and
        /// written to the buffer.
        /// </summary>
        private bool _batchMode;
        /// <summary>
        /// Number of requests sent. It is incremented under oErrLock because in parallel mode
        /// FireBatchReqInfo runs on several threads.
        /// </summary>
        private int _requestCounter;

        #endregion

        #region Constructor & Init

        /// <summary>
        /// Passes the class name, component type and capability flags from Consts to the base
        /// class; no other state is set here.
        /// </summary>
        public WebApiDestination()
            : base(Consts.CLASSNAME, ComponentType.DestinationAdapter, Consts.SupportErrorOut, Consts.SupportConnection,
                Consts.SupportExternalMetadata, Consts.IsAsyncTransform, false)
        {
        }


        #endregion

        #region Design Time

        /// <summary>
        /// Static, so one lock object is shared by every instance of the component in the process;
        /// FireBatchReqInfo takes it around the _requestCounter increment.
        /// </summary>
        private static object oErrLock = new object();

        public override void ProvideComponentProperties()
        {
            // Passes the display text and the four builder callbacks to the base class, which
            // creates the new component's metadata with them.
            base.ProvideComponentPropertiesInternal(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CONTACT_INFO
                , new Action(CreateInputs)
                , new Action(CreateOutputs)
                , new Action(CreateCustomOutputs)
                , new Action(CreateRuntimeConnections)
            );
        }

        /// <summary>
        /// After the base input exists, this adds the three token input columns and then the
        /// response output, which needs the input's ID for SynchronousInputID.
        /// </summary>
        protected override void CreateInputs()
        {
            base.CreateInputs();
            CreateOutputForNew();
            CreateOutputDefinition();
        }

        private void CreateOutputDefinition()
        {
            IDTSInput100 input = GetInput();
            CreateOutputForNew(input);
        }

        /// <summary>
        /// Although it takes an Action, this overload runs the optional callback and then creates
        /// the default properties and every custom property with its default value.
        /// CreateCustomOutputs and UpgradeProperties call it with null.
        /// </summary>
        private void CreateOutputForNew(Action postAction)
        {
            if (postAction != null) postAction();

            base.CreateDefaultProperties();
            CreateProp_HttpUrl();
            CreateProp_HttpMethod();
            CreateProp_HttpHeaderXml();
            CreateProp_HttpData();
            CreateProp_HttpContentType();
            CreateProp_ContinueOn404();
            CreateProp_DisableExpect100Continue();
            CreateProp_IgnoreSSLError();
            CreateProp_HttpSupportCompression();
            CreateProp_SslProtocol();
            CreateProp_WaitTimeMs();
            CreateProp_OnErrorOutputResponseBody();
            CreateProp_SaveResponse();
            CreateProp_BatchRequestSupported();
            CreateProp_SaveResponseBinary();
            CreateProp_IsMultiPartUpload();
            CreateProp_EnableRequestCompression();
            CreateProp_AllowAuthRedirectToAnyDomain();
        }

        /// <summary>
        /// Rebuilds metadata, for example after Validate returns VS_NEEDSNEWMETADATA. Properties
        /// are loaded before CreateOutputForNew, so HasPlaceholders reflects the current templates
        /// when the token columns are rebuilt, and the error output columns are updated last.
        /// </summary>
        public override void ReinitializeMetaData()
        {
            base.ReinitializeMetaData();
            AlwaysUseAllVirtualInputColumns = false;
            LoadProperties();
            CreateOutputForNew();
            AddOrUpdateErrorOutputColumnsIfNeeded();
        }

        public override void PerformUpgrade(int pipelineVersion)
        {
            // UpgradeProperties re-runs property creation through CreateOutputForNew(Action)
            // during the upgrade.
            base.PerformUpgrade(pipelineVersion, new Action(UpgradeProperties));
        }

        /// <summary>
        /// Adds the token input columns only for the destination type; an instance of the transform
        /// type skips them.
        /// </summary>
        private void CreateOutputForNew()
        {
            if (ComponentType == ComponentType.Transform) return;

            CreateInputTokenColumns();
        }

        private void CreateInputTokenColumns()
        {
            IDTSInput100 input = GetInput();

            // Declares three input columns named after the URL, body and header properties. When a
            // row has a value in a column with one of these names, that value replaces the whole
            // template of the property (see GetRecordValue).
            var cols = new List<IColumnInfo>() {
                new ColumnInfoBaseGeneric(Consts.PropHttpUrl, SsisDataType.DT_WSTR, 2000, 0, null)
                , new ColumnInfoBaseGeneric(Consts.PropHttpRequestData, SsisDataType.DT_NTEXT, null)
                , new ColumnInfoBaseGeneric(Consts.PropHttpHeaderXml, SsisDataType.DT_WSTR, 2000, 0, null)
            };
            SsisHelper.PopulateInputColumns(input, cols, false, true, false, false);
            SyncExternalMetadataColumns(input);

            // Dynamic placeholder - columns
            if (HasPlaceholders)
            {
                // HashSet.Add returns true for a new item, so all three flags are true here. The
                // set is passed to UseColumns as the required column names, together with the
                // concatenated body, URL and header text that carries the placeholders.
                HashSet<string> candidates = new HashSet<string>();
                bool colRequiredUrl = candidates.Add(Consts.PropHttpUrl);
                bool colRequiredData = candidates.Add(Consts.PropHttpRequestData);
                bool colRequiredHeader = candidates.Add(Consts.PropHttpHeaderXml);

                HashSet<string> requiredCols = candidates;
                CManagedComponentWrapper cmw = ComponentMetaData.Instantiate();
                Dictionary<int, int> useCols = SsisHelper.UseColumns(ComponentMetaData, cmw, HttpRequestData + HttpRequestUrl + HttpRequestInfo.GetRequestHeadersRaw(WebUtil.DefaultKeyValDelimiter), true, requiredCols);
            }
        }

        /// <summary>
        /// Keeps only the external metadata columns named after the URL, body or header properties
        /// and removes every other one. IDs are collected first and deleted after the loop, so the
        /// collection isn't changed while it is being enumerated. addCol ends up reflecting only
        /// the last matching column seen; when that column isn't the header column, or when nothing
        /// matches, a new 2000-character DT_WSTR column is added.
        /// </summary>
        private static void SyncExternalMetadataColumns(IDTSInput100 input)
        {
            HashSet<int> toDelete = new HashSet<int>();

            bool addCol = false;
            foreach (IDTSExternalMetadataColumn100 col in input.ExternalMetadataColumnCollection)
            {
                if (col.Name == Consts.PropHttpRequestData || col.Name == Consts.PropHttpUrl || col.Name == Consts.PropHttpHeaderXml)
                {
                   addCol = col.Name == Consts.PropHttpHeaderXml;
                   continue;
                }
                toDelete.Add(col.ID);
            }

            if (!addCol)
            {
                IDTSExternalMetadataColumn100 col2 = input.ExternalMetadataColumnCollection.New();
                col2.DataType = DataType.DT_WSTR;
                col2.Length = 2000;
            }

            foreach (int id in toDelete)
            {
                input.ExternalMetadataColumnCollection.RemoveObjectByID(id);
            }
        }

        #endregion

        #region Run-Time

        protected void CreateRuntimeConnections()
        {
          // Creates the runtime connection slot that AcquireConnections later fills, keyed by
          // Consts.WebConnectionKey.
          base.CreateRuntimeConnections(true, Consts.WebConnectionKey, Resources.Strings.ConnNameProp);
        }

        private IHttpConnection BasicConnection
        {
            // A direct cast, so a connection of another type throws InvalidCastException here,
            // whereas GetWebConnection uses as and returns null instead.
            get { return (IHttpConnection)m_connection; }
        }

        #region Create Design-Time Properties

        /// <summary>
        /// Each CreateProp_ method registers one or more custom properties with a default value.
        /// LoadProperties reads them back with its own copy of each default, so a default changed
        /// in one place should be changed in the other.
        /// </summary>
        private void CreateProp_HttpMethod()
        {
            IDTSCustomProperty100 prop = CreatePropertySafe(Consts.PropHttpMethod
                , Resources.Strings.PropHttpMethod
                , Consts.DefaultHttpMethodValue
                , "", true);
        }

        private void CreateProp_HttpUrl()
        {
            IDTSCustomProperty100 prop = CreatePropertySafe(Consts.PropHttpUrl
                , Resources.Strings.PropHttpUrl
                , ""
                , "", true);
        }

        private void CreateProp_ContinueOn404()
        {
            IDTSCustomProperty100 prop = CreatePropertySafe(Consts.PropContinueOn404
                , Resources.Strings.PropContinueOn404
                , false
                , "", true);
        }

        private void CreateProp_DisableExpect100Continue()
        {
            IDTSCustomProperty100 prop = CreatePropertySafe(Consts.PropDisableExpect100Continue
                , Resources.Strings.PropDisableExpect100Continue
                , false
                , "", true);
        }


        private void CreateProp_IgnoreSSLError()
        {
            // Registers two independent flags, both false by default; LoadProperties copies them
            // into the request info.
            CreatePropertySafe(Consts.PropIgnoreSSLCertificateErrors
                , Resources.Strings.PropIgnoreSSLCertificateErrors
                , false
                , "", true);
            CreatePropertySafe(Consts.PropAllowUnsecureSuite
                , Resources.Strings.PropAllowUnsecureSuite
                , false
                , "", true);
        }

        private void CreateProp_SaveResponse()
        {
            // Besides the SaveResponse flag, which is read as _itemRequestLooping, this also
            // creates BatchSize with default 3, the size of each parallel group.
            IDTSCustomProperty100 prop = CreatePropertySafe(Consts.PropSaveResponse
                , Resources.Strings.PropSaveResponse
                , false
                , "", true);
            IDTSCustomProperty100 prop1 = CreatePropertySafe(Consts.PropBatchSize
                , Resources.Strings.PropBatchSize
                , 3
                , "", true);
        }

        private void CreateProp_BatchRequestSupported()
        {
            // Batch-mode properties: the on/off flag, preamble, postamble, the maximum number of
            // rows per request (100) and the join text. Validate checks the three text properties
            // only when batching is on.
            IDTSCustomProperty100 prop = CreatePropertySafe(Consts.PropBatchRequestSupported
                , Resources.Strings.PropBatchRequestSupported
                , false
                , "", true);
            IDTSCustomProperty100 preamble = CreatePropertySafe(Consts.PropBatchRequestPreamble
                , Resources.Strings.PropBatchRequestPreamble
                , ""
                , "", true);
            IDTSCustomProperty100 postamble = CreatePropertySafe(Consts.PropBatchRequestPostamble
                , Resources.Strings.PropBatchRequestPostamble
                , ""
                , "", true);
            IDTSCustomProperty100 prop1 = CreatePropertySafe(Consts.PropMaximumBatchRequestSize
                , Resources.Strings.PropMaximumBatchRequestSize
                , 100
                , "", true);
            IDTSCustomProperty100 prop2 = CreatePropertySafe(Consts.PropBatchRequestJoinWith
                , Resources.Strings.PropBatchRequestJoinWith
                , ""
                , "", true);
        }

        private void CreateProp_HttpData()
        {
            // Body template, edited with a multi-line editor; it may contain column placeholders.
            SsisHelper.SetPropEditor_MultiLineEdit(
                CreatePropertySafe(Consts.PropHttpRequestData
                    , Resources.Strings.PropDesc_HttpData
                    , ""
                    , "", true));
        }

        private void CreateProp_OnErrorOutputResponseBody()
        {
          IDTSCustomProperty100 prop = CreatePropertySafe(Consts.PropOnErrorOutputResponseBody
            , Resources.Strings.PropOnErrorOutputResponseBody
            , false
            , "", true);
        }

        private void CreateProp_HttpSupportCompression()
        {
            IDTSCustomProperty100 prop = CreatePropertySafe(Consts.PropSupportCompression
                , Resources.Strings.PropSupportCompression
                , true
                , "", true);
        }

        private void CreateProp_HttpHeaderXml()
        {
            // The header template defaults to a resource string and may hold placeholders;
            // LoadRequestTemplates HTML-decodes it before scanning for them.
            SsisHelper.SetPropEditor_MultiLineEdit(
                CreatePropertySafe(
                    Consts.PropHttpHeaderXml
                    , Resources.Strings.PropDesc_HttpHeaders
                    , Resources.Strings.DefaultHttpDataToScan
                    , "", true));
        }

        private void CreateProp_HttpContentType()
        {
            CreatePropertySafe(
                Consts.PropHttpContentType
                , String.Format("{0}(If Needed)", Resources.Strings.PropDesc_HttpContentType)
                , default(HttpRequestContentType)
                , "", true);
        }

        private void CreateProp_SslProtocol()
        {
            IDTSCustomProperty100 prop = CreatePropertySafe(Consts.PropSslProtocol
                , Resources.Strings.PropSslProtocol
                , HttpsSecurityProtocolType.Default
                , "", true);
        }

        private void CreateProp_EnableRequestCompression()
        {
            IDTSCustomProperty100 prop = CreatePropertySafe(Consts.PropEnableRequestCompression
                , Resources.Strings.PropEnableRequestCompression
                , false
                , "", true);
        }

        private void CreateProp_IsMultiPartUpload()
        {
            // Two flags for multipart uploads, both false by default and copied into the request
            // info by CreateRequestInfo.
            IDTSCustomProperty100 prop = CreatePropertySafe(Consts.PropMultiPartUpload
                , "Is Multipart/Form Data Upload(File Upload)?"
                , false
                , "", true);
            IDTSCustomProperty100 postamble = CreatePropertySafe(Consts.PropAddMultiPartPostamble
                , "Is Multipart/Form Data Append End Marker?"
                , false
                , "", true);
        }

        private void CreateProp_AllowAuthRedirectToAnyDomain()
        {
            IDTSCustomProperty100 prop = CreatePropertySafe(Consts.PropAllowAuthRedirectToAnyDomain
                , Resources.Strings.PropAllowAuthRedirectToAnyDomain
                , false
                , "", true);
        }

        private void CreateProp_WaitTimeMs()
        {
            // Wait time in milliseconds, 0 by default, copied into every request info that
            // CreateRequestInfo builds.
            CreatePropertySafe(Consts.PropWaitTimeMs
                , Resources.Strings.PropWaitTimeMs
                , 0,
                "", true);
        }

        private void CreateProp_SaveResponseBinary()
        {
            IDTSCustomProperty100 prop = CreatePropertySafe(Consts.PropSaveResponseBinary
                , Resources.Strings.PropSaveResponseBinary
                , false
                , "", true);
        }
        #endregion

        /// <summary>
        /// Creates the response output as synchronous with the input, so its columns are added to
        /// the input buffer. ExclusionGroup 1 means a row reaches this output only when DirectRow
        /// sends it there, which FireBatchReqInfo and WriteParallelResponse do. ResponseText is
        /// DT_NTEXT and StatusCode is DT_I4.
        /// </summary>
        protected void CreateOutputForNew(IDTSInput100 input)
        {
            IDTSOutput100 output = ComponentMetaData.OutputCollection.New();
            output.Name = OUTPUT_NAME;
            output.ExternalMetadataColumnCollection.IsUsed = false;
            output.SynchronousInputID = input.ID;
            output.ExclusionGroup = 1;

            IDTSOutputColumn100 resCol = output.OutputColumnCollection.New();
            resCol.Name = OUTPUT_COL_RESPONSE;
            SsisHelper.SetDataTypeForOutputColumn(resCol, DataType.DT_NTEXT, 0, 0, 0, 0);

            IDTSOutputColumn100 codeCol = output.OutputColumnCollection.New();
            codeCol.Name = OUTPUT_COL_STATUS_CODE;
            SsisHelper.SetDataTypeForOutputColumn(codeCol, DataType.DT_I4, 0, 0, 0, 0);
        }


        public override void PreExecute()
        {
            // Checks the license through the base class before any run-time setup.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.PowerPack, LicenseType.SharedAdapter, LicenseType.None, EditionCaptions.PowerPackEdition), LicenseType.None, false);
            PreExecuteAfterCheck();
        }

        /// <summary>
        /// The order matters: base setup and ResetData run first, then input column info, then
        /// properties, then the response output lookup. _batchMode becomes true only if the output
        /// named OUTPUT_NAME is attached. The column positions are looked up in the input buffer by
        /// lineage ID because the output is synchronous.
        /// </summary>
        private void PreExecuteAfterCheck()
        {
            base.PreExecute();
            ResetData();
            LoadInputOutputColumns();
            LoadProperties();

            if (ComponentType == ComponentType.DestinationAdapter)
            {
                IDTSInput100 input = GetInput();
                foreach (IDTSOutput100 output in ComponentMetaData.OutputCollection)
                {
                    if (output.IsErrorOut) continue;
                    if (output.Name != OUTPUT_NAME) continue;

                    _batchMode = output.IsAttached;

                    _resultOutput = output;

                    _resultBodyColPos = BufferManager.FindColumnByLineageID(input.Buffer, _resultOutput.OutputColumnCollection[OUTPUT_COL_RESPONSE].LineageID);
                    _resultCodeColPos = BufferManager.FindColumnByLineageID(input.Buffer, _resultOutput.OutputColumnCollection[OUTPUT_COL_STATUS_CODE].LineageID);
                }
            }

        }

        /// <summary>
        /// True if any template carries the placeholder token. In that case PrepareRequestInfo
        /// builds a fresh request info per request, and CreateInputTokenColumns calls UseColumns.
        /// </summary>
        private bool HasPlaceholders
        {
            get 
            { 
                return _urlTokenPresent || _dataTokenPresent || _headerTokenPresent;
            }
        }

        /// <summary>
        /// Reads every custom property into fields. The templates go first, so the placeholder
        /// flags are current, and then HttpRequestInfo is rebuilt with CreateRequestInfo.
        /// </summary>
        private void LoadProperties()
        {
            LoadCommonProperties();
            LoadRequestTemplates();

            HttpRequestMethod = GetProperty(Consts.PropHttpMethod, Consts.DefaultHttpMethodValue, true);
            HttpRequestContentType = GetProperty<HttpRequestContentType>(Consts.PropHttpContentType, default(HttpRequestContentType));
            ContinueOn404 = GetProperty(Consts.PropContinueOn404, false);
            DisableExpect100Continue = GetProperty(Consts.PropDisableExpect100Continue, false);
            _itemRequestLooping = GetProperty(Consts.PropSaveResponse, false);
            _currBatchRequestCount = GetProperty(Consts.PropBatchSize, 3);
            _batchSupport = GetProperty(Consts.PropBatchRequestSupported, false);
            _maxBatchSize = GetProperty(Consts.PropMaximumBatchRequestSize, 100);
            _batchRequestPreamble = GetProperty(Consts.PropBatchRequestPreamble, "", true);
            _batchRequestPostamble = GetProperty(Consts.PropBatchRequestPostamble, "", true);
            _batchRequestJoinWith = DataHelper.ReplaceSap(GetProperty(Consts.PropBatchRequestJoinWith, "", true));
            IgnoreSSLCertificateErrors = GetProperty(Consts.PropIgnoreSSLCertificateErrors, false);
            AllowUnsecureSuite = GetProperty(Consts.PropAllowUnsecureSuite, false);
            SupportCompression = GetProperty(Consts.PropSupportCompression, true);
            SslVer = GetProperty<HttpsSecurityProtocolType>(Consts.PropSslProtocol, HttpsSecurityProtocolType.Default);
            OnErrorOutputResponseBody = GetProperty(Consts.PropOnErrorOutputResponseBody, false);

            HttpRequestInfo = CreateRequestInfo();
            HttpRequestInfo.OnErrorOutputResponseBody = OnErrorOutputResponseBody;
            HttpRequestInfo.SaveContentAsBinary = GetProperty(Consts.PropSaveResponseBinary, false);
            IsMultiPartUpload = GetProperty(Consts.PropMultiPartUpload, false);
            EnableRequestCompression = GetProperty(Consts.PropEnableRequestCompression, false);
            AddMultiPartPostamble = GetProperty(Consts.PropAddMultiPartPostamble, false);
            MultiPartBoundary = GetProperty<string>(Consts.PropMultiPartBoundary, "");
            AllowAuthRedirectToAnyDomain = GetProperty(Consts.PropAllowAuthRedirectToAnyDomain, false);
        }

        private void LoadRequestTemplates()
        {
            // Reads the URL, header and body templates and records which ones contain the
            // placeholder token; the same token constant is checked for all three. Placeholder
            // lists are parsed only for templates that contain the token and stay unset otherwise.
            // The getter methods read a list only when its flag is set.
            HttpRequestUrl = GetProperty(Consts.PropHttpUrl, "", true);
            _urlTokenPresent = HttpRequestUrl.Contains(Consts.PLACEHOLDER_URLTOKEN);

            HttpHeadersXmlStr = GetProperty(Consts.PropHttpHeaderXml, Resources.Strings.DefaultHttpDataToScan, true);

            string tmpHttpHeaders = "";
            if (!string.IsNullOrEmpty(HttpHeadersXmlStr))
            {
                // Decoded first, so the token check and placeholder parsing run on the decoded
                // header text rather than the stored text.
                tmpHttpHeaders = WebUtil.HtmlDecode(HttpHeadersXmlStr, false);
                _headerTokenPresent = tmpHttpHeaders.Contains(Consts.PLACEHOLDER_URLTOKEN);
            }

            HttpRequestData = GetProperty(Consts.PropHttpRequestData, "", true);
            _dataTokenPresent = HttpRequestData.Contains(Consts.PLACEHOLDER_URLTOKEN);

            if (_urlTokenPresent)
                _urlPlaceholders = StringHelper.GetColumnPlaceholderList(HttpRequestUrl);

            if (_dataTokenPresent)
                _dataPlaceholders = StringHelper.GetColumnPlaceholderList(HttpRequestData);

            if (_headerTokenPresent)
                _headerPlaceholders = StringHelper.GetColumnPlaceholderList(tmpHttpHeaders);
        }

        #region Access Design-Time Props

        /// <summary>
        /// Builds a new request info from the loaded fields. Headers are parsed from the header
        /// template, and the connection comes from GetWebConnection, which may acquire it. The
        /// callbacks for variables, logging and the security protocol point back at this component.
        /// </summary>
        private HttpRequestInfo CreateRequestInfo()
        {
            HttpRequestInfo req = new HttpRequestInfo()
            {
                RequestUrl = HttpRequestUrl,
                ContineOn404Error = ContinueOn404,
                DisableExpect100Continue = DisableExpect100Continue,
                RequestData = HttpRequestData,
                RequestContentTypeCode = HttpRequestContentType,
                RequestMethod = HttpRequestMethod
            };

            req.RequestHeaders = WebUtil.ParseHeadersAsNameValue(HttpHeadersXmlStr);

            req.WaitTimeMs = GetProperty(Consts.PropWaitTimeMs, 0);
            req.Logger = (ILogger)this;
            req.HttpConnection = GetWebConnection();
            req.IgnoreSSLCertificateErrors = IgnoreSSLCertificateErrors;
            req.AllowUnsecureSuite = AllowUnsecureSuite;
            req.SupportCompression = SupportCompression;
            req.ReadVariableFunc = ReadVariable;
            req.SecurityProtocolSetter = SetSecurityProtocol;
            req.OverrideConnectionUrl = true;
            req.IsMultiPart = IsMultiPartUpload;
            req.EnableRequestCompression = EnableRequestCompression;
            req.AddMultiPartPostamble = AddMultiPartPostamble;
            req.MultiPartBoundary = MultiPartBoundary;
            req.AllowAuthRedirectToAnyDomain = AllowAuthRedirectToAnyDomain;
            req.OnErrorOutputResponseBody = OnErrorOutputResponseBody;
            SsisHelper.SetSsl(req, SslVer);

            return req;
        }

        private HttpRequestContentType HttpRequestContentType { get; set; }
        private string HttpRequestMethod { get; set; }
        private string HttpRequestUrl { get; set; }
        private bool ContinueOn404 { get; set; }
        private bool DisableExpect100Continue { get; set; }
        private string HttpRequestData { get; set; }
        private string HttpHeadersXmlStr { get; set; }
        private HttpsSecurityProtocolType SslVer { get; set; }
        private bool SupportCompression { get; set; }
        private bool IgnoreSSLCertificateErrors { get; set; }
        private bool AllowUnsecureSuite { get; set; }
        private bool IsMultiPartUpload { get; set; }
        private bool EnableRequestCompression { get; set; }
        private bool AddMultiPartPostamble { get; set; }
        private string MultiPartBoundary { get; set; }
        private bool AllowAuthRedirectToAnyDomain { get; set; }

        #endregion

        public override void AcquireConnections(object transaction)
        {
            // Acquires only when a runtime connection is defined; with none, nothing is acquired
            // here.
            if (ComponentMetaData.RuntimeConnectionCollection.Count > 0)
            {
                base.AcquireConnectionsInternal<ConnectionPropBag>(transaction);
            }
        }

        public override void ReleaseConnections()
        {
            base.ReleaseConnectionsInternal();
        }

        /// <summary>
        /// Acquires the connection on first use. It returns null when no connection is available or
        /// when the connection isn't an IHttpConnection.
        /// </summary>
        private IHttpConnection GetWebConnection()
        {
            if (m_connection == null)
                AcquireConnections(null);

            return m_connection as IHttpConnection;
        }

        private HttpRequestInfo HttpRequestInfo
        {
            get { return _HttpRequestInfo; }
            set { _HttpRequestInfo = value; }
        }

        #region ProcessInput

        /// <summary>
        /// Copies every row of the buffer into a Record and decides when to flush. Batch mode
        /// flushes every _maxBatchSize rows, parallel mode every _currBatchRequestCount rows, and
        /// otherwise every single row. Rows still held when the buffer ends are flushed once more
        /// after the loop.
        /// </summary>
        public override void ProcessInput(int inputID, PipelineBuffer buffer)
        {
            _currProcessInputCall++;
            base.PreCacheForPrimeInput(inputID, buffer);

            bool errorRowDirected = false;

            if (_rows == null)
                _rows = new List<Record>();

            while (buffer.NextRow())
            {
                try
                {
                    List<object> values = new List<object>();

                    Record record = new Record(FirstInputColInfos, values);

                    foreach (IColumnInfo ci in FirstInputColInfos)
                    {
                        ColumnInfoBase columnInfo = (ColumnInfoBase)ci;

                        object data = null;
                        data = SsisHelper.GetValueFromBuffer(columnInfo.DataType, columnInfo.BufferColumnIndex, Buffer);

                        values.Add(data);
                    }

                    _rows.Add(record);
                    _rowIdx++;

                    if (_batchSupport)
                    {
                        // Example: with _maxBatchSize 100 and 250 rows counted from zero, flushes
                        // happen at rows 100 and 200, and the last 50 rows are sent by the final
                        // flush below.
                        if (_rowIdx % _maxBatchSize == 0)
                            StepBatchRequest(buffer, false);
                    }
                    else if (_itemRequestLooping)
                    {
                        if (_rowIdx % _currBatchRequestCount == 0)
                            StepBatchRequest(buffer, false);
                    }
                    else
                    {
                        StepBatchRequest(buffer, false);
                    }
                }
                catch (Exception warn)
                {
                    // A failing row goes to error handling and the loop continues with the next
                    // row; the result is kept in errorRowDirected and passed to the next call.
                    errorRowDirected = RedirectErrorRowsIfNeeded(0, errorRowDirected, true, warn, false, false);
                }
            }

            // Flushes the rows left over after the last NextRow, with processOnlyRemaining set so
            // the buffer is rewound from its end.
            if (_rows.Count > 0)
            {
                try
                {
                    StepBatchRequest(buffer, true);
                }
                catch (Exception warn)
                {
                    errorRowDirected = RedirectErrorRowsIfNeeded(0, errorRowDirected, true, warn, true, false);
                }
            }
        }

        private void StepBatchRequest(PipelineBuffer buffer, bool processOnlyRemaining = false)
        {
            // Rewinds the buffer to the first held row so the request code can walk the same rows
            // with NextRow and write responses to them, then sends the rows. _rows is cleared in
            // finally, so a failed batch is never resent with the next one.
            if (_rows.Count <= 0)
                return;


            int currRow;

            if (processOnlyRemaining)
                currRow = -1;

            else
                currRow = buffer.CurrentRow; //How far we loaded into buffer

            try
            {
                // Final flush: RowCount 250 with 50 held rows starts at row 200. Mid-buffer:
                // CurrentRow 99 with 100 held rows rewinds to row 0 and returns to 99 afterwards.
                if (processOnlyRemaining)
                    buffer.CurrentRow = buffer.RowCount - _rows.Count;
                else
                    buffer.CurrentRow = buffer.CurrentRow - (_rows.Count - 1); //set buffer pointer to start of respective batch

                if (_batchSupport)
                {
                    DoBatchRequest(processOnlyRemaining);
                }
                else
                {
                    DoNonBatchRequest(processOnlyRemaining);
                }
            }
            finally
            {
                // currRow is -1 on the final flush, so the position is left where sending ended.
                if (currRow >= 0)
                    Buffer.CurrentRow = currRow;

                _rows.Clear(); //Consume batch - Important

            }

        }

        /// <summary>
        /// Builds one body from all held rows: the preamble, then each non-empty row body with the
        /// join text before every body after row 0's, then the postamble. The URL and headers come
        /// from the last row only. The buffer advances with every row except the last, so it ends
        /// on the batch's final row, and that row receives the response if one is written.
        /// </summary>
        private void DoBatchRequest(bool isLastBatch)
        {
            bool errorRowDirected = false;

            //Store row object as we will need it for url and headers of the batch
            Record lastRow = null;

            StringBuilder sb = new StringBuilder();

            if (!string.IsNullOrEmpty(_batchRequestPreamble))
                sb.Append(_batchRequestPreamble);

            HttpRequestInfo tmpRI = PrepareRequestInfo();

            int counter = 0;

            // Loop all rows in batch and prepare batch request body from the body of each row
            while (counter < _rows.Count)
            {
                Record row = _rows[counter];
                lastRow = row;
                string result = GetDataFromPlaceholders(row, tmpRI);
                
                if (!string.IsNullOrEmpty(result))
                {
                    if (counter > 0 && !string.IsNullOrEmpty(_batchRequestJoinWith))
                       sb.Append(_batchRequestJoinWith);

                    sb.Append(result);
                }

                if (counter < _rows.Count - 1)
                    Buffer.NextRow();

                counter++;
            }

            // lastRow is null only when _rows is empty, which StepBatchRequest already rules out.
            if (lastRow != null)
            {
                if (!string.IsNullOrEmpty(_batchRequestPostamble))
                    sb.Append(_batchRequestPostamble);

                try
                {
                    string url = GetUrlFromPlaceholders(lastRow, tmpRI);
                    string headers = "";
                    // Called for its side effect: it fills the _headerTokenPos cache, so the test
                    // below can see whether a header column exists even when no template has
                    // placeholders.
                    GetRecordValue(lastRow, ref _headerTokenCIPosDone, ref _headerTokenPos, Consts.PropHttpHeaderXml, null);

                    if (HasPlaceholders || _headerTokenPos >= 0)
                    {
                        headers = GetHeadersFromPlaceholders(lastRow, tmpRI);
                    }

                    FireBatchReqInfo(url, sb.ToString(), headers, tmpRI);
                }
                catch (Exception warn)
                {
                    // An exception from building or sending the whole batch is passed to
                    // RedirectErrorRowsIfNeeded once.
                    errorRowDirected = RedirectErrorRowsIfNeeded(0, errorRowDirected, true, warn, isLastBatch, false);
                }
            }
        }

        /// <summary>
        /// Returns the value of the column named placeHolder, or defaultValue when no such column
        /// exists. The index is looked up once per cache pair and reused for every later record,
        /// which assumes that all records share one column layout. A non-string value gives null
        /// through the as cast.
        /// </summary>
        private static string GetRecordValue(Record rec, ref bool isFilled, ref int kolPos, string placeHolder, string defaultValue)
        {
            Predicate<IColumnInfo> match = delegate(IColumnInfo item) { return item.Name == placeHolder; };

            if (!isFilled )
            {
                kolPos = rec.Columns.FindIndex(match);
                isFilled = true;
            }

            string result;

            if (kolPos < 0)
            {
                result = defaultValue;
            }
            else
            {
                result = ((List<object>)rec.Values)[kolPos] as string;
            }
            

            return result;
        }

        private string GetUrlFromPlaceholders(Record rec, HttpRequestInfo ri1)
        {
            // Starts from the URL column value, or from the template when there is no such column.
            // Placeholders are replaced only when the template has the token and no URL column
            // exists. Each placeholder's text is replaced by the value of the column it names, and
            // a placeholder naming a missing column throws, so the error reaches the caller's
            // error handling.
            string url = GetRecordValue(rec, ref _urlTokenCIPosDone, ref _urlTokenPos, Consts.PropHttpUrl, ri1.RequestUrl);

            if (_urlTokenPresent && _urlTokenPos < 0)
            {
                foreach (ColumnPlaceholder urlPlaceholderItem in _urlPlaceholders)
                {
                    ColumnPlaceholder ncol = urlPlaceholderItem;

                    int kolPos = rec.Columns.FindIndex(item => item.Name == ncol.Name);

                    if (kolPos < 0)
                        throw new Exception("Error: Invalid placeholder found in URL Property. The placeholder '" + urlPlaceholderItem.Text + "' is not found in input columns.");

                    url = ReplaceParameterPlaceHolder(urlPlaceholderItem, ((List<object>)rec.Values)[kolPos], url);
                }
            }
            return url;
        }

        private string GetDataFromPlaceholders(Record rec, HttpRequestInfo ri)
        {
            // Same steps for the body: a body column wins; otherwise the template's placeholders
            // are filled from this record's columns.
            string body = GetRecordValue(rec, ref _bodyTokenCIPosDone, ref _bodyTokenPos, Consts.PropHttpRequestData, ri.RequestData);

            if (_dataTokenPresent && _bodyTokenPos < 0)
            {
                foreach (ColumnPlaceholder dataPlaceholderItem in _dataPlaceholders)
                {
                    ColumnPlaceholder ncol = dataPlaceholderItem; 

                    int kolPos = rec.Columns.FindIndex(item => item.Name == ncol.Name);

                    if (kolPos < 0)
                        throw new Exception("Error: Invalid placeholder found in Data Property. The placeholder '" + dataPlaceholderItem.Text + "' is not found in input columns.");

                    body = ReplaceParameterPlaceHolder(dataPlaceholderItem, ((List<object>)rec.Values)[kolPos], body);
                }
            }
            return body;
        }

        private string GetHeadersFromPlaceholders(Record rec, HttpRequestInfo ri)
        {
            // Same steps for headers. The fallback is the request info's headers rendered back to
            // raw text with the default key-value delimiter, and a missing column is reported
            // against the Parameters property.
            string headers = GetRecordValue(rec, ref _headerTokenCIPosDone, ref _headerTokenPos, Consts.PropHttpHeaderXml, ri.GetRequestHeadersRaw(WebUtil.DefaultKeyValDelimiter));

            if (_headerTokenPresent && _headerTokenPos < 0)
            {
                foreach (ColumnPlaceholder headerPlaceholderItem in _headerPlaceholders)
                {
                    ColumnPlaceholder ncol = headerPlaceholderItem;
                    int kolPos = rec.Columns.FindIndex(item => item.Name == ncol.Name);

                    if (kolPos < 0)
                        throw new Exception("Error: Invalid placeholder found in Parameters Property. The placeholder '" + headerPlaceholderItem.Text + "' is not found in input columns.");

                    headers = ReplaceParameterPlaceHolder(headerPlaceholderItem, ((List<object>)rec.Values)[kolPos], headers);
                }
            }

            return headers;
        }

        private string ReplaceParameterPlaceHolder(ColumnPlaceholder col, object value, string data)
        {
            // replacement starts as the value's safe string, with an empty default, and
            // ApplyPlaceholderFormat may change it through the ref argument. String.Replace swaps
            // every occurrence of the placeholder text, so a placeholder used twice gets the same
            // value in both places.
            string replacement = CommonUtil.GetSafeString(value, "");

            string otp=StringHelper.ApplyPlaceholderFormat(col.Arg, col.Name, col.Text, value, ref replacement, null, col.Parameters);

            return data.Replace(col.Text, replacement);
        }

        private void DoNonBatchRequest(bool isLastBatch)
        {
            // Sends one request per held row. Without parallel mode each row is sent in turn and
            // the buffer is advanced, so responses land on the right row. In parallel mode
            // requests run in groups of _currBatchRequestCount through ThreadHelper.SpawnAndWait;
            // for example, 7 rows with a group size of 3 run as 3, 3 and 1. The responses stay on
            // each record's request info and are written afterwards through
            // ProcessRecordsWithErrRedirect and WriteParallelResponse.
            List<Action> actions = new List<Action>();

            for (int i = 0; i < _rows.Count; i++)
            {
                Record rec = _rows[i];

                if (_itemRequestLooping)
                {
                    // rec is declared inside the loop, so each lambda captures its own record
                    // rather than the last one.
                    actions.Add(() => StepNonBatchRequest(isLastBatch, rec));

                    if (actions.Count >= _currBatchRequestCount)
                    {
                        ThreadHelper.SpawnAndWait(actions);
                        actions.Clear();
                    }
                }
                else
                {
                    StepNonBatchRequest(isLastBatch, rec);
                }

                // Skipped in parallel mode, where no row is written while requests are being sent.
                if (!_itemRequestLooping)
                    Buffer.NextRow();
            }

            if (_itemRequestLooping)
            {
                if (actions.Count > 0)
                    ThreadHelper.SpawnAndWait(actions);

                ProcessRecordsWithErrRedirect(0, false, false, null, isLastBatch, true, rec => WriteParallelResponse(rec, isLastBatch), false);
            }
        }

        private void StepNonBatchRequest(bool isLastBatch, Record aRec)
        {
            // Sends one row. The request info is stored in the record's Tag so
            // WriteParallelResponse can read the response later. On failure, parallel mode records
            // the row as bad with _errorHandlingOptions, while sequential mode hands the error to
            // RedirectErrorRowsIfNeeded at once.
            bool errorRowDirected = false;

            try
            {
                HttpRequestInfo tmpRI = PrepareRequestInfo();
                aRec.Tag = tmpRI;
                FireBatchReqInfo(GetUrlFromPlaceholders(aRec, tmpRI), GetDataFromPlaceholders(aRec, tmpRI), GetHeadersFromPlaceholders(aRec, tmpRI), tmpRI);
            }
            catch (Exception warn)
            {
                if (_itemRequestLooping)
                {
                    _errorHandlingOptions.AddBadRow(aRec, warn);
                }
                else
                {
                    errorRowDirected = RedirectErrorRowsIfNeeded(0, errorRowDirected, true, warn, isLastBatch, false);
                }
            }
        }

        private void FireBatchReqInfo(string url, string postData, string headers, HttpRequestInfo aReqInfo)
        {
            // Sets the URL and body on the request info and replaces its headers only when the
            // headers text is non-empty, then sends the request and logs the timing. When the
            // response output is attached, the response is read: parallel mode keeps the text on
            // the request info, while otherwise the body and status code go into the current
            // buffer row, which is then directed to the response output. The response is closed at
            // the end whether or not it was read.
            aReqInfo.RequestUrl = url;
            aReqInfo.RequestData = postData;

            if (!string.IsNullOrEmpty(headers))
                aReqInfo.SetRequestHeadersRaw(headers, WebUtil.DefaultKeyValDelimiter, false, false);

            lock (oErrLock)
            {
                _requestCounter++;
            }

           
            // Used only for the log line: an empty URL falls back to the connection's URL when the
            // connection exposes one through ISupportUrl.
            string tmpUrl = url;
            if (string.IsNullOrEmpty(tmpUrl))
            {
              ISupportUrl supportUrlAlready = aReqInfo.HttpConnection as ISupportUrl;
              if (supportUrlAlready != null)
              {
                tmpUrl = supportUrlAlready.Url;
              }
            }

            LogInfo(() => string.Format("Sending Request To URL: {0}", tmpUrl), LoggingMode.Detailed);
            DateTime dt1 = DateTime.Now;

            // Variable reads and writes made during the request go through this component's
            // ReadVariable and WriteVariable.
            using (TextReader br = WebUtil.GetWebResponseTextStream(FireInfo, ReadVariable, aReqInfo, (key, value) => WriteVariable(key, value), aReqInfo.RequestUrl))
            {
                DateTime dt2 = DateTime.Now;
                LogInfo(() => string.Format("Request Completed. Duration:{0} MS", (dt2 - dt1).TotalMilliseconds), LoggingMode.Detailed);

                if (_batchMode)
                {
                    DateTime dt3 = DateTime.Now;

                    string respTxt = "";

                    // Binary responses aren't read as text; "<binary>" stands in for them in the
                    // log text.
                    if (aReqInfo.SaveContentAsBinary)
                    {
                        respTxt = "<binary>";
                    }
                    else
                      respTxt = br.ReadToEnd();

                    DateTime dt4 = DateTime.Now;
                    // Logs at most the first 40 characters of the response; for example, a
                    // 1000-character body logs 40 characters and Len:1000.
                    LogInfo(() => string.Format("Result Text '{0}', Len:{1}, ReadTime:{2}"
                    , respTxt.Substring(0, Math.Min(40, respTxt.Length))
                    , respTxt.Length
                    , (dt4 - dt3).TotalMilliseconds), LoggingMode.Debugging);

                    if (_itemRequestLooping)
                    {
                        //Parallel requests keep the response on the request info, rows are written later
                        if (!aReqInfo.SaveContentAsBinary)
                            aReqInfo.ResponseData = respTxt;
                    }
                    else
                    {
                        // Binary content is written as DT_IMAGE from ResponseDataBytes; respTxt
                        // isn't written to the buffer in that case.
                        if (aReqInfo.SaveContentAsBinary)
                            SsisHelper.SetSsisValueEx(Buffer, _resultBodyColPos, aReqInfo.ResponseDataBytes, DataType.DT_IMAGE);
                        else
                            Buffer[_resultBodyColPos] = respTxt;

                        //Set Status code
                        Buffer[_resultCodeColPos] = aReqInfo.ResponseStatusCode;

                        Buffer.DirectRow(_resultOutput.ID);
                    }
                }
            }

            WebUtil.CloseResponse(aReqInfo);
        }

        /// <summary>
        /// Writes the response of a parallel request (kept on its request info in Tag) to the row
        /// the buffer is on, as FireBatchReqInfo does for a single request.
        /// </summary>
        private void WriteParallelResponse(Record rec, bool isLastBatch)
        {
            if (!_batchMode) return;
            HttpRequestInfo ri = (HttpRequestInfo)rec.Tag;
            // Binary responses are taken from ResponseDataBytes, because FireBatchReqInfo leaves
            // ResponseData unset for them in parallel mode.
            if (ri.SaveContentAsBinary)
                SsisHelper.SetSsisValueEx(Buffer, _resultBodyColPos, ri.ResponseDataBytes, DataType.DT_IMAGE);
            else
                Buffer[_resultBodyColPos] = ri.ResponseData;
            Buffer[_resultCodeColPos] = ri.ResponseStatusCode;
            Buffer.DirectRow(_resultOutput.ID);
        }

        private HttpRequestInfo PrepareRequestInfo()
        {
            // Returns the shared HttpRequestInfo for plain sequential requests. Parallel sending
            // and placeholder templates get a fresh instance from CreateRequestInfo, because
            // FireBatchReqInfo overwrites the URL, body and headers on whichever instance it is
            // given.
            HttpRequestInfo tmpRI = HttpRequestInfo;

            if (_itemRequestLooping || HasPlaceholders)
            {
                tmpRI = CreateRequestInfo();
            }
            return tmpRI;
        }

        #endregion

        #region Events

        protected override void ResetData()
        {
            base.ResetData();
        }

        #endregion

        #region Validate

        public override DTSValidationStatus Validate()
        {
            // The checks run in order and stop at the first failure. Invalid input columns or
            // missing external metadata ask for new metadata, and no input columns breaks the
            // component. Then properties are loaded, placeholders in the body, headers and URL are
            // checked, the parallel group size must be between 1 and 64, and the batch wrapper
            // texts are checked only when batching is on. The base validation runs only when all
            // of these pass.
            IDTSInput100 input = GetInput();

            if (!ComponentMetaData.AreInputColumnsValid)
                return DTSValidationStatus.VS_NEEDSNEWMETADATA;

            if (input.ExternalMetadataColumnCollection.Count <= 0)
                return DTSValidationStatus.VS_NEEDSNEWMETADATA;

            if (input.InputColumnCollection.Count <= 0)
            {
                FireError(Resources.Strings.InputColsMissing);
                return DTSValidationStatus.VS_ISBROKEN;
            }

            // Loaded here because the checks below read the templates and HttpRequestInfo, which
            // are otherwise set only in PreExecute or ReinitializeMetaData.
            LoadProperties();

            if (!ValidateColumnPlaceHolders(HttpRequestData, Resources.Strings.RequestBodyLabel))
                return DTSValidationStatus.VS_ISBROKEN;

            if (!ValidateColumnPlaceHolders(HttpRequestInfo.GetRequestHeadersRaw(WebUtil.DefaultKeyValDelimiter), Consts.PropHttpHeaderXml))
                return DTSValidationStatus.VS_ISBROKEN;

            if (!ValidateColumnPlaceHolders(HttpRequestUrl, Consts.PropHttpUrl))
                return DTSValidationStatus.VS_ISBROKEN;

            if (_itemRequestLooping)
            {
                if (_currBatchRequestCount < 1 || _currBatchRequestCount > 64)
                {
                    FireError(Resources.Strings.ErrorBadBatchConfig);
                    return DTSValidationStatus.VS_ISBROKEN;
                }
            }

            #region Batch Mode Props - We support 3 extra custom props used only in batch mode 

            if (_batchSupport)
            {
                if (!ValidatePlaceHolders(_batchRequestPreamble, Consts.PropBatchRequestPreamble, false))
                    return DTSValidationStatus.VS_ISBROKEN;

                if (!ValidatePlaceHolders(_batchRequestPostamble, Consts.PropBatchRequestPostamble, false))
                    return DTSValidationStatus.VS_ISBROKEN;

                if (!ValidatePlaceHolders(_batchRequestJoinWith, Consts.PropBatchRequestJoinWith, false))
                    return DTSValidationStatus.VS_ISBROKEN;
            }

            #endregion

            return base.Validate();
        }

        #endregion

        private void CreateCustomOutputs()
        {
            // Creates only the custom properties, through the Action overload with no callback;
            // the response output itself is made in CreateInputs.
            CreateOutputForNew((Action)null);
        }

        private void UpgradeProperties()
        {
            CreateOutputForNew((Action)null);
        }

        private void SetSecurityProtocol()
        {
            // Passed to each request info as SecurityProtocolSetter; it applies the SslVer value
            // read in LoadProperties.
            SsisHelper.SetSecurityProtocol(SslVer);
        }

        #endregion
    }
}
