/*
 * Declares small capability interfaces for adapter components. It also declares the SSIS pipeline
 * components that read and write Amazon DynamoDB tables and CSV files on S3, each with a constants
 * class. Each component hands its identity constants and setup callbacks to a shared base at
 * design time, and at run time runs a license check in PreExecute before calling the base
 * PreExecute. The DynamoDB destination also installs a delegate that takes a table name from a
 * query and asks a context, loaded on demand, which columns that table requires. The S3 CSV
 * destination forwards all five multipart upload calls to an uploader that PreExecute rebuilds for
 * the component. Each namespace has its own Consts class, and an unqualified Consts inside a
 * namespace binds to that namespace's class ahead of the ones imported by the using directives.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using TelriTor.Ssrs;
using TelriTor.Common;
using TelriTor.Common.Cloud;
using TelriTor.Common.Connectivity.Api;


using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.PowerPack.Adapter.AmazonJsonSource;
using TelriTor.PowerPack.Adapter.AmazonDynamoDBSource;
using TelriTor.PowerPack.Adapter.AmazonDynamoDBDestination;
using TelriTor.PowerPack.Adapter.AmazonCsvSource;
using TelriTor.PowerPack.Adapter.AmazonCsvDestination;
// ReSharper disable InconsistentNaming

namespace TelriTor.PowerPack.Adapter
{
    /// <summary>
    /// Implemented by a component that can take a whole document through one input port. The
    /// DynamoDB destination in this file supplies the port name "Document" and takes the port
    /// description from COL_RAW_DOCUMENT_DESC.
    /// </summary>
    public interface ISupportDocLoad
    {
        String PortName { get; }
        String PortDescription { get; }
        String ColumnPatternToAdd { get; }
    }

    /// <summary>
    /// Turns a raw document string into JSON text. The DynamoDB source implements it as identity,
    /// so whatever it receives, null included, comes back unchanged.
    /// </summary>
    public interface ISupportJsonConvert
    {
        String GetJson(String doc);
    }

    public interface ISupportKeyProvider
    {

        List<String> Keys { get; }
    }

    /// <summary>
    /// Supplies three pieces of text: a default load-options value, plus descriptions of those
    /// options and of the join criteria.
    /// </summary>
    public interface ISupportLoadOptions
    {
        String DefaultLoadOptions { get; }
        String LoadOptionsDescription { get; }
        String JoinCriteriaDescription { get; }
    }

    public interface ISupportMultiThreads
    {
        void CreateMultiThreadsProp();
        int GetParallelThreads();
    }
}

namespace TelriTor.PowerPack.Adapter.AmazonJsonSource
{
    /// <summary>
    /// Holds identity values for the S3 JSON source. The const members can appear in attribute
    /// arguments, while the static readonly flags at the end can only be read at run time.
    /// </summary>
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;
        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=AmazonJsonSource";
        public const string CLASSNAME = "AmazonJsonSource";
        public const string DISPLAY_NAME_BASE = "Amazon S3 JSON File Source";
        public const string DESCRIPTION = "The JSON source for Amazon Storage can be used to Parse/read JSON files stored on Amazon S3 Service (AWS Simple Storage Service) without downloading on local disk.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon S3 JSON File Source";
        public const string CONTACT_INFO = "Amazon S3 JSON File Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonJsonSource.ico";
        /// <summary>
        /// An assembly-qualified type name: the type, the assembly name, version, culture and
        /// public key token must all match the built UI assembly for the name to resolve.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonJsonSource.AmazonJsonSourceUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";



        /// <summary>
        /// These flags are static readonly rather than const, so they can be passed to base
        /// constructors but cannot be used inside an attribute, which needs compile-time constants.
        /// </summary>
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;
    }
}

namespace TelriTor.PowerPack.Adapter.AmazonDynamoDBSource
{
    /// <summary>
    /// Summary description for AmazonDynamoDBSource.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsPipelineComponent(DisplayName = "ZS Amazon DynamoDB Source"
         , Description = "The Amazon DynamoDB source is used to read NoSQL data storage from Amazon DynamoDB Service. NoSQL table storage has no strict schema and each row may contain different number of attributes unlike traditional RDBMS table."
         , ComponentType = Consts.COMP_TYPE, IconResource = "TelriTor.PowerPack.Resources.Adapter.AmazonDynamoDBSource.ico"
         , CurrentVersion = Consts.CUR_VERSION
         , UITypeName = Consts.UI_TYPE_NAME
     )]
    public class AmazonDynamoDBSource : NoSQLSourceDestBase, ISupportJsonConvert
    {
        /// <summary>
        /// Consts here binds to the AmazonDynamoDBSource namespace's class, so COMP_TYPE is
        /// SourceAdapter. The NoSQLType argument ties the shared NoSQL base to DynamoDB; the
        /// destination passes the same value and differs mainly in its component type.
        /// </summary>
        public AmazonDynamoDBSource()
            : base("", Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, Common.NoSql.NoSQLType.AmazonDynamoDB)
        {

        }

        /// <summary>
        /// Passes the class name, display name, description and four callbacks (input creation,
        /// output creation, extra properties, connection setup) to the shared base, which decides
        /// when each runs.
        /// </summary>
        public override void ProvideComponentProperties()
        {
            ProvideComponentPropertiesCommon(Consts.CLASSNAME, Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, CreateInputs, CreateOutputs, SetupExtraProperties, InitConnInfo
            );
        }

        private void InitConnInfo()
        {
            // Registers an AWS credentials runtime connection under the ZS_AWS_STORAGE key, the
            // same key the destination uses.
            CreateRuntimeConnections(DataConnectionType.AwsCredentials, ConnectionPropertyKey.ZS_AWS_STORAGE);
        }

        public override void PreExecute()
        {
            // Accepts the Cloud, Cloud Storage or Ultimate license types, and runs the check
            // before the base pre-execution work.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.SsisPowerPackCloud, LicenseType.SsisPowerPackCloudStorage, LicenseType.SsisPowerPackUltimate));
            base.PreExecute();
        }

        public String GetJson(String doc)
        {
            // DynamoDB items already reach this method as document text, so no conversion is done
            // here.
            return doc;
        }

        private void SetupExtraProperties()
        {
            // Passed to the base as the extra-properties callback, so custom properties are
            // created during ProvideComponentProperties rather than at construction.
            CreateCustomProperties();
        }
    }
}

namespace TelriTor.PowerPack.Adapter.AmazonDynamoDBDestination
{
    /// <summary>
    /// Summary description for AmazonDynamoDBDestination.
    /// </summary>
    [DtsPipelineComponent(DisplayName = "ZS Amazon DynamoDB Destination"
         , Description = "The Amazon DynamoDB Destination is used to write data to Amazon DynamoDB Service. NoSQL table storage has no strict schema and each row may contain different number of attributes unlike traditional RDBMS table."
         , ComponentType = Consts.COMP_TYPE
         , CurrentVersion = Consts.CUR_VERSION
         , IconResource = "TelriTor.PowerPack.Resources.Adapter.AmazonDynamoDBDestination.ico"
         , UITypeName = Consts.UI_TYPE_NAME
     )]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AmazonDynamoDBDestination : NoSQLSourceDestBase, ISupportDocLoad, ISupportMultiThreads, ISupportDelete, ISupportUpdate, ISupportDestinationOperation, ISupportRowByRowOnBatchFail, ISupportRequestDelay
    {
        /// <summary>
        /// The delegate is assigned in the constructor, so every instance carries it before any
        /// design-time or run-time call can ask for required columns.
        /// </summary>
        public AmazonDynamoDBDestination()
            : base("", Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, Common.NoSql.NoSQLType.AmazonDynamoDB)
        {
            // Resolves the columns a DynamoDB table needs before rows are written. Without a
            // context argument it uses the one LoadPropsAndInitContext builds; it returns null
            // when there is none. Callers must treat null as "required columns unknown" rather
            // than "none required".
            GetRequiredNoSQLColumns = (ctx, query) =>
            {
                // QuerySpecs wraps the text the caller passes; the table name used at the end
                // comes from this object.
                var querySpecs = new QuerySpecs(query);
                // If the text is not a query, parsing is skipped and TableName keeps whatever
                // QuerySpecs set when it was built.
                if (querySpecs.IsQuery)
                    querySpecs.ParseQuery(); //We want to extract table name from query so we need to parse it

                // Loading properties here gives this call and later calls a context to work with.
                if (ctx == null)
                {
                    // This loads component properties as a side effect, so calling the delegate
                    // without a context changes component state, not just the return value.
                    LoadPropsAndInitContext();
                    ctx = Context;
                }

                if (ctx == null)
                    return null;

                // For example, a query such as "select * from mytable ..." parses to the table
                // name mytable, and the context is asked for that table's required columns.
                return ctx.GetRequiredColumns(querySpecs.TableName);
            };
        }


        public override void ProvideComponentProperties()
        {
            // Same setup path as the source; only the Consts values and the callbacks' effects
            // differ.
            ProvideComponentPropertiesCommon(Consts.CLASSNAME, Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, CreateInputs, CreateOutputs, SetupExtraProperties, InitConnInfo);
        }

        private void InitConnInfo()
        {
            CreateRuntimeConnections(DataConnectionType.AwsCredentials, ConnectionPropertyKey.ZS_AWS_STORAGE);
        }

        public override void PreExecute()
        {
            // Accepts the Cloud, Cloud NoSQL or Ultimate license types. The source accepts Cloud
            // Storage in the middle position instead of Cloud NoSQL.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.SsisPowerPackCloud, LicenseType.SsisPowerPackCloudNoSql, LicenseType.SsisPowerPackUltimate));
            base.PreExecute();
        }

        public String PortName
        {
            // Fixed name of the raw-document input port; renaming it changes the port name the
            // component exposes.
            get { return "Document"; }
        }

        public String PortDescription
        {
            get { return Consts.COL_RAW_DOCUMENT_DESC; }
        }

        private String _colPattern;
        public String ColumnPatternToAdd
        {
            get { return _colPattern; }
            private set { _colPattern = value; }
        }



        private void SetupExtraProperties()
        {
            CreateCustomProperties();
        }
    }

    public static class Consts
    {
        /// <summary>
        /// Used as the pipeline attribute's CurrentVersion. SSIS compares it with the version
        /// stored in a package, so raising it sends packages saved at a lower value through the
        /// component's upgrade step.
        /// </summary>
        public const int CUR_VERSION = 1;
        public const String COL_RAW_DOCUMENT_DESC = "This column is used to map input JSON Document. When this column is mapped input must contain JSON Document you want to load in target DynamoDB Table. All other mappings are ignored when this column is mapped.";

        public const ComponentType COMP_TYPE = ComponentType.DestinationAdapter;
        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=AmazonDynamoDBDestination";
        public const string CLASSNAME = "AmazonDynamoDBDestination";
        public const string DISPLAY_NAME_BASE = "Amazon DynamoDB Destination";
        public const string DESCRIPTION = "The Amazon DynamoDB Destination is used to write data to Amazon DynamoDB Service. NoSQL table storage has no strict schema and each row may contain different number of attributes unlike traditional RDBMS table.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon DynamoDB Destination";
        public const string CONTACT_INFO = "Amazon DynamoDB Destination; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonDynamoDBDestination.ico";
        /// <summary>
        /// Must name the destination's UI type exactly, in the same assembly-qualified form as the
        /// other UI type names in this file.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonDynamoDBDestination.AmazonDynamoDBDestinationUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        //Properties specific to this component
        public const String PROP_RUNTIMECONNECTION = "ZS-AWS-STORAGE";
        public const String PROP_RUNTIMECONNECTION_DESC = "Select Runtime Connection Type ZS-AWS-STORAGE for this component";
        public const String CONNTYPE = "ZS-AWS-STORAGE";
        public const string COL_PROP_MYPROP1 = "ssss";
        public const string COL_PROP_MYPROP1_DESC = "";

        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;
    }
}

namespace TelriTor.PowerPack.Adapter.AmazonDynamoDBSource
{
    public static class Consts
    {
        /// <summary>
        /// The AmazonDynamoDBSource class's attribute and constructor read this class's values,
        /// because it sits in the same namespace even though it is declared in a separate block.
        /// </summary>
        public const int CUR_VERSION = 1;
        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;
        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=AmazonDynamoDBSource";
        public const string CLASSNAME = "AmazonDynamoDBSource";
        public const string DISPLAY_NAME_BASE = "Amazon DynamoDB Source";
        public const string DESCRIPTION = "The Amazon DynamoDB source is used to read NoSQL data storage from Amazon DynamoDB Service. NoSQL table storage has no strict schema and each row may contain different number of attributes unlike traditional RDBMS table.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon DynamoDB Source";
        public const string CONTACT_INFO = "Amazon DynamoDB Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonDynamoDBSource.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonDynamoDBSource.AmazonDynamoDBSourceUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        //Properties specific to this component
        public const String PROP_RUNTIMECONNECTION = "ZS-AWS-STORAGE";
        public const String PROP_RUNTIMECONNECTION_DESC = "Select Runtime Connection Type ZS-AWS-STORAGE for this component";
        public const String CONNTYPE = "ZS-AWS-STORAGE";
        public const string COL_PROP_MYPROP1 = "ssss";
        public const string COL_PROP_MYPROP1_DESC = "";

        /// <summary>
        /// Sample query text, one statement per CRLF-separated line. The WITH(...) suffix carries
        /// hints such as SCAN, QUERY, LIMIT and INDEX, and bracketed index names allow hyphens.
        /// </summary>
        public const String HELP_QUERY_EXAMPLES = "select * from mytable where SomeColumn > 55 WITH(SCAN)\r\n" +
            "select * from mytable where SomeColumn > 55 WITH(SCAN, LIMIT=1000)\r\n" +
            "select * from mytable where MyHashKeyColumn = 'XYZ' And MyRangeKey > '1223' WITH(QUERY)\r\n" +
            "select * from mytable where MyHashKeyColumn = 'XYZ' And MyRangeKey > '1223' and Phone LIKE '111-%' WITH(QUERY, INDEX=idxPhone)\r\n" +
            "select * from mytable where MyHashKeyColumn = 'XYZ' And MyRangeKey > '1223' and Phone LIKE '111-%' WITH(QUERY, INDEX=[idx-Phone])\r\n" +
            "\r\n" +
            "\r\n" +
            "-------- see documentation for more information ---------";


        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;
    }
}

namespace TelriTor.PowerPack.Adapter.AmazonCsvDestination
{
    /// <summary>
    /// The component type and CurrentVersion 4 are written as literals here, so changing
    /// Consts.COMP_TYPE has no effect on this attribute.
    /// </summary>
    [DtsPipelineComponent(DisplayName = "ZS Amazon S3 CSV File Destination", Description = "The Amazon S3 File Destination can be used to write data to S3 Storage in CSV format from any source (e.g. SQL Server or Local Flat File).", ComponentType = ComponentType.DestinationAdapter, IconResource = "TelriTor.PowerPack.Resources.Adapter.AmazonCsvDestination.ico", CurrentVersion = 4, UITypeName = Consts.UI_TYPE_NAME)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AmazonCsvDestination : CloudStorageCsvFileDestinationBase, ISupportAppend, ICloudStorageMultiPartUploadSupport
    {
        /// <summary>
        /// The field initializer means the forwarding methods below never see null, even before
        /// PreExecute has replaced this instance.
        /// </summary>
        AWS.Storage.S3MultiPartUploader _uploader = new AWS.Storage.S3MultiPartUploader();

        /// <summary>
        /// The support flags come straight from FileReaderWriterConsts, while the help link and
        /// icon come from this namespace's Consts, which derives from that class.
        /// </summary>
        public AmazonCsvDestination() : base("", ComponentType.DestinationAdapter, FileReaderWriterConsts.SupportErrorOut, FileReaderWriterConsts.SupportConnection, FileReaderWriterConsts.SupportExternalMetadata, FileReaderWriterConsts.IsAsyncTransform, Consts.HELP_URL,Consts.ICO_FILE, PropCategory.FileFormat) { }

        public override void PreExecute()
        {
            // Rebuilds the uploader with a reference to this component at the start of each run.
            // Calls made before PreExecute reach the parameterless instance instead.
            _uploader = new AWS.Storage.S3MultiPartUploader(this);
            // The license check runs after the uploader is replaced and before the base
            // PreExecute.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.SsisPowerPack, LicenseType.SsisPowerPack, LicenseType.SsisPowerPackProfessional));
            base.PreExecute();
        }

        #region ICloudStorageMultiPartUploadSupport

        /// <summary>
        /// Each of these methods only forwards to the uploader; all upload state lives in that
        /// object, not in the component.
        /// </summary>
        public void BeginRequest(Common.Connectivity.ICloudStorageConnection conn, FileSpecs tgtSpecs)
        {
            _uploader.BeginRequest(conn, tgtSpecs);
        }

        public void EndRequest()
        {
            _uploader.EndRequest();
        }

        /// <summary>
        /// Forwards each stream unchanged; the component keeps no count and does no buffering of
        /// the parts.
        /// </summary>
        public void UploadPartAsStream(Stream stream)
        {
            _uploader.UploadPartAsStream(stream);
        }

        /// <summary>
        /// Forwards the abort to the uploader; the component holds no other upload state to clear.
        /// </summary>
        public void AbortRequest()
        {
            _uploader.AbortRequest();
        }

        /// <summary>
        /// Forwards to the uploader's own Reset; nothing else in the component is cleared.
        /// </summary>
        public void Reset()
        {
            _uploader.Reset();
        }

        #endregion
    }

    /// <summary>
    /// Unlike the other Consts classes this one is not static, because a static class cannot derive
    /// from FileReaderWriterConsts; inherited members are reached through Consts as well.
    /// </summary>
    public class Consts : FileReaderWriterConsts
    {
        public const ComponentType COMP_TYPE = ComponentType.DestinationAdapter;
        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=AmazonCsvDestination";
        public const string CLASSNAME = "AmazonCsvDestination";
        public const string DISPLAY_NAME_BASE = "Amazon S3 CSV File Destination";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon S3 CSV File Destination";
        public const string CONTACT_INFO = "Amazon S3 CSV File Destination; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonCsvDestination.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonCsvDestination.AmazonCsvDestinationUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "The Amazon S3 File Destination can be used to write data to S3 Storage in CSV format from any source (e.g. SQL Server or Local Flat File).";
    }
}

namespace TelriTor.PowerPack.Adapter.AmazonCsvSource
{
    /// <summary>
    /// Description comes from Consts, but CurrentVersion is the literal 1 rather than
    /// Consts.CUR_VERSION, so the two must be kept equal by hand.
    /// </summary>
    [DtsPipelineComponent(DisplayName = "ZS Amazon S3 CSV File Source", Description = Consts.DESCRIPTION, ComponentType = ComponentType.SourceAdapter, IconResource = "TelriTor.PowerPack.Resources.Adapter.AmazonCsvSource.ico", CurrentVersion = 1, UITypeName = Consts.UI_TYPE_NAME)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AmazonCsvSource : CloudStorageCsvSource
    {
        /// <summary>
        /// The constructor takes its flags from this namespace's static Consts and also passes
        /// DESCRIPTION, which the CSV destination's constructor does not.
        /// </summary>
        public AmazonCsvSource() : base("", ComponentType.SourceAdapter, Consts.SupportErrorOut, Consts.SupportConnection,
        Consts.SupportExternalMetadata, Consts.IsAsyncTransform, Consts.HELP_URL,
            Consts.ICO_FILE, Consts.DESCRIPTION) { }

        public override void PreExecute()
        {
            // The license check passes LicenseType.Standard followed by two Unknown values.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.SsisPowerPackStandard, LicenseType.Unknown, LicenseType.Unknown));
            base.PreExecute();
        }
    }

    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;
        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=AmazonCsvSource";

        public const string CLASSNAME = "AmazonCsvSource";

        public const string DISPLAY_NAME_BASE = "Amazon S3 CSV File Source";

        public const string DESCRIPTION = "The Csv source for Amazon Storage can be used to Parse/read CSV files stored on Amazon S3 Service (AWS Simple Storage Service) without downloading on local disk.";

        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon S3 CSV File Source";

        public const string CONTACT_INFO = "Amazon S3 CSV File Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonCsvSource.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonCsvSource.AmazonCsvSourceUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        /// <summary>
        /// Read at construction by the CSV source; being static readonly, they cannot appear in its
        /// attribute.
        /// </summary>
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;
    }
}

namespace TelriTor.PowerPack.Adapter.AmazonSPDestination
{
    public static class Consts
    {
        /// <summary>
        /// Only provider and identity strings are kept here. The matching source class below names
        /// the same ApiProvider.AmazonSP value and help link.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.AmazonSP;

        public const string CLASSNAME = "AmazonSPDestination";

        public const string DISPLAY_NAME_BASE = "Amazon Selling Partner Destination";
        public const string DESCRIPTION = "Write data to Amazon Selling Partner (SP-API).";

        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon Selling Partner Destination";

        /// <summary>
        /// Icon paths for these API connectors sit under Resources.Api.Adapter, while the S3 and
        /// DynamoDB icons sit under Resources.Adapter.
        /// </summary>
        public const string ICO_FILE =
            "TelriTor.PowerPack.Resources.Api.Adapter.AmazonSPDestination.ico";

        public const string UI_TYPE_NAME =
            "TelriTor.PowerPack.Adapter.AmazonSPDestination.AmazonSPDestinationUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        public const string HELP_URL = "https://telritor.example/api/integration-hub/amazon-selling-partner-connector/help/ssis/getting-started/";
    }
}

namespace TelriTor.PowerPack.Adapter.AmazonSPSource
{
    public static class Consts
    {
        /// <summary>
        /// Same provider as the destination; CLASSNAME, names, description, icon and UI type differ
        /// between the two.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.AmazonSP;

        public const string CLASSNAME = "AmazonSPSource";

        public const string DISPLAY_NAME_BASE = "Amazon Selling Partner Source";
        public const string DESCRIPTION = "Read data from Amazon Selling Partner (SP-API).";

        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon Selling Partner Source";

        public const string ICO_FILE =
            "TelriTor.PowerPack.Resources.Api.Adapter.AmazonSPSource.ico";

        public const string UI_TYPE_NAME =
            "TelriTor.PowerPack.Adapter.AmazonSPSource.AmazonSPSourceUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        public const string HELP_URL = "https://telritor.example/api/integration-hub/amazon-selling-partner-connector/help/ssis/getting-started/";
    }
}

namespace TelriTor.PowerPack.Adapter.AzureDevOpsDestination
{
    public static class Consts
    {
        /// <summary>
        /// The Azure DevOps source and destination share this provider value and help link.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.AzureDevOps;

        public const string CLASSNAME = "AzureDevOpsDestination";

        public const string DISPLAY_NAME_BASE = "Azure DevOps Destination";
        public const string DESCRIPTION = "Write data to Azure DevOps.";

        public const string DISPLAY_NAME_TOOLBOX = "ZS Azure DevOps Destination";

        public const string ICO_FILE =
            "TelriTor.PowerPack.Resources.Api.Adapter.AzureDevOpsDestination.ico";

        public const string UI_TYPE_NAME =
            "TelriTor.PowerPack.Adapter.AzureDevOpsDestination.AzureDevOpsDestinationUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        public const string HELP_URL = "https://telritor.example/api/integration-hub/azure-devops-connector/help/ssis/getting-started/";
    }
}

namespace TelriTor.PowerPack.Adapter.AzureDevOpsSource
{
    public static class Consts
    {
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.AzureDevOps;

        public const string CLASSNAME = "AzureDevOpsSource";

        public const string DISPLAY_NAME_BASE = "Azure DevOps Source";
        public const string DESCRIPTION = "Read data from Azure DevOps.";

        public const string DISPLAY_NAME_TOOLBOX = "ZS Azure DevOps Source";

        public const string ICO_FILE =
            "TelriTor.PowerPack.Resources.Api.Adapter.AzureDevOpsSource.ico";

        public const string UI_TYPE_NAME =
            "TelriTor.PowerPack.Adapter.AzureDevOpsSource.AzureDevOpsSourceUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        public const string HELP_URL = "https://telritor.example/api/integration-hub/azure-devops-connector/help/ssis/getting-started/";
    }
}

namespace TelriTor.PowerPack.Adapter.CosmosDBDestination
{
    public static class Consts
    {
        /// <summary>
        /// The Cosmos DB source and destination share ApiProvider.CosmosDB and one help link.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.CosmosDB;

        public const string CLASSNAME = "CosmosDBDestination";

        public const string DISPLAY_NAME_BASE = "Cosmos DB Destination";
        public const string DESCRIPTION = "Write data to Azure Cosmos DB.";

        public const string DISPLAY_NAME_TOOLBOX = "ZS Cosmos DB Destination";

        public const string ICO_FILE =
            "TelriTor.PowerPack.Resources.Api.Adapter.CosmosDBDestination.ico";

        public const string UI_TYPE_NAME =
            "TelriTor.PowerPack.Adapter.CosmosDBDestination.CosmosDBDestinationUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        public const string HELP_URL = "https://telritor.example/api/integration-hub/cosmosdb-connector/help/ssis/getting-started/";
    }
}

namespace TelriTor.PowerPack.Adapter.CosmosDBSource
{
    public static class Consts
    {
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.CosmosDB;

        public const string CLASSNAME = "CosmosDBSource";

        public const string DISPLAY_NAME_BASE = "Cosmos DB Source";
        public const string DESCRIPTION = "Read data from Azure Cosmos DB.";

        public const string DISPLAY_NAME_TOOLBOX = "ZS Cosmos DB Source";

        public const string ICO_FILE =
            "TelriTor.PowerPack.Resources.Api.Adapter.CosmosDBSource.ico";

        public const string UI_TYPE_NAME =
            "TelriTor.PowerPack.Adapter.CosmosDBSource.CosmosDBSourceUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        public const string HELP_URL = "https://telritor.example/api/integration-hub/cosmosdb-connector/help/ssis/getting-started/";
    }
}

namespace TelriTor.PowerPack.Adapter.DropBoxDestination
{
    public static class Consts
    {
        /// <summary>
        /// The Dropbox pair shares ApiProvider.DropBox; note the capital B in the class and
        /// resource names, while the display names spell Dropbox.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.DropBox;

        public const string CLASSNAME = "DropBoxDestination";

        public const string DISPLAY_NAME_BASE = "Dropbox Destination";
        public const string DESCRIPTION = "Write data to Dropbox.";

        public const string DISPLAY_NAME_TOOLBOX = "ZS Dropbox Destination";

        public const string ICO_FILE =
            "TelriTor.PowerPack.Resources.Api.Adapter.DropBoxDestination.ico";

        public const string UI_TYPE_NAME =
            "TelriTor.PowerPack.Adapter.DropBoxDestination.DropBoxDestinationUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        public const string HELP_URL = "https://telritor.example/api/integration-hub/dropbox-connector/help/ssis/getting-started/";
    }
}

namespace TelriTor.PowerPack.Adapter.DropBoxSource
{
    public static class Consts
    {
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.DropBox;

        public const string CLASSNAME = "DropBoxSource";

        public const string DISPLAY_NAME_BASE = "Dropbox Source";
        public const string DESCRIPTION = "Read data from Dropbox.";

        public const string DISPLAY_NAME_TOOLBOX = "ZS Dropbox Source";

        public const string ICO_FILE =
            "TelriTor.PowerPack.Resources.Api.Adapter.DropBoxSource.ico";

        public const string UI_TYPE_NAME =
            "TelriTor.PowerPack.Adapter.DropBoxSource.DropBoxSourceUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        public const string HELP_URL = "https://telritor.example/api/integration-hub/dropbox-connector/help/ssis/getting-started/";
    }
}

namespace TelriTor.PowerPack.Adapter.ElasticSearchDestination
{
    public static class Consts
    {
        /// <summary>
        /// The ElasticSearch source and destination share this provider value and help link.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.ElasticSearch;

        public const string CLASSNAME = "ElasticSearchDestination";

        public const string DISPLAY_NAME_BASE = "ElasticSearch Destination";
        public const string DESCRIPTION = "Write data to ElasticSearch.";

        public const string DISPLAY_NAME_TOOLBOX = "ZS ElasticSearch Destination";

        public const string ICO_FILE =
            "TelriTor.PowerPack.Resources.Api.Adapter.ElasticSearchDestination.ico";

        public const string UI_TYPE_NAME =
            "TelriTor.PowerPack.Adapter.ElasticSearchDestination.ElasticSearchDestinationUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        public const string HELP_URL = "https://telritor.example/api/integration-hub/elasticsearch-connector/help/ssis/getting-started/";
    }
}

namespace TelriTor.PowerPack.Adapter.ElasticSearchSource
{
    public static class Consts
    {
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.ElasticSearch;

        public const string CLASSNAME = "ElasticSearchSource";

        public const string DISPLAY_NAME_BASE = "ElasticSearch Source";
        public const string DESCRIPTION = "Read data from ElasticSearch.";

        public const string DISPLAY_NAME_TOOLBOX = "ZS ElasticSearch Source";

        public const string ICO_FILE =
            "TelriTor.PowerPack.Resources.Api.Adapter.ElasticSearchSource.ico";

        /// <summary>
        /// Follows the same assembly-qualified pattern as every other UI type name here, with only
        /// the namespace and type name changed.
        /// </summary>
        public const string UI_TYPE_NAME =
            "TelriTor.PowerPack.Adapter.ElasticSearchSource.ElasticSearchSourceUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        public const string HELP_URL = "https://telritor.example/api/integration-hub/elasticsearch-connector/help/ssis/getting-started/";
    }
}
