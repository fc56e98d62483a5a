/*
 * Exports data to an Excel workbook as an SSIS control-flow task, adding Excel-specific options on
 * top of a shared export base class. Most properties have no backing field in this class: they
 * forward to the _gen settings object, or to Gen, while the template path and the template
 * relations use fields declared in the base. SetDefaults fixes the output format to Excel.
 * Validate adds Excel rules on top of the base checks, and Execute runs PreExecute, then
 * PerformAction, and calls Release whether or not the export fails. The IExportFileTask members
 * return fixed values for this task.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Common.Options;
using TelriTor.Common.Ssis;
using TelriTor.Office.Excel;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Task.ExcelExportTask
{
    /// <summary>
    /// Registers the class with the SSIS runtime as a task; UITypeName is the assembly-qualified
    /// editor type the designer loads, so moving or renaming that editor requires changing this
    /// string.
    /// </summary>
    [DtsTask(
       DisplayName = "ZS Export Excel Task",
       TaskContact = "Export Excel Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support",
       IconResource = "TelriTor.PowerPack.Resources.Task.ExcelExportTask.ico",
       TaskType = "DTS110",
       UITypeName = "TelriTor.PowerPack.Task.ExcelExportTask.ExcelExportTaskUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [Guid("9EAE3FFC-6C10-4285-85B8-DA434DC776AE")]
    public class ExcelExportTask : ExportTaskPrintBase , IExportFileTask
    {
        bool isValidationRun = true;
        public ExcelExportTask()
            : base(TaskConstants.ExportExcelFileTaskName, TaskConstants.ExportExcelFileTaskUID)
        {

            // Every new instance passes through SetDefaults, so it starts with Gen.Format set to
            // Excel.
            SetDefaults();
        }

        #region Ssis Design Time Properties...

        [Category("Settings")]
        [TaskProperty]
        [Description("Excel report template file path")]
        public string ExcelReportTemplatePath
        {
            // Backed by a base-class field. Validate checks it only when ExcelUseReportTemplate is
            // true, and then it must be non-empty and its placeholders must be valid.
            get { return _excelReportTemplatePath; }
            set { _excelReportTemplatePath = value; }
        }

        [Category("Settings")]
        [TaskProperty]
        [Description("Relationships for master-child datasets in Excel Report template. Use this option to define related datasets for Master-Child bands in Template. Example : cust.CustomerId=ord.CustomerId. For multiple tables you can do semi-colon separated key-value pairs (parentTbl1.IdCol=childTbl1.IdCol;parentTbl2.IdCol=childTbl2.IdCol;). This option is ignored if ExcelUseReportTemplate=false")]
        public string ExcelReportTemplateRelations
        {
            // Validate checks only the placeholders in this value, and only when
            // ExcelUseReportTemplate is true; it never checks the pair syntax.
            get { return _excelReportTemplateRelations; }
            set { _excelReportTemplateRelations = value; }
        }

        [Category("Settings")]
        [TaskProperty]
        [Description("Output excel file using report template approach (formatting, expressions, datasets). See this link for more information https://telritor.com/links/?url=https://telritor.com/blog/create-excel-report-in-ssis-using-template/")]
        public bool ExcelUseReportTemplate
        {
            // Turning this on adds the template checks in Validate: the template path becomes
            // required, and placeholders are checked in both template properties.
            get { return _gen.ExcelUseReportTemplate; }
            set { _gen.ExcelUseReportTemplate = value; }
        }

        [Category("Settings")]
        [TaskProperty]
        [Description("Sheet name of excel workbook where you want to export data")]
        public string ExcelSheetName
        {
            get { return _gen.ExcelSheetName; }
            set { _gen.ExcelSheetName = value; }
        }

        [Category("Settings")]
        [TaskProperty]
        [Description("Set this option to true if you want to save multiple datasets on tabs rather than split in files. Example if you want to save all tables with _stg% on tabs then set table name as _stg% and set this option to true. It will create one tab for each table.")]
        public bool ExcelAlwaysSaveOnTabs
        {
            get { return _gen.ExcelAlwaysSaveOnTabs; }
            set { _gen.ExcelAlwaysSaveOnTabs = value; }
        }

        [Category("Settings")]
        [TaskProperty]
        [Description("Excel cell location from where you want start writing data. (e.g. If you wish to export data at 3rd row of 2nd column then use B3). Default is A1 means first row first column")]
        public string ExcelOffset
        {
            // The public name ExcelOffset maps to the ExcelStartLocation setting, so code that
            // reads _gen directly must use the name ExcelStartLocation.
            get { return _gen.ExcelStartLocation; }
            set { _gen.ExcelStartLocation = value; }
        }

        [Category("Settings")]
        [TaskProperty]
        [Description("Set this option to true if your value may be formula. When this option is true then any Value starting with = sign will be treated as Formula (e.g. =A1+C1)")]
        public bool TreatValueAsFormula
        {
            get { return _gen.TreatValueAsFormula; }
            set { _gen.TreatValueAsFormula = value; }
        }

        [Category("Settings")]
        [TaskProperty]
        [Description("Range you want to clear before writing data (Example: A1:M25). This is helpful when you writing data on existing Sheet and you want to make sure no previous content left in specified area before writing. Sheet is cleared before write in two case either RangeToClearBeforeWrite is supplied --OR-- ClearTargetSheet is set and Append=false. When Target SheetName is not supplied then these both options are ignored.")]
        public string ExcelRangeToClearBeforeWrite
        {
            // Only stores the range text in _gen; this class neither parses nor validates it.
            get { return _gen.ExcelRangeToClearBeforeWrite; }
            set { _gen.ExcelRangeToClearBeforeWrite = value; }
        }

        [Category("Settings")]
        [TaskProperty]
        [Description("When this option is true it clears all used cells in the target sheet before writing any data. When this option is true you must supply Target SheetName you like to clear. Sheet is cleared before write in two case either RangeToClearBeforeWrite is supplied --OR-- ClearTargetSheet is set and Append=false. When Target SheetName is not supplied then these both options are ignored.")]
        public bool ExcelClearTargetSheetBeforeWrite
        {
            // Only stores the flag in _gen; this class does not check that a sheet name is
            // supplied alongside it.
            get { return _gen.ExcelClearTargetSheetBeforeWrite; }
            set { _gen.ExcelClearTargetSheetBeforeWrite = value; }
        }

        [Category("Settings")]
        [TaskProperty]
        [Description("Preserve target cell format when clear target sheet option is turned on.")]
        public bool ExcelPreserveTargetFormat
        {
            get { return _gen.ExcelPreserveTargetFormat; }
            set { _gen.ExcelPreserveTargetFormat = value; }
        }
        [Category("Settings")]
        [TaskProperty]
        [Description("Custom display format for date value where time part is missing. Keep blank to use default format (e.g. yyyy-MM-dd). You can use any valid Standard or custom format specifiers. For standard Date Format use short letters (e.g. d, D, f, F, g, G...) listed here https://learn.microsoft.com/en-us/dotnet/standard/base-types/standard-date-and-time-format-strings. For custom Format specifiers (e.g. yyyy-MM-dd) use any valid values (e.g. d,dd,M,MM,MMM,MMMM,yy,yyyy,H,HH,h,hh,m,mm,s,ss,f,ff,fff,K,t,tt,T,TT,z,zzz...) from here https://learn.microsoft.com/en-us/dotnet/standard/base-types/custom-date-and-time-format-strings")]
        public string DateFormatWithoutTime
        {
            // Unlike its neighbours this goes through Gen rather than _gen, and the setting keeps
            // the general name DateFormat even though the property describes dates without a time
            // part.
            get { return Gen.DateFormat; }
            set { Gen.DateFormat = value;
            }
        }

        [Category("Settings")]
        [TaskProperty]
        [Description("File version for excel. Default value is 2007 (e.g. xlsx format of Excel 2007) which supports more than 65000 rows and many new features. If you need backward compatibility for some reason then use 2003 format. Valid options are 2003, 2007, 2010 or 2013")]
        public ExcelVersion ExcelVersion
        {
            // No field backs this property: the version is read from _gen and written back into it
            // by the ExcelDataWriter helpers, so the mapping between ExcelVersion values and _gen
            // settings lives there.
            get { return ExcelDataWriter.GetExcelVersion(_gen); }
            set { ExcelDataWriter.SetExcelVersion(value, _gen); }
        }


        [Category("Security")]
        [TaskProperty]
        [PasswordPropertyText(true)]
        [Description("Sets the password for open excel file action. So any time user open the file it will prompt for password.")]
        public string ExcelOpenPassword
        {
            // PasswordPropertyText only masks the value in property grids; the plain string is
            // still stored in _gen.
            get { return _gen.ExcelOpenPassword; }
            set { _gen.ExcelOpenPassword = value; }
        }


        [Category("Security")]
        [TaskProperty]
        [PasswordPropertyText(true)]
        [Description("Sets the password for edit excel file action. So any time user tries to save the file it will prompt for password.")]
        public string ExcelModifyPassword
        {
            // Masked in property grids like the open password; the plain string is still stored in
            // _gen.
            get { return _gen.ExcelModifyPassword; }
            set { _gen.ExcelModifyPassword = value; }
        }

        [Category("Settings")]
        [TaskProperty]
        [Description("When Groupby option specified along with this option then data is split on tabs rather than separate file for each group. e.g. if you set Groupby=> [Country] along with SplitOnTab then you will see tab for each country in excel workbook.")]
        public bool SplitOnTab
        {
            // Only stores the flag in _gen; the grouping and per-tab split it controls are not
            // performed in this class.
            get { return _gen.SplitOnTab; }
            set { _gen.SplitOnTab = value; }
        }

        #endregion


        #region DtsTask Interface implementation

        protected sealed override void SetDefaults()
        {
            base.SetDefaults();
            // The base defaults run first, so Excel replaces whatever format the base sets; the
            // constructor calls this method, which is why it is sealed.
            Gen.Format = FileFormat.Excel;
        }

        public override DTSExecResult Validate(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log)
        {
            // cancel stays true only while every check passes. Each failing check sets it false
            // without stopping, so all errors are fired before Failure is returned.
            bool cancel = true;

            if (base.Validate(connections, varDispenser, events, log) == DTSExecResult.Failure)
                cancel = false;

            try
            {
                // The target location cannot come from a variable for this task, whatever the base
                // validation accepted.
                if (TargetAccessMode == ValueAccessMode.Variable)
                {
                    FireError("Excel File Task Error: Access mode can not be variable.");
                    cancel = false;
                }


                // Template rules apply only in template mode, so without it an empty template path
                // passes validation.
                if (ExcelUseReportTemplate)
                {
                    if (!ValidateForIsNullOrEmpty(this.ExcelReportTemplatePath, "ExcelReportTemplatePath", ""))
                        cancel = false;

                    if (!ValidatePlaceHolders(this.ExcelReportTemplatePath, "ExcelReportTemplatePath", false))
                        cancel = false;

                    if (!ValidatePlaceHolders(this.ExcelReportTemplateRelations, "ExcelReportTemplateRelations", false))
                        cancel = false;
                }
            }
            catch (System.Exception ex)
            {
                // An exception thrown during validation becomes an error event and a Failure
                // result instead of propagating to the runtime.
                FireError(ex.Message);
                cancel = false;
            }

            if (!cancel)
                return DTSExecResult.Failure;

            return DTSExecResult.Success;
        }


        public override void InitializeTask(Connections connections, VariableDispenser varDispenser, IDTSInfoEvents events, IDTSLogging log, EventInfos eventInfos, LogEntryInfos logEntryInfos, ObjectReferenceTracker refTracker)
        {
            base.InitializeTask(connections, varDispenser, events, log, eventInfos, logEntryInfos, refTracker);
            logEntryInfos.Add(TaskConstants.ExportExcelFileTaskName, TaskConstants.ExportExcelFileTaskDescription, DTSLogEntryFrequency.Occasional);
        }

        public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, object transaction)
        {
            DTSExecResult baseResult = base.Execute(connections, varDispenser, events, log, transaction);
            // base.Execute and CheckLicenseDts run before the try block, so the catch below does
            // not turn an exception from them into a Failure result.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.Module_FileProcessingIO, LicenseType.Module_Office, LicenseType.Module_OleDB, TaskConstants.ExportTaskLicenseType), LicenseType.None, false);

            isValidationRun = true;

            try
            {
                // PerformAction runs only after PreExecute has received this call's connections,
                // variables, events and log.
                PreExecute(connections, varDispenser, events, log);
                PerformAction();
                return DTSExecResult.Success;
            }
            catch (System.Exception ex)
            {
                // Only the exception message is reported, together with a fixed numeric error
                // code, and the task returns Failure.
                FireErrorWithArgs(-1073548540, ex.Message);
                return DTSExecResult.Failure;
            }
            finally
            {
                // Runs on both the success path and the failure path.
                Release();
            }
        }
        #endregion

        /// <summary>
        /// Fixed answers for IExportFileTask: this is always a task, reports no map support, and
        /// its FileFormat is always Excel, matching the Gen.Format value set in SetDefaults.
        /// </summary>
        public bool IsTask => true;

        public bool HasMapSupport => false;

        public FileFormat FileFormat => FileFormat.Excel;
    }
}
