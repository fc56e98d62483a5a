/*
 * Exposes an Excel workbook connection to SSIS: Path, CreateFileIfMissing and the two passwords
 * forward to one ExcelConnection property bag, created on first access. Validate accepts any
 * settings, and acquiring and releasing go straight to the base helpers with no license check. The
 * workbook passwords are persisted as separate sensitive XML elements next to the connection
 * string attribute.
 */
using System.ComponentModel;
using System.Xml;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Office.Excel;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.ConnectionManager.ExcelConnectionManager
{
    [DtsConnection(
      ConnectionType = "ZS-EXCEL",
      DisplayName = "Excel",
      Description = "Connection manager for Excel",
      ConnectionContact = "Excel"+Consts.AssemblyContactInfo,
      UITypeName = "TelriTor.PowerPack.ConnectionManager.ExcelConnectionManager.ExcelConnectionManagerUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
                   IconResource = "TelriTor.PowerPack.Resources.Connection.ExcelConnectionManager.ico")]
    public class ExcelConnectionManager : DtsBaseConnection, IDTSComponentPersist
    {
        #region Props for Actual Connection
        /// <summary>
        /// Live connection tracked across AcquireConnection and ReleaseConnection; both methods
        /// pass it by ref to the base helpers.
        /// </summary>
        private ExcelConnection _conn;
        public ExcelConnectionManager()
        {
            SetPropBag(InnerConnection);
        }
        /// <summary>
        /// Creates the bag on first read, so the constructor's SetPropBag call already links a
        /// fresh ExcelConnection.
        /// </summary>
        public ExcelConnection InnerConnection
        {
            get
            {
                if (ConnectionPropBag == null) ConnectionPropBag = new ExcelConnection() ;
                return (ExcelConnection)ConnectionPropBag;
            }
        }
        [Description("Excel file path")]
        public string Path
        {
            get { return InnerConnection.Path; }
            set { InnerConnection.Path = value; }
        }
        [Description("Automatically create missing excel file")]
        public bool CreateFileIfMissing
        {
            get { return InnerConnection.CreateFileIfMissing; }
            set { InnerConnection.CreateFileIfMissing = value; }
        }
        [PasswordPropertyText(true)]
        public string OpenPassword { set { InnerConnection.OpenPassword = value; } }
        [PasswordPropertyText(true)]
        public string EditPassword { set { InnerConnection.EditPassword = value; } }
        public override string ConnectionString { get { return ((ConnectionPropBag)InnerConnection).ConnectionString; } set { ((ConnectionPropBag)InnerConnection).ConnectionString = value; } }

        #endregion
        #region Validate
        public override DTSExecResult Validate(IDTSInfoEvents infoEvents)
        {
            // No checks here: an empty Path or missing passwords still return Success.
            return DTSExecResult.Success;
        }
        #endregion

        #region Connection impl
        public override object AcquireConnection(object txn)
        {
            // Unlike the CRM manager, no license check comes before the connection is acquired.
            return AcquireConnection<ExcelConnection, ExcelConnection>(txn, InnerConnection, ref _conn);
        }
        public override void ReleaseConnection(object connection)
        {
            ReleaseConnection<ExcelConnection>(connection, ref _conn);
        }
        #endregion

        #region LoadFromXml
        public void LoadFromXML(XmlElement rootElement, IDTSInfoEvents events)
        {
            AssertRootElement(rootElement);
            //try to use base method
            ConnectionString = GetConnectionStringAttribute(rootElement);

            // The passwords are assigned after ConnectionString, so the element values replace
            // anything the string set for them; an empty string is passed as the default.
            OpenPassword= GetElement(rootElement, "OpenPassword", "");
            EditPassword = GetElement(rootElement, "EditPassword", "");
            
        }
        #endregion

        #region SaveToXML
        public void SaveToXML(XmlDocument doc, IDTSInfoEvents events)
        {
            XmlNode rootElement = CreateRootElement(doc);
            CreateConnectionStringAttribute(doc, rootElement, ConnectionString);
             
            // Each password is written only when it is non-empty, and there is no secure-props
            // call, so only these elements and the connection string attribute are persisted.
            if (!string.IsNullOrEmpty(InnerConnection.OpenPassword))
                    CreateSensetiveElement(doc, rootElement, "OpenPassword", InnerConnection.OpenPassword);
            if (!string.IsNullOrEmpty(InnerConnection.EditPassword))
                CreateSensetiveElement(doc, rootElement, "EditPassword", InnerConnection.EditPassword);


        }
        #endregion

    }
}
