/*
 * SSIS source component that reads rows from Excel files, built on ExcelComponentBase, and reports
 * a default metadata scan mode through ISupportMetaScanOptions. PreExecute checks the license,
 * runs the base setup, and then calls InitComponent to load the common properties and request
 * information. Validate and ReinitializeMetaData run the same InitComponent first, so the base
 * class works from current settings; ReinitializeMetaData then builds the output and error
 * columns. The request property gives a typed view of the base SqlRequest as ExcelDataRequest.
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
using TelriTor.Common.Data;
using TelriTor.PowerPack.Common.Properties;


namespace TelriTor.PowerPack.Adapter.ExcelSource
{
    [DtsPipelineComponent(
        UITypeName = Consts.UI_TYPE_NAME, CurrentVersion = Consts.CUR_VERSION, DisplayName = Consts.DISPLAY_NAME_TOOLBOX, Description = Consts.DESCRIPTION, ComponentType = Consts.COMP_TYPE, IconResource = Consts.ICO_FILE)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ExcelSource : ExcelComponentBase, ISupportMetaScanOptions
    {
        /// <summary>
        /// Same arguments as the destination, except the value 2000 in place of 500 and an external
        /// metadata flag of true.
        /// </summary>
        public ExcelSource() : base(Consts.HELP_URL, Consts.COMP_TYPE, 2000, Consts.UI_TYPE_NAME, Consts.SupportExternalMetadata) { }

        

        public override void ProvideComponentProperties()
        {
            ProvideComponentPropertiesInternal(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CONTACT_INFO, () => CreateInputs(), () => CreateOutputs(), () => CreateDefaultPropertiesSsis(), () => CreateRuntimeConnections());
        }

        public override void PreExecute()
        {
            // The license check runs before base setup, against the Excel product license type,
            // its source-only type and the repository type.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.SSIS_Excel, LicenseType.Source_SSIS_Excel, LicenseType.None, LicenseType.Repository), LicenseType.None);
            base.PreExecute();

            // Runs after base.PreExecute, so the request reflects the property values in effect at
            // run time.
            InitComponent();
        }



        private void CreateDefaultPropertiesSsis(Action code = null)
        {
            if (code != null) code();

            CreateDefaultProperties();
        }

        //Add Connection Properties
        private void CreateRuntimeConnections()
        {
            CreateRuntimeConnections(true, C.PROP_CONNECTION_NAME, C.PROP_CONNECTION_NAME_DESC);
        }


        #region UpgradeCode, GetCurrentVersion, 4-function, Validate

        public override void PerformUpgrade(int pipelineVersion)
        {
            // This method is called when a component is loaded and its current version does not match its persisted version.
            int curVersion = GetCurrentVersion();
            // Only a lower stored version re-runs property creation; the new version is stamped
            // either way.
            if (base.ComponentMetaData.Version < curVersion)
            {
                CreateDefaultPropertiesSsis();
            }
            // set the new component version.
            base.ComponentMetaData.Version = curVersion;
        }

        void InitComponent()
        {
            LoadCommonProperties();
            LoadRequestInfo();
        }

        ExcelDataRequest request
        {
            // Casts the base SqlRequest, so it throws if that object is not an ExcelDataRequest.
            get { return (ExcelDataRequest)SqlRequest; }
        }

        void SetOutputColumnProperties(IDTSOutputColumn100 column, ColumnInfoBase col)
        {
        }


        public override void ReinitializeMetaData()
        {
            //Re-Create Default output,external
            base.ReinitializeMetaData();
            base.AlwaysUseAllVirtualInputColumns = false;

            //Do Common Init for (Validate,ProvideComponentProperties,ReinitializeMetaData)
            InitComponent();

            // Runs after InitComponent, so the output columns come from the freshly loaded
            // request; the three false arguments are passed as they stand.
            GenerateOutputColumns(false, false, false);
            AddOrUpdateErrorOutputColumnsIfNeeded();
        }

        public override void AcquireConnections(object transaction)
        {
            AcquireConnectionsInternal<ExcelConnection>(transaction);
        }

        public override DTSValidationStatus Validate()
        {
            // Loads both the common properties and the request information here, whereas the
            // destination reloads only the request information.
            InitComponent();
            DTSValidationStatus result = base.Validate();
            if (result != DTSValidationStatus.VS_ISVALID) return result;

            return DTSValidationStatus.VS_ISVALID;
        }



        #endregion


        public MetaDataScanMode GetDefaultScanMode()
        {
            // Returns ExcelSource's DEFAULT_SCANMODE constant (SameAsDataSource) for
            // ISupportMetaScanOptions callers.
            return Consts.DEFAULT_SCANMODE;
        }
    }
}
