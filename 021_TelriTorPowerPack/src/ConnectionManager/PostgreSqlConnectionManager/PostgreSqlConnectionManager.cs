/*
 * Exposes an SSIS connection manager for PostgreSQL whose extra authentication and encoding
 * settings are thin pass-throughs. Each property reads and writes the member of the same name on
 * the InnerConnection object that PostgreSqlConnectionManagerBase supplies. No state is held here,
 * so a value set in the designer or by expression goes straight to that object.
 */
using System;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Runtime;
using Npgsql;
using TelriTor.PowerPack.ConnectionManager.AmazonRedshiftConnectionManager;
using TelriTor.PowerPack.Common;
using TelriTor.Common;

namespace TelriTor.PowerPack.ConnectionManager.PostgreSqlConnectionManager
{
    /// <summary>
    /// Registers the type with SSIS as connection type ZS-POSTGRESQL and names the designer class
    /// in the UI assembly. That type name string must stay in step with the UI class.
    /// </summary>
    [DtsConnection(ConnectionType = "ZS-POSTGRESQL"
        , DisplayName = "PostgreSQL Connection Manager"
        , Description = "Connection manager for PostgreSQL database"
        , IconResource = "TelriTor.PowerPack.Resources.Connection.PostgreSqlConnectionManager.ico"
        , UITypeName = "TelriTor.PowerPack.ConnectionManager.PostgreSqlConnectionManager.PostgreSqlConnectionManagerUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502"
        , ConnectionContact = "PostgreSQL Connection Manager; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support")]
    public class PostgreSqlConnectionManager :PostgreSqlConnectionManagerBase
    {
        /// <summary>
        /// All connection state lives in the base class, and the constructor only forwards true to
        /// it.
        /// </summary>
        public PostgreSqlConnectionManager(): base(true)
        {
            
        }


        [Description("Whether to use integrated security to log in (GSS/SSPI), currently supported on Windows only")]        
        public bool IntegratedSecurity { get { return this.InnerConnection.IntegratedSecurity; } set { this.InnerConnection.IntegratedSecurity = value; } }

        [Description("The Kerberos realm to be used for authentication.")]
        public bool IncludeRealm { get { return this.InnerConnection.IncludeRealm; } set { this.InnerConnection.IncludeRealm = value; } }

        [Description("The Kerberos service name to be used for authentication.")]
        public string KerberosServiceName { get { return this.InnerConnection.KerberosServiceName; } set { this.InnerConnection.KerberosServiceName = value; } }
        [Description("Encoding (i.e. windows-1252)")]
        public string Encoding { get { return this.InnerConnection.Encoding; } set { this.InnerConnection.Encoding = value; } }

        [Description("Encoding (i.e. sql-ascii)")]
        public string ClientEncoding { get { return this.InnerConnection.ClientEncoding; } set { this.InnerConnection.ClientEncoding = value; } }
        
    }
}
