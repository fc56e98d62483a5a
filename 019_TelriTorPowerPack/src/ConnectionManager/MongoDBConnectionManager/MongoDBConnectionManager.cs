/*
 * Exposes a MongoDB connection as an SSIS connection manager: every setting is stored on one
 * MongoDBConnection that is created lazily as the property bag, and the public properties read and
 * write it. Validate checks that a host is set before delegating to the inner connection.
 * AcquireConnection hands out a connected clone, or reuses the last one when RetainSameConnection
 * is on, and ReleaseConnection drops it only when not retaining. LoadFromXML and SaveToXML persist
 * the connection string, the passwords as separate elements, and the options.
 */
using Microsoft.SqlServer.Dts.Runtime;
using System;
using System.ComponentModel;
using System.Xml;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Common.Definitions;
using TelriTor.Common.Connectivity;
using TelriTor.MongoDB;

namespace TelriTor.PowerPack.ConnectionManager.MongoDBConnectionManager {
	[DtsConnection(
		ConnectionContact = "MongoDB; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support",
		ConnectionType = "ZS-MONGODB",
		DisplayName = "MongoDB",
		UITypeName = "TelriTor.PowerPack.ConnectionManager.MongoDBConnectionManager.MongoDBConnectionManagerUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
		Description = "Connection manager for MongoDB",
		IconResource = "TelriTor.PowerPack.Resources.Connection.MongoDBConnectionManager.ico"
		)]
	public class MongoDBConnectionManager : CloudConnectionManagerBase, IDTSComponentPersist, ISupportRetainConnection
	{

		/// <summary>
		/// Last connection handed out by AcquireConnection; kept across releases only while
		/// RetainSameConnection is true.
		/// </summary>
		private MongoDBConnection wk;
		public MongoDBConnectionManager()
		{
			// Reading InnerConnection here creates the MongoDBConnection, so the base class and
			// every property share that same object from construction on.
			this.SetPropBag(this.InnerConnection);
		}

		/// <summary>
		/// Creates the connection on first access when the property bag is empty, then returns the
		/// bag cast to MongoDBConnection.
		/// </summary>
		public MongoDBConnection InnerConnection
		{
			get
			{
				if (this.ConnectionPropBag == null)
				{
					this.ConnectionPropBag = new MongoDBConnection();
				}
				return (MongoDBConnection) this.ConnectionPropBag;
			}
		}
		public string Options
		{
			get { return this.InnerConnection.Options; }
			set { this.InnerConnection.Options = value; }
		}
		public string Host
		{
			get { return this.InnerConnection.Host; }
			set { this.InnerConnection.Host = value; }
		}
		public string UserName
		{
			get { return this.InnerConnection.UserName; }
			set { this.InnerConnection.UserName = value; }
		}
		[Category("Ssl")]
		public bool EnableSsl { get { return this.InnerConnection.EnableCertificate; } set { this.InnerConnection.EnableCertificate = value; } }
		[Category("Ssl")]
        public bool CheckCertificateRevocation { get { return this.InnerConnection.CheckCertificateRevocation; } set { this.InnerConnection.CheckCertificateRevocation = value; } }
		[Category("Ssl")]
        public bool AllowInvalidCertificate { get { return this.InnerConnection.AllowInvalidCertificate; } set { this.InnerConnection.AllowInvalidCertificate = value; } }
		
		[Category("Certificate")]
        public bool EnableCertificate { get { return this.InnerConnection.EnableCertificate; } set { this.InnerConnection.EnableCertificate = value; } }
		[Description("ReadConcern level for query. For more information check this link https://docs.mongodb.com/manual/reference/read-concern/")]
		public ReadConcernMode ReadConcern { get { return this.InnerConnection.ReadConcern; } set { this.InnerConnection.ReadConcern = value; } }
		[Description("Various cursor options. To specify multiple options use vertical bar. If option has value then use comma after option name. (e.g. TAILABLECURSOR|PARTIAL|CURSORTIMEOUT,600) Available options are NOCURSORTIMEOUT, AWAITDATA, EXHAUST, PARTIAL, TAILABLECURSOR, SLAVEOK, QUERYTIMEOUT[,seconds]")]
		public string CursorOptions { get { return this.InnerConnection.CursorOptions; } set { this.InnerConnection.CursorOptions = value; } }
		public string Database { get { return this.InnerConnection.Database; } set { this.InnerConnection.Database = value; } }
		[Category("Certificate")]
		public string CertificatePath { get { return this.InnerConnection.CertificatePath; } set { this.InnerConnection.CertificatePath = value; } }
		/// <summary>
		/// Write-only, so the password cannot be read back through this manager's properties.
		/// </summary>
		[PasswordPropertyText(true)]
		public string Password { set { this.InnerConnection.Password = value; } }
		[PasswordPropertyText(true)]
		[Category("Certificate")]
		public string CertificatePassword { set { this.InnerConnection.CertificatePassword = value; } }
		public override string ConnectionString
		{
			get { return this.InnerConnection.ConnectionString; }
			set { this.InnerConnection.ConnectionString = value; }
		}

		public override DTSExecResult Validate(IDTSInfoEvents infoEvents)
		{
			// An empty or null host fails at once, before the inner connection's own validation
			// runs.
			if (string.IsNullOrEmpty(InnerConnection.Host))
			{
					infoEvents.FireError(0, DataflowConst.PROVIDERNAME, "Please provide valid value for property Host", string.Empty, 0);
				return DTSExecResult.Failure;
			}

			try
			{
				// Any exception from the inner validation is reported as a single error event plus
				// Failure rather than thrown to the caller.
				this.InnerConnection.Validate();
			}
			catch (Exception e)
			{
				infoEvents.FireError(0, DataflowConst.PROVIDERNAME, "Validation failed on MongoDB Connection manager for reason:" + e.Message, string.Empty, 0);
				return DTSExecResult.Failure;
			}

			return DTSExecResult.Success;

		}

		public override object AcquireConnection(object txn)
		{
			// With retention on and a previous connection present, that same object is reconnected
			// and returned instead of building a new clone.
			if (this.RetainSameConnection)
			{
				if (this.wk != null)
				{
					// The logger is reattached on every acquire, so the current Logger applies
					// even to a reused connection.
					if (this.wk != null) this.wk.SetLogger(this.Logger);
					this.wk.Connect();
					return this.wk;
				}
			}
			// Otherwise a clone of the configured connection is connected, stored in wk and
			// returned; the new clone replaces any earlier one.
			this.wk = (MongoDBConnection)this.InnerConnection.Clone();
			if (this.wk != null) this.wk.SetLogger(this.Logger);
			this.wk.Connect();
			return this.wk;
		}

		public override void ReleaseConnection(object txn)
		{
			// When retaining, the reference stays so the next AcquireConnection can reuse it.
			if (this.RetainSameConnection) return;
			this.wk = null;
		}
		public void LoadFromXML(XmlElement rootElement, IDTSInfoEvents events)
		{
			// The connection string is applied first, then the two passwords, then the remaining
			// options; a missing password element gives an empty string.
			this.AssertRootElement(rootElement);

			this.ConnectionString = this.GetConnectionStringAttribute(rootElement);
			this.Password = this.GetElement(rootElement, "Password", "");
			this.CertificatePassword = this.GetElement(rootElement, "CertificatePassword", "");
			this.LoadOptionsFromXML(rootElement, this.InnerConnection);
		}
		public void SaveToXML(XmlDocument doc, IDTSInfoEvents events)
		{
			XmlNode node = this.CreateRootElement(doc);
			XmlAttribute csAttr = this.CreateConnectionStringAttribute(doc, node, this.ConnectionString);
            // A password element is written only when the value is non-empty, so an empty password
            // leaves no element, and loading then yields an empty string.
            if (!string.IsNullOrEmpty(this.InnerConnection.Password))
            {
				XmlNode child1 = this.CreateSensetiveElement(doc, node, "Password", this.InnerConnection.Password);
            }
            if (!string.IsNullOrEmpty(this.InnerConnection.ClientCertificateInfo.CertificatePassword))
            {
                XmlNode child2 = this.CreateSensetiveElement(doc, node, "CertificatePassword", this.InnerConnection.ClientCertificateInfo.CertificatePassword);
            }
			// Options are saved under the same root node after the connection string and password
			// elements.
			this.SaveOptionsToXML(doc, node,this.InnerConnection);
		}
		public bool RetainSameConnection
		{
			// The flag lives on the inner connection rather than on this manager.
			get { return this.InnerConnection.RetainSameConnection; }
			set { this.InnerConnection.RetainSameConnection = value; }
		}
	}
}
