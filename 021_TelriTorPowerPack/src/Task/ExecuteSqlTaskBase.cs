/*
 * Runs a SQL statement against an SSIS connection manager and, depending on the result set type,
 * either discards the result or stores it in a package variable. The class casts itself to
 * IExecuteSqlTask, so the concrete subclass supplies the statement source type, the result set
 * type and the acquire, query and release operations. This base handles validation, statement
 * resolution, placeholder replacement and variable writes. At run time the parameterless
 * PerformAction wraps ExecuteWithTaskProperties in a retry helper, and that method forwards the
 * stored properties to the parameterised PerformAction. Validate reads the statement through the
 * same GetSourceCode path.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common.Ssis;
using System.ComponentModel;
using System.Threading.Tasks;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using System.Data.SqlClient;
using System.Linq;
using System.Data.OleDb;
using TelriTor.Common;
using System.Data.Common;
using System.IO;
using TelriTor.PowerPack.Common;
using System.Xml.Serialization;
using TelriTor.Common.Data;

namespace TelriTor.PowerPack.Task
{
    using ConnectionManager = Microsoft.SqlServer.Dts.Runtime.ConnectionManager;
    public class ExecuteSqlTaskBase : DtsBaseTask
    {
        /// <summary>
        /// Property names; the PROP_* values are also passed as labels to the validation helpers so
        /// messages name the failing setting.
        /// </summary>
        public const string PROP_RESULTSETTYPE = "ResultsetType";
        public const string PROP_SQLSOURCETYPE = "SqlStatementSourceType";
        public const string PROP_SQLSOURCE = "SqlStatementSource";
        public const string PROP_SQLSOURCE_VARIABLE = "SqlStatementVariable";
        public const string PROP_RESULTSET_VARIABLE = "ResultsetVariable";
        public const string PROP_CONNECTION = "Connection";
        public const string PROP_TIMEOUT = "Timeout";
        /// <summary>
        /// Help texts shown through the Description attributes on the design-time properties below.
        /// </summary>
        protected const string PROP_RESULTSETTYPE_DESC = "ResultSet Type. It can be None, FullResultset or SingleValue. When FullResultset is specified then you have to store result in Object type variable. Full result is ADO.net DataTable. SingleValue is Object datatype";
        protected const string PROP_SQLSOURCETYPE_DESC = "Source of SQL Statement. It can be DirectValue or Variable";

        const string PROP_SQLSOURCE_DESC = "If SqlSourceType=DirectValue then this property holds SQL Statement.";
        const string PROP_SQLSOURCE_VARIABLE_DESC = "If SqlSourceType=Variable then this property holds Variable name which where SQL statement is stored";
        const string PROP_CONNECTION_DESC = "Connection where you want to execute sql command";
        const string PROP_TIMEOUT_DESC = "Command timeout in second. 0 means no command timeout";
        const string PROP_RESULTSET_VARIABLE_DESC = "Variable name which will store Full resultset (ADO.net DataTable) or single value of result. Variable type must be object datatype if storing full resultset";
        #region Member Variables

        private string _resultsetVariable;
        private int _timeout;
        private string _sqlStatementSource;
        private string _sqlStatementVariable;
        /// <summary>
        /// Holds the connection manager's ID rather than its name; the Connection property converts
        /// between the two.
        /// </summary>
        private string _connectionRef;
        #endregion

        public ExecuteSqlTaskBase(string task,string className)
            : base(task,className)
        {
        }
        /// <summary>
        /// Casts on every access, so a subclass that does not implement IExecuteSqlTask fails with
        /// InvalidCastException the first time any member below calls through this.
        /// </summary>
        private IExecuteSqlTask _typedThis { get { return (IExecuteSqlTask)this; } }
        protected override void SetDefaults()
        {
            base.SetDefaults();
        }
        #region Design Time Properties

        [Description(PROP_RESULTSET_VARIABLE_DESC)]
        [Category("Settings")]
        [TaskProperty()]
        public string ResultsetVariable
        {
            get { return _resultsetVariable; }
            set { _resultsetVariable = value; }
        }
        [TaskProperty()]
        [Description(PROP_TIMEOUT_DESC)]
        [Category("Settings")]
        public int Timeout
        {
            get { return _timeout; }
            set { _timeout = value; }
        }
        [TaskProperty()]
        [Description(PROP_SQLSOURCE_DESC)]
        [Category("Settings")]
        public string SqlStatementSource
        {
            get { return _sqlStatementSource; }
            set { _sqlStatementSource = value; }
        }
        [Category("Settings")]
        [TaskProperty()]
        [Description(PROP_SQLSOURCE_VARIABLE_DESC)]
        public string SqlStatementVariable
        {
            get { return _sqlStatementVariable; }
            set { _sqlStatementVariable = value; }
        }
        [Category("Settings")]
        [Description(PROP_CONNECTION_DESC)]
        [TaskProperty()]
        public string Connection { get { return GetConnectionName(Connections, _connectionRef); } set { _connectionRef = GetConnectionID(Connections,value); } }
        #endregion
         
        #region INomalizeableDtsTask Members

        public override DTSExecResult Validate(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log)
        {
            var result = base.Validate(connections, varDispenser, events, log);

            // Collects failures in a flag instead of returning early, so every check runs and
            // reports its own error in one validation pass.
            bool cancelExecute = false;

            try
            {

                if (!ValidateConnection(Connection, "Connection (" + Connection + ")"))
                {
                    cancelExecute = true;
                }

                // Only the setting that matches the source type is checked: a variable name in
                // Variable mode, a non-empty statement in DirectValue mode.
                if (SqlStatementSourceTypeGeneric == SqlStatementSourceTypeGeneric.Variable)
                    if (!ValidateVariable(SqlStatementVariable, PROP_SQLSOURCE_VARIABLE))
                    {
                        cancelExecute = true;
                    }

                if (SqlStatementSourceTypeGeneric == SqlStatementSourceTypeGeneric.DirectValue)
                    if (!ValidateForIsNullOrEmpty(SqlStatementSource, PROP_SQLSOURCE, ""))
                    {
                        cancelExecute = true;
                    }

                // A result variable is required for every result set type except None.
                if (ResultsetTypeGeneric != ExecuteSqlResultsetTypeGeneric.None)
                {
                    if (!ValidateVariable(ResultsetVariable, PROP_RESULTSET_VARIABLE))
                    {
                        cancelExecute = true;
                    }
                }

                // Resolves the statement exactly as execution would, so in Variable mode the
                // variable is read during validation and its text is checked for placeholders.
                if (!ValidatePlaceHolders(GetSourceCode(SqlStatementSourceTypeGeneric, SqlStatementSource, SqlStatementVariable), "", false))
                {
                    cancelExecute = true;
                }

                return (cancelExecute ? DTSExecResult.Failure : DTSExecResult.Success);
            }
            catch (Exception ex)
            {
                // Any exception thrown by a check is reported as an error and turns the result
                // into Failure instead of escaping from Validate.
                FireError(ex);
                result = DTSExecResult.Failure;
            }
            return result;
        }

        private SqlStatementSourceTypeGeneric SqlStatementSourceTypeGeneric
        {
            get { return _typedThis.GetSqlStatementSourceTypeGeneric(); }
        }

        private ExecuteSqlResultsetTypeGeneric ResultsetTypeGeneric
        {
            get { return _typedThis.GetResultsetTypeGeneric(); }
        }

        /// <summary>
        /// Returns the statement text after placeholder replacement. For a source type other than
        /// DirectValue or Variable, an empty string is passed to ReplacePlaceHolders.
        /// </summary>
        string GetSourceCode(SqlStatementSourceTypeGeneric sqlStatementSourceType, string sqlStatementSource, string sqlStatementVariable)
        {
            string _sqlStatement = "";
         
                if (sqlStatementSourceType == SqlStatementSourceTypeGeneric.DirectValue)
                    _sqlStatement = sqlStatementSource; //Read directly from source
                else if (sqlStatementSourceType == SqlStatementSourceTypeGeneric.Variable)
                {
                    string sqlSourceVariable = sqlStatementVariable; //Read from Variable
                    // The cast requires the variable to hold a string; any other non-null value
                    // throws InvalidCastException.
                    _sqlStatement = (string)ReadVariable(sqlSourceVariable); //Get SQL From Variable
                }
            
            return ReplacePlaceHolders(_sqlStatement, false, null); //Do additional PlaceHolder processing here
        }

        protected object PerformAction()
        {
           // Runs ExecuteWithTaskProperties through CommonUtil.RunWithRetry and returns its
           // result. The retry and failure messages are passed along with this task and the
           // statement variable name.
           return CommonUtil.RunWithRetry<object, Exception>(ExecuteWithTaskProperties, 6, 5, "Retrying to get SQL statement from Variable."
                , "Failed to get SQL statement from variable.\nPrefix ordinal position(0-Based) with Variable Name\nE.g. User::Counter\n\nParameters supported:\n?=0, ?=1 etc\n\nNamed parameters supported:\n@MyParam=0, @MyParam1=1 etc",this,SqlStatementVariable);
        }


        /// <summary>
        /// Executes the statement and either writes the result to resultsetVariable or, when
        /// testMode is true, returns it without writing anything. It returns null when testMode is
        /// false or the type is None. extraProps is passed through unchanged to the subclass query
        /// methods. funGetVariableType overrides the lookup of the target variable's type for
        /// SingleValue.
        /// </summary>
        protected object PerformAction(string connection, SqlStatementSourceTypeGeneric sqlStatementSourceType, string sqlStatementSource, string sqlStatementVariable, ExecuteSqlResultsetTypeGeneric resultsetType, string resultsetVariable, int timeout, Dictionary<string, object> extraProps, bool testMode, Func<string, TypeCode> funGetVariableType)
        {
            //Get a connection from connection property
            ConnectionManager con = Connections[connection];

            object sqlCon = null;
            object testResult = null;

            try
            {
                // Obtained from the subclass inside the try block, so the finally block releases
                // it only if acquisition succeeded and sqlCon is not null.
                sqlCon = _typedThis.AquireConnection(con);


                string sqlStatement = GetSourceCode(sqlStatementSourceType, sqlStatementSource, sqlStatementVariable);


                // With None the query still runs, but nothing is written or returned, even in
                // testMode.
                if (resultsetType == ExecuteSqlResultsetTypeGeneric.None)
                {

                    _typedThis.ExecuteQuery(sqlCon, sqlStatement, timeout, extraProps);

                    FireInformation("No result to save from sql statement.");
                }
                else if (resultsetType == ExecuteSqlResultsetTypeGeneric.FullResultset) //Will store SQL recordset into ADO.NET DataTable
                {
                    // The row and column counts reported below come from this DataTable, so the
                    // statement must return a table.
                    DataTable tbl = _typedThis.ExecuteQueryAsDataTable(sqlCon, sqlStatement, timeout, extraProps);
                    if (testMode)
                    {
                        testResult = tbl;
                    }
                    else
                    {
                        //Write variable
                        WriteVariable(resultsetVariable, tbl);
                        FireInformation("Stored SQL Result to variable: " + resultsetVariable + ". No Of Rows Returned by SQL: " + tbl.Rows.Count + ". No of columns returned by SQL: " + tbl.Columns.Count);
                    }
                }
                else if (resultsetType == ExecuteSqlResultsetTypeGeneric.RawResult)
                {
                    object tbl = _typedThis.ExecuteQueryAsRawResult(sqlCon, sqlStatement, timeout, extraProps);
                    if (testMode)
                    {
                        testResult = tbl;
                    }
                    else
                    {
                        //Write variable
                        WriteVariable(resultsetVariable, tbl);
                        FireInformation("Raw result executed. Store full result in Variable: " + resultsetVariable);
                    }
                }
                else if (resultsetType == ExecuteSqlResultsetTypeGeneric.SingleValue)
                {
                    // The target variable's TypeCode is passed to the subclass so it can shape the
                    // single value to fit the variable. When no function is given, GetVariableType
                    // reads it from the variable itself.
                    TypeCode resultSetVariableType = (funGetVariableType == null ? GetVariableType(resultsetVariable): funGetVariableType(resultsetVariable));
                   
                    object dv = _typedThis.ExecuteQueryAsSingleValue(sqlCon, sqlStatement, timeout,resultSetVariableType, extraProps);
                    if (testMode)
                    {
                        testResult = dv;
                    }
                    else
                    {
                        // A null result leaves the variable's existing value unchanged and only
                        // logs an information message.
                        if (dv != null)
                        {
                            WriteVariable(resultsetVariable, dv);
                            FireInformation("Stored SQL Result to variable: " + resultsetVariable);
                        }
                        else
                        {
                            FireInformation("SQL result is NULL. Nothing to save.");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                
                // Every exception from acquisition, statement resolution or the query is passed,
                // together with the connection object, to SsisHelper.ThrowEmptyPasswordError.
                SsisHelper.ThrowEmptyPasswordError(ex,sqlCon, null, "", LogLevel);
            }
            finally
            {
                if (sqlCon != null)
                {
                    // The release receives both the connection manager and the acquired object,
                    // and it runs on both success and failure.
                    _typedThis.ReleaseConnection(con, sqlCon);
                }
            }
            return testResult;
        }

        private object ExecuteWithTaskProperties()
        {
            // The stored task properties go in as arguments, with no extra properties, testMode
            // off and no type function, so SingleValue falls back to GetVariableType and results
            // are written to the variable.
            return PerformAction(Connection, SqlStatementSourceTypeGeneric, SqlStatementSource, SqlStatementVariable, ResultsetTypeGeneric, ResultsetVariable, Timeout, null, false, null);
        }
  
        #endregion

    }
}
