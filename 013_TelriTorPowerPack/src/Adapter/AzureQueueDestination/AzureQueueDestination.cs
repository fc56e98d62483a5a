/*
 * Implements an SSIS destination that writes pipeline rows to an Azure Storage queue on top of
 * QueueComponentBase. Design-time setup creates the shared properties, a WriteMode property and an
 * Azure Storage runtime connection. Validation, metadata refresh and execution each reload the
 * request object from those properties first. That object is built as an AzureQueueDataRequest and
 * gets a SqlDataWriteMode translated from the queue-specific write mode.
 */
using System;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Azure.Storage;
using TelriTor.Azure.Storage.Queue;
using TelriTor.Common.Data;
using TelriTor.Common.Data.ADO;
using TelriTor.Common.Data.Queue;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.AzureQueueDestination
{
    //People can't create this using new data flow task
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsPipelineComponent(
        CurrentVersion = 1,
        DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
        Description = Consts.DESCRIPTION,
        ComponentType = ComponentType.DestinationAdapter,
        IconResource = GlobalResConsts.ADAPTER_BASE + "AzureQueueDestination.ico",
        UITypeName = Consts.UI_TYPE_NAME)
    ]
    public class AzureQueueDestination : QueueComponentBase
    {
        #region Ctor

        /// <summary>
        /// Passes this component's own Consts flags, its version and the Azure Storage connection
        /// type name to the base class.
        /// </summary>
        public AzureQueueDestination() : base(
            Consts.CLASSNAME, ComponentType.DestinationAdapter,
            Consts.SupportErrorOut,
            Consts.SupportConnection,
            Consts.SupportExternalMetadata,
            Consts.IsAsyncTransform,
            Consts.CUR_VERSION,
            Consts.PROP_RUNTIMECONNECTION)
        {
        }
        public override void ProvideComponentProperties()
        {
            // ComponentBootstrap gets the input and output creators plus two callbacks. One adds
            // the default and custom properties through SetupInitialUI_Event; the other adds the
            // Azure Storage runtime connection.
            ComponentBootstrap(Consts.CLASSNAME, Consts.DESCRIPTION, Consts.CONTACT_INFO, CreateInputs, CreateOutputs,
            ()=>
           {
                SetupInitialUI_Event();
            },()=>
           {
                SetupInitialUI();
            });
        }
        public override void PreExecute()
        {
            // The license check comes before the base class's pre-execution setup.
            CheckLicenseDts(ctlAdaptersLicense: ComponentLicenseType.AZURE_QUEUE_DESTINATION);

            base.PreExecute();

            // Properties are reloaded after the base setup, so execution uses the current
            // WriteMode and request settings.
            PopulateRequestInfoObjectsFromProperties();
            
        }
        #endregion
        /// <summary>
        /// The optional action runs first, then the shared default properties, then the
        /// queue-specific property. PerformUpgrade and SetupInitialUI_Event both pass null.
        /// </summary>
        void CommonInternal(Action initAction)
        {
            initAction?.Invoke();
            
            //Common Props
            CreateDefaultProperties();

            AddCustomProperties();
        }

        private void AddCustomProperties()
        {
            // Creates the WriteMode property with InsertOnly as its default value.
            IDTSCustomProperty100 prop = CreatePropertySafe(AzureQueueDestinationProps.WriteMode, "Select operation to perform on queue messages", AzureQueueDataWriteMode.InsertOnly, "", true);
        }

        void SetupInitialUI()
        {
            // Adds one runtime connection of the Azure Storage type, described as that type name
            // followed by " connection.".
            CreateRuntimeConnections(true, ComponentConnectionTypes.AZURE_STORAGE, ComponentConnectionTypes.AZURE_STORAGE+" connection.");
        }

        public override void PerformUpgrade(Int32 pipelineVersion)
        {
            // Example: a package stored at version 0 with a current version of 1 reruns
            // CommonInternal to add properties and is then stamped 1. A stored version that is
            // equal or higher skips the rebuild but is still overwritten with the current value.
            Int32 CurrVersion = GetCurrentVersion();

            if (base.ComponentMetaData.Version < CurrVersion) CommonInternal(null);

            base.ComponentMetaData.Version = CurrVersion;
        }

        void PopulateRequestInfoObjectsFromProperties()
        {
            LoadCommonProperties();
            // The factory provides the AzureQueueDataRequest instance. WriteMode is assigned only
            // after this call, so the call must come first.
            LoadRequestInfo<QueueDataRequest>(()=>new AzureQueueDataRequest());
            
            // InsertOnly is passed to GetProperty as the fallback, and the result is then
            // translated by GetWriteMode.
            SqlRequest.WriteMode = GetWriteMode(GetProperty<AzureQueueDataWriteMode>(AzureQueueDestinationProps.WriteMode,AzureQueueDataWriteMode.InsertOnly));
        }

        private SqlDataWriteMode GetWriteMode(AzureQueueDataWriteMode writeMode)
        {
            // The mapping is one-to-one: InsertOnly becomes InsertOnly, DeleteMessage becomes
            // Delete, UpdateMessage becomes Update, and UpSert becomes Merge.
            switch (writeMode)
            {
                case AzureQueueDataWriteMode.InsertOnly:
                    return SqlDataWriteMode.InsertOnly;
                case AzureQueueDataWriteMode.DeleteMessage:
                    return SqlDataWriteMode.Delete;
                case AzureQueueDataWriteMode.UpdateMessage:
                    return SqlDataWriteMode.Update;
                case AzureQueueDataWriteMode.UpSert:
                    return SqlDataWriteMode.Merge;
                default:
                    // Any value outside the four cases, such as an integer cast to the enum that
                    // matches no member, throws instead of falling back to a default.
                    throw new ArgumentOutOfRangeException(nameof(writeMode));
            }
        }

        AzureQueueDataRequest azureQueueDataRequest => (AzureQueueDataRequest)SqlRequest;
        void SetPropertyValueIfNotEmptyOrNull(IDTSOutputColumn100 matchProp, ColumnInfoBase defaultColumn)
        {
        }


        public override void ReinitializeMetaData()
        {
            base.ReinitializeMetaData();

            // This is set after the base reinitialization, so it is the value left in place.
            base.AlwaysUseAllVirtualInputColumns = false;

            // The request object is refreshed before input columns are generated.
            PopulateRequestInfoObjectsFromProperties();
            
            // SupportExternalMetadata is true in Consts, so this branch runs unless that flag
            // changes.
            if (Consts.SupportExternalMetadata)
            {
                GenerateInputColumns();
            }
   
            // Error output columns are updated last, after the input columns exist.
            AddOrUpdateErrorOutputColumnsIfNeeded();
        }
        
        public override void AcquireConnections(Object transaction)
        {
            // Acquisition is delegated with AzureStorageConnection as the connection type.
            AcquireConnectionsInternal<AzureStorageConnection>(transaction);
        }
        public override DTSValidationStatus Validate()
        {
            // Properties are reloaded first, so validation checks the current values rather than
            // those from an earlier call.
            PopulateRequestInfoObjectsFromProperties();

            DTSValidationStatus status = base.Validate();
            // A failing base status is returned unchanged.
            if (status != DTSValidationStatus.VS_ISVALID)
                return status;

            // The factory gives the column check an AzureStorageConnection instance to work with.
            status=ValidateColumnsForAction(()=>new AzureStorageConnection());
            if (status != DTSValidationStatus.VS_ISVALID)
                return DTSValidationStatus.VS_NEEDSNEWMETADATA;



            return DTSValidationStatus.VS_ISVALID;

        }

      
       
        /// <summary>
        /// Calls CommonInternal with no extra action so that ProvideComponentProperties can pass it
        /// as a callback.
        /// </summary>
        void  SetupInitialUI_Event()
        {

          CommonInternal(null);
        }
    }
}
