/*
 * Defines SSIS source adapters for REST-style APIs: a generic API source plus thin subclasses that
 * only pass display strings and pick a default provider, all over a shared base that also serves
 * destination adapters. The base builds custom properties and, for destinations, a response
 * output; LoadProperties turns those properties into a fresh ApiDataRequest and resolves the
 * endpoint through the REST connection. Validate and ReinitializeMetaData both call LoadProperties
 * first, so they work from current property values. Validation reports any required endpoint
 * parameter that no property, connection setting, auth setting or mapped input column supplies.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.Data;
using TelriTor.Common.Util;
using TelriTor.Json;
using TelriTor.PowerPack.Common;
using TelriTor.Rest;
using TelriTor.Rest.Framework;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common;

namespace TelriTor.PowerPack.Adapter.JiraSource
{
    /// <summary>
    /// Source preset for one service: it inherits all behaviour from ApiSource and only changes the
    /// strings shown in the toolbox and the default provider.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsPipelineComponent(
        DisplayName = "ZS Jira Cloud Source",
        Description = "Read data from Jira Cloud.",
        ComponentType = ComponentType.SourceAdapter,
        UITypeName = "TelriTor.PowerPack.Adapter.JiraSource.JiraSourceUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        CurrentVersion = ApiSource.Consts.CUR_VERSION
        , IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.JiraSource.ico")]
    public class JiraSource : ApiSource.ApiSource
    {
        public JiraSource()
            : base(ApiSource.Consts.DISPLAY_NAME_TOOLBOX_JIRA, ApiSource.Consts.DESCRIPTION_JIRA, ApiSource.Consts.CLASSNAME_JIRA)
        {
            // Set after the base constructor so the preset provider replaces the base default.
            DefaultProvider = ApiProvider.Jira;
        }
    }
}

namespace TelriTor.PowerPack.Adapter.GoogleSheetsSource
{
    
    [DtsPipelineComponent(
        DisplayName = "ZS Google Sheets Source",
        Description = "Read data from Google Sheets.",
        ComponentType = ComponentType.SourceAdapter,
        UITypeName = "TelriTor.PowerPack.Adapter.GoogleSheetsSource.GoogleSheetsSourceUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        CurrentVersion = ApiSource.Consts.CUR_VERSION
        , IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.GoogleSheetsSource.ico")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GoogleSheetsSource : ApiSource.ApiSource
    {
        public GoogleSheetsSource()
            : base("ZS Google Sheets Source", "Read data from Google Sheets.", "GoogleSheetsSource")
        {
            // Preselects the provider; everything else comes from ApiSource.
            DefaultProvider = ApiProvider.GoogleSheets;
        }
    }
}

namespace TelriTor.PowerPack.Adapter.GoogleBigQuerySource
{
    [DtsPipelineComponent(
        DisplayName = "ZS Google BigQuery Source",
        Description = "Read data from Google BigQuery.",
        ComponentType = ComponentType.SourceAdapter,
        UITypeName = "TelriTor.PowerPack.Adapter.GoogleBigQuerySource.GoogleBigQuerySourceUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        CurrentVersion = ApiSource.Consts.CUR_VERSION
        , IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.GoogleBigQuerySource.ico")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GoogleBigQuerySource : ApiSource.ApiSource
    {
        public GoogleBigQuerySource()
            : base("ZS Google BigQuery Source", "Read data from Google BigQuery.", "GoogleBigQuerySource")
        {
            // Preselects the provider; everything else comes from ApiSource.
            DefaultProvider = ApiProvider.GoogleBigQuery;
        }
    }
}

namespace TelriTor.PowerPack.Adapter.SharePointSource
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsPipelineComponent(
        DisplayName = "ZS SharePoint Online Source",
        Description = "Read data from SharePoint Online.",
        ComponentType = ComponentType.SourceAdapter,
        UITypeName = "TelriTor.PowerPack.Adapter.SharePointSource.SharePointSourceUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        CurrentVersion = ApiSource.Consts.CUR_VERSION
        , IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.SharePointSource.ico")]
    public class SharePointSource : ApiSource.ApiSource
    {
        public SharePointSource()
            : base(ApiSource.Consts.DISPLAY_NAME_TOOLBOX_SHAREPOINT, ApiSource.Consts.DESCRIPTION_SHAREPOINT, ApiSource.Consts.CLASSNAME_SHAREPOINT)
        {
            // Preselects the provider; the display strings come from the SharePoint constants in
            // Consts.
            DefaultProvider = ApiProvider.SharePoint;
        }
    }
}

namespace TelriTor.PowerPack.Adapter.ApiSource
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsPipelineComponent(
        DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
        Description = Consts.DESCRIPTION,
        ComponentType = ComponentType.SourceAdapter,
        UITypeName = "TelriTor.PowerPack.Adapter.ApiSource.ApiSourceUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        CurrentVersion = Consts.CUR_VERSION
        , IconResource = Consts.ICO_FILE)]
    public class ApiSource : RestComponentBase
    {

        /// <summary>
        /// Parameterless constructor needed by the designer; it forwards the generic API source
        /// strings to the full constructor.
        /// </summary>
        public ApiSource()
            : this(Consts.DISPLAY_NAME_TOOLBOX, Consts.DESCRIPTION, Consts.CLASSNAME)
        {

        }

        /// <summary>
        /// Forwards to the base with the shared Consts flags, a default batch size of 2000 and the
        /// label "Commit Size" for that setting.
        /// </summary>
        public ApiSource(string displayName, string description, string className)
            : base(displayName, Consts.CONTACT_INFO, description, Consts.PROP_RUNTIMECONNECTION, Consts.PROP_RUNTIMECONNECTION_DESC, className, ComponentType.SourceAdapter,
                Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata,
                Consts.IsAsyncTransform, 2000, "Commit Size")
        {
            // These assignments run after the base constructor has finished, so they replace
            // whatever names the base gave these two properties with empty strings.
            PROP_ACCESSMODE = "";
            PROP_QUERY = "";
        }

        /// <summary>
        /// Only a failing base result is passed through; when the base reports valid, valid is
        /// returned.
        /// </summary>
        public override DTSValidationStatus Validate()
        {
            var valResult = base.Validate();
            if (valResult != DTSValidationStatus.VS_ISVALID)
                return valResult;

            return DTSValidationStatus.VS_ISVALID;
        }
    }

    /// <summary>
    /// Shared base for API source and destination components: it builds config properties, loads
    /// them into an ApiDataRequest, manages the optional response output and validates required
    /// endpoint parameters against the REST connection.
    /// </summary>
    public class RestComponentBase : SqlDataComponentBase
    {
        #region Config Props


        /// <summary>
        /// Constructor arguments kept for later: the display name, description and contact info are
        /// used by ProvideComponentProperties, and the two runtime connection strings by
        /// CreateConnManagers.
        /// </summary>
        private string compDisplayName; //For performance
        private string compContactInfo; //For performance
        private string compDescription; //For performance
        private string compRuntimeConn;//For performance
        private string compRuntimeConnDesc; //For performance
        /// <summary>
        /// Provider preselected by derived adapter constructors through DefaultProvider.
        /// </summary>
        private ApiProvider defaultProvider;
        #endregion


        /// <summary>
        /// Name given to the response output; GetOutput is expected to find it when
        /// CreateOutputsInternal checks for an existing output.
        /// </summary>
        const string OUTPUT_NAME = "Response Output";
        // Prefix of the columns that carry a request parameter (@param_name), as RestConnection names them.
        protected const string PARAM_PREFIX_OUTPUT_PARAMNAME = ApiCommon.ParamColumnPrefix;

        /// <summary>
        /// Raw JSON text of the Parameters property, read in LoadProperties and parsed by
        /// ParseParametersCollection.
        /// </summary>
        protected string Parameters;
        protected ApiDataWriteMode Operation;

        protected bool OutputRaw;

        /// <summary>
        /// Endpoint resolved for destinations in LoadProperties; null when the connection is not a
        /// RestConnection or no endpoint matches the request.
        /// </summary>
        protected IApiEndPoint RequestEndPointForDestination;
        /// <summary>
        /// Maps parameter column names (prefix plus parameter name) to the endpoint's template
        /// parameters, so incoming columns can be tied to request parameters.
        /// </summary>
        protected Dictionary<string, IApiParameter> DestinationOutputParaColumnLookup;

        #region Constructors

        protected RestComponentBase(string displayName,
            string contactInfo,
            string description, string runtimeConn,
            string runtimeConnDesc,
            string className,
            ComponentType componentType,
            bool supportErrorOutput, bool supportConnection, bool supportExternalMetadata, bool isAsyncTransform
            , int batchSizeDefault, string batchSizeDesc
            ) : base(className, componentType, supportErrorOutput, supportConnection, supportExternalMetadata, isAsyncTransform, batchSizeDefault, batchSizeDesc)
        {

            compDisplayName = displayName;
            compContactInfo = contactInfo;
            compDescription = description;
            compRuntimeConn =runtimeConn;
            compRuntimeConnDesc = runtimeConnDesc;
        }


        #endregion    


        public ApiProvider DefaultProvider
        {
            get => defaultProvider;
            set => defaultProvider = value;
        }

        //Add Configs
        public override void ProvideComponentProperties()
        {
            //SSIS Component Meta Data
            ProvideComponentPropertiesInternal(compDisplayName, compDescription, compContactInfo, CreateInputs, CreateOutputs, ReloadQueryStringProp, CreateConnManagers);
        }

        /// <summary>
        /// Sources get only what the base creates; destinations also get the response output unless
        /// the default says outputs are not wanted.
        /// </summary>
        protected override void CreateOutputs()
        {
            base.CreateOutputs();

            if (ComponentType == ComponentType.SourceAdapter)
                return;

            if (!GetDefaultDoNotCreateOutputs())
                CreateOutputsInternal();
        }

        /// <summary>
        /// Returns early when the output already exists, so repeated calls from CreateOutputs and
        /// ReinitializeMetaData never add a second response output.
        /// </summary>
        private void CreateOutputsInternal()
        {
            if (GetOutput() != null)
                return;

            IDTSOutput100 output = ComponentMetaData.OutputCollection.New();
            output.Name = OUTPUT_NAME;
            // Marks the output as using external metadata columns, which GenerateOutputColumns
            // later fills.
            output.ExternalMetadataColumnCollection.IsUsed = true;
        }

        private void RemoveOutputs()
        {
            IDTSOutput100 output = GetOutput();
            if (output == null) return;
            ComponentMetaData.OutputCollection.RemoveObjectByID(output.ID);
        }

        /// <summary>
        /// The license check picks the source or destination license type by component type and
        /// runs before the base PreExecute and property loading.
        /// </summary>
        public override void PreExecute()
        {
            if (ComponentType == ComponentType.SourceAdapter)
                CheckLicenseDts(false, GetLicenseTypes(LicenseType.Generic, LicenseType.AdapterSource, LicenseType.None, ProductInfo.ProductCode), LicenseType.None, false);
            else
                CheckLicenseDts(false, GetLicenseTypes(LicenseType.Generic, LicenseType.AdapterDestination, LicenseType.None, ProductInfo.ProductCode), LicenseType.None, false);

            PreExecuteAfterCheck();
        }

        private void PreExecuteAfterCheck()
        {
            base.PreExecute();
            LoadProperties();
        }

        protected override void HandleException(Exception ex)
        {
            throw ex;
        }


        #region Config Methods


        /// <summary>
        /// Order of creation: the optional callback, then properties common to both kinds, then
        /// type-specific ones (max rows for sources, operation and raw output for destinations),
        /// and the default properties last.
        /// </summary>
        private void CreateConfigProperties(Action configPropsFunc)
        {
            if (configPropsFunc != null)
                configPropsFunc();

            CreateTableNameProp();
            CreateParamsProp();
            CreateHttpErrorHandlingOptions();

            if (ComponentType == ComponentType.SourceAdapter)
                CreateMaxRowsProp();

            if (ComponentType == ComponentType.DestinationAdapter)
            {
                CreateOperationProp();
                CreateOutputRaw();
           }

            CreateDefaultProperties();
        }

        protected void CreateOperationProp()
        {
            // Defaults to Insert; LoadProperties reads it back as an ApiDataWriteMode.
            CreatePropertySafe("Operation", "Select you destination operation [Insert OR Update OR Delete OR Upsert]", ApiDataWriteMode.Insert, "", true);
        }

        

        protected void CreateOutputRaw()
        {
            // Defaults to false; LoadProperties copies it into ApiRequest.RawOutput for
            // destinations.
            CreatePropertySafe("Output Raw", "When this is checked downloads & sends binary file to destination", (object) false, "", true);
        }

        

        private void CreateParamsProp()
        {
            CreatePropertySafe(Consts.PROP_PARAMETERS, Consts.PROP_PARAMETERS_DESC, Consts.PROP_PARAMETERS_DEFAULT, "", true);
        }

        private void CreateConnManagers()
        {
            // The boolean argument is passed as true together with the stored connection type name
            // and description.
            CreateRuntimeConnections(true, compRuntimeConn,compRuntimeConnDesc);
        }

        /// <summary>
        /// When the stored version is lower than the current one, config properties are created
        /// again so older packages gain any new ones. The stored version is then set to current in
        /// every case, for example stored 0 and current 1 becomes 1 after properties are added.
        /// </summary>
        public override void PerformUpgrade(int pipelineVersion)
        {
            int currentVersion = GetCurrentVersion();
            if (ComponentMetaData.Version < currentVersion)
            {
                CreateConfigProperties(null);
            }

            ComponentMetaData.Version = currentVersion;
        }
        #endregion
        

        /// <summary>
        /// Each call builds a new ApiDataRequest, so nothing from an earlier call survives in
        /// SqlRequest. Parameters must be read before the request's parameter list is set, because
        /// that list is parsed from Parameters at the moment of assignment.
        /// </summary>
        protected virtual void LoadProperties()
        {
            LoadCommonProperties();

            SqlRequest = new ApiDataRequest();
            
            Parameters = GetProperty(Consts.PROP_PARAMETERS, "");

            SqlRequest.ReadVariableFunc = ReadVariable;
            // The property getter runs here, once: placeholders are replaced and the JSON is
            // deserialized now, not on each later access.
            ApiRequest.Parameters = ParseParametersCollection;

            ApiRequest.HttpErrorHandlingOptions = LoadHttpErrorHandlingOptions();

            if (ComponentType == ComponentType.SourceAdapter)
            {
                LoadSqlRequestInfoForSource();
            }
            else
            {
                Operation = GetProperty("Operation", ApiDataWriteMode.Insert);
                OutputRaw = GetProperty("Output Raw", false);

                ApiRequest.ApiWriteMode = Operation;
                ApiRequest.RawOutput = OutputRaw;

                var ciOut= GetOutput();
                ApiRequest.OutputAttached = ciOut != null && ciOut.IsAttached;
                // Destinations send one row per request.
                ApiRequest.BatchSize = 1;

                LoadSqlRequestInfoForDestination();

                if (m_connection is RestConnection restConn)
                {
                    // The endpoint is resolved after the destination request info is loaded, since
                    // the lookup works from the request.
                    RequestEndPointForDestination = restConn.GetRequestEndPoint(ApiRequest, false);
                    if (RequestEndPointForDestination != null)
                    {
                        // A non-empty MaxRequestSize on the endpoint turns on request
                        // partitioning, with the size text converted to bytes by
                        // FileHelper.ParseSize.
                        if (!String.IsNullOrEmpty(RequestEndPointForDestination.MaxRequestSize))
                        {
                            ApiRequest.EnableRequestPartition = true;
                            ApiRequest.MaxRequestSizeBytes = FileHelper.ParseSize(RequestEndPointForDestination.MaxRequestSize);
                        }

                        DestinationOutputParaColumnLookup = new Dictionary<string, IApiParameter>();
                        // Keys are the parameter column prefix plus the template parameter name,
                        // for example prefix plus "id" for a parameter named id.
                        foreach (var o in RequestEndPointForDestination.ParametersWithTemplate)
                        {
                            var m = o;
                            DataHelper.AddOrUpdate(DestinationOutputParaColumnLookup, PARAM_PREFIX_OUTPUT_PARAMNAME + m.Name, m);
                        }
                    }
                }
            }

        }

        #region Util


        /// <summary>
        /// Typed view of SqlRequest; it relies on SqlRequest holding an ApiDataRequest, which
        /// LoadProperties assigns.
        /// </summary>
        protected ApiDataRequest ApiRequest => (ApiDataRequest)SqlRequest;

        /// <summary>
        /// Turns the Parameters JSON into a list. Empty or null text gives an empty list; otherwise
        /// variable placeholders are replaced before the text is deserialized as a list of
        /// ApiParameter.
        /// </summary>
        private List<IApiParameter> ParseParametersCollection
        {
            get
            {
                string parameters = Parameters;
                if (string.IsNullOrEmpty(parameters))
                    return new List<IApiParameter>();

                parameters = ReplaceVariablePlaceholders(parameters, null, true);
                return JsonHelper.DeserializeFromString<List<ApiParameter>>(parameters).Cast<IApiParameter>().ToList();
            }
        }

        /// <summary>
        /// True unless DoNotCreateOutputs is set; decides whether ReinitializeMetaData builds the
        /// response output for destinations.
        /// </summary>
        protected bool EnableResponseOutput => !DoNotCreateOutputs;

        #endregion


        #region Dynamic Output & Ouput Column handling

        private void MapPropLinkedColumnToOutputCollection(IDTSOutputColumn100 column,
            ColumnInfoBase col)
        {

        }

        /// <summary>
        /// Rebuilds columns from the current properties: destinations get input columns and, when
        /// enabled, the response output and its columns; sources get output columns only. Error
        /// output columns are refreshed last, after the regular columns exist.
        /// </summary>
        public override void ReinitializeMetaData()
        {
            base.ReinitializeMetaData();

            // Turned off so only the input columns chosen by GenerateInputColumns are used, not
            // every upstream column.
            base.AlwaysUseAllVirtualInputColumns = false;

            LoadProperties();

            if (Consts.SupportExternalMetadata)
            {
                // Computed once and passed to column generation for whichever branch runs.
                bool hasAnyXmlContent = HasAnyXmlContent();

                if (ComponentType == ComponentType.DestinationAdapter)
                {
                    GenerateInputColumns();
                    if (EnableResponseOutput)
                    {
                        CreateOutputsInternal();

                        GenerateOutputColumns(true, true, hasAnyXmlContent);
                    }
                }
                else
                {
                    GenerateOutputColumns(false, false, hasAnyXmlContent);
                }
            }

            AddOrUpdateErrorOutputColumnsIfNeeded();
        }

       

        /// <summary>
        /// True when the selected endpoint or any endpoint down its ChildEndPoint chain answers in
        /// AnyTextXml format; false when there is no endpoint.
        /// </summary>
        private bool HasAnyXmlContent()
        {
            IApiEndPoint endPoint = GetSelectedRequestEndpoint();

            if (endPoint != null)
            {
                if (endPoint.ResponseFormat == ApiDataFormat.AnyTextXml) return true;

                IApiEndPoint cEndPoint = endPoint.ChildEndPoint;
                while (cEndPoint != null)
                {
                    if (cEndPoint.ResponseFormat == ApiDataFormat.AnyTextXml) return true;
                    cEndPoint = cEndPoint.ChildEndPoint;
                }

            }
           
            return false;
        }

        /// <summary>
        /// Returns null unless the connection is a RestConnection; the endpoint is looked up from
        /// the current ApiRequest.
        /// </summary>
        private IApiEndPoint GetSelectedRequestEndpoint()
        {
            if (m_connection is RestConnection restConn)
            {
                return restConn.GetRequestEndPoint(ApiRequest, false);
            }

            return null;
        }


        public override void AcquireConnections(object transaction)
        {
            this.AcquireConnectionsInternal<RestConnection>(transaction);
        }

        /// <summary>
        /// Checks run in order and stop at the first broken stage: base validation, a non-empty
        /// object name, placeholders in Parameters, the endpoint lookup, then required parameters.
        /// Any exception is reported through FireError and treated as broken.
        /// </summary>
        public override DTSValidationStatus Validate()
        {
            try
            {
                // Loads properties first so every check below sees the current values.
                LoadProperties();

                DTSValidationStatus baseStatus = base.Validate();
                if (baseStatus != DTSValidationStatus.VS_ISVALID) return baseStatus;

                if (string.IsNullOrEmpty(SqlRequest.TableName))
                {
                    FireError($"Please specify a API name (ObjectName). You can set it using QUERY property");
                    return DTSValidationStatus.VS_ISBROKEN;
                }

                string param = GetProperty(Consts.PROP_PARAMETERS, "");
                if (!ValidatePlaceHolders(param, Consts.PROP_PARAMETERS, false))
                {
                    return DTSValidationStatus.VS_ISBROKEN;
                }


                if (m_connection is RestConnection restConn)
                {

                    var reqEndPoint = restConn.GetRequestEndPoint(ApiRequest, false);

                    if (reqEndPoint == null)
                    {
                        FireError($"Invalid Query supplied. Endpoint [{ApiRequest.TableName}] not found. Please use valid object name prepended with GET, PUT, DELETE or POST like this. For example GET method: GET /issues or POST method: POST /issues");
                        return DTSValidationStatus.VS_ISBROKEN;
                    }

                    if (ComponentType == ComponentType.SourceAdapter || ComponentType == ComponentType.DestinationAdapter)
                    {

                        var inputParameters = reqEndPoint.ParametersWithTemplate;

                        if (inputParameters != null)
                        {
                            if (inputParameters.Count > 0)
                            {
                                // Starts from required template parameters with no value; each
                                // later step removes those that some other source fills.
                                var extParasWithRequiredNotFilled = inputParameters.Where(x=>x.Required).Where(x => string.IsNullOrEmpty(x.Value)).ToList();
                                if (extParasWithRequiredNotFilled != null && extParasWithRequiredNotFilled.Count > 0)
                                {
                                    // Removal order: component Parameters, then the connection's
                                    // key-value pairs, then auth parameters when auth is set.
                                    LoadApiParameterValues(extParasWithRequiredNotFilled, ApiRequest.Parameters);
                                    LoadApiParameterValues(extParasWithRequiredNotFilled, restConn.ParametersKeyValuePairs);
                                    if (restConn.Auth!=null)
                                        LoadApiParameterValues(extParasWithRequiredNotFilled, restConn.Auth.ParametersWithTemplate);


                                    bool hasError = false;

                                    if (extParasWithRequiredNotFilled.Count > 0)
                                    {
                                        if (ComponentType == ComponentType.DestinationAdapter)
                                        {
                                            // Only destinations can satisfy parameters from mapped
                                            // input columns.
                                            LoadColumnLookupValues(reqEndPoint, extParasWithRequiredNotFilled, ApiRequest);
                                        }
                                    }

                                    // Every remaining parameter is checked before returning, so
                                    // all missing ones are reported together, not only the first.
                                    foreach (var o in extParasWithRequiredNotFilled)
                                    {
                                        // A parameter still counts as filled when applying its
                                        // function yields a non-empty value from its own value.
                                        if (CryptUtil.IsNullOrEmpty(o.GetValueWithFunctionApplied(o.Value)))
                                        {
                                            FireError("Required Request Parameter : " + o.Name + " [" + o.Label + "] is empty");
                                            hasError = true;
                                        }
                                    }

                                    if (hasError) return DTSValidationStatus.VS_ISBROKEN;
                                }
                            }
                        }
                    }


                }

                return DTSValidationStatus.VS_ISVALID;
            }
            catch (Exception ex)
            {
                string err = CommonUtil.GetError(ex, true, false, false);
                FireError(err);
                return DTSValidationStatus.VS_ISBROKEN;
            }

        }

        /// <summary>
        /// Removes required parameters that an input column will supply. A column whose external
        /// name has the parameter prefix, for example prefix plus "id", removes the parameter "id";
        /// any other column removes a parameter with its name only if the endpoint declares an
        /// input column of that name. Name matching ignores case.
        /// </summary>
        private void LoadColumnLookupValues(IApiEndPoint endPoint,List<IApiParameter> extParametersVal, ApiDataRequest sqlRequest)
        {
            var inColumns = GetInputColInfos(true, true);

            if (inColumns != null)
            {
                var endPointCols = endPoint.InputColumnsWithTemplate;
                foreach (var o in inColumns)
                {
                    var extColName = o.ExternalColumnName;

                    if (extColName.StartsWith(PARAM_PREFIX_OUTPUT_PARAMNAME))
                    {
                        extColName = extColName.Remove(0, PARAM_PREFIX_OUTPUT_PARAMNAME.Length);

                        var matchedParam = extParametersVal.FirstOrDefault(x =>x.Name.Equals(extColName, StringComparison.CurrentCultureIgnoreCase));

                        if (matchedParam != null)
                            extParametersVal.Remove(matchedParam);

                        // Prefixed columns are only compared with parameters, never with endpoint
                        // input columns.
                        continue;
                    }


                    var matchedCol = endPointCols.FirstOrDefault(x => x.Name.Equals(extColName, StringComparison.CurrentCultureIgnoreCase));

                    if (matchedCol != null)
                    {
                        var matchedParam = extParametersVal.FirstOrDefault(x => x.Name.Equals(extColName, StringComparison.CurrentCultureIgnoreCase));
                        if (matchedParam == null)
                            matchedParam = extParametersVal.FirstOrDefault(x =>x.Name.Equals(matchedCol.Name, StringComparison.CurrentCultureIgnoreCase));

                        if (matchedParam != null)
                            extParametersVal.Remove(matchedParam);

                    }
                }
            }
        }

      

        #endregion

        /// <summary>
        /// Removes from extParas each parameter whose name matches a supplied value that is
        /// non-empty after its function is applied. Matching here is exact and case-sensitive; a
        /// null values list changes nothing.
        /// </summary>
        private static void LoadApiParameterValues(List<IApiParameter> extParas, List<IApiParameter> values)
        {
            if (values != null)
            {

                foreach (var o in values)
                {
                    var par = extParas.FirstOrDefault(x =>  x.Name == o.Name);
                    if (par!=null)
                    {
                        if (!CryptUtil.IsNullOrEmpty(o.GetValueWithFunctionApplied(o.Value)))
                        {
                            bool removed=extParas.Remove(par);
                        }
                    }
                }


            }

        }

        #region Property Handling

        /// <summary>
        /// Passed to ProvideComponentPropertiesInternal as the callback that builds the
        /// query-related properties; it creates the full config property set.
        /// </summary>
        void ReloadQueryStringProp()
        {
            CreateConfigProperties(null);
        }

        #endregion
    }//endof class



    /// <summary>
    /// Shared constants for the API source family: version, names, descriptions, feature flags,
    /// connection type and property names, plus preset strings for the SharePoint and Jira
    /// adapters.
    /// </summary>
    public static class Consts
    {

        /// <summary>
        /// Passed as CurrentVersion in the component attributes of the API source and its source
        /// presets.
        /// </summary>
        public const int CUR_VERSION = 1;

        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;

        public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=ApiSource";

        public const string CLASSNAME = "ApiSource";
        public const string DISPLAY_NAME_BASE = "API Source (SaaS & Cloud Connectors)";
        public const string DESCRIPTION = "Read data from popular API (SaaS and cloud services) using predefined or custom connectors.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS API Source (SaaS & Cloud Connectors)";

        /// <summary>
        /// These flags are passed by ApiSource to the base constructor; SupportExternalMetadata
        /// also gates column generation in ReinitializeMetaData.
        /// </summary>
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;

        public const string CONTACT_INFO = @"API Source (SaaS & Cloud Connectors); TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.ApiSource.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.ApiSource.ApiSourceUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        /// <summary>
        /// Connection type name passed through to CreateRuntimeConnections.
        /// </summary>
        public const string PROP_RUNTIMECONNECTION = "ZS-API";
        public const string PROP_RUNTIMECONNECTION_DESC = "Select Runtime Connection Type ZS-API for this component";

        /// <summary>
        /// Name under which the Parameters JSON property is created, read and validated.
        /// </summary>
        public const string PROP_PARAMETERS = "Parameters";
        public const string PROP_PARAMETERS_DESC = "Parameters overrides for selected endpoint. Value set of these parameters overrides any default value defined in API Template";
        public const string PROP_PARAMETERS_DEFAULT = "";

        #region Sharepoint Constant
        public const string CLASSNAME_SHAREPOINT = "SharePointSource";
        public const string DISPLAY_NAME_BASE_SHAREPOINT = "SharePoint Online Source";
        public const string DESCRIPTION_SHAREPOINT = "Read data from SharePoint Online.";
        public const string DISPLAY_NAME_TOOLBOX_SHAREPOINT = "ZS SharePoint Online Source";
        public const string ICO_FILE_SHAREPOINT = "TelriTor.PowerPack.Resources.Adapter.ApiSource-SharePoint.ico";
        public const string UI_TYPE_NAME_SHAREPOINT = "TelriTor.PowerPack.Adapter.ApiSource.SharePointSourceUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL_SHAREPOINT = "https://vendor.example/links/?id=ssis_powerpack_help&src=SharePointSource";
        #endregion

        #region Jira Constant
        public const string CLASSNAME_JIRA = "JiraSource";
        public const string DISPLAY_NAME_BASE_JIRA = "Jira Source";
        public const string DESCRIPTION_JIRA = "Read data from Jira.";
        public const string DISPLAY_NAME_TOOLBOX_JIRA = "ZS Jira Source";
        public const string ICO_FILE_JIRA = "TelriTor.PowerPack.Resources.Adapter.JiraSource-Jira.ico";
        public const string UI_TYPE_NAME_JIRA = "TelriTor.PowerPack.Adapter.ApiSource.JiraSourceUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL_JIRA = "https://vendor.example/links/?id=ssis_powerpack_help&src=JiraSource";
        #endregion
    }
}
