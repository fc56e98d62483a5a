/*
 * Exports data to an Excel workbook as an SSIS control-flow task built on ExportTaskPrintBase.
 * Most Excel settings are properties that read and write straight through to the inherited _gen
 * object, so this class keeps its own state only for the report template path and relations.
 * Validate adds Excel-specific checks on top of the base validation. Execute runs the license
 * check, then PreExecute and PerformAction, and calls Release in a finally block. When
 * ExcelUseReportTemplate is true, the template path and the relations must also pass placeholder
 * validation.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common.Data;
using TelriTor.PowerPack.Common;
using TelriTor.Common;
using TelriTor.Common.Ssis;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Office.Excel;

namespace TelriTor.PowerPack.Task.ExcelExportTask
{
    [Guid("9EAE3FFC-6C10-4285-85B8-DA434DC776AE")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Microsoft.SqlServer.Dts.Runtime.DtsTask(
    DisplayName = "ZS Export Excel Task",
    IconResource = "TelriTor.PowerPack.Resources.Task.ExcelExportTask.ico",
    TaskContact = "Export Excel Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support",
    TaskType = "DTS150",
    UITypeName = "TelriTor.PowerPack.Task.ExcelExportTask.ExcelExportTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502"
)]
    public class ExcelExportTask : ExportTaskPrintBase, IExportFileTask
    {
        private bool _continueRun = true;

        /// <summary>
        /// Constructor for ExcelExportTask. It calls SetDefaults() and defines ResourcesNamespace & DocResourcesNamespace properties. 
        /// So default properties are set when dragged on designer surface.
        /// </summary>
        public ExcelExportTask()
            : base("PowerPack.Task.ExcelExportTask", "PowerPack.Task.ExcelExportTask.Doc")
        {
            SetDefaults();
        }

        /// <summary>
        /// Kept in _excelReportTemplatePath rather than on _gen. Validate requires it to be
        /// non-empty, with valid placeholders, but only while ExcelUseReportTemplate is true;
        /// otherwise its value is never checked here.
        /// </summary>
        [Category("Settings"), TaskProperty, Description("Excel report template file path")]
        public string ExcelReportTemplatePath
        {
            get { return _excelReportTemplatePath; }
            set { _excelReportTemplatePath = value; }
        }

        /// <summary>
        /// In the format given in the description,
        /// "cust.CustomerId=ord.CustomerId;inv.OrderId=line.OrderId" holds two parent-child pairs
        /// separated by a semicolon. Validate checks only its placeholders, passing an extra false
        /// argument, and only when a template is used.
        /// </summary>
        [Category("Settings"), TaskProperty, Description("Relationships for master-child datasets in Excel Report template. Use this option to define related datasets for Master-Child bands in Template. Example : cust.CustomerId=ord.CustomerId. For multiple tables you can do semi-colon separated key-value pairs (parentTbl1.IdCol=childTbl1.IdCol;parentTbl2.IdCol=childTbl2.IdCol;). This option is ignored if ExcelUseReportTemplate=false")]
        public string ExcelReportTemplateRelations
        {
            get { return _excelReportTemplateRelations; }
            set { _excelReportTemplateRelations = value; }
        }


        /// <summary>
        /// Turning this on activates the template branch of Validate; the flag itself is stored on
        /// _gen, not in this class.
        /// </summary>
        [Category("Settings"), TaskProperty, Description("Output excel file using report template approach (formatting, expressions, datasets). See this link for more information https://telritor.com/links/?url=https://telritor.com/blog/create-excel-report-in-ssis-using-template/")]
        public bool ExcelUseReportTemplate
        {
            get { return _gen.ExcelUseReportTemplate; }
            set { _gen.ExcelUseReportTemplate = value; }
        }

        /// <summary>
        /// Like the other settings backed by _gen, nothing in this class reads it after it is set;
        /// it reaches the export only through the _gen object.
        /// </summary>
        [Category("Settings"), TaskProperty, Description("Sheet name of excel workbook where you want to export data")]
        public string ExcelSheetName
        {
            get { return _gen.ExcelSheetName; }
            set { _gen.ExcelSheetName = value; }
        }

        [Category("Settings"), TaskProperty,
         Description("Set this option to true if you want to save multiple datasets on tabs rather than split in files. Example if you want to save all tables with _stg% on tabs then set table name as _stg% and set this option to true. It will create one tab for each table.")]
        public bool ExcelAlwaysSaveOnTabs
        {
            get { return _gen.ExcelAlwaysSaveOnTabs; }
            set { _gen.ExcelAlwaysSaveOnTabs = value; }
        }

        /// <summary>
        /// Maps to _gen.ExcelStartLocation under a different name. Example: "B3" starts the data at
        /// row 3 of column 2, and A1 means the first cell.
        /// </summary>
        [Category("Settings"), TaskProperty,
         Description("Excel cell location from where you want start writing data. (e.g. If you wish to export data at 3rd row of 2nd column then use B3). Default is A1 means first row first column")
        ]
        public string ExcelOffset
        {
            get { return _gen.ExcelStartLocation; }
            set { _gen.ExcelStartLocation = value; }
        }

        [Category("Settings"), TaskProperty,
         Description("Set this option to true if your value may be formula. When this option is true then any Value starting with = sign will be treated as Formula (e.g. =A1+C1)")]
        public bool TreatValueAsFormula
        {
            get { return _gen.TreatValueAsFormula; }
            set { _gen.TreatValueAsFormula = value; }
        }


        [Category("Settings"), TaskProperty,
         Description(
             "Range you want to clear before writing data (Example: A1:M25). This is helpful when you writing data on existing Sheet and you want to make sure no previous content left in specified area before writing. Sheet is cleared before write in two case either RangeToClearBeforeWrite is supplied --OR-- ClearTargetSheet is set and Append=false. When Target SheetName is not supplied then these both options are ignored."
             )]
        public string ExcelRangeToClearBeforeWrite
        {
            get { return _gen.ExcelRangeToClearBeforeWrite; }
            set { _gen.ExcelRangeToClearBeforeWrite = value; }
        }

        [Category("Settings"), TaskProperty,
         Description(
             "When this option is true it clears all used cells in the target sheet before writing any data. When this option is true you must supply Target SheetName you like to clear. Sheet is cleared before write in two case either RangeToClearBeforeWrite is supplied --OR-- ClearTargetSheet is set and Append=false. When Target SheetName is not supplied then these both options are ignored."
             )]
        public bool ExcelClearTargetSheetBeforeWrite
        {
            get { return _gen.ExcelClearTargetSheetBeforeWrite; }
            set { _gen.ExcelClearTargetSheetBeforeWrite = value; }
        }

        [Category("Settings"), TaskProperty,
         Description("Preserve target cell format when clear target sheet option is turned on.")]
        public bool ExcelPreserveTargetFormat
        {
            get { return _gen.ExcelPreserveTargetFormat; }
            set { _gen.ExcelPreserveTargetFormat = value; }
        }


        /// <summary>
        /// Unlike its neighbours, this property goes through the Gen property rather than the _gen
        /// field, and it is stored under the shorter name DateFormat.
        /// </summary>
        [Category("Settings"), TaskProperty,
         Description(
             "Custom display format for date value where time part is missing. Keep blank to use default format (e.g. yyyy-MM-dd). You can use any valid Standard or custom format specifiers. For standard Date Format use short letters (e.g. d, D, f, F, g, G...) listed here https://learn.microsoft.com/en-us/dotnet/standard/base-types/standard-date-and-time-format-strings. For custom Format specifiers (e.g. yyyy-MM-dd) use any valid values (e.g. d,dd,M,MM,MMM,MMMM,yy,yyyy,H,HH,h,hh,m,mm,s,ss,f,ff,fff,K,t,tt,T,TT,z,zzz...) from here https://learn.microsoft.com/en-us/dotnet/standard/base-types/custom-date-and-time-format-strings")]
        public string DateFormatWithoutTime
        {
            get { return Gen.DateFormat; }
            set { Gen.DateFormat = value; }
        }


        /// <summary>
        /// Has no field of its own: the getter derives the version from _gen through
        /// ExcelDataWriter.GetExcelVersion, and the setter writes it back with SetExcelVersion, so
        /// the value read back depends on how that helper maps the stored settings.
        /// </summary>
        [Category("Settings"), TaskProperty,
         Description(
             "File version for excel. Default value is 2007 (e.g. xlsx format of Excel 2007) which supports more than 65000 rows and many new features. If you need backward compatibility for some reason then use 2003 format. Valid options are 2003, 2007, 2010 or 2013")]
        public ExcelVersion ExcelVersion
        {
            get { return ExcelDataWriter.GetExcelVersion(_gen); }
            set { ExcelDataWriter.SetExcelVersion(value, _gen); }
        }

        /// <summary>
        /// Both passwords are held on _gen as ordinary strings; PasswordPropertyText only masks
        /// them when they are shown in a property grid.
        /// </summary>
        [Category("Security")]
        [Description("Sets the password for open excel file action. So any time user open the file it will prompt for password.")]
        [PasswordPropertyText]
        [TaskProperty]
        public string ExcelOpenPassword
        {
            get { return _gen.ExcelOpenPassword; }
            set { _gen.ExcelOpenPassword = value; }
        }

        [Category("Security")]
        [Description("Sets the password for edit excel file action. So any time user tries to save the file it will prompt for password.")]
        [PasswordPropertyText]
        [TaskProperty]
        public string ExcelModifyPassword
        {
            get { return _gen.ExcelModifyPassword; }
            set { _gen.ExcelModifyPassword = value; }
        }

        [Category("Settings"), TaskProperty,
         Description("When Groupby option specified along with this option then data is split on tabs rather than separate file for each group. e.g. if you set Groupby=> [Country] along with SplitOnTab then you will see tab for each country in excel workbook.")]
        public bool SplitOnTab
        {
            get { return _gen.SplitOnTab; }
            set { _gen.SplitOnTab = value; }
        }

        /// <summary>
        /// Set default properties.
        /// </summary>
        protected sealed override void SetDefaults()
        {
            base.SetDefaults();
            // Base defaults run first, and then the shared output format is set to Excel, so a new
            // instance of this task starts in Excel mode whatever format the base chose.
            Gen.Format = FileFormat.Excel; //Excel
        }

        public override DTSExecResult Validate(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log)
        {
            // As in the base validation, cancel means success: it starts true, and each failed
            // check sets it false without stopping the later checks.
            bool cancel = true;

            if (base.Validate(connections, varDispenser, events, log) == DTSExecResult.Failure) cancel = false;

            try
            {
                // A variable-based target is rejected at validation time, so a package using that
                // mode fails validation even if every other setting is valid.
                if (TargetAccessMode == ValueAccessMode.Variable)
                {
                    FireError("Target Variable (TargetFileVariable) option is not yet supported. You may want to upvote TelriTor forum request (https://forum.telritor.com/index.php?p=/discussion/comment/7350/) to update PowerPack.");
                    cancel = false;
                }

                // All template checks are skipped when the template option is off, so an empty or
                // malformed template path or relations string does not fail validation then.
                if (ExcelUseReportTemplate == true) //When Using Template
                {
                    if (!ValidateForIsNullOrEmpty(this.ExcelReportTemplatePath, "ExcelReportTemplatePath"))
                        cancel = false;

                    //Check if placeholders valid otherwise give compile error in ssis (e.g {Clients! but no Clients dataset specified })
                    if (!ValidatePlaceHolders(ExcelReportTemplatePath, "ExcelReportTemplatePath"))
                        cancel = false;

                    // The relations string gets the same placeholder check as the path, but with
                    // an extra false argument and without the non-empty requirement, so an empty
                    // relations value is not rejected by the first check.
                    if(!ValidatePlaceHolders(ExcelReportTemplateRelations, "ExcelReportTemplateRelations",false))
                       cancel = false;    
                    
                }
            }
            catch (Exception ex)
            {
                // Exceptions thrown during the checks are reported by message only and turned into
                // Failure.
                FireError(ex.Message);
                cancel = false;
            }


            return cancel ? DTSExecResult.Success : DTSExecResult.Failure;
        }




        public override void InitializeTask(Connections connections, VariableDispenser varDispenser, IDTSInfoEvents events, IDTSLogging log, EventInfos eventInfos, LogEntryInfos logEntryInfos, ObjectReferenceTracker refTracker)
        {
            base.InitializeTask(connections, varDispenser, events, log, eventInfos, logEntryInfos, refTracker);
            logEntryInfos.Add("PowerPack.Task.ExcelExportTask", "Data Task for exporting data in Excel format", DTSLogEntryFrequency.Occasional);



        }

        public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, object transaction)
        {
            base.Execute(connections, varDispenser, events, log, transaction);
            // The license check receives the Excel task license types and groups gathered by
            // GetLicenseTypes. It runs before the try, so anything it throws is not converted to
            // Failure by the catch.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.ExcelExportTask, LicenseType.ExcelExportTaskPro, LicenseType.ExcelPack, LicenseGroups.OfficePack), LicenseType.None, false);

            _continueRun = true;

            try
            {
                // PreExecute has to finish preparing the inherited state before PerformAction runs
                // the export.
                PreExecute(connections, varDispenser, events, log);

                PerformAction();


                return DTSExecResult.Success;
            }
            catch (Exception ex)
            {
                // Only the message reaches the event, under a fixed error code, so the stack trace
                // and any inner exceptions are not passed to FireErrorWithArgs.
                FireErrorWithArgs(-1073548540, ex.Message); // execute error

                return DTSExecResult.Failure;
            }
            finally
            {
                // Release runs after success and after a caught failure alike.
                Release();
            }
        }


        #region IDataTask Members

        /// <summary>
        /// These members return fixed values: the object reports itself as a task, reports no map
        /// support, and reports FileFormat as Excel regardless of what Gen.Format holds at the
        /// time.
        /// </summary>
        public bool IsTask
        {
            get { return true; }
        }

        public bool HasMapSupport
        {
            get
            {
                return false;
            }
        }
        public FileFormat FileFormat
        {
            get { return FileFormat.Excel; }
        }

        #endregion
    }
}
