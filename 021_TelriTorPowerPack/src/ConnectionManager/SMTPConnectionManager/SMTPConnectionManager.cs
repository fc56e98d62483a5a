/*
 * Exposes SMTP connection settings to an SSIS package and hands out live connections at run time.
 * Every property, including ConnectionString, reads and writes one lazily created SMTPConnection,
 * which is also the property bag registered in the constructor. AcquireConnection connects a clone
 * of that object and ReleaseConnection disconnects it. LoadFromXML and SaveToXML persist the
 * connection string as an attribute and the password as a separate sensitive element.
 */
using System;
using System.ComponentModel;

using System.Net.Mail;
using System.Xml;

using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.PowerPack.Common;
using TelriTor.Common.Connectivity;
using TelriTor.PowerPack.Properties;


namespace TelriTor.PowerPack.ConnectionManager.SMTPConnectionManager
{
    [DtsConnection(
        ConnectionContact = "SMTP; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; https://support.example",
        ConnectionType = "ZS-SMTP",
        DisplayName = "SMTP",
        UITypeName = "TelriTor.PowerPack.ConnectionManager.SMTPConnectionManager.SMTPConnectionManagerUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        Description = "Connection manager for SMTP",
        IconResource = "TelriTor.PowerPack.Resources.Connection.SMTPConnectionManager.ico")]
    public class SMTPConnectionManager : DtsBaseConnection,IDTSComponentPersist
    {

        private SMTPConnection _con;

        public SMTPConnectionManager()
        {
            // Reading InnerConnection here creates the SMTPConnection on first use, so the
            // property bag exists before any setter or LoadFromXML touches it.
            SetPropBag(InnerConnection);
            
        }


        public SMTPConnection InnerConnection
        {
            get
            {
                // Created lazily on first access; if ConnectionPropBag already holds another type,
                // the cast below throws InvalidCastException.
                if (ConnectionPropBag == null)
                    ConnectionPropBag = new SMTPConnection();

                return (SMTPConnection)ConnectionPropBag;
            }
        }

        public string SmtpServer
        {
            get { return InnerConnection.SmtpServer; }
            set { InnerConnection.SmtpServer = value; }
        }

        public bool EnableSsl
        {
            get
            {
                return InnerConnection.EnableSsl;
            }
            set
            {
                InnerConnection.EnableSsl = value;
            }
        }

        public bool EnableAnonymousAuth
        {
            get { return InnerConnection.EnableAnonymousAuth; }
            set { InnerConnection.EnableAnonymousAuth = value; }
        }

        public string UserName
        {
            get { return InnerConnection.UserName; }
            set { InnerConnection.UserName = value; }
        }

        public int Port
        {
            get { return InnerConnection.Port; }
            set { InnerConnection.Port = value; }
        }
        /// <summary>
        /// There is no getter, so the password can't be read back through this property; SaveToXML
        /// reads it from InnerConnection instead.
        /// </summary>
        [PasswordPropertyText(true)]
        public string Password
        {
            set { InnerConnection.Password = value; }
        }


        public override string ConnectionString
        {
            get { return InnerConnection.ConnectionString; }
            set { InnerConnection.ConnectionString = value; }
        }

        /// <summary>
        /// Only the server is checked: a null or empty SmtpServer fires one error and fails, and
        /// any other combination of settings passes.
        /// </summary>
        public override DTSExecResult Validate(IDTSInfoEvents infoEvents)
        {
            if (string.IsNullOrEmpty(InnerConnection.SmtpServer))
            {
                infoEvents.FireError(0, "SMTP Connection Manager", "SMTP server is not specified.", string.Empty, 0);
                return DTSExecResult.Failure;
            }

            return DTSExecResult.Success;
        }


        /// <summary>
        /// Connects the object returned by Clone rather than the property bag itself and keeps it
        /// in _con for ReleaseConnection; a second call before release replaces that reference.
        /// </summary>
        public override object AcquireConnection(object txn)
        {
            _con = (SMTPConnection)InnerConnection.Clone();
            var isOk = _con.Connect();
            return _con;
        }

        public override void  ReleaseConnection(object txn)
        {
            
            // The null check lets release run with no prior acquire, or twice in a row, without
            // touching a connection.
            if (_con != null)
            {
                _con.Disconnect();
            }
            _con = null;
        }



        #region Load and Save

        public void LoadFromXML(XmlElement rootElement, IDTSInfoEvents events)
        {
            AssertRootElement(rootElement);

            ConnectionString = GetConnectionStringAttribute(rootElement);

            // SaveToXML writes this element only for a non-empty password, so it may be missing;
            // an empty string is passed as the default argument.
            Password = GetElement(rootElement, "Password", "");
        }

        public void SaveToXML(XmlDocument doc, IDTSInfoEvents events)
        {
            XmlNode root = CreateRootElement(doc);

            CreateConnectionStringAttribute(doc, root, ConnectionString);

            // A null or empty password leaves the sensitive element out of the saved XML entirely.
            if (!string.IsNullOrEmpty(InnerConnection.Password))
                CreateSensetiveElement(doc, root, "Password", InnerConnection.Password);
        }

        #endregion
    }
}
