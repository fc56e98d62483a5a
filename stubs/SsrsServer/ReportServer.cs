// Stand-in for a Reporting Services report server (not served anywhere): the SOAP calls the
// report-server client makes, under {HttpBaseUrl}/ReportServer: ReportService2010.asmx
// (ListChildren, ListExtensions, GetItemParameters, CreateItemHistorySnapshot) and
// ReportExecution2005.asmx (LoadReport, SetExecutionParameters, Render; the execution travels in
// the ExecutionHeader). It keeps the reports it is given in memory: a report is a text with
// {Parameter} marks and its parameters' defaults. Rendering is plain: the text with each mark
// replaced by the parameter's value(s) (joined by ","), as UTF-8 bytes, whatever the format.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace TelriTor.Stubs.Servers
{
    public class ReportServer : LoopbackHttpServer
    {
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly XNamespace Ns2010 = "http://schemas.microsoft.com/sqlserver/reporting/2010/03/01/ReportServer";
        static readonly XNamespace NsExec = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices";

        private readonly object _lock = new object();
        private readonly Dictionary<string, Report> _reports = new Dictionary<string, Report>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Execution> _executions = new Dictionary<string, Execution>();

        public string ServiceUrl { get { return HttpBaseUrl + "/ReportServer"; } }

        /// <summary>
        /// The formats Render was asked for, in order.
        /// </summary>
        public readonly List<string> RenderedFormats = new List<string>();

        class Report
        {
            public string Text;
            public Dictionary<string, string[]> Defaults = new Dictionary<string, string[]>();
            public List<string> History = new List<string>();
        }

        class Execution
        {
            public string Path;
            public Dictionary<string, List<string>> Values = new Dictionary<string, List<string>>();
        }

        /// <summary>
        /// Adds a report at path ("/Folder/Name"); parameters are "Name" or "Name=default" (a
        /// multi-value default as "Name=a,b").
        /// </summary>
        public void AddReport(string path, string text, params string[] parameters)
        {
            var r = new Report { Text = text };
            foreach (var p in parameters)
            {
                int eq = p.IndexOf('=');
                r.Defaults[eq < 0 ? p : p.Substring(0, eq)] = eq < 0 ? null : p.Substring(eq + 1).Split(',');
            }
            lock (_lock) _reports[path] = r;
        }

        protected override LoopbackResponse Handle(LoopbackRequest request)
        {
            var envelope = XElement.Parse(request.Body);
            var call = envelope.Element(Soap + "Body").Elements().First();
            string executionId = envelope.Element(Soap + "Header")?.Descendants(NsExec + "ExecutionID").FirstOrDefault()?.Value;
            XNamespace ns = call.Name.Namespace;
            XElement header = null;
            object[] result;
            lock (_lock)
            {
                try
                {
                    switch (call.Name.LocalName)
                    {
                        case "ListChildren":
                            // The Recursive argument is ignored, so reports at any depth below the
                            // folder are listed and no folders appear. The real server lists only
                            // direct children, subfolders included, unless Recursive is true.
                            string folder = call.Element(ns + "ItemPath").Value.TrimEnd('/') + "/";
                            result = new object[] { new XElement(ns + "CatalogItems", _reports.Keys.Where(k => k.StartsWith(folder, StringComparison.OrdinalIgnoreCase))
                                .Select(k => new XElement(ns + "CatalogItem", new XElement(ns + "Name", k.Substring(k.LastIndexOf('/') + 1)), new XElement(ns + "Path", k), new XElement(ns + "TypeName", "Report")))) };
                            break;
                        case "ListExtensions":
                            result = new object[] { new XElement(ns + "Extensions", new[] { "CSV", "XML", "PDF", "EXCELOPENXML", "WORDOPENXML", "MHTML" }.Select(f => new XElement(ns + "Extension", new XElement(ns + "Name", f)))) };
                            break;
                        case "GetItemParameters":
                            // Every parameter is reported as type String, and as multi-value only
                            // when its default has more than one value. The real server reports
                            // each parameter's declared type and multi-value setting.
                            result = new object[] { new XElement(ns + "Parameters", Get(call.Element(ns + "ItemPath").Value).Defaults.Select(d => new XElement(ns + "ItemParameter",
                                new XElement(ns + "Name", d.Key), new XElement(ns + "ParameterTypeName", "String"), new XElement(ns + "MultiValue", d.Value != null && d.Value.Length > 1 ? "true" : "false"),
                                new XElement(ns + "QueryParameter", "false"), new XElement(ns + "ValidValuesQueryBased", "false"), new XElement(ns + "DefaultValuesQueryBased", "false"),
                                d.Value == null ? null : new XElement(ns + "DefaultValues", d.Value.Select(v => new XElement(ns + "Value", v)))))) };
                            break;
                        case "CreateItemHistorySnapshot":
                            var history = Guid.NewGuid().ToString("N");
                            Get(call.Element(ns + "ItemPath").Value).History.Add(history);
                            result = new object[] { new XElement(ns + "HistoryID", history), new XElement(ns + "Warnings") };
                            break;
                        case "LoadReport":
                            string path = call.Element(ns + "Report").Value;
                            Get(path);
                            executionId = Guid.NewGuid().ToString("N");
                            _executions[executionId] = new Execution { Path = path };
                            header = new XElement(NsExec + "ExecutionHeader", new XElement(NsExec + "ExecutionID", executionId));
                            result = new object[] { Info("executionInfo", executionId) };
                            break;
                        case "SetExecutionParameters":
                            var exec = FindExecution(executionId);
                            exec.Values.Clear();
                            foreach (var pv in call.Element(ns + "Parameters").Elements())
                            {
                                string name = pv.Element(ns + "Name").Value;
                                if (!_reports[exec.Path].Defaults.ContainsKey(name))
                                    throw new Fault("rsUnknownReportParameter", "The report parameter '" + name + "' is not defined for this report.");
                                if (!exec.Values.ContainsKey(name)) exec.Values[name] = new List<string>();
                                exec.Values[name].Add(pv.Element(ns + "Value")?.Value);
                            }
                            result = new object[] { Info("executionInfo", executionId) };
                            break;
                        case "Render":
                            string format = call.Element(ns + "Format").Value;
                            RenderedFormats.Add(format);
                            // Extension is just the lowercased format name and MimeType is always
                            // text/plain. The real server gives each format its own, such as "pdf"
                            // and application/pdf.
                            result = new object[] { new XElement(ns + "Result", Convert.ToBase64String(Render(FindExecution(executionId)))), new XElement(ns + "Extension", format.ToLowerInvariant()),
                                new XElement(ns + "MimeType", "text/plain"), new XElement(ns + "Encoding", "utf-8"), new XElement(ns + "Warnings"), new XElement(ns + "StreamIds") };
                            break;
                        default:
                            throw new Fault("rsOperationNotSupported", "The operation " + call.Name.LocalName + " is not supported.");
                    }
                }
                catch (Fault f)
                {
                    var fault = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap.NamespaceName), new XElement(Soap + "Body", new XElement(Soap + "Fault", new XElement("faultcode", "soap:Server"),
                        new XElement("faultstring", "System.Web.Services.Protocols.SoapException: " + f.Message + " ---> " + f.Code), new XElement("detail", new XElement(NsExec + "ErrorCode", f.Code)))));
                    return new LoopbackResponse(500, "text/xml; charset=utf-8", fault.ToString());
                }
            }
            var response = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap.NamespaceName),
                header == null ? null : new XElement(Soap + "Header", header),
                new XElement(Soap + "Body", new XElement(ns + (call.Name.LocalName + "Response"), result)));
            return new LoopbackResponse(200, "text/xml; charset=utf-8", response.ToString());
        }

        private Report Get(string path)
        {
            Report r;
            if (path == null || !_reports.TryGetValue(path, out r))
                throw new Fault("rsItemNotFound", "The item '" + path + "' cannot be found.");
            return r;
        }

        private Execution FindExecution(string id)
        {
            Execution e;
            if (id == null || !_executions.TryGetValue(id, out e))
                throw new Fault("rsExecutionNotFound", "Execution '" + id + "' cannot be found.");
            return e;
        }

        private byte[] Render(Execution exec)
        {
            var report = _reports[exec.Path];
            string text = report.Text;
            foreach (var p in report.Defaults)
            {
                List<string> values;
                var given = exec.Values.TryGetValue(p.Key, out values) ? values.ToArray() : p.Value;
                if (given == null)
                    throw new Fault("rsReportParameterValueNotSet", "The '" + p.Key + "' parameter is missing a value.");
                text = text.Replace("{" + p.Key + "}", string.Join(",", given));
            }
            return Encoding.UTF8.GetBytes(text);
        }

        private XElement Info(string name, string executionId)
        {
            var exec = _executions[executionId];
            var report = _reports[exec.Path];
            return new XElement(NsExec + name,
                new XElement(NsExec + "HasSnapshot", report.History.Count > 0 ? "true" : "false"), new XElement(NsExec + "NeedsProcessing", "false"),
                new XElement(NsExec + "AllowQueryExecution", "true"), new XElement(NsExec + "CredentialsRequired", "false"),
                new XElement(NsExec + "ExpirationDateTime", DateTime.UtcNow.AddHours(1).ToString("o")), new XElement(NsExec + "ExecutionDateTime", DateTime.UtcNow.ToString("o")),
                new XElement(NsExec + "NumPages", 1),
                new XElement(NsExec + "Parameters", report.Defaults.Select(d => new XElement(NsExec + "ReportParameter", new XElement(NsExec + "Name", d.Key),
                    d.Value == null ? null : new XElement(NsExec + "DefaultValues", d.Value.Select(v => new XElement(NsExec + "Value", v)))))),
                new XElement(NsExec + "HasDocumentMap", "false"), new XElement(NsExec + "ExecutionID", executionId), new XElement(NsExec + "ReportPath", exec.Path),
                new XElement(NsExec + "ReportPageSettings",
                    new XElement(NsExec + "PaperSize", new XElement(NsExec + "Height", 279.4), new XElement(NsExec + "Width", 215.9)),
                    new XElement(NsExec + "Margins", new XElement(NsExec + "Top", 10), new XElement(NsExec + "Bottom", 10), new XElement(NsExec + "Left", 10), new XElement(NsExec + "Right", 10))),
                new XElement(NsExec + "AutoRefreshInterval", 0));
        }

        class Fault : Exception
        {
            public readonly string Code;

            public Fault(string code, string message) : base(message)
            {
                Code = code;
            }
        }
    }
}
