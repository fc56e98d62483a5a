// The report engine of the Reporting Services Task, in no part: written from its callers (the
// task builds ReportGenArgs and calls GenerateReports). A server report is loaded on the report
// server's execution service, given its parameters and rendered in the format of the export file's
// extension; the result is written to the export file (with suffix, compressed or password
// protected as asked) and/or e-mailed as an attachment through the SMTP connection. ServerInfo
// tests the server and lists the report's parameters.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using TelriTor.Ssrs.ReportExecution2005;

namespace TelriTor.Ssrs
{
    public interface IReportGen
    {
        void GenerateReports(bool continueOnError);
    }

    public class ReportGen : IReportGen
    {
        private static readonly Dictionary<string, string> Formats = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { ".csv", "CSV" }, { ".pdf", "PDF" }, { ".xml", "XML" }, { ".xls", "EXCEL" }, { ".xlsx", "EXCELOPENXML" }, { ".doc", "WORD" },
            { ".docx", "WORDOPENXML" }, { ".mht", "MHTML" }, { ".mhtml", "MHTML" }, { ".htm", "MHTML" }, { ".html", "MHTML" }, { ".tif", "IMAGE" }, { ".tiff", "IMAGE" }
        };

        private readonly ReportGenArgs _args;

        public ReportGen(ReportGenArgs args)
        {
            _args = args;
        }

        /// <summary>
        /// Runs the task's action; with continueOnError a failing report is reported as a warning
        /// instead of thrown.
        /// </summary>
        public void GenerateReports(bool continueOnError)
        {
            try
            {
                switch (_args.Action)
                {
                    case ReportingServicesAction.ExportServerReport:
                        ExportServerReport();
                        break;
                    case ReportingServicesAction.ServerInfo:
                        ServerInfo();
                        break;
                    default:
                        throw new NotSupportedException(_args.Action + " is not supported: local reports need the report viewer's engine and data driven exports a config table engine, neither of which this build holds.");
                }
            }
            catch (Exception ex) when (continueOnError || _args.ContinueOnError)
            {
                _args.FireWarning?.Invoke(ex.Message);
            }
        }

        private IReportingService ManagementService()
        {
            return new SsrsService2010(_args.ReportServiceUrl, _args.GetCredentials(), _args.Proxy) { Timeout = _args.TimeoutMiliSeconds };
        }

        private void ServerInfo()
        {
            var service = ManagementService();
            service.Test();
            foreach (var p in service.GetReportParameters(_args.ReportPath, false))
                Info("Parameter " + p.Name + " (" + p.ParameterTypeName + (p.MultiValue ? ", multi-value" : "") + ") default: " + string.Join(_args.ParaValueSap.ToString(), p.DefaultValues ?? new string[0]));
        }

        private void ExportServerReport()
        {
            string path = _args.ExportFilePathWithSuffix;
            string format;
            if (!Formats.TryGetValue(Path.GetExtension(path) ?? "", out format))
                throw new NotSupportedException("No report format for the export file's extension: " + path);

            if (_args.Snapshot)
            {
                SsrsWarning[] warnings;
                ManagementService().CreateItemHistorySnapshot(_args.ReportPath, out warnings);
            }

            var exec = new ReportExecutionService { Url = _args.ReportServiceUrl + "/ReportExecution2005.asmx", Credentials = _args.GetCredentials(), Timeout = _args.TimeoutMiliSeconds };
            if (_args.Proxy != null) exec.Proxy = _args.Proxy.ToWebProxy();
            byte[] content;
            try
            {
                exec.LoadReport(_args.ReportPath, null);
                var info = exec.SetExecutionParameters(GetParameterValues().ToArray(), "en-us");
                string extension, mimeType, encoding;
                Warning[] warnings;
                string[] streamIds;
                content = exec.Render(format, null, out extension, out mimeType, out encoding, out warnings, out streamIds);
                _args.SetExecutionResult(info);
            }
            catch (Exception ex)
            {
                SsrsHelper.HandleSsrsException(ex);
                throw;
            }

            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllBytes(path, content);
            if (_args.CompressFile && _args.CompressFunction != null)
            {
                string zip = _args.CompressFunction(path, _args.PasswordProtectFile ? _args.FilePassword : null);
                File.Delete(path);
                path = zip;
            }
            else if (_args.PasswordProtectFile && _args.PasswordFunction != null)
                _args.PasswordFunction(path, _args.FilePassword);
            Info("Report " + _args.ReportPath + " rendered as " + format + " to " + path + " (" + content.Length + " bytes)");

            if (_args.ExportAsEmail)
            {
                _args.SmtpConnection.SendEmail(_args.EmailFrom, _args.EmailTo, Fill(_args.EmailSubject, SsrsHelper.STR_DefaultSubject), Fill(_args.EmailBody, SsrsHelper.STR_DefaultBody),
                    _args.EmailCc, _args.EmailBcc, _args.EmailAsHtml, "Normal", path, null);
                Info("Report " + _args.ReportPath + " e-mailed to " + _args.EmailTo);
                if (!_args.ExportAsFile)
                    File.Delete(path);
            }
        }

        /// <summary>
        /// The parameters of ReportParameters ("name;multi;value|..."): a multi-value one gives a
        /// value each; {skip} and {default} leave it to the server, {null} sends no value. Unless
        /// UseDirectValueForPara, a value names the variable that holds it.
        /// </summary>
        private List<ParameterValue> GetParameterValues()
        {
            var list = new List<ParameterValue>();
            foreach (DataRow row in SsrsHelper.GetParameterDataTableFromCSV(_args.ReportParameters, _args.ParaAttrSap, _args.ParaLineSap).Rows)
            {
                string name = row[SsrsHelper.COL_ParaName].ToString(), value = row[SsrsHelper.COL_ParaValue].ToString();
                if (value == SsrsHelper.SKIP_HOLDER || value == SsrsHelper.DEFAULT_HOLDER) continue;
                if (!_args.UseDirectValueForPara && value != SsrsHelper.NULL_HOLDER)
                    value = Convert.ToString(_args.ReadVariable(value));
                bool multi = string.Equals(row[SsrsHelper.COL_ParaMultiValue].ToString(), "true", StringComparison.OrdinalIgnoreCase);
                foreach (var v in multi ? value.Split(_args.ParaValueSap) : new[] { value })
                    list.Add(new ParameterValue { Name = name, Value = v == SsrsHelper.NULL_HOLDER ? null : v });
            }
            return list;
        }

        /// <summary>
        /// The e-mail text (or its default) with the report's placeholders filled: {{ReportPath}},
        /// {{ReportName}}, {{ReportParameters}}, {{ReportDate}}, {{NumPages}}, and the task's
        /// &lt;%=@ReportPath%&gt;, &lt;%=@ReportName%&gt;, &lt;%=@ServerUrl%&gt;, &lt;%=@ExecutionDate%&gt;.
        /// </summary>
        private string Fill(string text, string defaultText)
        {
            var result = _args.ExecutionResult;
            string name = _args.ReportPath.Substring(_args.ReportPath.LastIndexOf('/') + 1);
            string date = (result != null ? result.ExecutionDateTime : DateTime.Now).ToString("yyyy-MM-dd HH:mm:ss");
            return (string.IsNullOrEmpty(text) ? defaultText : text)
                .Replace(SsrsHelper.STR_ReportPath, _args.ReportPath).Replace(SsrsHelper.STR_ReportName, name)
                .Replace(SsrsHelper.STR_ReportParameters, _args.ReportParameters).Replace(SsrsHelper.STR_ReportDate, date)
                .Replace(SsrsHelper.STR_NumPages, result != null ? result.NumPages.ToString() : "")
                .Replace("<%=@ReportPath%>", _args.ReportPath).Replace("<%=@ReportName%>", name)
                .Replace("<%=@ServerUrl%>", _args.ReportServiceUrl).Replace("<%=@ExecutionDate%>", date);
        }

        private void Info(string message)
        {
            _args.FireInformation?.Invoke(message);
        }
    }
}
