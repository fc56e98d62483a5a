/*
 * Loads rows into a database through a bulk-copy manager. In upsert mode it first copies them into
 * a staging table, then folds that table into the destination when JobEnd runs. Each Write sets up
 * the copy manager, where JobStart runs the pre-command once, then maps columns by position from
 * the first record, creates the staging table and adds to a row counter. JobEnd runs once per
 * batch, until StartNewBatch clears its flag, and issues either a SQL Server MERGE or separate
 * UPDATE, DELETE and INSERT statements for other engines. Flags such as _tempTableCreated and
 * _bulkCopyInitialized are shared across these calls so that each setup step runs only once.
 * Dispose drops the staging table, runs the post-command if the job started, and closes the
 * connection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;

namespace TelriTor.Common.Data.Loader
{
    /// <summary>
    /// Implements the plain and the upsert loader contracts; subclasses may override
    /// PerformUpsertMerge, while the staging, copy and cleanup steps stay private to this class.
    /// </summary>
    public abstract class BulkLoaderBase : IBulkLoader, IDisposable, IBulkUpsertLoader
    {
        /// <summary>
        /// A null argument gets a default SqlBulkLoaderArg; any other IBulkLoaderArg that is not a
        /// SqlBulkLoaderArg makes the cast throw InvalidCastException here, so callers must pass
        /// the concrete type.
        /// </summary>
        protected BulkLoaderBase(IBulkLoaderArg arg)
        {

            if (arg == null)
                arg = new SqlBulkLoaderArg();

            this.arg = (SqlBulkLoaderArg)arg;
        }

        /// <summary>
        /// The argument is held as the interface type, and the Arg property casts it back, so every
        /// member reads the same single instance that the constructor accepted.
        /// </summary>
        private IBulkLoaderArg arg;
        /// <summary>
        /// Created lazily by EnsureBulkCopyManagerInit; it stays null until the first Write or
        /// JobStart, which is why Dispose checks it before any cleanup.
        /// </summary>
        private IBulkCopyManager sqlBulk;
        /// <summary>
        /// Set only after the staging table is created or checked; it gates DropTempTableIfNeeded
        /// and CreateIndexIfNeeded, and StartNewBatch clears it so the next Write prepares the
        /// table again.
        /// </summary>
        private bool _tempTableCreated;
        private bool _jobStarted;
        /// <summary>
        /// Makes JobEnd a one-shot per batch; it is set before the upsert runs, so a failing upsert
        /// is not attempted a second time by a repeated JobEnd call.
        /// </summary>
        private bool isJobCompleted;
        /// <summary>
        /// Rows sent to the server since the last MERGE; PerformUpsert issues no SQL at all while
        /// it is zero, and only the MERGE path resets it.
        /// </summary>
        protected long _rowCounter = 0;
        private bool _indexCreated;
        /// <summary>
        /// Cache for the SQL Server version check in IsQueryBasedMergeSupported; the PostgreSQL,
        /// Redshift and Generic answers are returned without touching these fields.
        /// </summary>
        private bool _mergeSupportChecked;
        private bool _isMergeSupported;
        /// <summary>
        /// Only the SQL Server version check sets this; when true, CreateTempTableNameIfNeeded
        /// gives the staging table no '#' prefix.
        /// </summary>
        private bool _mergeRestricted;
        private bool _bulkCopyInitialized;
        /// <summary>
        /// True when the configured staging name is the literal "_tempTable_xyz_" or was forced by
        /// the restricted-server path; a generated name then replaces it, and DropTempTableIfNeeded
        /// drops it even in custom-table mode.
        /// </summary>
        private bool _explicitTempTableDefined;
        /// <summary>
        /// One reader is kept across Write calls and refilled with Reload, so the copy manager
        /// always reads through the same object.
        /// </summary>
        private RecordReader _reader;
        /// <summary>
        /// Column mappings are built from the first Write only; later batches are assumed to share
        /// the first batch's column order.
        /// </summary>
        private bool _columnMappingsInitialized;
        private bool _disposed;

        public SqlBulkLoaderArg Arg
        {
            get { return (SqlBulkLoaderArg)this.arg; }
            private set { this.arg = value; }
        }

        /// <summary>
        /// Returns the column list that the engine's script builder leaves on sOpt, the same list
        /// CreateIndexAndTempTableIfNeeded later stores on Arg when none was configured.
        /// </summary>
        public List<DbColumnInfo> GetColumns(SqlDataRequest request)
        {
            // Source and new table names are both the requested table, so the builder describes
            // that table itself; AlwaysAllowNull marks every returned column nullable.
            ScriptOptions sOpt = new ScriptOptions { NewTblName = request.TableName, Connection = Arg.Connection, SrcTblName = request.TableName, AlwaysAllowNull = true, Engine = Arg.DbEngineType };
            if (Arg.DbEngineType == DbEngineType.MsSqlServer)
            {
                string sql = DataHelper.BuildCreateTableScriptMsSql(sOpt, true, true);
            }
            else
            {
                // No primary-key lookup: GetPrimaryKeyColumns queries SQL Server's catalog, and the
                // engines that come here are PostgreSQL and Redshift.
                string sql = DataHelper.BuildCreateTableScriptGeneric(sOpt);
            }


            return sOpt.Columns;

        }



        /// <summary>
        /// Prepares the staging table for upsert mode: it fills Arg's column list, switches on
        /// identity keeping, and, when bForce is true, creates or checks the table. Without upsert
        /// mode, or once the table exists, it returns at once.
        /// </summary>
        private void CreateIndexAndTempTableIfNeeded(bool bForce = true)
        {
            if (_tempTableCreated || !Arg.EnableUpsertMode)
                return;

            ScriptOptions sOpt = new ScriptOptions { NewTblName = Arg.TempTableName, Connection = Arg.Connection, SrcTblName = Arg.DestinationTableName, AlwaysAllowNull = true, Engine = Arg.DbEngineType };
            string tempSql = string.Empty;

            // On SQL Server the script is a SELECT INTO copy of the destination's structure,
            // optionally limited to the configured Arg.Columns; other engines get the generic
            // CREATE TABLE script, which the branches below may replace.
            if (Arg.DbEngineType == DbEngineType.MsSqlServer)
                tempSql = DataHelper.BuildCreateTableScriptMsSqlUsingSelectInto(sOpt, true, Arg.Columns == null, Arg.Columns);
            else
                tempSql = DataHelper.BuildCreateTableScriptGeneric(sOpt);

            // Configured columns win; only when none were set does the destination's schema, as
            // read by the script builder, become Arg's column list.
            if (Arg.Columns == null)
                Arg.SetColumns(sOpt.Columns);

            // An identity column forces KeepIdentity, so the copy manager is rebuilt with that
            // option. forceInit is false so the staging name already chosen is kept and only the
            // copy target is repointed.
            if (sOpt.Columns.FindIndex(p => p.IsIdentity) >= 0)
            {
                _bulkCopyInitialized = false;
                Arg.KeepIdentity = true;
                EnsureBulkCopyManagerInit(false);
            }

            // With bForce false the method stops after the column and identity setup, and
            // _tempTableCreated stays false.
            if (bForce)
            {
                if (Arg.UseCustomTempTable)
                {
                    // For a custom table on SQL Server, an insert that selects no rows (WHERE 1=0)
                    // touches the table with a TABLOCK hint but writes nothing; it fails if the
                    // table is missing or its columns do not line up with the destination.
                    if (Arg.DbEngineType == DbEngineType.MsSqlServer)
                        ExecuteCommand(string.Format("INSERT INTO {0} WITH(TABLOCK) SELECT * FROM {1} WHERE 1=0", Arg.TempTableName, Arg.DestinationTableName));
                    else
                    {
                        string schemaPart, tablePart;
                        string fulTableName = DataHelper.ParseDbSchemaTable(Arg.TempTableName, out schemaPart, out tablePart);

                        // The table's existence is checked in pg_tables. With an empty tablePart,
                        // the returned name is looked up in the current schema. Otherwise
                        // tablePart is matched against schemaname and the returned name against
                        // tablename, either exactly or in lower case.
                        Object val = string.IsNullOrEmpty(tablePart) ?
                            ExecuteScaler(Arg, string.Format("SELECT count(*)  FROM pg_tables WHERE tablename = '{0}' and schemaname=current_schema()", fulTableName, fulTableName.ToLowerInvariant()))
                            :
                            ExecuteScaler(Arg, string.Format("SELECT count(*) FROM pg_tables WHERE schemaname = '{0}' AND tablename = '{1}'  or (lower(schemaname)='{0}' AND lower(tablename)='{1}') ", tablePart, fulTableName, tablePart.ToLowerInvariant(), fulTableName.ToLowerInvariant()));

                        // A count of zero means no such table, so a copy of the destination's
                        // structure without rows is created under the double-quoted custom name.
                        int res = Convert.ToInt32(val);

                        if (res <= 0)
                        {
                            string qTableName = Arg.TempTableName;
                            qTableName = DataHelper.QuoteAround(qTableName, "\"", false, true, false); //must be quoted for this version

                            //We dont use "temp table" here for Postgresql / Redshift 
                            ExecuteCommand(string.Format(@"Create Table {0} AS SELECT * FROM {1}  WITH NO DATA", qTableName, Arg.DestinationTableName));

                        }
                    }

                    // DropTempTableIfNeeded keeps a custom table, so the table just checked or
                    // created stays for the write.
                    DropTempTableIfNeeded();
                }
                else
                {

                    // Without a custom table, PostgreSQL gets a regular table while Redshift gets
                    // a session-scoped TEMPORARY table, both copying the destination's columns
                    // with no rows.
                    if (Arg.DbEngineType == DbEngineType.PostgreSql)
                    {
                        tempSql = string.Format("Create Table {0} AS SELECT * FROM {1}  WITH NO DATA", Arg.TempTableName, Arg.DestinationTableName);
                    }
                    else if (Arg.DbEngineType == DbEngineType.Redshift)
                    {
                        tempSql = string.Format("CREATE TEMPORARY TABLE {0} AS SELECT * FROM {1}  WITH NO DATA", Arg.TempTableName, Arg.DestinationTableName);

                    }


                    // On SQL Server this runs the SELECT INTO script chosen above; for the Generic
                    // engine it runs the generic CREATE TABLE script.
                    ExecuteCommand(tempSql);



                }


                // Set only after the create or check succeeds, so a failure leaves the flag false
                // and the next Write tries again.
                _tempTableCreated = true;
            }
        }



        private void DropTempTableProcFuncIfNeeded()
        {
            if (string.IsNullOrEmpty(Arg.TempTableName)) return;

            if (Arg.DbEngineType == DbEngineType.MsSqlServer)
            {
                ExecuteCommand("DROP TABLE " + Arg.TempTableName);
            }
            else
            {
                string tempTable = Arg.TempTableName;

                // The quoted form is tried first; on any failure the bare name is dropped, and an
                // error from that second attempt propagates to the caller.
                try
                {
                    ExecuteCommand("DROP TABLE " + DataHelper.QuoteAround(tempTable, "\"", false, true, true));
                }
                catch (Exception)
                {
                    //For Redshift must not by quoted
                    ExecuteCommand("DROP TABLE " + tempTable);
                }
            }
        }

        /// <summary>
        /// ExecuteCommand skips null or empty commands, so an unset pre-command costs nothing.
        /// </summary>
        private void ExecutePreCommand()
        {
            ExecuteCommand(Arg.PreExecuteCommand);

        }
        /// <summary>
        /// Runs from Dispose only when JobStart ran, and, like the pre-command, does nothing when
        /// empty.
        /// </summary>
        private void ExecutePostCommand()
        {
            ExecuteCommand(Arg.PostExecuteCommand);
        }


        /// <summary>
        /// Dropping the staging table (a custom one is kept) and clearing the completed flag lets
        /// JobEnd merge the next batch; the next Write creates or checks the staging table again.
        /// </summary>
        public void StartNewBatch()
        {
            // Because _tempTableCreated is cleared right after, the next Write's
            // CreateIndexAndTempTableIfNeeded builds or checks the staging table again instead of
            // assuming it still exists.
            DropTempTableIfNeeded();
            _tempTableCreated = false;
            isJobCompleted = false;
        }

        /// <summary>
        /// Instance shortcut that routes through the static overload using this loader's Arg.
        /// </summary>
        protected void ExecuteCommand(string command)
        {
            ExecuteCommand(Arg, command);
        }

        /// <summary>
        /// Logs the statement and returns its first value; an empty command returns null without
        /// touching the connection.
        /// </summary>
        protected static Object ExecuteScaler(SqlBulkLoaderArg arg, string command)
        {
            if (!string.IsNullOrEmpty(command))
            {
                arg.Logger.FireInfo(command, true);
                return DataHelper.ExecuteScalar(arg.Connection, command);
            }
            return null;
        }


        /// <summary>
        /// Each statement is logged through Arg's logger before it runs, which makes the log a
        /// trace of every SQL step the loader issued.
        /// </summary>
        protected static void ExecuteCommand(SqlBulkLoaderArg arg, string command)
        {
            if (!string.IsNullOrEmpty(command))
            {
                arg.Logger.FireInfo(command, true);
                DataHelper.ExecuteSql(arg.Connection, command, 0);
            }
        }

        /// <summary>
        /// A non-custom staging table is always dropped; a custom one is dropped only if its name
        /// was generated (_explicitTempTableDefined). The created flag is left as is, and
        /// StartNewBatch clears it.
        /// </summary>
        protected void DropTempTableIfNeeded()
        {
            if (!_tempTableCreated)
                return;

            if (!Arg.UseCustomTempTable || _explicitTempTableDefined)
            {
                ExecuteCommand("DROP TABLE " + Arg.TempTableName);
            }
        }

        /// <summary>
        /// Runs at most once per instance: the copy manager is initialised, opening the connection
        /// if needed, before the pre-command, so the pre-command always has an open connection.
        /// </summary>
        public void JobStart()
        {
            if (_jobStarted) return;


            _jobStarted = true;

            EnsureBulkCopyManagerInit(true);


            ExecutePreCommand();
        }



        /// <summary>
        /// Returns the MERGE's OUTPUT rows when SQL Server OutputProcessed is on; otherwise, and on
        /// any repeated call within a batch, it returns null.
        /// </summary>
        public IDataReader JobEnd()
        {
            IDataReader FinalResult = null;
            if (isJobCompleted)
                return null;
            isJobCompleted = true;

            if (Arg.EnableUpsertMode)
            {
                FinalResult = PerformUpsert(Arg);
            }
            return FinalResult;
        }

        /// <summary>
        /// Chooses the upsert strategy. With no rows written it returns null and runs no SQL. SQL
        /// Server uses MERGE when the version check allows it, after indexing the staging keys;
        /// every other engine takes the statement-based path.
        /// </summary>
        private IDataReader PerformUpsert(SqlBulkLoaderArg a)
        {
            bool useMerge = true;
            try
            {
                if (_rowCounter <= 0)
                    return null;

                if (a.DbEngineType == DbEngineType.MsSqlServer)
                {
                    useMerge = IsQueryBasedMergeSupported(a);
                    CreateIndexIfNeeded();
                }
                else
                {
                    useMerge = false;
                }

                if (useMerge)
                    return PerformUpsertMerge(a);

                return PerformUpsertMergeSimple(a);
            }
            catch (Exception ex)
            {
                // On failure the staging table is dropped on a best-effort basis, so a drop error
                // cannot hide the upsert's own exception, which is then rethrown.
                try
                {
                    DropTempTableIfNeeded();
                }
                catch (Exception)
                {
                }
                throw ex;
            }
        }



        /// <summary>
        /// Comma-joined bracketed key names, for example keys Id and Code give "[Id],[Code]"; with
        /// no key columns it returns an empty string.
        /// </summary>
        public string GetKeys()
        {
            return string.Join(",", Arg.Columns.Where(p => p.IsKey).Select(p => "[" + p.Name + "]").ToArray());
        }

        /// <summary>
        /// Adds a unique index on the staging keys before MERGE. Any failure, such as duplicate
        /// keys among the staged rows or an empty key list, is only logged as a warning. The flag
        /// is set either way, so the index is attempted once.
        /// </summary>
        private void CreateIndexIfNeeded()
        {
            if (_indexCreated || !_tempTableCreated) return;
            try
            {
                ExecuteCommand(string.Format("CREATE UNIQUE INDEX {0} ON {1} ({2})", Arg.TempTableIndexName, Arg.TempTableName, GetKeys()));
            }
            catch (Exception e)
            {
                Arg.Logger.FireWarning("Create Index failed " + e.Message);
            }

            _indexCreated = true;
        }

        /// <summary>
        /// Redshift and Generic always get false and PostgreSQL always true, none of them cached.
        /// SQL Server reads ProductVersion once: a value containing "12.", such as "12.0.6024.0",
        /// marks merge as unsupported and restricted, while "16.0.1000.6" allows it.
        /// </summary>
        private bool IsQueryBasedMergeSupported(SqlBulkLoaderArg a)
        {
            if (_mergeSupportChecked)
                return _isMergeSupported;

            if (a.DbEngineType == DbEngineType.Redshift ||
                a.DbEngineType == DbEngineType.Generic)
            {
                return false;
            }

            if (a.DbEngineType == DbEngineType.PostgreSql)
            {
                return true;
            }

            object ver = DataHelper.ExecuteScalar(a.Connection, "SELECT SERVERPROPERTY('ProductVersion')");

            _mergeRestricted = ver.ToString().Contains("12.");

            bool mergeUnavailable = ver.ToString().Contains("12.");

            _isMergeSupported = !mergeUnavailable && !_mergeRestricted;

            _mergeSupportChecked = true;

            return _isMergeSupported;
        }


        /// <summary>
        /// Builds and runs one MERGE from the staging table into the destination. It optionally
        /// removes duplicate keys from staging first and optionally returns or saves OUTPUT rows.
        /// Clauses are added only for the enabled Update, Insert and Delete actions.
        /// </summary>
        protected virtual IDataReader PerformUpsertMerge(SqlBulkLoaderArg arg)
        {

            IDataReader result = null;
            string tempTableName = arg.TempTableName;
            string destTableName = arg.DestinationTableName;

            if (arg.DbEngineType == DbEngineType.MsSqlServer)
            {
                // Identity values are copied from staging, so IDENTITY_INSERT must be on before
                // the MERGE can insert explicit values into an identity column.
                if (arg.KeepIdentity || arg.Columns.Any(p => p.IsIdentity))
                {
                    ExecuteCommand(arg, string.Format("SET IDENTITY_INSERT  {0} ON", destTableName));
                }
            }
            // Every key must match; keys Id and Code give "src.[Id]=A.[Id] AND
            // src.[Code]=A.[Code]".
            string keyCompareSql = string.Join(" AND ", arg.KeyColumns.Select(p => "src.[" + p + "]=A.[" + p + "]").ToArray());

            string updateExpr = "";
            string insertExpr = "";
            string deleteExpr = "";
            string finalMergeCommand;

            if (arg.Update)
            {
                // Keys and identity columns are never overwritten; the others are set from the
                // source, for example "[Name]=src.[Name],[Qty]=src.[Qty]".
                string setUpdateExpr = string.Join(",", arg.Columns.Where(p => (!p.IsKey && !p.IsIdentity)).Select(a => string.Format("[{0}]=src.[{0}]", a.Name)).ToArray());

                if (!string.IsNullOrEmpty(arg.ColumnLastUpdatedOn))
                {
                    // The audit column gets GETDATE() only when it is not already one of the
                    // loaded columns, compared case-insensitively, so a loaded value is never
                    // overwritten twice.
                    if (!arg.Columns.Any(p => string.Equals(p.Name, arg.ColumnLastUpdatedOn, StringComparison.OrdinalIgnoreCase)))
                        setUpdateExpr += "," + arg.ColumnLastUpdatedOn + "=GETDATE()";
                }
                string rowCompareExpr = "";

                // In KeyAndColumns mode a matched row is updated only when a SHA2_256 hash over
                // the concatenated non-key columns differs between source and target; unchanged
                // rows are skipped.
                if (arg.RowCompareMode == RowCompareMode.KeyAndColumns)
                {


                    // TEXT and NTEXT columns are cast to varchar(max) and nvarchar(max) before
                    // concatenation; columns flagged ExcludeFromRowCompare and key columns are
                    // left out of the hash.
                    string sqlJoinAllTableColumns = string.Join(",", arg.Columns
                        .Where(p =>
                                  p != null
                            && !p.IsKey
                            && !p.ExcludeFromRowCompare
                            )
                        .Select(p => p.DataTypeBase == SsisDataType.DT_NTEXT ? "CAST(src.[" + p.Name + "] as nvarchar(max))"
                            : p.DataTypeBase == SsisDataType.DT_TEXT ? "CAST(src.[" + p.Name + "] as varchar(max))"
                            : "src.[" + p.Name + "]")
                        .ToArray());

                    if (string.IsNullOrEmpty(sqlJoinAllTableColumns))
                        rowCompareExpr = "";
                    else
                        rowCompareExpr = " AND HASHBYTES('SHA2_256', concat(" + sqlJoinAllTableColumns + ")) <> HASHBYTES('SHA2_256',concat(" + sqlJoinAllTableColumns.Replace("src.", "A.") + "))";
                }



                updateExpr = @"WHEN MATCHED" + rowCompareExpr + @" THEN
        UPDATE SET " + setUpdateExpr + @"
	";

                // With no column to set, the WHEN MATCHED clause is dropped entirely and matched
                // rows are left alone.
                if (string.IsNullOrEmpty(setUpdateExpr))
                {
                    updateExpr = "";
                }

            }
            if (arg.Insert)
            {

                // All loaded columns are inserted, keys and identity included, in Arg.Columns
                // order, with values taken from the same-named staging columns.
                string insertColumns = string.Join(",", arg.Columns.Select(p => "[" + p.Name + "]").ToArray());
                string insertValues = string.Join(",", arg.Columns.Select(p => "src.[" + p.Name + "]").ToArray());

                if (!string.IsNullOrEmpty(arg.ColumnCreatedOn))
                {
                    // The creation column gets GETDATE() only if no loaded column already carries
                    // that name.
                    if (!arg.Columns.Any(p => string.Equals(p.Name, arg.ColumnCreatedOn, StringComparison.OrdinalIgnoreCase)))
                    {
                        insertColumns += ",[" + arg.ColumnCreatedOn + "]";
                        insertValues += ",GETDATE() ";
                    }
                }

                insertExpr = @"WHEN NOT MATCHED BY TARGET THEN
		INSERT (" + insertColumns + @") 
		Values (" + insertValues + @")";

            }
            if (arg.Delete)
            {
                // Sync deletes target rows whose keys are absent from the source; any other action
                // soft-deletes them by setting IsDeleted=1, which needs that column on the
                // destination.
                if (arg.Action == MergeMode.Sync)
                {
                    deleteExpr = @"WHEN NOT MATCHED BY SOURCE THEN 
		DELETE
		
		";
                }
                else
                {
                    deleteExpr = @"WHEN NOT MATCHED BY SOURCE THEN
        UPDATE SET IsDeleted=1";
                }


            }
            // The same bracketed key list as GetKeys, used here to partition the duplicate check.
            var columnNames = string.Join(",", arg.Columns.Where(p => p.IsKey).Select(p => "[" + p.Name + "]").ToArray());

            string keepString = "";

            // The staging post-command runs after all rows are copied but before dedupe and MERGE,
            // with special placeholders replaced first.
            EnsureTempPostExecuteCommand(arg);

            // Duplicate removal numbers the staging rows within each key and counts them, then
            // deletes through the CTE. For a key with three rows, KeepFirst deletes rows 2 and 3
            // and KeepLast deletes rows 1 and 2, in the chosen order.
            if (arg.DuplicateRemovalMode != DuplicateRemovalMode.None)
            {
                string dedupeOrderBy = columnNames;
                // A blank DuplicateOrderBy or "(Default)" orders by the keys. A custom expression
                // such as "UpdatedAt DESC" is used as written, and a plain column name such as
                // "UpdatedAt" becomes "[UpdatedAt]".
                if (!string.IsNullOrWhiteSpace(arg.DuplicateOrderBy))
                {
                    if (arg.DuplicateOrderBy != "(Default)")
                    {
                        if (IsCustomOrderBy(arg.DuplicateOrderBy))
                            dedupeOrderBy = arg.DuplicateOrderBy;
                        else
                            dedupeOrderBy = "[" + arg.DuplicateOrderBy + "]";
                    }
                }

                if (arg.DuplicateRemovalMode == DuplicateRemovalMode.None)
                    keepString = "";
                else if (arg.DuplicateRemovalMode == DuplicateRemovalMode.KeepFirst)
                    keepString = " WHERE ROW__NO > 1";
                else if (arg.DuplicateRemovalMode == DuplicateRemovalMode.KeepLast)
                    keepString = " WHERE ROW__NO < ROW__CNT";
                else
                    throw new Exception("Unsupported DuplicateRemovalMode: " + arg.DuplicateRemovalMode.ToString());

                string dedupeSql = "WITH cte AS (SELECT ROW__NO = ROW_NUMBER() OVER (PARTITION BY " + columnNames + " ORDER BY " + dedupeOrderBy
                    + "), ROW__CNT = COUNT(*) OVER (PARTITION BY " + columnNames + "), " + columnNames + " FROM " + tempTableName
                    + ") DELETE FROM cte" + keepString + ";";

                ExecuteCommand(arg, dedupeSql);
            }

            string _outInsertInto = string.Empty;

            // OUTPUT returns each OutputSourceColumn twice, as INSERTED.[c] AS [NEW_c] and
            // DELETED.[c] AS [OLD_c], so callers see the new and old values side by side.
            if (arg.OutputProcessed)
            {
                string outColActionSelect = string.Join(",", arg.Columns.Where(p => p.OutputSourceColumn).Select(p => "INSERTED.[" + p.Name + "] AS [NEW_" + p.Name + "]").ToArray());
                string outColActionInsertInto = string.Join(",", arg.Columns.Where(p => p.OutputSourceColumn).Select(p => "DELETED.[" + p.Name + "] AS [OLD_" + p.Name + "]").ToArray());

                if (arg.OutputSaveToTable)
                {
                    // When saving to a table, the OUTPUT clause writes into TempTableNameForOut
                    // instead of returning rows.
                    _outInsertInto = " OUTPUT " + outColActionSelect + "," + outColActionInsertInto + " INTO " + arg.TempTableNameForOut;

                    string tempTableSelColumns = string.Join(",", arg.Columns.Where(p => p.OutputSourceColumn).Select(p => "T.[" + p.Name + "] AS [NEW_" + p.Name + "]").ToArray());

                    string tempTableInsertColumns = string.Join(",", arg.Columns.Where(p => p.OutputSourceColumn).Select(p => "T.[" + p.Name + "] AS [OLD_" + p.Name + "]").ToArray());

                    // The output table is created empty by selecting those columns from staging
                    // with WHERE 1=0, so its NEW_ and OLD_ columns take the staging column types
                    // before the MERGE writes into it.
                    string finalQueryAfterMerge =
                        string.Format(@"SELECT {0},{1} INTO {2} FROM {3} T WHERE 1=0;", tempTableSelColumns, tempTableInsertColumns,
                                      arg.TempTableNameForOut, arg.TempTableName);

                    ExecuteCommand(arg, finalQueryAfterMerge);
                }
                else
                {
                    _outInsertInto = @" OUTPUT " + outColActionSelect + "," + outColActionInsertInto;
                }
            }

            // HOLDLOCK is the default hint on the target. A custom hint replaces it, and "-" or a
            // single space removes all hints.
            string _customHint = "WITH (HOLDLOCK)";

            if (!string.IsNullOrEmpty(arg.CustomTableHints))
            {
                _customHint = arg.CustomTableHints;
            }

            if (arg.CustomTableHints == "-" || arg.CustomTableHints == " ")
            {
                _customHint = "";
            }


            // The clauses follow in the order update, insert, delete, then OUTPUT, and the
            // statement is closed with the semicolon that MERGE requires.
            finalMergeCommand = @"MERGE " + destTableName + " " + _customHint + @" as A 
	USING (  
		SELECT * from " + tempTableName + @"
		)  as src
		
	ON " + keyCompareSql + @"
	" + updateExpr + insertExpr + deleteExpr + _outInsertInto + @";";
            try
            {
                if (arg.OutputProcessed)
                {
                    if (arg.OutputSaveToTable)
                    {
                        // The MERGE writes its OUTPUT rows into the output table, which is then
                        // read.
                        ExecuteCommand(arg, finalMergeCommand);
                        // The rows come back as an open reader on Arg's connection; the caller
                        // reads and disposes it.
                        result = ExecuteReader(arg, string.Format("SELECT * FROM {0}", arg.TempTableNameForOut));
                    }
                    else
                    {
                        // Without a save table the MERGE itself is run as a reader, so its OUTPUT
                        // rows are the result set.
                        result = ExecuteReader(arg, finalMergeCommand);
                    }
                }
                else
                {
                    ExecuteCommand(arg, finalMergeCommand);
                }
            }
            catch (Exception e)
            {
                // Errors whose message mentions "with the same key values" are rethrown with a
                // note pointing at duplicate IDs in the source plus the server text; all others
                // are rethrown unchanged.
                if (e.Message.IndexOf("with the same key values", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    throw new Exception("ID duplicates detected in source. Could not perform MERGE. Internal Msg: " + e.Message);
                }

                throw;
            }

            // The counter is cleared only after a successful MERGE, and the reader, if any, is
            // handed back to JobEnd.
            _rowCounter = 0;
            return result;
        }

        /// <summary>
        /// Reports whether a dedupe order is a ready expression rather than a single column name.
        /// "A, B", "LEN(Name)" and "UpdatedAt desc" return true; "UpdatedAt", blank and "(Default)"
        /// return false.
        /// </summary>
        public static bool IsCustomOrderBy(string argDuplicateOrderBy)
        {
            if (string.IsNullOrWhiteSpace(argDuplicateOrderBy) || argDuplicateOrderBy == "(Default)")
                return false;

            if (argDuplicateOrderBy.Contains(",")
                || argDuplicateOrderBy.Contains("(")
                || argDuplicateOrderBy.ToLowerInvariant().Contains(" asc"))
                return true;

            return argDuplicateOrderBy.ToLowerInvariant().Contains(" desc");
        }

        /// <summary>
        /// Logs the statement, then returns an open reader whose disposal belongs to the caller.
        /// </summary>
        protected static IDataReader ExecuteReader(SqlBulkLoaderArg arg, string sql)
        {
            arg.Logger.FireInfo(sql, true);
            return DataHelper.ExecuteReader(arg.Connection, sql, false, 0, false);
        }

        /// <summary>
        /// Does nothing when no staging post-command is set; otherwise it expands Arg's special
        /// placeholders before running it.
        /// </summary>
        private static void EnsureTempPostExecuteCommand(SqlBulkLoaderArg a)
        {
            if (!string.IsNullOrEmpty(a.TempPostExecuteCommand))
            {
                string sql = a.ReplaceSpecialPlaceholder(a.TempPostExecuteCommand);

                ExecuteCommand(a, sql);
            }
        }

        /// <summary>
        /// With alwaysQuote false, a name starting with a letter followed by up to 64 letters,
        /// digits or underscores is left bare, so OrderId stays OrderId while "Order Id" becomes
        /// "\"Order Id\"" for double quotes.
        /// </summary>
        public static string Quote(string identifier, string qStart, string qEnd, bool alwaysQuote = true)
        {
            if (alwaysQuote)
                return qStart + identifier + qEnd;

            if (Regex.IsMatch(identifier, @"^[a-zA-Z][a-zA-Z0-9_]{0,64}\z"))
                return identifier;//No need to Quote
            else
                return qStart + identifier + qEnd;
        }

        /// <summary>
        /// Yields the columns used in row comparison: non-key, non-identity columns that are not
        /// excluded from comparison. A null argument or column list gives an empty list.
        /// </summary>
        private static List<DbColumnInfo> excludeIdentityIfNeeded(SqlBulkLoaderArg a, bool excludeIdentity = true)
        {
            //excludeIdentity - Specifies wether identity should be excluded or not
            if (a == null || a.Columns == null) return new List<DbColumnInfo>();

            return a.Columns.OfType<DbColumnInfo>()
                .Where(p => !p.IsKey && !p.IsIdentity)
                .Where(p => p != null &&
                            !p.ExcludeFromRowCompare &&
                            !excludeIdentity || (!p.IsIdentity && excludeIdentity))
                .Where(p => !p.ExcludeFromRowCompare)
                .ToList();
        }


        /// <summary>
        /// Upsert for engines without MERGE. It builds a single script of UPDATE, then DELETE, then
        /// INSERT and runs it as one command. Because the update runs before the insert, newly
        /// inserted rows are never compared or updated. It always returns null.
        /// </summary>
        private static IDataReader PerformUpsertMergeSimple(SqlBulkLoaderArg a) //merge for other type of database
        {
            string tempTableName = a.TempTableName;
            string destTableName = a.DestinationTableName;

            StringBuilder sbSql = new StringBuilder();


            // A custom staging table on PostgreSQL or Redshift is double-quoted, matching the
            // quoted name used when it was created and when rows were copied into it.
            if (a.DbEngineType == DbEngineType.PostgreSql || a.DbEngineType == DbEngineType.Redshift)
            {
                if (a.UseCustomTempTable)
                {
                    tempTableName = DataHelper.QuoteAround(tempTableName, "\"", false, true, true);
                }
            }

            // Quote marks follow the engine: brackets for SQL Server and double quotes elsewhere.
            // Only PostgreSQL uses now(); Redshift and the others get getdate().
            string qResultStart = a.DbEngineType == DbEngineType.MsSqlServer ? "[" : "\"";
            string qResultEnd = a.DbEngineType == DbEngineType.MsSqlServer ? "]" : "\"";
            string qNow = a.DbEngineType == DbEngineType.PostgreSql ? "now()" : "getdate()";

            // Keys compared against the bare destination name, for example "orders.id=src.id"; the
            // reversed form compares against alias A for the DELETE and INSERT subqueries.
            string keyCompareSql = string.Join(" AND ", a.KeyColumns.Select(p => destTableName + "." + Quote(p, qResultStart, qResultEnd, false) + "=src." + Quote(p, qResultStart, qResultEnd, false)).ToArray());
            string keyCompareSqlReversed = string.Join(" AND ", a.KeyColumns.Select(p => "src." + Quote(p, qResultStart, qResultEnd, false) + "=A." + Quote(p, qResultStart, qResultEnd, false)).ToArray());

            // Explicit identity values need IDENTITY_INSERT on SQL Server only; it is switched off
            // again once the script has run.
            bool identityInsertEnabled = a.DbEngineType == DbEngineType.MsSqlServer && (a.KeepIdentity || a.Columns.Any(p => p.IsIdentity));

            if (identityInsertEnabled)
            {
                ExecuteCommand(a, string.Format("SET IDENTITY_INSERT  {0} ON", destTableName));
            }

            // Only affects the progress comments written into the script; each action still
            // depends on its own flag.
            bool isUpsert = a.Update && a.Insert;

            // Dedupe is not available on this path, so any mode other than None stops before any
            // statement of the script is built.
            if (a.DuplicateRemovalMode != DuplicateRemovalMode.None)
            {
                throw new Exception("DuplicateRemovalMode " + a.DuplicateRemovalMode.ToString() + " is not supported for this database engine. Please set it to None.");
            }

            EnsureTempPostExecuteCommand(a);

            if (a.Update)
            {
                // As in MERGE, keys and identity columns are never overwritten; names are quoted
                // only when Quote requires it.
                string sqlUpdateExpr = string.Join(",", a.Columns.Where(p => (!p.IsKey && !p.IsIdentity)).Select(p => Quote(p.Name, qResultStart, qResultEnd, false) + "=src." + Quote(p.Name, qResultStart, qResultEnd, false)).ToArray());

                // The update-time column is appended only when it is not already loaded, for
                // example ,"updated_on"=now() on PostgreSQL.
                if (!string.IsNullOrEmpty(a.ColumnLastUpdatedOn) && !a.Columns.Any(p => string.Equals(p.Name, a.ColumnLastUpdatedOn, StringComparison.OrdinalIgnoreCase)))
                {
                    sqlUpdateExpr = sqlUpdateExpr + "," + qResultStart + a.ColumnLastUpdatedOn + qResultEnd + "=" + qNow;
                }
                string rowCompareExpr = "";


                if (a.RowCompareMode == RowCompareMode.KeyAndColumns)
                {
                    // PostgreSQL compares md5 hashes of '#' followed by the concatenated columns,
                    // so a row is updated only when its non-key values differ.
                    if (a.DbEngineType == DbEngineType.PostgreSql)
                    {
                        var allColumns = excludeIdentityIfNeeded(a, true);

                        string sqlJoinAllTableColumns = string.Join(",", allColumns
                            .Select(p => "src." + Quote(p.Name, qResultStart, qResultEnd, false))
                            .ToArray());

                        rowCompareExpr = " AND md5(concat('#',concat(" + sqlJoinAllTableColumns + "))) <> md5(concat('#',concat(" + sqlJoinAllTableColumns.Replace("src.", destTableName + ".") + ")))";
                    }
                    else
                    {
                        var allColumns = excludeIdentityIfNeeded(a, true);

                        // Other engines compare plain CONCAT strings with '|' between columns,
                        // which keeps ('ab','c') distinct from ('a','bc'). For Name and Qty the
                        // result is "CONCAT(src.Name,'|',src.Qty) <>
                        // CONCAT(orders.Name,'|',orders.Qty)".
                        string concatColumns = string.Join(",'|',", allColumns
                            .Select(p => "src." + Quote(p.Name, qResultStart, qResultEnd, false))
                            .ToArray());

                        string concatColumnsForDest = concatColumns.Replace("src.", destTableName + ".");

                        // With no comparable columns no compare condition is added, so every
                        // matched row is updated.
                        if (!string.IsNullOrEmpty(concatColumns))
                            rowCompareExpr = " AND CONCAT(" + concatColumns + ") <> CONCAT(" + concatColumnsForDest + ")";
                    }
                }

                // With no settable column, no UPDATE statement is emitted.
                if (!string.IsNullOrEmpty(sqlUpdateExpr))
                {
                    if (isUpsert)
                    {
                        sbSql.Append("\r\n-- Update existing rows");
                    }

                    sbSql.Append("\r\nUPDATE " + destTableName + " SET " + sqlUpdateExpr + " FROM " + tempTableName + " src WHERE " + keyCompareSql + rowCompareExpr + ";");
                }
            }
            // Deletes are supported on this path only for PostgreSQL and Redshift; any other
            // engine, including SQL Server when MERGE is ruled out, throws here.
            if (a.Delete)
            {
                if (a.DbEngineType == DbEngineType.PostgreSql || a.DbEngineType == DbEngineType.Redshift)
                {
                    if (a.Action == MergeMode.Sync)
                    {
                        // The Redshift DELETE names the table without an alias, so the A.
                        // references in the key condition are rewritten to the table name.
                        if (a.DbEngineType == DbEngineType.Redshift)
                        {
                            sbSql.AppendFormat(@"
--BEGIN MAIN DELETE LOGIC
DELETE FROM {0} WHERE NOT EXISTS (SELECT 1 FROM {1} src WHERE {2});
--END MAIN DELETE LOGIC", destTableName, tempTableName, keyCompareSqlReversed.Replace("A.", destTableName + "."));
                        }
                        else
                        {
                            sbSql.AppendFormat(@"
--BEGIN MAIN DELETE LOGIC
DELETE FROM {0} A WHERE NOT EXISTS (SELECT 1 FROM {1} src WHERE {2});
--END MAIN DELETE LOGIC", destTableName, tempTableName, keyCompareSqlReversed);
                        }
                        sbSql.AppendLine("");
                    }
                    else
                    {
                        // Without Sync, target rows missing from the source are soft-deleted by
                        // setting IsDeleted = 1 instead of being removed.
                        sbSql.AppendFormat(@"
--BEGIN MAIN SOFTDELETE LOGIC
UPDATE {0} SET IsDeleted = 1 WHERE NOT EXISTS (SELECT 1 FROM {1} src WHERE {2});
--END MAIN SOFTDELETE LOGIC", destTableName, tempTableName, keyCompareSqlReversed.Replace("A.", destTableName + "."));
                        sbSql.AppendLine("");
                    }
                }
                else
                {
                    throw new Exception("Delete is only supported for PostgreSQL or Redshift when MERGE is not available.");
                }
            }
            if (a.Insert)
            {

                // Insert column names are always quoted, unlike the key and update expressions,
                // which are quoted only when needed.
                string insertColumns = string.Join(",", a.Columns.Select(p => Quote(p.Name, a.DbEngineType == DbEngineType.MsSqlServer ? "[" : "\"",
                    a.DbEngineType == DbEngineType.MsSqlServer ? "]" : "\"")).ToArray());
                string insertValues = string.Join(",", a.Columns.Select(p => "src." + Quote(p.Name, a.DbEngineType == DbEngineType.MsSqlServer ? "[" : "\"",
                    a.DbEngineType == DbEngineType.MsSqlServer ? "]" : "\"")).ToArray());
                // Every key of the joined target row must be NULL, for example "A.id IS NULL",
                // meaning the source row found no match.
                string missingKeys = string.Join(" AND ", a.KeyColumns.Select(p => "A." + Quote(p, qResultStart, qResultEnd, false) + " IS NULL").ToArray());

                if (!string.IsNullOrEmpty(a.ColumnCreatedOn))
                {
                    if (!a.Columns.Any(p => string.Equals(p.Name, a.ColumnCreatedOn, StringComparison.OrdinalIgnoreCase)))
                    {
                        insertColumns = insertColumns + "," + qResultStart + a.ColumnCreatedOn + qResultEnd;

                        insertValues += "," + qNow + " ";
                    }
                }

                // A left anti-join inserts only staging rows whose keys are not yet in the
                // destination, so rows updated above are not inserted again.
                sbSql.AppendFormat(@"
		INSERT INTO {0} ({1}) SELECT {2} FROM {3} src LEFT OUTER JOIN {0} A ON {4} WHERE {5}",
                    destTableName, insertColumns, insertValues, tempTableName, keyCompareSqlReversed, missingKeys + ";");

            }
            if (isUpsert)
            {
                sbSql.Append("\r\n-- Upsert completed");
            }
            // The whole script goes to the server as one command, so a failure in any statement
            // surfaces from this single call.
            ExecuteCommand(a, sbSql.ToString());

            if (identityInsertEnabled)
            {
                ExecuteCommand(a, string.Format("SET IDENTITY_INSERT {0} OFF", destTableName));
            }
            // This path never yields OUTPUT rows, and _rowCounter is left unchanged.
            return null;

        }

        /// <summary>
        /// Forces the next Write or JobStart to rebuild the copy manager and reader, and closes the
        /// connection, ignoring any close error. The job, batch and staging flags are left as they
        /// are.
        /// </summary>
        public void Reset()
        {
            this._bulkCopyInitialized = false;
            this._reader = null;

            try
            {
                if (this.arg.Connection != null)
                {
                    if (this.arg.Connection.State != ConnectionState.Closed)
                    {
                        this.arg.Connection.Close();
                    }
                }
            }
            catch (Exception) { }
        }


        /// <summary>
        /// Builds the copy manager once. It requires a connection and rejects OutputProcessed on
        /// non-SQL Server engines. A closed or broken connection is opened first.
        /// </summary>
        private void EnsureBulkCopyManagerInit(bool forceInit = true)
        {

            if (this._bulkCopyInitialized) return;

            if (this.arg.Connection == null)
            {
                throw new Exception("A valid connection object is required for bulk Loader");
            }

            if (Arg.DbEngineType != DbEngineType.MsSqlServer)
            {

                if (Arg.OutputProcessed)
                    throw new Exception("Detected DbEngine Type " + Arg.DbEngineType.ToString() + ". OutputProcessed flag is enabled though we cannot return output parameters for this engine. Please disable OutputProcessed in order to proceed.");
            }

            if (this.arg.Connection.State == ConnectionState.Closed || arg.Connection.State == ConnectionState.Broken)
            {
                this.arg.Connection.Open();
            }

            SqlBulkCopyOptions options = SqlBulkCopyOptions.Default;
            // Each true Arg flag adds its bulk-copy option, so KeepIdentity plus TableLock gives
            // KeepIdentity|TableLock, and with no flags set it stays Default.
            options =
                (Arg.KeepIdentity ? SqlBulkCopyOptions.KeepIdentity : SqlBulkCopyOptions.Default) |
                (Arg.CheckConstraints ? SqlBulkCopyOptions.CheckConstraints : SqlBulkCopyOptions.Default) |
                (Arg.KeepNulls ? SqlBulkCopyOptions.KeepNulls : SqlBulkCopyOptions.Default) |
                (Arg.FireTriggers ? SqlBulkCopyOptions.FireTriggers : SqlBulkCopyOptions.Default) |
                (Arg.TableLock ? SqlBulkCopyOptions.TableLock : SqlBulkCopyOptions.Default) |
                (Arg.UseInternalTransaction ? SqlBulkCopyOptions.UseInternalTransaction : SqlBulkCopyOptions.Default);


            // The factory picks the copy manager by engine and is given both the writer connection
            // and the main connection.
            this.sqlBulk = BulkCopyManagerFactory.CreateCopyManager(arg.DbEngineType, arg.WriterConnection, arg.Connection, new SqlBulkCopyManagerOptions() { Options = options });
            this.sqlBulk.Logger = Arg.Logger;


            this.sqlBulk.DestinationTableName = this.arg.DestinationTableName;
            this.sqlBulk.BulkCopyTimeout = 0;

            this.sqlBulk.BatchSize = Arg.BatchSize;

            // Without an explicit NotifyAfter, progress is reported once per batch, so a BatchSize
            // of 5000 notifies every 5000 rows.
            if (arg.NotifyAfter > 0)
            {
                sqlBulk.NotifyAfter = arg.NotifyAfter;
            }
            else
            {
                sqlBulk.NotifyAfter = sqlBulk.BatchSize;
            }

            // forceInit may replace the staging name with a newly generated one before the copy
            // target is pointed at it; the identity re-init passes false so the existing name is
            // kept.
            if (forceInit)
            {
                CreateTempTableNameIfNeeded();
                ReassignDestinationTableNameToStageIfNeeded();
            }
            else
            {
                ReassignDestinationTableNameToStageIfNeeded();
            }

            _bulkCopyInitialized = true;
        }

        /// <summary>
        /// In upsert mode, rows go to the staging table instead of the destination; in plain mode
        /// the destination set during init stays.
        /// </summary>
        private void ReassignDestinationTableNameToStageIfNeeded()
        {
            if (!Arg.EnableUpsertMode) return;


            if (Arg.DbEngineType != DbEngineType.MsSqlServer)
            {
                // A custom staging name on non-SQL Server engines is double-quoted so that it
                // matches the quoted name used at creation.
                if (Arg.UseCustomTempTable)
                {
                    if (Arg.DbEngineType == DbEngineType.PostgreSql || Arg.DbEngineType == DbEngineType.Redshift)
                    {
                        sqlBulk.DestinationTableName = DataHelper.QuoteAround(Arg.TempTableName, "\"", false, true, true);
                    }
                    else
                    {
                        sqlBulk.DestinationTableName = DataHelper.QuoteAround(Arg.TempTableName, "\"", false, true, true);
                    }
                }
                else
                {
                    sqlBulk.DestinationTableName = Arg.TempTableName;
                }

            }
            else
                sqlBulk.DestinationTableName = Arg.TempTableName;
        }

        /// <summary>
        /// Generates a staging name when no custom table is used or when the configured name is the
        /// literal placeholder. The name is "T", a 17-digit local timestamp, an underscore and a
        /// GUID's 32 hex digits, which makes collisions between loads unlikely.
        /// </summary>
        private void CreateTempTableNameIfNeeded()
        {
            _explicitTempTableDefined = !string.IsNullOrEmpty(Arg.TempTableName) ? Arg.TempTableName == "_tempTable_xyz_" : false;


            // When the connection string names PostgreSQL, the merge check runs first so that
            // _mergeRestricted is current before the name is chosen.
            bool isPostgres = Arg.Connection.ConnectionString.IndexOf("PostgreSQL", StringComparison.OrdinalIgnoreCase) > 0;
            if (isPostgres)
            {
                bool supportsOnConflict = IsQueryBasedMergeSupported(Arg);

                // A restricted server with no staging name configured marks the name as generated,
                // so one is created below and later dropped.
                if (_mergeRestricted)
                {
                    if (string.IsNullOrEmpty(Arg.TempTableName))
                    {
                        _explicitTempTableDefined = true;
                    }
                }
            }

            if (!Arg.UseCustomTempTable || _explicitTempTableDefined)
            {
                string uuId = "T" + DateTime.Now.ToStringInvariant("yyyyMMddHHmmssfff") + "_" + Guid.NewGuid().ToString().Replace("-", "");


                string tempPrefix = "#"; //Local Temporary table prefix is #

                // Only SQL Server gets the '#' local temporary prefix, and not for the placeholder
                // or restricted cases, where the staging table is a regular table.
                if (Arg.DbEngineType != DbEngineType.MsSqlServer || _explicitTempTableDefined || _mergeRestricted)
                {
                    tempPrefix = "";
                }

                if (isPostgres)
                {
                    Arg.TempTableName = tempPrefix + uuId;
                }
                else
                    Arg.TempTableName = tempPrefix + uuId;
            }
        }

        private void OnSqlRowsCopied(object sender, SqlRowsCopiedEventArgs e)
        {
            Console.WriteLine("Copied {0}", e.RowsCopied);
        }


        /// <summary>
        /// Writes one batch. The rows are turned into a list once, because both the reader and the
        /// error diagnostics walk them. Setup runs before the copy, and the row counter is
        /// increased only after a successful copy.
        /// </summary>
        public void Write(IEnumerable<Record> rows)
        {

            IList<Record> list = rows as IList<Record>;

            if (list == null) list = rows.ToList();


            if (this._reader == null)
            {
                this._reader = new RecordReader(list);
            }
            else
            {
                // Later batches refill the existing reader instead of creating a new one, so the
                // copy manager keeps reading from the same object.
                this._reader.Reload(list, false);
            }


            EnsureBulkCopyManagerInit(true);
            InitColumnMappingsIfNeeded(list);
            CreateIndexAndTempTableIfNeeded(true);
            // Each catch branch below handles one kind of SQL Server copy error by rebuilding the
            // message with the offending column names, the values and the schema details read from
            // the copy manager.
            try
            {
                sqlBulk.WriteToServer(this._reader);
                _rowCounter += list.Count;
            }
            catch (Exception ex)
            {
                bool isHandled = false;
                try
                {

                    if (Arg.DbEngineType == DbEngineType.MsSqlServer)
                    {
                        if (ex.Message.Contains("String or binary data would be truncated."))
                        {

                            // The quoted value that follows "The statement has been terminated."
                            // in the message is read as a 1-based column number; if the text does
                            // not match, the conversion throws and the original error is rethrown.
                            string searchErrorRegex = @"The statement has been terminated.*\s.*'(.*)'";
                            int columnIndex = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(ex.Message.ToString(), searchErrorRegex, RegexOptions.CultureInvariant).Groups[1].Value) - 1;

                            object[] CopyColumnsMappingAsObject = GetSqlBulkCopyInternalColMeta();

                            StringBuilder allOffendingColumns = new StringBuilder();
                            Record rec0 = list.FirstOrDefault();

                            string  allOffendingColumnValues = "";

                            // Only the first record is checked, with disableSwapOrder true, so the
                            // reported column is listed even if its value looks short enough.
                            allOffendingColumnValues = LogColLenIssueIfNeeded(CopyColumnsMappingAsObject, allOffendingColumns, rec0, ref allOffendingColumnValues, columnIndex, true, 1);

                            isHandled = true;

                            throw new Exception(ColLengthIssueGetException(allOffendingColumns, allOffendingColumnValues, ex, true));

                        }
                    }


                    if (Arg.DbEngineType == DbEngineType.MsSqlServer)
                    {
                        // Scans rows in order, checking every mapped column, and stops after the
                        // first row that yields an offender; rowIndex counts from 1 for the
                        // message.
                        if (ex.ToString().Contains("Received an invalid column length from the bcp client for colid"))
                        {

                            object[] CopyColumnsMappingAsObject = GetSqlBulkCopyInternalColMeta();

                            StringBuilder allOffendingColumns = new StringBuilder();
                            string allOffendingColumnValues = "";

                            int rowIndex = 1;
                            foreach (Record rec in rows)
                            {

                                for (int i = 0; i < CopyColumnsMappingAsObject.Length; i++)
                                {
                                    allOffendingColumnValues = LogColLenIssueIfNeeded(CopyColumnsMappingAsObject, allOffendingColumns, rec, ref allOffendingColumnValues, i, false, rowIndex);
                                }
                                rowIndex++;
                                if (!string.IsNullOrEmpty(allOffendingColumnValues)) break;
                            }
                            isHandled = true;
                            throw new Exception(ColLengthIssueGetException(allOffendingColumns, allOffendingColumnValues, ex, false));

                        }
                    }

                    if (Arg.DbEngineType == DbEngineType.MsSqlServer)
                    {
                        // Same scan as above, but looking for DateTime values outside the SQL
                        // Server range in DateTime or SmallDateTime columns.
                        if (ex.ToString().Contains("is not a valid value for the Type of column"))
                        {

                            object[] CopyColumnsMappingAsObject = GetSqlBulkCopyInternalColMeta();

                            StringBuilder allOffendingColumns = new StringBuilder();
                            string allOffendingColumnValues = "";

                            int rowIndex = 1;
                            foreach (Record rec in rows)
                            {
                                for (int i = 0; i < CopyColumnsMappingAsObject.Length; i++)
                                {
                                    allOffendingColumnValues = LogColTypeErrorIfNeeded(CopyColumnsMappingAsObject, allOffendingColumns, rec, ref allOffendingColumnValues, i, false, rowIndex);
                                }
                                rowIndex++;
                                if (!string.IsNullOrEmpty(allOffendingColumnValues)) break;
                            }

                            isHandled = true;
                            throw new Exception(ColTypeIssueGetException(allOffendingColumns, allOffendingColumnValues, ex, false));

                        }
                    }




                }
                catch (Exception ex2)
                {
                    // A diagnostic exception built above is thrown as is; if the diagnostics
                    // themselves failed, the original copy error is rethrown instead.
                    if (isHandled)
                        throw ex2;
                    else
                        throw ex;
                }
                // Errors matching none of the known messages are rethrown unchanged.
                throw;
            }



        }

        /// <summary>
        /// The word after "offending" is "column" when the check was forced for one column, and
        /// "row" when rows were scanned.
        /// </summary>
        private static string ColLengthIssueGetException(StringBuilder allOffendingColumns, string allOffendingColumnValues, Exception ex, bool disableSwapOrder = false)
        {
            string contextMsg = disableSwapOrder ? "column" : "row";
            string finalErrMsg = string.Format("Possible offending {3} detected. Value(s): {0}\r\nDetails:\r\n{1}\r\nOriginal error: {2}",
                allOffendingColumnValues, allOffendingColumns.ToString(),
                ex == null ? null : ex.Message, contextMsg);
            return finalErrMsg;
        }

        /// <summary>
        /// Same message shape as the length case, tagged as an invalid data type.
        /// </summary>
        private static string ColTypeIssueGetException(StringBuilder allOffendingColumns, string allOffendingColumnValues, Exception ex, bool disableSwapOrder = false)
        {
            string contextMsg = disableSwapOrder ? "column" : "row";
            return string.Format("Possible offending {3} detected (invalid data type). Value(s): {0}\r\nDetails:\r\n{1}\r\nOriginal error: {2}",
                allOffendingColumnValues, allOffendingColumns.ToString(),
                ex != null ? ex.Message : null, contextMsg);
        }

        /// <summary>
        /// An inclusive range check against the SqlDateTime limits; DateTime.MinValue, for example,
        /// fails it.
        /// </summary>
        public static bool IsSqlDateTimeSafe(DateTime date)
        {
            return date >= SqlDateTime.MinValue.Value && date <= SqlDateTime.MaxValue.Value;
        }

        /// <summary>
        /// Checks one mapped column of a record against the server schema length and appends a
        /// report line when the value may be too long. It returns the updated comma-separated list
        /// of offending schema columns. The report line has more detail when rows were scanned.
        /// </summary>
        private static string LogColLenIssueIfNeeded(object[] CopyColumnsMappingAsObject, StringBuilder allOffendingColumns, Record rec0, ref string allOffendingColumnValues, int i, bool disableSwapOrder = false, int rowIndex = 1)
        {
            object offendingColumnInfo;
            object sqlType;
            int length;
            GetColumnMetadata(CopyColumnsMappingAsObject, i, out offendingColumnInfo, out length, out sqlType);

            // The record's declared column at the same index is used, which assumes the mapping
            // index lines up with the record's columns.
            int offendingColumnLength = rec0.Columns[i].Length;
            var ssisDataTypeOfOffendingColumn = rec0.Columns[i].DataTypeBase;
            string offendingColumnName = rec0.Columns[i].Name;

            // TEXT, NTEXT and IMAGE are treated as unbounded, so they always pass the
            // declared-length test below.
            if (ssisDataTypeOfOffendingColumn == SsisDataType.DT_NTEXT || ssisDataTypeOfOffendingColumn == SsisDataType.DT_TEXT || ssisDataTypeOfOffendingColumn == SsisDataType.DT_IMAGE)
            {
                offendingColumnLength = int.MaxValue;
            }

            int actual_SchemaLength = length;
            // A value is inspected when the check is forced, or when a string or binary column is
            // declared longer than the schema length.
            if (disableSwapOrder || (ssisDataTypeOfOffendingColumn == SsisDataType.DT_WSTR || ssisDataTypeOfOffendingColumn == SsisDataType.DT_STR
                || ssisDataTypeOfOffendingColumn == SsisDataType.DT_NTEXT || ssisDataTypeOfOffendingColumn == SsisDataType.DT_TEXT || ssisDataTypeOfOffendingColumn == SsisDataType.DT_IMAGE || ssisDataTypeOfOffendingColumn == SsisDataType.DT_BYTES)
                && offendingColumnLength > length)
            {
                // The schema length is in bytes, so for an NVarChar with length 100 the limit
                // becomes 50 characters; the report still shows the raw 100.
                if (sqlType.ToString() == "NVarChar" || sqlType.ToString() == "NChar")
                {
                    //Unicode columns take 2 bytes per char
                    length /= 2;
                }

                int actualColumnLength;
                // The actual length is the byte count for byte arrays, the string length for other
                // values, and 0 for null or DBNull, so a null value is never reported in scan
                // mode.
                if (rec0.Values[i] != null && rec0.Values[i] != DBNull.Value)
                {
                    if (rec0.Values[i] is Byte[])
                    {
                        actualColumnLength = ((byte[])(rec0.Values[i])).Length;
                    }
                    else
                    {
                        actualColumnLength = (rec0.Values[i].ToString()).Length;
                    }
                }
                else
                {
                    actualColumnLength = 0;
                }

                if (disableSwapOrder || actualColumnLength > length)
                {
                    if (disableSwapOrder)
                        allOffendingColumns.AppendLine(string.Format("OffendingColumnName={0},SSIS-DataType={1},ColumnLength={2},Schema Column={3},Schema Type={4},Schema Length={5}"
                        , offendingColumnName, ssisDataTypeOfOffendingColumn, offendingColumnLength, offendingColumnInfo, sqlType, actual_SchemaLength));
                    else
                        allOffendingColumns.AppendLine(string.Format("OffendingColumnName={0},SSIS-DataType={1},ColumnLength={2},ActualColumnLength={3},Row={4},Schema Column={5},Schema Type={6},Schema Length={7}"
                        , offendingColumnName, ssisDataTypeOfOffendingColumn, offendingColumnLength, actualColumnLength, rowIndex, offendingColumnInfo, sqlType, actual_SchemaLength));

                    // Offenders are joined with commas, for example "Name,Code", for the Value(s)
                    // part of the message.
                    if (!string.IsNullOrEmpty(allOffendingColumnValues))
                        allOffendingColumnValues = allOffendingColumnValues + ",";
                    allOffendingColumnValues = allOffendingColumnValues + (offendingColumnInfo != null ? offendingColumnInfo.ToString() : null);
                }
            }
            return allOffendingColumnValues;
        }

        /// <summary>
        /// Only DateTime and SmallDateTime schema columns holding a non-null DateTime are checked;
        /// any other type or value returns the list unchanged.
        /// </summary>
        private static string LogColTypeErrorIfNeeded(object[] CopyColumnsMappingAsObject, StringBuilder allOffendingColumns, Record rec, ref string allOffendingColumnValues, int i, bool disableSwapOrder = false, int rowIndex = 1)
        {
            object offendingColumnInfo;
            object sqlType;
            int length;
            GetColumnMetadata(CopyColumnsMappingAsObject, i, out offendingColumnInfo, out length, out sqlType);

            var ssisDataTypeOfOffendingColumn = rec.Columns[i].DataTypeBase;
            string offendingColumnName = rec.Columns[i].Name;

            if (sqlType.ToString() == "DateTime" || sqlType.ToString() == "SmallDateTime")
            {
                if (rec.Values[i] is System.DateTime && !DataHelper.IsNull(rec.Values[i]))
                {
                    //It is not possible to store dates before 1753 in SQL Server DateTime
                    bool dateIsSafe = IsSqlDateTimeSafe((System.DateTime)rec.Values[i]);

                    if (!dateIsSafe)
                    {
                        allOffendingColumns.AppendLine(string.Format("Row={3},OffendingColumnName={0},SSIS-DataType={1},Value={2},Schema Column={4},SqlDbType={5} - The supplied date is outside of the range supported by SQL Server DateTime"
                            , offendingColumnName, ssisDataTypeOfOffendingColumn, rec.Values[i], rowIndex, offendingColumnInfo, sqlType));

                        if (!string.IsNullOrEmpty(allOffendingColumnValues))
                            allOffendingColumnValues = allOffendingColumnValues + ",";
                        allOffendingColumnValues = allOffendingColumnValues + (offendingColumnInfo != null ? offendingColumnInfo.ToString() : null);
                    }
                }
            }
            return allOffendingColumnValues;
        }

        /// <summary>
        /// Reads the server-side column name, byte length and SQL type of mapping i from
        /// SqlClient's private fields by reflection. If the SqlClient build lacks them, GetField
        /// returns null and the call throws, which Write's inner catch turns back into the original
        /// error.
        /// </summary>
        private static void GetColumnMetadata(object[] CopyColumnsMappingAsObject, int i, out object columnInfo, out int length, out object sqlType)
        {
            object metadataAsObject = CopyColumnsMappingAsObject[i].GetType().GetField("_metadata", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(CopyColumnsMappingAsObject[i]);
            columnInfo = metadataAsObject.GetType().GetField("column", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).GetValue(metadataAsObject);
            length = (int)metadataAsObject.GetType().GetField("length", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).GetValue(metadataAsObject);
            sqlType = metadataAsObject.GetType().GetField("type", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).GetValue(metadataAsObject);
        }

        /// <summary>
        /// Takes the private sorted column-mapping list from the underlying SqlBulkCopy and returns
        /// its internal item array, which the diagnostics index in parallel with the record
        /// columns.
        /// </summary>
        private object[] GetSqlBulkCopyInternalColMeta()
        {
            object sortedColumnMappings = typeof(SqlBulkCopy).GetField("_sortedColumnMappings", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(sqlBulk.GetInnerCopyManager());
            return (object[])sortedColumnMappings.GetType().GetField("_items", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(sortedColumnMappings);
        }

        /// <summary>
        /// Maps record column n to the destination column named by its ExternalColumnName, using
        /// only the first batch. The flag is set before the empty check, so an empty first batch
        /// leaves no mappings for later batches.
        /// </summary>
        private void InitColumnMappingsIfNeeded(IEnumerable<Record> rows)
        {
            if (_columnMappingsInitialized)
                return;

            // JobStart and staging creation come before mapping so that the copy manager exists
            // and the copy target is already the staging table.
            JobStart();
            CreateIndexAndTempTableIfNeeded(true);
            _columnMappingsInitialized = true;

            Record firstRecord = rows.FirstOrDefault();
            if (firstRecord == null)
                return;

            int index = 0;
            foreach (IColumnInfo col in firstRecord.Columns)
            {
                sqlBulk.ColumnMappingsAdd(index, col.ExternalColumnName);
                index++;
            }
        }

        /// <summary>
        /// DataTable path: it goes through the same setup and counting as records, but adds no
        /// column mappings and has no diagnostic error handling.
        /// </summary>
        public void Write(DataTable dt)
        {
            EnsureBulkCopyManagerInit();
            // As for records, the pre-command runs and the staging table is created first.
            JobStart();
            CreateIndexAndTempTableIfNeeded(true);
            sqlBulk.WriteToServer(dt);
            _rowCounter += dt.Rows.Count;
        }

        /// <summary>
        /// Runs cleanup once, and only if a copy manager was created. Because the staging drop and
        /// the post-command share one silent try block, a failed drop also skips the post-command.
        /// Reset then closes the connection.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
                return;
            _disposed = true;


            if (sqlBulk != null)
            {
                try
                {
                    DropTempTableIfNeeded();
                    if (_jobStarted)
                    {
                        ExecutePostCommand();
                    }
                }
                catch (Exception)
                {
                }

                sqlBulk.Close();
                sqlBulk.Dispose();
            }

            Reset();
        }
    }
}
