/*
 * Implements an SSIS destination that writes incoming rows as messages to Amazon SQS through an
 * AWS storage connection. LoadParameters reads the common properties, builds an
 * AmazonQueueDataRequest through LoadRequestInfo and maps the chosen action onto SqlDataWriteMode.
 * PreExecute, Validate and ReinitializeMetaData each call it first, so the request matches current
 * property values before columns are checked, generated or written.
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
using TelriTor.PowerPack.Common.Storage.StorageHelper;
using TelriTor.AWS.Storage.Model;
using TelriTor.Common.Data.Queue;

namespace TelriTor.PowerPack.Adapter.AmazonQueueDestination
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [DtsPipelineComponent(
        CurrentVersion = Consts.CUR_VERSION,
        DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
        Description = Consts.DESCRIPTION,
        ComponentType = Consts.COMP_TYPE,
        IconResource = Consts.ICO_FILE,
        UITypeName = Consts.UI_TYPE_NAME)]
    public class AmazonQueueDestination : QueueComponentBase, ISupportQueueAttributes,ISupportServerSideBatch
    {
        /// <summary>
        /// The base receives a default batch size of 32 and an empty final string; the support
        /// flags come from Consts.
        /// </summary>
        public AmazonQueueDestination()
            : base(
                Consts.CLASSNAME,
                Consts.COMP_TYPE,
                Consts.SupportErrorOut,
                Consts.SupportConnection,
                Consts.SupportExternalMetadata,
                Consts.IsAsyncTransform
                ,32, "")
        {

        }

        public override void ProvideComponentProperties()
        {
            // Initialize receives callbacks that build the inputs, outputs, default properties and
            // the AWS runtime connection.
            Initialize(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CONTACT_INFO, CreateInputs, CreateOutputs, CreateDefaultProperties, CreateCustom);
        }


        public override void PreExecute()
        {
            // The SQS destination license check runs first, then base setup, then parameter
            // loading, so the run uses the current write mode.
            CheckLicenseDts(needWholeProduct: false, ltype: LicenseProvider.GetLicenseTypes(LicenseType.AMAZON, LicenseType.AMAZON_SQS_DESTINATION, 0, AmazonSqsProps._SignaturesForLicense), liteFeatuer: 0);
            
            base.PreExecute();
            LoadParameters();
        }

        /// <summary>
        /// The optional child action runs before the base defaults and the write-mode property are
        /// created. PerformUpgrade passes null, so only the defaults are created.
        /// </summary>
        private void CreateDefaultProperties(Action actionChild)
        {
            if (actionChild != null)
                actionChild();

            base.CreateDefaultProperties();
            CreatePropertySafe(AmazonQueueProps.WRITEMODE, "Action method", AmazonQueueDataWriteMode.Insert, "", true);
        }

        private void CreateCustom()
        {
            CreateRuntimeConnections(true, SsisConstants.AWS_STORAGE, SsisConstants.AWS_STORAGE_Desc);
        }

        public override void PerformUpgrade(int pipelineVersion)
        {
            // If the stored version is below the current one, the default properties are created
            // again and the version is then raised. For example, stored 0 against current 1 runs
            // CreatePropertySafe for WRITEMODE and stores 1.
            int curVer = GetCurrentVersion();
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
            // When the property is absent, Insert is used, so the request's write mode falls back
            // to SqlDataWriteMode.Insert.
            SqlRequest.WriteMode = ConvertAmazonWriteModeToSqlDataWriteMode(GetProperty<AmazonQueueDataWriteMode>(AmazonQueueProps.WRITEMODE, AmazonQueueDataWriteMode.Insert));
        }

        SqlDataWriteMode ConvertAmazonWriteModeToSqlDataWriteMode(AmazonQueueDataWriteMode writeMode)
        {
            switch (writeMode)
            {
                case AmazonQueueDataWriteMode.Insert:
                    return SqlDataWriteMode.Insert;
                case AmazonQueueDataWriteMode.Update :
                    return SqlDataWriteMode.Update;
                case AmazonQueueDataWriteMode.Upsert :
                    return SqlDataWriteMode.Upsert;
                case AmazonQueueDataWriteMode.Delete :
                    return SqlDataWriteMode.Delete;
                default:
                    // Any value outside the four defined modes, such as an integer cast to the
                    // enum, stops loading with an exception instead of falling back to Insert.
                    throw new ArgumentOutOfRangeException("Invalid AmazonQueueDataWriteMode value specified");
            }
        }

        /// <summary>
        /// Throws InvalidCastException if SqlRequest holds any type other than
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
            if (Consts.SupportExternalMetadata)
                GenerateInputColumns();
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
            if (status != DTSValidationStatus.VS_ISVALID) return status;
            status = ValidateColumnsForAction(()=> new AmazonStorageConnection());
            // A column mismatch for the selected action returns VS_NEEDSNEWMETADATA rather than
            // the column check's own status, which tells the SSIS designer to call
            // ReinitializeMetaData.
            if (status != DTSValidationStatus.VS_ISVALID) return DTSValidationStatus.VS_NEEDSNEWMETADATA;
            return DTSValidationStatus.VS_ISVALID;
        }

        private void CreateDefaultProperties()
        {
            CreateDefaultProperties(null);
        }
    }
}
