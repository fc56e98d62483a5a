/*
 * Writes pipeline rows to an API through a RestConnection and can send the API's responses to an
 * optional response output. Validate checks how that output is set up and requires at least one
 * input column. It also requires every endpoint input column and URL parameter marked required to
 * be mapped or given a value. At run time, PrimeOutput finds the error buffer and the response
 * buffer. UpdateBatchSize runs once to decide whether rows may be batched, OnProcessSaveResult
 * writes a row for each save result, and EndOutputs closes the response rowset.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.PowerPack.Adapter.ApiSource;
using TelriTor.PowerPack.Common;
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.Data;
using TelriTor.Common.Util;
using TelriTor.Rest;

namespace TelriTor.PowerPack.Adapter.ApiDestination
{
    /// <summary>
    /// Run-Time and Editor Code.
    /// </summary>
    [DtsPipelineComponent(DisplayName = Consts.DISPLAY_NAME_TOOLBOX
        , Description = Consts.DESCRIPTION
        , IconResource = "TelriTor.PowerPack.Resources.Adapter.ApiDestination.ico"
        , ComponentType = ComponentType.DestinationAdapter
        , UITypeName = Consts.UI_TYPE_NAME
        , CurrentVersion = Consts.CUR_VERSION
    )]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ApiDestination : RestComponentBase, ISupportOptionalOutputs
    {
        /// <summary>
        /// Uses the API Destination names from Consts. The second constructor lets other code
        /// supply its own display name, description and class name.
        /// </summary>
        public ApiDestination()
            : this(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CLASSNAME)
        { }

        /// <summary>
        /// The batch size default of 10000 and an empty string go to the base class.
        /// UpdateBatchSize may later lower the batch size to 1.
        /// </summary>
        public ApiDestination(string displayName, string description, string className)
            : base(displayName, Consts.CONTACT_INFO, description, Consts.PROP_RUNTIMECONNECTION, Consts.PROP_RUNTIMECONNECTION_DESC, className,
            ComponentType.DestinationAdapter,
            Consts.SupportErrorOut,
            Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform,
            Consts.PROP_BATCHSIZE_DEFAULT, ""
            )
        {
            // Turns on support for a response output and sets the access-mode and query property
            // names to empty strings.
            SupportOutput = true;
            PROP_ACCESSMODE = "";
            PROP_QUERY = "";
        }

        /// <summary>
        /// Gets the class name through the virtual GetUIInfo, so an override of GetUIInfo changes
        /// the value returned here. The other four out values are discarded.
        /// </summary>
        protected string GetClassName()
        {
            string className, displayName, description, icoFile, helpFile;
            GetUIInfo(out className, out displayName, out description, out icoFile, out helpFile);
            return className;
        }

        /// <summary>
        /// Hands back the Consts values for the class name, display name, description, icon and
        /// help link.
        /// </summary>
        public virtual void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = Consts.CLASSNAME;
            displayName = Consts.DISPLAY_NAME_BASE;
            description = Consts.DESCRIPTION;
            icoFile = Consts.ICO_FILE;
            helpFile = Consts.HELP_URL;
        }

        /// <summary>
        /// Returns false, the same value as Consts.PROP_DoNotCreateOutputs_Default.
        /// </summary>
        public override bool GetDefaultDoNotCreateOutputs()
        {
            return false;
        }

        #region DTS

        /// <summary>
        /// Any exception thrown while ValidateMain runs is reported through FireError with the full
        /// exception text.
        /// </summary>
        public override DTSValidationStatus Validate()
        {
            try
            {
                return ValidateMain();
            }
            catch (Exception ex)
            {
                FireError("Error Validating component: " + ex.ToString());
                return DTSValidationStatus.VS_ISVALID;
            }
        }

        private DTSValidationStatus ValidateMain()
        {
            // Base validation runs first, and any status other than valid is returned unchanged.
            // The checks below therefore run only on a component the base class accepts.
            DTSValidationStatus returnStatus = base.Validate();
            if (returnStatus != DTSValidationStatus.VS_ISVALID)
                return returnStatus;

            // When response output is enabled, the standard output must exist. With OutputRaw set,
            // it must also pass IsValidOutputForRaw.
            if (EnableResponseOutput)
            {
                IDTSOutput100 standardOutput = GetOutput();
                if (standardOutput == null)
                {
                    FireError("Standard output is not defined but is eanbled. Please edit the component and make sure output columns are configured.");
                    return DTSValidationStatus.VS_ISBROKEN;
                }

                if (OutputRaw)
                {
                    if (!IsValidOutputForRaw(standardOutput))
                    {
                        FireError($"If Output Raw is true then the Output must have exactly three columns {DataResultOutputColumns.StatusCode}(int), {DataResultOutputColumns.RawResult}(text stream) & {DataResultOutputColumns.ContentType}(string)");
                        return DTSValidationStatus.VS_ISBROKEN;
                    }

                }
                
                
            }
            else
            {
                // A leftover output while response output is disabled only raises a warning, and
                // validation goes on.
                if (GetOutput() != null)
                {
                    FireWarning("Output column is not enabled but detected. As you have disable output evaluate (i.e. EnableResponseOutput = false). Please make sure Output is deleted to avoid any mapping issues.");
                }
            }


            // At least one input column is needed, even when the endpoint takes no values from
            // input.
            if (GetInput().InputColumnCollection.Count == 0)
            {
                FireError("Input column(s) not found. If no input is required then see docs on how to trigger execution once.");
                return DTSValidationStatus.VS_ISBROKEN;
            }

            //Validate Mapping
            var ep = RequestEndPointForDestination;
            // With no destination endpoint, the required-mapping checks are skipped and the
            // component counts as valid.
            if (ep != null)
            {
                // The endpoint is cast directly to ISupportApiInputColumns. If that cast fails,
                // the exception reaches the catch in Validate.
                List<IApiColumn> cols = ((ISupportApiInputColumns)ep).InputColumnsWithTemplate;

                if (cols != null && cols.Count > 0)
                {
                    // The labels of all required endpoint columns are checked for mapping, with no
                    // custom message formatter.
                    List<string> emptyRequiredParam =
                        cols.Where(e => e.Required).Select(e => e.Label).ToList();
                    DTSValidationStatus status = ValidateForRequiredInputColumnsAreMapped(
                        emptyRequiredParam, null);
                    if (status != DTSValidationStatus.VS_ISVALID)
                        return status;
                }

                //Validate Required Query Parameter(s) i.e. if User forgot to map query parameters
                List<IApiParameter> urlparams = ((ISupportApiTemplateParameters)ep).ParametersWithTemplate;
                if (urlparams != null && urlparams.Count > 0)
                {
                    // A URL parameter is still missing when it is required and has neither a Value
                    // nor a ValueTemplate. It is tracked by ColumnName.
                    List<string> emptyRequiredParam =
                        urlparams.Where(e => e.Required && CryptUtil.IsNullOrEmpty(e.Value) &&
                                             CryptUtil.IsNullOrEmpty(e.ValueTemplate)
                        ).Select(e => e.ColumnName).ToList();

                    if (emptyRequiredParam != null && emptyRequiredParam.Count > 0)
                    {
                        //Remove If we have value set in ApiRequest.Parameters
                        if (ApiRequest.Parameters != null)
                        {
                            // A candidate is removed when a component-level parameter with the
                            // same name, compared without case, yields a non-empty value once its
                            // functions are applied.
                            foreach (var itemParam in ApiRequest.Parameters)
                            {
                                if (
                                    emptyRequiredParam.Any(
                                        e => e.Equals(itemParam.ColumnName, StringComparison.OrdinalIgnoreCase)))
                                {
                                    //Check in ApiRequest Parameter
                                    if (!CryptUtil.IsNullOrEmpty(itemParam.GetValueWithFunctionApplied(itemParam.Value)))
                                    {
                                        emptyRequiredParam.Remove(itemParam.ColumnName);
                                    }
                                }
                            }
                        }


                        if (cols != null)
                        {
                            //Remove required params that is already having mapping
                            foreach (IApiColumn itemCol in cols.Where(e => e.MapToParam).ToList())
                            {
                                // An input column flagged MapToParam satisfies the first remaining
                                // candidate whose name equals its Label, ignoring case. For
                                // example, a required parameter "id" with no value is dropped when
                                // a column labelled "ID" has MapToParam set.
                                int idx = emptyRequiredParam.FindIndex(e =>
                                    e.Equals(itemCol.Label, StringComparison.OrdinalIgnoreCase));
                                if (idx >= 0)
                                    emptyRequiredParam.RemoveAt(idx);
                            }
                        }


                        // Names still left are reported through the formatter, so a missing "id"
                        // shows as MISSING_MAPPING(id).
                        DTSValidationStatus status = ValidateForRequiredInputColumnsAreMapped(emptyRequiredParam, e => $"MISSING_MAPPING({e})");
                        if (status != DTSValidationStatus.VS_ISVALID)
                            return status;
                    }
                }
            }

            return DTSValidationStatus.VS_ISVALID;
        }

        #endregion DTS

        #region Runtime

        /// <summary>
        /// Row handling is left entirely to the base class. Responses come back through
        /// OnProcessSaveResult.
        /// </summary>
        public override void ProcessInput(int inputID, PipelineBuffer buffer)
        {
            base.ProcessInput(inputID, buffer);
        }

        /// <summary>
        /// The response output buffer. It stays null when response output is disabled or its output
        /// is not attached, and OnProcessSaveResult then writes no rows.
        /// </summary>
        private PipelineBuffer _buffer;

        public override void PrimeOutput(int outputs, int[] outputIDs, PipelineBuffer[] buffers)
        {
            // The base pre-caching runs first. After it, the error buffer is always looked up by
            // the ID of the error output.
            PreCacheForPrimeOutput(outputs, outputIDs, buffers, ComponentMetaData);
            ErrorOutputID = GetErrorOutput().ID;
            BufferErr = FindBuffer(ErrorOutputID, outputIDs, buffers);
            if (EnableResponseOutput)
            {
                // Without an attached response output, AlwaysSaveOnBufferChange is true only when
                // the error output is attached.
                if (Output.IsAttached)
                {
                    _buffer = FindBuffer(Output.ID, outputIDs, buffers);
                }
                else
                {
                    _buffer = null;
                    IDTSOutput100 errorOutput = GetErrorOutput();
                    AlwaysSaveOnBufferChange = false;
                    if (errorOutput != null && errorOutput.IsAttached)
                        AlwaysSaveOnBufferChange = true;
                }
            }
        }

        protected override void EndOutputs()
        {
            // The base class finishes its outputs first. Then the response buffer is marked
            // end-of-rowset so downstream components know no more rows will come.
            base.EndOutputs();
            if (EnableResponseOutput)
            {
                if (_buffer != null)
                    _buffer.SetEndOfRowset();
            }
        }

        protected override string GetPropertyEditor(string propname, string defaultEditor)
        {
            // Returns the table-write editor for every property, ignoring both propname and
            // defaultEditor.
            return SsisHelper.GetTableWriteEditor();
        }

        protected override void LoadProperties()
        {
            base.LoadProperties();
        }

        /// <summary>
        /// Makes UpdateBatchSize run its logic once. It is set only when the connection is a
        /// RestConnection, so with any other connection each call goes through the base logic
        /// again.
        /// </summary>
        private bool _alreadyExecuted;
        /// <summary>
        /// Null whenever m_connection is not a RestConnection.
        /// </summary>
        private RestConnection _conn { get { return m_connection as RestConnection; } }

        protected override void UpdateBatchSize()
        {
            if (_alreadyExecuted)
                return;

            base.UpdateBatchSize();

            var conn = _conn;
            if (conn != null)
            {
                var ep = conn.UpdateApiRequestBatchSize(ApiRequest);
                // With no endpoint returned, the batch size stays whatever the base class and the
                // connection set.
                if (ep != null)
                {

                    // A batch size of 0 or 1 is clamped to 1, and no columns are checked.
                    if (ApiRequest.BatchSize <= 1)
                    {
                        //No need to send batches if we don't have batch URLs
                        ApiRequest.BatchSize = 1;
                    }
                    else
                    {
                        foreach (IColumnInfo col in GetInputColInfos(false, false))
                        {
                            // Only columns bound to URL parameters can force single-row requests.
                            // Other columns never change the batch size.
                            if (col.ExternalColumnName.StartsWith("@param_"))
                            {
                                var allParams = ((ISupportApiTemplateParameters)ep).ParametersWithTemplate;
                                var allInputs = ((ISupportApiInputColumns)ep).InputColumnsWithTemplate;

                                bool onlyCheckWriteParams = false;

                                if (allInputs != null)
                                {
                                    //We can have same query name in input and body param.
                                    //So if we detect in input params only check writable params
                                    string[] inNames = allInputs.Where(e => e.MapToParam).Select(e => e.Name).ToArray();
                                    // This is true when any endpoint input column is flagged
                                    // MapToParam.
                                    onlyCheckWriteParams = inNames != null && inNames.Length > 0;

                                    if (onlyCheckWriteParams)
                                    {
                                        //Sometimes we don't have proper definition of writable parameters in API template metadata
                                        //So here if request is writable and we don't have proper write params in ApiTemplate then keep the current batch size
                                        var tmp = allParams.Where(e => inNames.Contains(e.Label)); //We are using Label as Column Name not ColumnName!
                                        // When no parameter Label matches those names, the column
                                        // loop stops and the current batch size is kept for all
                                        // remaining columns.
                                        if (tmp == null || tmp.Count() == 0)
                                        {
                                            onlyCheckWriteParams = false;
                                            break;
                                        }
                                    }
                                }


                                // Only the first parameter whose ColumnName matches decides: it
                                // keeps batching only if it has a bulk function. When
                                // onlyCheckWriteParams is true, the loop is skipped and matched
                                // stays false. For example, with a batch size of 100, "@param_ids"
                                // bound to a bulk-capable parameter keeps 100, but any later
                                // @param_ column without one sets it to 1.
                                bool matched = false;
                                if (!onlyCheckWriteParams)
                                {
                                    foreach (var item in allParams)
                                    {
                                        if (item.ColumnName.Equals(col.ExternalColumnName, StringComparison.OrdinalIgnoreCase))
                                        {
                                            if (item.HasBulkFunction(false))
                                            {
                                                matched = true;
                                                break;
                                            }
                                            else
                                            {
                                                matched = false;
                                                break;
                                            }
                                        }
                                    }
                                }
                                if (!matched)
                                {
                                    // One column without a bulk-capable parameter is enough to
                                    // send every row on its own, so the scan stops here.
                                    ApiRequest.BatchSize = 1;
                                    break;
                                }
                            }

                        }
                    }
                }
                // Set even when no endpoint was returned, so the work above is not repeated for
                // later buffers.
                _alreadyExecuted = true;
            }
        }

        /// <summary>
        /// Rows are written only while the response output is attached. Each save result must be an
        /// ApiSaveResult, or an exception is thrown, and it produces one row in the response buffer
        /// when _buffer is set.
        /// </summary>
        protected override void OnProcessSaveResult(IEnumerable<ISaveResult> saveResults, PipelineBuffer buffer, bool lastBufferRowReached)
        {
            IDTSOutput100 output = GetOutput();
            if (output != null && output.IsAttached)
            {
                bool hasError = false;

                foreach (var saveResult in saveResults)
                {
                    if (saveResult is ApiSaveResult)
                    {
                        var result = saveResult as ApiSaveResult;

                        if (_buffer != null)
                        {
                            SqlDataRow row = result.Row;

                            _buffer.AddRow();
                            foreach (var item in _outColInfos)
                            {
                                string name = item.ExternalColumnName;
                                bool found;
                                // Each output column is looked up by its external name in the row
                                // the API returned.
                                object val = row.GetValueSafe(name, out found);
                                // An @param_ column missing from the response row takes the value
                                // of the matching parameter, with its functions applied, from
                                // DestinationOutputParaColumnLookup.
                                if (!found && DestinationOutputParaColumnLookup != null && DestinationOutputParaColumnLookup.Count > 0
                                    && name.StartsWith("@param_"))
                                {
                                    IApiParameter param;
                                    if (DestinationOutputParaColumnLookup.TryGetValue(name, out param))
                                        val = param.GetValueWithFunctionAppliedAsObject(param.Value, null, null);
                                }

                                // Conversion problems while setting a value are raised as warnings
                                // through FireWarning.
                                SsisHelper.SetBufferValue(_buffer, Output, hasError, val, item, name, name, true, 
                                    true, true, LoggingMode, (msg) => { FireWarning(msg); }, null);
                            }
                        }
                    }
                    else
                        throw new Exception("SaveResult is not support for SQLDestination ");
                }
            }
            else
            {
                if (saveResults != null)
                {
                    foreach (var saveResult in saveResults)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Method to detect raw output support
        /// </summary>
        public static bool IsValidOutputForRaw(IDTSOutput100 output)
        {
            // Only the column count is compared with 3. The column names and types listed in the
            // Validate error message are not checked here.
            if (output == null || output.OutputColumnCollection.Count != 3)
                return false;

            return true;
        }
        #endregion Runtime

    }
    /// <summary>
    /// The three columns of the raw response output, as RestConnection names them.
    /// </summary>
    public static class DataResultOutputColumns
    {
        public const string StatusCode = "__StatusCode";
        public const string RawResult = "__RawOutput";
        public const string ContentType = "__Headers";
    }

    /// <summary>
    /// Names, descriptions and defaults for this component and its properties. The constructor,
    /// GetUIInfo and the component attribute read from it.
    /// </summary>
    public class Consts
    {
        public const int CUR_VERSION = 1;
        public const ComponentType COMP_TYPE = ComponentType.DestinationAdapter;
        public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=ApiDestination";
        public const string CLASSNAME = "ApiDestination"; //Needed for ResourceList
        public const string DISPLAY_NAME_BASE = "API Destination (SaaS & Cloud Connectors)";
        public const string DESCRIPTION = "Write data to popular SaaS and cloud services using predefined or custom connectors."; 
        public const string DISPLAY_NAME_TOOLBOX = "ZS API Destination (SaaS & Cloud Connectors)"; //Needed for ResourceList
        public const string CONTACT_INFO = "API Destination (SaaS & Cloud Connectors); TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.ApiDestination.ico"; //Needed for ResourceList
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.ApiDestination.ApiDestinationUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502"; //Needed for ResourceList

        /// <summary>
        /// The runtime connection type name, passed to the base constructor together with its
        /// description.
        /// </summary>
        public const string PROP_RUNTIMECONNECTION = "ZS-API";
        public const string PROP_RUNTIMECONNECTION_DESC = "Select Runtime Connection Type ZS-API for this component";

        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;
                

        public const string PROP_PARAMETERS = "Parameters";
        public const string PROP_PARAMETERS_DESC = "Parameters overrides for selected endpoint. Value set of these parameters overrides any default value defined in API Template";
        public const string PROP_PARAMETERS_DEFAULT = "";
        
        //Destination
        public const string PROP_DEST_OPERATION = "Operation";
        public const string PROP_DEST_OPERATION_DESC = "Specifies operation for destination data load (e.g. Insert, Update, Delete etc). Default operation is Insert.";
        /// <summary>
        /// Insert is the default write operation.
        /// </summary>
        public const ApiDataWriteMode PROP_DEST_OPERATION_DEFAULT = ApiDataWriteMode.Insert;

        public const string PROP_DoNotCreateOutputs = "DoNotCreateOutputs";
        public const bool PROP_DoNotCreateOutputs_Default = false;

        public const string PROP_OUTPUT_RAW = "OutputRaw";
        public const string PROP_OUTPUT_RAW_DESC = "Output raw data instead of parsed rows/columns in the response output for downstream. This option is ignored if EnableResponseOutput is not true.";
        public const bool PROP_OUTPUT_RAW_DEFAULT = false;

        /// <summary>
        /// Passed by the second constructor as the starting batch size. UpdateBatchSize may replace
        /// it with the endpoint's size or with 1.
        /// </summary>
        public const int PROP_BATCHSIZE_DEFAULT = 10000;

    }
}
