/*
 * Registers a PostgreSQL connection type with SSIS through the DtsConnection attribute, which also
 * names the designer's editor type, and otherwise takes all its properties, validation and
 * connection handling from PostgreSqlConnectionManagerBase.
 */
using Microsoft.SqlServer.Dts.Runtime;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Utility;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.ConnectionManager.AmazonRedshiftConnectionManager;

namespace TelriTor.PowerPack.ConnectionManager.PostgreSqlConnectionManager
{
    /// <summary>
    /// SSIS finds this class by the ZS-POSTGRESQL connection type, and the designer loads the
    /// editor named by the assembly-qualified UITypeName.
    /// </summary>
    [DtsConnection(ConnectionType = "ZS-POSTGRESQL",
        DisplayName = "PostgreSQL Connection Manager",
        Description = "Connection manager for PostgreSQL database",
        ConnectionContact = "PostgreSQL Connection Manager; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support",
        IconResource = "TelriTor.PowerPack.Resources.Connection.PostgreSqlConnectionManager.ico"
        , UITypeName = "TelriTor.PowerPack.ConnectionManager.PostgreSqlConnectionManager.PostgreSqlConnectionManagerUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502"
        )]
    public class PostgreSqlConnectionManager : PostgreSqlConnectionManagerBase
    {

        /// <summary>
        /// The only added behaviour is passing true to the base constructor.
        /// </summary>
        public PostgreSqlConnectionManager() : base(true) { }  

    }
}
