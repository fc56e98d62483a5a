/*
 * Provides one SSIS destination implementation shared by Redshift and PostgreSQL, with _isPgsql
 * choosing the license types, request class and connection type. The constructor only stores
 * display texts and connection settings for later use by ProvideComponentProperties and the
 * connection callback. ReinitializeMetaData, Validate and PreExecute each reload properties
 * through LoadPropertiesAndCacheAll. That call builds a fresh request, fixes it to InsertOnly,
 * then calls LoadSqlRequestInfoForDestination.
 */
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
using TelriTor.PowerPack.Adapter.AmazonRedshiftDestination;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.PostgreSql;
using TelriTor.AWS.Redshift;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.AmazonRedshiftDestination
{
    public class PostgreSqlDestinationBase:SqlDataComponentBase
    {
        private string _displayName;
        private string _contactInfo;
        private string _description;
        private string _runtimeConn;
        private string _runtimeConnDesc;
        /// <summary>
        /// True selects the PostgreSQL license, request and connection types. False selects the
        /// Redshift ones.
        /// </summary>
        private bool _isPgsql;

        /// <summary>
        /// This constructor is protected, so only derived components can build the base. The final
        /// argument fixes the database flavour, and _isPgsql is assigned nowhere else.
        /// </summary>
        protected PostgreSqlDestinationBase(string displayName,string contactInfo,string description,string runtimeConn,string runtimeConnDesc, string className, ComponentType componentType, bool supportErrorOutput, bool supportConnection, bool supportExternalMetadata, bool isAsyncTransform, int batchSizeDefault,string batchSizeDesc,bool isPgsql) : base(className,componentType,supportErrorOutput,supportConnection,supportExternalMetadata,isAsyncTransform,batchSizeDefault,batchSizeDesc)
        {
            _displayName = displayName;
            _contactInfo = contactInfo;
            _description = description;
            _runtimeConn = runtimeConn;
            _runtimeConnDesc = runtimeConnDesc;
            _isPgsql = isPgsql;
        }
        public override void ProvideComponentProperties()
        {
            this.ProvideComponentPropertiesInternal(_displayName, _description, _contactInfo, CreateInputs, CreateOutputs, () => CreateRuntimeConnProperties(null), CreateConnectionProperties);
        }

        public override void PreExecute()
        {
            //Check if Component is Licensed (Shows Error and Cancels Execution if its not Licensed)
            if (_isPgsql)
            {
                CheckLicenseDts(false, GetLicenseTypes(LicenseType.PGSQL, LicenseType.PGSQL_DST));
            }
            else
            {
                CheckLicenseDts(false, GetLicenseTypes(LicenseType.AWS_RED, LicenseType.AWS_RED_DST));
            }
            PreExecuteAfterCheck();
        }

        /// <summary>
        /// Base pre-execution and the property reload run only after the flavour-specific license
        /// check has been issued.
        /// </summary>
        private void PreExecuteAfterCheck()
        {
            base.PreExecute();
            LoadPropertiesAndCacheAll();
        }
        private void CreateRuntimeConnProperties(Action Callback)
        {
            if (Callback != null) Callback();
            CreateDefaultProperties();
            CreateRuntimeProperties();
        }
        private void CreateRuntimeProperties() {
            
            // Creates the BatchSize property from the default and label given to the base
            // constructor, for example 10000 for Redshift.
            CreatePropertySafe(ComponentProperties.BatchSize, BatchSizeDesc, BatchSizeDefault);
        }

        private void CreateConnectionProperties()
        {
            CreateRuntimeConnections(true, _runtimeConn, _runtimeConnDesc);
        }

        /// <summary>
        /// For packages saved below the current version, this reruns creation of the default and
        /// BatchSize properties, then records the current version.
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
            PopulateOtherCommonProperties();
        }

        private void PopulateOtherCommonProperties()
        {

            // A new request object is built on every load, so the request itself carries nothing
            // over from an earlier load.
            if (_isPgsql)
            {
                SqlRequest = new PostgreSqlDataRequest();
            }
            else
            {
                SqlRequest = new RedshiftDataRequest();
            }
            // Fixed to InsertOnly because this base defines no operation property that could
            // choose another mode.
            SqlRequest.WriteMode = SqlDataWriteMode.InsertOnly;

            LoadSqlRequestInfoForDestination();
        }

        #region Reinitialize Metadata and Validate

        public override void ReinitializeMetaData()
        {
            base.ReinitializeMetaData();       
            this.AlwaysUseAllVirtualInputColumns = false;
            LoadPropertiesAndCacheAll();
            // This tests the static Consts.SupportExternalMetadata of this namespace, which is
            // true, not the supportExternalMetadata flag passed to the constructor.
            if (Consts.SupportExternalMetadata)
            {
                GenerateInputColumns();
            }
            AddOrUpdateErrorOutputColumnsIfNeeded();         
        }

        public override void AcquireConnections(object transaction)
        {
            // The connection type follows _isPgsql and pairs with the request class chosen in
            // PopulateOtherCommonProperties.
            if (_isPgsql)
            {
                AcquireConnectionsInternal<PostgreSqlConnection>(transaction);
            }
            else
            {
                AcquireConnectionsInternal<RedshiftConnection>(transaction);
            }
        }

        public override DTSValidationStatus Validate()
        {
            this.LoadPropertiesAndCacheAll();
            //Check if the default ValidateExternalMetadata Method passed successfully (Not Returned is Success)
            var baseValidationResult = base.Validate();
            if (baseValidationResult != DTSValidationStatus.VS_ISVALID)
            {
                return baseValidationResult;
            }

            // Runs only after base validation has passed.
            ValidateForDestinationColumnTruncate();

            return DTSValidationStatus.VS_ISVALID; //Success
        }
        #endregion

    }
}
