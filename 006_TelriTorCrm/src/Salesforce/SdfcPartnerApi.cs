using System;
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml;
using System.Xml.Serialization;

// The Salesforce partner SOAP API (urn:partner.soap.sforce.com): the client and the types of
// the calls the connection makes - login, user info, query, describe and the record writes.
namespace TelriTor.Crm.SdfcPartnerApi
{
    /// <summary>
    /// A header property goes out only with the calls whose SoapHeader attribute names it, and that
    /// name must match the property exactly.
    /// </summary>
    [WebServiceBinding(Name = "SoapBinding", Namespace = SforceService.Ns)]
    [XmlInclude(typeof(sObject))]
    [DesignerCategory("code")]
    public class SforceService : SoapHttpClientProtocol
    {
        public const string Ns = "urn:partner.soap.sforce.com";
        public const string NsObject = "urn:sobject.partner.soap.sforce.com";

        public SessionHeader SessionHeaderValue { get; set; }
        public QueryOptions QueryOptionsValue { get; set; }
        public AssignmentRuleHeader AssignmentRuleHeaderValue { get; set; }
        public AllowFieldTruncationHeader AllowFieldTruncationHeaderValue { get; set; }
        public AllOrNoneHeader AllOrNoneHeaderValue { get; set; }
        public DuplicateRuleHeader DuplicateRuleHeaderValue { get; set; }
        public OwnerChangeOptions OwnerChangeOptionsValue { get; set; }

        public SforceService()
        {
            // Calls go to whatever Url holds at the time, so it can be changed after construction.
            Url = TelriTor.Crm.Properties.Settings.Default.TelriTor_Crm_SdfcPartnerApi_SforceService;
        }

        /// <summary>
        /// In wrapped literal style the parameter names username and password are the element names
        /// sent, so renaming them changes the request.
        /// </summary>
        [SoapDocumentMethod("", RequestNamespace = Ns, ResponseNamespace = Ns, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("result")]
        public LoginResult login(string username, string password)
        {
            // Invoke finds the call by this method's name, so the string must match it. Element 0
            // of the result is the return value.
            return (LoginResult)Invoke("login", new object[] { username, password })[0];
        }

        /// <summary>
        /// Needs SessionHeaderValue, whose sessionId comes from a login result.
        /// </summary>
        [SoapHeader("SessionHeaderValue")]
        [SoapDocumentMethod("", RequestNamespace = Ns, ResponseNamespace = Ns, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("result")]
        public GetUserInfoResult getUserInfo()
        {
            return (GetUserInfoResult)Invoke("getUserInfo", new object[0])[0];
        }

        [SoapHeader("SessionHeaderValue")]
        [SoapDocumentMethod("", RequestNamespace = Ns, ResponseNamespace = Ns, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("result")]
        public DescribeGlobalResult describeGlobal()
        {
            return (DescribeGlobalResult)Invoke("describeGlobal", new object[0])[0];
        }

        [SoapHeader("SessionHeaderValue")]
        [SoapDocumentMethod("", RequestNamespace = Ns, ResponseNamespace = Ns, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("result")]
        public DescribeSObjectResult[] describeSObjects([XmlElement("sObjectType")] string[] sObjectType)
        {
            // Each name goes out as its own sObjectType element, not inside a wrapper element.
            return (DescribeSObjectResult[])Invoke("describeSObjects", new object[] { sObjectType })[0];
        }

        [SoapHeader("SessionHeaderValue")]
        [SoapHeader("QueryOptionsValue")]
        [SoapDocumentMethod("", RequestNamespace = Ns, ResponseNamespace = Ns, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("result")]
        public QueryResult query(string queryString)
        {
            return (QueryResult)Invoke("query", new object[] { queryString })[0];
        }

        [SoapHeader("SessionHeaderValue")]
        [SoapHeader("QueryOptionsValue")]
        [SoapDocumentMethod("", RequestNamespace = Ns, ResponseNamespace = Ns, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("result")]
        public QueryResult queryAll(string queryString)
        {
            // Unlike query, queryAll also returns deleted and archived records.
            return (QueryResult)Invoke("queryAll", new object[] { queryString })[0];
        }

        [SoapHeader("SessionHeaderValue")]
        [SoapHeader("QueryOptionsValue")]
        [SoapDocumentMethod("", RequestNamespace = Ns, ResponseNamespace = Ns, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("result")]
        public QueryResult queryMore(string queryLocator)
        {
            // Takes the queryLocator of a result whose done is false.
            return (QueryResult)Invoke("queryMore", new object[] { queryLocator })[0];
        }

        [SoapHeader("SessionHeaderValue")]
        [SoapHeader("AssignmentRuleHeaderValue")]
        [SoapHeader("AllowFieldTruncationHeaderValue")]
        [SoapHeader("AllOrNoneHeaderValue")]
        [SoapHeader("DuplicateRuleHeaderValue")]
        [SoapDocumentMethod("", RequestNamespace = Ns, ResponseNamespace = Ns, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("result")]
        public SaveResult[] create([XmlElement("sObjects")] sObject[] sObjects)
        {
            // Returns one SaveResult per sObject, in the same order.
            return (SaveResult[])Invoke("create", new object[] { sObjects })[0];
        }

        [SoapHeader("SessionHeaderValue")]
        [SoapHeader("AssignmentRuleHeaderValue")]
        [SoapHeader("AllowFieldTruncationHeaderValue")]
        [SoapHeader("AllOrNoneHeaderValue")]
        [SoapHeader("DuplicateRuleHeaderValue")]
        [SoapHeader("OwnerChangeOptionsValue")]
        [SoapDocumentMethod("", RequestNamespace = Ns, ResponseNamespace = Ns, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("result")]
        public SaveResult[] update([XmlElement("sObjects")] sObject[] sObjects)
        {
            return (SaveResult[])Invoke("update", new object[] { sObjects })[0];
        }

        [SoapHeader("SessionHeaderValue")]
        [SoapHeader("AssignmentRuleHeaderValue")]
        [SoapHeader("AllowFieldTruncationHeaderValue")]
        [SoapHeader("AllOrNoneHeaderValue")]
        [SoapHeader("DuplicateRuleHeaderValue")]
        [SoapHeader("OwnerChangeOptionsValue")]
        [SoapDocumentMethod("", RequestNamespace = Ns, ResponseNamespace = Ns, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("result")]
        public UpsertResult[] upsert(string externalIDFieldName, [XmlElement("sObjects")] sObject[] sObjects)
        {
            // externalIDFieldName names the field whose value decides between update and insert.
            return (UpsertResult[])Invoke("upsert", new object[] { externalIDFieldName, sObjects })[0];
        }

        [SoapHeader("SessionHeaderValue")]
        [SoapHeader("AllOrNoneHeaderValue")]
        [SoapDocumentMethod("", RequestNamespace = Ns, ResponseNamespace = Ns, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("result")]
        public DeleteResult[] delete([XmlElement("ids")] string[] ids)
        {
            // Assignment, truncation, duplicate and owner-change header values set on the client
            // are not sent with a delete.
            return (DeleteResult[])Invoke("delete", new object[] { ids })[0];
        }
    }

    [XmlType(Namespace = SforceService.Ns)]
    [XmlRoot(Namespace = SforceService.Ns, IsNullable = false)]
    public class SessionHeader : SoapHeader
    {
        public string sessionId;
    }

    [XmlType(Namespace = SforceService.Ns)]
    [XmlRoot(Namespace = SforceService.Ns, IsNullable = false)]
    public class QueryOptions : SoapHeader
    {
        public int batchSize;

        /// <summary>
        /// XmlSerializer writes batchSize only when this is true; XmlIgnore keeps the flag itself
        /// off the wire.
        /// </summary>
        [XmlIgnore]
        public bool batchSizeSpecified;
    }

    [XmlType(Namespace = SforceService.Ns)]
    [XmlRoot(Namespace = SforceService.Ns, IsNullable = false)]
    public class AssignmentRuleHeader : SoapHeader
    {
        [XmlElement(IsNullable = true)]
        public string assignmentRuleId;

        /// <summary>
        /// A null here is written as xsi:nil, not left out.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public bool? useDefaultRule;
    }

    [XmlType(Namespace = SforceService.Ns)]
    [XmlRoot(Namespace = SforceService.Ns, IsNullable = false)]
    public class AllowFieldTruncationHeader : SoapHeader
    {
        /// <summary>
        /// A plain bool is always written, so setting this header sends false unless changed.
        /// </summary>
        public bool allowFieldTruncation;
    }

    [XmlType(Namespace = SforceService.Ns)]
    [XmlRoot(Namespace = SforceService.Ns, IsNullable = false)]
    public class AllOrNoneHeader : SoapHeader
    {
        public bool allOrNone;
    }

    [XmlType(Namespace = SforceService.Ns)]
    [XmlRoot(Namespace = SforceService.Ns, IsNullable = false)]
    public class DuplicateRuleHeader : SoapHeader
    {
        public bool allowSave;
        public bool includeRecordDetails;
        public bool runAsCurrentUser;
    }

    [XmlType(Namespace = SforceService.Ns)]
    [XmlRoot(Namespace = SforceService.Ns, IsNullable = false)]
    public class OwnerChangeOptions : SoapHeader
    {
        [XmlElement("options")]
        public OwnerChangeOption[] options;
    }

    [XmlType(Namespace = SforceService.Ns)]
    public class OwnerChangeOption
    {
        public OwnerChangeOptionType type;
        public bool execute;
    }

    /// <summary>
    /// Member names are the wire values, so renaming one changes what is sent.
    /// </summary>
    [XmlType(Namespace = SforceService.Ns)]
    public enum OwnerChangeOptionType
    {
        TransferOpenActivities,
        TransferNotesAndAttachments,
        TransferOthersOpenOpportunities,
        TransferOwnedOpenOpportunities,
        TransferContracts,
        TransferOrders,
        TransferContacts,
        TransferArticleOwnedPublishedVersion,
        TransferArticleOwnedArchivedVersions,
        TransferArticleAllVersions,
        KeepAccountTeam,
        KeepSalesTeam,
        KeepSalesTeamGrantCurrentOwnerReadWriteAccess,
        SendEmail
    }

    /// <summary>
    /// Lives in the object namespace. The record's field values travel as raw elements in Any,
    /// since XmlAnyElement takes every element not mapped to a member.
    /// </summary>
    [XmlType(Namespace = SforceService.NsObject)]
    public class sObject
    {
        public string type;

        /// <summary>
        /// Names the fields to clear on the record.
        /// </summary>
        [XmlElement("fieldsToNull", IsNullable = true)]
        public string[] fieldsToNull;

        [XmlElement(IsNullable = true)]
        public string Id;

        [XmlAnyElement]
        public XmlElement[] Any;
    }

    [XmlType(Namespace = SforceService.Ns)]
    public class LoginResult
    {
        /// <summary>
        /// serverUrl is where later calls go, and sessionId fills SessionHeader.
        /// </summary>
        public bool passwordExpired;
        public string serverUrl;
        public string sessionId;
        public string userId;
        public GetUserInfoResult userInfo;
    }

    [XmlType(Namespace = SforceService.Ns)]
    public class GetUserInfoResult
    {
        public string organizationId;
        public int sessionSecondsValid;
        public string userId;
        public string userName;
    }

    [XmlType(Namespace = SforceService.Ns)]
    public class QueryResult
    {
        /// <summary>
        /// False means more records remain; fetch them with queryMore and queryLocator.
        /// </summary>
        public bool done;

        [XmlElement(IsNullable = true)]
        public string queryLocator;

        [XmlElement("records")]
        public sObject[] records;

        /// <summary>
        /// The total rows matched, which can exceed the records in this result.
        /// </summary>
        public int size;
    }

    [XmlType(Namespace = SforceService.Ns)]
    public class DescribeGlobalResult
    {
        public string encoding;
        /// <summary>
        /// The most records that one create, update or delete call accepts.
        /// </summary>
        public int maxBatchSize;

        [XmlElement("sobjects")]
        public DescribeGlobalSObjectResult[] sobjects;
    }

    [XmlType(Namespace = SforceService.Ns)]
    public class DescribeGlobalSObjectResult
    {
        public bool createable;
        public bool custom;
        public bool deletable;
        public string label;
        public string name;
        public bool queryable;
        public bool updateable;
    }

    [XmlType(Namespace = SforceService.Ns)]
    public class DescribeSObjectResult
    {
        [XmlElement("childRelationships")]
        public ChildRelationship[] childRelationships;

        public bool createable;

        [XmlElement("fields")]
        public Field[] fields;

        public string label;
        public string name;
        public bool queryable;
        public bool updateable;
    }

    [XmlType(Namespace = SforceService.Ns)]
    public class ChildRelationship
    {
        public bool cascadeDelete;
        public string childSObject;
        public string field;

        [XmlElement(IsNullable = true)]
        public string relationshipName;
    }

    [XmlType(Namespace = SforceService.Ns)]
    public class Field
    {
        public bool aggregatable;
        public bool createable;
        public bool custom;
        public bool defaultedOnCreate;
        public int digits;
        public bool externalId;
        public bool filterable;
        public bool idLookup;
        public string label;
        public int length;
        public string name;
        public bool nillable;
        public int precision;

        [XmlElement("referenceTo", IsNullable = true)]
        public string[] referenceTo;

        [XmlElement(IsNullable = true)]
        public string relationshipName;

        public int scale;
        public soapType soapType;
        public bool sortable;
        public fieldType type;
        public bool unique;
        public bool updateable;
    }

    /// <summary>
    /// The @ only escapes C# keywords, so the wire name is without it, e.g. "int". A value not
    /// listed here makes XmlSerializer throw when reading.
    /// </summary>
    [XmlType(Namespace = SforceService.Ns)]
    public enum fieldType
    {
        @string, picklist, multipicklist, combobox, reference, base64, boolean, currency, textarea,
        @int, @double, percent, phone, id, date, datetime, time, url, email, encryptedstring,
        datacategorygroupreference, location, address, anyType, complexvalue, @long, json
    }

    [XmlType(Namespace = SforceService.Ns)]
    public enum soapType
    {
        /// <summary>
        /// XmlEnum holds the prefixed wire text, e.g. "xsd:int", which a member name cannot hold.
        /// </summary>
        [XmlEnum("tns:ID")] tnsID,
        [XmlEnum("xsd:base64Binary")] xsdbase64Binary,
        [XmlEnum("xsd:boolean")] xsdboolean,
        [XmlEnum("xsd:double")] xsddouble,
        [XmlEnum("xsd:int")] xsdint,
        [XmlEnum("xsd:long")] xsdlong,
        [XmlEnum("xsd:string")] xsdstring,
        [XmlEnum("xsd:date")] xsddate,
        [XmlEnum("xsd:dateTime")] xsddateTime,
        [XmlEnum("xsd:time")] xsdtime,
        [XmlEnum("xsd:anyType")] xsdanyType
    }

    [XmlType(Namespace = SforceService.Ns)]
    public class Error
    {
        [XmlElement("fields")]
        public string[] fields;

        public string message;
        public StatusCode statusCode;
    }

    /// <summary>
    /// The error kinds a write can report.
    /// </summary>
    [XmlType(Namespace = SforceService.Ns)]
    public enum StatusCode
    {
        UNKNOWN_EXCEPTION,
        DUPLICATE_VALUE,
        ENTITY_IS_DELETED,
        FIELD_INTEGRITY_EXCEPTION,
        INVALID_CROSS_REFERENCE_KEY,
        INVALID_FIELD,
        INVALID_ID_FIELD,
        INVALID_TYPE,
        MALFORMED_ID,
        REQUIRED_FIELD_MISSING,
        STRING_TOO_LONG
    }

    [XmlType(Namespace = SforceService.Ns)]
    public class SaveResult
    {
        [XmlElement("errors")]
        public Error[] errors;

        [XmlElement(IsNullable = true)]
        public string id;

        /// <summary>
        /// When false, errors holds the reasons and id may be nil.
        /// </summary>
        public bool success;
    }

    [XmlType(Namespace = SforceService.Ns)]
    public class UpsertResult
    {
        /// <summary>
        /// True when upsert inserted a record, false when it updated one.
        /// </summary>
        public bool created;

        [XmlElement("errors")]
        public Error[] errors;

        [XmlElement(IsNullable = true)]
        public string id;

        public bool success;
    }

    [XmlType(Namespace = SforceService.Ns)]
    public class DeleteResult
    {
        [XmlElement("errors")]
        public Error[] errors;

        [XmlElement(IsNullable = true)]
        public string id;

        public bool success;
    }
}
