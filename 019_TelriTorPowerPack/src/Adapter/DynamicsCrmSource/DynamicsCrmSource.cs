/*
 * SSIS source component that reads Dynamics CRM data and leaves most of the work to CrmSourceBase.
 * At design time, ProvideComponentProperties passes callbacks for inputs, outputs, custom
 * properties and runtime connections to the base class, and ReinitializeMetaData loads the
 * settings before building output and error columns. At run time, PreExecute checks the license,
 * runs the base setup, and then calls InitComponent, which loads the common properties and builds
 * a new DynamicsCrmDataRequest from the access mode property. Validate rebuilds that request
 * before the base validation runs, so the checks see current settings.
 */
using System;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.PowerPack.Common;
using TelriTor.Crm;
using TelriTor.Crm.DynamicsCrm;
using TelriTor.PowerPack;
using TelriTor.PowerPack.Common.Properties;
using TelriTor.PowerPack.CrmData;
using TelriTor.Common;

namespace TelriTor.PowerPack.Adapter.DynamicsCrmSource
{
    /// <summary>
    /// CurrentVersion here decides when PerformUpgrade runs, and UITypeName tells the designer
    /// which editor to open.
    /// </summary>
    [DtsPipelineComponent(
          UITypeName = Consts.UI_TYPE_NAME, CurrentVersion = Consts.CUR_VERSION, DisplayName = Consts.DISPLAY_NAME_TOOLBOX, Description = Consts.DESCRIPTION, ComponentType = Consts.COMP_TYPE, IconResource = Consts.ICO_FILE)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DynamicsCrmSource : CrmSourceBase
    {
        /// <summary>
        /// Passes the help link, the 2000-row batch default and the UI type name, converted by
        /// UIToCoreRuntimeConversion, to the base class, along with a further integer argument.
        /// </summary>
        public DynamicsCrmSource() : base(Consts.HELP_URL, Consts.PROP_BATCHSIZE_DEFAULT, UIToCoreRuntimeConversion(Consts.UI_TYPE_NAME), 38) { }

        public override void ProvideComponentProperties()
        {
            ProvideComponentPropertiesInternal(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CONTACT_INFO, () => CreateInputs(), () => CreateOutputs(), () => CreateDefaultPropertiesSsis(), () => CreateRuntimeConnections());
        }


        public override void PreExecute()
        {
            // The license check runs ahead of any base setup, against the Dynamics CRM product
            // license type, its source-only type and the repository type.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.SSIS_DynamicsCrm, LicenseType.Source_SSIS_DynamicsCrm, LicenseType.None, LicenseType.Repository), LicenseType.None);
            base.PreExecute();
            
            // Runs after base.PreExecute, so the request is built last, from the property values
            // in effect at run time.
            InitComponent();
        }
        

        private void CreateDefaultPropertiesSsis(Action code = null)
        {
            // The optional callback runs before any property is created; both calls in this class
            // pass none.
            if (code != null) code();

            // Called from ProvideComponentProperties and from PerformUpgrade alike; it creates the
            // access mode property with an enum picker bound to DynamicsCrmDataAccessMode, then
            // the shared properties.
            SsisHelper.SetPropEditor_EnumPicker(CreatePropertySafe(Consts.PROP_ACCESSMODE_NAME, Consts.PROP_ACCESSMODE_DESC, Consts.PROP_ACCESSMODE_DEFAULT, "", true), typeof(DynamicsCrmDataAccessMode));
           
            CreateDefaultProperties();
        }


        private void CreateRuntimeConnections()
        {
            //Add Runtime Connection to support proxy/certificate setting
            CreateRuntimeConnections(true, C.PROP_RUNTIMECONNECTION_NAME, C.PROP_RUNTIMECONNECTION_NAME_DESC);
        }


        #region UpgradeCode, GetCurrentVersion, 4-function, Validate

        public override void PerformUpgrade(int pipelineVersion)
        {
            // This method is called when a component is loaded and its current version does not match its persisted version.
            int curVersion = GetCurrentVersion();

            // Property creation re-runs only when the stored version is lower, for example a
            // package saved at 0 and loaded with CUR_VERSION 1. The new version is stamped in
            // either case.
            if (base.ComponentMetaData.Version < curVersion)
            {
                CreateDefaultPropertiesSsis();
            }

            // set the new component version.
            base.ComponentMetaData.Version = curVersion;
        }

        void InitComponent()
        {
            // Common properties load first, then the request is built from the component's own
            // properties.
            LoadCommonProperties();
            LoadSelectProperties();
        }

        DynamicsCrmDataRequest request
        {
            // Typed view of the base CrmRequest. The cast expects LoadSelectProperties to have
            // stored a DynamicsCrmDataRequest, and a stored object of any other type throws.
            get { return (DynamicsCrmDataRequest)CrmRequest; }
        }

        void LoadSelectProperties()
        {
            // A fresh request on every call discards whatever an earlier load put there.
            CrmRequest = new DynamicsCrmDataRequest();
            request.AccessMode = GetProperty<DynamicsCrmDataAccessMode>(Consts.PROP_ACCESSMODE_NAME, Consts.PROP_ACCESSMODE_DEFAULT);

            // Runs after AccessMode is set, so the request already carries the mode when the rest
            // of its information loads.
            LoadRequestInfoForSource();
        }

        void SetOutputColumnProperties(IDTSOutputColumn100 column, ColumnInfoBase col)
        {
        }

        public override void ReinitializeMetaData()
        {
            //Re-Create Default output,external
            base.ReinitializeMetaData();
            // Turns off automatic use of every virtual input column.
            base.AlwaysUseAllVirtualInputColumns = false;

            //Do Common Init for (Validate,ProvideComponentProperties,ReinitializeMetaData)
            InitComponent();

            // Runs after InitComponent, so the columns are generated from the request just loaded.
            GenerateOutputColumns();

            // Error output columns are added or updated after the regular output columns exist.
            AddOrUpdateErrorOutputColumnsIfNeeded();
        }

        public override void AcquireConnections(object transaction)
        {
            // Acquires the package connection typed as DynamicsCrmConnection.
            AcquireConnectionsInternal<DynamicsCrmConnection>(transaction);
        }

        public override DTSValidationStatus Validate()
        {
            //Load connection and shared properties
            LoadSelectProperties();
            // Only LoadSelectProperties runs before this point; LoadCommonProperties, which
            // InitComponent also calls, does not.
            DTSValidationStatus result = base.Validate();
            if (result != DTSValidationStatus.VS_ISVALID) return result;

            return DTSValidationStatus.VS_ISVALID;
        }


        #endregion


    }
}
