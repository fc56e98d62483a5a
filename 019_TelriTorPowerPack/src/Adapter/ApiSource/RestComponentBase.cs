/*
 * Shared base for the API pipeline components: at design time it builds the custom properties, the
 * runtime connection and the response output, and before validation, metadata refresh and
 * execution it turns those properties into an ApiDataRequest. LoadProperties is the hub:
 * PreExecute, Validate and ReinitializeMetaData each call it, and it replaces SqlRequest with a
 * fresh request every time. So ApiRequest, Parameters and the destination fields reflect current
 * property values only after it has run. Source and destination behaviour split on ComponentType
 * throughout, and endpoints come from m_connection when it is a RestConnection.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using PowerPack.XmlControl;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.Data;
using TelriTor.Common.Util;
using TelriTor.Json;
using TelriTor.PowerPack.Adapters;
using TelriTor.PowerPack.Adapters.Db;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Common.Util;
using TelriTor.Rest;
using TelriTor.Rest.Framework;

namespace TelriTor.PowerPack.Adapter.ApiSource
{
    /// <summary>
    /// SqlRequest, m_connection and the property helpers used here come from SqlDataComponentBase;
    /// the ComponentType passed in selects the source or destination branches below.
    /// </summary>
    public class RestComponentBase : SqlDataComponentBase
    {
        /// <summary>
        /// These readonly strings are captured once in the constructor and read later by
        /// ProvideComponentProperties and PopulateCustomRuntimeConnections.
        /// </summary>
        readonly string _displayName;
        readonly string _contactInfo;
        readonly string _description;
        readonly string _runtimeConn;
        readonly string _runtimeConnDesc;
        private ApiProvider _defaultProvider;
        /// <summary>
        /// Raw JSON text of the parameter overrides property; refreshed by LoadProperties, parsed
        /// by GetApiParametersFromMetainfo and placeholder-checked by Validate.
        /// </summary>
        protected string Parameters; 
        
        const string OUTPUT_NAME = "Response Output";

        /// <summary>
        /// Destination-only settings filled in LoadProperties, where they are also copied onto
        /// ApiRequest.
        /// </summary>
        protected ApiDataWriteMode Operation;
        protected bool OutputRaw;
        /// <summary>
        /// Set in LoadProperties for destinations; becomes null when the connection finds no
        /// endpoint, and keeps its old value when m_connection is not a RestConnection.
        /// </summary>
        protected IApiEndPoint RequestEndPointForDestination;
        /// <summary>
        /// Keys are the output prefix plus the template parameter name, e.g. a parameter id is
        /// stored under $output_id; rebuilt only when a destination endpoint is found.
        /// </summary>
        protected Dictionary<string, IApiParameter> DestinationOutputParaColumnLookup;
        
        /// <summary>
        /// Keeps the display and connection texts for later use and forwards everything else,
        /// including the batch size default and its description, to SqlDataComponentBase.
        /// </summary>
        protected RestComponentBase(string displayName, string contactInfo, string description, string runtimeConn,
            string runtimeConnDesc, string className, ComponentType componentType, bool supportErrorOutput,
            bool supportConnection, bool supportExternalMetadata, bool isAsyncTransform, int batchSizeDefault, string batchSizeDesc)
            : base(className, componentType, supportErrorOutput, supportConnection, supportExternalMetadata, isAsyncTransform, batchSizeDefault,batchSizeDesc)
        {
            _displayName = displayName;
            _contactInfo = contactInfo;
            _description = description;
            _runtimeConn = runtimeConn;
            _runtimeConnDesc = runtimeConnDesc;
        }

        /// <summary>
        /// Derived constructors set this after the base constructors have finished, so nothing
        /// running during base construction sees the provider.
        /// </summary>
        public ApiProvider DefaultProvider { get => _defaultProvider; set => _defaultProvider = value; }

        /// <summary>
        /// Passes the create steps to ComponentBasePrepareForUpgrade as callbacks, so inputs,
        /// outputs, custom properties and the runtime connection all go through one base routine.
        /// </summary>
        public override void ProvideComponentProperties()
        {
            ComponentBasePrepareForUpgrade(_displayName, _description, _contactInfo, CreateInputs, CreateOutputs, CreateDefaultCustomProperties, PopulateCustomRuntimeConnections);
        }

        //.Net Rest Source only support DataAccessMode = Source, so no need to create outputs as its on runtime decision
        protected override void CreateOutputs()
        {
            // Base outputs are added for every component type before the source check returns
            // early.
            base.CreateOutputs();

            if (ComponentType == ComponentType.SourceAdapter) return;


            // Destinations get the response output unless the default for DoNotCreateOutputs is
            // true.
            if (GetDefaultDoNotCreateOutputs() == false)
                CreateMainOutput();
        }

        void CreateMainOutput()
        {
            // Returns early while GetOutput finds an output, so the calls from both CreateOutputs
            // and ReinitializeMetaData do not add a second one.
            if (GetOutput() != null)
                return;

            IDTSOutput100 output = ComponentMetaData.OutputCollection.New();
            output.Name = OUTPUT_NAME;
            output.ExternalMetadataColumnCollection.IsUsed = true; //Keep external columns for design time so that we get column info on panel
        }


        /// <summary>
        /// Deletes the output that GetOutput returns, by its ID; does nothing when there is none.
        /// </summary>
        void RemoveResponseOutputIfAny()
        {
            IDTSOutput100 existingOutput = GetOutput();
            if (existingOutput == null) return;

            //Remove Output
            ComponentMetaData.OutputCollection.RemoveObjectByID(existingOutput.ID);
        }
        public override void PreExecute()
        {
            // Chooses the source or destination license type from ComponentType, and runs before
            // base.PreExecute and LoadProperties.
            if (ComponentType == ComponentType.SourceAdapter)
                CheckLicenseDts(false, GetLicenseTypes(LicenseType.API, LicenseType.API_SOURCE, LicenseType.Unknown, CurrAssemblyType), LicenseType.Unknown, false); //Allow trial
            else
                CheckLicenseDts(false, GetLicenseTypes(LicenseType.API, LicenseType.API_DESTINATION, LicenseType.Unknown, CurrAssemblyType), LicenseType.Unknown, false); //Allow trial
            

            base.PreExecute();
            // Properties load after base setup, so the runtime request is built from the final
            // property values.
            LoadProperties();
        }

        /// <summary>
        /// Rethrows instead of handling, so any exception routed here reaches the caller.
        /// </summary>
        protected override void HandleException(Exception ex)
        {
            throw ex;
        }

        /// <summary>
        /// Order: the caller's extra properties, the shared API properties, the type-specific ones,
        /// and the base defaults last; a null callback is skipped.
        /// </summary>
        void CreateCustomProperties(Action createProps)
        {
            if (createProps != null)
                createProps();

            CreateTableNameProp();
            CreateParamsProp();
            CreateHttpErrorHandlingOptions();

            if (ComponentType == ComponentType.SourceAdapter)
            {
                CreateMaxRowsProp();
            }

            if (ComponentType == ComponentType.DestinationAdapter)
            {
                CreateOperationProp();
                CreateOutputRaw();
            }

            base.CreateDefaultProperties();
        }

        protected void CreateOperationProp()
        {
            // Stored with ApiDataWriteMode.INSERT as its default; LoadProperties reads it back
            // with the same default.
            CreatePropertySafe(PROP_OPERATION, PROP_OPERATION_DESC, ApiDataWriteMode.INSERT, "", true); //Default to INSERT;
        }
        protected void CreateOutputRaw()
        {
            IDTSCustomProperty100 p = CreatePropertySafe(PROP_OUTPUT_RAW, PROP_OUTPUT_RAW_DESC, false, "", true);
        }


        void CreateParamsProp()
        {
            // Starts as an empty string, which GetApiParametersFromMetainfo turns into an empty
            // parameter list.
            IDTSCustomProperty100 p = CreatePropertySafe(PROP_QUERY_PARAMS, PROP_QUERY_PARAMS_DESC, "","", true);
            
        }


        void PopulateCustomRuntimeConnections()
        {
            // Registers the runtime connection slot under the name and description given to the
            // constructor, e.g. ZS-API for ApiSource.
            CreateRuntimeConnections(true, _runtimeConn, _runtimeConnDesc);
        }

        public override void PerformUpgrade(int pipelineVersion)
        {
            // Properties are recreated only when the stored version is older: stored 0 with
            // current 1 creates them, and the version is then stamped to 1, so the next call skips
            // the creation.
            int thisCompVersion = GetCurrentVersion();

            if (this.ComponentMetaData.Version < thisCompVersion)
                CreateCustomProperties(null);

            this.ComponentMetaData.Version = thisCompVersion;
        }

        protected virtual void LoadProperties()
        {
            // Common properties load first; a new ApiDataRequest then replaces SqlRequest, so
            // nothing carries over from an earlier call.
            LoadCommonProperties();

            SqlRequest = new ApiDataRequest();
            Parameters = this.GetProperty(PROP_QUERY_PARAMS, "");

            SqlRequest.ReadVariableFunc = ReadVariable;
            // Relies on Parameters having been read two lines above, since
            // GetApiParametersFromMetainfo parses that field.
            ApiRequest.Parameters= GetApiParametersFromMetainfo();
            ApiRequest.HttpErrorHandlingOptions = LoadHttpErrorHandlingOptions();

            if (ComponentType == ComponentType.SourceAdapter)
            {
                LoadSqlRequestInfoForSource();
            }
            else
            {
                // Read with INSERT and false as the defaults passed to GetProperty.
                Operation = this.GetProperty(PROP_OPERATION, ApiDataWriteMode.INSERT);
                OutputRaw = this.GetProperty(PROP_OUTPUT_RAW, false);
                ApiRequest.ApiWriteMode = Operation;
                ApiRequest.RawOutput = OutputRaw;
                var output = GetOutput();
                // True only when a response output exists and is attached.
                ApiRequest.OutputAttached = output != null && output.IsAttached;
                ApiRequest.BatchSize = 1; //Destination support only single row for now
                LoadSqlRequestInfoForDestination();

                // Endpoint lookup needs a RestConnection; otherwise the endpoint field and the
                // lookup dictionary are left as they were.
                if (m_connection is RestConnection conn)
                {
                    RequestEndPointForDestination = conn.GetRequestEndPoint(ApiRequest, false);
                    if (RequestEndPointForDestination != null)
                    {
                        // Request partitioning turns on only when the endpoint declares a maximum
                        // size, which FileHelper.ParseSize converts to bytes.
                        if (!String.IsNullOrEmpty(RequestEndPointForDestination.MaxRequestSize))
                        {
                            ApiRequest.EnableRequestPartition = true;
                            ApiRequest.MaxRequestSizeBytes = FileHelper.ParseSize(RequestEndPointForDestination.MaxRequestSize);
                        }

                        // A fresh dictionary on each load, keyed so that it matches input columns
                        // named like $output_id.
                        DestinationOutputParaColumnLookup = new Dictionary<string, IApiParameter>();
                        foreach (IApiParameter apiParameter in RequestEndPointForDestination.ParametersWithTemplate)
                        {
                            DataHelper.AddOrUpdate(DestinationOutputParaColumnLookup, Consts.OUTPUT_PARAM_COL_PREFIX+ apiParameter.Name,apiParameter);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Typed view of SqlRequest, valid once LoadProperties has assigned an ApiDataRequest; the
        /// cast throws InvalidCastException if SqlRequest holds another request type.
        /// </summary>
        protected ApiDataRequest ApiRequest => (ApiDataRequest)SqlRequest;

        List<IApiParameter> GetApiParametersFromMetainfo()
        {
            string temp= Parameters;
            // Null or empty text yields an empty list without any parsing.
            if (String.IsNullOrEmpty(temp)) return new List<IApiParameter>();

            // Variable placeholders are resolved before deserializing, so the parser sees the
            // substituted values; the ApiParameter list is then cast to IApiParameter.
            temp= ReplaceVariablePlaceholders(temp, null,true);
            return JsonHelper.DeserializeFromString<List<ApiParameter>>(temp).Cast<IApiParameter>().ToList();
        }

        /// <summary>
        /// ReinitializeMetaData uses this to decide whether a destination gets a response output.
        /// </summary>
        protected bool EnableResponseOutput => DoNotCreateOutputs == false;

        void BindFrameworkReaderColumnToOutputManual(IDTSOutputColumn100 col, ColumnInfoBase ci)
        {
        }

        public override void ReinitializeMetaData()
        {
            base.ReinitializeMetaData();
            // Virtual input columns are no longer all selected automatically, and properties are
            // reloaded so column generation sees the current endpoint.
            AlwaysUseAllVirtualInputColumns = false;
            LoadProperties();

            if (Consts.SupportExternalMetadata)
            {
                // Computed once for both branches: true when the endpoint chain returns a SQL
                // resultset anywhere.
                bool isJsonXmlExport = IsFormatSupportProperties();

                if (ComponentType == ComponentType.DestinationAdapter)
                {
                    // Destinations build input columns first, then add the response output and its
                    // columns only when EnableResponseOutput is true.
                    GenerateInputColumns();
                    if (EnableResponseOutput)
                    {
                        CreateMainOutput();
                        GenerateOutputColumns(true, true, isJsonXmlExport);
                    }
                }
                else
                {
                    GenerateOutputColumns(false, false, isJsonXmlExport);
                }

            }

            // Error output columns are refreshed last, after the main columns exist, for either
            // component type.
            AddOrUpdateErrorOutputColumnsIfNeeded();
        }

        /// <summary>
        /// Walks the selected endpoint and then its ChildEndPoint chain, returning true at the
        /// first SQLResultset response format. For example, a parent with another format and a
        /// SQLResultset child gives true. No connection or no endpoint gives false.
        /// </summary>
        bool IsFormatSupportProperties()
        {
            IApiEndPoint epTemp = GetSelectedEndPointInfo();

            if (epTemp != null)
            {
                if (epTemp.ResponseFormat == ApiDataFormat.SQLResultset)
                    return true;

                IApiEndPoint child = epTemp.ChildEndPoint;
                while (child != null)
                {
                    if (child.ResponseFormat == ApiDataFormat.SQLResultset)
                        return true;
                    child = child.ChildEndPoint;
                }

            }

            return false;
        }

        /// <summary>
        /// Returns null when m_connection is not a RestConnection; otherwise it returns the
        /// endpoint that the connection matches to ApiRequest.
        /// </summary>
        IApiEndPoint GetSelectedEndPointInfo()
        {
            RestConnection conn = m_connection as RestConnection;

            if (conn != null)
                return conn.GetRequestEndPoint(ApiRequest, false);
            return null;
        }

        #region Connection & Validation


        public override void AcquireConnections(object transaction)
        {
            // Acquires the runtime connection typed as RestConnection, the type the endpoint
            // lookups elsewhere cast m_connection to.
            AcquireConnectionsInternal<RestConnection>(transaction);
        }

        /// <summary>
        /// Reloads properties first, then checks in order: base validation, the table name,
        /// placeholders in the parameter JSON, the endpoint, and required template parameters. Any
        /// exception is reported through FireError and returned as VS_ISCORRUPT.
        /// </summary>
        public override DTSValidationStatus Validate()
        {
            try
            {
                LoadProperties();
                var valResult = base.Validate();
                if (valResult != DTSValidationStatus.VS_ISVALID) return valResult;

                if (String.IsNullOrEmpty(ApiRequest.TableName))
                {
                    FireError("Error: Table Name is required on main panel!");
                    return DTSValidationStatus.VS_ISCORRUPT;
                }

                string temp= Parameters;
                if (!ValidatePlaceHolders(temp, Consts.PROP_PARAMETERS, false)) 
                    return DTSValidationStatus.VS_ISCORRUPT;

                //Get Runtime Connection
                RestConnection conn = m_connection as RestConnection;

                // Without a RestConnection the endpoint checks are skipped and the component is
                // reported valid.
                if (conn != null)
                {
                    IApiEndPoint epTemp = conn.GetRequestEndPoint(ApiRequest, false);

                    if (epTemp == null)
                    {
                        FireError("Cannot find table operation for Table: " + ApiRequest.TableName +
                                  ". Check Table/ Endpoint name again or check RuntimeConnection tables page!");
                        return DTSValidationStatus.VS_ISCORRUPT;
                    }
                    if (ComponentType == ComponentType.SourceAdapter || ComponentType == ComponentType.DestinationAdapter)
                    {
                        var reqTemplParas= epTemp.ParametersWithTemplate;

                        if (reqTemplParas != null && reqTemplParas.Count > 0)
                        {
                            // Candidates are the required parameters that have no value of their
                            // own, and each source below removes the ones it supplies. Example: id
                            // and key are required, id is set in the component's parameters and
                            // key on the connection, so nothing is left to report.
                            List<IApiParameter> reqTemplParasApply = reqTemplParas
                                .Where(p => p.Required && String.IsNullOrEmpty(p.Value)).ToList();

                            if (reqTemplParasApply != null && reqTemplParasApply.Count > 0)
                            {
                                // Sources in order: component parameters, connection key-value
                                // pairs, then the connection's auth parameters when auth is set.
                                ApplyPropUpdatesToPara(reqTemplParasApply, ApiRequest.Parameters);
                                ApplyPropUpdatesToPara(reqTemplParasApply, conn.ParametersKeyValuePairs);

                                if(conn.Auth!=null)
                                    ApplyPropUpdatesToPara(reqTemplParasApply, conn.Auth.ParametersWithTemplate);

                                var errorParas = false;

                                if (reqTemplParasApply.Count > 0)
                                {
                                    // Destinations also drop parameters that an input column will
                                    // supply.
                                    if (ComponentType == ComponentType.DestinationAdapter)
                                    {
                                        ApplyDestinationOperationParams(epTemp, reqTemplParasApply, ApiRequest); //Some of the parameter in child endpoint can be provided once we know the master endpoint
                                    }
                                }

                                // Each leftover is checked against its own value with functions
                                // applied. Every empty one raises its own error before the method
                                // returns corrupt, so all missing names are reported in one pass.
                                foreach (var temp2 in reqTemplParasApply)
                                {
                                    if (!CryptUtil.IsNullOrEmpty(temp2.GetValueWithFunctionApplied(temp2.Value)))
                                        continue;
                                    FireError("Error: Parameter {" + temp2.Name + "} on " + temp2.Label + " cannot be empty! " +
                                              "You can set Value from Tables page");
                                    errorParas = true;
                                }

                                if (errorParas)
                                    return DTSValidationStatus.VS_ISCORRUPT;
                            }
                        }
                    }
                }

                return DTSValidationStatus.VS_ISVALID;
            }
            catch (Exception e)
            {
                String err = CommonUtil.GetError(e, true, false, false);
                FireError(err);
                return DTSValidationStatus.VS_ISCORRUPT;
            }
        }

        /// <summary>
        /// Removes from parms, in place, each parameter an input column will fill. A column
        /// carrying the output prefix removes the parameter with the stripped name, e.g. $output_id
        /// removes id. Any other column is matched to an endpoint input column, then removes a
        /// parameter sourced from that column as a parameter, or else the one with the endpoint
        /// column's name.
        /// </summary>
        void ApplyDestinationOperationParams(IApiEndPoint ep, List<IApiParameter> parms, ApiDataRequest apiRequest)
        {
            List<IColumnInfo> inputCols = GetInputColInfos(true, true);

            if (inputCols != null)
            {
                var inCols = ep.InputColumnsWithTemplate;
                foreach (var inCol in inputCols)
                {

                    string colName = inCol.ExternalColumnName;
                    if (colName.StartsWith(Consts.OUTPUT_PARAM_COL_PREFIX))
                    {
                        colName = colName.Remove(0, Consts.OUTPUT_PARAM_COL_PREFIX.Length);

                        var removeItem = parms.FirstOrDefault(p => p.Name == colName);
                        if (removeItem != null)
                            parms.Remove(removeItem);
                        continue;
                    }

                    // Suffix match: an external name Name also matches an endpoint column named
                    // LastName, and the first match wins.
                    var inputCol = inCols.FirstOrDefault(p => p.Name.EndsWith(inCol.ExternalColumnName));

                    if (inputCol != null)
                    {
                        var removeItem = parms.FirstOrDefault(p => p.Source == SourceType.Column && p.SourceValue == colName && p.Destination == DestinationType.Parameter)
                                         ?? parms.FirstOrDefault(p => p.Name == inputCol.Name);
                        if (removeItem != null)
                            parms.Remove(removeItem);
                    }
                }
            }
        }

        /// <summary>
        /// For each source parameter whose value is non-empty after functions are applied, removes
        /// the first required parameter with the same name; a null source list changes nothing.
        /// </summary>
        static void ApplyPropUpdatesToPara(List<IApiParameter> requiredParas, List<IApiParameter> sourceParas)
        {
            if (sourceParas == null) return;

            foreach (var sourcePara in sourceParas)
            {
                var matchedPara = requiredParas.FirstOrDefault(p => p.Name == sourcePara.Name);
                if (matchedPara != null && !CryptUtil.IsNullOrEmpty(sourcePara.GetValueWithFunctionApplied(sourcePara.Value)))
                    requiredParas.Remove(matchedPara);
            }
        }

        /// <summary>
        /// Calls CreateCustomProperties with no extra step, so it fits the parameterless callback
        /// that ProvideComponentProperties passes.
        /// </summary>
        void CreateDefaultCustomProperties()
        {
            CreateCustomProperties(null);
        }
        #endregion


    }

    /// <summary>
    /// Names, flags and texts shared by ApiSource and the provider-specific sources. COMP_TYPE is
    /// SourceAdapter, so components built through ApiSource take the source branches of
    /// RestComponentBase.
    /// </summary>
    public static class Consts
    {
        public const int CUR_VERSION = 1;

        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;
        public static readonly bool IsAsyncTransform = false;


        //Jira Source
        public const string CLASSNAME_JIRA = "JiraSource";
        public const string DISPLAY_NAME_BASE_JIRA = "Jira Source";
        public const string DESCRIPTION_JIRA = "Read data from Jira.";
        /// <summary>
        /// JiraSource passes this, with the matching description and class name, to ApiSource's
        /// constructor.
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX_JIRA = "ZS Jira Source";
        public const string ICO_FILE_JIRA = "TelriTor.PowerPack.Resources.Adapter.JiraSource-Jira.ico";
        public const string UI_TYPE_NAME_JIRA = "TelriTor.PowerPack.Adapter.ApiSource.JiraSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL_JIRA = @"https://vendor.example/links/?id=ssis_powerpack_help&src=JiraSource";

        //SharePoint Source
        public const string CLASSNAME_SHAREPOINT = "SharePointSource";
        public const string DISPLAY_NAME_BASE_SHAREPOINT = "SharePoint Online Source";
        public const string DESCRIPTION_SHAREPOINT = "Read data from SharePoint Online.";
        public const string DISPLAY_NAME_TOOLBOX_SHAREPOINT = "ZS SharePoint Online Source";
        public const string ICO_FILE_SHAREPOINT = "TelriTor.PowerPack.Resources.Adapter.ApiSource-SharePoint.ico";
        public const string UI_TYPE_NAME_SHAREPOINT = "TelriTor.PowerPack.Adapter.ApiSource.SharePointSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL_SHAREPOINT = @"https://vendor.example/links/?id=ssis_powerpack_help&src=SharePointSource";

        //.Net Rest Source
        public const string CLASSNAME = "ApiSource";
        public const string DISPLAY_NAME_BASE = "API Source (SaaS & Cloud Connectors)";
        public const string DESCRIPTION = "Read data from popular API (SaaS and cloud services) using predefined or custom connectors.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS API Source (SaaS & Cloud Connectors)";
        
        public const string HELP_URL = @"https://vendor.example/links/?id=ssis_powerpack_help&src=ApiSource";

        //All flavours use same information so only do judgement here
        public const string CONTACT_INFO = "API Source (SaaS & Cloud Connectors); TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";

        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.ApiSource.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.ApiSource.ApiSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";


        //Properties

        public const string PROP_RUNTIMECONNECTION = "ZS-API";

        public const string PROP_RUNTIMECONNECTION_DESC = "Select Runtime Connection Type ZS-API for this component";
        /// <summary>
        /// Label passed to ValidatePlaceHolders when the parameter JSON is checked.
        /// </summary>
        public const string PROP_PARAMETERS = "Parameters";
        public const string PROP_PARAMETERS_DESC = "Parameters overrides for selected endpoint. Value set of these parameters overrides any default value defined in API Template";
        public const string PROP_PARAMETERS_DEFAULT = "";


        /// <summary>
        /// Marks input columns that feed endpoint parameters, and prefixes the keys of
        /// DestinationOutputParaColumnLookup.
        /// </summary>
        public const string OUTPUT_PARAM_COL_PREFIX = "$output_";
    }


}
