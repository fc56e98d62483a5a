/*
 * Defines a data-flow source that reads messages from an Azure Storage queue, with the constants
 * it uses. Setup in ProvideComponentProperties creates only the base default custom properties,
 * with no operation choice as in the queue destination. Validate, ReinitializeMetaData and
 * PreExecute each call InitComponentForRuntime first, which reloads the common properties and
 * builds an AzureQueueDataRequest as the shared SqlRequest. ReinitializeMetaData then generates
 * the output and error output columns. The default batch size of 32 is handed to the base
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Azure.Storage;
using TelriTor.Azure.Storage.Queue;
using TelriTor.Common;
using TelriTor.Common.Data.Queue;
using TelriTor.PowerPack.Adapter.AzureQueueSource;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.AzureQueueSource
{
    /// <summary>
    /// Display name and description come from Consts here, whereas the queue destination repeats
    /// them as literals. CurrentVersion drives when PerformUpgrade runs.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    [DtsPipelineComponent(DisplayName = Consts.DISPLAY_NAME_TOOLBOX, Description = Consts.DESCRIPTION, ComponentType = ComponentType.SourceAdapter, IconResource = "TelriTor.PowerPack.Resources.Adapter.AzureQueueSource.ico", UITypeName = Consts.UI_TYPE_NAME, CurrentVersion = Consts.CUR_VERSION)]
    public class AzureQueueSource : QueueComponentBase
    {
        /// <summary>
        /// Passes Consts.PROP_BATCHSIZE_DEFAULT, which is 32, in the slot where the queue
        /// destination passes 1.
        /// </summary>
        public AzureQueueSource() : base("ZS Azure Queue Source", ComponentType.SourceAdapter, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, Consts.PROP_BATCHSIZE_DEFAULT, SsisQueueManager.AzureBasedQueueTypes)
        {
        }


        public override void ProvideComponentProperties()
        {
            ProvideComponentPropertiesInternal(
               Consts.DISPLAY_NAME_TOOLBOX
               , Consts.DESCRIPTION
               , Consts.CONTACT_INFO
               , () => CreateInputs()
               , () => CreateOutputs()
               , () => CreateDefaultProperties()
               , () => CreateRuntimeConnections()
               );
        }


        public override void PreExecute()
        {
            // Accepts a different second license type than the queue destination. The request is
            // rebuilt only after the base preparation.
            CheckLicenseDts(false, LicenseType.BizProComponents, LicenseType.BasicQueue);
            base.PreExecute();
            InitComponentForRuntime();
        }

        private void CreateRuntimeConnections()
        {
            CreateRuntimeConnections(true, Consts.PROP_RUNTIMECONNECTION, Consts.PROP_RUNTIMECONNECTION_DESC);
        }

        public override void PerformUpgrade(int pipelineVersion)
        {
            // Same upgrade rule as the destination. Stored version 0 with CUR_VERSION 1 recreates
            // the default properties and stores 1, and a later call skips the recreation.
            int thisVer = GetCurrentVersion();
            if (ComponentMetaData.Version < thisVer) //Upgrade is allowed
                CreateDefaultProperties();

            ComponentMetaData.Version = thisVer;
        }


        private void InitComponentForRuntime()
        {
            LoadCommonProperties();
            // Unlike the destination, no write mode is assigned after the request is built.
            LoadRequestInfo(() => new AzureQueueDataRequest());
        }

        private AzureQueueDataRequest azureQueueRequest => (AzureQueueDataRequest)SqlRequest;


        private void LinkVirtualAndExtColumn(IDTSOutputColumn100 col, ColumnInfoBase extCol)
        {
        }


        public override void ReinitializeMetaData()
        {
            // The request is rebuilt before output columns are generated. Error output columns are
            // added or updated afterwards, so they follow the new outputs.
            base.ReinitializeMetaData();
            AlwaysUseAllVirtualInputColumns = false;
            InitComponentForRuntime();
            GenerateOutputColumns(false, false, false);
            AddOrUpdateErrorOutputColumnsIfNeeded();
        }
        public override void AcquireConnections(object transaction)
        {
            AcquireConnectionsInternal<AzureStorageConnection>(transaction);
        }

        public override DTSValidationStatus Validate()
        {
            // Only the base checks apply here, with no column validation, so the result always
            // equals the base status.
            InitComponentForRuntime();

            DTSValidationStatus valueValidation = base.Validate(); //Check base some props like connection etc

            if (valueValidation != DTSValidationStatus.VS_ISVALID)
                return valueValidation;

            return DTSValidationStatus.VS_ISVALID;
        }

        /// <summary>
        /// The unqualified calls in ProvideComponentProperties and PerformUpgrade bind to this
        /// private method, because C# prefers an applicable method in the derived class.
        /// </summary>
        private void CreateDefaultProperties(Action baseCall = null)
        {
            if (baseCall != null)
                baseCall();

            // The base prefix is required: an unqualified call would bind to this same method and
            // recurse forever.
            base.CreateDefaultProperties();
        }
    }

    public static class Consts
    {
        public const int CUR_VERSION = 1;

        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;
        public const Microsoft.SqlServer.Dts.Pipeline.ComponentType COMP_TYPE = Microsoft.SqlServer.Dts.Pipeline.ComponentType.SourceAdapter;

        public const string PROP_RUNTIMECONNECTION = "ZS-AZURE-STORAGE";
        public const string PROP_RUNTIMECONNECTION_DESC = "Select Runtime Connection Type ZS-AZURE-STORAGE for this component";

        public const string HELP_URL = "https://www.vendor.example/links/?id=ssis_powerpack_help&src=AzureQueueSource";
        public const string CLASSNAME = "AzureQueueSource";
        public const string DISPLAY_NAME_BASE = "Azure Queue Source";
        public const string DESCRIPTION = "The Azure Queue Source can be used to read data from Azure Storage Queue.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Azure Queue Source";                     //Name to display when browsing the toolbox
        public const string CONTACT_INFO = "Azure Queue Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AzureQueueSource.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AzureQueueSource.AzureQueueSourceUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        /// <summary>
        /// Handed to the base constructor as the batch size when the component is created.
        /// </summary>
        public static int PROP_BATCHSIZE_DEFAULT = 32;

    }
}
