/*
 * Holds what a data read needs: the source text, which is either a SELECT statement or a plain
 * table name, plus row limit, batching, output and throttle settings. The constructor decides
 * which kind the text is. Only for a query does ParseQuery fill columns, table, filter, sort and
 * options from the parser's result, and it may lower MaxRows from a TOP clause.
 * GetAdjustedBatchSize, RemainingRows and ReachedMaxRowLimit compare MaxRows with ProcessedRows,
 * which the caller advances, and WaitIfNeeded pauses between requests.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using TelriTor.Common.Parser.Query;
using TelriTor.Common.Data;
using TelriTor.Common.NoSql;
using TelriTor.Common.Util;


namespace TelriTor.Common
{
    public class QuerySpecs
    {
        /// <summary>
        /// The parser runs only when the text was recognised as a query; a table name is never
        /// parsed.
        /// </summary>
        public QuerySpecs(string sqlOrTable, TelriTor.Common.Parser.Query.ParserType parserType)
            : this(sqlOrTable)
        {
            if(IsQuery)
               ParseQuery(parserType);
        
        }

        /// <summary>
        /// Defaults to a console logger; WaitIfNeeded skips logging when this is null.
        /// </summary>
        public ILogger Logger = new ConsoleLogger();

        private List<string> _columnsUsed = new List<string>(); // Include both output and used in where clause

        /// <summary>
        /// Null text is treated as empty and becomes a non-query with an empty TableName. Detection
        /// works on a lowercased, trimmed copy with line breaks and tabs turned into spaces. The
        /// text is a query if it contains "select " and "case " appears after position 5 of the
        /// original, or if it starts with "select". Example: "  Select *\nfrom t" becomes "select *
        /// from t" and is a query; "orders" becomes TableName.
        /// </summary>
        public QuerySpecs(string sqlOrTable)
        {
            if (sqlOrTable == null)
                sqlOrTable = string.Empty;

            Columns = new List<string>();

            OriginalSQL = sqlOrTable;

            string nCaseSensitiveSelect = sqlOrTable.Replace("\n", " ").Replace("\r", " ").Replace("\t", " ").ToLowerInvariant().Trim(); //CaseSensitve select keyword could mean it could have special column alias name which cant be caseinsensitve

            if (nCaseSensitiveSelect.IndexOf("select ", StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                // Text that contains select but has no case after position 5 must still start with
                // select to count as a query.
                if (sqlOrTable.IndexOf("case ", StringComparison.InvariantCultureIgnoreCase) > 5) //Because case also use same keyword
                {
                    IsQuery = true;
                    return;
                }
            }

            if (nCaseSensitiveSelect.StartsWith("select"))
            {

                IsQuery = true;
                return;
            }


            IsQuery = false;
            TableName = sqlOrTable;
        }

        private DataLoadCounters _dataLoadCounters;
        private JsonColumnOutputMode _jsonColumnOutputMode;

        public Dictionary<string, string> DataLoadOptions { get; set; }
        public DataLoadMode DataLoadMode { get; set; }
        /// <summary>
        /// Created on first read, so it is never null.
        /// </summary>
        public DataLoadCounters DataLoadCounters { get { return (_dataLoadCounters = _dataLoadCounters ?? new DataLoadCounters()); } }
        public object ParsedQuery { get; private set; }

        public string Filter { get; private set; }

        public List<FilterCondition> FilterConditions { get; private set; }
    

        public List<JoinColumn> JoinColumns { get; set; }

        public bool EnableCustomLookupQuery { get; set; }
        public List<OrderByColumn> OrderByColumns { get; private set; }
        public Dictionary<string, QueryOption> QueryOptions { get; private set; }

        public string OriginalSQL { get; private set; }
        public string TableName { get; set; }
        public string TableAlias { get; set; }
        [Obsolete("Don't use this. This is for DotNet Linq.", false)]
        public object LinqQuery;
        public long MaxRows { get; set; }
        public long ProcessedRows { get; set; }
        public int ProcessedBatch { get; set; }
        public bool IsQuery { get; private set; }
        public int RequestDelayMs { get; set; }


        public object TableObject; //Helper to hold table schema object 
        public bool IsDelete;    //Delete entriies from table
        /// <summary>
        /// Setting it, even to the default value, turns on ColumnOutputModeSet, which tells an
        /// explicit choice apart from the default.
        /// </summary>
        public JsonColumnOutputMode JsonColumnOutputMode
        {
            get { return _jsonColumnOutputMode; }
            set
            {
                _jsonColumnOutputMode = value;
                _columnOutputModeSet = true;
            }
        }
        public bool Indent { get; set; }
        public int MaxParallelThreads { get; set; }
        private List<String> _columns;
        public List<string> Columns
        {
            // Replaces null, including a null assigned through the setter or taken from a parse
            // result, with an empty list on read.
            get { return _columns = _columns ?? new List<string>(); }
            set { _columns = value; }
        }

        public List<string> ColumnsUsed
        {
            get { return _columnsUsed; }
            set { _columnsUsed = value; }
        }
        private List<SelectColumn> _selectColumns;

        public List<SelectColumn> SelectColumns
        {
            get { return _selectColumns; }
            private set { _selectColumns = value; }
        }

        /// <summary>
        /// The list is created if missing, but existing joins are replaced only when the CSV has
        /// text; null or empty leaves them unchanged. Each comma-separated piece becomes a
        /// same-name join, e.g. "id,code" gives id=id and code=code. Empty pieces are dropped, but
        /// surrounding spaces are kept.
        /// </summary>
        public void SetJoinColumnsFromCsv(string colCsv)
        {
            if (JoinColumns == null)
                JoinColumns = new List<JoinColumn>();

            if (String.IsNullOrEmpty(colCsv))
                return;

            var list = colCsv.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            JoinColumns.Clear();
            foreach (var t in list)
            {
                JoinColumns.Add(new JoinColumn(t));
            }
        }

        /// <summary>
        /// A MaxRows of 0 or less means no limit, so the result is false; otherwise it is true once
        /// ProcessedRows reaches MaxRows.
        /// </summary>
        public bool ReachedMaxRowLimit()
        {
            var dq = this;
            if (dq.MaxRows > 0)
            {
                if (dq.ProcessedRows >= dq.MaxRows)
                    return true;
            }
            return false;
        }

        private int _batchSize;
        /// <summary>
        /// When no positive batch size was stored, reads as MaxRows (cast to int) if MaxRows is
        /// positive, and otherwise as the stored value. Example: unset batch size with MaxRows 500
        /// reads as 500.
        /// </summary>
        public int BatchSize
        {
            get
            {
                if (_batchSize <= 0)
                {
                    if (MaxRows > 0)
                        return (int)MaxRows;
                }

                return _batchSize;
            }
            set
            {
                _batchSize = value;
            }
        }


        public bool IsStoredProc
        {
            get
            {
                return DataHelper.IsStoredProc(OriginalSQL);
            }
        }

        /// <summary>
        /// Always uses the ODBC SQL parser, with the given grammar file.
        /// </summary>
        public void ParseQuery(string grammerFile)
        {
            InternalParseQuery(ParserType.OdbcSQL, grammerFile);
        }

        public void ParseQuery(TelriTor.Common.Parser.Query.ParserType parserType)
        {
            InternalParseQuery(parserType);
        }

#pragma warning disable 612
        /// <summary>
        /// The ODBC parser type goes to OdbcSelectQuery and other types to SelectQuery. A null
        /// result still replaces ParsedQuery but leaves every other property unchanged. A TOP value
        /// only lowers MaxRows, or sets it when MaxRows is 0: TOP 10 with MaxRows 0 or 50 gives 10,
        /// and with MaxRows 5 it stays 5. Columns, table, alias, sort, options, select columns and
        /// used columns are then taken from the result, overwriting any TableName set earlier.
        /// </summary>
        private void InternalParseQuery(TelriTor.Common.Parser.Query.ParserType parserType, string grammerFile = null)
        {
            var dq = this;

            ISelectQuery pq = null;

            if (parserType == ParserType.OdbcSQL)
                pq = OdbcSelectQuery.ParseSelect(dq.OriginalSQL, parserType, grammerFile);
            else
                pq = SelectQuery.ParseSelect(dq.OriginalSQL, parserType, grammerFile);

            dq.ParsedQuery = pq;

            if (pq != null)
            {

                dq.FilterConditions = pq.FilterConditions;
                dq.Filter = pq.Where;

                int maxRows = -1;


                if (pq.TopRows.HasValue)
                    maxRows = pq.TopRows.Value;

                if (maxRows > 0)
                {
                    if (maxRows < dq.MaxRows || dq.MaxRows == 0)//Only Allow to change MaxRows if using propery method
                        dq.MaxRows = maxRows;
                }

                dq.Columns = pq.Columns;
                dq.TableName = pq.Table;
                dq.TableAlias = pq.TableAlias;

                dq.OrderByColumns = pq.OrderByColumns;
                dq.QueryOptions = pq.QueryOptions;

                dq.SelectColumns = pq.SelectColumns;
                dq.ColumnsUsed = pq.ColumnsUsed;

            }

        }

#pragma warning restore 612

        /// <summary>
        /// Exact, case-sensitive string match through List.Contains.
        /// </summary>
        public bool ColumnExists(string name)
        {
            if (Columns != null)
                return Columns.Contains(name);

            return false;
        }

        public long RemainingRows
        {
            // No limit check is made: with MaxRows 0 and 30 rows processed this gives -30.
            get { return MaxRows - ProcessedRows; }
        }


        public bool RawMode { get; set; } //If true then Database provider's attempt to return correct data type for each column

        bool _columnOutputModeSet;
        public bool ColumnOutputModeSet { get { return _columnOutputModeSet; } }

        public ErrorHandlingOptions ErrorHandlingOptions { get; set; }

        public NoSqlColumnOptions ColumnOptions { get; set; }

        /// <summary>
        /// Uses batch size if atached else uses maxrow if batchsize &lt; 0
        /// </summary>
        /// <returns></returns>
        public int GetAdjustedBatchSize()
        {
            var dq = this;
            int finalBatchSize = dq.BatchSize;
            // Example: MaxRows 25 and BatchSize 10 give 10 after 10 rows and 5 after 20 rows, so
            // the last request stops at the limit. Without a positive MaxRows, the BatchSize
            // property value is returned unchanged.
            if (dq.MaxRows > 0)
            {
                if (dq.BatchSize > 0)
                {
                    //Max Row + Less Than batchsize Override (e.g: Top 5)
                    if (dq.MaxRows - dq.ProcessedRows < dq.BatchSize)
                    {
                        finalBatchSize = (int)(dq.MaxRows - dq.ProcessedRows);
                    }
                    else
                    {
                        finalBatchSize = dq.BatchSize;
                    }
                }
                else
                {
                    finalBatchSize = (int)dq.MaxRows;
                }
            }

            return finalBatchSize;
        }

        /// <summary>
        /// Sleeps the calling thread for RequestDelayMs when that is positive, logging first if a
        /// logger is attached; zero or negative returns at once.
        /// </summary>
        public void WaitIfNeeded()
        {
            if (RequestDelayMs > 0)
            {
                if (Logger != null)
                    Logger.FireInfo("Throttle API requests. Sleeping..");

                System.Threading.Thread.Sleep(RequestDelayMs);
            }

        }

    }
} 
