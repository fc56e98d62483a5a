/*
 * SSIS destination component that writes rows to Excel files and leaves most of the work to
 * ExcelComponentBase. ProvideComponentProperties passes callbacks for inputs, outputs, properties
 * and runtime connections to the base class. PreExecute checks the license, runs the base setup,
 * and then loads the common properties and request information through InitComponent.
 * ReinitializeMetaData performs the same load before deciding on columns, while Validate reloads
 * only the request information before calling the base validation.
 */
using System;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.PowerPack.Adapter.Properties;
using TelriTor.PowerPack.Common;
using TelriTor.Office.Excel;
using TelriTor.Common;
using TelriTor.PowerPack.Common.Properties;



namespace TelriTor.PowerPack.Adapter.ExcelDestination
{
    [DtsPipelineComponent(
        /* CAUTION:Do not change ComponentType,Name and CurrentVersion - Initiall used while creating the component - This may break existing pacakges using the component*/
        CurrentVersion = Consts.CUR_VERSION, DisplayName = Consts.DISPLAY_NAME_TOOLBOX, Description = Consts.DESCRIPTION, ComponentType = Consts.COMP_TYPE, IconResource = Consts.ICO_FILE, UITypeName = Consts.UI_TYPE_NAME)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ExcelDestination : ExcelComponentBase
    {

        /// <summary>
        /// Passes the help link, the component type, the value 500, the UI type name without
        /// conversion, and the external metadata flag to ExcelComponentBase.
        /// </summary>
        public ExcelDestination() : base(Consts.HELP_URL, Consts.COMP_TYPE, 500, Consts.UI_TYPE_NAME, Consts.SupportExternalMetadata) { }

        public override void ProvideComponentProperties()
        {
            ProvideComponentPropertiesInternal(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CONTACT_INFO, ()=>CreateInputs(), ()=> CreateOutputs(), ()=> CreateDefaultPropertiesSsis(), ()=>CreateRuntimeConnections());
        }

        public override void PreExecute()
        {
            // The license check runs before base setup, against the Excel product license type,
            // its destination-only type and the repository type.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.SSIS_Excel, LicenseType.Destination_SSIS_Excel, LicenseType.None, LicenseType.Repository), LicenseType.None);
            base.PreExecute();

            // Runs after base.PreExecute, so the request reflects the property values in effect at
            // run time.
            InitComponent();
        }



        private void CreateDefaultPropertiesSsis(Action code = null)
        {
            // The optional callback runs before the shared properties are created; neither call in
            // this class passes one.
            if (code != null) code();

            CreateDefaultProperties();
        }

        private void CreateRuntimeConnections()
        {
            // Registers the runtime connection with the name and description constants taken from
            // C.
            CreateRuntimeConnections(true, C.PROP_CONNECTION_NAME, C.PROP_CONNECTION_NAME_DESC);
        }




        #region UpgradeCode, GetCurrentVersion, 4-function, Validate

        public override void PerformUpgrade(int pipelineVersion)
        {
            // This method is called when a component is loaded and its current version does not match its persisted version.
            int curVersion = GetCurrentVersion();

            // Only a lower stored version, for example 1 against CUR_VERSION 2, re-runs property
            // creation; the version is stamped either way.
            if (ComponentMetaData.Version < curVersion)
            {
                CreateDefaultPropertiesSsis();
            }

            // set the new component version.
            ComponentMetaData.Version = curVersion;
        }


        void InitComponent()
        {
            LoadCommonProperties();
            // Runs after the common properties, in the same order used by PreExecute and
            // ReinitializeMetaData.
            LoadRequestInfo();
        }

        void SetOutputColumnProperties(IDTSOutputColumn100 column, ColumnInfoBase col)
        {
        }

        public override void ReinitializeMetaData()
        {
            base.ReinitializeMetaData();
            // Turns off automatic use of every virtual input column.
            base.AlwaysUseAllVirtualInputColumns = false;
            //Do Common Init for (Validate,ProvideComponentProperties,ReinitializeMetaData)
            InitComponent();
            // Skipped as things stand, because SupportExternalMetadata is false for this
            // component.
            if (Consts.SupportExternalMetadata) GenerateInputColumns();
            //Add Error Out Column
            AddOrUpdateErrorOutputColumnsIfNeeded();
        }

        public override void AcquireConnections(object transaction)
        {
            // Acquires the package connection typed as ExcelConnection.
            AcquireConnectionsInternal<ExcelConnection>(transaction);
        }

        public override DTSValidationStatus Validate()
        {
            //Load connection and shared properties
            LoadRequestInfo();
            // Only LoadRequestInfo runs before the base check; ExcelSource calls the full
            // InitComponent at this point instead.
            DTSValidationStatus result = base.Validate();
            if (result != DTSValidationStatus.VS_ISVALID) return result;

            return DTSValidationStatus.VS_ISVALID;
        }


        #endregion


    }
}
