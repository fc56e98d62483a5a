/*
 * Gathers the settings for scripting a table: engine type, source and new table names, a
 * connection, a logger, the columns, and a flag to allow nulls on every column.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TelriTor.Common.Data
{
    public class ScriptOptions
    {
        public ILogger Logger;
        DbEngineType engine;

        public DbEngineType Engine
        {
            get { return engine; }
            set { engine = value; }
        }

        public string NewTblName;

        public IDbConnection Connection;

        public List<DbColumnInfo> Columns = new List<DbColumnInfo>();

        public string SrcTblName;

        public Boolean AlwaysAllowNull;

    }
}
