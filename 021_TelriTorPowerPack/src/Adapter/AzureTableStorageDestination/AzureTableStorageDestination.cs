/*
 * Defines a data-flow destination that writes rows to Azure Table Storage through the shared NoSQL
 * base, together with its constants. The class declares the optional abilities it takes part in
 * through interfaces such as upsert, update, delete, replace, reload and document load. It also
 * supplies the name of a port that carries a whole document. The constructor plugs
 * GetRequiredColumns into the base, which reads a table name from a query or plain name and asks
 * the NoSQL context which columns that table requires. Validate adds one rule to the base checks:
 * PartitionKey and RowKey must be mapped unless the raw document column is mapped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Common.NoSql;
using TelriTor.Common.Parser.Query;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.AzureTableStorageDestination
{
    /// <summary>
    /// CurrentVersion 2 comes from Consts.
    /// </summary>
    [DtsPipelineComponent(CurrentVersion = Consts.CUR_VERSION,DisplayName = "ZS Azure Table Storage Destination", Description = "The Azure Table Storage Destination is used to write data to Microsoft Azure Table Storage. NoSQL table storage has no strict schema and each row may contain different number of attributes unlike traditional RDBMS table.", ComponentType = ComponentType.DestinationAdapter, IconResource = "TelriTor.PowerPack.Resources.Adapter.AzureTableStorageDestination.ico", UITypeName = Consts.UI_TYPE_NAME)]
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    public class AzureTableStorageDestination : NoSQLSourceDestBase
                                                , ISupportReload
                                                , ISupportDocLoad
                                                , ISupportUpsert
                                                , ISupportUpdate
                                                , ISupportDelete
                                                , ISupportReplace
                                                , ISupportDestinationOperation
                                                , ISupportRowByRowOnBatchFail
                                                , ISupportSingleMapForUpdate
    {
        /// <summary>
        /// The last base argument selects Azure Table Storage as the NoSQL flavor. The shared base
        /// logic is told which store it talks to.
        /// </summary>
        public AzureTableStorageDestination()
            : base(Consts.CLASSNAME
                , Consts.COMP_TYPE
                , Consts.SupportErrorOut
                , Consts.SupportConnection
                , Consts.SupportExternalMetadata
                , Consts.IsAsyncTransform
                , NoSQLType.AzureTableStorage)
        {
            // Registers the callback the base invokes through GetRequiredNoSQLColumns. It is set
            // in the constructor so it exists before any later base call.
            GetRequiredNoSQLColumns = GetRequiredColumns;
        }

        /// <summary>
        /// Accepts either a full query or a bare table name. For example, select * from MyTable
        /// goes through ParseQuery with the stage-query parser before TableName is read, while text
        /// that is not a query skips parsing.
        /// </summary>
        private List<IColumnInfo> GetRequiredColumns(INoSQLContext context, string query)
        {
            var q = new QuerySpecs(query);
            if (q.IsQuery)
                q.ParseQuery(ParserType.StageQuery);
            // Without a passed context, the one built by loading the properties is used; null is
            // returned only when there is none.
            if (context == null) { LoadPropsAndInitContext(); context = Context; }
            if (context == null) return null;
            // The context decides the required columns, keyed only by the table name taken from
            // the query text.
            return context.GetRequiredColumns( q.TableName);
        }

        public override void ProvideComponentProperties()
        {
            // Custom properties and inputs come from base methods, so this adapter adds no
            // properties of its own.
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

        public override DTSValidationStatus Validate()
        {
            // A base failure is returned with its own status before the key check runs.
            DTSValidationStatus valueValidation = base.Validate();//Check base some props like connection etc
            if (valueValidation != DTSValidationStatus.VS_ISVALID)
                return valueValidation;

            // Example: with the raw document column mapped, only the base checks apply. Otherwise
            // a missing PartitionKey or RowKey mapping returns whatever status the required-column
            // check reports.
            if (!RawDocMapped) //if not using raw then check for required fields
            {
                valueValidation = ValidateForRequiredInputColumnsAreMapped(new List<string> { "PartitionKey", "RowKey" });
                if (valueValidation != DTSValidationStatus.VS_ISVALID)
                    return valueValidation;
            }
            return DTSValidationStatus.VS_ISVALID;
        }

        private void CreateRuntimeConnections()
        {
            // Uses the overload without the leading true flag that the queue adapters pass.
            CreateRuntimeConnections(Consts.PROP_RUNTIMECONNECTION, Consts.PROP_RUNTIMECONNECTION_DESC);
        }

        public override void PreExecute()
        {
            // The license check precedes the base preparation.
            CheckLicenseDts(false, LicenseType.BizProPlus, LicenseType.BizProComponents);
            base.PreExecute();
        }

        /// <summary>
        /// Reuses the shared raw-document column name from NoSQLConsts, so the port matches the
        /// column the base treats as the document.
        /// </summary>
        public string PortName => NoSQLConsts.COL_RAW_DOCUMENT;

        public string PortDescription => "This port will hold custom value mapped from selected column";

        public string ColumnPatternToAdd => "";

    }

    /// <summary>
    /// Constant values for Destination adapter
    /// </summary>
    public static class Consts
    {
        public const int CUR_VERSION = 2;
        public const string COL_PROP_MYPROP1 = "ssss";
        public const string COL_PROP_MYPROP1_DESC = "";

        public const string PROP_RUNTIMECONNECTION = "ZS-AZURE-STORAGE";
        public const string PROP_RUNTIMECONNECTION_DESC = "Select Runtime Connection Type ZS-AZURE-STORAGE for this component";
        /// <summary>
        /// Holds the same value as PROP_RUNTIMECONNECTION. The runtime connection itself is created
        /// from PROP_RUNTIMECONNECTION.
        /// </summary>
        public const string CONNTYPE = "ZS-AZURE-STORAGE";
        /// <summary>
        /// States that mapping the raw document column makes the other mappings ignored. This
        /// matches Validate skipping the PartitionKey and RowKey check when RawDocMapped is set.
        /// </summary>
        public const string COL_RAW_DOCUMENT_DESC = "This column is used to map input JSON Document. When this column is mapped input must contain JSON Document you want to load in target Azure Table Storage. All other mappings are ignored when this column is mapped.";

        public const Microsoft.SqlServer.Dts.Pipeline.ComponentType COMP_TYPE = Microsoft.SqlServer.Dts.Pipeline.ComponentType.DestinationAdapter;
        public const string HELP_URL = "https://www.vendor.example/links/?id=ssis_powerpack_help&src=AzureTableStorageDestination";
        public const string CLASSNAME = "AzureTableStorageDestination";
        public const string DISPLAY_NAME_BASE = "Azure Table Storage Destination";
        public const string DESCRIPTION = "The Azure Table Storage Destination is used to write data to Microsoft Azure Table Storage. NoSQL table storage has no strict schema and each row may contain different number of attributes unlike traditional RDBMS table.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Azure Table Storage Destination";   //Name to display when browsing the toolbox
        public const string CONTACT_INFO = "Azure Table Storage Destination; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AzureTableStorageDestination.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AzureTableStorageDestination.AzureTableStorageDestinationUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;

    }
}
