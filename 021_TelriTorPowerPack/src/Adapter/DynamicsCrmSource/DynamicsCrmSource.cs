/*
 * Implements the SSIS source component for Dynamics CRM data on top of CrmSourceBase. At design
 * time, ProvideComponentProperties gives the base helper delegates that create inputs, outputs,
 * the AccessMode property plus common properties, and the runtime connection. ReinitializeMetaData
 * and Validate rebuild the request from stored properties, so regenerated columns and validation
 * reflect the current settings. At run time, PreExecute checks the license, runs the base setup,
 * then loads common properties and a new DynamicsCrmDataRequest into CrmRequest. The request
 * property only casts CrmRequest, so it must be read after LoadCrmRequestInfo has assigned it.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common;
using TelriTor.Crm.DynamicsCrm;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.CrmData;

namespace TelriTor.PowerPack.Adapter.DynamicsCrmSource
{
    [DtsPipelineComponent(
        UITypeName = Consts.UI_TYPE_NAME,
        CurrentVersion = Consts.CUR_VERSION,
        DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
        Description = Consts.DESCRIPTION,
        ComponentType = Consts.COMP_TYPE,
        IconResource = Consts.ICO_FILE
    )]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DynamicsCrmSource : CrmSourceBase
    {
        /// <summary>
        /// Passes the display name, the 2000-row default batch size and the inherited default query
        /// text to CrmSourceBase.
        /// </summary>
        public DynamicsCrmSource() : base(Consts.DISPLAY_NAME_BASE, Consts.PROP_BATCHSIZE_DEFAULT, Consts.PROP_QUERY_DEFAULT, 38)
        {
        }

        public override void ProvideComponentProperties()
        {
            ProvideComponentPropertiesInternal(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CONTACT_INFO, CreateInputs,
                CreateOutputs, CreateAllDefaultProperties, CreateRuntimeConnections);
        }

        /// <summary>
        /// Property values load after base.PreExecute, so execution works from a request built from
        /// the values stored at that moment.
        /// </summary>
        public override void PreExecute()
        {
            //Validate license
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.Standard_DynamicsCrm, LicenseType.Standard_DynamicsCrmSource, LicenseType.None));
            base.PreExecute();

            GetAllPropValues();
        }


        /// <summary>
        /// Creates the component-specific properties (also adds common props from the base class)
        /// </summary>
        void CreateDefaultProperties(Action e)
        {
            // Any extra action runs before the component's own property is created, and a null
            // action is skipped.
            if (e != null)
                e.Invoke();

            // Creates the AccessMode property first, then the properties common to all CRM
            // sources.
            CreateDefaultProperties();
            base.CreateDefaultProperties();
        }

        void CreateDefaultProperties()
        {
            // Registers AccessMode with the Table default and attaches an enum picker, so the
            // property grid offers the DynamicsCrmDataAccessMode values instead of free text.
            SsisHelper.SetPropEditor_EnumPicker(CreatePropertySafe(Consts.PROP_ACCESSMODE,
                Consts.PROP_ACCESSMODE_DESC, Consts.PROP_ACCESSMODE_DEFAULT), typeof(DynamicsCrmDataAccessMode));
        
        }

        void CreateAllDefaultProperties()
        {
            // The cast to Action makes the call bind to the overload that takes an optional action
            // rather than the parameterless one.
            CreateDefaultProperties((Action)null);
        }

        void CreateRuntimeConnections()
        {
            CreateRuntimeConnections(true, Consts.PROP_RUNTIMECONNECTION, Consts.PROP_RUNTIMECONNECTION_DESC);
        }

        public override void PerformUpgrade(int pipelineVersion)
        {
            int upgradeVerion = GetCurrentVersion();
            // A package saved by an older version gets property creation run again, which lets
            // properties added since then appear in it.
            if (ComponentMetaData.Version < upgradeVerion)
            {
                CreateDefaultProperties((Action)null);
            }
            // The version is written whether or not the upgrade branch ran.
            ComponentMetaData.Version = upgradeVerion;
        }


        private void GetAllPropValues()
        {
            LoadCommonProperties();
            LoadCrmRequestInfo();

        }

        /// <summary>
        /// Cast view of CrmRequest. It is null until LoadCrmRequestInfo runs, so reading AccessMode
        /// through it before then throws.
        /// </summary>
        DynamicsCrmDataRequest request { get { return (DynamicsCrmDataRequest)CrmRequest; } }

        void LoadCrmRequestInfo()
        {
            // A new request on each load keeps values from an earlier load from carrying over.
            CrmRequest = new DynamicsCrmDataRequest();
            // If the AccessMode property is missing, Table mode is used.
            request.AccessMode = this.GetProperty<DynamicsCrmDataAccessMode>(Consts.PROP_ACCESSMODE, DynamicsCrmDataAccessMode.Table);
            LoadRequestInfoForSource();
        }
        void CreateRuntimeOutput1(IDTSOutputColumn100 output, ColumnInfoBase ci1)
        {

        }

        public override void ReinitializeMetaData()
        {
            base.ReinitializeMetaData();
            // Set after the base reset, so the base call's handling of this flag does not override
            // it here.
            AlwaysUseAllVirtualInputColumns = false;
            // Properties load before columns are generated, so the output columns match the
            // current request settings.
            GetAllPropValues();

            GenerateOutputColumns();

            AddOrUpdateErrorOutputColumnsIfNeeded();
        }

        public override void AcquireConnections(object transaction)
        {
            AcquireConnectionsInternal<DynamicsCrmConnection>(transaction);
        }

        public override DTSValidationStatus Validate()
        {
            // Rebuilds only the request, not the common properties, before base validation checks
            // it.
            LoadCrmRequestInfo();
            DTSValidationStatus status = base.Validate();
            // A failing base status is returned unchanged; otherwise the component reports valid.
            if (status != DTSValidationStatus.VS_ISVALID) return status;

            return DTSValidationStatus.VS_ISVALID;
        }

    }
}
