/*
 * Registers an SSIS task that exports data to an XML file, reusing the mapped-file export base
 * with the format fixed to XML. Its XML-specific settings are pass-throughs to the shared
 * generator object: declaration, standalone attribute, root and row element names, namespaces and
 * prefix. They take effect when the inherited PerformAction runs during Execute. Construction
 * applies the base defaults first, then turns on indentation and null-property suppression.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;
using TelriTor.Common.Xml;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Task.XmlExportTask
{
    /// <summary>
    /// The Guid and DtsTask attributes identify the task to SSIS, naming the designer UI type, task
    /// type and icon resource it uses.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("C885A542-C44E-468E-B4AE-4AAECDC5AC05")]
    [DtsTask(
        TaskContact = "Export XML Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support",
        DisplayName = "ZS Export XML Task",
        UITypeName = "TelriTor.PowerPack.Task.XmlExportTask.XmlExportTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        TaskType = "DTS150",
        IconResource = "TelriTor.PowerPack.Resources.Task.XmlExportTask.ico"
    )]
    public class XmlExportTask : ExportTaskMapFileBase, IExportFileTask
    {
        public XmlExportTask()
            : base("ZS Export XML Task", "TelriTor.PowerPack.Task.XmlExportTask.Xml.XmlExportTask", FileFormat.Xml)
        {
            // Runs after the base constructor has applied its defaults and set the format, so the
            // two values set here override anything set there.
            SetDefaults();
        }

        [TaskPropertyAttribute]
        [Category("Settings")]
        [Description("Controls weather you need to output XML declaration node (e.g. <?xml version=\"1.0\" ?>)")]
        public bool DoNotOutputXmlDeclaration { get { return _gen.DoNotOutputXmlDeclaration; } set { _gen.DoNotOutputXmlDeclaration = value; } }

        [Category("Settings")]
        [Description(
            "Standalone attribute for XML declaration (Leave blank to exclude this attribute). This attribute is usually used when you have DTD validation in XML which is not very common.")]
        [TaskPropertyAttribute]
        public string XmlStandalone { get { return _gen.XmlStandalone; } set { _gen.XmlStandalone = value; } }

        [Description("Document root node (First node after XML declaration)")]
        [Category("Settings")]
        [TaskPropertyAttribute]
        public string RootElementName { get { return _gen.XmlRootElement; } set { _gen.XmlRootElement = value; } }

        [Description("Row element name for each data row. This is not applicable if you use custom layout.")]
        [Category("Settings")]
        [TaskPropertyAttribute]
        public string RowElementName { get { return _gen.XmlRowElement; } set { _gen.XmlRowElement = value; } }

        /// <summary>
        /// Stored as one string on the generator; splitting the comma-separated prefix=url pairs
        /// happens there, not in this class.
        /// </summary>
        [Category("Settings")]
        [TaskPropertyAttribute]
        [Description(
            @"Prefix and namespaces you would like to use for your XML attributes/elements. You can enter multiple prefix and namespace url using key value pair (separated by comma). Example: ns1=http://abc.com/schema1,ns2=http://abc.com/schema2")]
        public string Namespaces { get { return _gen.XmlNameSpaces; } set { _gen.XmlNameSpaces = value; } }

        [Description(
            @"Prefix for Root element. If you don't use Custom Layout then this prefix will be applied to all elements. For example if you want to output element like <ns1:Root> then set prefix ns1 here.")]
        [TaskPropertyAttribute]
        [Category("Settings")]
        public string Prefix { get { return _gen.XmlPrefix; } set { _gen.XmlPrefix = value; } }

        [TaskPropertyAttribute]
        [Category("Settings")]
        [Description("Ignore static attribute from nested element check when [Do not output empty nested elements] is checked")]
        public bool IgnoreStaticAttributeForEmptyNestedPropertyCheck { get { return _gen.IgnoreStaticAttributeForEmptyNestedPropertyCheck; } set { _gen.IgnoreStaticAttributeForEmptyNestedPropertyCheck = value; } }

        /// <summary>
        /// Sets only the two generator flags. Other defaults come from the base constructor's call
        /// to the parent SetDefaults, and sealing stops further overrides.
        /// </summary>
        protected sealed override void SetDefaults()
        {
            this.Gen.IndentOutput = true;
            this.Gen.DoNotOutputNullProperty = true;
        }

        public override void InitializeTask(Microsoft.SqlServer.Dts.Runtime.Connections connections
            , Microsoft.SqlServer.Dts.Runtime.VariableDispenser varDispenser
            , Microsoft.SqlServer.Dts.Runtime.IDTSInfoEvents events
            , Microsoft.SqlServer.Dts.Runtime.IDTSLogging log
            , Microsoft.SqlServer.Dts.Runtime.EventInfos eventInfos
            , Microsoft.SqlServer.Dts.Runtime.LogEntryInfos logEntryInfos
            , Microsoft.SqlServer.Dts.Runtime.ObjectReferenceTracker refTracker)
        {
            base.InitializeTask(connections, varDispenser, events, log, eventInfos, logEntryInfos, refTracker);
            // Registers an extra log entry type, named after the task's display name, after the
            // base registrations.
            logEntryInfos.Add("ZS Export XML Task", "Logs info about Export XML Task", Microsoft.SqlServer.Dts.Runtime.DTSLogEntryFrequency.Occasional);
        }
        public override Microsoft.SqlServer.Dts.Runtime.DTSExecResult Validate(Microsoft.SqlServer.Dts.Runtime.Connections connections
          , Microsoft.SqlServer.Dts.Runtime.VariableDispenser varDispenser
          , Microsoft.SqlServer.Dts.Runtime.IDTSComponentEvents events
          , Microsoft.SqlServer.Dts.Runtime.IDTSLogging log)
        {
            // The base here is the mapped-file export validation, which already returns at any
            // non-Success result. Only Failure is treated as invalid below, so a Completion or
            // Canceled result from the base becomes Success.
            var r = base.Validate(connections, varDispenser, events, log);

            bool isValid = r != Microsoft.SqlServer.Dts.Runtime.DTSExecResult.Failure;

            try
            {
                // isValid reflects the base validation result, so this path returns Success only
                // when base validation did not fail and no exception is thrown.
                if (!isValid) { return Microsoft.SqlServer.Dts.Runtime.DTSExecResult.Failure; }

                r = Microsoft.SqlServer.Dts.Runtime.DTSExecResult.Success;

            }
            catch (Exception x)
            {
                FireError(x);
                r = Microsoft.SqlServer.Dts.Runtime.DTSExecResult.Failure;
            }


            return r;
        }

        public override Microsoft.SqlServer.Dts.Runtime.DTSExecResult Execute(Microsoft.SqlServer.Dts.Runtime.Connections connections,
            Microsoft.SqlServer.Dts.Runtime.VariableDispenser varDispenser,
            Microsoft.SqlServer.Dts.Runtime.IDTSComponentEvents events, Microsoft.SqlServer.Dts.Runtime.IDTSLogging log, object transaction)
        {
            base.Execute(connections, varDispenser, events, log, transaction);

            // The check is given the XML, JSON, CSV and Email license types. It runs before the
            // try, so its exceptions are not converted into a Failure result here.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.TelriTorXML, LicenseType.TelriTorJSON, LicenseType.TelriTorCSV, LicenseType.Email));

            try
            {
                this.PreExecute(connections, varDispenser, events, log);

                // The inherited PerformAction does the export with the generator settings held by
                // the properties above.
                this.PerformAction();

                return Microsoft.SqlServer.Dts.Runtime.DTSExecResult.Success;
            }
            catch (Exception x)
            {
                // Errors are reported with a fixed numeric code and only the exception message,
                // not the full exception.
                FireErrorWithArgs(-1073548540, x.Message);
                return Microsoft.SqlServer.Dts.Runtime.DTSExecResult.Failure;
            }
            finally
            {
                this.Release();
            }
        }

        /// <summary>
        /// These three read-only members describe the task to callers of the export-file interface:
        /// it is a task, it supports mapping, and its format is XML, matching the format given to
        /// the base constructor.
        /// </summary>
        public bool IsTask
        {
            get { return true; }
        }

        public bool HasMapSupport
        {
            get { return true; }
        }

        public FileFormat FileFormat
        {
            get { return FileFormat.Xml; }
        }
    }
}
