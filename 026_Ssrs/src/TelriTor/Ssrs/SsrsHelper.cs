/*
 * Splits report URLs into a service root and a report path, builds a T-SQL script for a table of
 * export settings, and turns service-call exceptions into clearer ones. It also moves report
 * parameters between SSRSReportParameter lists, a three-column DataTable and a delimited text
 * form. GetParametersAsCSV writes the fields in the order GetParameterDataTableFromCSV reads them,
 * so with the same separators one reads back what the other wrote, as long as no value contains
 * either separator. The methods read but never write the static fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using TelriTor.Common;
using TelriTor.Common.Web;
using TelriTor.Ssrs.ReportService2005;
using TelriTor.Ssrs.ReportService2010;

namespace TelriTor.Ssrs
{
    /// <summary>
    /// Helper functions for report server URLs, configuration scripts and report parameters
    /// </summary>
    public static class SsrsHelper
    {

        #region Constants

        /// <summary>
        /// The {{...}} placeholders are the tokens that the default subject and body below are
        /// built from; the generated script documents the same set.
        /// </summary>
        public const string STR_ReportPath= "{{ReportPath}}";
        public const string STR_ReportName = "{{ReportName}}";
        public const string STR_ReportParameters = "{{ReportParameters}}";
        public const string STR_ReportDate = "{{ReportDate}}";
        public const string STR_NumPages = "{{NumPages}}";
        public const string STR_DefaultSubject = "Report Generated : {{ReportName}}";
        public const string STR_DefaultBody = "Please check the attached report.\r\nReport Name: {{ReportPath}}\r\nParameters: {{ReportParameters}}\r\nExecution Date: {{ReportDate}}\r\n";

        /// <summary>
        /// Marker strings for parameter values; the sample rows in GetSsrsConfigScript use
        /// {default} this way.
        /// </summary>
        public const string NULL_HOLDER = "{null}";
        public const string SKIP_HOLDER = "{skip}";
        public const string DEFAULT_HOLDER = "{default}";

        /// <summary>
        /// Column names of the parameter DataTable that CreateParameterDataTable builds and the
        /// converters below fill and read.
        /// </summary>
        public const string COL_ParaName = "Name";
        public const string COL_ParaValue = "Value";
        public const string COL_ParaMultiValue = "MultiValue";

        public const int COL_ParaName_Idx = 0;
        public const int COL_ParaMultiValue_Idx = 1;
        public const int COL_ParaValue_Idx = 2;

        /// <summary>
        /// Each name matches a column created by the script from GetSsrsConfigScript.
        /// </summary>
        public const string COL_Id = "Id";
        public const string COL_GroupName = "GroupName";
        public const string COL_ReportType = "ReportType";
        public const string COL_ReportServiceUrl = "ReportServiceUrl";
        public const string COL_ReportPath = "ReportPath";
        public const string COL_ExportType = "ExportType";
        public const string COL_Parameters = "Parameters";
        public const string COL_ExportAsFile = "ExportAsFile";
        public const string COL_ExportAsEmail = "ExportAsEmail";
        public const string COL_Datasets = "Datasets";
        public const string COL_DatasetConnectionStrings = "DatasetConnectionStrings";
        public const string COL_DatasetQueries = "DatasetQueries";
        public const string COL_ExportPath = "ExportPath";
        public const string COL_AddFileSuffix = "AddFileSuffix";
        public const string COL_ExportFileSuffix = "ExportFileSuffix";
        public const string COL_Description = "Description";
        public const string COL_EmailFrom = "EmailFrom";
        public const string COL_EmailTo = "EmailTo";
        public const string COL_EmailCc = "EmailCc";
        public const string COL_EmailBcc = "EmailBcc";
        public const string COL_EmailSubject = "EmailSubject";
        public const string COL_EmailIsHtml = "EmailIsHtml";
        public const string COL_EmailBodyText = "EmailBodyText";
        public const string COL_EmailAttachmentFile = "EmailAttachmentFile";
        public const string COL_LastExportStartDate = "LastExportStartDate";
        public const string COL_LastExportEndDate = "LastExportEndDate";
        public const string COL_LastStatus = "LastStatus";
        public const string COL_LastMessage = "LastMessage";
        public const string COL_IsEnabled = "IsEnabled";
        public const string COL_ContinueOnError = "ContinueOnError";

        #endregion

        #region Fields

        /// <summary>
        /// These are static fields, not constants, so they can be reassigned at run time.
        /// </summary>
        public static char DEFAULT_PARA_ATTR_SAP = ';'; //Parameter name,value seperator. 
        public static char DEFAULT_PARA_LINE_SAP = '|'; //Parameter seperator
        public static char DEFAULT_PARA_VAL_SAP = ','; //Multi value separator

        #endregion

        /// <summary>
        /// Returns true when the URL matches one of the two recognised shapes; otherwise it clears
        /// both outputs and returns false. A URL counts as native when it contains reportexecution,
        /// forcerunning= or ondemand, unless it also has rsws=true. A null url throws at the
        /// lowercasing, and a relative or malformed one throws in the Uri constructor.
        /// </summary>
        public static bool ParseReportUrl(string url, out string serviceUrl, out string reportPath)
        {
            var lowerUrl = url.ToLowerInvariant();
            var isNative = lowerUrl.Contains("reportexecution") || lowerUrl.Contains("forcerunning=") || lowerUrl.Contains("ondemand");
            var isReportServer = lowerUrl.Contains("forcerunning=");

            if (lowerUrl.Contains("rsws=true"))
                isNative = false;

            serviceUrl = "";
            reportPath = "";

            string chkRsPath = "";

            var urlObj = new Uri(url);
            serviceUrl = url; //Original

            // Uri.Query keeps the leading '?' and its escaping. Only '?' is removed and '+'
            // becomes a space, so escapes such as %2f stay in reportPath.
            reportPath = urlObj.Query;

            reportPath = reportPath.Replace("?", "").Replace("+", " ");
            // Only this lowercased copy is searched; its positions index into reportPath because
            // lowercasing keeps the length.
            chkRsPath=reportPath.ToLowerInvariant();


            if (isNative)
            {
                // The root "/" counts as a segment, so at least four are needed; shorter native
                // URLs fall through to the false result.
                if (urlObj.Segments.Length > 3)
                {
                    //Report Path Parameter
                    if (lowerUrl.Contains("forcerunning="))
                    {
                        var rsParaPos = chkRsPath.IndexOf("forcerunning=", StringComparison.Ordinal);
                        // The cut is made wherever forcerunning= is found in the query, including
                        // at its start.
                        if (rsParaPos >= 0) reportPath = reportPath.Substring(rsParaPos + "forcerunning=".Length);
                        // Keeps only the forcerunning= value, up to the next '&'. Example:
                        // ForceRunning=/Docs/Sales.rdl&x=1 gives /Docs/Sales.rdl, which is then
                        // wrapped in a reportserver? URL on the same scheme and host.
                        if (reportPath.Contains("&")) reportPath = reportPath.Substring(0, reportPath.IndexOf("&", StringComparison.Ordinal));
                        reportPath = string.Format("{0}://{1}/reportserver?{2}", urlObj.Scheme, urlObj.Authority, FileHelper.TrimSlash(reportPath));
                    }
                    else
                    {
                        // A native URL without forcerunning= still yields a service URL and true,
                        // but an empty report path.
                        reportPath = "";
                    }

                    var secondSeg = urlObj.Segments[1];

                    // Segments keep their trailing slash, hence "_vti_bin/"; the match ignores
                    // case.
                    if (secondSeg.ToLowerInvariant().Equals("_vti_bin/"))
                        secondSeg += FileHelper.TrimSlash(urlObj.Segments[2]);
                    else
                        secondSeg = "";

                    if (isReportServer || !string.IsNullOrEmpty(secondSeg))
                    {
                        serviceUrl = string.Format("{0}://{1}/_vti_bin/reportserver{2}", urlObj.Scheme, urlObj.Authority, secondSeg);
                    }
                    else
                    {
                        serviceUrl = string.Format("{0}://{1}/reportserver", urlObj.Scheme, urlObj.Authority);
                    }
                    return true;
                }
            }
            else if (isNative == false) //Maybe native custom
            {
                if (lowerUrl.Contains(".aspx?"))
                {
                    var rsParaPos = chkRsPath.IndexOf(".aspx?", StringComparison.Ordinal);
                    // This searches the query, not the whole URL. A match past index 0 drops the
                    // text up to and including .aspx?, but a match at index 0 leaves it uncut,
                    // unlike the forcerunning= branch.
                    if (rsParaPos > 0) reportPath = reportPath.Substring(rsParaPos + ".aspx?".Length);
                    if (reportPath.Contains("&")) reportPath = reportPath.Substring(0, reportPath.IndexOf("&", StringComparison.Ordinal));

                    serviceUrl = string.Format("{0}://{1}/reportserver", urlObj.Scheme, urlObj.Authority);

                    return true;
                }
            }

            // Earlier lines set serviceUrl to the whole url and reportPath to the query, so both
            // are cleared to keep a false result free of partial values.
            serviceUrl = "";
            reportPath = "";

            return false;

        }

        /// <summary>
        /// Builds the CREATE TABLE script, optionally preceded by a DROP of an existing table and
        /// followed by commented-out sample inserts. All parts are joined before any placeholder is
        /// replaced, so the drop and the samples get the same table, schema, folder and URL as the
        /// CREATE. tblName, dbName and schemaName are replaced only when non-empty; otherwise their
        /// literal words remain.
        /// </summary>
        public static string GetSsrsConfigScript(string dbName = null, string schemaName = null, string tblName = null, bool addDropTable = false, bool createSampleRows = true, string reportServerUrl = "http://localhost/reportserver", SsrsServiceVersion version = SsrsServiceVersion.ReportService2010, string exportFolder = @"c:\ssis", int enabled = 0)
        {
            string retScript = @"
/*
[GroupName]  =  Report group name between 1 to 100 characters.  It is used for grouping similar reports and all associated settings in this row will apply to all reports in that group
[ReportType] = Native OR Rest
[ReportServiceUrl] = Report service endpoint URL
[ReportPath] = Report path example: /DeveloperMonthlyCodingReport
[ExportType] = PDF/EXCEL/RPL/TIFF/CSV/HTML4.0/MHTML/WORD/XML - File extension will also be Same like this unless defined as [ExportPath] [AddFileSuffix] and [ExportFileSuffix] columns
[Parameters] = CSV Format : "";Param1;;Param2;;Param3;NonRequired multi select items where param properties are:  ParaAttrSap=';' ParaLineSap='|' ParaValSap=','
[Datasets] = Dataset names to export see details on page : http://blog.example/2008/02/ssrs-exporting-report-data-as-csv.html
[DatasetConnectionStrings] = DatasetName;NewConnectionString; See details on page : http://blog.example/2008/02/ssrs-exporting-report-data-as-csv.html
[ExportPath] = If present then used as base directory value where file will be exported instead of configuration value defined in config file. (Example: c:\reports\))
[ExportFileSuffix] = Same as <Add File Suffix =""Yes"" Text=""_{0:yyyyMMddhhmmss}"">. 
{{ReportPath}} = Report Path
{{ReportName}} = Report Name
{{ReportParameters}} = Report Parameters
{{ReportDate}} = Date When Report Is Generated
{{NumPages}} = Calculated based on export type {{NumPages}} OR {{TotalPages}}

(Example : ""_{{ReportName}}_{{ReportDate}}"" wiull convert to ""_SalesDailyReport_2010_10_02_12_00.xls"")
[EmailFrom] = MyFrom@domain.example
[EmailTo] = To1@domain.example;To2@domain.example
[EmailCc] = Cc@domain.example
[EmailBcc] = Bcc@domain.example
[EmailSubject] = Report Generated : {{ReportName}}
[EmailIsHtml = true/1 or false/0
[EmailBodyText] = Please check the attached report.
Report Name: {{ReportPath}}
Parameters: {{ReportParameters}}
Execution Date: {{ReportDate}}
[EmailAttachmentFile] = test.pdf
[LastExportStartDate] = Last Export task start time.
[LastExportEndDate] = Last Export task end time.
[LastStatus] = OK or NOT OK
[LastMessage] =  Last Error message if any
[ContinueOnError] = Continue with next record if there is error.true or false

*/
        
CREATE TABLE schemaName.tblName(

	[Id] [int] IDENTITY(1,1) NOT NULL,
	[GroupName] [varchar](100) NULL,
	[ReportType] [varchar](20) NULL DEFAULT ('Native'),
	[ReportServiceUrl] [varchar](250) NULL DEFAULT ('http://localhost/reportserver'),
	[ReportPath] [varchar](250) NULL,
	[ExportType] [varchar](20) NULL DEFAULT ('PDF'),
	[Parameters] [varchar](max) NULL,
	[ExportAsFile] [bit] NOT NULL DEFAULT ((1)),
	[ExportAsEmail] [bit] NOT NULL DEFAULT ((0)),
	[Datasets] [varchar](max) NULL,
	[DatasetConnectionStrings] [varchar](max) NULL,
	[DatasetQueries] [varchar](max) NULL,
	[ExportPath] [varchar](250) NULL,
	[AddFileSuffix] [bit] NOT NULL DEFAULT ((0)),
	[ExportFileSuffix] [varchar](250) NULL,
	[Description] [varchar](250) NULL,
	[EmailFrom] [varchar](200) NULL,
	[EmailTo] [varchar](500) NULL,
	[EmailCc] [varchar](500) NULL,
	[EmailBcc] [varchar](500) NULL,
	[EmailSubject] [varchar](250) NULL,
	[EmailIsHtml] [bit] NOT NULL DEFAULT ((1)),
	[EmailBodyText] [varchar](max) NULL,
	[EmailAttachmentFile] [varchar](500) NULL,
	[LastExportStartDate] [datetime] NULL,
	[LastExportEndDate] [datetime] NULL,
	[LastStatus] [varchar](5) NULL DEFAULT ('NOT OK'),
	[LastMessage] [varchar](max) NULL,
	[IsEnabled] [bit] NOT NULL DEFAULT (({7})),
	[ContinueOnError] [bit] NOT NULL DEFAULT ((0))
) ON [PRIMARY] 

/*
[ReportType] Rest only: Following is e.g. string for native XML based SSRS REST API. Other popular options are HTML4.0 and PDF or EXCEL
{RestExportType}
rs:DeviceInfo=*/
";

            if (addDropTable)
                retScript = @"IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[schemaName].[tblName]') AND type in (N'U'))
DROP TABLE [schemaName].[tblName]
" + retScript;

            string deviceInfoPrefix = "rs:DeviceInfo=";
            string restExportType = "";
            // For ReportService2005 the device-info prefix becomes
            // rs:Command=Render&rc:DeviceInfo= and the trailing REST example gets XML. For other
            // versions the prefix stays as it is and {RestExportType} becomes empty.
            if (version == SsrsServiceVersion.ReportService2005)
            {
                deviceInfoPrefix = "rs:Command=Render&rc:DeviceInfo=";
                restExportType = "XML";
            }

            if (createSampleRows)
                retScript += @"
--/* --Sample Data Remove block comments
insert schemaName.tblName(ReportPath,ExportType,ExportPath,GroupName,Parameters,ExportFileSuffix) 
values
('/Monthly_GP_Web',
'PDF',
'c:\ssis\Webs_Download','WEEKLY REPORTS',
';B_Year;{default};B_DateType;Day;B_Month;{default};Web_Site_ID;{default};Segment_By;Content+Segment',
'_{{ReportName}}_{{ReportDate}}'),
('/Monthly_GP_Web',
'EXCEL', 
'c:\ssis\Webs_Download','WEEKLY REPORTS',
';B_Year;{default};B_DateType;Day;B_Month;{default};Web_Site_ID;{default};Segment_By;Content+Segment',
'_{{ReportName}}_{{ReportDate}}'),
('/Monthly_GP_Web',
'PDF',
'c:\ssis\Webs_Download',
'WEEKLY REPORTS',
'Year;{default};DateType;Day;Month;{default};Web_Site_ID;{{WebSiteID}};Segment_By;Content',
'_{{ReportName}}_{web_site_cd}_{{ReportDate}}') 
*/";

            // The replacements run in order over the whole text, comments included. The default
            // reportServerUrl equals the search text, so this step changes nothing unless another
            // URL is passed.
            retScript = retScript.Replace("http://localhost/reportserver", reportServerUrl);
            retScript = retScript.Replace("rs:DeviceInfo=", deviceInfoPrefix);
            retScript = retScript.Replace(@"c:\ssis", exportFolder);
            retScript = retScript.Replace("{RestExportType}", restExportType);
            // Sets the IsEnabled column default; enabled = 1 turns DEFAULT (({7})) into DEFAULT
            // ((1)).
            retScript = retScript.Replace("{7}", enabled.ToString());
            if (!string.IsNullOrEmpty(tblName))
                retScript = retScript.Replace("tblName", tblName);
            if (!string.IsNullOrEmpty(dbName))
                retScript = retScript.Replace("dbName", dbName);
            if (!string.IsNullOrEmpty(schemaName))
                retScript = retScript.Replace("schemaName", schemaName);

            return retScript;
        }

        /// <summary>
        /// Never returns normally. A WebException whose response is HTTP 401 is wrapped with a
        /// message and kept as the inner exception, and an InvalidOperationException becomes a
        /// NotSupportedException. Anything else is rethrown, including WebExceptions with no
        /// response or another status. Both services' Test methods send their failures here, so
        /// Test fails exactly when its probe call fails.
        /// </summary>
        public static void HandleSsrsException(Exception ex)
        {
            if (ex is WebException)
            {
                var we = (HttpWebResponse)((WebException)ex).Response;
                if (we != null)
                {
                    if (we.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        throw new Exception("Access Denied : 401 - Unauthorized. This error can occur when report has a data source with expression which needs prompting for parameters at runtime and password is not stored.", ex);
                    }
                }

            }
            else if (ex is InvalidOperationException)
            {
                throw new System.NotSupportedException();
            }

            throw ex;

        }

        /// <summary>
        /// Return string of parameters seperated with paraLineSap and attributes seperated by paraAttrSap
        /// Example : Param1;MultiValue;Val1[,Val2]|Param2;MultiValue;Val1[,Val2]
        /// </summary>
        public static string GetParametersAsCSV(DataTable parameterDt, char paraAttrSap, char paraLineSap)
        {
            // Writes each row as name, attribute separator, multi-value flag, attribute separator,
            // value, line separator. With ';' and '|', rows (Year, False, 2020) and (Region, True,
            // N,S) give Year;False;2020|Region;True;N,S. A null table or one with no rows gives
            // "".
            if (parameterDt == null) return string.Empty;
            string retVal = string.Empty;
            foreach (DataRow dr in parameterDt.Rows)
            {
                string strParaItem = string.Format("{0}{1}{2}{1}{3}{4}", dr[COL_ParaName].ToString(), paraAttrSap.ToString(), dr[COL_ParaMultiValue].ToString(),
                    dr[COL_ParaValue].ToString(), paraLineSap.ToString());
                retVal += strParaItem;
            }
            // TrimEnd strips every trailing paraLineSap, so a last value that itself ends in that
            // character loses it as well.
            return retVal.TrimEnd(paraLineSap);
        }

        /// <summary>
        /// Return datatable by parsing parameters form CSV Text
        /// </summary>
        /// <param name="parametersInCSVFormat">Example : Param1;MultiValue;Val1[,Val2]|Param2;MultiValue;Val1[,Val2]</param>
        public static DataTable GetParameterDataTableFromCSV(string parametersInCSVFormat, char paraAttrSap, char paraLineSap)
        {
            DataTable paraDt = CreateParameterDataTable();
            // Null or empty text gives the empty three-column table, never null.
            if (string.IsNullOrEmpty(parametersInCSVFormat)) return paraDt;

            foreach (string para in parametersInCSVFormat.Split(paraLineSap))
            {
                string[] paraArr = para.Split(paraAttrSap);
                // Parts with fewer than three fields are skipped, and fields after the third are
                // ignored, so several values must sit inside the third field. Example:
                // Year;False;2020|bad|Region;True;N,S gives two rows and drops bad.
                if (paraArr.Count() >= 3)
                {
                    DataRow dr = paraDt.NewRow();
                    dr[COL_ParaName] = paraArr[0];
                    dr[COL_ParaMultiValue] = paraArr[1];
                    dr[COL_ParaValue] = paraArr[2];
                    paraDt.Rows.Add(dr);
                }
            }
            return paraDt;
        }


        public static DataTable ConvertParaListToDataTable(List<SSRSReportParameter> paraList)
        {

            // Adds one row per parameter, in list order. The flag goes into a string column, so it
            // is stored as the text True or False, the form the CSV writer emits. A null list
            // throws at the foreach.
            DataTable retdt = CreateParameterDataTable();

            foreach (SSRSReportParameter sr in paraList)
            {
                DataRow dr = retdt.NewRow();
                dr[COL_ParaName] = sr.Name;
                dr[COL_ParaValue] = sr.Value;
                dr[COL_ParaMultiValue] = sr.MultiValue;
                retdt.Rows.Add(dr);
            }
            return retdt;
        }


        public static DataTable CreateParameterDataTable()
        {
            // The columns are added by name only, so each is a string column and any value put
            // into it is stored as text.
            DataTable paraDt = new DataTable();
            paraDt.Columns.Add(COL_ParaName);
            paraDt.Columns.Add(COL_ParaValue);
            paraDt.Columns.Add(COL_ParaMultiValue);
            return paraDt;
        }
    }
}
