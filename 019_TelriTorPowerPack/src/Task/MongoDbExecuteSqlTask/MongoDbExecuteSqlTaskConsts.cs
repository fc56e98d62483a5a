/*
 * Defines the MongoDB execute task's constants and two enums: one for whether the command text is
 * given directly or read from a variable, and one for how the result is returned. The identity
 * strings follow the same pattern as the other tasks, with the toolbox name being the base name
 * with "ZS " in front.
 */
using System;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Task.Common;
using TelriTor.PowerPack.Task.Common.Attributes;


namespace TelriTor.PowerPack.Task.MongoDbExecuteSqlTask
{
    /// <summary>
    /// Has the same members as the Redshift and PostgreSQL enums of this name, but is a separate
    /// type in its own namespace, so values cannot be assigned across them without a cast.
    /// </summary>
    public enum SqlStatementSourceType
    {
        DirectValue, 
        Variable
    }

    public enum ExecuteSqlResultsetType
    {
        None,
        FullResultset,
        SingleValue,
        /// <summary>
        /// RawResult is set to 4 explicitly, so the values run 0, 1, 2, 4 and no member has the
        /// value 3. A member added after it would take 5.
        /// </summary>
        RawResult = 4
    }

    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=MongoDbExecuteSqlTask";
        public const string CLASSNAME = "MongoDbExecuteSqlTask";
        public const string DISPLAY_NAME_BASE = "MongoDB ExecuteSql Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS MongoDB ExecuteSql Task";
        public const string CONTACT_INFO = "MongoDB ExecuteSql Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.MongoDbExecuteSqlTask.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.MongoDbExecuteSqlTaskUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "MongoDB ExecuteSql Task can be used to run MongoDB database or collection commands (e.g. run server side javascript, create/drop collection or database, save document, insert document, update document). You can also retrieve query result and store into variable.";
    }
}
