/*
 * Implements an SSIS source that reads messages from Amazon SQS through an AWS storage connection
 * and exposes them as output rows. LoadParameters reads the common properties and builds an
 * AmazonQueueDataRequest. PreExecute, Validate and ReinitializeMetaData each call it first, so
 * output columns and the runtime request come from current property values. Unlike the
 * destination, it defines no write-mode property and runs no column check in Validate.
 */
using System;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Common;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.PowerPack.Common.Dts;
using TelriTor.PowerPack.Common.IO;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.PowerPack.Common.Runtime;
using TelriTor.PowerPack.Common.Update;
using TelriTor.Common.Data;
using TelriTor.Common;
using TelriTor.AWS.SQS;
using TelriTor.Common.Data.Model;
using TelriTor.Common.Data.Queue;
using TelriTor.PowerPack.Common.Storage.StorageHelper;
using TelriTor.AWS.Storage.Model;

namespace TelriTor.PowerPack.Adapter.AmazonQueueSource
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [DtsPipelineComponent(
        UITypeName = Consts.UI_TYPE_NAME,
        DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
        Description = Consts.DESCRIPTION,
        ComponentType = Consts.COMP_TYPE,
        CurrentVersion = Consts.CUR_VERSION,
        IconResource = Consts.ICO_FILE)]
    public class AmazonQueueSource : QueueComponentBase, ISupportQueueAttributes
    {
        /// <summary>
        /// The base receives Consts.PROP_BATCHSIZE_DEFAULT, which is 10, as the default batch size.
        /// </summary>
        public AmazonQueueSource()
            : base(
                Consts.CLASSNAME,
                Consts.COMP_TYPE,
                Consts.SupportErrorOut,
                Consts.SupportConnection,
                Consts.SupportExternalMetadata,
                Consts.IsAsyncTransform
                ,Consts.PROP_BATCHSIZE_DEFAULT,"")
        {

        }

        public override void ProvideComponentProperties()
        {
            Initialize(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CONTACT_INFO, CreateInputs, CreateOutputs, CreateDefaultProperties, CreateCustom);
        }

        public override void PreExecute()
        {
            // The SQS source license check runs first, then base setup, then parameter loading for
            // the run.
            CheckLicenseDts(needWholeProduct: false, ltype: LicenseProvider.GetLicenseTypes(LicenseType.AMAZON, LicenseType.AMAZON_SQS,0,AmazonSqsProps._SignaturesForLicense), liteFeatuer: 0);

            base.PreExecute();
            LoadParameters();
        }

        /// <summary>
        /// Runs the optional child action, then creates the base default properties; PerformUpgrade
        /// passes null.
        /// </summary>
        private void CreateDefaultProperties(Action actionChild)
        {
            if (actionChild != null)
                actionChild();

            base.CreateDefaultProperties();
        }

        private void CreateCustom()
        {
            CreateRuntimeConnections(true, SsisConstants.AWS_STORAGE, SsisConstants.AWS_STORAGE_Desc);

        }

        public override void PerformUpgrade(int pipelineVersion)
        {
            int curVer = GetCurrentVersion();
            // If the stored version is below the current one, default properties are re-created
            // before the version is raised. An equal version only has the version written back.
            if (ComponentMetaData.Version < curVer)
            {
                CreateDefaultProperties(null);
            }
            ComponentMetaData.Version = curVer;
        }

        public void LoadParameters()
        {
            LoadCommonProperties();
            LoadRequestInfo(() => new AmazonQueueDataRequest());

        }

        /// <summary>
        /// Throws InvalidCastException if SqlRequest holds anything other than an
        /// AmazonQueueDataRequest.
        /// </summary>
        AmazonQueueDataRequest _request { get { return (AmazonQueueDataRequest)base.SqlRequest; } }

        void GenerateOutputColumn(IDTSOutputColumn100 metadataField, ColumnInfoBase ex)
        {
            //Nothing custom
        }

        public override void ReinitializeMetaData()
        {
            base.ReinitializeMetaData();
            AlwaysUseAllVirtualInputColumns = false;
            LoadParameters();
            // Output columns are generated from the loaded request with no columns for an empty
            // result set, no header row and no schema changes allowed.
            GenerateOutputColumns(generateForEmptyResultSet: false, firstRowHasColumnName: false, allowSchemaChange: false);
            AddOrUpdateErrorOutputColumnsIfNeeded();
        }

        public override void AcquireConnections(object transaction)
        {
            AcquireConnectionsInternal<AmazonStorageConnection>(transaction);
        }

        public override DTSValidationStatus Validate()
        {
            LoadParameters();

            DTSValidationStatus status = base.Validate();
            // Any base status other than VS_ISVALID is returned unchanged; otherwise the source
            // adds no checks of its own.
            if (status != DTSValidationStatus.VS_ISVALID) return status;

            return DTSValidationStatus.VS_ISVALID;
        }

        private void CreateDefaultProperties()
        {
            CreateDefaultProperties(null);
        }

    }



}
