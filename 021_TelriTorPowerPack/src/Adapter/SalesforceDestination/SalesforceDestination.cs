using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Crm;
using TelriTor.Crm.Salesforce;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.CrmData;

namespace TelriTor.PowerPack.Adapter.SalesforceDestination
{
    /// <summary>
    ///     Generic Salesforce Destination extends CRM Destination Base class.
    ///     It can combine any external columns at runtime
    /// </summary>
    [DtsPipelineComponent(
        CurrentVersion = Consts.CUR_VERSION,
        DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
        Description = Consts.DESCRIPTION,
        ComponentType = Consts.COMP_TYPE,
        IconResource = Consts.ICO_FILE,
        UITypeName = Consts.UI_TYPE_NAME)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SalesforceDestination : CrmDestinationBase, ISupportOptionalOutputs
    {
        /// <summary>
        ///     Default constructor. Initialize base class members
        /// </summary>
        public SalesforceDestination()
            : base(Consts.PROP_RUNTIMECONNECTION, Consts.PROP_BATCHSIZE_DEFAULT, $"{Consts.CONTACT_INFO}{10000.ToString()}", 18)
        {
            // Allows custom properties on external columns, which the destination uses for
            // per-column mapping settings.
            SupportCustomPropsForExtCols = true;
        }

        /// <summary>
        ///     This is called while placing component on designer surface or while pressing Reset button on advanced editor
        /// </summary>
        public override void ProvideComponentProperties()
        {
            // The request must exist before base setup, since property creation may read it.
            CrmRequest = new SalesforceDataRequest();

            ProvideComponentPropertiesInternal(
                Consts.DISPLAY_NAME_BASE,
                Consts.DESCRIPTION,
                Consts.CONTACT_INFO,
                CreateInputs,
                CreateOutputs,
                () => CreateDefaultProperties(null),
                CreateRuntimeConnections);
        }

        /// <inheritdoc />
        public override void PreExecute()
        {
            CheckLicenseDts(false,
                GetLicenseTypes(LicenseType.Destination, LicenseType.Destination_PayPerConnector,
                    LicenseType.Product));
            base.PreExecute();
            LoadRequestSettings();
        }

        /// <summary>
        ///     This is called while placing component on designer surface or while pressing Reset button on advanced editor
        /// </summary>
        private void CreateDefaultProperties(Action onDemandPropertyCreation)
        {
            onDemandPropertyCreation?.Invoke();
            // Write mode is created first; other properties such as the key field only matter for
            // some modes.
            CreateProp_ExposeWriteMode();           
            CreateProb_AssignmentRuleId();
            CreateProb_UseDefaultAssignmentRule();      
            CreateProp_KeyFieldName();           
            CreateProp_EnableBulkMode();
            CreateProp_MaxRowsPerJob();
            CreateProp_ConcurrencyMode();
            CreateProp_BulkApiVersion();
            // Base properties come last, after all Salesforce-specific ones.
            base.CreateDefaultProperties();
        }

        /// <summary>
        /// This is called while placing component on designer surface or while pressing Reset button on advanced editor
        /// </summary>
        void CreateProp_ExposeWriteMode()
        {
            var p=CreatePropertySafe(CrmConsts.PROP_OPERATION, CrmConsts.PROP_OPERATION_DESC, Consts.PROP_OPERATION_DEFAULT, "", true);
            SsisHelper.SetPropEditor_EnumPicker(p, typeof(SalesforceDataWriteMode));          
            
        }

        /// <summary>
        /// This is called while placing component on designer surface or while pressing Reset button on advanced editor
        /// </summary>
        void CreateProb_AssignmentRuleId()
        {
            // Empty by default; the description gives 'TRUE' and 'FALSE' as values that choose the
            // default assignment rule.
            var p = CreatePropertySafe("AssignmentRuleId", @"Salesforce assignment rule ID. The strings 'FALSE' and 'TRUE' are used to specify whether to use the default assignment rule that is assigned (in the user's profile/layout)", "", "", true);            
        }

        /// <summary>
        /// This is called while placing component on designer surface or while pressing Reset button on advanced editor
        /// </summary>
        void CreateProb_UseDefaultAssignmentRule()
        {
            var p = CreatePropertySafe("UseDefaultAssignmentRule", @"Uses default Salesforce assignment rule", false, "", true);
        }

        /// <summary>
        /// This is called while placing component on designer surface or while pressing Reset button on advanced editor
        /// </summary>
        void CreateProp_KeyFieldName()
        {
            var p=CreatePropertySafe(CrmConsts.PROP_UPSERT_KEY_FIELD, Consts.PROP_UPSERT_KEY_FIELD_DESC, "", "", true);
            // The key field uses a column picker editor, so the value is a column name that
            // Validate later checks is mapped.
            p.TypeConverter = SsisHelper.GetKeyColumnsEditor();
          
        }

        /// <summary>
        /// This is called while placing component on designer surface or while pressing Reset button on advanced editor
        /// </summary>
        void CreateProp_EnableBulkMode()
        {
            var p=CreatePropertySafe(CrmConsts.PROP_ENABLE_BULKMODE, CrmConsts.PROP_ENABLE_BULKMODE_DESC, false, "", true);
        }

        /// <summary>
        /// This is called while placing component on designer surface or while pressing Reset button on advanced editor
        /// </summary>
        void CreateProp_MaxRowsPerJob()
        {
            // Default of 500000 rows per bulk job; LoadRequestSettings reads it with the same
            // default.
            CreatePropertySafe(Consts.PROP_MAX_ROWS_PER_JOB, Consts.PROP_MAX_ROWS_PER_JOB_DESC, 500000, "", true);
        }

        /// <summary>
        /// This is called while placing component on designer surface or while pressing Reset button on advanced editor
        /// </summary>
        void CreateProp_ConcurrencyMode()
        {    
            var p= CreatePropertySafe(Consts.PROP_CONCURRENCY_MODE, Consts.PROP_CONCURRENCY_MODE_DESC, ConcurrencyMode.Parallel, "", true);    
        }

        /// <summary>
        /// This is called while placing component on designer surface or while pressing Reset button on advanced editor
        /// </summary>
        void CreateProp_BulkApiVersion()
        {
            CreatePropertySafe(Consts.PROP_BULKAPI_VER, Consts.PROP_BULKAPI_VER_DESC, BulkAPiVersion.V1, "", true);
        }


        /// <summary>
        /// This is called while placing component on designer surface or while pressing Reset button on advanced editor
        /// </summary>
        private void CreateRuntimeConnections()
        {
            CreateRuntimeConnections(true, Consts.PROP_RUNTIMECONNECTION, Consts.PROP_RUNTIMECONNECTION_DESC);          
        }

        public override void PerformUpgrade(int pipelineVersion)
        {
            // On upgrade the property creation runs again so older packages gain properties added
            // since; CreatePropertySafe is used for every one.
            this.PerformUpgrade(pipelineVersion, () =>
            {
                CreateDefaultProperties(null);
            });
        }

        private SalesforceDataRequest SfRequest
        {
            get { return (SalesforceDataRequest)CrmRequest; }
        }

        /// <summary>
        /// Sets the request property after loading properties
        /// </summary>
        private void LoadRequestSettings()
        {
            // Common properties load first; the request is then rebuilt so no earlier settings
            // remain.
            LoadCommonProperties();

            //Reset Request props
            CrmRequest = new SalesforceDataRequest();

            SalesforceDataWriteMode wmNative= this.GetProperty<SalesforceDataWriteMode>(CrmConsts.PROP_OPERATION,
                Consts.PROP_OPERATION_DEFAULT);

            // The generic write mode drives the shared base logic, while the native value is kept
            // for Salesforce-specific handling.
            CrmRequest.WriteMode = ConvertToEnum(wmNative);    
            SfRequest.WriteModeNative = wmNative;
            SfRequest.AssignmentRuleId = this.GetProperty<string>("AssignmentRuleId", "");
            SfRequest.UseDefaultAssignmentRule = GetProperty("UseDefaultAssignmentRule", false);
            CrmRequest.KeyFieldName = this.GetProperty<string>(CrmConsts.PROP_UPSERT_KEY_FIELD, "");         
            CrmRequest.EnableBulkMode = GetProperty(CrmConsts.PROP_ENABLE_BULKMODE, false);           
            SfRequest.ConcurrencyMode = this.GetProperty<ConcurrencyMode>(Consts.PROP_CONCURRENCY_MODE, ConcurrencyMode.Parallel);
            CrmRequest.MaxRowsPerJob = GetProperty(Consts.PROP_MAX_ROWS_PER_JOB, 500000);
            // Stored as an int so the version can be compared numerically below.
            SfRequest.BulkApiVersion = (int)this.GetProperty< BulkAPiVersion >(Consts.PROP_BULKAPI_VER, BulkAPiVersion.V1);

            // Bulk API versions above 1 turn on blank-type handling; version 1 leaves the current
            // setting unchanged.
            if (SfRequest.BulkApiVersion > 1)
                EnableBlankTypeHandling = true;

            // Bulk mode switches to asynchronous outputs; ReinitializeMetaData and Validate branch
            // on this flag.
            HasAsyncOutputs = CrmRequest.EnableBulkMode;

            //Reset extra options
            LoadRequestInfoForDestination();
        }

        /// <summary>
        /// Maps the Salesforce write mode to the shared CRM enum; any value outside the four known
        /// modes throws.
        /// </summary>
        CrmDataWriteMode ConvertToEnum(SalesforceDataWriteMode e)
        {
            switch (e)
            {
                case SalesforceDataWriteMode.Insert:
                    return CrmDataWriteMode.Insert;
                case SalesforceDataWriteMode.Update:
                    return CrmDataWriteMode.Update;
                case SalesforceDataWriteMode.Upsert:
                    return CrmDataWriteMode.UpdateOrInsert;
                case SalesforceDataWriteMode.Delete:
                    return CrmDataWriteMode.Delete;
                default:
                    throw new ArgumentOutOfRangeException("Invalid WriteMode on SFDC destination");
            }
        }

        public override void ReinitializeMetaData()
        {
            try
            {
                base.ReinitializeMetaData();

                AlwaysUseAllVirtualInputColumns = false;
                LoadRequestSettings();

                IDTSOutput100 errOutput = GetErrorOutput();

                GenerateInputColumns();


                #region Output Handling

                if (HasAsyncOutputs)
                {
                    // In async mode the outputs are rebuilt if there is no error output, if it is
                    // still synchronous (SynchronousInputID > 0), or if the column counts differ.
                    if (errOutput == null || errOutput.SynchronousInputID > 0 || ShouldUpdateOutputDueToCountMismatch())
                    {
                        // Rebuilds the outputs as asynchronous outputs.
                        CreateCrmOutputs(false, true);
                    }
                    else if (ShouldSyncOutputDueToColumnMismatch())
                    {
                        // Columns are only resynchronised when the outputs already have the right
                        // shape but column names or types have drifted.
                        SyncExistingOutputColumns();
                    }
                }
                else
                {
                    //If Error Output not exists then only this code kicks in and re-creates columns
                    if (errOutput == null || errOutput.SynchronousInputID == 0 || ShouldUpdateOutputDueToCountMismatch())
                    {
                        CreateCrmOutputs(true, true);
                    }

                    #region Error Handling

                    AddOrUpdateErrorOutputColumnsIfNeeded();

                    #endregion
                }
                #endregion
            }
            catch (COMException ex)
            {
                // COM errors from metadata calls are rethrown as data-flow exceptions tied to this
                // component.
                SsisHelper.ThrowDataFlowException(ex, ComponentMetaData);
            }
        }

        /// <summary>
        /// This is called at runtime (each time you run package or debug)
        /// </summary>
        public override void AcquireConnections(object transaction)
        {
            AcquireConnectionsInternal<SalesforceConnection>(transaction);
        }

        public override DTSValidationStatus Validate()
        {
            // Settings are reloaded first so validation reflects the current property values.
            LoadRequestSettings();

            var vs = base.Validate();
            if (vs != DTSValidationStatus.VS_ISVALID)
                return vs;

            if (CrmRequest.WriteMode == CrmDataWriteMode.Update || CrmRequest.WriteMode == CrmDataWriteMode.Delete)
            {
                // Update and Delete locate records by Id, so an Id column must be mapped.
                vs = ValidateRequiredColumnMapped("Id",
                    string.Format(@"'Id' is required col with mode '{0}'", CrmRequest.WriteMode), false);
                if (vs != DTSValidationStatus.VS_ISVALID)
                    return vs;
            }

            if (CrmRequest.WriteMode == CrmDataWriteMode.UpdateOrInsert)
            {
                // An upsert needs an external key column; an empty KeyFieldName breaks validation.
                if (string.IsNullOrEmpty(CrmRequest.KeyFieldName))
                {
                    FireError("KeyColumn is required with mode 'Merge'");
                    return DTSValidationStatus.VS_ISBROKEN;
                }

                vs = ValidateRequiredColumnMapped(CrmRequest.KeyFieldName,
                    string.Format(@"'{1}' col is required with mode '{0}' in 'External Key' property",
                        CrmRequest.WriteMode, CrmRequest.KeyFieldName), false);
                if (vs != DTSValidationStatus.VS_ISVALID)
                    return vs;
            }

            // Over 200 rows per batch is allowed only in bulk mode; bulk mode itself is capped at
            // 10000. For example, 500 passes only with bulk mode on.
            if (CrmRequest.BatchSize > 200)
            {
                if (!CrmRequest.EnableBulkMode)
                {
                    FireError("Max batch size cannot be more then 200 for non-bulk mode");
                    return DTSValidationStatus.VS_ISBROKEN;
                }
            }

            if (CrmRequest.EnableBulkMode)
            {
                if (CrmRequest.BatchSize > 10000)
                {
                    FireError("Max batch size cannot be more then 10000 in bulk mode");
                    return DTSValidationStatus.VS_ISBROKEN;
                }
            }

            // The thread limit of 128 is checked only outside bulk mode.
            if (!CrmRequest.EnableBulkMode)
            {
                if (CrmRequest.EnableParallelThreads)
                {
                    if (CrmRequest.MaxParallelThreads > 128)
                    {
                        FireError("Thread number cannot be more then 128.");
                        return DTSValidationStatus.VS_ISBROKEN;
                    }
                }
            }

            var errOutput = GetErrorOutput();
            // A mismatch between the output shape and the bulk mode asks for ReinitializeMetaData
            // instead of failing.
            if (HasAsyncOutputs)
            {
                if (errOutput != null)
                {
                    if (errOutput.SynchronousInputID > 0)
                        return DTSValidationStatus.VS_NEEDSNEWMETADATA;
                }

                if (ShouldSyncOutputDueToColumnMismatch())
                    return DTSValidationStatus.VS_NEEDSNEWMETADATA;
            }
            else
            {
                //If Error Output not exists then only this code kicks in and re-creates columns
                if ((errOutput != null && errOutput.SynchronousInputID == 0))
                    return DTSValidationStatus.VS_NEEDSNEWMETADATA;
            }
            return DTSValidationStatus.VS_ISVALID;
        }

        /// <summary>
        /// Checks whether existing output columns are out of sync with input columns.
        /// </summary>
        private bool ShouldSyncOutputDueToColumnMismatch()
        {
            IDTSInput100 input = GetInput();
            IDTSOutput100 wsu = SsisHelper.GetOutputByName(ComponentMetaData, OUTPUT_NEW);
            // Output names are tried in order: async with ack, then async, then buffer.
            if (wsu == null) wsu = SsisHelper.GetOutputByName(ComponentMetaData, OUTPUT_UPDATED);
            if (wsu == null) wsu = SsisHelper.GetOutputByName(ComponentMetaData, OUTPUT_DELETED);

            if (wsu == null)
                return false;

            int inputColCount = input.InputColumnCollection.Count;
            // One output column is not an input column, so one is subtracted; 5 inputs match 6
            // output columns.
            int outputColCount = wsu.OutputColumnCollection.Count - 1;

            if (inputColCount != outputColCount)
                return true;

            //Loop throw input column and verify DataType matched in output
            Dictionary<string, IDTSOutputColumn100> dicOutput = new Dictionary<string, IDTSOutputColumn100>();
            // A duplicate output column name would make Add throw.
            foreach (IDTSOutputColumn100 scol in wsu.OutputColumnCollection)
                dicOutput.Add(scol.Name, scol);

            foreach (IDTSInputColumn100 input100 in input.InputColumnCollection)
            {
                if (!dicOutput.ContainsKey(input100.Name))
                    return true;

                IDTSOutputColumn100 outCol = dicOutput[input100.Name];
                // Type, length, precision and scale must all match; any difference means a resync.
                if (input100.DataType == outCol.DataType && input100.Length == outCol.Length &&
                    input100.Precision == outCol.Precision && input100.Scale == outCol.Scale)
                    continue;
                return true;
            }

            return false;
        }
    }
}
