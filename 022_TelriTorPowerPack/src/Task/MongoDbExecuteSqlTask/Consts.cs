/*
 * Constants for the MongoDB command task: identity, help, icon and designer type strings, plus
 * enums for where the command text comes from and how results are returned. DESCRIPTION is built
 * from DISPLAY_NAME_BASE. The enums share names with the SQL task enums in other namespaces but
 * are separate types.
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
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;

        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task." + CLASSNAME + ".ico";
        /// <summary>
        /// Resolves to type "TelriTor.PowerPack.MongoDbExecuteSqlTaskUI".
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack." + CLASSNAME + "UI,TelriTor.PowerPack160.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        public const string DESCRIPTION = DISPLAY_NAME_BASE +
                                          " can be used to run MongoDB database or collection commands (e.g. run server side javascript, create/drop collection or database, save document, insert document, " +
                                          "update document). You can also retrieve query result and store into variable.";

    }

    public enum SqlStatementSourceType
    {
        DirectValue = 0,
        Variable = 1
    }

    /// <summary>
    /// The values are 0, 1, 2 and 4 with nothing at 3, so a 3 casts to an unnamed value and
    /// Enum.IsDefined returns false for it. RawResult exists only in this task's version of the
    /// enum.
    /// </summary>
    public enum ExecuteSqlResultsetType
    {
        None=0,
        FullResultset=1,
        SingleValue =2,
        RawResult =4
    }



}
