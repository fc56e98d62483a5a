/*
 * Shared base for SSIS destinations that insert rows into PostgreSQL or Amazon Redshift; the
 * isPgsql flag, fixed at construction, picks between them. That flag selects the license type in
 * PreExecute, the request type in LoadMetaDataProperties and the connection type in
 * AcquireConnections. LoadMetaDataProperties builds a fresh request with Insert as the write mode,
 * and PreExecute, Validate and ReinitializeMetaData each call it before using the request. Display
 * texts and the runtime connection type come from the subclass through the constructor.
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

namespace TelriTor.PowerPack.Adapter.AmazonRedshiftDestination
{
    public class PostgreSqlDestinationBase : SqlDataComponentBase
    {
        /// <summary>
        /// The constructor stores these texts, which are later handed to Initialize and
        /// CreateRuntimeConnections.
        /// </summary>
        string _displayName;
        string _contactInfo;
        string _description;
        string _runtimeConnType;
        string _runtimeConnDesc;
        /// <summary>
        /// True selects the PostgreSQL license, request and connection; false selects the Redshift
        /// ones.
        /// </summary>
        bool _isPgsql = false;

        protected PostgreSqlDestinationBase(string displayName, string contactInfo, string description, string runtimeConn, string runtimeConnDesc, string className, Microsoft.SqlServer.Dts.Pipeline.ComponentType componentType, bool supportErrorOutput, bool supportConnection, bool supportExternalMetadata, bool isAsyncTransform, int batchSizeDefault, string batchSizeDesc, bool isPgsql)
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
            // Initialize uses the display name, description and contact text supplied by the
            // subclass rather than constants of this class.
            Initialize(_displayName, _description, _contactInfo, CreateInputs, CreateOutputs, CreateDefaultProperties, CreateCustom);
        }

        public override void PreExecute()
        {
            if (_isPgsql)
            {
                CheckLicenseDts(needWholeProduct: false, ltype: LicenseProvider.GetLicenseTypes(LicenseType.POSTGRESQL, LicenseType.POSTGRESQL_DESTINATION, 0, AmazonSqsProps._SignaturesForLicense), liteFeatuer: 0);
            }
            else
            {
                CheckLicenseDts(needWholeProduct: false, ltype: LicenseProvider.GetLicenseTypes(LicenseType.REDSHIFT, LicenseType.AMAZON_REDSHIFT_DESTINATION, 0, AmazonSqsProps._SignaturesForLicense), liteFeatuer: 0);
            }

            base.PreExecute();
            // Properties are loaded after base setup, so the run inserts using the current values.
            LoadMetaDataProperties();
        }

        /// <summary>
        /// The optional child action runs first, then the base defaults, then the batch size
        /// property; PerformUpgrade passes null.
        /// </summary>
        private void CreateDefaultProperties(Action actionChild)
        {
            if (actionChild != null)
                actionChild();

            base.CreateDefaultProperties();
            CreateCommonProperties();
        }

        private void CreateCommonProperties()
        {
            // The batch size property defaults to the value given to the constructor, which is
            // 10000 for the Redshift destination.
            IDTSCustomProperty100 dtsBatchSize = CreatePropertySafe(AmazonRedshiftProps.BATCHSIZE,
                BatchSizeDesc , BatchSizeDefault, "", true);
        }

        private void CreateCustom()
        {
            CreateRuntimeConnections(true, _runtimeConnType, _runtimeConnDesc);
        }

        public override void PerformUpgrade(int pipelineVersion)
        {
            // If the stored version is below the current one, the default properties, including
            // batch size, are created again before the version is raised.
            int curVer = GetCurrentVersion();
            if (ComponentMetaData.Version < curVer)
            {
                CreateDefaultProperties(null);
            }
            ComponentMetaData.Version = curVer;
        }

        private void LoadMetaDataProperties()
        {
            LoadCommonProperties();

            if (_isPgsql)
            {
                SqlRequest = new PostgreSqlDataRequest();
            }
            else
            {
                SqlRequest = new RedshiftDataRequest();
            }

            // The write mode is fixed to Insert for both database types.
            SqlRequest.WriteMode = SqlDataWriteMode.Insert;
            LoadSqlRequestInfoForDestination();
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
            // Reads the flag from Consts in this namespace, which is true, so input columns are
            // generated.
            if (Consts.SupportExternalMetadata)           
                GenerateInputColumns();
            
            AddOrUpdateErrorOutputColumnsIfNeeded();
        }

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
            // Properties load first so base validation checks the current request. A failing base
            // status is returned unchanged; otherwise the result is VS_ISVALID.
            LoadMetaDataProperties();

            DTSValidationStatus status = base.Validate();
            if (status != DTSValidationStatus.VS_ISVALID) return status;

            var destValidateError = ValidateForDestinationColumnTruncate();

            return DTSValidationStatus.VS_ISVALID;
        }

        private void CreateDefaultProperties()
        {
            CreateDefaultProperties(null);
        }
    }
}
