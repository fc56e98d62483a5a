// Client proxies of the report server's SOAP endpoints (ReportService2010.asmx,
// ReportService2005.asmx, ReportExecution2005.asmx) with only the calls and types this library uses; the SOAP work is done
// by System.Web.Services.
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace TelriTor.Ssrs.ReportService2010
{
    /// <summary>
    /// The binding name and namespace have to match the server's WSDL. SoapHttpClientProtocol
    /// builds every request from these attributes, not from the class name.
    /// </summary>
    [WebServiceBinding(Name = "ReportingService2010Soap", Namespace = Ns)]
    public class ReportingService2010 : SoapHttpClientProtocol
    {
        /// <summary>
        /// Every SOAP action below is this namespace plus "/" and the method name. The 2005
        /// endpoint uses a different namespace, so its types live in a separate namespace and
        /// cannot be shared with these.
        /// </summary>
        internal const string Ns = "http://schemas.microsoft.com/sqlserver/reporting/2010/03/01/ReportServer";

        /// <summary>
        /// Wrapped literal style turns each parameter name into a request element name. Renaming
        /// ItemPath or Recursive changes the XML the server receives.
        /// </summary>
        [SoapDocumentMethod(Ns + "/ListChildren", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlArray("CatalogItems")]
        public CatalogItem[] ListChildren(string ItemPath, bool Recursive)
        {
            // Invoke returns the return value first, followed by any out parameters in declaration
            // order.
            return (CatalogItem[])Invoke("ListChildren", new object[] { ItemPath, Recursive })[0];
        }

        [SoapDocumentMethod(Ns + "/ListExtensions", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlArray("Extensions")]
        public Extension[] ListExtensions(string ExtensionType)
        {
            return (Extension[])Invoke("ListExtensions", new object[] { ExtensionType })[0];
        }

        [SoapDocumentMethod(Ns + "/CreateItemHistorySnapshot", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("HistoryID")]
        public string CreateItemHistorySnapshot(string ItemPath, out Warning[] Warnings)
        {
            object[] results = Invoke("CreateItemHistorySnapshot", new object[] { ItemPath });
            // results[1] is the first out parameter; results[0] is the return value, the new
            // HistoryID.
            Warnings = (Warning[])results[1];
            return (string)results[0];
        }

        [SoapDocumentMethod(Ns + "/GetItemParameters", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlArray("Parameters")]
        public ItemParameter[] GetItemParameters(string ItemPath, string HistoryID, bool ForRendering, ParameterValue[] Values, DataSourceCredentials[] Credentials)
        {
            return (ItemParameter[])Invoke("GetItemParameters", new object[] { ItemPath, HistoryID, ForRendering, Values, Credentials })[0];
        }
    }

    [XmlType(Namespace = ReportingService2010.Ns)]
    public class CatalogItem
    {
        public string Name;
        public string Path;
        public string TypeName;
    }

    [XmlType(Namespace = ReportingService2010.Ns)]
    public class Extension
    {
        public string Name;
    }

    [XmlType(Namespace = ReportingService2010.Ns)]
    public class Warning
    {
        public string Code;
        public string Severity;
        public string ObjectName;
        public string ObjectType;
        public string Message;
    }

    [XmlType(Namespace = ReportingService2010.Ns)]
    public class ValidValue
    {
        public string Label;
        public string Value;
    }

    [XmlType(Namespace = ReportingService2010.Ns)]
    public class ParameterValue
    {
        public string Name;
        public string Value;
    }

    [XmlType(Namespace = ReportingService2010.Ns)]
    public class DataSourceCredentials
    {
        public string DataSourceName;
        public string UserName;
        public string Password;
    }

    [XmlType(Namespace = ReportingService2010.Ns)]
    public class ItemParameter
    {
        public string Name;
        public string ParameterTypeName;
        public bool Nullable;
        /// <summary>
        /// This follows XmlSerializer's NameSpecified convention. It is true only when the element
        /// was present, so Nullable is meaningful only when NullableSpecified is set. An absent
        /// element leaves both false.
        /// </summary>
        [XmlIgnore] public bool NullableSpecified;
        public bool AllowBlank;
        [XmlIgnore] public bool AllowBlankSpecified;
        public bool MultiValue;
        /// <summary>
        /// This field has no Specified partner, so an absent element reads as false.
        /// </summary>
        public bool QueryParameter;
        public string Prompt;
        public bool PromptUser;
        [XmlIgnore] public bool PromptUserSpecified;
        public bool ValidValuesQueryBased;
        public ValidValue[] ValidValues;
        public bool DefaultValuesQueryBased;
        /// <summary>
        /// The server sends
        /// &lt;DefaultValues&gt;&lt;Value&gt;...&lt;/Value&gt;&lt;/DefaultValues&gt;. Without this
        /// attribute the serializer would expect &lt;string&gt; items and read nothing.
        /// </summary>
        [XmlArrayItem("Value")] public string[] DefaultValues;
        public string ParameterStateName;
    }
}

namespace TelriTor.Ssrs.ReportService2005
{
    /// <summary>
    /// The 2005 binding is named differently from the 2010 one. Each proxy must be pointed at its
    /// own .asmx endpoint.
    /// </summary>
    [WebServiceBinding(Name = "ReportingServiceSoap", Namespace = Ns)]
    public class ReportingService2005 : SoapHttpClientProtocol
    {
        internal const string Ns = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices";

        [SoapDocumentMethod(Ns + "/ListChildren", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlArray("CatalogItems")]
        public CatalogItem[] ListChildren(string Item, bool Recursive)
        {
            return (CatalogItem[])Invoke("ListChildren", new object[] { Item, Recursive })[0];
        }

        [SoapDocumentMethod(Ns + "/ListExtensions", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlArray("Extensions")]
        public Extension[] ListExtensions(ExtensionTypeEnum ExtensionType)
        {
            return (Extension[])Invoke("ListExtensions", new object[] { ExtensionType })[0];
        }

        [SoapDocumentMethod(Ns + "/CreateReportHistorySnapshot", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("HistoryID")]
        public string CreateReportHistorySnapshot(string Report, out Warning[] Warnings)
        {
            object[] results = Invoke("CreateReportHistorySnapshot", new object[] { Report });
            Warnings = (Warning[])results[1];
            return (string)results[0];
        }

        [SoapDocumentMethod(Ns + "/GetReportParameters", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlArray("Parameters")]
        public ReportParameter[] GetReportParameters(string Report, string HistoryID, bool ForRendering, ParameterValue[] Values, DataSourceCredentials[] Credentials)
        {
            return (ReportParameter[])Invoke("GetReportParameters", new object[] { Report, HistoryID, ForRendering, Values, Credentials })[0];
        }
    }

    /// <summary>
    /// Enum members are serialized by name, so renaming one changes the value sent or expected.
    /// Their order does not matter on the wire.
    /// </summary>
    [XmlType(Namespace = ReportingService2005.Ns)]
    public enum ExtensionTypeEnum
    {
        Delivery,
        Render,
        Data,
        All
    }

    [XmlType(Namespace = ReportingService2005.Ns)]
    public enum ItemTypeEnum
    {
        Unknown,
        Folder,
        Report,
        Resource,
        LinkedReport,
        DataSource,
        Model
    }

    [XmlType(Namespace = ReportingService2005.Ns)]
    public enum ParameterTypeEnum
    {
        Boolean,
        DateTime,
        Integer,
        Float,
        String
    }

    [XmlType(Namespace = ReportingService2005.Ns)]
    public class CatalogItem
    {
        public string Name;
        public string Path;
        /// <summary>
        /// If the server returns a type name missing from ItemTypeEnum, XmlSerializer throws while
        /// reading the response. The 2010 proxy avoids this by keeping the type as a string.
        /// </summary>
        public ItemTypeEnum Type;
    }

    [XmlType(Namespace = ReportingService2005.Ns)]
    public class Extension
    {
        public string Name;
    }

    [XmlType(Namespace = ReportingService2005.Ns)]
    public class Warning
    {
        public string Code;
        public string Severity;
        public string ObjectName;
        public string ObjectType;
        public string Message;
    }

    [XmlType(Namespace = ReportingService2005.Ns)]
    public class ValidValue
    {
        public string Label;
        public string Value;
    }

    [XmlType(Namespace = ReportingService2005.Ns)]
    public class ParameterValue
    {
        public string Name;
        public string Value;
    }

    [XmlType(Namespace = ReportingService2005.Ns)]
    public class DataSourceCredentials
    {
        public string DataSourceName;
        public string UserName;
        public string Password;
    }

    [XmlType(Namespace = ReportingService2005.Ns)]
    public class ReportParameter
    {
        public string Name;
        public ParameterTypeEnum Type;
        public bool Nullable;
        [XmlIgnore] public bool NullableSpecified;
        public bool AllowBlank;
        [XmlIgnore] public bool AllowBlankSpecified;
        public bool MultiValue;
        public string Prompt;
        public bool PromptUser;
        [XmlIgnore] public bool PromptUserSpecified;
        public bool ValidValuesQueryBased;
        public ValidValue[] ValidValues;
        public bool DefaultValuesQueryBased;
        [XmlArrayItem("Value")] public string[] DefaultValues;
    }
}

namespace TelriTor.Ssrs.ReportExecution2005
{
    /// <summary>
    /// The execution service (ReportExecution2005.asmx): load a report (or a snapshot of it), set
    /// its parameters, render it. The execution the server opens is carried in ExecutionHeader.
    /// </summary>
    [WebServiceBinding(Name = "ReportExecutionServiceSoap", Namespace = ExecutionInfo.Ns)]
    public class ReportExecutionService : SoapHttpClientProtocol
    {
        public ExecutionHeader ExecutionHeaderValue;

        /// <summary>
        /// Direction Out: LoadReport receives the new execution's header, and the proxy stores it
        /// in ExecutionHeaderValue. The calls marked with the default In direction send it back.
        /// LoadReport must therefore come first, and the later calls must use the same instance.
        /// </summary>
        [SoapHeader("ExecutionHeaderValue", Direction = SoapHeaderDirection.Out)]
        [SoapDocumentMethod(ExecutionInfo.Ns + "/LoadReport", RequestNamespace = ExecutionInfo.Ns, ResponseNamespace = ExecutionInfo.Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("executionInfo")]
        public ExecutionInfo LoadReport(string Report, string HistoryID)
        {
            return (ExecutionInfo)Invoke("LoadReport", new object[] { Report, HistoryID })[0];
        }

        [SoapHeader("ExecutionHeaderValue")]
        [SoapDocumentMethod(ExecutionInfo.Ns + "/SetExecutionParameters", RequestNamespace = ExecutionInfo.Ns, ResponseNamespace = ExecutionInfo.Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("executionInfo")]
        public ExecutionInfo SetExecutionParameters(ParameterValue[] Parameters, string ParameterLanguage)
        {
            return (ExecutionInfo)Invoke("SetExecutionParameters", new object[] { Parameters, ParameterLanguage })[0];
        }

        [SoapHeader("ExecutionHeaderValue")]
        [SoapDocumentMethod(ExecutionInfo.Ns + "/Render", RequestNamespace = ExecutionInfo.Ns, ResponseNamespace = ExecutionInfo.Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("Result", DataType = "base64Binary")]
        public byte[] Render(string Format, string DeviceInfo, out string Extension, out string MimeType, out string Encoding, out Warning[] Warnings, out string[] StreamIds)
        {
            object[] results = Invoke("Render", new object[] { Format, DeviceInfo });
            // Out values follow the declared order: Extension, MimeType, Encoding, Warnings,
            // StreamIds. results[0] is the rendered output.
            Extension = (string)results[1];
            MimeType = (string)results[2];
            Encoding = (string)results[3];
            Warnings = (Warning[])results[4];
            StreamIds = (string[])results[5];
            return (byte[])results[0];
        }
    }

    /// <summary>
    /// The header goes out as &lt;ExecutionHeader&gt; in the execution namespace. A different root
    /// name or namespace would not be recognised as the execution's header.
    /// </summary>
    [XmlType(Namespace = ExecutionInfo.Ns)]
    [XmlRoot(Namespace = ExecutionInfo.Ns, IsNullable = false)]
    public class ExecutionHeader : SoapHeader
    {
        public string ExecutionID;
    }

    [XmlType(Namespace = ExecutionInfo.Ns)]
    public class ParameterValue
    {
        public string Name;
        public string Value;
        /// <summary>
        /// Unlike the management endpoints' ParameterValue, this one also carries a Label.
        /// </summary>
        public string Label;
    }

    [XmlType(Namespace = ExecutionInfo.Ns)]
    public class Warning
    {
        public string Code;
        public string Severity;
        public string ObjectName;
        public string ObjectType;
        public string Message;
    }

    /// <summary>
    /// The execution service's report execution state (ReportExecution2005.asmx), as
    /// ReportGenArgs.SetExecutionResult reads it.
    /// </summary>
    [XmlType(Namespace = Ns)]
    public class ExecutionInfo
    {
        /// <summary>
        /// The execution endpoint shares the 2005 management endpoint's namespace. The constant
        /// sits here and every type of this namespace refers to it.
        /// </summary>
        internal const string Ns = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices";

        public bool HasSnapshot;
        public bool NeedsProcessing;
        public bool AllowQueryExecution;
        public bool CredentialsRequired;
        public System.DateTime ExpirationDateTime;
        public System.DateTime ExecutionDateTime;
        public int NumPages;
        public ReportParameter[] Parameters;
        public bool HasDocumentMap;
        public string ExecutionID;
        public string ReportPath;
        public string HistoryID;
        public PageSettings ReportPageSettings;
        public int AutoRefreshInterval;
    }

    /// <summary>
    /// Only Name and DefaultValues are kept. XmlSerializer skips the other elements of the server's
    /// parameter, so reading one of them needs a field added here.
    /// </summary>
    [XmlType(Namespace = ExecutionInfo.Ns)]
    public class ReportParameter
    {
        public string Name;
        [XmlArrayItem("Value")] public string[] DefaultValues;
    }

    [XmlType(Namespace = ExecutionInfo.Ns)]
    public class PageSettings
    {
        public ReportPaperSize PaperSize;
        public ReportMargins Margins;
    }

    [XmlType(Namespace = ExecutionInfo.Ns)]
    public class ReportPaperSize
    {
        public double Height;
        public double Width;
    }

    [XmlType(Namespace = ExecutionInfo.Ns)]
    public class ReportMargins
    {
        public double Top;
        public double Bottom;
        public double Left;
        public double Right;
    }
}
