/*
 * Provides one SSIS source implementation shared by Redshift and PostgreSQL, where _isPgsql picks
 * the license types, request class and connection type. The constructor stores display texts and
 * connection settings for later use by ProvideComponentProperties. PreExecute and
 * ReinitializeMetaData reload all properties. This builds a fresh request whose access mode comes
 * from the AccessMode property, then LoadSqlRequestInfoForSource fills it in. ReinitializeMetaData
 * then generates output columns and the error output columns.
 */
using System;
using System.ComponentModel;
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
using TelriTor.PowerPack.Adapter.AmazonRedshiftSource;

namespace TelriTor.PowerPack.Adapter.AmazonRedshiftSource
{
    public class PostgreSqlSourceBase:SqlDataComponentBase
    {
        private string _displayName;
        private string _contactInfo;
        private string _description;
        private string _runtimeConn;
        private string _runtimeConnDesc;
        private bool _isPgsql;

        /// <summary>
        /// Takes the same argument list as PostgreSqlDestinationBase. The batch size values are
        /// only forwarded to SqlDataComponentBase, because this class creates no BatchSize property
        /// itself.
        /// </summary>
        protected PostgreSqlSourceBase(string displayName, string contactInfo, string description, string runtimeConn, string runtimeConnDesc, string className, ComponentType componentType, bool supportErrorOutput, bool supportConnection, bool supportExternalMetadata, bool isAsyncTransform, int batchSizeDefault, string batchSizeDesc,bool isPgsql) : base(className,componentType,supportErrorOutput,supportConnection,supportExternalMetadata,isAsyncTransform,batchSizeDefault,batchSizeDesc)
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
            // Here the property callback creates only the default properties. The connection
            // callback registers the runtime connection under the stored name and description.
            this.ProvideComponentPropertiesInternal(_displayName, _description, _contactInfo, CreateInputs, CreateOutputs, () => CreateRuntimeConnProperties(null), CreateRuntimeProperties);
        }

        public override void PreExecute()
        {
            //Check if Component is Licensed (Shows Error and Cancels Execution if its not Licensed)
            if (_isPgsql)
            {
                CheckLicenseDts(false, GetLicenseTypes(LicenseType.PGSQL, LicenseType.PGSQL_SRC));
            }
            else
            {
                // On the Redshift path, this checks the Redshift source license rather than the
                // destination one.
                CheckLicenseDts(false,GetLicenseTypes(LicenseType.AWS_RED,LicenseType.AWS_RED_SRC));
            }
            PreExecuteAfterCheck();
        }

        private void PreExecuteAfterCheck()
        {
            base.PreExecute();
            LoadPropertiesAndCacheAll();

        }
        /// <summary>
        /// The callback runs first when one is given; both callers in this class pass null.
        /// </summary>
        private void CreateRuntimeConnProperties(Action Callback)
        {
            if (Callback != null) Callback();
            CreateDefaultProperties();
        }
        private void CreateRuntimeProperties() {
            CreateRuntimeConnections(true, _runtimeConn, _runtimeConnDesc );
        }

        /// <summary>
        /// Packages saved at an older version get their default properties recreated before the
        /// version is stamped as current.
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
            LoadCommonProperties(); 
            PopulateOtherCommonProperties();
        }

        private void PopulateOtherCommonProperties()
        {
            if (_isPgsql)
            {
                SqlRequest = new PostgreSqlDataRequest();
            }
            else
            {
                SqlRequest = new RedshiftDataRequest();
            }

            // SqlDataAccessMode.Table is used as the default when reading the AccessMode property.
            SqlRequest.AccessMode = GetProperty(ComponentProperties.AccessMode, SqlDataAccessMode.Table);

            LoadSqlRequestInfoForSource();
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

        /// <summary>
        /// The connection type follows _isPgsql, matching the request class built in
        /// PopulateOtherCommonProperties.
        /// </summary>
        public override void AcquireConnections(object transaction)
        {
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
            // Only the request is rebuilt here, not the common properties. Base validation
            // therefore works with the common values from the last full load.
            PopulateOtherCommonProperties();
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
