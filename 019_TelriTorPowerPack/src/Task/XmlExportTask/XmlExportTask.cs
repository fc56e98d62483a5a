/*
 * Defines an SSIS task that exports data as XML on top of a shared map-file export base. Its
 * XML-specific properties store nothing themselves; each getter and setter passes straight through
 * to the generator object held by the base, so designer edits change the generator directly. The
 * constructor tells the base the format is XML and then switches on indented output and skipping
 * of null properties. Execute runs the base execution and a license check that accepts any of
 * three license types. It then calls PreExecute and PerformAction inside a try that turns any
 * exception into an error event and a Failure result. The IExportFileTask members return fixed
 * answers.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Ssis;
using TelriTor.PowerPack.Common;


namespace TelriTor.PowerPack.Task.XmlExportTask
{
    [DtsTask(DisplayName = "ZS Export XML Task",
        TaskContact = "Export XML Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support",
        UITypeName = "TelriTor.PowerPack.Task.XmlExportTask.XmlExportTaskUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502", TaskType = "DTS140",
        IconResource = "TelriTor.PowerPack.Resources.Task.XmlExportTask.ico")]
    [Guid("C885A542-C44E-468E-B4AE-4AAECDC5AC05")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class XmlExportTask : ExportTaskMapFileBase, IExportFileTask
    {
        /// <summary>
        /// The base receives the internal name, the display name and FileFormat.Xml; SetDefaults
        /// then runs after the base constructor has finished.
        /// </summary>
        public XmlExportTask() : base("XmlExportTask", "Export XML Task", TelriTor.Common.Data.FileFormat.Xml)
        {
            SetDefaults();
        }

        #region TaskProperties
        /// <summary>
        /// This and the following properties keep no backing field of their own, so their values
        /// live only in the generator.
        /// </summary>
        [TaskProperty()]
        [Category("Settings")]
        [Description("Controls weather you need to output XML declaration node (e.g. <?xml version=\"1.0\" ?>)")]
        public bool DoNotOutputXmlDeclaration { get { return _gen.DoNotOutputXmlDeclaration; } set { _gen.DoNotOutputXmlDeclaration = value; } }

        [Category("Settings")]
        [Description("Standalone attribute for XML declaration (Leave blank to exclude this attribute). This attribute is usually used when you have DTD validation in XML which is not very common.")]
        [TaskProperty()]
        public string XmlStandalone { get { return _gen.XmlStandalone; } set { _gen.XmlStandalone = value; } }

        [Description("Document root node (First node after XML declaration)")]
        [Category("Settings")]
        [TaskProperty()]
        public string RootElementName { get { return _gen.XmlRootElement; } set { _gen.XmlRootElement = value; } }

        [Description("Row element name for each data row. This is not applicable if you use custom layout.")]
        [Category("Settings")]
        [TaskProperty()]
        public string RowElementName { get { return _gen.XmlRowElement; } set { _gen.XmlRowElement = value; } }

        [Category("Settings")]
        [TaskProperty()]
        [Description("Prefix and namespaces you would like to use for your XML attributes/elements. You can enter multiple prefix and namespace url using key value pair (separated by comma). Example: ns1=http://abc.com/schema1,ns2=http://abc.com/schema2")]
        public string Namespaces { get { return _gen.XmlNameSpaces; } set { _gen.XmlNameSpaces = value; } }


        [Description("Prefix for Root element. If you don't use Custom Layout then this prefix will be applied to all elements. For example if you want to output element like <ns1:Root> then set prefix ns1 here.")]
        [TaskProperty()]
        [Category("Settings")]
        public string Prefix { get { return _gen.XmlPrefix; } set { _gen.XmlPrefix = value; } }

        [TaskProperty()]
        [Category("Settings")]
        [Description("Ignore static attribute from nested element check when [Do not output empty nested elements] is checked")]
        public bool IgnoreStaticAttributeForEmptyNestedPropertyCheck { get { return _gen.IgnoreStaticAttributeForEmptyNestedPropertyCheck; } set { _gen.IgnoreStaticAttributeForEmptyNestedPropertyCheck = value; } }
        /// <summary>
        /// Only these two generator flags are set here, and both are turned on.
        /// </summary>
        protected sealed override void SetDefaults()
        {
            Gen.IndentOutput = true;
            Gen.DoNotOutputNullProperty = true;
        }
        #endregion TaskProperties

        #region TaskInit

        /// <summary>
        /// Registers a log entry named after this class with Occasional frequency, after the base
        /// initialization, so package logging can select it.
        /// </summary>
        public override void InitializeTask(Connections connections, VariableDispenser varDispenser, IDTSInfoEvents events, IDTSLogging log, EventInfos eventInfos, LogEntryInfos logEntryInfos, ObjectReferenceTracker refTracker)
        {
            base.InitializeTask(connections, varDispenser, events, log, eventInfos, logEntryInfos, refTracker);
            logEntryInfos.Add(nameof(XmlExportTask), string.Empty, DTSLogEntryFrequency.Occasional);
        }


        #endregion TaskInit

        /// <summary>
        /// Returns the base validation result unchanged unless hasError is set; an exception raises
        /// an error event and yields Failure.
        /// </summary>
        public override DTSExecResult Validate(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log)
        {
            var tmp = base.Validate(connections, varDispenser, events, log); //Include connection checking etc..
            bool hasError = false;

            try
            {

                return hasError ? DTSExecResult.Failure : tmp;

            }
            catch (Exception ex)
            {
                FireError(ex);
                tmp = DTSExecResult.Failure;
            }

            return tmp;
        }

        public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, object transaction)
        {
            var tmp = base.Execute(connections, varDispenser, events, log, transaction);
            // Any one of the three listed license types is enough; the call runs outside the try,
            // so its exceptions are not converted to Failure here.
            CheckLicenseDts(false,
                GetLicenseTypes(LicenseType.EXPORT_XML_TASK, LicenseType.EXPORT_FILE_BUNDLE_TASK,
                    LicenseType.BUNDLE));
            try
            {
                PreExecute(connections, varDispenser, events, log);

                // The export itself is done by the base class's PerformAction, using the generator
                // configured by the properties above.
                PerformAction();

                return DTSExecResult.Success;
            }
            catch (Exception ex)
            {
                // Only the exception message is passed on, together with a fixed numeric code, so
                // the stack trace is not part of the reported error.
                FireErrorWithArgs(-1073548540, ex.Message);
                return DTSExecResult.Failure;
            }
            finally
            {
                Release();
            }

        }

        #region IExportFileTask
        /// <summary>
        /// These constant answers tell callers that this is a task, that it supports mapping, and
        /// that its format is XML.
        /// </summary>
        public bool IsTask => true;
        public bool HasMapSupport => true;
        public TelriTor.Common.Data.FileFormat FileFormat => TelriTor.Common.Data.FileFormat.Xml;
        #endregion

    }
}
