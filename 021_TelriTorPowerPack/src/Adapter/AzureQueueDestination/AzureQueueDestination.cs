/*
 * Defines a data-flow destination that writes incoming rows to an Azure Storage queue, together
 * with the constants that describe it. The designer calls ProvideComponentProperties once to build
 * the inputs, outputs, custom properties and runtime connection. PerformUpgrade recreates the
 * custom properties when a package's stored version is below the current one. Validate,
 * ReinitializeMetaData and PreExecute each call InitComponentForRuntime first, which reloads the
 * properties, builds an AzureQueueDataRequest and maps the chosen queue operation onto the shared
 * SqlRequest's write mode. If validation fails only on the column checks, it asks for new
 * metadata, and ReinitializeMetaData then regenerates the input columns.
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
using TelriTor.Common.Data;
using TelriTor.Common.Data.Queue;
using TelriTor.PowerPack.Adapter.AzureQueueDestination;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.AzureQueueDestination
{
    /// <summary>
    /// CurrentVersion is read from Consts.CUR_VERSION, so SSIS calls PerformUpgrade for any package
    /// saved with a lower version.
    /// </summary>
    [DtsPipelineComponent(CurrentVersion = Consts.CUR_VERSION, DisplayName = "ZS Azure Queue Destination", Description = "Azure queue destination can be used to insert, update or delete messages in Azure Storage Queue.", ComponentType = ComponentType.DestinationAdapter, IconResource = "TelriTor.PowerPack.Resources.Adapter.AzureQueueDestination.ico", UITypeName = Consts.UI_TYPE_NAME)]
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    public class AzureQueueDestination : QueueComponentBase
    {
        /// <summary>
        /// Name of the custom property that stores the queue operation. InitComponentForRuntime
        /// reads it back under the same name, so both must use this constant.
        /// </summary>
        private const string PROP_OPERATION = "PROP_OPERATION_INDEX";

        /// <summary>
        /// Passes 1 in the argument slot where the queue source passes its default batch size of
        /// 32. The Consts flags and the Azure-based queue types fill the other slots.
        /// </summary>
        public AzureQueueDestination() : base("ZS Azure Queue Destination", ComponentType.DestinationAdapter, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, 1, SsisQueueManager.AzureBasedQueueTypes)
        {
        }

        public override void ProvideComponentProperties()
        {
            // Each lambda defers one setup step to the base routine. The custom-property step here
            // adds the operation property on top of the base defaults.
            ProvideComponentPropertiesInternal(
                   Consts.DISPLAY_NAME_TOOLBOX
                   , Consts.DESCRIPTION
                   , Consts.CONTACT_INFO
                   , () => CreateInputs()
                   , () => CreateOutputs()
                   , () => CreateCustomProperties()
                   , () => CreateRuntimeConnections()
                   );
        }

        public override void PreExecute()
        {
            // The license check runs first, then the base preparation. The request is rebuilt
            // last, so it reflects the property values at execution time.
            CheckLicenseDts(false, LicenseType.BizProComponents, LicenseType.UltimatePackage);
            base.PreExecute();
            InitComponentForRuntime();
        }
        /// <summary>
        /// The optional callback would run before the default properties are created. Both calls in
        /// this file pass none, so only the defaults and the operation property are added.
        /// </summary>
        private void CreateCustomProperties(Action baseCall = null)
        {
            if (baseCall != null)
                baseCall();

            base.CreateDefaultProperties();
            CreateOperationProperty();
        }

        private void CreateOperationProperty()
        {
            // Registers the operation property with an empty description and Insert as its default
            // value.
            CreatePropertySafe(PROP_OPERATION, "", AzureQueueDataWriteMode.Insert);
        }

        private void CreateRuntimeConnections()
        {
            CreateRuntimeConnections(true, Consts.PROP_RUNTIMECONNECTION, Consts.PROP_RUNTIMECONNECTION_DESC);
        }

        public override void PerformUpgrade(int pipelineVersion)
        {
            // Example: stored version 0 and current version 1 recreates the custom properties and
            // stores 1, so a second call finds nothing to upgrade.
            int thisVer = GetCurrentVersion();
            if (ComponentMetaData.Version < thisVer) //Upgrade is allowed
                CreateCustomProperties();

            // The stored version is set to current whether or not properties were recreated.
            ComponentMetaData.Version = thisVer;
        }

        private void InitComponentForRuntime()
        {
            // Order matters here. The write mode is assigned to SqlRequest only after
            // LoadRequestInfo has been given the factory for an AzureQueueDataRequest.
            LoadCommonProperties();

            //use same API to write data in this adapter
            LoadRequestInfo(() =>
            {
                return new AzureQueueDataRequest();
            });

            // A missing operation property falls back to Insert, which maps to Direct.
            SqlRequest.WriteMode = MapWriteMode(GetProperty<AzureQueueDataWriteMode>(PROP_OPERATION, AzureQueueDataWriteMode.Insert));
        }

        /// <summary>
        /// Any value outside the four members, such as an integer in the property that matches no
        /// member, throws ArgumentOutOfRangeException naming writeMode. Because
        /// InitComponentForRuntime calls this, the exception surfaces from Validate,
        /// ReinitializeMetaData or PreExecute.
        /// </summary>
        private SqlDataWriteMode MapWriteMode(AzureQueueDataWriteMode writeMode)
        {
            switch (writeMode)
            {
                case AzureQueueDataWriteMode.Insert:
                    return SqlDataWriteMode.Direct;
                case AzureQueueDataWriteMode.Update:
                    return SqlDataWriteMode.UpdateOnly;
                case AzureQueueDataWriteMode.Delete:
                    return SqlDataWriteMode.Delete;
                case AzureQueueDataWriteMode.InsertAndUpdate:
                    // InsertAndUpdate is the only operation mapped to a delayed upsert rather than
                    // a single-action mode.
                    return SqlDataWriteMode.UpsertDelayed;
                default:
                    throw new ArgumentOutOfRangeException(nameof(writeMode));
            }
        }

        private AzureQueueDataRequest azureQueueRequest => (AzureQueueDataRequest)SqlRequest;


        private void LinkVirtualAndExtColumn(IDTSOutputColumn100 col, ColumnInfoBase extCol)
        {
        }

        public override void ReinitializeMetaData()
        {
            base.ReinitializeMetaData();
            // The request is rebuilt after AlwaysUseAllVirtualInputColumns is cleared and before
            // any columns are generated, so generation sees current property values.
            AlwaysUseAllVirtualInputColumns = false;
            InitComponentForRuntime();
            // SupportExternalMetadata is a static readonly true in Consts, so input columns are
            // generated on every call unless that flag changes.
            if (Consts.SupportExternalMetadata)
                GenerateInputColumns();

            // Error output columns are handled last, after the input columns exist.
            AddOrUpdateErrorOutputColumnsIfNeeded();
        }

        public override void AcquireConnections(object transaction)
        {
            AcquireConnectionsInternal<AzureStorageConnection>(transaction);
        }

        public override DTSValidationStatus Validate()
        {
            // The request is rebuilt first so both the base checks and the column checks see the
            // current write mode.
            InitComponentForRuntime();

            DTSValidationStatus valueValidation = base.Validate(); //Check base some props like connection etc
            // A base failure, for example a connection problem, is returned with its own status.
            if (valueValidation != DTSValidationStatus.VS_ISVALID)
                return valueValidation;

            valueValidation = ValidateColumnsForAction(() => new AzureStorageConnection());

            // Any column-level failure is reported as VS_NEEDSNEWMETADATA, whatever its specific
            // status. This prompts the designer to call ReinitializeMetaData.
            if (valueValidation != DTSValidationStatus.VS_ISVALID)
                return DTSValidationStatus.VS_NEEDSNEWMETADATA;


            return DTSValidationStatus.VS_ISVALID;
        }

    }

    public class Consts
    {
        public const int CUR_VERSION = 1;
        public static readonly bool SupportConnection = true;

        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;
        public const Microsoft.SqlServer.Dts.Pipeline.ComponentType COMP_TYPE = Microsoft.SqlServer.Dts.Pipeline.ComponentType.DestinationAdapter;

        /// <summary>
        /// Serves as both the runtime connection property name and the connection type users are
        /// asked to select.
        /// </summary>
        public const string PROP_RUNTIMECONNECTION = "ZS-AZURE-STORAGE";
        public const string PROP_RUNTIMECONNECTION_DESC = "Select Runtime Connection Type ZS-AZURE-STORAGE for this component";

        public const AzureQueueDataWriteMode PROP_OPERATION_DEFAULT = AzureQueueDataWriteMode.Insert;

        public const string HELP_URL = "https://www.vendor.example/links/?id=ssis_powerpack_help&src=AzureQueueDestination";
        public const string CLASSNAME = "AzureQueueDestination";
        public const string DISPLAY_NAME_BASE = "Azure Queue Destination";
        public const string DESCRIPTION = "Azure queue destination can be used to insert, update or delete messages in Azure Storage Queue.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Azure Queue Destination";                    //Name to display when browsing the toolbox
        public const string CONTACT_INFO = "Azure Queue Destination; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AzureQueueDestination.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AzureQueueDestination.AzureQueueDestinationUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

    }
}
