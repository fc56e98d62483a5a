/*
 * Implements an SSIS destination that sends, deletes or clears Amazon SQS messages, or deletes a
 * queue, through the generic SQL write path of QueueComponentBase. The user's chosen SQS operation
 * is stored as a component property. Each time properties load, it is translated into a
 * SqlDataWriteMode on an AmazonQueueDataRequest. ReinitializeMetaData, Validate and PreExecute all
 * go through LoadPropertiesAndCacheAll, so the request is rebuilt from current property values
 * before columns are generated, validated or written.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts;
using Microsoft.SqlServer.Dts.Design;
using System.Runtime.CompilerServices;
using TelriTor.PowerPack.Adapter.AmazonQueueDestination;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.PowerPack.Common;
using TelriTor.Common.Data.Queue;
using TelriTor.AWS.Storage;
using TelriTor.AWS.SQS;

namespace TelriTor.PowerPack.Adapter.AmazonQueueDestination
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsPipelineComponent(
           CurrentVersion = Consts.CUR_VERSION, //This is component version shown in SSIS Designer (You can have multiple versions in Designer)
           DisplayName = "ZS Amazon SQS Destination", //Optional (inherits name from class name and adds space between Capital letters (like here we would have shown "Jira Destination"  - also remove ita if matches exactly classname
           Description = "Amazon queue destination can be used to insert, update or delete messages in Amazon Storage Queue.", //Optional - Show description in SSIS designer
           ComponentType = ComponentType.DestinationAdapter, //Type of component
           IconResource = "TelriTor.PowerPack.Resources.Adapter.AmazonQueueDestination.ico",
           UITypeName = Consts.UI_TYPE_NAME

           )]
    public class AmazonQueueDestination : QueueComponentBase, ISupportQueueAttributes, ISupportServerSideBatch
    {
        public AmazonQueueDestination() : base(Consts.CLASSNAME, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, Consts.PROP_BATCHSIZE_DEFAULT, "Batch Size (Number of Records to process in a single batch)")
        {
        }

        public override void ProvideComponentProperties()
        {
            // The property callback creates the default properties and the Operation property. The
            // connection callback registers the ZS-AWS-STORAGE runtime connection.
            this.ProvideComponentPropertiesInternal(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CONTACT_INFO, CreateInputs, CreateOutputs, () => CreateRuntimeConnProperties(null), CreateConnectionProperties);
        }


        public override void PreExecute()
        {
            //Check if Component is Licensed (Shows Error and Cancels Execution if its not Licensed)
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.AWS_S3, LicenseType.AWS_S3_EXPORT));
            base.PreExecute();
            LoadPropertiesAndCacheAll();
        }
        private void CreateRuntimeConnProperties(Action Callback)
        {
            if (Callback != null) Callback();
            CreateDefaultProperties();
            CreateRuntimeProperties();
        }
        private void CreateRuntimeProperties()
        {

            // Stores the SQS operation with SendMessage as its default. TranslateQueueWriteMode
            // must have a case for every value a user can pick here, or loading properties throws.
            CreatePropertySafe(ComponentProperties.Operation, "Set The Write Mode Operation For this Component.", AmazonQueueDataWriteMode.SendMessage);
        }

        private void CreateConnectionProperties()
        {
            CreateRuntimeConnections(true, Consts.PROP_RUNTIMECONNECTION, Consts.PROP_RUNTIMECONNECTION_DESC);
        }

        /// <summary>
        /// For a package saved with an older component version, this reruns property creation and
        /// then stamps the current version, so the upgrade is not repeated. Example: with a saved
        /// Version of 0 and GetCurrentVersion returning 1, properties are recreated and Version
        /// becomes 1. With a saved Version of 1, only the assignment runs.
        /// </summary>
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
            LoadRequestInfo(() => new AmazonQueueDataRequest());
            // WriteMode is assigned last, after LoadRequestInfo has set up the request. It comes
            // from the Operation property, with SendMessage as the fallback.
            SqlRequest.WriteMode = TranslateQueueWriteMode(this.GetProperty(ComponentProperties.Operation,AmazonQueueDataWriteMode.SendMessage));
        }

        /// <summary>
        /// Maps each SQS operation onto a write mode the base writer understands: SendMessage to
        /// InsertOnly, DeleteMessage to DeleteOnly, DeleteQueue to DropTableIfExists and
        /// DeleteAllMessage to ClearTableContent. Any other value, such as an integer cast to the
        /// enum, throws ArgumentOutOfRangeException.
        /// </summary>
        private SqlDataWriteMode TranslateQueueWriteMode(AmazonQueueDataWriteMode amazonQueueMode)
        {
            switch (amazonQueueMode)
            {
                case AmazonQueueDataWriteMode.SendMessage:
                    return SqlDataWriteMode.InsertOnly;
                case AmazonQueueDataWriteMode.DeleteMessage:
                    return SqlDataWriteMode.DeleteOnly;
                case AmazonQueueDataWriteMode.DeleteQueue:
                    return SqlDataWriteMode.DropTableIfExists;
                case AmazonQueueDataWriteMode.DeleteAllMessage:
                    return SqlDataWriteMode.ClearTableContent;
                default:
                    throw new ArgumentOutOfRangeException(nameof(amazonQueueMode));
            }
        }

        #region Reinitialize Metadata and Validate

        public override void ReinitializeMetaData()
        {
            base.ReinitializeMetaData();           
            this.AlwaysUseAllVirtualInputColumns = false;
            LoadPropertiesAndCacheAll();
            // Consts.SupportExternalMetadata is true, so input columns are regenerated on every
            // reinitialize. This happens after the properties are reloaded.
            if (Consts.SupportExternalMetadata)
            {
                GenerateInputColumns();
            }
            AddOrUpdateErrorOutputColumnsIfNeeded();        
        }

        public override void AcquireConnections(object transaction)
        {
            // Connections are acquired as AmazonStorageConnection, the same type Validate creates
            // for its column check.
            AcquireConnectionsInternal<AmazonStorageConnection>(transaction);
        }

        public override DTSValidationStatus Validate()
        {
            // Properties are reloaded first, so both base validation and the column check see the
            // current Operation.
            LoadPropertiesAndCacheAll();
            //Check if the default ValidateExternalMetadata Method passed successfully (Not Returned is Success)
            var baseValidationResult = base.Validate();
            if (baseValidationResult != DTSValidationStatus.VS_ISVALID)
            {
                return baseValidationResult;
            }

            // The column check runs against a new AmazonStorageConnection from the factory. Any
            // non-valid result is reported as VS_ISCORRUPT rather than the status the check
            // returned.
            baseValidationResult = ValidateColumnsForAction(() => new AmazonStorageConnection());
            if (baseValidationResult != DTSValidationStatus.VS_ISVALID)
            {
                return DTSValidationStatus.VS_ISCORRUPT;
            }

            return DTSValidationStatus.VS_ISVALID; //Success
        }

        #endregion

    }
}
