using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Ssis;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Task
{
    /// <summary>
    /// What the MongoDB and Amazon DynamoDB Execute SQL Tasks share (as the Redshift task has it):
    /// their result and statement-source settings (each task's own enums, TResultset and TSource),
    /// the generic forms ExecuteSqlTaskBase reads, and Execute: the licence check of the task's
    /// licence types, then PerformAction.
    /// </summary>
    public abstract class NoSqlExecuteSqlTaskBase<TResultset, TSource> : ExecuteSqlTaskBase
        where TResultset : struct where TSource : struct
    {
        /// <summary>
        /// The defaults are set after the base constructor has run.
        /// </summary>
        protected NoSqlExecuteSqlTaskBase() : base(AssemblyInfo.BaseName, AssemblyInfo.InformationalVersion) { SetDefaults(); }

        [TaskProperty]
        [Description(PROP_RESULTSETTYPE_DESC)]
        [Category("Settings")]
        public TResultset ResultsetType { get; set; }

        [TaskProperty]
        [Description(PROP_SQLSOURCETYPE_DESC)]
        [Category("Settings")]
        public TSource SqlStatementSourceType { get; set; }

        protected abstract List<LicenseType> LicenseTypes { get; }

        public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, object transaction)
        {
            // The base call comes first. Its return value is ignored, and only the code below
            // decides the task's result.
            base.Execute(connections, varDispenser, events, log, transaction);

            // This sits outside the try, so anything it throws is neither reported by the catch
            // nor followed by Release.
            CheckLicenseDts(false, LicenseTypes);

            try
            {
                PreExecute(connections, varDispenser, events, log);
                PerformAction();
                return DTSExecResult.Success;
            }
            catch (Exception ex)
            {
                // At Debug level or above, the whole exception text with its stack trace is
                // logged; below that, only the message.
                FireErrorWithArgs(-1073548540, LogLevel >= LogDetailLevel.Debug ? ex.ToString() : ex.Message);
                return DTSExecResult.Failure;
            }
            finally
            {
                // Runs on success and on failure alike.
                Release();
            }
        }

        /// <summary>
        /// The conversion goes by member name, so TSource and TResultset must name their members as
        /// the generic enums do.
        /// </summary>
        public SqlStatementSourceTypeGeneric GetSqlStatementSourceTypeGeneric() { return EnumHelper.ConvertEnumTypeByName<TSource, SqlStatementSourceTypeGeneric>(SqlStatementSourceType); }
        public ExecuteSqlResultsetTypeGeneric GetResultsetTypeGeneric() { return EnumHelper.ConvertEnumTypeByName<TResultset, ExecuteSqlResultsetTypeGeneric>(ResultsetType); }
        public void SetSqlStatementSourceTypeGeneric(SqlStatementSourceTypeGeneric value) { SqlStatementSourceType = EnumHelper.ConvertEnumTypeByName<SqlStatementSourceTypeGeneric, TSource>(value); }
        public void SetResultsetTypeGeneric(ExecuteSqlResultsetTypeGeneric value) { ResultsetType = EnumHelper.ConvertEnumTypeByName<ExecuteSqlResultsetTypeGeneric, TResultset>(value); }
    }
}
