/*
 * Implements the SSIS destination component that writes to Excel on top of ExcelComponentBase.
 * ProvideComponentProperties gives the base helper delegates for inputs, outputs, default
 * properties and the runtime connection. PerformUpgrade re-creates the base default properties for
 * packages saved with an older version. SetCompProps loads common properties and then the request,
 * and it is called from PreExecute after the license check and base setup, and from
 * ReinitializeMetaData. Validate reloads only the request before base validation.
 */
using System;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common;
using TelriTor.Office.Excel;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.ExcelDestination
{
    [DtsPipelineComponent(
        CurrentVersion = Consts.CUR_VERSION,
        DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
        Description = Consts.DESCRIPTION,
        ComponentType = Consts.COMP_TYPE,
        IconResource = Consts.ICO_FILE,
        UITypeName = Consts.UI_TYPE_NAME
    )]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ExcelDestination : ExcelComponentBase
    {
        /// <summary>
        /// The Consts flag tells the base that this destination does not use external metadata.
        /// </summary>
        public ExcelDestination() : base(Consts.DISPLAY_NAME_BASE, Consts.COMP_TYPE, 500, Consts.PROP_BATCHSIZE_DESC, Consts.SupportExternalMetadata)
        {
        }

        public override void ProvideComponentProperties()
        {
            ProvideComponentPropertiesInternal(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CONTACT_INFO, CreateInputs, CreateOutputs, CreateDefaultPropertiesSub, ProvideComponentPropertiesSub);
        }

        public override void PreExecute()
        {
            //Validate license
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.Standard_Excel,LicenseType.Standard_ExcelDestination,LicenseType.None, true));
            base.PreExecute();
            SetCompProps();
        }



        /// <summary>
        /// The optional action runs first, then the base default properties are created, and a null
        /// action is skipped.
        /// </summary>
        void ProvideComponentPropertiesSub(Action e)
        {
            if (e != null)
                e.Invoke();

            base.CreateDefaultProperties();
        }


        /// <summary>
        /// The connection is registered under ExcelConsts.Prop_EXCEL, named through the full type
        /// path, with this adapter's own description text.
        /// </summary>
        void ProvideComponentPropertiesSub()
        {
            CreateRuntimeConnections(true, TelriTor.Office.Excel.ExcelConsts.Prop_EXCEL,Consts.PROP_RUNTIMECONNECTION_DESC);
        }

        public override void PerformUpgrade(int pipelineVersion)
        {
            int upgradeVerion = GetCurrentVersion();
            // Older packages get the base default properties created again, so properties added
            // since they were saved appear.
            if (ComponentMetaData.Version < upgradeVerion)
            {
                ProvideComponentPropertiesSub((Action) null);
            }

            ComponentMetaData.Version = upgradeVerion;
        }


        void SetCompProps()
        {
            // Common properties load before request info, in the same order used by ExcelSource.
            LoadCommonProperties();
            LoadRequestInfo();
        }


        void CreateRuntimeOutput1(IDTSOutputColumn100 output, ColumnInfoBase ci1)
        {
        }

        public override void ReinitializeMetaData()
        {
            base.ReinitializeMetaData();
            AlwaysUseAllVirtualInputColumns = false;

            SetCompProps();

            // Because SupportExternalMetadata is false, input columns are not regenerated here.
            if (Consts.SupportExternalMetadata)
                GenerateInputColumns();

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
            // Unlike ExcelSource, Validate reloads only the request info and not the common
            // properties.
            LoadRequestInfo();
            DTSValidationStatus status = base.Validate();
            if (status != DTSValidationStatus.VS_ISVALID) return status;

            return DTSValidationStatus.VS_ISVALID;
        }

        /// <summary>
        /// Passes null so that only the base default properties are created.
        /// </summary>
        void CreateDefaultPropertiesSub()
        {
            ProvideComponentPropertiesSub((Action)null);
        }

    }
}
