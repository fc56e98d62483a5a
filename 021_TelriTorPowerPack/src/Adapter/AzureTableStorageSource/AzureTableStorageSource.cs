/*
 * Defines a data-flow source that reads rows from Azure Table Storage through the shared NoSQL
 * base, together with its constants. ProvideComponentProperties passes the base's input, output,
 * custom property and runtime connection steps. PreExecute checks the license before the base
 * prepares the run. Everything else, including validation and reading, is inherited. The constants
 * also hold sample query text showing the select forms offered to users.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.NoSql;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.AzureTableStorageSource
{
    /// <summary>
    /// CurrentVersion comes from Consts.CUR_VERSION, which is 1 here against 2 for the table
    /// destination, so the two adapters are versioned separately.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    [DtsPipelineComponent(DisplayName = "ZS Azure Table Storage Source", Description = "The Azure Table Storage source is used to read NoSQL data storage from Microsoft Table Storage Service. NoSQL table storage has no strict schema and each row may contain different number of attributes unlike traditional RDBMS table.", ComponentType = ComponentType.SourceAdapter, IconResource = "TelriTor.PowerPack.Resources.Adapter.AzureTableStorageSource.ico", UITypeName = Consts.UI_TYPE_NAME, CurrentVersion = Consts.CUR_VERSION)]
    public class AzureTableStorageSource : NoSQLSourceDestBase
    {
        /// <summary>
        /// Uses the same NoSQL flavor as the table destination. No required-columns callback is
        /// registered, unlike there.
        /// </summary>
        public AzureTableStorageSource()
            : base(Consts.CLASSNAME
            , Consts.COMP_TYPE
            , Consts.SupportErrorOut
            , Consts.SupportConnection
            , Consts.SupportExternalMetadata
            , Consts.IsAsyncTransform
            , NoSQLType.AzureTableStorage)
        {
        }

        public override void ProvideComponentProperties()
        {
            // Every step passed here is a base method, so this source has no custom properties of
            // its own.
            ProvideComponentPropertiesInternal(
               Consts.DISPLAY_NAME_TOOLBOX
               , Consts.DESCRIPTION
               , Consts.CONTACT_INFO
               , ()=> CreateInputs()
               , ()=> CreateOutputs()
               , () => CreateCustomProperties()
               , () => CreateRuntimeConnections()
               );
        }

        private void CreateRuntimeConnections()
        {
            // Uses the same runtime connection name and description as the table destination.
            CreateRuntimeConnections(Consts.PROP_RUNTIMECONNECTION, Consts.PROP_RUNTIMECONNECTION_DESC);
        }

        public override void PreExecute()
        {
            // Checks the same two license types as the table destination, before the base
            // preparation.
            CheckLicenseDts(false, LicenseType.BizProPlus, LicenseType.BizProComponents);
            base.PreExecute();
        }
    }

    /// <summary>
    /// Constant values for Azure Table Storage Source component
    /// </summary>
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const Microsoft.SqlServer.Dts.Pipeline.ComponentType COMP_TYPE = Microsoft.SqlServer.Dts.Pipeline.ComponentType.SourceAdapter;
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;
        public const string PROP_RUNTIMECONNECTION = "ZS-AZURE-STORAGE";
        public const string PROP_RUNTIMECONNECTION_DESC = "Select Runtime Connection Type ZS-AZURE-STORAGE for this component";
        public const string CONNTYPE = "ZS-AZURE-STORAGE";
        public const string COL_PROP_MYPROP1 = "ssss";
        public const string COL_PROP_MYPROP1_DESC = "";
        public const string HELP_URL = "https://www.vendor.example/links/?id=ssis_powerpack_help&src=AzureTableStorageSource";
        public const string CLASSNAME = "AzureTableStorageSource";
        public const string DISPLAY_NAME_BASE = "Azure Table Storage Source";
        public const string DESCRIPTION = "The Azure Table Storage source is used to read NoSQL data storage from Microsoft Table Storage Service. NoSQL table storage has no strict schema and each row may contain different number of attributes unlike traditional RDBMS table.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Azure Table Storage Source";   //Name to display when browsing the toolbox
        public const string CONTACT_INFO = "Azure Table Storage Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AzureTableStorageSource.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AzureTableStorageSource.AzureTableStorageSourceUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        /// <summary>
        /// Sample queries joined with CRLF line breaks and a column-style note after each. The two
        /// empty lines separate the examples from the closing hint. They cover selecting all or
        /// named columns, top N, and where clauses using =, &lt;&gt; and and, with numeric and
        /// quoted string values.
        /// </summary>
        public const string HELP_QUERY_EXAMPLES = "select * from MyTable  --// returns all rows and all columns from MyTable\r\n" +
            "select col1,col2 from MyTable  --// returns all rows and only two columns col1,col2 from MyTable\r\n" +
            "select top 2 * from MyTable  --// returns first two records from MyTable\r\n" +
            "select * from MyTable where col1=55 --// returns all rows where col1 = 55 (numeric value)\r\n" +
            "select * from MyTable where col1 <> 55 --// returns all rows where col1 is not equal to 55 (numeric value)\r\n" +
            "select * from MyTable where col1=55 and col2=44 --// returns all rows where col1 = 55 and col2=44 (numeric value)\r\n" +
            "select * from MyTable where col3='ABC' --// returns all rows where col3 = 'ABC' (string value)\r\n" +
            "\r\n" +
            "\r\n" +
            "-------- see documentation for more information ---------";

    }
}
