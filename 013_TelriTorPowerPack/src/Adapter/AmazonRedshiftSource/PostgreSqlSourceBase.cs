/*
 * Shared base for SSIS sources that read from PostgreSQL or Amazon Redshift; the isPgsql flag set
 * by the constructor chooses the license, request and connection types. LoadSqlRequest creates a
 * new request of the selected type, copies the access mode property into it and fills the rest
 * through LoadSqlRequestInfoForSource. PreExecute and ReinitializeMetaData load the common
 * properties and then the request, while Validate loads only the request.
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
using TelriTor.AWS.Redshift;
using TelriTor.AWS.SQS;
using TelriTor.PostgreSql;

namespace TelriTor.PowerPack.Adapter.AmazonRedshiftSource
{
    public class PostgreSqlSourceBase : SqlDataComponentBase
    {
        string _displayName;
        string _contactInfo;
        string _description;
        string _runtimeConnType;
        string _runtimeConnDesc;
        /// <summary>
        /// Fixed at construction; true selects the PostgreSQL types and license, false selects the
        /// Redshift ones.
        /// </summary>
        bool _isPgsql = false;

        protected PostgreSqlSourceBase(string displayName, string contactInfo, string description, string runtimeConn, string runtimeConnDesc, string className, Microsoft.SqlServer.Dts.Pipeline.ComponentType componentType, bool supportErrorOutput, bool supportConnection, bool supportExternalMetadata, bool isAsyncTransform, int batchSizeDefault, string batchSizeDesc, bool isPgsql)
            : base(className, componentType, supportErrorOutput, supportConnection, supportExternalMetadata, isAsyncTransform, batchSizeDefault, batchSizeDesc)
        {
            _displayName = displayName;
            _contactInfo = contactInfo;
            _description = description;
            _runtimeConnType = runtimeConn;
            _runtimeConnDesc = runtimeConnDesc;
            _isPgsql = isPgsql;
        }

        public override void ProvideComponentProperties()
        {
            // Initialize receives the subclass texts and callbacks that build the inputs, outputs,
            // default properties and runtime connection.
            Initialize(_displayName, _description, _contactInfo, CreateInputs, CreateOutputs, CreateDefaultProperties, CreateCustom);
        }

        public override void PreExecute()
        {
            // The license type follows the flag: PostgreSQL source or Amazon Redshift source.
            if (_isPgsql)
            {
                CheckLicenseDts(needWholeProduct: false, ltype: LicenseProvider.GetLicenseTypes(LicenseType.POSTGRESQL, LicenseType.POSTGRESQL_SOURCE, 0, AmazonSqsProps._SignaturesForLicense), liteFeatuer: 0);
            }
            else
            {
                CheckLicenseDts(needWholeProduct: false, ltype: LicenseProvider.GetLicenseTypes(LicenseType.REDSHIFT, LicenseType.AMAZON_REDSHIFT_SOURCE, 0, AmazonSqsProps._SignaturesForLicense), liteFeatuer: 0);
            }

            base.PreExecute();
            // Common properties and the request are loaded after base setup, so reading runs with
            // current values.
            LoadMetaDataProperties();
        }

        private void CreateDefaultProperties(Action actionChild)
        {
            if (actionChild != null)
                actionChild();

            // Only the base defaults are created; this source adds no batch size property of its
            // own.
            base.CreateDefaultProperties();
        }

        private void CreateCustom()
        {
            CreateRuntimeConnections(true, _runtimeConnType , _runtimeConnDesc);
        }

        public override void PerformUpgrade(int pipelineVersion)
        {
            int curVer = GetCurrentVersion();
            // If the stored version is older, the base defaults are created again before the
            // version is raised.
            if (ComponentMetaData.Version < curVer)
            {
                CreateDefaultProperties(null);
            }
            ComponentMetaData.Version = curVer;
        }

        private void LoadMetaDataProperties()
        {
            LoadCommonProperties();
            LoadSqlRequest();
        }

        private void LoadSqlRequest()
        {
            if (_isPgsql)
            {
                // A new request is created on every call, so no values carry over from an earlier
                // load.
                SqlRequest = new PostgreSqlDataRequest();
            }
            else
            {
                SqlRequest = new RedshiftDataRequest();
            }

            // A missing AccessMode property yields the enum's default value.
            SqlRequest.AccessMode = GetProperty<SqlDataAccessMode>(CommonProps.AccessMode, default(SqlDataAccessMode));

            LoadSqlRequestInfoForSource();
        }

        void GenerateOutputColumn(IDTSOutputColumn100 metadataField, ColumnInfoBase ex)
        {
            //Nothing custom
        }

        public override void ReinitializeMetaData()
        {
            base.ReinitializeMetaData();
            AlwaysUseAllVirtualInputColumns = false;
            LoadMetaDataProperties();
            // Output columns come from the loaded request, with none for an empty result set, no
            // header row and no schema changes allowed.
            GenerateOutputColumns(generateForEmptyResultSet: false, firstRowHasColumnName: false, allowSchemaChange: false);
            AddOrUpdateErrorOutputColumnsIfNeeded();
        }

        public override void AcquireConnections(object transaction)
        {
            // The connection type follows the same flag as the license and request.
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
            // Only the request is rebuilt here, without LoadCommonProperties, before base
            // validation runs.
            LoadSqlRequest();

            DTSValidationStatus status = base.Validate();
            // A failing base status is returned unchanged; the source adds no checks of its own.
            if (status != DTSValidationStatus.VS_ISVALID) return status;

            return DTSValidationStatus.VS_ISVALID;
        }

        private void CreateDefaultProperties()
        {
            CreateDefaultProperties(null);
        }

    }
}
