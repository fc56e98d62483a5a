namespace TelriTor.Ssrs
{
    /// <summary>
    /// The report server's management endpoint: ReportService2005.asmx or ReportService2010.asmx.
    /// </summary>
    public enum SsrsServiceVersion
    {
        ReportService2005,
        ReportService2010
    }

    /// <summary>
    /// One item of the report server catalog (folder, report, data source...), version-neutral.
    /// </summary>
    public class SsrsCatalogItem
    {
        public string Name;
        public string Path;
        public string TypeName;
    }

    /// <summary>
    /// What the task asks of a report server, whichever endpoint version serves it.
    /// </summary>
    public interface IReportingService
    {
        SsrsCatalogItem[] ListChildren(string ItemPath, bool Recursive);
        void Test();
        void CreateItemHistorySnapshot(string reportPath, out SsrsWarning[] warnRs);
        SSRSReportParameter[] GetReportParameters(string ItemPath, bool ForRendering);
    }

    /// <summary>
    /// Shared part of the versioned service wrappers: the base URL, the version and the copying
    /// of the server's items and warnings into the version-neutral types.
    /// </summary>
    public abstract class ReportingServiceBase
    {
        /// <summary>
        /// Milliseconds allowed for the connection test call.
        /// </summary>
        protected const int DEFAULT_CONNECT_TIMEOUT = 15000;

        protected ReportingServiceBase(string serviceBaseUrl, SsrsServiceVersion version)
        {
            ServiceBaseUrl = serviceBaseUrl;
            Version = version;
        }

        public string ServiceBaseUrl { get; private set; }
        public SsrsServiceVersion Version { get; private set; }

        protected void SetCatalogItem(SsrsCatalogItem item, string name, string path, string typeName)
        {
            item.Name = name;
            item.Path = path;
            item.TypeName = typeName;
        }

        protected void SetSsrsWarning(SsrsWarning warning, string code, string message, string objectName, string objectType, string severity)
        {
            warning.Code = code;
            warning.Message = message;
            warning.ObjectName = objectName;
            warning.ObjectType = objectType;
            warning.Severity = severity;
        }
    }

    /// <summary>
    /// A report parameter as the task keeps it (name, value, multi-value).
    /// </summary>
    public interface IReportParameter
    {
        string Name { get; set; }
        object Value { get; set; }
        bool MultiValue { get; set; }
    }

    /// <summary>
    /// What the reporting services task does.
    /// </summary>
    public enum ReportingServicesAction
    {
        ExportServerReport,
        ExportLocalReport,
        DataDrivenExport,
        ServerInfo,
        // The names the 021 task uses for the first and third.
        ExportReportServer = ExportServerReport,
        ExportDataDriven = DataDrivenExport
    }
}
