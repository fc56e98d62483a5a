/*
 * Implements the SSIS source component that reads from Excel on top of ExcelComponentBase, and
 * reports a default scan mode through ISupportMetaScanOptions. ProvideComponentProperties gives
 * the base helper delegates for inputs, outputs, default properties and the runtime connection.
 * SetCompProps loads common properties and then the request. It runs in PreExecute after the
 * license check and base setup, in ReinitializeMetaData before output columns are generated, and
 * in Validate before base validation. PerformUpgrade re-creates the base default properties for
 * packages saved with an older version.
 */
using System;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Office.Excel;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.ExcelSource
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
    public class ExcelSource : ExcelComponentBase, ISupportMetaScanOptions
    {
        /// <summary>
        /// Passes SupportExternalMetadata, which is true for the source, into the base constructor.
        /// </summary>
        public ExcelSource() : base(Consts.DISPLAY_NAME_BASE, Consts.COMP_TYPE, 2000, Consts.PROP_BATCHSIZE_DESC, Consts.SupportExternalMetadata)
        {
        }

        public override void ProvideComponentProperties()
        {
            ProvideComponentPropertiesInternal(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CONTACT_INFO, CreateInputs, CreateOutputs, CreateDefaultPropertiesSub, ProvideComponentPropertiesSub);
        }

        public override void PreExecute()
        {
            //Validate license
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.Standard_Excel,LicenseType.Standard_ExcelSource,LicenseType.None, true));
            base.PreExecute();
            // Properties load after base setup, so execution uses the values stored at that
            // moment.
            SetCompProps();
        }



        /// <summary>
        /// The optional action runs first, and a null action is skipped before the base defaults
        /// are created.
        /// </summary>
        private void ProvideComponentPropertiesSub(Action e)
        {
            if (e != null)
                e.Invoke();

            base.CreateDefaultProperties();
        }


        void ProvideComponentPropertiesSub()
        {
            // Registers the runtime connection under ExcelConsts.Prop_EXCEL with this adapter's
            // description text.
            CreateRuntimeConnections(true, TelriTor.Office.Excel.ExcelConsts.Prop_EXCEL, Consts.PROP_RUNTIMECONNECTION_DESC);
        }

        public override void PerformUpgrade(int pipelineVersion)
        {
            int upgradeVerion = GetCurrentVersion();
            // When the stored version is lower, the base default properties are created again so
            // that newer properties exist.
            if (ComponentMetaData.Version < upgradeVerion)
            {
                ProvideComponentPropertiesSub((Action)null);
            }

            ComponentMetaData.Version = upgradeVerion;
        }


        void SetCompProps()
        {
            LoadCommonProperties();
            LoadRequestInfo();
        }

        /// <summary>
        /// Casts SqlRequest to ExcelDataRequest; the cast throws if SqlRequest holds another
        /// request type.
        /// </summary>
        ExcelDataRequest request { get { return (ExcelDataRequest)SqlRequest; } }

        void CreateRuntimeOutput1(IDTSOutputColumn100 output, ColumnInfoBase ci1)
        {
        }

        public override void ReinitializeMetaData()
        {
            base.ReinitializeMetaData();
            AlwaysUseAllVirtualInputColumns = false;
            // Reloads settings before column generation, so the columns come from current property
            // values.
            SetCompProps();
            GenerateOutputColumns(false,false,false);  
            // Error output columns are updated after the regular output columns have been rebuilt.
            AddOrUpdateErrorOutputColumnsIfNeeded();    
        }

        /// <summary>
        /// Gets a connection and stores a reference in connectionManager
        /// </summary>
        /// <param name="transaction"></param>
        public override void AcquireConnections(object transaction)
        {
            AcquireConnectionsInternal<ExcelConnection>(transaction);
        }


        public override DTSValidationStatus Validate()
        {
            SetCompProps();    //Dynamic component, hence every time we validate get latest metadata
            DTSValidationStatus status = base.Validate();
            if (status != DTSValidationStatus.VS_ISVALID) return status;

            return DTSValidationStatus.VS_ISVALID;
        }

        /// <summary>
        /// Called through ISupportMetaScanOptions; it returns the constant from Consts instead of
        /// any stored setting.
        /// </summary>
        public MetaDataScanMode GetDefaultScanMode()
        {
            return Consts.DEFAULT_SCANMODE;
        }

        void CreateDefaultPropertiesSub()
        {
            // Passes null so that only the base default properties are created.
            ProvideComponentPropertiesSub((Action)null);
        }
    }
}
