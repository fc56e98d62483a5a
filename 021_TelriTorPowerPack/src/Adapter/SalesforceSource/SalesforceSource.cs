using System;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Crm.Salesforce;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.CrmData;

namespace TelriTor.PowerPack.Adapter.SalesforceSource
{
    /// <summary>
    /// Class analogous to the SalesforceSource component 
    /// </summary>
    [DtsPipelineComponent(
        UITypeName = Consts.UI_TYPE_NAME,
        CurrentVersion = Consts.CUR_VERSION,
        DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
        Description = Consts.DESCRIPTION,
        ComponentType = Consts.COMP_TYPE,
        IconResource = Consts.ICO_FILE)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SalesforceSource : CrmSourceBase
    {
        /// <summary>
        /// Default constructor. Initialize base class members
        /// </summary>
        public SalesforceSource()
            : base(Consts.PROP_RUNTIMECONNECTION, Consts.PROP_BATCHSIZE_DEFAULT, Consts.CONTACT_INFO, 18)
        {
            // Date values are converted late rather than as each row is read; the conversion set
            // up in PrimeOutput depends on this being on from construction.
            DelayedDateConversion = true;
        }

        /// <summary>
        /// This is called while placing component on designer surface or while pressing Reset button on advanced editor
        /// </summary>
        public override void ProvideComponentProperties()
        {
            // Order of the callbacks matters to the base setup: inputs and outputs exist before
            // properties, and runtime connections come last.
            ProvideComponentPropertiesInternal(
                Consts.DISPLAY_NAME_BASE,
                Consts.DESCRIPTION,
                Consts.CONTACT_INFO,
                CreateInputs,
                CreateOutputs,
                () => CreateDefaultProperties(null),
                CreateRuntimeConnections);
        }

        public override void PreExecute()
        {
            // The license is checked before any base pre-execution work, so an unlicensed run
            // stops before connections or buffers are prepared.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.Source, LicenseType.Source_PayPerConnector, LicenseType.Product));
            base.PreExecute();

            // Request settings are loaded after the base PreExecute so the common properties it
            // prepares are available to the request.
            LoadRequestSettings();
        }

        #region Main Dts/ComponentProperty Routines

        /// <summary>
        /// This is called while placing component on designer surface or while pressing Reset button on advanced editor
        /// </summary>
        private void CreateDefaultProperties(Action onDemandPropertyCreation)
        {
            // Optional hook for properties created on demand; null is passed from
            // ProvideComponentProperties, so nothing extra runs there.
            onDemandPropertyCreation?.Invoke();           
            CreateProp_AccessMode();                 
            CreateProp_EnableBulkMode();                        
            // Base properties are created after the component ones, so any with the same name were
            // already added by the calls above.
            base.CreateDefaultProperties();
        }

        /// <summary>
        /// This is called while placing component on designer surface or while pressing Reset button on advanced editor
        /// </summary>
        void CreateProp_AccessMode()
        {
            // The default is stored as the enum value and then given an enum picker, so the
            // designer offers only SalesforceDataAccessMode names.
            var p= CreatePropertySafe(CrmConsts.PROP_ACCESSMODE, Consts.PROP_ACCESSMODE_DESC, Consts.PROP_ACCESSMODE_DEFAULT, "", true);

            SsisHelper.SetPropEditor_EnumPicker(p, typeof(SalesforceDataAccessMode));      
        }

        /// <summary>
        /// This is called while placing component on designer surface or while pressing Reset button on advanced editor
        /// </summary>
        void CreateProp_EnableBulkMode()
        {
            // Bulk mode is off by default; SetSourcePropertiesToRequest reads it back with the
            // same false default.
            CreatePropertySafe(CrmConsts.PROP_ENABLE_BULKMODE, CrmConsts.PROP_ENABLE_BULKMODE_DESC, false, "", true);
        }

        /// <summary>
        /// This is called while placing component on designer surface or while pressing Reset button on advanced editor
        /// </summary>
        private void CreateRuntimeConnections()
        {
            CreateRuntimeConnections(true, Consts.PROP_RUNTIMECONNECTION, Consts.PROP_RUNTIMECONNECTION_DESC);
        }

        /// <summary>
        /// Loads common properties and sets the request from component properties
        /// </summary>
        private void LoadRequestSettings()
        {
            LoadCommonProperties();

            //For advanced editor init task (Don't make/load any connection here)
            SetSourcePropertiesToRequest();
        }

        /// <summary>
        /// Typed view of CrmRequest; valid only after SetSourcePropertiesToRequest has assigned a
        /// SalesforceDataRequest, and it throws if another request type is stored.
        /// </summary>
        private SalesforceDataRequest SfRequest
        {
            get { return (SalesforceDataRequest)CrmRequest; }
        }

        /// <summary>
        /// Creates new request and sets its properties from component properties
        /// </summary>
        private void SetSourcePropertiesToRequest()
        {
            // A fresh request each time, so values from an earlier Validate or PreExecute never
            // leak into this one.
            CrmRequest = new SalesforceDataRequest();
            SfRequest.AccessMode = this.GetProperty<SalesforceDataAccessMode>(CrmConsts.PROP_ACCESSMODE, Consts.PROP_ACCESSMODE_DEFAULT);
            CrmRequest.EnableBulkMode = GetProperty(CrmConsts.PROP_ENABLE_BULKMODE, false);
            LoadRequestInfoForSource();
        }

        /// <summary>
        /// This is called at runtime (each time you run package or debug)
        /// </summary>
        public override void AcquireConnections(object transaction)
        {
            AcquireConnectionsInternal<SalesforceConnection>(transaction);
        }

        ///<summary>
        /// This is called when the runtime engine is about to execute.
        /// If the user modifies the component in the designer, this method will be executed
        /// just before the ser saves goes back to the editor.
        /// Use this method to do a last check and fix any settings user made on the editor
        ///</summary>
        public override DTSValidationStatus Validate()
        {
            SetSourcePropertiesToRequest();
            // Properties are copied into the request before base validation, so the base checks
            // see the current AccessMode and bulk setting.
            DTSValidationStatus retStatus = base.Validate();
            if (retStatus != DTSValidationStatus.VS_ISVALID) return retStatus;

            return DTSValidationStatus.VS_ISVALID;
        }

        #endregion

        #region Output Handling   

        /// <summary>
        /// This method is called for Source component once, when the pipeline is executing.
        /// It allows you to add rows. Source component inherits from PipelineComponent and gets metadata directly from the 
        /// component itself.
        /// Called before pipeline execution
        /// </summary>
        public override void PrimeOutput(int outputs, int[] outputIDs, PipelineBuffer[] buffers)
        {
            #region Setup Delayed Date/Time Conversion code (Optional)

            // CrmRequest can be null when PrimeOutput runs without a prior load, so both bulk-mode
            // blocks test it first.
            if (CrmRequest != null && CrmRequest.EnableBulkMode)
            {
                //Count col should not return int32.minvalue when returning nulls
                _treatEmptyNumberAsNull = true;
                _treatEmptyBoolAsNull = true;
                _treatEmptyDateAsNull = true;
            }
            #endregion

            // In bulk mode any records left from an earlier run are cleared before the base starts
            // filling buffers.
            if (CrmRequest != null && CrmRequest.EnableBulkMode)
                CrmRequest.SetRecords(null, _outColInfos); //Clear records

            base.PrimeOutput(outputs, outputIDs, buffers);
        }

        /// <summary>
        /// Called while updating metadata using advanced editor. It help add/remove/update input/output columns 
        /// or reinitializes its properties as per its right advanced editor panel values
        /// </summary>
        public override void ReinitializeMetaData()
        {
            base.ReinitializeMetaData();

            // Only the columns the user selected are used, not every upstream column.
            AlwaysUseAllVirtualInputColumns = false;
            // Settings are reloaded before columns are generated because the output columns depend
            // on the current access mode and request.
            LoadRequestSettings();            
            GenerateOutputColumns();

            #region Error Handling

            // Error output columns are added after the main outputs exist so they can mirror them.
            AddOrUpdateErrorOutputColumnsIfNeeded();

            #endregion
        }
        #endregion Output Handling 
    }
}
