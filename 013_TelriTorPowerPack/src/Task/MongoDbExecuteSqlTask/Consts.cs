/*
 * Defines the MongoDB execute task's identity constants and its own copies of the SQL source and
 * result set enums. These are separate types from the same-named enums in other namespaces.
 */
using System;

namespace TelriTor.PowerPack.Task.MongoDbExecuteSqlTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=MongoDbExecuteSqlTask";
        public const string CLASSNAME = "MongoDbExecuteSqlTask";
        public const string DISPLAY_NAME_BASE = "MongoDB ExecuteSql Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS MongoDB ExecuteSql Task";
        public const string CONTACT_INFO = "MongoDB ExecuteSql Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.MongoDbExecuteSqlTask.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.MongoDbExecuteSqlTaskUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "MongoDB ExecuteSql Task can be used to run MongoDB database or collection commands (e.g. run server side javascript, create/drop collection or database, save document, insert document, update document). You can also retrieve query result and store into variable.";
    }

    public enum SqlStatementSourceType
    {
        DirectValue
        , Variable
    }

    /// <summary>
    /// None=0, FullResultset=1 and SingleValue=2 match the other ExecuteSqlResultsetType enums.
    /// RawResult is fixed at 4, leaving 3 with no name, so casting 3 yields an unnamed value.
    /// </summary>
    public enum ExecuteSqlResultsetType
    {
        None
        , FullResultset
        , SingleValue
        , RawResult = 4
    }
}
