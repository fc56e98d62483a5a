/*
 * Carries Salesforce read and write settings, streams CRM rows into row callbacks, and supplies
 * sample SQL for the adapter. SalesforceDataProcessor hands a SalesforceDataRequest to
 * CrmDataProcessor. CrmDataProcessor.Process pulls rows from the connection's GetCrmRows and
 * pushes each requested column value through SetBufferValueEx after AddRowhandler has accepted the
 * row. SfJobInfo and SfBatchInfo are plain holders for bulk job and batch counters.
 * SalesforceDescCacheItem reads a cached describe result as a field list and object name.
 * BasicEntity decides whether a lookup must be resolved by display text rather than by id.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data.Common;
using System.Xml.XPath;
using System.Xml.Schema;
using System.Security;
using System.Security.Cryptography;
using System.Runtime.Serialization.Json;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using TelriTor.Common;
using System.Web.Services;
using System.ServiceModel;
using TelriTor.Crm.DynamicsCrm;
using TelriTor.Crm.SdfcPartnerApi;
using TelriTor.Common.Util;
using TelriTor.Common.Data;
using TelriTor.Common.Web;
using TelriTor.Common.Xml;
using TelriTor.Json;
using TelriTor.Crm;

namespace TelriTor.Crm.Salesforce
{
    /// <summary>
    /// Plain holder for a job's id, state, content URL, record counters and batch list; nothing in
    /// this class fills, validates or links these fields.
    /// </summary>
    public class SfJobInfo
    {
        public string id;
        public string state;
        public string contentUrl;
        public int numberRecordsProcessed;
        public int numberRecordsFailed;
        public int totalProcessingTime;

        public List<SfBatchInfo> Batches;

        public SfJobInfo() { }
    }

    /// <summary>
    /// Per-batch counterpart of SfJobInfo with the same state and counters, plus jobId, the batch's
    /// records and a stateMessage; no code here ties jobId to an SfJobInfo instance.
    /// </summary>
    public class SfBatchInfo
    {
        public string id;
        public string jobId;

        public string state;
        public string contentUrl;

        public int numberRecordsProcessed;
        public int numberRecordsFailed;
        public int totalProcessingTime;

        public List<Record> records;
        public string stateMessage;
    }

    #region CrmDataProcessor
    /// <summary>
    /// Keeps the connection and request from construction and uses both in Process, so the
    /// request's Columns must already be final before rows are read.
    /// </summary>
    public class CrmDataProcessor : DataProcessorBase
    {
        private CrmDataRequest crmRequest;
        private ICrmConnection crmConnection;

        /// <summary>
        /// Protected, so instances come only through subclasses such as SalesforceDataProcessor;
        /// note the argument order here is arg, connection, request.
        /// </summary>
        protected CrmDataProcessor(DataProcessorArg arg, ICrmConnection crmConnection, CrmDataRequest crmRequest) : base(arg)
        {
            this.crmRequest = crmRequest;
            this.crmConnection = crmConnection;
        }

        /// <summary>
        /// Reads the request's rows through the connection and hands each one on: AddRowhandler
        /// starts a row (false stops reading) and SetBufferValueEx sets each column of it.
        /// </summary>
        public void Process()
        {
            // Counts rows that passed both stop checks; it is compared with MaxRows before each
            // new row is handed on.
            long count = 0;
            foreach (CrmDataRow row in crmConnection.GetCrmRows(crmRequest))
            {
                // MaxRows is tested before AddRowhandler, so the handler is never called for a row
                // beyond the limit; MaxRows of zero or less means no limit, and a null
                // AddRowhandler accepts every row. Example: with MaxRows 3, rows 1 to 3 are
                // processed, and on the fourth row count is 3, so the loop breaks after that row
                // has already been fetched from the enumerator but before it is used.
                if ((MaxRows > 0 && count >= MaxRows) || (AddRowhandler != null && !AddRowhandler())) break;
                // When there is no value callback or no column list, rows are still accepted and
                // counted but no values are set.
                if (SetBufferValueEx != null && crmRequest.Columns != null)
                    foreach (IColumnInfo col in crmRequest.Columns)
                        SetBufferValueEx(row.GetValueSafe(col.Name), col, col.Name, null);
                // Incremented once per row, not per column, so MaxRows limits rows regardless of
                // how many columns each one carries.
                count++;
            }
        }
    }
    #endregion

    #region SalesforceDataProcessor
    /// <summary>
    /// Adds no behaviour of its own; reading is entirely CrmDataProcessor.Process, and this class
    /// only fixes the request type to SalesforceDataRequest.
    /// </summary>
    public class SalesforceDataProcessor : CrmDataProcessor, IDataProcessor
    {
        
        /// <summary>
        /// Takes connection first and forwards it as the base constructor's second argument, so
        /// callers must not assume the two signatures share an order.
        /// </summary>
        public SalesforceDataProcessor(ICrmConnection connection, DataProcessorArg arg, SalesforceDataRequest crmRequest)
            : base(arg, connection, crmRequest)
        {
                        
        }
    }
    #endregion

    #region SalesforceDataRequest
    /// <summary>
    /// Settings bag for a Salesforce read or write; of these properties only AccessMode has a side
    /// effect, which is keeping IsQuery in step.
    /// </summary>
    public class SalesforceDataRequest : CrmDataRequest, ICrmDataRequest
    {
        /// <summary>
        /// Stays 0 unless a caller sets it; nothing in this class checks the range.
        /// </summary>
        int bulkApiVersion;

        public int BulkApiVersion
        {
            get { return bulkApiVersion; }
            set { bulkApiVersion = value; }
        }

        ConcurrencyMode concurrencyMode;

        public ConcurrencyMode ConcurrencyMode
        {
            get { return concurrencyMode; }
            set { concurrencyMode = value; }
        }

        /// <summary>
        /// The backing field's name differs from the property UseFieldNameAsParentIndicator; both
        /// refer to the same flag.
        /// </summary>
        bool useFieldsAsParentIndicator;

        public bool UseFieldNameAsParentIndicator
        {
            get { return useFieldsAsParentIndicator; }
            set { useFieldsAsParentIndicator = value; }
        }

        SalesforceDataWriteMode writeModeNative;

        public SalesforceDataWriteMode WriteModeNative
        {
            get { return writeModeNative; }
            set { writeModeNative = value; }
        }

        SalesforceDataAccessMode accessMode;

        public SalesforceDataAccessMode AccessMode
        {
            get { return accessMode; }
            // IsQuery is recomputed on every set, true only for SalesforceDataAccessMode.Query and
            // false for every other mode; a later direct write to IsQuery can leave the two
            // disagreeing.
            set
            {
                accessMode = value;
                if (AccessMode == SalesforceDataAccessMode.Query) IsQuery = true;
                else IsQuery = false;
            }
        }

        /// <summary>
        /// Null until set; the class itself does not relate it to UseDefaultAssignmentRule.
        /// </summary>
        string assignmentRuleId;

        public string AssignmentRuleId
        {
            get { return assignmentRuleId; }
            set { assignmentRuleId = value; }
        }
        bool useDefaultAssignmentRule;

        public bool UseDefaultAssignmentRule
        {
            get { return useDefaultAssignmentRule; }
            set { useDefaultAssignmentRule = value; }
        }

        bool allOrNone;

        public bool AllOrNone
        {
            get { return allOrNone; }
            set { allOrNone = value; }
        }
        bool allowFieldTruncation;

        public bool AllowFieldTruncation
        {
            get { return allowFieldTruncation; }
            set { allowFieldTruncation = value; }
        }

        bool allowSaveOnDuplicates;

        public bool AllowSaveOnDuplicates
        {
            get { return allowSaveOnDuplicates; }
            set { allowSaveOnDuplicates = value; }
        }

        /// <summary>
        /// Held as a raw string; no parsing or checking happens here.
        /// </summary>
        string ownerChangeOptions;

        public string OwnerChangeOptions
        {
            get { return ownerChangeOptions; }
            set { ownerChangeOptions = value; }
        }

        /// <summary>
        /// Defaults to a comma, so a request that never sets a delimiter still has one.
        /// </summary>
        string bulkModeColumnDelimiter = ",";

        public string BulkModeColumnDelimiter
        {
            get { return bulkModeColumnDelimiter; }
            set { bulkModeColumnDelimiter = value; }
        }
    }
    #endregion

    #region SalesforceExamples
    /// <summary>
    /// Each private eN method builds one ExampleInfo from a SQL text, a description and a
    /// ClickCommand; GetExamples is the only place they are gathered.
    /// </summary>
    public class SalesforceExamples : ExamplesBase, IExamples
    {
        public SalesforceExamples() { }
        public List<ExampleInfo> GetExamples()
        {
            // The list follows this call order, not the numbers in the method names, so e31 is
            // first and e10 last; adding an example means adding its call here too.
            return new List<ExampleInfo>(new[] { e31(), e17(), e18(), e19(), e16(), e4(), e7(), e8(), e9(), e31_2(), e3(), e10() });
        }

        private ExampleInfo e4()
        {
            string tmpSql = @"
SELECT *
FROM account
LIMIT 1
";
            string tmpDescription = @"Queries first 1 record from Account table.";
            // Every example in this class, reads and writes alike, sets ClickCommand to
            // SetQueryAccessMode.
            return new ExampleInfo("Read Top 1 Record From Account (Queury Mode)", tmpSql, tmpDescription) { ClickCommand = SetQueryAccessMode };
        }

        private ExampleInfo e7()
        {
            string tmpSql = @"
SELECT id,
  name,
  billingstreet,
  billingcity,
  billingstate,
  billingcountry,
  type,
  accountsource,
  industry,
  description
FROM account
WHERE industry = 'Media'
  OR industry = 'Communications'
ORDER BY industry,
  name ASC
LIMIT 3";
            string tmpDescription = @"Read first 3 rows from the Account table with some filter";
            return new ExampleInfo("Read Some Rows With Some Columns And Some Filters (Queury Mode)", tmpSql, tmpDescription) { ClickCommand = SetQueryAccessMode };
        }

        private ExampleInfo e8()
        {
            string s = @"
SELECT s.id,
  u.NAME,
  s.sendername,
  s.senderemail,
  s.subject,
  s.status
FROM emailstatus s
  LEFT OUTER JOIN user u
    ON s.createdbyid = u.id
";
            string d = @"Read first 3 rows from the EmailStatus and join it with user table. We are assuming EmailStatus table has CreatedById field OR You can rename CreatedById with relative name in SYS_Name Mapping dialog. see below link
http://www.vendor.example/blog/salesforce-mapping-rename-columns-sys_name-feature-available-ssis-source-salesforce-adapter/";
            return new ExampleInfo("Joins Two Salesforce Tables", s, d) { ClickCommand = SetQueryAccessMode };
        }

        private ExampleInfo e9()
        {
            // The nested SELECT in the column list returns the related opportunities together with
            // each account row.
            string s = @"
	SELECT  Role,
	    Name,
		BillingCity,
		BillingState,
        (SELECT CloseDate, StageName FROM opportunities)
  FROM Account
WHERE industry = 'Media'
  OR industry = 'Communications'
ORDER BY industry,
  name ASC
LIMIT 3
";
            string d = @"Read first 3 rows from the Account table with List of Opportunites in that account";
            return new ExampleInfo("Joins Two Salesforce Tables", s, d) { ClickCommand = SetQueryAccessMode };
        }

        private ExampleInfo e16()
        {
            string tmpSql = @"
SELECT SObject.Id,
  SObject.Name,
  Object.APIName,
  Field.APIName,
  Field.IsIndexed,
  Field.IsUnique
FROM SObject
  INNER JOIN Field ON Object.Id = Field.ObjectId
WHERE Name = 'Account'
";
            string tmpDescription = @"Retrieves the SObject IDs, names, and API names for all sObjects that have a document associated with them. Also retrieves the Indexed and Unique properties of their Document fields";
            return new ExampleInfo("Read Meta Data About Account SObject", tmpSql, tmpDescription) { ClickCommand = SetQueryAccessMode };
        }

        private ExampleInfo e17()
        {
            // The OPTIONS line sits inside a SQL block comment within the text, so the example
            // shows the syntax alongside a plain SELECT.
            string sqlExample = @"/* If you want query historical and deleted rows use this syntax */
SELECT * FROM account
/*OPTIONS(QUERY_ALL=TRUE,HISTORY_TABLE=TRUE,DELETED_ROW_TABLE=TRUE,ALIAS_AS_SFNAME=TRUE)*/
";
            String description = @"Read rows from Account table. We are showing you how to read history and deleted rows.";
            return new ExampleInfo("Read Action! Query All with History Tables and Deleted Rows (Queury Mode)", sqlExample, description) { ClickCommand = SetQueryAccessMode };

        }

        private ExampleInfo e18()
        {
            string s = @"
SELECT * FROM FolderedContentDocument
";
            string d = "Reads a DocumentSObject from a folder ";
            return new ExampleInfo("Read FolderedContentDocument (Queury Mode)", s, d) { ClickCommand = SetQueryAccessMode };
        }

        private ExampleInfo e19()
        {
            string s = @"
SELECT * FROM RecordType WHERE SObjectType  = 'Account'
";
            string d = "Reads Record Type information for Account Object";
            return new ExampleInfo("Read Record Type (Queury Mode)", s, d) { ClickCommand = SetQueryAccessMode };
        }

        #region -e31( Write To Salesforce)
        private ExampleInfo e31()
        {
            string tmpSql = @"
INSERT INTO CustomObj1__c (
  Name,Account__c,YearStarted__c,Active__c,Picklist1__c,Picklist2__c,
  Picklist3__c,DateTime1__c,Text1__c,Text2__c,
  NumField__c,PhoneField__c,Price1__c,EmailField__c,Url1__c,
  LongTextArea__c,TextArea__c,
  CCField__c )
VALUES 
('Brilliant CMS','00180000019SKWUAA4',2016,true, 'Grape', 'Red1', 
 'Blue;Red','2015-12-09T19:20:30Z', 'Abc1','Abc2',
 321.1,'555.555.0100',1000.10,'test1@vendor.example','http://www.vendor.example/products/ssis-powerpack/',
 'This is Long Text Area (Max 131,072 Chars)',
 'This is  Text Area (Max 255 Chars)',
 '5586888')
";
            string tmpDescription = @"Write to Salesforce Custom Object1";
            return new ExampleInfo("Write To Single Object With One To Many Relations (DML Mode)", tmpSql, tmpDescription) { ClickCommand = SetQueryAccessMode };
        }

        private ExampleInfo e31_2()
        {
            // Two statements separated by a semicolon, each writing to a different object, to show
            // multiple-statement mode.
            string s = @"
INSERT INTO PursuitTeam__c (Name)
  VALUES('New Pursuit Team 1');
INSERT INTO PursuitTeamContact__c (Name, Principal__c, FullName__c, ContactName__c, Company__c, Inactive__c)
  VALUES ('Write U1', true, 'This is Jordan', 'Jordan', 'TelriTor LTD',true)
";
            string d = "This sample uses Multiple statement mode. We are wirting to one object 'PursuitTeam__c' and another object 'PursuitTeamContact__c'.";
            return new ExampleInfo("Insert to Multiple Objects in one-go (DML Mode)", s, d) { ClickCommand = SetQueryAccessMode };
        }

        #endregion

        #region .e10( Write To Salesforce)
        private ExampleInfo e10()
        {
            // One text with a multi-row INSERT followed by a SELECT, so the example both writes
            // and then reads the same table.
            string tmpSql = @"
/* Write */
INSERT INTO account(name, fax, accountnumber)
VALUES
('Walmart','123-444-4444','123ABC'),
('Big Apple1','233-444-4444','9872'),
('#N/A','433-444-4444','654DFg'),
('Test Accnt','533-444-4444','andsfds'),
('Test Accnt1','633-444-4444','andsfds'),
('Test Accnt2', '733-444-4444','andsfds'),
('Test Accnt3', '833-444-4444','andsfds'),
('Test Accnt4', '933-444-4444','andsfds'),
('Test Accnt5', '033-444-4444','andsfds'),
('Test Accnt6', '133-444-4444','andsfds'),
('TestAccnt7', '233-444-4444','andsfds'),
('TestAccnt8', '333-444-4444','andsfds');

/* Read */
SELECT * FROM account ORDER BY Id desc
";

            string tmpDescription = @"`Write to/Read from Account table`";
            return new ExampleInfo("Write Rows To Salesforce/Read Rows From Salesforce", tmpSql, tmpDescription) { ClickCommand = SetQueryAccessMode };
        }
        #endregion

        #region .e3(Delete From Salesforce)
        private ExampleInfo e3()
        {
            // The quoted @Id is part of the SQL text as given; this class does nothing to
            // substitute it.
            string tmpSql = @"
DELETE FROM account WHERE Id = '@Id'";
            string tmpDescription = @"Delete Row from Salesforce Account table";
            return new ExampleInfo("Delete Specific Row (DELETE Mode)", tmpSql, tmpDescription) { ClickCommand = SetQueryAccessMode };
        }
        #endregion
    }
    #endregion

    #region SalesforceFieldInfo
    /// <summary>
    /// Wraps a partner-API Field and exposes only its name.
    /// </summary>
    public class SalesforceFieldInfo
    {
        private TelriTor.Crm.SdfcPartnerApi.Field fld;

        /// <summary>
        /// Leaves fld null, so reading Name on an instance built this way fails; only the internal
        /// constructor supplies a field.
        /// </summary>
        public SalesforceFieldInfo() { }

        /// <summary>
        /// For internal use
        /// </summary>
        internal SalesforceFieldInfo(TelriTor.Crm.SdfcPartnerApi.Field fld)
        {
            this.fld = fld;
        }

        /// <summary>
        /// Reads fld.name on every access, with no copy, so the value always matches the wrapped
        /// Field.
        /// </summary>
        [Description("Field name")]
        public string Name
        {
            get { return fld.name; }
        }
    }
    #endregion
}
namespace TelriTor.Crm.Salesforce {
    using System;
    using TelriTor.Common.Util;
    using System.ComponentModel;
    using TelriTor.Common;
    using System.Collections.Generic;
    using TelriTor.Common.Data;
    using TelriTor.Crm;
    using TelriTor.Common.Xml;
    using System.Linq;
    using TelriTor.Crm.Salesforce;
    using TelriTor.Crm.SdfcPartnerApi;

    /// <summary>
    /// Presents a cached describe result as metadata; both properties cast DescribeResult to
    /// DescribeSObjectResult, so it must hold that type whenever it is not null.
    /// </summary>
    internal class SalesforceDescCacheItem : DescCacheItem, ICrmMetadataSource {

        public SalesforceDescCacheItem() {
        }

        public System.Collections.Generic.IEnumerable<object> Fields {
            get {
                // Null when nothing has been described yet; callers must handle a null sequence
                // rather than an empty one.
                if ((this.DescribeResult != null)) {
                    return ((TelriTor.Crm.SdfcPartnerApi.DescribeSObjectResult)(this.DescribeResult)).fields;
                }
                return null;
            }
        }

        public string ObjectName {
            get {
                // Same null rule as Fields: no describe result means no object name.
                if ((this.DescribeResult != null)) {
                    return ((TelriTor.Crm.SdfcPartnerApi.DescribeSObjectResult)(this.DescribeResult)).name;
                }
                return null;
            }
        }
    }
}
namespace TelriTor.Crm.DynamicsCrm {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    
    /// An entity object with the a logical name and guid (and possibly attributes).
    public class BasicEntity
    {
        /// <summary>
        /// Backing fields for the four lowercase properties; none is checked on set, and
        /// IsTextLookupRequired is the only place they are validated.
        /// </summary>
        private string _id;
        private string _type;
        private string _text;
        private string _field;

        public BasicEntity() { }

        public string id
        {
            get { return _id;}
            set { _id = value;}
        }

        public string type
        {
            get { return _type;}
            set { _type = value;}
        }

        public string text
        {
            get { return _text;}
            set { _text = value;}
        }

        public string field
        {
            get { return _field;}
            set { _field = value;}
        }

        /// <summary>
        /// Decides by id first: a non-empty id gives false whatever text holds; an empty id with
        /// text gives true; both empty throws. Example: id "", text "Acme" returns true; id "001",
        /// text "" returns false.
        /// </summary>
        public bool IsTextLookupRequired
        {
            get
            {
                if (string.IsNullOrEmpty(id))
                {
                    // Throws on read rather than on set, so the error appears only when a caller
                    // asks which lookup to use.
                    if (string.IsNullOrEmpty(text)) throw new Exception("Provide either LookupId or LookupDisplayName");
                    return true;
                }
                return false;
            }
        }
    }
}
