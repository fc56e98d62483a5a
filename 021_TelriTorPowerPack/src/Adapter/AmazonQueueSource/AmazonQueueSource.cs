using System;
using System.ComponentModel;
using System.Linq;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts;
using Microsoft.SqlServer.Dts.Design;
using System.Runtime.CompilerServices;
using TelriTor.PowerPack.Adapter.AmazonQueueSource;
using TelriTor.Common;
using TelriTor.PowerPack.Common;
using TelriTor.Common.Data.Queue;
using TelriTor.AWS.Storage;
using TelriTor.AWS.SQS;

namespace TelriTor.PowerPack.Adapter.AmazonQueueSource
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsPipelineComponent(
           UITypeName = "TelriTor.PowerPack.Adapter.AmazonQueueSource.AmazonQueueSourceUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
           CurrentVersion = Consts.CUR_VERSION, //This is component version shown in SSIS Designer (You can have multiple versions in Designer)
           DisplayName = "ZS Amazon SQS Source", //Optional (inherits name from class name and adds space between Capital letters (like here we would have shown "Jira Destination"  - also remove ita if matches exactly classname
           Description = Consts.DESCRIPTION, //Optional - Show description in SSIS designer
           ComponentType = ComponentType.SourceAdapter, //Type of component
           IconResource = "TelriTor.PowerPack.Resources.Adapter.AmazonQueueSource.ico"
           )]

    public class AmazonQueueSource : QueueComponentBase, ISupportQueueAttributes
    {
        /// <summary>
        /// The default batch size is 10 messages per batch.
        /// </summary>
        public AmazonQueueSource() : base(Consts.CLASSNAME, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, Consts.PROP_BATCHSIZE_DEFAULT, "Batch Size (Number of Records to process in a single batch)")
        {
        }

        public override void ProvideComponentProperties()
        {
            this.ProvideComponentPropertiesInternal(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CONTACT_INFO, CreateInputs, CreateOutputs, () => CreateRuntimeConnProperties(null), CreateRuntimeProperties);
        }


        public override void PreExecute()
        {
            //Check if Component is Licensed (Shows Error and Cancels Execution if its not Licensed)
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.AWS_S3, LicenseType.AWS_S3_IMPORT));
            base.PreExecute();
            LoadPropertiesAndCacheAll();
        }
        private void CreateRuntimeConnProperties(Action Callback)
        {
            if (Callback != null) Callback();
            CreateDefaultProperties();
        }
        private void CreateRuntimeProperties()
        {
            // Uses the shared storage connection type, not a queue-specific one.
            CreateRuntimeConnections(true, Consts.PROP_RUNTIMECONNECTION, Consts.PROP_RUNTIMECONNECTION_DESC);
        }

        public override void PerformUpgrade(int pipelineVersion)
        {
            int currentVersion = GetCurrentVersion();

            if (ComponentMetaData.Version < currentVersion)
            {
                CreateRuntimeConnProperties(null);
            }
            ComponentMetaData.Version = currentVersion;

        }
        private void LoadPropertiesAndCacheAll()
        {
            LoadCommonProperties(); //Loads Component related properties from user into C# variables
            // The factory is passed in so the base class can create a new request each time
            // properties are reloaded.
            LoadRequestInfo(() => new AmazonQueueDataRequest());
        }

        #region Reinitialize Metadata and Validate

        public override void ReinitializeMetaData()
        {
            base.ReinitializeMetaData();
            this.AlwaysUseAllVirtualInputColumns = false;
            LoadPropertiesAndCacheAll();
            GenerateOutputColumns();
            AddOrUpdateErrorOutputColumnsIfNeeded();
        }

        public override void AcquireConnections(object transaction)
        {
            // The queue is reached through the storage connection type.
            AcquireConnectionsInternal<AmazonStorageConnection>(transaction);
        }

        public override DTSValidationStatus Validate()
        {
            LoadPropertiesAndCacheAll();
            //Check if the default ValidateExternalMetadata Method passed successfully (Not Returned is Success)
            var baseValidationResult = base.Validate();
            if (baseValidationResult != DTSValidationStatus.VS_ISVALID)
            {
                return baseValidationResult;
            }

            return DTSValidationStatus.VS_ISVALID; //Success
        }
        #endregion
    }
}
